/*
 * A skinned push button. BackImg holds the four looks of the button side by side, in the order
 * normal, hovered, pressed and disabled; the one matching the mouse state is stretched over the
 * button with the BacklightLTRB borders kept (see ImageDrawRect), and the text is drawn centred on
 * it. Without BackImg the button draws itself as a plain button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.VallaZaClass;

namespace MelsaRia.VallaZaControl.VallaZaButton
{
    public class VallaZaButton : Button
    {
        private Bitmap backImg = null;
        private Rectangle backlightLTRB = Rectangle.Empty;
        private bool isMouseIn = false;
        private bool isMouseDown = false;

        public Bitmap BackImg
        {
            get { return backImg; }
            set { backImg = value; Invalidate(); }
        }

        /// <summary>
        /// Left, Top, Right and Bottom are the widths of BackImg's edges that are not stretched.
        /// </summary>
        public Rectangle BacklightLTRB
        {
            get { return backlightLTRB; }
            set { backlightLTRB = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            isMouseIn = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            isMouseIn = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            isMouseDown = e.Button == MouseButtons.Left;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            isMouseDown = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (backImg == null)
            {
                base.OnPaint(e);
                return;
            }
            int state = !Enabled ? 3 : isMouseDown ? 2 : isMouseIn ? 1 : 0;
            int w = backImg.Width / 4;
            ImageDrawRect.DrawRect(e.Graphics, backImg, ClientRectangle, backlightLTRB,
                new Rectangle(state * w, 0, w, backImg.Height));
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
