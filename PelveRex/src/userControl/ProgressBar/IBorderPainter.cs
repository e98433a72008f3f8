/*
 * A painter of the frame around a progress bar or around its filled part.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public interface IBorderPainter
    {
        void PaintBorder(Rectangle box, Graphics g);
    }
}
