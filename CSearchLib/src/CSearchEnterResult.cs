/*
 * The strip a search box puts under its list of results: a grey hint that the Down key walks into
 * the list and Enter takes the highlighted row. The search box sets its width to the list's width.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CSearchLib
{
    public class CSearchEnterResult : UserControl
    {
        private Label lbText;

        public CSearchEnterResult()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbText
            // 
            this.lbText.AutoSize = true;
            this.lbText.BackColor = System.Drawing.Color.Transparent;
            this.lbText.ForeColor = System.Drawing.Color.Gray;
            this.lbText.Location = new System.Drawing.Point(10, 5);
            this.lbText.Name = "lbText";
            this.lbText.Size = new System.Drawing.Size(143, 12);
            this.lbText.TabIndex = 0;
            this.lbText.Text = "按↓键选择，按Enter键确定";
            // 
            // CSearchEnterResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(241)))), ((int)(((byte)(245)))));
            this.Controls.Add(this.lbText);
            this.Name = "CSearchEnterResult";
            this.Size = new System.Drawing.Size(198, 22);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
