/*
 * Runs the main window's side of the chat session on the UI thread: worker threads call the public
 * thread-prefixed and add or remove methods, and each one re-enters itself through Invoke before
 * it touches any control. Incoming one-to-one, stranger and SMS messages go through the dispatch
 * methods, which build a ChatForm keyed by phone number in chatFormList if none exists, then
 * append the message and flash the window. Group chats follow the same path through
 * chatBarFormList keyed by bar id. Windows opened hidden are queued in msgBoxlist while timer
 * runs, and the timer stops and the tray icon is refreshed once that queue empties. The tray menu
 * handlers change requestState and then either reconnect the chatServer socket or send a state
 * packet.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing;



using System.Net.NetworkInformation;


using System.Net.Sockets;
using LoginBusiness;

using RealComVcard;

using LitJson;

using System.Web;
using System.Drawing.Imaging;





using System.Linq;



using System.Management;

using System.Drawing.Drawing2D;

using MelsaRia.RealComForm;
using MelsaRia.RealComControl.RealComButton;
using PelbeRia;
using PelveRex.ChatBar;


namespace PelveRex {
    /// <summary>
    /// 聊天主窗体
    /// </summary>
    public partial class Form1 : RealComMainBaseForm {
        /// <summary>
        /// Marks the mobile connection as finished and resets initMobileCount to 3. It starts a
        /// login through loginPanel only when isNeedLogin is true and isLocalConnect_ is false.
        /// </summary>
        public void doCacheLoginByMobileThread(bool isNeedLogin) {
            if (InvokeRequired) {
                //多线程对UI控件无效,需要特殊处出理
                Invoke(new callDoCacheLogin(doCacheLoginByMobileThread), new object[] { isNeedLogin });
            }
            else {
                initMobileCount = 3;
                isConnectMobileFinish = true;
                if (isNeedLogin) {
                    // In local-connect mode the flags above are still set, but no login is sent.
                    if (!this.isLocalConnect_)
                    {
                        loginPanel.doLogin();
                    }
                }

            }

        }

        #region 添加至cc
        /// <summary>
        /// Ends the add-contact dialog once the server answers. If that dialog asked to attach a
        /// head image, the image is written to the new contact, and, when server images are not
        /// shown, also into both contact list panels as JPEG bytes. On success the dialog closes;
        /// on failure its fields are cleared so the user can retry.
        /// </summary>
        private void AddConFormHandle(bool isSucc, string uniqueId) {
            if (!InvokeRequired) {
                string formName = "AddContactForm";
                // The dialog is found by its fixed form name. If it is not open, nothing is closed
                // or cleared.
                Form form = Common_s.IsFormExistByFormName(formName);
                Image headImg = null;
                if (form != null) {
                    // Only a ModifyConForm_PermitRepeat dialog is handled; any other form with
                    // this name is left alone.
                    if (form as ModifyConForm_PermitRepeat != null) {
                        ModifyConForm_PermitRepeat tempForm = (form as ModifyConForm_PermitRepeat);
                        if (tempForm.IfAddHeadWhileAddCon) {
                            headImg = tempForm.GetHeadImg();
                            tempForm.ModifyConHead(uniqueId);
                            if (_isShowServerImage == false) {
                                if (headImg != null) {
                                    MemoryStream ms = new MemoryStream();
                                    // The head is re-encoded as JPEG and rewound to the start of
                                    // the stream before its bytes are read, so both panels get the
                                    // same bytes.
                                    headImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                                    ms.Seek(0, SeekOrigin.Begin);
                                    var bytes = new byte[ms.Length];
                                    bytes = ModifyHeadImg.StreamToBytes(ms);
                                    ms.Close();
                                    this.contactlistPanel.ThreadSetHeadImage(uniqueId, ref bytes);
                                    this.localContactlistPanel.ThreadSetHeadImage(uniqueId, ref bytes);
                                }
                            }
                        }


                        if (isSucc) {
                            form.Close();
                        }
                        else { 
                            tempForm.Clear();
                        }
                    }
                }
            }
            else {
                AddConFormHandleDelegate handle = new AddConFormHandleDelegate(AddConFormHandle);
                Invoke(handle, new object[] { isSucc, uniqueId });
            }

            // This line runs on both paths. After an Invoke, the phones are cleared once inside
            // the UI-thread call and once more here on the calling thread.
            Common_s.CurrConCard.Phones.Clear();
        }
        #endregion
        #region 修改联系人
        /// <summary>
        /// Closes the edit dialog named "ModifyConForm" plus the old unique id. Before closing, it
        /// copies the dialog's head image into both contact panels under newConId when server
        /// images are not shown.
        /// </summary>
        private void CloseModifyConForm(string oldUnique, string newConId = null) {
            // Both panels are checked because the head image is written into each of them. If
            // either one needs marshalling, the whole call is repeated on the UI thread.
            if (!this.contactlistPanel.InvokeRequired && !this.localContactlistPanel.InvokeRequired) {

                string formName = "ModifyConForm" + oldUnique;
                Form form = Common_s.IsFormExistByFormName(formName);

                Image headImg = null;
                // A missing form, or a form of another type, leaves headImg null, so no image is
                // written; the form, if found, is still closed below.
                if (form as ModifyConForm_PermitRepeat != null) {
                    ModifyConForm_PermitRepeat tempForm = (form as ModifyConForm_PermitRepeat);
                    headImg = tempForm.GetHeadImg();
                }

                if (headImg != null) {
                    if (_isShowServerImage == false) {
                        MemoryStream ms = new MemoryStream();
                        headImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        ms.Seek(0, SeekOrigin.Begin);
                        var bytes = new byte[ms.Length];
                        bytes = ModifyHeadImg.StreamToBytes(ms);
                        ms.Close();
                        this.contactlistPanel.ThreadSetHeadImage(newConId, ref bytes);
                        this.localContactlistPanel.ThreadSetHeadImage(newConId, ref bytes);
                    }
                }

                if (form != null) {
                    form.Close();
                }
            }
            else {
                CloseModifyConFormDelegate handle = new CloseModifyConFormDelegate(CloseModifyConForm);
                Invoke(handle, new object[] { oldUnique, newConId });
            }

        }
        #endregion

        #region 显示向主列表添加联系人
        /// <summary>
        /// Appends a control to the given panel on the UI thread. Because the control is appended
        /// to the end of the panel's collection, it sits last in z-order.
        /// </summary>
        public void addThreadListPanel(Panel listPanel, System.Windows.Forms.Control value)
        {
            if (InvokeRequired)
            {
                //多线程对UI控件无效,需要特殊处出理
                Invoke(new callThreadListPanel(addThreadListPanel), new object[] { listPanel, value });
            }
            else
            {
                listPanel.Controls.Add(value);
            }
        }
        /// <summary>
        /// Records which contact row opened the menu. Each row's Name holds its numeric id, so a
        /// non-numeric Name would make Convert.ToInt32 throw here.
        /// </summary>
        private void contactContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            UserControl sc = (UserControl)(sender as ContextMenuStrip).SourceControl;
            contextMenuStripId = System.Convert.ToInt32(sc.Name);

        }
        #endregion

        /// <summary>
        /// Asks for the online state (requestState 1). When offline with no socket, it reconnects.
        /// When already online, it does nothing. In any other case, including offline with a socket
        /// still present, it sends the state packet on the open connection.
        /// </summary>
        private void onlineStripMenuItem_Click(object sender, EventArgs e) {
            requestState = 1;

            if (onlineState == (int)ContactChatObj.OnlineState.OfflineState && chatServer == null) {
                this.reconnectTochatServer();
            }
            else if (onlineState == (int)ContactChatObj.OnlineState.OnlineState) {

            }
            else {
                this.sendPacketToChatServer.sendOnlineStatePacket(requestState);
            }

        }

        /// <summary>
        /// Asks for hidden state (requestState 2). Unlike the online item, an offline client always
        /// reconnects, whether or not a socket exists.
        /// </summary>
        private void hideStateStripMenuItem_Click(object sender, EventArgs e) {
            requestState = 2;
            if (onlineState == (int)ContactChatObj.OnlineState.OfflineState) {
                this.reconnectTochatServer();
            }
            else if (onlineState == (int)ContactChatObj.OnlineState.HideState) {

            }
            else {
                requestState = 2;
                this.sendPacketToChatServer.sendOnlineStatePacket(requestState);
            }
        }

        private void leaveMenuItem_Click(object sender, EventArgs e) {

        }

        #region 离线按钮
        /// <summary>
        /// Asks for the offline state (requestState 99) only when the client is not offline
        /// already.
        /// </summary>
        private void OffLineToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if (onlineState != (int)ContactChatObj.OnlineState.OfflineState) {
                requestState = 99;

                // The flag is set before the packet is sent, so a disconnect that follows can be
                // told apart as one the user asked for.
                isOffLineByUser = true;
                this.sendPacketToChatServer.sendOnlineStatePacket(requestState);

                modifyOnlineState();
            }
        }
        #endregion





        #region 退出登录回到登录窗体
        /// <summary>
        /// Logs out and rebuilds the login screen on a fresh TCP socket to the same server address
        /// and port.
        /// </summary>
        private void logOutToolStripMenuItem_Click(object sender, System.EventArgs e) {
            // The logout packet is only sent while connected; the socket, if any, is closed either way.
            if (onlineState != (int)ContactChatObj.OnlineState.OfflineState) {
                this.sendPacketToChatServer.sendLogOutRequestPacket();
            }
            if (chatServer != null) {
                chatServer.Close();
            }
            chatServer = null;
            // Removes every child control except RealComButton instances. After a removal the next
            // control moves into index i, so i is stepped back. For example, controls [button,
            // list, menu] become [button].
            for (int i = 0; i < this.Controls.Count; i++) {
                if (this.Controls[i] as RealComButton != null) {
                }
                else {
                    this.Controls.Remove(this.Controls[i]);
                    i--;
                }
            }

            this.Controls.Add(loginPanel);
            this.Controls.Add(initControl);
            // A closed socket cannot be reused, so a new IPv4 TCP socket is created before
            // reconnecting.
            chatServer = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            this.connectSocket(_serverIP, _serverPort, chatServer);

        }
        #endregion

        #region 打开主界面
        /// <summary>
        /// Left click on the tray icon restores and activates the window. If the window was docked
        /// out of view at a screen edge, it also pulls it back into the working area.
        /// </summary>
        private void OpenMainFormToolStripMenuItem_Click(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                this.Activate();
                this.Visible = true;
                freshCurNotifyIcon();
                this.WindowState = FormWindowState.Normal;

                System.Drawing.Rectangle rect = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                // X equal to the working width minus 2 means the form is parked off the right
                // edge. For a 1920-wide area and a 300-wide form, X 1918 moves to 1619.
                if (Location.X == rect.Width - 2) {
                    Location = new Point(rect.Width - this.Width - 1, this.Location.Y);

                    // When the list panel sits at X 2, it and the menu and both search boxes are
                    // shifted 1 pixel left together, which keeps their relative layout.
                    if (listPanel.Location.X == 2) {
                        listPanel.Location = new Point(listPanel.Location.X - 1, listPanel.Location.Y);
                        menuControl.Location = new Point(menuControl.Location.X - 1, menuControl.Location.Y);
                        this.contactSearchTextBox.Location = new Point(this.contactSearchTextBox.Location.X - 1, this.contactSearchTextBox.Location.Y);
                        this.messageSearchTextBox.Location = new Point(this.messageSearchTextBox.Location.X - 1, this.messageSearchTextBox.Location.Y);

                    }

                }
                else if (Location.Y == -this.Height + 2) {
                    Location = new Point(this.Location.X, 1);
                }
            }
        }

        /// <summary>
        /// Restores the window, tries to reach the login screen, then gives the tray icon the
        /// login-state menu.
        /// </summary>
        private void LoginToolStripMenuItem_MouseUp(object sender, MouseEventArgs e) {
            OpenMainFormToolStripMenuItem_Click(sender, e);
            OfflineTurnToLogin();

            notifyIcon.ContextMenuStrip = loginStateMenuStrip;
        }

        /// <summary>
        /// Tries to reconnect up to 5 times and stops as soon as IsConnect is true, so an already
        /// connected client makes no attempt. On success it restarts the chat server thread flag
        /// and signals its event, turns off password-free login and returns to the login form;
        /// otherwise a dialog tells the user that only offline mode is possible.
        /// </summary>
        private void OfflineTurnToLogin() {
            for (int i = 0; i < 5; i++) {
                if (IsConnect) {
                    break;
                }
                this.reconnectTochatServer();
            }
            if (IsConnect) {
                this.chatServerThreadOn = true;
                myResetChatServerEvent.Set();

                this.isLoginNoPassword = false;
                this.loginPanel.changeLoginStateToLogin();
                returnToLonginForm();
            }
            else {
                RealComExceptionTipForm loginForm = new RealComExceptionTipForm("无法连接服务器，只能以离线模式进入!");
                loginForm.ShowDialog();
            }
        }
        #endregion
        #region 呼叫我界面菜单操作
        private void callmeStripMenuItem_Click(object sender, System.EventArgs e) {

        }
        #endregion

        private void Form1_Load(object sender, EventArgs e) {
            // The tray starts with the offline icon, until a login changes it.
            notifyIcon.Icon = iconDownLine;
            this.StartPosition = FormStartPosition.CenterScreen;


        }

        private void Form1_Activated(object sender, EventArgs e) {

        }

        private void Form1_Shown(object sender, EventArgs e) {

        }

        /// <summary> 
        /// 将System.DateTime转换为时间戳。 
        /// 返回毫秒
        /// </summary> 
        /// <param name="time"></param> 
        /// <returns></returns> 
        private static long ConvertDateTimeILong(DateTime time) {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(DateTime.Parse("1970-01-01 00:00:00"));
            // The 1970 epoch is subtracted directly, with no time zone conversion, so the result
            // is milliseconds counted in the same clock as time. For example, 1970-01-01 00:00:01
            // gives 1000.
            long timeStamp = (long)(time - DateTime.Parse("1970-01-01 00:00:00")).TotalMilliseconds;
            return timeStamp;
        }

        /// <summary>
        /// Sends the real login packet with the given hash code and type from the UI thread.
        /// </summary>
        private void ThreadSendLoginPacket(int hashCode, byte type) {
            if (InvokeRequired) {
                //多线程对UI控件无效,需要特殊处出理
                Invoke(new ThreadSendLoginPacketCall(ThreadSendLoginPacket), new object[] { hashCode, type });
            }
            else {

                sendPacketToChatServer.sendPacketLoginReally(hashCode, type);
            }
        }



        /// <summary>
        /// Loads a contact's head image from the local cache, shows it in the contact, local
        /// contact and recent panels, then asks the server for that contact's head. When
        /// isNeedToGetHeadImage is false, it only requests user info.
        /// </summary>
        private void threadShowServerImage(string phoneNumber, ContactChatObj cco, bool isNeedToGetHeadImage) {
            if (InvokeRequired) {
                //多线程对UI控件无效,需要特殊处出理
                Invoke(new ThreadShowServerImageDelegate(threadShowServerImage), new object[] { phoneNumber, cco, isNeedToGetHeadImage });
            }
            else {
                if (isNeedToGetHeadImage) {
                    // The cache index is an INI file in the head image folder, with one ImageInfo
                    // entry per user id.
                    INIClass iniClass = new INIClass(Common_s.USER_HEADIMAGE_PATH + "\\ContactImgConfig.ini");
                    string vcardValue = iniClass.IniReadValue("ImageInfo", cco.userID.ToString());
                    PelbeRia.Common.HEAD_IMAGE_DATA imgData = PelbeRia.Common.getIniImageData(vcardValue);
                    // For a system head, base64Date holds an integer picture index that is parsed
                    // and used both for the display and for the request. A non-numeric value makes
                    // Int32.Parse throw.
                    if (imgData.type == PelbeRia.Common.HEAD_IMAGE_TYPE.SYS) {

                        contactlistPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, Int32.Parse(imgData.base64Date), true, String.Empty, String.Empty, cco.Sex);
                        localContactlistPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, Int32.Parse(imgData.base64Date), true, String.Empty, String.Empty);
                        recentlyControlPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, Int32.Parse(imgData.base64Date), true, String.Empty, String.Empty, cco.Sex);

                        sendPacketToChatServer.sendPacketGetContactHeadById(cco.userID, phoneNumber, 1, Int32.Parse(imgData.base64Date), null);

                    }
                    else if (imgData.type == PelbeRia.Common.HEAD_IMAGE_TYPE.DIY) {
                        string date = "";
                        try {
                            Image image = Image.FromFile((Common_s.USER_HEADIMAGE_PATH + "\\" + cco.userID.ToString() + ".png").Replace('\\', Path.DirectorySeparatorChar));
                            if (image != null) {

                                byte[] serverImage = PelbeRia.Common.getImageDate(image);
                                if (serverImage != null) {

                                    this.localContactlistPanel.ThreadSetServerHeadImageAndUserInfo(phoneNumber, ref serverImage, true, String.Empty, String.Empty);
                                    this.contactlistPanel.ThreadSetServerHeadImageAndUserInfo(phoneNumber, ref serverImage, true, String.Empty, String.Empty, cco.Sex);
                                    this.recentlyControlPanel.ThreadSetServerHeadImageAndUserInfo(phoneNumber, ref serverImage, true, String.Empty, String.Empty, cco.Sex);
                                }


                            }
                            image.Dispose();
                            date = imgData.base64Date;
                        }
                        catch {
                            date = "";
                        }

                        sendPacketToChatServer.sendPacketGetContactHeadById(cco.userID, phoneNumber, 0, 0, date);
                    }

                }
                else {
                    sendPacketToChatServer.sendPacketGetContactUserInfoById(cco.userID, phoneNumber);
                }
            }

        }

        #region 转发短信
        /// <summary>
        /// Parses a JSON object whose MSGS array holds SMS entries and maps the fields of each
        /// entry onto one SMSMessage. The same object is overwritten on each pass, so only the last
        /// entry is returned; an empty array returns a new SMSMessage with no fields set.
        /// </summary>
        private SMSMessage getSMSByStr(string smsinfo) {

            JsonData jd1 = JsonMapper.ToObject(smsinfo);


            JsonData jdt = jd1["MSGS"];

            int count = jdt.Count;

            SMSMessage sms = new SMSMessage();

            foreach (JsonData item in jdt) {
                sms.ADR = (string)item["ADR"];
                sms.BODY = (string)item["BODY"];
                sms.DATE = (string)item["DATE"];
                sms.ID = (int)item["ID"];
                sms.MP = (int)item["MP"];
                sms.TYPE = (int)item["TYPE"];
                sms.FN = (string)item["FN"];
                // A sender name that arrives as the text "null" is replaced with 未知.
                if (sms.FN.Equals("null")) {
                    sms.FN = "未知";
                }
            }
            return sms;
        }
        #endregion

        /// <summary>
        /// Clears the change-password dialog held by bottomControl, marshalling to its thread if
        /// needed.
        /// </summary>
        private void ClearModifyPwdForm() {
            if (!bottomControl.InvokeRequired) {
                bottomControl.ModifyPwdForm_Clear();
            }
            else {
                ClearModifyPwdFormDelegate del = new ClearModifyPwdFormDelegate(ClearModifyPwdForm);
                Invoke(del);
            }
        }

        /// <summary>
        /// After a password change, the saved password is blanked and auto-login is turned off for
        /// this phone and account before the dialog closes. The next start therefore asks for the
        /// new password.
        /// </summary>
        private void CloseModifyPwdForm() {
            if (!bottomControl.InvokeRequired) {
                LoginParamer lp = this.loginPanel.GetLoginHelper().LoginParam;
                lp.Password = "";
                CLoginConfig.GetIntance().UpdatePassword(lp);
                CLoginConfig.GetIntance().UpdateAutoLogin(lp.Phone, lp.Account.ToString(), false);
                bottomControl.ModifyPwdForm_Close();
            }
            else {
                CloseModifyPwdFormDelegate del = new CloseModifyPwdFormDelegate(CloseModifyPwdForm);
                Invoke(del);
            }
        }

        private void changeFormState(ContactChatObj.OnlineState onlineState) {


        }

        /// <summary>
        /// Shows a message from a chat bar member in a stranger window keyed by phone number. When
        /// the window is new, the name is the member's nickname, or the receiver id if the nickname
        /// is blank. The head is the member's image, or the phone-number image if the member has
        /// none.
        /// </summary>
        private void dispatchRecevidedMsgByStranger(TalkingMsg tm, int barid) {
            if (!chatFormList.Contains(tm.PhoneNumber)) {

                string fullName = tm.Recevierid.ToString();
                Image ChatHeadimage = null;

                ChatBarMemberInfo memberInfo = chatBarControl.GetMemberInfoByMemberId(barid, tm.Recevierid);

                if (memberInfo != null) {
                    if (String.IsNullOrWhiteSpace(memberInfo.NickName) == false) {
                        fullName = memberInfo.NickName;
                    }
                    ChatHeadimage = memberInfo.Head;
                }

                if (ChatHeadimage == null) {
                    ChatHeadimage = getImageByPhoneNumber(tm.PhoneNumber);
                }

                // The window is opened hidden and flagged as a stranger window, so addChatform
                // queues it in msgBoxlist and skips the isReal query.
                addChatform(tm.Recevierid, fullName, tm.PhoneNumber, null, ChatHeadimage, false, true, 0);
            }
            (chatFormList[tm.PhoneNumber] as ChatForm).showChatLog(false, tm, true);
            threadFlashChatform(chatFormList[tm.PhoneNumber] as ChatForm);
        }

        #region 消息调度方法,新线程中运行(iscroll)
        /// <summary>
        /// Shows a one-to-one message. The first message from a number creates a hidden window
        /// named from its vCard's formatted name when one exists, or the number itself; the head is
        /// looked up by vCard unique id first and by number second.
        /// </summary>
        private void dispatchRecevidedMsg(TalkingMsg tm)
        {
            if (!chatFormList.Contains(tm.PhoneNumber))
            {
                string fullName = tm.PhoneNumber;
                Image ChatHeadimage = null;
                if (_htPhoneNumVcards[tm.PhoneNumber] != null)
                {
                    fullName = (_htPhoneNumVcards[tm.PhoneNumber] as vCard).FormattedName;

                    string uniqueid = (_htPhoneNumVcards[tm.PhoneNumber] as vCard).UniqueId;

                    ChatHeadimage = getImageByUniqueID(uniqueid);
                }
                if (ChatHeadimage == null)
                {
                    ChatHeadimage = getImageByPhoneNumber(tm.PhoneNumber);
                }
                addChatform(tm.Recevierid, fullName, tm.PhoneNumber, null, ChatHeadimage, false);
            }
            (chatFormList[tm.PhoneNumber] as ChatForm).showChatLog(false, tm, true);
            threadFlashChatform(chatFormList[tm.PhoneNumber] as ChatForm);
        }

        #endregion
        #region 群消息调度方法,新线程中运行
        /// <summary>
        /// 群消息调度方法,新线程中运行
        /// </summary>
        /// <param name="sms"></param>
        private void dispatchRecevidedMsg(SMSMessage sms)
        {
            // The current account is re-read for each message; if it cannot be read, the id falls
            // back to 0.
            try
            {
                thisUserid = loginPanel.GetLoginHelper().LoginParam.Account;
            }
            catch (Exception ex) { thisUserid = 0; }



            // A type-22 message that carries an address is dropped here.
            if (sms.TYPE == 22)
            {
                if (sms.ADR != null)
                {
                    return;
                }
            }

            // A type-21 message is only shown in a window that is already open; it never opens
            // one.
            if (sms.TYPE == 21)
            {
                if (!chatFormList.Contains(sms.ADR))
                {
                    return;
                }
            }
            // A known contact state supplies the user id for a new window; otherwise the window is
            // created with id 0. Either way, name and head are resolved as for one-to-one
            // messages.
            if (htPhoneChatStateR[sms.ADR] is ContactChatObj)
            {
                int userId = (htPhoneChatStateR[sms.ADR] as ContactChatObj).userID;

                //包含消息,就直接添加,不包含时,先添加窗口在添加消息

                if (!chatFormList.Contains(sms.ADR))
                {

                    string fullName = sms.ADR.ToString();
                    string pPhonenumber = sms.ADR.ToString();

                    Image ChatHeadimage = null;
                    if (_htPhoneNumVcards[pPhonenumber] != null)
                    {
                        fullName = (_htPhoneNumVcards[pPhonenumber] as vCard).FormattedName;

                        string uniqueid = (_htPhoneNumVcards[pPhonenumber] as vCard).UniqueId;

                        ChatHeadimage = getImageByUniqueID(uniqueid);
                    }
                    if (ChatHeadimage == null)
                    {
                        ChatHeadimage = getImageByPhoneNumber(pPhonenumber);
                    }
                    addChatform(userId, fullName, sms.ADR, null, ChatHeadimage, false);
                }
                //调用chatform的调用方法

                (chatFormList[sms.ADR] as ChatForm).showChatLog(false, sms);

                threadFlashChatform(chatFormList[sms.ADR] as ChatForm);
            }
            else
            {
                if (!chatFormList.Contains(sms.ADR))
                {

                    string fullName = sms.ADR.ToString();
                    string pPhonenumber = sms.ADR.ToString();
                    Image ChatHeadimage = null;
                    if (_htPhoneNumVcards[pPhonenumber] != null)
                    {
                        fullName = (_htPhoneNumVcards[pPhonenumber] as vCard).FormattedName;

                        string uniqueid = (_htPhoneNumVcards[pPhonenumber] as vCard).UniqueId;

                        ChatHeadimage = getImageByUniqueID(uniqueid);
                    }
                    if (ChatHeadimage == null)
                    {
                        ChatHeadimage = getImageByPhoneNumber(pPhonenumber);
                    }
                    addChatform(0, fullName, sms.ADR, null, ChatHeadimage, false);
                }
                (chatFormList[sms.ADR] as ChatForm).showChatLog(false, sms);

                threadFlashChatform(chatFormList[sms.ADR] as ChatForm);
            }
        }
        #endregion


        /// <summary>
        /// Flashes a chat window's taskbar entry, but only when the window is minimized or not
        /// activated. A window the user is looking at is left still.
        /// </summary>
        public void threadFlashChatform(ChatForm cf) {
            if (InvokeRequired) {

                Invoke(new callFlashChatForm(threadFlashChatform), new object[] { cf });
            }
            else {
                bool ifFlashChatForm = false;
                if (cf.WindowState == FormWindowState.Minimized) {
                    ifFlashChatForm = true;
                }
                else {
                    bool ifFocus = cf.IsFormActivated;
                    if (!ifFocus) {
                        ifFlashChatForm = true;
                    }
                }

                if (ifFlashChatForm) {
                    IntPtr fHandle = cf.Handle;
                    FlashWindow(fHandle, true);
                }

            }
        }

        /// <summary>
        /// Same flash rule as threadFlashChatform, applied to a group chat window.
        /// </summary>
        public void threadFlashChatBarForm(ChatBarForm cf) {
            if (InvokeRequired) {

                Invoke(new callFlashChatBarForm(threadFlashChatBarForm), new object[] { cf });
            }
            else {
                bool ifFlashChatForm = false;
                if (cf.WindowState == FormWindowState.Minimized) {
                    ifFlashChatForm = true;
                }
                else {
                    bool ifFocus = cf.IsFormActivated;
                    if (!ifFocus) {
                        ifFlashChatForm = true;
                    }
                }

                if (ifFlashChatForm) {
                    IntPtr fHandle = cf.Handle;
                    FlashWindow(fHandle, true);
                }

            }
        }

        /// <summary>
        /// Creates the group chat window for barID once and keeps it in chatBarFormList. Displaying
        /// it shows, activates and restores the window and removes it from msgBoxlist. Hiding it
        /// queues the window in msgBoxlist and starts timer.
        /// </summary>
        public void AddChatBarForm(int barID, ChatBarInfo chatBarInfo, bool isDisplay = true) {
            if (InvokeRequired) {

                Invoke(new callChatBarForm(AddChatBarForm), new object[] { barID, chatBarInfo, isDisplay });
            }
            else {
                try {
                    try {
                        thisUserid = loginPanel.GetLoginHelper().LoginParam.Account;
                    }
                    catch { thisUserid = 0; }

                    // The lookup returns null for an unknown bar id, so a second call reuses the
                    // existing window and the new chatBarInfo is not applied to it.
                    if (chatBarFormList[barID] == null) {
                        chatBarFormList.Add(barID, new ChatBarForm(this, thisUserid, chatBarInfo));
                    }
                }
                catch { }

                if (isDisplay) {
                    try {

                        (chatBarFormList[barID] as ChatBarForm).Show();
                        (chatBarFormList[barID] as ChatBarForm).Activate();
                        if ((chatBarFormList[barID] as ChatBarForm).WindowState == FormWindowState.Minimized) {
                            (chatBarFormList[barID] as ChatBarForm).WindowState = FormWindowState.Normal;
                        }

                        if (msgBoxlist.Contains(chatBarFormList[barID] as ChatBarForm)) {
                            msgBoxlist.Remove(chatBarFormList[barID] as ChatBarForm);
                            // timer is stopped, and the tray icon refreshed, only when no hidden
                            // chat or group window is left waiting.
                            if (msgBoxlist.Count == 0) {
                                this.timer.Stop();
                                freshCurNotifyIcon();
                            }
                        }
                    }
                    catch (Exception ex) {
                        TextLog.GetInstance().WriteLog("无法打开聊天窗口异常(Form1.cs line3014)-----" + ex.ToString());
                    }
                }
                else {
                    (chatBarFormList[barID] as ChatBarForm).Hide();
                    msgBoxlist.Add(chatBarFormList[barID] as ChatBarForm);
                    this.timer.Start();

                    // A hidden group with no members yet triggers a member list request.
                    if(chatBarInfo.Members.Count <= 0)
                    {
                        sendPacketToChatServer.SendPacket_GetBarMembersList(barID);
                    }
                }

                if (recentlyControlPanel != null) {
                }

            }
        }

        #region 添加charform
        /// <summary>
        /// 添加charform
        /// </summary>
        public void addChatform(int conid, string fn, string pNumber, SMSMessage sms, Image image, bool display = true, bool isStranger = false, int barid = 0)
        {
            if (InvokeRequired)
            {
                //多线程对UI控件无效,需要特殊处出理

                Invoke(new callChatForm(addChatform), new object[] { conid, fn, pNumber, sms, image, display, isStranger, barid });
            }
            else
            {
                try
                {
                    try
                    {
                        // Stranger windows skip the account read, so thisUserid keeps whatever
                        // value it held before.
                        if (!isStranger)
                        {
                            thisUserid = loginPanel.GetLoginHelper().LoginParam.Account;

                            string[] arrPhoneNumber = { pNumber };
                            sendPacketToChatServer.sendPacketQueryIsReal(arrPhoneNumber, false);
                        }

                    }
                    catch { thisUserid = 0; }

                    // An existing window for the number is reused, and its name, head and ids are
                    // not updated.
                    if (chatFormList[pNumber] == null)
                    {
                        chatFormList.Add(pNumber, new ChatForm(conid, this, fn, pNumber, thisNickname, thisUserid, sms, image, isStranger, barid));
                    }
                }
                catch (Exception tryEx) { Exception ex = new Exception(tryEx.ToString()); }

                if (display)
                {
                    try
                    {
                        (chatFormList[pNumber] as ChatForm).Show();
                        (chatFormList[pNumber] as ChatForm).Activate();
                        if ((chatFormList[pNumber] as ChatForm).WindowState == FormWindowState.Minimized)
                        {
                            (chatFormList[pNumber] as ChatForm).WindowState = FormWindowState.Normal;
                        }

                        if (msgBoxlist.Contains(chatFormList[pNumber] as ChatForm))
                        {
                            msgBoxlist.Remove(chatFormList[pNumber] as ChatForm);
                            if (msgBoxlist.Count == 0)
                            {
                                this.timer.Stop();
                                freshCurNotifyIcon();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        TextLog.GetInstance().WriteLog("无法打开聊天窗口异常(Form1.cs line3099)-----" + ex.ToString());
                    }
                }
                else if (!display)
                {
                    (chatFormList[pNumber] as ChatForm).Hide();
                    // A hidden window joins msgBoxlist and timer starts. A later displaying call
                    // removes it again.
                    msgBoxlist.Add(chatFormList[pNumber] as ChatForm);
                    this.timer.Start();
                }
            }

        }


        /// <summary>
        /// Opens and shows a chat window for a phone number. The user id comes from the contact
        /// state table, or from an empty ContactChatObj when the number is unknown; name and head
        /// come from the vCard, then from the number.
        /// </summary>
        public void openChatFormAction(string phoneNumber)
        {
            ContactChatObj cco = new ContactChatObj();
            if (HtPhoneChatStateR[phoneNumber] != null)
            {
                cco = HtPhoneChatStateR[phoneNumber] as ContactChatObj;
            }
            string fullName = phoneNumber;
            Image ChatHeadimage = null;
            if (HtPhoneNumVcards[phoneNumber] != null)
            {
                fullName = (HtPhoneNumVcards[phoneNumber] as vCard).FormattedName;

                string uniqueid = (HtPhoneNumVcards[phoneNumber] as vCard).UniqueId;

                ChatHeadimage = getImageByUniqueID(uniqueid);
            }
            if (ChatHeadimage == null)
            {
                ChatHeadimage = getImageByPhoneNumber(phoneNumber);
            }
            addChatform(cco.userID, fullName, phoneNumber, null, ChatHeadimage);
        }
        #endregion

        #region 添加charform重载
        /// <summary>
        /// 添加charform重载,如果没有聊天记录直接指定,chatform中不添加ico,不可拖动
        /// </summary>
        /// <param name="conid">联系人的ID</param>
        /// <param name="fn">名称</param>
        /// <param name="pNumber">电话号码</param>
        public void addChatform(int conid, string fn, string pNumber, SMSMessage sms, bool display = true)
        {
            if (InvokeRequired)
            {
                //多线程对UI控件无效,需要特殊处出理

                Invoke(new callChatForm1(addChatform), new object[] { conid, fn, pNumber, sms, display });
            }
            else
            {
                try
                {
                    thisUserid = loginPanel.GetLoginHelper().LoginParam.Account;

                    //好友列表默认为非正式用户，获取特定好友信息，更新重定义聊天框
                    string[] arrPhoneNumber = { pNumber };
                    sendPacketToChatServer.sendPacketQueryIsReal(arrPhoneNumber, false);
                }
                catch { thisUserid = 0; }

                // Hashtable.Add throws on a duplicate number. The exception is swallowed, so the
                // existing window is kept and displayed.
                try
                {
                    chatFormList.Add(pNumber, new ChatForm(conid, this, fn, pNumber, thisNickname, thisUserid, sms, null, false));
                }
                catch { }

                if (display)
                {
                    try
                    {
                        (chatFormList[pNumber] as ChatForm).Show();
                        if (msgBoxlist.Contains(chatFormList[pNumber] as ChatForm))
                        {
                            msgBoxlist.Remove(chatFormList[pNumber] as ChatForm);
                            if (msgBoxlist.Count == 0)
                            {
                                this.timer.Stop();
                                freshCurNotifyIcon();
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        TextLog.GetInstance().WriteLog("无法打开聊天窗口异常(Form1.cs line3193)-----" + ex.ToString());
                    }


                }
                else if (!display)
                {
                    (chatFormList[pNumber] as ChatForm).Hide();
                    msgBoxlist.Add(chatFormList[pNumber] as ChatForm);
                    this.timer.Start();
                }
            }
        }

        /// <summary>
        /// Opens the group chat window for a bar id. Ids of 0 or less are ignored, and a bar with
        /// no members first has its member list requested.
        /// </summary>
        public void OpenChatBarFormAction(int barId) {
            if (barId <= 0) {
                return;
            }

            ChatBarInfo chatBarInfo = GetBarInfoByBarId(barId);

            if (chatBarInfo.Members.Count == 0) {
                sendPacketToChatServer.SendPacket_GetBarMembersList(chatBarInfo.BarId);
            }

            AddChatBarForm(barId, chatBarInfo);
        }
        #endregion

        #region 当前chatformlist去除当前号码下的聊天窗口
        /// <summary>
        /// Drops a phone number from chatFormList. A number that is not listed leaves the list
        /// unchanged.
        /// </summary>
        public void subChatformlist(string pnum)
        {
            if (InvokeRequired)
            {

                Invoke(new callRemoveChatForm(subChatformlist), new object[] { pnum });
            }
            else
            {
                try
                {
                    chatFormList.Remove(pnum);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Drops a bar id from chatBarFormList so that the next open creates a new window.
        /// </summary>
        public void RemoveChatBarForm(int barID) {
            if (InvokeRequired) {
                Invoke(new callRemoveChatBarForm(RemoveChatBarForm), new object[] { barID });
            }
            else {
                try {
                    chatBarFormList.Remove(barID);

                }
                catch { }
            }
        }

        #endregion

        #region 将control托管至form
        /// <summary>
        /// Removing first and then adding moves a control that is already on the form to the end of
        /// the Controls collection, instead of adding it twice.
        /// </summary>
        public void threadAddControl(Control value) {
            if (InvokeRequired) {

                Invoke(new callAddControl(threadAddControl), new object[] { value });
            }
            else {
                if (this.Controls.Contains(value)) {
                    this.Controls.Remove(value);
                }

                this.Controls.Add(value);

            }
        }

        /// <summary>
        /// Adds the login panel to the form and then initialises it, so InitLoginPanel runs only
        /// after the panel is on the form.
        /// </summary>
        public void threadChangeControl(PelveRex.userControl.LoginPanel value) {
            if (InvokeRequired) {

                Invoke(new callChangeControl(threadChangeControl), new object[] { value });
            }
            else {

                this.Controls.Add(value);

                InitLoginPanel();
            }
        }
        #endregion

        #region 将control从form删除
        public void threadRemoveControl(Control value) {
            if (InvokeRequired) {

                Invoke(new callRemoveControl(threadRemoveControl), new object[] { value });
            }
            else {
                this.Controls.Remove(value);
            }
        }
        #endregion

        #region 在listpanel中删除控件
        /// <summary>
        /// Removes a control from the given panel on the UI thread.
        /// </summary>
        public void ThreadRemoveControl(Panel listPanel, Control value) {
            if (InvokeRequired) {

                Invoke(new callThreadRemove(ThreadRemoveControl), new object[] { listPanel, value });
            }
            else {
                listPanel.Controls.Remove(value);
            }
        }
        #endregion

        #region 在listpanel添加控件至第一个
        /// <summary>
        /// Index 0 puts the control at the top of the panel's z-order; docked controls lay out in
        /// reverse of that order.
        /// </summary>
        public void ThreadAddControlTofirst(Panel listPanel, Control value) {
            if (InvokeRequired) {

                Invoke(new callThreadAddToFirst(ThreadAddControlTofirst), new object[] { listPanel, value });
            }
            else {
                listPanel.Controls.Add(value);
                listPanel.Controls.SetChildIndex(value, 0);
            }
        }
        #endregion

        #region 在listpanel添加控件至指定index
        /// <summary>
        /// Adds a control and then moves it to the given child index. An index past the end moves
        /// the control to the last position.
        /// </summary>
        public void ThreadAddControlToIndex(Panel p, Control value, int index) {
            if (InvokeRequired) {

                Invoke(new callThreadAddToIndex(ThreadAddControlToIndex), new object[] { p, value, index });
            }
            else {
                p.Controls.Add(value);
                p.Controls.SetChildIndex(value, index);
            }
        }
        #endregion

        #region 在listpanel删除指定index控件
        /// <summary>
        /// Removes the child at the given index on the UI thread. An index out of range throws.
        /// </summary>
        public void ThreadRemoveAtIndex(Panel listPanel, int index) {
            if (InvokeRequired) {

                Invoke(new callThreadRemoveAtIndex(ThreadRemoveAtIndex), new object[] { listPanel, index });
            }
            else {
                listPanel.Controls.RemoveAt(index);
            }
        }
        #endregion

        #region 初次登陆成功调用提示
        /// <summary>
        /// Shows the first-login success dialog modally over the login panel, marshalling to the UI
        /// thread first.
        /// </summary>
        public void CallTipFormShow() {
            if (InvokeRequired) {
                Invoke(new TipFormShow(CallTipFormShow));
            }
            else {
                RegistSucessForm f = new RegistSucessForm(loginPanel);
                f.ShowDialog();

            }
        }

        #endregion
    }
}
