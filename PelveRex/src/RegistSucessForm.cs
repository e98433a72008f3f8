/*
 * Tells the user that registration succeeded and shows the new account (the phone number and the
 * account number the server gave). "立即登录" puts the account and password into the login panel
 * it was built with; "确定" only closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LoginBusiness;
using MelsaRia.VallaZaForm;
using MelsaRia.VallaZaControl.VallaZaButton;
using PelveRex.userControl;

namespace PelveRex
{
    public class RegistSucessForm : VallaZaBaseForm
    {
        private Label lbTitle;
        private Label lbAccount;
        private VallaZaButton btnLogin;
        private VallaZaButton btnOk;

        private LoginPanel parent_ = null;
        private LoginParamer param_ = null;

        public RegistSucessForm(LoginPanel parent)
        {
            InitializeComponent();
            this.SetCenterScreen();
            this.SetUnableMaxForm();
            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.BackColor = Common_s.formBackColor;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            parent_ = parent;
            // The helper's parameter holds the registered phone, password and the new account.
            param_ = parent.GetLoginHelper().LoginParam;
            if (param_ != null)
            {
                lbAccount.Text = "您的账号：" + param_.Phone + "（" + param_.Account + "）";
            }
            btnLogin.Enabled = (param_ != null);
        }

        private void InitializeComponent()
        {
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbAccount = new System.Windows.Forms.Label();
            this.btnLogin = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.btnOk = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
            this.lbTitle.Location = new System.Drawing.Point(30, 50);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Text = "恭喜您，注册成功！";
            // 
            // lbAccount
            // 
            this.lbAccount.AutoSize = true;
            this.lbAccount.BackColor = System.Drawing.Color.Transparent;
            this.lbAccount.Location = new System.Drawing.Point(30, 80);
            this.lbAccount.Name = "lbAccount";
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = System.Drawing.Color.Transparent;
            this.btnLogin.Location = new System.Drawing.Point(130, 120);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(75, 23);
            this.btnLogin.TabIndex = 0;
            this.btnLogin.Text = "立即登录";
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.Location = new System.Drawing.Point(220, 120);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // RegistSucessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 160);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lbAccount);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.btnOk);
            this.Name = "RegistSucessForm";
            this.ShowInTaskbar = false;
            this.Text = "注册成功";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            param_.BRember = true;
            parent_.FillText(param_);
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
