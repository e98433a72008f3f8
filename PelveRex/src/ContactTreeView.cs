/*
 * Draws a contact list as an owner-drawn tree. Top-level nodes are group headers and deeper nodes
 * are contacts. The constructor turns on full owner drawing and sends every DrawNode event to
 * OwnerDrawNode. OwnerDrawNode paints each row by hand from fixed pixel offsets and cached images,
 * so no built-in lines, indents or plus/minus glyphs appear. WndProc runs before every message: it
 * hides a horizontal scroll bar and drops background-erase messages. Each draw also records the
 * row width in RowWidth.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CRTV;

namespace PelveRex
{
    /// <summary>
    /// Header nodes must be TorraTixTreeNode and all deeper nodes ContactTreeNode, because
    /// OwnerDrawNode casts each node by its level.
    /// </summary>
    public class ContactTreeView : TreeView
    {
        #region 私有变量

        private const UInt32 WM_PAINT = 0x000F;

        // 隐藏滚动条相关变量
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int ShowScrollBar(IntPtr hWnd, int iBar, int bShow);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int nIndex);

        // 用于画背景色，2014-9-27改为使用图片作为背景
        private const int FIRST_AROUND_MARGIN = 5;
        private const int SECOND_AROUND_MARGIN = 20; // 20留给展开收缩图标
        private const int THREE_AROUND_MARGIN = 5;
        private const int IMAGE_WIDTH = 20; // 头像宽度也为20
        /// <summary>
        /// Refreshed from the node bounds on every draw; the contact name and mood text widths are
        /// computed from it.
        /// </summary>
        private int rowWidth = 0;
        private System.Drawing.Color _startColor = System.Drawing.Color.FromArgb(222, 222, 222);
        private System.Drawing.Color _endColor = System.Drawing.Color.FromArgb(255, 255, 255);

        // 设置个性化字体
        private bool bFirst_ = true;
        private System.Drawing.Font _defaultFont = new System.Drawing.Font("宋体", 9.5f);
        private readonly System.Drawing.Image _minusImage = TorraTixImage.getImage("image/contact/first_letter_click.png");
        private readonly System.Drawing.Image _plusImage = TorraTixImage.getImage("image/contact/first_letter_unclick.png");
        private readonly Image checkImage_ = TorraTixImage.getImage("image/contact/checkbox_checked.png");
        private readonly Image nocheckImage_ = TorraTixImage.getImage("image/contact/checkbox_unchecked.png");
        private readonly Image nodeBackImage_ = TorraTixImage.getImage("image/contact/node_back_image.png");
        /// <summary>
        /// Drawn over every avatar after the avatar itself, so it frames custom and default heads
        /// alike.
        /// </summary>
        private readonly Image bloldImage_ = TorraTixImage.getImage("image/mainform/Rounded.png");

        private readonly Image _registedOnLineImage = TorraTixImage.getImage("image/registed_online.png");
        private readonly Image _registedOffLineImage = TorraTixImage.getImage("image/registed_offline.png");
        /// <summary>
        /// Fallback avatar drawn when a contact node has no HeadImage.
        /// </summary>
        private readonly Image _head_image = TorraTixImage.getImage("image/sysHeads/head-default-big.png");
        private int width_ = 0;
        #endregion

        public int RowWidth { get { return rowWidth; } set { rowWidth = value; } }
        // 用于画背景色
        public Color StartColor { get { return _startColor; } set { _startColor = value; } }
        public Color EndColor { get { return _endColor; } set { _endColor = value; } }

        /// <summary>
        /// When true, header rows are drawn without their checkbox.
        /// </summary>
        public bool IsSingleType { get { return _isSingleType; } set { _isSingleType = value; } }
        /// <summary>
        /// 保存Color对象
        /// </summary>  
        SolidBrush selectedBackColor = new SolidBrush(Common_s.TREENODE_SELECTED_BKGCLR);
        private bool _isSingleType = false;

        public ContactTreeView(bool isSingleType = false)
        {
            this._isSingleType = isSingleType;
            this.SetDefaultProperty();

            // 订阅该事件是为了解决重画时其他节点错乱的问题
            this.DrawNode += new DrawTreeNodeEventHandler(this.CustomDrawNode);

        }

        /// <summary>
        /// 设置树形结构默认的一些属性
        /// </summary>
        private void SetDefaultProperty()
        {
            // Painting is done off-screen in one pass, which works together with the erase-message
            // skip in WndProc.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            FullRowSelect = true;
            ShowLines = false;
            // Zero indent, no lines and no plus/minus glyphs, because OwnerDrawNode positions
            // everything itself from the row's left edge.
            Indent = 0;
            this.Font = _defaultFont;
            ShowPlusMinus = false;
            BorderStyle = BorderStyle.None;
            // OwnerDrawAll hands the whole row, text included, to the DrawNode handler.
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
            BackColor = Color.White;
        }


        // 重绘选项
        private void CustomDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            this.OwnerDrawNode(e);
        }


        protected override void WndProc(ref Message m)
        {
            // Runs before every message, including the erase message dropped below, so the
            // horizontal bar is hidden again as soon as its style bit reappears.
            HideScrollBar(ref m);

            // 忽略擦除背景消息，解决页面闪烁问题
            if (m.Msg == 0x0014)
            {
                return;
            }

            base.WndProc(ref m);
        }

        #region 方法

        /// <summary>
        /// Level 0 gets the header layout (background image, expand icon, text, tip text,
        /// checkbox); deeper levels get the contact layout (fill, status icon, avatar, name, mood).
        /// All coordinates are offsets from e.Bounds.
        /// </summary>
        private void OwnerDrawNode(DrawTreeNodeEventArgs e)
        {
            Rectangle Bounds = e.Bounds;
            // Stored before drawing so the checkbox position and the text widths below use the
            // current row width.
            width_ = e.Bounds.Size.Width;
            rowWidth = width_;

            if (e.Node.Level == 0)
            {
                if (e.Node != null)
                {
                    TorraTixTreeNode node = (TorraTixTreeNode)e.Node;

                    if (node.IsSelected)
                    {
                        e.Graphics.DrawImage(nodeBackImage_, Bounds);
                    }
                    else
                    {
                        e.Graphics.DrawImage(nodeBackImage_, Bounds);
                    }

                    // The expand icon is 8x8 at 10 px from the row's left and top; IsExpanded
                    // chooses between the two images.
                    int upX = e.Bounds.Location.X + FIRST_AROUND_MARGIN + THREE_AROUND_MARGIN;
                    int upY = e.Bounds.Location.Y + 10;
                    e.Graphics.DrawImage(node.IsExpanded ? _plusImage : _minusImage, new Rectangle(upX, upY, 8, 8));


                    // Measured so the tip text can start exactly where the header text ends.
                    SizeF sizef = e.Graphics.MeasureString(e.Node.Text, this._defaultFont);
                    upX = e.Bounds.Location.X + IMAGE_WIDTH + THREE_AROUND_MARGIN;
                    upY = e.Bounds.Location.Y + FIRST_AROUND_MARGIN + THREE_AROUND_MARGIN;
                    e.Graphics.DrawString(node.Text, this._defaultFont, Brushes.Black,
                        new PointF(upX, upY));


                    // For example, a header at X=0 with text 48 px wide puts the tip text at
                    // 20+5+48 = 73.
                    upX = e.Bounds.Location.X + IMAGE_WIDTH + THREE_AROUND_MARGIN + (int)sizef.Width;
                    upY = e.Bounds.Location.Y + FIRST_AROUND_MARGIN + THREE_AROUND_MARGIN;
                    e.Graphics.DrawString(node.TipText, this._defaultFont, Brushes.Black,
                        new PointF(upX, upY));

                    if (!_isSingleType)
                    {
                        // Placed from the row width, not from the bounds X: with a 200 px row, the
                        // 14x14 box spans x 165 to 179.
                        upX = width_ - 35;
                        upY = e.Bounds.Location.Y + 5 + 3;
                        e.Graphics.DrawImage(node.IsChecked ? checkImage_ : nocheckImage_, new Rectangle(upX, upY, 14, 14));
                    }
                }
            }
            else
            {
                if (!Bounds.IsEmpty)
                {
                    if (e.Node != null)
                    {
                        // Any non-header node must be a ContactTreeNode, or this cast throws.
                        ContactTreeNode node = (ContactTreeNode)e.Node;
                        // Starts one pixel lower and is one pixel shorter, which leaves a 1 px
                        // unpainted line between contact rows.
                        Rectangle backRect = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 1);

                        if (node.IsSelected)
                        {
                            e.Graphics.FillRectangle(selectedBackColor, backRect);
                        }
                        else
                        {
                            // Checked but unselected rows get the same fill as the selected row.
                            if (node.IsChecked)
                            {
                                e.Graphics.FillRectangle(selectedBackColor, backRect);
                            }
                            else
                            {
                                e.Graphics.FillRectangle(Brushes.White, backRect);
                            }
                        }

                        int upX = e.Bounds.Location.X + 5;
                        int upY = e.Bounds.Location.Y + 5 + 3;
                        // Status icon, 13x12 at (X+5, Y+8). Unregistered contacts get no icon.
                        if (node.ContactChatObj != null)
                        {
                            if (node.ContactChatObj.onlineState == ContactChatObj.OnlineState.online)
                            {
                                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                                e.Graphics.DrawImage(_registedOnLineImage, new Rectangle(upX, upY, 13, 12));
                            }
                            if (node.ContactChatObj.onlineState == ContactChatObj.OnlineState.offline)
                            {
                                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                                e.Graphics.DrawImage(_registedOffLineImage, new Rectangle(upX, upY, 13, 12));
                            }
                            if (node.ContactChatObj.onlineState == ContactChatObj.OnlineState.unRegist)
                            {

                            }
                        }

                        // Avatar at X+28, Y+5, size 20x20: the 5 px margin, plus 18 px for the
                        // status icon, plus 5 px.
                        upX = e.Bounds.Location.X + FIRST_AROUND_MARGIN + 18 + THREE_AROUND_MARGIN;
                        upY = e.Bounds.Location.Y + + FIRST_AROUND_MARGIN;
                        if (node.HeadImage != null)
                        {
                            e.Graphics.DrawImage(node.HeadImage, new Rectangle(upX, upY, 20, 20));
                        }
                        else
                        {
                            e.Graphics.DrawImage(_head_image, new Rectangle(upX, upY, 20, 20));
                        }
                        e.Graphics.DrawImage(bloldImage_, new Rectangle(upX, upY, 20, 20));

                        // 画字
                        upY = e.Bounds.Location.Y + 5 + THREE_AROUND_MARGIN; // 字体高度为16，整体高度为24，上下两个间距则都为4(赋值为5，看着整齐)
                        // The name starts at X+50 (5+20+20+5), to the right of the avatar.
                        upX = e.Bounds.Location.X + FIRST_AROUND_MARGIN + SECOND_AROUND_MARGIN + IMAGE_WIDTH + THREE_AROUND_MARGIN;

                        // The name box is rowWidth-40 wide and 16 high; EllipsisCharacter shortens
                        // long names with an ellipsis.
                        RectangleF rf = new RectangleF(upX, upY, (int)(rowWidth - 40), 16);
                        StringFormat sf = new StringFormat();
                        sf.Trimming = StringTrimming.EllipsisCharacter;
                        using (SolidBrush textBrush = new SolidBrush(this.ForeColor))
                        {
                            e.Graphics.DrawString(node.Text, _defaultFont, textBrush, rf, sf);
                        }

                        if (node.ContactChatObj.Mood != String.Empty)
                        {
                            SizeF sizef = e.Graphics.MeasureString(e.Node.Text, this._defaultFont);
                            upX = e.Bounds.Location.X + FIRST_AROUND_MARGIN + SECOND_AROUND_MARGIN + IMAGE_WIDTH + THREE_AROUND_MARGIN + (int)sizef.Width;
                            upY = e.Bounds.Location.Y + 5 + THREE_AROUND_MARGIN;
                            // The mood goes right after the measured name, in the width left over.
                            // With a 200 px row and a 60 px name, the box is 200-40-60-10 = 90 px
                            // wide and starts at X+110. If no width is left, the mood is skipped.
                            if (((float)rowWidth - 40 - sizef.Width - 10) > 0)
                            {
                                rf = new RectangleF(upX, upY, (float)rowWidth - 40 - sizef.Width - 10, 16);
                                using (SolidBrush moodBrush = new SolidBrush(System.Drawing.Color.FromArgb(128, 128, 128)))
                                {
                                    e.Graphics.DrawString(node.ContactChatObj.Mood, _defaultFont, moodBrush, rf, sf);
                                }
                            }
                        }
                        sf.Dispose();
                    }
                }
            }
        }

        private void HideScrollBar(ref Message m)
        {
            // Reads the window style (index -16 in the Win32 API). If the horizontal scroll bar
            // style bit is set, it hides the horizontal bar (bar 0). The message itself is not
            // inspected.
            int currentStyle = GetWindowLong(this.Handle, (-16));
            if ((currentStyle & 0x00100000L) == 0x00100000L)
            {
                ShowScrollBar(this.Handle, 0, 0);
            }
        }
        #endregion
    }

}
