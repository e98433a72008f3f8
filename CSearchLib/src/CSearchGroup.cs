/*
 * Stacks result controls vertically in a scrollable panel. Callers register controls with
 * AddCompent, then SetControlsLocation gives each one a row and adds it as a child. ClearCompent
 * empties both the list and the child collection. The row width shrinks when the stacked height is
 * large enough to need vertical scrolling, and every window message first passes through a scroll
 * bar check.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CSearchLib
{
    public partial class CSearchGroup : UserControl
    {
       
        /// <summary>
        /// Registered controls in the order they were added, and an entry's index decides its row.
        /// A control in this list is not shown until SetControlsLocation adds it as a child.
        /// </summary>
        ArrayList list_ = new ArrayList();

        //提示信息文本框宽度
        Int16 chwidth_ = 0;
        Point point_ = new Point();
        CloudRealPanel plClient = new CloudRealPanel();

        #region external method

        [DllImport("user32.dll")]
        private static extern int ShowScrollBar(IntPtr hWnd, int iBar, int bShow);


        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int nIndex);

        #endregion

        #region interface method

        public CSearchGroup()
        {
            InitializeComponent();
            // Turns on owner painting with double buffering, and repaints the control when it is
            // resized.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// 新增一个UserContrl结果显示框
        /// </summary>
        /// <param name="control"></param>
        public void AddCompent(Control control)
        {
            list_.Add(control);
        }

        /// <summary>
        /// 清除所有显示的UserControl框
        /// </summary>
        public void ClearCompent()
        {
            // Both collections are cleared, so a later SetControlsLocation starts again from row
            // 0.
            list_.Clear();
            Controls.Clear();
        }

        private void CSearchGroup_Paint(object sender, PaintEventArgs e)
        {
        }


        //为每一个UserControl设置location
        public void SetControlsLocation( )
        {
            int iw = Width - 2;
            if(list_.Count > 0 && AutoScroll)
            {
                Control c = (Control)list_[0];
                // The first control's height stands for all rows. For example, 10 rows of 41
                // pixels give 410 > Height of 400, so the rows are 16 pixels narrower than Width - 2.
                if( (c.Height * list_.Count) > Height )
                {
                    iw = Width - 18;
                }
            }

            for(int i = 0; i < list_.Count; i++)
            {
                Control s =(Control)list_[i];

                point_.X = 1;
                point_.Y = i * s.Height + AutoScrollPosition.Y;

                s.Location = point_;
                s.Width = iw;
              

                // The check lets this method run again after more controls are registered without
                // adding any control twice.
                if(!Controls.Contains(s))
                    Controls.Add(s);
            }
        }

        public int GetCount()
        {
            return list_.Count;
        }


        #endregion

        #region private method

        protected override void WndProc(ref Message m)
        {
            // Runs before the base handling, so the check repeats on every message the control
            // receives.
            this.HideScrollBar(ref m);
            base.WndProc(ref m);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void HideScrollBar(ref Message m)
        {
            int winStyle = GetWindowLong(Handle, -16);
            if ((winStyle & 0x100000) == 0x100000)
            {
                ShowScrollBar(Handle, 0, 0);
            }
        }
        #endregion

    }
}
