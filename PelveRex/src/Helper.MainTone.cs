/*
 * The part of the shared static helpers that reads the skin picture of Helper.cs: the main tone of
 * the form background, which decides the title colours. It builds together with Helper.cs.
 */
using System.Drawing;

namespace PelveRex
{
    partial class Helper
    {
        /// <summary>
        /// The average colour of the given rectangle of the form background, clipped to the
        /// image; the form colour when there is no background or the rectangle lies outside it.
        /// </summary>
        public static Color GetMainToneOfImage(int x, int y, int width, int height)
        {
            Bitmap bmp = FORM_BACKGROUDIMAGE as Bitmap;
            if (bmp == null)
            {
                return formBackColor;
            }
            Rectangle r = Rectangle.Intersect(new Rectangle(x, y, width, height), new Rectangle(0, 0, bmp.Width, bmp.Height));
            long red = 0, green = 0, blue = 0, n = 0;
            for (int i = r.Left; i < r.Right; i++)
            {
                for (int j = r.Top; j < r.Bottom; j++)
                {
                    Color c = bmp.GetPixel(i, j);
                    red += c.R; green += c.G; blue += c.B; n++;
                }
            }
            if (n == 0)
            {
                return formBackColor;
            }
            return Color.FromArgb((int)(red / n), (int)(green / n), (int)(blue / n));
        }

    }
}
