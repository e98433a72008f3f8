/*
 * The skinned check box under the library's other prefix: everything is VallaZaCheckBox's.
 */
namespace MelsaRia.RealComControl.RealComCheckBox
{
    public class RealComCheckBox : global::MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox
    {
    }
}
