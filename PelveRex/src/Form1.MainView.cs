/*
 * Builds and drives the signed-in main window. drawChatForm removes the login panel, creates the
 * header, both search boxes, the menu and the bottom bar on the first sign-in and reuses them on
 * later ones, then opens the contact list. The menu handlers put one view at a time into
 * listPanel: contacts, recent contacts, messages, call logs or chat bars. They record the choice
 * in menuControl.SelectedState. freshListPanel places listPanel from contactY and the client size,
 * then resizes only the views of the current SelectedState, so each handler sets SelectedState and
 * contactY before calling it. Form1_SizeChanged reruns that layout or pins the size, depending on
 * _formState.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelveRex;
using PelveRex.userControl;
using PelveRex.ChatBar;
using CSearchLib;
using ComboxEx;
using MenuItemLib;
using NetWorkProxy;
using MelsaRia.RealComForm;
using LoginBusiness;

namespace PelveRex {
    /// <summary>
    /// 窗体1类。该窗口为登录成功后的主窗口。
    /// </summary>
    public partial class Form1 : RealComMainBaseForm {
        /// <summary>
        /// Horizontal margin on each side. The menu, the bottom bar and listPanel are placed at X =
        /// leftLine and made ClientSize.Width - 2 * leftLine wide.
        /// </summary>
        private int leftLine;

        /// <summary>
        /// 窗口滑动模拟实现函数。
        /// </summary>
        private void formShow() {
            // Runs only while listPanel sits at X 2. Moving it and its companions one pixel left
            // makes the check fail on the next call, so each call is at most a single one-pixel
            // step.
            if (listPanel.Location.X == 2) {
                listPanel.Location = new System.Drawing.Point(listPanel.Location.X - 1, listPanel.Location.Y);
                this.menuControl.Location = new System.Drawing.Point(menuControl.Location.X - 1, menuControl.Location.Y);
                this.contactSearchTextBox.Location = new Point(contactSearchTextBox.Location.X - 1, contactSearchTextBox.Location.Y);
                this.messageSearchTextBox.Location = new Point(messageSearchTextBox.Location.X - 1, messageSearchTextBox.Location.Y);
                this.isFormHiding = false;
            }
        }
        /// <summary>
        /// 成功登陆后，所要执行的函数。
        /// </summary>
        public void drawChatForm() {
            // Starting value only. drawContacts, called further down, sets contactY to 93, and
            // that is what the first listPanel layout uses.
            contactY = 120;
            // Without the lock panel, the normal background and maximizing are restored. With it
            // present, _formState becomes 3 and the skin button is hidden, and Form1_SizeChanged
            // then runs neither its state 1 nor its state 2 branch.
            if (!this.Controls.Contains(this.lockPanel)) {
                this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
                this.SetEnableMaxForm();
            } else {
                this._formState = 3;
                this.setChangeSkinBtnVisible(false);
            }

            this.Invalidate();

            // Only detaches the login panel from the form; loginPanel is still read below through
            // GetLoginHelper() for account, head and phone data.
            this.Controls.Remove(loginPanel);

            this.MaximumSize = Screen.PrimaryScreen.WorkingArea.Size;  //设置主窗口大小自适应窗体占领最大尺寸
            // Resets per-session state: the pending packet list and the contact and message info
            // strings start empty on every sign-in.
            this.sendPacketList.Clear();
            contactInfo = "";
            messageInfo = "";
            // The header is built only on the first sign-in. Later calls reuse it and just refresh
            // its account, contact count, head image and totals below.
            if (top == null) {
                top = new TopControl(this, "未登录", new MouseEventHandler(onlineState_MouseClick), this.thisSize.Width - 15);
                top.Width = this.ClientSize.Width - 8;
                top.Height = 63;
                top.SetChatServer(this.sendPacketToChatServer);
                top.SetMobileServer(this.sendPacketToMobileServer);
                top.EventHandlerAddCon += new EventHandler(AddCon_Click);
                top.Location = new System.Drawing.Point(4, 28);
                top.MouseDown += new MouseEventHandler(this.lbTip_Click);
                Common_s.SetControlDrag(top, this);
                GetMainToneAndSetForeColor(null);
            }
            // Stays 0 when there are no login parameters or Account is not positive, and that 0 is
            // what the header then receives.
            int getUserId = 0;
            LoginParamer loginParameter = loginPanel.GetLoginHelper().LoginParam;
            if (loginParameter != null && loginParameter.Account > 0) {
                getUserId = loginPanel.GetLoginHelper().LoginParam.Account;//把UserId给top页面使用
            }
            top.SetUserIdPhoneNum(getUserId, myPhoneNumber);            //设置在线用户的账号
            top.ContactTotleCount = htVcards.Count;                     //设置在线用户的联系人总数
            #region 设置头像
            // The server-supplied head type and id are used only when login parameters exist and
            // isConnect_ is set; otherwise the fixed type 2, id 0 is shown.
            if (loginParameter != null && isConnect_) {
                //依据服务端提供的头像类型和id确定头像 
                top.SetHeadType(loginParameter.HeadType, loginParameter.HeadId);
            } else {        //离线
                top.SetHeadType(2, 0);
            }
            #endregion


            top.SetTopTotleLabel(isLocalConnect_);

            // Created once like the header. Its width and its data from htVcards are refreshed on
            // every sign-in from listPanel's current size.
            if (this.contactSearchTextBox == null) {
                contactSearchTextBox = new CContactSearch();
                contactSearchTextBox.Location = new System.Drawing.Point(this.listPanel.Location.X + 4, 94);
                contactSearchTextBox.OnContactShowed += new CContactSearch.ContactShowedEventHandler(contactSearch_KeyDown);
                // Typing the Secret sequence into this box raises TriggerSecret, which is handled
                // by ShowTeamForm.
                contactSearchTextBox.Secret = "*#*#666666#*#*";
                contactSearchTextBox.TriggerSecret += ShowTeamForm;
            }
            contactSearchTextBox.Size = new Size(this.listPanel.Size.Width - 8, this.contactSearchTextBox.Height);
            contactSearchTextBox.InitParam(htVcards);
            contactSearchTextBox.SetSearchTip("搜索联系人、已加入的聊吧");
            this.threadAddControl(this.contactSearchTextBox);

            #region 初始化关键字查询控件
            // Sits at the same point as the contact search box. Only one of the two is visible at
            // a time, and the contact box is the default after sign-in.
            if (this.messageSearchTextBox == null) {
                messageSearchTextBox = new CMessageSearch();
                messageSearchTextBox.Location = new System.Drawing.Point(this.listPanel.Location.X + 4, 94);
                messageSearchTextBox.OnMessageShowed += new CMessageSearch.MessageShowedEventHandler(MessageSearch_KeyDown);
            }
            messageSearchTextBox.InitParam(this.htMessages);
            messageSearchTextBox.Size = new Size(this.listPanel.Size.Width - 8, this.messageSearchTextBox.Height);
            messageSearchTextBox.SetSearchTip("输入关键字,点击左侧图标搜索短信");
            this.threadAddControl(this.messageSearchTextBox);
            this.messageSearchTextBox.Visible = false;
            #endregion


            // The menu must exist before drawContacts runs, because drawContacts and
            // freshListPanel read its SelectedState and selected index.
            if (menuControl == null) {
                menuControl = new NewMenuControl(this.ClientSize.Width - leftLine * 2);
                menuControl.BackColor = Color.Transparent;
                menuControl.Location = new System.Drawing.Point(leftLine, contactY);
                menuControl.ContactPictureBox_Click = new EventHandler(this.contactPictureBox_Click);
                menuControl.RecentlyContactPictureBox_Click = new EventHandler(this.recentlyContactPictureBox_Click);
                menuControl.MessagePictureBox_Click = new EventHandler(this.messagePictureBox_Click);
                menuControl.Contact_1_Click = new EventHandler(this.contact_1_Click);
                // The three contact sub-items and the context menu all share contact_1_Click,
                // which tells them apart by CurrSelectedContextMenuItemIndex. The message and call
                // sub-items share their handlers the same way, each keyed on its own submenu
                // index.
                menuControl.Contact_2_Click = new EventHandler(this.contact_1_Click);
                menuControl.Contact_3_Click = new EventHandler(this.contact_1_Click);
                menuControl.Message_1_Click = new EventHandler(this.message_1_Click);
                menuControl.Message_2_Click = new EventHandler(this.message_1_Click);
                menuControl.Call_1_Click = new EventHandler(this.call_1_Click);
                menuControl.Call_2_Click = new EventHandler(this.call_1_Click);
                menuControl.Call_3_Click = new EventHandler(this.call_1_Click);
                menuControl.Call_4_Click = new EventHandler(this.call_1_Click);
                menuControl.CallPictureBox_Click = new EventHandler(this.callPictureBox_Click);
                menuControl.ChatBarPictureBox_Click_EventHandler = new EventHandler(this.chatBarPictureBox_Click);
                menuControl.CreateBarBtnClick = new EventHandler(this.createBarBtnClick);
                menuControl.SearchBarBtnClick = new EventHandler(this.searchBarBtnClick);
                menuControl.EventHandlerContextMenuItemClk += new EventHandler(contact_1_Click);
            }
            // Every sign-in starts on the first contact view: state 1 with index 0 makes
            // drawContacts put contactlistPanel into listPanel.
            menuControl.SelectedState = 1;
            menuControl.CurrSelectedContextMenuItemIndex = 0;
            drawContacts();
            this.SuspendLayout();

            if (bottomControl == null) {
                bottomControl = new BottomControl(this.ClientSize.Width - leftLine * 2,
                    htPhoneChatStateR, this.sendPacketToChatServer, htVcards, this.sendPacketToMobileServer);
                // The bottom bar's top is 60 pixels (42 + 3 + 15) above the client bottom; with a
                // client height of 600 it sits at Y 540.
                bottomControl.Location = new System.Drawing.Point(leftLine, this.ClientSize.Height - 42 - 3 - 15);
                bottomControl.SetParentCtrl(this);
                bottomControl.SetUserOnlineState(this.onlineState);
                bottomControl.EventHandlerAddCon += new EventHandler(AddCon_Click);
                Common_s.SetControlDrag(bottomControl, this);

            } else {
                bottomControl.Location = new System.Drawing.Point(leftLine, this.ClientSize.Height - 42 - 3 - 15);
            }
            LoginBusiness.LoginParamer lp = loginPanel.GetLoginHelper().LoginParam;

            this.threadAddControl(menuControl);
            this.threadAddControl(bottomControl);
            this.threadAddControl(this.listPanel);
            this.threadAddControl(top);

            this.ResumeLayout();
            // Focuses the contact tree, which drawContacts has just placed into listPanel.
            contactlistPanel.contactTreeView.Focus();
            // The init control is hidden and taken off the form once the main view is in place.
            initControl.Visible = false;
            this.threadRemoveControl(initControl);
            // Publishes the signed-in account and phone number through Common_s; this is skipped
            // when no login parameters are present.
            if (loginPanel != null && loginPanel.GetLoginHelper().LoginParam != null) {
                Common_s.CurrUserId = loginPanel.GetLoginHelper().LoginParam.Account;
                Common_s.CurrUserPhoneNum = loginPanel.GetLoginHelper().LoginParam.Phone;
            }
        }
        /// <summary>
        ///“联系人”菜单1的点击事件，以进入联系人列表页面。
        ///如果点击“联系人”两次，则会更新联系人列表状态。
        /// </summary>
        private void contact_1_Click(object sender, EventArgs e) {
            // Index 0 shows contactlistPanel, 1 shows localContactlistPanel, 2 empties listPanel
            // and 3 asks the header to reload its data. A click on a list that is already shown
            // calls freshExplan instead of adding it again.
            if (menuControl.CurrSelectedContextMenuItemIndex == 0) {
                if (this.listPanel.Contains(contactlistPanel)) {
                    contactlistPanel.freshExplan();
                } else {
                    // listPanel holds one view at a time, so it is cleared before the new view is
                    // added.
                    this.listPanel.Controls.Clear();
                    this.listPanel.Controls.Add(contactlistPanel);
                    contactlistPanel.contactTreeView.Focus();
                }
            } else if (menuControl.CurrSelectedContextMenuItemIndex == 2) {
                this.listPanel.Controls.Clear();
            } else if (menuControl.CurrSelectedContextMenuItemIndex == 1) {
                if (this.listPanel.Contains(localContactlistPanel)) {
                    localContactlistPanel.freshExplan();
                } else {
                    this.listPanel.Controls.Clear();
                    this.listPanel.Controls.Add(localContactlistPanel);
                    localContactlistPanel.contactTreeView.Focus();
                }
            } else if (menuControl.CurrSelectedContextMenuItemIndex == 3) {
                if (top != null) {
                    top.freshData();
                }
            }
        }
        /// <summary>
        /// ”消息“菜单1的点击事件，以进入消息列表页面。
        /// 如果点击“消息”两次，则会更新消息列表状态。点击”消息“菜单时，可以只单击图标。
        /// </summary>
        private void message_1_Click(object sender, EventArgs e) {
            // Sub-state 1 selects messageChatModeControl and sub-state 2 selects
            // messagePanelControl. A repeat click on the view already shown only refreshes it
            // through freshExplan.
            if (menuControl.messageMenuSubControl.SelectedSubState == 1) {
                if (this.listPanel.Contains(messageChatModeControl)) {
                    messageChatModeControl.freshExplan();
                } else {
                    this.listPanel.Controls.Clear();
                    this.listPanel.Controls.Add(messageChatModeControl);
                    messageChatModeControl.messageChatModeTreeView.Focus();
                }
            } else if (menuControl.messageMenuSubControl.SelectedSubState == 2) {
                if (this.listPanel.Contains(messagePanelControl)) {
                    messagePanelControl.freshExplan();
                } else {
                    this.listPanel.Controls.Clear();
                    messagePanelControl.freshSize(this.listPanel.Size);
                    this.listPanel.Controls.Add(messagePanelControl);
                    messagePanelControl.setFouce();
                }
            }
        }
        /// <summary>
        /// Maps the call submenu's button index to a call-log view and stores a matching code in
        /// _CurrShowPanel_CallLog. 0 gives 9 with callAllModeControl, 1 gives 11 with
        /// callReceivedModeControl, 2 gives 10 with callCallModeControl and 3 gives 12 with
        /// callUnReceivedModeControl. The code is stored even when the view is already shown and
        /// only refreshed.
        /// </summary>
        private void call_1_Click(object sender, EventArgs e) {
            if (menuControl.callMenuSubControlNew.CurrClkBtnIndex == 0) {
                _CurrShowPanel_CallLog = 9;
                if (this.listPanel.Contains(callAllModeControl)) {
                    callAllModeControl.freshExplan();
                } else {
                    this.listPanel.Controls.Clear();
                    // Location is reset to the panel origin because the same control instance is
                    // moved in and out of listPanel on each switch.
                    callAllModeControl.Location = new Point(0, 0);
                    this.listPanel.Controls.Add(callAllModeControl);
                    callAllModeControl.callCallTreeView.Focus();
                }
            } else if (menuControl.callMenuSubControlNew.CurrClkBtnIndex == 1) {
                _CurrShowPanel_CallLog = 11;
                if (this.listPanel.Contains(callReceivedModeControl)) {
                    callReceivedModeControl.freshExplan();
                } else {
                    this.listPanel.Controls.Clear();
                    callReceivedModeControl.Location = new Point(0, 0);
                    this.listPanel.Controls.Add(callReceivedModeControl);
                    callReceivedModeControl.callCallTreeView.Focus();
                }
            } else if (menuControl.callMenuSubControlNew.CurrClkBtnIndex == 2) {
                _CurrShowPanel_CallLog = 10;
                if (this.listPanel.Contains(callCallModeControl)) {
                    callCallModeControl.freshExplan();
                } else {
                    this.listPanel.Controls.Clear();
                    callCallModeControl.Location = new Point(0, 0);
                    this.listPanel.Controls.Add(callCallModeControl);
                    callCallModeControl.callCallTreeView.Focus();
                }
            } else if (menuControl.callMenuSubControlNew.CurrClkBtnIndex == 3) {
                _CurrShowPanel_CallLog = 12;
                if (this.listPanel.Contains(callUnReceivedModeControl)) {
                    callUnReceivedModeControl.freshExplan();
                } else {
                    this.listPanel.Controls.Clear();
                    callUnReceivedModeControl.Location = new Point(0, 0);
                    this.listPanel.Controls.Add(callUnReceivedModeControl);
                    callUnReceivedModeControl.callCallTreeView.Focus();
                }
            }
        }
        #region 菜单栏按钮事件
        /// <summary>
        /// “创建聊吧”按钮点击事件。
        /// </summary>
        /// <param name="sender">事件对像</param>
        /// <param name="e">参数</param>
        private void createBarBtnClick(object sender, EventArgs e) {
            // The checks run in order, and the first one that fails shows a modal tip and returns.
            // First onlineState 99, whose tip says there is no server connection. Then the joined
            // and created total reaching JoinChatBarMax, then the created count reaching
            // CreateChatBarMax. With a JoinChatBarMax of 10 and CurrUser_JoinBarSum at 10, the
            // second check stops here.
            if (onlineState == (int)Common_s.OnlineState.Offline) {
                RealComExceptionTipForm tipForm = new RealComExceptionTipForm("未连接服务器，无法创建聊吧。");
                tipForm.ShowDialog();
                return;
            }
            int joinBarSum = Common_s.CurrUser_JoinBarSum;
            if (joinBarSum >= Common_s.JoinChatBarMax) {
                RealComExceptionTipForm tipForm = new RealComExceptionTipForm("创建和加入的聊吧总数不可超过" + Common_s.JoinChatBarMax.ToString() + "个，您已达到此上限。");
                tipForm.ShowDialog();
                return;
            }
            if (Common_s.CurrUser_CreateBarSum >= Common_s.CreateChatBarMax) {
                RealComExceptionTipForm tipForm = new RealComExceptionTipForm("目前每个用户可创建" + Common_s.CreateChatBarMax.ToString() + "个聊吧，您已达到此上限，不可创建。");
                tipForm.ShowDialog();
                return;
            }
            // Keeps one creation window. An open one is restored through ShowWindow_InStyle and
            // focused; otherwise a new one is shown modeless.
            if (Common_s.IsFormExistByFormName("CreateRealTalkBarForm") != null) {
                Common_s.ShowWindow_InStyle((Common_s.IsFormExistByFormName("CreateRealTalkBarForm") as CreateRealTalkBarForm).Handle, 1);
                (Common_s.IsFormExistByFormName("CreateRealTalkBarForm") as CreateRealTalkBarForm).Focus();
            } else {
                CreateRealTalkBarForm form1 = new CreateRealTalkBarForm(this.sendPacketToChatServer);
                form1.Show();
            }
        }
        /// <summary>
        /// 搜索聊吧按钮点击事件。
        /// </summary>
        /// <param name="sender">事件对像</param>
        /// <param name="e">参数</param>
        private void searchBarBtnClick(object sender, EventArgs e) {
            // Same offline guard as bar creation, but with no count limits.
            if (onlineState == (int)Common_s.OnlineState.Offline) {
                RealComExceptionTipForm tipForm = new RealComExceptionTipForm("未连接服务器，无法搜索聊吧。");
                tipForm.ShowDialog();
                return;
            }

            // An open search window is brought forward instead of a second one being opened.
            if (Common_s.IsFormExistByFormName("ChatBarSearchForm") != null) {
                Common_s.ShowWindow_InStyle((Common_s.IsFormExistByFormName("ChatBarSearchForm") as ChatBarSearchForm).Handle, 1);
                (Common_s.IsFormExistByFormName("ChatBarSearchForm") as ChatBarSearchForm).Focus();
            } else {
                ChatBarSearchForm form1 = new ChatBarSearchForm(this.sendPacketToChatServer);
                // The new search window receives this form's chatBarControl, the same instance
                // that chatBarPictureBox_Click puts into listPanel.
                form1.SetChatBarControl(this.chatBarControl);
                form1.Show();
            }
        }
        #endregion
        /// <summary>
        /// 绘制联系人界面（仅仅切换至联系人界面）。
        /// </summary>
        private void drawContacts() {
            // contactY must be set before freshListPanel, which places listPanel at contactY + 60;
            // with 93, listPanel starts at Y 153.
            contactY = 93;
            this.contactSearchTextBox.Visible = true;
            this.messageSearchTextBox.Visible = false;
            this.listPanel.SuspendLayout();

            // State 1 makes freshListPanel resize the contact search box and both contact lists.
            menuControl.SelectedState = 1;
            freshListPanel();
            contactlistPanel.SuspendLayout();
            contactlistPanel.ResumeLayout();

            this.listPanel.Controls.Clear();


            // Index 3, which in contact_1_Click only refreshes the header, has no list of its own,
            // so prevSelectedIndex decides which list to show. Index 2, whether direct or through
            // prevSelectedIndex, leaves listPanel empty.
            if (menuControl.CurrSelectedContextMenuItemIndex == 0 || (menuControl.CurrSelectedContextMenuItemIndex == 3 && menuControl.prevSelectedIndex == 0)) {
                this.listPanel.Controls.Add(contactlistPanel);
                contactlistPanel.contactTreeView.Focus();
            } else if (menuControl.CurrSelectedContextMenuItemIndex == 2 || (menuControl.CurrSelectedContextMenuItemIndex == 3 && menuControl.prevSelectedIndex == 2)) {
            } else if (menuControl.CurrSelectedContextMenuItemIndex == 1 || (menuControl.CurrSelectedContextMenuItemIndex == 3 && menuControl.prevSelectedIndex == 1)) {
                this.listPanel.Controls.Add(localContactlistPanel);
                localContactlistPanel.contactTreeView.Focus();
            }
            this.listPanel.ResumeLayout();
        }
        /// <summary>
        /// "最近联系人"PictureBox的事件处理函数。
        /// </summary>
        /// <param name="sender">事件发送者。</param>
        /// <param name="e"></param>
        private void recentlyContactPictureBox_Click(object sender, EventArgs e) {
            // A click on the menu item that is already selected does nothing; the message, call
            // and chat-bar handlers use the same guard.
            if (menuControl.SelectedState != 2) {
                top.FreshFlushLabelText(2);
                // The state is set before freshListPanel so that recentlyControlPanel, not the
                // contact lists, is resized to the new listPanel.
                menuControl.SelectedState = 2;
                this.contactSearchTextBox.Visible = true;
                this.messageSearchTextBox.Visible = false;

                this.contactY = 93;
                freshListPanel();
                this.listPanel.Controls.Clear();
                this.listPanel.Controls.Add(recentlyControlPanel);
            }
        }
        /// <summary>
        /// “消息”菜单点击事件。
        /// 注意：此处为菜单中消息项的点击事件，非收到消息时的事件，
        /// </summary>
        /// <param name="sender">事件发送者。</param>
        /// <param name="e"></param>
        private void messagePictureBox_Click(object sender, EventArgs e) {
            if (menuControl.SelectedState != 3) {
                top.FreshFlushLabelText(3);
                contactY = 93;

                menuControl.SelectedState = 3;
                this.listPanel.SuspendLayout();

                freshListPanel();
                this.listPanel.Controls.Clear();
                // Only the message view uses the message search box; every other view shows the
                // contact search box.
                this.contactSearchTextBox.Visible = false;
                this.messageSearchTextBox.Visible = true;
                // Same sub-state choice as message_1_Click. Here the view is always added, because
                // listPanel was just cleared.
                if (menuControl.messageMenuSubControl.SelectedSubState == 1) {
                    messageChatModeControl.Location = new Point(0, 0);
                    this.listPanel.Controls.Add(messageChatModeControl);
                    messageChatModeControl.messageChatModeTreeView.Focus();
                } else if (menuControl.messageMenuSubControl.SelectedSubState == 2) {
                    messagePanelControl.Location = new Point(0, 0);
                    messagePanelControl.freshSize(this.listPanel.Size);
                    this.listPanel.Controls.Add(messagePanelControl);
                    messagePanelControl.setFouce();
                }
                this.listPanel.ResumeLayout();
            }
        }
        void callPictureBox_Click(object sender, EventArgs e) {
            if (menuControl.SelectedState != 4) {
                top.FreshFlushLabelText(4);
                menuControl.SelectedState = 4;
                // Call logs use contactY 120, so listPanel starts at Y 180 and is 27 pixels
                // shorter than in the contact, recent and message views.
                contactY = 120;
                this.listPanel.SuspendLayout();

                freshListPanel();
                this.listPanel.Controls.Clear();
                this.contactSearchTextBox.Visible = true;
                this.messageSearchTextBox.Visible = false;
                // Opens whichever call-log view the submenu last selected, with the same mapping
                // as call_1_Click but without updating _CurrShowPanel_CallLog.
                if (menuControl.callMenuSubControlNew.CurrClkBtnIndex == 0) {
                    this.listPanel.Controls.Clear();
                    callAllModeControl.Location = new Point(0, 0);
                    this.listPanel.Controls.Add(callAllModeControl);
                    callAllModeControl.callCallTreeView.Focus();
                } else if (menuControl.callMenuSubControlNew.CurrClkBtnIndex == 1) {
                    this.listPanel.Controls.Clear();
                    callReceivedModeControl.Location = new Point(0, 0);
                    this.listPanel.Controls.Add(callReceivedModeControl);
                    callReceivedModeControl.callCallTreeView.Focus();
                } else if (menuControl.callMenuSubControlNew.CurrClkBtnIndex == 2) {
                    this.listPanel.Controls.Clear();
                    callCallModeControl.Location = new Point(0, 0);
                    this.listPanel.Controls.Add(callCallModeControl);
                    callCallModeControl.callCallTreeView.Focus();
                } else if (menuControl.callMenuSubControlNew.CurrClkBtnIndex == 3) {
                    this.listPanel.Controls.Clear();
                    callUnReceivedModeControl.Location = new Point(0, 0);
                    this.listPanel.Controls.Add(callUnReceivedModeControl);
                    callUnReceivedModeControl.callCallTreeView.Focus();
                }
                this.listPanel.ResumeLayout();
            }
        }
        /// <summary>
        /// “聊吧”菜单点击的事件处理函数。
        /// </summary>
        /// <param name="sender">事件发送者。</param>
        /// <param name="e"></param>
        private void chatBarPictureBox_Click(object sender, EventArgs e) {
            // State 5 with contactY 120, like the call logs; freshListPanel resizes chatBarControl
            // through FreshSize before it is added.
            if (menuControl.SelectedState != 5) {
                top.FreshFlushLabelText(5);
                contactY = 120;
                menuControl.SelectedState = 5;
                this.listPanel.SuspendLayout();

                freshListPanel();
                this.listPanel.Controls.Clear();
                this.contactSearchTextBox.Visible = true;
                this.messageSearchTextBox.Visible = false;
                this.listPanel.Controls.Add(chatBarControl);
                this.listPanel.ResumeLayout();
            }
        }
        /// <summary>
        /// change the size of this form
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void Form1_SizeChanged(object sender, EventArgs e) {
            // On minimizing, the window is hidden and notifyIcon is shown.
            if (base.WindowState == FormWindowState.Minimized) {
                base.Hide();
                notifyIcon.Visible = true;
            } else {
                // _formState 1 pins the window to 280 by 612 by setting Size, MaximumSize and
                // MinimumSize to the same value.
                if (_formState == 1) {
                    base.Size = new Size(280, 612);
                    this.MaximumSize = new Size(280, 612);
                    this.MinimumSize = new Size(280, 612);
                    thisSize = base.Size;
                }
                // _formState 2 reflows the main view inside one suspended layout, in this order:
                // header width, menu width, listPanel with its current view, then the bottom bar.
                // Any other state leaves the layout untouched.
                if (_formState == 2) {
                    thisSize = base.Size;

                    this.SuspendLayout();

                    this.top.Width = this.ClientSize.Width - 8;

                    menuControl.SuspendLayout();
                    contactlistPanel.SuspendLayout();
                    menuControl.freshSizeChanged(this.ClientSize.Width - leftLine * 2);

                    freshListPanel();
                    menuControl.ResumeLayout();
                    messagePanelControl.ResumeLayout();
                    contactlistPanel.ResumeLayout();
                    // The bottom bar gets the full client width and the same top offset used when
                    // it was placed, ClientSize.Height - 60.
                    this.bottomControl.freshSize(this.ClientSize.Width, this.ClientSize.Height - 42 - 3 - 15);
                    this.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// 根据当前窗体大小更新listPanel的尺寸。
        /// </summary>
        private void freshListPanel() {
            // Returns without any layout while listPanel is null.
            if (listPanel == null) {
                return;
            }
            // listPanel sits 60 pixels below contactY and takes the height left after contactY and
            // fixed bands totalling 122 pixels. With a client height of 600 and contactY 93 it is
            // at Y 153 and 385 high; with contactY 120 it is at Y 180 and 358 high.
            listPanel.Location = new Point(leftLine, contactY + 60);
            listPanel.Size = new Size(this.ClientSize.Width - leftLine * 2, this.ClientSize.Height - contactY - 38 - 42 - 20 - 2 - 20);
            // Only the views of the current SelectedState are resized. Hidden views keep their old
            // size until their menu handler selects them and calls this method again.
            if (this.menuControl.SelectedState == 1) {
                // The search box width is listPanel's width minus 8, matching the 4-pixel inset it
                // was placed at on sign-in.
                this.contactSearchTextBox.Size = new Size(this.listPanel.Size.Width - 8, this.contactSearchTextBox.Height);
                this.contactSearchTextBox.RedrawSetWidth();
                this.contactlistPanel.freshSize(new Size(this.listPanel.Size.Width, this.listPanel.Size.Height));
                this.localContactlistPanel.freshSize(new Size(this.listPanel.Size.Width, this.listPanel.Size.Height));
            }
            if (this.menuControl.SelectedState == 2) {
                this.contactSearchTextBox.Size = new Size(this.listPanel.Size.Width - 8, this.contactSearchTextBox.Height);
                this.contactSearchTextBox.RedrawSetWidth();
                this.recentlyControlPanel.freshSize(new Size(this.listPanel.Size.Width, this.listPanel.Size.Height));
            }
            if (this.menuControl.SelectedState == 3) {
                this.messageSearchTextBox.Size = new Size(this.listPanel.Size.Width - 8, this.messageSearchTextBox.Height);
                this.messageSearchTextBox.RedrawSetWidth();
                this.messagePanelControl.SuspendLayout();
                this.messagePanelControl.freshSize(this.listPanel.Size);
                this.messageChatModeControl.freshSize(this.listPanel.Size);
            }
            if (this.menuControl.SelectedState == 4) {
                this.contactSearchTextBox.Size = new Size(this.listPanel.Size.Width - 8, this.contactSearchTextBox.Height);
                this.callAllModeControl.freshSize(this.listPanel.Size);
                this.callCallModeControl.freshSize(this.listPanel.Size);
                this.callReceivedModeControl.freshSize(this.listPanel.Size);
                this.callUnReceivedModeControl.freshSize(this.listPanel.Size);
            }
            if (this.menuControl.SelectedState == 5) {
                this.contactSearchTextBox.Size = new Size(this.listPanel.Size.Width - 8, this.contactSearchTextBox.Height);
                this.chatBarControl.FreshSize(this.listPanel.Size);
            }
        }
    }
}
