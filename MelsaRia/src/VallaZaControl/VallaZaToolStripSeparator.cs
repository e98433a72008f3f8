/*
 * The dividing line between groups of entries in the skin library's pop-up menu.
 */
using System.Windows.Forms;

namespace MelsaRia.VallaZaControl.VallaZaContextMenu
{
    public class VallaZaToolStripSeparator : ToolStripSeparator
    {
    }
}
