namespace PelveRex.ChatBar.Controls
{
    partial class MixLabel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MixLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MixLabel";
            this.Size = new System.Drawing.Size(287, 49);
            this.Load += new System.EventHandler(this.MixLabel_Load);
            this.ResumeLayout(false);
        }
    }
}
