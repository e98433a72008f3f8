/*
 * The skin panel under the name the search box's designer code uses (CSearchLib.TorraTixPanel,
 * always written with its qualifier); it adds nothing to CloudRealPanel.
 */
namespace CSearchLib
{
    public class TorraTixPanel : PelveRex.userControl.CloudRealPanel
    {
    }
}
