/*
 * The skinned text box under the library's other prefix: everything is VallaZaTextBox's.
 */
namespace MelsaRia.RealComControl.RealComTextBox
{
    public class RealComTextBox : global::MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox
    {
    }
}
