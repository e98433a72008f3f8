/*
 * A one-pixel frame in one colour. With RoundedCorners the corner pixels are left out, which
 * rounds the corners off.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class PlainBorderPainter : IBorderPainter
    {
        public enum PlainBorderStyle
        {
            Flat
        }

        private Color color = Color.Black;
        private bool roundedCorners = false;
        private PlainBorderStyle style = PlainBorderStyle.Flat;

        public Color Color { get { return color; } set { color = value; } }
        public bool RoundedCorners { get { return roundedCorners; } set { roundedCorners = value; } }
        public PlainBorderStyle Style { get { return style; } set { style = value; } }

        public void PaintBorder(Rectangle box, Graphics g)
        {
            if (box.Width < 2 || box.Height < 2) return;
            int right = box.Right - 1;
            int bottom = box.Bottom - 1;
            int cut = roundedCorners ? 1 : 0;
            using (Pen p = new Pen(color, 1f))
            {
                g.DrawLine(p, box.X + cut, box.Y, right - cut, box.Y);
                g.DrawLine(p, box.X + cut, bottom, right - cut, bottom);
                g.DrawLine(p, box.X, box.Y + cut, box.X, bottom - cut);
                g.DrawLine(p, right, box.Y + cut, right, bottom - cut);
            }
        }
    }
}
