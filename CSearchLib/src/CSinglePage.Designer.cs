namespace CSearchLib
{
    partial class CSinglePage
    {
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
            this.picAfter = new System.Windows.Forms.PictureBox();
            this.picBefore = new System.Windows.Forms.PictureBox();
            this.txtPage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picAfter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBefore)).BeginInit();
            this.SuspendLayout();
            // 
            // picAfter
            // 
            this.picAfter.BackColor = System.Drawing.Color.White;
            this.picAfter.Image = global::CSearchLib.Properties.Resource.after;
            this.picAfter.InitialImage = null;
            this.picAfter.Location = new System.Drawing.Point(158, 11);
            this.picAfter.Name = "picAfter";
            this.picAfter.Size = new System.Drawing.Size(6, 11);
            this.picAfter.TabIndex = 0;
            this.picAfter.TabStop = false;
            this.picAfter.Click += new System.EventHandler(this.picAfter_Click);
            // 
            // picBefore
            // 
            this.picBefore.BackColor = System.Drawing.Color.White;
            this.picBefore.Image = global::CSearchLib.Properties.Resource.before;
            this.picBefore.InitialImage = null;
            this.picBefore.Location = new System.Drawing.Point(36, 10);
            this.picBefore.Name = "picBefore";
            this.picBefore.Size = new System.Drawing.Size(6, 11);
            this.picBefore.TabIndex = 0;
            this.picBefore.TabStop = false;
            this.picBefore.Click += new System.EventHandler(this.picBefore_Click);
            // 
            // txtPage
            // 
            this.txtPage.BackColor = System.Drawing.Color.Transparent;
            this.txtPage.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtPage.ForeColor = System.Drawing.Color.Black;
            this.txtPage.Location = new System.Drawing.Point(48, 10);
            this.txtPage.Name = "txtPage";
            this.txtPage.Size = new System.Drawing.Size(100, 20);
            this.txtPage.TabIndex = 2;
            this.txtPage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CSinglePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(62, 150, 215);
            this.Controls.Add(this.txtPage);
            this.Controls.Add(this.picAfter);
            this.Controls.Add(this.picBefore);
            this.Name = "CSinglePage";
            this.Size = new System.Drawing.Size(216, 41);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CSinglePage_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.picAfter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBefore)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picBefore;
        private System.Windows.Forms.PictureBox picAfter;
        private System.Windows.Forms.Label txtPage;
    }
}
