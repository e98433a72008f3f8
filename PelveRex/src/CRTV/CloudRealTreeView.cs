/*
 * The owner-drawn tree of a message folder: day rows (level 0), one row per number under each day
 * (level 1) and the messages under it (level 2). Group rows show an open/closed glyph, a check box
 * where getCheckBoxP of the message panel looks for it (x 25 for days, 45 for numbers, 8 below the
 * row top, 14 square), the label, the number's location and the count tip. Message rows are
 * highlighted when selected or Ctrl-marked and show the text, trimmed, with the tip at the right.
 */
using System.Drawing;
using System.Windows.Forms;
using PelveRex;

namespace CRTV
{
    public class CloudRealTreeView : CloudrealCommonTreeView
    {
        private SolidBrush groupBackColor = new SolidBrush(Color.FromArgb(238, 241, 245));
        private SolidBrush grayText = new SolidBrush(Color.FromArgb(128, 128, 128));

        protected override void TreeViewDrawNode(DrawTreeNodeEventArgs e)
        {
            if (e.Bounds.IsEmpty || e.Node == null) return;
            RowWidth = e.Bounds.Width;
            TorraTixTreeNode node = e.Node as TorraTixTreeNode;
            if (node == null)
            {
                e.DrawDefault = true;
                return;
            }
            Graphics g = e.Graphics;
            Rectangle back = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 1);
            int y = e.Bounds.Y;

            if (node.Level < 2)
            {
                // A day row sits at the left edge, a number row 20 pixels further in.
                int x = node.Level == 0 ? 0 : 20;
                g.FillRectangle(node.IsSelected ? SelectedBackColor : (node.Level == 0 ? groupBackColor : Brushes.White), back);
                if (node.BIMage)
                {
                    DrawGlyph(g, new Rectangle(x + 10, y + 11, 8, 8), node.IsExpanded);
                }
                if (node.BCHeck)
                {
                    ControlPaint.DrawCheckBox(g, new Rectangle(x + 25, y + 8, 14, 14), ButtonState.Flat | (node.IsChecked ? ButtonState.Checked : ButtonState.Normal));
                }
                x += 45;
                g.DrawString(node.Text, DefaultFont, Brushes.Black, x, y + 9);
                x += (int)g.MeasureString(node.Text, DefaultFont).Width;
                if (!string.IsNullOrEmpty(node.StrLocation))
                {
                    g.DrawString(node.StrLocation, DefaultFont, grayText, x, y + 9);
                    x += (int)g.MeasureString(node.StrLocation, DefaultFont).Width;
                }
                g.DrawString(node.TipText, DefaultFont, Brushes.Black, x, y + 9);
            }
            else
            {
                g.FillRectangle(node.IsSelected || node.IsCTRLChrcked ? SelectedBackColor : Brushes.White, back);
                string tip = node.TipText ?? "";
                int tipWidth = (int)g.MeasureString(tip, DefaultFont).Width;
                g.DrawString(tip, DefaultFont, grayText, RowWidth - tipWidth - 10, y + 9);
                StringFormat sf = new StringFormat();
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                g.DrawString(node.Text, DefaultFont, new SolidBrush(this.ForeColor), new RectangleF(65, y + 9, RowWidth - 65 - tipWidth - 15, 16), sf);
            }
        }

        /// <summary>
        /// A small triangle: pointing down for an open row, right for a closed one.
        /// </summary>
        private static void DrawGlyph(Graphics g, Rectangle r, bool open)
        {
            Point[] p = open
                ? new Point[] { new Point(r.Left, r.Top + 2), new Point(r.Right, r.Top + 2), new Point(r.Left + r.Width / 2, r.Bottom - 1) }
                : new Point[] { new Point(r.Left + 2, r.Top), new Point(r.Right - 1, r.Top + r.Height / 2), new Point(r.Left + 2, r.Bottom) };
            g.FillPolygon(Brushes.DimGray, p);
        }
    }
}
