/*
 * Runs the main window's own behaviour and handles the callbacks it receives from the chat and
 * mobile connections. When auto-hide is on in the INI file, a mouse-up docks the window against
 * the right edge of the screen. The contact-photo source is switched between the phone and the
 * server, and the shared `_isShowServerImage` flag records which one is active. Cached contacts
 * are read and saved through `_contactCacheLogic` on background threads. Chat-room callbacks
 * arrive on other threads and are re-run on the UI thread through `Invoke`. There they show tip
 * dialogs, update `chatBarControl`, the open chat windows, the search control and the join and
 * create counters in `Common_s`.
 */
using System;
using System.Xml;
using System.Threading;
using System.Collections;
using System.Windows.Forms;    
using System.Drawing;
using MelsaRia.VallaZaForm;
using System.Drawing.Imaging;
using PelveRex.userControl;
using System.Management;
/*使用的公共类*/
using PelveRex.ChatBar;


namespace PelveRex
{
    public partial class Form1 :VallaZaMainBaseForm
    {
        //窗口移动
        private void Form1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {            
            INIClass myIniClass = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string IfAutoHide = myIniClass.IniReadValue("CommonSet", "IfAutoHide");
            if (IfAutoHide == "1")
            {
            }
        }
        private void Form1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The INI file is opened and read again on each event, so a changed IfAutoHide value
            // is seen on the next mouse press without a restart.
            INIClass myIniClass = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string IfAutoHide = myIniClass.IniReadValue("CommonSet", "IfAutoHide");
        }
        private void Form1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            INIClass myIniClass = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string IfAutoHide = myIniClass.IniReadValue("CommonSet", "IfAutoHide");
            // `WorkingArea` leaves out the taskbar, so the docking position is measured against
            // the part of the screen that windows can use.
            int currScreenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int currScreenHight = Screen.PrimaryScreen.WorkingArea.Height;
            if (IfAutoHide == "1")
            {
              
                // The window docks only when its right edge reaches or passes the right edge of
                // the working area. For example, with a working width of 1920 and a form width of
                // 300, X = 1500 returns at once. X = 1700 moves the form to X = 1910, so a
                // 10-pixel strip stays visible and Y is kept.
                if (this.Location.X < (currScreenWidth - this.Width))
                {
                    return;
                }
                this.Location = new Point(currScreenWidth - 10, this.Location.Y);
            }
        }

        /// <summary>
		/// 从ini配置文件中获取配置
        /// 读取显示方式
        /// 0：强制使用手机ntpf / 1：没有则显示电脑保存ntpf
		/// </summary>
        public int GetShowHeadTypeFromConfig() 
        {
            // The show type is kept as text under the HeadShowAndSyncSet section and converted on
            // every call.
            INIClass myIniClass = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string showType = myIniClass.IniReadValue("HeadShowAndSyncSet", "ShowType");
            // `Convert.ToInt32` gives 0 for a null string and throws `FormatException` for text
            // that is not a number, so the key must hold a number.
            int setup_showType = System.Convert.ToInt32(showType);
            return setup_showType;
        }
		
        /// <summary>
		/// 配置验证论J取
		/// </summary>
        private void SetIsShowServerImg()
        {
            // Only 0 selects phone photos; 1 and any other number turn on server photos.
            int showType = GetShowHeadTypeFromConfig();
            if (showType == 0) 
            {
                this._isShowServerImage = false;
            }
            else
            {
                this._isShowServerImage = true;
            }
        }

		/// <summary>
		/// 切Q H前的L示B兀HR的情r4r的L示Master
		/// </summary>
		/// <param name="type">int</param>
		/// 0:筞示本二取；1：
        public void  SwitchHeadShowType(int type)
        {
            // Values other than 0 and 1 are ignored, so neither the flag nor the panels change.
            if (type != 0 && type != 1)
            {
                return;
            }
            // Each branch returns early when the requested source is already active. The reset and
            // the network requests below therefore run only on a real change.
            if (type == 0)
            {
                if (!this._isShowServerImage)
                {
                    return;
                }
                else
                {
                    this._isShowServerImage = false;
                }

            }
            else if (type == 1)
            {
                if (this._isShowServerImage)
                {
                    return;
                }
                else
                {
                    this._isShowServerImage = true;
                }
            }
            // Both branches first reset the three contact panels to the default head image, so
            // photos from the old source do not stay on screen while the new ones load.
            if (!this._isShowServerImage)
            /**
             * 不L示论J
             * */
            {
                //最近联系人L示曦头像
                this.contactlistPanel.SetAllContactShowHead(this.defaultHeadImg); //Fbook形
                this.localContactlistPanel.SetAllContactShowHead(this.defaultHeadImg);  //地域联系人
                this.recentlyControlPanel.SetAllContactShowHead(this.defaultHeadImg); 

                // In phone mode the pictures are asked for again from the mobile connection, and
                // the replies later replace the placeholders.
                sendPacketToMobileServer.sendGetMobileImagePacket();//取得移邮论J
            }
            else if (this._isShowServerImage)
            {
                //清空缓存数据
                this._alConHasHeadImgInMobile.Clear();

                //最近联系人L示曦头像
                this.contactlistPanel.SetAllContactShowHead(this.defaultHeadImg);
                this.localContactlistPanel.SetAllContactShowHead(this.defaultHeadImg);
                this.recentlyControlPanel.SetAllContactShowHead(this.defaultHeadImg); 


                // 5r的更新论Jro上的移邮论J
                string toPhoneNum;
                ContactChatObj toContactChatObj;
                // Each contact in the chat-state table is visited, and its photo is requested from
                // the server one contact at a time.
                foreach (DictionaryEntry de in htPhoneChatStateR)
                {
                    toContactChatObj = (ContactChatObj)de.Value;
                    toPhoneNum = toContactChatObj.phoneNumber;
                    // Unregistered contacts have no server account to take a photo from, so they
                    // keep the default image.
                    if (toContactChatObj.onlineState== ContactChatObj.OnlineState.unRegist)
                    {
                        continue;/**
                        * 有onlineState tのB的rg下去, 拉取位移动头，只有为注册用户才可以拉取
                        * */ 
                    }
                    threadShowServerImage(toPhoneNum, toContactChatObj,true);

                }






            }
        
        
        
        
        }

		/// <summary>
		/// t置顺ずWmic
		/// </summary>
		/// <param name="bl">bool</param>
        public void SetModifyConForm_CannotModifyInfo(bool bl) 
        {
            // With no contact-edit window open there is nothing to update.
            if (Common_s.All_ModifyCon_Forms.Count <= 0) 
            {
                return;
            }
            MODIFYCON_FORM_ATTR toModForm_attr;
            foreach (DictionaryEntry de in Common_s.All_ModifyCon_Forms)
            {
                toModForm_attr = (MODIFYCON_FORM_ATTR)de.Value;
                // The terminal type picks which edit-form class is stored in the entry. The `as`
                // cast result is used at once, so the type field must match the form's real class.
                // Entries of any other terminal type are left unchanged.
                if (toModForm_attr.type == PelbeRia.Common.TERMINAL_TYPE.TERMINAL_TYPE_WINDOWSMOBILE) //Windows mobile
                {
                    (toModForm_attr.form as ModifyConForm).IsAllowModifyInfo = bl; //窗体的状态 和 commonSet的配置
                    (toModForm_attr.form as ModifyConForm).BlockUI_UnEnabledModifyInfo_ByFlag(bl);
                }
                else if (toModForm_attr.type == PelbeRia.Common.TERMINAL_TYPE.TERMINAL_TYPE_ANDROID) 
                {
                    (toModForm_attr.form as ModifyConForm_PermitRepeat).IsAllowModifyInfo = bl;
                    (toModForm_attr.form as ModifyConForm_PermitRepeat).BlockUI_UnEnabledModifyInfo_ByFlag(bl);

                }
            }
        }



        #region 存联系人DB
		/// <summary>
		/// 联系人到数据存
		/// </summary>
		/// <param name="ht">Hashtable</param>
        public void SaveContactCache(Hashtable ht)
        {
            // Nothing is saved while the cache logic is missing or the table is null.
            if (this._contactCacheLogic == null || ht == null)
            {
                return;
            }
            ArrayList toAL = new ArrayList();
            ContactCacheObj toCCbj;
            string tempStrValue;
            // Each entry becomes one cache record, with the key as the unique id and the value as
            // the vCard text. A key or value that is not a string is stored as null through the
            // `as` cast.
            foreach (DictionaryEntry de in ht)
            {
                toCCbj = new ContactCacheObj();
                tempStrValue = (de.Value as string);
                toCCbj.UniqueId = (de.Key as string);
                toCCbj.VCardContact = (de.Value as string);
                // Contacts saved here are marked as not new, so
                // `GetAllNewContactFromCache_ArrayList` does not return them as new contacts.
                toCCbj.IsNewContact = false;
                toAL.Add(toCCbj);
            }
            this._contactCacheLogic.SaveContacts_Thread(toAL);
        }

		/// <summary>
		/// T界面绦写婊勖Y料库
		/// </summary>
		/// <returns>ArrayList Object </returns>
        public ArrayList GetAllContactCache()
        {
            // Returns null rather than an empty list when there is no cache logic, so callers must
            // check for null, as `ReadCacheModeHandle` does.
            if (this._contactCacheLogic == null)
            {
                return null;
            }
            return this._contactCacheLogic.GetContacts_ArrayList();

        }
        #endregion
        #region 从昃哟娴玫叫录新联系
		/// <summary>
		/// 删除缓存中的新联系人
		/// </summary>
        public void DeleteAllNewContactFromCache()
        {
            if (this._contactCacheLogic == null)
            {
                return;
            }
            this._contactCacheLogic.DeleteAllNewContact();

        }

        /// <summary>
        /// 启动线程读取缓存中的联系人
        /// </summary>
        public void GetContacts_ArrayList_Thread()
        { 
            // A background thread does not keep the process alive at exit. Reading the cache here
            // keeps the database work off the UI thread.
            Thread getContactThread=new Thread(new ThreadStart(ReadCacheModeHandle));
            getContactThread.IsBackground = true;
            getContactThread.Start();
        }
        #endregion
        #region 启动线程询问数据库新联系人
        /// <summary>
        /// 启动线程询问数据库新联系人
        /// </summary>
        public void StartThread_GetNewContactFromCache() 
        {
            Thread getNewContactFromCacheThread = new Thread(new ThreadStart(GetNewContactFromCache));
            getNewContactFromCacheThread.IsBackground = true;
            getNewContactFromCacheThread.Start();
        }

        /// <summary>
		/// 从昃哟娴玫叫录新联系人
		/// </summary>
        public void GetNewContactFromCache()
        {
            if (this._contactCacheLogic == null)
            {
                return;
            }
            // The new-contact list is stored in `Common_s.ListNewConFromCache` before it is passed
            // on, so other code can read it after this call.
            try
            {
                ArrayList alNewContact = this._contactCacheLogic.GetAllNewContactFromCache_ArrayList();
                Common_s.ListNewConFromCache = alNewContact;
                this.ReadCacheOver_WithMobileConn(alNewContact);
            }
            catch (Exception e)
            {
                TextLog.GetInstance().WriteLog("GetNewContactFromCache: " + e.ToString());
            }
        }
        #endregion











		/// <summary>
		/// 从昃哟媛新联系人，把其加入T界面
		/// </summary>
        public void ReadCacheModeHandle()
        {
            //初始化DB
            if (this._contactCacheLogic == null)
            {
                return;
            }
            // `AlterTable` runs before any read, so the table is prepared before
            // `GetAllContactCache` queries it.
            this._contactCacheLogic.AlterTable();

            ArrayList al = this.GetAllContactCache();
            if (al != null)
            {
                // `initContactCount` records how many contacts came from the cache, and nothing is
                // recorded when the result is null.
                this.initContactCount = al.Count;
                for (int i = 0; i < al.Count; i++)
                {
                    ContactCacheObj toVcFromCache = (al[i] as ContactCacheObj);
                    // Each cached vCard is added with `false` as the second argument. The panels
                    // are drawn once, after the loop, instead of once per contact.
                    this.addContactToListPanel(toVcFromCache.VCardContact, false);
                }

                // The first-letter index is sorted before drawing so the letter groups appear in
                // order.
                this.firstLetterArrayList.Sort();
                this.contactlistPanel.drawContacts(this.firstLetterArrayList);

                this.localContactlistPanel.drawContacts(this.htLocalityList);
            }
            // This call runs whether or not the cache returned any contacts.
            this.ReadCacheByThreadToMianForm();
        }

		/// <summary>
        /// 获取所有已注c用粜联系人(bool:不包含本机用)
        /// </summary>
        public Hashtable GetAllRegistedUser(bool isIncludeCurrUser)
        {
            // Returns null if the contact panel has not been created yet; otherwise the panel's
            // own filtering applies.
            if (this.contactlistPanel == null)
            {
                return null;
            }
           return this.contactlistPanel.GetAllRegistedUser(isIncludeCurrUser);
        }
        
		/// <summary>
        /// 全局O置W址栏和M消息盒的回x键
        /// </summary>
        public void SetSendMsgKeyMode(byte mode, bool isWriteIniFile)
        {
            // Only modes 1 and 2 are valid, and any other value falls back to 2. For example, a
            // mode of 0 is applied as 2 to every window below.
            if (mode != 1 && mode != 2)
            {
                mode = 2;
            }
            // `chatFormList` is enumerated as `DictionaryEntry` items, and only values that really
            // are `ChatForm` instances are updated.
            if (this.chatFormList != null && this.chatFormList.Count > 0)
            {
                DictionaryEntry de;
                ChatForm currForm;
                foreach (Object o in this.chatFormList)
                {
                    de = (DictionaryEntry)o;
                    currForm = de.Value as ChatForm;
                    if (currForm != null)
                    {
                        currForm.SetSendMode(mode);
                    }
                }
            }
            // Chat-room windows get the same mode, so every open input box reacts to the same send
            // key.
            if (this.chatBarFormList != null && this.chatBarFormList.Count > 0)
            {
                DictionaryEntry de;
                ChatBar.ChatBarForm currForm;
                foreach (Object o in this.chatBarFormList)
                {
                    de = (DictionaryEntry)o;
                    currForm = de.Value as ChatBar.ChatBarForm;
                    if (currForm != null)
                    {
                        currForm.SetSendMode(mode);
                    }
                }
            }
            // When the settings window is open, its hot-key control is changed to match, with
            // `false` as the second argument.
            if (Common_s.IsFormExistByFormName("CommonSetForm") != null)
            {
                ((Common_s.IsFormExistByFormName("CommonSetForm")) as CommonSetForm).SetHotKeySetting(mode, false);
            }

        }








		/// <summary>
		/// 申请加入bNc的回Ｐ理
		/// </summary>
		/// <param name="barId">int</param>
		/// <param name="userId">int</param>
		/// <param name="content">string</param>
        public void AskForJoinTipHandle_ForMaster(int barId, int userId, string content)
        {
            /*
             * threadSafe
             */
            if (this.InvokeRequired)
            {
                // `Invoke` re-runs this method on the UI thread with the same arguments and blocks
                // the caller until it returns. Because of the modal dialog below, that is when the
                // user closes it.
                this.Invoke(new AskForJoinTipHandle_ForMasterDelegate(this.AskForJoinTipHandle_ForMaster), new object[] { barId, userId, content });
            }
            else
            {
                // The tip is built from four labelled parts in this order: the applicant id as a
                // link, fixed text, the bar id as a link, and the extra message on a new line. The
                // ids run 0 to 3 in the same order.
                ArrayList contentAL = new ArrayList();
                //1:apllicant id
                ChatBarTipForm.MIXLABELINFO mlInfo1;
                mlInfo1 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo1.id = 0;
                mlInfo1.isLinkType = true;
                mlInfo1.text = userId.ToString();

                //2:
                ChatBarTipForm.MIXLABELINFO mlInfo2;
                mlInfo2 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo2.id = 1;
                mlInfo2.isLinkType = false;
                mlInfo2.text = "申请加入聊吧";

                //3：barInfo
                ChatBarTipForm.MIXLABELINFO mlInfo3;
                mlInfo3 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo3.id = 2;
                mlInfo3.isLinkType = true;
                mlInfo3.text = barId.ToString();

                //附加内容
                ChatBarTipForm.MIXLABELINFO mlInfo_AdditionInfo;
                mlInfo_AdditionInfo = new ChatBarTipForm.MIXLABELINFO();
                mlInfo_AdditionInfo.id = 3;
                mlInfo_AdditionInfo.isLinkType = false;
                mlInfo_AdditionInfo.text = "\r\n附加信息：" + content;

                contentAL.Add(mlInfo1);
                contentAL.Add(mlInfo2);
                contentAL.Add(mlInfo3);
                contentAL.Add(mlInfo_AdditionInfo);

                ChatBarTipForm tipForm = new ChatBarTipForm(ChatBarTipForm.ChatBarTip_Type.TIP_WITHRADIOBUTTON, contentAL, false);
                tipForm.SetIsShowImage(true);
                ArrayList radioContentAL = new ArrayList();
                radioContentAL.Add("同意");
                radioContentAL.Add("拒绝");
                tipForm.SetRadioButtonsText(radioContentAL, 0);
                tipForm.ShowDialog();
                if (tipForm.IsConfirm)
                {
                    // The checked index is compared against 1 for agree and 2 for reject. Any
                    // other index sends no reply, and cancelling the dialog also sends nothing.
                    int choosed = tipForm.GetRadioButtonCheckedIndex();
                    if (choosed == 1)
                    {// agree
                        // The reply carries the bar id, the current user as the deciding member,
                        // the applicant, and 1 for agree or 0 for reject.
                        this.sendPacketToChatServer.SendPacket_MasterIsAgreeAskingJoin(barId, Common_s.CurrUserId, userId, 1);

                    }
                    else if (choosed == 2)
                    { // reject
                        this.sendPacketToChatServer.SendPacket_MasterIsAgreeAskingJoin(barId, Common_s.CurrUserId, userId, 0);
                    }
                }

            }
        }

		/// <summary>
		/// 申请加入bNc成功的回Ｐ理
		/// </summary>
		/// <param name="type">byte</param>
		/// <param name="barId">int</param>
		/// <param name="barName">string</param>
		/// <param name="barFaceId">byte</param>
		/// <param name="creatorId">int</param>
		/// <param name="creatorNickName">string</param>
		/// <param name="beUserId">int</param>
        public void SuccTipHandle_ForOwn(byte type, int barId, string barName, byte barFaceId, int creatorId, string creatorNickName, int beUserId = 0)
        {

            // Same UI-thread pattern as above. The type code picks the case: 1 left, 2 dissolved,
            // 3 request approved, 4 removed, 5 added directly, 6 member removed by this user, 7
            // request rejected.
            if (this.InvokeRequired)
            {
                this.Invoke(new SuccTipHandleDelegate(this.SuccTipHandle_ForOwn), new object[] { type, barId, barName, barFaceId, creatorId, creatorNickName, beUserId });
            }
            else
            {
                
                //0：  头像处理 。开启正在聊天的聊吧，都要接收到（发起处理，否则不收）
                if (type == 1)
                {//退Nc的回Ｐ
                   // The bar's details are looked up before its node is deleted, because the name
                   // is still needed for the message and the search update afterwards. The bar
                   // must still be known here, since the result is used without a null check.
                   PelveRex.ChatBar.ChatBarInfo toDelBarInfo = this.GetBarInfoByBarId(barId);
                    VallaZaExceptionTipForm exceptionForm = new VallaZaExceptionTipForm("您已成功退出" + toDelBarInfo.BarName + "。");
                
                    exceptionForm.ShowDialog();

                    // The join counter in `Common_s` is kept in step with the tree: it goes down
                    // by one for each bar removed here and up by one for each bar added.
                    Common_s.CurrUser_JoinBarSum--;

                    this.chatBarControl.DelBarNodeDelegate(barId);
                    this.DeleteChatBarFormByBarId(barId);

                    //后台搜索数据修改
                    this.AddOrDeleteChatBarInfoToSearchCtrl(toDelBarInfo, false, toDelBarInfo.BarId);

                }
                else if (type == 2)
                {// 解散
                    PelveRex.ChatBar.ChatBarInfo toDelBarInfo = this.GetBarInfoByBarId(barId);
                    VallaZaExceptionTipForm exceptionForm = new VallaZaExceptionTipForm("您已成功解散" + toDelBarInfo.BarName);
                    
                    exceptionForm.ShowDialog();

                    // Dissolving takes one off both counters, because the creator of a bar is also
                    // counted as a member of it.
                    Common_s.CurrUser_CreateBarSum--;
                    Common_s.CurrUser_JoinBarSum--;

                    this.chatBarControl.DelBarNodeDelegate(barId);
                    this.DeleteChatBarFormByBarId(barId);

                    //后台搜索数据修改
                    this.AddOrDeleteChatBarInfoToSearchCtrl(toDelBarInfo, false, toDelBarInfo.BarId);
                }
                else if (type == 3)
                {//立即 yes 
                    // A new bar entry is built only from the fields in the callback and added to
                    // the tree as a new node.
                    PelveRex.ChatBar.ChatBarInfo toAddBarInfo = new PelveRex.ChatBar.ChatBarInfo();
                    toAddBarInfo.BarId = barId;
                    toAddBarInfo.BarName = barName;
                    toAddBarInfo.CreatorId = creatorId;
                    toAddBarInfo.CreatorName = creatorNickName;
                    toAddBarInfo.FaceId = barFaceId;

                    this.chatBarControl.AddBarNodeDelegate(toAddBarInfo, false);

                    Common_s.CurrUser_JoinBarSum++;

                    // This success tip is shown without blocking, unlike the modal messages in the
                    // other cases.
                    this.PopupTip_AskForJoinSucc_ToApplicant(barName, barId);

                    //后台搜索数据修改
                    this.AddOrDeleteChatBarInfoToSearchCtrl(toAddBarInfo,true,0);
                }
                else if (type == 4)
                {// 被T出Nc  m
                    // The removal notice is shown first, and then the node and any open window for
                    // the bar are removed. The search control is given null details and removes
                    // the bar by id only.
                    this.PopupTip_BeCull(barId, barName, creatorId, creatorNickName);
                    this.chatBarControl.DelBarNodeDelegate(barId);
                    this.DeleteChatBarFormByBarId(barId);

                    Common_s.CurrUser_JoinBarSum--;

                    //后台搜索数据修改
                    this.AddOrDeleteChatBarInfoToSearchCtrl(null, false, barId);
                    
                }
                else if (type == 5)
                {//被直接加入Nc
                    PelveRex.ChatBar.ChatBarInfo toAddBarInfo = new PelveRex.ChatBar.ChatBarInfo();
                    toAddBarInfo.BarId = barId;
                    toAddBarInfo.BarName = barName;
                    toAddBarInfo.FaceId = System.Convert.ToByte(barFaceId);
                    toAddBarInfo.CreatorId = creatorId;
                    toAddBarInfo.CreatorName = creatorNickName;
                    
                    this.chatBarControl.AddBarNodeDelegate(toAddBarInfo, false);
                    Common_s.CurrUser_JoinBarSum++;

                    // Only basic fields are known for a bar the user was added to directly, so its
                    // full details are requested from the chat server.
                    this.sendPacketToChatServer.SendPacket_QueryBarInfo(barId);

                    //后台搜索数据修改
                    this.AddOrDeleteChatBarInfoToSearchCtrl(toAddBarInfo,true,0);

                    this.PopupTip_BeJoined(barId, barName, creatorId, creatorNickName);


                }
                else if (type == 6)
                {//剔除某人  成功后的反馈
                    
                    // Settings windows are found by a name built from the bar id; for example, bar
                    // 42 gives "ChatBarSettingForm42". The removed member is deleted from that
                    // window only if it is open.
                    string formName = "ChatBarSettingForm" + barId.ToString();
                    if (Common_s.IsFormExistByFormName(formName) != null)
                    {
                        (Common_s.IsFormExistByFormName(formName) as PelveRex.ChatBar.ChatBarSettingForm).DelMemberNodeByMemId(beUserId);
                    }
                    // `chatBarFormList` is keyed by bar id, so an open chat window for the bar
                    // also loses the member's node.
                    if (this.chatBarFormList.Contains(barId))
                    {
                        (this.chatBarFormList[barId] as ChatBarForm).DeleteMemberNode(beUserId);
                    }
                    VallaZaExceptionTipForm exceptionForm = new VallaZaExceptionTipForm("踢人成功。");
                 
                    exceptionForm.ShowDialog();


                    // `DelMembers` takes a table of members, so the single removed member is
                    // wrapped in a one-entry table keyed by user id.
                    Hashtable setDelHt = new Hashtable();
                    ChatBarMemberInfo memInfo = new ChatBarMemberInfo();
                    
                    memInfo.UserId = beUserId;  memInfo.BarId = barId; 
                    
                    setDelHt.Add(beUserId,memInfo);
                    
                    //从搜索主界面 树中删除人员
                    chatBarControl.DelMembers(barId, setDelHt);
                }
                else
                {
                    // Type 7 shows who rejected the request. Type codes not listed above do
                    // nothing.
                    if (type == 7)
                    {//被bma绝
                        VallaZaExceptionTipForm exceptionForm = new VallaZaExceptionTipForm("您被" + creatorNickName + "(" + creatorId + ")拒绝加入聊吧" + barName);
                    
                        exceptionForm.ShowDialog();
                    }
                }

            }
        }


		/// <summary>
		/// 你Nc的回Ｐ理
		/// </summary>
		/// <param name="barId">int</param>
		/// <param name="barName">string</param>
		/// <param name="creatorId">int</param>
		/// <param name="creatorNickName">string</param>
        private void PopupTip_BeCull(int barId, string barName, int creatorId, string creatorNickName)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new PopupTip_BeCullDelegate(this.PopupTip_BeCull), new object[] { barId, barName, creatorId, creatorNickName });
            }
            else
            {
                /**
                 * threadSafe
                 * */
                if (barId <= 0 || creatorId <= 0)
                {
                    return;
                }

                // The message is built from four parts in order: fixed text, the remover's name
                // and id as a link, fixed text, and the bar's name and id as a link.
                ArrayList contentAL = new ArrayList();
                //1:操作者操作
                ChatBarTipForm.MIXLABELINFO mlInfo1;
                mlInfo1 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo1.isLinkType = false;
                mlInfo1.text = "您已被";

                //2:
                ChatBarTipForm.MIXLABELINFO mlInfo2;
                mlInfo2 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo2.isLinkType = true;
                mlInfo2.text = creatorNickName + "(" + creatorId.ToString() + ")";

                //3：
                ChatBarTipForm.MIXLABELINFO mlInfo3;
                mlInfo3 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo3.isLinkType = false;
                mlInfo3.text = "请出聊吧";

                //4：被操作聊吧
                ChatBarTipForm.MIXLABELINFO mlInfo4;
                mlInfo4 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo4.isLinkType = true;
                mlInfo4.text = barName + "(" + barId.ToString() + ")";

                contentAL.Add(mlInfo1);
                contentAL.Add(mlInfo2);
                contentAL.Add(mlInfo3);
                contentAL.Add(mlInfo4);
                ChatBarTipForm tipForm = new ChatBarTipForm(ChatBarTipForm.ChatBarTip_Type.WARNING_COMMON, contentAL, true);
                tipForm.SetIsShowImage(true);
                tipForm.ShowDialog();


            }
        }
		/// <summary>
		/// 直接加入Nc的回Ｐ理
		/// </summary>
		/// <param name="barId">int</param>
		/// <param name="barName">string</param>
		/// <param name="creatorId">int</param>
		/// <param name="creatorNickName">string</param>
        private void PopupTip_BeJoined(int barId, string barName, int creatorId, string creatorNickName)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new PopupTip_BeJoinedDelegate(this.PopupTip_BeJoined), new object[] { barId, barName, creatorId, creatorNickName });
            }
            else
            {
                VallaZaExceptionTipForm exceptionForm = new VallaZaExceptionTipForm("您已被邀请加入" + barName);
            
                exceptionForm.ShowDialog();
            }
        }

		/// <summary>
		/// 申请加入bNc成功的回Ｐ
		/// </summary>
		/// <param name="barName">string</param>
		/// <param name="barId">int</param>
        private void PopupTip_AskForJoinSucc_ToApplicant(string barName, int barId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new PopupTip_AskForJoinSucc_ToApplicant_Delegate(this.PopupTip_AskForJoinSucc_ToApplicant), new object[] { barName, barId });
            }
            else
            {
                // A non-positive bar id shows no tip.
                if (barId <= 0)
                {
                    return;
                }
                ArrayList contentAL = new ArrayList();
                ChatBarTipForm.MIXLABELINFO mlInfo1;
                mlInfo1 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo1.id = 0;
                mlInfo1.isLinkType = false;
                mlInfo1.text = "您已成功加入";

                //3：
                ChatBarTipForm.MIXLABELINFO mlInfo3;
                mlInfo3 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo3.id = 3;
                mlInfo3.isLinkType = true;
                mlInfo3.text = barName + "(" + barId.ToString() + ")";

                contentAL.Add(mlInfo1);
                contentAL.Add(mlInfo3);
                ChatBarTipForm tipForm = new ChatBarTipForm(ChatBarTipForm.ChatBarTip_Type.TIP_WITHLINK, contentAL, true);
                tipForm.SetIsShowImage(true);
                // `Show` returns at once, so this tip does not block the UI thread the way the
                // modal dialogs do.
                tipForm.Show();
            }
        }



		/// <summary>
        /// 删除，修改聊停╫s通
		/// </summary>
		/// <param name="info">PelveRex.ChatBar.ChatBarInfo</param>
		/// <param name="isSucc">bool</param>
		/// <param name="mode">byte</param>
        private void MemberModifyBarSettingResultHandle(PelveRex.ChatBar.ChatBarInfo info, bool isSucc, byte mode = 1)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MemberModifyBarSettingReaultHandle_Dele(this.MemberModifyBarSettingResultHandle), new object[] { info, isSucc, mode });
            }
            else
            {
                // A failure shows its message first, but the method goes on. With valid bar info
                // the settings window is still closed below.
                if (!isSucc)
                {
                    //异常反馈                    
                    VallaZaExceptionTipForm exceptionForm = new VallaZaExceptionTipForm("修改失败。");
                 
                    exceptionForm.ShowDialog();
                }
                // Null info or a non-positive bar id stops the method after the failure message,
                // so no window is searched for.
                if (info == null || info.BarId <= 0)
                {
                    return;
                }


                string formName = "ChatBarSettingForm" + info.BarId.ToString();
                // The tree node is changed only on success, using the given mode (1 by default).
                if (isSucc)
                {
                    //修改NcW
                    this.chatBarControl.ModifyBarNodeDelegate(info, mode);
                }
                //关闭设置窗口
                if (Common_s.IsFormExistByFormName(formName) != null)
                {
                    (Common_s.IsFormExistByFormName(formName) as ChatBar.ChatBarSettingForm).Close();
                }


            }
        }


		/// <summary>
		/// 申且蚍加Li位c
		/// </summary>
		/// <param name="barId">int</param>
		/// <param name="applicantUserId">int</param>
		/// <param name="applicantPhoneNum">string</param>
		/// <param name="beApplicantUserId">int</param>
		/// <param name="content">string</param>
        private void BeAskedForMakeFriendsHandle(int barId, int applicantUserId, string applicantPhoneNum, int beApplicantUserId, string content)
        {

            if (this.InvokeRequired)
            {
                this.Invoke(new BeAskedForMakeFriendsDelegate(this.BeAskedForMakeFriendsHandle), new object[] { barId, applicantUserId, applicantPhoneNum, beApplicantUserId, content });
            }
            else
            {
                // Both lookups go through `chatBarControl`. The bar must be known, because its
                // name is used below without a null check; a missing member is handled by showing
                // "-" for the name.
                ChatBarMemberInfo memberInfo = this.chatBarControl.GetMemberInfoByMemberId(barId, applicantUserId);
                ChatBarInfo barInfo = this.chatBarControl.GetBarInfoByBarId(barId);

                ArrayList contentAL = new ArrayList();
                //1:聊吧
                ChatBarTipForm.MIXLABELINFO mlInfo1;
                mlInfo1 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo1.id = 0;
                mlInfo1.isLinkType = false;
                mlInfo1.text = "聊吧";

                //2:
                ChatBarTipForm.MIXLABELINFO mlInfo2;
                mlInfo2 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo2.id = 1;
                mlInfo2.isLinkType = true;
                mlInfo2.text = barInfo.BarName + "(" + barId.ToString() + ")";

                //3：
                ChatBarTipForm.MIXLABELINFO mlInfo3;
                mlInfo3 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo3.id = 2;
                mlInfo3.isLinkType = false;
                mlInfo3.text = "中的";
                //4：详细信息
                ChatBarTipForm.MIXLABELINFO mlInfo4;
                mlInfo4 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo4.id = 3;
                mlInfo4.isLinkType = true;
                string contentAskMember = "";
                if (memberInfo != null)
                {
                    contentAskMember = memberInfo.NickName + "(" + applicantPhoneNum + ")";
                }
                else
                {//不可能发生 除非后台知道，而客户端不知道
                    contentAskMember = "-(" + applicantPhoneNum + ")";
                }
                mlInfo4.text = contentAskMember;
                //5:
                ChatBarTipForm.MIXLABELINFO mlInfo5;
                mlInfo5 = new ChatBarTipForm.MIXLABELINFO();
                mlInfo5.id = 4;
                mlInfo5.isLinkType = false;
                mlInfo5.text = "希望将您存为联系人。";


                contentAL.Add(mlInfo1); contentAL.Add(mlInfo2); contentAL.Add(mlInfo3);
                contentAL.Add(mlInfo4); contentAL.Add(mlInfo5);

                ChatBarTipForm.MIXLABELINFO mlInfo_AdditionInfo;
                mlInfo_AdditionInfo = new ChatBarTipForm.MIXLABELINFO();
                mlInfo_AdditionInfo.id = 5;
                mlInfo_AdditionInfo.isLinkType = false;
                mlInfo_AdditionInfo.text = "\r\n附加消息:" + content;
                contentAL.Add(mlInfo_AdditionInfo);
                //友e判S{{人是否在已Nc或直接聊天中被t
                bool isAddedToMyConList = false;
                // The chat-state table is keyed by phone number. An applicant already in it is
                // treated as a contact already, so the add-as-contact choice is not offered.
                ContactChatObj toCCObj = ((ContactChatObj)this.HtPhoneChatStateR[applicantPhoneNum]);
                if (toCCObj != null)
                {
                    isAddedToMyConList = true;
                }


                ArrayList radioContentAL = new ArrayList();
                if (!isAddedToMyConList)
                {
                    radioContentAL.Add("同意并加为联系人");
                }
                radioContentAL.Add("同意");
                radioContentAL.Add("拒绝");
                ChatBarTipForm tipForm = new ChatBarTipForm(ChatBarTipForm.ChatBarTip_Type.TIP_WITHRADIOBUTTON, contentAL, false);
                tipForm.SetRadioButtonsText(radioContentAL, 1);
                tipForm.ShowDialog();
                if (tipForm.IsConfirm)
                {
                    // The number of radio buttons tells which list was shown, so the same index
                    // can mean different things. With 3 buttons, 1 agrees and adds, 2 agrees, and
                    // 3 rejects. With 2 buttons, 1 agrees and 2 rejects.
                    int radioSum = tipForm.GetRadioButtonsSum();
                    if (radioSum == 3)
                    {
                        int choosedIndex = tipForm.GetRadioButtonCheckedIndex();
                        if (choosedIndex == 1)
                        {// agree add

                            // Agreeing sends this user's own phone number with a result of 1, and
                            // rejecting sends an empty number with 0, so the number is shared only
                            // on agreement.
                            this.sendPacketToChatServer.SendPacket_AskForMakeFriends_Respond(barId, applicantUserId, Common_s.CurrUserPhoneNum, Common_s.CurrUserId, 1);
                            string toConNickName = "";
                            if (memberInfo != null)
                            {
                                toConNickName = memberInfo.NickName;
                            }
                            // The add-contact form is opened with the applicant's number and
                            // nickname, and the name is empty when the member was not found.
                            this.chatBarControl.ShowAddConForm(applicantPhoneNum, toConNickName);

                        }
                        else if (choosedIndex == 2)
                        { // 不加聊天，同意
                            this.sendPacketToChatServer.SendPacket_AskForMakeFriends_Respond(barId, applicantUserId, Common_s.CurrUserPhoneNum, Common_s.CurrUserId, 1);

                        }
                        else if (choosedIndex == 3)
                        {

                            this.sendPacketToChatServer.SendPacket_AskForMakeFriends_Respond(barId, applicantUserId, "", Common_s.CurrUserId, 0);
                        }
                    }
                    else if (radioSum == 2)
                    {
                        int choosedIndex = tipForm.GetRadioButtonCheckedIndex();
                        if (choosedIndex == 1)
                        {// agree

                            this.sendPacketToChatServer.SendPacket_AskForMakeFriends_Respond(barId, applicantUserId, Common_s.CurrUserPhoneNum, Common_s.CurrUserId, 1);

                        }
                        else if (choosedIndex == 2)
                        { // reject
                            this.sendPacketToChatServer.SendPacket_AskForMakeFriends_Respond(barId, applicantUserId, "", Common_s.CurrUserId, 0);


                        }
                    }

                }

            }
        }

		/// <summary>
		/// 通^barId返回ChatBarInfo
		/// </summary>
		/// <param name="barId">int</param>
		/// <returns> PelveRex.ChatBar.ChatBarInfo</returns>
        public PelveRex.ChatBar.ChatBarInfo GetBarInfoByBarId(int barId)
        {
            // Non-positive ids return null at once without asking the control.
            if (barId <= 0)
            {
                return null;
            }
            return this.chatBarControl.GetBarInfoByBarId(barId);
        }

		/// <summary>
		///  C聊甘管理器筁ntf 通^userId返回ntf兀
		/// </summary>
		/// <param name="userId">int</param>
		/// <returns>string</returns>
        public string GetPhoneNumByUserId(int userId)
        {
            // Returns an empty string, not null, for a non-positive id or an empty or missing
            // table. For example, user id 0 gives "".
            if (userId <= 0 || this.htPhoneChatStateR == null || this.htPhoneChatStateR.Count <= 0)
            {
                return "";
            }
            string phoneNum;
            ContactChatObj toCCObj;
            // The table is keyed by phone number, so finding a user id needs a linear scan that
            // returns the first contact whose `userID` matches. No match gives an empty string.
            foreach (DictionaryEntry de in this.htPhoneChatStateR)
            {
                phoneNum = (string)de.Key;
                toCCObj = (ContactChatObj)de.Value;
                if (toCCObj.userID == userId)
                {
                    return phoneNum;
                }
            }
            return "";

        }





    }
}
