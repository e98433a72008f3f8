namespace PelveRex
{
    partial class BackupForm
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

        #region Windows Desktop Window Form

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbBackupFileName = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.llbSetBackupFilePath = new System.Windows.Forms.LinkLabel();
            this.cancelBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.confirmBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.panel1 = new PelveRex.userControl.CloudRealPanel();
            this.lbCallLogSum = new System.Windows.Forms.Label();
            this.lbSmsSum = new System.Windows.Forms.Label();
            this.lbContactSum = new System.Windows.Forms.Label();
            this.cbCallLog = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.cbSMS = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.cbContact = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbBackupTip = new System.Windows.Forms.Label();
            this.pbLoading = new System.Windows.Forms.PictureBox();
            this.lbBackupFilePath = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(25, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "选择需要备份的数据：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(25, 194);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "请命名备份文件：";
            // 
            // tbBackupFileName
            // 
            this.tbBackupFileName.BackColor = System.Drawing.Color.White;
            this.tbBackupFileName.font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.tbBackupFileName.Ico = null;
            this.tbBackupFileName.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.tbBackupFileName.IfForbiddenSysKeys = false;
            this.tbBackupFileName.IfNumOnly = false;
            this.tbBackupFileName.Isico = false;
            this.tbBackupFileName.IsPass = false;
            this.tbBackupFileName.lines = new string[0];
            this.tbBackupFileName.Location = new System.Drawing.Point(24, 219);
            this.tbBackupFileName.MaxLength = 150;
            this.tbBackupFileName.Multiline = true;
            this.tbBackupFileName.Name = "tbBackupFileName";
            this.tbBackupFileName.PassChar = '\0';
            this.tbBackupFileName.ReadOnly = false;
            this.tbBackupFileName.Size = new System.Drawing.Size(368, 24);
            this.tbBackupFileName.TabIndex = 6;
            this.tbBackupFileName.text = "";
            this.tbBackupFileName.TextBoxKeyEventEx = null;
            this.tbBackupFileName.TextBoxKeyUp = null;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(25, 257);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "备份目录：";
            // 
            // llbSetBackupFilePath
            // 
            this.llbSetBackupFilePath.AutoSize = true;
            this.llbSetBackupFilePath.BackColor = System.Drawing.Color.Transparent;
            this.llbSetBackupFilePath.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.llbSetBackupFilePath.Location = new System.Drawing.Point(25, 284);
            this.llbSetBackupFilePath.Name = "llbSetBackupFilePath";
            this.llbSetBackupFilePath.Size = new System.Drawing.Size(77, 12);
            this.llbSetBackupFilePath.TabIndex = 9;
            this.llbSetBackupFilePath.TabStop = true;
            this.llbSetBackupFilePath.Text = "设置备份位置";
            this.llbSetBackupFilePath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llbSetBackupFilePath_LinkClicked);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("cancelBtn.BackImg")));
            this.cancelBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cancelBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelBtn.Location = new System.Drawing.Point(317, 345);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 10;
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
            this.confirmBtn.Location = new System.Drawing.Point(225, 345);
            this.confirmBtn.Name = "confirmBtn";
            this.confirmBtn.Size = new System.Drawing.Size(75, 23);
            this.confirmBtn.TabIndex = 11;
            this.confirmBtn.Text = "开始备份";
            this.confirmBtn.UseVisualStyleBackColor = false;
            this.confirmBtn.Click += new System.EventHandler(this.confirmBtn_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.lbCallLogSum);
            this.panel1.Controls.Add(this.lbSmsSum);
            this.panel1.Controls.Add(this.lbContactSum);
            this.panel1.Controls.Add(this.cbCallLog);
            this.panel1.Controls.Add(this.cbSMS);
            this.panel1.Controls.Add(this.cbContact);
            this.panel1.Location = new System.Drawing.Point(27, 63);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(365, 100);
            this.panel1.TabIndex = 12;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // lbCallLogSum
            // 
            this.lbCallLogSum.AutoSize = true;
            this.lbCallLogSum.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(164)))), ((int)(((byte)(213)))));
            this.lbCallLogSum.Location = new System.Drawing.Point(87, 70);
            this.lbCallLogSum.Name = "lbCallLogSum";
            this.lbCallLogSum.Size = new System.Drawing.Size(23, 12);
            this.lbCallLogSum.TabIndex = 5;
            this.lbCallLogSum.Text = "(0)";
            // 
            // lbSmsSum
            // 
            this.lbSmsSum.AutoSize = true;
            this.lbSmsSum.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(164)))), ((int)(((byte)(213)))));
            this.lbSmsSum.Location = new System.Drawing.Point(63, 44);
            this.lbSmsSum.Name = "lbSmsSum";
            this.lbSmsSum.Size = new System.Drawing.Size(23, 12);
            this.lbSmsSum.TabIndex = 4;
            this.lbSmsSum.Text = "(0)";
            // 
            // lbContactSum
            // 
            this.lbContactSum.AutoSize = true;
            this.lbContactSum.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(164)))), ((int)(((byte)(213)))));
            this.lbContactSum.Location = new System.Drawing.Point(73, 18);
            this.lbContactSum.Name = "lbContactSum";
            this.lbContactSum.Size = new System.Drawing.Size(23, 12);
            this.lbContactSum.TabIndex = 3;
            this.lbContactSum.Text = "(0)";
            // 
            // cbCallLog
            // 
            this.cbCallLog.BackColor = System.Drawing.Color.Transparent;
            this.cbCallLog.Checked = true;
            this.cbCallLog.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.Checked;
            this.cbCallLog.Enabled_ = true;
            this.cbCallLog.IsEllipsisCharacter = false;
            this.cbCallLog.Location = new System.Drawing.Point(15, 69);
            this.cbCallLog.MinimumSize = new System.Drawing.Size(15, 15);
            this.cbCallLog.Name = "cbCallLog";
            this.cbCallLog.Size = new System.Drawing.Size(67, 20);
            this.cbCallLog.TabIndex = 2;
            this.cbCallLog.Texts = "通话记录";
            // 
            // cbSMS
            // 
            this.cbSMS.BackColor = System.Drawing.Color.Transparent;
            this.cbSMS.Checked = true;
            this.cbSMS.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.Checked;
            this.cbSMS.Enabled_ = true;
            this.cbSMS.IsEllipsisCharacter = false;
            this.cbSMS.Location = new System.Drawing.Point(15, 42);
            this.cbSMS.MinimumSize = new System.Drawing.Size(15, 15);
            this.cbSMS.Name = "cbSMS";
            this.cbSMS.Size = new System.Drawing.Size(43, 20);
            this.cbSMS.TabIndex = 1;
            this.cbSMS.Texts = "短信";
            // 
            // cbContact
            // 
            this.cbContact.BackColor = System.Drawing.Color.Transparent;
            this.cbContact.Checked = true;
            this.cbContact.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.Checked;
            this.cbContact.Enabled_ = true;
            this.cbContact.IsEllipsisCharacter = false;
            this.cbContact.Location = new System.Drawing.Point(15, 15);
            this.cbContact.MinimumSize = new System.Drawing.Size(15, 15);
            this.cbContact.Name = "cbContact";
            this.cbContact.Size = new System.Drawing.Size(54, 20);
            this.cbContact.TabIndex = 0;
            this.cbContact.Texts = "联系人";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(26, 324);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(365, 3);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 13;
            this.pictureBox1.TabStop = false;
            // 
            // lbBackupTip
            // 
            this.lbBackupTip.AutoSize = true;
            this.lbBackupTip.BackColor = System.Drawing.Color.Transparent;
            this.lbBackupTip.ForeColor = System.Drawing.Color.Red;
            this.lbBackupTip.Location = new System.Drawing.Point(27, 347);
            this.lbBackupTip.Name = "lbBackupTip";
            this.lbBackupTip.Size = new System.Drawing.Size(167, 12);
            this.lbBackupTip.TabIndex = 14;
            this.lbBackupTip.Text = "正在备份，请勿断开手机连接!";
            this.lbBackupTip.Visible = false;
            // 
            // pbLoading
            // 
            this.pbLoading.BackColor = System.Drawing.Color.Transparent;
            this.pbLoading.Image = ((System.Drawing.Image)(resources.GetObject("pbLoading.Image")));
            this.pbLoading.Location = new System.Drawing.Point(374, 42);
            this.pbLoading.Name = "pbLoading";
            this.pbLoading.Size = new System.Drawing.Size(19, 17);
            this.pbLoading.TabIndex = 15;
            this.pbLoading.TabStop = false;
            this.pbLoading.Visible = false;
            // 
            // lbBackupFilePath
            // 
            this.lbBackupFilePath.BackColor = System.Drawing.Color.Transparent;
            this.lbBackupFilePath.Location = new System.Drawing.Point(95, 257);
            this.lbBackupFilePath.Name = "lbBackupFilePath";
            this.lbBackupFilePath.Size = new System.Drawing.Size(296, 12);
            this.lbBackupFilePath.TabIndex = 16;
            this.lbBackupFilePath.Text = " ";
            // 
            // BackupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 380);
            this.Controls.Add(this.lbBackupFilePath);
            this.Controls.Add(this.pbLoading);
            this.Controls.Add(this.lbBackupTip);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.llbSetBackupFilePath);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbBackupFileName);
            this.Controls.Add(this.confirmBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "BackupForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "备份数据";
            this.Load += new System.EventHandler(this.BackupForm_Load);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.cancelBtn, 0);
            this.Controls.SetChildIndex(this.confirmBtn, 0);
            this.Controls.SetChildIndex(this.tbBackupFileName, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.llbSetBackupFilePath, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.lbBackupTip, 0);
            this.Controls.SetChildIndex(this.pbLoading, 0);
            this.Controls.SetChildIndex(this.lbBackupFilePath, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox tbBackupFileName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel llbSetBackupFilePath;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton cancelBtn;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton confirmBtn;
        private PelveRex.userControl.CloudRealPanel panel1;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox cbContact;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox cbSMS;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox cbCallLog;
        private System.Windows.Forms.Label lbContactSum;
        private System.Windows.Forms.Label lbSmsSum;
        private System.Windows.Forms.Label lbCallLogSum;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbBackupTip;
        private System.Windows.Forms.PictureBox pbLoading;
        private System.Windows.Forms.Label lbBackupFilePath;





    }
}
