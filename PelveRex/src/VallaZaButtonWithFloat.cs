/*
 * Draws a borderless image-and-text button entirely in its Paint handler, with a hover frame, a
 * one-pixel pressed offset and an optional tooltip. A constructor picks the frame images by _type,
 * and Init then sets the image and text and sizes the control around them. SetImg, SetForeColor
 * and the mouse handlers only change state and call Invalidate. The Paint handler reads
 * isMouseMove, isMouseDown and _isForceMouseDown to decide what to draw. For type 1 a press stays
 * latched in _isForceMouseDown until setMouseUp clears it, so the clicked frame survives MouseUp
 * and MouseLeave.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace PelveRex
{
    namespace userControl
    {
        public class VallaZaButtonWithFloat : UserControl
        {
            /// <summary>
            /// Image drawn at (space, space). Paint draws nothing while it is null, so Init or
            /// SetImg must supply it first.
            /// </summary>
            private Bitmap bmp = null;
            /// <summary>
            /// Frame image drawn over the whole control while it is hovered. Both types load one in
            /// their constructor.
            /// </summary>
            private Bitmap bmpFloat = null;
            /// <summary>
            /// Pressed frame, loaded only for type 1. Only the type 1 paths of Paint draw it.
            /// </summary>
            private Bitmap bmpClk = null;
            /// <summary>
            /// Text size measured once in Init with _font. The control width is derived from it.
            /// </summary>
            private SizeF _szDrawText;
            /// <summary>
            /// True from the first MouseMove until MouseLeave, and selects the hover branch of
            /// Paint.
            /// </summary>
            private bool isMouseMove = false;
            /// <summary>
            /// True between a left MouseDown and the next MouseUp. While it is set, Paint shifts
            /// the image and text by one pixel.
            /// </summary>
            private bool isMouseDown = false;
            private string content = null;
            /// <summary>
            /// Padding in pixels around the image. It is also the text's left margin and the base
            /// of its top offset.
            /// </summary>
            private int space = 3;
            // 文字颜色
            private Color foreColor = Color.Black;
            private Font _font = null;
            // 0:文件待发按钮-鼠标滑过时出现 1:菜单过滤条件右侧按钮
            private int _type = 0;
            /// <summary>
            /// Latched pressed state, used only for type 1. A left press or setDefaultMouseDown
            /// sets it, MouseUp keeps it, and only setMouseUp clears it.
            /// </summary>
            private bool _isForceMouseDown = false;

            // tooltip
            private bool _isMouseMoveToolTip = false;
            /// <summary>
            /// Created only when the two-argument constructor gets non-blank tooltip text. Every
            /// tooltip step checks it for null.
            /// </summary>
            private ToolTip _toolTip = null;
            private string _toolTipContent = null;
            /// <summary>
            /// _type still has its default 0 here, so only the type 0 hover frame is loaded and
            /// bmpClk stays null.
            /// </summary>
            public VallaZaButtonWithFloat()
            {
                InitializeComponent();
                // UserPaint together with the double-buffer styles routes all drawing through the
                // Paint handler into an off-screen buffer. ResizeRedraw repaints the control after
                // every size change.
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.DoubleBuffer, true);
                this.SetStyle(ControlStyles.ResizeRedraw, true);
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                
                if (_type == 0)
                {
                    // mouse没进去的状态
                    bmpFloat = (Bitmap)CloudRealImage.getImage(@"\image\mainform\mood_inputBk_move.png");
                }
                else if (_type == 1)
                {    
                    // MouseMove
                    bmpFloat = (Bitmap)CloudRealImage.getImage(@"\image\menu\btnBkgFloat_move.png");
                    // MouseClk
                    bmpClk = (Bitmap)CloudRealImage.getImage(@"\image\menu\btnBkgFloat_clk.png");
                }
                // Init measures the text and Paint draws it with this same font, so the computed
                // width fits the drawn text.
                _font = new Font("宋体", 9);

                this.Paint += new PaintEventHandler(VallaZaButtonWithFloat_Paint);
                this.MouseMove += new MouseEventHandler(VallaZaButtonWithFloat_MouseMove);
                this.MouseLeave += new System.EventHandler(VallaZaButtonWithFloat_MouseLeave);
                this.MouseDown += new MouseEventHandler(VallaZaButtonWithFloat_MouseDown);
                this.MouseUp += new MouseEventHandler(VallaZaButtonWithFloat_MouseUp);
                
            }


            /// <summary>
            /// _type must be set before the image loading below, because it chooses which frames
            /// are loaded. Any value other than 0 or 1 loads none, and Paint then draws nothing
            /// because bmpFloat stays null.
            /// </summary>
            public VallaZaButtonWithFloat(int type = 0, string toolTipContent = "")
            {
                InitializeComponent();
                // type 0:文件待发按钮-鼠标滑过时出现 1:菜单过滤条件右侧按钮
                _type = type;
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.DoubleBuffer, true);
                this.SetStyle(ControlStyles.ResizeRedraw, true);
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                if (_type == 0)
                {
                    //mouse没进去的状态
                    bmpFloat = (Bitmap)CloudRealImage.getImage(@"\image\mainform\mood_inputBk_move.png");
                }
                else if (_type == 1)
                {
                    // MouseMove
                    bmpFloat = (Bitmap)CloudRealImage.getImage(@"\image\menu\btnBkgFloat_move.png");
                    // MouseClk
                    bmpClk = (Bitmap)CloudRealImage.getImage(@"\image\menu\btnBkgFloat_clk.png");
                }
                _font = new Font("宋体", 9);

                this.Paint += new PaintEventHandler(VallaZaButtonWithFloat_Paint);
                this.MouseMove += new MouseEventHandler(VallaZaButtonWithFloat_MouseMove);
                this.MouseLeave += new System.EventHandler(VallaZaButtonWithFloat_MouseLeave);
                this.MouseDown += new MouseEventHandler(VallaZaButtonWithFloat_MouseDown);
                this.MouseUp += new MouseEventHandler(VallaZaButtonWithFloat_MouseUp);
                
                _toolTipContent = toolTipContent;
                // Blank or whitespace text leaves _toolTip null, so the mouse handlers skip all
                // tooltip work. The delays are in milliseconds: the tip appears after 1 s and
                // hides after 4 s.
                if (!string.IsNullOrWhiteSpace(_toolTipContent))
                {
                    _toolTip = new ToolTip();
                    _toolTip.AutoPopDelay = 4000;
                    _toolTip.InitialDelay = 1000;
                    _toolTip.ReshowDelay = 300;
                    _toolTip.ShowAlways = true;
                    _toolTip.SetToolTip(this, _toolTipContent);
                }
            }

            /// <summary>
            /// Clears only the transient press. _isForceMouseDown stays set, so a type 1 button
            /// keeps its clicked frame.
            /// </summary>
            void VallaZaButtonWithFloat_MouseUp(object sender, MouseEventArgs e)
            {
                isMouseDown = false;
                this.Invalidate();
            }

            void VallaZaButtonWithFloat_MouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    //只有菜单的时候可以进来
                    if (_type == 1)
                    {
                        _isForceMouseDown = true;
                    }
                    isMouseDown = true;
                    this.Invalidate();
                }
            }

            /// <summary>
            /// Puts the button in the pressed state without a click. For type 0 this lasts until
            /// the next MouseUp; for type 1 it lasts until setMouseUp.
            /// </summary>
            public void  setDefaultMouseDown()
            {
                if (_type == 1)
                {
                    _isForceMouseDown = true;
                }
                isMouseDown = true;
                this.Invalidate();
                
            }


            /// <summary>
            /// A null image leaves the control unchanged, text included. Height is the image height
            /// plus 6. With text, Width = 3 + image width + 1 + measured text width + 3 - 1; a
            /// 16-pixel image with text measuring 40.7 pixels gives 3 + 16 + 1 + 40 + 2 = 62.
            /// Without text, Width is the image width plus 6, and a non-square image gets 2 extra
            /// pixels of height.
            /// </summary>
            public void Init(Bitmap bmpValue = null, string text = null)
            {
                if (bmpValue == null)
                {
                    return;
                }
                bmp = bmpValue;
                content = text;
                this.Height = bmp.Height + 4 + 2;
                if (!string.IsNullOrWhiteSpace(content))
                {
                    // 操作label
                    Graphics g1 = this.CreateGraphics();
                    _szDrawText = g1.MeasureString(content, _font);
                    this.Width = space + bmp.Width + 1 + (int)_szDrawText.Width + space - 1;
                    g1.Dispose();
                }
                else
                {
                    this.Width = bmp.Width + 4 + 2;
                    if (bmp.Width == bmp.Height)
                    {
                        // type:0
                    }
                    else
                    {
                        // type:1

                        this.Height += 2;
                    }
                }
            }

            // We just need to handle the Paint event
            private void VallaZaButtonWithFloat_Paint(object sender, PaintEventArgs e)
            {
                // There are three cases. When not hovered, Paint draws the image and text at rest,
                // or for a latched type 1 button the pressed layout with bmpClk. When hovered, it
                // draws the image, the text and a frame on top. A held button always moves the
                // image and text one pixel right and down.
                if (bmp == null || bmpFloat == null)
                {
                    return;
                }
                Graphics g = e.Graphics;
                if (!isMouseMove)
                {
                    //无mouseMove
                    if (_type == 0)
                    {
                        // 画在拉出的部分
                        Rectangle dr = new Rectangle(space, space, bmp.Width, bmp.Height);
                        ImageFormat fmt = bmp.RawFormat;
                        if (fmt.Equals(ImageFormat.Gif))
                        {
                        }
                        else
                        {
                            g.DrawImage(bmp, dr);
                        }

                        // 文字
                        if (!string.IsNullOrWhiteSpace(content))
                        {
                            // The text top is space + 4 = 7 for images taller than 17 pixels, and
                            // space + 3 = 6 otherwise.
                            int y = bmp.Height > 17 ? space + 4 : space + 3;
                            using (SolidBrush brush = new SolidBrush(foreColor)) g.DrawString(content, _font, brush, new PointF(space + bmp.Width + 1, y));
                        }
                    }
                    else if (_type == 1)
                    {
                        if (!_isForceMouseDown)
                        {
                            // 画在拉出的部分
                            Rectangle dr = new Rectangle(space, space, bmp.Width, bmp.Height);
                            ImageFormat fmt = bmp.RawFormat;
                            if (fmt.Equals(ImageFormat.Gif))
                            {
                            }
                            else
                            {
                                g.DrawImage(bmp, dr);
                            }


                            // 文字
                            if (!string.IsNullOrWhiteSpace(content))
                            {
                                int y = bmp.Height > 17 ? space + 4 : space + 3;
                                using (SolidBrush brush = new SolidBrush(foreColor)) g.DrawString(content, _font, brush, new PointF(space + bmp.Width + 1, y));
                            }
                        }
                        else
                        {
                            // 整控件
                            Rectangle dr = new Rectangle(space, space, bmp.Width, bmp.Height);
                            int y = bmp.Height > 17 ? space + 4 : space + 3;
                            PointF ptF = new PointF(space + bmp.Width + 1, y);

                            if (isMouseDown)
                            {
                                dr = new Rectangle(dr.Left + 1, dr.Top + 1, bmp.Width, bmp.Height);
                                ptF = new PointF(ptF.X + 1, ptF.Y + 1);
                                _isForceMouseDown = true;
                            }

                            // 画在拉出的部分
                            g.DrawImage(bmp, dr);

                            // 文字
                            if (!string.IsNullOrWhiteSpace(content))
                            {

                                using (SolidBrush brush = new SolidBrush(foreColor)) g.DrawString(content, _font, brush, ptF);
                            }
                            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
                            // The frame is drawn last, across the full client rectangle, so it
                            // lies over the image and text.
                            Common_s.DrawRect(g, bmpClk, rect, new Rectangle(4, 4, 4, 4));

                        }


                    }
                }
                else
                {
                    // 整控件
                    Rectangle dr = new Rectangle(space, space, bmp.Width, bmp.Height);
                    int y = bmp.Height > 17 ? space + 4 : space + 3;
                    PointF ptF = new PointF(space + bmp.Width + 1, y);

                    if (isMouseDown)
                    {
                        dr = new Rectangle(dr.Left + 1, dr.Top + 1, bmp.Width, bmp.Height);
                        ptF = new PointF(ptF.X + 1, ptF.Y + 1);
                    }

                    // 画在拉出的部分
                    g.DrawImage(bmp, dr);

                    // 文字
                    if (!string.IsNullOrWhiteSpace(content))
                    {

                        using (SolidBrush brush = new SolidBrush(foreColor)) g.DrawString(content, _font, brush, ptF);
                    }

                    Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
                    // Frame choice while hovered: type 0 always uses bmpFloat. Type 1 uses bmpClk
                    // while held or latched, and bmpFloat otherwise.
                    if (_type == 0)
                    {
                        Common_s.DrawRect(g, bmpFloat, rect, new Rectangle(4, 4, 4, 4));
                    }
                    else if (_type == 1)
                    {
                        if (isMouseDown)
                        {
                            Common_s.DrawRect(g, bmpClk, rect, new Rectangle(4, 4, 4, 4));
                        }
                        else
                        {
                            if (_isForceMouseDown)
                            {
                                Common_s.DrawRect(g, bmpClk, rect, new Rectangle(4, 4, 4, 4));    
                            }
                            else
                            {
                                Common_s.DrawRect(g, bmpFloat, rect, new Rectangle(4, 4, 4, 4));
                            }
                        }
                    }

                }
            }

            private void VallaZaButtonWithFloat_MouseMove(object sender, MouseEventArgs e)
            {
                // The tooltip text is registered once per hover, guarded by _isMouseMoveToolTip,
                // rather than on every move event.
                if (!_isMouseMoveToolTip && _toolTip != null)
                {
                    _toolTip.SetToolTip(this, _toolTipContent);
                    _isMouseMoveToolTip = true;
                }
                isMouseMove = true;
                this.Invalidate();
            }

            private void VallaZaButtonWithFloat_MouseLeave(object sender, System.EventArgs e)
            {
                if (_isMouseMoveToolTip && _toolTip != null)
                {
                    // Hides the tip on leave and resets the flag, so the next hover registers it
                    // again.
                    _toolTip.Hide(this);
                    _isMouseMoveToolTip = false;
                }

                isMouseMove = false;
                this.Invalidate();
            }

            public void SetForeColor(Color clr)
            {
                foreColor = clr;
                this.Invalidate();
            }


            // 设置当前图片
            public void SetImg(Bitmap bmpValue)
            {
                // Null is ignored. Unlike Init, this does not recalculate the size, so the layout
                // keeps the size Init set.
                if (bmpValue == null)
                {
                    return;
                }
                bmp = bmpValue;
                this.Invalidate();

            }

            /// <summary>
            /// Does nothing unless the press is latched. When it is, both pressed flags are
            /// cleared, so the button returns to its rest or hover look.
            /// </summary>
            public void setMouseUp()
            {
                if (_isForceMouseDown)
                {
                    _isForceMouseDown = false;
                    isMouseDown = false;
                    this.Invalidate();
                }
            }

            #region 组件设计器生成的代码

            /// <summary> 
            /// 必需的设计器变量。
            /// </summary>
            private System.ComponentModel.IContainer components = null;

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
                if (disposing)
                {
                    if (_toolTip != null)
                    {
                        _toolTip.Dispose();
                        _toolTip = null;
                    }
                    if (_font != null)
                    {
                        _font.Dispose();
                        _font = null;
                    }
                }
                base.Dispose(disposing);
            }

            /// <summary> 
            /// 设计器支持所需的方法 - 不要
            /// 使用代码编辑器修改此方法的内容。
            /// </summary>
            private void InitializeComponent()
            {
                this.SuspendLayout();
                // 
                // VallaZaButtonWithFloat
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.BackColor = System.Drawing.Color.Transparent;
                this.Name = "VallaZaButtonWithFloat";
                this.Size = new System.Drawing.Size(68, 23);
                this.ResumeLayout(false);
            }

            #endregion
        }
    }
}
