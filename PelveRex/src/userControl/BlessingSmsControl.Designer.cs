
namespace PelveRex.userControl
{
    partial class BlessingSmsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlessingSmsControl));
            this.plBody = new CloudRealPanel();
            this.plPages = new CloudRealPanel();
            this.plTabs = new CloudRealPanel();
            this.SuspendLayout();
            // 
            // plBody
            // 
            this.plBody.BackColor = System.Drawing.Color.Transparent;
            this.plBody.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("plBody.BackgroundImage")));
            this.plBody.Location = new System.Drawing.Point(8, 40);
            this.plBody.Name = "plBody";
            this.plBody.Size = new System.Drawing.Size(438, 225);
            this.plBody.TabIndex = 2;
            this.plBody.Paint += new System.Windows.Forms.PaintEventHandler(this.plBody_Paint);
            // 
            // plPages
            // 
            this.plPages.BackColor = System.Drawing.Color.Transparent;
            this.plPages.Location = new System.Drawing.Point(124, 271);
            this.plPages.Name = "plPages";
            this.plPages.Size = new System.Drawing.Size(200, 28);
            this.plPages.TabIndex = 1;
            // 
            // plTabs
            // 
            this.plTabs.BackColor = System.Drawing.Color.Transparent;
            this.plTabs.Location = new System.Drawing.Point(8, 7);
            this.plTabs.Name = "plTabs";
            this.plTabs.Size = new System.Drawing.Size(438, 33);
            this.plTabs.TabIndex = 0;
            // 
            // BlessingSmsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.plBody);
            this.Controls.Add(this.plPages);
            this.Controls.Add(this.plTabs);
            this.Name = "BlessingSmsControl";
            this.Size = new System.Drawing.Size(455, 306);
            this.ResumeLayout(false);
        }

        private CloudRealPanel plTabs;
        private CloudRealPanel plPages;
        private CloudRealPanel plBody;
    }
}
