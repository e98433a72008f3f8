/*
 * The name MelsaRia.RealComForm.RealComBaseForm that some forms write in full; it adds nothing to
 * VallaZaBaseForm (the plain name RealComBaseForm is an alias of VallaZaBaseForm itself).
 */
using MelsaRia.VallaZaForm;

namespace MelsaRia.RealComForm
{
    public class RealComBaseForm : VallaZaBaseForm
    {
    }
}
