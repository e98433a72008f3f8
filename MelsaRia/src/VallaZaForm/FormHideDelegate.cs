/*
 * Called when a main window that hides at a screen edge slides out of view.
 */
namespace MelsaRia.VallaZaForm
{
    public delegate void FormHideDelegate();
}
