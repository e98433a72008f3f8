/*
 * Called when a main window hidden at a screen edge comes back into view.
 */
namespace MelsaRia.VallaZaForm
{
    public delegate void FormShowDelegate();
}
