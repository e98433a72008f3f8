/*
 * A progress bar with a second, master value over the same ground, painted by its own
 * MasterPainter: both filled parts start at the left, so the shorter shows over the longer when
 * it is painted last (PaintMasterFirst paints the master part first).
 */
using System;
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public class DualProgressBar : ProgressBarEx
    {
        private int masterValue = 0;
        private bool paintMasterFirst = true;
        private IProgressPainter masterPainter;

        /// <summary>
        /// Raised after MasterValue has changed.
        /// </summary>
        public event EventHandler OnMasterValueChanged;

        public int MasterValue
        {
            get { return masterValue; }
            set
            {
                masterValue = value;
                Invalidate();
                if (OnMasterValueChanged != null)
                {
                    OnMasterValueChanged(this, EventArgs.Empty);
                }
            }
        }

        public IProgressPainter MasterPainter
        {
            get { return masterPainter; }
            set { Watch(masterPainter, value); masterPainter = value; Invalidate(); }
        }

        public bool PaintMasterFirst { get { return paintMasterFirst; } set { paintMasterFirst = value; Invalidate(); } }

        protected override void PaintProgress(Rectangle box, Graphics g)
        {
            if (paintMasterFirst)
            {
                PaintMaster(box, g);
            }
            base.PaintProgress(box, g);
            if (!paintMasterFirst)
            {
                PaintMaster(box, g);
            }
        }

        private void PaintMaster(Rectangle box, Graphics g)
        {
            if (masterPainter != null)
            {
                masterPainter.PaintProgress(ProgressBox(box, masterValue), g);
            }
        }
    }
}
