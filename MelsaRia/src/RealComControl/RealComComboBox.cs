/*
 * The skinned combo box under the library's other prefix: everything is VallaZaComboBox's.
 */
namespace MelsaRia.RealComControl.RealComComboBox
{
    public class RealComComboBox : global::MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox
    {
    }
}
