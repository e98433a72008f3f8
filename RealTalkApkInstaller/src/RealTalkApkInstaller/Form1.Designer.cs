namespace RealTalkApkInstaller
{
    partial class Form1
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnInstall = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.lbProductName = new System.Windows.Forms.Label();
            this.lbVersionTitle = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbSizeTitle = new System.Windows.Forms.Label();
            this.lbSize = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbDevice = new System.Windows.Forms.Label();
            this.pbLoading = new System.Windows.Forms.PictureBox();
            this.lbSdkVersionTitle = new System.Windows.Forms.Label();
            this.lbSdkVersion = new System.Windows.Forms.Label();
            this.llbCheckAgain = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.cbDevices = new MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rbMemory = new System.Windows.Forms.RadioButton();
            this.rbCard = new System.Windows.Forms.RadioButton();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.SuspendLayout();
            // 
            // btnInstall
            // 
            this.btnInstall.BackColor = System.Drawing.Color.Transparent;
            this.btnInstall.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnInstall.BackImg")));
            this.btnInstall.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnInstall.Enabled = false;
            this.btnInstall.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnInstall.Location = new System.Drawing.Point(302, 266);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(75, 23);
            this.btnInstall.TabIndex = 4;
            this.btnInstall.Text = "安装";
            this.btnInstall.UseVisualStyleBackColor = false;
            this.btnInstall.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnInstall_Click);
            // 
            // lbProductName
            // 
            this.lbProductName.AutoSize = true;
            this.lbProductName.BackColor = System.Drawing.Color.White;
            this.lbProductName.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbProductName.Location = new System.Drawing.Point(156, 56);
            this.lbProductName.Name = "lbProductName";
            this.lbProductName.Size = new System.Drawing.Size(0, 16);
            this.lbProductName.TabIndex = 5;
            // 
            // lbVersionTitle
            // 
            this.lbVersionTitle.AutoSize = true;
            this.lbVersionTitle.BackColor = System.Drawing.Color.White;
            this.lbVersionTitle.Location = new System.Drawing.Point(158, 88);
            this.lbVersionTitle.Name = "lbVersionTitle";
            this.lbVersionTitle.Size = new System.Drawing.Size(59, 12);
            this.lbVersionTitle.TabIndex = 6;
            this.lbVersionTitle.Text = "应用版本:";
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.BackColor = System.Drawing.Color.White;
            this.lbVersion.Location = new System.Drawing.Point(224, 88);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(0, 12);
            this.lbVersion.TabIndex = 7;
            // 
            // lbSizeTitle
            // 
            this.lbSizeTitle.AutoSize = true;
            this.lbSizeTitle.BackColor = System.Drawing.Color.White;
            this.lbSizeTitle.Location = new System.Drawing.Point(158, 115);
            this.lbSizeTitle.Name = "lbSizeTitle";
            this.lbSizeTitle.Size = new System.Drawing.Size(59, 12);
            this.lbSizeTitle.TabIndex = 8;
            this.lbSizeTitle.Text = "应用大小:";
            // 
            // lbSize
            // 
            this.lbSize.AutoSize = true;
            this.lbSize.BackColor = System.Drawing.Color.White;
            this.lbSize.Location = new System.Drawing.Point(223, 115);
            this.lbSize.Name = "lbSize";
            this.lbSize.Size = new System.Drawing.Size(0, 12);
            this.lbSize.TabIndex = 9;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(45, 80);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(80, 80);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // lbDevice
            // 
            this.lbDevice.AutoEllipsis = true;
            this.lbDevice.BackColor = System.Drawing.Color.White;
            this.lbDevice.Location = new System.Drawing.Point(37, 270);
            this.lbDevice.Name = "lbDevice";
            this.lbDevice.Size = new System.Drawing.Size(180, 12);
            this.lbDevice.TabIndex = 11;
            this.lbDevice.Text = "正在检测设备...";
            // 
            // pbLoading
            // 
            this.pbLoading.BackColor = System.Drawing.Color.White;
            this.pbLoading.Image = ((System.Drawing.Image)(resources.GetObject("pbLoading.Image")));
            this.pbLoading.Location = new System.Drawing.Point(19, 268);
            this.pbLoading.Name = "pbLoading";
            this.pbLoading.Size = new System.Drawing.Size(16, 16);
            this.pbLoading.TabIndex = 12;
            this.pbLoading.TabStop = false;
            // 
            // lbSdkVersionTitle
            // 
            this.lbSdkVersionTitle.AutoSize = true;
            this.lbSdkVersionTitle.BackColor = System.Drawing.Color.White;
            this.lbSdkVersionTitle.Location = new System.Drawing.Point(158, 141);
            this.lbSdkVersionTitle.Name = "lbSdkVersionTitle";
            this.lbSdkVersionTitle.Size = new System.Drawing.Size(59, 12);
            this.lbSdkVersionTitle.TabIndex = 13;
            this.lbSdkVersionTitle.Text = "固件要求:";
            // 
            // lbSdkVersion
            // 
            this.lbSdkVersion.AutoSize = true;
            this.lbSdkVersion.BackColor = System.Drawing.Color.White;
            this.lbSdkVersion.Location = new System.Drawing.Point(224, 141);
            this.lbSdkVersion.Name = "lbSdkVersion";
            this.lbSdkVersion.Size = new System.Drawing.Size(0, 12);
            this.lbSdkVersion.TabIndex = 14;
            // 
            // llbCheckAgain
            // 
            this.llbCheckAgain.AutoSize = true;
            this.llbCheckAgain.BackColor = System.Drawing.Color.White;
            this.llbCheckAgain.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.llbCheckAgain.Location = new System.Drawing.Point(223, 272);
            this.llbCheckAgain.Name = "llbCheckAgain";
            this.llbCheckAgain.Size = new System.Drawing.Size(77, 12);
            this.llbCheckAgain.TabIndex = 15;
            this.llbCheckAgain.TabStop = true;
            this.llbCheckAgain.Text = "重新检测设备";
            this.llbCheckAgain.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llbCheckAgain_LinkClicked);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(152, 92);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(5, 5);
            this.pictureBox2.TabIndex = 16;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(152, 118);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(5, 5);
            this.pictureBox3.TabIndex = 17;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(152, 144);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(5, 5);
            this.pictureBox4.TabIndex = 18;
            this.pictureBox4.TabStop = false;
            // 
            // cbDevices
            // 
            this.cbDevices.BackColor = System.Drawing.Color.White;
            this.cbDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevices.Items = null;
            this.cbDevices.Location = new System.Drawing.Point(115, 188);
            this.cbDevices.Name = "cbDevices";
            this.cbDevices.SelectIndex = 0;
            this.cbDevices.SelectItem = null;
            this.cbDevices.SelectText = null;
            this.cbDevices.Size = new System.Drawing.Size(225, 22);
            this.cbDevices.TabIndex = 19;
            this.cbDevices.Texts = null;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(53, 193);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 20;
            this.label1.Text = "选择设备:";
            // 
            // rbMemory
            // 
            this.rbMemory.AutoSize = true;
            this.rbMemory.BackColor = System.Drawing.Color.Transparent;
            this.rbMemory.Location = new System.Drawing.Point(217, 226);
            this.rbMemory.Name = "rbMemory";
            this.rbMemory.Size = new System.Drawing.Size(83, 16);
            this.rbMemory.TabIndex = 21;
            this.rbMemory.Text = "安装到手机";
            this.rbMemory.UseVisualStyleBackColor = false;
            // 
            // rbCard
            // 
            this.rbCard.AutoSize = true;
            this.rbCard.BackColor = System.Drawing.Color.Transparent;
            this.rbCard.Checked = true;
            this.rbCard.Location = new System.Drawing.Point(87, 226);
            this.rbCard.Name = "rbCard";
            this.rbCard.Size = new System.Drawing.Size(83, 16);
            this.rbCard.TabIndex = 22;
            this.rbCard.TabStop = true;
            this.rbCard.Text = "安装到sd卡";
            this.rbCard.UseVisualStyleBackColor = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(19, 253);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(358, 1);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox5.TabIndex = 23;
            this.pictureBox5.TabStop = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 302);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.rbCard);
            this.Controls.Add(this.rbMemory);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbDevices);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.llbCheckAgain);
            this.Controls.Add(this.lbSdkVersion);
            this.Controls.Add(this.lbSdkVersionTitle);
            this.Controls.Add(this.pbLoading);
            this.Controls.Add(this.lbDevice);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lbSize);
            this.Controls.Add(this.lbSizeTitle);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbVersionTitle);
            this.Controls.Add(this.lbProductName);
            this.Controls.Add(this.btnInstall);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Form1";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "瑞聊APK安装器";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Controls.SetChildIndex(this.btnInstall, 0);
            this.Controls.SetChildIndex(this.lbProductName, 0);
            this.Controls.SetChildIndex(this.lbVersionTitle, 0);
            this.Controls.SetChildIndex(this.lbVersion, 0);
            this.Controls.SetChildIndex(this.lbSizeTitle, 0);
            this.Controls.SetChildIndex(this.lbSize, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.lbDevice, 0);
            this.Controls.SetChildIndex(this.pbLoading, 0);
            this.Controls.SetChildIndex(this.lbSdkVersionTitle, 0);
            this.Controls.SetChildIndex(this.lbSdkVersion, 0);
            this.Controls.SetChildIndex(this.llbCheckAgain, 0);
            this.Controls.SetChildIndex(this.pictureBox2, 0);
            this.Controls.SetChildIndex(this.pictureBox3, 0);
            this.Controls.SetChildIndex(this.pictureBox4, 0);
            this.Controls.SetChildIndex(this.cbDevices, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.rbMemory, 0);
            this.Controls.SetChildIndex(this.rbCard, 0);
            this.Controls.SetChildIndex(this.pictureBox5, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton btnInstall;
        private System.Windows.Forms.Label lbProductName;
        private System.Windows.Forms.Label lbVersionTitle;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.Label lbSizeTitle;
        private System.Windows.Forms.Label lbSize;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbDevice;
        private System.Windows.Forms.PictureBox pbLoading;
        private System.Windows.Forms.Label lbSdkVersionTitle;
        private System.Windows.Forms.Label lbSdkVersion;
        private System.Windows.Forms.LinkLabel llbCheckAgain;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
        private MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox cbDevices;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbMemory;
        private System.Windows.Forms.RadioButton rbCard;
        private System.Windows.Forms.PictureBox pictureBox5;
    }
}
