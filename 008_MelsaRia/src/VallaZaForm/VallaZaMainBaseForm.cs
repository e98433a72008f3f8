/*
 * Skinned base of a program's main window: the same title area, system buttons, round corners and
 * dragging as VallaZaBaseForm, which it extends.
 */
namespace MelsaRia.VallaZaForm
{
    public class VallaZaMainBaseForm : VallaZaBaseForm
    {
    }
}
