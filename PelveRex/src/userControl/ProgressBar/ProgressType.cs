/*
 * How a ProgressBarEx shows its value: Smooth fills the bar from the left in proportion to it.
 */
namespace PelveRex.userControl.ProgressBar
{
    public enum ProgressType
    {
        Smooth
    }
}
