/*
 * The ground of the two-layer bar: white fading to light grey downwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelveRex.userControl.ProgressBar
{
    public class RarBackgroundPainter : IBackgroundPainter
    {
        public void PaintBackground(Rectangle box, Graphics g)
        {
            if (box.Width <= 0 || box.Height <= 0) return;
            using (LinearGradientBrush brush = new LinearGradientBrush(box, Color.White, Color.FromArgb(225, 225, 225), 90f))
            {
                g.FillRectangle(brush, box);
            }
        }
    }
}
