/*
 * Draws a flat, owner-drawn list of contact rows on top of a WinForms TreeView. The constructor
 * switches the control to full owner drawing and hooks DrawNode, so every visible node goes
 * through OwnerDrawNode. That method paints the row background, a presence marker, an avatar with
 * a rounded overlay, the name and, if there is room, the mood text. WndProc runs on every window
 * message: it drops background-erase messages, because each row paints its own background, and
 * hides the horizontal scrollbar before normal handling. The width of the last drawn root row is
 * kept in width_ and rowWidth, which later text layout reads.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace PelveRex
{ 
    public class RecentlyTreeView : TreeView
    {
        private const uint WM_PAINT = 0x000F;
        [DllImport("User32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern int ShowScrollBar(IntPtr hWnd, int iBar, int bShow);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int nIndex);

        #region 全局常量
        /// <summary>
        /// Layout offsets in pixels used by OwnerDrawNode: FIRST and THREE are added to the row's X
        /// and Y, and SECOND is subtracted twice from the text widths.
        /// </summary>
        private const int FIRST_AROUND_MARGIN = 5;
        private const int SECOND_AROUND_MARGIN = 20;
        private const int THREE_AROUND_MARGIN = 5;
        /// <summary>
        /// Side length of the square avatar and of its rounded overlay.
        /// </summary>
        private const int IMAGE_WIDTH = 20;
        #endregion

        private bool bFirst_ = true;

        /// <summary>
        /// Overwritten with the row width on every root-node draw, so a value set through RowWidth
        /// lasts only until the next paint.
        /// </summary>
        private int rowWidth = 0;

        private Color _startColor = Color.FromArgb(222, 222, 222);
        private Color _endColor = Color.FromArgb(255, 255, 255);

        private Font _defaultFont = new Font("宋体", 9.5f);
        private readonly Image _minusImage = CloudRealImage.getImage("image/contact/first_letter_click.png");
        private readonly Image _plusImage = CloudRealImage.getImage("image/contact/first_letter_unclick.png");

        private readonly Image checkImage_ = CloudRealImage.getImage("image/contact/checkbox_checked.png");
        private readonly Image nocheckImage_ = CloudRealImage.getImage("image/contact/checkbox_unchecked.png");

        private readonly Image nodeBackImage_ = CloudRealImage.getImage("image/contact/node_back_image.png");
        private readonly Image bloldImage_ = CloudRealImage.getImage("image/mainform/Rounded.png");
       
        private readonly Image _registedOnLineImage = CloudRealImage.getImage("image/registed_online.png");
        private readonly Image _registedOffLineImage = CloudRealImage.getImage("image/registed_offline.png");
       
        private readonly Image _head_image = CloudRealImage.getImage("image/sysHeads/head-default-big.png");


        private int width_ = 0;

        #region
        public int RowWidth
        {
            get
            {
                return rowWidth;
            }
            set
            {
                rowWidth = value;
            }
        }

        public Color StartColor
        {
            get
            {
                return _startColor;
            }
            set
            {
                _startColor = value;
            }
        }
        public Color EndColor
        {
            get
            {
                return _endColor;
            }
            set
            {
                _endColor = value;
            }
        }
        #endregion


        public RecentlyTreeView()
        {
            SetDefaultProperty();
            this.DrawNode += new DrawTreeNodeEventHandler(CustomDrawNode);
        }

        private void SetDefaultProperty()
        {
            // Double buffering with all painting done in WM_PAINT, together with the erase message
            // dropped in WndProc, keeps rows from flickering while they are redrawn.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            FullRowSelect = true;
            ShowLines = false;
            Indent = 0;
            this.Font = _defaultFont;
            ShowPlusMinus = false;
            BorderStyle = BorderStyle.None;
            // OwnerDrawAll hands the whole row, text included, to CustomDrawNode; with Indent 0
            // and no lines or plus/minus glyphs, root rows start at the control's left edge.
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.BackColor = Color.White;
        }
        //自绘节点
        private void CustomDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            OwnerDrawNode(e);
        }
        private System.Drawing.SolidBrush selectedBackColor = new System.Drawing.SolidBrush(Common_s.TREENODE_SELECTED_BKGCLR);

        protected override void WndProc(ref Message m)
        {
            // Returning without calling base.WndProc means the background is never erased, so
            // every visible area must be covered by the row fill in OwnerDrawNode.
            if (m.Msg == 0x0014) return;//拦截WM_ERASEBKGND消息
            HideScrollBar(ref m);

            base.WndProc(ref m);
        }

        /// <summary>
        /// 树型节点 源码上，关闭横滚动条显示
        /// </summary>
        /// <param name="m"></param>
        private void HideScrollBar(ref Message m)
        {
            // Reads the window style on every message and hides the bar whenever the tested style
            // bit is set, so the bar is hidden again each time the bit reappears.
            int Style = GetWindowLong(this.Handle, -16);
            if ((Style & 0x00100000L) == 0x00100000L)
            {
                ShowScrollBar(this.Handle, 0, 0);
            }

        }

        private void OwnerDrawNode(DrawTreeNodeEventArgs e)
        {
            System.Drawing.Rectangle rect = e.Bounds;

            // Only root nodes are drawn; in owner-draw-all mode, nodes at deeper levels get no
            // painting at all.
            if (e.Node.Level == 0)
            {
                if (!e.Bounds.IsEmpty)
                {
                    width_ = e.Bounds.Size.Width;
                    rowWidth = width_;
                    if (e.Node != null)
                    {
                        // Every root node must be a ContactTreeNode, otherwise this cast throws.
                        ContactTreeNode sNode = (ContactTreeNode)e.Node;

                        // One pixel is trimmed from the top, so the fill starts one line below the
                        // row's bounds.
                        Rectangle nodeRect = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 1);

                        // Selected and checked rows get the same highlight fill; all other rows
                        // are filled white.
                        if (sNode.IsSelected)
                        {
                            e.Graphics.FillRectangle(selectedBackColor, nodeRect);
                        }
                        else if (sNode .IsChecked)
                        {
                            e.Graphics.FillRectangle(selectedBackColor, nodeRect);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(Brushes.White, nodeRect);
                        }
                        // The presence marker sits at X+5, Y+8 with a 13x12 size; unregistered
                        // contacts and rows without a chat object get no marker.
                        int index = e.Bounds.Location.X + FIRST_AROUND_MARGIN;
                        int indey = e.Bounds.Location.Y+FIRST_AROUND_MARGIN+3;
                        if (sNode.ContactChatObj != null)
                        {
                            if (sNode.ContactChatObj.onlineState == ContactChatObj.OnlineState.online)
                            {
                                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                                e.Graphics.DrawImage(this._registedOnLineImage, new Rectangle(index, indey, 13, 12));
                            }
                            if (sNode.ContactChatObj.onlineState == ContactChatObj.OnlineState.offline)
                            {
                                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                                e.Graphics.DrawImage(this._registedOffLineImage, new Rectangle(index, indey, 13, 12));
                            }
                            if (sNode.ContactChatObj.onlineState == ContactChatObj.OnlineState.unRegist)
                            {
                            }
                        }
                        // The avatar starts at X+28 (5+18+5) and Y+5 and is 20x20; the default
                        // head image is drawn when the node has none.
                        index = e.Bounds.Location.X + FIRST_AROUND_MARGIN + 18 + THREE_AROUND_MARGIN;
                        indey = e.Bounds.Location.Y + FIRST_AROUND_MARGIN;
                        if (sNode.HeadImage != null)
                        {
                            e.Graphics.DrawImage(sNode.HeadImage, new Rectangle(index, indey, IMAGE_WIDTH, IMAGE_WIDTH));
                        }
                        else
                        {
                            e.Graphics.DrawImage(this._head_image, new Rectangle(index, indey, IMAGE_WIDTH, IMAGE_WIDTH));
                        }
                        // Drawn after the avatar in the same rectangle, so the rounded image lies
                        // over it.
                        e.Graphics.DrawImage(this.bloldImage_, new Rectangle(index, indey, IMAGE_WIDTH, IMAGE_WIDTH));


                        // The name starts at X+50 (5+10+5+30) and Y+10, gets a box 40 pixels
                        // narrower than the row, and is trimmed with an ellipsis when too long.
                        index = e.Bounds.Location.X + FIRST_AROUND_MARGIN + 10 + THREE_AROUND_MARGIN + 30;
                        indey = e.Bounds.Location.Y + FIRST_AROUND_MARGIN + 5;
                        RectangleF nodeTextRect = new RectangleF(index, indey, width_ - (SECOND_AROUND_MARGIN + SECOND_AROUND_MARGIN), 16);
                        StringFormat stringFormat = new StringFormat();
                        stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                        using (SolidBrush textBrush = new SolidBrush(this.ForeColor))
                        {
                            e.Graphics.DrawString(sNode.Text, _defaultFont, textBrush, nodeTextRect, stringFormat);
                        }
                        if (sNode.ContactChatObj != null && sNode.ContactChatObj.Mood != string.Empty)
                        {
                            // Measures the untrimmed name so that the mood text begins right after
                            // it.
                            SizeF sf = e.Graphics.MeasureString(sNode.Text, _defaultFont);
                            index = e.Bounds.Location.X + FIRST_AROUND_MARGIN + 10 + THREE_AROUND_MARGIN + 30 + (int)sf.Width;
                            indey = e.Bounds.Location.Y + FIRST_AROUND_MARGIN + 5;
                            // The mood is drawn only if width remains: for a 200-pixel row and a
                            // 60-pixel name, 200-40-60-10 gives 90 pixels starting at X+110, while
                            // a 160-pixel name gives -10 and the mood is skipped.
                            if (rowWidth - (SECOND_AROUND_MARGIN + SECOND_AROUND_MARGIN) - sf.Width - 10 > 0)
                            {
                                nodeTextRect = new RectangleF(index, indey, rowWidth - (SECOND_AROUND_MARGIN + SECOND_AROUND_MARGIN) - sf.Width - 10, 16);
                                using (SolidBrush moodBrush = new SolidBrush(Color.FromArgb(128, 128, 128)))
                                {
                                    e.Graphics.DrawString(sNode.ContactChatObj.Mood, _defaultFont, moodBrush, nodeTextRect, stringFormat);
                                }
                            }


                        }
                        stringFormat.Dispose();
                    }

                }
            }
        }
    }
}
