/*
 * The skin library's menu separator under its other prefix: everything is VallaZaToolStripSeparator's.
 */
namespace MelsaRia.RealComControl.RealComContextMenu
{
    public class RealComToolStripSeparator : global::MelsaRia.VallaZaControl.VallaZaContextMenu.VallaZaToolStripSeparator
    {
    }
}
