/*
 * Drives the client side of login, phone registration and password reset. Regist, ForgetPwd and
 * GetValCode send requests through Common_s.SendPacketToRegServer, while QueryImsiRegist and
 * LoginServer use the chat-server sender given to the constructor. Each request method stores its
 * LoginParamer in paramer_ so that reply handling can update it. Replies enter through
 * ParasePacket, which handles registration success itself and passes generic success or failure
 * packets to OperatePacket. OperatePacket matches the reply to the packet that was sent, shows a
 * dialog, raises the form events and closes the registration socket. A one-second timer raises
 * ValCodeEvent while a code is awaited.
 */
using System.Collections;
using System.Runtime.InteropServices;
using PelveRex;
using PelbeRia;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LoginBusiness
{
    public class CLoginHelper
    {
        //登录快捷键背景
        public const string LOGIN_DOWN_MENU = "image/chat/send_hock.png";

        /// <summary>
        /// 输入框失去焦点的图片名称
        /// </summary>
        public const string TEXT_UNMOVE_PNG = "image/Login/TextUnMove.png";
        /// <summary>
        /// 输入框获取焦点的图片名称
        /// </summary>
        public const string TEXT_MOVE_PNG = "image/Login/TextMove.png";

        /// <summary>
        /// 按钮鼠标移除图片名称
        /// </summary>
        public const string BTN_MIN_MOVE_PNG = "image/Login/MinMove.png";
        /// <summary>
        /// 按钮鼠标移上图片名称
        /// </summary>
        public const string BTN_MIN_UNMOVE_PNG = "image/Login/Min.png";
        /// <summary>
        /// 关闭按钮图片名称
        /// </summary>
        public const string BTN_CLOSE_UNMOVE_PNG = "image/Login/Close.png";

        /// <summary>
        /// 选中图片名称
        /// </summary>
        public const string CHECK_PNG = "image/Login/Check.png";
        /// <summary>
        /// 未选中图片名称
        /// </summary>
        public const string UNCHECK_PNG = "image/Login/UnCheck.png";

        public const string MENU_ONLINE_PNG = "image/Login/OnLine.png";
        public const string MENU_HIDE_PNG = "image/Login/Hide.png";
        public const string MENU_DOWNLINE_PNG = "image/Login/offLine.png";

        /// <summary>
        /// Each status has a pair of names, the MOVE one and the plain one, which suit the hover
        /// and unhover arguments of SetControlImage.
        /// </summary>
        public const string LOGIN_STATUS_ONLINE_MOVE_IMAGE = "image/Login/BtnOnLine.png";
        public const string LOGIN_STATUS_ONLINE_IMAGE = "image/Login/BtnNoMoveOnLine.png";
        public const string LOGIN_STATUS_HIDE_MOVE_IMAGE = "image/Login/BtnHide.png";
        public const string LOGIN_STATUS_HIDE_IMAGE = "image/Login/BtnNoMoveHide.png";
        public const string LOGIN_STATUS_OFFLINE_MOVE_IMAGE = "image/Login/BtnoffLine.png";
        public const string LOGIN_STATUS_OFFLINE_IMAGE = "image/Login/BtnNoMoveOffline.png";

        /// <summary>
        /// 网络设置输入框失去焦点的图片名称
        /// </summary>
        public const string NET_TEXT_UNMOVE_PNG = "Image/Login/NetSetUnMove.png";
        /// <summary>
        /// 网络设置输入框获取焦点的图片名称
        /// </summary>
        public const string NET_TEXT_MOVE_PNG = "Image/Login/NetSetMove.png";

        public const string BTN_NORMAL_MOVE = "Image/Login/BtnMove.png";
        public const string BTN_NORMAL_NOMOVE = "Image/Login/BtnNoMove.png";
        public const string BTN_NORMAL_CLICK = "Image/Login/BtnClick.png";

        public const string BTN_LOGIN_NORMAL_MOVE = "Image/Login/BtnLoginMove.png";
        public const string BTN_LOGIN_NORMAL_NOMOVE = "Image/Login/BtnLoginNoMove.png";
        public delegate void UpdateUserList(ArrayList arrList);
        public delegate void ValCodeDelegate();
        public delegate void ValCodeResultDelegate();

        /// <summary>
        /// These bool delegates carry the reply's outcome to the open registration or password
        /// form, where false means the request failed.
        /// </summary>
        public delegate void SetRegForm_AfterGetValDeleg(bool blSucc);

        public delegate void SetRegForm_AfterGetResultDeleg(bool blSucc);

        public delegate void SetPwdGetForm_AfterGetValDeleg(bool blSucc);

        public delegate void SetPwdGetForm_AfterGetResultDeleg(bool blSucc);

        /// <summary>
        /// This is a native export called with the cdecl convention. Under the default marshalling
        /// the string goes out as ANSI text, and the int comes back unchanged.
        /// </summary>
        [DllImport("Encry.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLinkEncryCode(string str);

        /// <summary>
        /// OffLine is 99, not 3, so code that converts numbers to this enum cannot assume the
        /// values are contiguous.
        /// </summary>
        public enum LoginStatus
        { 
            /// <summary>
        /// 未注册、用户名异常(解决异常后才有此状态)
        /// </summary>
         UnRegist = 0,
            /// <summary>
            /// 在线
            /// </summary>
            OnLine = 1,
            /// <summary>
            /// 隐身
            /// </summary>
            Hide = 2,
            /// <summary>
            /// 离线
            /// </summary>
           OffLine = 99 
        }
        /// <summary>
        /// ValCodeEvent is raised from System.Threading.Timer callbacks on thread-pool threads, so
        /// handlers that touch controls must marshal to the UI thread.
        /// </summary>
        public event ValCodeDelegate ValCodeEvent;
        public event ValCodeResultDelegate ValCodeResultEvent;
        public event UpdateUserList UpdateUserListEvent;

        /// <summary>
        /// These are raised only when Common_s.CurrRegistForm exists and is Created, so the
        /// registration form receives results only while it is up.
        /// </summary>
        public event SetRegForm_AfterGetValDeleg SetRegForm_AfterGetValDe;
        public event SetRegForm_AfterGetResultDeleg SetRegForm_AfterGetReaultDe;

        /// <summary>
        /// The same Created check on Common_s.CurrGetPwdForm guards these password-reset events.
        /// </summary>
        public event SetPwdGetForm_AfterGetValDeleg SetPwdGetForm_AfterGetVal;

        public event SetPwdGetForm_AfterGetResultDeleg SetPwdGetForm_AfterGetResult;

        private string phone_ = string.Empty;
        public string Phone
        {
            get { return phone_; }
            set
            {
                // An empty string is ignored and the previous number stays, but null passes this
                // check and is stored.
                if (value != string.Empty)
                {
                    phone_ = value;
                }
            }
        }
        private string imsi_ = string.Empty;
        public string IMSI
        {
            get { return imsi_; }
            set
            {
                // As with Phone, empty input keeps the old IMSI.
                if (value != string.Empty)
                {
                    imsi_ = value;
                }
            }
        }
        private uint id_ = 0;
        public uint ID
        {
            get { return id_; }
            set { id_ = value; }
        }

        /// <summary>
        /// This starts true, and OperatePacket sets it back to true when the verification-code
        /// reply arrives. volatile makes other threads read the current value rather than a cached
        /// one.
        /// </summary>
        private volatile bool finished_ = true;
        public bool Finished
        {
            get { return finished_; }
            set { finished_ = value; }
        }

        /// <summary>
        /// Each message sits at the index of the return code it describes, so code 4 gives the
        /// wrong-code text. A code below 0 or above 8 has no entry.
        /// </summary>
        private string[] ErrorCode = { 
                                       "操作失败",//0
                                       "操作成功",//1
                                       "手机号码已经存在",//2
                                       "手机号码不存在",//3
                                       "验证码错误",//4
                                       "获取验证码错误",//5
                                       "密码更新失败",//6
                                       "达到验证码最大限制",//7
                                       "密码错误"//8
                                   };

        /// <summary>
        /// This is shared between requests and replies. Regist, ForgetPwd and LoginServer store
        /// their parameter here, and the reply handling writes Account and Level into it or blanks
        /// its Password, so a reply acts on whichever parameter was stored last.
        /// </summary>
        LoginParamer paramer_ = null;
        public LoginParamer LoginParam
        {
            get { return paramer_; }
            set { paramer_ = value; }
        }

        private SendPacketToChatServer _sendPacketToChatServer;
        /// <summary>
        /// This sender is used by QueryImsiRegist and LoginServer.
        /// </summary>
        public CLoginHelper(SendPacketToChatServer sendPacketToChatServer)
        {
            _sendPacketToChatServer = sendPacketToChatServer;
        }

        /// <summary>
        /// Regist, GetValCode, ForgetPwd and CloseRegServerSocket all go through
        /// Common_s.SendPacketToRegServer rather than this property.
        /// </summary>
        private SendPacketToChatServer _sendPacketToRegServer;
        public SendPacketToChatServer SendPacketToRegServer
        {
            get { return _sendPacketToRegServer; }
            set { _sendPacketToRegServer = value; }
        }
        /// <summary>
        /// 用户注册操作
        /// </summary>
        /// <param name="loginParamer"></param>
        public void Regist(LoginParamer loginParamer)
        {
            paramer_ = loginParamer;
            // With no registration-server sender the request is skipped without any reply or
            // event.
            if (Common_s.SendPacketToRegServer != null)
            {
                // The password comes from paramer_, which was just set to loginParamer, so both
                // arguments come from the same parameter. The fourth argument is sent empty.
                Common_s.SendPacketToRegServer.sendPacketRegister(loginParamer.Phone,
                                                                   paramer_.Password,
                                                                   loginParamer.ValCode, "");
            }
        }
        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <param name="strPhone">手机号码</param>
        /// <param name="flag">请求类型:100注册|则请求（包括重新请求），900忘记密码|则请求，其他值为参数错误（包括重新请求）</param>
        public void GetValCode(string strPhone, byte flag)
        {
            if (Common_s.SendPacketToRegServer != null)
            {
                Common_s.SendPacketToRegServer.sendPacketGetValCode(strPhone, flag);
            }
        }
        /// <summary>
        /// 用户密码忘记操作
        /// </summary>
        /// <param name="loginParamer"></param>
        public void ForgetPwd(LoginParamer loginParamer)
        {
            paramer_ = loginParamer;
            if (Common_s.SendPacketToRegServer != null)
            {
                Common_s.SendPacketToRegServer.sendPacketForgetPwd(loginParamer.Phone,
                                                                   paramer_.Password,
                                                                    loginParamer.ValCode);
            }
        }

        /// <summary>
        /// 通信登陆，查询是否注册
        /// </summary>
        public void QueryImsiRegist()
        {
            // imsi_ is sent as stored, so an IMSI that was never set goes out as an empty string.
            _sendPacketToChatServer.sendIMSIRegist(imsi_);
        }
        /// <summary>
        /// 登陆操作
        /// </summary>
        /// <param name="loginParamer"></param>
        public void LoginServer(LoginParamer loginParamer)
        {
            paramer_ = loginParamer;
            // Only Phone and Account are sent; the password is not part of this packet.
            _sendPacketToChatServer.sendPacketLoginInit(loginParamer.Phone, loginParamer.Account);
        }

        public void SetControlImage(Control control, bool bHover, bool bClick,
                                    string strHover, string strClick, string strUnHover)
        {
            string strImageName = string.Empty;
            // Hover takes precedence over click. With bHover and bClick both true the hover image
            // is used, and the click image is used only when the control is not hovered.
            if (bHover)
            {
                strImageName = strHover;
            }
            else
            {
                if (bClick)
                {
                    strImageName = strClick;
                }
                else
                {
                    strImageName = strUnHover;
                }
            }
            // The image is fetched on every call, and the previous BackgroundImage is replaced
            // without being disposed here.
            Image image = TorraTixImage.getImage(strImageName);
            control.BackgroundImage = image;
        }

        public void SetControlImage(Control control, bool bHover,
                                    string strHover, string strUnHover)
        {
            string strImageName = string.Empty;
            if (bHover)
            {
                strImageName = strHover;
            }
            else
            {
                strImageName = strUnHover;
            }
            Image image = TorraTixImage.getImage(strImageName);
            control.BackgroundImage = image;
        }

        public void SetControlImage(Control control, bool bHover,
                                    string strHover, string strUnHover, bool enable)
        {
            // Enabled is set first, so a disabled control still gets whichever image bHover
            // selects.
            control.Enabled = enable;
            string strImageName = string.Empty;
            if (bHover)
            {
                strImageName = strHover;
            }
            else
            {
                strImageName = strUnHover;
            }
            Image image = TorraTixImage.getImage(strImageName);
            control.BackgroundImage = image;
        }

        private string GetMd5(string strPwd)
        {
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // Encoding.Default is the system ANSI code page, so the same non-ASCII password can
            // give different bytes on different machines. The 16-byte hash becomes 32 uppercase
            // hex characters once the dashes are removed.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(strPwd);
            byte[] hashValue = md5.ComputeHash(bytes);
            string strHex = BitConverter.ToString(hashValue).Replace("-", "");
            return strHex;
        }

        /// <summary>
        /// 解析报文
        /// </summary>
        /// <param name="form"></param>
        /// <param name="packetRecv"></param>
        /// <param name="sendPacketList"></param>
        public void ParasePacket(Form1 form,
                                    CFusionPacket packetRecv,
                                    Hashtable sendPacketList)
        {
            //注册成功
            if (packetRecv.PacketType == 101)
            {
                // Field 1 is taken as the new account number and field 2 as the level. They go
                // into paramer_, which must still be the object stored by Regist, and are written
                // to the config before the socket is closed.
                int iAccount = packetRecv.GetField(1).GetIntVal();
                byte level = packetRecv.GetField(2).GetByteVal();

                paramer_.Account = iAccount;
                paramer_.Level = level;
                CLoginConfig.GetIntance().WriteFile(paramer_);
                CloseRegServerSocket();
                Console.WriteLine("断开与注册服务器的连接---");
                form.RegistResultHandle(iAccount);
                form.CallTipFormShow();
                if (Common_s.CurrRegistForm != null)
                {
                    if (Common_s.CurrRegistForm.Created)
                    {
                        // Registration success raises the after-get-code event with true, not the
                        // after-result event.
                        SetRegForm_AfterGetValDe(true);
                    }
                }
            }

            //登陆操作
            if (packetRecv.PacketType == Common.PACKET_OK)
            {//成功
                // Types 1 and 0 are generic replies, and OperatePacket finds out which request
                // they answer from the transaction id.
                OperatePacket(form, packetRecv, sendPacketList,true);
            }

            if (packetRecv.PacketType == Common.PACKET_ERROR)
            {//失败
                OperatePacket(form, packetRecv, sendPacketList, false);
            }
          
        }


        /// <summary>
        /// 对得到的数据进行分析
        /// </summary>
        /// <param name="packetRecv"></param>
        /// <param name="bSuccessed"></param>
        public void OperatePacket(Form1 form, CFusionPacket packetRecv,
                                  Hashtable sendPacketList,
                                  bool bSuccessed)
        {
            short tranId = packetRecv.TranId;
            // Hashtable keys compare by type as well as value, so the table must hold boxed short
            // keys. An int key with the same value would not match, and the reply would be
            // ignored.
            CFusionPacket packetSend = (CFusionPacket)sendPacketList[tranId];
            if (packetSend != null)
            {
                short commandId = packetSend.PacketType;
                // The entry is removed on first match, so a duplicate reply, or one with an
                // unknown id, does nothing.
                sendPacketList.Remove(tranId);
                // iRtn defaults to NORMAL_ERROR and is replaced by field 1 whenever the reply
                // carries one.
                int iRtn = Convert.ToInt32(Common_s.RetunCode.NORMAL_ERROR);
                CFusionField fieldErrCode = packetRecv.GetField(1);
                if (fieldErrCode != null)
                {
                    iRtn = fieldErrCode.GetIntVal();
                }
                //获取验证码返回
                if (commandId == 102)
                {
                    // The code request is marked done and the timer stopped before the dialog,
                    // because ShowDialog blocks until the user closes it.
                    finished_ = true;
                    KillTimer();
                    OnValCodeResult();
                    if (bSuccessed)
                    {
                        VallaZaExceptionTipForm frm = new VallaZaExceptionTipForm("验证码短信已发出，请注意查收!");
                        frm.ShowDialog();
                    }
                    else
                    {
                        VallaZaExceptionTipForm frm = new VallaZaExceptionTipForm(Common_s.HandleErrorReturnString(iRtn));
                        frm.ShowDialog();
                    }
                    // Both forms are checked separately, so if both are open each receives the
                    // result.
                    if (Common_s.CurrRegistForm != null)
                    {
                        if (Common_s.CurrRegistForm.Created)
                        {
                            SetRegForm_AfterGetValDe(bSuccessed);
                        }
                    }
                    if (Common_s.CurrGetPwdForm != null)
                    {
                        if (Common_s.CurrGetPwdForm.Created)
                        {
                            SetPwdGetForm_AfterGetVal(bSuccessed);
                        }
                    }
                    // This reads the socket's endpoint, so it must run before CloseRegServerSocket
                    // sets the socket to null.
                    Console.WriteLine("断开与注册服务器的连接--- " + Common_s.SendPacketToRegServer.ChatServerSocket.LocalEndPoint.ToString());
                    CloseRegServerSocket();
                }

                //登陆操作
                if (commandId == 202)
                {//失败
                    // Command 202 is acted on only when it fails; a successful reply to it does
                    // nothing here.
                    if (!bSuccessed)
                    {
                        form.CallLoginResult(iRtn, false);
                    }
                }

                //密码忘记
                if (commandId == 904)
                {
                    // The handler shows its modal dialog and raises its event before the
                    // registration socket is closed.
                    PwdGetResult(iRtn, bSuccessed);
                    CloseRegServerSocket();
                }
                //新帐集注册
                if ((commandId == 100))
                {
                    GetResult(iRtn, bSuccessed);
                    CloseRegServerSocket();
                }
                // Command 200 hands both outcomes to the form.
                if (commandId == 200)
                {
                    form.CallLoginResult(iRtn, bSuccessed);
                }
            }
        }

       
        /// <summary>
        /// 修改密码返回的结果
        /// </summary>
        /// <param name="iRtn"></param>
        /// <param name="bSuccessed"></param>
        private void PwdGetResult(int iRtn, bool bSuccessed)
        {
            if (bSuccessed)
            {
                //此处需要修改帐户关于密码的信息
                LoginParamer par = paramer_;
                par.Password = "";
                CLoginConfig.GetIntance().UpdatePassword(par);
                // The account number is passed as text, and false turns auto-login off for that
                // phone and account.
                CLoginConfig.GetIntance().UpdateAutoLogin(par.Phone, par.Account.ToString(), false);
                //更新帐户信息
                ArrayList arrList = CLoginConfig.GetIntance().ReadFile();
                // The user list is read and pushed to listeners after the password and auto-login
                // updates above, so listeners receive the updated data.
                OnUpdateUserListEvent(arrList);

                VallaZaExceptionTipForm frm = new VallaZaExceptionTipForm("密码修改成功。");
                frm.ShowDialog();
                SetPwdGetForm_AfterGetResult(true);//调用在PwdGetForm中的方法
            }
            else
            {
                VallaZaExceptionTipForm frm = new VallaZaExceptionTipForm(Common_s.HandleErrorReturnString(iRtn) + "。请重新获取验证码。");
                frm.ShowDialog();
                SetPwdGetForm_AfterGetResult(false);//调用在PwdGetForm中的方法
            }

        }

        private void GetResult(int iRtn, bool bSuccessed)
        {
            if (bSuccessed)
            {
                // Success always shows the message for return code 1, whatever iRtn holds.
                VallaZaConfirmForm frm = new VallaZaConfirmForm(Common_s.HandleErrorReturnString(1));
                frm.ShowDialog();
                SetRegForm_AfterGetReaultDe(true);//调用在RegistForm中的方法
            }
            else
            {
                VallaZaConfirmForm frm = new VallaZaConfirmForm(
                                     Common_s.HandleErrorReturnString(iRtn)
                                     + "。请重新获取验证码。");
                frm.ShowDialog();
                SetRegForm_AfterGetReaultDe(false);//调用在RegistForm中的方法
            }

        }

        private System.Threading.Timer timer_;
        /// <summary>
        /// 获取验证码的定时器
        /// </summary>
        public void SetValCodeTimer()
        {
            // The first tick comes after 1000 ms and then one every 1000 ms until KillTimer
            // disposes the timer.
            timer_ = new System.Threading.Timer(
                new System.Threading.TimerCallback(ValCodeCallback), null, 1000, 1000);
        }
        /// <summary>
        /// 获取验证码的定时器的代理函数
        /// </summary>
        /// <param name="state"></param>
        public void ValCodeCallback(object state)
        {
            if (ValCodeEvent != null)
            {
                ValCodeEvent();
            }
        }
        /// <summary>
        /// 获取验证码定时器的销毁
        /// </summary>
        public void KillTimer()
        {
            // The null check covers a code reply that arrives when no timer was ever started.
            if (timer_ != null)
            {
                timer_.Dispose();
                timer_ = null;
            }
        }
        /// <summary>
        /// 定时器是否启动
        /// </summary>
        /// <returns>True 启动，False 没有启动</returns>
        public bool GetTimerIfRunning()
        {
            if (timer_ != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 获取验证码的结果的回调函数
        /// </summary>
        private void OnValCodeResult()
        {
            if (ValCodeResultEvent != null)
            {
                ValCodeResultEvent();
            }
        }
        /// <summary>
        /// 修改密码成功后更新主窗口的用户列表中的数据的回调函数
        /// </summary>
        /// <param name="arrList"></param>
        private void OnUpdateUserListEvent(ArrayList arrList)
        {
            if (UpdateUserListEvent != null)
            {
                UpdateUserListEvent(arrList);
            }
        }

        public void CloseRegServerSocket()
        {
            if (Common_s.SendPacketToRegServer != null)
            {
                if (Common_s.SendPacketToRegServer.ChatServerSocket != null)
                {
                    // Disconnect(false) ends the connection without allowing the socket to be
                    // reused, and Close then releases it. The field is set to null even if it
                    // already was, so later calls find no socket.
                    Common_s.SendPacketToRegServer.ChatServerSocket.Disconnect(false);
                    Common_s.SendPacketToRegServer.ChatServerSocket.Close();
                }
                Common_s.SendPacketToRegServer.ChatServerSocket = null;
            }
        }
    }

    
}
