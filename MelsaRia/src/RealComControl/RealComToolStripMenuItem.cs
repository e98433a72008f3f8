/*
 * The skin library's menu entry under its other prefix: everything is VallaZaToolStripMenuItem's.
 */
namespace MelsaRia.RealComControl.RealComContextMenu
{
    public class RealComToolStripMenuItem : global::MelsaRia.VallaZaControl.VallaZaContextMenu.VallaZaToolStripMenuItem
    {
    }
}
