/*
 * A painter of a progress bar's empty ground, painted before the filled part.
 */
using System.Drawing;

namespace PelveRex.userControl.PelveRexgressBar
{
    public interface IBackgroundPainter
    {
        void PaintBackground(Rectangle box, Graphics g);
    }
}
