/*
 * Shows a page indicator such as "2/5" between a back arrow and a forward arrow. Clicking an arrow
 * moves the current page by one within 1..total, updates the label, then raises OnPageIncreased or
 * OnPageDecreased with the new page. The total starts at 0, so InitParam must set it before any
 * forward step is possible. Layout is recomputed on every paint, which keeps the three child
 * controls centred as the control is resized.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CSearchLib.Properties;


namespace CSearchLib
{
    public partial class CSinglePage : UserControl
    {
        public delegate void PageIncreaseEventHandler(int page);

        public delegate void PageDecreaseEventHandler(int page);

        #region define environment

        #region static variable

         const string imgnpath_ = "\\SearchNoMove.png";
        #endregion

        #region instance variable
        private IContainer components = null;

        protected Color color_ = Color.White;
       
        Point point_ = new Point();

        int CONTROL_MARGIN = 3;

        string path_ = Application.StartupPath;

        #endregion

        #endregion

        #region interface method
        public CSinglePage()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            page_ = 1;
        }

        public event PageIncreaseEventHandler OnPageIncreased;

        public event PageDecreaseEventHandler OnPageDecreased;

        /// <summary>
        /// Sets the total and resets to the first page. For example, InitParam(5) shows "1/5".
        /// </summary>
        public void InitParam(int itotal)
       {
           total_ = itotal;
           page_ = 1;
           txtPage.Text = page_ + "/" + total_;
       }
        public int CurrentPage
        {
            get { return page_; }
        }

        public int TotalPage
        {
            // Values of zero or less are ignored, and the label is not refreshed here.
            set
            {
                if (value > 0)
                {
                    total_ = value;
                } 
            }
            get { return total_; }
        }

        public Color BackGroundColor
        {
            get { return color_; }
            set
            {
                this.color_ = value;
            }
        }
        #endregion

        #region private instance variable

        private int page_;

        private int total_;
        #endregion


        #region private method
        //设置UserControl成员控件的位置
        private void SetControlLoc()
        {
            //txtPage结果显示的label标签按钮
            int ix = (Width - txtPage.Width) / 2; 
            // With the designer sizes (a 216 x 41 control, a 100 x 20 label and 6 x 11 arrows),
            // the label sits at (58, 10), the forward arrow at (161, 15) and the back arrow at
            // (49, 15).
            int iy = (Height-txtPage.Height)/2;
            point_.X = ix;
            point_.Y = iy;
            txtPage.Location = point_;

            //按钮“前进”位置

            ix = txtPage.Right + CONTROL_MARGIN;
            iy = (Height - picAfter.Height) / 2;
            point_.X = ix;
            point_.Y = iy;

            picAfter.Location = point_;

            //按钮“后退”位置
            ix =  txtPage.Left - CONTROL_MARGIN - picBefore.Width;
            iy = (Height - picBefore.Height) / 2;

            point_.X = ix;
            point_.Y = iy;

            picBefore.Location = point_;
        }

        //前进
        private void picAfter_Click(object sender, EventArgs e)
        {
            // From page 3 of 5 this moves to 4, shows "4/5" and raises the event with 4. On the
            // last page it does nothing.
            if (page_ < total_)
            {
                page_++;
                txtPage.Text = page_ + "/" + total_;
                if (OnPageIncreased != null)
                    OnPageIncreased(page_);
            }
        }

        //后退
        private void picBefore_Click(object sender, EventArgs e)
        {
            // Page 1 is the floor, so no event is raised there.
            if (page_ > 1)
            {
                page_--;
                txtPage.Text = page_ + "/" + total_;
                if (OnPageDecreased != null)
                    OnPageDecreased(page_);
            }
        }

        #endregion


        #region drawing member

        private void CSinglePage_Paint(object sender, PaintEventArgs e)
        {
            this.SetControlLoc();
            using (SolidBrush solidbrush = new SolidBrush(Color.White))
            {
                // Leaves the leftmost and rightmost pixel columns and the bottom row unpainted, so
                // the control's BackColor shows there as a thin edge.
                e.Graphics.FillRectangle(solidbrush, 1, 0, this.Width - 2, this.Height - 1);
            }
        }
        #endregion
    }
}
