/*
 * Fills the progress box with one colour, lays the gloss over it, marks the right end with a
 * LeadingEdge line unless that colour is transparent, and frames the box with
 * ProgressBorderPainter when one is set.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class PlainProgressPainter : AbstractProgressPainter, IProgressPainter, System.IDisposable
    {
        private Color color;
        private Color leadingEdge = Color.Transparent;
        private IBorderPainter progressBorderPainter;

        public PlainProgressPainter(Color color)
        {
            this.color = color;
        }

        public Color Color { get { return color; } set { color = value; FireChange(); } }
        public Color LeadingEdge { get { return leadingEdge; } set { leadingEdge = value; FireChange(); } }
        public IBorderPainter ProgressBorderPainter { get { return progressBorderPainter; } set { progressBorderPainter = value; FireChange(); } }

        protected override void PaintThisProgress(Rectangle box, Graphics g)
        {
            if (box.Width <= 0 || box.Height <= 0) return;
            using (SolidBrush sb = new SolidBrush(color))
            {
                g.FillRectangle(sb, box);
            }
            if (gloss != null)
            {
                gloss.PaintGloss(box, g);
            }
            if (leadingEdge.A > 0)
            {
                using (Pen p = new Pen(leadingEdge, 1f))
                {
                    g.DrawLine(p, box.Right - 1, box.Y, box.Right - 1, box.Bottom - 1);
                }
            }
            if (progressBorderPainter != null)
            {
                progressBorderPainter.PaintBorder(box, g);
            }
        }
    }
}
