/*
 * Draws the base result row: a white control that, only while it holds focus, stretches a
 * selection picture loaded from the program's startup folder over its whole area. Moving the
 * pointer onto the row gives it keyboard focus and repaints, and losing focus repaints again to
 * remove the picture, so hover and focus share one highlight. The colour and font properties just
 * store values for derived rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace CSearchLib
{
    /// <summary>
    /// 搜索结果集信息控件
    /// 用于显示一项搜索结果
    /// </summary>
    public class CSingleResult : UserControl
    {
        public Color FontColor
        {
            get { return fontcolor_; }
            set { fontcolor_ = value; }
        }
        public Color BackGroundColor
        {
            get { return backcolor_; }
            set { backcolor_ = value; }
        }
        public FontFamily DrawedFontFamily
        {
            get { return drawedfamily_; }
            set 
            {
                // A null family is ignored and the current one is kept.
                if (null != value) drawedfamily_ = value; 
            }
        }

        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // 控件从左向右计算的边距 相当于放表格的左边框后面有多少像素从而不挡住控件绘制需要的空间
        protected const short DRAW_LEFT_MARGIN = 10;
        // 控件字体大小
        protected const short FONT_SZIE = 10;
        // 字体背景图片之间间隔距离
        protected const short FONT_IMAGE_MARGIN = 5;

        // 当前执行程序文件目录
        private string path_ = Application.StartupPath;
        // 选中背景图片
        const string imgpath_ = @"\image\Common\select.png";

        protected Color backcolor_ = Color.White;
        protected Color fontcolor_ = Color.FromArgb(20, 20, 20);
        protected FontFamily drawedfamily_ = new FontFamily("微软雅黑");

        public CSingleResult()
        {
            // 控件初始化加载
            InitializeComponent();

            // 设置系统屏蔽，减少闪烁
            SetStyle(ControlStyles.UserPaint, true);
            // These styles paint the control through a back buffer inside WM_PAINT and repaint it
            // on resize, so the stretched picture follows the new size.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        private void CSingleResult_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // An unfocused row draws nothing here and shows only its white BackColor.
            if (this.Focused)
            {
                DrawFocusBackImage(g);
            }
        }

        private void DrawFocusBackImage(Graphics grap)
        {
            // The bitmap is read from disk on every focused paint and disposed right after; a
            // missing file makes the Bitmap constructor throw.
            string fullpath = path_ + imgpath_;
                
            using (Bitmap bmp = new Bitmap(fullpath.Replace('\\', '/')))
            {
                // 拉伸方法
                grap.DrawImage(bmp, 0, 0, this.Width, this.Height);
            }
        }

        private void DrawNoFocusBackImage(Graphics grap)
        {
        }

        /*                             以下为事件响应                                 */
        private void CSingleResult_MouseEnter(object sender, EventArgs e)
        {
            // Paint checks focus, so taking focus here is what turns the highlight on during
            // hover; Invalidate makes that show at once.
            this.Focus();
            this.Invalidate();
        }

        private void CSingleResult_Leave(object sender, EventArgs e)
        {
            // Repaints after focus moves away so the picture is dropped.
            this.Invalidate();
        }

        private void CSingleResult_MouseLeave(object sender, EventArgs e)
        {
            this.Capture = false;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CSingleResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "CSingleResult";
            this.Size = new System.Drawing.Size(216, 41);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CSingleResult_Paint);
            this.Leave += new System.EventHandler(this.CSingleResult_Leave);
            this.MouseEnter += new System.EventHandler(this.CSingleResult_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.CSingleResult_MouseLeave);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
