/*
 * A radio button drawn flat: a round box outlined in BaseColor, filled with a BaseColor dot while
 * checked, and the text to its right.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CSharpWin
{
    public class RadioButtonEx : RadioButton
    {
        private Color baseColor = Color.FromArgb(51, 161, 224);

        public Color BaseColor
        {
            get { return baseColor; }
            set { baseColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor == Color.Transparent && Parent != null ? Parent.BackColor : BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int d = System.Math.Min(Height, 14) - 1;
            Rectangle box = new Rectangle(0, (Height - d) / 2, d, d);
            using (Pen pen = new Pen(Enabled ? baseColor : SystemColors.GrayText))
            {
                g.DrawEllipse(pen, box);
            }
            if (Checked)
            {
                box.Inflate(-3, -3);
                using (SolidBrush brush = new SolidBrush(Enabled ? baseColor : SystemColors.GrayText))
                {
                    g.FillEllipse(brush, box);
                }
            }
            Rectangle textRect = new Rectangle(d + 4, 0, Width - d - 4, Height);
            TextRenderer.DrawText(g, Text, Font, textRect, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}
