/*
 * The frame of the two-layer bar: a grey one-pixel rectangle.
 */
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class RarBorderPainter : IBorderPainter
    {
        public void PaintBorder(Rectangle box, Graphics g)
        {
            if (box.Width < 2 || box.Height < 2) return;
            g.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width - 1, box.Height - 1);
        }
    }
}
