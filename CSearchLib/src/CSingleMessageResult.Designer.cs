namespace CSearchLib
{
    partial class CSingleMessageResult
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CSingleMessageResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Name = "CSingleMessageResult";
            this.Size = new System.Drawing.Size(198, 41);
            this.Click += new System.EventHandler(this.CSingleMessageResult_Click);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CSingleMessageResult_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CSingleMessageResult_KeyDown);
            this.Leave += new System.EventHandler(this.CSingleResult_Leave);
            this.MouseEnter += new System.EventHandler(this.CSingleResult_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.CSingleResult_Leave);
            this.ResumeLayout(false);
        }
    }
}
