/*
 * Common part of the gloss painters: a colour faded from AlphaHigh to AlphaLow over bands at the
 * edges that Style names, after which the painter hands the same box on to its Successor, so that
 * several glosses can be chained. The subclasses choose where the bands lie.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelveRex.userControl.ProgressBar
{
    public abstract class AbstractGlossPainter : IGlossPainter
    {
        private Color color = Color.White;
        private int alphaHigh = 128;
        private int alphaLow = 0;
        private GlossStyle style = GlossStyle.Top;
        private IGlossPainter successor;

        public Color Color { get { return color; } set { color = value; } }
        public int AlphaHigh { get { return alphaHigh; } set { alphaHigh = value; } }
        public int AlphaLow { get { return alphaLow; } set { alphaLow = value; } }
        public GlossStyle Style { get { return style; } set { style = value; } }
        public IGlossPainter Successor { get { return successor; } set { successor = value; } }

        public void PaintGloss(Rectangle box, Graphics g)
        {
            if (box.Width > 0 && box.Height > 0)
            {
                PaintThisGloss(box, g);
            }
            if (successor != null)
            {
                successor.PaintGloss(box, g);
            }
        }

        protected abstract void PaintThisGloss(Rectangle box, Graphics g);

        /// <summary>
        /// Paints the top band unless Style is Bottom and the bottom band unless Style is Top. The
        /// top band fades from AlphaHigh to AlphaLow along angle (90 is downwards), the bottom band
        /// the opposite way.
        /// </summary>
        protected void PaintBands(Graphics g, Rectangle top, Rectangle bottom, float angle)
        {
            if (style != GlossStyle.Bottom)
            {
                PaintBand(g, top, angle);
            }
            if (style != GlossStyle.Top)
            {
                PaintBand(g, bottom, angle + 180f);
            }
        }

        private void PaintBand(Graphics g, Rectangle r, float angle)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            using (LinearGradientBrush brush = new LinearGradientBrush(r, Color.FromArgb(alphaHigh, color), Color.FromArgb(alphaLow, color), angle))
            {
                g.FillRectangle(brush, r);
            }
        }
    }
}
