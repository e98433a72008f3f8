/*
 * Paints a bar's ground as a vertical blend from TopColor to BottomColor, with an optional gloss
 * over it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelveRex.userControl.ProgressBar
{
    public class GradientBackgroundPainter : IBackgroundPainter
    {
        private Color topColor = Color.White;
        private Color bottomColor = Color.LightGray;
        private IGlossPainter glossPainter;

        public Color TopColor { get { return topColor; } set { topColor = value; } }
        public Color BottomColor { get { return bottomColor; } set { bottomColor = value; } }
        public IGlossPainter GlossPainter { get { return glossPainter; } set { glossPainter = value; } }

        public void PaintBackground(Rectangle box, Graphics g)
        {
            if (box.Width <= 0 || box.Height <= 0) return;
            using (LinearGradientBrush brush = new LinearGradientBrush(box, topColor, bottomColor, 90f))
            {
                g.FillRectangle(brush, box);
            }
            if (glossPainter != null)
            {
                glossPainter.PaintGloss(box, g);
            }
        }
    }
}
