/*
 * The name MelsaRia.RealComForm.RealComMainBaseForm that Form1's designer writes in full for the
 * FormSystemBtn flags; it adds nothing to VallaZaMainBaseForm (the plain name RealComMainBaseForm,
 * Form1's base in some partials, is an alias of VallaZaMainBaseForm itself).
 */
using MelsaRia.VallaZaForm;

namespace MelsaRia.RealComForm
{
    public class RealComMainBaseForm : VallaZaMainBaseForm
    {
    }
}
