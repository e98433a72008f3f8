/*
 * Draws a preview tile for a file about to be sent, with the image centred at the top and the file
 * name beneath it. The constructor sizes the tile once from the image and the measured name, and
 * OnPaint redraws both on every paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MelsaRia;

namespace PelveRex.userControl
{
    /// <summary>
    /// 内部使用类,发送之前的图片面板
    /// </summary>
    internal class SendFilePreviewPanel : Panel
    {
        private Color _myBackColor = Color.White;
        private Image _previewImage;

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public SendFilePreviewPanel(Image image, string fileName)
        {
            this._previewImage = image;
            this._fileName = fileName;

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor,true);   //支持透明背景色
            this.BackColor = Color.White;

            // Adds 25 pixels below the image for the name line, which OnPaint draws 5 pixels under
            // the image.
            this.Size = new Size(this._previewImage.Size.Width, this._previewImage.Size.Height + 25);

            //根据字符串，动态计算Width
            SizeF size = new SizeF();
            Font ft = new Font("宋体", 9.5f);
            Graphics g = this.CreateGraphics();
            size = g.MeasureString(this._fileName, ft);
            int widthTemp = (int)size.Width;
            // The width is the larger of the name width and the image width; e.g. a 120-pixel name
            // over an 80-pixel image gives a 120-wide tile with the image drawn at x 20.
            if (widthTemp >= this._previewImage.Size.Width)
                this.Width = widthTemp;
            else this.Width = this._previewImage.Size.Width;

            g.Dispose();
            ft.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Any drawing failure is swallowed, leaving the tile partly painted or blank.
            try
            {
                StringFormat f = new StringFormat();
                f.Trimming = StringTrimming.EllipsisCharacter;

                Font ft = new Font("宋体", 9.5f);
                e.Graphics.DrawString(this._fileName, ft, Brushes.Black, 0, this._previewImage.Size.Height  + 5, f);
                e.Graphics.DrawImage(this._previewImage, (this.Width - this._previewImage.Size.Width) / 2, 0);
                ft.Dispose();
                f.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
