/*
 * The owner-drawn list view under the library's other prefix: everything is VallaZaListView's.
 */
namespace MelsaRia.RealComControl.RealComListView
{
    public class RealComListView : global::MelsaRia.VallaZaControl.VallaZaListView.VallaZaListView
    {
    }
}
