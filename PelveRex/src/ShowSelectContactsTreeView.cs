/*
 * Shows contacts as a flat, owner-drawn list. Each top-level node is painted as one full-width
 * row, with its text on the left and a delete icon near the right edge, and deeper nodes get no
 * drawing at all. Window messages are intercepted so the background is never erased and any
 * horizontal scroll bar is hidden as soon as the window style shows one. RowWidth is refreshed
 * from the row bounds on every top-level draw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PelveRex
{
    public class ShowSelectContactsTreeView : TreeView
    {
        private const uint WM_PAINT = 0x00F;
        private const int FIRST_AROUND_MARGIN = 5;
        private const int SECOND_AROUND_MARGIN = 20;
        private const int THREE_AROUND_MARGIN = 5;
        private const int IMAGE_WIDTH = 20;
        private const int GWL_STYLE = -16;
        private const int WS_HSCROLL = 0x00100000;
        private const int SB_HORZ = 0;

        /// <summary>
        /// This is overwritten with the current row width whenever a top-level node is drawn, so a
        /// value set through RowWidth lasts only until the next paint.
        /// </summary>
        private int rowWidth = 0;
        public int RowWidth
        {
            get { return rowWidth; }
            set { rowWidth = value; }
        }
        bool bFirst_ = true;
        private Color _startColor = Color.FromArgb(222,222,222);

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
        [DllImport("User32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        static extern int ShowScrollBar(IntPtr hWnd, int iBar, int bShow);
        [DllImport("user32.dll")]
        static extern int GetWindowLong(IntPtr hwnd, int nIndex);

        private Font _defaultFont = new Font("宋体", 9f);
        private readonly Image _del_image = TorraTixImage.getImage("image/messageControl/del.png");
        private int width_ = 0;

        private SolidBrush selectedBackColor = new SolidBrush(Common_s.TREENODE_SELECTED_BKGCLR);

        public ShowSelectContactsTreeView() 
        {
            SetDefaultProperty();
            DrawNode += new DrawTreeNodeEventHandler(CustomDrawNode);
        }
        private void SetDefaultProperty()
        {
            // With these styles, all painting happens during WM_PAINT and goes into an off-screen
            // buffer.
            SetStyle(ControlStyles.AllPaintingInWmPaint |
                        ControlStyles.OptimizedDoubleBuffer, true);
            FullRowSelect = true;
            ShowLines = false;
            Indent = 0;
            Font = _defaultFont;
            ShowPlusMinus = false;
            BorderStyle = BorderStyle.None;
            // With OwnerDrawAll the control draws nothing itself, so every pixel of a node comes
            // from CustomDrawNode.
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
            BackColor = Color.White;
        }
        private void CustomDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            OwnerDrawNode(e);
        }
        protected override void WndProc(ref Message m)
        {
            // Returning without calling base keeps the default handler from ever running for this
            // message.
            if (m.Msg == 0x14) // 禁掉清除背景消息
                return;
            // This check runs on every message, before the base handler.
            HideScrollBar(ref m);
            base.WndProc(ref m);
        }

        private void OwnerDrawNode(DrawTreeNodeEventArgs e) 
        {
            Rectangle backRect = e.Bounds;
            if (e.Node.Level == 0x0) 
            {
                if (!e.Bounds.IsEmpty) 
                {
                    width_ = e.Bounds.Size.Width;
                    rowWidth = width_;
                    if (e.Node != null) 
                    {
                        TreeNode curNode = e.Node;
                        // Starting one pixel lower and one pixel shorter leaves the row's top
                        // pixel line unpainted.
                        Rectangle backColorRect = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 1);
                        
                        if (curNode.IsSelected)
                        {
                            e.Graphics.FillRectangle(selectedBackColor, backColorRect);
                        }
                        else
                            e.Graphics.FillRectangle(Brushes.White, backColorRect);
                        int showInfoX = e.Bounds.Location.X + FIRST_AROUND_MARGIN;
                        int showInfoY = e.Bounds.Location.Y + 5;
                        // Text is clipped to a 16-pixel-high box that leaves two icon widths free
                        // on the right and ends in an ellipsis when too long. For a 200-pixel row
                        // it starts 5 pixels in and is 160 wide.
                        RectangleF showInfoRect = new RectangleF(showInfoX, showInfoY, rowWidth - IMAGE_WIDTH * 2, 16);
                        using (StringFormat infoFormat = new StringFormat())
                        using (SolidBrush textBrush = new SolidBrush(this.ForeColor))
                        {
                            infoFormat.Trimming = StringTrimming.EllipsisCharacter;
                            e.Graphics.DrawString(curNode.Text, _defaultFont, textBrush, showInfoRect, infoFormat);
                        }

                        // This is measured from the control's left edge, not the row's X, so for a
                        // 200-pixel row the 14x14 delete icon sits at x 170.
                        showInfoX = width_ - 20 - 10;
                        showInfoY = e.Bounds.Location.Y + 1;
                        e.Graphics.DrawImage(_del_image, new Rectangle(showInfoX, showInfoY, 14, 14));
                       
                    }
                }
               
            }
            

        }

        private void HideScrollBar(ref Message m)
        {
            // The bar is hidden only when the style bit shows it, so ShowScrollBar is not called
            // on every message.
            int style = GetWindowLong(this.Handle, GWL_STYLE);
            if ((style & WS_HSCROLL) == WS_HSCROLL)
            {
                //隐藏滚动条
                ShowScrollBar(Handle, SB_HORZ, 0);
            }
        }
    }
}
