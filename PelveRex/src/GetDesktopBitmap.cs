/*
 * Takes a picture of the whole primary screen, the image the screenshot window cuts from.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex
{
    public static class GetDesktopBitmap
    {
        public static Bitmap GetDesktop()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }
            return bitmap;
        }
    }
}
