/*
 * Skinned base of a program's main window: the title area, system buttons, round corners and
 * dragging of VallaZaBaseForm, plus hiding at the top screen edge. With AllowAppressHide, a window
 * left touching the top edge slides up out of view, but for a thin strip, once the mouse leaves it
 * (raising FormHideDeleg), and comes back when the mouse touches the strip (raising
 * FormShowDeleg). While hidden it stays on top; shown again, it is on top only when IsMostTop.
 */
using System;
using System.Windows.Forms;

namespace MelsaRia.VallaZaForm
{
    public class VallaZaMainBaseForm : VallaZaBaseForm
    {
        private const int StripHeight = 3;

        public event FormHideDelegate FormHideDeleg;
        public event FormShowDelegate FormShowDeleg;
        private Timer dockTimer = new Timer();
        private bool isDockHidden = false;

        /// <summary>
        /// 是否贴边隐藏
        /// </summary>
        public bool AllowAppressHide { get; set; }

        /// <summary>
        /// 是否总在最前端
        /// </summary>
        public bool IsMostTop { get; set; }

        public VallaZaMainBaseForm()
        {
            dockTimer.Interval = 200;
            dockTimer.Tick += new EventHandler(dockTimer_Tick);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            dockTimer.Start();
        }

        private void dockTimer_Tick(object sender, EventArgs e)
        {
            if (!this.Visible || this.WindowState != FormWindowState.Normal)
                return;
            bool mouseIn = this.Bounds.Contains(Control.MousePosition);
            if (!isDockHidden && AllowAppressHide && this.Top <= 0 && !mouseIn && Control.MouseButtons == MouseButtons.None)
            {
                isDockHidden = true;
                this.TopMost = true;
                this.Top = StripHeight - this.Height;
                if (FormHideDeleg != null)
                    FormHideDeleg();
            }
            else if (isDockHidden && (mouseIn || !AllowAppressHide))
            {
                isDockHidden = false;
                this.Top = 0;
                this.TopMost = IsMostTop;
                if (FormShowDeleg != null)
                    FormShowDeleg();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                dockTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
