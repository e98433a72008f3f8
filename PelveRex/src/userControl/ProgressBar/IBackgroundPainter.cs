/*
 * A painter of a progress bar's empty ground, painted before the filled part.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public interface IBackgroundPainter
    {
        void PaintBackground(Rectangle box, Graphics g);
    }
}
