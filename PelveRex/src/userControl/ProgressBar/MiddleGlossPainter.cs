/*
 * Gloss along the middle line of the box: brightest on the line and fading over TaperHeight pixels
 * above it (Style Top), below it (Bottom) or both.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class MiddleGlossPainter : AbstractGlossPainter
    {
        private int taperHeight = 4;

        public int TaperHeight { get { return taperHeight; } set { taperHeight = value; } }

        protected override void PaintThisGloss(Rectangle box, Graphics g)
        {
            int middle = box.Y + box.Height / 2;
            int h = System.Math.Min(taperHeight, box.Height / 2);
            // The upper band brightens downwards to the middle, the lower band fades away from it.
            PaintBands(g, new Rectangle(box.X, middle - h, box.Width, h), new Rectangle(box.X, middle, box.Width, h), 270f);
        }
    }
}
