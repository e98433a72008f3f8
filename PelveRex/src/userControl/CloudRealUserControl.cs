/*
 * Base of the client's skinned user controls (login panel, menu sub-controls, phone connection
 * panel). It paints double-buffered; the subclasses add their own content.
 */
using System.Windows.Forms;

namespace PelveRex.userControl
{
    public class CloudRealUserControl : UserControl
    {
        public CloudRealUserControl()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }
    }
}
