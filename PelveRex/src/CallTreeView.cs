/*
 * Owner-draws a two-level tree of call-log entries. The constructor turns on double buffering and
 * full owner drawing and hooks DrawNode, so every node is drawn by OwnerDrawNode. Level-0 nodes
 * are group headers showing an expand image, their text, a tip, the latest time and a check box.
 * Deeper nodes show a call-type icon, name, date, direction and duration. Columns are placed at
 * offsets from the row width, which each draw records in width_ and RowWidth. Level-0 nodes must
 * be CallRootNode and all others CallBodyNode, because the casts throw otherwise.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using CommonLib;

namespace PelveRex
{
    public class CallTreeView : TreeView
    {
        private Color _startColor = Color.FromArgb(222, 222, 222);
        public Color StartColor
        {
            get { return _startColor; }
            set { _startColor = value; }
        }

        private Color _endColor = Color.FromArgb(255, 255, 255);
        public Color EndColor
        {
            get { return _endColor; }
            set { _endColor = value; }
        }

        /// <summary>
        /// 树控件树结点展开时使用的默认字体，一般树挂节点使用，如果只需要一级树，请不要使用该属性
        /// </summary>
        private Font _defaultFont = new Font("宋体", 9.5F);

        private const uint WM_PAINT = 15;

        /// <summary>
        /// +号图片
        /// </summary>
        private readonly Image _minusImage = CloudRealImage.getImage("image/contact/first_letter_click.png");
        /// <summary>
        /// -号图片
        /// </summary>
        private readonly Image _plusImage = CloudRealImage.getImage("image/contact/first_letter_unclick.png");

        /// <summary>
        /// Loaded once per control at construction. The check images are drawn at 14x14 on headers,
        /// and nodeBackImage_ is stretched over each header row.
        /// </summary>
        private readonly Image checkImage_ = CloudRealImage.getImage("image/contact/checkbox_checked.png");
        private readonly Image nocheckImage_ = CloudRealImage.getImage("image/contact/checkbox_unchecked.png");
        private readonly Image nodeBackImage_ = CloudRealImage.getImage("image/contact/node_back_image.png");

        private readonly Image _messageUnReadImage = CloudRealImage.getImage("image/messageControl/unread.png");
        private readonly Image _messageUnSendImage = CloudRealImage.getImage("image/messageControl/unsend.png");

        /// <summary>
        /// Chosen by CallBodyNode.CalleState 1, 2 and 3; any other state draws no icon.
        /// </summary>
        private readonly Image _callLogOutgoingImg = CloudRealImage.getImage("image/callLog/callLog_outgoing.png");
        private readonly Image _callLogIncoming = CloudRealImage.getImage("image/callLog/callLog_incoming.png");
        private readonly Image _callLogMissed = CloudRealImage.getImage("image/callLog/callLog_missed.png");

        /// <summary>
        /// 树控件当前宽度值
        /// </summary>
        int width_ = 0;
        private Rectangle rect_ = new Rectangle();

        /// <summary>
        /// Set to the row width on every node draw and exposed as RowWidth, so a value set from
        /// outside is replaced at the next paint.
        /// </summary>
        int rowWidth;

        /// <summary>
        /// 第一级结点左边边界为0，波浪符图片， 展开/闭合图片距离左边边界距离
        /// </summary>
        private const int FIRST_AROUND_MARGIN = 5;
        /// <summary>
        /// 第二级结点左边边界为0，波浪符图片， 展开/闭合图片距离左边边界距离
        /// </summary>
        private const int SECOND_AROUND_MARGIN = 20;

        /// <summary>
        /// 第二级结点，展开/闭合图片宽带
        /// </summary>
        private const int THREE_AROUND_MARGIN = 5;

        /// <summary>
        /// 波浪符图片宽度
        /// </summary>
        private const int IMAGE_WIDTH = 20;
 

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        /// <summary>
        /// 构造函数
        /// </summary>
        public CallTreeView()
        {
            //设置控件属性为自绘属性
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

            //设置控件的属性
            SetDefaultProperty();

            //注册树控件的事件处理
            DrawNode += new DrawTreeNodeEventHandler(CustomDrawNode);
        }

        /// <summary>
        /// Returning before base.WndProc swallows the message entirely; skipping the erase avoids a
        /// flash of background before the nodes are painted.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            //不擦除背景(WM_ERASEBKGND)
            if (m.Msg == 0x14) return;
            
            base.WndProc(ref m);
        }

        /// <summary>
        /// 设置树控件的属性与滚动条
        /// </summary>
        private void SetDefaultProperty()
        {
            //行模式显示
            this.FullRowSelect = true;
            //不显示节点与子节点之间的连接线
            this.ShowLines = false;
            //不缩进，在设置滚动条时可以设置宽度，不至于太宽
            this.Indent = 0;
            //设置结点默认字体
            this.Font = _defaultFont;
            //不显示节点前的+\-图片
            this.ShowPlusMinus = false;
            //不显示树控件边界
            this.BorderStyle = BorderStyle.None;
            //树控件绘制模式改为自绘
            this.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            // White matches the fill drawn behind unselected entry rows.
            this.BackColor = Color.White;
        }

        /// <summary>
        /// 自绘结点事件处理，绘制结点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomDrawNode(Object sender, DrawTreeNodeEventArgs e)
        {
            OwnerDrawNode(e);
        }

        /// <summary>
        /// Created once from a shared color setting and reused for both selected and Ctrl-marked
        /// rows.
        /// </summary>
        private SolidBrush selectedBackColor = new SolidBrush(Common_s.TREENODE_SELECTED_BKGCLR);

        /// <summary>
        /// Branches on node depth. Left-side items are offsets from e.Bounds.X, and right-side
        /// items are offsets from the row width, so right-hand columns move as the control is
        /// resized.
        /// </summary>
        private void OwnerDrawNode(DrawTreeNodeEventArgs e)
        {

           Rectangle tempRect = e.Bounds;
            // Example: a 300-pixel row puts the header time at x=220 and the check box at x=265.
            width_ = e.Bounds.Size.Width;
            rowWidth = width_;
            PelveRex.CallRootNode rootNode;
            int imageLeft;
            int imageTop;

            //树结点分级处理，这里进行一级与二级结点的自绘
            if (e.Node.Level == 0)
            {
                //绘制父结点
                if (e.Node != null)
                {
                    //获取当前结点
                    rootNode = (PelveRex.CallRootNode)e.Node;

                    //绘制一级结点的背景图片
                    if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
                    {
                        e.Graphics.DrawImage(nodeBackImage_,
                             tempRect);
                    }
                    else
                    {
                        e.Graphics.DrawImage(nodeBackImage_,
                               tempRect);
                    }

                    //绘制展开/闭合图片
                    imageLeft = e.Bounds.Location.X + 5 + 5;
                    // The expand image is an 8x8 square, 10 pixels in from the left edge and 10
                    // down from the top of the row.
                    imageTop = e.Bounds.Location.Y + 10;
                    e.Graphics.DrawImage(rootNode.IsExpanded ? _plusImage : _minusImage,
                        new Rectangle(imageLeft, imageTop,8,8));

                    //计算文字显示的大小
                    SizeF NODESIZE = e.Graphics.MeasureString(e.Node.Text, _defaultFont);

                    // The title starts at x+25, and the tip is drawn immediately after the
                    // measured title width, so the two never overlap.
                    imageLeft = e.Bounds.Location.X + 20 + 5;
                    imageTop = e.Bounds.Location.Y + 5+5;
                    e.Graphics.DrawString(rootNode.Text, _defaultFont, Brushes.Black, imageLeft, imageTop);


                    //显示当前时间段内的条数
                    imageLeft = e.Bounds.Location.X + 20 + 5 + (int)NODESIZE.Width;
                    imageTop = e.Bounds.Location.Y +5+5;
                    e.Graphics.DrawString(rootNode.TipText, _defaultFont, Brushes.Black, imageLeft, imageTop);

                    //显示当前树结点内部　最新数据条目的时间
                    imageLeft = width_ - 80;
                    imageTop = e.Bounds.Location.Y + 5+5;
                    // The latest time and the check box are anchored to the right edge, at
                    // width-80 and width-35.
                    e.Graphics.DrawString(rootNode.StrLatestTiem, _defaultFont, Brushes.Black, imageLeft, imageTop);


                    imageLeft = width_ - 35;
                    imageTop = e.Bounds.Location.Y + 5 + 3;

                    e.Graphics.DrawImage(rootNode.IsChecked ? checkImage_ : nocheckImage_,
                        new Rectangle(imageLeft, imageTop, 14, 14));

                }
            }
            else   //　根的子节点， 二级节点
            {
                //绘制二级结点：通话类型、姓名、时间、呼叫方向、通话时长
                if (!e.Bounds.IsEmpty)
                {
                    //绘制结点
                    if (e.Node != null)
                    {

                        PelveRex.CallBodyNode tcBodyNode = (PelveRex.CallBodyNode)e.Node;
                        //绘制背景

                        Rectangle _rectangle = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 1);

                        // Selected and Ctrl-marked rows share the highlight brush over a rectangle
                        // inset 1 pixel from the top; plain rows are filled white over the full
                        // bounds.
                        if (tcBodyNode.IsSelected)
                        {
                            e.Graphics.FillRectangle(selectedBackColor, _rectangle);
                        
                        }
                        else if (tcBodyNode.IsCTRLChrcked)
                        {
                            e.Graphics.FillRectangle(selectedBackColor, _rectangle);

                        }
                        else
                        {
                            e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                        }

                        //通话类型图片
                        imageLeft = e.Bounds.Location.X + 5;
                        imageTop = e.Bounds.Location.Y + 5 + 3;
                        // All three icons are drawn at the outgoing image's size, so the incoming
                        // and missed images are scaled to it; HighQualityBilinear smooths that
                        // scaling.
                        if (tcBodyNode.CalleState == 1)
                        {
                            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                            e.Graphics.DrawImage(_callLogOutgoingImg, new Rectangle(imageLeft, imageTop, _callLogOutgoingImg.Width, _callLogOutgoingImg.Height));
                        }
                        else if (tcBodyNode.CalleState == 2)
                        {
                            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                            e.Graphics.DrawImage(_callLogIncoming, new Rectangle(imageLeft, imageTop, _callLogOutgoingImg.Width, _callLogOutgoingImg.Height));
                        }
                        else if (tcBodyNode.CalleState == 3)
                        {
                            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                            e.Graphics.DrawImage(_callLogMissed, new Rectangle(imageLeft, imageTop, _callLogOutgoingImg.Width, _callLogOutgoingImg.Height));
                        }

                 
                        //姓名
                        imageLeft = e.Bounds.Location.X + 5 + 18 + 5;
                        imageTop = e.Bounds.Location.Y + 5 + 3;
                        // The name box starts at x+28 and is width-180 wide and 16 high, and
                        // EllipsisCharacter trims long names. Example: a 300-pixel row gives a
                        // 120-pixel box.
                        RectangleF namedrawarea = new RectangleF(imageLeft, imageTop, width_ - 120 - 60,16);
                        StringFormat namedrawFormat = new StringFormat();
                        SolidBrush foreBrush = new SolidBrush(this.ForeColor);
                        namedrawFormat.Trimming = StringTrimming.EllipsisCharacter;


                        e.Graphics.DrawString(tcBodyNode.Text, _defaultFont, foreBrush, namedrawarea, namedrawFormat);


                        //时间
                        imageLeft = width_ - 90 - 60;
                        imageTop = e.Bounds.Location.Y + 5 + 3;
                        // The date is drawn at width-150, the direction at width-97 and the
                        // duration at width-63; a 300-pixel row gives x=150, 203 and 237.
                        e.Graphics.DrawString(tcBodyNode.StrDate, _defaultFont, foreBrush, imageLeft, imageTop);

                        //呼叫方向

                        imageLeft = width_ - 45 - 60+8;
                        imageTop = e.Bounds.Location.Y + 5 + 3;
                        e.Graphics.DrawString(tcBodyNode.TipText, _defaultFont, foreBrush, imageLeft, imageTop);

                        //通话时间
                        imageLeft = width_ - 45 - 20 + 2;
                        imageTop = e.Bounds.Location.Y + 5 + 3 ;
                        e.Graphics.DrawString(tcBodyNode.CallLength, _defaultFont, foreBrush, imageLeft, imageTop);
                        foreBrush.Dispose();
                        namedrawFormat.Dispose();

                    }
                }
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Returns the width recorded by the most recent node draw, or 0 before the first paint.
        /// </summary>
        public int RowWidth
        {
            get { return rowWidth; }
            set { rowWidth = value; }
        }
    }
}
