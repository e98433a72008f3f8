/*
 * Runs the chat window for one contact. It sends either an online chat packet through
 * mainform.sendPacketToChatServer or a text message through the mobile-server connection. Past
 * traffic shows in the read-only record box and in an HTML history page inside chatLogWebBroswer.
 * Sending starts in buttonSend_Click, which turns the input box into a content hashtable and bytes
 * and then routes through packetMsgToSend or packetMsgToSendToStranger. History comes from
 * getLoglist, which merges database chat rows with the contact's SMS stack into the shared
 * all_loglist; chatFormPages1 and refreshChatLogs page through that list. The public methods named
 * callFromJS… and callToLoad are exposed to the page script, because the form is the browser's
 * ObjectForScripting and the class is ComVisible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VallaZaVcard;
using System.IO;
using PelbeRia;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using PelveRex.userControl;
using MelsaRia.VallaZaControl;
using MelsaRia.VallaZaForm;
using MelsaRia.VallaZaControl.VallaZaButton;
using MelsaRia.VallaZaControl.VallaZaButton_withDrop;
using MelsaRia.VallaZaControl.VallaZaContextMenu;
using System.Diagnostics;
using System.Media;
using System.Xml;
using System.Xml.Serialization;

namespace PelveRex
{
    /// <summary>
    /// chat page winform, include send and recieve sms and chat msg.
    /// two mode: 1.chat  2.sms only
    /// only chat mode(call _sendSmsOnly = false): if connect with server and reciever is online, send chat msg,
    /// else prompt noticed form
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ChatForm : VallaZaBaseForm
    {
        #region 聊天窗口周边控件
        /// <summary>
        /// Its text is replaced by setNotice, so it always states the current send mode: online
        /// chat with SMS fallback, or SMS only.
        /// </summary>
        private Label labelNotice;
        private Panel panelLog;
        /// <summary>
        /// Editable box the user types into; buttonSend_Click reads its contents, and paste,
        /// drag-and-drop, faces and screenshots all insert into it.
        /// </summary>
        private MyRichTextBox.MyExtRichTextBox crRichTextBox_input;
        /// <summary>
        /// Read-only box showing the live conversation; showChatLog and the appendText overloads
        /// add to it, and initNotice/removeNotice may put or clear a warning line here.
        /// </summary>
        private MyRichTextBox.MyExtRichTextBox crRichTextBox_chatRec;
        private Panel panelInput;
        private Panel panelchatRec;
        private Panel panelCenterContrls;
        private Panel panleButtomControls;
        private Panel panelLogButtom;
        private Label lable_buddyInfo;
        private PictureBox pb_UserHead;
        private Label label3;
        private PictureBox pictureBox3;
        /// <summary>
        /// Hidden in the designer; files reach the input box only by paste or drag-and-drop,
        /// through PasteFileHandle and DragFileHandle.
        /// </summary>
        private PelveRex.userControl.crPicBoxControl pictureBox_file;
        private PelveRex.userControl.crPicBoxControl btnPrintScreen;
        private PelveRex.userControl.crPicBoxControl pbFaces;
        private PelveRex.userControl.crPicBoxControl pictureBox_pic;
        private PelveRex.userControl.crPicBoxControl pictureBox_sms;
        private PelveRex.userControl.crPicBoxControl pictureBox_chat;
        private PelveRex.userControl.crPicBoxControl pbBlessingSms;
        private PictureBox chatLogPb;
        /// <summary>
        /// Hosts index.html from the application folder; every history row is added and removed by
        /// InvokeScript calls into that page.
        /// </summary>
        private WebBrowser chatLogWebBroswer;
        #endregion

        #region 成员变量和事件定义

        /// <summary>
        /// Per-window settings: onlinestate, isshowLog, noticetype and itemsPerPage.
        /// ResetFormInfoNotice replaces the whole value from outside.
        /// </summary>
        public S_chatformInfo s_formInfo;
        /// <summary>
        /// Chat account id of the contact. Zero means no chat account is known, and the constructor
        /// then switches the window to SMS-only mode.
        /// </summary>
        private int _receiverId = 0;
        /// <summary>
        /// Copied from mainform in the constructor; it checks whether a phone link exists and shows
        /// the connect-phone tip when it does not.
        /// </summary>
        private SendPacketToMobileServer _sendPacketToMobileServer;
        private VallaZaButton_withDrop buttonSend;
        /// <summary>
        /// Rebuilt on every getLoglist call from the database rows. getAll_chtlist empties it while
        /// merging.
        /// </summary>
        private Stack<ChatRecordStruct> chatLogStack = null;
        /// <summary>
        /// Created first in the constructor because the DBOperate instance built a few lines later
        /// takes it as an argument.
        /// </summary>
        private ChatBytesConvert chatconvert = null;
        private EventHandler refreshChatLogsCallBackHandler;
        /// <summary>
        /// Database access for chat rows of the current user, keyed by ReceiverId in every call
        /// made here.
        /// </summary>
        private DBOperate dbop = null;
        /// <summary>
        /// Stays null if the INIClass constructor throws in the constructor's try block; the
        /// send-mode menu handlers write through it.
        /// </summary>
        private INIClass ini;
        /// <summary>
        /// True for contacts reached without a phone-book entry. It blocks SMS, labels the header
        /// as a stranger and routes sends through packetMsgToSendToStranger.
        /// </summary>
        private bool _isStranger;
        private Panel pnlChatLogLeft;
        private VallaZaContextMenu _menuBuddyLabel;
        /// <summary>
        /// Set on the first mouse move over the buddy label so the underline font is created once
        /// per hover; MouseLeave clears it.
        /// </summary>
        private bool _isMouseMoveBuddyLabel;

        /// <summary>
        /// Main window; the constructor dereferences it right away, so a null form1 would fail
        /// during construction.
        /// </summary>
        private Form1 mainform
        {
            get { return _mainform; }
            set { _mainform = value; }
        }
        private string contactName
        {
            get { return _contactName; }
            set { _contactName = value; }
        }
        private string contactPhoneNum
        {
            get { return _contactPhoneNum; }
            set { _contactPhoneNum = value; }
        }
        private string myName
        {
            get { return _myName; }
            set { _myName = value; }
        }
        private int myVallaZaId
        {
            get { return _myVallaZaId; }
            set { _myVallaZaId = value; }
        }
        private string myphoneNum
        {
            get { return _myphoneNum; }
            set { _myphoneNum = value; }
        }
        private bool ifshowLog
        {
            get { return _ifshowLog; }
            set { _ifshowLog = value; }
        }

        /// <summary>
        /// Public so other code can read or set the receiver. getOnlineState(true) also overwrites
        /// it with the id from the online-state table.
        /// </summary>
        public int ReceiverId
        {
            get { return _receiverId; }
            set { _receiverId = value; }
        }

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 聊天室变量

        /// <summary>
        /// Plain text of the input box, captured in buttonSend_Click before routing. sendSMSMsg
        /// uses it as the message body, so it must be set first.
        /// </summary>
        private string _inputMsg = "";
        /// <summary>
        /// Encoded outgoing content. It is set in buttonSend_Click and read by sendTCPMsg as the
        /// packet payload.
        /// </summary>
        private byte[] inputBytes = null;

        /// <summary>
        /// Arguments of the last page context-menu event. callFromJSCheck uses its
        /// ClientMousePosition to place the popup menu.
        /// </summary>
        private HtmlElementEventArgs _ee = null; //右击发送框弹出菜单的参数

        /// <summary>
        /// 1 sends on plain Enter and 2 on Ctrl+Enter. It is loaded from the INI and changed by the
        /// send-button menu or SetSendMode.
        /// </summary>
        private short _sendMode = 1; //1是enter发送，2是ctrl+enter发送
        private ContextMenu conMenu = new ContextMenu();
        private ContextMenu deleteMenu = new ContextMenu();
        private VallaZaContextMenu inputMenu = new VallaZaContextMenu();
        private VallaZaContextMenu chatRcdMenu = new VallaZaContextMenu();
        /// <summary>
        /// When true, packetMsgToSend sends only by SMS and skips the online-state check.
        /// </summary>
        private bool _sendSmsOnly = false;
        /// <summary>
        /// Set in FormClosed so outside code can tell the window is gone.
        /// </summary>
        public bool isclosed = false;
        /// <summary>
        /// Copy of mainform.htSMSbyID for this phone number, taken with Stack.Clone so popping here
        /// leaves the main table untouched.
        /// </summary>
        private Stack smsStack = new Stack();
        /// <summary>
        /// Merged history, newest first, shared by pagination, deletion and the JS id lookups;
        /// getLoglist clears and refills this same instance.
        /// </summary>
        private System.Collections.ArrayList all_loglist = new System.Collections.ArrayList();

        private Form1 _mainform;
        private string _contactName;
        private string _contactPhoneNum;
        private string _myName;
        private int _myVallaZaId;
        private string _myphoneNum;
        private bool _ifshowLog;
        /// <summary>
        /// Contact picture. The constructor replaces null with Common_s.DEFAULT_HEAD_IMG.
        /// </summary>
        private Image headpic = null;

        private VallaZaContextMenu _contextMenuStrip2 = null;

        /// <summary>
        /// Id of the history row last right-clicked, as reported by the page: "MSG" plus an SMS id,
        /// or a database row id.
        /// </summary>
        private string contextMenuStripCheckID = "";
        /// <summary>
        /// Message that opened the window, if any. When set, the Shown handler loads the history
        /// around it instead of Load showing the latest three records.
        /// </summary>
        private SMSMessage former_sms = null;
        /// <summary>
        /// Passed unchanged into every chat packet sent from this window.
        /// </summary>
        private int _fromBarId = 0;

        #region js脚本的右击菜单常用元素
        /// <summary>
        /// Loaded when the form is constructed. FormClosed disposes and nulls them, so the null
        /// checks in Dispose skip them.
        /// </summary>
        private Image _imgChatLog = TorraTixImage.getImage("image\\chat\\chatLog.png");
        private Image _imgChatLogDown = TorraTixImage.getImage("image\\chat\\chatLog_down.png");
        private Image _imgChatLogMove = TorraTixImage.getImage("image\\chat\\chatLog_move.png");
        private Image _imgContract = TorraTixImage.getImage("image/chat/history/left.png");

        /// <summary>
        /// Checkmark image placed on whichever send-mode menu item is active.
        /// </summary>
        private Image _hockImg = TorraTixImage.getImage("image/chat/send_hock.png");        
        #endregion

        private Image imgHeadBkgNormal = null;
        private Image imgHeadBkgMove = null;

        /// <summary>
        /// Built by CreateSendOptionConMenu. Items are later found by the names opItem_Enter and
        /// opItem_CtrlEnter.
        /// </summary>
        private VallaZaContextMenu _sendBtnOptionConMenu = null; // 发送按钮的菜单
        private userControl.ChatFormPages chatFormPages1;

        /// <summary>
        /// Holds at most one pending file under SENDFILE_TYPE.FILE. It is filled by paste or drop
        /// and cleared after a successful send.
        /// </summary>
        private Hashtable _pasteFileHt = null;

        /// <summary>
        /// Makes the contact be saved to the recent list only once per window, on the first
        /// successful send.
        /// </summary>
        private bool isSaveToRecent = false;
        /// <summary>
        /// Stops the head background from being reassigned on every mouse-move event.
        /// </summary>
        private bool isMouseMove = false;
        #endregion

        /// <summary>
        /// Stops the head tooltip text from being reset on every hover event until the mouse
        /// leaves.
        /// </summary>
        private bool headTooltipFlag = false;
        private ToolTip headToolTip = null;

        /// <summary>
        /// Online-state entry for this phone number, read in Load. It is handed to the contact-info
        /// form.
        /// </summary>
        private ContactChatObj contactChatObj = null;
        private userControl.ImageListPopup imgListPopup = null;
        private ImageList imgListFaces = null;
        private userControl.BlessingSmsPopup _blessingPopup = null;
        private Label lbMood;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton closeBtn;

        private PelveRex.userControl.VallaZaButtonWithFloat btnInvite;
        #region 样式定义

        /// <summary>
        /// Releases designer components and the images this form loaded itself, then clears the
        /// merged history list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Each image is checked for null because FormClosed may already have disposed and
            // nulled it.
            if (_imgChatLog != null)
            {
                _imgChatLog.Dispose();
                _imgChatLog = null;
            }
            if (_imgChatLogDown != null)
            {
                _imgChatLogDown.Dispose();
                _imgChatLogDown = null;
            }
            if (_imgChatLogMove != null)
            {
                _imgChatLogMove.Dispose();
                _imgChatLogMove = null;
            }
            if (_imgContract != null)
            {
                _imgContract.Dispose();
                _imgContract = null;
            }
            if (_hockImg != null)
            {
                _hockImg.Dispose();
                _hockImg = null;
            }
            if (imgHeadBkgNormal != null)
            {
                imgHeadBkgNormal.Dispose();
                imgHeadBkgNormal = null;
            }
            if (imgHeadBkgMove != null)
            {
                imgHeadBkgMove.Dispose();
                imgHeadBkgMove = null;
            }
            if (imgListFaces != null)
            {
                imgListFaces.Dispose();
                imgListFaces = null;
            }

            // The list is emptied before the reference is dropped. Records are not disposed here.
            if (all_loglist != null)
            {
                all_loglist.Clear();
                all_loglist = null;
            }

            // Base cleanup runs last so the form's own resources are released first.
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化聊天框界面按钮布局
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatForm));
            this.labelNotice = new System.Windows.Forms.Label();
            this.panelLog = new System.Windows.Forms.Panel();
            this.pnlChatLogLeft = new System.Windows.Forms.Panel();
            this.panelLogButtom = new System.Windows.Forms.Panel();
            this.panelInput = new System.Windows.Forms.Panel();
            this.panelchatRec = new System.Windows.Forms.Panel();
            this.panelCenterContrls = new System.Windows.Forms.Panel();
            chatLogPb = new System.Windows.Forms.PictureBox();
            this.panleButtomControls = new System.Windows.Forms.Panel();
            this.closeBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.buttonSend = new MelsaRia.VallaZaControl.VallaZaButton_withDrop.VallaZaButton_withDrop();
            this.lable_buddyInfo = new System.Windows.Forms.Label();
            this.pb_UserHead = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.lbMood = new System.Windows.Forms.Label();
            this.btnInvite = new PelveRex.userControl.VallaZaButtonWithFloat();
            pbBlessingSms = new crPicBoxControl();
            pictureBox_file = new crPicBoxControl();
            btnPrintScreen = new crPicBoxControl();
            pbFaces = new crPicBoxControl();
            pictureBox_pic = new crPicBoxControl();
            pictureBox_sms = new crPicBoxControl();
            pictureBox_chat = new crPicBoxControl();
            crRichTextBox_chatRec = new PelveRex.MyRichTextBox.MyExtRichTextBox();
            crRichTextBox_input = new PelveRex.MyRichTextBox.MyExtRichTextBox();
            chatLogWebBroswer = new System.Windows.Forms.WebBrowser();
            this.chatFormPages1 = new PelveRex.userControl.ChatFormPages();
            this.panelLog.SuspendLayout();
            this.panelLogButtom.SuspendLayout();
            this.panelInput.SuspendLayout();
            this.panelchatRec.SuspendLayout();
            this.panelCenterContrls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(chatLogPb)).BeginInit();
            this.panleButtomControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UserHead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // labelNotice
            // 
            this.labelNotice.AutoSize = true;
            this.labelNotice.BackColor = System.Drawing.Color.Transparent;
            this.labelNotice.Font = new System.Drawing.Font("宋体", 9F);
            this.labelNotice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelNotice.Location = new System.Drawing.Point(5, 8);
            this.labelNotice.Name = "labelNotice";
            this.labelNotice.Size = new System.Drawing.Size(209, 12);
            this.labelNotice.TabIndex = 4;
            this.labelNotice.Text = "发送在线信息，若对方下线则发送短信";
            // 
            // panelLog
            // 
            this.panelLog.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.panelLog.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelLog.Controls.Add(this.pnlChatLogLeft);
            this.panelLog.Controls.Add(this.chatLogWebBroswer);
            this.panelLog.Controls.Add(this.panelLogButtom);
            this.panelLog.Location = new System.Drawing.Point(430, 80);
            this.panelLog.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelLog.Name = "panelLog";
            this.panelLog.Size = new System.Drawing.Size(300, 430);
            this.panelLog.TabIndex = 7;
            this.panelLog.Visible = false;
            // 
            // pnlChatLogLeft
            // 
            this.pnlChatLogLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.pnlChatLogLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pnlChatLogLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlChatLogLeft.Name = "pnlChatLogLeft";
            this.pnlChatLogLeft.Size = new System.Drawing.Size(9, 183);
            this.pnlChatLogLeft.TabIndex = 19;
            this.pnlChatLogLeft.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseClick);
            this.pnlChatLogLeft.MouseLeave += new System.EventHandler(this.panel1_MouseLeave);
            this.pnlChatLogLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            // 
            // panelLogButtom
            // 
            this.panelLogButtom.Controls.Add(this.chatFormPages1);
            this.panelLogButtom.Location = new System.Drawing.Point(3, 395);
            this.panelLogButtom.Name = "panelLogButtom";
            this.panelLogButtom.Padding = new System.Windows.Forms.Padding(1);
            this.panelLogButtom.Size = new System.Drawing.Size(297, 35);
            this.panelLogButtom.TabIndex = 17;
            // 
            // panelInput
            // 
            this.panelInput.BackColor = System.Drawing.Color.White;
            this.panelInput.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelInput.Controls.Add(this.crRichTextBox_input);
            this.panelInput.Location = new System.Drawing.Point(9, 405);
            this.panelInput.Name = "panelInput";
            this.panelInput.Size = new System.Drawing.Size(412, 71);
            this.panelInput.TabIndex = 9;
            // 
            // panelchatRec
            // 
            this.panelchatRec.BackColor = System.Drawing.Color.White;
            this.panelchatRec.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelchatRec.Controls.Add(this.crRichTextBox_chatRec);
            this.panelchatRec.Location = new System.Drawing.Point(9, 80);
            this.panelchatRec.Name = "panelchatRec";
            this.panelchatRec.Size = new System.Drawing.Size(412, 295);
            this.panelchatRec.TabIndex = 10;

            // 
            // panelCenterContrls
            // 
            this.panelCenterContrls.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.panelCenterContrls.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelCenterContrls.BackgroundImage")));
            this.panelCenterContrls.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelCenterContrls.Controls.Add(pbBlessingSms);
            this.panelCenterContrls.Controls.Add(chatLogPb);
            this.panelCenterContrls.Controls.Add(pictureBox_file);
            this.panelCenterContrls.Controls.Add(btnPrintScreen);
            this.panelCenterContrls.Controls.Add(pbFaces);
            this.panelCenterContrls.Controls.Add(pictureBox_pic);
            this.panelCenterContrls.Controls.Add(pictureBox_sms);
            this.panelCenterContrls.Controls.Add(pictureBox_chat);
            this.panelCenterContrls.Location = new System.Drawing.Point(1, 375);
            this.panelCenterContrls.Name = "panelCenterContrls";
            this.panelCenterContrls.Size = new System.Drawing.Size(420, 30);
            this.panelCenterContrls.TabIndex = 15;
            // 
            // chatLogPb
            // 
            chatLogPb.BackColor = System.Drawing.Color.Transparent;
            chatLogPb.Dock = System.Windows.Forms.DockStyle.Right;
            chatLogPb.Image = ((System.Drawing.Image)(resources.GetObject("chatLogPb.Image")));
            chatLogPb.Location = new System.Drawing.Point(320, 0);
            chatLogPb.Name = "chatLogPb";
            chatLogPb.Size = new System.Drawing.Size(100, 30);
            chatLogPb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            chatLogPb.TabIndex = 6;
            chatLogPb.TabStop = false;
            chatLogPb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chatLogPb_MouseDown);
            chatLogPb.MouseClick += new System.Windows.Forms.MouseEventHandler(this.buttonChatLog_Click);
            chatLogPb.MouseLeave += new System.EventHandler(this.chatLogPb_MouseLeave);
            chatLogPb.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chatLogPb_MouseMove);
            // 
            // panleButtomControls
            // 
            this.panleButtomControls.BackColor = System.Drawing.Color.White;
            this.panleButtomControls.Controls.Add(this.closeBtn);
            this.panleButtomControls.Controls.Add(this.buttonSend);
            this.panleButtomControls.Controls.Add(this.labelNotice);
            this.panleButtomControls.Location = new System.Drawing.Point(3, 479);
            this.panleButtomControls.Name = "panleButtomControls";
            this.panleButtomControls.Size = new System.Drawing.Size(418, 28);
            this.panleButtomControls.TabIndex = 16;
            // 
            // closeBtn
            // 
            this.closeBtn.BackColor = System.Drawing.Color.Transparent;
            this.closeBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("closeBtn.BackImg")));
            this.closeBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.closeBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.closeBtn.Location = new System.Drawing.Point(252, 3);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(70, 23);
            this.closeBtn.TabIndex = 17;
            this.closeBtn.Text = "关闭";
            this.closeBtn.UseVisualStyleBackColor = false;
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            //
            // buttonSend
            // 
            this.buttonSend.BackColor = System.Drawing.Color.Transparent;
            this.buttonSend.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("buttonSend.BackImg")));
            this.buttonSend.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.buttonSend.DropWidth = 20;
            this.buttonSend.EventHandleLeftClk = null;
            this.buttonSend.EventHandleRightClk = null;
            this.buttonSend.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonSend.Location = new System.Drawing.Point(331, 3);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(85, 23);
            this.buttonSend.TabIndex = 16;
            this.buttonSend.Text = "发送";
            this.buttonSend.UseVisualStyleBackColor = false;
            // 
            // lable_buddyInfo
            // 
            this.lable_buddyInfo.AutoSize = true;
            this.lable_buddyInfo.BackColor = System.Drawing.Color.Transparent;
            this.lable_buddyInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lable_buddyInfo.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lable_buddyInfo.ForeColor = System.Drawing.Color.White;
            this.lable_buddyInfo.Location = new System.Drawing.Point(77, 16);
            this.lable_buddyInfo.Name = "lable_buddyInfo";
            this.lable_buddyInfo.Size = new System.Drawing.Size(29, 12);
            this.lable_buddyInfo.TabIndex = 0;
            this.lable_buddyInfo.Text = "0(0)";
            this.lable_buddyInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lable_buddyInfo_MouseClick);
            this.lable_buddyInfo.MouseLeave += new System.EventHandler(this.lable_buddyInfo_MouseLeave);
            this.lable_buddyInfo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lable_buddyInfo_MouseMove);
            // 
            // pb_UserHead
            // 
            this.pb_UserHead.BackColor = System.Drawing.Color.Transparent;
            this.pb_UserHead.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pb_UserHead.BackgroundImage")));
            this.pb_UserHead.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pb_UserHead.Image = ((System.Drawing.Image)(resources.GetObject("pb_UserHead.Image")));
            this.pb_UserHead.Location = new System.Drawing.Point(9, 13);
            this.pb_UserHead.Name = "pb_UserHead";
            this.pb_UserHead.Size = new System.Drawing.Size(55, 55);
            this.pb_UserHead.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_UserHead.TabIndex = 20;
            this.pb_UserHead.TabStop = false;
            this.pb_UserHead.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pb_UserHead_MouseClick);
            this.pb_UserHead.MouseLeave += new System.EventHandler(this.pb_UserHead_MouseLeave);
            this.pb_UserHead.MouseHover += new System.EventHandler(this.pb_UserHead_MouseHover);
            this.pb_UserHead.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pb_UserHead_MouseMove);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(280, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "添加成员";
            this.label3.Visible = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox3.BackgroundImage")));
            this.pictureBox3.Location = new System.Drawing.Point(260, 55);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(19, 17);
            this.pictureBox3.TabIndex = 27;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Visible = false;
            // 
            // lbMood
            // 
            this.lbMood.AutoEllipsis = true;
            this.lbMood.BackColor = System.Drawing.Color.Transparent;
            this.lbMood.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbMood.ForeColor = System.Drawing.Color.White;
            this.lbMood.Location = new System.Drawing.Point(78, 36);
            this.lbMood.Name = "lbMood";
            this.lbMood.Size = new System.Drawing.Size(15, 13);
            this.lbMood.TabIndex = 38;
            // 
            // btnInvite
            // 
            this.btnInvite.BackColor = System.Drawing.Color.Transparent;
            this.btnInvite.Location = new System.Drawing.Point(350, 55);
            this.btnInvite.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnInvite.Name = "btnInvite";
            this.btnInvite.Size = new System.Drawing.Size(68, 14);
            this.btnInvite.TabIndex = 39;
            this.btnInvite.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxInvite_Click);

            // 
            // pbBlessingSms
            // 
            pbBlessingSms.BackColor = System.Drawing.Color.Transparent;
            pbBlessingSms.Is_on = false;
            pbBlessingSms.IsTurnDownIco = true;
            pbBlessingSms.Location = new System.Drawing.Point(190, 0);
            pbBlessingSms.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pbBlessingSms.Name = "pbBlessingSms";
            pbBlessingSms.Size = new System.Drawing.Size(30, 30);
            pbBlessingSms.TabIndex = 7;
            // 
            // pictureBox_file
            // 
            pictureBox_file.BackColor = System.Drawing.Color.Brown;
            pictureBox_file.Is_on = false;
            pictureBox_file.IsTurnDownIco = true;
            pictureBox_file.Location = new System.Drawing.Point(190, 0);
            pictureBox_file.Name = "pictureBox_file";
            pictureBox_file.Size = new System.Drawing.Size(37, 30);
            pictureBox_file.TabIndex = 5;
            pictureBox_file.TabStop = false;
            pictureBox_file.Visible = false;
            pictureBox_file.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_file_Click);
            // 
            // btnPrintScreen
            // 
            btnPrintScreen.BackColor = System.Drawing.Color.Transparent;
            btnPrintScreen.Is_on = false;
            btnPrintScreen.IsTurnDownIco = true;
            btnPrintScreen.Location = new System.Drawing.Point(113, 0);
            btnPrintScreen.Name = "btnPrintScreen";
            btnPrintScreen.Size = new System.Drawing.Size(30, 30);
            btnPrintScreen.TabIndex = 3;
            btnPrintScreen.TabStop = false;
            // 
            // pbFaces
            // 
            pbFaces.BackColor = System.Drawing.Color.Transparent;
            pbFaces.Is_on = false;
            pbFaces.IsTurnDownIco = true;
            pbFaces.Location = new System.Drawing.Point(144, 0);
            pbFaces.Name = "pbFaces";
            pbFaces.Size = new System.Drawing.Size(30, 30);
            pbFaces.TabIndex = 2;
            pbFaces.TabStop = false;
            pbFaces.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Face_Click);
            // 
            // pictureBox_pic
            // 
            pictureBox_pic.BackColor = System.Drawing.Color.Transparent;
            pictureBox_pic.Is_on = false;
            pictureBox_pic.IsTurnDownIco = true;
            pictureBox_pic.Location = new System.Drawing.Point(82, 0);
            pictureBox_pic.Name = "pictureBox_pic";
            pictureBox_pic.Size = new System.Drawing.Size(30, 30);
            pictureBox_pic.TabIndex = 4;
            pictureBox_pic.TabStop = false;
            pictureBox_pic.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_pic_Click);
            // 
            // pictureBox_sms
            // 
            pictureBox_sms.BackColor = System.Drawing.Color.Transparent;
            pictureBox_sms.Is_on = false;
            pictureBox_sms.IsTurnDownIco = true;
            pictureBox_sms.Location = new System.Drawing.Point(42, 0);
            pictureBox_sms.Name = "pictureBox_sms";
            pictureBox_sms.Size = new System.Drawing.Size(37, 35);
            pictureBox_sms.TabIndex = 1;
            pictureBox_sms.TabStop = false;
            pictureBox_sms.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_sms_Click);
            // 
            // pictureBox_chat
            // 
            pictureBox_chat.BackColor = System.Drawing.Color.Transparent;
            pictureBox_chat.Is_on = false;
            pictureBox_chat.IsTurnDownIco = true;
            pictureBox_chat.Location = new System.Drawing.Point(6, 0);
            pictureBox_chat.Name = "pictureBox_chat";
            pictureBox_chat.Size = new System.Drawing.Size(36, 35);
            pictureBox_chat.TabIndex = 0;
            pictureBox_chat.TabStop = false;
            pictureBox_chat.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_chat_Click);
            // 
            // crRichTextBox_chatRec
            // 
            crRichTextBox_chatRec.BackColor = System.Drawing.Color.White;
            crRichTextBox_chatRec.BorderStyle = System.Windows.Forms.BorderStyle.None;
            crRichTextBox_chatRec.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            crRichTextBox_chatRec.Location = new System.Drawing.Point(3, 3);
            crRichTextBox_chatRec.Name = "crRichTextBox_chatRec";
            crRichTextBox_chatRec.ReadOnly = true;
            crRichTextBox_chatRec.Size = new System.Drawing.Size(402, 285);
            crRichTextBox_chatRec.Spacing = 12;
            crRichTextBox_chatRec.TabIndex = 0;
            crRichTextBox_chatRec.Text = "";
            crRichTextBox_chatRec.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.crRichTextBox_chatRec_LinkClicked);
            crRichTextBox_chatRec.KeyDown += new System.Windows.Forms.KeyEventHandler(this.crRichTextBox_chatRec_KeyDown);
            crRichTextBox_chatRec.MouseUp += new System.Windows.Forms.MouseEventHandler(this.crRichTextBox_chatRec_MouseUp);
            // 
            // crRichTextBox_input
            // 
            crRichTextBox_input.BackColor = System.Drawing.Color.White;
            crRichTextBox_input.BorderStyle = System.Windows.Forms.BorderStyle.None;
            crRichTextBox_input.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            crRichTextBox_input.Location = new System.Drawing.Point(3, 3);
            crRichTextBox_input.MaxLength = 1000;
            crRichTextBox_input.Name = "crRichTextBox_input";
            crRichTextBox_input.Size = new System.Drawing.Size(402, 61);
            crRichTextBox_input.Spacing = 12;
            crRichTextBox_input.TabIndex = 1;
            crRichTextBox_input.Text = "";
            crRichTextBox_input.TextChanged += new System.EventHandler(this.crRichTextBox_input_TextChanged);
            crRichTextBox_input.KeyDown += new System.Windows.Forms.KeyEventHandler(this.crRichTextBox_input_KeyDown);
            crRichTextBox_input.MouseUp += new System.Windows.Forms.MouseEventHandler(this.crRichTextBox_input_MouseUp);
            // 
            // chatLogWebBroswer
            // 
            chatLogWebBroswer.Location = new System.Drawing.Point(9, 0);
            chatLogWebBroswer.MinimumSize = new System.Drawing.Size(20, 20);
            chatLogWebBroswer.Name = "chatLogWebBroswer";
            chatLogWebBroswer.Size = new System.Drawing.Size(300, 384);
            chatLogWebBroswer.TabIndex = 18;
            // 
            // chatFormPages1
            // 
            this.chatFormPages1.BackColor = System.Drawing.Color.Transparent;
            this.chatFormPages1.Currentpage = 0;
            this.chatFormPages1.Dock = System.Windows.Forms.DockStyle.Right;
            this.chatFormPages1.Location = new System.Drawing.Point(101, 1);
            this.chatFormPages1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chatFormPages1.MessageId = 0;
            this.chatFormPages1.Name = "chatFormPages1";
            this.chatFormPages1.RefreshChatLogsCallBackHandler = null;
            this.chatFormPages1.SetChatform = null;
            this.chatFormPages1.Size = new System.Drawing.Size(195, 33);
            this.chatFormPages1.TabIndex = 20;
            this.chatFormPages1.Totalpages = 0;

            // 
            // ChatForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(62, 89, 132);
            this.ButtomColor = System.Drawing.Color.FromArgb(247,247,247);
            this.ClientSize = new System.Drawing.Size(735, 515);
            this.Controls.Add(this.btnInvite);
            this.Controls.Add(this.lbMood);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lable_buddyInfo);
            this.Controls.Add(this.pb_UserHead);
            this.Controls.Add(this.panleButtomControls);
            this.Controls.Add(this.panelCenterContrls);
            this.Controls.Add(this.panelchatRec);
            this.Controls.Add(this.panelInput);
            this.Controls.Add(this.panelLog);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(430, 515);
            this.Name = "ChatForm";
            this.RgnRadius = 5;
            this.Text = "anewChartForm";
            this.TitleColor = System.Drawing.Color.FromArgb(62, 89, 132);
            this.TitleHeight = 75;
            this.Activated += new System.EventHandler(this.ChatForm_Activated);
            this.Deactivate += new System.EventHandler(this.ChatForm_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ChatForm_FormClosed);
            this.Load += new System.EventHandler(this.ChatForm_Load);
            this.Shown += new System.EventHandler(this.ChatForm_Shown);
            this.SizeChanged += new System.EventHandler(this.ChatForm_SizeChanged);
            this.Controls.SetChildIndex(this.panelLog, 0);
            this.Controls.SetChildIndex(this.panelInput, 0);
            this.Controls.SetChildIndex(this.panelchatRec, 0);
            this.Controls.SetChildIndex(this.panelCenterContrls, 0);
            this.Controls.SetChildIndex(this.panleButtomControls, 0);
            this.Controls.SetChildIndex(this.pb_UserHead, 0);
            this.Controls.SetChildIndex(this.lable_buddyInfo, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.pictureBox3, 0);
            this.Controls.SetChildIndex(this.lbMood, 0);
            this.Controls.SetChildIndex(this.btnInvite, 0);
            this.panelLog.ResumeLayout(false);
            this.panelLogButtom.ResumeLayout(false);
            this.panelInput.ResumeLayout(false);
            this.panelchatRec.ResumeLayout(false);
            this.panelCenterContrls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(chatLogPb)).EndInit();
            this.panleButtomControls.ResumeLayout(false);
            this.panleButtomControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UserHead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Designer-only constructor; it builds the controls and nothing else.
        /// </summary>
        public ChatForm()
        {
            this.InitializeComponent();
        }

        public ChatForm(Form1 form1, string fullname, string pnumber, string myname, int myuserid)
        {

        }

        /// <summary>
        /// Builds a ready-to-use window: controls, history page, database access, receiver id,
        /// online state, INI settings and drag-and-drop. It ends in SMS-only mode when no receiver
        /// id is known.
        /// </summary>
        public ChatForm(int receiverId, Form1 form1, string fullname, string pnumber, string myname, int myuserid, 
            SMSMessage sms, Image headimg, bool isStranger, int barid = 0)
        {
            //初始化form必要字段
            this.chatconvert = new ChatBytesConvert(myuserid);
            // InitializeComponent must run before InitCenterControls and before anything that
            // touches controls.
            this.InitializeComponent();
            InitCenterControls();
            // chatFormPages1 calls this delegate whenever its page changes; De_RefreshChatLogs
            // then redraws the page from all_loglist.
            this.refreshChatLogsCallBackHandler = new EventHandler(De_RefreshChatLogs);
            this.chatFormPages1.RefreshChatLogsCallBackHandler = this.refreshChatLogsCallBackHandler;
            this.crRichTextBox_chatRec.Spacing = 15;
            this.crRichTextBox_input.Spacing = 12;
            // Starts loading index.html now, so the document is already there by the time the
            // history panel first invokes scripts.
            initChatLogWebBroswer();
            this.mainform = form1;
            _isStranger = isStranger;
            this._fromBarId = barid;
            this.headpic = headimg;
            // Guarantees headpic is never null, so InitInfo always scales a real image.
            if (this.headpic == null)
            {
                this.headpic = Common_s.DEFAULT_HEAD_IMG;
            }

            // Random offset of 0–6 steps of 10 px, so several chat windows do not open exactly on
            // top of each other. Example: a 1920-px working area and a draw of 3 give Left = (1920
            // − 430)/2 + 30 = 775.
            Random ran = new Random();
            int width = ran.Next(0, 7);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Left = Convert.ToInt32((Screen.PrimaryScreen.WorkingArea.Width - 430) / 2 + width * 10);
            this.Top = Convert.ToInt32((Screen.PrimaryScreen.WorkingArea.Height - 515) / 2 + width * 10);

            // Double buffering and full-paint styles reduce flicker when the custom-drawn form
            // resizes.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.former_sms = sms;
            this.BackColor = System.Drawing.Color.FromArgb(62, 89, 132);

            this.s_formInfo = new S_chatformInfo(1);
            // One database per current user; the user id string picks both the file name and the
            // owner.
            dbop = new DBOperate(Common_s.PUB_MSGS_DBNAME(Common_s.CurrUserId.ToString()), Common_s.CurrUserId.ToString(), chatconvert);
            if (receiverId != 0)
            {
                this.ReceiverId = receiverId;
            }
            else
            {
                this.ReceiverId = 0;
            }
            this.contactName = fullname;
            this.contactPhoneNum = pnumber;
            this._sendPacketToMobileServer = this.mainform.sendPacketToMobileServer;
            if (!isStranger)
            {
                try
                {
                    // A number that begins with "000" carries a chat id. For "000123", receiverId
                    // becomes 123, the contact is treated as a stranger and shown under "123". A
                    // parse failure is swallowed and leaves the contact as it was.
                    if (contactPhoneNum.IndexOf("000") == 0)
                    {
                        string idStr = contactPhoneNum.Substring(3, contactPhoneNum.Length - 3);
                        receiverId = int.Parse(idStr);
                        this.ReceiverId = receiverId;
                        isStranger = true;
                        _isStranger = true;
                        contactName = idStr;
                    }
                }
                catch
                {
                }
            }
            // Strangers are assumed online and start in chat mode, since they cannot receive SMS
            // from here.
            if (isStranger)
            {
                this.s_formInfo.onlinestate = 1;
                this.pictureBox_chat.setOn();
                this.pictureBox_sms.setInit();
                setNotice(1);
            }
            else
            {
                // getOnlineState also sets the chat/SMS buttons and the notice text as a side
                // effect.
                this.s_formInfo.onlinestate = getOnlineState();
            }

            this.myName = "我";
            myVallaZaId = myuserid;
            // Static number of the signed-in user, used as the sender number in packets and record
            // fields.
            myphoneNum = Form1.myPhoneNumber;

            s_formInfo.isshowLog = false;
            panelLog.Visible = false;
            // Each INI value replaces its default only if it parses, so a missing key or a bad
            // value keeps the current setting.
            try
            {
                ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
                int iniIntValue;
                short iniShortValue;
                if (int.TryParse(ini.IniReadValue("NoticeSet", "SendSMS_Notice"), out iniIntValue))
                    s_formInfo.noticetype = iniIntValue;
                if (int.TryParse(ini.IniReadValue("Config", "ItemsPerPage"), out iniIntValue))
                    s_formInfo.itemsPerPage = iniIntValue;
                if (short.TryParse(ini.IniReadValue("HotKeySet", "SendMode"), out iniShortValue))
                    _sendMode = iniShortValue;
            }
            catch (Exception)
            {

            }

            //for drag and drop
            crRichTextBox_input.AllowDrop = true;
            // Drag-and-drop is wired here rather than in the designer. DragEnter accepts only file
            // drops.
            crRichTextBox_input.DragEnter += crRichTextBox_input_DragEnter;
            crRichTextBox_input.DragDrop += crRichTextBox_input_DragDrop;
            // With no receiver id, the window is forced into SMS mode even if getOnlineState chose
            // chat above.
            if (this.ReceiverId == 0)
            {
                setNotice(0);
                this.pictureBox_chat.setInit();
                this.pictureBox_sms.setOn();
                this._sendSmsOnly = true;
            }
        }
        #endregion

        /// <summary>
        /// Finishes setup once the handle exists: header text, layout, send-button handlers, menus,
        /// the first history lines and the faces popup.
        /// </summary>
        private void ChatForm_Load(object sender, EventArgs e)
        {
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            //初始化窗体内容
            string mood = string.Empty;
            // Mood text comes from the same online-state table as getOnlineState; it stays empty
            // if the number has no entry.
            if (mainform.HtPhoneChatStateR[this.contactPhoneNum] != null)
            {
                contactChatObj = mainform.HtPhoneChatStateR[this.contactPhoneNum] as ContactChatObj;
                mood = contactChatObj.Mood;
            }
            lbMood.Text = mood;
            InitView();
            this.setTitleHeight(80);
            this.Text = this.contactName;
            this.BackColor = Common_s.formBackColor;
            this.TitleColor = Common_s.formBackColor;

            this.crRichTextBox_input.BringToFront();
            // Fills the header picture and label; it must follow InitView so the picture box size
            // is final.
            InitInfo(ReceiverId, contactName, contactPhoneNum, s_formInfo.onlinestate);
            // The non-mobile warning is added only to an empty record box, so it never lands
            // between messages.
            if (crRichTextBox_chatRec.Text.Length < 1)
            {
                initNotice();
            }
            this.crRichTextBox_input.Select();
            this.crRichTextBox_input.Focus();
            // The drop button's left and right clicks are wired here because the designer leaves
            // both handlers null.
            this.buttonSend.EventHandleLeftClk += buttonSend_Click;
            this.buttonSend.EventHandleRightClk += this.pictureBoxSendMethoud_Click;
            // The menu must exist before SetConMenuImg, which finds its items by name.
            CreateSendOptionConMenu();
            this.SetConMenuImg();
            // Created here; buttonSend_Click indexes it, so sending before Load would fail.
            this._pasteFileHt = new Hashtable();

            pb_UserHead.Cursor = Cursors.Hand;

            // Keeps the history button 3 px from the right edge of the toolbar panel.
            this.chatLogPb.Location = new Point(panelCenterContrls.Width - this.chatLogPb.Width - 3, this.chatLogPb.Location.Y);
            this.closeBtn.Location = new System.Drawing.Point(this.buttonSend.Location.X - this.closeBtn.Width - 5, this.buttonSend.Location.Y);
            this.Resize += new EventHandler(ChatForm_Resize);
            Common_s.SetControlDrag(lbMood, this);
            lbMood.ForeColor = lable_buddyInfo.ForeColor;
            lbMood.Width = this.Width - pb_UserHead.Width - 80;

            Common_s.SetControlDrag(panleButtomControls, this);
            Common_s.SetControlDrag(labelNotice, this);

            btnInvite.Init((Bitmap)TorraTixImage.getImage(@"\image\mainform\invite.png"), "邀请好友");
            btnInvite.Location = new Point(Width - btnInvite.Width - 5, btnInvite.Location.Y);


            SetFormTitleForeColor(Common_s.ChatFormTitleForeColor);
            // When a message opened the window, its history is loaded later in the Shown handler
            // through GetTop3MsgForMessage.
            if (former_sms != null)
            {
            }
            else
            {
                // Clears the record box first so only the three latest records appear, including
                // over the warning from initNotice.
                crRichTextBox_chatRec.Clear();
                GetTop3Msg();
            }

            // Normal and hover backgrounds for the head picture, swapped by the MouseMove and
            // MouseLeave handlers.
            imgHeadBkgNormal = TorraTixImage.getImage(@"\image\mainform\headBkg_normal.png");
            imgHeadBkgMove = TorraTixImage.getImage(@"\image\mainform\headBkg.png");


            // Tooltip for the head picture: a 4 s pop time and a 0.5 s initial delay.
            headToolTip = new ToolTip();
            this.headToolTip.AutoPopDelay = 4000;
            this.headToolTip.InitialDelay = 500;
            this.headToolTip.ReshowDelay = 20;
            this.headToolTip.ShowAlways = true;
            this.headToolTip.SetToolTip(this.pb_UserHead, "联系人资料");
            // Done last because it reads every image file in the faces folder.
            LoadFacesAndSetImgPopupCtrl();
        }

        /// <summary>
        /// Keeps the toolbar as wide as the record panel and pins the mood label and invite button
        /// to the right.
        /// </summary>
        private void ChatForm_Resize(object sender, EventArgs e)
        {
            this.panelCenterContrls.Size = new System.Drawing.Size(this.panelchatRec.Width, this.panelCenterContrls.Height);
            lbMood.Width = this.Width - pb_UserHead.Width - 80;
            btnInvite.Location = new Point(Width - btnInvite.Width - 5, btnInvite.Location.Y);
        }

        /// <summary>
        /// Shows the contact picture scaled into the frame and a label of the form "name (number)".
        /// </summary>
        private void InitInfo(int contact_id, string fullname, string pnumber, int state)
        {
            Image head;
            Bitmap newHead;
            if (headpic == null)
            {
                head = mainform.getImageByPhoneNumber(contactPhoneNum);
                // Scaled 6 px smaller than the box on each axis, so a 55×55 box gets a 49×49 image
                // inside its background frame.
                newHead = new Bitmap(head, new Size(this.pb_UserHead.Width - 6,
                    this.pb_UserHead.Height - 6));
                this.pb_UserHead.Image = (Image)newHead;
            }
            else
            {
                newHead = new Bitmap(headpic, new Size(this.pb_UserHead.Width - 6,
                        this.pb_UserHead.Height - 6));
                this.pb_UserHead.Image = (Image)newHead;
            }

            string tel = pnumber;
            // A blank number falls back to the chat id; for strangers the text is replaced by a
            // fixed word anyway.
            if (String.IsNullOrWhiteSpace(tel))
            {
                tel = contact_id.ToString();
            }
            if (_isStranger)
            {
                tel = "陌生人";
            }
            lable_buddyInfo.Text = fullname + " (" + tel + ")";
        }

        /// <summary>
        /// Warns in error color when the number is not 11 characters long. The two short numbers
        /// listed are exempt.
        /// </summary>
        private void initNotice()
        {

            if (contactPhoneNum.Length != 11 && contactPhoneNum != "10086" && contactPhoneNum != "10000")
            {
                string notice = "请注意，对方号码不是手机号，可能无法发送短信\n";
                if (_isStranger)
                {

                }
                // Selecting at the end and setting SelectionColor first makes the appended text
                // take the error color.
                this.crRichTextBox_chatRec.Select(this.crRichTextBox_chatRec.Text.Length, notice.Length);
                this.crRichTextBox_chatRec.SelectionColor = Common_s.COLOR_ERROINFO;
                this.crRichTextBox_chatRec.AppendText(notice);
                this.crRichTextBox_chatRec.Update();
                this.crRichTextBox_chatRec.Select(this.crRichTextBox_chatRec.Text.Length, 0);
            }
        }

        /// <summary>
        /// Clears the record box only when its whole text is exactly the warning. Anything over 25
        /// characters is left alone.
        /// </summary>
        private void removeNotice()
        {
            if (crRichTextBox_chatRec.Text.Length > 25)
            {

            }
            else if (crRichTextBox_chatRec.Text.ToString() == "请注意，对方号码不是手机号，可能无法发送短信\n")
            {
                this.crRichTextBox_chatRec.Clear();
            }
        }

        /// <summary>
        /// 初始化窗口，设置窗口大小
        /// </summary>
        private void InitView()
        {
            // Fixed layout for the compact 430×515 window, with history hidden.
            this.Size = new System.Drawing.Size(430, 515);
            this.panelchatRec.Location = new System.Drawing.Point(2, 80);
            this.panelchatRec.Size = new System.Drawing.Size(this.Size.Width - 6, 295);
            this.crRichTextBox_chatRec.Size = new System.Drawing.Size(this.panelchatRec.Size.Width - 3, this.panelchatRec.Size.Height);

            this.panelCenterContrls.Location = new System.Drawing.Point(2, 375);
            this.panelCenterContrls.Size = new System.Drawing.Size(this.Size.Width - 4, 30);

            this.panelInput.Location = new System.Drawing.Point(2, 405);
            this.panelInput.Size = new System.Drawing.Size(this.Size.Width - 5, 71);
            this.crRichTextBox_input.Size = this.panelInput.Size;

            // The button row sits 10 px under the input panel: 405 + 71 + 10 = 486.
            this.panleButtomControls.Location = new System.Drawing.Point(2, (this.panelInput.Location.Y + this.panelInput.Size.Height) + 10);
            this.panleButtomControls.Width = this.panelchatRec.Width;
        }

        /// <summary>
        /// Gives each toolbar icon its normal, hover and pressed images plus tooltip text, and
        /// hooks their click events.
        /// </summary>
        private void InitCenterControls()
        {
            pictureBox_chat.construct(TorraTixImage.getImage("image/chat/icon/pic_chat.png"),
                TorraTixImage.getImage("image/chat/over/over_chat.png"), TorraTixImage.getImage("image/chat/down/down_chat.png"),
                "在线瑞聊");
            pictureBox_chat.image_Clicked += new MouseEventHandler(pictureBox_chat_Click);
            pictureBox_chat.IsTurnDownIco = false;
            pictureBox_sms.construct(TorraTixImage.getImage("image/chat/icon/pic_sms.png"),
                TorraTixImage.getImage("image/chat/over/over_sms.png"), TorraTixImage.getImage("image/chat/down/down_sms.png"),
                "发送短信");
            pictureBox_sms.image_Clicked += new MouseEventHandler(pictureBox_sms_Click);
            pictureBox_sms.IsTurnDownIco = false;
            // The faces icon moves down 2 px; the screenshot and picture icons then copy its Y so
            // the row lines up.
            pbFaces.Location = new Point(pbFaces.Location.X, pbFaces.Location.Y + 2);
            pbFaces.construct(TorraTixImage.getImage("image/chat/icon/pic_face.png"),
                TorraTixImage.getImage("image/chat/over/over_face.png"), TorraTixImage.getImage("image/chat/down/down_face.png"),
                "选择表情");
            pbFaces.image_Clicked += new MouseEventHandler(pictureBox_Face_Click);

            btnPrintScreen.Location = new Point(btnPrintScreen.Location.X, pbFaces.Location.Y);
            btnPrintScreen.construct(TorraTixImage.getImage("image/chat/icon/pic_cut.png"),
                TorraTixImage.getImage("image/chat/over/over_cut.png"), TorraTixImage.getImage("image/chat/down/down_cut.png"),
                "屏幕截图:" + Common_s.DefaultCaptureScreenHotKeyString);
            btnPrintScreen.image_Clicked += new MouseEventHandler(PrintScreen_Click);

            pictureBox_pic.Location = new Point(pictureBox_pic.Location.X, pbFaces.Location.Y);
            pictureBox_pic.construct(TorraTixImage.getImage("image/chat/icon/pic_pic.png"),
                TorraTixImage.getImage("image/chat/over/over_pic.png"), TorraTixImage.getImage("image/chat/down/down_pic.png"),
                "发送图片");
            pictureBox_pic.image_Clicked += new MouseEventHandler(pictureBox_pic_Click);
            pictureBox_file.construct(TorraTixImage.getImage("image/chat/icon/pic_file.png"),
                TorraTixImage.getImage("image/chat/over/over_file.png"), TorraTixImage.getImage("image/chat/down/down_file.png"),
                "发送文件");
            pictureBox_file.image_Clicked += new MouseEventHandler(pictureBox_file_Click);

            // The blessing-SMS icon goes just right of the faces icon; setNotice moves it next to
            // the SMS icon in SMS mode.
            pbBlessingSms.Location = new Point(pbFaces.Location.X + pbFaces.Width + 1, pbFaces.Location.Y);
            pbBlessingSms.construct(TorraTixImage.getImage("image/chat/icon/blessingSms_normal.png"),
                TorraTixImage.getImage("image/chat/over/blessingSms_move.png"), TorraTixImage.getImage("image/chat/down/blessingSms_down.png"),
                "祝福短信");
            pbBlessingSms.image_Clicked += new MouseEventHandler(pbBlessingSms_Click);
        }

        /// <summary>
        /// 获取联系人状态 0为未注册 1为在线 2为离线
        /// </summary>
        /// <returns></returns>
        private int getOnlineState(bool isChangeUserID = false)
        {
            int state = 0;
            ContactChatObj obj = new ContactChatObj();
            // With no entry, the state comes from the default onlineState of a freshly created
            // ContactChatObj.
            if (mainform.HtPhoneChatStateR[this.contactPhoneNum] != null)
            {
                obj = mainform.HtPhoneChatStateR[this.contactPhoneNum] as ContactChatObj;
            }
            else
            {
                state = 0; //不存在此号码时说明绑定信息不同步或者没有请求到该联系人绑定信息
            }
            if (obj.onlineState == ContactChatObj.OnlineState.unRegist)
            {
                state = 0;
            }
            else if (obj.onlineState == ContactChatObj.OnlineState.online)
            {
                state = 1;
                // Only when asked, and only when online, is the receiver id refreshed from the
                // state table.
                if (isChangeUserID)
                {
                    this.ReceiverId = obj.userID;
                }
            }
            else
            {
                state = 2; //用户存在但离线
            }

            // State 1 selects chat mode in the UI; 0 and 2 select SMS mode. _sendSmsOnly itself is
            // not changed here.
            if (state == 1)
            {
                this.pictureBox_chat.setOn();
                this.pictureBox_sms.setInit();
                setNotice(1);
            }
            else
            {
                this.pictureBox_sms.setOn();
                this.pictureBox_chat.setInit();
                setNotice(0);
            }
            return state;
        }

        /// <summary>
        /// Mode 1 shows picture, screenshot and face tools; any other mode hides them, since SMS
        /// carries text only.
        /// </summary>
        private void setNotice(int mode)
        {
            if (mode == 1)
            {
                labelNotice.Text = "发送在线信息，若对方下线则发送短信";
                pictureBox_pic.Visible = true;
                btnPrintScreen.Visible = true;
                pbFaces.Visible = true;
                pbBlessingSms.Location = new Point(pbFaces.Location.X + pbFaces.Width + 1, pbFaces.Location.Y);
            }
            else
            {
                labelNotice.Text = "将以短信模式聊天，消息通过短信发送";
                pictureBox_pic.Visible = false;
                btnPrintScreen.Visible = false;
                pbFaces.Visible = false;
                pbBlessingSms.Location = new Point(pictureBox_sms.Location.X + pictureBox_sms.Width + 1, pbFaces.Location.Y);
            }
        }

        /// <summary>
        /// Validates the mode, encodes the input, sends through the matching path and, on success,
        /// clears the input and records the contact as recent.
        /// </summary>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            // Checks apply only in chat mode; in SMS mode the message goes straight to encoding.
            if (!pictureBox_sms.Is_on)
            {
                // A signed-out user may switch to SMS or cancel; cancelling returns before
                // anything is encoded.
                if (mainform.onlineState == (int)Common_s.OnlineState.Offline)
                {
                    VallaZaConfirmForm rcfErrorInfo = new VallaZaConfirmForm("您未登陆，将转为短信发送。点击\"确定\"将短信发出。");
                    rcfErrorInfo.ShowDialog();
                    if (rcfErrorInfo.isSelectedOK)
                    {
                        setNotice(0);
                        this.pictureBox_chat.setInit();
                        this.pictureBox_sms.setOn();
                        this._sendSmsOnly = true;
                    }
                    else
                    {
                        return;
                    }
                }
                else if (ReceiverId == 0)
                {
                    // With no receiver id, online chat is impossible, so the user again chooses
                    // SMS or cancel.
                    VallaZaConfirmForm rcfErrorInfo = new VallaZaConfirmForm("对方为陌生人或未注册瑞聊，将转为短信发送。点击\"确定\"将短信发出。");
                    rcfErrorInfo.ShowDialog();
                    if (rcfErrorInfo.isSelectedOK)
                    {
                        setNotice(0);
                        this.pictureBox_chat.setInit();
                        this.pictureBox_sms.setOn();
                        this._sendSmsOnly = true;
                    }
                    else
                    {
                        return;
                    }
                }
            }


            //窗体中只要有输入框输入文字就把提示移除掉
            removeNotice();
            // Starts from an empty SENDFILE_INFO and uses the pasted or dropped file if one is
            // pending.
            SENDFILE_INFO pasteFileInfo = new SENDFILE_INFO();
            if (_pasteFileHt[SENDFILE_TYPE.FILE] != null)
            {
                pasteFileInfo = (SENDFILE_INFO)_pasteFileHt[SENDFILE_TYPE.FILE];
            }

            byte outcontype = 0;
            // outcontype is set by the converter. Nonzero is passed on as "includes image or
            // file", which SMS refuses.
            Hashtable input_objht = chatconvert.getObjectHtFromRichTextBox(crRichTextBox_input, pasteFileInfo, ref outcontype);

            // Reading a pending file can throw, for example when it was deleted or is locked; the
            // catch below reports that instead.
            try
            {//在获得发送信息的byte数组出异常（如所选的文件已经不存在或者被占用）application.start会阻止程序运行
                inputBytes = chatconvert.getBytesFromHtToSend(input_objht);

                //如果发送的包太大(大于两M),不发送提示重新发送
                if (inputBytes == null)
                {
                    // A null byte array ends the send silently and keeps the input text.
                    return;
                }
                // Content over Common_s.SendFileSize_Max is rejected; the user must edit the
                // input.
                if (inputBytes.Length > Common_s.SendFileSize_Max)
                {
                    VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("发送内容超过2M,请重新输入发送内容。");
                    rcfErrorInfo.ShowDialog();
                    return;
                }
            }
            catch (Exception ee)
            {
                // The buffer is reset so sendTCPMsg cannot pick up an old payload.
                inputBytes = null;
                string errorMsg = "对不起，您选择的文件异常，未能发送";
                // A lock-related exception text gets a specific message; every other failure gets
                // the generic file error.
                if (ee.Message.IndexOf("正由另一进程使用") >= 0)
                {
                    errorMsg = "该程序正被其他程序占用，无法发送，请检查并关闭相应程序";
                }

                VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm(errorMsg);
                rcfErrorInfo.ShowDialog();
                return;
            }
            // Must be captured before routing because sendSMSMsg reads this field for the SMS
            // body.
            this._inputMsg = this.crRichTextBox_input.Text;
            bool isSendSucceed = true;
            if (inputBytes != null)
            {
                // The two branches differ only in the isIncludeImage flag handed to the send
                // method.
                if (outcontype == 0)
                {
                    if (_isStranger)
                    {
                        isSendSucceed = packetMsgToSendToStranger(input_objht, false);
                    }
                    else
                    {
                        isSendSucceed = packetMsgToSend(input_objht, false);
                    }
                }
                else
                {
                    if (_isStranger)
                    {
                        isSendSucceed = packetMsgToSendToStranger(input_objht, true);
                    }
                    else
                    {
                        isSendSucceed = packetMsgToSend(input_objht, true);
                    }
                }
            }

            // On failure the input and pending file stay, so the user can retry.
            if (isSendSucceed)
            {
                this.crRichTextBox_input.Clear();
                _pasteFileHt.Clear();
                // Strips a "000" prefix, so "000123" is saved as "123".
                if (!isSaveToRecent)
                {
                    isSaveToRecent = true;
                    if (this.mainform != null)
                    {
                        string pnum = contactPhoneNum;
                        if (pnum.IndexOf("000") == 0)
                        {
                            pnum = contactPhoneNum.Substring(3);
                        }
                        this.mainform.SaveContactToRecent(pnum);
                    }
                }
            }
            crRichTextBox_input.Focus();
        }

        /// <summary>
        /// Chooses chat or SMS for a phone-book contact and returns whether the message counts as
        /// sent.
        /// </summary>
        private bool packetMsgToSend(Hashtable htinput, bool isIncludeImage)
        {
            bool isSendSucceed = true;
            if (this._sendSmsOnly)
            {
                // SMS-only mode needs a phone link; without one, a connect tip is shown and the
                // send fails.
                if (_sendPacketToMobileServer.IsConnectMobile)
                {
                    isSendSucceed = sendSMSMsg(true, isIncludeImage);
                }
                else
                {
                    _sendPacketToMobileServer.ShowMobileConnectTip();
                    isSendSucceed = false;
                }
            }
            else
            {
                // Re-reads the online state at send time; this also refreshes the mode buttons.
                if (getOnlineState() == 1)
                {
                    if (mainform.sendPacketToChatServer.IsChatServerConnect)
                    {
                        // Online and connected: the TCP path is counted as success once sendTCPMsg
                        // is called.
                        sendTCPMsg(htinput);
                    }
                    else
                    {
                        // Online but the chat server is down: falls back to SMS, with
                        // isOnlineButSendMessage false.
                        if (_sendPacketToMobileServer.IsConnectMobile)
                        {
                            isSendSucceed = sendSMSMsg(false, isIncludeImage);
                        }
                        else
                        {
                            // Neither channel is up. The dialog may lead to the connect-phone tip,
                            // but the send fails either way.
                            OffLineNoticeForm offlineform = new OffLineNoticeForm(this);
                            offlineform.ShowDialog();
                            if (offlineform.returnIssend())
                                _sendPacketToMobileServer.ShowMobileConnectTip();
                            isSendSucceed = false;
                        }
                    }
                }
                else
                {
                    // Contact offline or unregistered: SMS if the phone is linked, else the
                    // offline dialog.
                    if (_sendPacketToMobileServer.IsConnectMobile)
                    {
                        isSendSucceed = sendSMSMsg(false, isIncludeImage);
                    }
                    else
                    {
                        OffLineNoticeForm offlineform = new OffLineNoticeForm(this);
                        offlineform.ShowDialog();
                        if (offlineform.returnIssend())
                            _sendPacketToMobileServer.ShowMobileConnectTip();
                        isSendSucceed = false;
                    }
                }
            }
            return isSendSucceed;
        }

        /// <summary>
        /// Strangers have no SMS route; the message goes out only when the chat server is
        /// connected, otherwise it fails with no prompt.
        /// </summary>
        private bool packetMsgToSendToStranger(Hashtable htinput, bool isIncludeImage)
        {
            bool isSendSucceed = false;
            if (mainform.sendPacketToChatServer.IsChatServerConnect)
            {
                this.sendTCPMsg(htinput);
                isSendSucceed = true;
            }
            return isSendSucceed;
        }

        /// <summary>
        /// Builds a TalkingMsg, shows and saves it in the record box, then sends the encoded bytes
        /// to the chat server.
        /// </summary>
        private void sendTCPMsg(Hashtable htinput)
        {
            TalkingMsg tmsg = new TalkingMsg();
            tmsg.Contentht = htinput;
            tmsg.Contentbytes = this.inputBytes;
            // Display text is derived from the content hashtable; the second argument is true for
            // messages this user sent.
            tmsg.Content = chatconvert.getStrFromHt(tmsg.Contentht, true);

            tmsg.TalkerName = this.contactName;
            tmsg.Msgtype = 1;
            tmsg.PhoneNumber = this.myphoneNum;
            // Send time is a long produced by Common_s; the same value goes into the record and
            // the packet.
            tmsg.Sendtime = Common_s.ConvertDateTimeILong(DateTime.Now);
            tmsg.Isreceviced = false;
            tmsg.Recevierid = this.ReceiverId;
            tmsg.RecevicerNumber = this.contactPhoneNum;
            // Shown and saved (issave true) before the packet goes out, so the local record exists
            // even if sending later fails.
            this.showChatLog(true, tmsg, true);
            mainform.sendPacketToChatServer.sendPacketWebchatMsg(1,
                this.ReceiverId, tmsg.Contentbytes, this.myphoneNum, this.contactPhoneNum, tmsg.Sendtime, _isStranger, _fromBarId);
        }

        /// <summary>
        /// Sends _inputMsg as an SMS. It refuses images and files, and may ask for confirmation
        /// when the contact is offline.
        /// </summary>
        private bool sendSMSMsg(bool isOnlineButSendMessage, bool isIncludeImage)
        {
            bool returnboolean = true;
            // SMS carries text only; content flagged as image or file is rejected before any
            // prompt.
            if (isIncludeImage)
            {//短信没有图片和文本的发送
                VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("短信不支持图片或者文件发送。");
                rcfErrorInfo.ShowDialog();
                return false;
            }
            // The offline prompt appears only on fallback sends, only when noticetype is 1 and the
            // contact is not online; its answer decides whether to continue.
            if (!isOnlineButSendMessage) //如果是在线，但是发送到短信服务器的文字信息，则不需要提示
            {
                if (this.s_formInfo.noticetype == 1)
                {
                    if (getOnlineState() != 1)
                    {
                        OffLineNoticeForm offlineform = new OffLineNoticeForm(this);
                        offlineform.ShowDialog();
                        returnboolean = offlineform.returnIssend();
                    }
                }
            }
            if (returnboolean)
            {
                // The SMS is built from the contact's number and name, the captured input text and
                // the current time.
                SMSMessage sms = new SMSMessage();
                sms.ADR = this.contactPhoneNum;
                sms.BODY = this._inputMsg;
                sms.FN = contactName;
                sms.DATE = Common_s.ConvertDateTimeILong(System.DateTime.Now).ToString();
                // Fixed id of 100 for outgoing SMS; MP 1 marks the sent direction and TYPE 40
                // marks a chat SMS.
                sms.ID = 100;
                sms.MP = 1;//发送
                sms.TYPE = 40;//聊天短信
                // The final result is whatever the mobile server call returns.
                returnboolean = mainform.sendPacketToMobileServer.sendNewSMSPacketAndReturn(sms);
            }
            return returnboolean;
        }


        /// <summary>
        /// 打开或者收起右侧的分页界面
        /// </summary>
        private void buttonChatLog_Click(object sender, MouseEventArgs e)
        {
            // Toggles the history panel. Right clicks are ignored so the button does not react to
            // context clicks.
            if (e.Button == MouseButtons.Right)
            {
                return;
            }
            // Opening widens the form by 310 px when it is under 740, lays out both columns,
            // clears the page, then reloads and paginates the history.
            if (!this.panelLog.Visible)
            {//初始化
                this.SuspendLayout();
                s_formInfo.isshowLog = true;
                if (this.Width < 740)
                {
                    this.Width += 310;
                }
                // Layout runs before initHTML; the page is refilled only after ResumeLayout, in
                // initeChatLogView.
                showMorelogs();
                this.MinimumSize = new System.Drawing.Size(740, 515);
                this.initHTML();
                this.ResumeLayout();
                initeChatLogView();
                panelLog.Visible = true;
            }
            else
            {
                // Closing restores the 430-px minimum before shrinking by 310 px, so the smaller
                // width is allowed.
                this.MinimumSize = new System.Drawing.Size(430, 515);
                s_formInfo.isshowLog = false;
                panelLog.Visible = false;
                this.Width -= 310;
                showchatlogOnly();
            }
            // Both branches finish by realigning the toolbar, history button and invite button to
            // the new width.
            this.panelCenterContrls.Size = new System.Drawing.Size(this.panelchatRec.Width, this.panelCenterContrls.Height);
            this.chatLogPb.Location = new Point(panelCenterContrls.Width - this.chatLogPb.Width - 3, this.chatLogPb.Location.Y);
            btnInvite.Location = new Point(Width - btnInvite.Width - 5, btnInvite.Location.Y);
        }

        /// <summary>
        /// 反转字符串
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string ReverseC(string text)
        {
            // Pushing each char and popping them back reverses the UTF-16 code units: "abc" gives
            // "cba".
            Stack staCK = new Stack();//压栈，实现反转

            foreach (char ch in text)
            {
                staCK.Push(ch);
            }

            StringBuilder builder = new StringBuilder();

            while (staCK.Count > 0)
            {
                builder.Append(staCK.Pop());
            }

            return builder.ToString();
        }

        /// <summary>
        /// Shows the newest three merged records in the record box, oldest of them first.
        /// </summary>
        private void GetTop3Msg()
        {
            // Asks the database for 3 rows, but every SMS in the stack is also merged in; only the
            // first three of the result are used.
            all_loglist = this.getLoglist(3, null);
            int count = 0;
            List<ChatRecordStruct> list3 = new List<ChatRecordStruct>();
            for (int i = 0; i < all_loglist.Count; i++)
            {
                ChatRecordStruct tmp = all_loglist[i] as ChatRecordStruct;
                list3.Add(tmp);
                count++;
                if (count > 2)
                {
                    break;
                }
            }
            // all_loglist is newest first, so walking list3 backwards prints the three in time
            // order.
            for (int i = list3.Count - 1; i >= 0; i--)
            {
                showChatLog(true, list3[i], false);
                // Only the local list slots are nulled; the records stay in all_loglist.
                list3[i] = null;
            }
            list3 = null;
        }

        /// <summary>
        /// Same display as GetTop3Msg, but also reports whether the given SMS is among the three
        /// shown. The Shown handler opens the history panel when it is not.
        /// </summary>
        private bool GetTop3MsgForMessage(SMSMessage sms)
        {
            bool flag = false;
            all_loglist = this.getLoglist(3, null);
            int count = 0;
            List<ChatRecordStruct> list3 = new List<ChatRecordStruct>();
            for (int i = 0; i < all_loglist.Count; i++)
            {
                ChatRecordStruct tmp = all_loglist[i] as ChatRecordStruct;
                list3.Add(tmp);
                // Only SMS records (MsgType 1) are compared, by SmsId against the message's ID.
                if (tmp.MsgType == 1)
                {
                    if (tmp.SmsId == sms.ID)
                    {
                        flag = true;
                    }
                }
                count++;
                if (count > 2)
                {
                    break;
                }
            }
            
            // Shows the records even when the SMS was not found among them.
            for (int i = list3.Count - 1; i >= 0; i--)
            {
                showChatLog(true, list3[i], false);
            }
            return flag;
        }

        /// <summary>
        /// Shows up to three records starting at the one whose send time equals the SMS date.
        /// </summary>
        private void GetTop3Msg(SMSMessage sms)
        {
            // The SMS date string is passed as the date filter for the database query.
            all_loglist = this.getLoglist(3, sms.DATE);
            bool flag = false;
            int count = 0;
            List<ChatRecordStruct> list3 = new List<ChatRecordStruct>();
            for (int i = 0; i < all_loglist.Count; i++)
            {
                ChatRecordStruct tmp = all_loglist[i] as ChatRecordStruct;
                // Collecting starts at the first record with a matching time and stops after
                // three. Example: records timed 90, 80, 70, 60 and a date of 80 collect 80, 70,
                // 60.
                if (tmp.SendTime == Convert.ToInt64(sms.DATE))
                {
                    flag = true;
                }
                if (flag)
                {
                    list3.Add(tmp);
                    count++;
                }
                if (count > 2)
                {
                    flag = false;
                    break;
                }
            }
            for (int i = list3.Count - 1; i >= 0; i--)
            {
                showChatLog(true, list3[i], false);
            }
        }

        //查询是否有新消息
        private bool getNewsSms()
        {
            // Takes a fresh clone of the main table's stack when one exists for this number.
            if (mainform.htSMSbyID[this.contactPhoneNum] != null)
            {
                smsStack = new Stack();
                Stack ss = (mainform.htSMSbyID[this.contactPhoneNum]) as Stack;
                // Stack.Clone is a shallow copy, so popping here leaves mainform's stack
                // unchanged.
                smsStack = ss.Clone() as Stack;
            }
            if (smsStack != null && smsStack.Count > 0)
            {
                // Shows only the top SMS of the copy and reports whether there was one.
                SMSMessage sms = smsStack.Pop() as SMSMessage;
                showChatLog(true, sms);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reloads the full merged history and jumps to its last page. The context-menu hook is
        /// taken off and put back so repeated calls never attach it twice.
        /// </summary>
        private void initeChatLogView()
        {
            this.chatLogWebBroswer.Document.ContextMenuShowing -= new HtmlElementEventHandler(Document_ContextMenuShowing);
            this.chatLogWebBroswer.Document.ContextMenuShowing += new HtmlElementEventHandler(Document_ContextMenuShowing);
            // Count 0 is passed to GetChatRecord; the result fills all_loglist, which
            // paginationList reads.
            this.getLoglist(0, null);
            paginationList(all_loglist);
        }

        /// <summary>
        /// 加载聊天记录页面
        /// </summary>
        public void initChatLogWebBroswer()
        {
            // Loads index.html from the program folder as an absolute file URI.
            String startPath = Application.StartupPath;
            this.chatLogWebBroswer.Url = new Uri(startPath + "\\index.html", UriKind.Absolute);
            // Exposes this form's public methods to the page script as window.external; this
            // relies on the class being ComVisible.
            this.chatLogWebBroswer.ObjectForScripting = this;
        }

        /// <summary>
        /// Replaces the browser's own context menu with the form's menu.
        /// </summary>
        private void Document_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            // ReturnValue false suppresses the default browser menu.
            e.ReturnValue = false;
            this._ee = e;

            object[] objects = null;
            // Calls the page's cCallToCheckID; callFromJSCheck then uses the stored _ee for the
            // menu position.
            this.chatLogWebBroswer.Document.InvokeScript("cCallToCheckID", objects);
        }

        /// <summary>
        /// Builds and shows the history-row menu for the given row id; "0" shows nothing.
        /// </summary>
        public void callFromJSCheck(String id)
        {
            if (!id.Equals("0"))
            {
                this.contextMenuStripCheckID = id;
                string msg = "";
                ChatRecordStruct thisRCD = getChatRecordStructByJSID(contextMenuStripCheckID);
                // Text for number extraction: SMS records use Content; chat records prefer the
                // content hashtable rendered for forwarding.
                if (thisRCD.MsgType == 1)
                {
                    msg = thisRCD.Content;
                }
                else if (thisRCD.MsgType == 0)
                {
                    if (thisRCD.Contentht != null && thisRCD.Contentht.Count > 0)
                    {
                        msg = chatconvert.getFwMsgByHt(thisRCD.Contentht);
                    }
                    else
                    {
                        msg = thisRCD.Content;
                    }
                }

                // A new menu is built on each right-click, so enabled states always match the
                // current link.
                _contextMenuStrip2 = CreateSysMenus();
                // Without a local phone link, forwarding and number extraction are disabled
                // because both need the phone.
                if (!mainform.IsLocalConnect_)
                {
                    this.OnlineWithoutMobileMode_Handle();
                }
                else
                {
                    VallaZaToolStripMenuItem itemSendER = Common_s.GetCorrespondingMenuItem(_contextMenuStrip2, "extractNumChatLog");
                    addExtractNumItemSubMenu(itemSendER, msg);
                }

                ((ToolStripDropDown)(_contextMenuStrip2)).Show(this.chatLogWebBroswer, _ee.ClientMousePosition);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Fills a submenu with every number found in the text, each labelled with its region. The
        /// item is disabled when none are found.
        /// </summary>
        private void addExtractNumItemSubMenu(VallaZaToolStripMenuItem itemSender, string _msg)
        {
            if (itemSender == null || _msg == null)
            {
                return;
            }
            VallaZaContextMenu _innerSubMenu = new VallaZaContextMenu();
            // Common_s.getNumbersInStr finds the candidates; an empty result disables the item and
            // returns.
            List<string> numbers = Common_s.getNumbersInStr(_msg);
            if (!(numbers.Count > 0))
            {
                itemSender.Enabled = false; return;
            }
            itemSender.Enabled = true;

            if (numbers.Count >= 1)
            {
                for (int i = 0; i < numbers.Count; i++)
                {
                    VallaZaToolStripMenuItem getNumberItem = new VallaZaToolStripMenuItem();
                    // The region is added in parentheses after the number; getNumber_Click parses
                    // the number back out of this text.
                    getNumberItem.Text = numbers[i] + "(" + Common.getLocationRegion(numbers[i]) + ")";
                    getNumberItem.Click += new EventHandler(getNumber_Click);
                    _innerSubMenu.Items.Add(getNumberItem);
                }

                itemSender.DropDown = _innerSubMenu;
                // The submenu opens on hover through menuItemMouseEnter as well as on click.
                itemSender.EventHandlerMouseEnter += new EventHandler(menuItemMouseEnter);
            }
        }

        /// <summary>
        /// Opens the item's dropdown as soon as the mouse enters it.
        /// </summary>
        void menuItemMouseEnter(object sender, EventArgs e)
        {
            VallaZaToolStripMenuItem ritem = (VallaZaToolStripMenuItem)(sender);
            ritem.ShowDropDown();
        }

        /// <summary>
        /// Asks the linked phone to dial the number picked from the extract-number submenu.
        /// </summary>
        void getNumber_Click(object sender, EventArgs e)
        {
            // The number is re-parsed from the item text, which also carries the region label.
            string number = Common_s.parsePhoneNumFromString((sender as VallaZaToolStripMenuItem).Text);
            if (String.IsNullOrWhiteSpace(number))
            {
                VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("号码格式不正确，无法拨号");
                rcfErrorInfo.ShowDialog();
                return;
            }
            // The confirmation popup appears only when the dial packet was accepted.
            if (mainform.sendPacketToMobileServer.sendCall_androidPacket(number))
            {
                mainform.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
            }
        }

        /// <summary>
        /// Builds the four-item history menu: forward as SMS, extract numbers, delete one record,
        /// delete all.
        /// </summary>
        private VallaZaContextMenu CreateSysMenus()
        {
            VallaZaContextMenu _contextMenuStrip = new VallaZaContextMenu();
            VallaZaToolStripMenuItem toolStripMenuItem1 = new VallaZaToolStripMenuItem();
            // Names are the keys that Common_s.GetCorrespondingMenuItem later uses to find these
            // items.
            toolStripMenuItem1.Name = "fwThisLog";
            VallaZaToolStripMenuItem toolStripMenuItem2 = new VallaZaToolStripMenuItem();

            toolStripMenuItem2.Name = "extractNumChatLog";
            VallaZaToolStripMenuItem toolStripMenuItem3 = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem toolStripMenuItem4 = new VallaZaToolStripMenuItem();

            toolStripMenuItem1.Text = "以短信转发";
            toolStripMenuItem2.Text = "提取号码";
            toolStripMenuItem3.Text = "删除这条聊天记录";
            toolStripMenuItem4.Text = "删除所有聊天记录";
            toolStripMenuItem1.Click += new System.EventHandler(fwThisLog_Click);
            toolStripMenuItem2.Click += new System.EventHandler(extractNumItem_Click);
            toolStripMenuItem3.Click += new System.EventHandler(delThisLog_Click);
            toolStripMenuItem4.Click += new System.EventHandler(delAllLog_Click);
            _contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                toolStripMenuItem1,toolStripMenuItem2,
                toolStripMenuItem3, toolStripMenuItem4});

            return _contextMenuStrip;
        }

        /// <summary>
        /// Moves the history one page back toward older records; it always returns 0.
        /// </summary>
        public int callToLoad()
        {
            int currentpage = chatFormPages1.Currentpage;
            int totalpages = chatFormPages1.Totalpages;
            // A single page stays where it is. On page 1 of several, page 1 is reloaded; otherwise
            // the previous page is shown.
            if (currentpage == 1 && totalpages == 1)
            {

            }
            else if (currentpage == 1 && totalpages > 1)
            {
                chatFormPages1.gotoPage(1);
            }
            else
            {
                chatFormPages1.gotoPage(currentpage - 1);
            }

            return 0;
        }

        /// <summary>
        /// Deletes one history record by page id, then removes its row from the page and deletes
        /// any image files the record referenced.
        /// </summary>
        public int callFromJS(string id)
        {
            ChatRecordStruct ch = null;
            // "MSG"-prefixed ids are SMS; the phone is asked to delete it, e.g. "MSG42" sends
            // "42".
            if (id.IndexOf("MSG") >= 0)
            {
                string idStr = id.Substring(3, id.Length - 3);
                this.mainform.sendPacketToMobileServer.sendRemoveMsgPacket(idStr);
            }
            else
            {
                // The record is read before deletion so its image entries are still known
                // afterwards.
                ArrayList list = dbop.QueryDatesById(ReceiverId, int.Parse(id));
                if (list[0] != null)
                {
                    ch = list[0] as ChatRecordStruct;
                }
                dbop.deleteRcdById(int.Parse(id), ReceiverId);
            }

            // The matching entry is also dropped from all_loglist so pages stay in step.
            ChatRecordStruct rcd = getChatRecordStructByJSID(id);
            if (rcd != null)
            {
                all_loglist.Remove(rcd);
            }
            object[] vos = new object[1];
            vos[0] = id;
            // removeJSnode takes the same id the row was added with in addChatLogToWebBroswer.
            chatLogWebBroswer.Document.InvokeScript("removeJSnode", vos);

            // Entries of type 2 name files under Common_s.chatimgpath; each is deleted if present,
            // and failures are ignored.
            if (ch != null)
            {
                for (int m = 0; m < ch.Contentht.Count; m++)
                {
                    S_inputMsg inputMsg = ch.Contentht[m] as S_inputMsg;
                    if (inputMsg.type == 2)
                    {
                        string startPath = Application.StartupPath;
                        string path = startPath + Common_s.chatimgpath + inputMsg.filename;
                        try
                        {
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Removes every row from the history page through the removeAllNode script function.
        /// </summary>
        public void initHTML()
        {
            object[] vos = new object[1];
            vos[0] = "C#访问JavaScript脚本";
            this.chatLogWebBroswer.Document.InvokeScript("removeAllNode", vos);
        }

        /// <summary>
        /// Opens the SMS composer pre-filled with the right-clicked record's text.
        /// </summary>
        private void fwThisLog_Click(object sender, EventArgs e)
        {
            string msg = "";
            ChatRecordStruct thisRCD = getChatRecordStructByJSID(contextMenuStripCheckID);
            if (thisRCD.MsgType == 1)
            {
                msg = thisRCD.Content;
            }
            else if (thisRCD.MsgType == 0)
            {
                if (thisRCD.Contentht != null && thisRCD.Contentht.Count > 0)
                {
                    msg = chatconvert.getFwMsgByHt(thisRCD.Contentht);
                }
                else
                {
                    msg = thisRCD.Content;
                }
            }
            // The composer gets the phone book and the mobile connection; no recipient is filled
            // in.
            SendSMSForm ssform = new SendSMSForm(mainform.HtVcards, null, 1, null, msg, this._sendPacketToMobileServer);
            ssform.Show();
        }

        private void extractNumItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Finds a record in all_loglist by page id: "MSG"+SmsId for SMS, or the numeric Id for
        /// chat rows. Returns null if none match.
        /// </summary>
        private ChatRecordStruct getChatRecordStructByJSID(string contextMenuStripCheckID)
        {
            ChatRecordStruct rcd = null;
            // The loop parses the same id on every pass; a non-numeric id throws FormatException.
            if (contextMenuStripCheckID.IndexOf("MSG") >= 0)
            {
                string idStr = contextMenuStripCheckID.Substring(3, contextMenuStripCheckID.Length - 3);
                for (int i = 0; i < all_loglist.Count; i++)
                {
                    ChatRecordStruct ch = all_loglist[i] as ChatRecordStruct;
                    if (ch.MsgType == 1 && ch.SmsId == int.Parse(idStr))
                    {
                        rcd = ch;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < all_loglist.Count; i++)
                {
                    ChatRecordStruct ch = all_loglist[i] as ChatRecordStruct;
                    if (ch.MsgType == 0 && ch.Id == int.Parse(contextMenuStripCheckID))
                    {
                        rcd = ch;
                        break;
                    }
                }
            }
            return rcd;
        }


        /// <summary>
        /// After confirmation, hands off to the page's cCallToGetID; no record is removed in this
        /// method itself.
        /// </summary>
        private void delThisLog_Click(object sender, EventArgs e)
        {
            VallaZaConfirmForm rcfInfo = new VallaZaConfirmForm("确认删除此聊天记录？");
            rcfInfo.ShowDialog();
            if (rcfInfo.isSelectedOK)
            {
                object[] objects = null;
                objects = new object[1];
                objects[0] = "C#访问JavaScript脚本";
                this.chatLogWebBroswer.Document.InvokeScript("cCallToGetID", objects);
            }
            rcfInfo = null;
        }

        /// <summary>
        /// Confirms, then runs the full delete in deleteAllChatLogs.
        /// </summary>
        private void delAllLog_Click(object sender, EventArgs e)
        {
            VallaZaConfirmForm rcfInfo = new VallaZaConfirmForm("确认删除所有聊天记录？");
            rcfInfo.ShowDialog();
            if (rcfInfo.isSelectedOK)
            {
                deleteAllChatLogs();
            }
            rcfInfo = null;
        }

        /// <summary>
        /// Set by the image double-click handler so the next row double-click call is skipped once.
        /// </summary>
        private bool callToClickImage = false;

        /// <summary>
        /// Handles a double-clicked history row: image rows reload their content from the database
        /// into the input box, text rows are unescaped and appended.
        /// </summary>
        public int callFromJSwhenDoubleClickTR(string trBody, string thisId)
        {
            // If the image handler ran since the last row call, this call only resets the flag and
            // does nothing.
            if (!callToClickImage)
            {
                callToClickImage = false;
                if (trBody != null && !trBody.Equals(""))
                {
                    // Rows holding an image element cannot be rebuilt from HTML, so the stored
                    // hashtable is inserted instead.
                    if (trBody.IndexOf("<IMG ondblclick") >= 0)
                    {
                        try
                        {
                            ChatRecordStruct ch = null;
                            // SMS rows are skipped here; only database rows are reloaded.
                            if (thisId.IndexOf("MSG") >= 0)
                            {
                                //暂时不处理
                            }
                            else
                            {
                                ArrayList list = dbop.QueryDatesById(ReceiverId, int.Parse(thisId));
                                if (list[0] != null)
                                {
                                    ch = list[0] as ChatRecordStruct;
                                }
                                chatconvert.InsertMsgByHt(this.crRichTextBox_input, ch.Contentht);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Undoes the page's escaping: "a&lt;b<br>c" becomes "a<b" and "c" on a new
                        // line.
                        trBody = trBody.Replace("<br>", "\n");
                        trBody = trBody.Replace("<BR>", "\n");
                        trBody = trBody.Replace("&lt;", "<");
                        trBody = trBody.Replace("&gt;", ">");
                        this.crRichTextBox_input.AppendText(trBody);
                    }
                }
            }
            else
            {
                callToClickImage = false;
            }
            return 0;
        }

        /// <summary>
        /// Offers to save a double-clicked history image as a PNG. It always returns 0.
        /// </summary>
        public int callFromJSwhenDoubleClickImage(string imagePath)
        {
            callToClickImage = true;
            // The path arrives with '*' where backslashes belong: "C:*app*img*a.png" becomes
            // "C:\app\img\a.png".
            imagePath = imagePath.Replace("*", "\\");
            // The using block releases the file lock as soon as the copy is saved.
            using (Image image = Image.FromFile(imagePath))
            {
                string path = GetSaveFilePath("聊天记录图片", ".png", "");
                if (!path.Equals(""))
                {
                    image.Save(path);
                }
            }
            return 0;
        }

        /// <summary>
        /// Shows a save dialog and returns the chosen path, or an empty string when cancelled.
        /// </summary>
        public static string GetSaveFilePath(string defaFileName, string ext, string filter)
        {
            string allfilter = "png图片|*.png";
            string ret = string.Empty;
            System.Windows.Forms.SaveFileDialog sd = new System.Windows.Forms.SaveFileDialog();
            sd.DefaultExt = ext;//设置保存格式（后缀） 
            sd.FileName = defaFileName;//设置默认文件名 
            sd.Filter = allfilter;//设置文件类型的保存选项 
            // A non-empty filter goes in front of the PNG entry, joined by "|".
            if (filter != string.Empty) sd.Filter = filter + "|" + allfilter;
            if (sd.ShowDialog() == DialogResult.OK)
            {
                ret = sd.FileName;
                sd.RestoreDirectory = false;
                sd = null;
            }
            return ret;
        }

        public int callFromJSwhenDoubleClick(string id)
        {
            return 0;
        }

        /// <summary>
        /// Rebuilds all_loglist by merging up to count database rows with every SMS in this
        /// contact's stack, and returns that same list instance.
        /// </summary>
        private ArrayList getLoglist(int count, string date)
        {
            // The date argument is passed to the database query unchanged; null means no date
            // filter.
            ArrayList list = dbop.GetChatRecord(ReceiverId, count, date);

            // The SMS stack is refreshed from mainform only when an entry exists for this number.
            if (mainform.htSMSbyID[this.contactPhoneNum] != null)
            {
                smsStack = new Stack();
                Stack ss = (mainform.htSMSbyID[this.contactPhoneNum]) as Stack;
                smsStack = ss.Clone() as Stack;
            }
            // Pushing from the last row to the first leaves row 0 on top, so pops follow database
            // order.
            chatLogStack = new Stack<ChatRecordStruct>();
            if (list != null && list.Count > 0)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    ChatRecordStruct cs = list[i] as ChatRecordStruct;
                    chatLogStack.Push(cs);
                }
            }
            // Cleared in place, so every reference to all_loglist sees the new contents.
            all_loglist.Clear();
            getAll_chtlist(smsStack, chatLogStack);
            return all_loglist;
        }

        /// <summary>
        /// 用于刷新右侧的分页数据
        /// </summary>
        /// <param name="pageNum"></param>
        /// <param name="totalPages"></param>
        public void refreshChatLogs(int pageNum, int totalPages, int msgId)
        {
            // Draws one page of all_loglist into the page, highlighting the SMS whose id is msgId.
            // Nothing happens when there are no pages.
            if (totalPages > 0)
            {
                if (pageNum > totalPages)
                {
                    pageNum = totalPages;
                }
                this.initHTML();
                // Pages count from the oldest. The newest records fill the last page, which gets
                // the remainder when the count is not a multiple.
                int left = all_loglist.Count % s_formInfo.itemsPerPage;
                int begin = 0;
                int end = all_loglist.Count - 1;
                // Last page: indices 0..left−1, or a full page when the count divides evenly.
                // Example: 25 records, 10 per page, gives left 5 and indices 0–4.
                if (pageNum == totalPages)
                {
                    if (left == 0)
                    {
                        end = s_formInfo.itemsPerPage - 1;
                    }
                    else
                    {
                        end = left - 1;
                    }
                }
                else
                {
                    // Earlier pages start after the remainder. With 25 records and 10 per page:
                    // page 2 covers 5–14, page 1 covers 15–24.
                    begin = left + (totalPages - pageNum - 1) * s_formInfo.itemsPerPage;
                    end = begin + s_formInfo.itemsPerPage - 1;
                }
                bool isScrollTo = true;
                // Walking from end down to begin adds the oldest record of the page first, since
                // the list is newest first.
                for (int i = end; i >= begin; i--)
                {
                    bool isAddCSS = false;
                    ChatRecordStruct cs = all_loglist[i] as ChatRecordStruct;
                    // A msgId of 0 means no highlighting.
                    if (msgId != 0)
                    {
                        if (cs.MsgType == 1)
                        {
                            if (cs.SmsId == msgId)
                            {
                                isAddCSS = true;
                            }
                        }
                    }
                    addChatLogToWebBroswer(chatLogWebBroswer, cs, isScrollTo, isAddCSS);
                    if (isAddCSS)
                    {
                        // After the highlighted row, later rows stop scrolling the page, so the
                        // highlight stays in view.
                        isScrollTo = false;
                    }
                }
            }
        }

        /// <summary>
        /// Turns one record into a page row (id, HTML body, date) and adds it through a script
        /// call, optionally highlighted and scrolled into view.
        /// </summary>
        private void addChatLogToWebBroswer(WebBrowser webBrowser1, ChatRecordStruct cs, bool isScrollTo, bool isAddCSS)
        {
            string name = System.Net.WebUtility.HtmlEncode(cs.SenderName);
            string d = Common_s.GetDateTimeILong(cs.SendTime).ToString("yyyy-MM-dd");
            string t = Common_s.GetDateTimeILong(cs.SendTime).ToString("HH:mm:ss");
            string body = "";
            string id = "";
            // SMS rows get an SMS tag after the name and an id of "MSG"+SmsId; chat rows use their
            // database Id.
            if (cs.MsgType == 1)
            {
                name += "(短信)";
                id = "MSG" + cs.SmsId;
            }
            else
            {
                id = cs.Id.ToString();
            }
            // Both directions format the body the same way: rendered from the hashtable when
            // present, else HTML-encoded text with line breaks as <br>.
            if (cs.Isreceived == 1)
            {
                if (cs.Contentht != null && cs.Contentht.Count > 0)
                {
                    body = chatconvert.getMsgByHt(cs.Contentht);
                }
                else
                {
                    body = System.Net.WebUtility.HtmlEncode(cs.Content).Replace("\r\n", "<br>");
                    body = System.Net.WebUtility.HtmlEncode(cs.Content).Replace("\n", "<br>");
                }
            }
            else
            {
                if (cs.Contentht != null && cs.Contentht.Count > 0)
                {
                    body = chatconvert.getMsgByHt(cs.Contentht);
                }
                else
                {
                    body = System.Net.WebUtility.HtmlEncode(cs.Content).Replace("\r\n", "<br>");
                    body = System.Net.WebUtility.HtmlEncode(cs.Content).Replace("\n", "<br>");
                }
            }

            // Argument order for the script is id, row HTML, then the date string.
            object[] vos = new object[3];
            vos[0] = id;
            vos[1] = getTrPackage(name, t, body);
            vos[2] = d;
            // addCSSJSnode adds a highlighted row; addJSnode adds a plain one.
            if (isAddCSS)
            {
                webBrowser1.Document.InvokeScript("addCSSJSnode", vos);
            }
            else
            {
                webBrowser1.Document.InvokeScript("addJSnode", vos);
            }

            // Scrolls the page to the bottom by using the body's full scroll height.
            if (isScrollTo)
            {
                Rectangle console_divRect = webBrowser1.Document.Body.ScrollRectangle;
                webBrowser1.Document.Window.ScrollTo(0, console_divRect.Height);
            }
        }

        /// <summary>
        /// Wraps name, time and body in the three div classes the page stylesheet uses. Body
        /// content is inserted as given.
        /// </summary>
        public string getTrPackage(string name, string time, string body) {
            string tr = "";
            tr += "<div class=\"nameSty\">  &nbsp;";
            tr += name;
            tr += "</div> ";
            tr += "<div class=\"timeSty\">";
            tr += time;
            tr += "</div> ";
            tr += " <br> <div name=\"body\" class=\"bodySty\">";
            tr += body;
            tr += "</div>";
            return tr;
        }

        /// <summary>
        /// Sets the page count to ceil(count / itemsPerPage) and opens the last page, which holds
        /// the newest records. Example: 25 records at 10 per page gives 3 pages.
        /// </summary>
        private void paginationList(ArrayList all_loglist)
        {
            int totalpage = all_loglist.Count / s_formInfo.itemsPerPage;
            if (all_loglist.Count % s_formInfo.itemsPerPage > 0)
            {
                totalpage++;
            }
            this.chatFormPages1.SetChatform = this;
            this.chatFormPages1.Totalpages = totalpage;
            // chatFormPages1 calls back through De_RefreshChatLogs to draw the page.
            this.chatFormPages1.Currentpage = totalpage;
            this.chatFormPages1.gotoPage(chatFormPages1.Currentpage);
        }

        /// <summary>
        /// Like paginationList, but opens the page holding the SMS with the given id and highlights
        /// it.
        /// </summary>
        private void paginationListForMessage(ArrayList all_loglist, int msgId)
        {
            int totalpage = all_loglist.Count / s_formInfo.itemsPerPage;
            if (all_loglist.Count % s_formInfo.itemsPerPage > 0)
            {
                totalpage++;
            }
            this.chatFormPages1.SetChatform = this;
            this.chatFormPages1.Totalpages = totalpage;
            int currentpage = totalpage;
            // Searches from the oldest end for the SMS by id; if it is not found, the last page is
            // used.
            for (int i = all_loglist.Count - 1; i >= 0; i--)
            {
                ChatRecordStruct cs = all_loglist[i] as ChatRecordStruct;
                if (cs.MsgType == 1)
                {
                    if (cs.SmsId == msgId)
                    {
                        if (i == all_loglist.Count)
                        {
                            currentpage = 1;
                        }
                        else
                        {
                            // The page number counts from the oldest end: ceil((count − i) /
                            // perPage). With 25 records, index 3 gives page 3 and index 20 gives
                            // page 1.
                            currentpage = (all_loglist.Count - i) / s_formInfo.itemsPerPage;
                            if ((all_loglist.Count - i) % s_formInfo.itemsPerPage > 0)
                            {
                                currentpage++;
                            }
                        }
                        break;
                    }
                }
            }
            this.chatFormPages1.Currentpage = currentpage;
            this.chatFormPages1.gotoPageForMessage(this.chatFormPages1.Currentpage,msgId);
        }


        /// <summary>
        /// 递归联系人的所有聊天记录和短信，获得聊天记录列表
        /// </summary>
        /// <param name="smsStack"></param>
        /// <param name="chatLogStack"></param>
        public void getAll_chtlist(Stack smsStack, Stack<ChatRecordStruct> chatLogStack) {

            // Merges the two stacks by time, larger SendTime first; ties go to the chat record.
            // Example: SMS tops 50, 30 and chat tops 40, 20 yield 50, 40, 30, 20.
            if (smsStack.Count > 0 && chatLogStack.Count > 0) {
                SMSMessage sms = smsStack.Pop() as SMSMessage;
                ChatRecordStruct sms_cs = new ChatRecordStruct(sms);
                ChatRecordStruct chr_cs = chatLogStack.Pop();

                // The record that loses the comparison is pushed back so it competes again on the
                // next call.
                if (sms_cs.SendTime > chr_cs.SendTime) {
                    addto_allloglist(sms_cs);
                    chatLogStack.Push(chr_cs);
                } else {
                    addto_allloglist(chr_cs);
                    smsStack.Push(sms);
                }
                getAll_chtlist(smsStack, chatLogStack);
            } else if (smsStack.Count == 0 && chatLogStack.Count == 0) {
                // Both stacks empty: the merge is finished.
                return;
            } else if (smsStack.Count == 0 && chatLogStack.Count > 0) {
                // Once one stack is empty, the rest of the other is appended in pop order without
                // recursion.
                int count = chatLogStack.Count;
                for (int i = 0; i < count; i++) {
                    ChatRecordStruct chr_cs = chatLogStack.Pop();
                    addto_allloglist(chr_cs);
                }
            } else {
                // SMS entries are wrapped in ChatRecordStruct before they are added.
                int count = smsStack.Count;
                for (int i = 0; i < count; i++) {
                    SMSMessage sms_cs = smsStack.Pop() as SMSMessage;
                    ChatRecordStruct ccs = new ChatRecordStruct(sms_cs);
                    addto_allloglist(ccs);
                }
            }
        }

        /// <summary>
        /// Every merged record is completed by perfectCSinfo before it joins the list.
        /// </summary>
        private void addto_allloglist(ChatRecordStruct msg) {
            perfectCSinfo(msg);
            all_loglist.Add(msg);
        }

        /// <summary>
        /// Handles the send hotkey, file paste and Escape-to-close in the input box.
        /// </summary>
        private void crRichTextBox_input_KeyDown(object sender, KeyEventArgs e)
        {
            // Plain Enter sends only in mode 1; SuppressKeyPress stops the newline from being
            // typed.
            if (e.KeyCode == Keys.Return && !e.Control)
            {
                if (_sendMode == 1)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    buttonSend_Click(sender, e);
                }
            }

            // Ctrl+Enter sends only in mode 2. In mode 1 it falls through to the default newline.
            if (e.KeyCode == Keys.Return && e.Control)
            {
                if (_sendMode == 2)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    buttonSend_Click(sender, e);
                }
            }

            // Ctrl+V goes through PasteFileHandle first so files become preview panels and the
            // one-object limit is enforced.
            if (e.KeyCode == Keys.V && e.Control)
            {
                bool canNeedCancel = false;
                SendFilePreviewPanel sfp = PasteFileHandle(crRichTextBox_input, ref canNeedCancel);
                // For file lists, or clipboard data that is neither text nor image, the default
                // paste is cancelled.
                if (canNeedCancel)
                {
                    e.Handled = true;
                }
                if (sfp != null)
                {
                    crRichTextBox_input.InsertControl(sfp);
                }
            }
            // Escape closes the window, even when the input holds unsent text.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Only file drops are accepted, shown with the link cursor.
        /// </summary>
        private void crRichTextBox_input_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Passes the dropped paths to DragFileHandle and inserts the preview panel it returns, if
        /// any.
        /// </summary>
        private void crRichTextBox_input_DragDrop(object sender, DragEventArgs e)
        {
            Array arrayFileName = (Array)(e.Data.GetData(DataFormats.FileDrop));
            SendFilePreviewPanel sfp = DragFileHandle(arrayFileName, crRichTextBox_input);
            if (sfp != null)
            {
                crRichTextBox_input.InsertControl(sfp);
            }
        }

        /// <summary>
        /// Completes a record in place and returns it: decodes content, fills the hashtable for
        /// SMS, and sets sender and receiver fields by direction.
        /// </summary>
        private ChatRecordStruct perfectCSinfo(ChatRecordStruct msg)
        {
            // Byte-only records are decoded into a hashtable and display text.
            if (msg.Contentbytes != null && msg.Contentht == null)
            {
                msg.Contentht = chatconvert.getHtfromBytes(msg.Contentbytes, false);
                msg.Content = chatconvert.getStrFromHt(msg.Contentht, false);
            }
            // An SMS with no hashtable has one built from its text, so rendering can treat it like
            // chat content.
            if (msg.MsgType == 1 && msg.Contentht == null) {
                msg.Contentht = chatconvert.getHtFromContent(msg.Content);
                msg.Contentbytes = chatconvert.getBytesFromHt(msg.Contentht);
            }

            // Isreceived 0 means sent by this user; 1 means sent by the contact. The ids, numbers
            // and names are assigned to match.
            if (msg.Isreceived == 0) {
                msg.ReceiverId = ReceiverId;
                msg.SenderPhonenumber = myphoneNum;
                msg.SenderId = myVallaZaId;
                msg.SenderName = myName;
            } else {
                msg.ReceiverId = myVallaZaId;
                msg.ReceiverPhonenumber = myphoneNum;
                msg.SenderPhonenumber = contactPhoneNum;
                msg.SenderId = ReceiverId;
                msg.SenderName = contactName;
            }
            return msg;
        }

        /// <summary>
        /// Wraps a chat message as a record and shows it, saving it to the database when issave is
        /// true.
        /// </summary>
        public void showChatLog(bool isThisthread, TalkingMsg tmsg, bool issave) {
            ChatRecordStruct cs = new ChatRecordStruct(tmsg);
            showChatLog(isThisthread, cs, issave);
        }

        /// <summary>
        /// Wraps an SMS as a record and shows it without saving.
        /// </summary>
        public void showChatLog(bool isThisthread, SMSMessage sms) {
            ChatRecordStruct cs = new ChatRecordStruct(sms);
            showChatLog(isThisthread, cs, false);
        }

        /// <summary>
        /// Appends a header line and the body to the record box. isThisthread chooses between the
        /// path that always renders and the path that checks for errors.
        /// </summary>
        public void showChatLog(bool isThisthread, ChatRecordStruct msg, bool issave) {
            bool issms = false;
            string info = "";
            // Completing the record first guarantees SenderName and Contentht are set for the
            // lines below.
            perfectCSinfo(msg);
            DateTime dt1 = Common_s.GetDateTimeILong(msg.SendTime);
            // Header is the sender name, a month-day date and the long time.
            info = msg.SenderName + " " + dt1.GetDateTimeFormats('M')[0].ToString() + " " + dt1.ToLongTimeString();

            // Both send and receive go through this branch: save if asked, then render in the
            // friend's or own header color.
            if (isThisthread) {
                if (msg.MsgType == 0) {
                    issms = false;
                } else {
                    issms = true;
                }
                // Only chat records are saved here; showChatLog(SMS) always passes false.
                if (issave) {
                    this.savaChatInfo(msg);
                }

                if (msg.Isreceived == 1) {
                    appendMsgText(info, Common_s.COLOR_FRIEND_BODYINFO,
                     Common_s.FONT_BODYINFO, issms, true);
                    appendMsgText(msg.Contentht, Common_s.COLOR_MSGBODY, Common_s.FONT_MSGBODY ,
                     issms, false, false);
                } else {
                    appendMsgText(info, Common_s.COLOR_MY_BODYINFO,
                     Common_s.FONT_BODYINFO, issms, true);
                    appendMsgText(msg.Contentht, Common_s.COLOR_MSGBODY, Common_s.FONT_MSGBODY ,
                     issms, false, true);
                }

                // The content hashtable is cleared and nulled after display. When the record is
                // also in all_loglist, later rendering of it falls back to Content.
                msg.Contentht.Clear();
                msg.Contentht = null;
            } else {
                // For an SMS addressed to this contact's number, the record is marked as sent by
                // this user.
                if (msg.MsgType == 1) {
                    issms = true;
                    // Chat records are saved only on this branch; SMS are never stored in the chat
                    // database.
                    if (msg.ReceiverPhonenumber == contactPhoneNum) {
                        msg.Isreceived = 0;
                    }
                } else {
                    issms = false;
                    if (issave) {
                        this.savaChatInfo(msg);
                    }
                }

                // Records with ErrorInfo are shown as a failure notice instead of a message.
                if (msg.ErrorInfo != null) {
                    appendError(msg.Content, msg.ErrorInfo);
                } else {
                    if (msg.Isreceived == 1) {
                        appendMsgText(info, Common_s.COLOR_FRIEND_BODYINFO,
                         Common_s.FONT_BODYINFO, issms, true);
                        appendMsgText(msg.Contentht, Common_s.COLOR_MSGBODY, Common_s.FONT_MSGBODY ,
                         issms, false, false);
                    } else {
                        appendMsgText(info, Common_s.COLOR_MY_BODYINFO,
                         Common_s.FONT_BODYINFO, issms, true);
                        appendMsgText(msg.Contentht,
                         Common_s.COLOR_MSGBODY, Common_s.FONT_MSGBODY , issms, false, true);
                    }

                }
            }
        }

        /// <summary>
        /// Fills Content from the hashtable when missing, then stores the record under the current
        /// receiver id.
        /// </summary>
        private void savaChatInfo(ChatRecordStruct msg)
        {
            if (msg.Content == null)
            {
                if (msg.Contentht != null)
                {
                    bool falge = true;
                    // The converter's flag is true for sent records and false for received ones.
                    if (msg.Isreceived == 1)
                    {
                        falge = false;
                    }
                    msg.Content = this.chatconvert.getStrFromHt(msg.Contentht, falge);
                }
            }

            dbop.SaveChatRecord(ReceiverId, msg);
        }

        /// <summary>
        /// Appends one text line to the record box in the given color and font. SMS lines get an
        /// icon or indent and emoticon handling.
        /// </summary>
        private void appendText(string source, Color color, System.Drawing.Font f,
            bool issms, bool isbodyinfo) {
            // Selecting at the end before setting color and font makes the next appended text use
            // that format.
            if (issms) {
                this.crRichTextBox_chatRec.Select(this.crRichTextBox_chatRec.Text.Length, source.Length);
                this.crRichTextBox_chatRec.SelectionColor = color;
                this.crRichTextBox_chatRec.SelectionFont = f;
                // An SMS header gets an SMS icon after it; an SMS body is inserted with emoticon
                // handling and indented 12 px.
                if (isbodyinfo) {
                    this.crRichTextBox_chatRec.AppendText(source + "  ");
                    this.crRichTextBox_chatRec.SelectionIndent = 0;
                    this.crRichTextBox_chatRec.InsertImage(TorraTixImage
                            .getImage("image/chat/sms_ico.png"));
                } else {
                    chatconvert.InsertStringToRichTextBoxWithMotion(crRichTextBox_chatRec,
                        source + "  ");
                    this.crRichTextBox_chatRec.SelectionIndent = 12;
                }
                // Every SMS line ends with its own newline after the header or body.
                this.crRichTextBox_chatRec.AppendText("\r\n");
            } else {
                this.crRichTextBox_chatRec.Select(this.crRichTextBox_chatRec.Text.Length, source.Length);
                this.crRichTextBox_chatRec.SelectionIndent = 0;
                this.crRichTextBox_chatRec.SelectionColor = color;
                this.crRichTextBox_chatRec.SelectionFont = f;
                this.crRichTextBox_chatRec.AppendText(source + "\r\n");
            }
            this.crRichTextBox_chatRec.Update();
            // Moves the caret to the end and scrolls so the newest line is visible.
            this.crRichTextBox_chatRec.Select(this.crRichTextBox_chatRec.Text.Length, 0);
            this.crRichTextBox_chatRec.ScrollToCaret();

        }

        /// <summary>
        /// Appends message content: an SMS shows the string in entry 0 of the hashtable, chat
        /// content is rendered by the converter.
        /// </summary>
        private void appendText(Hashtable sourceht, Color color, System.Drawing.Font f,
                bool issms, bool isbodyinfo, bool isSend) {
            if (issms) {
                // Assumes entry 0 holds an S_inputMsg whose obj is the SMS text.
                appendText((sourceht[0] as S_inputMsg).obj as string,
                     color, f, issms, isbodyinfo);
            } else {
                // isSend is passed to the converter, which may lay out own and received messages
                // differently.
                chatconvert.InsertMsgByHt(this.crRichTextBox_chatRec, sourceht, color, f, isSend);
            }
        }


        /// <summary>
        /// Writes a failure notice: a timestamp line, an error icon, then a line naming the cause
        /// and quoting the failed text.
        /// </summary>
        private void appendErrorText(string source, string error)
        {
            // The cause and the original text are built into one sentence ending in a line break.
            string date = "可能因为" + error + "的原因，\"" + source + "\"发送失败\r\n";
            string datetime = System.DateTime.Now.ToLongTimeString() + "\n";
            this.crRichTextBox_chatRec.Select(this.crRichTextBox_chatRec.Text.Length, datetime.Length);
            this.crRichTextBox_chatRec.SelectionColor = Common_s.COLOR_ERROINFO;
            this.crRichTextBox_chatRec.SelectionFont = Common_s.FONT_ERROINFO;
            this.crRichTextBox_chatRec.AppendText(System.DateTime.Now.ToLongTimeString() + "\n");
            this.crRichTextBox_chatRec.Update();
            this.crRichTextBox_chatRec.Select(this.crRichTextBox_chatRec.Text.Length, 0);
            // The icon is inserted at the caret after the timestamp line.
            this.crRichTextBox_chatRec.InsertImage(TorraTixImage.getImage("image/chat/error.png"));

            this.crRichTextBox_chatRec.Select(this.crRichTextBox_chatRec.Text.Length, date.Length);
            this.crRichTextBox_chatRec.SelectionColor = Common_s.COLOR_ERROINFO;
            this.crRichTextBox_chatRec.SelectionFont = Common_s.FONT_ERROINFO;
            this.crRichTextBox_chatRec.AppendText(date);
            this.crRichTextBox_chatRec.Update();
            this.crRichTextBox_chatRec.Select(this.crRichTextBox_chatRec.Text.Length, 0);
            this.crRichTextBox_chatRec.ScrollToCaret();
        }

        /// <summary>
        /// Returns the current time in the general "G" date/time format of the current culture.
        /// </summary>
        private string getCurrenttime()
        {
            DateTime currenttime = System.DateTime.Now;
            return string.Format("{0:G}", currenttime);

        }

        private delegate void appendErrorInfo(string source, string errorinfo);
        /// <summary>
        /// Entry point for other threads: Invoke re-runs this method on the UI thread and waits for
        /// it.
        /// </summary>
        public void appendError(string source, string errorinfo)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new appendErrorInfo(appendError),
                     new object[] { source, errorinfo });
            }
            else
            {
                appendErrorText(source, errorinfo);
            }
        }

        private delegate void deappendMsgText(string source, Color color, System.Drawing.Font f,
            bool issms, bool isbodyinfo);
        /// <summary>
        /// Thread-safe wrapper for the text overload of appendText; calls from worker threads are
        /// marshalled with Invoke.
        /// </summary>
        public void appendMsgText(string source, Color color, System.Drawing.Font f,
            bool issms, bool isbodyinfo) {
            if (this.InvokeRequired) {
                this.Invoke(new deappendMsgText(appendMsgText), new object[]{source, color, f, issms, isbodyinfo});
            } else {
                appendText(source, color, f, issms, isbodyinfo);
            }
        }

        private delegate void deappendMsgTextht(Hashtable source, Color color,
            System.Drawing.Font f, bool issms, bool isbodyinfo, bool isSend);

        /// <summary>
        /// Thread-safe wrapper for the hashtable overload of appendText, marshalled the same way.
        /// </summary>
        public void appendMsgText(Hashtable source, Color color,
            System.Drawing.Font f, bool issms, bool isbodyinfo, bool isSend) {
            if (this.InvokeRequired) {
                this.Invoke(new deappendMsgTextht(appendMsgText),
                     new object[] { source, color, f, issms, isbodyinfo, isSend });
            } else {
                appendText(source, color, f, issms, isbodyinfo, isSend);
            }
        }

        /// <summary>
        /// Applies the font picked in a dialog to the current selection of the record box.
        /// </summary>
        private void setFontColor()
        {
            FontDialog fd = new FontDialog();
            if (fd.ShowDialog() == DialogResult.OK)
            {
                this.crRichTextBox_chatRec.SelectionFont = fd.Font;
            }
        }

        /// <summary>
        /// Shows a font dialog and then an image picker; a chosen image is pasted into the input
        /// through the clipboard.
        /// </summary>
        private void pictureBoxSetFont_Click(object sender, EventArgs e)
        {
            FontDialog fd = new FontDialog();
            fd.ShowDialog();
            // The dialog's Font and Color are assigned whatever button closed it.
            crRichTextBox_input.Font = fd.Font;
            crRichTextBox_input.ForeColor = fd.Color;

            OpenFileDialog fileopen = new OpenFileDialog();
            fileopen.Filter = "图片文件|*.jpg|所有文件|*.*";
            if (fileopen.ShowDialog() == DialogResult.OK)
            {
                // Putting the image on the clipboard and calling Paste makes the rich text box
                // embed it.
                Clipboard.SetDataObject(TorraTixImage.getImage(fileopen.FileName), false);
                crRichTextBox_input.Paste();
            }
        }

        /// <summary>
        /// Defers entirely to the base form's close handling.
        /// </summary>
        protected override void btn_close_Click(object sender, EventArgs e)
        {
            base.btn_close_Click(sender, e);
        }

        /// <summary>
        /// Disposes menus, the record box, the browser and chat-log images, and tells the main
        /// window to forget this chat window.
        /// </summary>
        private void ChatForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.conMenu.Dispose();
            this.conMenu = null;
            this.deleteMenu.Dispose();
            this.deleteMenu = null;
            this.inputMenu.Dispose();
            this.inputMenu = null;
            this.chatRcdMenu.Dispose();
            this.chatRcdMenu = null;
            isclosed = true;
            // Removes this contact's number from mainform's list of open chat windows.
            this.mainform.subChatformlist(this.contactPhoneNum);
            this.crRichTextBox_chatRec.Dispose();
            this.crRichTextBox_chatRec = null;
            this.chatLogWebBroswer.Dispose();
            this.chatLogWebBroswer = null;
            // These images are nulled after disposal so the null checks in Dispose skip them.
            this._imgChatLog.Dispose();
            this._imgChatLog = null;
            this._imgChatLogDown.Dispose();
            this._imgChatLogDown = null;
            this._imgChatLogMove.Dispose();
            this._imgChatLogMove = null;
            this._imgContract.Dispose();
            this._imgContract = null;
        }

        private void pictureBoxFace_Click(object sender, EventArgs e)
        {
        }

        private void OnSelectEmotion(object sender, EventArgs arg)
        {
        }

        /// <summary>
        /// Opens the send-mode menu under the drop arrow of the send button.
        /// </summary>
        private void pictureBoxSendMethoud_Click(object sender, EventArgs e)
        {
            if (this._sendBtnOptionConMenu != null)
            {
                // The X offset is the button width minus its drop width, aligning the menu with
                // the arrow part.
                this._sendBtnOptionConMenu.Show(this.buttonSend, new Point(this.buttonSend.Width - this.buttonSend.DropWidth, this.buttonSend.Height));
            }
        }

        /// <summary>
        /// Selects Enter-to-send, saves it to the INI, moves the checkmark and tells the main
        /// window.
        /// </summary>
        private void sendmodel_enter_Click(object sender, EventArgs e)
        {
            this._sendMode = 1;
            // Writes through ini, which stays null if the INI class failed to load in the
            // constructor.
            ini.IniWriteValue("HotKeySet", "SendMode", this._sendMode.ToString());
            VallaZaToolStripMenuItem itemSender = (VallaZaToolStripMenuItem)sender;
            itemSender.Image = _hockImg;
            VallaZaToolStripMenuItem ctrlItemSender = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_CtrlEnter");
            ctrlItemSender.Image = null;
            // Passes mode 1 and false to mainform.SetSendMsgKeyMode.
            mainform.SetSendMsgKeyMode(1, false);
        }

        /// <summary>
        /// Selects Ctrl+Enter-to-send, saves it and tells the main window, mirroring the Enter
        /// handler.
        /// </summary>
        private void sendmodel_ctrl_Click(object sender, EventArgs e)
        {
            this._sendMode = 2;
            ini.IniWriteValue("HotKeySet", "SendMode", this._sendMode.ToString());
            VallaZaToolStripMenuItem itemSender = (VallaZaToolStripMenuItem)sender;
            itemSender.Image = _hockImg;

            VallaZaToolStripMenuItem crt_enterItemSender = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_Enter");
            crt_enterItemSender.Image = null;
            mainform.SetSendMsgKeyMode(2, false);
        }

        private delegate void callResetInfo(S_chatformInfo info);
        /// <summary>
        /// Replaces s_formInfo on the UI thread, marshalling through Invoke when called from
        /// elsewhere.
        /// </summary>
        public void ResetFormInfoNotice(S_chatformInfo info)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callResetInfo(ResetFormInfoNotice), new object[] { info });
            }
            else
            {
                this.s_formInfo = info;
            }
        }

        /// <summary>
        /// Page-change callback of chatFormPages1: reads its current page, total pages and
        /// highlight id, and redraws. Exceptions are swallowed.
        /// </summary>
        public void De_RefreshChatLogs(object sender, EventArgs e)
        {
            try
            {
                // The sender must be the ChatFormPages instance; any other sender ends up in the
                // empty catch.
                PelveRex.userControl.ChatFormPages cfp = sender as PelveRex.userControl.ChatFormPages;
                int currentpage = cfp.Currentpage;
                int totalpages = cfp.Totalpages;
                int msgId = cfp.MessageId;
                refreshChatLogs(currentpage, totalpages, msgId);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Deletes the records of the current page, then reloads the history view.
        /// </summary>
        private void deleteCurrent_Click(object sender, EventArgs e)
        {
            int pageNum = chatFormPages1.Currentpage;
            int totalPages = chatFormPages1.Totalpages;
            deleteChatRecord(pageNum, totalPages);
            initeChatLogView();
        }

        /// <summary>
        /// Deletes a page's records: chat rows from the database, SMS through a remove packet to
        /// the phone.
        /// </summary>
        private void deleteChatRecord(int pageNum, int totalPages)
        {
            if (pageNum > totalPages)
            {
                pageNum = totalPages;
            }
            // The index block is derived from the remainder and the distance from the last page.
            // On the last page with 25 records at 10 per page, it covers indices 0–4.
            int left = all_loglist.Count % s_formInfo.itemsPerPage;
            int begin = 0;
            int end = all_loglist.Count - 1;
            if (pageNum == totalPages)
            {
                if (left == 0)
                {
                    end = s_formInfo.itemsPerPage - 1;
                }
                else
                {
                    end = left - 1;
                }
            }
            else
            {
                begin = left + (totalPages - pageNum) * s_formInfo.itemsPerPage;
                end = begin + s_formInfo.itemsPerPage - 1;
            }
            // Walks the chosen block from its last index down to its first.
            for (int i = end; i >= begin; i--)
            {
                ChatRecordStruct cs = all_loglist[i] as ChatRecordStruct;
                // MsgType 0 records are chat rows; all others are treated as SMS.
                if (cs.MsgType == 0)
                {
                    dbop.deleteRcdById(cs.Id, ReceiverId);
                }
                else
                {
                    this.mainform.sendPacketToMobileServer.sendRemoveMsgPacket(cs.SmsId.ToString());
                }
            }
        }

        private void deleteALL_Click(object sender, EventArgs e)
        {
            deleteAll();
        }

        /// <summary>
        /// Drops this contact's whole chat table, then reloads the history view.
        /// </summary>
        private void deleteAll()
        {
            dbop.DropTable(ReceiverId);
            initeChatLogView();
        }

        /// <summary>
        /// Removes the whole conversation: clears the page, deletes SMS on the phone, deletes chat
        /// image files, drops the table and forgets the cached SMS.
        /// </summary>
        private void deleteAllChatLogs()
        {
            object[] vos = new object[1];
            vos[0] = "C#访问JavaScript脚本";
            // The page is told to clear itself before any record is processed.
            this.chatLogWebBroswer.Document.InvokeScript("initToRemoveAllChatLog", vos);
            // Iterates from the end so removing from all_loglist does not skip entries.
            for (int i = all_loglist.Count - 1; i >= 0; i--)
            {
                ChatRecordStruct ch = all_loglist[i] as ChatRecordStruct;
                if (ch.MsgType == 1)
                {
                    string smsIdStr = ch.SmsId.ToString();
                    this.mainform.sendPacketToMobileServer.sendRemoveMsgPacket(smsIdStr);
                }
                if (ch.MsgType == 0)
                {
                    // Type 2 entries name image files under Common_s.chatimgpath; each is deleted
                    // if present, and errors are ignored.
                    for (int m = 0; m < ch.Contentht.Count; m++)
                    {
                        S_inputMsg inputMsg = ch.Contentht[m] as S_inputMsg;
                        if (inputMsg.type == 2)
                        {
                            string startPath = Application.StartupPath;
                            string path = startPath + Common_s.chatimgpath + inputMsg.filename;
                            try
                            {
                                if (File.Exists(path))
                                {
                                    File.Delete(path);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
                all_loglist.Remove(ch);
            }
            // After the loop the table is dropped in one call, which removes all chat rows,
            // including any not loaded.
            dbop.DropTable(ReceiverId);
            // Removes the main window's cached SMS stack for this number, so getLoglist finds
            // none.
            mainform.htSMSbyID.Remove(contactPhoneNum);
            initeChatLogView();

            VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("删除成功");
            rcfErrorInfo.ShowDialog();

            // The page is cleared again after the success tip.
            this.initHTML();
        }

        /// <summary>
        /// Re-lays out the window on resize, with the two-column layout only while history is shown
        /// and the width is at least 740.
        /// </summary>
        private void ChatForm_SizeChanged(object sender, EventArgs e)
        {
            if (this.s_formInfo.isshowLog && this.Size.Width >= 740)
            {
                showMorelogs();
            }
            else if (!this.s_formInfo.isshowLog && this.Size.Width >= 430)
            {
                showchatlogOnly();
            }
        }

        /// <summary>
        /// Lays out the single-column window from the current size.
        /// </summary>
        private void showchatlogOnly()
        {
            this.panelchatRec.Location = new System.Drawing.Point(2, 80);
            // The record panel gets the height left after 220 px of fixed parts; a 515-px form
            // gives 295.
            this.panelchatRec.Size = new System.Drawing.Size(this.Size.Width - 5, this.Size.Height - 220);
            this.crRichTextBox_chatRec.Size = new System.Drawing.Size(this.panelchatRec.Size.Width - 3, this.panelchatRec.Size.Height - 3);

            // Each panel is placed directly below the one before: toolbar at 80 + 295 = 375, input
            // at 405.
            this.panelCenterContrls.Location = new System.Drawing.Point(2, this.panelchatRec.Location.Y + this.panelchatRec.Size.Height);
            this.panelCenterContrls.Size = new System.Drawing.Size(this.Size.Width - 4, 30);

            this.panelInput.Location = new System.Drawing.Point(2, this.panelCenterContrls.Location.Y + this.panelCenterContrls.Size.Height);
            this.panelInput.Size = new System.Drawing.Size(this.Size.Width - 5, 71);
            this.crRichTextBox_input.Size = this.panelInput.Size;

            this.panleButtomControls.Location = new System.Drawing.Point(2, (this.panelInput.Location.Y + this.panelInput.Size.Height) + 10);
            this.panleButtomControls.Width = this.panelchatRec.Width;

            // The send button stays 5 px from the right of its row, with close 5 px to its left.
            this.buttonSend.Location = new System.Drawing.Point(this.panleButtomControls.Width - this.buttonSend.Width - 5, 0);
            this.closeBtn.Location = new System.Drawing.Point(this.buttonSend.Location.X - this.closeBtn.Width - 5, this.buttonSend.Location.Y);
        }

        /// <summary>
        /// Lays out the two-column window: chat on the left and a 308-px history panel on the
        /// right.
        /// </summary>
        private void showMorelogs()
        {
            // The left column leaves 315 px for history; at 740 wide the chat panel is 425 px.
            this.panelchatRec.Width = this.Size.Width - 315;
            this.panelchatRec.Height = this.Size.Height - 220;
            this.crRichTextBox_chatRec.Location = new System.Drawing.Point(5, 5);
            this.crRichTextBox_chatRec.Height = this.panelchatRec.Height - 10;
            this.crRichTextBox_chatRec.Width = this.panelchatRec.Width - 10;

            // History starts 2 px after the left column (740 − 315 + 2 = 427) and is 85 px shorter
            // than the form: 430 at a height of 515.
            this.panelLog.Location = new System.Drawing.Point(this.Size.Width - 315 + 2, this.panelchatRec.Location.Y);
            this.panelLog.Height = this.Size.Height - 85;
            this.panelLog.Size = new System.Drawing.Size(308, this.panelLog.Height);
            this.pnlChatLogLeft.Height = this.panelLog.Height;

            // The browser leaves 40 px at the bottom for the paging control, placed at the same
            // offset.
            this.chatLogWebBroswer.Size = new System.Drawing.Size(301, this.panelLog.Height - 40);
            this.panelLogButtom.Location = new System.Drawing.Point(3, this.panelLog.Height - 40);

            this.panelCenterContrls.Location = new System.Drawing.Point(2, this.panelchatRec.Location.Y + this.panelchatRec.Size.Height);
            this.panelCenterContrls.Width = this.crRichTextBox_chatRec.Width;

            this.panelInput.Location = new System.Drawing.Point(2, this.panelCenterContrls.Location.Y + this.panelCenterContrls.Size.Height);
            this.panelInput.Width = this.panelchatRec.Width;
            this.crRichTextBox_input.Width = this.panelInput.Width - 10;

            this.panleButtomControls.Location = new System.Drawing.Point(2, (this.panelInput.Location.Y + this.panelInput.Size.Height) + 10);
            this.panleButtomControls.Width = this.panelchatRec.Width;

            this.buttonSend.Location = new System.Drawing.Point(this.panleButtomControls.Width - this.buttonSend.Width - 5, 0);
            this.closeBtn.Location = new System.Drawing.Point(this.buttonSend.Location.X - this.closeBtn.Width - 5, this.buttonSend.Location.Y);
        }

        /// <summary>
        /// 邀请好友按钮单击事件
        /// </summary>
        private void pictureBoxInvite_Click(object sender, MouseEventArgs e)
        {
            // Only left clicks open the invite window.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // Inviting needs a signed-in user and a linked phone, because invites are sent as SMS.
            if (mainform!=null&&mainform.onlineState == (int)Common_s.OnlineState.Offline)
            {
                VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("请登录邀请。");
                rcfErrorInfo.ShowDialog(); return;
            }
            if (!mainform.IsLocalConnect_)
            {
                VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("手机未连接，无法发送邀请短信。请连接手机。");
                rcfErrorInfo.ShowDialog(); return;
            }
            // An already open invite window is restored and activated instead of opening a second
            // one.
            Form form = Common_s.IsFormExistByFormName("InviteForm");
            if (form != null)
            {
                InviteForm inviteForm = (InviteForm)form;
                inviteForm.Activate();
                Common_s.ShowWindow_InStyle(inviteForm.Handle, 1);
            }
            else
            {
                InviteForm inviteForm = new InviteForm(_sendPacketToMobileServer, mainform.HtVcards, mainform.HtPhoneChatStateR);
                inviteForm.Show();
            }
        }
        /// <summary>
        /// Closes the related modify form through its handle when this form's handle is destroyed.
        /// </summary>
        private void _modifyConForm_HandleDestroyed(object sender, EventArgs e)
        {
            Form tmpform = (Form)sender;
            IntPtr handle = tmpform.Handle;
            Common_s.CloseModifyFormByHandle(handle);
        }

        /// <summary>
        /// Switches to online chat mode; the next send is checked again in buttonSend_Click and
        /// packetMsgToSend.
        /// </summary>
        private void pictureBox_chat_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            _sendSmsOnly = false;
            this.pictureBox_chat.setOn();
            this.pictureBox_sms.setInit();
            setNotice(1);
        }

        /// <summary>
        /// Switches to SMS-only mode; strangers are refused with a tip.
        /// </summary>
        private void pictureBox_sms_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            // The SMS button is reset first so it does not appear selected for a stranger.
            if (this._isStranger)
            {
                this.pictureBox_sms.setInit();
                VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("陌生人不支持发短信！");
                rcfErrorInfo.ShowDialog();
                return;
            }
            this.pictureBox_chat.setInit();
            this.pictureBox_sms.setOn();
            // _sendSmsOnly follows whatever state the SMS button reports after setOn.
            if (pictureBox_sms.Is_on)
            { _sendSmsOnly = true; }
            else
            { _sendSmsOnly = false; }
            setNotice(0);
        }

        /// <summary>
        /// Shows the faces popup above the toolbar, aligned with the faces icon.
        /// </summary>
        private void pictureBox_Face_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            // Nothing happens until LoadFacesAndSetImgPopupCtrl has created the popup.
            if (imgListPopup == null)
            {
                return;
            }
            Point location = this.PointToScreen(new System.Drawing.Point(panelCenterContrls.Left, panelCenterContrls.Top));
            // Placed 275 px plus the toolbar height above the toolbar's top edge.
            imgListPopup.Show(location.X + pbFaces.Left + 3, location.Y - 275 - panelCenterContrls.Height);
        }

        /// <summary>
        /// 弹出祝福短信选择框
        /// </summary>
        private void pbBlessingSms_Click(object sender, MouseEventArgs e)
        {
            // Shows the blessing-SMS picker just above the toolbar's left edge, creating it on
            // first use.
            if (e.Button != MouseButtons.Left) return;
            // Created and subscribed only once, so each confirmed pick appends its text only once.
            if (_blessingPopup == null)
            {
                _blessingPopup = new userControl.BlessingSmsPopup();
                _blessingPopup.ConfirmSelectEvent += new userControl.BlessingSmsPopup.confirmSelectDelegate(_blessingPopup_ConfirmSelectEvent);
            }
            Point location = this.PointToScreen(new System.Drawing.Point(panelCenterContrls.Left, panelCenterContrls.Top));
            _blessingPopup.Show(location.X, location.Y - _blessingPopup.Height - 1);
        }

        /// <summary>
        /// Appends the chosen blessing text to the end of the input box.
        /// </summary>
        private void _blessingPopup_ConfirmSelectEvent(string content)
        {
            crRichTextBox_input.AppendText(content);
        }

        /// <summary>
        /// 截屏
        /// </summary>
        private void PrintScreen_Click(object sender, MouseEventArgs e)
        {
            // Opens the screenshot tool modally; a captured image arrives through
            // SavePicToRichtextBox.
            if (e.Button != MouseButtons.Left) return;
            PrintScreenForm form = new PrintScreenForm();
            form.SavePicToRichtextBox += new EventHandler(InsertImageToRichTextBoxHandler);
            // The screenshot form is disposed after it closes.
            form.ShowDialog();
            form.Dispose();
        }

        /// <summary>
        /// 将截屏画面插入到聊天窗口中
        /// </summary>
        private void InsertImageToRichTextBoxHandler(object sender, EventArgs e)
        {
            // The event's sender carries the captured Bitmap.
            Bitmap bmp = (Bitmap)sender;
            if (bmp != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The PNG stream is placed on the clipboard and the bitmap is inserted into
                    // the input directly.
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    Clipboard.SetData(DataFormats.Bitmap, ms);
                    crRichTextBox_input.InsertImage(bmp);
                }
            }
        }

        /// <summary>
        /// Lets the user pick an image file, enforces the size limit, shrinks wide images and
        /// inserts the result into the input.
        /// </summary>
        private void pictureBox_pic_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            OpenFileDialog fileopen = new OpenFileDialog();
            fileopen.Filter = "图片文件|*.BMP;*.JPG;*.PNG|所有文件|*.* ";
            if (fileopen.ShowDialog() == DialogResult.OK)
            {
                FileInfo info = new FileInfo(fileopen.FileName);
                // The file size is checked before decoding, so oversized images are never loaded.
                if (info.Length > Common_s.SendFileSize_Max)
                {
                    VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("所选图片超过2M,请重新选择。");
                    rcfErrorInfo.ShowDialog(); return;
                }
                Bitmap image = (Bitmap)Image.FromFile(fileopen.FileName) as Bitmap;
                // Images wider than 600 px are scaled to width 600 with the aspect ratio kept:
                // 1200×900 becomes 600×450.
                if (image.Size.Width > 600)
                {
                    Bitmap tmpbmp = new Bitmap(image, 600, 600 * image.Size.Height / image.Size.Width);

                    Clipboard.SetDataObject(tmpbmp, false);
                    crRichTextBox_input.InsertImage(tmpbmp);
                    // The scaled copy and the loaded original are both disposed after insertion.
                    tmpbmp.Dispose();
                }
                else
                {
                    Clipboard.SetDataObject(image, false);
                    crRichTextBox_input.InsertImage(image);
                }
                image.Dispose();
            }

        }

        private void pictureBox_file_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
        }

        private void copy_Click(object sender, EventArgs e)
        {
            this.crRichTextBox_input.Copy();
        }

        /// <summary>
        /// Context-menu paste: text pastes directly, an image only if no object is already in the
        /// input, and a file list becomes a preview panel.
        /// </summary>
        private void paste_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                crRichTextBox_input.Paste();
            }
            else if (Clipboard.ContainsImage())
            {
                // Only one picture or file object is allowed in a message.
                if (GetRichTextboxContainsObject(crRichTextBox_input))
                {
                    VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("目前只支持发送一个图片或文件对象，请重新选择。");
                    rcfErrorInfo.ShowDialog();
                    return;
                }
                IDataObject iData = Clipboard.GetDataObject();
                // Bitmap data uses the box's own paste; other image formats are inserted from the
                // MyExtRichTextBox.ClipboardImage helper.
                if (iData.GetDataPresent(typeof(Bitmap)))
                {
                    crRichTextBox_input.Paste();
                }
                else
                {
                    crRichTextBox_input.InsertImage(MyRichTextBox.MyExtRichTextBox.ClipboardImage);
                }
            }
            else if (Clipboard.ContainsFileDropList())
            {
                // The cancel flag is not used here because no default paste is pending.
                bool isCancel = false;
                SendFilePreviewPanel sfp = PasteFileHandle(crRichTextBox_input, ref isCancel);
                if (sfp != null)
                {
                    crRichTextBox_input.InsertControl(sfp);
                }
            }
        }

        private void selectall_Click(object sender, EventArgs e)
        {
            this.crRichTextBox_input.Focus();
            this.crRichTextBox_input.SelectAll();
        }

        private void rcd_selectall_Click(object sender, EventArgs e)
        {
            this.crRichTextBox_chatRec.Focus();
            this.crRichTextBox_chatRec.SelectAll();
        }

        private void rcd_copy_Click(object sender, EventArgs e)
        {
            this.crRichTextBox_chatRec.Copy();
        }

        /// <summary>
        /// Rebuilds the input box context menu on each right click, so the enabled states reflect
        /// the current selection and clipboard.
        /// </summary>
        private void crRichTextBox_input_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (this.inputMenu.Items.Count > 0)
                {
                    this.inputMenu.Items.Clear();
                }
                VallaZaToolStripMenuItem copyItem = new VallaZaToolStripMenuItem();
                VallaZaToolStripMenuItem pasteItem = new VallaZaToolStripMenuItem();
                VallaZaToolStripMenuItem selectallItem = new VallaZaToolStripMenuItem();

                copyItem.Text = "复制";
                pasteItem.Text = "粘贴";
                selectallItem.Text = "全选";

                copyItem.Click += new System.EventHandler(copy_Click);
                pasteItem.Click += new System.EventHandler(paste_Click);
                selectallItem.Click += new System.EventHandler(selectall_Click);

                this.inputMenu.Items.AddRange(new ToolStripItem[]{copyItem, pasteItem,
                 selectallItem });

                // Copy is disabled with no selection; paste is disabled when the clipboard holds
                // no text, image or file list.
                if (crRichTextBox_input.SelectedText.Length < 1)
                {
                    copyItem.Enabled = false;
                }
                if (!(Clipboard.ContainsText() || Clipboard.ContainsImage() || Clipboard.ContainsFileDropList()))
                {
                    pasteItem.Enabled = false;
                }

                // Opens the menu 2 px right and 1 px below the click point.
                this.inputMenu.Show(sender as System.Windows.Forms.Control,
                    new Point(e.Location.X + 2, e.Location.Y + 1));
            }
        }

        /// <summary>
        /// Rebuilds the record box context menu on each right click, with copy and select-all.
        /// </summary>
        private void crRichTextBox_chatRec_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (this.chatRcdMenu.Items.Count > 0)
                {
                    this.chatRcdMenu.Items.Clear();
                }

                VallaZaToolStripMenuItem copyItem = new VallaZaToolStripMenuItem();
                VallaZaToolStripMenuItem selectallItem = new VallaZaToolStripMenuItem();

                copyItem.Text = "复制";
                selectallItem.Text = "全选";

                copyItem.Click += new System.EventHandler(rcd_copy_Click);
                selectallItem.Click += new System.EventHandler(rcd_selectall_Click);

                this.chatRcdMenu.Items.AddRange(new ToolStripItem[]{copyItem,
                 selectallItem });
                if (crRichTextBox_chatRec.SelectedText.Length < 1)
                {
                    copyItem.Enabled = false;
                }
                this.chatRcdMenu.Show(sender as System.Windows.Forms.Control,
                    new Point(e.Location.X + 2, e.Location.Y + 1));
            }
        }

        /// <summary>
        /// Any key other than Ctrl, C or A typed into the read-only record box moves focus back to
        /// the input box.
        /// </summary>
        private void crRichTextBox_chatRec_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.C || e.KeyCode == Keys.A)
            {
                return;
            }
            crRichTextBox_input.Select();
            crRichTextBox_input.Focus();
        }

        ///超链接单击处理事件
        private void crRichTextBox_chatRec_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                string link = e.LinkText;
                Uri linkUri;
                bool isWebLink = link != null && (link.StartsWith("www.", StringComparison.OrdinalIgnoreCase)
                    || (Uri.TryCreate(link, UriKind.Absolute, out linkUri)
                        && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps
                            || linkUri.Scheme == Uri.UriSchemeFtp || linkUri.Scheme == Uri.UriSchemeMailto)));
                if (isWebLink)
                {
                    // The link is opened with the shell's default handler; any failure is
                    // swallowed.
                    System.Diagnostics.Process.Start(link);
                }
            }
            catch
            { }
        }

        private void crRichTextBox_input_TextChanged(object sender, EventArgs e)
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// When a message opened the window, shows the latest three records; if that message is not
        /// among them, opens the history panel at its page.
        /// </summary>
        private void ChatForm_Shown(object sender, EventArgs e)
        {
            if (this.former_sms != null)
            {
                // GetTop3MsgForMessage also renders the three records into the record box.
                bool flag = GetTop3MsgForMessage(this.former_sms);
                if (!flag)
                {
                    if (!this.panelLog.Visible)
                    {//初始化
                        this.SuspendLayout();
                        s_formInfo.isshowLog = true;
                        // Widens the form and raises the minimum size the same way the history
                        // button does.
                        if (this.Width < 740)
                        {
                            this.Width += 310;
                        }
                        this.panelLog.Visible = true;
                        this.MinimumSize = new System.Drawing.Size(740, 515);
                        this.initHTML();
                        this.ResumeLayout();
                        // Subscribes without first unsubscribing; initeChatLogView removes before
                        // adding.
                        this.chatLogWebBroswer.Document.ContextMenuShowing += new HtmlElementEventHandler(Document_ContextMenuShowing);
                        this.getLoglist(0, null);
                        // Pages to the opening message and highlights it.
                        paginationListForMessage(all_loglist, this.former_sms.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the collapse arrow on the narrow strip left of the history page while hovered;
        /// clicking the strip toggles history.
        /// </summary>
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            this.pnlChatLogLeft.BackgroundImage = this._imgContract;
        }

        private void panel1_MouseLeave(object sender, EventArgs e)
        {
            this.pnlChatLogLeft.BackgroundImage = null;
        }

        /// <summary>
        /// Hover, leave and press swap between the three chat-log button images.
        /// </summary>
        private void chatLogPb_MouseMove(object sender, MouseEventArgs e)
        {
            this.chatLogPb.Image = this._imgChatLogMove;
        }

        private void chatLogPb_MouseLeave(object sender, EventArgs e)
        {
            this.chatLogPb.Image = this._imgChatLog;
        }

        private void chatLogPb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.chatLogPb.Image = this._imgChatLogDown;
            }
        }

        /// <summary>
        /// Clicking the left strip behaves exactly like the history button.
        /// </summary>
        private void panel1_MouseClick(object sender, MouseEventArgs e)
        {
            buttonChatLog_Click(sender, e);
        }

        #region 发送按钮右击菜单
        /// <summary>
        /// 右击发送按钮弹出菜单，重写菜单
        /// </summary>
        private void CreateSendOptionConMenu()
        {
            // The menu object is reused if it exists; the two mode items are added on each call.
            if (_sendBtnOptionConMenu == null)
            {
                _sendBtnOptionConMenu = new VallaZaContextMenu();
            }

            VallaZaToolStripMenuItem enterSendMode = new VallaZaToolStripMenuItem();
            enterSendMode.Text = "按Enter键发送";
            // Names let SetConMenuImg, SetSendMode and the click handlers find these items.
            enterSendMode.Name = "opItem_Enter";
            enterSendMode.Click += new EventHandler(sendmodel_enter_Click);

            VallaZaToolStripMenuItem ctrlSendMode = new VallaZaToolStripMenuItem();
            ctrlSendMode.Text = "按Ctrl+Enter键发送";
            ctrlSendMode.Name = "opItem_CtrlEnter";
            ctrlSendMode.Click += new EventHandler(sendmodel_ctrl_Click);

            _sendBtnOptionConMenu.Items.AddRange(new ToolStripItem[] { enterSendMode, ctrlSendMode });
        }

        /// <summary>
        /// Puts the checkmark on the item that matches the loaded _sendMode; other values mark
        /// nothing.
        /// </summary>
        private void SetConMenuImg()
        {
            if (_sendMode == 1)
            {
                VallaZaToolStripMenuItem enterItemSender = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_Enter");
                enterItemSender.Image = _hockImg;
            }
            else if (_sendMode == 2)
            {
                VallaZaToolStripMenuItem ctrlItemSender = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_CtrlEnter");
                ctrlItemSender.Image = _hockImg;
            }
        }
        #endregion

        /// <summary>
        /// 不接mobile时，聊天记录右击菜单
        /// </summary>
        private void OnlineWithoutMobileMode_Handle()
        {
            // Disables forwarding and number extraction when no phone is linked. Items not found
            // are skipped.
            VallaZaToolStripMenuItem SendFwTitemSender = Common_s.GetCorrespondingMenuItem(_contextMenuStrip2, "fwThisLog");
            VallaZaToolStripMenuItem itemSendER = Common_s.GetCorrespondingMenuItem(_contextMenuStrip2, "extractNumChatLog");
            if (SendFwTitemSender != null)
            {
                SendFwTitemSender.Enabled = false;
            }
            if (itemSendER != null)
            {
                itemSendER.Enabled = false;
            }
        }

        #region 功能 右键 文件拷贝 复制 粘贴

        /// <summary>
        /// 处理文件拷贝的时候，判断富文本是否已包含一个文件或者图片对象，如果已包含则弹窗提示
        /// 不允许发送多个文件或多个图片或文件与图片混发
        /// </summary>
        /// <param name="rt"></param>
        /// <returns></returns>
        private bool GetRichTextboxContainsObject(RichTextBox rt)
        {
            // Reports whether the box already holds an embedded object or one of the custom
            // objects, enforcing the one-object limit.
            if (rt == null)
            {
                return false;
            }
            else
            {
                // Selecting all text makes SelectionType describe the whole content, for example
                // whether it contains an object.
                rt.SelectionStart = 0;
                rt.SelectionLength = rt.Text.Length;
                string aa = rt.SelectionType.ToString();
                // The selection is collapsed afterwards, leaving the caret at the start.
                rt.SelectionLength = 0;
                // Either a native embedded object or any entry from getLXBObjects counts as
                // occupied.
                if (aa.Contains("Object") || rt is MyRichTextBox.MyExtRichTextBox && ((MyRichTextBox.MyExtRichTextBox)rt).getLXBObjects().Count > 0)
                {
                    return true;
                }
                else if (aa.Contains("Empty"))
                {
                    return false;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Decides how Ctrl+V or menu paste treats the clipboard. A single file under the size
        /// limit becomes the pending file with a preview panel; text and images return null.
        /// </summary>
        private SendFilePreviewPanel PasteFileHandle(RichTextBox rt, ref bool isNeedCancel)
        {
            // Text is left to the default paste: null is returned and the cancel flag is
            // untouched.
            if (Clipboard.ContainsText())
            {
                return null;
            }
            else if (Clipboard.ContainsImage())
            {
                // An image is refused if an object is already present; otherwise null lets the
                // default paste embed it.
                if (GetRichTextboxContainsObject(rt))
                {
                    VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("目前只支持发送一个图片或文件对象，请重新选择。");
                    rcfErrorInfo.ShowDialog();
                    return null;
                }
                IDataObject iData = Clipboard.GetDataObject();
                if (iData.GetDataPresent(typeof(Bitmap)))
                {
                }
                return null;
            }
            else if (Clipboard.ContainsFileDropList())
            {
                // The file list is copied into an array; a null list is treated as empty.
                Array arrayFileName = new ArrayList(Clipboard.GetFileDropList() ?? new System.Collections.Specialized.StringCollection()).ToArray();
                if (arrayFileName.Length == 0)
                {
                    return null;
                }

                // More than one file, or any existing object, is refused with the one-object tip.
                if (arrayFileName.Length > 1 || GetRichTextboxContainsObject(rt))
                {
                    VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("目前只支持发送一个图片或文件对象，请重新选择。");
                    rcfErrorInfo.ShowDialog();
                    return null;
                }
                string fileName = (string)(arrayFileName.GetValue(0));
                // Folders are refused; only single files can be sent.
                if (Directory.Exists(fileName))
                {
                    VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("不支持文件夹发送，请重新选择。");
                    rcfErrorInfo.ShowDialog();
                    return null;
                }
                // A file that cannot be measured, for example one that vanished, is dropped
                // silently.
                try
                {
                    FileInfo tfile = new FileInfo(fileName);
                    if (tfile.Length > Common_s.SendFileSize_Max)
                    {
                        VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("所发送文件大小超过2M,请重新选择文件。");
                        rcfErrorInfo.ShowDialog();
                        return null;
                    }
                }
                catch (Exception)
                {
                    return null;
                }

                // The preview uses the file's large shell icon as a bitmap; the icon itself is
                // disposed at once.
                Icon tmpIcon = GetIcon(fileName, false);
                Image tmpImg = tmpIcon.ToBitmap();
                tmpIcon.Dispose();
                string tmpFileName = fileName;
                int index;
                // The display name is everything after the last slash or backslash:
                // "C:\docs\a.txt" gives "a.txt". A separator only at index 0 leaves the path as
                // is.
                if (fileName.LastIndexOfAny(new char[] { '\\', '/' }) > 0)
                {
                    index = fileName.LastIndexOfAny(new char[] { '\\', '/' });
                    tmpFileName = fileName.Substring(index + 1, fileName.Length - index - 1);
                }

                SENDFILE_INFO co;
                co.fileName = tmpFileName;
                co.filePath = fileName;
                co.fileType = SENDFILE_TYPE.FILE;
                // Only one pending file is kept; a new one replaces the old one under the same
                // key.
                if (_pasteFileHt[SENDFILE_TYPE.FILE] == null)
                {
                    _pasteFileHt.Add(SENDFILE_TYPE.FILE, co);
                }
                else
                {
                    _pasteFileHt[SENDFILE_TYPE.FILE] = co;
                }
                // Set before the panel is built, so the default paste is cancelled even if
                // building the panel fails.
                isNeedCancel = true;
                SendFilePreviewPanel sfp = null;
                // A failed preview panel leaves sfp null, so nothing is inserted, though the file
                // is still pending.
                try
                {
                   sfp = new SendFilePreviewPanel(tmpImg, tmpFileName);
                }
                catch (Exception)
                {

                }
                return sfp;
            }
            else
            {
                // Clipboard content that is neither text, image nor file list cancels the default
                // paste.
                isNeedCancel = true;
                return null;
            }
        }

        /// <summary>
        /// 拖拽图片或者文件到富文本消息框中
        /// </summary>
        /// <param name="arrayFileName"></param>
        /// <param name="rt"></param>
        /// <returns></returns>
        private SendFilePreviewPanel DragFileHandle(Array arrayFileName, RichTextBox rt)
        {
            // Validates dropped paths with the same rules as a pasted file list, records the
            // pending file and returns a preview panel.
            if (arrayFileName == null || arrayFileName.Length <= 0)
            {
                return null;
            }
            // The one-object limit covers drops too: several files, or a box already holding an
            // object, are refused.
            if (arrayFileName.Length > 1 || GetRichTextboxContainsObject(rt))
            {
                VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("目前只支持发送一个图片或文件对象，请重新选择。");
                rcfErrorInfo.ShowDialog();
                return null;
            }
            // The first path is read with ToString; only one is ever used.
            string fileName = arrayFileName.GetValue(0).ToString();
            if (Directory.Exists(fileName))
            {
                VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("不支持文件夹发送，请重新选择。");
                rcfErrorInfo.ShowDialog();
                return null;
            }
            try
            {
                FileInfo tfile = new FileInfo(fileName);
                if (tfile.Length > Common_s.SendFileSize_Max)
                {
                    VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("所发送文件大小超过2M,请重新选择文件。");
                    rcfErrorInfo.ShowDialog();
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }

            Icon tmpIcon = GetIcon(fileName, false);
            Image tmpImg = tmpIcon.ToBitmap();
            tmpIcon.Dispose();
            string tmpFileName = fileName;
            int index;
            if (fileName.LastIndexOfAny(new char[] { '\\', '/' }) > 0)
            {
                index = fileName.LastIndexOfAny(new char[] { '\\', '/' });
                tmpFileName = fileName.Substring(index + 1, fileName.Length - index - 1);
            }

            // Stored under the FILE key, replacing any earlier pending file, exactly as in
            // PasteFileHandle.
            SENDFILE_INFO co;
            co.fileName = tmpFileName;
            co.filePath = fileName;
            co.fileType = SENDFILE_TYPE.FILE;
            if (_pasteFileHt[SENDFILE_TYPE.FILE] == null)
            {
                _pasteFileHt.Add(SENDFILE_TYPE.FILE, co);
            }
            else
            {
                _pasteFileHt[SENDFILE_TYPE.FILE] = co;
            }
            SendFilePreviewPanel sfp = null;
            try
            {
                sfp = new SendFilePreviewPanel(tmpImg, tmpFileName);
            }
            catch (Exception)
            {

            }
            return sfp;
        }

        /// <summary>
        /// 获取文件图标
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="bSmall"></param>
        /// <returns></returns>
        public static System.Drawing.Icon GetIcon(string strPath, bool bSmall)
        {
            // Asks the shell for a file's icon and returns a managed copy, so the native handle
            // can be destroyed at once.
            SHFILEINFO info = new SHFILEINFO(true);
            // cbFileInfo tells the shell the size of the marshalled struct.
            int cbFileInfo = Marshal.SizeOf(info);
            SHGFI flags;
            if (bSmall)
                flags = SHGFI.SHGFI_ICON | SHGFI.SHGFI_SMALLICON;
            else
                flags = SHGFI.SHGFI_ICON;
            // 256 is passed as the file attributes; the flags do not include
            // SHGFI_USEFILEATTRIBUTES, so the shell reads the real file.
            IntPtr ptr = SHGetFileInfo(strPath, 256, out info, (uint)cbFileInfo, flags);
            // Icon.FromHandle does not own the handle, so a Clone is taken before the handle is
            // destroyed.
            System.Drawing.Icon icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }
        /// <summary>
        /// Managed layout of the shell's file-info record; the string sizes match the native fixed
        /// buffers.
        /// </summary>
        private struct SHFILEINFO
        {
            public SHFILEINFO(bool b)
            {
                hIcon = IntPtr.Zero;
                iIcon = 0;
                dwAttributes = 0;
                szDisplayName = " ";
                szTypeName = " ";
            }

            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            /// <summary>
            /// Fixed 260-character buffer for the display name, marshalled inline.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// Shell call that fills SHFILEINFO; only hIcon is read here.
        /// </summary>
        [DllImport("Shell32.dll ")]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, uint cbfileInfo, SHGFI uFlags);

        /// <summary>
        /// Called by FlushMemory with −1, −1, which asks the system to trim the process working
        /// set.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, int minSize, int maxSize);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Shell info flags; GetIcon combines SHGFI_ICON with SHGFI_SMALLICON when a small icon is
        /// wanted.
        /// </summary>
        private enum SHGFI : int
        {
            SHGFI_ICON = 0x000000100,     // get icon
            SHGFI_DISPLAYNAME = 0x000000200,  // get display name
            SHGFI_TYPENAME = 0x000000400,   // get type name
            SHGFI_ATTRIBUTES = 0x000000800,   // get attributes
            SHGFI_ICONLOCATION = 0x000001000,   // get icon location
            SHGFI_EXETYPE = 0x000002000,    // return exe type
            SHGFI_SYSICONINDEX = 0x000004000,   // get system icon index
            SHGFI_LINKOVERLAY = 0x000008000,   // put a link overlay on icon
            SHGFI_SELECTED = 0x000010000,   // show icon in selected state
            SHGFI_ATTR_SPECIFIED = 0x000020000,   // get only specified attributes
            SHGFI_LARGEICON = 0x000000000,   // get large icon
            SHGFI_SMALLICON = 0x000000001,   // get small icon
            SHGFI_OPENICON = 0x000000002,   // get open icon
            SHGFI_SHELLICONSIZE = 0x000000004,   // get shell size icon
            SHGFI_PIDL = 0x000000008,   // pszPath is a pidl
            SHGFI_USEFILEATTRIBUTES = 0x000000010,  // use passed dwFileAttribute
        }


        /// <summary>
        /// Pending file chosen by paste or drop: full path for reading and bare name for display.
        /// </summary>
        public struct SENDFILE_INFO
        {
            public string filePath;
            public string fileName;
            public SENDFILE_TYPE fileType;
        }

        /// <summary>
        /// Key type for _pasteFileHt; only FILE is stored here.
        /// </summary>
        public enum SENDFILE_TYPE
        {
            IMAGE,
            FILE
        }
        #endregion

        private void pictureBox_face_Click(object sender, EventArgs e)
        {

        }

        private void chatFormPages1_Load(object sender, EventArgs e)
        {
        }

        public void SetSendMode(byte mode)
        {
            // Lets outside code set the send mode. Unlike the menu handlers, it neither writes the
            // INI nor calls mainform.
            if (mode == 1)
            {
                _sendMode = 1;
                VallaZaToolStripMenuItem enterItemSender = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_Enter");
                enterItemSender.Image = _hockImg;
                VallaZaToolStripMenuItem ctrlItemSender = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_CtrlEnter");
                ctrlItemSender.Image = null;
            }
            else
            {
                _sendMode = 2;
                VallaZaToolStripMenuItem enterItemSender = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_Enter");
                enterItemSender.Image = null;
                VallaZaToolStripMenuItem ctrlItemSender = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_CtrlEnter");
                ctrlItemSender.Image = _hockImg;
            }
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Applies one header text color to the name label, the mood label and the invite button.
        /// </summary>
        public void SetFormTitleForeColor(Color clr)
        {
            lable_buddyInfo.ForeColor = clr;
            lbMood.ForeColor = clr;
            btnInvite.SetForeColor(clr);
        }

        /// <summary>
        /// Public flag tracking whether this window has focus, updated by the Activated and
        /// Deactivate handlers.
        /// </summary>
        public bool IsFormActivated = true;
        private void ChatForm_Activated(object sender, EventArgs e)
        {
            IsFormActivated = true;
        }

        private void ChatForm_Deactivate(object sender, EventArgs e)
        {
            
            IsFormActivated = false;
        }

        /// <summary>
        /// Swaps in the hover background once per hover.
        /// </summary>
        private void pb_UserHead_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseMove)
            {
                pb_UserHead.BackgroundImage = imgHeadBkgMove;
                isMouseMove = true;
            }
        }

        /// <summary>
        /// Restores the normal background and hides the tooltip, resetting both guard flags for the
        /// next hover.
        /// </summary>
        private void pb_UserHead_MouseLeave(object sender, EventArgs e)
        {
            pb_UserHead.BackgroundImage = imgHeadBkgNormal;
            isMouseMove = false;
            headTooltipFlag = false;
            headToolTip.Hide(this.pb_UserHead);
        }

        /// <summary>
        /// Sets the tooltip text once per hover.
        /// </summary>
        private void pb_UserHead_MouseHover(object sender, EventArgs e)
        {
            if (!headTooltipFlag)
            {
                this.headToolTip.SetToolTip(this.pb_UserHead, "联系人资料");
                headTooltipFlag = true;
            }
        }

        /// <summary>
        /// Shows the contact's details: a server request for strangers, or a read-only contact form
        /// found through the phone book.
        /// </summary>
        private void viewContactInfo()
        {
            // For strangers, only a member-info request is sent to the chat server with the
            // receiver id; nothing is shown here.
            if (_isStranger)
            {
                mainform.sendPacketToChatServer.SendPacket_GetBarMemberInfo(this.ReceiverId);
                return;
            }

            vCard vcard = new vCard();
            // Searches every phone-book card for a phone whose full number equals this contact's
            // number; the first match wins.
            foreach (DictionaryEntry de in mainform.HtVcards)
            {
                vCard tmp = de.Value as vCard;
                foreach (vCardPhone vp in tmp.Phones)
                {
                    if (vp.FullNumber == this.contactPhoneNum)
                    {
                        string vallazaId = tmp.UniqueId;
                        Image headImg = this.headpic;

                        // The form name includes the card's unique id, so an open form for the
                        // same card is reused.
                        string tmpFormName = "ModifyConForm" + vallazaId;
                        Form existForm = Common_s.IsFormExistByFormName(tmpFormName);
                        if (existForm != null)
                        {
                            Common_s.ShowWindow_InStyle(existForm.Handle, 1);
                            existForm.Activate();
                            return;
                        }
                        // Opens the contact form with the current picture; editing is turned off
                        // just below.
                        ModifyConForm_PermitRepeat _modifyConForm = new ModifyConForm_PermitRepeat(
                            _sendPacketToMobileServer, tmp,1,headImg, null, true, false);
                        _modifyConForm.IsAllowModifyInfo1 = false;
                        _modifyConForm.ContactServerInfo = this.contactChatObj;
                        _modifyConForm.Show();
                        
                        return;
                    }
                }
            }
            // Reached only when no card has a matching number.
            VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("您的通讯录中没有此人，无法查看其资料。");
            rcfErrorInfo.ShowDialog();
        }

        private void pb_UserHead_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            viewContactInfo();
        }

        /// <summary>
        /// 加载图片列表
        /// </summary>
        private void LoadFacesAndSetImgPopupCtrl()
        {
            // Fills a 30×30, 32-bit image list from every file in the faces folder and wires it
            // into the faces popup.
            if (imgListFaces == null)
            {
                imgListFaces = new ImageList();
            }
            imgListFaces.ImageSize = new Size(30, 30);
            imgListFaces.ColorDepth = ColorDepth.Depth32Bit;

            // Every file in the folder is loaded, in the order Directory.GetFiles returns them.
            string[] facesImg = Directory.GetFiles(Application.StartupPath + "/image/faces/");
            for (int i = 0; i < facesImg.Length; i++)
            {
                // Each image is copied into a new Bitmap, so the using block can release the file.
                using (Image tmpImg = Image.FromFile(facesImg[i]))
                {
                    imgListFaces.Images.Add(new Bitmap(tmpImg));
                }
            }

            if (imgListPopup == null)
            {
                imgListPopup = new userControl.ImageListPopup();
            }
            // The numeric layout arguments are passed to the popup's Init unchanged.
            imgListPopup.Init(imgListFaces, 8, 8, 10, 8);
            imgListPopup.ItemClick += new userControl.ImageListPopupEventHandler(imgListPopup_ItemClick);
        }

        /// <summary>
        /// 选择图片列表中的图片
        /// </summary>
        private void imgListPopup_ItemClick(object sender, userControl.ImageListPopupEventArgs ilpea)
        {
            // The selected index is used directly in chatconvert.faceNames, so the image order
            // must match that table.
            string faceName = chatconvert.faceNames[ilpea.SelectedItem];
            if (!String.IsNullOrWhiteSpace(faceName))
            {
                this.crRichTextBox_input.AppendText(faceName);
            }
        }

        /// <summary>
        /// Inserts a bitmap into the input box from outside the form; null is ignored.
        /// </summary>
        public void InsertImageIntoInputTextBox(Bitmap bmp)
        {
            if (bmp == null)
            {
                return;
            }
            crRichTextBox_input.InsertImage(bmp);
        }

        /// <summary>
        /// Forces a full collection, waits for finalizers, then on NT-based systems asks the OS to
        /// trim the working set.
        /// </summary>
        private static void FlushMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
            }
        }

        /// <summary>
        /// Right click opens the call/view menu, created on first use; left click opens the contact
        /// details.
        /// </summary>
        private void lable_buddyInfo_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (_menuBuddyLabel == null)
                {
                    _menuBuddyLabel = createBuddyContextMenu();
                }
                ((ToolStripDropDown)(_menuBuddyLabel)).Show(this.lable_buddyInfo, e.Location);
            }
            else if (e.Button == MouseButtons.Left)
            {
                viewContactInfo();
            }
        }

        /// <summary>
        /// Builds the two-item header menu: call the contact or view their details.
        /// </summary>
        private VallaZaContextMenu createBuddyContextMenu()
        {
            VallaZaContextMenu buddyMenu = new VallaZaContextMenu();
            VallaZaToolStripMenuItem makeCallItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem viewInfoItem = new VallaZaToolStripMenuItem();

            makeCallItem.Text = "呼叫";
            makeCallItem.Name = "makeCallItem";
            // Tags 0 and 1 are set on the items; the click handlers shown do not read them.
            makeCallItem.Tag = 0;
            makeCallItem.Image = TorraTixImage.getImage(@"\image\contact\makeCall.PNG");
            makeCallItem.Click += new EventHandler(makeCallItem_Click);

            viewInfoItem.Text = "查看资料";
            viewInfoItem.Name = "viewInfoItem";
            viewInfoItem.Tag = 1;
            viewInfoItem.Image = TorraTixImage.getImage(@"\image\contact\openUserImage.png");
            viewInfoItem.Click += new EventHandler(viewInfoItem_Click);

            buddyMenu.Items.AddRange(new ToolStripItem[] { makeCallItem, viewInfoItem });
            return buddyMenu;
        }

        /// <summary>
        /// Asks the linked phone to dial this contact.
        /// </summary>
        private void makeCallItem_Click(object sender, EventArgs e)
        {
            string number = contactPhoneNum;
            // A "000" prefix is removed first, so "000123" dials "123".
            if (number.IndexOf("000") == 0)
            {
                number = contactPhoneNum.Substring(3);
            }
            // The number is normalised by Common_s.parsePhoneNumFromString; an empty result shows
            // a format error.
            number = Common_s.parsePhoneNumFromString(number);
            if (String.IsNullOrWhiteSpace(number))
            {
                VallaZaExceptionTipForm rcfErrorInfo = new VallaZaExceptionTipForm("号码格式不正确，无法拨号");
                rcfErrorInfo.ShowDialog();
                return;
            }
            // The dialing popup appears only when the call packet was accepted.
            if (mainform.sendPacketToMobileServer.sendCall_androidPacket(number))
            {
                mainform.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
            }
        }

        private void viewInfoItem_Click(object sender, EventArgs e)
        {
            viewContactInfo();
        }

        /// <summary>
        /// Underlines the name label on the first mouse move of each hover.
        /// </summary>
        private void lable_buddyInfo_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_isMouseMoveBuddyLabel)
            {
                System.Drawing.Font underlineFont = new System.Drawing.Font("宋体", 9F, FontStyle.Underline);
                lable_buddyInfo.Font = underlineFont;
                _isMouseMoveBuddyLabel = true;
            }
        }

        private void lable_buddyInfo_MouseLeave(object sender, EventArgs e)
        {
            // A new regular font is created on every leave, undoing the hover underline.
            System.Drawing.Font regularFont = new System.Drawing.Font("宋体", 9F, FontStyle.Regular);
            lable_buddyInfo.Font = regularFont;
            _isMouseMoveBuddyLabel = false;
        }

    }
}
