/*
 * A painter of a progress bar's filled part: it paints the box it is given, whose width the bar
 * has already cut to the bar's value.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public interface IProgressPainter : System.IDisposable
    {
        void PaintProgress(Rectangle box, Graphics g);
    }
}
