/*
 * Fills the progress box with a vertical blend in gold or silver, pale at the top. With ShowEdge
 * the right end gets a dark line that marks where the value stands.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelveRex.userControl.ProgressBar
{
    public class RarProgressPainter : AbstractProgressPainter, IProgressPainter, System.IDisposable
    {
        public enum RarProgressType
        {
            Gold,
            Silver
        }

        private Color color;
        private bool showEdge = false;

        public RarProgressPainter(RarProgressType type)
        {
            color = type == RarProgressType.Gold ? Color.FromArgb(222, 168, 30) : Color.FromArgb(170, 172, 180);
        }

        public bool ShowEdge { get { return showEdge; } set { showEdge = value; FireChange(); } }

        protected override void PaintThisProgress(Rectangle box, Graphics g)
        {
            if (box.Width <= 0 || box.Height <= 0) return;
            using (LinearGradientBrush brush = new LinearGradientBrush(box, ColorRange.Morph(0.6f, color, Color.White), color, 90f))
            {
                g.FillRectangle(brush, box);
            }
            if (gloss != null)
            {
                gloss.PaintGloss(box, g);
            }
            if (showEdge)
            {
                using (Pen p = new Pen(new ColorRange(color).Darker, 1f))
                {
                    g.DrawLine(p, box.Right - 1, box.Y, box.Right - 1, box.Bottom - 1);
                }
            }
        }
    }
}
