/*
 * Gloss over a share of the box: PercentageCovered percent of its height at the lit edge, faded
 * along Angle (90 fades straight down from the top edge).
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class GradientGlossPainter : AbstractGlossPainter
    {
        private float angle = 90f;
        private int percentageCovered = 50;

        public float Angle { get { return angle; } set { angle = value; } }
        public int PercentageCovered { get { return percentageCovered; } set { percentageCovered = value; } }

        protected override void PaintThisGloss(Rectangle box, Graphics g)
        {
            int h = box.Height * percentageCovered / 100;
            PaintBands(g, new Rectangle(box.X, box.Y, box.Width, h), new Rectangle(box.X, box.Bottom - h, box.Width, h), angle);
        }
    }
}
