namespace PelveRex
{
    partial class FileRecvHandleTipForm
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

        #region 代码编辑器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileRecvHandleTipForm));
            this.picturebox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.cutLinePb = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.openFileRb = new System.Windows.Forms.RadioButton();
            this.plClient = new System.Windows.Forms.Panel();
            this.confirmButton = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.cancelButton = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.ifAskCb = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.saveFileRb = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.picturebox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cutLinePb)).BeginInit();
            this.plClient.SuspendLayout();
            this.SuspendLayout();
            // 
            // picturebox1
            // 
            this.picturebox1.Image = ((System.Drawing.Image)(resources.GetObject("picturebox1.Image")));
            this.picturebox1.Location = new System.Drawing.Point(14, 18);
            this.picturebox1.Name = "picturebox1";
            this.picturebox1.Size = new System.Drawing.Size(50, 50);
            this.picturebox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picturebox1.TabIndex = 4;
            this.picturebox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(77, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "接收文件：";
            // 
            // fileNameLabel
            // 
            this.fileNameLabel.Location = new System.Drawing.Point(78, 44);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.Size = new System.Drawing.Size(286, 12);
            this.fileNameLabel.TabIndex = 6;
            // 
            // cutLinePb
            // 
            this.cutLinePb.Location = new System.Drawing.Point(79, 80);
            this.cutLinePb.Name = "cutLinePb";
            this.cutLinePb.Size = new System.Drawing.Size(287, 3);
            this.cutLinePb.TabIndex = 7;
            this.cutLinePb.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(79, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 12);
            this.label2.TabIndex = 8;
            this.label2.Text = "您想如何处理该文件？";
            // 
            // openFileRb
            // 
            this.openFileRb.AutoSize = true;
            this.openFileRb.BackColor = System.Drawing.Color.Transparent;
            this.openFileRb.Location = new System.Drawing.Point(81, 122);
            this.openFileRb.Name = "openFileRb";
            this.openFileRb.Size = new System.Drawing.Size(47, 16);
            this.openFileRb.TabIndex = 2;
            this.openFileRb.Text = "打开";
            this.openFileRb.UseVisualStyleBackColor = false;
            // 
            // plClient
            // 
            this.plClient.Controls.Add(this.confirmButton);
            this.plClient.Controls.Add(this.cancelButton);
            this.plClient.Controls.Add(this.ifAskCb);
            this.plClient.Controls.Add(this.saveFileRb);
            this.plClient.Controls.Add(this.picturebox1);
            this.plClient.Controls.Add(this.label2);
            this.plClient.Controls.Add(this.openFileRb);
            this.plClient.Controls.Add(this.label1);
            this.plClient.Controls.Add(this.fileNameLabel);
            this.plClient.Controls.Add(this.cutLinePb);
            this.plClient.Location = new System.Drawing.Point(2, 31);
            this.plClient.Name = "plClient";
            this.plClient.Size = new System.Drawing.Size(385, 236);
            this.plClient.TabIndex = 10;
            // 
            // confirmButton
            // 
            this.confirmButton.BackColor = System.Drawing.Color.Transparent;
            this.confirmButton.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("confirmButton.BackImg")));
            this.confirmButton.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.confirmButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.confirmButton.Location = new System.Drawing.Point(198, 203);
            this.confirmButton.Name = "confirmButton";
            this.confirmButton.Size = new System.Drawing.Size(75, 23);
            this.confirmButton.TabIndex = 0;
            this.confirmButton.Text = "确定";
            this.confirmButton.UseVisualStyleBackColor = false;
            this.confirmButton.Click += new System.EventHandler(this.confirmButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("cancelButton.BackImg")));
            this.cancelButton.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cancelButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelButton.Location = new System.Drawing.Point(290, 203);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "取消";
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ifAskCb
            // 
            this.ifAskCb.BackColor = System.Drawing.Color.Transparent;
            this.ifAskCb.Checked = true;
            this.ifAskCb.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.Checked;
            this.ifAskCb.Enabled_ = true;
            this.ifAskCb.IsEllipsisCharacter = false;
            this.ifAskCb.Location = new System.Drawing.Point(81, 172);
            this.ifAskCb.MinimumSize = new System.Drawing.Size(15, 15);
            this.ifAskCb.Name = "ifAskCb";
            this.ifAskCb.Size = new System.Drawing.Size(175, 20);
            this.ifAskCb.TabIndex = 4;
            this.ifAskCb.Texts = "双击接收到的文件时始终询问";
            this.ifAskCb.Visible = false;
            // 
            // saveFileRb
            // 
            this.saveFileRb.AutoSize = true;
            this.saveFileRb.Checked = true;
            this.saveFileRb.Location = new System.Drawing.Point(81, 144);
            this.saveFileRb.Name = "saveFileRb";
            this.saveFileRb.Size = new System.Drawing.Size(83, 16);
            this.saveFileRb.TabIndex = 3;
            this.saveFileRb.TabStop = true;
            this.saveFileRb.Text = "保存到磁盘";
            this.saveFileRb.UseVisualStyleBackColor = true;
            // 
            // FileRecvHandleTipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 269);
            this.Controls.Add(this.plClient);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FileRecvHandleTipForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "文件接收";
            this.Load += new System.EventHandler(this.FileRecvHandleTipForm_Load);
            this.Controls.SetChildIndex(this.plClient, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picturebox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cutLinePb)).EndInit();
            this.plClient.ResumeLayout(false);
            this.plClient.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
