/*
 * A list row of the skinned tree views. Besides the node text it carries what the owner-drawn
 * views paint: a tip text after the label (usually a count in parentheses), a location, whether
 * the row shows a check box and an image, the row's check state and its Ctrl-click mark.
 * updateCount rewrites the tip text as "(count)".
 */
using System.Windows.Forms;

namespace CRTV
{
    public class TorraTixTreeNode : TreeNode
    {
        private bool bCheck = false;
        private bool bImage = false;
        private bool isChecked = false;
        private bool isCTRLChrcked = false;
        private string strLocation = "";
        private string tipText = "";

        /// <summary>
        /// The row draws a check box.
        /// </summary>
        public bool BCHeck { get { return bCheck; } set { bCheck = value; } }

        /// <summary>
        /// The row draws its image (the open/closed glyph of a group row).
        /// </summary>
        public bool BIMage { get { return bImage; } set { bImage = value; } }

        /// <summary>
        /// State of the row's check box.
        /// </summary>
        public bool IsChecked { get { return isChecked; } set { isChecked = value; } }

        /// <summary>
        /// Marked by a Ctrl-click, as one of several selected rows.
        /// </summary>
        public bool IsCTRLChrcked { get { return isCTRLChrcked; } set { isCTRLChrcked = value; } }

        /// <summary>
        /// Home region of the row's number, drawn after the label.
        /// </summary>
        public string StrLocation { get { return strLocation; } set { strLocation = value; } }

        public string TipText { get { return tipText; } set { tipText = value; } }

        /// <summary>
        /// Shows a new count: 4 gives the tip text "(4)".
        /// </summary>
        public void updateCount(int count)
        {
            this.TipText = "(" + count + ")";
        }
    }
}
