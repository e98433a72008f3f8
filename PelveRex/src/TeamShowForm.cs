/*
 * Shows a fixed-size gallery window of nine pictures that are loaded once, shrunk to fit the
 * picture box and held in an array. Clicking the left half of the picture box pages back and
 * clicking the right half pages forward, stopping at either end. Moving the mouse over each half
 * switches between two arrow cursors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;

namespace PelveRex
{
    public class TeamShowForm : MelsaRia.VallaZaForm.VallaZaBaseForm
    {
        private System.Windows.Forms.PictureBox showPb;

        Bitmap[] _imgs = null;

        /// <summary>
        /// This is the index of the picture now shown. Click handling and ShowImg keep it in step
        /// with the array.
        /// </summary>
        int _currIndex = 0;

        Cursor _leftCursor = null;

        Cursor _rightCursor = null;

        private System.ComponentModel.IContainer components = null;

        public TeamShowForm()
        {
            // This must run before LoadImgs, which reads showPb's size to bound each picture.
            InitializeComponent();
            base.IsResize = false;
            base.FormSystemBtnSet = VallaZaBaseForm.FormSystemBtn.MinBtn
               | VallaZaBaseForm.FormSystemBtn.CloseBtn;
            base.SetUnableMaxForm();
            base.SetCenterScreen();
            LoadImgs(9);
            ShowImg(0);
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            base.FormTitleForeClr = Common_s.FormTitleForeColor;
            Bitmap lfCursor = (Bitmap)CloudRealImage.getImage("\\image\\teamShow\\gtk-go-back-ltr.png");
            _leftCursor = new Cursor(lfCursor.GetHicon());
            Bitmap rfCursor = (Bitmap)CloudRealImage.getImage("\\image\\teamShow\\gtk-go-back-rtl.png");
            _rightCursor = new Cursor(rfCursor.GetHicon());
            this.Name = "TeamShowForm";
        }

        /// <summary>
        /// Images are numbered 1.png to imgSum.png. A non-positive count leaves _imgs null, and
        /// ShowImg then does nothing.
        /// </summary>
        void LoadImgs(int imgSum)
        {
            if (imgSum <= 0)
                return;
            _imgs = new Bitmap[imgSum];
            for (int i = 0; i < imgSum; i++)
            {
                string path = "\\image\\teamShow\\" + (i + 1).ToString() + ".png";
                Bitmap bitmap = (Bitmap)CloudRealImage.getImage(path);
                int width = bitmap.Width;
                int height = bitmap.Height;
                // Each dimension is clamped on its own, so aspect ratio is not kept. A 400x500
                // image becomes 356x500, and a 300x800 image becomes 300x665.
                if (bitmap.Width > showPb.Width)
                {
                    width = showPb.Width;
                }
                if (bitmap.Height > showPb.Height)
                {
                    height = showPb.Height;
                }
                bitmap = new Bitmap(bitmap, new Size(width, height));
                if (bitmap != null)
                {
                    _imgs[i] = bitmap;
                }
            }            
        }

        void ShowImg(int index)
        {
            if (_imgs == null || _imgs.Count() <= 0 || index < 0 || index > _imgs.Count())
                return;
            showPb.Image = _imgs[index];
            this._currIndex = index;
            // Invalidate repaints the form after showPb's image has been swapped.
            this.Invalidate();
        }

        private void showPb_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The halves are sized from showPb's Width and Height, as e.X and e.Y are
                // relative to showPb. With a Width of 356, clicks with X below 178 page back.
                Rectangle leftRec = new Rectangle(new Point(0, 0), new Size(showPb.Width / 2, showPb.Height));
                Rectangle rightRec = new Rectangle(new Point(showPb.Width / 2, 0), new Size(showPb.Width - showPb.Width / 2, showPb.Height));
                Point location = new Point(e.X, e.Y);
                if (leftRec.Contains(location))
                {
                    // At the first or last picture the click is ignored, so paging never wraps
                    // around.
                    if (_currIndex > 0)
                    {
                        this._currIndex--;
                        ShowImg(this._currIndex);
                    }
                }
                else if (rightRec.Contains(location))
                {
                    if (_currIndex < _imgs.Count() - 1)
                    {
                        this._currIndex++;
                        ShowImg(this._currIndex);
                    }
                }
                
            }
        }

        private void showPb_MouseMove(object sender, MouseEventArgs e)
        {
            Rectangle leftRec = new Rectangle(new Point(0, 0), new Size(showPb.Width / 2, showPb.Height));
            Rectangle rightRec = new Rectangle(new Point(showPb.Width / 2, 0), new Size(showPb.Width - showPb.Width / 2, showPb.Height));
            Point location = new Point(e.X, e.Y);
            if (leftRec.Contains(location))
            {
                showPb.Cursor = this._leftCursor;
            }
            else if (rightRec.Contains(location))
            {
                showPb.Cursor = this._rightCursor;
            }
        }

        private void showPb_MouseLeave(object sender, EventArgs e)
        {
            // This resets the form's cursor. showPb keeps the arrow cursor last set by MouseMove.
            this.Cursor = Cursors.Arrow;  
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (showPb != null)
                {
                    showPb.Image = null;
                }
                if (_imgs != null)
                {
                    foreach (Bitmap img in _imgs)
                    {
                        if (img != null)
                            img.Dispose();
                    }
                }
                if (_leftCursor != null)
                    _leftCursor.Dispose();
                if (_rightCursor != null)
                    _rightCursor.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 设计器生成代码
        /// <summary>
        /// Places the 356x665 picture box inside the 360x700 client area and wires the click, move
        /// and leave handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TeamShowForm));
            this.showPb = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.showPb)).BeginInit();
            this.SuspendLayout();
            // 
            // showPb
            // 
            this.showPb.BackColor = System.Drawing.Color.Transparent;
            this.showPb.Location = new System.Drawing.Point(2, 32);
            this.showPb.Name = "showPb";
            this.showPb.Size = new System.Drawing.Size(356, 665);
            this.showPb.TabIndex = 4;
            this.showPb.TabStop = false;
            this.showPb.MouseClick += new System.Windows.Forms.MouseEventHandler(this.showPb_MouseClick);
            this.showPb.MouseLeave += new System.EventHandler(this.showPb_MouseLeave);
            this.showPb.MouseMove += new MouseEventHandler(showPb_MouseMove);
            // 
            // TeamShowForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 700);
            this.Controls.Add(this.showPb);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "TeamShowForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "主创团队";
            this.Controls.SetChildIndex(this.showPb, 0);
            ((System.ComponentModel.ISupportInitialize)(this.showPb)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
