/*
 * Paints a fixed-size capsule outline at the panel's top-left: two square patches filled with
 * MyBackColor behind the left and right half-circle ends, a dark blue outline of both ends, and
 * two straight rails joining them. All geometry is hard-coded in pixels, so the drawing does not
 * scale with the panel's size.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace PelveRex.userControl
{
    public class ProgressOnPanel : Panel
    {
        Graphics g;

        public Color MyBackColor
        {
            get { return _myBackColor; }
            set { _myBackColor = value; }
        }
        Color _myBackColor = Color.White;

        public ProgressOnPanel()
        {
            // Style flags give user-painted, double-buffered repaints; ResizeRedraw repaints after
            // any resize.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Transparent BackColor is accepted only because SupportsTransparentBackColor was
            // enabled above.
            this.BackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;

                SolidBrush sbBack = new SolidBrush(_myBackColor);
                Pen penback = new Pen(sbBack);

                int width = 20;
                int height = 20;

                int x = 10; //原点
                int y = 10;

                Point p1 = new Point(x, y);
                Point p2 = new Point(x + width, y);
                Point p3 = new Point(x, y + height);
                Point p4 = new Point(x + width, y + height);

                GraphicsPath gp1 = new GraphicsPath();
                gp1.AddLine(p1, p2);
                // Rectangle (20,10,20,20) is a circle centred at (30,20) with radius 10; from 90
                // sweeping 180 degrees gives its left half, from (30,30) through (20,20) to
                // (30,10).
                gp1.AddArc(new RectangleF(10 + height / 2, 10, height, width), 90, 180);
                gp1.AddLine(p4, p3);
                gp1.AddLine(p3, p1);
                gp1.CloseFigure();
                // Filled with MyBackColor, covering the left square between x=10 and x=30.
                g.FillPath(sbBack, gp1);



                SolidBrush sb = new SolidBrush(Color.FromArgb(22, 68, 97));
                Pen pen = new Pen(sb);
                g.DrawArc(pen, new RectangleF(10 + height / 2, 10, height, width), 90, 180);
                // The rails run from x=30 to x=210 along y=10 and y=30, meeting the arc ends
                // exactly.
                g.DrawLine(pen, new Point(x + width, y), new Point(x + 200, y));
                g.DrawLine(pen, new Point(x + width, y + height), new Point(x + 200, y + height));



                Point p22 = new Point(x + 200, y);
                Point p23 = new Point(x + 200 + width, y);
                Point p24 = new Point(x + 200, y + height);
                Point p25 = new Point(x + 200 + width, y + height);

                GraphicsPath gp2 = new GraphicsPath();
                gp2.AddLine(p22, p23);
                gp2.AddLine(p23, p25);
                gp2.AddLine(p25, p24);
                // Rectangle (200,10,20,20) is centred at (210,20); from 270 sweeping 180 degrees
                // is the right half, so the track's outline spans x=20 to x=220.
                gp2.AddArc(new RectangleF(210 - height / 2, 10, height, width), 270, 180);
                gp2.CloseFigure();
                g.FillPath(sbBack, gp2);
                g.DrawArc(pen, new RectangleF(210 - height / 2, 10, height, width), 270, 180);

                gp1.Dispose();
                gp2.Dispose();
                pen.Dispose();
                penback.Dispose();
                sb.Dispose();
                sbBack.Dispose();

            }
            catch { }
        }
    }
}
