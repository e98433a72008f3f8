namespace CSearchLib
{
    partial class CSearchGroup
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CSearchGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(62, 150, 215);
            this.Name = "CSearchGroup";
            this.Size = new System.Drawing.Size(236, 214);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CSearchGroup_Paint);
            this.ResumeLayout(false);
        }
    }
}
