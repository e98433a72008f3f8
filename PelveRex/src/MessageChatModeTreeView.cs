/*
 * Draws a message list as an owner-drawn tree: top-level rows are conversation headers and child
 * rows are single messages. The constructor switches the tree to full owner drawing and hooks
 * DrawNode, so every row passes through OwnerDrawNode. That method casts the node by its level to
 * MessageChatModeRootNode or MessageChatModeBodyNode and paints the background, icons and text at
 * fixed pixel offsets. The right-hand columns are placed from the row width read on each paint, so
 * resizing the control moves the time, date and checkbox columns. WndProc suppresses background
 * erasing, so each row's own painting has to cover its area.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelveRex
{
    public class MessageChatModeTreeView : TreeView
    {
        private const  uint WM_PAINT = 0x000F;
        private const int FIRST_AROUND_MARGIN = 5;// 元素周围边空 -设为5
        private const int SECOND_AROUND_MARGIN = 20;// 元素周围边空 -设为20
        private const int THREE_AROUND_MARGIN = 5;// 元素周围边空 -设为5
        //头像宽度
        private const int IMAGE_WIDTH = 20;// 头像大小

        /// <summary>
        /// Overwritten with the current row's width on every node paint, so a value set through
        /// RowWidth lasts only until the next row is drawn.
        /// </summary>
        private int rowWidth = 0;

        // 窗体消息的处理 0xF 用来重绘目的。0x14 用来发消息给TreeView,抹掉/批准擦掉背景
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
        bool bFirst_ = true;
        
        #region 属性
        /// <summary>
        /// 获取或设置node行的列宽度
        /// </summary>
        public int RowWidth
        {
            get { return rowWidth; }
            set { rowWidth = value; }
        }

        /// <summary>
        /// 获取或设置起始颜色,默认浅灰色222,222,222
        /// </summary>
        public Color StartColor
        {
            get { return _startColor; }
            set { _startColor = value; }
        }
        /// <summary>
        /// 获取或设置终止颜色,默认白色
        /// </summary>
        public Color EndColor
        {
            get { return _endColor; }
            set { _endColor = value; }
        }
        #endregion
        #region 私有变量
        # region cors
        private Color _startColor = Color.FromArgb(222, 222, 222);
        private Color _endColor = Color.FromArgb(255, 255, 255);
        #endregion
        # region Font
        private Font _defaultFont = new Font("宋体", 9.5f);
        #endregion
        #region images
        //读取第一个字母点击后图片
        private readonly Image _minusImage = CloudRealImage.getImage("image/contact/first_letter_click.png");
        //读取第一个字母没有点击后图片
        private readonly Image _plusImage = CloudRealImage.getImage("image/contact/first_letter_unclick.png");
        //读取选中框图片
        private readonly Image checkImage_ = CloudRealImage.getImage("image/contact/checkbox_checked.png");
        //读取未选中框图片
        private readonly Image nocheckImage_ = CloudRealImage.getImage("image/contact/checkbox_unchecked.png");
        //整个背景图片
        private readonly Image nodeBackImage_ = CloudRealImage.getImage("image/contact/node_back_image.png");
        //未读图片
        private readonly Image _messageUnReadImage = CloudRealImage.getImage("image/messageControl/unread.png");
        //发送失败图片
        private readonly Image _messageUnSendImage = CloudRealImage.getImage("image/messageControl/unsend.png");
        #endregion

        //控件宽度
        private int width_ = 0;

        //选中背景颜色
        SolidBrush selectedBackColor = new SolidBrush(Common_s.TREENODE_SELECTED_BKGCLR);

        #endregion


        #region public构造函数
        public MessageChatModeTreeView()
        {
            SetDefaultProperty();
            this.DrawNode += new DrawTreeNodeEventHandler(CustomDrawNode);
        }
        #endregion
        #region WndProc重写
        /// <summary>
        /// Returning on WM_ERASEBKGND (0x0014) without calling the base means the control is never
        /// cleared to its background color before nodes repaint; each row's own fill or image has
        /// to cover it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0014)   // 禁掉背景重绘
                return;
            base.WndProc(ref m);
        }
        #endregion
        #region 默认设置
        /// <summary>
        /// Called from the constructor. OwnerDrawAll hands all node painting to CustomDrawNode, and
        /// zero indent with hidden lines and plus/minus glyphs leaves no native decoration beside
        /// the owner-drawn content.
        /// </summary>
        private void SetDefaultProperty()
        {
            this.FullRowSelect = true;
            this.ShowLines = false;
            this.Indent = 0;
            this.Font = _defaultFont;
            this.ShowPlusMinus = false;
            this.BorderStyle = BorderStyle.None;
            this.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.BackColor = System.Drawing.Color.White;
        }
        #endregion
        #region H:显示结点,当执行DrawNode事件时,执行此操作
        private void CustomDrawNode(Object sender,DrawTreeNodeEventArgs e)
        {
            this.OwnerDrawNode( e);
        }
        #endregion
        #region  自定义绘制方法
        /// <summary>
        /// Positions come from e.Bounds plus fixed margins, while the right-hand columns use width_
        /// instead of the bounds' X. Level 0 nodes must be MessageChatModeRootNode and deeper nodes
        /// MessageChatModeBodyNode, or the casts throw InvalidCastException.
        /// </summary>
        private void OwnerDrawNode(DrawTreeNodeEventArgs e)
        {
            System.Drawing.Rectangle rect = e.Bounds;
            width_ = e.Bounds.Size.Width;
            rowWidth = width_;

            if (e.Node.Level ==0)
            {//父节点
                if (e.Node != null)
                {
                    MessageChatModeRootNode rootNode = (MessageChatModeRootNode)e.Node;
                    if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
                    {
                        e.Graphics.DrawImage(nodeBackImage_, rect);
                    }
                    else
                    {
                        e.Graphics.DrawImage(nodeBackImage_, rect);
                    }

                    //1.添加箭头标识
                    int X = e.Bounds.Location.X + FIRST_AROUND_MARGIN * 2;
                    // The expand arrow is an 8x8 image placed 10 px in from the row's top-left
                    // corner; for a row at Y = 40 it lands at Y = 50. Which of the two images is
                    // drawn follows rootNode.IsExpanded.
                    int Y = e.Bounds.Location.Y + FIRST_AROUND_MARGIN * 2;
                    e.Graphics.DrawImage((rootNode.IsExpanded == true) ? _plusImage : _minusImage, new Rectangle(X, Y, 8, 8));

                    // The header text is measured first so TipText can start where the header
                    // ends: with Bounds.X = 0 and text 60 px wide, the header starts at 25 and
                    // TipText at 85.
                    SizeF sizeF_ = e.Graphics.MeasureString(e.Node.Text, this._defaultFont);
                    //2.添加字符
                    X = e.Bounds.Location.X + IMAGE_WIDTH + FIRST_AROUND_MARGIN;
                    Y = e.Bounds.Location.Y + FIRST_AROUND_MARGIN * 2;
                    e.Graphics.DrawString(rootNode.Text, _defaultFont, Brushes.Black, X, Y);

                    //添加注释
                    X = e.Bounds.Location.X + IMAGE_WIDTH + FIRST_AROUND_MARGIN + (int)sizeF_.Width;
                    Y = e.Bounds.Location.Y + FIRST_AROUND_MARGIN * 2;
                    e.Graphics.DrawString(rootNode.TipText, _defaultFont, Brushes.Black, X, Y);//添加注释 

                    //5.添加最新时间
                    X = width_ - SECOND_AROUND_MARGIN * 4;
                    // The latest time sits 80 px left of the control's right edge and the checkbox
                    // image 35 px left of it. With width 300 these land at X = 220 and X = 265,
                    // whatever the header text length.
                    Y = e.Bounds.Location.Y + FIRST_AROUND_MARGIN * 2;//不加处理
                    e.Graphics.DrawString(rootNode.StrLatestTiem, _defaultFont, Brushes.Black, X, Y);

                    //添加CheckBox选择框
                    X = width_ - 35;
                    Y = e.Bounds.Location.Y + FIRST_AROUND_MARGIN + 3;
                    e.Graphics.DrawImage(rootNode.IsChecked ? checkImage_ : nocheckImage_, new Rectangle(X, Y, 14, 14));

                }
            }
            else//子节点
            {
                // Rows that report empty bounds draw nothing.
                if (!e.Bounds.IsEmpty)//有实体时
                {
                    if (e.Node != null)
                    {
                        MessageChatModeBodyNode bodyNode = (MessageChatModeBodyNode)e.Node;

                        // The highlight fill starts 1 px below the row top and is 1 px shorter,
                        // leaving a thin unfilled line above highlighted rows; the plain white
                        // fill covers the full bounds.
                        Rectangle renderRectangle = new Rectangle(e.Bounds.X, e.Bounds.Y+1, e.Bounds.Width, e.Bounds.Height-1);

                        // Selected rows and rows marked IsCTRLChecked share one highlight brush,
                        // so both look the same.
                        if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
                        {
                            e.Graphics.FillRectangle(this.selectedBackColor, renderRectangle);
                        }
                        else if (bodyNode.IsCTRLChecked)
                        {
                            e.Graphics.FillRectangle(this.selectedBackColor, renderRectangle);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                        }

                        //1.添加未读图片
                        int X = e.Bounds.Location.X + FIRST_AROUND_MARGIN;
                        int Y = e.Bounds.Location.Y + FIRST_AROUND_MARGIN + 3;

                        // Only unread and send-failed messages get a 17x17 icon at (Left+5,
                        // Top+5). Other states leave that slot blank, but the text still starts
                        // after it, so rows stay aligned.
                        MessageState messageState = bodyNode.MessageState;
                        if (messageState == MessageState.m_Unread || messageState == MessageState.m_SendFailed)
                        {
                            if (messageState == MessageState.m_Unread)
                            {
                                // InterpolationMode stays set on e.Graphics for the rest of this
                                // row's drawing.
                                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                                e.Graphics.DrawImage(this._messageUnReadImage, new Rectangle(X, Y - 3, 17, 17));
                            }
                            if (messageState == MessageState.m_SendFailed)
                            {
                                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                                e.Graphics.DrawImage(this._messageUnSendImage, new Rectangle(X, Y - 3, 17, 17));
                            }
                        }

                        //3.添加字符
                        X = e.Bounds.Location.X + FIRST_AROUND_MARGIN + 18 + THREE_AROUND_MARGIN;
                        // The text starts at Left + 5 + 18 + 5 = Left + 28, just past the icon's
                        // right edge at Left + 22. The box is width_ - 120 wide and 16 high with
                        // ellipsis trimming. With width 300 the body fills 28..208, the date
                        // begins at 210 and the tip at 258.
                        Y = e.Bounds.Location.Y + FIRST_AROUND_MARGIN + 3;
                        RectangleF textRect = new RectangleF(X, Y, width_ - 120, 16);
                        StringFormat strFormat = new StringFormat();
                        SolidBrush foreBrush = new SolidBrush(this.ForeColor);
                        strFormat.Trimming = StringTrimming.EllipsisCharacter;//当一行对于显示字符太多是使用省略号
                        e.Graphics.DrawString(bodyNode.StrBody, _defaultFont, foreBrush, textRect, strFormat);
                        //添加日期
                        X = width_ - 90;
                        Y = e.Bounds.Location.Y + FIRST_AROUND_MARGIN + 3;
                        e.Graphics.DrawString(bodyNode.StrDate, _defaultFont, foreBrush, X, Y);

                        //添加选中内容
                        X = width_ - 42;
                        Y = e.Bounds.Location.Y + FIRST_AROUND_MARGIN + 3;
                        e.Graphics.DrawString(bodyNode.TipText, this._defaultFont, foreBrush, X, Y);//添加注释
                        foreBrush.Dispose();
                        strFormat.Dispose();
                    }
                }
            }
        }
        #endregion
    }
}
