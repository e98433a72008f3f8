/*
 * A progress bar drawn by exchangeable painters: the background painter paints the ground, the
 * progress painter the filled part, whose width is the share of Value between Minimum and Maximum,
 * and the border painter the frame. With ShowPercentage that share is written in the middle as
 * "NN%". A painter that reports a change through FireChange makes the bar repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl.ProgressBar
{
    public class ProgressBarEx : UserControl
    {
        private int minimum = 0;
        private int maximum = 100;
        private int value = 0;
        private bool showPercentage = false;
        private ProgressType progressType = ProgressType.Smooth;
        private IBackgroundPainter backgroundPainter;
        private IBorderPainter borderPainter;
        private IProgressPainter progressPainter;

        /// <summary>
        /// Raised after Value has changed.
        /// </summary>
        public event EventHandler OnValueChanged;

        public ProgressBarEx()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public int Minimum { get { return minimum; } set { minimum = value; Invalidate(); } }
        public int Maximum { get { return maximum; } set { maximum = value; Invalidate(); } }

        public int Value
        {
            get { return value; }
            set
            {
                this.value = value;
                Invalidate();
                if (OnValueChanged != null)
                {
                    OnValueChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool ShowPercentage { get { return showPercentage; } set { showPercentage = value; Invalidate(); } }
        public ProgressType ProgressType { get { return progressType; } set { progressType = value; Invalidate(); } }

        /// <summary>
        /// Settings of a running (marquee) display, which a Smooth bar doesn't use.
        /// </summary>
        public int MarqueePercentage { get; set; }
        public int MarqueeSpeed { get; set; }
        public int MarqueeStep { get; set; }

        public IBackgroundPainter BackgroundPainter { get { return backgroundPainter; } set { backgroundPainter = value; Invalidate(); } }
        public IBorderPainter BorderPainter { get { return borderPainter; } set { borderPainter = value; Invalidate(); } }

        public IProgressPainter ProgressPainter
        {
            get { return progressPainter; }
            set { Watch(progressPainter, value); progressPainter = value; Invalidate(); }
        }

        /// <summary>
        /// Share of Value between Minimum and Maximum, from 0 to 1; 0 when Maximum isn't above
        /// Minimum.
        /// </summary>
        protected float Share(int v)
        {
            if (maximum <= minimum) return 0f;
            return Math.Max(0f, Math.Min(1f, (float)(v - minimum) / (maximum - minimum)));
        }

        /// <summary>
        /// The left part of box that shows v: with Maximum 100, a value of 25 gives a quarter.
        /// </summary>
        protected Rectangle ProgressBox(Rectangle box, int v)
        {
            return new Rectangle(box.X, box.Y, (int)(box.Width * Share(v)), box.Height);
        }

        /// <summary>
        /// Repaints the bar whenever a painter it uses reports a change.
        /// </summary>
        protected void Watch(IProgressPainter old, IProgressPainter now)
        {
            if (old is AbstractProgressPainter)
            {
                ((AbstractProgressPainter)old).PropertiesChanged -= PainterChanged;
            }
            if (now is AbstractProgressPainter)
            {
                ((AbstractProgressPainter)now).PropertiesChanged += PainterChanged;
            }
        }

        private void PainterChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle box = ClientRectangle;
            if (backgroundPainter != null)
            {
                backgroundPainter.PaintBackground(box, e.Graphics);
            }
            PaintProgress(box, e.Graphics);
            if (showPercentage)
            {
                string text = (int)(Share(value) * 100) + "%";
                TextRenderer.DrawText(e.Graphics, text, Font, box, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            if (borderPainter != null)
            {
                borderPainter.PaintBorder(box, e.Graphics);
            }
        }

        /// <summary>
        /// Paints the filled part for Value.
        /// </summary>
        protected virtual void PaintProgress(Rectangle box, Graphics g)
        {
            if (progressPainter != null)
            {
                progressPainter.PaintProgress(ProgressBox(box, value), g);
            }
        }
    }
}
