/*
 * Which edge of the box a gloss painter lights: the top, the bottom or both.
 */
namespace PelveRex.userControl.ProgressBar
{
    public enum GlossStyle
    {
        Top,
        Bottom,
        Both
    }
}
