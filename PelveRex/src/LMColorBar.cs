/*
 * Hosts a drawing toolbar: a grid of colour swatches, a larger preview swatch, and three
 * line-width buttons. Clicking a swatch copies its fill colour into the public labColor preview.
 * Clicking a width button leaves only that button checked and sets lineSize. The lineSize setter
 * keeps DrawLineSize in step, mapping thin, medium and thick to 1, 2 and 3.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

//colorBar 属性  线条粗细
namespace PelveRex
{
    public partial class LMColorBar : UserControl
    {
        public enum LineSize
        {
            xi = 0,
            zhong = 1,
            cu = 2
        }

        /// <summary>
        /// The constructor overwrites this initial 3 with 2 by setting lineSize to zhong.
        /// </summary>
        private int drawLineSize = 3;

        public LMColorBar()
        {
            InitializeComponent();
            // Going through the setter makes drawLineSize 2, which matches tsbZhong starting
            // checked in the designer.
            lineSize = LineSize.zhong;
        }

        /// <summary>
        /// This setter changes the width without touching lineSize, so the two can disagree
        /// afterwards.
        /// </summary>
        public int DrawLineSize
        {
            set
            {
                drawLineSize = value;
            }
            get
            {
                return drawLineSize;
            }
        }
        private LineSize size;

        public LineSize lineSize
        {
            set
            {
                size = value;

                // The else branch catches values cast from other integers; for example,
                // (LineSize)5 gives width 2.
                if (size == LineSize.xi)
                {
                    this.drawLineSize = 1;
                }
                else if(size==LineSize.zhong)
                {
                    this.drawLineSize = 2;
                }
                else if(size==LineSize.cu)
                {
                    this.drawLineSize = 3;
                }
                else
                {
                    this.drawLineSize = 2;//默认是2
                }
            }
            get
            {
                return size;
            }
        }

        private void LMColorBar_Paint(object sender, PaintEventArgs e)
        {
            // Width - 1 and Height - 1 keep the right and bottom edges of the border inside the
            // control.
            using (Pen pen = new Pen(Color.FromArgb(78, 153, 210)))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }

        private void lmLabel1_Click(object sender, EventArgs e)
        {
            // All sixteen swatches share this handler, so the sender identifies which one was
            // clicked. Invalidate makes the preview repaint with the new colour.
            this.labColor.PaddingColor = ((LMLabel)sender).PaddingColor;
            this.labColor.Invalidate();
        }

       #region 设置线条粗细

        private void toolStrip1_Paint(object sender, PaintEventArgs e)
        {

            // For the 75x27 strip this gives a 75x25 clip, which leaves out the bottom two pixel
            // rows.
            Rectangle rect = new Rectangle(0, 0, this.toolStrip1.Width, this.toolStrip1.Height - 2);
            e.Graphics.SetClip(rect);
        }
        private void tsbLineWidth_Click(object sender, EventArgs e)
        {
            // All three width buttons share this handler. Clearing every button and then checking
            // the sender keeps exactly one checked, even when CheckOnClick has just unchecked the
            // clicked button.
            foreach (ToolStripItem item in this.toolStrip1.Items)
            {
                if (item.GetType() == typeof(ToolStripButton))
                {
                    ((ToolStripButton)(item)).Checked = false;
                }
            }
            ((ToolStripButton)sender).Checked = true;
            // Buttons are matched by Name, so any name other than these two, including tsbXi,
            // selects thin.
            if (((ToolStripButton)sender).Name == "tsbCu")
            {
                this.lineSize = LineSize.cu;
            }
            else if (((ToolStripButton)sender).Name == "tsbZhong")
            {
                this.lineSize = LineSize.zhong;
            }
            else
            {
                this.lineSize = LineSize.xi;
            }
        }
        #endregion 

    }
}
