/*
 * The see-through crop frame laid over the head picture editor's picture: a dashed outline, with
 * a three-by-three grid inside while SetIfNetFlag(true). SetParentSize gives the picture's size,
 * and the frame is kept inside it: a move that would take it out is pulled back to the edge, and
 * the owner's callback is then called so that its previews follow the frame's real place.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PelveRex
{
    public class crystalPanel : Panel
    {
        private MethodInvoker frameMoved;
        private Size parentSize = Size.Empty;
        private bool ifNet = false;

        public crystalPanel(MethodInvoker frameMoved)
        {
            this.frameMoved = frameMoved;
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
        }

        public void SetParentSize(Size size)
        {
            parentSize = size;
        }

        public void SetIfNetFlag(bool ifNet)
        {
            this.ifNet = ifNet;
        }

        protected override void OnLocationChanged(System.EventArgs e)
        {
            base.OnLocationChanged(e);
            if (parentSize.IsEmpty)
            {
                return;
            }
            int x = System.Math.Max(0, System.Math.Min(Left, parentSize.Width - Width));
            int y = System.Math.Max(0, System.Math.Min(Top, parentSize.Height - Height));
            if (x != Left || y != Top)
            {
                Location = new Point(x, y);
                if (frameMoved != null)
                {
                    frameMoved();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(Color.White))
            {
                pen.DashStyle = DashStyle.Dash;
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                if (ifNet)
                {
                    for (int i = 1; i < 3; i++)
                    {
                        e.Graphics.DrawLine(pen, Width * i / 3, 0, Width * i / 3, Height);
                        e.Graphics.DrawLine(pen, 0, Height * i / 3, Width, Height * i / 3);
                    }
                }
            }
        }
    }
}
