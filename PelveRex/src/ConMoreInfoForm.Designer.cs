namespace PelveRex
{
    partial class ConMoreInfoForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConMoreInfoForm));
            this.pbHead = new System.Windows.Forms.PictureBox();
            this.lbNameCap = new System.Windows.Forms.Label();
            this.lbMobileCap = new System.Windows.Forms.Label();
            this.lbMobile = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.lbBirthCap = new System.Windows.Forms.Label();
            this.lbNickNameCap = new System.Windows.Forms.Label();
            this.lbSexCap = new System.Windows.Forms.Label();
            this.lbMoodCap = new System.Windows.Forms.Label();
            this.lbNickName = new System.Windows.Forms.Label();
            this.lbSex = new System.Windows.Forms.Label();
            this.lbMood = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbBirthday = new System.Windows.Forms.Label();
            this.makeFriendsBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.confirmBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbHead)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbHead
            // 
            this.pbHead.Image = ((System.Drawing.Image)(resources.GetObject("pbHead.Image")));
            this.pbHead.Location = new System.Drawing.Point(25, 34);
            this.pbHead.Name = "pbHead";
            this.pbHead.Size = new System.Drawing.Size(40, 40);
            this.pbHead.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbHead.TabIndex = 6;
            this.pbHead.TabStop = false;
            // 
            // lbNameCap
            // 
            this.lbNameCap.AutoSize = true;
            this.lbNameCap.Location = new System.Drawing.Point(101, 34);
            this.lbNameCap.Name = "lbNameCap";
            this.lbNameCap.Size = new System.Drawing.Size(35, 12);
            this.lbNameCap.TabIndex = 7;
            this.lbNameCap.Text = "姓名:";
            // 
            // lbMobileCap
            // 
            this.lbMobileCap.AutoSize = true;
            this.lbMobileCap.Location = new System.Drawing.Point(101, 62);
            this.lbMobileCap.Name = "lbMobileCap";
            this.lbMobileCap.Size = new System.Drawing.Size(35, 12);
            this.lbMobileCap.TabIndex = 8;
            this.lbMobileCap.Text = "手机:";
            // 
            // lbMobile
            // 
            this.lbMobile.AutoSize = true;
            this.lbMobile.Location = new System.Drawing.Point(151, 62);
            this.lbMobile.Name = "lbMobile";
            this.lbMobile.Size = new System.Drawing.Size(11, 12);
            this.lbMobile.TabIndex = 9;
            this.lbMobile.Text = "-";
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Location = new System.Drawing.Point(151, 34);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(11, 12);
            this.lbName.TabIndex = 10;
            this.lbName.Text = "-";
            // 
            // lbBirthCap
            // 
            this.lbBirthCap.AutoSize = true;
            this.lbBirthCap.Location = new System.Drawing.Point(101, 93);
            this.lbBirthCap.Name = "lbBirthCap";
            this.lbBirthCap.Size = new System.Drawing.Size(35, 12);
            this.lbBirthCap.TabIndex = 11;
            this.lbBirthCap.Text = "生日:";
            this.lbBirthCap.Visible = false;
            // 
            // lbNickNameCap
            // 
            this.lbNickNameCap.AutoSize = true;
            this.lbNickNameCap.Location = new System.Drawing.Point(248, 34);
            this.lbNickNameCap.Name = "lbNickNameCap";
            this.lbNickNameCap.Size = new System.Drawing.Size(35, 12);
            this.lbNickNameCap.TabIndex = 12;
            this.lbNickNameCap.Text = "昵称:";
            this.lbNickNameCap.Visible = false;
            // 
            // lbSexCap
            // 
            this.lbSexCap.AutoSize = true;
            this.lbSexCap.Location = new System.Drawing.Point(248, 62);
            this.lbSexCap.Name = "lbSexCap";
            this.lbSexCap.Size = new System.Drawing.Size(35, 12);
            this.lbSexCap.TabIndex = 13;
            this.lbSexCap.Text = "性别:";
            // 
            // lbMoodCap
            // 
            this.lbMoodCap.AutoSize = true;
            this.lbMoodCap.Location = new System.Drawing.Point(76, 128);
            this.lbMoodCap.Name = "lbMoodCap";
            this.lbMoodCap.Size = new System.Drawing.Size(59, 12);
            this.lbMoodCap.TabIndex = 14;
            this.lbMoodCap.Text = "心情短语:";
            // 
            // lbNickName
            // 
            this.lbNickName.AutoSize = true;
            this.lbNickName.Location = new System.Drawing.Point(300, 34);
            this.lbNickName.Name = "lbNickName";
            this.lbNickName.Size = new System.Drawing.Size(11, 12);
            this.lbNickName.TabIndex = 15;
            this.lbNickName.Text = "-";
            this.lbNickName.Visible = false;
            // 
            // lbSex
            // 
            this.lbSex.AutoSize = true;
            this.lbSex.Location = new System.Drawing.Point(300, 62);
            this.lbSex.Name = "lbSex";
            this.lbSex.Size = new System.Drawing.Size(11, 12);
            this.lbSex.TabIndex = 16;
            this.lbSex.Text = "-";
            // 
            // lbMood
            // 
            this.lbMood.AutoSize = true;
            this.lbMood.Location = new System.Drawing.Point(151, 128);
            this.lbMood.Name = "lbMood";
            this.lbMood.Size = new System.Drawing.Size(11, 12);
            this.lbMood.TabIndex = 17;
            this.lbMood.Text = "-";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.panel1.Controls.Add(this.lbBirthday);
            this.panel1.Controls.Add(this.makeFriendsBtn);
            this.panel1.Controls.Add(this.confirmBtn);
            this.panel1.Controls.Add(this.pbHead);
            this.panel1.Controls.Add(this.lbMood);
            this.panel1.Controls.Add(this.lbMobileCap);
            this.panel1.Controls.Add(this.lbSex);
            this.panel1.Controls.Add(this.lbMobile);
            this.panel1.Controls.Add(this.lbNickName);
            this.panel1.Controls.Add(this.lbNameCap);
            this.panel1.Controls.Add(this.lbMoodCap);
            this.panel1.Controls.Add(this.lbName);
            this.panel1.Controls.Add(this.lbSexCap);
            this.panel1.Controls.Add(this.lbBirthCap);
            this.panel1.Controls.Add(this.lbNickNameCap);
            this.panel1.Location = new System.Drawing.Point(2, 31);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(430, 211);
            this.panel1.TabIndex = 18;
            // 
            // lbBirthday
            // 
            this.lbBirthday.AutoSize = true;
            this.lbBirthday.Location = new System.Drawing.Point(151, 93);
            this.lbBirthday.Name = "lbBirthday";
            this.lbBirthday.Size = new System.Drawing.Size(11, 12);
            this.lbBirthday.TabIndex = 20;
            this.lbBirthday.Text = "-";
            this.lbBirthday.Visible = false;
            // 
            // makeFriendsBtn
            // 
            this.makeFriendsBtn.BackColor = System.Drawing.Color.Transparent;
            this.makeFriendsBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("makeFriendsBtn.BackImg")));
            this.makeFriendsBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.makeFriendsBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.makeFriendsBtn.Location = new System.Drawing.Point(250, 184);
            this.makeFriendsBtn.Name = "makeFriendsBtn";
            this.makeFriendsBtn.Size = new System.Drawing.Size(75, 23);
            this.makeFriendsBtn.TabIndex = 19;
            this.makeFriendsBtn.Text = "加为联系人";
            this.makeFriendsBtn.UseVisualStyleBackColor = false;
            this.makeFriendsBtn.Visible = false;
            this.makeFriendsBtn.Click += new System.EventHandler(this.makeFriendsBtn_Click);
            // 
            // confirmBtn
            // 
            this.confirmBtn.BackColor = System.Drawing.Color.Transparent;
            this.confirmBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("confirmBtn.BackImg")));
            this.confirmBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.confirmBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.confirmBtn.Location = new System.Drawing.Point(336, 184);
            this.confirmBtn.Name = "confirmBtn";
            this.confirmBtn.Size = new System.Drawing.Size(75, 23);
            this.confirmBtn.TabIndex = 18;
            this.confirmBtn.Text = "确定";
            this.confirmBtn.UseVisualStyleBackColor = false;
            this.confirmBtn.Click += new System.EventHandler(this.confirmBtn_Click);
            // 
            // ConMoreInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 244);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ConMoreInfoForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "更多资料";
            this.Load += new System.EventHandler(this.ConMoreInfoForm_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbHead)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pbHead;
        private System.Windows.Forms.Label lbNameCap;
        private System.Windows.Forms.Label lbMobileCap;
        private System.Windows.Forms.Label lbMobile;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label lbBirthCap;
        private System.Windows.Forms.Label lbNickNameCap;
        private System.Windows.Forms.Label lbSexCap;
        private System.Windows.Forms.Label lbMoodCap;
        private System.Windows.Forms.Label lbNickName;
        private System.Windows.Forms.Label lbSex;
        private System.Windows.Forms.Label lbMood;
        private System.Windows.Forms.Panel panel1;
        private MelsaRia.RealComControl.RealComButton.RealComButton makeFriendsBtn;
        private MelsaRia.RealComControl.RealComButton.RealComButton confirmBtn;
        private System.Windows.Forms.Label lbBirthday;

    }
}
