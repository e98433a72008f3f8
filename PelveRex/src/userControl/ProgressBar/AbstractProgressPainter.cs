/*
 * Common part of the progress painters: PaintProgress hands the filled box to the subclass's
 * PaintThisProgress. The optional gloss painter is kept in the protected field gloss for the
 * subclass to lay over its fill. A subclass calls FireChange after changing how it looks, and the
 * bar that uses the painter repaints.
 */
using System;
using System.Drawing;

namespace PelveRex.userControl.ProgressBar
{
    public abstract class AbstractProgressPainter : IProgressPainter, IDisposable
    {
        protected IGlossPainter gloss;

        /// <summary>
        /// Raised by FireChange; the bar painted with this painter repaints.
        /// </summary>
        public event EventHandler PropertiesChanged;

        public IGlossPainter GlossPainter
        {
            get { return gloss; }
            set { gloss = value; FireChange(); }
        }

        protected void FireChange()
        {
            if (PropertiesChanged != null)
            {
                PropertiesChanged(this, EventArgs.Empty);
            }
        }

        public void PaintProgress(Rectangle box, Graphics g)
        {
            PaintThisProgress(box, g);
        }

        protected abstract void PaintThisProgress(Rectangle box, Graphics g);

        public virtual void Dispose()
        {
        }
    }
}
