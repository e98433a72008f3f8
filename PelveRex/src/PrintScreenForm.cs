/*
 * Runs a full-screen capture session over a frozen copy of the desktop: a first left drag marks a
 * region, later drags on its border or inside resize or move it, and with a drawing tool checked,
 * drags add rectangles, ellipses, arrows or freehand strokes to an ordered list that undo trims
 * from the end. The mouse handlers only change shared fields (the region, the selection and tool
 * flags, the in-progress points and the finished list) and request repaints. The Paint handler
 * alone draws the dimming, the region, the annotations and places the toolbars. When a capture is
 * finished, annotations kept in form coordinates are shifted into a bitmap of the region, which is
 * saved to a file or handed to a callback and the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using PelveRex.Properties;

namespace PelveRex
{
    /// <summary>
    /// Borderless and topmost from InitializeComponent and maximized in the constructor, so it
    /// covers the screen and shows the captured desktop as its background image; the move code uses
    /// that image's size as the screen bounds.
    /// </summary>
    public class PrintScreenForm : Form
    {
        /// <summary>
        /// Called with the composed region bitmap as sender and an empty EventArgs when a capture
        /// is finished by double-click or the finish button; when null nobody is called, and the
        /// clipboard still receives the image.
        /// </summary>
        private EventHandler savePicToRichtextBox;
        /// <summary>
        /// 是否处于涂鸦状态
        /// </summary>
        private bool BTool;
        /// <summary>
        /// 是否已确定截图区域
        /// </summary>
        private bool BSelect;
        /// <summary>
        /// 鼠标左键是否按下
        /// </summary>
        private bool BMouseClick;

        /// <summary>
        /// Start of the first selection drag; during a resize it holds the region's top-left
        /// corner, and the next three fields hold the other corners. All four are taken once at
        /// MouseDown, so the side opposite the grabbed handle stays fixed while the pointer moves.
        /// </summary>
        private Point pStart;
        /// <summary>
        /// Anchor for a Right_Top handle drag.
        /// </summary>
        private Point pLeftBottom;
        /// <summary>
        /// Anchor for a Left_Bottom handle drag.
        /// </summary>
        private Point pRightTop;
        /// <summary>
        /// Bottom-right corner, anchor for Left_Top, Left_Middle and Top_Middle handle drags.
        /// </summary>
        private Point pEnd;

        /// <summary>
        /// Fixed corner and moving corner of a rectangle or ellipse drag; either may lie up-left of
        /// the other, so every use normalises them with Min and Max.
        /// </summary>
        private Point rectStartPoint;
        private Point rectEndPoint;
        /// <summary>
        /// Live preview of the shape being dragged; Rectangle.Empty means there is none, which the
        /// Paint handler checks before drawing it.
        /// </summary>
        private Rectangle currRect;

        /// <summary>
        /// Bounding box of every preview rectangle since the button went down; it only grows during
        /// a drag, so the invalidated area also covers where a shrinking preview used to be.
        /// </summary>
        private int minStartX;
        private int minStartY;
        private int maxEndX;
        private int maxEndY;

        /// <summary>
        /// Ends of the arrow being dragged, in form coordinates; Point.Empty marks them unset, so
        /// no preview is drawn while either one is (0,0).
        /// </summary>
        private Point arrowStartPoint;
        private Point arrowEndPoint;

        /// <summary>
        /// 截图区域
        /// </summary>
        private Rectangle rect = new Rectangle();
        /// <summary>
        /// 已完成的涂鸦集合
        /// </summary>
        private List<BrushListWithColor> listBrush = new List<BrushListWithColor>();

        /// <summary>
        /// 涂鸦画笔集合
        /// </summary>
        private ArrayList alBrush = new ArrayList();
        /// <summary>
        /// 涂鸦类型
        /// </summary>
        private ToolStyle toolstyle = ToolStyle.None;
        /// <summary>
        /// 虚线字体
        /// </summary>
        private Font fsy = new Font("宋体",11f,FontStyle.Bold);
        /// <summary>
        /// 鼠标方向类型
        /// </summary>
        DireTypes currentDireTypes = DireTypes.Out;
        /// <summary>
        /// 截图偏移
        /// </summary>
       private Point mouse_offset = new Point(0,0);

        /// <summary>
        /// True from a left press in the region's interior until the release; MouseMove then drags
        /// the whole region.
        /// </summary>
        private bool Bmove = false;

        /// <summary>
        /// True from a left press on a border handle until the release; currentDireTypes says which
        /// handle was grabbed.
        /// </summary>
        private bool bResize = false;

        //更改指针光标
        [DllImport("user32.dll", EntryPoint = "LoadCursorFromFile", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadCursorFromFile(string path);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyCursor(IntPtr hCursor);

        /// <summary>
        /// Custom cursors built from .cur files: colorCursor is the general pointer and the pointer
        /// outside the region, crossCursor is shown over the region while a drawing tool is on.
        /// </summary>
        Cursor colorCursor = null;
        Cursor crossCursor = null;

        /// <summary>
        /// Both paths sit in an image folder under the application's startup path; the constructor
        /// loads them before the controls are built.
        /// </summary>
        string colorCursorParh = Application.StartupPath + @"\image\cur_arrow.cur";
        string crossCursorParh = Application.StartupPath + @"\image\cur_aim.cur";

        /// <summary>
        /// The handlers invoke the backing field directly, so setting this at any time before the
        /// capture is finished is enough.
        /// </summary>
        public EventHandler SavePicToRichtextBox
        {
            get { return savePicToRichtextBox; }
            set { savePicToRichtextBox = value; }
        }



        /// <summary>
        /// Steps run in order: load both cursors, build the controls, maximize, and take the bitmap
        /// returned by GetDesktopBitmap.GetDesktop as the background that every capture is cut
        /// from.
        /// </summary>
        public PrintScreenForm()
        {
            colorCursor = new Cursor(LoadCursorFromFile(colorCursorParh));
            crossCursor = new Cursor(LoadCursorFromFile(crossCursorParh));

            InitializeComponent();
            // With no border the maximized form starts at the screen's top-left, so rect is used
            // unchanged both for painting and as the source rectangle into the background bitmap.
            this.WindowState = FormWindowState.Maximized;//窗口最大化  
            this.BackgroundImage = (Image)GetDesktopBitmap.GetDesktop();

            // The form gets the custom pointer, while the tool strip and color bar keep the
            // standard arrow for their buttons.
            this.Cursor = colorCursor;
            this.tsbTool.Cursor = Cursors.Default;
            this.lmColorBar1.Cursor = Cursors.Default;

            // UserPaint and AllPaintingInWmPaint with DoubleBuffer route all painting through the
            // Paint handler into an off-screen buffer, which matters because MouseMove repaints
            // the whole form on most pointer moves.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // Both toolbars stay hidden until a region exists: MouseUp shows the tool strip, and
            // checking a drawing tool shows the color bar.
            this.tsbTool.Visible = false;
            this.lmColorBar1.Visible = false;
        }
        /// <summary>
        /// 右键操作（取消或者关闭）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmJt_MouseClick(object sender, MouseEventArgs e)
        {

            // Only the right button acts: with no region yet it ends the session, otherwise it
            // drops the region back to zero size so a new one can be dragged.
            switch (e.Button)
            {
                case MouseButtons.Right:
                    {
                        if (!BSelect)
                        {
                            this.Close();
                        }
                        else
                        {
                            // Clearing BSelect and the drawing tool sends the next left drag back
                            // to region selection; annotations already in listBrush are left as
                            // they are.
                            BSelect = false;
                            BTool = false;
                            this.toolstyle = ToolStyle.None;
                            this.tsbRect.CheckState = CheckState.Unchecked;
                            this.tsbTy.CheckState = CheckState.Unchecked;
                            this.tsbJt.CheckState = CheckState.Unchecked;
                            this.tsbBrush.CheckState = CheckState.Unchecked;
                            this.Cursor = colorCursor;
                            rect.Width = 0;
                            rect.Height = 0;
                            // Repaints with a zero-size region, so the dimming again covers the
                            // whole screen.
                            this.Invalidate();

                            this.tsbTool.Visible = false;
                            this.lmColorBar1.Visible = false;

                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmJt_MouseDown(object sender, MouseEventArgs e)
        {



            // A left press sets BMouseClick and records where the gesture starts; what is recorded
            // depends on the phase: no region yet, drawing tool on, or editing the region.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        BMouseClick = true;
                        if (!BSelect)//判断截图区域（未确认）
                        {
                            // Anchor corner for the selection drag; MouseMove builds rect from
                            // this point and the pointer.
                            pStart = new Point(e.X, e.Y);
                        }
                        else//判定后（涂鸦工具选型）
                        {
                            if (BTool)
                            {
                                // Rectangle and ellipse start a new bounding box at the press
                                // point, which MouseMove widens as the preview changes.
                                if (toolstyle == ToolStyle.Rect || toolstyle == ToolStyle.Ellip)
                                {
                                    rectStartPoint.X = e.X;
                                    rectStartPoint.Y = e.Y;

                                    minStartX = e.X;
                                    minStartY = e.Y;
                                    maxEndX = e.X;
                                    maxEndY = e.Y;
                                }
                                else if(toolstyle==ToolStyle.Arrow)
                                {
                                    // A new list is made rather than the old one cleared, because
                                    // the previous arrow or stroke in listBrush holds that same
                                    // ArrayList as its lineList.
                                    alBrush = new ArrayList();

                                    arrowStartPoint = new Point(e.X, e.Y);
                                    // The arrow list gets its start here and its end in MouseUp,
                                    // giving the two points the painter and the export require.
                                    alBrush.Add(arrowStartPoint);
                                }
                                else if (toolstyle == ToolStyle.Brush)
                                {
                                    alBrush = new ArrayList();
                                    Point pb = new Point(e.X, e.Y);
                                    alBrush.Add(pb);
                                }
                            }
                            else
                            {
                                // Moving and resizing are allowed only while alBrush and
                                // listBrush are empty, that is before any shape or stroke has
                                // been started, or after undo has removed every annotation.
                                if (alBrush.Count < 1 && listBrush.Count < 1)
                                {
                                    // Hit-tests the press with GetDireTypes, which accepts points
                                    // up to 2 pixels either side of each border.
                                    DireTypes TdireTypes = GetDireTypes(rect, e.Location);

                                    if (TdireTypes == DireTypes.Center)
                                    {
                                        Bmove = true;
                                        // Keeps the pointer's distance from the region's top-left
                                        // so the region does not jump to the pointer; for example,
                                        // a region at (100,100) pressed at (150,130) gives an
                                        // offset of (50,30).
                                        mouse_offset = new Point(e.X - rect.Location.X, e.Y - rect.Location.Y);
                                    }
                                    else if (!(TdireTypes==DireTypes.Out))
                                    {
                                        bResize = true;
                                        currentDireTypes = TdireTypes;

                                        // Snapshot of all four corners at the press, so the
                                        // opposite side stays anchored for the whole drag even
                                        // though rect changes on every move.
                                        this.pStart = this.rect.Location;
                                        this.pEnd =new Point( pStart.X + this.rect.Width, pStart.Y + this.rect.Height);

                                        this.pRightTop = new Point(pStart.X + this.rect.Width, pStart.Y);
                                        this.pLeftBottom = new Point(pStart.X, pStart.Y + this.rect.Height);

                                        mouse_offset = new Point(0, 0);
                                    }
                                    else
                                    {
                                        // A press outside the region and its border band only
                                        // resets the offset.
                                        mouse_offset = new Point(0, 0);
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmJt_MouseMove(object sender, MouseEventArgs e)
        {

            // Three phases share this handler: with a drawing tool on it updates the live
            // annotation or the cursor; before a region is fixed it sizes the region; after that
            // it moves or resizes the region or sets the handle cursor.
            if (BTool)//绘制涂鸦
            {
                if (BMouseClick)
                {
                    if (toolstyle == ToolStyle.Rect || toolstyle == ToolStyle.Ellip)
                    {
                        this.rectEndPoint.X = e.X;
                        rectEndPoint.Y = e.Y;

                        // Normalises the two corners so dragging up or left works: start (100,100)
                        // and pointer (60,130) give currRect (60,100,40,30).
                        int x1 = Math.Min(rectStartPoint.X, rectEndPoint.X);
                        int y1 = Math.Min(rectStartPoint.Y, rectEndPoint.Y);

                        int x2 = Math.Max(rectStartPoint.X, rectEndPoint.X);
                        int y2 = Math.Max(rectStartPoint.Y, rectEndPoint.Y);

                        minStartX = Math.Min(minStartX, x1);
                        minStartY = Math.Min(minStartY, y1);

                        maxEndX = Math.Max(maxEndX, x2);
                        maxEndY = Math.Max(maxEndY, y2);

                        currRect = new Rectangle(x1, y1, x2 - x1, y2 - y1);

                        // Only the union of all previews since the press is invalidated, grown by
                        // 1 pixel on every side; the return skips the full-form repaint at the end
                        // of the handler.
                        Rectangle dirtyRect = new Rectangle(minStartX, minStartY, maxEndX - minStartX, maxEndY - minStartY);

                        dirtyRect.Inflate(1, 1);//扩大区域

                        this.Invalidate(dirtyRect);//重绘扰动区域
                        return;
                    }
                    else if(toolstyle==ToolStyle.Arrow)
                    {
                        int x1 = 0;
                        int y1 = 0;
                        x1 = e.X;
                        y1 = e.Y;

                        // Clamps the arrow end to just inside the region; rect.Right and
                        // rect.Bottom are one past the last pixel, hence Right - 1 and Bottom - 1.
                        // For example, region (100,100,200,50) and pointer (400,120) give end
                        // (299,120).
                        if (e.X < this.rect.Left)
                        {
                            x1 = rect.Left + 1;
                        }
                        if (e.X > this.rect.Right)
                        {
                            x1 = rect.Right - 1;
                        }
                        if (e.Y < this.rect.Top)
                        {
                            y1 = rect.Top + 1;
                        }
                        if (e.Y > this.rect.Bottom)
                        {
                            y1 = rect.Bottom - 1;
                        }


                        this.arrowEndPoint.X = x1;
                        this.arrowEndPoint.Y = y1;
                        this.Invalidate(rect);
                        return;

                    }
                    else if(toolstyle==ToolStyle.Brush)
                    {
                        // Freehand points are appended without clamping; the Paint handler clips
                        // to the region, and the export bitmap cuts off anything outside its
                        // bounds.
                        Point pn = new Point(e.X, e.Y);
                        alBrush.Add(pn);
                        this.Invalidate(rect);
                        return;
                    }
                }
                else
                {
                    // With a tool on but no button down, only the cursor changes: the crosshair
                    // over the region and its 2-pixel border band, the custom pointer elsewhere.
                    DireTypes TdireTypes = GetDireTypes(rect, e.Location);

                    if (TdireTypes == DireTypes.Out)
                    {
                        this.Cursor = colorCursor;
                    }
                    else
                    {
                        this.Cursor = crossCursor;
                    }

                }
            }
            else//范围选择
            {
                if (!BSelect)//判定截图
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (BMouseClick)
                        {
                            // The four sign cases put rect's top-left at the up-left of pStart and
                            // the pointer, so any drag direction gives a positive size; pStart
                            // (300,200) with pointer (250,260) sets location (250,200) and size 50
                            // by 60.
                            if ((e.X - pStart.X) >= 0 && (e.Y - pStart.Y) >= 0)
                            {
                                rect.Location = this.pStart;
                            }
                            else if ((e.X - pStart.X) < 0 && (e.Y - pStart.Y) < 0)
                            {
                                rect.Location = new Point(e.X, e.Y);
                            }
                            else if ((e.X - pStart.X) < 0 && (e.Y - pStart.Y) >= 0)
                            {
                                rect.Location = new Point(e.X, pStart.Y);
                            }
                            else
                            {
                                rect.Location = new Point(pStart.X, e.Y);
                            }

                            rect.Width = Math.Abs(e.X - pStart.X);
                            rect.Height = Math.Abs(e.Y - pStart.Y);

                            // Width and height never drop below 2, so once this has run, MouseUp
                            // finds a positive size and fixes the region.
                            rect.Width = rect.Width > 1 ? rect.Width : 2;
                            rect.Height = rect.Height > 1 ? rect.Height : 2;
                            // Toolbars are hidden while the region changes; MouseUp shows the tool
                            // strip again.
                            this.tsbTool.Visible = false;
                            this.lmColorBar1.Visible = false;
                        }
                    }
                }
                else
                {
                    // Computed here but read only by the hover branch below to choose a cursor.
                    DireTypes TdireTypes = GetDireTypes(rect, e.Location);

                    if (e.Button == MouseButtons.Left)
                    {
                        if (BMouseClick)
                        {
                            if (Bmove)
                            {
                                // The new top-left is the pointer minus the grab offset, clamped
                                // so the region stays inside the background bitmap; with a
                                // 1920-wide background and a 400-wide region, X is kept within
                                // 0..1520.
                                Point p = new Point(e.X - mouse_offset.X, e.Y - mouse_offset.Y);
                                p.X = p.X < 0 ? 0 : p.X;
                                p.Y = p.Y < 0 ? 0 : p.Y;
                                p.X = p.X + this.rect.Size.Width > this.BackgroundImage.Size.Width ? this.BackgroundImage.Size.Width - this.rect.Size.Width : p.X;
                                p.Y = p.Y + this.rect.Size.Height > this.BackgroundImage.Size.Height ? this.BackgroundImage.Size.Height - this.rect.Size.Height : p.Y;
                                rect.Location = p;

                                // The offset is recomputed from the clamped location, so after the
                                // region is pushed against a screen edge it follows the pointer
                                // straight back instead of waiting for the old grab point.
                                this.mouse_offset = new Point(e.X - rect.Location.X, e.Y - rect.Location.Y);
                                this.tsbTool.Visible = false;
                                this.lmColorBar1.Visible = false;
                            }
                            else if(bResize)
                            {
                                // Each handle keeps the opposite side from the snapshot fixed and
                                // sizes from it to the pointer; dragging past the anchor flips the
                                // rectangle, so its location moves to the pointer side.
                                if (this.currentDireTypes == DireTypes.Right_Middle)
                                {
                                    // Right edge: the anchor is the left edge pStart.X; pStart.X
                                    // 100 with the pointer at 60 gives X 60 and width 40.
                                    if ((e.X - pStart.X) >= 0 )
                                    {
                                        rect.Location = new Point(pStart.X,this.rect.Location.Y);
                                    }
                                    else if ((e.X - pStart.X) < 0 )
                                    {
                                        rect.Location = new Point(e.X, this.rect.Location.Y);
                                    }

                                    rect.Width = Math.Abs(e.X - pStart.X);
                                }
                                else if (this.currentDireTypes == DireTypes.Left_Middle)
                                {
                                    // Left edge: the anchor is the right edge pEnd.X.
                                    if ((e.X - pEnd.X) >= 0 )
                                    {
                                        rect.Location = new Point(pEnd.X, this.rect.Location.Y);
                                    }
                                    else if ((e.X - pEnd.X) < 0 )
                                    {
                                        rect.Location = new Point(e.X, this.rect.Location.Y);
                                    }

                                    rect.Width = Math.Abs(e.X - pEnd.X);
                                }
                                else if (this.currentDireTypes == DireTypes.Right_Bottom)
                                {
                                    // Bottom-right corner: the anchor is the top-left pStart,
                                    // using the same four sign cases as the first drag.
                                    if ((e.X - this.pStart.X) >= 0 && (e.Y - pStart.Y) >= 0)
                                    {
                                        rect.Location = this.pStart;
                                    }
                                    else if ((e.X - this.pStart.X) < 0 && (e.Y - pStart.Y) < 0)
                                    {
                                        rect.Location = new Point(e.X, e.Y);
                                    }
                                    else if ((e.X - this.pStart.X) < 0 && (e.Y - pStart.Y) >= 0)
                                    {
                                        rect.Location = new Point(e.X, pStart.Y);
                                    }
                                    else
                                    {
                                        rect.Location = new Point(pStart.X, e.Y);
                                    }

                                    rect.Width = Math.Abs(e.X - this.pStart.X);
                                    rect.Height = Math.Abs(e.Y - pStart.Y);
                                }
                                else if (this.currentDireTypes == DireTypes.Left_Top)
                                {
                                    // Top-left corner: the anchor is the bottom-right pEnd.
                                    if ((e.X - this.pEnd.X) >= 0 && (e.Y - this.pEnd.Y) >= 0)
                                    {
                                        rect.Location = this.pEnd;
                                    }
                                    else if ((e.X - this.pEnd.X) < 0 && (e.Y - this.pEnd.Y) < 0)
                                    {
                                        rect.Location = new Point(e.X, e.Y);
                                    }
                                    else if ((e.X - this.pEnd.X) < 0 && (e.Y - this.pEnd.Y) >= 0)
                                    {
                                        rect.Location = new Point(e.X, this.pEnd.Y);
                                    }
                                    else
                                    {
                                        rect.Location = new Point(pEnd.X, e.Y);
                                    }

                                    rect.Width = Math.Abs(e.X - this.pEnd.X);
                                    rect.Height = Math.Abs(e.Y - this.pEnd.Y);
                                }
                                else if (this.currentDireTypes == DireTypes.Right_Top)
                                {
                                    // Top-right corner: the anchor is the bottom-left pLeftBottom.
                                    if ((e.X - this.pLeftBottom.X) >= 0 && (e.Y - this.pLeftBottom.Y) >= 0)
                                    {
                                        rect.Location = this.pLeftBottom;
                                    }
                                    else if ((e.X - this.pLeftBottom.X) < 0 && (e.Y - this.pLeftBottom.Y) < 0)
                                    {
                                        rect.Location = new Point(e.X, e.Y);
                                    }
                                    else if ((e.X - this.pLeftBottom.X) < 0 && (e.Y - this.pLeftBottom.Y) >= 0)
                                    {
                                        rect.Location = new Point(e.X, this.pLeftBottom.Y);
                                    }
                                    else
                                    {
                                        rect.Location = new Point(pLeftBottom.X, e.Y);
                                    }

                                    rect.Width = Math.Abs(e.X - this.pLeftBottom.X);
                                    rect.Height = Math.Abs(e.Y - this.pLeftBottom.Y);
                                }
                                else if (this.currentDireTypes == DireTypes.Left_Bottom)
                                {
                                    // Bottom-left corner: the anchor is the top-right pRightTop.
                                    if ((e.X - this.pRightTop.X) >= 0 && (e.Y - this.pRightTop.Y) >= 0)
                                    {
                                        rect.Location = this.pRightTop;
                                    }
                                    else if ((e.X - this.pRightTop.X) < 0 && (e.Y - this.pRightTop.Y) < 0)
                                    {
                                        rect.Location = new Point(e.X, e.Y);
                                    }
                                    else if ((e.X - this.pRightTop.X) < 0 && (e.Y - this.pRightTop.Y) >= 0)
                                    {
                                        rect.Location = new Point(e.X, this.pRightTop.Y);
                                    }
                                    else
                                    {
                                        rect.Location = new Point(pRightTop.X, e.Y);
                                    }

                                    rect.Width = Math.Abs(e.X - this.pRightTop.X);
                                    rect.Height = Math.Abs(e.Y - this.pRightTop.Y);
                                }
                                else if (this.currentDireTypes == DireTypes.BottomMiddle)
                                {
                                    // Bottom edge: the anchor is the top edge pStart.Y, and X is
                                    // unchanged.
                                    if ((e.Y - pStart.Y) >= 0)
                                    {
                                        rect.Location = new Point(rect.Location.X, pStart.Y);
                                    }
                                    else if ((e.Y - pStart.Y) < 0)
                                    {
                                        rect.Location = new Point(rect.Location.X, e.Y);
                                    }

                                    rect.Height = Math.Abs(e.Y - pStart.Y);
                                }
                                else if (this.currentDireTypes == DireTypes.Top_Middle)
                                {
                                    // Top edge: the anchor is the bottom edge pEnd.Y.
                                    if ((e.Y - pEnd.Y) >= 0)
                                    {
                                        rect.Location = new Point(rect.Location.X, pEnd.Y);
                                    }
                                    else if ((e.Y - pEnd.Y) < 0)
                                    {
                                        rect.Location = new Point(rect.Location.X, e.Y);
                                    }

                                    rect.Height = Math.Abs(e.Y - pEnd.Y);
                                }

                                

                                // The same 2-pixel minimum as the first drag is applied after
                                // every handle.
                                rect.Width = rect.Width > 1 ? rect.Width : 2;
                                rect.Height = rect.Height > 1 ? rect.Height : 2;

                                this.tsbTool.Visible = false;
                                this.lmColorBar1.Visible = false;
                            }
                        }
                    }
                    else
                    {
                        // When hovering with no left button, the cursor shows what a press would
                        // do, using the same hit-test and the same empty-alBrush and
                        // empty-listBrush condition that MouseDown uses to allow a move or resize.
                        if (alBrush.Count < 1 && listBrush.Count < 1)
                        {
                            if (TdireTypes == DireTypes.Left_Top || TdireTypes == DireTypes.Right_Bottom)
                            {
                                this.Cursor = Cursors.SizeNWSE;
                            }
                            else if (TdireTypes == DireTypes.Left_Middle || TdireTypes == DireTypes.Right_Middle)
                            {
                                this.Cursor = Cursors.SizeWE;
                            }
                            else if (TdireTypes == DireTypes.Left_Bottom || TdireTypes == DireTypes.Right_Top)
                            {
                                this.Cursor = Cursors.SizeNESW;
                            }
                            else if (TdireTypes == DireTypes.Top_Middle || TdireTypes == DireTypes.BottomMiddle)
                            {
                                this.Cursor=Cursors.SizeNS;
                            }
                            else if(TdireTypes==DireTypes.Center)
                            {
                                this.Cursor = Cursors.SizeAll;
                            }
                            else
                            {
                                this.Cursor = colorCursor;
                            }
                        }
                    }
                }
            }

            // Full-form repaint for selection, move, resize and hover; the drawing-tool branches
            // already returned after invalidating a smaller area.
            this.Invalidate();
        }

        /// <summary>
        /// 获取移动点击类型
        /// </summary>
        /// <param name="rect">区域</param>
        /// <param name="mouseLocation">检查点</param>
        /// <returns></returns>
        private DireTypes GetDireTypes(Rectangle rect, Point mouseLocation)
        {
            // Classifies the point on each axis: 1 within range of the left or top edge, 2
            // strictly inside the region shrunk by range, 3 within range of the right or bottom
            // edge, and -1 otherwise; a range of 2 makes each edge band 5 pixels wide.
            int range = 2;

            int xType = -1;
            int yType = -1;


            // Left is tested first, so in a region 4 pixels wide or less, a point near both edges
            // counts as left.
            if (Math.Abs(mouseLocation.X - rect.X) <= range)
            {
                xType = 1;
            }
            else if (mouseLocation.X > (rect.X + range) && mouseLocation.X < (rect.X + rect.Width - range))
            {
                xType = 2;
            }
            else if (Math.Abs(rect.X + rect.Width - mouseLocation.X) <= range)
            {
                xType = 3;
            }


            if (Math.Abs(mouseLocation.Y - rect.Y) <= range)
            {
                yType = 1;
            }
            else if (mouseLocation.Y > (rect.Y + range) && mouseLocation.Y < (rect.Y + rect.Height - range))
            {
                yType = 2;
            }
            else if (Math.Abs(rect.Y + rect.Height - mouseLocation.Y) <= range)
            {
                yType = 3;
            }

            // A positive product means both axes matched, and the pair is coded as xType*10+yType.
            // Point (299,101) in region (100,100,200,50) gives 3 and 1, code 31, Right_Top. When
            // both are -1 the product is also 1, but code -11 falls to the default and still gives
            // Out.
            int num = xType * yType;

            if (num > 0)
            {

                num = xType * 10 + yType;

                return PhraseIntToDireTypes(num);

            }

            // A point outside the bands on either axis is Out.
            return DireTypes.Out;

        }
        /// <summary>
        /// 鼠标松开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmJt_MouseUp(object sender, MouseEventArgs e)
        {
            // A left release ends every gesture: it clears the press, resize and move state, shows
            // the tool strip, fixes a region that has a size, and with a drawing tool on, turns
            // the gesture into a BrushListWithColor appended to listBrush.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        this.BMouseClick = false;

                        this.bResize = false;

                        currentDireTypes = DireTypes.Out;

                        this.tsbTool.Visible = true;

                        // The region is fixed only if earlier moves gave rect a positive size;
                        // while rect is still zero, BSelect stays false.
                        if (!BSelect)//判定截图
                        {
                            if (rect.Size.Width > 0 && rect.Size.Height > 0)
                            {
                                BSelect = true;
                            }
                        }


                        if (BTool)//画图
                        {
                            if (toolstyle == ToolStyle.Rect || toolstyle == ToolStyle.Ellip)
                            {
                                // The final corner comes from the release point and is normalised
                                // as in MouseMove.
                                this.rectEndPoint.X = e.X;
                                rectEndPoint.Y = e.Y;

                                int x1 = Math.Min(rectStartPoint.X, rectEndPoint.X);
                                int y1 = Math.Min(rectStartPoint.Y, rectEndPoint.Y);

                                int x2 = Math.Max(rectStartPoint.X, rectEndPoint.X);
                                int y2 = Math.Max(rectStartPoint.Y, rectEndPoint.Y);

                                currRect = new Rectangle(x1, y1, x2 - x1, y2 - y1);

                                // alBrush is replaced by a list holding the rectangle; its count
                                // of 1 is what MouseDown and the hover code test, which turns off
                                // moving and resizing. The stored entry uses rect and leaves
                                // lineList null.
                                alBrush = new ArrayList();
                                alBrush.Add(currRect);

                                BrushListWithColor retc;
                                // Colour and width are copied from the color bar at this moment,
                                // so later changes there affect only new annotations.
                                retc.color = lmColorBar1.labColor.PaddingColor;
                                retc.lineSize = this.lmColorBar1.DrawLineSize;
                                retc.rect = currRect;
                                retc.toolStype = toolstyle;
                                retc.lineList = null;


                                this.listBrush.Add(retc);
                                // Emptying currRect stops the Paint handler from drawing a preview
                                // over the stored shape.
                                currRect = Rectangle.Empty;
                            }
                            else if(toolstyle==ToolStyle.Arrow)
                            {
                                int x1 = 0;
                                int y1 = 0;
                                x1 = e.X;
                                y1 = e.Y;

                                // Same clamp as in MouseMove, so the stored end lies inside the
                                // region even if the pointer left it.
                                if (e.X < this.rect.Left)
                                {
                                    x1 = rect.Left + 1;
                                }
                                if (e.X > this.rect.Right)
                                {
                                    x1 = rect.Right - 1;
                                }
                                if (e.Y < this.rect.Top)
                                {
                                    y1 = rect.Top + 1;
                                }
                                if (e.Y > this.rect.Bottom)
                                {
                                    y1 = rect.Bottom - 1;
                                }


                                this.arrowEndPoint.X = x1;
                                this.arrowEndPoint.Y = y1;

                                // Adds the end to the list that already holds the start from
                                // MouseDown, giving exactly the two points that painting and
                                // export require for an arrow.
                                this.alBrush.Add(arrowEndPoint);


                                BrushListWithColor retc;
                                retc.color = lmColorBar1.labColor.PaddingColor;
                                retc.lineSize = this.lmColorBar1.DrawLineSize;
                                // The entry keeps a reference to alBrush itself, which is why
                                // MouseDown makes a new list instead of clearing this one.
                                retc.lineList = alBrush;
                                retc.toolStype = toolstyle;
                                retc.rect = new Rectangle();

                                this.listBrush.Add(retc);

                                // Resetting to Empty makes the Paint handler's preview check fail
                                // until the next arrow begins.
                                this.arrowStartPoint = Point.Empty;
                                this.arrowEndPoint = Point.Empty;
                            }
                            else if(toolstyle==ToolStyle.Brush)
                            {
                                // The point list built by MouseDown and MouseMove is stored as it
                                // is; a stroke with a single point is stored but never drawn,
                                // since drawing needs at least two.
                                BrushListWithColor retc;
                                retc.color = lmColorBar1.labColor.PaddingColor;
                                retc.lineSize = this.lmColorBar1.DrawLineSize;
                                retc.lineList = alBrush;
                                retc.toolStype = ToolStyle.Brush;
                                retc.rect =new Rectangle();

                                this.listBrush.Add(retc);
                            }
                        }

                        // Move mode ends on every left release, including releases in drawing
                        // mode.
                        this.Bmove = false;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 提示窗体重绘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmJt_Paint(object sender, PaintEventArgs e)
        {
            //填充成4个遮罩
            SolidBrush sbr = new SolidBrush(Color.FromArgb(120, 0, 0, 0));

            // Draws in layers: dimming, size label, region border, then, clipped to the region,
            // the live preview and all finished annotations, and last it positions both toolbars
            // relative to the region.
            Graphics g = e.Graphics;

            // Four bands of black at alpha 120 cover everything outside rect and leave the region
            // at full brightness: full width above, left and right beside it, full width below.
            g.FillRectangle(sbr, 0, 0, Width, rect.Location.Y);//第一个矩形上多余

            g.FillRectangle(sbr, 0, rect.Location.Y, rect.Location.X, rect.Height);//宽左多余

            g.FillRectangle(sbr, 0, rect.Location.Y + rect.Height, this.Width, this.Height - (rect.Location.Y + rect.Height));//第三个矩形

            g.FillRectangle(sbr, rect.Location.X + rect.Width, rect.Location.Y, this.Width - (rect.Location.X + rect.Width), rect.Height);//第四个矩形
            sbr.Dispose();

            Font font=new Font("宋体" , 9);
             // A 140 by 50 label box sits 55 pixels above the region's top; it shows width*height
             // and a hint about finishing by double-click.
             using (SolidBrush lb = new SolidBrush(Color.FromArgb(200,77,77,77))) g.FillRectangle(lb, rect.Location .X,rect.Location .Y-55, 140, 50);

             g.DrawString("区域大小:" + rect.Width.ToString() + "*" + rect.Height.ToString(), font, Brushes.White, rect.Location.X + 10, rect.Location.Y - 45);
             g.DrawString("双击可快速完成截图", font, Brushes.White, rect.Location.X + 10, rect.Location.Y - 25);
             font.Dispose();


             // A 1-pixel border in a fixed colour marks the region's edge.
             using (Pen bp = new Pen(Color.FromArgb(10, 124, 202))) g.DrawRectangle(bp, rect);


            // With no annotations and no tool this block is skipped; the clip keeps the preview
            // and the stored annotations from drawing over the dimmed area.
            if (listBrush.Count > 0 || BTool)
            {
                g.SetClip(rect);

                if (BTool)//绘制涂鸦工具临时信息
                {
                    // Only the preview for the current tool is drawn, and then every stored entry
                    // follows in list order, so later annotations paint over earlier ones.
                    if (toolstyle == ToolStyle.Rect || toolstyle == ToolStyle.Ellip)
                    {
                        if (!currRect.IsEmpty)
                        {
                            if (toolstyle == ToolStyle.Rect)
                            {
                                using (Pen rp = new Pen(this.lmColorBar1.labColor.PaddingColor, lmColorBar1.DrawLineSize)) g.DrawRectangle(rp, this.currRect);
                            }
                            else if (toolstyle == ToolStyle.Ellip)
                            {
                               using (Pen ep = new Pen(this.lmColorBar1.labColor.PaddingColor, lmColorBar1.DrawLineSize)) g.DrawEllipse(ep, this.currRect);
                            }
                            
                        }
                    }
                    else if(toolstyle==ToolStyle.Arrow)
                    {
                        // An AdjustableArrowCap sized at 4 times the pen width puts a filled
                        // arrowhead at the end point.
                        if (arrowStartPoint != Point.Empty && arrowEndPoint != Point.Empty)
                        {
                            Pen ppp = new Pen(lmColorBar1.labColor.PaddingColor, lmColorBar1.DrawLineSize);
                            ppp.CustomEndCap = new AdjustableArrowCap(ppp.Width * 4, ppp.Width * 4, true);

                            g.DrawLine(ppp, arrowStartPoint, arrowEndPoint);
                            ppp.Dispose();
                        }
                    }
                    else if (toolstyle == ToolStyle.Brush)
                    {
                        // DrawLines needs at least two points, so a stroke that has only its press
                        // point is not drawn yet.
                        if (alBrush.Count > 1)
                        {
                            Point[] pts = (Point[])alBrush.ToArray(typeof(Point));
                            using (Pen lp = new Pen(lmColorBar1.labColor.PaddingColor, lmColorBar1.DrawLineSize)) g.DrawLines(lp, pts);
                        }
                    }
                }
                foreach (BrushListWithColor ls in listBrush)
                {
                    if (ls.toolStype == ToolStyle.Rect)
                    {
                        using (Pen sp = new Pen(ls.color, ls.lineSize)) g.DrawRectangle(sp, ls.rect);
                    }
                    else if (ls.toolStype == ToolStyle.Ellip)
                    {
                        using (Pen se = new Pen(ls.color, ls.lineSize)) g.DrawEllipse(se, ls.rect);
                    }
                    else if(ls.toolStype==ToolStyle.Arrow)
                    {
                        // Stored arrows are drawn only when their list has exactly the two points
                        // that MouseUp stores.
                        if (ls.lineList.Count==2)
                        {
                            Pen ppp = new Pen(ls.color, ls.lineSize);
                            ppp.CustomEndCap = new AdjustableArrowCap(ppp.Width * 4, ppp.Width * 4, true);

                            Point pc =(Point)ls.lineList[0];
                            Point pc2= (Point)ls.lineList[1];

                            g.DrawLine(ppp, pc, pc2);
                            ppp.Dispose();
                        }
                    }
                    else if (ls.toolStype == ToolStyle.Brush)
                    {
                        if (ls.lineList.Count > 1)
                        {
                            Point[] pts = (Point[])ls.lineList.ToArray(typeof(Point));
                            
                            using (Pen sl = new Pen(ls.color, ls.lineSize)) g.DrawLines(sl, pts);
                        }
                    }
                }
            }


            // The color bar sits below the region, beneath the space the tool strip takes, with a
            // 3-pixel gap.
            this.lmColorBar1.Location  =new Point(rect.Location .X,
                rect.Location.Y + rect.Height + tsbTool.Height + 3);


            // Tool strip placement uses a margin m of 4. If the region is nearly full height, the
            // strip goes inside it at the top, moved left if needed so 300 pixels fit. Otherwise
            // it goes below the region, or above it when below would pass the bottom: with a
            // 1080-high background, a 34-high strip and a region at Y 900 with height 160, the
            // bottom 1060 exceeds 1046, so the strip goes to Y 862.
            int m = 4;
            //涂鸦面板位置
            if (rect.Height > this.BackgroundImage.Height - tsbTool.Size.Height)
            {
                if (rect.Location.X + m + 300 > this.BackgroundImage.Width)
                {

                    this.tsbTool.Location = new Point(this.BackgroundImage.Width - 300, m);
                }
                else
                {

                    this.tsbTool.Location = new Point(rect.Location.X + m, m);
                }

            }
            else
            {
                this.tsbTool.Location = (rect.Location.Y + rect.Height) > this.BackgroundImage.Height-tsbTool.Size.Height ? 
                   new Point(rect.Location.X,rect.Location.Y-tsbTool.Size.Height - m) : new Point(rect.Location.X, rect.Location.Y + rect.Height + m);
            }
        }
        /// <summary>
        /// 保存图片
        /// </summary>
        public void Save()
        {
            // Builds the same composite as the two finish actions and asks for a file; returns at
            // once while the region has no size.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }

            // Copies the region's pixels from the desktop bitmap to the new bitmap's origin, so
            // the output size equals the region size.
            Bitmap map = (Bitmap)BackgroundImage;
            Bitmap Tmap = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            Graphics g = Graphics.FromImage(Tmap);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;//高质量插值   
            g.SmoothingMode = SmoothingMode.AntiAlias;


            g.DrawImage(map, 0, 0, rect, GraphicsUnit.Pixel);

            // Annotations are stored in form coordinates and are shifted into bitmap coordinates
            // with GetOffSetPoint.
            foreach (BrushListWithColor ls in listBrush)
            {
                if (ls.toolStype == ToolStyle.Rect)
                {
                    g.DrawRectangle(new Pen(ls.color, ls.lineSize), new Rectangle(GetOffSetPoint(ls.rect.Location, rect.Location), ls.rect.Size));
                }
                else if (ls.toolStype == ToolStyle.Ellip)
                {
                    g.DrawEllipse(new Pen(ls.color, ls.lineSize), new Rectangle(GetOffSetPoint(ls.rect.Location, rect.Location), ls.rect.Size));
                }
                else if (ls.toolStype == ToolStyle.Arrow)
                {
                    if (ls.lineList.Count == 2)
                    {
                        Pen ppp = new Pen(ls.color, ls.lineSize);
                        ppp.CustomEndCap = new AdjustableArrowCap(ppp.Width * 4, ppp.Width * 4, true);

                        Point pc = GetOffSetPoint((Point)ls.lineList[0], rect.Location);

                        Point pc2 = GetOffSetPoint((Point)ls.lineList[1], rect.Location);

                        g.DrawLine(ppp, pc, pc2);
                    }
                }
                else if (ls.toolStype == ToolStyle.Brush)
                {
                    if (ls.lineList.Count > 1)
                    {
                        Point[] pts = (Point[])ls.lineList.ToArray(typeof(Point));
                        for (int i = 0; i < pts.Length; i++)
                        {
                            pts[i] = GetOffSetPoint(pts[i], rect.Location);
                        }

                        g.DrawLines(new Pen(ls.color, ls.lineSize), pts);
                    }
                }
            }


            g.Dispose();

            // Offers JPG, BMP, PNG and GIF; the suggested name ends with the saved-image counter
            // plus one.
            saveFileDialog1.Filter = "JPG文件|*.jpg|BMP文件|*.bmp|PNG文件|*.png|GIF文件|*.gif";
            saveFileDialog1.FileName = "瑞聊截图" + (Settings.Default.ImageCount + 1).ToString();

            // Only when the dialog returns OK does the counter in the user settings rise and the
            // form close; on cancel the session stays open with its region and annotations intact.
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Tmap.Save(saveFileDialog1.FileName, new ImageFormat[] { ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Png, ImageFormat.Gif }[saveFileDialog1.FilterIndex - 1]);
                Settings.Default.ImageCount = (Settings.Default.ImageCount + 1);
                Settings.Default.Save();


                this.Close();

                
            }
            Tmap.Dispose();
        }
        /// <summary>
        /// 双击完成截图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmJt_MouseDoubleClick(object sender, MouseEventArgs e)
        {


            // A left double-click finishes only once a region exists, and composes the bitmap the
            // same way as Save.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        if (BSelect)
                        {
                            Bitmap map = (Bitmap)BackgroundImage;
                            Bitmap Tmap = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                            Graphics g = Graphics.FromImage(Tmap);
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;//高质量插值   
                            g.SmoothingMode = SmoothingMode.AntiAlias;

                            g.DrawImage(map, 0, 0, rect, GraphicsUnit.Pixel);

                            foreach (BrushListWithColor ls in listBrush)
                            {
                                if (ls.toolStype == ToolStyle.Rect)
                                {
                                    g.DrawRectangle(new Pen(ls.color, ls.lineSize), new Rectangle(GetOffSetPoint(ls.rect.Location, rect.Location), ls.rect.Size));
                                }
                                else if (ls.toolStype == ToolStyle.Ellip)
                                {
                                    g.DrawEllipse(new Pen(ls.color, ls.lineSize), new Rectangle(GetOffSetPoint(ls.rect.Location, rect.Location), ls.rect.Size));
                                }
                                else if(ls.toolStype==ToolStyle.Arrow)
                                {
                                    if (ls.lineList.Count == 2)
                                    {
                                        Pen ppp = new Pen(ls.color, ls.lineSize);
                                        ppp.CustomEndCap = new AdjustableArrowCap(ppp.Width * 4, ppp.Width * 4, true);

                                        Point pc = GetOffSetPoint((Point)ls.lineList[0], rect.Location);

                                        Point pc2 = GetOffSetPoint((Point)ls.lineList[1], rect.Location);

                                        g.DrawLine(ppp, pc, pc2);
                                    }
                                }
                                else if (ls.toolStype == ToolStyle.Brush)
                                {
                                    if (ls.lineList.Count > 1)
                                    {
                                        Point[] pts = (Point[])ls.lineList.ToArray(typeof(Point));
                                        for (int i = 0; i < pts.Length; i++)
                                        {
                                            pts[i] = GetOffSetPoint(pts[i], rect.Location);
                                        }

                                        g.DrawLines(new Pen(ls.color, ls.lineSize), pts);
                                    }
                                }
                            }


                            // The callback receives the bitmap as sender, and the same bitmap then
                            // goes to the clipboard; after that the desktop background bitmap is
                            // disposed and the form closes.
                            if (savePicToRichtextBox != null)
                            {
                                savePicToRichtextBox(Tmap, new EventArgs());
                            }
                            Clipboard.SetImage(Tmap);
                            g.Dispose();
                            MyRichTextBox.MyExtRichTextBox.ClipboardImage = Tmap;
                            map.Dispose();

                            this.Close();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 画图面板边框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStrip1_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 1-pixel border just inside the tool strip's bounds; the local rect here is
            // separate from the region field of the same name.
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(78,153,210)), new Rectangle(0,0,tsbTool.Width-1, tsbTool.Height-1));

            Rectangle rect = new Rectangle(0, 2, tsbTool.Width, tsbTool.Height - 4);

            // Restricts further drawing on this Graphics to a band 2 pixels in from the top and
            // bottom.
            e.Graphics.SetClip(rect);
        }

        /// <summary>
        /// 退出（按钮）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbExit_Click(object sender, EventArgs e)
        {
            // Ends the session without producing an image.
            this.Close();
        }

        /// <summary>
        /// 确定保存（按钮）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbSave_Click(object sender, EventArgs e)
        {
            // If the save dialog is cancelled, the form stays open.
            this.Save();
        }

        private void frmJt_Load(object sender, EventArgs e)
        {

        }

        #region 画图工具


        /// <summary>
        /// 矩形工具
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbRect_Click(object sender, EventArgs e)
        {
            // Works as a toggle: clicking the checked tool turns drawing off and hides the color
            // bar, while clicking it unchecked makes it the only checked tool of the four, sets
            // toolstyle and BTool, and shows the color bar.
            if (this.tsbRect.CheckState == CheckState.Checked)
            {
                this.tsbRect.CheckState = CheckState.Unchecked;
                this.toolstyle = ToolStyle.None;
                // With BTool false, the mouse handlers go back to moving and resizing the region,
                // which still requires alBrush to be empty.
                BTool = false;
                this.lmColorBar1.Visible = false;
                this.Cursor = colorCursor;
            }
            else
            {
                this.tsbRect.CheckState = CheckState.Checked;

                this.tsbTy.CheckState = CheckState.Unchecked;
                this.tsbJt.CheckState = CheckState.Unchecked;
                this.tsbBrush.CheckState = CheckState.Unchecked;

                this.toolstyle = ToolStyle.Rect;
                BTool = true;
                this.lmColorBar1.Visible = true;
                this.Cursor = crossCursor;
            }
        }
        /// <summary>
        /// 椭圆工具
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbTy_Click(object sender, EventArgs e)
        {
            // The same toggle as the rectangle tool, for ellipses.
            if (this.tsbTy.CheckState == CheckState.Checked)
            {
                this.tsbTy.CheckState = CheckState.Unchecked;
                this.toolstyle = ToolStyle.None;
                BTool = false;
                this.lmColorBar1.Visible = false;

                this.Cursor = colorCursor;
            }
            else
            {
                this.tsbTy.CheckState = CheckState.Checked;

                this.tsbRect.CheckState = CheckState.Unchecked;
                this.tsbJt.CheckState = CheckState.Unchecked;
                this.tsbBrush.CheckState = CheckState.Unchecked;

                this.toolstyle = ToolStyle.Ellip;
                BTool = true;
                this.lmColorBar1.Visible = true;

                this.Cursor = crossCursor;
            }
        }
        /// <summary>
        /// 箭头工具
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbJt_Click(object sender, EventArgs e)
        {
            // The same toggle as the rectangle tool, for arrows.
            if (this.tsbJt.CheckState == CheckState.Checked)
            {
                this.tsbJt.CheckState = CheckState.Unchecked;
                this.toolstyle = ToolStyle.None;
                BTool = false;
                this.lmColorBar1.Visible = false;

                this.Cursor = colorCursor;
            }
            else
            {
                this.tsbJt.CheckState = CheckState.Checked;

                this.tsbRect.CheckState = CheckState.Unchecked;
                this.tsbTy.CheckState = CheckState.Unchecked;
                this.tsbBrush.CheckState = CheckState.Unchecked;


                this.toolstyle = ToolStyle.Arrow;
                BTool = true;
                this.lmColorBar1.Visible = true;

                this.Cursor = crossCursor;
            }
        }
        /// <summary>
        /// 画刷工具
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbBrush_Click(object sender, EventArgs e)
        {
            // The same toggle as the rectangle tool, for freehand strokes.
            if (this.tsbBrush.CheckState == CheckState.Checked)
            {
                this.tsbBrush.CheckState = CheckState.Unchecked;
                this.toolstyle = ToolStyle.None;
                BTool = false;
                this.lmColorBar1.Visible = false;

                this.Cursor = colorCursor;
            }
            else
            {
                this.tsbBrush.CheckState = CheckState.Checked;

                this.tsbTy.CheckState = CheckState.Unchecked;
                this.tsbJt.CheckState = CheckState.Unchecked;
                this.tsbRect.CheckState = CheckState.Unchecked;

                this.toolstyle = ToolStyle.Brush;
                BTool = true;
                this.lmColorBar1.Visible = true;


                this.Cursor = crossCursor;
            }
        }
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbCx_Click(object sender, EventArgs e)
        {
            // Removes only the newest entry in listBrush; when the list is empty nothing changes.
            if (this.listBrush.Count > 0)
            {
                // Clearing alBrush also empties the list of the last arrow or stroke, which is the
                // entry removed below, and sets its count to zero, so once no entry remains
                // MouseDown again allows moving and resizing the region.
                this.alBrush.Clear();

                // Any unfinished preview is dropped as well.
                this.currRect = Rectangle.Empty;
                this.arrowStartPoint = Point.Empty;
                this.arrowEndPoint = Point.Empty;

                int index = this.listBrush.Count - 1;
                this.listBrush.RemoveAt(index);
                this.Invalidate();
            }

        }

        #endregion

        #region 截图
        /// <summary>
        /// Results of GetDireTypes: eight border handles, the interior, and Out for everything
        /// else.
        /// </summary>
        private enum DireTypes
        {

            Left_Top, Left_Middle, Left_Bottom,
            Top_Middle,
            Right_Top, Right_Middle, Right_Bottom,
            BottomMiddle,

            Center,

            Out

        }

        /// <summary>
        /// 涂鸦类型
        /// </summary>
        private enum ToolStyle
        {
            /// <summary>
            /// None pairs with BTool false after a tool button unchecks itself.
            /// </summary>
            None,
            Arrow,
            Rect,
            Ellip,
            Brush
        }

        /// <summary>
        /// 带颜色的涂鸦信息
        /// </summary>
        private struct BrushListWithColor
        {
            /// <summary>
            /// Says which of the other fields are used: Rect and Ellip use rect with lineList null,
            /// Arrow uses exactly two Points in lineList, and Brush uses a sequence of Points.
            /// </summary>
            public ToolStyle toolStype;
            /// <summary>
            /// Holds boxed Point values that are read back with casts or ToArray(typeof(Point)).
            /// </summary>
            public ArrayList lineList;
            public Rectangle rect;
            /// <summary>
            /// Colour and width are taken from the color bar when the annotation is finished.
            /// </summary>
            public Color color;
            public int lineSize;
        }

        /// <summary>
        /// 转换int类型为方向类型枚举
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private DireTypes PhraseIntToDireTypes(int num)
        {
            // The tens digit is the column (1 left, 2 middle, 3 right) and the units digit is the
            // row (1 top, 2 middle, 3 bottom), as GetDireTypes builds them; any other code gives
            // Out.
            switch (num)
            {
                case 11:
                    return DireTypes.Left_Top;
                case 12:
                    return DireTypes.Left_Middle;
                case 13:
                    return DireTypes.Left_Bottom;
                case 31:
                    return DireTypes.Right_Top;
                case 32:
                    return DireTypes.Right_Middle;
                case 33:
                    return DireTypes.Right_Bottom;
                case 21:
                    return DireTypes.Top_Middle;
                case 23:
                    return DireTypes.BottomMiddle;
                case 22:
                    return DireTypes.Center;
                default:
                    return DireTypes.Out;
            }
        }

        private void PrintScreenForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape ends the session without output.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// 快速粘贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            // Toolbar form of the double-click finish: the same composite, callback, clipboard,
            // disposal and close, and nothing happens while no region exists.
            if (BSelect)
            {
                Bitmap map = (Bitmap)BackgroundImage;
                Bitmap Tmap = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                Graphics g = Graphics.FromImage(Tmap);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;//高质量插值   
                g.SmoothingMode = SmoothingMode.AntiAlias;

                g.DrawImage(map, 0, 0, rect, GraphicsUnit.Pixel);

                foreach (BrushListWithColor ls in listBrush)
                {
                    if (ls.toolStype == ToolStyle.Rect)
                    {
                        g.DrawRectangle(new Pen(ls.color, ls.lineSize), new Rectangle(GetOffSetPoint(ls.rect.Location, rect.Location), ls.rect.Size));
                    }
                    else if (ls.toolStype == ToolStyle.Ellip)
                    {
                        g.DrawEllipse(new Pen(ls.color, ls.lineSize), new Rectangle(GetOffSetPoint(ls.rect.Location, rect.Location), ls.rect.Size));
                    }
                    else if (ls.toolStype == ToolStyle.Arrow)
                    {
                        if (ls.lineList.Count == 2)
                        {
                            Pen ppp = new Pen(ls.color, ls.lineSize);
                            ppp.CustomEndCap = new AdjustableArrowCap(ppp.Width * 4, ppp.Width * 4, true);

                            Point pc = GetOffSetPoint((Point)ls.lineList[0], rect.Location);

                            Point pc2 = GetOffSetPoint((Point)ls.lineList[1], rect.Location);

                            g.DrawLine(ppp, pc, pc2);
                        }
                    }
                    else if (ls.toolStype == ToolStyle.Brush)
                    {
                        if (ls.lineList.Count > 1)
                        {
                            Point[] pts = (Point[])ls.lineList.ToArray(typeof(Point));
                            for (int i = 0; i < pts.Length; i++)
                            {
                                pts[i] = GetOffSetPoint(pts[i], rect.Location);
                            }

                            g.DrawLines(new Pen(ls.color, ls.lineSize), pts);
                        }
                    }
                }


                if (savePicToRichtextBox != null)
                {
                    savePicToRichtextBox(Tmap, new EventArgs());
                }
                Clipboard.SetImage(Tmap);
                g.Dispose();
                MyRichTextBox.MyExtRichTextBox.ClipboardImage = Tmap;
                map.Dispose();

                this.Close();
            }
        }
        /// <summary>
        /// 转换移动位置点(减去位移差值)
        /// </summary>
        /// <param name="p"></param>
        /// <param name="offsetPoint"></param>
        /// <returns></returns>
        private Point GetOffSetPoint(Point p,Point offsetPoint)
        {
            // Converts form coordinates to region-bitmap coordinates; with the region at
            // (200,150), the point (250,170) becomes (50,20).
            return new Point(p.X - offsetPoint.X, p.Y - offsetPoint.Y);
        }
        #endregion

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// Holds the four drawing tools, undo, save, exit and finish buttons, with two image labels
        /// as separators.
        /// </summary>
        private System.Windows.Forms.ToolStrip tsbTool;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbCx;
        private System.Windows.Forms.ToolStripButton tsbExit;
        private System.Windows.Forms.ToolStripButton tsbBrush;
        private System.Windows.Forms.ToolStripButton tsbJt;
        private System.Windows.Forms.ToolStripButton tsbRect;
        private System.Windows.Forms.ToolStripButton tsbTy;
        private System.Windows.Forms.ToolStripLabel toolStripButton2;
        private System.Windows.Forms.ToolStripLabel toolStripButton1;
        /// <summary>
        /// Source of the colour (labColor.PaddingColor) and pen width (DrawLineSize) for previews
        /// and new annotations; its starting width is 2.
        /// </summary>
        private LMColorBar lmColorBar1;
        private System.Windows.Forms.ToolStripButton toolStripButton3;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                if (colorCursor != null) { DestroyCursor(colorCursor.Handle); colorCursor.Dispose(); }
                if (crossCursor != null) { DestroyCursor(crossCursor.Handle); crossCursor.Dispose(); }
            }
        }

        /// <summary>
        /// Creates the tool strip items and the color bar and wires the form's Paint, KeyDown and
        /// mouse events to the handlers above; the form is borderless and topmost, and the
        /// constructor's maximize replaces the design size.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.tsbTool = new System.Windows.Forms.ToolStrip();
            this.tsbRect = new System.Windows.Forms.ToolStripButton();
            this.tsbTy = new System.Windows.Forms.ToolStripButton();
            this.tsbJt = new System.Windows.Forms.ToolStripButton();
            this.tsbBrush = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripLabel();
            this.tsbCx = new System.Windows.Forms.ToolStripButton();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripLabel();
            this.tsbExit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.lmColorBar1 = new LMColorBar();
            this.tsbTool.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsbTool
            // 
            this.tsbTool.BackColor = System.Drawing.Color.FromArgb(222, 238, 255);
            this.tsbTool.Dock = System.Windows.Forms.DockStyle.None;
            this.tsbTool.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsbTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbRect,
            this.tsbTy,
            this.tsbJt,
            this.tsbBrush,
            this.toolStripButton2,
            this.tsbCx,
            this.tsbSave,
            this.toolStripButton1,
            this.tsbExit,
            this.toolStripButton3});
            this.tsbTool.Location = new System.Drawing.Point(9, 9);
            this.tsbTool.Name = "tsbTool";
            this.tsbTool.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsbTool.Size = new System.Drawing.Size(250, 34);
            this.tsbTool.TabIndex = 0;
            this.tsbTool.Paint += new System.Windows.Forms.PaintEventHandler(this.toolStrip1_Paint);
            // 
            // tsbRect
            // 
            this.tsbRect.AutoSize = false;
            this.tsbRect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRect.Image = Resources.矩形工具;
            this.tsbRect.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbRect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRect.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.tsbRect.Name = "tsbRect";
            this.tsbRect.Size = new System.Drawing.Size(24, 24);
            this.tsbRect.Text = "矩形工具";
            this.tsbRect.Click += new System.EventHandler(this.tsbRect_Click);
            // 
            // tsbTy
            // 
            this.tsbTy.AutoSize = false;
            this.tsbTy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTy.Image = Resources.椭圆工具;
            this.tsbTy.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbTy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTy.Name = "tsbTy";
            this.tsbTy.Size = new System.Drawing.Size(24, 24);
            this.tsbTy.Text = "椭圆工具";
            this.tsbTy.Click += new System.EventHandler(this.tsbTy_Click);
            // 
            // tsbJt
            // 
            this.tsbJt.AutoSize = false;
            this.tsbJt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbJt.Image = Resources.箭头工具;
            this.tsbJt.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbJt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbJt.Name = "tsbJt";
            this.tsbJt.Size = new System.Drawing.Size(24, 24);
            this.tsbJt.Text = "箭头工具";
            this.tsbJt.Click += new System.EventHandler(this.tsbJt_Click);
            // 
            // tsbBrush
            // 
            this.tsbBrush.AutoSize = false;
            this.tsbBrush.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbBrush.Image = Resources.画刷工具;
            this.tsbBrush.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbBrush.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBrush.Name = "tsbBrush";
            this.tsbBrush.Size = new System.Drawing.Size(24, 24);
            this.tsbBrush.Text = "画刷工具";
            this.tsbBrush.Click += new System.EventHandler(this.tsbBrush_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.AutoSize = false;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = Resources.分割线;
            this.toolStripButton2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(8, 31);
            this.toolStripButton2.Text = "toolStripButton1";
            // 
            // tsbCx
            // 
            this.tsbCx.AutoSize = false;
            this.tsbCx.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCx.Image = Resources.撤销截图;
            this.tsbCx.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbCx.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCx.Name = "tsbCx";
            this.tsbCx.Size = new System.Drawing.Size(24, 24);
            this.tsbCx.Text = "撤销编辑";
            this.tsbCx.Click += new System.EventHandler(this.tsbCx_Click);
            // 
            // tsbSave
            // 
            this.tsbSave.AutoSize = false;
            this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSave.Image = Resources.保存;
            this.tsbSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Margin = new System.Windows.Forms.Padding(0);
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(24, 24);
            this.tsbSave.Text = "保存截图";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.AutoSize = false;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = Resources.分割线;
            this.toolStripButton1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(8, 31);
            this.toolStripButton1.Text = "toolStripButton1";
            // 
            // tsbExit
            // 
            this.tsbExit.AutoSize = false;
            this.tsbExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbExit.Image = Resources.退出截图;
            this.tsbExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbExit.Name = "tsbExit";
            this.tsbExit.Size = new System.Drawing.Size(24, 24);
            this.tsbExit.Text = "退出截图";
            this.tsbExit.Click += new System.EventHandler(this.tsbExit_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.AutoSize = false;
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = Resources.加水印;
            this.toolStripButton3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(24, 24);
            this.toolStripButton3.Text = "完成截图";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // lmColorBar1
            // 
            this.lmColorBar1.BackColor = System.Drawing.Color.FromArgb(222, 238, 255);
            this.lmColorBar1.DrawLineSize = 2;
            this.lmColorBar1.lineSize = LMColorBar.LineSize.zhong;
            this.lmColorBar1.Location = new System.Drawing.Point(9, 50);
            this.lmColorBar1.Name = "lmColorBar1";
            this.lmColorBar1.Size = new System.Drawing.Size(246, 40);
            this.lmColorBar1.TabIndex = 1;
            // 
            // PrintScreenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363, 136);
            this.Controls.Add(this.lmColorBar1);
            this.Controls.Add(this.tsbTool);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PrintScreenForm";
            this.Text = "frmJt";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmJt_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmJt_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PrintScreenForm_KeyDown);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.frmJt_MouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.frmJt_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmJt_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmJt_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmJt_MouseUp);
            this.tsbTool.ResumeLayout(false);
            this.tsbTool.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }


 

}
