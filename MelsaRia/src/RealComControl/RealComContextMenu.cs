/*
 * The skin library's pop-up menu under its other prefix: everything is VallaZaContextMenu's.
 */
namespace MelsaRia.RealComControl.RealComContextMenu
{
    public class RealComContextMenu : global::MelsaRia.VallaZaControl.VallaZaContextMenu.VallaZaContextMenu
    {
    }
}
