/*
 * Draws one contact row showing a name followed by a phone number, and reports the row's vCard and
 * number through OnGetString when it is left-clicked or when Enter is released on it. A row is
 * highlighted while it has focus or while bSelect is set. Mouse movement sets bSelect and forwards
 * the event to mouseMoveEvent, while leaving the row or gaining focus clears it. Each change
 * invalidates the row so the paint handler redraws the selection picture and recolours the text.
 * Because the base constructor runs first, the base class's paint, focus-on-hover and capture
 * handlers stay wired and run before the ones added here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RealComVcard;

namespace CSearchLib
{
    /// <summary>
    /// 搜索结果集信息控件
    /// 用于显示一项搜索结果
    /// </summary>
    public class CSingleContactResult : CSingleResult
    {
        /// <summary>
        /// Raised with the current card_ and strPhone_ on a left click or an Enter key-up; nothing
        /// is raised when no handler is attached.
        /// </summary>
        public event StringGetEventHandler OnGetString;

        /// <summary>
        /// Set by mouse movement and cleared on mouse leave and on gaining focus; the paint code
        /// treats it like focus when choosing the highlight.
        /// </summary>
        public bool BSelect
        {
            get { return bSelect; }
            set { bSelect = value;  }
        }

        /// <summary>
        /// A null card is ignored, so this setter never makes card_ null; it starts as an empty
        /// vCard.
        /// </summary>
        public vCard VCard
        {
            get { return card_; }
            set 
            {
                if (null != value)
                {
                    card_ = value;
                }                
            }
        }
        
        // 当前执行程序文件目录
        private string path_ = Application.StartupPath;
        // 选中背景图片
        const string imgpath_ = @"\image\Common\select.png";

        /// <summary>
        /// FontColor reads and writes bcolor_, which is the text colour, while BackGroundColor
        /// reads and writes color_.
        /// </summary>
        protected Color color_ = Color.White;
        protected Color bcolor_ = Color.FromArgb(20, 20, 20);
        protected FontFamily family_ = new FontFamily("宋体");

        // 联系人头像显示
        private Image image_ = null;

        // 电话号码
        private string strPhone_ = "";
        // 联系人名字
        private string strName_ = "";

        /// <summary>
        /// Reused as the layout box for both the name and the phone on every paint.
        /// </summary>
        private Rectangle rect_ = new Rectangle();
        // 控件是否已经被选择
        private bool bSelect = false;
        // 联系人所属vcard
        private vCard card_ = new vCard();

        // 控件从左向右计算的边距 相当于放表格的左边框后面有多少像素从而不挡住控件绘制需要的空间
        protected const short DRAW_LEFT_MARGIN = 10;
        // 控件字体大小
        protected const short FONT_SZIE = 9;
        // 字体背景图片之间间隔距离
        protected const short FONT_IMAGE_MARGIN = 5;
        // 图片宽度
        const short IMAGE_WIDTH_HEIGHT = 16;

        // 响应控件渲染的外部事件
        public System.EventHandler mouseMoveEvent = null;

        /// <summary>
        /// The base constructor has already run its own InitializeComponent, so this call resizes
        /// the row to 216 by 28 and adds handlers on top of the base ones.
        /// </summary>
        public CSingleContactResult()
        {
            // 控件初始化加载
            InitializeComponent();

            // 设置系统屏蔽，减少闪烁
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Focus events are wired here rather than in the designer method; gaining focus clears
            // bSelect because Focused alone then keeps the highlight.
            this.GotFocus += new EventHandler(CSingleContactResult_GotFocus);
            this.LostFocus += new EventHandler(CSingleContactResult_LostFocus);
        }
    
        public Image ShowedImage
        {
            set
            {
                // Write-only; a null image leaves the stored image unchanged.
                if (null != value)
                {
                    image_ = value;                    
                }
            }
        }

        public string Phone
        {
            get { return strPhone_; } 
            set
            {
                // Null is ignored, so DrawText keeps the previous number, which is initially
                // empty.
                if (null != value)
                {
                    strPhone_ = value;
                }                
            }
        }

        public string ContactName
        {
            get { return strName_; } 
            set
            {
                // Null is ignored, so DrawText keeps the previous name, which is initially empty.
                if (null != value)
                {
                    strName_ = value;
                }                
            }
        }

        /// <summary>
        /// These properties are declared without override, so they hide the base members: only
        /// calls made through a CSingleContactResult reference reach these fields, and calls
        /// through a CSingleResult reference reach the base fields.
        /// </summary>
        public Color FontColor
        {
            get { return bcolor_; }
            set { bcolor_ = value; }
        }
        public Color BackGroundColor
        {
            get { return color_; }
            set { color_ = value;  }
        }
        public FontFamily DrawedFontFamily
        {
            get { return family_; }
            set
            {
                if (null != value) family_ = value; 
            }
        }
        /// <summary>
        /// 初始化图片和文本 如果没有图片请使用默认图片
        /// </summary>
        /// <param name="image"></param>
        /// <param name="strName"></param>
        /// <param name="strPhone"></param>
        public void InitParamer(Image image, string strPhone, string strName)
        {
            // Unlike the property setters, this stores its arguments as given, nulls included; the
            // parameters come in the order image, phone, then name.
            image_ = image;
            strPhone_ = strPhone;
            strName_ = strName;
        }
        
        private void CSingleSearchResult_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Either focus or the hover-set bSelect draws the selection picture first, so the text
            // lands on top of it.
            if (this.Focused || bSelect)
            {
                DrawFocusBackImage(g);
            }
            DrawHeadImage(g);
            DrawText(g);
        }
        // 绘制头像图片
        private void DrawHeadImage(Graphics grap)
        {
        }
        // 绘制文本和电话
        private void DrawText(Graphics grap)
        {
            // The text uses the FontColor value normally and switches to white over the selection
            // picture.
            Color backcolor = bcolor_;
            if (this.Focused || bSelect)
            {
                backcolor = Color.White;
            }
            using (SolidBrush brush = new SolidBrush(backcolor))
            {
                using (Font font = new Font(family_, FONT_SZIE))
                {
                    using (StringFormat sf = new StringFormat())
                    {
                        // 设置水平垂直方向居中
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        sf.Trimming = StringTrimming.EllipsisCharacter;

                        // 计算绘制名字需要的横向位置
                        // 使用最大的可能性计算绘制字符串长度
                        SizeF size = grap.MeasureString(strName_, font);

                        // The name box starts at DRAW_LEFT_MARGIN and is the measured width plus
                        // one pixel, so centring inside it keeps the name just right of the
                        // margin; for example, a name measuring 40.6 pixels gives a box from x 10
                        // to x 51.
                        int left = DRAW_LEFT_MARGIN;
                        rect_.X = left;
                        rect_.Y = 0;
                        rect_.Width = (int)size.Width + 1;
                        rect_.Height = this.Height;

                        grap.DrawString(strName_, font, brush, rect_, sf);

                        // 绘制电话号码 计算绘制电话号码需要的横向位置                        
                        left = DRAW_LEFT_MARGIN + (int)size.Width + 1;
                        
                        // 使用最大的可能性计算绘制字符串长度
                        size = grap.MeasureString(strPhone_, font);

                        // The phone box begins where the name box ends, at x 51 in that example,
                        // and both boxes span the full height so vertical centring puts the two
                        // texts on one line.
                        rect_.X = left;
                        rect_.Y = 0;
                        rect_.Width = (int)size.Width + 1;
                        rect_.Height = this.Height;

                        grap.DrawString(strPhone_, font, brush, rect_, sf);
                    }
                }                
            }
        }

        /*                             以下为事件响应                               */
        private void CSingleSearchResult_Click(object sender, MouseEventArgs e)
        {
            // Only the left button reports the contact; clicks with other buttons do nothing.
            if (MouseButtons.Left != e.Button)
            {
                return;
            }
            if (null != OnGetString)
            {
                OnGetString(card_, strPhone_);
            }
        }

        private void DrawFocusBackImage(Graphics grap)
        {
            // This is the same startup-relative picture as in the base class, but it is drawn
            // through DrawRect with a border rectangle, so the corners keep their pixel size
            // instead of being stretched. The bitmap is reloaded and disposed on each highlighted
            // paint.
            string fullpath = path_ + imgpath_;
                
            using (Bitmap bmp = new Bitmap(fullpath.Replace('\\', '/')))
            {
                // 拉伸方法
                DrawRect(grap, bmp, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(2, 2, 2, 2));
            }
        }

        /***************************************以下响应控件的鼠标事件*****************************************/
        /*
               1、控件进行鼠标渲染时将此渲染事件传递到外部 提供外部使用的接口。
               2、控件鼠标悬浮 控件渲染成选择状态
         */
        public void CSingleContactResult_MouseMove(object sender, MouseEventArgs e)
        {
            // The outside handler receives the original sender and arguments before the row marks
            // itself selected.
            if (null != mouseMoveEvent)
            {
                mouseMoveEvent(sender, e);
            }

            // The row is invalidated on every move, so it repaints continually while the pointer
            // moves over it.
            bSelect = true;
            this.Invalidate();
        }

        public void CSingleResult_MouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to MouseLeave, so moving the pointer off the row drops the hover highlight; a
        /// focused row stays highlighted.
        /// </summary>
        private void CSingleResult_Leave(object sender, EventArgs e)
        {
            bSelect = false;
            this.Invalidate();
        }
        private void CSingleContactResult_GotFocus(object sender, EventArgs e)
        {
            // Focus now keeps the row highlighted by itself, so the hover flag is reset.
            bSelect = false;
            this.Invalidate();
        }

        private void CSingleContactResult_LostFocus(object sender, EventArgs e)
        {
        }

        private void CSingleContactResult_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter reports the same card and phone as a left click, and it does so on key
            // release.
            if (e.KeyCode == Keys.Enter)
            {
                if (null != OnGetString)
                {
                    OnGetString(card_, strPhone_);
                }
            }
        }

        /// <summary>
        /// Draws img into r as a nine-slice picture: borders are copied at pixel size and only
        /// inner parts stretch. lr is read through its Left, Top, Right and Bottom edges, so
        /// Rectangle(2, 2, 2, 2) means a left and top border of 2 but a right and bottom border of
        /// 4, because Right is X plus Width and Bottom is Y plus Height. One of four cases is
        /// chosen by whether r is taller or wider than img; a null image draws nothing.
        /// </summary>
        static public void DrawRect(Graphics g, Bitmap img, Rectangle r, Rectangle lr)
        {
            if (null == img) return;

            int xo = 0, yo = 0;
             
            Rectangle from, to;

            int x = r.Left, y = r.Top;

            // Taller but not wider: three horizontal bands each stretched to the full width of r,
            // with only the middle band stretched vertically; with Top 2, Bottom 4 and r 28 high,
            // the middle band fills 22 rows.
            if (r.Height > img.Height && r.Width <= img.Width)
            { 
                from = new Rectangle(xo, yo, img.Width, lr.Top);
                to = new Rectangle(x, y, r.Width, lr.Top);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);

                from = new Rectangle(xo, yo + lr.Top, img.Width, img.Height - lr.Top - lr.Bottom);
                to = new Rectangle(x, y + lr.Top, r.Width, r.Height - lr.Top - lr.Bottom);
                // With no top or bottom band the source height is cut by one row, as in the
                // small-target case below.
                if((lr.Top + lr.Bottom) == 0) from.Height = from.Height - 1;
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);

                from = new Rectangle(xo, yo + img.Height - lr.Bottom, img.Width, lr.Bottom);
                to = new Rectangle(x, y + r.Height - lr.Bottom, r.Width, lr.Bottom);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
            }
           
            else if (r.Height <= img.Height && r.Width > img.Width)
            { 
                // Wider but not taller: three vertical columns over the full height of r, with
                // only the middle column stretched horizontally.
                from = new Rectangle(xo, yo, lr.Left, img.Height);
                to = new Rectangle(x, y, lr.Left, r.Height);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);

                from = new Rectangle(xo + lr.Left, yo, img.Width - lr.Left - lr.Right, img.Height);
                to = new Rectangle(x + lr.Left, y, r.Width - lr.Left - lr.Right, r.Height);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);

                from = new Rectangle(xo + img.Width - lr.Right, yo, lr.Right, img.Height);
                to = new Rectangle(x + r.Width - lr.Right, y, lr.Right, r.Height);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
            }
            else if (r.Height <= img.Height && r.Width <= img.Width) 
            { 
                // Neither dimension exceeds the image, so the whole image except its last row is
                // scaled into r and no borders are kept.
                from = new Rectangle(0, 0, img.Width, img.Height - 1); 
                g.DrawImage(img, new Rectangle(x, y, r.Width, r.Height), from, GraphicsUnit.Pixel);
            }
            else if (r.Height > img.Height && r.Width > img.Width)
            {
                // Both larger: the four corners are copied at border size, the four edges are
                // stretched along their length, and the centre is stretched both ways; with r 216
                // by 28 and lr as above, the centre covers 210 by 22 pixels.
                from = new Rectangle(xo, yo, lr.Left, lr.Top);//从大图中截取的位置和大小
                to = new Rectangle(x, y, lr.Left, lr.Top); //绘制的目的位置和大小
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
                from = new Rectangle(xo, yo + img.Height - lr.Bottom, lr.Left, lr.Bottom);
                to = new Rectangle(x, y + r.Height - lr.Bottom, lr.Left, lr.Bottom);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
                from = new Rectangle(xo, yo + lr.Top, lr.Left, img.Height - lr.Top - lr.Bottom);
                to = new Rectangle(x, y + lr.Top, lr.Left, r.Height - lr.Top - lr.Bottom);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
                from = new Rectangle(xo + lr.Left, yo, img.Width - lr.Left - lr.Right, lr.Top);
                to = new Rectangle(x + lr.Left, y, r.Width - lr.Left - lr.Right, lr.Top);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
                from = new Rectangle(xo + img.Width - lr.Right, yo, lr.Right, lr.Top);
                to = new Rectangle(x + r.Width - lr.Right, y, lr.Right, lr.Top);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
                from = new Rectangle(xo + img.Width - lr.Right, yo + lr.Top, lr.Right, img.Height - lr.Top - lr.Bottom);
                to = new Rectangle(x + r.Width - lr.Right, y + lr.Top, lr.Right, r.Height - lr.Top - lr.Bottom);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
                from = new Rectangle(xo + img.Width - lr.Right, yo + img.Height - lr.Bottom, lr.Right, lr.Bottom);
                to = new Rectangle(x + r.Width - lr.Right, y + r.Height - lr.Bottom, lr.Right, lr.Bottom);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
                from = new Rectangle(xo + lr.Left, yo + img.Height - lr.Bottom, img.Width - lr.Left - lr.Right, lr.Bottom);
                to = new Rectangle(x + lr.Left, y + r.Height - lr.Bottom, r.Width - lr.Left - lr.Right, lr.Bottom);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
                from = new Rectangle(xo + lr.Left, yo + lr.Top, img.Width - lr.Left - lr.Right, img.Height - lr.Top - lr.Bottom);
                to = new Rectangle(x + lr.Left, y + lr.Top, r.Width - lr.Left - lr.Right, r.Height - lr.Top - lr.Bottom);
                g.DrawImage(img, to, from, GraphicsUnit.Pixel);
            }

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
            // CSingleContactResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "CSingleContactResult";
            this.Size = new System.Drawing.Size(216, 28);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CSingleSearchResult_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CSingleContactResult_KeyUp);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CSingleSearchResult_Click);
            this.MouseEnter += new System.EventHandler(this.CSingleResult_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.CSingleResult_Leave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CSingleContactResult_MouseMove);
            this.ResumeLayout(false);

        }

        #endregion

        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // 声明点击代理
        public delegate void StringGetEventHandler(vCard card, string strPhone);

    }
}
