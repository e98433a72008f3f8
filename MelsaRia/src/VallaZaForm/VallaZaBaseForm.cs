/*
 * Borderless skinned window that the forms of both programs derive from. It paints its own title
 * area (TitleColor over TitleHeight pixels, the icon and text in the top strip), the body below in
 * ButtomColor, an optional BacklightImg, and the system buttons that FormSystemBtnSet chooses. The
 * corners are cut round by RgnRadius, dragging the title area moves the window and, with IsResize,
 * dragging the bottom-right corner resizes it. The close button calls btn_close_Click, which
 * closes the form, or hides it when IsHideFormWithCloseBtn is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MelsaRia.VallaZaForm
{
    public class VallaZaBaseForm : Form
    {
        /// <summary>
        /// 系统按钮：关闭=1，最小化=2，最大化=4，可按位组合
        /// </summary>
        [Flags]
        public enum FormSystemBtn
        {
            None = 0,
            CustomSetting = 0,
            Close = 1, CLOSE = 1, CLose = 1, BTN_CLOSE = 1, CloseBtn = 1, Closebox = 1, btnClose = 1,
            OnlyClose = 1, OnlyClosed = 1, only_X = 1, JUST_CANCEL = 1, UnableMinAndMax = 1, 关闭按钮 = 1,
            Min = 2, Mini = 2, MINI = 2, MinBtn = 2, BTN_MIN = 2, MININAL = 2, MINISIZE = 2, 最小化按钮 = 2,
            Max = 4,
            MinClose = 3, MiniAndClose = 3, MinCloseBoth = 3, MINISIZE_CLOSE = 3, CLOSE_MINI = 3,
            SHOW_MIN_CLOSE = 3, Button_Min_Close = 3,
            MaxAndClose = 5,
            Button_Min_Max_Close = 7
        }

        private const int CaptionHeight = 28;
        private const int GripSize = 8;

        private FormSystemBtn formSystemBtnSet = FormSystemBtn.Close | FormSystemBtn.Min;
        private bool showText = true;
        private bool showICON = true;
        private Color titleColor = Color.FromArgb(62, 89, 132);
        private int titleHeight = CaptionHeight;
        private Color formTitleForeClr = Color.White;
        private Color buttomColor = Color.Empty;
        private int rgnRadius = 4;
        private bool isResize = true;
        private bool isHideFormWithCloseBtn = false;
        private Image backlightImg;
        private Rectangle backlightLTRB;

        protected Button btn_close;
        protected Button btn_mini;
        protected Button btn_max;

        private Point dragStart, locationStart;
        private Size sizeStart;
        private bool dragging, resizing;

        public VallaZaBaseForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            btn_close = NewSystemButton("btn_close", "×", new EventHandler(btn_close_Click));
            btn_max = NewSystemButton("btn_max", "□", new EventHandler(btn_max_Click));
            btn_mini = NewSystemButton("btn_mini", "－", new EventHandler(btn_mini_Click));
            LayoutSystemButtons();
        }

        private Button NewSystemButton(string name, string text, EventHandler click)
        {
            Button btn = new Button();
            btn.Name = name;
            btn.Text = text;
            btn.TabStop = false;
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderSize = 0;
            btn.BackColor = Color.Transparent;
            btn.ForeColor = formTitleForeClr;
            btn.Size = new Size(28, 22);
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn.Click += click;
            this.Controls.Add(btn);
            return btn;
        }

        private void LayoutSystemButtons()
        {
            int x = this.ClientSize.Width - 2;
            foreach (Button btn in new Button[] { btn_close, btn_max, btn_mini })
            {
                FormSystemBtn flag = btn == btn_close ? FormSystemBtn.Close : btn == btn_max ? FormSystemBtn.Max : FormSystemBtn.Min;
                bool shown = (formSystemBtnSet & flag) != 0;
                btn.Visible = shown;
                btn.ForeColor = formTitleForeClr;
                if (shown)
                {
                    x -= btn.Width;
                    btn.Location = new Point(x, 2);
                }
            }
        }

        [Category("Skin")]
        public FormSystemBtn FormSystemBtnSet
        {
            get { return formSystemBtnSet; }
            set { formSystemBtnSet = value; LayoutSystemButtons(); }
        }

        public bool ShowText
        {
            get { return showText; }
            set { showText = value; Invalidate(); }
        }

        public bool ShowICON
        {
            get { return showICON; }
            set { showICON = value; Invalidate(); }
        }

        public Color TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; Invalidate(); }
        }

        public int TitleHeight
        {
            get { return titleHeight; }
            set { titleHeight = value; Invalidate(); }
        }

        public void setTitleHeight(int height)
        {
            this.TitleHeight = height;
        }

        public Color FormTitleForeClr
        {
            get { return formTitleForeClr; }
            set { formTitleForeClr = value; LayoutSystemButtons(); Invalidate(); }
        }

        /// <summary>
        /// 标题区以下的底色；Empty时用BackColor/BackgroundImage
        /// </summary>
        public Color ButtomColor
        {
            get { return buttomColor; }
            set { buttomColor = value; Invalidate(); }
        }

        public int RgnRadius
        {
            get { return rgnRadius; }
            set { rgnRadius = value; SetRoundRegion(); }
        }

        public bool IsResize
        {
            get { return isResize; }
            set { isResize = value; }
        }

        /// <summary>
        /// 为true时关闭按钮只隐藏窗体
        /// </summary>
        public bool IsHideFormWithCloseBtn
        {
            get { return isHideFormWithCloseBtn; }
            set { isHideFormWithCloseBtn = value; }
        }

        /// <summary>
        /// 窗体背景图，按BacklightLTRB（左、上、右、下边宽）九宫格拉伸
        /// </summary>
        public Image BacklightImg
        {
            get { return backlightImg; }
            set { backlightImg = value; Invalidate(); }
        }

        public Rectangle BacklightLTRB
        {
            get { return backlightLTRB; }
            set { backlightLTRB = value; Invalidate(); }
        }

        public void SetCenterScreen()
        {
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        public void SetUnableMaxForm()
        {
            this.MaximizeBox = false;
        }

        public void SetEnableMaxForm()
        {
            this.MaximizeBox = true;
        }

        protected virtual void btn_close_Click(object sender, EventArgs e)
        {
            if (isHideFormWithCloseBtn)
                this.Hide();
            else
                this.Close();
        }

        protected virtual void btn_mini_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void btn_max_Click(object sender, EventArgs e)
        {
            if (!this.MaximizeBox)
                return;
            this.WindowState = this.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        private void SetRoundRegion()
        {
            if (rgnRadius <= 0 || this.Width <= 0 || this.Height <= 0)
            {
                this.Region = null;
                return;
            }
            int d = rgnRadius * 2;
            Rectangle r = new Rectangle(0, 0, this.Width, this.Height);
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(r.X, r.Y, d, d, 180, 90);
                path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
                path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
                path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
                path.CloseFigure();
                this.Region = new Region(path);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetRoundRegion();
            LayoutSystemButtons();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (buttomColor != Color.Empty)
            {
                using (SolidBrush b = new SolidBrush(buttomColor))
                    g.FillRectangle(b, 0, titleHeight, this.Width, this.Height - titleHeight);
            }
            if (backlightImg != null)
                DrawBacklight(g);
            if (titleColor != Color.Empty && titleColor != Color.Transparent && this.BackgroundImage == null)
            {
                using (SolidBrush b = new SolidBrush(titleColor))
                    g.FillRectangle(b, 0, 0, this.Width, titleHeight);
            }
            int x = 8;
            if (showICON && this.Icon != null)
            {
                g.DrawIcon(this.Icon, new Rectangle(6, (CaptionHeight - 16) / 2, 16, 16));
                x = 28;
            }
            if (showText && !string.IsNullOrEmpty(this.Text))
            {
                TextRenderer.DrawText(g, this.Text, this.Font, new Rectangle(x, 0, this.Width - x - 90, CaptionHeight),
                    formTitleForeClr, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            base.OnPaint(e);
        }

        private void DrawBacklight(Graphics g)
        {
            int l = backlightLTRB.X, t = backlightLTRB.Y, r = backlightLTRB.Width, b = backlightLTRB.Height;
            int iw = backlightImg.Width, ih = backlightImg.Height, w = this.Width, h = this.Height;
            int[] sx = { 0, l, iw - r, iw }, sy = { 0, t, ih - b, ih };
            int[] dx = { 0, l, w - r, w }, dy = { 0, t, h - b, h };
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Rectangle dst = Rectangle.FromLTRB(dx[i], dy[j], dx[i + 1], dy[j + 1]);
                    Rectangle src = Rectangle.FromLTRB(sx[i], sy[j], sx[i + 1], sy[j + 1]);
                    if (dst.Width > 0 && dst.Height > 0 && src.Width > 0 && src.Height > 0)
                        g.DrawImage(backlightImg, dst, src, GraphicsUnit.Pixel);
                }
        }

        private bool InGrip(Point p)
        {
            return isResize && this.WindowState == FormWindowState.Normal
                && p.X >= this.ClientSize.Width - GripSize && p.Y >= this.ClientSize.Height - GripSize;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            resizing = InGrip(e.Location);
            dragging = !resizing && e.Y < titleHeight && this.WindowState == FormWindowState.Normal;
            dragStart = Control.MousePosition;
            sizeStart = this.Size;
            locationStart = this.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point p = Control.MousePosition;
            int dx = p.X - dragStart.X, dy = p.Y - dragStart.Y;
            if (dragging)
                this.Location = new Point(locationStart.X + dx, locationStart.Y + dy);
            else if (resizing)
                this.Size = new Size(Math.Max(this.MinimumSize.Width, sizeStart.Width + dx), Math.Max(this.MinimumSize.Height, sizeStart.Height + dy));
            else
                this.Cursor = InGrip(e.Location) ? Cursors.SizeNWSE : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = resizing = false;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Y < titleHeight && (formSystemBtnSet & FormSystemBtn.Max) != 0)
                btn_max_Click(this, e);
        }
    }
}
