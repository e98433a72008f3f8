namespace PelveRex
{
    partial class DeleteUserInfoTipForm
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteUserInfoTipForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.rbDelId = new System.Windows.Forms.RadioButton();
            this.rbDelAllInfo = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.cancelBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.confirmBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(26, 59);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(52, 46);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // rbDelId
            // 
            this.rbDelId.AutoSize = true;
            this.rbDelId.BackColor = System.Drawing.Color.Transparent;
            this.rbDelId.Checked = true;
            this.rbDelId.Location = new System.Drawing.Point(106, 59);
            this.rbDelId.Name = "rbDelId";
            this.rbDelId.Size = new System.Drawing.Size(131, 16);
            this.rbDelId.TabIndex = 3;
            this.rbDelId.TabStop = true;
            this.rbDelId.Text = "从列表中删除此账号";
            this.rbDelId.UseVisualStyleBackColor = false;
            // 
            // rbDelAllInfo
            // 
            this.rbDelAllInfo.AutoSize = true;
            this.rbDelAllInfo.BackColor = System.Drawing.Color.Transparent;
            this.rbDelAllInfo.Location = new System.Drawing.Point(106, 88);
            this.rbDelAllInfo.Name = "rbDelAllInfo";
            this.rbDelAllInfo.Size = new System.Drawing.Size(143, 16);
            this.rbDelAllInfo.TabIndex = 4;
            this.rbDelAllInfo.Text = "删除此账号的所有文件";
            this.rbDelAllInfo.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label1.Location = new System.Drawing.Point(122, 111);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(209, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "此操作会删除该账号的所有记录文件。";
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("cancelBtn.BackImg")));
            this.cancelBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cancelBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelBtn.Location = new System.Drawing.Point(256, 170);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // confirmBtn
            // 
            this.confirmBtn.BackColor = System.Drawing.Color.Transparent;
            this.confirmBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("confirmBtn.BackImg")));
            this.confirmBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.confirmBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.confirmBtn.Location = new System.Drawing.Point(162, 170);
            this.confirmBtn.Name = "confirmBtn";
            this.confirmBtn.Size = new System.Drawing.Size(75, 23);
            this.confirmBtn.TabIndex = 1;
            this.confirmBtn.Text = "确定";
            this.confirmBtn.UseVisualStyleBackColor = false;
            this.confirmBtn.Click += new System.EventHandler(this.confirmBtn_Click);
            // 
            // DeleteUserInfoTipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(347, 205);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rbDelAllInfo);
            this.Controls.Add(this.rbDelId);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.confirmBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormSystemBtnSet = MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.OnlyClose;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "DeleteUserInfoTipForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "删除账号";
            this.Controls.SetChildIndex(this.cancelBtn, 0);
            this.Controls.SetChildIndex(this.confirmBtn, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.rbDelId, 0);
            this.Controls.SetChildIndex(this.rbDelAllInfo, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.RadioButton rbDelId;
        private System.Windows.Forms.RadioButton rbDelAllInfo;
        private System.Windows.Forms.Label label1;
        private MelsaRia.RealComControl.RealComButton.RealComButton cancelBtn;
        private MelsaRia.RealComControl.RealComButton.RealComButton confirmBtn;

    }
}
