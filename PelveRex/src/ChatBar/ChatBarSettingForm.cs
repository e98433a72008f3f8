/*
 * Shows one chat room's settings as a three-tab dialog. The tabs are room details, members and
 * system options, picked from a selection label on the left. The constructor creates the three
 * child controls. Load sizes them, adds them to the client panel, wires the member panel's events
 * and fills them from the room record. The MainForm and ChatServer properties must be set before
 * the form is used, because the handlers reach the main window and the chat server through them.
 * On closing, the dialog compares the edited values with the stored room record. It sends the
 * members-level save packet, the owner save packet, or both, when those values differ.
 */
namespace PelveRex.ChatBar
{
    using Pinyin;
    using VallaZaandCommon;
    using PelveRex;
    using PelveRex.ChatBar.Controls;
    using PelveRex.userControl;
    using MelsaRia.VallaZaControl.VallaZaButton;
    using MelsaRia.VallaZaForm;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ChatBarSettingForm : VallaZaBaseForm
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Enter triggers this button instead of confirm when it has focus; see EnterKeyDownHandle.
        /// </summary>
        private VallaZaButton cacelBtn;
        private CloudRealPanel clientPanel;
        private VallaZaButton confirmBtn;
        /// <summary>
        /// When true the dialog is a read-only view: the member tab is removed, and both buttons
        /// only close the form.
        /// </summary>
        private bool isShowOnly = false;
        private System.Drawing.Image _imgHead = null;
        /// <summary>
        /// Stored room record; every change check compares the controls' current values against it.
        /// </summary>
        private ChatBarInfo barInfo = null;
        private ChatBarMemberSettingControl _memSettingCtrl = null;
        private ChatBarInfoSettingControl _infoSettingCtrl = null;
        private ChatBarSysSettingControl _sysSettingCtrl = null;
        /// <summary>
        /// Tab index: 0 details, 1 members, 2 system options; in read-only view index 1 means
        /// system options.
        /// </summary>
        private int _currShowTagIndex = 0;
        /// <summary>
        /// Passed to all three child controls, and gates the owner-only save in both close
        /// handlers.
        /// </summary>
        private bool _isMaster = false;
        private PictureBox headPb;
        private Setting_SelectionLabel _ssl = null;
        private Form1 mainForm = null;
        private VallaZaButton changeHeadBtn;
        private SendPacketToChatServer chatServer = null;
        private Panel bkClientPanel;
        /// <summary>
        /// Created in the ChatServer setter, so it stays null until that property is assigned.
        /// </summary>
        private ChatBarSettingLogic chatbarSettingLogic = null;

        public ChatBarSettingForm(bool isMaster, int showTagIndex, ChatBarInfo info =null,bool isShow=false)
        {
            this.InitializeComponent();

            // Double buffering with user painting avoids flicker while the custom-skinned form and
            // its panels repaint.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            this.IsResize = false;

            this.FormSystemBtnSet = VallaZaBaseForm.FormSystemBtn.CLOSE_MINI;
            SetUnableMaxForm();
            SetCenterScreen();

            this._isMaster = isMaster;
            this._currShowTagIndex = showTagIndex;
            // The title follows the starting tab, the same way tagClick refreshes it later.
            FreshTitle(_currShowTagIndex);

            this.barInfo = info;
            // The room's face image is read here but only shown in Load, where a null image is
            // replaced by the default head.
            this._imgHead = info.Face;

            this._ssl = new Controls.Setting_SelectionLabel();
            ArrayList tagItems = new ArrayList();
            tagItems.Add("聊吧资料");
            tagItems.Add("聊吧成员");
            tagItems.Add("聊吧设置");
            // Dropping item 1 leaves the labels as details and system options, at indices 0 and 1;
            // SetShowTag maps 1 to the system panel in this mode.
            if (isShow)
                tagItems.RemoveAt(1);

            this._ssl.AddItems(tagItems);
            // Places the tag list 16 pixels below the change-icon button: 124 + 23 + 16 = 163 with
            // the designer values.
            this._ssl.Location = new Point(3, changeHeadBtn.Location.Y + changeHeadBtn.Height + 16);
            this._ssl.Size = new Size(118, 247);
            this._ssl.BackColor = Common_s.FormClientBackColor;
            this._ssl.EventHandlerClickTag += new EventHandler(this.tagClick);
            this.bkClientPanel.Controls.Add(this._ssl);

            isShowOnly = isShow;
            // The child controls are only created here; Load sizes them and adds them to
            // clientPanel, so SetShowTag has nothing to show before Load runs.
            this._infoSettingCtrl = new ChatBarInfoSettingControl(this._isMaster,this.isShowOnly);
            this._memSettingCtrl = new ChatBarMemberSettingControl(this._isMaster);
            this._memSettingCtrl.BarInfo = this.barInfo;
            this._sysSettingCtrl = new ChatBarSysSettingControl(this._isMaster);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Opens the invite window for this room, or brings an already open one to the front so
        /// only one exists.
        /// </summary>
        public void AddMember_Handle(object sender, EventArgs e)
        {
            if (Common_s.IsFormExistByFormName("ChatBarInviteForm") != null)
            {
                Common_s.ShowWindow_InStyle(((ChatBarInviteForm)Common_s.IsFormExistByFormName("ChatBarInviteForm")).Handle, Common_s.SW.ShowNormal);
                ((ChatBarInviteForm)Common_s.IsFormExistByFormName("ChatBarInviteForm")).Focus();
            }
            else
            {
                // Starts from every registered contact of the main window and removes current room
                // members when the settings logic exists, so only outsiders are offered.
                Hashtable Contacts = this.mainForm.GetAllRegistedUser(false);
                if (this.chatbarSettingLogic != null)
                {
                    this.chatbarSettingLogic.DelExistMemberId(Contacts, this.barInfo);
                }
                ChatBarInviteForm chatBarInviteForm = new ChatBarInviteForm(Contacts,this.barInfo.BarId);
                chatBarInviteForm.ChatServer = this.chatServer;
                chatBarInviteForm.Show();
            }
        }

        /// <summary>
        /// Wraps a single member in a one-entry table keyed by user id, the same shape AddMembers
        /// expects.
        /// </summary>
        public void AddMemberNode(ChatBarMemberInfo memInfo)
        {
            if (memInfo == null)
                return;

            Hashtable members = new Hashtable();
            members.Add(memInfo.UserId, memInfo);

            this._memSettingCtrl.AddMembers(members);
        }

        /// <summary>
        /// Fills the member panel. An empty or null table falls back to the member table of the
        /// room found by barId. With no main window set, nothing is added.
        /// </summary>
        public void AddMembers(Hashtable ht, int barId = 0)
        {
            if (this.mainForm == null)
                return;

            if (ht == null || ht.Count <= 0)
            {
                // Load passes 0 as barId, so this fallback finds the room only when the main
                // window resolves that id.
                ChatBarInfo barInfo = this.mainForm.GetBarInfoByBarId(barId);
                if (barInfo == null)
                    return;
                ht = barInfo.Members;
            }

            this._memSettingCtrl.AddMembers(ht);
        }

        /// <summary>
        /// Saves and closes. In read-only view it only closes.
        /// </summary>
        private void confirmBtn_Click(object sender, EventArgs e)
        {
            if (this.isShowOnly)
            {
                this.Close();
                return;
            }

            // These defaults stand in when a child control is missing, so the comparisons below
            // still have values.
            string remarks = "";
            string notice = "";
            string about = "";
            string barName = "";
            string[] tags = null;
            byte verifyMode = 0;
            bool isReceiveMsg = true;
            bool isReceivePictures = true;
            if (this._infoSettingCtrl != null)
            {
                remarks = this._infoSettingCtrl.GetRemarks().Trim();
                notice = this._infoSettingCtrl.GetNotice();
                about = this._infoSettingCtrl.GetAbout();
                barName = this._infoSettingCtrl.GetBarName();
                tags = this._infoSettingCtrl.GetTags();
            }
            if (this._sysSettingCtrl != null)
            {
                verifyMode = this._sysSettingCtrl.GetVerifyMode();
                isReceiveMsg = this._sysSettingCtrl.GetIsReceiveMsg();
                isReceivePictures = this._sysSettingCtrl.GetIsReceivePictures();
            }

            string strError = "";
            // Validation runs name, tags, about, remarks in that order; the first failure shows
            // its message and returns with the dialog still open.
            if (!ChatBarCheckHelp.CheckChatBarName(barName, ref strError))
            {
                VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                errFm.ShowDialog();
                return;
            }
            if (!ChatBarCheckHelp.CheckChatBarTags(tags, ref strError))
            {
                VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                errFm.ShowDialog();
                return;
            }
            if (!ChatBarCheckHelp.CheckChatBarAbout(about, ref strError))
            {
                VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                errFm.ShowDialog();
                return;
            }
            if (!ChatBarCheckHelp.CheckChatBarRemark(remarks, ref strError))
            {
                VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                errFm.ShowDialog();
                return;
            }

            // Owner save payload built from the edited values, keeping the room id and creator id
            // of the stored record.
            ChatBarInfo info = new ChatBarInfo();
            info.BarId = this.barInfo.BarId;
            info.CreatorId = this.barInfo.CreatorId;
            info.BarName = barName;
            info.Tags = tags;
            info.IsReceiveMsg = isReceiveMsg;
            info.IsReceivePictures = isReceivePictures;
            info.VerityMode = verifyMode;
            info.Remarks = remarks;
            info.Notice = notice;
            info.About = about;

            if (this.barInfo != null)
            {
                // Personal settings, meaning remarks and the two receive switches, are saved by
                // any member whenever they differ from the stored record.
                if (this.barInfo.Remarks != remarks || this.barInfo.IsReceiveMsg != isReceiveMsg || this.barInfo.IsReceivePictures != isReceivePictures)
                {
                    // The packet takes the switches as bytes: true becomes 1, false 0.
                    byte newIsReceiveMsg = 0;
                    if (isReceiveMsg)
                    {
                        newIsReceiveMsg = 1;
                    }
                    byte newIsReceivePictures = 0;
                    if (isReceivePictures)
                    {
                        newIsReceivePictures = 1;
                    }
                    // Sent through chatbarSettingLogic, which exists only after ChatServer was
                    // assigned.
                    this.chatbarSettingLogic.SendPacket_SaveBarInfo(this.barInfo.BarId, Common_s.CurrUserId, remarks, newIsReceiveMsg, newIsReceivePictures);
                }

                if (this._isMaster)
                {
                    // Owner fields are checked separately, so an owner changing only remarks sends
                    // both this packet and the personal one above.
                    if (this.barInfo.Remarks != remarks || this.barInfo.BarName != barName || this.barInfo.Notice != notice || this.barInfo.About != about || this.barInfo.VerityMode != verifyMode || !CompareTags(this.barInfo.Tags, tags))
                    {
                        if (this.chatbarSettingLogic != null)
                        {
                            this.chatbarSettingLogic.SendPacket_SaveBarInfo_Master(info);
                        }
                    }
                }
            }
            this.Close();
        }

        /// <summary>
        /// Closing without confirming still offers to save: if anything changed, the user is asked,
        /// and agreeing runs the same checks and packets as confirm.
        /// </summary>
        private void cacelBtn_Click(object sender, EventArgs e)
        {
            if (this.isShowOnly)
            {
                this.Close();
                return;
            }

            string remarks = "";
            string notice = "";
            string about = "";
            string barName = "";
            string[] tags = null;
            byte verifyMode = 0;
            bool isReceiveMsg = true;
            bool isReceivePictures = true;
            if (this._infoSettingCtrl != null)
            {
                remarks = this._infoSettingCtrl.GetRemarks().Trim();
                notice = this._infoSettingCtrl.GetNotice();
                about = this._infoSettingCtrl.GetAbout();
                barName = this._infoSettingCtrl.GetBarName();
                tags = this._infoSettingCtrl.GetTags();
            }
            if (this._sysSettingCtrl != null)
            {
                verifyMode = this._sysSettingCtrl.GetVerifyMode();
                isReceiveMsg = this._sysSettingCtrl.GetIsReceiveMsg();
                isReceivePictures = this._sysSettingCtrl.GetIsReceivePictures();
            }

            if (barInfo != null)
            {
                // Owner save payload built from the edited values, as confirm builds it.
                ChatBarInfo info = new ChatBarInfo();
                info.BarId = this.barInfo.BarId;
                info.Tags = tags;
                info.CreatorId = this.barInfo.CreatorId;
                info.BarName = barName;
                info.IsReceiveMsg = isReceiveMsg;
                info.IsReceivePictures = isReceivePictures;
                info.VerityMode = verifyMode;
                info.Remarks = remarks;
                info.Notice = notice;
                info.About = about;
                VallaZaConfirmForm confirmForm;
                // Stored remarks are trimmed here before comparing, matching the trimmed value
                // read from the control.
                if (this.barInfo.Remarks.Trim() != remarks || this.barInfo.IsReceiveMsg != isReceiveMsg || this.barInfo.IsReceivePictures != isReceivePictures)
                {
                    confirmForm = new VallaZaConfirmForm("您已经做了修改，是否保存？");
                    confirmForm.ShowDialog();
                    // Declining the prompt still closes the dialog; only a failed check keeps it
                    // open.
                    if (confirmForm.isSelectedOK)
                    {
                        string strError = "";
                        if (!ChatBarCheckHelp.CheckChatBarName(barName, ref strError))
                        {
                            VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                            errFm.ShowDialog();
                            return;
                        }
                        if (!ChatBarCheckHelp.CheckChatBarTags(tags, ref strError))
                        {
                            VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                            errFm.ShowDialog();
                            return;
                        }
                        if (!ChatBarCheckHelp.CheckChatBarAbout(about, ref strError))
                        {
                            VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                            errFm.ShowDialog();
                            return;
                        }
                        if (!ChatBarCheckHelp.CheckChatBarRemark(remarks, ref strError))
                        {
                            VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                            errFm.ShowDialog();
                            return;
                        } 

                        byte newIsReceiveMsg = 0;
                        if (isReceiveMsg)
                        {
                            newIsReceiveMsg = 1;
                        }
                        byte newIsReceivePictures = 0;
                        if (isReceivePictures)
                        {
                            newIsReceivePictures = 1;
                        }
                        this.chatbarSettingLogic.SendPacket_SaveBarInfo(this.barInfo.BarId,Common_s.CurrUserId,remarks,newIsReceiveMsg,newIsReceivePictures);

                        if (this._isMaster && (this.barInfo.Remarks.Trim() != remarks || this.barInfo.BarName != barName || this.barInfo.Notice != notice || this.barInfo.About != about || this.barInfo.VerityMode != verifyMode || !CompareTags(this.barInfo.Tags, tags)))
                        {
                            this.chatbarSettingLogic.SendPacket_SaveBarInfo_Master(info);
                        }
                    }
                    // This branch ends the method; an owner's changed owner fields went out above
                    // with the personal ones, so the owner check below runs only when the personal
                    // fields match the stored record.
                    this.Close();
                    return;
                }

                // Owners get a second prompt for the owner-level fields, followed by the same four
                // checks.
                if (this._isMaster)
                {
                    if (this.barInfo.Remarks.Trim() != remarks || this.barInfo.BarName != barName || this.barInfo.Notice != notice || this.barInfo.About != about || this.barInfo.VerityMode != verifyMode || !CompareTags(this.barInfo.Tags, tags))
                    {
                        confirmForm = new VallaZaConfirmForm("您已经做了修改，是否保存？");
                        confirmForm.ShowDialog();
                        if (confirmForm.isSelectedOK)
                        {
                            string strError = "";
                            if (!ChatBarCheckHelp.CheckChatBarName(barName,ref strError))
                            {
                                VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                                errFm.ShowDialog();
                                return;
                            }
                            if (!ChatBarCheckHelp.CheckChatBarTags(tags, ref strError))
                            {
                                VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                                errFm.ShowDialog();
                                return;
                            }
                            if (!ChatBarCheckHelp.CheckChatBarAbout(about, ref strError))
                            {
                                VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                                errFm.ShowDialog();
                                return;
                            }
                            if (!ChatBarCheckHelp.CheckChatBarRemark(remarks, ref strError))
                            {
                                VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(strError);
                                errFm.ShowDialog();
                                return;
                            } 

                            if (this.chatbarSettingLogic != null)
                            {
                                this.chatbarSettingLogic.SendPacket_SaveBarInfo_Master(info);
                            }
                        }
                    }
                }
            }
            this.Close();
        }

        private void changeHeadBtn_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Finishes setup that needs the designer layout and the child controls: images, colours,
        /// drag support, member events, panel sizes, starting tab and initial values.
        /// </summary>
        private void ChatBarSettingForm_Load(object sender, EventArgs e)
        {
            if (this._imgHead == null)
                this._imgHead = Common_s.DEFAULT_CHATBAR_HEAD_IMG;

            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;

            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            this.headPb.BackColor = Common_s.FormClientBackColor;
            this.headPb.Image = this._imgHead;
            this.headPb.SizeMode = PictureBoxSizeMode.Zoom;
            this.clientPanel.BackColor = Common_s.FormClientBackColor;
            this.clientPanel.Paint += new PaintEventHandler(this.clientPanel_Paint);
            // Lets the user move the borderless skinned form by dragging these areas as well as
            // the title bar.
            Common_s.SetControlDrag(this._ssl, this);
            Common_s.SetControlDrag(this.clientPanel, this);
            Common_s.SetControlDrag(this.bkClientPanel, this);
            Common_s.SetControlDrag(this._infoSettingCtrl, this);
            Common_s.SetControlDrag(this._memSettingCtrl, this);
            Common_s.SetControlDrag(this._sysSettingCtrl, this);

            // The member panel raises these events. The form answers them with invite, remove,
            // chat, profile, contact-request and status-query handlers.
            this._memSettingCtrl.AddMemberEventHandler += new EventHandler(this.AddMember_Handle);
            this._memSettingCtrl.DelMemberEventHandler += new EventHandler(this.DelMember_Handler);
            this._memSettingCtrl.ChatEventHandler += new EventHandler(this.ChatSingle_Handle);
            this._memSettingCtrl.ViewInfoEventHandler += new EventHandler(this.ViewMemInfo_Handle);
            this._memSettingCtrl.MakeFriendsEventHandler += new EventHandler(this.MakeFriends_Handle);
            this._memSettingCtrl.GetMemberStateEventHandler += new EventHandler(this.GetMemberState_Handle);

            bkClientPanel = new Panel();
            bkClientPanel.Location = new Point(0, 32);
            bkClientPanel.Size = new Size(this.Width, this.Height - 32);
            // Each child is 3 pixels smaller than clientPanel and sits at (1,1), leaving room for
            // the gray border drawn in clientPanel_Paint.
            this._infoSettingCtrl.Size = new Size(this.clientPanel.Width - 3, this.clientPanel.Height - 3);
            this._memSettingCtrl.Size = new Size(this.clientPanel.Width - 3, this.clientPanel.Height - 3);
            this._sysSettingCtrl.Size = new Size(this.clientPanel.Width - 3, this.clientPanel.Height - 3);
            this._infoSettingCtrl.Location = new Point(1, 1);
            this._memSettingCtrl.Location = new Point(1, 1);
            this._sysSettingCtrl.Location = new Point(1, 1);

            // Adding all three makes clientPanel.Controls.Count equal 3, which SetShowTag uses as
            // its index bound, so the tab must be selected after this.
            this.clientPanel.Controls.Add(this._infoSettingCtrl);
            this.clientPanel.Controls.Add(this._memSettingCtrl);
            this.clientPanel.Controls.Add(this._sysSettingCtrl);

            this.SetShowTag(this._currShowTagIndex);
            // Details and system controls are filled from the record here; the member list is
            // filled by the AddMembers call that follows.
            this.InitCtrlValue(this.barInfo);
            this.AddMembers(barInfo.Members, 0);

            if (barInfo != null)
            {
                // Gives each room's dialog a distinct form name, the kind of name that
                // Common_s.IsFormExistByFormName looks up elsewhere in this form.
                this.Name = "ChatBarSettingForm" + barInfo.BarId;
            }
        }

        /// <summary>
        /// Opens a one-to-one chat with the selected member, titled with the phone-book name when
        /// it is not blank and the nickname otherwise.
        /// </summary>
        private void ChatSingle_Handle(object sender, EventArgs e)
        {
            ChatBarMemberInfo memInfo = this._memSettingCtrl.GetSelectedMember();
            if (memInfo == null)
                return;

            string memberName = memInfo.NickName;
            if (!string.IsNullOrWhiteSpace(memInfo.NameInPhone))
            {
                memberName = memInfo.NameInPhone;
            }
            this.mainForm.addChatform(memInfo.UserId, memberName, memInfo.PhoneNum, null, memInfo.Head, true, false, 0);
        }

        /// <summary>
        /// Draws a one-pixel gray frame just inside clientPanel's edge, in the space left around
        /// the child controls.
        /// </summary>
        private void clientPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics grows = e.Graphics;

            using (SolidBrush lineBrush = new SolidBrush(Color.Gray))
            using (Pen linePen = new Pen(lineBrush))
            {
                Rectangle myBorder = new Rectangle(0, 0, clientPanel.Width - 2, clientPanel.Height - 2);
                grows.DrawRectangle(linePen, myBorder);
            }
        }

        /// <summary>
        /// Ids of 0 or below are ignored.
        /// </summary>
        public void DelMemberNodeByMemId(int userId)
        {
            if (userId <= 0)
                return;
            this._memSettingCtrl.DelMemberNodeByMemId(userId);
        }

        /// <summary>
        /// Asks for confirmation before removing the selected member. With nothing selected it only
        /// shows an error.
        /// </summary>
        private void DelMember_Handler(object sender, EventArgs e)
        {
            ChatBarMemberInfo memInfo = this._memSettingCtrl.GetSelectedMember();
            if (memInfo == null)
            {
                VallaZaExceptionTipForm errForm = new VallaZaExceptionTipForm("您未选中任何成员或成员数据出错，请重新选择。");
                errForm.ShowDialog();
            }
            else
            {
                ArrayList ar = new ArrayList();

                // The prompt is built from three text segments, with the middle one shown as a
                // link and reading nickname(userId), for example Tom(1024).
                ChatBarTipForm.MIXLABELINFO mll1 = new ChatBarTipForm.MIXLABELINFO();
                mll1.isLinkType = false;
                mll1.text = "您确定将";

                ChatBarTipForm.MIXLABELINFO mll2 = new ChatBarTipForm.MIXLABELINFO();
                mll2.isLinkType = true;
                mll2.text = memInfo.NickName + "(" + memInfo.UserId.ToString() + ")";

                ChatBarTipForm.MIXLABELINFO mll3 = new ChatBarTipForm.MIXLABELINFO();
                mll3.isLinkType = false;
                mll3.text = "移出本聊吧吗？";

                ar.Add(mll1);
                ar.Add(mll2);
                ar.Add(mll3);

                ChatBarTipForm cbtForm = new ChatBarTipForm(ChatBarTipForm.ChatBarTip_Type.WARNING_CONFIRM, ar, false);
                cbtForm.SetIsShowImage(true);
                cbtForm.ShowDialog();
                if (cbtForm.IsConfirm)
                {                    
                    // The member change is sent with code 4 and the current user as the actor. The
                    // node is then removed from the panel at once, without waiting for a reply.
                    this.chatServer.SendPacket_MemberChangeHandler(this.barInfo.BarId, memInfo.UserId, 4, "", Common_s.CurrUserId);

                    this._memSettingCtrl.DelMemberNodeByMemId(memInfo.UserId);
                }
            }
        }

        /// <summary>
        /// Enter acts like clicking whichever button has focus: cancel when cancel is focused,
        /// confirm otherwise. Both handlers ignore the sender they receive.
        /// </summary>
        private void EnterKeyDownHandle()
        {
            object sender = this.confirmBtn;
            EventArgs e = new EventArgs();
            if (this.cacelBtn.Focused == true)
            {
                this.cacelBtn_Click(sender, e); 
            }
            else
            {
                this.confirmBtn_Click(sender, e); 
            }

        }

        /// <summary>
        /// Sets the window caption to the tab's label. Indices outside 0–2 leave the caption
        /// unchanged.
        /// </summary>
        private void FreshTitle(int index)
        {
            if (index == 0)
            {
                this.Text = "聊吧资料";
            }
            else if (index == 1)
            {
                this.Text = this.isShowOnly ? "聊吧设置" : "聊吧成员";
            }
            else if (index == 2)
            {
                this.Text = "聊吧设置";
            }
            // Invalidate forces a repaint so the self-painted title bar shows the new text.
            this.Invalidate();
        }

        /// <summary>
        /// Asks the chat server for the online status of every member in the stored member table;
        /// an empty table sends nothing.
        /// </summary>
        private void GetMemberState_Handle(object sender, EventArgs e)
        {
            if (this.barInfo.Members == null || this.barInfo.Members.Count <= 0)
                return;

            string[] strReqMId = new string[this.barInfo.Members.Count];
            int i = 0;
            // Members are keyed by int user id. The ids are sent as strings in table order; for
            // members 101 and 205 the list is "101", "205" in either order.
            foreach (DictionaryEntry entry in this.barInfo.Members)
            {
                int uid = (int)entry.Key;
                strReqMId[i] = uid.ToString();
                i++;
            }
            // The id list is packed into JSON under the names USERIDLIST and ID before sending.
            string strForBlack = Common_s.PacketToJson("USERIDLIST", "ID", strReqMId);
            this.chatServer.SendPacket_GetBarMembersStatus(strForBlack, 0);
        }

        private void InitCtrlValue(ChatBarInfo info)
        {
            if (info == null)
                return;

            this._infoSettingCtrl.Init(info);
            this._sysSettingCtrl.Init(info);
        }

        /// <summary>
        /// Sends a contact request to the selected member after the user confirms, quoting the room
        /// id from the member record.
        /// </summary>
        private void MakeFriends_Handle(object sender, EventArgs e)
        {
            ChatBarMemberInfo memInfo = this._memSettingCtrl.GetSelectedMember();
            if (memInfo == null)
                return;

            VallaZaConfirmForm confirmForm = new VallaZaConfirmForm("请求加" + memInfo.NickName + "为联系人?");
            confirmForm.ShowDialog();
            if (confirmForm.isSelectedOK)
            {
                this.chatServer.SendPacket_AskForMakeFriends(memInfo.BarId, Common_s.CurrUserId, Common_s.CurrUserPhoneNum, memInfo.UserId,"");
            }
        }

        public void SetFocusRemarks(bool bl)
        {
            this._infoSettingCtrl.SetFocusRemarks(bl);
        }

        /// <summary>
        /// 0x100 is WM_KEYDOWN. Enter runs the button logic and is not passed on, so the
        /// focused button is not clicked a second time.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == 0x100 && keyData == Keys.Return)
            {
                this.EnterKeyDownHandle();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Locks the details and system controls; the member panel is left unchanged.
        /// </summary>
        public void SetUnEnabled()
        {
            this._infoSettingCtrl.SetUnEnabled();
            this._sysSettingCtrl.SetUnEnabled();
        }

        /// <summary>
        /// Shows one of the three child controls and marks the same index in the tag list. An index
        /// outside 0 to Controls.Count-1 does nothing, including every index before Load has added
        /// the controls.
        /// </summary>
        public void SetShowTag(int index)
        {
            if (index < 0 || index >= this.clientPanel.Controls.Count)
                return;

            if (index == 0)
            {
                this._infoSettingCtrl.Show();
                this._memSettingCtrl.Hide();
                this._sysSettingCtrl.Hide();
            }
            else if (index == 1)
            {
                // In read-only view the member tab was removed from the label list, so label index
                // 1 is the system tab.
                if (this.isShowOnly == false)
                {
                    this._infoSettingCtrl.Hide();
                    this._memSettingCtrl.Show();
                    this._sysSettingCtrl.Hide();
                }
                else
                {
                    this._infoSettingCtrl.Hide();
                    this._memSettingCtrl.Hide();
                    this._sysSettingCtrl.Show(); 
                }
            }
            else if (index == 2)
            {
                this._infoSettingCtrl.Hide();
                this._memSettingCtrl.Hide();
                this._sysSettingCtrl.Show();
            }

            this._ssl.SetSelectedItem(index);
        }

        /// <summary>
        /// The tag list's selection decides the visible panel and the caption, and is remembered as
        /// the current tab.
        /// </summary>
        private void tagClick(object obj, EventArgs e)
        {
            int index = this._ssl.CurrSelectedTag;

            this.SetShowTag(index);

            this._currShowTagIndex = index;
            this.FreshTitle(this._currShowTagIndex);
        }

        /// <summary>
        /// Shows the selected member's profile; a null selection is handled by the callee.
        /// </summary>
        private void ViewMemInfo_Handle(object sender, EventArgs e)
        {
            ChatBarMemberInfo memInfo = this._memSettingCtrl.GetSelectedMember();

            ShowStrangerInfoFormByUserId(memInfo);
        }

        /// <summary>
        /// Opens one profile window per user, named by user id; if one is already open it is
        /// restored and focused instead.
        /// </summary>
        private void ShowStrangerInfoFormByUserId(ChatBarMemberInfo memInfo)
        {
            if (memInfo == null)
                return;

            bool isStranger = true;
            // A member counts as known rather than a stranger when the main window has a phone
            // number for them, or when it is the current user.
            if (!string.IsNullOrWhiteSpace(this.mainForm.GetPhoneNumByUserId(memInfo.UserId)) || memInfo.UserId == Common_s.CurrUserId)
            {
                isStranger = false;
            }

            string conFormName = "ConMoreInfoForm" + memInfo.UserId;
            if (Common_s.IsFormExistByFormName(conFormName) != null)
            {
                Common_s.ShowWindow_InStyle(Common_s.IsFormExistByFormName(conFormName).Handle, Common_s.SW.ShowNormal);
                Common_s.IsFormExistByFormName(conFormName).Focus();
            }
            else
            {
                ConMoreInfoForm conMoreInfoForm = new ConMoreInfoForm(0, isStranger, memInfo.UserId);

                // Sex 1 selects the female label; any other value selects the male label.
                string sexStr = "男";
                if (memInfo.Sex == 1)
                    sexStr = "女";
                conMoreInfoForm.InitInfo(memInfo.Head, memInfo.NameInPhone, memInfo.PhoneNum, memInfo.NickName, sexStr, memInfo.Mood);

                conMoreInfoForm.Show();
            }
        }

        /// <summary>
        /// Main window used for contacts, room lookup, phone numbers and opening chats; AddMembers
        /// does nothing until this is set.
        /// </summary>
        public Form1 MainForm
        {
            get
            {
                return this.mainForm;
            }
            set
            {
                this.mainForm = value;
            }
        }

        /// <summary>
        /// Setting the server also rebuilds the settings logic around the current room record, so
        /// assign it after construction and before any save.
        /// </summary>
        public SendPacketToChatServer ChatServer
        {
            get
            {
                return this.chatServer;
            }
            set
            {
                this.chatServer = value;
                this.chatbarSettingLogic = new ChatBarSettingLogic(this.chatServer, this.barInfo);
                if (this.barInfo != null)
                {
                    // A room with no known members triggers a member-list request by room id.
                    if (this.barInfo.Members.Count == 0)
                    {
                        this.chatbarSettingLogic.GetMemberListByBarId(this.barInfo.BarId);
                    }
                }
            }
        }

        #region bbb

        /// <summary>
        /// 比较
        /// </summary>
        public bool CompareTags(string[] valueA, string[] valueB)
        {
            // Both null counts as equal and exactly one null as different. Two arrays must have
            // equal length, and then each tag of the first must appear somewhere in the second.
            if (valueA != null && valueB != null)
            {
                if (valueA.Length != valueB.Length)
                {
                    return false;
                }

				ArrayList AryListA = new ArrayList();
				for (int i = 0; i < valueA.Length; i++)
				{
					AryListA.Add(valueA[i]);
				}

				ArrayList AryListB = new ArrayList();
				for (int i = 0; i < valueB.Length; i++)
				{
					AryListB.Add(valueB[i]);
				}

				// Order is ignored: {"a","b"} and {"b","a"} compare equal, while {"a","b"} and
				// {"a","c"} fail on "b".
				for (int i = 0; i < AryListA.Count; i++)
				{
					if (!AryListB.Contains(AryListA[i]))
					{
						return false;
					}
				}

            }
            else if ((valueA == null && valueB != null) || (valueA != null && valueB == null))
            {
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Designer layout: the 458x390 clientPanel sits at (124,20) inside a gray 596x466 back
        /// panel, with confirm and cancel below it. The head picture and the hidden change-icon
        /// button share one click handler.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatBarSettingForm));
			this.clientPanel = new PelveRex.userControl.CloudRealPanel();
			this.changeHeadBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
			this.cacelBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
			this.confirmBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
			this.headPb = new System.Windows.Forms.PictureBox();
			this.bkClientPanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.headPb)).BeginInit();
			this.bkClientPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// clientPanel
			// 
			this.clientPanel.Location = new System.Drawing.Point(124, 20);
			this.clientPanel.Name = "clientPanel";
			this.clientPanel.Size = new System.Drawing.Size(458, 390);
			this.clientPanel.TabIndex = 5;
			// 
			// changeHeadBtn
			// 
			this.changeHeadBtn.BackColor = System.Drawing.Color.Transparent;
			this.changeHeadBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("changeHeadBtn.BackImg")));
			this.changeHeadBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.changeHeadBtn.ForeColor = System.Drawing.SystemColors.ControlText;
			this.changeHeadBtn.Location = new System.Drawing.Point(22, 124);
			this.changeHeadBtn.Name = "changeHeadBtn";
			this.changeHeadBtn.Size = new System.Drawing.Size(80, 23);
			this.changeHeadBtn.TabIndex = 6;
			this.changeHeadBtn.Text = "更换图标";
			this.changeHeadBtn.UseVisualStyleBackColor = false;
			this.changeHeadBtn.Visible = false;
			this.changeHeadBtn.Click += new System.EventHandler(this.changeHeadBtn_Click);
			// 
			// cacelBtn
			// 
			this.cacelBtn.BackColor = System.Drawing.Color.Transparent;
			this.cacelBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("cacelBtn.BackImg")));
			this.cacelBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.cacelBtn.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cacelBtn.Location = new System.Drawing.Point(507, 428);
			this.cacelBtn.Name = "cacelBtn";
			this.cacelBtn.Size = new System.Drawing.Size(75, 23);
			this.cacelBtn.TabIndex = 7;
			this.cacelBtn.Text = "取消";
			this.cacelBtn.UseVisualStyleBackColor = false;
			this.cacelBtn.Click += new System.EventHandler(this.cacelBtn_Click);
			// 
			// confirmBtn
			// 
			this.confirmBtn.BackColor = System.Drawing.Color.Transparent;
			this.confirmBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("confirmBtn.BackImg")));
			this.confirmBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.confirmBtn.ForeColor = System.Drawing.SystemColors.ControlText;
			this.confirmBtn.Location = new System.Drawing.Point(410, 428);
			this.confirmBtn.Name = "confirmBtn";
			this.confirmBtn.Size = new System.Drawing.Size(75, 23);
			this.confirmBtn.TabIndex = 8;
			this.confirmBtn.Text = "确定";
			this.confirmBtn.UseVisualStyleBackColor = false;
			this.confirmBtn.Click += new System.EventHandler(this.confirmBtn_Click);
			// 
			// headPb
			// 
			this.headPb.BackColor = System.Drawing.Color.White;
			this.headPb.Location = new System.Drawing.Point(16, 20);
			this.headPb.Name = "headPb";
			this.headPb.Size = new System.Drawing.Size(90, 90);
			this.headPb.TabIndex = 9;
			this.headPb.TabStop = false;
			this.headPb.Click += new System.EventHandler(this.changeHeadBtn_Click);
			// 
			// bkClientPanel
			// 
			this.bkClientPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
			this.bkClientPanel.Controls.Add(this.confirmBtn);
			this.bkClientPanel.Controls.Add(this.changeHeadBtn);
			this.bkClientPanel.Controls.Add(this.clientPanel);
			this.bkClientPanel.Controls.Add(this.headPb);
			this.bkClientPanel.Controls.Add(this.cacelBtn);
			this.bkClientPanel.Location = new System.Drawing.Point(2, 32);
			this.bkClientPanel.Name = "bkClientPanel";
			this.bkClientPanel.Size = new System.Drawing.Size(596, 466);
			this.bkClientPanel.TabIndex = 10;
			// 
			// ChatBarSettingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(600, 500);
			this.Controls.Add(this.bkClientPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "ChatBarSettingForm";
			this.ShowICON = true;
			this.ShowText = true;
			this.Text = "聊吧设置";
			this.Load += new System.EventHandler(this.ChatBarSettingForm_Load);
			this.Controls.SetChildIndex(this.bkClientPanel, 0);
			((System.ComponentModel.ISupportInitialize)(this.headPb)).EndInit();
			this.bkClientPanel.ResumeLayout(false);
			this.ResumeLayout(false);

        }
    }
}
