/*
 * The skinned split button under the library's other prefix: everything is VallaZaButton_withDrop's.
 */
namespace MelsaRia.RealComControl.RealComButton_withDrop
{
    public class RealComButton_withDrop : global::MelsaRia.VallaZaControl.VallaZaButton_withDrop.VallaZaButton_withDrop
    {
    }
}
