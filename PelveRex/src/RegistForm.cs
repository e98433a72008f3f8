/*
 * Registers a new account with the phone number, a validation code sent to that phone by SMS and
 * a password. SetParent ties the form to the login panel, whose CLoginHelper sends the requests
 * through Common_s.SendPacketToRegServer and reports the replies through its SetRegForm_* events.
 * The registration server closes the link after each reply, so ConnectRegServer opens a fresh one
 * through RegistProcess before every request. While a code is awaited the button counts down
 * from the helper's one-second ticks. A successful registration closes the form; the login
 * panel's helper then saves the account and shows RegistSucessForm. PwdChangeForm is this form
 * with another code request type and request.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using LoginBusiness;
using MelsaRia.VallaZaForm;
using MelsaRia.VallaZaControl.VallaZaButton;
using MelsaRia.VallaZaControl.VallaZaTextBox;
using PelveRex.userControl;

namespace PelveRex
{
    public class RegistForm : VallaZaBaseForm
    {
        /// <summary>
        /// 获取验证码请求类型: 100注册
        /// </summary>
        protected byte valCodeFlag = 100;
        /// <summary>
        /// 等待验证码回复的最长秒数
        /// </summary>
        private const int VALCODE_WAIT_SECONDS = 60;

        private Panel plClient;
        private Label lbPhone;
        private VallaZaTextBox tbPhone;
        private VallaZaButton btnGetValCode;
        private Label lbValCode;
        private VallaZaTextBox tbValCode;
        protected Label lbPwd;
        private VallaZaTextBox tbPwd;
        private Label lbPwdAgain;
        private VallaZaTextBox tbPwdAgain;
        private Label lbErrorTip;
        protected VallaZaButton btnRegist;
        private VallaZaButton btnCancel;

        protected LoginPanel parent_ = null;
        protected CLoginHelper helper_ = null;
        private int _waitSeconds = 0;
        /// <summary>
        /// True from sending the registration until its reply, so that a success reported through
        /// the after-get-code event (reply 101) is read as the registration result.
        /// </summary>
        private bool _isRegisting = false;

        /// <summary>
        /// Only the initial value of the login panel's field; a working form is built with the
        /// sender and then given the panel through SetParent.
        /// </summary>
        public RegistForm()
        {
            InitializeComponent();
        }

        public RegistForm(SendPacketToChatServer sendPacketToRegServer)
        {
            InitializeComponent();

            this.SetCenterScreen();
            this.SetUnableMaxForm();
            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.BackColor = Common_s.formBackColor;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            this.FormClosed += new FormClosedEventHandler(RegistForm_FormClosed);
        }

        public void SetParent(LoginPanel parent)
        {
            parent_ = parent;
            helper_ = parent.GetLoginHelper();
            helper_.SetRegForm_AfterGetValDe += new CLoginHelper.SetRegForm_AfterGetValDeleg(AfterGetValCode);
            helper_.SetRegForm_AfterGetReaultDe += new CLoginHelper.SetRegForm_AfterGetResultDeleg(AfterGetResult);
            helper_.ValCodeEvent += new CLoginHelper.ValCodeDelegate(ValCodeTick);
            Common_s.CurrRegistForm = this;
        }

        private void InitializeComponent()
        {
            this.plClient = new System.Windows.Forms.Panel();
            this.lbPhone = new System.Windows.Forms.Label();
            this.tbPhone = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.btnGetValCode = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.lbValCode = new System.Windows.Forms.Label();
            this.tbValCode = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.lbPwd = new System.Windows.Forms.Label();
            this.tbPwd = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.lbPwdAgain = new System.Windows.Forms.Label();
            this.tbPwdAgain = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.lbErrorTip = new System.Windows.Forms.Label();
            this.btnRegist = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.btnCancel = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.plClient.SuspendLayout();
            this.SuspendLayout();
            // 
            // plClient
            // 
            this.plClient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.plClient.Controls.Add(this.lbPhone);
            this.plClient.Controls.Add(this.tbPhone);
            this.plClient.Controls.Add(this.btnGetValCode);
            this.plClient.Controls.Add(this.lbValCode);
            this.plClient.Controls.Add(this.tbValCode);
            this.plClient.Controls.Add(this.lbPwd);
            this.plClient.Controls.Add(this.tbPwd);
            this.plClient.Controls.Add(this.lbPwdAgain);
            this.plClient.Controls.Add(this.tbPwdAgain);
            this.plClient.Controls.Add(this.lbErrorTip);
            this.plClient.Controls.Add(this.btnRegist);
            this.plClient.Controls.Add(this.btnCancel);
            this.plClient.Location = new System.Drawing.Point(1, 31);
            this.plClient.Name = "plClient";
            this.plClient.Size = new System.Drawing.Size(358, 286);
            this.plClient.TabIndex = 0;
            // 
            // lbPhone
            // 
            this.lbPhone.AutoSize = true;
            this.lbPhone.Location = new System.Drawing.Point(30, 20);
            this.lbPhone.Name = "lbPhone";
            this.lbPhone.Text = "手机号码";
            // 
            // tbPhone
            // 
            this.tbPhone.IfNumOnly = true;
            this.tbPhone.Location = new System.Drawing.Point(30, 38);
            this.tbPhone.MaxLength = 11;
            this.tbPhone.Name = "tbPhone";
            this.tbPhone.Size = new System.Drawing.Size(180, 25);
            this.tbPhone.TabIndex = 0;
            // 
            // btnGetValCode
            // 
            this.btnGetValCode.BackColor = System.Drawing.Color.Transparent;
            this.btnGetValCode.Location = new System.Drawing.Point(220, 38);
            this.btnGetValCode.Name = "btnGetValCode";
            this.btnGetValCode.Size = new System.Drawing.Size(105, 25);
            this.btnGetValCode.TabIndex = 1;
            this.btnGetValCode.Text = "获取验证码";
            this.btnGetValCode.UseVisualStyleBackColor = false;
            this.btnGetValCode.Click += new System.EventHandler(this.btnGetValCode_Click);
            // 
            // lbValCode
            // 
            this.lbValCode.AutoSize = true;
            this.lbValCode.Location = new System.Drawing.Point(30, 72);
            this.lbValCode.Name = "lbValCode";
            this.lbValCode.Text = "短信验证码";
            // 
            // tbValCode
            // 
            this.tbValCode.Location = new System.Drawing.Point(30, 90);
            this.tbValCode.MaxLength = 10;
            this.tbValCode.Name = "tbValCode";
            this.tbValCode.Size = new System.Drawing.Size(180, 25);
            this.tbValCode.TabIndex = 2;
            // 
            // lbPwd
            // 
            this.lbPwd.AutoSize = true;
            this.lbPwd.Location = new System.Drawing.Point(30, 124);
            this.lbPwd.Name = "lbPwd";
            this.lbPwd.Text = "密码(" + Common_s.PasswordCharacterMinLength + "-" + Common_s.PasswordCharacterMaxLength + "个字符)";
            // 
            // tbPwd
            // 
            this.tbPwd.IsPass = true;
            this.tbPwd.Location = new System.Drawing.Point(30, 142);
            this.tbPwd.MaxLength = Common_s.PasswordCharacterMaxLength;
            this.tbPwd.Name = "tbPwd";
            this.tbPwd.PassChar = '*';
            this.tbPwd.Size = new System.Drawing.Size(180, 25);
            this.tbPwd.TabIndex = 3;
            // 
            // lbPwdAgain
            // 
            this.lbPwdAgain.AutoSize = true;
            this.lbPwdAgain.Location = new System.Drawing.Point(30, 176);
            this.lbPwdAgain.Name = "lbPwdAgain";
            this.lbPwdAgain.Text = "确认密码";
            // 
            // tbPwdAgain
            // 
            this.tbPwdAgain.IsPass = true;
            this.tbPwdAgain.Location = new System.Drawing.Point(30, 194);
            this.tbPwdAgain.MaxLength = Common_s.PasswordCharacterMaxLength;
            this.tbPwdAgain.Name = "tbPwdAgain";
            this.tbPwdAgain.PassChar = '*';
            this.tbPwdAgain.Size = new System.Drawing.Size(180, 25);
            this.tbPwdAgain.TabIndex = 4;
            // 
            // lbErrorTip
            // 
            this.lbErrorTip.ForeColor = System.Drawing.Color.Red;
            this.lbErrorTip.Location = new System.Drawing.Point(30, 226);
            this.lbErrorTip.Name = "lbErrorTip";
            this.lbErrorTip.Size = new System.Drawing.Size(300, 16);
            // 
            // btnRegist
            // 
            this.btnRegist.BackColor = System.Drawing.Color.Transparent;
            this.btnRegist.Location = new System.Drawing.Point(160, 250);
            this.btnRegist.Name = "btnRegist";
            this.btnRegist.Size = new System.Drawing.Size(75, 23);
            this.btnRegist.TabIndex = 5;
            this.btnRegist.Text = "注册";
            this.btnRegist.UseVisualStyleBackColor = false;
            this.btnRegist.Click += new System.EventHandler(this.btnRegist_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.Location = new System.Drawing.Point(250, 250);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // RegistForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 320);
            this.Controls.Add(this.plClient);
            this.Name = "RegistForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "注册瑞聊账号";
            this.plClient.ResumeLayout(false);
            this.plClient.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Opens a new link to the registration server unless one is still up; the login panel's
        /// helper reads the replies. Returns false, after a tip, when no link can be made.
        /// </summary>
        internal static bool ConnectRegServer(LoginPanel parent)
        {
            if (Common_s.SendPacketToRegServer != null && Common_s.SendPacketToRegServer.ChatServerSocket != null)
            {
                return true;
            }
            IPEndPoint regServer = parent.RegServerIp;
            if (regServer == null)
            {
                regServer = new IPEndPoint(Dns.GetHostAddresses(Common_s.regServerIp)[0], Common_s.regServerPort);
            }
            new RegistProcess(regServer, parent, parent.ParForm).StartRegistThread();
            if (Common_s.ConnRegServerSucc_ != 1)
            {
                VallaZaExceptionTipForm tip = new VallaZaExceptionTipForm("无法连接服务器，请稍后再试。");
                tip.ShowDialog();
                return false;
            }
            return true;
        }

        private void btnGetValCode_Click(object sender, EventArgs e)
        {
            string phone = tbPhone.text.Trim();
            if (!Common_s.CheckIsPhoneNum(phone))
            {
                lbErrorTip.Text = "请输入正确的手机号码。";
                return;
            }
            lbErrorTip.Text = string.Empty;
            if (!ConnectRegServer(parent_))
            {
                return;
            }
            btnGetValCode.Enabled = false;
            _waitSeconds = VALCODE_WAIT_SECONDS;
            helper_.Finished = false;
            helper_.SetValCodeTimer();
            helper_.GetValCode(phone, valCodeFlag);
        }

        /// <summary>
        /// The first failed check is shown in the tip label and nothing is sent.
        /// </summary>
        private void btnRegist_Click(object sender, EventArgs e)
        {
            string phone = tbPhone.text.Trim();
            string error = string.Empty;
            if (!Common_s.CheckIsPhoneNum(phone))
            {
                error = "请输入正确的手机号码。";
            }
            else if (string.IsNullOrWhiteSpace(tbValCode.text))
            {
                error = "请输入短信验证码。";
            }
            else if (tbPwd.text.Length < Common_s.PasswordCharacterMinLength || tbPwd.text.Length > Common_s.PasswordCharacterMaxLength)
            {
                error = "密码由" + Common_s.PasswordCharacterMinLength + "-" + Common_s.PasswordCharacterMaxLength + "个字符组成。";
            }
            else if (tbPwd.text != tbPwdAgain.text)
            {
                error = "两次输入的密码不一致。";
            }
            lbErrorTip.Text = error;
            if (error != string.Empty || !ConnectRegServer(parent_))
            {
                return;
            }

            LoginParamer param = new LoginParamer();
            param.Phone = phone;
            param.Password = tbPwd.text;
            param.ValCode = tbValCode.text.Trim();
            btnRegist.Enabled = false;
            Send(param);
        }

        protected virtual void Send(LoginParamer param)
        {
            _isRegisting = true;
            helper_.Regist(param);
        }

        protected void ValCodeTick()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CLoginHelper.ValCodeDelegate(ValCodeTick));
                return;
            }
            _waitSeconds--;
            if (_waitSeconds > 0)
            {
                btnGetValCode.Text = "重新获取(" + _waitSeconds + ")";
            }
            else
            {
                // 超时无回复: 允许重新获取
                helper_.KillTimer();
                helper_.CloseRegServerSocket();
                btnGetValCode.Text = "重新获取验证码";
                btnGetValCode.Enabled = true;
            }
        }

        /// <summary>
        /// Answer to the code request, or, while a registration is pending, its success (101).
        /// </summary>
        protected void AfterGetValCode(bool blSucc)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CLoginHelper.SetRegForm_AfterGetValDeleg(AfterGetValCode), blSucc);
                return;
            }
            if (_isRegisting && blSucc)
            {
                _isRegisting = false;
                this.Close();
                return;
            }
            btnGetValCode.Text = "重新获取验证码";
            btnGetValCode.Enabled = true;
            if (blSucc)
            {
                tbValCode.Focus();
            }
        }

        protected void AfterGetResult(bool blSucc)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CLoginHelper.SetRegForm_AfterGetResultDeleg(AfterGetResult), blSucc);
                return;
            }
            _isRegisting = false;
            if (blSucc)
            {
                this.Close();
                return;
            }
            tbValCode.text = string.Empty;
            btnRegist.Enabled = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void RegistForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (helper_ != null)
            {
                helper_.SetRegForm_AfterGetValDe -= new CLoginHelper.SetRegForm_AfterGetValDeleg(AfterGetValCode);
                helper_.SetRegForm_AfterGetReaultDe -= new CLoginHelper.SetRegForm_AfterGetResultDeleg(AfterGetResult);
                helper_.ValCodeEvent -= new CLoginHelper.ValCodeDelegate(ValCodeTick);
                helper_.KillTimer();
            }
            if (Common_s.CurrRegistForm == this)
            {
                Common_s.CurrRegistForm = null;
            }
        }
    }
}
