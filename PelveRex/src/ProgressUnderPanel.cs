/*
 * Draws a two-tone progress bar driven by one pixel value, _drawToX, which fresh sets. A yellow
 * strip starts at x = 30 and ends in a round cap, and a blue strip continues from that cap to x =
 * 230. OnPaint builds both strips as GraphicsPath shapes and fills them.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelveRex
{
    namespace userControl
    {
        public class ProgressUnderPanel : System.Windows.Forms.Panel
        {
            /// <summary>
            /// Holds the Graphics of the current paint call only; it is valid only inside OnPaint.
            /// </summary>
            private Graphics g;

            /// <summary>
            /// Filled length in pixels, kept between 0 and 200 by fresh.
            /// </summary>
            private int _drawToX = 0;

            /// <summary>
            /// Left x of the yellow strip, fixed at 30. The blue strip uses the literal 30 for the
            /// same edge.
            /// </summary>
            private int thisHeight = 30;

            public ProgressUnderPanel()
            {
                // 鼠标move不闪烁设置
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.DoubleBuffer, true);
                this.SetStyle(ControlStyles.ResizeRedraw, true);
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                try
                {
                    
                    g = e.Graphics;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    SolidBrush lsfBrush1 = new SolidBrush(Color.FromArgb(252, 214, 0));

                    Pen lp1 = new Pen(lsfBrush1);

                    SolidBrush lsfBrush = new SolidBrush(Color.FromArgb(30, 95, 135));

                    Pen lp = new Pen(lsfBrush);

                    int yuan_r = 9;

                    // The yellow strip spans y 11 to 29. Its straight part runs from x = 30 to 30
                    // + _drawToX - 9, and a half circle of radius 9 centred there reaches 30 +
                    // _drawToX. At _drawToX = 100 the strip covers x 30 to 130.
                    Point lp1P1 = new Point(thisHeight + _drawToX - yuan_r, 11 + yuan_r * 2); 
                    Point lp1P2 = new Point(thisHeight, 11 + yuan_r * 2);
                    Point lp1P3 = new Point(thisHeight, 11);
                    Point lp1P4 = new Point(thisHeight + _drawToX - yuan_r, 11);

                    GraphicsPath lp1P = new GraphicsPath();
                    lp1P.AddLine(lp1P1, lp1P2);
                    lp1P.AddLine(lp1P2, lp1P3);
                    lp1P.AddLine(lp1P3, lp1P4);
                    lp1P.AddArc(new RectangleF(thisHeight + _drawToX - yuan_r * 2, 11, yuan_r * 2, yuan_r * 2), 270, 180);
                    

                    lp1P.CloseFigure();

                    using (Region lp1R = new Region(lp1P))
                        g.FillRegion(lsfBrush1, lp1R);

                    g.DrawArc(lp1, new RectangleF(thisHeight + _drawToX - yuan_r * 2, 11, yuan_r * 2, yuan_r * 2), 270, 180);

                    int bai_r = 10;
                    // The blue strip spans y 10 to 30 and x 30 + _drawToX - 10 to 230. Its arc
                    // sweeps from the top through the right side to the bottom inside that
                    // rectangle, so under the path's default alternate fill the half disc is left
                    // unfilled. This hollows the blue end around the yellow cap; at _drawToX = 100
                    // the notch reaches x = 130.
                    Point ppointF1 = new Point(30 + _drawToX - bai_r, 10 + bai_r * 2);
                    Point ppointF2 = new Point(230, 10 + bai_r * 2);
                    Point ppointF3 = new Point(230, 10);
                    Point ppointF4 = new Point(30 + _drawToX - bai_r, 10);

                    GraphicsPath svgFill = new GraphicsPath();
                    svgFill.AddLine(ppointF1, ppointF2);
                    svgFill.AddLine(ppointF2, ppointF3);
                    svgFill.AddLine(ppointF3, ppointF4);
                    svgFill.AddArc(new RectangleF(30 + _drawToX - bai_r * 2, 10, bai_r * 2, bai_r * 2), 270, 180);

                    svgFill.CloseFigure();

                    using (Region svgR = new Region(svgFill))
                        g.FillRegion(lsfBrush, svgR);



                    // Once the bar has any length, both arcs are stroked again over the fills.
                    if (_drawToX > 0)
                    {
                        g.DrawArc(lp, new RectangleF(30 + _drawToX - bai_r - bai_r, 10, bai_r * 2, bai_r * 2), 270, 180);
                        g.DrawArc(lp1, new RectangleF(thisHeight + _drawToX - yuan_r * 2, 11, yuan_r * 2, yuan_r * 2), 270, 180);
                    }

                    lp1P.Dispose();
                    svgFill.Dispose();
                    lp1.Dispose();
                    lp.Dispose();
                    lsfBrush1.Dispose();
                    lsfBrush.Dispose();

                }
                catch
                { }
            }

            public void fresh(Size size)
            {
                // Only Width is used. Values outside 0 to 200 are ignored without a repaint. At
                // 200 the yellow cap ends at x = 230, the blue strip's right edge.
                if (size.Width >= 0 && size.Width <= 200)
                {
                    _drawToX = size.Width;

                    Invalidate();
                }
            }


        }
    }
}
