/*
 * An owner-drawn entry of a classic context menu, of a set width and height, its text drawn in
 * the font colour on white, or in white on the highlight colour while the entry is under the
 * mouse. SetParentControl records which control opened the menu, so that a click handler shared
 * by several controls can tell whether the entry is its own (GetParentControl).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MenuItemLib
{
    public class CMenuExItem : MenuItem
    {
        private int width;
        private int height;
        private Color fontColor = Color.Black;
        private Color hlColor = SystemColors.Highlight;
        private Control parentControl = null;

        public CMenuExItem(string text) : this(text, 60, 23)
        {
        }

        public CMenuExItem(string text, int width, int height) : base(text)
        {
            this.width = width;
            this.height = height;
            OwnerDraw = true;
        }

        public void SetWidth(int width)
        {
            this.width = width;
        }

        public void SetFontColor(Color color)
        {
            fontColor = color;
        }

        public void SetHLColor(Color color)
        {
            hlColor = color;
        }

        public void SetParentControl(Control control)
        {
            parentControl = control;
        }

        public Control GetParentControl()
        {
            return parentControl;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemWidth = width;
            e.ItemHeight = height;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            bool selected = (e.State & DrawItemState.Selected) != 0;
            using (SolidBrush back = new SolidBrush(selected ? hlColor : Color.White))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }
            Rectangle textRect = new Rectangle(e.Bounds.X + 6, e.Bounds.Y, e.Bounds.Width - 6, e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, Text, SystemFonts.MenuFont, textRect, selected ? Color.White : fontColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}
