/*
 * Moves the main window through sign-in: CallLoginResult takes the server's answer, then either
 * rebuilds the contact cache and opens the main view through goToMainForm, or sends the user back
 * to the login panel through loginErrorToDo and ThreadReturnToLoginForm. SetNoPasswordEnter and
 * threadSetNoPasswordEnter open an offline main view instead. The shared field _formState picks
 * tray icons, tooltips and click handling: 1 is the login panel, 2 the main view and 3 the locked
 * state named in the tray texts. Methods that may run off the UI thread call themselves again
 * through Invoke before touching controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using LoginBusiness;
using PelbeRia;
using VallaZaVcard;
using System.Threading;
using MelsaRia.VallaZaForm;
using MelsaRia.VallaZaControl;
using MelsaRia.VallaZaControl.VallaZaContextMenu;

namespace PelveRex
{
    public partial class Form1
    {
        /// <summary>
        /// Takes the login return code and success flag, possibly on a network thread, and calls
        /// itself again on the UI thread, so all the code below runs there. The timeout timer is
        /// stopped first so loginTimeOut cannot fire after an answer has arrived.
        /// </summary>
        public void CallLoginResult(int iRtn, bool isSuccessed)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LoginResult(CallLoginResult), new object[] { iRtn, isSuccessed });
            }
            else
            {
                //停止登录等待计时器
                loginTimeOutTimer.Stop();

                // Set even on failure, to record that an answer came back; the code and flag are
                // kept in _iRtn and _isSuccessed, and ThreadReturnToLoginForm resets all three.
                isLoginSuccessed = true;
                _iRtn = iRtn;
                _isSuccessed = isSuccessed;
                if (isSuccessed)
                {
                    // A cache left from an earlier account closes its database connection before a
                    // new ContactCacheLogic is opened for this account, so only one cache
                    // connection is held at a time.
                    if(_contactCacheLogic != null)
                        _contactCacheLogic.CloseDBConnection();
                    _contactCacheLogic = new ContactCacheLogic(this.loginPanel.GetLoginHelper().LoginParam.Account.ToString());


                    // Keeps the password from the login parameters. Clearing
                    // forcedDownLineByServer lets freshCurNotifyIcon change the tray icon again.
                    passWord = loginPanel.GetLoginHelper().LoginParam.Password;
                    forcedDownLineByServer = false;
                    // Cache work runs once per sign-in. When contacts are already initialised, the
                    // cache is checked for new contacts on a thread and rewritten from
                    // HtVCardString before the main view opens. Otherwise contacts are reloaded on
                    // a thread and the main view is not opened in this branch. The flag is then
                    // cleared, so a later successful result goes straight to goToMainForm.
                    if (isNeedToReadWriteCache)
                    {
                        if (isInitFinish)
                        {
                            StartThread_GetNewContactFromCache();
                            SaveContactCache(HtVCardString);
                            goToMainForm();
                        }
                        else
                        {
                            // Contacts left from an earlier load are removed from both list panels
                            // and every lookup table before the reload, so they are not doubled;
                            // htVcards is the one tested because the tables hold the same count.
                            if (htVcards.Count > 0)//3个数目一直，故选htVcards
                            {
                                contactlistPanel.threadInitContact();
                                localContactlistPanel.threadInitContact();
                                htFirstLetterVcards.Clear();
                                firstLetterArrayList.Clear();
                                htVcards.Clear();
                                _htPhoneNumVcards.Clear();
                                htLocalityList.Clear();
                            }

                            GetContacts_ArrayList_Thread();
                        }
                        isNeedToReadWriteCache = false;
                    }
                    else
                    {
                        goToMainForm();
                    }



                    // Builds the RegisterHotKey modifier mask from the text of the capture hot
                    // key: Ctrl or Control adds 0x0002, Shift adds 0x0004 and Alt adds 0x0001. For
                    // example, a hot key whose text holds Ctrl and Shift gives 0x0006. It is
                    // registered under id 100 on this window's handle, together with
                    // Common_s.OtherKey.
                    string shotCutsCombineKeyString = Common_s.CurrCaptureScreenHotKey.ToString();
                    int shotCutsCombineKey = 0;
                    if (shotCutsCombineKeyString.Contains("Ctrl") || shotCutsCombineKeyString.Contains("Control"))
                    {
                        shotCutsCombineKey |= 0x0002;
                    }
                    if (shotCutsCombineKeyString.Contains("Shift"))
                    {
                        shotCutsCombineKey |= 0x0004;
                    }
                    if (shotCutsCombineKeyString.Contains("Alt"))
                    {
                        shotCutsCombineKey |= 0x0001;
                    }
                    bool f = RegisterHotKey(this.Handle, 100, shotCutsCombineKey, (int)Common_s.OtherKey);
                }
                else
                {
                    // On failure, loginErrorToDo picks the message from the return code and
                    // returns to the login panel.
                    loginErrorToDo(_iRtn);
                }

            }
        }

        /// <summary>
        /// Lets a thread that reads the cache open the main view; the call moves to the UI thread
        /// because goToMainForm adds and removes controls.
        /// </summary>
        public void ReadCacheByThreadToMianForm()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callReadCacheByThreadToMianForm(ReadCacheByThreadToMianForm));
            }
            else
            {
                goToMainForm();
            }
        }

        /// <summary>
        /// 在联系人界面初始化(身份验证成功)后，如有更新联系人(历史联系人)，需弹出对话框，点击按钮，清空
        /// 还有一种可能：用户输入移动密码随便点击了个出手机登陆的界面，这样不会进initForm，但是要弹出tip
        /// </summary>
        public void ReadCacheOver_WithMobileConn(ArrayList list = null)
        {
            // The dialog is modal, so HandleType is read only after the user closes it. A value of
            // 1 sends create-contact packets to the phone through sendPacketToMobileServer, 2 does
            // nothing, and any other value marks new contacts to be written to the cache. The
            // finished flag is set in every case, including a null or empty list, so it is true
            // whether or not the dialog was shown.
            if (this.InvokeRequired)
            {
                this.Invoke(new ReadCacheOver_WithMobileConnDelegate(ReadCacheOver_WithMobileConn), new object[] { list });
            }
            else
            {
                if (list != null && list.Count>0)
                {
                    ShowNewContactFromCacheForm waitTipdialog = new ShowNewContactFromCacheForm(list);
                    waitTipdialog.ShowDialog();
                    if (waitTipdialog.HandleType == 1)
                    {
                        //从手机添加
                        ArrayList arrContact = waitTipdialog.GetSelectedContacts();
                        for (int i = 0; i < arrContact.Count; i++)
                        {
                            sendPacketToMobileServer.sendCreateContactPacket((arrContact[i] as ContactCacheObj).VCardContact);
                        }
                    }
                    else if (waitTipdialog.HandleType == 2)
                    {
                        //暂不添加
                    }
                    else
                    {
                        Common_s.IsNeedWriteNewConToNewCache = true;
                    }
                }

                Common_s.IsReadCacheToGetNewConFinished = true;
            }
        }

        /// <summary>
        /// Only PASSWORD_ERROR gets the forgotten-password dialog and then a cleared, focused
        /// password box. Any other code is turned into text by Common_s.HandleErrorReturnString and
        /// shown after the prefix 登录失败. Both branches return to the login panel before the modal
        /// dialog opens, so the dialog shows over the login view.
        /// </summary>
        public void loginErrorToDo(int returnCode)
        {
            if (returnCode == Convert.ToInt32(Common_s.RetunCode.PASSWORD_ERROR))
            {
                ThreadReturnToLoginForm();
                PasswordForgetTipForm passwordForget = new PasswordForgetTipForm(loginPanel);
                passwordForget.ShowDialog();
                loginPanel.ClearPwdTextBoxAndSetFocus();
            }
            else
            {
                string exceptionInfo = Common_s.HandleErrorReturnString(returnCode);
                ThreadReturnToLoginForm();
                VallaZaExceptionTipForm rt = new VallaZaExceptionTipForm("登录失败。" + exceptionInfo + "。");
                rt.ShowDialog();
            }
        }

        /// <summary>
        /// Only starts the login timeout timer. CallLoginResult stops it when an answer arrives,
        /// and loginTimeOut handles the case where none does.
        /// </summary>
        public void goToInitForm()
        {
            loginTimeOutTimer.Start();
        }

        /// <summary>
        /// 登录超时
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void loginTimeOut(Object source, System.Timers.ElapsedEventArgs e)
        {
            // Stops the timer first so the notice is raised once. ShowDialog blocks, so the return
            // to the login panel happens after the user closes the notice.
            loginTimeOutTimer.Stop();
            VallaZaExceptionTipForm rt = new VallaZaExceptionTipForm("登录服务器超时，请重试");
            rt.ShowDialog();
            ThreadReturnToLoginForm();
        }

        /*控件添加删除等操作需要跨线程，如果改写，需要单一进程操作，很复杂*/
        private void goToMainForm()
        {
            // Removes the initialisation view if it is still shown. drawChatForm runs only when
            // _formState is not already 2, so calling this again does not rebuild the main view.
            if (this.Controls.Contains(initControl))
            {
                threadRemoveControl(initControl);
            }

            if (_formState != 2)//normal
            {
                _formState = 2;
                //登录成功后弹出主界面
                setChangeSkinBtnVisible(true);
                drawChatForm();
            }
            // A non-empty status text from the login parameters is shown in the top control; a
            // null or empty one leaves it unchanged.
            if (this.loginPanel.GetLoginHelper().LoginParam.StrHeart_ != null && this.loginPanel.GetLoginHelper().LoginParam.StrHeart_ != "")
            {
                top.ThreadSetHeart(this.loginPanel.GetLoginHelper().LoginParam.StrHeart_);
            }

            //初始化在线状态
            top.SetCtrlState_ByOnlineState(myPhoneNumber, onlineState);

            top.setNumberLabelText(_myName, myPhoneNumber);
            if (top != null)
            {
                top.LoadHead(this.loginPanel.GetLoginHelper().LoginParam.HeadType);
            }

            // With _formState now 2, the tray icon follows onlineState, and the tray menu switches
            // to the online-state menu.
            freshCurNotifyIcon();

            this.notifyIcon.ContextMenuStrip = onlineStateMenuStrip;

            // The bar list is requested only when the user has joined at least one bar.
            if (Common_s.CurrUser_JoinBarSum > 0)
            {
                this.sendPacketToChatServer.SendPacket_GetBarList(Common_s.CurrUserId);
            }

            //查询自己的联系人里有没有无限人
            ArrayList mobileNumberList = new ArrayList();
            // Collects the phone number of each contact whose number is exactly 11 characters
            // long, so a 12-character number is skipped. All of them go in one query to the chat
            // server, and the query is sent with an empty array when no contact qualifies.
            foreach (DictionaryEntry d in htVcards)
            {
                vCard card = d.Value as vCard;
                string mobileNumber = "";
                mobileNumber = PelbeRia.Common.getPhoneNumberFromVcard(card);

                if (mobileNumber.Length == 11)
                {
                    mobileNumberList.Add(mobileNumber);
                }
            }

            string[] mobileNumbers = new string[mobileNumberList.Count];
            for (int i = 0; i < mobileNumberList.Count; i++)
            {
                mobileNumbers[i] = (string)mobileNumberList[i];
            }

            sendPacketToChatServer.sendPacketQueryIsReal(mobileNumbers, true);

            //开启发心跳包的定时器
            packetTimer_.SetPingPacketTimer();

            // The local contact panel is reset on every entry into the main view.
            ResetLocalContactPanel();

            // Always true here, since _formState was set to 2 above. IfOntop and IfAutoHide are
            // read from the INI file and only the value 1 turns them on; an IfOntop other than 1
            // leaves TopMost as it was.
            if (_formState == 2)
            {
                INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
                String strCtrl = ini.IniReadValue("CommonSet", "IfOntop");
                if (strCtrl == "1")
                {
                    this.TopMost = true;
                    IsMostTop = TopMost;
                }
                String strAhide = ini.IniReadValue("CommonSet", "IfAutoHide");
                if (strAhide == "1")
                    AllowAppressHide = true;
                else
                    AllowAppressHide = false;

                FormHideDeleg += new FormHideDelegate(formHide);
                FormShowDeleg += new FormShowDelegate(formShow);


                // The battery timer is created only once and ticks every 20000 ms, which is 20 s.
                if (_getBatteryTimer == null)
                {
                    _getBatteryTimer = new System.Windows.Forms.Timer();
                    _getBatteryTimer.Interval = 20000;
                    _getBatteryTimer.Tick += new EventHandler(_getBatteryTimer_Tick);
                    _getBatteryTimer.Start();
                }
            }


            ////近期联系人
            if (!this.recentlyControlPanel.IsInitRecentlyControl)
            {
                if (loginPanel != null && loginPanel.GetLoginHelper() != null)
                {
                    string cur_phonenum = loginPanel.GetLoginHelper().LoginParam.Account.ToString();
                    recentlyControlPanel.GetRecentlyInfoFromDB(cur_phonenum);
                    recentlyControlPanel.drawContacts();
                }
            }
        }

        private void _getBatteryTimer_Tick(object sender, EventArgs e)
        {
            // Asks the phone for its device base info only while it is connected locally; a tick
            // with no connection does nothing.
            if (this.isLocalConnect_)
            {
                this.sendPacketToMobileServer.sendPacket_GetDeviceBaseInfo();
                System.Diagnostics.Debug.Print("获取电量-----");
            }
        }

        //初始化登录面板，
        private void InitLoginPanel()
        {
            this.Controls.Add(this.loginPanel);
            SetLoginPanel();
        }

        //设置登录面板背景，输入框，头空间图片
        private void SetLoginPanel()
        {
            // Loads the saved accounts from CLoginConfig. A null or empty list leaves the login
            // panel without accounts; otherwise the accounts are added and a starting account is
            // selected.
            CLoginHelper HelperInfo = loginPanel.GetLoginHelper();
            ArrayList arrPersonaid = CLoginConfig.GetIntance().ReadFile();

            if (arrPersonaid == null)
            {
            }
            else if (arrPersonaid.Count > 0)
            {
                loginPanel.UserList = arrPersonaid;
                loginPanel.AddAccounts();

                loginPanel.SetInitAccount();
            }
        }


        //Notify 闪烁事件
        private void timer_Tick(object sender, EventArgs e)
        {
            // Each tick swaps the tray icon between iconOnline and iconFlash, and iconType
            // remembers which one is showing. Flashing happens only in state 2 and only when both
            // icons are loaded; notifyIcon_MouseClick stops the timer once no message windows are
            // queued. Any exception is swallowed, so one bad tick does not stop the timer.
            try
            {
                if (iconOnline != null && iconFlash != null)
                {
                    if (_formState == 2)
                    {
                        if (iconType == 1)
                        {
                            notifyIcon.Icon = iconFlash;
                            iconType = 2;
                        }
                        else
                        {
                            notifyIcon.Icon = iconOnline;
                            iconType = 1;
                        }
                    }
                }
            }
            catch (Exception )
            {

            }
        }

        //Notify左键单击事件
        private void notifyIcon_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 服务器強制下线后弹出提示窗口
        /// </summary>
        private void PopUpForcedDownLineTipBox()
        {
            // Places the notice at the bottom-right of the primary working area, just below its
            // visible edge. It then moves the notice up one pixel per step until its whole height
            // is in view.
            ForcedDownLineTipForm tipForm = new ForcedDownLineTipForm();
            Point p = new Point(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width
            - tipForm.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);

            tipForm.Location = p;
            tipForm.Show();
            for (int i = 0; i <= tipForm.Height; i++)
            {
                tipForm.Location = new Point(p.X, p.Y - i);
            }

            //界面返回true时是再次登录
            if (tipForm.IfLogin())
            {

            }
        }

        /// <summary>
        /// 手机断开时弹出窗口
        /// </summary>
        private void PopUpDeviceDisconnectTipBox()
        {
            // Uses the same slide-up placement as the forced-offline notice.
            DeviceDisconTipForm tipForm = new DeviceDisconTipForm();
            Point p = new Point(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - tipForm.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
            tipForm.PointToScreen(p);
            tipForm.Location = p;
            tipForm.Show();
            for (int i = 0; i <= tipForm.Height; i++)
            {
                tipForm.Location = new Point(p.X, p.Y - i);
            }
        }

        /// <summary>
        /// 当好友上线时出现的弹出框
        /// </summary>
        private void PopUpOnlineTipBox(string userName, int userId, string PhoneNumber)
        {
            // Uses the same slide-up placement; the friend's name is set as the notice text before
            // the notice is shown.
            OnlineTipForm tipForm = new OnlineTipForm(this, userName, userId, PhoneNumber);
            Point p = new Point(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - tipForm.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
            tipForm.PointToScreen(p);
            tipForm.Location = p;
            tipForm.SetContent(userName);
            tipForm.Show();
            for (int i = 0; i <= tipForm.Height; i++)
            {
                tipForm.Location = new Point(p.X, p.Y - i);
            }
        }

        /// <summary>
        /// Runs on the UI thread and creates a new TipForm with its bottom edge on the bottom of
        /// the working area at the right side, then sets its message label. The form is not shown
        /// here. It is kept in frmConnectMobileShowWarning so PopUpConnectMobileMessageBox can
        /// update it instead of making another.
        /// </summary>
        public void CallTipConnectMobileFormShow(string text)
        {
            if (this.InvokeRequired)
            {

                this.Invoke(new TipFormConnectMobileShow(CallTipConnectMobileFormShow), new object[] { text });

            }
            else
            {
                frmConnectMobileShowWarning = new TipForm(false, true);
                Point p = new Point(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - frmConnectMobileShowWarning.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
                frmConnectMobileShowWarning.PointToScreen(p);
                frmConnectMobileShowWarning.Location = new Point(p.X, p.Y - frmConnectMobileShowWarning.Height);
                frmConnectMobileShowWarning.label2.Text = text;
            }
        }

        /// <summary>
        /// 连接本地设备变化时；更新Label内容，不再弹出另一个窗体
        /// </summary>
        /// <param name="msgContent"></param>
        public void PopUpConnectMobileMessageBox(string msgContent)
        {
            // A new warning form is built when none exists or its label is empty; otherwise only
            // the text of the existing form is changed.
            if (frmConnectMobileShowWarning == null)
            {
                this.CallTipConnectMobileFormShow(msgContent);
            }
            else
            {
                if (frmConnectMobileShowWarning.label2.Text.Equals(""))
                {
                    this.CallTipConnectMobileFormShow(msgContent);
                }
                else
                {
                    frmConnectMobileShowWarning.CallTipFormChangeText(msgContent);
                }
            }
        }

        //双击图标事件
        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 图标实时变化的方法
        /// </summary>
        public void freshCurNotifyIcon()
        {
            // Nothing changes while the user is forced offline by the server. In state 2 each
            // online state has its own icon, Offline and NoLogin share iconDownLine, and other
            // values leave the icon as it is. In state 3 only lock icons are used: Online and Hide
            // give iconLockOnline, and anything else gives iconLockOffline. State 1 always shows
            // iconDownLine.
            if (this.InvokeRequired)
            {
                // Mono redraws the tray icon on the window's thread: an icon set from another
                // thread (the chat server's answer to a state change) raced that redraw and lost it.
                this.Invoke(new MethodInvoker(freshCurNotifyIcon));
                return;
            }
            if (forcedDownLineByServer)
            {
            }
            else
            {
                if (_formState == 2)
                {
                    switch (onlineState)
                    {
                        case (int)Common_s.OnlineState.Offline:
                            notifyIcon.Icon = iconDownLine;
                            break;

                        case (int)Common_s.OnlineState.Online:
                            notifyIcon.Icon = iconOnline;
                            break;

                        case (int)Common_s.OnlineState.Hide:
                            notifyIcon.Icon = iconHideState;
                            break;

                        case (int)Common_s.OnlineState.Away:
                            notifyIcon.Icon = iconLeaveState;
                            break;
                        case (int)Common_s.OnlineState.NoLogin:
                            notifyIcon.Icon = iconDownLine;
                            break;
                    }
                }
                else if (_formState == 3)
                {
                    switch (onlineState)
                    {
                        case (int)Common_s.OnlineState.Offline:
                            notifyIcon.Icon = iconLockOffline;
                            break;
                        case (int)Common_s.OnlineState.Online:
                            notifyIcon.Icon = iconLockOnline;
                            break;
                        case (int)Common_s.OnlineState.Hide:
                            notifyIcon.Icon = iconLockOnline;
                            break;
                        case (int)Common_s.OnlineState.NoLogin:
                            notifyIcon.Icon = iconLockOffline;
                            break;
                        default:
                            notifyIcon.Icon = iconLockOffline;
                            break;
                    }
                }
                else if (_formState == 1)
                {
                    notifyIcon.Icon = iconDownLine;
                }
            }
        }

        /// <summary>
        /// 示图标菜单中的退出事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Exit_Click(object sender, EventArgs e)
        {
            // The logout packet is sent only when the chat connection is up and the user is logged
            // in. The tray icon is disposed in every case so it does not stay in the tray after
            // Close.
            if (sendPacketToChatServer != null && 
                sendPacketToChatServer.IsChatServerConnect
                && onlineState != (int)Common_s.OnlineState.NoLogin)
            {
                this.sendPacketToChatServer.sendLogOutRequestPacket();
            }

            //无论是否发送退出包；最终要释放图标占用
            if (Common_s.MAINFORM != null && Common_s.MAINFORM.NotifyIcon != null)
            {
                Common_s.MAINFORM.NotifyIcon.Dispose();
            }

            this.Close();
        }
        
        //鼠标移过图标
        private void notifyIcon_MouseMove(object sender, MouseEventArgs e)
        {
            // Sets the tooltip per state: the product name on the login panel, the phone number or
            // an offline note in the main view, and a locked note in state 3. isLoginNoPassword
            // marks the offline mode, which has no number to show.
            if (_formState == 1)
            {
                notifyIcon.Text = "瑞聊";
            }
            if (_formState == 2)
            {
                if (isLoginNoPassword)
                {
                    notifyIcon.Text = "正处于离线状态";
                }
                else
                {
                    notifyIcon.Text = "电话:" + myPhoneNumber;
                }
            }
            if (_formState == 3)
            {
                if (isLoginNoPassword)
                {
                    notifyIcon.Text = "正处于锁定状态";
                }
                else
                {
                    notifyIcon.Text = "电话:" + myPhoneNumber + "\n正处于锁定状态";
                }
            }

        }

        //添加联系人
        private void AddCon_Click(object sender, EventArgs e)
        {
            // Keeps a single add-contact window: one already open under this name is brought
            // forward. Otherwise adding needs a locally connected phone. The form starts from
            // Common_s.CurrConCard, which replaces the empty vCard made just before.
            string addCName = "AddContactForm";
            Form postExist = Common_s.IsFormExistByFormName(addCName);
            if (postExist != null)
            {
                postExist.Show();
                postExist.Activate();
                return;
            }
            vCard addedContact = new vCard();
            addedContact = Common_s.CurrConCard;
            //未连接本地手机不可以添加联系人
            if (!isLocalConnect_)
            {
                VallaZaExceptionTipForm rt = new VallaZaExceptionTipForm("手机未连接，无法添加联系人。请连接手机。");
                rt.ShowDialog();
                return;
            }
            new ModifyConForm_PermitRepeat(this.sendPacketToMobileServer, addedContact, 0, null) { Name = "AddContactForm" }.Show();
        }

        /// <summary>
        /// Enters offline mode. When contacts are already initialised, the offline main view opens
        /// directly; otherwise the login panel is swapped for the initialisation view and its
        /// offline progress is refreshed.
        /// </summary>
        public void SetNoPasswordEnter()
        {
            isLoginSuccessed = true;
            if (isInitFinish)
            {
                this.threadSetNoPasswordEnter();
            }
            else
            {
                this.threadRemoveControl(loginPanel);
                initControl.Visible = true;
                this.threadAddControl(initControl);
                initControl.freshoffLineProgress();
            }
        }

        /// <summary>
        /// Swaps the login panel for the initialisation view and adds that view only when it is not
        /// already a child, so repeated calls do not add it twice.
        /// </summary>
        public void loginFormForwdToInitForm()
        {
            this.threadRemoveControl(loginPanel);
            if (!this.Contains(initControl))
            {
                this.threadAddControl(initControl);
            }
            initControl.Visible = true;
        }
        //给线程调用的函数
        public void threadSetNoPasswordEnter()
        {
            // The offline form of goToMainForm, run on the UI thread. It drops the login
            // parameters and clears the name, number, user id and bar counts. It then draws the
            // main view with onlineState NoLogin and _formState 2, so freshCurNotifyIcon shows
            // iconDownLine. The INI settings and the battery timer are handled as in goToMainForm,
            // but the tray gets the offline main-view menu.
            if (this.InvokeRequired)
            {
                this.Invoke(new CallSetNoPasswordEnter(threadSetNoPasswordEnter));
            }
            else
            {
                //给要清除的内存赋null
                if(loginPanel!=null)
                {
                    this.loginPanel.GetLoginHelper().LoginParam =null;
                }
                this.isLoginSuccessed = false;

                
                this._myName = string.Empty;
                myPhoneNumber = string.Empty;
                Common_s.CurrUserId = 0;
                Common_s.CurrUserNickName =string.Empty;
                Common_s.CurrUserPhoneNum = string.Empty;
                Common_s.CurrUser_JoinBarSum = 0;
                Common_s.CurrUser_CreateBarSum = 0;

                this.drawChatForm();
                this.onlineState = Convert.ToInt32(Common_s.OnlineState.NoLogin);
                _formState = 2;

                setChangeSkinBtnVisible(true);

                top.setNumberLabelText(_myName, myPhoneNumber);
                freshCurNotifyIcon();
                if (_formState == 2)
                {
                    INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
                    String strCtrl = ini.IniReadValue("CommonSet", "IfOntop");
                    if (strCtrl == "1")
                    {
                        this.TopMost = true;
                        IsMostTop = TopMost;
                    }
                    String strAhide = ini.IniReadValue("CommonSet", "IfAutoHide");
                    if (strAhide == "1")
                        AllowAppressHide = true;
                    else
                        AllowAppressHide = false;
                    FormHideDeleg += new FormHideDelegate(formHide);
                    FormShowDeleg += new FormShowDelegate(formShow);
                    this.notifyIcon.ContextMenuStrip = offline_InMainFormMenuStrip;
                    if (_getBatteryTimer == null)
                    {
                        _getBatteryTimer = new System.Windows.Forms.Timer();
                        _getBatteryTimer.Interval = 20000;
                        _getBatteryTimer.Tick += new EventHandler(_getBatteryTimer_Tick);
                        _getBatteryTimer.Start();
                    }
                }
            }
        }


        /// <summary>
        /// 给会员登陆菜单加入 功能菜单 退出登录菜单 离线模式登录菜单选项
        /// </summary>
        /// <param name="contextMenu"></param>
        private void AddLoginMenuItem(VallaZaContextMenu contextMenu)
        {
            // A null menu is ignored. The item is inserted at index 1, so the menu must already
            // hold at least one item or Insert throws.
            if (contextMenu == null)
                return;
            VallaZaToolStripMenuItem loginMenuItem = new VallaZaToolStripMenuItem();
            loginMenuItem.Text = "会员模式登录";
            loginMenuItem.Name = "loginMenuItem";

            loginMenuItem.MouseUp += new MouseEventHandler(LoginToolStripMenuItem_MouseUp);
            contextMenu.Items.Insert(1, loginMenuItem);
        }

        //最小化窗体
        protected override void btn_mini_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }


        //关闭窗体
        protected override void btn_close_Click(object sender, EventArgs e)
        {
            // On the login panel the close button quits at once after disposing the tray icon.
            // Otherwise the INI CloseSet section decides: show opens the close dialog, notshow
            // with exit logs out and closes as Exit_Click does, notshow with minimized minimizes,
            // and any other value does nothing.
            if (_formState == 1)
            {
                if (NotifyIcon != null)
                {
                    NotifyIcon.Dispose();
                }
                this.Close();
                return;
            }

            string closeStyle, tipShow;
            INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            closeStyle = ini.IniReadValue("CloseSet", "CloseStyle");
            tipShow = ini.IniReadValue("CloseSet", "ISTipShow ");
            if (tipShow == "show")
            {
                CloseTipForm ctipForm = new CloseTipForm(this);
                ctipForm.SendPacketToChatServer = sendPacketToChatServer;
                ctipForm.ShowDialog();
            }
            else if (tipShow == "notshow")
            {
                if (closeStyle == "exit")
                {
                    if (sendPacketToChatServer != null && 
                        sendPacketToChatServer.IsChatServerConnect
                       && this.onlineState != (int)Common_s.OnlineState.NoLogin)
                    {
                        this.sendPacketToChatServer.sendLogOutRequestPacket();
                    }

                    //无论是否发送退出包；最终要释放图标占用
                    if (Common_s.MAINFORM != null
                        && Common_s.MAINFORM.NotifyIcon != null)
                    {
                        Common_s.MAINFORM.NotifyIcon.Dispose();
                    }
                    this.Close();
                }
                else if (closeStyle == "minimized")
                {
                    this.WindowState = FormWindowState.Minimized;
                }
            }
        }



        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // In the main view, a left click first opens the oldest queued message window and
            // removes it from msgBoxlist; when the list empties, the flashing timer stops and the
            // icon is refreshed. The main window is restored, with every focusable open form
            // brought forward, only if no message was queued. In other states the click just
            // restores the main window.
            if (e.Button == MouseButtons.Left)
            {
                if (_formState == 2)
                {
                    bool isFormCompareSucc = false;
                    if (msgBoxlist.Count > 0)
                    {
                        // Errors from Show or Activate are swallowed and the entry is still
                        // removed, so a window that fails is not retried on the next click.
                        try
                        {
                            msgBoxlist[0].Show();
                            msgBoxlist[0].Activate();
                        }
                        catch
                        { }
                        if (msgBoxlist.Count > 0)
                        {
                            msgBoxlist.RemoveAt(0);
                        }
                        if (msgBoxlist.Count == 0)
                        {
                            timer.Stop();
                            freshCurNotifyIcon();
                        }
                        isFormCompareSucc = true;
                    }
                    if (msgBoxlist.Count == 0 && !isFormCompareSucc)
                    {
                        Activate();
                        Visible = true;
                        this.WindowState = FormWindowState.Normal;


                        FormCollection forms = Application.OpenForms;
                        for (int i = 0; i < forms.Count; i++)
                        {
                            Form f = forms[i];
                            if (f.CanFocus)
                            {
                                f.Show();    //激活窗体并给予它焦点
                                f.Activate();    //激活窗体并给予它焦点
                            }
                        }

                        // Brings back a window hidden at a screen edge. At the right edge it sits
                        // at X = working width - 2, for example 1918 on a 1920-wide area, and
                        // moves to width - form width - 1, which is 1639 for a 280-wide form. The
                        // list, menu and search boxes shift left by 1 when the list sits at X 2.
                        // At the top edge the window sits at Y = -Height + 2 and moves to Y 1.
                        Rectangle workingArea = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                        if (this.Location.X == workingArea.Width - 2)
                        {
                            this.Location = new Point(workingArea.Width - this.Width - 1, this.Location.Y);
                            if (listPanel.Location.X == 2)
                            {
                                listPanel.Location = new Point(listPanel.Location.X - 1, listPanel.Location.Y);

                                menuControl.Location = new Point(menuControl.Location.X - 1, menuControl.Location.Y);

                                contactSearchTextBox.Location = new Point(contactSearchTextBox.Location.X - 1, contactSearchTextBox.Location.Y);
                                messageSearchTextBox.Location = new Point(messageSearchTextBox.Location.X - 1, messageSearchTextBox.Location.Y);
                              
                            }
                        }
                        else if (this.Location.Y == 0 - this.Height + 2)
                        {
                            this.Location = new Point(this.Location.X, 1);
                        }
                    }
                    freshCurNotifyIcon();
                }
                else
                {
                    Activate();
                    Visible = true;
                    this.WindowState = FormWindowState.Normal;
                }
            }
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double click does the same as a single click.
            notifyIcon_MouseClick(sender, e);
        }

        public Image GetMyHead()
        {
            // Returns null when the top control does not exist, as on the login panel after
            // returnToLonginForm clears it.
            if (top == null)
                return null;
            return top.GetHeadImg();
        }
        /// <summary>
        /// 设置主界面和联系人界面中的自定义头像
        /// </summary>
        /// <param name="img"></param>
        public void SetMyHead(Image img)
        {
            // A null image or a missing top control is ignored.
            if (img != null && top != null)
            {
                top.SetHeadImg(img);

            }

        }

        /// <summary>
        /// 解析客户端发送过来的头像包
        /// </summary>
        /// <param name="packetRev"></param>
        public void ParsePacket_ShowCustHead(PelbeRia.CFusionPacket packetRev)
        {
            // Reads the source user id, directory and type fields. Only type 0 carries head-image
            // bytes, and they are shown only when the top control exists.
            int sourseUserId = packetRev.GetField(
                (byte)GETUSERINFORPACKET.SOURSEUSERID).GetIntVal();
            string dirId = packetRev.GetField(
                (byte)GETUSERINFORPACKET.DIR).GetStringVal();
            byte type = packetRev.GetField(
                (byte)GETUSERINFORPACKET.TYPE).GetByteVal();
            if (type == 0)
            {
                byte[] data = packetRev.GetField(
                    (byte)GETUSERINFORPACKET.DATA).GetByteArray();
                if (top != null)
                    SetMyHead(ref data);
            }
        }
        /// <summary>
        /// 设置自定义头像
        /// </summary>
        /// <param name="datas"></param>
        private void SetMyHead(ref byte[] datas)
        {
            //主界面可以直接显示；联系人界面是单独的窗口。
            //两个线程间是无法操作对方的控件的，主界面的线程不可以直接给submask赋值啊；

            //主界面联系人界面设置头像使用统一操作;

            if (!(top.InvokeRequired))
                top.GetCustHeadDatasAndShowImg(ref datas);
            else
            {
                // Off top's thread, the method calls itself again through this form's Invoke, with
                // the byte array wrapped in the argument array.
                SetMyHeadDelegate setMyHeadDeleg = new SetMyHeadDelegate(SetMyHead);
                Invoke(setMyHeadDeleg, new Object[] { datas });
            }
        }

        /// <summary>
        /// Finds the open ModifyMyInfoForm by name and calls its StopBlock with the result on that
        /// form's thread. Nothing happens when the form is not open or not yet created.
        /// </summary>
        private void StopBlock(bool isSucc)
        {
            ModifyMyInfoForm changeNickName = null;
            changeNickName = Common_s.IsFormExistByFormName("ModifyMyInfoForm") as ModifyMyInfoForm;
            if (changeNickName == null)
                return;
            if (!changeNickName.InvokeRequired)
            {
                if (changeNickName != null
                    && changeNickName.Created)
                    changeNickName.StopBlock(isSucc);
            }
            else
            {
                StopBlockDelegate stopDeleg = new StopBlockDelegate(StopBlock);
                this.Invoke(stopDeleg, new Object[] { isSucc });
            }

        }

        /// <summary>
        /// 更新与一个电话关联的vcard
        /// </summary>
        /// <param name="card"></param>
        /// <param name="addOrRemove"></param>
        public void updateHtPhoneNumVcards(vCard card, bool addOrRemove)
        {
            // Keys the table by every non-blank full phone number of the card, so a card with two
            // numbers gets two entries pointing to it. Adding overwrites an existing key, so when
            // two cards share a number the card added last wins. Removing drops every number of
            // the card.
            if (card == null)
                return;
            foreach (vCardPhone vp in card.Phones)
            {
                string key = vp.FullNumber;
                if (!String.IsNullOrWhiteSpace(key))
                {
                    if (addOrRemove)   //add
                    {
                        // The Hashtable indexer returns null for a missing key, so this test
                        // chooses Add for a new number and assignment for an existing one.
                        if (_htPhoneNumVcards[key] == null)
                            _htPhoneNumVcards.Add(key, card);
                        else
                            _htPhoneNumVcards[key] = card;
                    }
                    else          //remove
                    {
                        if (_htPhoneNumVcards.Contains(key))
                            _htPhoneNumVcards.Remove(key);
                    }
                }
            }
        }     

        /// <summary>
        /// (1,错误密码:12或用户名不存在:39, vCard:38) >> 强制下线 重新登录
        /// (2,服务器停止:89) >> 等待服务器启动 重新登录
        /// </summary>
        public void ThreadReturnToLoginForm()
        {
            // Runs on the UI thread. It closes the chat-server connection and clears its thread
            // flag, marks the user as offline by choice, and makes the login panel not ready. It
            // resets the stored login result to 0 and false before rebuilding the login view.
            if (this.InvokeRequired)
            {
                this.Invoke(new QueryreturnToLonginForm(ThreadReturnToLoginForm));
            }
            else
            {
                chatServerThreadOn = false;
                if (chatServer != null)
                {
                    chatServer.Close();
                }
                chatServer = null;

                this.IsConnect = false;
                this.isOffLineByUser = true;
                if (loginPanel != null)
                {
                    loginPanel.IsReadyToLogin = false;
                }
                isLoginSuccessed = false;
                _iRtn = 0;
                _isSuccessed = false;
                returnToLonginForm();//停掉离线播放状态
            }
        }

        /// <summary>
        /// 重新登录skin****
        /// </summary>
        public void returnToLonginForm()
        {
            // Restores a maximised window and removes the initialisation view; when the main view
            // is present, its controls are removed and set to null, which is what the top checks
            // in GetMyHead and SetMyHead guard. The login panel is added back and _formState
            // becomes 1. Equal size, maximum and minimum fix the window at 280 by 612 so it cannot
            // be resized, and the tray gets iconDownLine and the login menu.
            if (this.WindowState == FormWindowState.Maximized)
                this.WindowState = FormWindowState.Normal;

            if (this.Controls.Contains(initControl))
            {
                threadRemoveControl(initControl);
            }

            if (this.Controls.Contains(listPanel))
            {
                this.threadRemoveControl(bottomControl);
                this.threadRemoveControl(listPanel);
                this.threadRemoveControl(top);

                this.threadRemoveControl(menuControl);
                this.threadRemoveControl(contactSearchTextBox);
                this.threadRemoveControl(messageSearchTextBox);

                bottomControl = null;
                top = null;
                menuControl = null;
                contactSearchTextBox = null;
                messageSearchTextBox = null;
            }
            this.threadAddControl(loginPanel);
            loginPanel.SetIsVisable(true);
            _formState = 1;
            this.setChangeSkinBtnVisible(false);

            this.Size = new System.Drawing.Size(280, 612);
            this.MaximumSize = new System.Drawing.Size(280, 612);
            this.MinimumSize = new System.Drawing.Size(280, 612);

            freshCurNotifyIcon();
            notifyIcon.ContextMenuStrip = loginStateMenuStrip;

            this.BackgroundImage = CloudRealImage.getImage("\\image\\mainform\\loginBkgImg.png");
            this.showMainForm();
        }

        /// <summary>
        /// 捕获屏幕
        /// </summary>
        /// <param name="img">捕获图片</param>
        /// <param name="directory">目录</param>
        /// <param name="filename">文件名</param>
        /// <param name="fileFomat">图片格式</param>
        public void CreateImgFileToLocal(Image img, string directory, string filename, string fileFomat)
        {
            // Creates the directory when it is missing, then saves the image to
            // directory/filename.fileFomat. Any exception, from disk access or from saving, is
            // swallowed, so the caller gets no sign of failure.
            try
            {
                if (!System.IO.Directory.Exists(directory))
                    System.IO.Directory.CreateDirectory(directory);
                string fileNamePath = directory + "\\" + filename + ".";
                if (System.IO.File.Exists(fileNamePath + "jpg"))
                {
                    fileNamePath += "jpg";
                    System.IO.File.Delete(fileNamePath);
                }
                if (System.IO.File.Exists(fileNamePath + "jpeg"))
                {
                    fileNamePath += "jpeg";
                    System.IO.File.Delete(fileNamePath);
                }
                if (System.IO.File.Exists(fileNamePath + "bmp"))
                {
                    fileNamePath += "bmp";
                    System.IO.File.Delete(fileNamePath);
                }
                if (System.IO.File.Exists(fileNamePath + "png"))
                {
                    fileNamePath += "png";
                    System.IO.File.Delete(fileNamePath);
                }
                if (System.IO.File.Exists(fileNamePath + "gif"))
                {
                    fileNamePath += "gif";
                    System.IO.File.Delete(fileNamePath);
                }
                img.Save((directory + "/" + filename + "." + fileFomat).Replace('\\', System.IO.Path.DirectorySeparatorChar));

            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// 根据联系人的手机号来得到该号码的头像 可以考虑保存在一个hashtable里面 用来优化查找的空间
        /// </summary>
        /// <param name="pNumber">电话号码</param>
        /// <returns>模糊头像</returns>
        public Image getImageByPhoneNumber(string pNumber)
        {
            // Walks the root nodes of the contact tree and returns the head image of the first
            // child whose PhoneNumber equals pNumber exactly, or null when none matches. The cost
            // grows with the number of contacts, since nothing is indexed.
            Image headImage = null;
            for (int i = 0; i < contactlistPanel.contactTreeView.Nodes.Count; i++)
            {
                if (contactlistPanel.contactTreeView.Nodes[i] is ContactRootNode)
                {
                    ContactRootNode contactRootNode = contactlistPanel.contactTreeView.Nodes[i] as ContactRootNode;
                    for (int j = 0; j < contactRootNode.Nodes.Count; j++)
                    {
                        if ((contactRootNode.Nodes[j] as ContactTreeNode).PhoneNumber.Equals(pNumber))
                        {
                            headImage = (contactRootNode.Nodes[j] as ContactTreeNode).HeadImage;
                            return headImage;
                        }
                    }
                }
            }
            return headImage;
        }
        /// <summary>
        /// 根据联系人的唯一标识来获取图片 融合电话号码查询输入;和以前一套
        /// </summary>
        /// <param name="uniqueID"></param>
        /// <returns></returns>
        public Image getImageByUniqueID(string uniqueID)
        {
            // A null or blank id returns null at once; otherwise the tree is searched by each
            // node's card UniqueId.
            if (String.IsNullOrWhiteSpace(uniqueID))
                return null;

            Image headImage = null;
            for (int i = 0; i < contactlistPanel.contactTreeView.Nodes.Count; i++)
            {
                if (contactlistPanel.contactTreeView.Nodes[i] is ContactRootNode)
                {
                    ContactRootNode contactRootNode = contactlistPanel.contactTreeView.Nodes[i] as ContactRootNode;
                    for (int j = 0; j < contactRootNode.Nodes.Count; j++)
                    {
                        if ((contactRootNode.Nodes[j] as ContactTreeNode).Card.UniqueId.Equals(uniqueID))
                        {
                            headImage = (contactRootNode.Nodes[j] as ContactTreeNode).HeadImage;
                            break;
                        }
                    }
                }
            }
            return headImage;
        }
        /// <summary>
        /// 查询终端状态
        /// </summary>
        /// <returns></returns>
        public Common.TERMINAL_TYPE GetTerminalType()
        {
            // Android is checked first, so returnCode_Android 10000 wins even when returnCode_WM
            // is also 20000. Either match also records the type in Common_s.CurrTerminalType;
            // TERMINAL_TYPE_NONE is returned without changing it.
            if (returnCode_Android == 10000)
            {
                Common_s.CurrTerminalType = Common.TERMINAL_TYPE.TERMINAL_TYPE_ANDROID;
                return Common.TERMINAL_TYPE.TERMINAL_TYPE_ANDROID;
            }
            else if (returnCode_WM == 20000)
            {
                Common_s.CurrTerminalType = Common.TERMINAL_TYPE.TERMINAL_TYPE_WINDOWSMOBILE;
                return Common.TERMINAL_TYPE.TERMINAL_TYPE_WINDOWSMOBILE;
            }
            else
            {
                return Common.TERMINAL_TYPE.TERMINAL_TYPE_NONE;
            }

        }
    }
}
