/*
 * One greeting text slot of the greeting picker: the text, wrapped over up to three lines, on a
 * strip that turns light blue under the pointer. A click anywhere on it raises EventHandlerConfirm
 * with the slot as sender; an empty slot raises nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelsaRia.RealComControl.RealComLabel
{
    public class BlessingSmsSingleControl : UserControl
    {
        private Label lbContent;

        public event EventHandler EventHandlerConfirm;

        public BlessingSmsSingleControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbContent = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbContent
            // 
            this.lbContent.BackColor = System.Drawing.Color.Transparent;
            this.lbContent.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbContent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbContent.Location = new System.Drawing.Point(0, 0);
            this.lbContent.Name = "lbContent";
            this.lbContent.Padding = new System.Windows.Forms.Padding(4, 3, 4, 0);
            this.lbContent.Size = new System.Drawing.Size(416, 45);
            this.lbContent.TabIndex = 0;
            this.lbContent.MouseEnter += new System.EventHandler(this.lbContent_MouseEnter);
            this.lbContent.MouseLeave += new System.EventHandler(this.lbContent_MouseLeave);
            this.lbContent.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbContent_MouseClick);
            // 
            // BlessingSmsSingleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lbContent);
            this.Name = "BlessingSmsSingleControl";
            this.Size = new System.Drawing.Size(416, 45);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The greeting text of this slot; null shows an empty slot.
        /// </summary>
        public string Content
        {
            get { return lbContent.Text; }
            set { lbContent.Text = value ?? ""; }
        }

        private void lbContent_MouseEnter(object sender, EventArgs e)
        {
            lbContent.BackColor = Color.FromArgb(225, 238, 250);
        }

        private void lbContent_MouseLeave(object sender, EventArgs e)
        {
            lbContent.BackColor = Color.Transparent;
        }

        private void lbContent_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && lbContent.Text.Length > 0 && EventHandlerConfirm != null)
            {
                EventHandlerConfirm(this, e);
            }
        }
    }
}
