/*
 * The skin's plain container panel. It paints double-buffered so that the owner-drawn controls it
 * holds don't flicker while they are moved or resized; everything else is a standard Panel.
 */
using System.Windows.Forms;

namespace PelveRex.userControl
{
    public class CloudRealPanel : Panel
    {
        public CloudRealPanel()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }
    }
}
