/*
 * Draws a fixed-height menu entry as an optional icon followed by text, with a hover background
 * image. OnMouseMove and OnMouseLeave swap BackgroundImage only while the entry is not selected.
 * OnPaint draws the text white when the entry is selected and in ForeColor otherwise.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
namespace PelveRex
{
    namespace userControl
    {
        public class MenuSubButton : System.Windows.Forms.Panel
        {
            private string text = "";
            private bool isSelected;
            /// <summary>
            /// Hover background, loaded once per instance at creation. The Stretch layout set in
            /// the constructor makes it fill the entry.
            /// </summary>
            private Image move_image = CloudRealImage.getImage("image/menu/button_move.png");
            private Image img = null;
            public Image Img
            {
                get
                {
                    return img;
                }
                set
                {
                    img = value;
                }
            }
            /// <summary>
            /// Setting this neither repaints nor clears the hover background. The new text colour
            /// shows on the next paint.
            /// </summary>
            public bool IsSelected
            {
                get
                {
                    return isSelected;
                }
                set
                {
                    isSelected = value;
                }
            }
            public MenuSubButton(string textValue, int width, Image image = null)
            {
                this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                text = textValue;
                this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                // Height is fixed at 19 pixels; only the width comes from the caller.
                this.Size = new System.Drawing.Size(width, 19);
                this.BackColor = Color.Transparent;
                img = image;
            }
            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                RectangleF rect_f;
                // The text box is 15 pixels high, starting at the top. With an icon, the icon is
                // drawn at x = 6, centred by integer division, and the text starts after it. For
                // example, a 16-pixel icon sits at y = (19 - 16) / 2 = 1, and its text starts at x
                // = 22.
                if (img == null)
                {
                    rect_f = new RectangleF(2, 0, this.Size.Width, 15);
                }
                else
                {
                    rect_f = new RectangleF(img.Width + 6, 0, this.Width - img.Width - 4, 15);//绘画字体的范围
                    g.DrawImage(img, new RectangleF(6, (this.Height - img.Height) / 2, img.Width, img.Height));
                }
                if (isSelected)
                {
                    using (System.Drawing.Font font = new System.Drawing.Font("微软雅黑", 9))
                    using (SolidBrush brush = new SolidBrush(System.Drawing.Color.White))
                    {
                        g.DrawString(text, font, brush, rect_f);
                    }
                }
                else
                {
                    using (System.Drawing.Font font = new System.Drawing.Font("微软雅黑", 9))
                    using (SolidBrush brush = new SolidBrush(this.ForeColor))
                    {
                        g.DrawString(text, font, brush, rect_f);
                    }
                }
                base.OnPaint(e);
            }
            protected override void OnMouseMove(MouseEventArgs e)
            {
                // While the entry is selected, the background is left alone and base is not
                // called. As a result, this control raises no MouseMove or MouseLeave events then.
                if (!isSelected)
                {
                    this.BackgroundImage = move_image;
                    base.OnMouseMove(e);
                }
            }
            protected override void OnMouseLeave(EventArgs e)
            {
                if (!isSelected)
                {
                    this.BackgroundImage = null;
                    base.OnMouseLeave(e);
                }
            }
        }
    }
}
