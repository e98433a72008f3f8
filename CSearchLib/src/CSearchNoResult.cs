/*
 * The row a search box shows in its drop-down when nothing matches: a white strip with a grey
 * "no result" line. The search box stacks it like a result row, so only its height matters to the
 * caller.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CSearchLib
{
    public class CSearchNoResult : UserControl
    {
        private Label lbText;

        public CSearchNoResult()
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
            this.lbText.Location = new System.Drawing.Point(10, 9);
            this.lbText.Name = "lbText";
            this.lbText.Size = new System.Drawing.Size(101, 12);
            this.lbText.TabIndex = 0;
            this.lbText.Text = "没有找到匹配的结果";
            // 
            // CSearchNoResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lbText);
            this.Name = "CSearchNoResult";
            this.Size = new System.Drawing.Size(198, 30);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
