using MelsaRia.RealComControl.RealComButton;
namespace PelveRex.userControl
{
	partial class LoginPanel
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
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginPanel));
            this.palPassword = new CloudRealPanel();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.txtAccount = new System.Windows.Forms.TextBox();
            this.lblAccount = new System.Windows.Forms.Label();
            this.lblPwd = new System.Windows.Forms.Label();
            this.lblRemPwd = new System.Windows.Forms.LinkLabel();
            this.lblAutoLogin = new System.Windows.Forms.LinkLabel();
            this.picTipGetPwd = new System.Windows.Forms.PictureBox();
            this.picTipSet = new System.Windows.Forms.PictureBox();
            this.picTipRegist = new System.Windows.Forms.PictureBox();
            this.picTipHelp = new System.Windows.Forms.PictureBox();
            this.picStatus = new System.Windows.Forms.PictureBox();
            this.picAutoLoginCheck = new CloudRealPanel();
            this.picPwdCheck = new CloudRealPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblRegist = new System.Windows.Forms.Label();
            this.lblPwdGeted = new System.Windows.Forms.Label();
            this.lblNetSet = new System.Windows.Forms.Label();
            this.lblHelp = new System.Windows.Forms.Label();
            this.picOffLine = new System.Windows.Forms.PictureBox();
            this.lblOffEnter = new System.Windows.Forms.LinkLabel();
            this.loginButton = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.palPassword.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTipGetPwd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTipSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTipRegist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTipHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOffLine)).BeginInit();
            this.SuspendLayout();
            // 
            // palPassword
            // 
            this.palPassword.BackColor = System.Drawing.Color.Transparent;
            this.palPassword.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("palPassword.BackgroundImage")));
            this.palPassword.Controls.Add(this.txtPwd);
            this.palPassword.Location = new System.Drawing.Point(34, 295);
            this.palPassword.Name = "palPassword";
            this.palPassword.Size = new System.Drawing.Size(213, 30);
            this.palPassword.TabIndex = 2;
            // 
            // txtPwd
            // 
            this.txtPwd.BackColor = System.Drawing.Color.White;
            this.txtPwd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPwd.Font = new System.Drawing.Font("宋体", 10F);
            this.txtPwd.Location = new System.Drawing.Point(3, 7);
            this.txtPwd.MaxLength = 16;
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new System.Drawing.Size(207, 16);
            this.txtPwd.TabIndex = 2;
            this.txtPwd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPwd_KeyPress);
            this.txtPwd.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Key_Up);
            // 
            // txtAccount
            // 
            this.txtAccount.BackColor = System.Drawing.SystemColors.Window;
            this.txtAccount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAccount.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtAccount.Location = new System.Drawing.Point(3, 7);
            this.txtAccount.MaxLength = 11;
            this.txtAccount.Name = "txtAccount";
            this.txtAccount.Size = new System.Drawing.Size(190, 16);
            this.txtAccount.TabIndex = 0;
            this.txtAccount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAccount_KeyPress);
            this.txtAccount.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Key_Up);
            // 
            // lblAccount
            // 
            this.lblAccount.AutoSize = true;
            this.lblAccount.BackColor = System.Drawing.Color.Transparent;
            this.lblAccount.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAccount.ForeColor = System.Drawing.Color.Black;
            this.lblAccount.Location = new System.Drawing.Point(34, 200);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(41, 12);
            this.lblAccount.TabIndex = 0;
            this.lblAccount.Text = "账号：";
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.BackColor = System.Drawing.Color.Transparent;
            this.lblPwd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPwd.ForeColor = System.Drawing.Color.Black;
            this.lblPwd.Location = new System.Drawing.Point(34, 270);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(41, 12);
            this.lblPwd.TabIndex = 0;
            this.lblPwd.Text = "密码：";
            // 
            // lblRemPwd
            // 
            this.lblRemPwd.ActiveLinkColor = System.Drawing.Color.Black;
            this.lblRemPwd.AutoSize = true;
            this.lblRemPwd.BackColor = System.Drawing.Color.Transparent;
            this.lblRemPwd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblRemPwd.ForeColor = System.Drawing.Color.Black;
            this.lblRemPwd.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lblRemPwd.LinkColor = System.Drawing.Color.Black;
            this.lblRemPwd.Location = new System.Drawing.Point(53, 386);
            this.lblRemPwd.Name = "lblRemPwd";
            this.lblRemPwd.Size = new System.Drawing.Size(53, 12);
            this.lblRemPwd.TabIndex = 4;
            this.lblRemPwd.TabStop = true;
            this.lblRemPwd.Text = "记住密码";
            this.lblRemPwd.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picPwdCheck_Click);
            // 
            // lblAutoLogin
            // 
            this.lblAutoLogin.ActiveLinkColor = System.Drawing.Color.Black;
            this.lblAutoLogin.AutoSize = true;
            this.lblAutoLogin.BackColor = System.Drawing.Color.Transparent;
            this.lblAutoLogin.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAutoLogin.ForeColor = System.Drawing.Color.Black;
            this.lblAutoLogin.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lblAutoLogin.LinkColor = System.Drawing.Color.Black;
            this.lblAutoLogin.Location = new System.Drawing.Point(162, 386);
            this.lblAutoLogin.Name = "lblAutoLogin";
            this.lblAutoLogin.Size = new System.Drawing.Size(53, 12);
            this.lblAutoLogin.TabIndex = 5;
            this.lblAutoLogin.TabStop = true;
            this.lblAutoLogin.Text = "自动登录";
            this.lblAutoLogin.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picAutoLoginCheck_Click);
            // 
            // picTipGetPwd
            // 
            this.picTipGetPwd.BackColor = System.Drawing.Color.Transparent;
            this.picTipGetPwd.Image = ((System.Drawing.Image)(resources.GetObject("picTipGetPwd.Image")));
            this.picTipGetPwd.Location = new System.Drawing.Point(177, 538);
            this.picTipGetPwd.Name = "picTipGetPwd";
            this.picTipGetPwd.Size = new System.Drawing.Size(18, 18);
            this.picTipGetPwd.TabIndex = 24;
            this.picTipGetPwd.TabStop = false;
            // 
            // picTipSet
            // 
            this.picTipSet.BackColor = System.Drawing.Color.Transparent;
            this.picTipSet.Image = ((System.Drawing.Image)(resources.GetObject("picTipSet.Image")));
            this.picTipSet.Location = new System.Drawing.Point(34, 564);
            this.picTipSet.Name = "picTipSet";
            this.picTipSet.Size = new System.Drawing.Size(18, 18);
            this.picTipSet.TabIndex = 17;
            this.picTipSet.TabStop = false;
            // 
            // picTipRegist
            // 
            this.picTipRegist.BackColor = System.Drawing.Color.Transparent;
            this.picTipRegist.Image = ((System.Drawing.Image)(resources.GetObject("picTipRegist.Image")));
            this.picTipRegist.Location = new System.Drawing.Point(34, 538);
            this.picTipRegist.Name = "picTipRegist";
            this.picTipRegist.Size = new System.Drawing.Size(18, 18);
            this.picTipRegist.TabIndex = 18;
            this.picTipRegist.TabStop = false;
            // 
            // picTipHelp
            // 
            this.picTipHelp.BackColor = System.Drawing.Color.Transparent;
            this.picTipHelp.Image = ((System.Drawing.Image)(resources.GetObject("picTipHelp.Image")));
            this.picTipHelp.Location = new System.Drawing.Point(177, 564);
            this.picTipHelp.Name = "picTipHelp";
            this.picTipHelp.Size = new System.Drawing.Size(18, 18);
            this.picTipHelp.TabIndex = 21;
            this.picTipHelp.TabStop = false;
            // 
            // picStatus
            // 
            this.picStatus.BackColor = System.Drawing.Color.Transparent;
            this.picStatus.Location = new System.Drawing.Point(99, 347);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(45, 18);
            this.picStatus.TabIndex = 22;
            this.picStatus.TabStop = false;
            this.picStatus.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStatus_Click);
            this.picStatus.MouseLeave += new System.EventHandler(this.Pic_Leave);
            this.picStatus.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Pic_Move);
            // 
            // picAutoLoginCheck
            // 
            this.picAutoLoginCheck.BackColor = System.Drawing.Color.Transparent;
            this.picAutoLoginCheck.Location = new System.Drawing.Point(142, 385);
            this.picAutoLoginCheck.Name = "picAutoLoginCheck";
            this.picAutoLoginCheck.Size = new System.Drawing.Size(14, 14);
            this.picAutoLoginCheck.TabIndex = 0;
            this.picAutoLoginCheck.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picAutoLoginCheck_Click);
            // 
            // picPwdCheck
            // 
            this.picPwdCheck.BackColor = System.Drawing.Color.Transparent;
            this.picPwdCheck.Location = new System.Drawing.Point(34, 385);
            this.picPwdCheck.Name = "picPwdCheck";
            this.picPwdCheck.Size = new System.Drawing.Size(14, 14);
            this.picPwdCheck.TabIndex = 0;
            this.picPwdCheck.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picPwdCheck_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(34, 350);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 52;
            this.label1.Text = "登录状态：";
            // 
            // lblRegist
            // 
            this.lblRegist.AutoSize = true;
            this.lblRegist.BackColor = System.Drawing.Color.Transparent;
            this.lblRegist.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblRegist.ForeColor = System.Drawing.Color.Black;
            this.lblRegist.Location = new System.Drawing.Point(52, 542);
            this.lblRegist.Name = "lblRegist";
            this.lblRegist.Size = new System.Drawing.Size(53, 12);
            this.lblRegist.TabIndex = 8;
            this.lblRegist.Text = "用户注册";
            this.lblRegist.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Regist_Click);
            this.lblRegist.MouseLeave += new System.EventHandler(this.Lbl_Leave);
            this.lblRegist.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Lbl_Move);
            // 
            // lblPwdGeted
            // 
            this.lblPwdGeted.AutoSize = true;
            this.lblPwdGeted.BackColor = System.Drawing.Color.Transparent;
            this.lblPwdGeted.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPwdGeted.ForeColor = System.Drawing.Color.Black;
            this.lblPwdGeted.Location = new System.Drawing.Point(194, 542);
            this.lblPwdGeted.Name = "lblPwdGeted";
            this.lblPwdGeted.Size = new System.Drawing.Size(53, 12);
            this.lblPwdGeted.TabIndex = 9;
            this.lblPwdGeted.Text = "找回密码";
            this.lblPwdGeted.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PwdGet_Click);
            this.lblPwdGeted.MouseLeave += new System.EventHandler(this.Lbl_Leave);
            this.lblPwdGeted.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Lbl_Move);
            // 
            // lblNetSet
            // 
            this.lblNetSet.AutoSize = true;
            this.lblNetSet.BackColor = System.Drawing.Color.Transparent;
            this.lblNetSet.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNetSet.ForeColor = System.Drawing.Color.Black;
            this.lblNetSet.Location = new System.Drawing.Point(51, 567);
            this.lblNetSet.Name = "lblNetSet";
            this.lblNetSet.Size = new System.Drawing.Size(53, 12);
            this.lblNetSet.TabIndex = 10;
            this.lblNetSet.Text = "网络设置";
            this.lblNetSet.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblNetSet_Click);
            this.lblNetSet.MouseLeave += new System.EventHandler(this.Lbl_Leave);
            this.lblNetSet.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Lbl_Move);
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.BackColor = System.Drawing.Color.Transparent;
            this.lblHelp.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblHelp.ForeColor = System.Drawing.Color.Black;
            this.lblHelp.Location = new System.Drawing.Point(193, 567);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(53, 12);
            this.lblHelp.TabIndex = 11;
            this.lblHelp.Text = "使用帮助";
            this.lblHelp.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblHelp_Click);
            this.lblHelp.MouseLeave += new System.EventHandler(this.Lbl_Leave);
            this.lblHelp.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Lbl_Move);
            // 
            // picOffLine
            // 
            this.picOffLine.BackColor = System.Drawing.Color.Transparent;
            this.picOffLine.Location = new System.Drawing.Point(98, 484);
            this.picOffLine.Name = "picOffLine";
            this.picOffLine.Size = new System.Drawing.Size(14, 14);
            this.picOffLine.TabIndex = 20;
            this.picOffLine.TabStop = false;
            this.picOffLine.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picOffLine_Click);
            // 
            // lblOffEnter
            // 
            this.lblOffEnter.ActiveLinkColor = System.Drawing.Color.Black;
            this.lblOffEnter.AutoSize = true;
            this.lblOffEnter.BackColor = System.Drawing.Color.Transparent;
            this.lblOffEnter.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOffEnter.ForeColor = System.Drawing.Color.Black;
            this.lblOffEnter.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lblOffEnter.LinkColor = System.Drawing.Color.Black;
            this.lblOffEnter.Location = new System.Drawing.Point(117, 484);
            this.lblOffEnter.Name = "lblOffEnter";
            this.lblOffEnter.Size = new System.Drawing.Size(53, 12);
            this.lblOffEnter.TabIndex = 7;
            this.lblOffEnter.TabStop = true;
            this.lblOffEnter.Text = USER_NOPASSWORD_MODE;
            this.lblOffEnter.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picOffLine_Click);
            // 
            // loginButton
            // 
            this.loginButton.BackColor = System.Drawing.Color.Transparent;
            this.loginButton.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("loginButton.BackImg")));
            this.loginButton.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.loginButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.loginButton.Location = new System.Drawing.Point(88, 440);
            this.loginButton.Name = "loginButton";
            this.loginButton.Size = new System.Drawing.Size(95, 26);
            this.loginButton.TabIndex = 6;
            this.loginButton.Text = "登 录";
            this.loginButton.UseVisualStyleBackColor = false;
            this.loginButton.Click += new System.EventHandler(this.LoginButton_Click);
            // 
            // LoginPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.loginButton);
            this.Controls.Add(this.palPassword);
            this.Controls.Add(this.lblAccount);
            this.Controls.Add(this.lblPwd);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.lblNetSet);
            this.Controls.Add(this.lblPwdGeted);
            this.Controls.Add(this.lblRegist);
            this.Controls.Add(this.lblOffEnter);
            this.Controls.Add(this.lblRemPwd);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblAutoLogin);
            this.Controls.Add(this.picTipGetPwd);
            this.Controls.Add(this.picTipSet);
            this.Controls.Add(this.picTipRegist);
            this.Controls.Add(this.picTipHelp);
            this.Controls.Add(this.picStatus);
            this.Controls.Add(this.picAutoLoginCheck);
            this.Controls.Add(this.picOffLine);
            this.Controls.Add(this.picPwdCheck);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "LoginPanel";
            this.Size = new System.Drawing.Size(280, 612);
            this.Load += new System.EventHandler(this.LoginPanel_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.LoginPanel_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LoginPanel_MouseDown);
            this.palPassword.ResumeLayout(false);
            this.palPassword.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTipGetPwd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTipSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTipRegist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTipHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOffLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
