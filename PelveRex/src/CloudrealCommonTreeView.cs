/*
 * Base of the owner-drawn list trees (chat bars, chat bar members, the message folders). It turns
 * on full owner drawing with 30-pixel rows and no lines, indent or plus/minus glyphs, and hands
 * every row to TreeViewDrawNode, which a subclass overrides to paint it; the base one lets the tree
 * draw the row itself. RowWidth holds the width of the last row drawn, SelectedBackColor is the
 * brush behind selected and checked rows and DefaultFont the font the rows are written in.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex
{
    public class CloudrealCommonTreeView : TreeView
    {
        private int rowWidth = 0;
        private SolidBrush selectedBackColor = new SolidBrush(Color.FromArgb(204, 228, 247));
        private Font defaultFont = new Font("宋体", 9.5f);

        public int RowWidth { get { return rowWidth; } set { rowWidth = value; } }

        public SolidBrush SelectedBackColor { get { return selectedBackColor; } set { selectedBackColor = value; } }

        /// <summary>
        /// The rows' font, read through the instance (Control.DefaultFont is static).
        /// </summary>
        public new Font DefaultFont { get { return defaultFont; } set { defaultFont = value; } }

        public CloudrealCommonTreeView()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            FullRowSelect = true;
            ShowLines = false;
            ShowPlusMinus = false;
            ShowRootLines = false;
            Indent = 0;
            ItemHeight = 30;
            this.Font = defaultFont;
            BorderStyle = BorderStyle.None;
            BackColor = Color.White;
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            TreeViewDrawNode(e);
            base.OnDrawNode(e);
        }

        /// <summary>
        /// Paints one row; e.Bounds spans the whole row.
        /// </summary>
        protected virtual void TreeViewDrawNode(DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }
    }
}
