/*
 * The skinned push button under the library's other prefix: everything is VallaZaButton's.
 */
namespace MelsaRia.RealComControl.RealComButton
{
    public class RealComButton : global::MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton
    {
    }
}
