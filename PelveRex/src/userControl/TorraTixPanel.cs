/*
 * The skin panel under its other name in the client's namespace: the code names it there with a
 * full qualifier, so it is a type of its own that adds nothing to CloudRealPanel.
 */
namespace PelveRex.userControl
{
    public class TorraTixPanel : CloudRealPanel
    {
    }
}
