/*
 * The vertical scroll bar that scrolls the contact editing forms: Maximum, Value and Scroll work
 * as on any vertical scroll bar, drawn in the system's plain look.
 */
using System.Windows.Forms;

namespace CSharpWin
{
    public class VScrollBarEx : VScrollBar
    {
    }
}
