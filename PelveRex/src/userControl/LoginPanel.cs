/*
 * Runs the login panel. The constructor builds the account combo box, subscribes to CLoginHelper's
 * user-list event and loads the INI settings, and the Load handler paints the checkbox and status
 * images. Three booleans hold the user's choices: pwdcheck_ for remember-password, patlogin_ for
 * auto-login and offcheck_ for offline entry. Every handler that flips one of them repaints its
 * control through helper_.SetControlImage. A login starts in doLoginAction, which either enters
 * offline or validates the input into the shared param. It then goes through doLogin and Login to
 * helper_.LoginServer, steered by the parent form's connection flags. Saved accounts arrive
 * through UserList, and two custom window messages select or delete one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;
using ComboxEx;
using CommonLib;
using LoginBusiness;
using MelsaRia.RealComControl.RealComButton;
using MelsaRia.RealComControl.RealComContextMenu;

namespace PelveRex.userControl
{
    /// <summary>
    /// A user control hosted by Form1; much of its work is reading and setting the parent's flags
    /// and calling the parent's methods, so the order of those calls matters.
    /// </summary>
    public partial class LoginPanel : CloudRealUserControl
    {
        public const int USER = 0x0400;
        /// <summary>
        /// Custom message IDs are built on the Windows WM_USER base 0x0400, so WM_SELECTACCOUNT is
        /// 0x0465 (1125) and WM_DELACCOUNT is 0x0466 (1126); DefWndProc dispatches on exactly these
        /// two values.
        /// </summary>
        public const int WM_SELECTACCOUNT = USER + 101; //订阅下拉框消息
        public const int WM_DELACCOUNT = USER + 102;        //订阅删除帐号消息

        private const string USER_PASSWORD_MODE = "会员进入";
        /// <summary>
        /// Used as the text of the offline-entry link label in InitializeComponent.
        /// </summary>
        private const string USER_NOPASSWORD_MODE = "离线进入";

        /// <summary>
        /// Texts of the two items in the status menu built by CreateOnlineStateContextMenu.
        /// </summary>
        private const string ON_LINE = "在线";
        private const string OFF_LINE = "隐身";

        /// <summary>
        /// Values for iMode_; Login sets INT_NO_PASSWORD when the parent form reports no
        /// connection.
        /// </summary>
        public const int INT_PASSWORD = 1;
        public const int INT_NO_PASSWORD = 2;

        private IPEndPoint _regServerIp = null;

        /// <summary>
        /// The handlers keep one rule between these flags: turning auto-login on also sets
        /// pwdcheck_, and clearing pwdcheck_ also clears patlogin_, so auto-login is not left on
        /// without remember-password through the mouse handlers.
        /// </summary>
        private bool offcheck_ = false;
        private bool pwdcheck_ = false;
        private bool patlogin_ = false;

        /// <summary>
        /// Replaced by a new RegistForm on every Regist_Click, so this first instance is only the
        /// initial value.
        /// </summary>
        private RegistForm regform_ = new RegistForm();
        private PwdChangeForm pwdform_ = null;

        //2 游客进入 1可以正常进入，2是游客进入，默认1
        private int iMode_ = INT_PASSWORD;
        /// <summary>
        /// Kept as an int so it can be copied to and from LoginParamer.Status; SetLoginStatusPic
        /// coerces any value that is not OnLine or Hide back to OnLine.
        /// </summary>
        private int status_ = Convert.ToInt32(CLoginHelper.LoginStatus.OnLine);
        //3 当前账号列表数据
        private ArrayList list_ = new ArrayList();
        /// <summary>
        /// The one request object that checkLoginInputs fills and helper_.LoginServer sends;
        /// doLoginAction sets it to null for offline entry, and checkLoginInputs recreates it when
        /// it finds null.
        /// </summary>
        private LoginParamer param = new LoginParamer();

        /// <summary>
        /// True once the hover background has been drawn on picStatus, so Pic_Move paints it only
        /// once per hover until Pic_Leave clears the flag.
        /// </summary>
        private bool _blMoveFlag_OnlineState = false;
        private Bitmap _imgInputBk = null;

        /// <summary>
        /// Stays null if the INI file could not be opened; SetInitAccount and FillText then return
        /// before reading the auto-login setting.
        /// </summary>
        private INIClass inic_ = null;
        private RealComContextMenu _onlineStateContextMenu = null;
        public bool isAccountTbGetFocus = false;
        private CloudRealPanel palPassword;
        private TextBox txtPwd;
        //1 登录信息操作类
        private CLoginHelper helper_;
        public TextBox txtAccount;
        private ComboxEx.ComboxEx palAccount;
        private Label lblAccount;
        private Label lblPwd;
        private LinkLabel lblRemPwd;
        private LinkLabel lblAutoLogin;
        private PictureBox picTipGetPwd;
        private PictureBox picTipSet;
        private PictureBox picTipRegist;
        private PictureBox picTipHelp;
        private PictureBox picStatus;
        private CloudRealPanel picAutoLoginCheck;
        public CloudRealPanel picPwdCheck;
        private Label label1;
        private Label lblRegist;
        private Label lblPwdGeted;
        private Label lblNetSet;
        private Label lblHelp;
        private PictureBox picOffLine;
        private LinkLabel lblOffEnter;
        private RealComButton loginButton;
        /// <summary>
        /// Opens the INI configuration file; any exception is caught, a modal error tip is shown,
        /// and inic_ is left as it was (null on first call).
        /// </summary>
        public void SetInic()
        {
            try
            {
                inic_ = new INIClass(Common_s.INICONFIG_FILE_PATH);
            }
            catch
            {
                RealComExceptionTipForm promtForm = new RealComExceptionTipForm("配置文件读取出错！");
                promtForm.ShowDialog();
            }
        }
        //10 获取父窗体类
        private Form1 parForm_;

        /// <summary>
        /// Received from the caller, handed to CLoginHelper, and returned again by
        /// PacketToChatServerObj.
        /// </summary>
        private SendPacketToChatServer _sendPacketToChatServer;

        /// <summary>
        /// The combo box is created and added to Controls before InitializeComponent, so it comes
        /// before the designer controls in the collection. Its right-click event goes to
        /// ShowAccountTextBoxContextMenu. helper_ is created only after the designer controls
        /// exist. The user-list event is subscribed before the INI is loaded.
        /// </summary>
        public LoginPanel(Form1 form, SendPacketToChatServer sendPacketToChatServer)//通过构造函数接收Form1页面
        {
            parForm_ = form;

            palAccount = new ComboxEx.ComboxEx(11);
            this.palAccount.SuspendLayout();
            this.palAccount.BackColor = Color.White;
            this.palAccount.Location = new System.Drawing.Point(34, 225);
            this.palAccount.Name = "palAccount";
            this.palAccount.Size = new System.Drawing.Size(213, 30);
            this.palAccount.TabIndex = 1;
            this.Controls.Add(palAccount);
            this.palAccount.ResumeLayout(false);
            this.palAccount.PerformLayout();

            this.palAccount.Focus();
            this.palAccount.SetTextBoxSelectAll();
            palAccount.TextBoxMouseDownRightHandler += ShowAccountTextBoxContextMenu;

            InitializeComponent();
            // These style flags give double-buffered user painting with support for the
            // transparent background colours set throughout the designer code.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            _sendPacketToChatServer = sendPacketToChatServer;

            //1 引用类初始化
            helper_ = new CLoginHelper(_sendPacketToChatServer);
            list_.Clear();
            // SetUserList checks InvokeRequired itself, so this event may be raised on any thread.
            helper_.UpdateUserListEvent += new CLoginHelper.UpdateUserList(SetUserList);
            SetInic();

            // Hover background that Pic_Move draws stretched over picStatus.
            _imgInputBk = (Bitmap)CloudRealImage.getImage(@"\image\mainform\mood_inputBk_move.png");
        }

        //4 记住密码GroupBox中的checkBox按钮Click事件
        private void picPwdCheck_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            pwdcheck_ = !pwdcheck_;
            helper_.SetControlImage(picPwdCheck, pwdcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");

            // Unchecking remember-password also unchecks auto-login and repaints it; checking it
            // leaves auto-login alone.
            if (!pwdcheck_)
            {
                if (patlogin_)
                {
                    patlogin_ = false;
                    helper_.SetControlImage(picAutoLoginCheck, patlogin_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
                }
            }
        }

        //5 自动登录GroupBox中的checkBox按钮Click事件
        private void picAutoLoginCheck_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            patlogin_ = !patlogin_;
            helper_.SetControlImage(picAutoLoginCheck, patlogin_, @"image/Login/Check.png", @"image/Login/UnCheck.png");

            if (patlogin_)
            {
                pwdcheck_ = patlogin_;
                helper_.SetControlImage(picPwdCheck, pwdcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
            }
        }

        //6 CloudRealUserControl的Load事件
        private void LoginPanel_Load(object sender, EventArgs e)
        {
            palAccount.SetFocus();
            SetStatusText(ON_LINE);
            SetIsVisable(true);
            helper_.SetControlImage(picPwdCheck, pwdcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
            helper_.SetControlImage(picAutoLoginCheck, patlogin_, @"image/Login/Check.png", @"image/Login/UnCheck.png");

            helper_.SetControlImage(picOffLine, offcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");

            SetLoginStatusPic(picStatus, false);
            _onlineStateContextMenu = CreateOnlineStateContextMenu();

            txtPwd.ContextMenu = new ContextMenu(); //用户密码处右键不可用
        }

        //7 txtAccount 控件按下按键时的处理事件
        private void txtAccount_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBoxKeyUp.AllowOnlyNum(e);
        }

        //11 picStatus控件Click事件处理
        private void picStatus_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (_onlineStateContextMenu != null)
            {
                _onlineStateContextMenu.Show(picStatus, new Point(0, picStatus.Height));
            }
        }

        //12 将登录账号列表里第一个账号填充到登录文本框中
        public void SetInitAccount()
        {
            LoginParamer param = (LoginParamer)UserList[0];
            if (param.Phone == string.Empty)
            {
                palAccount.SetText(param.Account.ToString());
                if (param.BRember)
                {
                    txtPwd.Text = param.Password;
                }
            }
            else
            {
                palAccount.SetText(param.Phone);
                if (param.BRember)
                {
                    txtPwd.Text = param.Password;
                }
            }

            // Without an INI file the method returns here, so the checkbox repaint, the status and
            // the auto-login step below are all skipped.
            if (inic_ == null)
                return;
            string s = inic_.IniReadValue("CommonSet", "IfAutoLogin");
            // Only the exact values "0" and "1" change patlogin_; a missing or different value
            // keeps its current state.
            if (s == "0")
            {
                patlogin_ = false;
            }
            else if (s == "1")
            {
                patlogin_ = true;
            }
            // Remember-password follows the saved entry rather than the INI, and both checkboxes
            // are repainted afterwards.
            pwdcheck_ = param.BRember;
            helper_.SetControlImage(picPwdCheck, pwdcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
            helper_.SetControlImage(picAutoLoginCheck, patlogin_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
            status_ = param.Status;
            SetLoginStatusPic(picStatus, false);


            // With auto-login on, loading the first account starts a full login straight away.
            if (patlogin_)
            {
                doLoginAction();
            }
        }



        //13 向下拉框中的账号列表控件中添加本地账号保存信息
        public void AddAccounts()
        {
            for (int i = 0; i <= UserList.Count - 1; i++)
            {
                LoginParamer param = (LoginParamer)UserList[i];
                if (param.Phone == string.Empty)
                {
                    palAccount.AddItem(param.Account.ToString());
                }
                else
                {
                    palAccount.AddItem(param.Phone);
                }
            }
        }

        //14 输入账号时如果在下拉框中有此账号，则相应填充用户名的信息
        public void FillText(LoginParamer param)
        {
            if (param.Phone == string.Empty)
            {
                palAccount.SetText(param.Account.ToString());
            }
            else
            {
                palAccount.SetText(param.Phone.ToString());
            }

            if (param.BRember)
            {
                txtPwd.Text = param.Password;
            }

            if (inic_ == null)
                return;
            string s = inic_.IniReadValue("CommonSet", "IfAutoLogin");
            if (s == "0")
            {
                patlogin_ = false;
            }
            else if (s == "1")
            {
                patlogin_ = true;
            }
            pwdcheck_ = param.BRember;
            helper_.SetControlImage(picPwdCheck, pwdcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
            helper_.SetControlImage(picAutoLoginCheck, patlogin_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
            status_ = param.Status;
            SetLoginStatusPic(picStatus, false);

            if (patlogin_)
            {
                doLoginAction();
            }
        }

        //16 处理下方Label控件的Click事件中的用户注册Label控件Click事件
        private void Regist_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (string.IsNullOrWhiteSpace(Common_s.regServerIp) || (Common_s.regServerPort <= 0))
            {
                RealComExceptionTipForm ExceptionForm = new RealComExceptionTipForm("无法连接服务器，请稍后再试。");
                ExceptionForm.ShowDialog();
                return;
            }

            regform_ = new RegistForm(Common_s.SendPacketToRegServer);
            regform_.SetParent(this);
            regform_.ShowDialog(this);
        }


        //17 处理下方Label控件的Click事件中的找回密码Label控件Click事件
        private void PwdGet_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (string.IsNullOrWhiteSpace(Common_s.regServerIp) || (Common_s.regServerPort <= 0))
            {
                RealComExceptionTipForm ExceptionForm = new RealComExceptionTipForm("无法连接服务器，请稍后再试。");
                ExceptionForm.ShowDialog();
                return;
            }

            pwdform_ = new PwdChangeForm(this);
            pwdform_.ShowDialog(this);
        }

        //18 初始化主窗体Form1
        public void SetFormStep(string strPwd = "")
        {
            parForm_.passWord = strPwd;

            parForm_._formState = 2;
            parForm_.setChangeSkinBtnVisible(true);

            // A maximum size of 0 by 0 means the form has no maximum size in Windows Forms.
            parForm_.MaximumSize = new Size(0, 0);

            //3 开始处理主窗体状态，生成加载界面
            parForm_.drawChatForm();
        }
        //7 
        private void Lbl_Move(object sender, MouseEventArgs e)
        {
            SetMoveColor((Label)sender, true);
            this.Cursor = Cursors.Hand;
        }
        //8 
        private void SetMoveColor(System.Windows.Forms.Label lbl, bool bMove)
        {
            if (bMove)
            {
                lbl.ForeColor = Color.Blue;
            }
            else
            {
                lbl.ForeColor = Color.Black;
            }
        }
        //9
        private void Lbl_Leave(object sender, EventArgs e)
        {
            SetMoveColor((Label)sender, false);
            this.Cursor = Cursors.Arrow;
        }
        //10
        private void Pic_Leave(object sender, EventArgs e)
        {
            // Invalidate makes the PictureBox repaint itself, which replaces the hover drawing
            // that Pic_Move put on top of it.
            PictureBox pb = (PictureBox)sender;
            this._blMoveFlag_OnlineState = false;
            pb.Invalidate();
        }
        //11
        private void Pic_Move(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            // The drawing goes straight onto the control through CreateGraphics rather than the
            // Paint event, so it lasts only until the next repaint. The flag stops it being
            // redrawn on every mouse move.
            if (!_blMoveFlag_OnlineState)
            {
                Graphics g = pb.CreateGraphics();
                Rectangle rf = new Rectangle(0, 0, pb.Width, pb.Height);
                Common_s.DrawRect(g, _imgInputBk, rf, new Rectangle(10, 10, 10, 10));
                _blMoveFlag_OnlineState = true;

                g.Dispose();
                _blMoveFlag_OnlineState = true;
            }
        }
        //12
        private void SetLoginStatusPic(Control control, bool bMove)
        {
            if (status_ == Convert.ToInt32(CLoginHelper.LoginStatus.OnLine))
            {
                helper_.SetControlImage(control, bMove, @"image/Login/BtnOnLine.png",
                                        @"image/Login/BtnNoMoveOnLine.png");
            }
            else if (status_ == Convert.ToInt32(CLoginHelper.LoginStatus.Hide))
            {
                helper_.SetControlImage(control, bMove, @"image/Login/BtnHide.png",
                                        @"image/Login/BtnNoMoveHide.png");
            }
            else
            {
                status_ = Convert.ToInt32(CLoginHelper.LoginStatus.OnLine);
                helper_.SetControlImage(control, bMove, @"image/Login/BtnOnLine.png",
                                        @"image/Login/BtnNoMoveOnLine.png");
            }
        }
        //13 网络设置控件
        private void lblNetSet_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            CommonSetForm commSetForm = new CommonSetForm();
            commSetForm.SetLoginStyle();
            commSetForm.ShowDialog(this);
        }
        //15 登陆面板初始化
        public void SetIsVisable(bool isEnable)
        {
            if (isEnable)
            {
                loginButton.Enabled = true;
            }
            else
            {
                loginButton.Enabled = false;
            }
            picPwdCheck.Enabled = isEnable;
            picAutoLoginCheck.Enabled = isEnable;
            lblRegist.Enabled = isEnable;
            lblPwdGeted.Enabled = isEnable;
            lblNetSet.Enabled = isEnable;
            lblHelp.Enabled = isEnable;

            lblOffEnter.Enabled = isEnable;
        }

        /// <summary>
        /// 检测登录用户输入的账号和密码是否合法
        /// </summary>
        /// <returns></returns>
        private bool checkLoginInputs()
        {
            string strAccount = palAccount.GetText();

            if (strAccount == string.Empty)
            {
                var form = new RealComExceptionTipForm("请输入账号或手机号。");
                form.ShowDialog();
                palAccount.SetFocus();
                return false;
            }

            if (txtPwd.Text == string.Empty)
            {
                var form = new RealComExceptionTipForm("请输入密码。");
                form.ShowDialog();
                txtPwd.Focus();
                return false;
            }

            // An account that is not 11 characters long must be a number that fits an int.
            int iAccount = 0;
            if (strAccount.Length < 3 || strAccount.Length > 11
                || (strAccount.Length != 11 && !int.TryParse(strAccount, out iAccount)))
            {
                var form = new RealComExceptionTipForm("账号不正确,请重新输入。");
                form.ShowDialog();
                ((Control)palAccount).Focus();
                return false;
            }

            if (txtPwd.Text.Length < 6 || txtPwd.Text.Length > 16)
            {
                var form = new RealComExceptionTipForm("密码长度为6-16位，请重新输入。");
                form.ShowDialog();
                txtPwd.Focus();
                return false;
            }
            //检测合法性

            if (param == null)
            {
                param = new LoginParamer();
            }
            // Account is reset to 0 before the branch, so an 11-character entry is sent with the
            // phone only.
            param.Account = 0;

            // Nothing in this method enables the panel again; it stays disabled from here on.
            SetIsVisable(false);

            // Length alone decides the kind: "12345" has 5 characters and becomes Account 12345,
            // while any 11-character text is stored unchanged as Phone.
            if (strAccount.Length.Equals(11))
            {
                param.Phone = strAccount;
            }
            else
            {
                param.Phone = string.Empty;
                param.Account = iAccount;
            }

            param.BRember = pwdcheck_;
            param.Auto = patlogin_;

            param.Password = txtPwd.Text;
            param.Status = status_;
            //这时确定此次登陆请求状态
            parForm_.requestState = status_;
            return true;
        }

        //login
        private void Login()
        {
            if (parForm_.IsConnect)
            {
                parForm_.goToInitForm();
                helper_.LoginServer(param);
            }
            else
            {
                iMode_ = INT_NO_PASSWORD;
                parForm_.SetNoPasswordEnter();
            }
        }

        /// <summary>
        /// Runs validation on the current inputs again, which also disables the panel and refreshes
        /// param. It then replaces the status with loginState and sends the request directly,
        /// without the connection checks that doLoginAction and doLogin make.
        /// </summary>
        public void reConnctServerLogin(int loginState)
        {
            if (!checkLoginInputs())
            {
                return;
            }
            param.Status = loginState;
            parForm_.requestState = param.Status;
            helper_.LoginServer(param);
        }

        private delegate void CloseGetPwdFormDelegate(bool blSucc);

        //16 登陆过程中关闭找回密码窗口
        public void CloseGetPwdForm(bool blSucc)
        {
            if (!InvokeRequired)
            {
                if (blSucc)
                {
                    pwdform_.Close();
                }
            }
        }
        /// <summary>
        /// 生成在线状态切换图片的右键菜单
        /// </summary>
        /// <returns></returns>
        private RealComContextMenu CreateOnlineStateContextMenu()
        {
            var menu = new RealComContextMenu();
            var onlineTSMI = new RealComToolStripMenuItem();
            var hideTSMI = new RealComToolStripMenuItem();
            onlineTSMI.Text = ON_LINE;
            hideTSMI.Text = OFF_LINE;
            onlineTSMI.Image = CloudRealImage.getImage(@"image//Login//OnLine.png");
            hideTSMI.Image = CloudRealImage.getImage(@"image//Login//Hide.png");

            onlineTSMI.Click += onlineItem_Click;
            hideTSMI.Click += hideItem_Click;


            menu.Items.AddRange(new ToolStripItem[] { onlineTSMI, hideTSMI });
            return menu;
        }

        private void onlineItem_Click(object obj, EventArgs e)
        {
            ChangeOnlineState(1);
        }

        private void hideItem_Click(object obj, EventArgs e)
        {
            ChangeOnlineState(2);
        }

        /// <summary>
        /// Stores the raw value and repaints; SetLoginStatusPic turns a value that matches neither
        /// OnLine nor Hide into OnLine.
        /// </summary>
        private void ChangeOnlineState(int state)
        {
            status_ = state;
            SetLoginStatusPic(picStatus, false);
        }

        private delegate void SetNewPasswordDelegate();

        /// <summary>
        /// Replaces list_ on the calling thread, then runs SetNewPassword through Invoke when
        /// needed, because that method touches controls.
        /// </summary>
        private void SetUserList(ArrayList arrList)
        {
            list_ = arrList;

            if (this.InvokeRequired)
            {
                this.Invoke(new SetNewPasswordDelegate(SetNewPassword));
            }
            else
            {
                SetNewPassword();
            }
        }

        /// <summary>
        /// Looks up the typed account in list_. An 11-character text is matched against Phone, and
        /// anything else against Account as text. Every match overwrites the password box, so with
        /// duplicates the last entry wins. With no match or an empty account the box is left
        /// unchanged. The password is copied whether or not BRember is set.
        /// </summary>
        private void SetNewPassword()
        {
            string account = palAccount.GetText();
            if (account != string.Empty)
            {
                if (account.Length == 11)
                {
                    foreach (LoginParamer param in list_)
                    {
                        if (param.Phone == account)
                        {
                            txtPwd.Text = param.Password;
                        }
                    }
                }
                else
                {
                    foreach (LoginParamer param in list_)
                    {
                        if (param.Account.ToString() == account)
                        {
                            txtPwd.Text = param.Password;
                        }
                    }
                }

            }
        }

        public CLoginHelper GetLoginHelper()
        {
            return helper_;
        }

        public SendPacketToChatServer PacketToChatServerObj()
        {
            return _sendPacketToChatServer;
        }

        private void LoginButton_Click(object sender, EventArgs e)
        {
            doLoginAction();
        }

        /// <summary>
        /// doLogin returns at once while this is false; only doLoginAction sets it true in this
        /// panel, after the offline choice or a passed validation.
        /// </summary>
        public bool IsReadyToLogin { get => isReadyToLogin; set => isReadyToLogin = value; }

        private bool isReadyToLogin = false;
        /// <summary>
        /// Entry point for the button, the Enter key and auto-login. Offline entry clears the
        /// chat-server thread flag and closes the socket, ignoring any error. It then sets param to
        /// null in both this panel and helper_ and enters without a password. Member entry
        /// validates the input, marks the panel ready and moves the parent to its init form.
        /// </summary>
        private void doLoginAction()
        {
            if (offcheck_)
            {
                parForm_.isLoginNoPassword = true;
                isReadyToLogin = true;

                parForm_.chatServerThreadOn = false;
                try
                {
                    parForm_.closeChatServerSocket();
                }
                catch
                {

                }

                param = null;
                helper_.LoginParam = null;
                parForm_.SetNoPasswordEnter();
            }
            else
            {
                palAccount.SetFocus();

                if (!checkLoginInputs())
                {
                    return;
                }

                isReadyToLogin = true;

                //解决当点击登陆，隐藏了loginform后，initform中的取消 按钮因url错误，而crash的问题。
                //只有隐藏了loginform后，再添加   取消按钮
                parForm_.loginFormForwdToInitForm();
                // Decision table: mobile connection not finished means no call. Finished with
                // isInitFinish true means doLogin. Finished with neither local connection nor init
                // means a second forward to the init form, then doLogin. Local connection without
                // init means no call here; doLogin is public and still allowed later by
                // isReadyToLogin.
                if (parForm_.isConnectMobileFinish)
                {
                    if (parForm_.IsLocalConnect_ || parForm_.isInitFinish)
                    {
                        if (parForm_.isInitFinish)
                        {
                            doLogin();
                        }
                    }
                    else
                    {
                        parForm_.loginFormForwdToInitForm();
                        doLogin();
                    }
                }
            }
        }

        /// <summary>
        /// Second half of a login. For member entry it refreshes the progress display, asks the
        /// parent to connect and checks IsConnect right after. If still unconnected, it sends the
        /// parent back to the login form and shows a tip that only offline entry is possible. For
        /// offline entry it removes the progress control and enters without a password.
        /// </summary>
        public void doLogin()
        {
            if (!isReadyToLogin)
            {
                return;
            }
            if (!offcheck_)
            {//会员进入
                parForm_.initControl.freshLoginProgress();
                parForm_.challageToConnectChatServer();

                if (parForm_.IsConnect)
                {//马上连接/已经连接
                    Login();
                }
                else
                {
                    parForm_.ThreadReturnToLoginForm();//回退到登陆界面
                    RealComExceptionTipForm noInternetForm = new RealComExceptionTipForm("无法连接服务器，只能以离线模式进入!");
                    noInternetForm.ShowDialog();
                }
            }
            else
            {//离线进入,不可以登录服务器
                //去除进度条控件
                parForm_.threadRemoveControl(parForm_.initControl);//去除进度条界面

                parForm_.SetNoPasswordEnter();
            }
        }

        //16 设置当前状态文本显示内容
        private void SetStatusText(string str)
        {
        }

        //重登录时，需设置为非会员进入方式
        public void changeLoginStateToLogin()
        {
            offcheck_ = false;
            helper_.SetControlImage(picOffLine, offcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
        }

        /// <summary>
        /// Wired to both the offline checkbox and its label; the flag is read only when
        /// doLoginAction or doLogin runs.
        /// </summary>
        private void picOffLine_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            offcheck_ = !offcheck_;
            helper_.SetControlImage(picOffLine, offcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
        }

        public void SetFocus()
        {
            palAccount.SetFocus();
        }

        /// <summary>
        /// Shared by the password and account text boxes; Enter logs in only while the login button
        /// is enabled.
        /// </summary>
        private void Key_Up(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (loginButton.Enabled)
                {
                    doLoginAction();
                }
            }
        }

        //23 帮忙Label控件Click事件，单击打开帮助信息窗口
        private void lblHelp_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            UsingHelpForm helpForm2 = null;

            helpForm2 = (UsingHelpForm)Common_s.IsFormExistByFormName("UsingHelpForm");

            if (helpForm2 != null)
            {
                helpForm2.Activate();

                Common_s.ShowWindow_InStyle(helpForm2.Handle, 1);

            }
            else
            {
                helpForm2 = new UsingHelpForm();
                helpForm2.Show();
            }
        }

        /// <summary>
        /// Intercepts keys only while the parent's _formState is 1 and only for key-down messages
        /// (0x0100). Enter runs doLoginAction and is then still passed to base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (parForm_._formState == 1)
            {// 初始化状态
                // Space toggles the focused link label's flag and is then swallowed by returning
                // true, including in the account box. Only in the password box does it go on to
                // base handling, so a space can be typed there.
                if (msg.Msg == 0x0100 && keyData == Keys.Space)
                {
                    //单击空格键记住密码框
                    if (this.ActiveControl == lblRemPwd)
                    {
                        pwdcheck_ = !pwdcheck_;
                        helper_.SetControlImage(picPwdCheck, pwdcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
                    }
                    if (this.ActiveControl == lblAutoLogin)
                    {
                        // Unlike the mouse handler, Space here sets remember-password equal to the
                        // new auto-login value, so turning auto-login off this way also clears
                        // remember-password.
                        patlogin_ = !patlogin_;
                        helper_.SetControlImage(picAutoLoginCheck, patlogin_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
                        pwdcheck_ = patlogin_;
                        helper_.SetControlImage(picPwdCheck, pwdcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
                    }
                    if (this.ActiveControl == lblOffEnter)
                    {
                        offcheck_ = !offcheck_;
                        helper_.SetControlImage(picOffLine, offcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
                    }
                    if (this.ActiveControl == txtPwd)
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }
                    return true;
                }
                else if (msg.Msg == 0x0100 && keyData == Keys.Enter)
                {
                    //按下回车键
                    doLoginAction();
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        //24 输入框鼠标单击事件中....
        private void LoginPanel_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Any mouse press on the panel background calls RemoveComboxEx on the account box.
        /// </summary>
        private void LoginPanel_MouseDown(object sender, MouseEventArgs e)
        {
            palAccount.RemoveComboxEx();
        }

        private void txtPwd_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marks the three listed control-character codes as handled, so the password box never
            // receives them.
            if (e.KeyChar == 24 || e.KeyChar == 3 || e.KeyChar == 22)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// A new four-item menu is built on every right click and shown at the click point relative
        /// to the sender.
        /// </summary>
        private void ShowAccountTextBoxContextMenu(object sender, MouseEventArgs e)
        {
            var menu = new RealComContextMenu();
            var copyAccountTxtTSMI = new RealComToolStripMenuItem();
            var cutAccountTxtTSMI = new RealComToolStripMenuItem();
            var pasteAccountTxtTSMI = new RealComToolStripMenuItem();
            var selectAllAccountTxtTSMI = new RealComToolStripMenuItem();
            copyAccountTxtTSMI.Text = "复制";
            cutAccountTxtTSMI.Text = "剪切";
            pasteAccountTxtTSMI.Text = "粘贴";
            selectAllAccountTxtTSMI.Text = "全选";
            menu.Items.AddRange(new ToolStripItem[] { copyAccountTxtTSMI, cutAccountTxtTSMI, pasteAccountTxtTSMI, selectAllAccountTxtTSMI });
            ((ToolStripDropDown)menu).Show(sender as Control, e.Location);
        }

        public void SetAccountTextBoxSelectAll()
        {
            this.palAccount.Focus();
            this.palAccount.SetTextBoxSelectAll();
        }

        public void ClearPwdTextBoxAndSetFocus()
        {
            txtPwd.Clear();
            txtPwd.Focus();
        }

        /// <summary>
        /// Sets the tab order to account first, then password, the same values the constructor and
        /// designer assign.
        /// </summary>
        public void SetTabIndex()
        {
            palAccount.TabIndex = 1;
            txtPwd.TabIndex = 2;
        }


        public Form1 ParForm
        {
            get { return parForm_; }
        }

        public int IMode
        {
            set { iMode_ = value; }
        }

        /// <summary>
        /// The setter ignores null, so list_ never becomes null through this property; the getter
        /// returns the live list itself.
        /// </summary>
        public ArrayList UserList
        {
            get { return list_; }
            set
            {
                if (value != null)
                {
                    list_ = value;
                }
            }
        }

        public IPEndPoint RegServerIp { get => _regServerIp; set => _regServerIp = value; }
        public bool Offcheck_ { get => offcheck_; set => offcheck_ = value; }
        public LoginParamer Param { get => param; set => param = value; }

        //自定义窗体过程，处理选择帐号与删除帐号消息
        protected override void DefWndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_SELECTACCOUNT://订阅下拉框消息
                    {
                        // Compares the combo text against both Account as text and Phone of every
                        // saved entry. For each match it loads the password if remembered, or
                        // clears it if not. It then copies remember-password and status and turns
                        // auto-login off, so choosing an account never starts a login.
                        string cmbAccountText = palAccount.GetText();
                        for (int i = 0; i <= UserList.Count - 1; i++)
                        {
                            LoginParamer param = (LoginParamer)UserList[i];
                            if (param.Account.ToString().Equals(cmbAccountText) || param.Phone.Equals(cmbAccountText))
                            {
                                if (param.BRember)
                                {
                                    txtPwd.Text = param.Password;
                                }
                                else
                                {
                                    txtPwd.Text = "";
                                }
                                pwdcheck_ = param.BRember;
                                patlogin_ = false;
                                helper_.SetControlImage(picPwdCheck, pwdcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
                                helper_.SetControlImage(picAutoLoginCheck, patlogin_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
                                status_ = param.Status;
                                SetLoginStatusPic(picStatus, false);
                            }
                        }
                        break;
                    }
                case WM_DELACCOUNT://订阅删除帐号消息
                    {
                        // Nothing changes unless the user confirms in the modal dialog.
                        DeleteUserInfoTipForm deluserform = new DeleteUserInfoTipForm();
                        deluserform.ShowDialog();
                        if (deluserform.IsConfirm)
                        {
                            // LParam is read as an ANSI string holding the account or phone to
                            // remove; the combo item is deleted and the password box and both
                            // checkboxes are cleared.
                            string str = Marshal.PtrToStringAnsi(m.LParam);
                            palAccount.DeleteItemByPhoneNum(str);
                            txtPwd.Text = "";
                            if (patlogin_)
                            {
                                patlogin_ = !patlogin_;
                                helper_.SetControlImage(picAutoLoginCheck, patlogin_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
                            }
                            if (pwdcheck_)
                            {
                                pwdcheck_ = !pwdcheck_;
                                helper_.SetControlImage(picPwdCheck, pwdcheck_, @"image/Login/Check.png", @"image/Login/UnCheck.png");
                            }
                            byte btype = deluserform.Type;
                            // Type 0 removes only the saved config entry of the first match; type
                            // 1 also removes that account's folder.
                            if (btype == 0)
                            {
                                for (int i = 0; i <= UserList.Count - 1; i++)
                                {
                                    LoginParamer param = (LoginParamer)UserList[i];
                                    if (param.Account.ToString().Equals(str) || param.Phone.Equals(str))
                                    {
                                        LoginBusiness.CLoginConfig.GetIntance().DeleteUser(str);
                                        break;
                                    }
                                }
                            }
                            else if (btype == 1)
                            {
                                int iAccount = 0;
                                for (int i = 0; i <= UserList.Count - 1; i++)
                                {
                                    LoginParamer param = (LoginParamer)UserList[i];
                                    if (param.Account.ToString().Equals(str) || param.Phone.Equals(str))
                                    {
                                        iAccount = param.Account;
                                        LoginBusiness.CLoginConfig.GetIntance().DeleteUser(str);
                                        break;
                                    }
                                }
                                // iAccount stays 0 when no entry matched or the match had Account
                                // 0, and then no folder is touched. For Account 12345 the path is
                                // the startup folder plus \Users\12345, and any deletion error is
                                // ignored.
                                if (iAccount != 0)
                                {
                                    string filepath = Application.StartupPath + @"\Users\" + iAccount;
                                    try
                                    {
                                        Common_s.DeleteFolder(filepath);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        deluserform = null;
                        break;
                    }
                default:
                    {
                        base.DefWndProc(ref m);
                        break;
                    }
            }
        }
    }
}
