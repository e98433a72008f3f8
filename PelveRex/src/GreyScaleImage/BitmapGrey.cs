/*
 * Makes a grey copy of a picture (a chat bar member's head while the member is offline): set
 * Bitmap1, call MakeGreyUnsafeFaster, and read the grey copy back from Bitmap1. The picture given
 * is left as it was. Each pixel gets the luminance 0.299 R + 0.587 G + 0.114 B, alpha kept.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace GreyScaleImage
{
    public class BitmapGrey
    {
        public Bitmap Bitmap1 { get; set; }

        public unsafe void MakeGreyUnsafeFaster()
        {
            Bitmap grey = new Bitmap(Bitmap1.Width, Bitmap1.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(grey))
            {
                g.DrawImage(Bitmap1, 0, 0, Bitmap1.Width, Bitmap1.Height);
            }
            BitmapData data = grey.LockBits(new Rectangle(0, 0, grey.Width, grey.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            for (int y = 0; y < data.Height; y++)
            {
                byte* p = (byte*)data.Scan0 + y * data.Stride;
                for (int x = 0; x < data.Width; x++, p += 4)
                {
                    byte l = (byte)(0.114 * p[0] + 0.587 * p[1] + 0.299 * p[2]);
                    p[0] = p[1] = p[2] = l;
                }
            }
            grey.UnlockBits(data);
            Bitmap1 = grey;
        }
    }
}
