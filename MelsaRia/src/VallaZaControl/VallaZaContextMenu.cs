/*
 * The skin library's pop-up menu; it holds VallaZaToolStripMenuItem and VallaZaToolStripSeparator
 * entries and shows like any context menu strip.
 */
using System.Windows.Forms;

namespace MelsaRia.VallaZaControl.VallaZaContextMenu
{
    public class VallaZaContextMenu : ContextMenuStrip
    {
    }
}
