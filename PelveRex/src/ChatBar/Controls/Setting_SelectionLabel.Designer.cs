namespace PelveRex.ChatBar.Controls
{
    partial class Setting_SelectionLabel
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
            // Setting_SelectionLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Setting_SelectionLabel";
            this.Size = new System.Drawing.Size(125, 267);
            this.ResumeLayout(false);
        }
    }
}
