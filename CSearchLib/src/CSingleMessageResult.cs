/*
 * Paints one search hit as an entry with two lines of text. The top line shows the contact name
 * with the phone in brackets, followed by the time. The message content is drawn lower down, with
 * every occurrence of the search text in the highlight colour. When the entry has focus or its
 * select flag is set, a skin image is stretched over the background and the plain text turns
 * white. Pointing at the entry focuses it, and a click or the Enter key raises OnMessageClick with
 * the stored SMSMessage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PelveRex;

namespace CSearchLib
{
    public partial class CSingleMessageResult : UserControl
    {
        public delegate void MessageClickEventHandler(PelveRex.SMSMessage smsMessage);


        #region constant define

        /// <summary>
        /// Appended to the startup folder to load the focus background on each highlighted paint.
        /// </summary>
        const string imgpath_ = "\\image\\Common\\select.png";


        //字体大小
        protected const Int16 FONT_SZIE = 10;
        //文本起始的X坐标
        protected const Int16 DRAW_LEFT_MARGIN = 10;
        //字体和图标之间的距离
        protected const Int16 FONT_IMAGE_MARGIN = 5;

        /// <summary>
        /// Y coordinate of the contact and time line. The content line starts at half the control
        /// height, which is 20 pixels at the designer height of 41.
        /// </summary>
        const int TOP_MARGIN = 5;
        #endregion

        #region member variable

        private IContainer components = null;

        //绘制环境
        string path_ = Application.StartupPath;

        //单个结果项的背景颜色
        protected Color color_ = Color.White;

        //select颜色
        protected Color bcolor_ = Color.FromArgb(20, 20, 20);
        //drawed font
        protected FontFamily family_ = new FontFamily("宋体");

        //表明项目被选中与否
        bool bSelect = false;

        String strPhone_ = "";

        String strName_ = "";

        String strTime_ = "";

        String strContent_ = "";

        /// <summary>
        /// Text searched for in the content. Every match is drawn with hlColor_, which is red
        /// unless LightFontColor changes it.
        /// </summary>
        String strHLight_ = "";
        Color hlColor_ = Color.Red;



        //日期文本和联系人文本之间的距离
        private int DATE_TEXT_MARGIN = 3;

        //用于重绘的矩阵
        RectangleF rect_ = new RectangleF();

        /// <summary>
        /// Only handed on to OnMessageClick handlers and through the SmsMessage property.
        /// </summary>
        SMSMessage smsMessage;
        #endregion

        #region constructor

        public CSingleMessageResult()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);


            // GotFocus clears the select flag, so once the entry has focus, Focused rather than
            // bSelect keeps it highlighted.
            this.GotFocus += new EventHandler(CSingleMessageResult_GotFocus);
        }
        #endregion


        #region interface method

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// A change here only shows at the next paint, because the setter does not invalidate.
        /// </summary>
        public bool BSelect
        {
            get { return bSelect; }
            set { bSelect = value; }
        }

        //增加点击结果控件对话框的点击事件
        public event MessageClickEventHandler OnMessageClick;


        /// <summary>
        /// These text setters ignore null and keep the previous value, which starts as an empty
        /// string.
        /// </summary>
        public String MobilePhone
        {
            set 
            {
                if (value != null)
                {
                    strPhone_ = value;
                }
            }
        }

        public String ContactName
        {
            set
            {

                if (value != null)
                {
                    strName_ = value;
                }
            }
        }

        public String Time
        {
            set
            {

                if (value != null)
                {
                    strTime_ = value;
                }
            }
        }

        public String MContent
        {
            set
            {

                if (value != null)
                {
                    strContent_ = value;
                }
            }
        }


        public String HLight
        {
            set
            {

                if (value != null)
                {
                    strHLight_ = value;
                }
            }
        }

        public Color LightFontColor
        {
            set
            {
                hlColor_ = value;
            }
        }

        /// <summary>
        /// Colour of non-highlighted text when the entry is neither focused nor selected.
        /// </summary>
        public Color FontColor
        {
            set
            {
                bcolor_ = value;
            }
            get { return bcolor_; }
        }


        public Color BackGroundColor
        {
            get
            {
                return color_;
            }
            set
            {
                color_ = value;
            }
        }


        /// <summary>
        /// A null family is ignored. The font is rebuilt from this family on every paint.
        /// </summary>
        public FontFamily DrawedFontFamily
        {
            get
            {
                return family_;
            }
            set
            {
                if (value != null)
                {
                    family_ = value;
                }
            }
        }

        public SMSMessage SmsMessage
        {
            get { return smsMessage; }
            set { smsMessage = value; }
        }

        #endregion

        #region private method

        /// <summary>
        /// Unlike the property setters, this stores every argument without a null check.
        /// </summary>
        public void InitParamer(string strName, string strPhone, string strTime, string strContent, string strHighLight)
        {
            strName_ = strName;
            strPhone_ = strPhone;
            strTime_ = strTime;
            strContent_ = strContent;
            // An empty highlight is kept empty. String.IndexOf with an empty string returns
            // 0, so the content loop skips an empty highlight.
            if (strHighLight == "")
            {
                strHLight_ = "";
            }
            else
            {
                strHLight_ = strHighLight;
            }

        }
        private void CSingleMessageResult_Paint(object sender, PaintEventArgs e)
        {
            Graphics grap = e.Graphics;
            // The background is drawn first so the text lands on top of it.
            if (this.Focused || bSelect)
            {
                DrawFocusBackImage(grap);
            }
            DrawText(grap);
        }

        private void DrawText(Graphics grap)
        {
            int indexOf = -1;
            string remainder = null;
            string drawStr = null;
            float xStart;
            RectangleF rect;


            using (Font textFont = new Font(family_, FONT_SZIE))
            {
                //绘制联系人
                string contactInfo = strName_ + "(" + strPhone_ + ")";
                //字体直接从左端开始写
                xStart = DRAW_LEFT_MARGIN;
                // Every part is sized by CalcRectangle and drawn through DrawHighLightText. Only
                // content matches are drawn with isHighLight true.
                rect = CalcRectangle(xStart, TOP_MARGIN, contactInfo, textFont, grap, false);
                DrawHighLightText(contactInfo, textFont, grap, rect, false);

                //绘制时间
                xStart = DRAW_LEFT_MARGIN + DATE_TEXT_MARGIN + CalcStartLocation(contactInfo, textFont, grap);
                // The time starts 3 pixels past the measured width of the contact text, after the
                // 10 pixel left margin.
                rect = CalcRectangle(xStart, TOP_MARGIN, strTime_, textFont, grap, false);
                DrawHighLightText(strTime_, textFont, grap, rect, false);

                //绘制高亮字符
                remainder = strContent_;
                drawStr = "";

                xStart = DRAW_LEFT_MARGIN;
                // Each pass finds the first match in what is left and draws any text before it in
                // the normal colour. It then draws the match in the highlight colour and cuts both
                // off. xStart moves right by each drawn piece's measured width less 8 pixels. For
                // example, with content "abcXYde" and highlight "XY", "abc" is drawn at x 10, "XY"
                // follows it, and "de" is left for the tail.
                for (; strHLight_ != string.Empty && (indexOf = remainder.IndexOf(strHLight_)) >= 0 && remainder != string.Empty; remainder = remainder.Substring(indexOf + strHLight_.Length))
                {

                    if (indexOf == 0)
                    {
                        if (drawStr != string.Empty)
                        {
                            // A match at the start still has to clear the piece drawn on the
                            // previous pass.
                            xStart = xStart + CalcStartLocation(drawStr, textFont, grap) - 8;
                        }
                        

                        drawStr = remainder.Substring(0, strHLight_.Length);
                        rect = CalcRectangle(xStart, this.Height / 2, drawStr, textFont, grap, false);
                        DrawHighLightText(drawStr, textFont, grap, rect, true);
                    }
                    else
                    {
                        if (drawStr != string.Empty)
                        {
                            xStart = xStart + CalcStartLocation(drawStr, textFont, grap) - 8;
                        }
 
                        drawStr = remainder.Substring(0, indexOf);
                        rect = CalcRectangle(xStart, this.Height / 2, drawStr, textFont, grap, false);
                        DrawHighLightText(drawStr, textFont, grap, rect, false);

                        // Moves past the prefix just drawn before placing the match.
                        xStart = xStart + CalcStartLocation(drawStr, textFont, grap) - 8;

                        drawStr = remainder.Substring(indexOf, strHLight_.Length);
                        rect = CalcRectangle(xStart, this.Height / 2, drawStr, textFont, grap, false);
                        DrawHighLightText(drawStr, textFont, grap, rect, true);
                    }
                }
                //绘制后面的字符
                if (remainder != string.Empty)
                {
                    //计算起始绘制位置
                    if (drawStr != string.Empty)
                    {
                        // In the example, drawStr is "XY" here, so the tail starts after the
                        // match. With no match at all, drawStr is empty and the whole content
                        // starts at x 10.
                        xStart = xStart + CalcStartLocation(drawStr, textFont, grap) - 8;
                    }

                    SizeF htmlTextSize = TextRenderer.MeasureText(remainder, textFont);
                    // The tail box runs from xStart to the right edge, so trimming can cut it with
                    // an ellipsis. Its height comes from measuring the contact text.
                    rect = CalcRectangle(xStart, this.Height / 2, contactInfo, textFont, grap, true);
                    DrawHighLightText(remainder, textFont, grap, rect, false);
                }
            }
        }


        //绘制高亮文本
        private void DrawHighLightText(string str, Font font, Graphics grap, RectangleF rect, bool isHighLight)
        {
            using (StringFormat sf = new StringFormat())
            {
                sf.Trimming = StringTrimming.EllipsisWord; //当文本超出项重显示的区域时，自动用“...”表示


                SolidBrush textBrush = null;

                // Matches always use the highlight colour, even on a focused entry. Other text is
                // white on the focus image and bcolor_ otherwise.
                if (isHighLight)
                {
                    textBrush = new SolidBrush(hlColor_);
                }
                else
                {
                    if (this.Focused || bSelect)
                    {
                        textBrush = new SolidBrush(Color.White);
                    }
                    else
                    {
                        textBrush = new SolidBrush(bcolor_);
                    }
                }

                grap.DrawString(str, font, textBrush, rect, sf);
                textBrush.Dispose();
            }
        }

        //计算文件绘制的矩阵
        private RectangleF CalcRectangle(float xStart, float yStart, string str, Font font, Graphics grap, bool isEnd)
        {
            // The box is the text's measured size, unless isEnd stretches the width to the right
            // edge. For example, xStart 60 on a 198 wide entry gives a width of 138.
            SizeF size = TextRenderer.MeasureText(str, font);
            float width = size.Width;
            float height = size.Height;

            if (isEnd)
            {
                width = Width - xStart;
            }
            rect_.X = xStart;
            rect_.Y = yStart;
            rect_.Width = width;
            rect_.Height = height;
            // rect_ is a struct field, so callers receive a copy, and later calls do not change a
            // rectangle already returned.
            return rect_;
        }


        //绘制下一个文件的起始坐标
        private float CalcStartLocation(string str, Font font,Graphics grap)
        {
            // Uses the same TextRenderer measure as CalcRectangle, so each advance matches the box
            // the previous piece was drawn in.
            return TextRenderer.MeasureText(str, font).Width;
        }

        private void CSingleMessageResult_Click(object sender, EventArgs e)
        {
            if (OnMessageClick != null)
            {
                // Raised with whatever SmsMessage holds, which is null if it was never set.
                OnMessageClick(this.smsMessage);
            }
        }

        private void CSingleResult_MouseEnter(object sender, EventArgs e)
        {
            // Hovering takes keyboard focus, so the focus image and white text show while the
            // pointer is over the entry.
            bSelect = false;
            Focus();

            Invalidate();
        }

        private void CSingleResult_Leave(object sender, EventArgs e)
        {
            // Wired to both Leave and MouseLeave. The repaint only clears the highlight once the
            // entry is neither focused nor selected, so after MouseLeave alone the highlight stays
            // while focus remains.
            Invalidate();
        }
        private void CSingleResult_MouseLeave(object sender, EventArgs e)
        {
            // Releases any mouse capture held by the control.
            Capture = false;
        }

        private void DrawFocusBackImage(Graphics grap)
        {
            // The image is read from disk on every highlighted paint, and the Bitmap constructor
            // throws if the file cannot be loaded.
            string path = path_ + imgpath_;
            using (Bitmap img = new Bitmap(path.Replace('\\', '/')))
            {
                // lr is Rectangle(2, 2, 2, 2), so Left and Top are 2, while Right and Bottom (X +
                // Width and Y + Height) are 4. The border strips are therefore 2 pixels on the top
                // and left and 4 on the right and bottom.
                DrawRect(grap, img, new Rectangle(0, 0, Width, Height), new Rectangle(2, 2, 2, 2));
            }
        }

        private void CSingleMessageResult_GotFocus(object sender, EventArgs e)
        {
            bSelect = false;
            this.Invalidate();
        }
        private void CSingleMessageResult_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter gives keyboard users the same result as a click.
            if (e.KeyCode == Keys.Enter)
            {
                if (OnMessageClick != null)
                {
                    OnMessageClick(this.smsMessage);
                }
            }
        }

       /// <summary>
       /// Stretches img over r while keeping the border strips given by lr unscaled. The slicing
       /// depends on how r compares with the image: taller only gives three horizontal bands, and
       /// wider only gives three vertical bands. Larger both ways gives nine pieces, and no larger
       /// either way scales the whole image.
       /// </summary>
       public static void DrawRect(Graphics g, Bitmap img, Rectangle r, Rectangle lr)
        {
            if (img == null) return;

            Rectangle sourceRect;
            Rectangle targetRect;

            int srcX = 0;
            int srcY = 0;
            int dstX = r.Left;
            int dstY = r.Top;

            // The top and bottom bands keep their height and stretch across r's width, while the
            // middle band stretches both ways.
            if (r.Height > img.Height && r.Width <= img.Width)
            {
                sourceRect = new Rectangle(srcX, srcY, img.Width, lr.Top);
                targetRect = new Rectangle(dstX, dstY, r.Width, lr.Top);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                sourceRect = new Rectangle(srcX, srcY + lr.Top, img.Width,
                    img.Height - lr.Top - lr.Bottom);
                targetRect = new Rectangle(dstX, dstY + lr.Top, r.Width,
                    r.Height - lr.Top - lr.Bottom);
                // With no top or bottom margin, the middle source drops one row.
                if (lr.Top + lr.Bottom == 0) sourceRect.Height = sourceRect.Height - 1;
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                sourceRect = new Rectangle(srcX, srcY + img.Height - lr.Bottom, img.Width, lr.Bottom);
                targetRect = new Rectangle(dstX, dstY + r.Height - lr.Bottom, r.Width, lr.Bottom);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);
            }
            else if (r.Height <= img.Height && r.Width > img.Width)
            {
                // The left and right strips keep their width, and the middle strip stretches to
                // fill.
                sourceRect = new Rectangle(srcX, srcY, lr.Left, img.Height);
                targetRect = new Rectangle(dstX, dstY, lr.Left, r.Height);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                sourceRect = new Rectangle(srcX + lr.Left, srcY, img.Width - lr.Left - lr.Right,
                    img.Height);
                targetRect = new Rectangle(dstX + lr.Left, dstY, r.Width - lr.Left - lr.Right,
                    r.Height);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                sourceRect = new Rectangle(srcX + img.Width - lr.Right, srcY, lr.Right, img.Height);
                targetRect = new Rectangle(dstX + r.Width - lr.Right, dstY, lr.Right, r.Height);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);
            }
            else if (r.Height <= img.Height && r.Width <= img.Width)
            {
                // Scales the image, less its bottom row, straight onto r.
                sourceRect = new Rectangle(0, 0, img.Width, img.Height - 1);
                g.DrawImage(img, new Rectangle(dstX, dstY, r.Width, r.Height), sourceRect, GraphicsUnit.Pixel);
            }
            else if (r.Height > img.Height && r.Width > img.Width)
            {
                // 左上角
                sourceRect = new Rectangle(srcX, srcY, lr.Left, lr.Top);
                // Example: a 10 x 10 image on the 198 x 41 entry with lr (2, 2, 2, 2). The corners
                // are copied unscaled, and the 4 x 4 centre at (2, 2) is stretched onto 192 x 35
                // at (2, 2).
                targetRect = new Rectangle(dstX, dstY, lr.Left, lr.Top);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                // 左下角
                sourceRect = new Rectangle(srcX, srcY + img.Height - lr.Bottom, lr.Left, lr.Bottom);
                targetRect = new Rectangle(dstX, dstY + r.Height - lr.Bottom, lr.Left, lr.Bottom);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                // 左中
                sourceRect = new Rectangle(srcX, srcY + lr.Top, lr.Left, img.Height - lr.Top - lr.Bottom);
                targetRect = new Rectangle(dstX, dstY + lr.Top, lr.Left, r.Height - lr.Top - lr.Bottom);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                // 顶部中间
                sourceRect = new Rectangle(srcX + lr.Left, srcY, img.Width - lr.Left - lr.Right, lr.Top);
                targetRect = new Rectangle(dstX + lr.Left, dstY, r.Width - lr.Left - lr.Right, lr.Top);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                // 顶部右侧
                sourceRect = new Rectangle(srcX + img.Width - lr.Right, srcY, lr.Right, lr.Top);
                targetRect = new Rectangle(dstX + r.Width - lr.Right, dstY, lr.Right, lr.Top);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                // 右中
                sourceRect = new Rectangle(srcX + img.Width - lr.Right, srcY + lr.Top, lr.Right, img.Height - lr.Top - lr.Bottom);
                targetRect = new Rectangle(dstX + r.Width - lr.Right, dstY + lr.Top, lr.Right, r.Height - lr.Top - lr.Bottom);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                // 右下角
                sourceRect = new Rectangle(srcX + img.Width - lr.Right, srcY + img.Height - lr.Bottom, lr.Right, lr.Bottom);
                targetRect = new Rectangle(dstX + r.Width - lr.Right, dstY + r.Height - lr.Bottom, lr.Right, lr.Bottom);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                // 下面正中
                sourceRect = new Rectangle(srcX + lr.Left, srcY + img.Height - lr.Bottom, img.Width - lr.Left - lr.Right, lr.Bottom);
                targetRect = new Rectangle(dstX + lr.Left, dstY + r.Height - lr.Bottom, r.Width - lr.Left - lr.Right, lr.Bottom);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);

                // 中中
                sourceRect = new Rectangle(srcX + lr.Left, srcY + lr.Top, img.Width - lr.Left - lr.Right, img.Height - lr.Top - lr.Bottom);
                targetRect = new Rectangle(dstX + lr.Left, dstY + lr.Top, r.Width - lr.Left - lr.Right, r.Height - lr.Top - lr.Bottom);
                g.DrawImage(img, targetRect, sourceRect, GraphicsUnit.Pixel);



            }
            

        }

        #endregion

    }
}
