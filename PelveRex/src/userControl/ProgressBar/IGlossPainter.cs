/*
 * A painter of the translucent highlight laid over a bar's background or filled part.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public interface IGlossPainter
    {
        void PaintGloss(Rectangle box, Graphics g);
    }
}
