/*
 * A picture button of the chat windows' tool bar. construct gives it a normal, a hover and a
 * pressed picture and a tool tip. Pointing at it shows the hover picture; pressing shows the
 * pressed one when IsTurnDownIco is set; a click raises image_Clicked. setOn latches it on (the
 * pressed picture stays, as for the chat/SMS mode pair) and setInit releases it. Without pictures
 * it draws a plain frame with the last two characters of its tip (before any ':').
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl
{
    public class crPicBoxControl : UserControl
    {
        private IContainer components = null;
        private PictureBox pictureBox;
        private ToolTip toolTip;

        private Image _imgNormal;
        private Image _imgOver;
        private Image _imgDown;
        private string _tip = "";
        private bool _isOn = false;
        private bool _isTurnDownIco = true;

        public event MouseEventHandler image_Clicked;

        public crPicBoxControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabStop = false;
            this.pictureBox.MouseEnter += new System.EventHandler(this.pictureBox_MouseEnter);
            this.pictureBox.MouseLeave += new System.EventHandler(this.pictureBox_MouseLeave);
            this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
            this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            this.pictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseClick);
            this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
            // 
            // crPicBoxControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pictureBox);
            this.Name = "crPicBoxControl";
            this.Size = new System.Drawing.Size(30, 30);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Latched on: the pressed picture stays until setInit.
        /// </summary>
        public bool Is_on
        {
            get { return _isOn; }
            set { _isOn = value; ShowState(false); }
        }

        /// <summary>
        /// Whether a press shows the pressed picture.
        /// </summary>
        public bool IsTurnDownIco
        {
            get { return _isTurnDownIco; }
            set { _isTurnDownIco = value; }
        }

        public void construct(Image imgNormal, Image imgOver, Image imgDown, string tip)
        {
            _imgNormal = imgNormal;
            _imgOver = imgOver;
            _imgDown = imgDown;
            _tip = tip ?? "";
            toolTip.SetToolTip(pictureBox, _tip);
            ShowState(false);
        }

        public void setOn()
        {
            Is_on = true;
        }

        public void setInit()
        {
            Is_on = false;
        }

        private void ShowState(bool hover)
        {
            pictureBox.Image = _isOn ? _imgDown : (hover ? _imgOver ?? _imgNormal : _imgNormal);
            pictureBox.Invalidate();
        }

        private void pictureBox_MouseEnter(object sender, System.EventArgs e)
        {
            ShowState(true);
        }

        private void pictureBox_MouseLeave(object sender, System.EventArgs e)
        {
            ShowState(false);
        }

        private void pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _isTurnDownIco && _imgDown != null)
            {
                pictureBox.Image = _imgDown;
            }
        }

        private void pictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            ShowState(pictureBox.ClientRectangle.Contains(e.Location));
        }

        private void pictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (image_Clicked != null)
            {
                image_Clicked(this, e);
            }
        }

        /// <summary>
        /// Stands in for a missing picture: a frame (filled while latched on) and the tip's last
        /// two characters, e.g. "表情" for "选择表情".
        /// </summary>
        private void pictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (pictureBox.Image != null || _tip.Length == 0)
            {
                return;
            }
            Rectangle r = new Rectangle(1, 1, pictureBox.Width - 3, pictureBox.Height - 3);
            if (_isOn)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(200, 225, 245)))
                {
                    e.Graphics.FillRectangle(brush, r);
                }
            }
            e.Graphics.DrawRectangle(Pens.SteelBlue, r);
            string text = _tip.Split(':')[0];
            text = text.Length > 2 ? text.Substring(text.Length - 2) : text;
            TextRenderer.DrawText(e.Graphics, text, this.Font, r, Color.SteelBlue, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }
    }
}
