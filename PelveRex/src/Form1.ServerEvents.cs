/*
 * Routes server events that arrive on background threads into the main window: each public handler
 * re-invokes itself through Invoke so its body runs on the UI thread, then acts on the window
 * tables (chatFormList, chatBarFormList) and the contact tables. Incoming notices pass through
 * OfflineMsgsHandle, which picks a branch by numeric type and updates the chat-bar control, open
 * group windows, search box and state table. Startup helpers read sound, skin and capture-hotkey
 * settings from the INI file and fetch version text to decide whether to launch the upgrader. A
 * hotkey arriving in WndProc records the active chat or group window and opens a capture dialog
 * whose callback inserts the image there. Skin changes derive a dominant tone from the background
 * image and push black or white title colors to open windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Net.Sockets;

using MelsaRia.VallaZaForm;
using MelsaRia;

using ICSharpCode.SharpZipLib.Zip;

using VallaZaVcard;


using CSearchLib;
using System.Management;
using System.Diagnostics;
using System.Drawing.Imaging;


namespace PelveRex
{
    public partial class Form1 : VallaZaMainBaseForm
    {
        /// <summary>
        /// Handles one server notice chosen by type; unmatched types do nothing. For types 1 and 2,
        /// content is not the message text but the decimal number of the packet field that holds
        /// the message bytes. Parameters such as ht, phoneNum and askForJoinContent matter only to
        /// some branches. Invoke waits until the UI thread finishes, so modal notices below block
        /// the calling thread until the user dismisses them.
        /// </summary>
        public void OfflineMsgsHandle(int barId, string barName, int senderId, string senderName, string sendTime, string content, int type, PelbeRia.CFusionPacket packetRecv, Hashtable ht = null, string phoneNum = "", string askForJoinContent = "")
        {
            if (this.InvokeRequired)
            {
                // The argument array must list every parameter in declaration order, defaults
                // included, or Invoke fails with a parameter mismatch.
                this.Invoke(new OfflineMsgsHandleDelegate(this.OfflineMsgsHandle), new object[] { barId, barName, senderId, senderName, sendTime, content, type, packetRecv, ht, phoneNum, askForJoinContent });
            }
            else
            {
                // Direct chat: the message is built for the current user, and the state table is
                // filled before the message is dispatched.
                if (type == 1)      //单聊
                {
                    Int16 chatTextFieldNumber = 0;
                    try
                    {
                        // If content is not a number in Int16 range, or the field is absent, the
                        // exception is swallowed by the empty catch and the message is dropped.
                        // Example: content "12" reads the bytes of packet field 12.
                        chatTextFieldNumber = Int16.Parse(content);
                        TalkingMsg msg = new TalkingMsg();
                        msg.Recevierid = Common_s.CurrUserId;
                        msg.Contentbytes = packetRecv.GetField(chatTextFieldNumber).GetByteArray();
                        // Stamped with the local receive time converted by ConvertDateTimeILong;
                        // the server's sendTime is not used in this branch.
                        msg.Sendtime = ConvertDateTimeILong(DateTime.Now);
                        msg.Isreceviced = true;
                        // Found by a linear scan of htPhoneChatStateR for an entry whose userID
                        // equals senderId. If none matches, the result is null, and the Hashtable
                        // lookup that follows throws on a null key, so the catch drops the
                        // message.
                        msg.PhoneNumber = getPhoneNumByRealtalkId(senderId);

                        //以下代码用于填充htPhoneChatStateR
                        if (htPhoneChatStateR[msg.PhoneNumber] == null)
                        {
                            // A new state entry is marked online and given userID from
                            // msg.Recevierid, which is the current user's id, keyed by the
                            // sender's phone number.
                            VallaZaVcard.ContactChatObj c = new ContactChatObj();
                            c.phoneNumber = msg.PhoneNumber;
                            c.userID = msg.Recevierid;
                            c.onlineState = ContactChatObj.OnlineState.online;

                            htPhoneChatStateR.Add(msg.PhoneNumber, c);
                        }

                        dispatchRecevidedMsg(msg);
                    }
                    catch { }

                }
                else if (type == 2)   //聊吧聊天
                {
                    // Group chat uses the same field-number scheme as direct chat.
                    Int16 chatTextFieldNumber = 0;
                    try
                    {
                        chatTextFieldNumber = Int16.Parse(content);
                        byte[] contentBytes = packetRecv.GetField(chatTextFieldNumber).GetByteArray();

                        //聊吧聊天窗口打不开的时候，打开聊吧聊天窗口
                        if (!chatBarFormList.Contains(barId))
                        {
                            // When no window is open for this bar, the bar tree is searched for
                            // the node with a matching BarId and a window is created from its
                            // ChatBarInfo. If the bar is not in the tree, no window exists, the
                            // cast below yields null, and the resulting exception is swallowed.
                            for (int i = 0; i < this.chatBarControl.ChatBarTreeView.Nodes.Count; i++)
                            {
                                if ((this.chatBarControl.ChatBarTreeView.Nodes[i] as ChatBarTreeNode).ChatBarInfo.BarId == barId)       //这里得到of聊吧的barName
                                {
                                    AddChatBarForm(barId, (this.chatBarControl.ChatBarTreeView.Nodes[i] as ChatBarTreeNode).ChatBarInfo, false);
                                    break;
                                }
                            }
                        }

                        //直接用本地的phone通讯录
                        ChatBar.ChatBarMemberInfo memberinfo = this.chatBarControl.GetMemberInfoByMemberId(barId, senderId);

                        // A sender unknown to the local member list still gets a blank info
                        // object, so the message can be shown.
                        if (memberinfo == null)
                        {
                            memberinfo = new ChatBar.ChatBarMemberInfo();
                        }
                        // The nickname carried in the packet replaces any stored nickname.
                        memberinfo.NickName = senderName;  //接收到的nickName为最新的
                        if (ht != null)
                        {
                            // ht maps sender ids to the name saved in the phone's address book;
                            // its keys are boxed ints, so only int keys equal to senderId match.
                            if (ht.ContainsKey(senderId))
                            {
                                memberinfo.NameInPhone = ht[senderId] as string;
                            }
                        }
                        (this.chatBarFormList[barId] as ChatBar.ChatBarForm).ThreadDispatchBarMeassage(senderId, contentBytes, memberinfo, sendTime);

                        // The window is flashed after the message has been handed to it.
                        threadFlashChatBarForm(this.chatBarFormList[barId] as ChatBar.ChatBarForm);
                    }
                    catch { }

                }
                //掺杂着好友邀请请求和好友邀请的回复
                else if (type == 3)    //申请成为聊吧好友
                {
                    // Type 3 is a friend request made inside a bar; the current user's id is
                    // passed as the target.
                    BeAskedForMakeFriendsHandle(barId, senderId, phoneNum, Common_s.CurrUserId, "");
                }
                else if (type == 4)  //申请成功响应
                {
                    // Types 4 and 5 share one handler: result code 0 for an accepted request, 1
                    // for a rejected one.
                    this.chatBarControl.MakeFriendsReponeseResultHandle(barId, 0, senderId, phoneNum);
                }
                else if (type == 5) //拒绝申请响应
                {
                    this.chatBarControl.MakeFriendsReponeseResultHandle(barId, 1, senderId, phoneNum);
                }
                else if (type == 6)   //入吧申请
                {
                    // Type 6 reaches the bar's owner with the applicant's request text.
                    AskForJoinTipHandle_ForMaster(barId, senderId, askForJoinContent);
                }
                else if (type == 7)  //入吧申请被批准
                {
                    // Type 7 tells the applicant they were admitted. A minimal ChatBarInfo records
                    // the sender as creator and is registered in the contact search box so the bar
                    // can be searched.
                    ChatBar.ChatBarInfo c = new ChatBar.ChatBarInfo();
                    c.BarId = barId;
                    c.BarName = barName;
                    c.CreatorId = senderId;
                    c.CreatorName = senderName;

                    AddOrDeleteChatBarInfoToSearchCtrl(c);
                    PopupTip_AskForJoinSucc_ToApplicant(barName, barId);
                }
                else if (type == 8)//对入吧人员提示
                {
                    // Type 8 adds the same minimal entry for the new bar, then asks the server for
                    // the full bar info before showing the tip.
                    ChatBar.ChatBarInfo c = new ChatBar.ChatBarInfo();
                    c.BarId = barId;
                    c.BarName = barName;
                    c.CreatorId = senderId;
                    c.CreatorName = senderName;

                    AddOrDeleteChatBarInfoToSearchCtrl(c);

                    //自己有新的入吧时-将其加入的那个聊吧的信息拉取到客户端
                    sendPacketToChatServer.SendPacket_QueryBarInfo(barId);

                    PopupTip_BeJoined(barId, barName, senderId, senderName);
                }
                else if (type == 9) //入吧申请被拒绝
                {
                    // Type 9 is a refusal, shown as a modal notice naming the refuser and the bar.
                    VallaZaExceptionTipForm warningFrm = new VallaZaExceptionTipForm("你已被" + senderName + "拒绝加入" + barName + "。");
                    warningFrm.ShowDialog();
                }
                else if (type == 10)//删除聊吧成员
                {
                    // Type 10 is a member leaving. A bar that chatBarControl does not, or no
                    // longer, holds is passed over.
                    ChatBar.ChatBarInfo barInfo = chatBarControl.GetBarInfoByBarId(barId);
                    if (barInfo == null)
                        return;
                    // Only the bar's creator is shown the departure notice.
                    if (barInfo.IsCreator)
                    {
                        VallaZaExceptionTipForm warningFrm = new VallaZaExceptionTipForm(senderName + "已退出聊吧" + barInfo.BarName);
                        warningFrm.ShowDialog();
                    }

                    Hashtable members = new Hashtable();
                    ChatBar.ChatBarMemberInfo c = new ChatBar.ChatBarMemberInfo();
                    c.UserId = senderId;
                    c.NickName = senderName;
                    members.Add(senderId, c);

                    // If the member list was never loaded locally, there is nothing to remove
                    // from, so the full list is requested from the server instead.
                    if (barInfo.Members.Count == 0)
                    {
                        sendPacketToChatServer.SendPacket_GetBarMembersList(barId);
                    }
                    else
                    {
                        // Otherwise the member is removed from the control, then from the bar's
                        // settings window and chat window if they are open.
                        this.chatBarControl.DelMembers(barId, members);

                        // Settings windows are found by name. For example, bar 42 is
                        // "ChatBarSettingForm42"; DeleteChatBarFormByBarId uses the same
                        // convention.
                        string formName = "ChatBarSettingForm" + barId.ToString();
                        if (Common_s.IsFormExistByFormName(formName) != null)    //已打开的话则更新所有聊吧成员列表
                        {
                            (Common_s.IsFormExistByFormName(formName) as ChatBar.ChatBarSettingForm).DelMemberNodeByMemId(senderId);
                        }

                        if (this.chatBarFormList.Contains(barId))     //在聊吧聊天窗口中删除聊吧成员
                        {
                            (this.chatBarFormList[barId] as ChatBar.ChatBarForm).DeleteMemberNode(senderId);
                        }

                    }

                }
                else if (type == 11)  //解散聊吧
                {
                    // Type 11 is dissolution: the bar's windows are closed, its search entry is
                    // removed by id, and then the notice is shown.
                    DeleteChatBarFormByBarId(barId);
                    AddOrDeleteChatBarInfoToSearchCtrl(null, false, barId);
                    VallaZaExceptionTipForm warningFrm = new VallaZaExceptionTipForm("聊吧" + barName + "已被" + senderName + "解散。");
                    warningFrm.ShowDialog();
                }
                else if (type == 12)   //请出成功一方的消息
                {
                    // Type 12 is removal of the current user from the bar; cleanup is the same as
                    // for dissolution, with a different notice.
                    DeleteChatBarFormByBarId(barId);
                    AddOrDeleteChatBarInfoToSearchCtrl(null, false, barId);
                    VallaZaExceptionTipForm warningFrm = new VallaZaExceptionTipForm("你被" + senderName + "请出聊吧" + barName + "。");
                    warningFrm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Closes the add-contact window, found by name, if it is open; this happens the same way
        /// for success and failure.
        /// </summary>
        public void AddConRetHandle(bool isSucc)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new AddConRetHandle_ChatBarDelegate(this.AddConRetHandle), new object[] { isSucc });
            }
            else
            {
                if (Common_s.IsFormExistByFormName("AddContactForm") != null)
                {
                    (Common_s.IsFormExistByFormName("AddContactForm") as Form).Close();
                }

                //发送AddContactResponse
                if (isSucc)
                {
                }
            }
        }

        /// <summary>
        /// Closes a bar's chat and settings windows, drops its window entry and lowers the
        /// joined-bar count. Ids of zero or below return before anything changes, including the
        /// count.
        /// </summary>
        public void DeleteChatBarFormByBarId(int barId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DeleteChatBarFormByBarIdDelegate(this.DeleteChatBarFormByBarId), new object[] { barId });
            }
            else
            {
                if (barId <= 0)
                {
                    return;
                }
                if (this.chatBarFormList.Contains(barId))      //当前聊吧窗体存在的话
                {
                    ChatBar.ChatBarForm chatBarForm = this.chatBarFormList[barId] as ChatBar.ChatBarForm;
                    // The as cast yields null when the stored value is not a ChatBarForm; in that
                    // case only the table entry is removed.
                    if (chatBarForm != null)
                    {
                        chatBarForm.Close();
                    }
                    // Containment is tested again after Close, so Remove acts only on an entry
                    // still present.
                    if (this.chatBarFormList.Contains(barId))
                    {
                        this.chatBarFormList.Remove(barId);
                    }
                }
                string frmName = "ChatBarSettingForm" + barId.ToString();
                if (Common_s.IsFormExistByFormName(frmName) != null)
                {
                    Common_s.IsFormExistByFormName(frmName).Close();
                }

                // Decremented on every call with a positive id, whether or not any window existed.
                Common_s.CurrUser_JoinBarSum--;
            }
        }

        /// <summary>
        /// Shows profile details for a user outside the contact list. An open window for the same
        /// id is brought forward instead of opening a second one.
        /// </summary>
        public void ShowStrangerInfoHandler(int userid,byte sex,string nickName,string mood)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ShowStrangerInfoHandlerDelegate(this.ShowStrangerInfoHandler), new object[] { userid, sex, nickName, mood });
            }
            else
            {
                string Name = "ConMoreInfoForm" + userid.ToString();
                if (Common_s.IsFormExistByFormName(Name) != null)//已打开 
                {
                    Common_s.ShowWindow_InStyle(Common_s.IsFormExistByFormName(Name).Handle, 1);
                    Common_s.IsFormExistByFormName(Name).Focus();
                }
                else
                {
                    ConMoreInfoForm frm = new ConMoreInfoForm(0, true, userid);
                    // A sex byte of 1 gives the female text; every other value gives the male
                    // text.
                    string sexValue = "男";
                    if (sex == 1)
                    {
                        sexValue = "女";
                    }
                    frm.Show();
                    // The window is filled after Show; the first three info fields are passed as
                    // null and only nickname, sex and mood are given.
                    frm.InitInfo(null, null, null, nickName, sexValue, mood);
                }
            }
        }

        /// <summary>
        /// 从对应网站上获得最新的软件信息，如版本号等
        /// </summary>
        private void VersionCheck_FromServer()
        {
            // Empty or whitespace version text skips the whole check, including the upgrader
            // launch.
            VersionCheck.VersionCheck versionCheck = new VersionCheck.VersionCheck();
            string versionValue = versionCheck.GetVersionFromServer();
            if (!string.IsNullOrWhiteSpace(versionValue))
            {
                try
                {
                    // The version text is written under the startup directory; FileMode.Create
                    // truncates any earlier file. A missing VerCheck\temp directory throws
                    // DirectoryNotFoundException, which reaches the general catch, not the
                    // FileNotFoundException one.
                    string path = Application.StartupPath + "\\VerCheck\\temp\\AutoUpdater.xml";
                    FileStream fs = new FileStream(path, FileMode.Create);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.Write(versionValue);
                    sw.Flush();
                    sw.Close();
                    fs.Close();

                    // The decision is made after the file has been written and closed.
                    bool ifNeedUpdate = Common_s.GetIfNeedUpdateVer();

                    if (ifNeedUpdate)
                    {
                        // The main window is disabled before the prompt, so it cannot be used
                        // while the choice is pending.
                        UnEnabledMainForm();
                        VallaZaConfirmForm confirmForm = new VallaZaConfirmForm("您的版本太旧了，请升级到新版本继续使用。点击“确定”升级，点击“取消”退出程序。");
                        confirmForm.ShowDialog();

                        // Both choices end the process. Choosing OK first starts the upgrader and
                        // calls KillAdb; Cancel exits directly.
                        if (confirmForm.isSelectedOK)
                        {
                            string exePath = Application.StartupPath + "\\VerCheck\\VallaZaUpgrade.exe";
                            Process.Start(exePath);
                            Common_s.KillAdb();
                            Environment.Exit(0);
                        }
                        else
                        {
                            Environment.Exit(0);
                        }
                    }
                    else
                    {
                        // When no forced update is needed, the upgrader is still started and the
                        // program keeps running.
                        string exePath = Application.StartupPath + "\\VerCheck\\VallaZaUpgrade.exe";
                        Process.Start(exePath);
                    }
                }
                catch (FileNotFoundException)
                {
                    Console.WriteLine("升级配置文件未找到!");
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Disables the whole main window from any thread; nothing in this class enables it again.
        /// </summary>
        public void UnEnabledMainForm()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new UnEnabledMainFormDelegate(this.UnEnabledMainForm));
            }
            else
            {
                this.Enabled = false;
            }
        }

        /// <summary>
        /// Gets a contact by user id through three paths. With isNeedGetAgain set, the cache is
        /// reloaded from contactlistPanel and searched, so htAllRegistedUserInfo must not be null
        /// there. With the flag clear and a non-empty cache, a hit is returned, and a miss recurses
        /// once with a reload. With a null or empty cache, or when the reload still misses,
        /// GetRegistedUserInfo asks for the single user. Example: the cache holds 3 users but not
        /// 7, so everything is reloaded; if 7 is still absent, GetRegistedUserInfo(7) is returned.
        /// </summary>
        public ContactChatObj GetContactInfoById(int userId, bool isNeedGetAgain = false)
        {
            //userId对应的contactinfo
            if (isNeedGetAgain)
            {
                this.htAllRegistedUserInfo.Clear();
                htAllRegistedUserInfo = contactlistPanel.GetAllRegistedUserInfo();
                if (htAllRegistedUserInfo.Contains(userId))
                {
                    return htAllRegistedUserInfo[userId] as ContactChatObj;
                }
            }
            else
            {
                if (htAllRegistedUserInfo != null && htAllRegistedUserInfo.Count > 0)
                {
                    if (htAllRegistedUserInfo.Contains(userId))
                    {
                        return htAllRegistedUserInfo[userId] as ContactChatObj;
                    }
                    else
                    {
                        return GetContactInfoById(userId, true);
                    }
                }
            }

            return contactlistPanel.GetRegistedUserInfo(userId);
        }

        /// <summary>
        /// Handles a forced logout. The state set before modifyOnlineState updates the tray status
        /// image, and then a modal tip offers to log in again.
        /// </summary>
        public void BeForcedOfflineHandle()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new BeForcedOfflineDelegate(this.BeForcedOfflineHandle));
            }
            else
            {
                // requestState is changed before modifyOnlineState is called, because that call
                // reads the new value for the tray image.
                requestState = 99;
                modifyOnlineState();    //状态任务栏的状态图片要更改

                ChatBar.ChatBarTipForm.MIXLABELINFO item = new ChatBar.ChatBarTipForm.MIXLABELINFO();
                item.isLinkType = false;
                item.text = "您的账号在另一地点登录，您被迫下线。";
                ArrayList promptInfo = new ArrayList();
                promptInfo.Add(item);
                ChatBar.ChatBarTipForm tipFrom = new ChatBar.ChatBarTipForm(ChatBar.ChatBarTipForm.ChatBarTip_Type.WARNING_CONFIRM, promptInfo, true);
                tipFrom.SetIsShowImage(true);
                tipFrom.buttonText1 = "重新登录";
                tipFrom.buttonText2 = "确认";

                tipFrom.ShowDialog();
                // On confirm, requestState becomes 1. A full reconnect runs when onlineState is 99
                // and no server object exists; otherwise a state-change packet is sent unless
                // onlineState is already 1, in which case nothing is sent.
                if (tipFrom.IsConfirm)
                {
                    requestState = 1;
                    if (onlineState == (int)Common_s.OnlineState.Offline && chatServer == null)
                    {
                        //连接服务器socket，同时进入online状态
                        reconnectTochatServer();
                    }
                    else if (onlineState != (int)Common_s.OnlineState.Online)
                    {
                        //发送状态切换请求并根据反馈情况设置客户端状态
                        sendPacketToChatServer.sendOnlineStatePacket(requestState);
                    }
                }
            }
        }

        /// <summary>
        /// 根据传过来的手机号更新在线状态拿该条昵称、签名、性别
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <param name="nickName"></param>
        /// <param name="Mode"></param>
        /// <param name="sex"></param>
        public void UpdateHtPhoneChatStateR(string phoneNumber, string nickName, string Mode, byte sex)
        {
            // Changes mood, nickname and sex only on an existing entry; unknown phone numbers are
            // ignored and no entry is created. A null phoneNumber makes the Hashtable lookup
            // throw.
            if (this.InvokeRequired)
            {
                this.Invoke(new updateHtPhoneChatStateRDelegate(this.UpdateHtPhoneChatStateR), new object[] { phoneNumber, nickName, Mode, sex });
            }
            else
            {
                ContactChatObj chatobj = new ContactChatObj();
                if (this.HtPhoneChatStateR[phoneNumber] != null)
                {
                    chatobj = this.HtPhoneChatStateR[phoneNumber] as ContactChatObj;

                    chatobj.Mood = Mode;
                    chatobj.NickName = nickName;
                    chatobj.Sex = sex;
                    this.HtPhoneChatStateR[phoneNumber] = chatobj;
                }
            }
        }

        /// <summary>
        /// 设置软件全局初始化配置 - 铃声设置、皮肤等
        /// </summary>
        private void SetInitConfig()
        {
            // Default sound settings are set first, and the INI file overrides them. Any
            // exception, except one from loading the skin image, skips all remaining steps,
            // including the hotkey setup.
            try
            {
                //铃声
                sountSettingInfo.ifNotice_NewMsg = true;
                // Only the exact string "0" turns a notice flag off; a missing key or any other
                // value leaves the default. ifSilent starts false, and "1", which the sound page
                // writes for silent mode, sets it true.
                sountSettingInfo.ifNotice_Online = true;
                sountSettingInfo.ifNotice_SysMsg = true;

                sountSettingInfo.ifSilent = false;
                sountSettingInfo.soundFilePath = Application.StartupPath + "\\sounds\\msg.wav";

                INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
                string ifSilent = ini.IniReadValue("SoundSet", "IsSilent");
                string ifNotice_ChangeOnlineState = ini.IniReadValue("SoundSet", "Ifsound_Online");
                string ifNotice_NewMsg = ini.IniReadValue("SoundSet", "Ifsound_Newmsg");
                string ifNotice_SysMsg = ini.IniReadValue("SoundSet", "Ifsound_System");
                string soundFilePath = ini.IniReadValue("SoundSet", "soundFilePath");

                if (ifSilent == "0")
                {
                    sountSettingInfo.ifSilent = false;
                }
                else if (ifSilent == "1")
                {
                    sountSettingInfo.ifSilent = true;
                }
                if (ifNotice_ChangeOnlineState == "0")
                {
                    sountSettingInfo.ifNotice_Online = false;
                }
                if (ifNotice_NewMsg == "0")
                {
                    sountSettingInfo.ifNotice_NewMsg = false;
                }
                if (ifNotice_SysMsg == "0")
                {
                    sountSettingInfo.ifNotice_SysMsg = false;
                }

                // When the configured sound file does not exist, the default path is kept and
                // written back to the INI file.
                if (File.Exists(soundFilePath))
                {
                    sountSettingInfo.soundFilePath = soundFilePath;
                }
                else
                {
                    ini.IniWriteValue("SoundSet", "soundFilePath", sountSettingInfo.soundFilePath);
                }

                //皮肤
                string skinFilePath = ini.IniReadValue("Skin", "SkinFilePath");
                // A non-blank skin path is loaded as the form background; Image.FromFile throws
                // for a missing file, and that failure is ignored so the hotkey setup still runs.
                if (!string.IsNullOrWhiteSpace(skinFilePath))
                {
                    try
                    {
                        Common_s.FormBkgImgDefaultFilePath = skinFilePath;
                        Common_s.FORM_BACKGROUDIMAGE = Image.FromFile(Common_s.FormBkgImgDefaultFilePath);
                        //判断主体颜色并设置前端颜色
                        clrMainTone = Common_s.GetMainToneOfImage(200, 60, 80, 30);
                    }
                    catch { }
                }

                //热键
                string HotKeyString = ini.IniReadValue("HotKeySet", "CaptureScreen");
                // The stored hotkey lists key names separated by "#", and "$" is turned into ","
                // before splitting. Enum.Parse also accepts comma-separated Keys names and
                // combines them.
                HotKeyString = HotKeyString.Replace("$", ",");
                string[] SplitPara = new string[] { "#" };
                // RemoveEmptyEntries means an empty INI value gives no tokens: the hotkey stays as
                // it was and the display text becomes "无".
                string[] ss = HotKeyString.Split(SplitPara, StringSplitOptions.RemoveEmptyEntries);
                bool ifControl=false;bool ifShift=false;bool ifAlt=false;
                string otherKeyString=""; 
                for(int i=0;i<ss.Length;i++){
                    
                    string keykeyString=PelveRex.userControl.HotKeySetControl.GetKeyDataByString(ss[i]);
                    // Each token goes through GetKeyDataByString, and the result must be a Keys
                    // member name or Enum.Parse throws. Any token that is not a modifier becomes
                    // the main key, and a later one replaces an earlier one.
                    if (keykeyString.Trim() != "Control" && keykeyString.Trim() != "Ctrl" && keykeyString.Trim() != "Alt" && keykeyString.Trim() != "Shift")
                    {
                        Common_s.OtherKey = (Keys)Enum.Parse(typeof(Keys), keykeyString);
                        otherKeyString = PelveRex.userControl.HotKeySetControl.GetKeyDataString(Common_s.OtherKey);
                    }
                    if (keykeyString.Trim().ToLower() == "control" || keykeyString.Trim().ToLower() == "ctrl")
                    {
                        ifControl = true;
                    }
                    else if (keykeyString.Trim().ToLower() == "shift")
                    {
                        ifShift = true;
                    }
                    else if (keykeyString.Trim().ToLower() == "alt")
                    {
                        ifAlt = true;
                    }                                  
                    // The first token replaces the built-in default and later ones are ORed onto
                    // it, so a stored "Shift#A#" does not keep the default's Ctrl and Alt.
                    Common_s.CurrCaptureScreenHotKey = (i == 0 ? Keys.None : Common_s.CurrCaptureScreenHotKey) | (Keys)Enum.Parse(typeof(Keys), keykeyString);
                }
                // The display text is rebuilt in modifier order. "Ctrl + " or an empty string is
                // assigned first, and Shift and Alt are appended to it. With
                // no main key, the whole text becomes "无". Example: tokens mapping to Control,
                // Shift and A give "Ctrl + Shift + " plus the main key's text.
                if (ifControl) {            Common_s.DefaultCaptureScreenHotKeyString = "Ctrl + "; } else { Common_s.DefaultCaptureScreenHotKeyString = ""; }
                if (ifShift) {              Common_s.DefaultCaptureScreenHotKeyString += "Shift + "; }
                if (ifAlt) {                Common_s.DefaultCaptureScreenHotKeyString += "Alt + "; }
                if (!string.IsNullOrWhiteSpace(otherKeyString)) { Common_s.DefaultCaptureScreenHotKeyString += otherKeyString; } else { Common_s.DefaultCaptureScreenHotKeyString = "无"; }
 
            }
            catch { }
        }

        /// <summary>
        /// Passes a member status change to the bar's open window. A missing bar key makes the
        /// Hashtable indexer return null, so nothing happens.
        /// </summary>
        public void GetBarMemberStatusHandle(int barId, int userId, byte status, Hashtable ht = null)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new GetBarMemberStatusHandleDelegate(this.GetBarMemberStatusHandle), new object[] { barId, userId, status, ht });
            }
            else
            {
                if (chatBarFormList[barId] as ChatBar.ChatBarForm != null)
                {
                    (chatBarFormList[barId] as ChatBar.ChatBarForm).AdjustBarMemberStatus(userId, status, ht);
                }
            }
        }

        /// <summary>
        /// Shows the account id returned after registration in a modal notice.
        /// </summary>
        public void RegistResultHandle(int id)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RegistResultHandleDelegate(this.RegistResultHandle), new object[] { id });
            }
            else
            {
                VallaZaExceptionTipForm tipFrom = new VallaZaExceptionTipForm("登录账号为:" + id.ToString());
                tipFrom.ShowDialog();
            }
        }

        /// <summary>
        /// Closes the given form on the UI thread; a null form is ignored.
        /// </summary>
        public void AddContact_Bar(Form frm)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new AddContact_BarDelegate(this.AddContact_Bar), new object[] { frm });
            }
            else
            {
                if (frm == null)
                {
                    return;
                }
                frm.Close();
            }
        }

        /// <summary>
        /// 托盘图标修改状态，只允许菜单中选择 “在线、隐身模式、离开”状态
        /// </summary>
        /// <param name="type"></param>
        public void ChangeNotifyIconContextMenu(int type)
        {
            // Only type 0 changes the tray menu, to loginStateMenuStrip; other values leave it as
            // it is.
            if (type == 0)
            {
                this.notifyIcon.ContextMenuStrip = this.loginStateMenuStrip;
            }
        }

        /// <summary>
        /// 由通讯录中id（vcard.ID）获得phoneNumber
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public string GetPhoneNumByUniqueId(string uniqueId)
        {
            // Finds the phone number, the table key, whose vCard has the given UniqueId, by linear
            // scan; the first match wins. Every value must be a vCard, because a null cast result
            // is dereferenced.
            if (string.IsNullOrWhiteSpace(uniqueId))
            {
                return null;
            }

            foreach (DictionaryEntry de in this._htPhoneNumVcards)
            {
                vCard v = de.Value as vCard;
                if (v.UniqueId == uniqueId)
                {
                    return de.Key as string;
                }
            }

            return null;

        }

        /// <summary>
        /// 重写窗体主函数，侦听window的系统消息。例如设备插拔
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Exceptions from the custom handling are swallowed, and base.WndProc still runs
            // afterwards, so default message processing is never skipped.
            try
            {
                if (m.Msg == WM_DEVICECHANGE)  //监听wparam
                {
                    IntPtr wparam = m.WParam;
                    //看是什么设备插到电脑上了
                    int device_type = wparam.ToInt32();
                    switch (device_type)
                    {
                        // A device-change wParam of 7 raises the ADB check flag only when it is
                        // not already set; other values are ignored.
                        case (7):
                            if (!(getIsExcuteADBProcessFlag()))
                            {
                                //当公开变量为真的时候，开始检查手机是否已经连接上了
                                this.setIsExcuteADBProcessFlag(true);
                            }
                            break;
                        default:
                            break;
                    }
                }

                if (m.Msg == WM_HOTKEY)
                {
                    IntPtr wparam = m.WParam;
                    int hotkeyID = wparam.ToInt32();
                    // Only hotkey id 100 starts a screen capture; it must match the id used when
                    // the hotkey was registered.
                    if (hotkeyID == 100)
                    {
                        HotKeyHandle();
                    }
                }
            }
            catch (Exception)
            {
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Paints the skin image at its natural size, then fills any extra form area by stretching
        /// thin edge strips. TileFlipXY sets how pixels at the source edges are sampled.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            ImageAttributes attr = new ImageAttributes();
            attr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
            if (this.BackgroundImage != null)
            {
                Image img = this.BackgroundImage;
                e.Graphics.DrawImage(img, new Rectangle(new Point(0, 0), new Size(img.Width, img.Height)), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attr);

                if (this.Width > img.Width)
                {
                    // Extra width is filled by stretching the image's rightmost 3-pixel column.
                    // Example: a form 400 wide with a 300-wide image fills x 300–399 from columns
                    // 297–299.
                    e.Graphics.DrawImage(img, new Rectangle(new Point(img.Width, 0), new Size(this.Width - img.Width, img.Height)), img.Width - 3, 0, 3, img.Height, GraphicsUnit.Pixel, attr);
                }

                if (this.Height > img.Height)
                {
                    // Extra height is filled by stretching a 3-pixel-high strip taken from the
                    // image's bottom rows across the whole form width.
                    e.Graphics.DrawImage(img, new Rectangle(new Point(0, img.Height), new Size(this.Width, this.Height - img.Height)), 0, img.Height - 3, img.Width, 3, GraphicsUnit.Pixel, attr);
                }
            }

            attr.Dispose();
            base.OnPaint(e);
        }

        /// <summary>
        /// 根据img或者CS_s中的背景图片路径得到 主体色值，当前窗体的前端色值（主窗体、个人聊天窗体、聊吧聊天窗体）
        /// </summary>
        /// <param name="img"></param>
        public void GetMainToneAndSetForeColor(Image img = null)
        {
            if (img != null)
            {
                Common_s.FORM_BACKGROUDIMAGE = img;
            }
            this.clrMainTone = Common_s.GetMainToneOfImage(200, 60, 80, 30);

            //判断是否要改变主窗体前端字体颜色：主联系窗体
            if (this.top != null)
            {
                // Chat titles use black when R+G+B is above 150 and white otherwise. Example: a
                // tone of (60,50,50) sums to 160 and gives black; (40,40,40) sums to 120 and gives
                // white.
                if (this.clrMainTone.R + this.clrMainTone.G + this.clrMainTone.B > 150)
                {
                    Common_s.ChatFormTitleForeColor = Color.Black;
                }
                else
                {
                    Common_s.ChatFormTitleForeColor = Color.White;
                }
                this.top.SetForeColor(Common_s.ChatFormTitleForeColor);
            }
            //ChatFormTabControl
            if (this.chatFormList != null && this.chatFormList.Count > 0)
            {
                // Every value in chatFormList must be a ChatForm, and every value in
                // chatBarFormList a ChatBarForm, or the null cast result throws.
                foreach (DictionaryEntry de in this.chatFormList)
                {
                    ChatForm chatFrm = de.Value as ChatForm;
                    chatFrm.SetFormTitleForeColor(Common_s.ChatFormTitleForeColor);
                }
            }
            //ChatBarFormTabControl
            if (this.chatBarFormList != null && this.chatBarFormList.Count > 0)
            {
                foreach (DictionaryEntry de in this.chatBarFormList)
                {
                    ChatBar.ChatBarForm chatBarFrm = de.Value as ChatBar.ChatBarForm;
                    chatBarFrm.SetFormTitleForeColor(Common_s.ChatFormTitleForeColor);
                }
            }

            //以上都是联系窗体的前端设置，
            //通用窗体的前端设置
            Color mainTone = Common_s.GetMainToneOfImage(130, 33, 5, 1);
            bool ifChange = true;
            if (ifChange)
            {
                if (mainTone.R + mainTone.G + mainTone.B > 280)
                {
                    Common_s.FormTitleForeColor = Color.Black;
                }
                else
                {
                    Common_s.FormTitleForeColor = Color.White;
                }
                Hashtable htAutoDrawForms = Common_s.GetAllOpenedForms();
                if (htAutoDrawForms != null && htAutoDrawForms.Count > 0)
                {
                    foreach (DictionaryEntry de in htAutoDrawForms)
                    {
                        if (de.Value is VallaZaBaseForm)
                        {
                            (de.Value as MelsaRia.VallaZaForm.VallaZaBaseForm).FormTitleForeClr = Common_s.FormTitleForeColor;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 由sms返回的好友集合
        /// </summary>
        /// <returns></returns>
        public ArrayList GetContactedListBySms()
        {
            return this.messageChatModeControl.GetContactedListBySms();
        }

        /// <summary>
        /// 返回由calllog返回的好友集合
        /// </summary>
        /// <returns></returns>
        public ArrayList GetContactedListByCallLog()
        {
            // Returns null, not an empty list, when no call logs are loaded or the call control
            // does not exist.
            if (htCallLogs == null || htCallLogs.Count <= 0 || this.callAllModeControl == null)
            {
                return null;
            }

            return callAllModeControl.GetContactedListByCallLog();
        }
        /// <summary>
        /// 将刚刚保存的通讯录更新到最近和通讯录中
        /// </summary>
        /// <param name="phoneNum"></param>
        public void SaveContactToRecent(string phoneNum)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SaveContactToRecentDelegate(this.SaveContactToRecent), new object[] { phoneNum });
            }
            else
            {
                if (this.recentlyControlPanel != null)
                {
                    // A leading "000" is removed before the update. Example: "000123456" becomes
                    // "123456", while "123000" is left unchanged.
                    if (!string.IsNullOrWhiteSpace(phoneNum) && phoneNum.IndexOf("000") == 0)
                    {
                        phoneNum = phoneNum.Substring(3, phoneNum.Length - 3);
                    }
                    this.recentlyControlPanel.UpdateRecentTree(phoneNum);
                }
            }
        }

        /// <summary>
        /// Adds a bar to the contact search box as a vCard with Role "ChatBar", the bar name plus a
        /// suffix, and the bar id as both phone and UniqueId, passing barId 0. Every other call
        /// passes a null table with isAdd and barId, which is how bars are removed by id.
        /// </summary>
        public void AddOrDeleteChatBarInfoToSearchCtrl(ChatBar.ChatBarInfo info, bool isAdd = true, int barId = 0)
        {
            if (info != null && isAdd)
            {
                vCard vc = new vCard();
                vc.Role = "ChatBar";
                vc.FormattedName = info.BarName + "(聊吧)";
                vc.Phones.Add(new vCardPhone(info.BarId.ToString()));
                vc.UniqueId = info.BarId.ToString();

                Hashtable ht = new Hashtable();
                ht.Add(vc.UniqueId, vc);

                this.contactSearchTextBox.AddOrDeleteParam(ht, true, 0);
            }
            else
            {
                this.contactSearchTextBox.AddOrDeleteParam(null, isAdd, barId);
            }

        }

        /// <summary>
        /// 热键响应方法
        /// </summary>
        private void HotKeyHandle()
        {
            // Previous targets are cleared first, so an image never goes to a window chosen by an
            // earlier capture.
            this.activatedChatForm = null;
            this.activatedChatBarForm = null;

            bool isActivated = false;
            // The first activated chat window wins; group windows are checked only when no chat
            // window is active. If neither is active, the capture still runs and the image only
            // reaches the clipboard.
            foreach (DictionaryEntry de in this.chatFormList)
            {
                ChatForm c = (ChatForm)de.Value;
                if (c.IsFormActivated)
                {
                    this.activatedChatForm = c;
                    isActivated = true;
                    break;
                }
            }

            if (!isActivated)
            {
                foreach (DictionaryEntry de in this.chatBarFormList)
                {
                    ChatBar.ChatBarForm c = (ChatBar.ChatBarForm)de.Value;
                    if (c.IsFormActivated)
                    {
                        this.activatedChatBarForm = c;
                        isActivated = true;
                        break;
                    }
                }
            }

            PrintScreenForm printScreenFrm = new PrintScreenForm();
            // A fresh dialog and handler are created for each hotkey press; the dialog is modal,
            // so captures do not overlap.
            printScreenFrm.SavePicToRichtextBox += new EventHandler(InsertImageToRichTextBoxHandler);
            printScreenFrm.ShowDialog();
            printScreenFrm.Dispose();
        }

        private void InsertImageToRichTextBoxHandler(object sender, EventArgs e)
        {
            // The event sender is the captured Bitmap, not the dialog; any other sender type makes
            // the cast throw.
            Bitmap img = (Bitmap)sender;
            if (img != null)
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                // The image is encoded as PNG into a memory stream, and that stream is placed on
                // the clipboard under the Bitmap format name before insertion.
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                System.Windows.Forms.Clipboard.SetData(System.Windows.Forms.DataFormats.Bitmap, ms);

                if (this.activatedChatForm != null)
                {
                    this.activatedChatForm.InsertImageIntoInputTextBox(img);
                }
                else if (this.activatedChatBarForm != null)
                {
                    this.activatedChatBarForm.InsertImageIntoInputTextBox(img);
                }
            }
        }

        /// <summary>
        /// Removes the first entry in htCallLogsAll whose value matches call by the == operator.
        /// </summary>
        public void DeleteCallLogHtByValue(CallLog call)
        {
            if (call == null || htCallLogsAll == null || htCallLogsAll.Count <= 0)
            {
                return;
            }

            foreach (DictionaryEntry de in htCallLogsAll)
            {
                CallLog each = de.Value as CallLog;
                if (each == call)
                {
                    // The method returns right after Remove, because changing a Hashtable
                    // invalidates its enumerator, and a further loop step would throw.
                    htCallLogsAll.Remove(de.Key);
                    return;
                }
            }

        }

        /// <summary>
        /// Switches the main tab: 1 shows messages, 2 shows calls, and any other value shows
        /// contacts. The click handlers receive null sender and event args.
        /// </summary>
        public void SwitchTabMenu(byte index = 0)
        {
            object sender = null;
            EventArgs e = null;

            if (index == 1)
            {
                messagePictureBox_Click(sender, e);
            }
            else if (index == 2)
            {
                callPictureBox_Click(sender, e);
            }
            else
            {
                contactPictureBox_Click(sender, e);
            }

        }

        public void ShowForm()
        {
            Rectangle rect = Screen.PrimaryScreen.WorkingArea;
            // Brings back a window hidden at a screen edge. At the right edge, where X equals
            // working width minus 2, it moves so its right side is 1 pixel from the edge; example:
            // width 1920 and form width 300 give X 1619. The inner controls shift left by one
            // pixel when listPanel sits at X 2.
            if (this.Location.X == rect.Width - 2)
            {
                this.Location = new Point(rect.Width - this.Width - 1, this.Location.Y);

                if (this.listPanel.Location.X == 2)
                {
                    this.listPanel.Location = new Point(this.listPanel.Location.X - 1, this.listPanel.Location.Y);
                    this.menuControl.Location = new Point(this.menuControl.Location.X - 1, this.menuControl.Location.Y);
                    this.contactSearchTextBox.Location = new Point(this.contactSearchTextBox.Location.X - 1, this.contactSearchTextBox.Location.Y);
                    this.messageSearchTextBox.Location = new Point(this.messageSearchTextBox.Location.X - 1, this.messageSearchTextBox.Location.Y);
                }

            }
            else if (this.Location.Y == (-this.Height+2))
            {
                this.Location = new Point(this.Location.X, 1);
            }
        }

        public Hashtable GetAllContactsVcard()
        {
            // Returns a new table holding every htVcards entry except those with int keys. The
            // table is empty, not null, when there are no cards.
            Hashtable AllContactsVcard = new Hashtable();
            if (htVcards == null || htVcards.Count <= 0)
            {
                return AllContactsVcard;
            }

            foreach (DictionaryEntry contactVcard in this.htVcards)
            {
                //1.id为vcardid
                if (contactVcard.Key is int)
                {
                    continue;
                }

                AllContactsVcard.Add(contactVcard.Key, contactVcard.Value);
            }

            return AllContactsVcard;

        }

        /// <summary>
        /// 根据realtalkId得到phoneNumber
        /// </summary>
        /// <param name="realtalkId">realtalkId</param>
        public string getPhoneNumByRealtalkId(int realtalkId)
        {
            // Finds the phone number, the table key, whose state entry's userID matches, by linear
            // scan; the first match wins. A non-positive id, or an empty or null table, gives
            // null, and values that are not ContactChatObj are skipped.
            if (realtalkId <= 0 || this.htPhoneChatStateR == null || this.htPhoneChatStateR.Count <= 0)
            {
                return null;
            }

            foreach (DictionaryEntry de in this.htPhoneChatStateR)
            {
                ContactChatObj c = de.Value as ContactChatObj;
                if (c != null)
                {
                    if (c.userID == realtalkId)
                    {
                        return de.Key as string;
                    }
                }
            }

            return null;

        }
    }
}
