namespace ComboxEx
{
    partial class ComboxItem
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.text = new System.Windows.Forms.Label();
            this.closeBtn = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.closeBtn)).BeginInit();
            this.SuspendLayout();
            // 
            // text
            // 
            this.text.AutoSize = true;
            this.text.Font = new System.Drawing.Font("宋体", 12F);
            this.text.ForeColor = System.Drawing.Color.Black;
            this.text.Location = new System.Drawing.Point(1, 5);
            this.text.Name = "text";
            this.text.Size = new System.Drawing.Size(80, 16);
            this.text.TabIndex = 4;
            this.text.Text = "123456789";
            this.text.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.text.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ComboxItem_MouseClick);
            this.text.MouseEnter += new System.EventHandler(this.ComboxItem_MouseEnter);
            this.text.MouseLeave += new System.EventHandler(this.ComboxItem_MouseLeave);
            // 
            // closeBtn
            // 
            this.closeBtn.BackColor = System.Drawing.Color.Transparent;
            this.closeBtn.InitialImage = null;
            this.closeBtn.Location = new System.Drawing.Point(128, 6);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(16, 16);
            this.closeBtn.TabIndex = 5;
            this.closeBtn.TabStop = false;
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            this.closeBtn.MouseEnter += new System.EventHandler(this.closeBtn_MouseEnter);
            this.closeBtn.MouseLeave += new System.EventHandler(this.closeBtn_MouseLeave);
            // 
            // ComboxItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.text);
            this.Name = "ComboxItem";
            this.Size = new System.Drawing.Size(160, 30);
            this.SizeChanged += new System.EventHandler(this.ComboxItem_SizeChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ComboxItem_MouseClick);
            this.MouseEnter += new System.EventHandler(this.ComboxItem_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.ComboxItem_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.closeBtn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public System.Windows.Forms.Label text;
        private System.Windows.Forms.PictureBox closeBtn;
    }
}
