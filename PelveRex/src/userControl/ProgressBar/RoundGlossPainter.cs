/*
 * Gloss that rounds the look of a bar: a band TaperHeight pixels high along the lit edge, brightest
 * at the edge itself.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class RoundGlossPainter : AbstractGlossPainter
    {
        private int taperHeight = 4;

        public int TaperHeight { get { return taperHeight; } set { taperHeight = value; } }

        protected override void PaintThisGloss(Rectangle box, Graphics g)
        {
            int h = System.Math.Min(taperHeight, box.Height);
            PaintBands(g, new Rectangle(box.X, box.Y, box.Width, h), new Rectangle(box.X, box.Bottom - h, box.Width, h), 90f);
        }
    }
}
