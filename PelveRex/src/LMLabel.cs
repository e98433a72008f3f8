/*
 * A colour swatch of the screenshot colour bar: the label is filled with PaddingColor inside a
 * two-pixel margin drawn in MarginColor. Its text is not drawn.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex
{
    public class LMLabel : Label
    {
        private Color marginColor = Color.Gray;
        private Color paddingColor = Color.Black;

        public Color MarginColor
        {
            get { return marginColor; }
            set { marginColor = value; Invalidate(); }
        }

        public Color PaddingColor
        {
            get { return paddingColor; }
            set { paddingColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (SolidBrush margin = new SolidBrush(marginColor))
            {
                e.Graphics.FillRectangle(margin, ClientRectangle);
            }
            using (SolidBrush padding = new SolidBrush(paddingColor))
            {
                e.Graphics.FillRectangle(padding, 2, 2, Width - 4, Height - 4);
            }
        }
    }
}
