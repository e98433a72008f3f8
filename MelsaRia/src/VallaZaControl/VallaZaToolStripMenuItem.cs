/*
 * An entry of the skin library's pop-up menu. EventHandlerMouseEnter is a delegate field called
 * when the mouse comes onto the entry, which callers use to open its sub-menu.
 */
using System;
using System.Windows.Forms;

namespace MelsaRia.VallaZaControl.VallaZaContextMenu
{
    public class VallaZaToolStripMenuItem : ToolStripMenuItem
    {
        public EventHandler EventHandlerMouseEnter;

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (EventHandlerMouseEnter != null)
            {
                EventHandlerMouseEnter(this, e);
            }
        }
    }
}
