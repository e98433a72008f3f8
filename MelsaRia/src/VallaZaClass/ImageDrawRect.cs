/*
 * Stretches a skin bitmap over a rectangle while keeping its borders: ltrb.Left, ltrb.Top,
 * ltrb.Right and ltrb.Bottom are the widths of the left, top, right and bottom edges of the image
 * that are drawn unstretched (Rectangle.FromLTRB(10, 10, 10, 10) keeps 10 pixels on every side);
 * the corners are copied and the edges and the middle are stretched. A null image draws nothing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MelsaRia.VallaZaClass
{
    public static class ImageDrawRect
    {
        public static void DrawRect(Graphics g, Bitmap img, Rectangle r, Rectangle ltrb)
        {
            DrawRect(g, img, r, ltrb, new Rectangle(0, 0, img == null ? 0 : img.Width, img == null ? 0 : img.Height));
        }

        /// <summary>
        /// Same as above for the part src of img (one state of a bitmap holding several).
        /// </summary>
        public static void DrawRect(Graphics g, Bitmap img, Rectangle r, Rectangle ltrb, Rectangle src)
        {
            if (img == null || r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            int l = ltrb.Left, t = ltrb.Top, rt = ltrb.Right, b = ltrb.Bottom;
            int[] sx = { src.Left, src.Left + l, src.Right - rt, src.Right };
            int[] sy = { src.Top, src.Top + t, src.Bottom - b, src.Bottom };
            int[] dx = { r.Left, r.Left + l, r.Right - rt, r.Right };
            int[] dy = { r.Top, r.Top + t, r.Bottom - b, r.Bottom };
            InterpolationMode mode = g.InterpolationMode;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Rectangle d = Rectangle.FromLTRB(dx[i], dy[j], dx[i + 1], dy[j + 1]);
                    Rectangle s = Rectangle.FromLTRB(sx[i], sy[j], sx[i + 1], sy[j + 1]);
                    if (d.Width > 0 && d.Height > 0 && s.Width > 0 && s.Height > 0)
                    {
                        g.DrawImage(img, d, s, GraphicsUnit.Pixel);
                    }
                }
            }
            g.InterpolationMode = mode;
        }
    }
}
