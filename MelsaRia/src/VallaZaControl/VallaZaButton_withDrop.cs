/*
 * A skinned button split in two: the right DropWidth pixels show a drop-down arrow. A click on the
 * left part (or from the keyboard) calls EventHandleLeftClk, a click on the arrow part calls
 * EventHandleRightClk, each with the button as sender. Both are plain delegate fields, so callers
 * may assign or add handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelsaRia.VallaZaControl.VallaZaButton_withDrop
{
    public class VallaZaButton_withDrop : MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton
    {
        public EventHandler EventHandleLeftClk;
        public EventHandler EventHandleRightClk;
        private int dropWidth = 20;
        /// <summary>
        /// X of the last left press, which tells which part the following click belongs to.
        /// </summary>
        private int downX = 0;

        public int DropWidth
        {
            get { return dropWidth; }
            set { dropWidth = value; Invalidate(); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            downX = e.X;
            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            downX = 0;
            base.OnKeyDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            EventHandler handler = downX >= Width - dropWidth ? EventHandleRightClk : EventHandleLeftClk;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = Width - dropWidth;
            using (Pen pen = new Pen(ForeColor))
            {
                e.Graphics.DrawLine(pen, x, 3, x, Height - 4);
            }
            int cx = x + dropWidth / 2, cy = Height / 2;
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.FillPolygon(brush, new Point[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) });
            }
        }
    }
}
