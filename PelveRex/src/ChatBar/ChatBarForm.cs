/*
 * Runs the window for one chat bar. It has a live message pane, an input box and toolbar buttons
 * for screenshots, pictures and faces. A member list on the right can be swapped for a paged
 * history panel. Outgoing input is turned by chatconvert into a table and then bytes, sent through
 * the main form's chat server connection, saved via dbop and echoed locally. Incoming messages are
 * marshalled to the UI thread through Invoke and then saved and echoed the same way. The history
 * panel is an embedded WebBrowser page: this form drives it with InvokeScript, and the page calls
 * back into the public callFrom methods.
 */
namespace PelveRex.ChatBar
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using CommonLib;
    using MyRichTextBox;
    using MelsaRia;
    using MelsaRia.VallaZaClass;
    using MelsaRia.VallaZaControl.VallaZaButton;
    using MelsaRia.VallaZaControl.VallaZaButton_withDrop;
    using MelsaRia.VallaZaControl.VallaZaContextMenu;
    using MelsaRia.VallaZaForm;
    using VallaZaVcard;
    using userControl;

    /// <summary>
    /// ComVisible(true) lets the WebBrowser page reach this form's public methods through
    /// window.external, once InitChatLogWebBroswer sets ObjectForScripting to this.
    /// </summary>
    [ComVisible(true)]
    public class ChatBarForm : VallaZaBaseForm
    {

        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lable_buddyInfo;
        private PictureBox pb_UserHead;
        private System.Windows.Forms.Panel panelButtomControls;
        private VallaZaButton_withDrop buttonSend;
        private Label labelNotice;
        private Panel panelCenterContrls;
        private PictureBox chatLogButton;
        private crPicBoxControl pictureBox_chat;
        private Panel leftPanel;
        /// <summary>
        /// Read-only pane holding the live conversation; titles and bodies are appended at its end,
        /// and ChatBarForm_FormClosed disposes it.
        /// </summary>
        private MyExtRichTextBox crRichTextBox_chatRec;
        /// <summary>
        /// Message input; chatconvert converts its content, including inserted images, when
        /// sending, and it is cleared only after a successful send.
        /// </summary>
        private MyExtRichTextBox crRichTextBox_input;

        private System.ComponentModel.IContainer components = null;
        private Panel chatLogControl;
        /// <summary>
        /// True while the history panel replaces the member list; FreshFormSize and
        /// ChatLogButton_MouseClick branch on it to decide which right-hand panel gets the
        /// remaining width.
        /// </summary>
        private bool isShowLog = false;
        /// <summary>
        /// All history records of this bar, loaded by initeChatLogView when the panel opens;
        /// RefreshChatLogs slices it into pages and the script callbacks search it by record id.
        /// Null until the panel has been opened once.
        /// </summary>
        private ArrayList logList = null;
        private Panel pnlChatLogLeft;
        /// <summary>
        /// Hosts index.html from the application folder; the form drives it with InvokeScript and
        /// the page calls back through ObjectForScripting.
        /// </summary>
        private WebBrowser chatLogWebBroswer;
        private Panel panelLogButtom;
        /// <summary>
        /// Pager under the history; the constructor sets its refresh callback to
        /// De_RefreshChatLogs.
        /// </summary>
        private ChatFormPages chatFormPages1;
        private crPicBoxControl pictureBox_pic;


        /// <summary>
        /// 聊吧成员宽度
        /// </summary>
        private int membersControlWidth = 200;

        /// <summary>
        /// Margins between panels and form edges in pixels; FreshFormSize subtracts them when it
        /// recomputes panel sizes.
        /// </summary>
        private int leftWidth = 2;
        private int rightWidth = 2;
        private int middleWidth = 2;
        private int bottomHeight = 2;
        //聊天主界面中中间行控件距离底端的距离
        private int centerControlToBottom = 143;
        private crPicBoxControl btnPrintScreen;
        private Label barAboutLabel;

        /// <summary>
        /// Win32 values for ChatBarForm_MouseDown, where WM_SYSCOMMAND with SC_MOVE | HTCAPTION
        /// (0xF012) starts a system window move; SW_SHOWNORMAL restores an existing info or
        /// settings window before it is focused.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MOVE = 0xF010;
        private const int HTCAPTION = 0x0002;
        private const int SW_SHOWNORMAL = 1;

        /// <summary>
        /// 聊吧信息
        /// </summary>
        private ChatBarInfo _chatBarInfo;

        /// <summary>
        /// 聊天记录按钮图标
        /// </summary>
        private Image _imgChatLog = TorraTixImage.getImage("image\\chat\\chatLog.png");
        /// <summary>
        /// 聊天记录按钮按下
        /// </summary>
        private Image _imgChatLogDown = TorraTixImage.getImage("image\\chat\\chatLog_down.png");
        /// <summary>
        /// 聊天记录按钮鼠标移上
        /// </summary>
        private Image _imgChatLogMove = TorraTixImage.getImage("image\\chat\\chatLog_move.png");
        /// <summary>
        /// 收起效果
        /// </summary>
        private Image _imgContract = TorraTixImage.getImage("image/chat/history/left.png");
        /// <summary>
        /// 选择icon
        /// </summary>
        private Image _hockImg = TorraTixImage.getImage("image/chat/send_hock.png");

        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton closeBtn;
        /// <summary>
        /// 聊天主界面表情icon
        /// </summary>
        private crPicBoxControl pbFaces;
        /// <summary>
        /// Config file handle opened in the constructor; it supplies ItemsPerPage and SendMode, and
        /// receives SendMode when the user changes it from the send menu.
        /// </summary>
        private INIClass ini;
        /// <summary>
        /// Converter between rich text, hashtables, stored strings, HTML and wire bytes, created
        /// for the current user id; the send, receive and history display paths all go through it.
        /// </summary>
        private ChatBytesConvert chatconvert;

        /// <summary>
        /// Head frame images swapped by pb_UserHead_MouseMove and pb_UserHead_MouseLeave; they are
        /// loaded in ChatBarForm_Load, so they stay null until the form loads.
        /// </summary>
        private System.Drawing.Image imgHeadBkgNormal = null;
        private System.Drawing.Image imgHeadBkgMove = null;
        /// <summary>
        /// Refresh callback handed to chatFormPages1 in the constructor; it points at
        /// De_RefreshChatLogs.
        /// </summary>
        private EventHandler refreshChatLogsCallBackHandler;
        /// <summary>
        /// Guard for pb_UserHead_MouseMove so the hover image is assigned once per entry, not on
        /// every mouse move; pb_UserHead_MouseLeave resets it.
        /// </summary>
        private bool isMouseMove = false;

        /// <summary>
        /// Member list shown to the right of leftPanel; the constructor wires its chat and
        /// view-info events, and ChatLogButton_MouseClick hides it while the history panel is open.
        /// </summary>
        PelveRex.ChatBar.Controls.ChatBarMembersControl memberControl = new PelveRex.ChatBar.Controls.ChatBarMembersControl();
        /// <summary>
        /// Menu for the history record last right-clicked, rebuilt by callFromJSCheck on each
        /// request.
        /// </summary>
        VallaZaContextMenu _contextMenuStrip2 = null;
        /// <summary>
        /// Event arguments saved by Document_ContextMenuShowing so that callFromJSCheck can place
        /// its menu at the mouse position.
        /// </summary>
        private HtmlElementEventArgs _ee = null;
        private Form1 _mainForm;
        /// <summary>
        /// 1 means Enter sends and 2 means Ctrl+Enter sends, as checked in
        /// crRichTextBox_input_KeyDown; any other value from the config file makes neither key
        /// combination send.
        /// </summary>
        short _sendMode = 1;
        /// <summary>
        /// Dropdown of the send button listing the two send modes; the active one carries _hockImg.
        /// </summary>
        private VallaZaContextMenu _sendBtnOptionConMenu = null;
        /// <summary>
        /// Records per history page; replaced by the ItemsPerPage config value when that parses as
        /// an int.
        /// </summary>
        int itemsPerPage = 30;
        /// <summary>
        /// Local history store, created for the current user id; every save, load, single delete
        /// and clear call goes through it, keyed by the bar id.
        /// </summary>
        ChatBarChatLogDBOperator dbop = null;
        /// <summary>
        /// The constructor overwrites this with the bar id before any use; saved logs and history
        /// queries are keyed by it.
        /// </summary>
        private int barID = 200;
        /// <summary>
        /// Face picker built in LoadFacesAndSetImgPopupCtrl; pictureBox_font_Click does nothing
        /// while it is still null.
        /// </summary>
        ImageListPopup imgListPopup = null;
        /// <summary>
        /// Face images loaded from the faces folder; when a face is picked, its index here is
        /// looked up in chatconvert.faceNames.
        /// </summary>
        ImageList imgListFaces = null;
        /// <summary>
        /// 聊吧聊天记录点击右键弹出菜单获取该ID
        /// </summary>
        private string contextMenuStripCheckID = "";

        /// <summary>
        /// 为了解决：1.点击图片传不到flash和html重新载入聊天记录逻辑冲突 2.判断是双击相应变化 冲突
        /// </summary>
        private bool callToClickImage = false;

        /// <summary>
        /// 窗体是否被激活
        /// </summary>
        public bool IsFormActivated = true;

        /// <summary>
        /// 聊吧信息
        /// </summary>
        public ChatBarInfo ChatBarInfo
        {
            get { return _chatBarInfo; }
            set { _chatBarInfo = value; }
        }

        /// <summary>
        /// Releases the designer components before the base form; the images and browser are
        /// released separately in ChatBarForm_FormClosed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout at the base size; the constructor, ChatBarForm_Load and FreshFormSize
        /// replace many of these positions and sizes at runtime.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatBarForm));
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lable_buddyInfo = new System.Windows.Forms.Label();
            this.pb_UserHead = new System.Windows.Forms.PictureBox();
            this.panelButtomControls = new System.Windows.Forms.Panel();
            this.closeBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.buttonSend = new MelsaRia.VallaZaControl.VallaZaButton_withDrop.VallaZaButton_withDrop();
            this.labelNotice = new System.Windows.Forms.Label();
            this.panelCenterContrls = new System.Windows.Forms.Panel();
            this.btnPrintScreen = new PelveRex.userControl.crPicBoxControl();
            this.pictureBox_pic = new PelveRex.userControl.crPicBoxControl();
            this.chatLogButton = new System.Windows.Forms.PictureBox();
            this.pictureBox_chat = new PelveRex.userControl.crPicBoxControl();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.crRichTextBox_input = new PelveRex.MyRichTextBox.MyExtRichTextBox();
            this.crRichTextBox_chatRec = new PelveRex.MyRichTextBox.MyExtRichTextBox();
            this.chatLogControl = new System.Windows.Forms.Panel();
            this.pnlChatLogLeft = new System.Windows.Forms.Panel();
            this.chatLogWebBroswer = new System.Windows.Forms.WebBrowser();
            this.panelLogButtom = new System.Windows.Forms.Panel();
            this.chatFormPages1 = new PelveRex.userControl.ChatFormPages();
            this.barAboutLabel = new System.Windows.Forms.Label();
            this.pbFaces = new PelveRex.userControl.crPicBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UserHead)).BeginInit();
            this.panelButtomControls.SuspendLayout();
            this.panelCenterContrls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chatLogButton)).BeginInit();
            this.leftPanel.SuspendLayout();
            this.chatLogControl.SuspendLayout();
            this.panelLogButtom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox3.BackgroundImage")));
            this.pictureBox3.Location = new System.Drawing.Point(309, 53);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(19, 17);
            this.pictureBox3.TabIndex = 33;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(329, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 29;
            this.label3.Text = "添加成员";
            this.label3.Visible = false;
            // 
            // lable_buddyInfo
            // 
            this.lable_buddyInfo.AutoSize = true;
            this.lable_buddyInfo.BackColor = System.Drawing.Color.Transparent;
            this.lable_buddyInfo.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lable_buddyInfo.ForeColor = System.Drawing.Color.White;
            this.lable_buddyInfo.Location = new System.Drawing.Point(76, 15);
            this.lable_buddyInfo.Name = "lable_buddyInfo";
            this.lable_buddyInfo.Size = new System.Drawing.Size(130, 17);
            this.lable_buddyInfo.TabIndex = 28;
            this.lable_buddyInfo.Text = "示例聊吧(100001)";
            // 
            // pb_UserHead
            // 
            this.pb_UserHead.BackColor = System.Drawing.Color.Transparent;
            this.pb_UserHead.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pb_UserHead.BackgroundImage")));
            this.pb_UserHead.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pb_UserHead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pb_UserHead.Location = new System.Drawing.Point(10, 12);
            this.pb_UserHead.Name = "pb_UserHead";
            this.pb_UserHead.Size = new System.Drawing.Size(55, 55);
            this.pb_UserHead.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pb_UserHead.TabIndex = 32;
            this.pb_UserHead.TabStop = false;
            this.pb_UserHead.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_UserHead_Click);
            this.pb_UserHead.MouseLeave += new System.EventHandler(this.pb_UserHead_MouseLeave);
            this.pb_UserHead.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pb_UserHead_MouseMove);
            // 
            // panelButtomControls
            // 
            this.panelButtomControls.BackColor = System.Drawing.Color.White;
            this.panelButtomControls.Controls.Add(this.closeBtn);
            this.panelButtomControls.Controls.Add(this.buttonSend);
            this.panelButtomControls.Controls.Add(this.labelNotice);
            this.panelButtomControls.Location = new System.Drawing.Point(3, 406);
            this.panelButtomControls.Name = "panelButtomControls";
            this.panelButtomControls.Size = new System.Drawing.Size(406, 28);
            this.panelButtomControls.TabIndex = 38;
            // 
            // closeBtn
            // 
            this.closeBtn.BackColor = System.Drawing.Color.Transparent;
            this.closeBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("closeBtn.BackImg")));
            this.closeBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.closeBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.closeBtn.Location = new System.Drawing.Point(230, 1);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(75, 25);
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
            this.buttonSend.Location = new System.Drawing.Point(317, 1);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(85, 25);
            this.buttonSend.TabIndex = 16;
            this.buttonSend.Text = "发送";
            this.buttonSend.UseVisualStyleBackColor = false;
            // 
            // labelNotice
            // 
            this.labelNotice.AutoSize = true;
            this.labelNotice.BackColor = System.Drawing.Color.Transparent;
            this.labelNotice.Font = new System.Drawing.Font("宋体", 9F);
            this.labelNotice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelNotice.Location = new System.Drawing.Point(5, 8);
            this.labelNotice.Name = "labelNotice";
            this.labelNotice.Size = new System.Drawing.Size(53, 12);
            this.labelNotice.TabIndex = 4;
            this.labelNotice.Text = "瑞聊聊吧";
            // 
            // panelCenterContrls
            // 
            this.panelCenterContrls.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.panelCenterContrls.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelCenterContrls.BackgroundImage")));
            this.panelCenterContrls.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelCenterContrls.Controls.Add(this.pbFaces);
            this.panelCenterContrls.Controls.Add(this.btnPrintScreen);
            this.panelCenterContrls.Controls.Add(this.pictureBox_pic);
            this.panelCenterContrls.Controls.Add(this.chatLogButton);
            this.panelCenterContrls.Controls.Add(this.pictureBox_chat);
            this.panelCenterContrls.Location = new System.Drawing.Point(0, 294);
            this.panelCenterContrls.Name = "panelCenterContrls";
            this.panelCenterContrls.Size = new System.Drawing.Size(412, 30);
            this.panelCenterContrls.TabIndex = 37;
            // 
            // btnPrintScreen
            // 
            this.btnPrintScreen.BackColor = System.Drawing.Color.Transparent;
            this.btnPrintScreen.Is_on = false;
            this.btnPrintScreen.IsTurnDownIco = true;
            this.btnPrintScreen.Location = new System.Drawing.Point(79, 0);
            this.btnPrintScreen.Name = "btnPrintScreen";
            this.btnPrintScreen.Size = new System.Drawing.Size(30, 30);
            this.btnPrintScreen.TabIndex = 8;
            this.btnPrintScreen.TabStop = false;
            // 
            // pictureBox_pic
            // 
            this.pictureBox_pic.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_pic.Is_on = false;
            this.pictureBox_pic.IsTurnDownIco = true;
            this.pictureBox_pic.Location = new System.Drawing.Point(46, 0);
            this.pictureBox_pic.Name = "pictureBox_pic";
            this.pictureBox_pic.Size = new System.Drawing.Size(30, 30);
            this.pictureBox_pic.TabIndex = 7;
            this.pictureBox_pic.TabStop = false;
            // 
            // chatLogButton
            // 
            this.chatLogButton.BackColor = System.Drawing.Color.Transparent;
            this.chatLogButton.Image = ((System.Drawing.Image)(resources.GetObject("chatLogButton.Image")));
            this.chatLogButton.Location = new System.Drawing.Point(305, 3);
            this.chatLogButton.Name = "chatLogButton";
            this.chatLogButton.Size = new System.Drawing.Size(100, 25);
            this.chatLogButton.TabIndex = 6;
            this.chatLogButton.TabStop = false;
            this.chatLogButton.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChatLogButton_MouseClick);
            this.chatLogButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChatLogPb_MouseDown);
            this.chatLogButton.MouseLeave += new System.EventHandler(this.ChatLogPb_MouseLeave);
            this.chatLogButton.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChatLogPb_MouseMove);
            // 
            // pictureBox_chat
            // 
            this.pictureBox_chat.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_chat.Is_on = false;
            this.pictureBox_chat.IsTurnDownIco = true;
            this.pictureBox_chat.Location = new System.Drawing.Point(6, 0);
            this.pictureBox_chat.Name = "pictureBox_chat";
            this.pictureBox_chat.Size = new System.Drawing.Size(36, 35);
            this.pictureBox_chat.TabIndex = 0;
            this.pictureBox_chat.TabStop = false;
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = System.Drawing.Color.White;
            this.leftPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.leftPanel.Controls.Add(this.panelButtomControls);
            this.leftPanel.Controls.Add(this.crRichTextBox_input);
            this.leftPanel.Controls.Add(this.crRichTextBox_chatRec);
            this.leftPanel.Controls.Add(this.panelCenterContrls);
            this.leftPanel.Location = new System.Drawing.Point(2, 81);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(413, 436);
            this.leftPanel.TabIndex = 36;
            // 
            // crRichTextBox_input
            // 
            this.crRichTextBox_input.BackColor = System.Drawing.Color.White;
            this.crRichTextBox_input.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.crRichTextBox_input.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.crRichTextBox_input.Location = new System.Drawing.Point(4, 329);
            this.crRichTextBox_input.MaxLength = 1000;
            this.crRichTextBox_input.Name = "crRichTextBox_input";
            this.crRichTextBox_input.Size = new System.Drawing.Size(402, 74);
            this.crRichTextBox_input.Spacing = 12;
            this.crRichTextBox_input.TabIndex = 1;
            this.crRichTextBox_input.Text = "";
            this.crRichTextBox_input.KeyDown += new System.Windows.Forms.KeyEventHandler(this.crRichTextBox_input_KeyDown);
            this.crRichTextBox_input.MouseUp += new System.Windows.Forms.MouseEventHandler(this.crRichTextBox_input_MouseUp);
            // 
            // crRichTextBox_chatRec
            // 
            this.crRichTextBox_chatRec.BackColor = System.Drawing.Color.White;
            this.crRichTextBox_chatRec.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.crRichTextBox_chatRec.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.crRichTextBox_chatRec.Location = new System.Drawing.Point(8, 3);
            this.crRichTextBox_chatRec.Name = "crRichTextBox_chatRec";
            this.crRichTextBox_chatRec.ReadOnly = true;
            this.crRichTextBox_chatRec.Size = new System.Drawing.Size(402, 285);
            this.crRichTextBox_chatRec.Spacing = 12;
            this.crRichTextBox_chatRec.TabIndex = 0;
            this.crRichTextBox_chatRec.Text = "";
            this.crRichTextBox_chatRec.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.crRichTextBox_chatRec_LinkClicked);
            this.crRichTextBox_chatRec.MouseUp += new System.Windows.Forms.MouseEventHandler(this.crRichTextBox_chatRec_MouseUp);
            // 
            // chatLogControl
            // 
            this.chatLogControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.chatLogControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chatLogControl.Controls.Add(this.pnlChatLogLeft);
            this.chatLogControl.Controls.Add(this.chatLogWebBroswer);
            this.chatLogControl.Controls.Add(this.panelLogButtom);
            this.chatLogControl.Location = new System.Drawing.Point(488, 87);
            this.chatLogControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chatLogControl.Name = "chatLogControl";
            this.chatLogControl.Size = new System.Drawing.Size(300, 430);
            this.chatLogControl.TabIndex = 34;
            this.chatLogControl.Visible = false;
            // 
            // pnlChatLogLeft
            // 
            this.pnlChatLogLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.pnlChatLogLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pnlChatLogLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlChatLogLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlChatLogLeft.Name = "pnlChatLogLeft";
            this.pnlChatLogLeft.Size = new System.Drawing.Size(9, 430);
            this.pnlChatLogLeft.TabIndex = 19;
            this.pnlChatLogLeft.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlChatLogLeft_MouseClick);
            this.pnlChatLogLeft.MouseLeave += new System.EventHandler(this.pnlChatLogLeft_MouseLeave);
            this.pnlChatLogLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlChatLogLeft_MouseMove);
            // 
            // chatLogWebBroswer
            // 
            this.chatLogWebBroswer.Location = new System.Drawing.Point(9, 0);
            this.chatLogWebBroswer.MinimumSize = new System.Drawing.Size(20, 20);
            this.chatLogWebBroswer.Name = "chatLogWebBroswer";
            this.chatLogWebBroswer.Size = new System.Drawing.Size(300, 384);
            this.chatLogWebBroswer.TabIndex = 18;
            // 
            // panelLogButtom
            // 
            this.panelLogButtom.Controls.Add(this.chatFormPages1);
            this.panelLogButtom.Location = new System.Drawing.Point(3, 395);
            this.panelLogButtom.Name = "panelLogButtom";
            this.panelLogButtom.Padding = new System.Windows.Forms.Padding(1);
            this.panelLogButtom.Size = new System.Drawing.Size(294, 33);
            this.panelLogButtom.TabIndex = 17;
            // 
            // chatFormPages1
            // 
            this.chatFormPages1.BackColor = System.Drawing.Color.Transparent;
            this.chatFormPages1.Currentpage = 0;
            this.chatFormPages1.Dock = System.Windows.Forms.DockStyle.Right;
            this.chatFormPages1.Location = new System.Drawing.Point(73, 1);
            this.chatFormPages1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chatFormPages1.MessageId = 0;
            this.chatFormPages1.Name = "chatFormPages1";
            this.chatFormPages1.RefreshChatLogsCallBackHandler = null;
            this.chatFormPages1.SetChatform = null;
            this.chatFormPages1.Size = new System.Drawing.Size(220, 31);
            this.chatFormPages1.TabIndex = 1;
            this.chatFormPages1.Totalpages = 0;
            // 
            // barAboutLabel
            // 
            this.barAboutLabel.AutoEllipsis = true;
            this.barAboutLabel.BackColor = System.Drawing.Color.Transparent;
            this.barAboutLabel.ForeColor = System.Drawing.Color.White;
            this.barAboutLabel.Location = new System.Drawing.Point(78, 36);
            this.barAboutLabel.Name = "barAboutLabel";
            this.barAboutLabel.Size = new System.Drawing.Size(15, 12);
            this.barAboutLabel.TabIndex = 37;
            // 
            // pbFaces
            // 
            this.pbFaces.BackColor = System.Drawing.Color.Transparent;
            this.pbFaces.Is_on = false;
            this.pbFaces.IsTurnDownIco = true;
            this.pbFaces.Location = new System.Drawing.Point(113, 0);
            this.pbFaces.Name = "pbFaces";
            this.pbFaces.Size = new System.Drawing.Size(30, 30);
            this.pbFaces.TabIndex = 9;
            this.pbFaces.TabStop = false;
            // 
            // ChatBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(830, 521);
            this.Controls.Add(this.barAboutLabel);
            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.chatLogControl);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lable_buddyInfo);
            this.Controls.Add(this.pb_UserHead);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ChatBarForm";
            this.Text = "ChatBarForm";
            this.TitleHeight = 75;
            this.Activated += new System.EventHandler(this.ChatBarForm_Activated);
            this.Deactivate += new System.EventHandler(this.ChatBarForm_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ChatBarForm_FormClosed);
            this.Load += new System.EventHandler(this.ChatBarForm_Load);
            this.SizeChanged += new System.EventHandler(this.ChatBarForm_SizeChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChatBarForm_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChatBarForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChatBarForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ChatBarForm_MouseUp);
            this.Controls.SetChildIndex(this.pb_UserHead, 0);
            this.Controls.SetChildIndex(this.lable_buddyInfo, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.pictureBox3, 0);
            this.Controls.SetChildIndex(this.chatLogControl, 0);
            this.Controls.SetChildIndex(this.leftPanel, 0);
            this.Controls.SetChildIndex(this.barAboutLabel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UserHead)).EndInit();
            this.panelButtomControls.ResumeLayout(false);
            this.panelButtomControls.PerformLayout();
            this.panelCenterContrls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chatLogButton)).EndInit();
            this.leftPanel.ResumeLayout(false);
            this.chatLogControl.ResumeLayout(false);
            this.panelLogButtom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        /// <summary>
        /// 聊吧窗体构造函数
        /// </summary>
        /// <param name="myUserID"></param>
        /// <param name="thisBarInfo"></param>
        public ChatBarForm(Form1 form1, int myUserID, ChatBarInfo thisBarInfo)
        {
            // The main form supplies the chat and mobile server senders, the send mode setting and
            // the registry of open bar windows, so it has to be set before anything here sends.
            _mainForm = form1;
            _chatBarInfo = thisBarInfo;
            int myId = myUserID;
            // barID replaces its default before dbop or any history call can use it.
            barID = _chatBarInfo.BarId;
            // The store and the converter are bound to the current user's id; later history calls
            // pass barID as the bar key.
            dbop = new ChatBarChatLogDBOperator(myId.ToString(), "Users");
            chatconvert = new ChatBytesConvert(myId);
            
            // initCenterControls configures toolbar controls that are created here, so it has to
            // follow InitializeComponent.
            InitializeComponent();
            initCenterControls();
            
            // A non-blank Remarks value takes precedence over BarName for both the header label
            // and the window text; for example BarName X with BarId 42 and no remarks shows X(42).
            if (string.IsNullOrWhiteSpace(_chatBarInfo.Remarks))
            {
                lable_buddyInfo.Text = _chatBarInfo.BarName + "(" + _chatBarInfo.BarId + ")";
                this.Text = _chatBarInfo.BarName;
            }
            else
            {
                lable_buddyInfo.Text = _chatBarInfo.Remarks + "(" + _chatBarInfo.BarId + ")";
                this.Text = _chatBarInfo.Remarks;
            }

            // Wires the pager so that a page change re-renders the history through
            // De_RefreshChatLogs.
            refreshChatLogsCallBackHandler = De_RefreshChatLogs;
            chatFormPages1.RefreshChatLogsCallBackHandler = refreshChatLogsCallBackHandler;
            crRichTextBox_chatRec.Spacing = 15;
            crRichTextBox_input.Spacing = 12;
            // Loads index.html and exposes this form to its scripts, before the history panel
            // makes any InvokeScript call.
            InitChatLogWebBroswer();
            // The send menu items have to exist before SetConMenuImg, further down, looks them up
            // by name.
            CreateSendOptionConMenu();

            Random ran = new Random();
            // RandKey is 0 to 6 and staggers each new window right and down by 0 to 60 px from a
            // centred 430 by 515 area; on a 1920 px wide work area, Left is 745 plus RandKey*10.
            int RandKey = ran.Next(0, 7);
            StartPosition = FormStartPosition.CenterScreen;

            this.Left = Convert.ToInt32((Screen.PrimaryScreen.WorkingArea.Width - 430) / 2 + RandKey * 10);
            this.Top = Convert.ToInt32((Screen.PrimaryScreen.WorkingArea.Height - 515) / 2 + RandKey * 10);

            this.BackColor = Common_s.formBackColor;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.TitleColor = Common_s.formBackColor;

            //会员
            memberControl.MasterId = _chatBarInfo.CreatorId;
            // The member list fills the height of leftPanel and sits just right of it, separated
            // by middleWidth.
            memberControl.Size = new Size(membersControlWidth, leftPanel.Height);
            memberControl.Location = new Point(leftPanel.Location.X + leftPanel.Width + middleWidth, leftPanel.Location.Y);
            memberControl.BackColor = Color.FromArgb(236, 255, 255);
            // The initial member list comes from the bar info; their statuses are requested later,
            // in ChatBarForm_Load.
            memberControl.InitChatBarMembers(thisBarInfo.Members);
            memberControl.ChatServer = _mainForm.sendPacketToChatServer;
            // Choosing chat on a member opens a one-to-one window through ChatSingle; the
            // view-info event opens the member's info window through ViewInfo.
            memberControl.ChatEventHandler += new EventHandler(ChatSingle);
            memberControl.ViewInfoEventHandler += new EventHandler(ViewInfo);
            this.Controls.Add(memberControl);
            
            // With the designer sizes the width is 2 + 413 + 2 + 200 + 2 = 619, which exactly fits
            // leftPanel and the member list; this width also becomes the minimum, so the member
            // list cannot be squeezed.
            this.Size = new Size(leftPanel.Location.X + leftPanel.Width + middleWidth + membersControlWidth + middleWidth, this.Size.Height);
            this.MinimumSize = this.Size;
            // A left click on the send button sends; its drop part opens the send mode menu.
            buttonSend.EventHandleLeftClk  += new EventHandler(ButtonSend_Click);
            buttonSend.EventHandleRightClk += new EventHandler(SelectSendMethoud_Click);

            // Config values are optional: a missing key or an unparsable value keeps the defaults
            // of 30 items per page and send mode 1, and any exception while reading is ignored.
            try
            {
                ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
                int iniIntValue;
                short iniShortValue;
                if (int.TryParse(ini.IniReadValue("Config", "ItemsPerPage"), out iniIntValue))
                    itemsPerPage = iniIntValue;
                if (short.TryParse(ini.IniReadValue("HotKeySet", "SendMode"), out iniShortValue))
                    _sendMode = iniShortValue;
            }
            catch (Exception) { }
            // Marks the current send mode in the menu; it needs both the menu items and the value
            // read from the config.
            SetConMenuImg();

            // Gives each bar's window a distinct name, such as ChatBarForm42.
            this.Name = "ChatBarForm" + _chatBarInfo.BarId.ToString();

            
            // A bar without a face falls back to the default image, and the shared bar info object
            // itself is updated.
            if (_chatBarInfo.Face == null)
            {
                _chatBarInfo.Face = Common_s.DEFAULT_CHATBAR_HEAD_IMG;
            }
            // The head box is 55 by 55, so the face is scaled to a 49 by 49 bitmap, leaving a 3 px
            // frame on each side for the background image.
            Bitmap tmpbmp = new Bitmap(_chatBarInfo.Face, new Size(pb_UserHead.Width - 6, pb_UserHead.Height - 6));
            pb_UserHead.Image = tmpbmp;

            // Puts the caret in the input box so typing can start at once.
            crRichTextBox_input.Select();
            crRichTextBox_input.Focus();

            // Closing cancels the member status push that ChatBarForm_Load requests with flag 1.
            this.FormClosing += new FormClosingEventHandler(ChatBarForm_FormClosing);
        }


        /// <summary>
        /// Sends flag 0 for this bar to stop the server pushing member status; it runs on every
        /// close attempt, before FormClosed.
        /// </summary>
        void ChatBarForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _mainForm.sendPacketToChatServer.SendPacket_GetOrCancelPushBarMemberStatus(_chatBarInfo.BarId, 0);
        }
        
        /// <summary>
        /// 加载窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChatBarForm_Load(object sender, EventArgs e)
        {
            // Dragging the about label moves the form.
            Common_s.SetControlDrag(barAboutLabel, this);

            //状态栏长度
            barAboutLabel.Width = this.Width - pb_UserHead.Width - 80;
            // The about label follows the header label's colour; SetFormTitleForeColor later sets
            // both together.
            barAboutLabel.ForeColor = lable_buddyInfo.ForeColor;

            // The About text wins. Otherwise the tags are joined, each followed by a space, so
            // tags a and b give 'a b '. With neither, the label stays empty.
            if (_chatBarInfo != null)
            {
                if (!string.IsNullOrWhiteSpace(_chatBarInfo.About))
                {
                    barAboutLabel.Text = _chatBarInfo.About;
                }
                else
                {
                    if (_chatBarInfo.Tags != null && _chatBarInfo.Tags.Length > 0)
                    {
                        string str = string.Empty;
                        for (int i = 0; i < _chatBarInfo.Tags.Length; i++)
                        {
                            str += _chatBarInfo.Tags[i] + " ";
                        }
                        barAboutLabel.Text = str;
                    }
                }
            }
            
            // Re-anchors the close button 5 px left of the send button, the same rule
            // FreshFormSize applies.
            closeBtn.Location = new Point(buttonSend.Location.X - closeBtn.Width - 5, buttonSend.Location.Y);

            // Asks the server to start pushing member status for this bar, then requests the
            // current status of every listed member.
            _mainForm.sendPacketToChatServer.SendPacket_GetOrCancelPushBarMemberStatus(_chatBarInfo.BarId, 1);
            SendPacketToGetBarMembersStatus();

            // Empty areas of the bottom bar and the notice label also drag the window.
            Common_s.SetControlDrag(panelButtomControls, this);
            Common_s.SetControlDrag(labelNotice, this);
            SetFormTitleForeColor(Common_s.ChatFormTitleForeColor);

            //截图框图标
            imgHeadBkgNormal = TorraTixImage.getImage("\\image\\mainform\\headBkg_normal.png");
            imgHeadBkgMove = TorraTixImage.getImage("\\image\\mainform\\headBkg.png");
            // The face picker is built here, so the face button has no effect until Load has run.
            LoadFacesAndSetImgPopupCtrl();
        }

        #region 中间cell控件

        /// <summary>
        /// 初始化底部icon
        /// </summary>
        private void initCenterControls()
        {
            // construct takes normal, hover and pressed images plus a label; the chat button
            // additionally gets IsTurnDownIco false and is switched on with setOn.
            pictureBox_chat.construct(TorraTixImage.getImage("image/chat/icon/pic_chat.png"), TorraTixImage.getImage("image/chat/over/over_chat.png"), TorraTixImage.getImage("image/chat/down/down_chat.png"), "聊吧消息");
            //滚动条下拉
            pictureBox_chat.IsTurnDownIco = false;
            pictureBox_chat.setOn();

            btnPrintScreen.construct(TorraTixImage.getImage("image/chat/icon/pic_cut.png"), TorraTixImage.getImage("image/chat/over/over_cut.png"), TorraTixImage.getImage("image/chat/down/down_cut.png"), "屏幕截图:" + Common_s.DefaultCaptureScreenHotKeyString);
            // The screenshot, picture and face buttons raise image_Clicked, and each is routed to
            // its own handler.
            btnPrintScreen.image_Clicked +=new MouseEventHandler(PrintScreen_Click);
            pictureBox_pic.construct(TorraTixImage.getImage("image/chat/icon/pic_pic.png"), TorraTixImage.getImage("image/chat/over/over_pic.png"), TorraTixImage.getImage("image/chat/down/down_pic.png"), "发送图片");
            pictureBox_pic.image_Clicked += new MouseEventHandler(pictureBox_pic_Click);
            pbFaces.construct(TorraTixImage.getImage("image/chat/icon/pic_face.png"), TorraTixImage.getImage("image/chat/over/over_face.png"), TorraTixImage.getImage("image/chat/down/down_face.png"), "选择表情");
            pbFaces.image_Clicked += new MouseEventHandler(pictureBox_font_Click);
        }

        private void pictureBox_font_Click(object sender, MouseEventArgs e)
        {
            // Only the left button opens the face picker, and nothing happens before
            // ChatBarForm_Load has built it.
            if (e.Button != MouseButtons.Left) return;

            if (imgListPopup == null) return;
            // Converts the face button's position inside panelCenterContrls to screen coordinates;
            // the picker is placed 4 px to the right, with its bottom edge 82 px below that point.
            Point parPanelPoint = this.PointToScreen(new Point(panelCenterContrls.Left + pbFaces.Left, panelCenterContrls.Top + pbFaces.Top));
            imgListPopup.Show(parPanelPoint.X + 4, parPanelPoint.Y - imgListPopup.Height + 82);
        }

        /// <summary>
        /// 屏幕截图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintScreen_Click(object sender, MouseEventArgs e)
        {
            // The capture window is modal and is disposed after it closes; a capture reaches the
            // input box through InsertImageToRichTextBoxHandler.
            if (e.Button != MouseButtons.Left) return;
            PrintScreenForm pf = new PrintScreenForm();
            pf.SavePicToRichtextBox += new EventHandler(InsertImageToRichTextBoxHandler);
            pf.ShowDialog();
            pf.Dispose();
        }

        /// <summary>
        /// 委托处理截图窗口发来的截图对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InsertImageToRichTextBoxHandler(object sender, EventArgs e)
        {
            // The capture window passes the bitmap as the sender argument; a PNG copy goes onto
            // the clipboard in the Bitmap format before the image is inserted into the input box.
            Bitmap bmp = (Bitmap)sender;
            if (bmp != null)
            {
                //将图片复制到剪贴板
                MemoryStream mstream = new MemoryStream();
                bmp.Save(mstream, System.Drawing.Imaging.ImageFormat.Png);
                Clipboard.SetData(DataFormats.Bitmap, mstream);

                //将图片插入到re中
                crRichTextBox_input.InsertImage(bmp);
            }
        }

        /// <summary>
        /// 发送图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox_pic_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            OpenFileDialog o_dialog = new OpenFileDialog();
            o_dialog.Filter = "图片文件|*.BMP;*.JPG;*.PNG|" + "所有文件|*.* ";
            if (o_dialog.ShowDialog() == DialogResult.OK)
            {
                FileInfo fi = new FileInfo(o_dialog.FileName);
                // Files larger than Common_s.SendFileSize_Max are rejected with a tip before any
                // decoding.
                if (fi.Length > Common_s.SendFileSize_Max)
                {
                    VallaZaExceptionTipForm form = new VallaZaExceptionTipForm("所选图片超过2M,请重新选择。");
                    form.ShowDialog();
                    return;
                }

                Bitmap bp = (Bitmap)Bitmap.FromFile(o_dialog.FileName);
                //防止撑破气泡
                if (bp.Size.Width > 600)
                {
                    Bitmap bp_thumbnail = new Bitmap(bp, 600, 600 * bp.Size.Height / bp.Size.Width);
                    // The clipboard gets a copy of the inserted image that is not kept after the
                    // application exits.
                    Clipboard.SetDataObject(bp_thumbnail, false);
                    crRichTextBox_input.InsertImage(bp_thumbnail);
                    bp_thumbnail.Dispose();
                }
                else
                {
                    Clipboard.SetDataObject(bp, false);
                    crRichTextBox_input.InsertImage(bp);
                }

                // The source bitmap is disposed in both branches once it has been inserted.
                bp.Dispose();
            }

        }

        #endregion

        #region 刷新聊天记录代理
        /// <summary>
        /// 刷新聊天记录代理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void De_RefreshChatLogs(object sender, EventArgs e)
        {
            // Reads the page number, page count and message id from the pager that raised the
            // event; any failure, including a sender that is not a ChatFormPages, is swallowed.
            try
            {
                ChatFormPages cfp = sender as ChatFormPages;
                int pageNum = cfp.Currentpage;
                int totalPages = cfp.Totalpages;
                int msgId = cfp.MessageId;

                RefreshChatLogs(pageNum, totalPages, msgId);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 刷新聊天记录
        /// </summary>
        public void RefreshChatLogs(int pageNum, int totalPages, int msgId)
        {
            //解释当删除一个用户的所有聊天记录时当前页会是1页
            if (totalPages > 0)
            {
                // A page past the end, such as page 3 of 2 after deletions, is clamped to the last
                // page. With zero pages nothing is rendered and the page is not cleared.
                if (pageNum > totalPages)
                {
                    pageNum = totalPages;
                }

                // Empties the page before the slice is added.
                initHTML();

                // The last page takes the remainder, starting at index 0 of logList. For example,
                // 65 records at 30 per page make 3 pages with mod 5: page 3 covers indices 0 to 4,
                // page 2 covers 5 to 34, and page 1 covers 35 to 64.
                int mod = logList.Count % itemsPerPage;
                int starNum = 0;
                int endNum = logList.Count - 1;
                if (pageNum == totalPages)//最后一页
                {
                    if (mod == 0)
                    {
                        endNum = itemsPerPage - 1;
                    }
                    else
                    {
                        endNum = mod - 1;
                    }
                }
                else //其他页
                {
                    starNum = (mod) + (totalPages - pageNum - 1) * itemsPerPage;
                    endNum = starNum + itemsPerPage - 1;
                }
                // The slice is added from its highest index down to its lowest, with one addJSnode
                // call per record.
                for (int i = endNum; i >= starNum; i--)
                {
                    ChatBarChatLog cs = logList[i] as ChatBarChatLog;
                    AddChatLogToWebBroswer(chatLogWebBroswer, cs);
                }
            }
        }

        /// <summary>
        /// 添加聊天记录到web
        /// </summary>
        /// <param name="webBrowser1"></param>
        /// <param name="cs"></param>
        private void AddChatLogToWebBroswer(WebBrowser webBrowser1, ChatBarChatLog cs)
        {
            // Renders one record as HTML, adds it to the page with its id and day, then scrolls to
            // the bottom.
            string sender = cs.SenderNickname;
            // SendTime is a long that Common_s converts to a DateTime; the day string and the time
            // of day are sent separately.
            string date = Common_s.GetDateTimeILong(cs.SendTime).ToString("yyyy-MM-dd");
            string time = Common_s.GetDateTimeILong(cs.SendTime).ToString("HH:mm:ss");
            string msg = "";
            string id = "";
            id = cs.ChatLogId.ToString();
            // Content that parses into a non-empty table is rendered by chatconvert as HTML;
            // otherwise the raw content is HTML-encoded and each newline becomes <br>.
            if (sender == "我")
            {
                Hashtable msght = chatconvert.getHtFromContent(cs.Content);
                if (msght != null && msght.Count > 0)
                {
                    msg = chatconvert.getMsgByHt(msght);
                }
                else
                {
                    msg = System.Net.WebUtility.HtmlEncode(cs.Content).Replace("\n", "<br>");
                }
            }
            else
            {
                Hashtable msght = chatconvert.getHtFromContent(cs.Content);
                if (msght != null && msght.Count > 0)
                {
                    msg = chatconvert.getMsgByHt(msght);
                }
                else
                {
                    msg = System.Net.WebUtility.HtmlEncode(cs.Content).Replace("\n", "<br>");
                }
            }
            // Sender name and time are HTML-encoded here, while msg goes in as already-built HTML;
            // the script receives the id, the markup from getTrPackage and the date.
            webBrowser1.Document.InvokeScript("addJSnode", new object[] { id, getTrPackage(System.Net.WebUtility.HtmlEncode(sender), System.Net.WebUtility.HtmlEncode(time), msg), date });
            // Scrolls to the full scroll height so the newest node is visible.
            Rectangle rect = webBrowser1.Document.Body.ScrollRectangle;
            webBrowser1.Document.Window.ScrollTo(0, rect.Height);
        }

        /// <summary>
        /// Wraps name, time and body in three divs with the nameSty, timeSty and bodySty classes;
        /// nothing is encoded here, so callers pass an already encoded name and time.
        /// </summary>
        public string getTrPackage(string name, string time, string body)
        {
            string html = "";

            html += "<div class=\"nameSty\">  &nbsp;";
            html += name;
            html += "</div> ";
            html += "<div class=\"timeSty\">";
            html += time;
            html += "</div> ";
            html += " <br> <div name=\"body\" class=\"bodySty\">";
            html += body;
            html += "</div>";
            return html;
        }
        #endregion

        #region 发送
        
        private void ButtonSend_Click(object sender, EventArgs e)
        {
            ChatForm.SENDFILE_INFO sendFile = new ChatForm.SENDFILE_INFO();

            byte isIncludeImage = (byte)0;
            // The input box is turned into a message table; the converter sets isIncludeImage
            // through ref, and the value is later forwarded with the packet.
            Hashtable sendht = chatconvert.getObjectHtFromRichTextBox(crRichTextBox_input, sendFile, ref isIncludeImage);

            byte[] bytesToSend = null;
            try
            {
                // A null byte array means there is nothing to send, and the method returns without
                // a tip; content larger than SendFileSize_Max is refused with a tip and the input
                // is kept.
                bytesToSend = chatconvert.getBytesFromHtToSend(sendht);
                if (bytesToSend == null)
                {
                    return;
                }
                if (bytesToSend.Length > Common_s.SendFileSize_Max)
                {
                    VallaZaExceptionTipForm form = new VallaZaExceptionTipForm("发送内容超过2M,请重新输入发送内容。");
                    form.ShowDialog();
                    return;
                }
            }
            catch (Exception ee)
            {
                // An exception with the message errorPath drops the send silently; any other
                // failure shows a retry tip. Either way bytesToSend ends up null and the method
                // only refocuses the input.
                if (ee.Message == "errorPath")
                {
                    bytesToSend = null;
                }
                else
                {
                    bytesToSend = null;
                    VallaZaExceptionTipForm form = new VallaZaExceptionTipForm("消息发送失败，请重试。");
                    form.ShowDialog();
                }
            }

            bool result = true;
            if (bytesToSend != null)
            {

                // packetMsgToSend returns false when the chat server is not connected; then
                // nothing is saved, echoed or cleared, so the typed text stays in the box.
                result = packetMsgToSend(bytesToSend, isIncludeImage);
            }
            else
            {
                crRichTextBox_input.Focus();
                return;
            }

            if (result)
            {
                // After a send, the message is stored as self-sent with the current time; its
                // sender name is the same literal that AddChatLogToWebBroswer compares against.
                ChatBarChatLog csToSave = new ChatBarChatLog();

                csToSave.BarId = barID;
                // Stored content is the string form of the sent table; the history view later
                // parses it back with getHtFromContent.
                csToSave.Content = chatconvert.getStrFromHt(sendht, true);
                csToSave.SenderId = Common_s.CurrUserId;
                csToSave.SenderNickname = "我";
                csToSave.IsSelfSend = true;
                csToSave.SendTime = Common_s.ConvertDateTimeILong(System.DateTime.Now);
                dbop.SaveLogService(csToSave);
                // The input is cleared only after the save; the echo below is built from sendht,
                // not from the box.
                crRichTextBox_input.Clear();


                DateTime time = Common_s.GetDateTimeILong(csToSave.SendTime);
                // The title is the sender, then the first month-day format of the time (pattern
                // M), then its long time string, the same shape ThreadDispatchBarMeassage uses.
                string title = "我" + " " + time.GetDateTimeFormats('M')[0].ToString() + " " + time.ToLongTimeString();
                AppendTitleTextToRichTextBox(title, Common_s.COLOR_MY_BODYINFO, Common_s.FONT_BODYINFO);
                AppendBodyTextToRichTextBox(sendht, Common_s.COLOR_MSGBODY, Common_s.FONT_MSGBODY, true);
            }

            crRichTextBox_input.Focus();
        }

        /// <summary>
        /// 设置包为发送状态
        /// </summary>
        /// <returns></returns>
        private bool packetMsgToSend(byte[] bytesToSend, byte isIncludeImage)
        {
            // Returns true once the packet has been handed to SendPacket_SendBarMessage while the
            // connection flag is set; no delivery confirmation is awaited here.
            bool sendResult = false;
            if (_mainForm.sendPacketToChatServer.IsChatServerConnect)
            {
                long sendTime = Common_s.ConvertDateTimeILong(System.DateTime.Now);
                _mainForm.sendPacketToChatServer.SendPacket_SendBarMessage(_chatBarInfo.BarId, Common_s.CurrUserId, isIncludeImage, bytesToSend, sendTime);
                sendResult = true;
            }

            return sendResult;
        }

        #endregion

        #region 接收

        /// <summary>
        /// Entry point for incoming bar messages from a non-UI thread. It re-enters itself on the
        /// UI thread via Invoke, decodes the bytes, saves a received log and appends its title and
        /// body to the record pane.
        /// </summary>
        public void ThreadDispatchBarMeassage(int sendUserID, byte[] contents, ChatBarMemberInfo memInfo, string time = null)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callDispatchBarMeassage(ThreadDispatchBarMeassage), new object[] { sendUserID, contents, memInfo, time });
                return;
            }

            Hashtable rechashtable = chatconvert.getHtfromBytes(contents, false);
            ChatBarChatLog csToSave = new ChatBarChatLog();

            csToSave.BarId = barID;
            csToSave.Content = chatconvert.getStrFromHt(rechashtable, true);
            csToSave.SenderId = sendUserID;
            // The display name prefers NameInPhone, then NickName, else '-', and is stored
            // together with the id; for example '-(42)' when member info is missing.
            string name = "-";
            if (memInfo != null)
            {
                if (!string.IsNullOrWhiteSpace(memInfo.NameInPhone))
                {
                    name = memInfo.NameInPhone;
                }
                else if (!string.IsNullOrWhiteSpace(memInfo.NickName))
                {
                    name = memInfo.NickName;
                }
            }

            csToSave.SenderNickname = name + "(" + sendUserID.ToString() + ")";
            csToSave.IsSelfSend = false;
            // Defaults to the local receive time; a server time string overrides it.
            csToSave.SendTime = Common_s.ConvertDateTimeILong(System.DateTime.Now);
            if (time != null)
            {
                try
                {
                    // time holds whole seconds; it becomes milliseconds plus the whole hours of
                    // the local offset. For time 1000 in a +8 hour zone: 1000*1000 + 8*3600000 =
                    // 29,800,000. Only the Hours part of the offset is used, and a string that
                    // fails to parse keeps the local time.
                    int hourOffset = TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).Hours;
                    long serTime = (long.Parse(time)) * 1000 + hourOffset * 60 * 60 * 1000;
                    csToSave.SendTime = serTime;
                }
                catch { }
            }
            
            // Saved to local history with IsSelfSend false before the message is shown.
            dbop.SaveLogService(csToSave);

            DateTime time2 = Common_s.GetDateTimeILong(csToSave.SendTime);
            string title = csToSave.SenderNickname + " " + time2.GetDateTimeFormats('M')[0].ToString() + " " + time2.ToLongTimeString();
            AppendTitleTextToRichTextBox(title, Common_s.COLOR_FRIEND_BODYINFO, Common_s.FONT_BODYINFO);
            AppendBodyTextToRichTextBox(rechashtable, Common_s.COLOR_MSGBODY, Common_s.FONT_MSGBODY, true);
        }

        #endregion

        #region 将聊天记录记录在窗口上面的代理
        /// <summary>
        /// 处理聊天记录的显示状态
        /// </summary>
        /// <param name="isThisthread"></param>
        /// <param name="msg"></param>
        /// <param name="issave"></param>
        public void showChatLog(Boolean isThisthread, ChatRecordStruct msg, Boolean issave)
        {
            // Formats a title and sets local flags from the record; the only changes it leaves
            // behind are on msg itself.
            bool imsg = false;
            string title = "";
            DateTime time = Common_s.GetDateTimeILong(msg.SendTime);
            title = msg.SenderName + " " + time.GetDateTimeFormats('M')[0].ToString() + " " + time.ToLongTimeString();

            if (isThisthread)//这个窗口的聊天记录(自己正在发送的消息)
            {
                if (msg.MsgType == 0)
                {
                    imsg = false;//自己发送的最近的聊天记录
                }
                else
                {
                    imsg = true;//自己正要发送的消息
                }

                if (issave) { }
                else
                {
                }
                if (msg.Isreceived == 1)
                {
                }
                else
                {
                }
                // For a record belonging to this window, the content table is cleared and the
                // reference dropped.
                msg.Contentht.Clear();
                msg.Contentht = null;
            }
            else//其他窗口的消息
            {
                if (msg.MsgType == 1)
                {
                    imsg = true;//别人发送过来的消息
                    // For a type 1 record from another window whose ReceiverPhonenumber equals
                    // this literal string, Isreceived is reset to 0.
                    if (msg.ReceiverPhonenumber == "this.contraryPnumber")//回复别人之前的消息，将receiverPhonenumber改为自己的电话号码
                    {
                        msg.Isreceived = 0;
                    }
                }
                else
                {
                    imsg = false;//自己发送的链表
                    if (issave) { }
                    else
                    {
                    }
                }
                if (msg.ErrorInfo != null)//这条消息出错了
                {
                }
                else
                {
                    if (msg.Isreceived == 1)
                    {
                       
                    }
                    else
                    {
                    }
                }
            }
        }

        #region ---------------------------------线程操作中---------------------
        /// <summary>
        /// Marshals to the UI thread before touching the record pane; issms and isbodyinfo travel
        /// with the call, but only source, colour and font reach AppendTitleTextToRichTextBox.
        /// </summary>
        public void ThreadAppendTitleTextToRichTextBox(string source, Color color, Font f, bool issms, bool isbodyinfo)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new deappendMsgText(ThreadAppendTitleTextToRichTextBox), new object[] { source, color, f, issms, isbodyinfo });
                return;
            }
            AppendTitleTextToRichTextBox(source, color, f);
        }

        /// <summary>
        /// Marshals to the UI thread; of the extra flags only isSend is passed on to
        /// AppendBodyTextToRichTextBox.
        /// </summary>
        public void ThreadAppendBodyTextToRichTextBox(Hashtable source, Color color, Font f, bool issms, bool isbodyinfo, bool isSend)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new deappendMsgTextht(ThreadAppendBodyTextToRichTextBox), new object[] { source, color, f, issms, isbodyinfo, isSend});
                return;
            }
            AppendBodyTextToRichTextBox(source, color, f, isSend);
        }
        #endregion

        /// <summary>
        /// 添加聊天记录到RichTextBox里
        /// </summary>
        /// <param name="titleText"></param>
        /// <param name="color"></param>
        /// <param name="f"></param>
        private void AppendTitleTextToRichTextBox(string titleText, Color color, Font f)
        {
            // Selecting at the end sets the colour, font and zero indent for the text appended
            // next; the caret then moves to the new end and is scrolled into view.
            crRichTextBox_chatRec.Select(crRichTextBox_chatRec.Text.Length, titleText.Length);
            crRichTextBox_chatRec.SelectionIndent = 0;
            crRichTextBox_chatRec.SelectionColor = color;
            crRichTextBox_chatRec.SelectionFont = f;
            crRichTextBox_chatRec.AppendText(titleText + Environment.NewLine);
            crRichTextBox_chatRec.Update();
            crRichTextBox_chatRec.Select(crRichTextBox_chatRec.Text.Length, 0);
            crRichTextBox_chatRec.ScrollToCaret();
        }


        private void AppendBodyTextToRichTextBox(Hashtable sourceht, Color color, Font f, bool isSend)
        {
            // Body rendering is left entirely to chatconvert.InsertMsgByHt, which gets the colour,
            // the font and the send direction.
            chatconvert.InsertMsgByHt(crRichTextBox_chatRec, sourceht, color, f, isSend);
        }
        #endregion

        /// <summary>
        /// 发送右键菜单
        /// </summary>
        private void SelectSendMethoud_Click(object sender, EventArgs e)
        {
            if (_sendBtnOptionConMenu != null)
            {
                // Opens the send mode menu under the drop part of the send button: x is the button
                // width minus DropWidth, and y is its bottom edge.
                _sendBtnOptionConMenu.Show(buttonSend, new Point(buttonSend.Width - buttonSend.DropWidth, buttonSend.Height));
            }
        }

        private void ChatBarForm_SizeChanged(object sender, EventArgs e)
        {
            // Every resize recomputes the whole layout.
            FreshFormSize();
        }

        private void FreshFormSize()
        {
            //左侧面板
            if (isShowLog)
            {
                // The visible right-hand panel keeps its width and leftPanel takes the rest.
                // Without history at 619 px: 619 - 200 - 2 - 2 - 2 = 413 px wide, and the height
                // is the form height minus its top of 81 minus bottomHeight.
                leftPanel.Size = new Size(this.Size.Width - chatLogControl.Size.Width - leftWidth - middleWidth - rightWidth, this.Height - leftPanel.Location.Y - bottomHeight);
            }
            else
            {
                leftPanel.Size = new System.Drawing.Size(this.Size.Width - memberControl.Size.Width - leftWidth - middleWidth - rightWidth, this.Height - leftPanel.Location.Y - bottomHeight);
            }

            // The record pane ends centerControlToBottom plus 8 px above leftPanel's bottom,
            // leaving room for the toolbar, the input and the bottom bar.
            crRichTextBox_chatRec.Size = new Size(leftPanel.Size.Width - crRichTextBox_chatRec.Location.X - 5, leftPanel.Size.Height - centerControlToBottom - 5 - 3);

            // The toolbar sits centerControlToBottom (143) above leftPanel's bottom and spans its
            // width; chatLogButton stays 5 px from the right edge.
            panelCenterContrls.Location = new Point(panelCenterContrls.Location.X, leftPanel.Height - centerControlToBottom);
            panelCenterContrls.Size = new Size(leftPanel.Width, panelCenterContrls.Size.Height);
            chatLogButton.Location = new Point(leftPanel.Width - chatLogButton.Size.Width - 5, chatLogButton.Location.Y);

            // The input starts 5 px below the toolbar; for a 436 px leftPanel that is 436 - 143 +
            // 30 + 5 = 328.
            crRichTextBox_input.Location = new Point(crRichTextBox_input.Location.X, leftPanel.Height - centerControlToBottom + panelCenterContrls.Height + 5);
            crRichTextBox_input.Size = new Size(leftPanel.Width - crRichTextBox_input.Location.X - 5, crRichTextBox_input.Height);

            // The bottom bar sits 2 px above leftPanel's bottom; the send and close buttons are
            // right-aligned with 5 px gaps.
            panelButtomControls.Location = new Point(panelButtomControls.Location.X, leftPanel.Size.Height - panelButtomControls.Height - 2);
            panelButtomControls.Size = new Size(leftPanel.Width - panelButtomControls.Location.X, panelButtomControls.Size.Height);
            buttonSend.Location = new Point(leftPanel.Width - buttonSend.Size.Width - 5, buttonSend.Location.Y);
            closeBtn.Location = new Point(buttonSend.Location.X - closeBtn.Width - 5, buttonSend.Location.Y);

            // Only the visible right-hand panel is moved and resized; the history area leaves 40
            // px at the bottom for the pager.
            if (isShowLog)
            {
                pnlChatLogLeft.Height = chatLogControl.Height;
                chatLogControl.Location = new Point(leftPanel.Location.X + leftPanel.Width + middleWidth, leftPanel.Location.Y);
                chatLogControl.Size = new Size(chatLogControl.Size.Width, leftPanel.Height);
                chatLogWebBroswer.Size = new Size(chatLogControl.Size.Width - chatLogWebBroswer.Location.X, chatLogControl.Height - 40);
                panelLogButtom.Location = new Point(3, chatLogControl.Height - 40);
            }
            else
            {
                memberControl.Size = new Size(membersControlWidth, leftPanel.Height);
                memberControl.Location = new Point(leftPanel.Location.X + leftPanel.Width + middleWidth, leftPanel.Location.Y);
            }

            // The about label width tracks the form: its width minus the 55 px head minus 80.
            barAboutLabel.Width = this.Width - pb_UserHead.Width - 80;
        }

        #region 聊天记录按钮格式更新操作

        private void ChatLogPb_MouseLeave(object sender, EventArgs e)
        {
            // Chat log button images: normal on leave, hover on move, pressed on a left mouse
            // down.
            chatLogButton.Image = _imgChatLog;
        }

        private void ChatLogPb_MouseMove(object sender, MouseEventArgs e)
        {
            chatLogButton.Image = _imgChatLogMove;
        }

        private void ChatLogPb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                chatLogButton.Image = _imgChatLogDown;
            }
        }

        #endregion

        #region 聊天记录操作

        /// <summary>
        /// Toggles between the member list and the history panel. The form width changes by the
        /// width difference of the two (300 - 200 = 100 px with designer sizes), and MinimumSize
        /// changes by the same amount. Right clicks are ignored, and a click on pnlChatLogLeft also
        /// lands here.
        /// </summary>
        private void ChatLogButton_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) return;

            //拉出聊天记录                               
            if (this.chatLogControl.Visible == false)
            {
                SuspendLayout();//关闭自动伸缩
                
                isShowLog = true;

                memberControl.Visible = false;
                this.chatLogControl.Visible = true;

                // The form grows by the difference when the result stays under MaximumSize.Width,
                // for example 619 to 719 when the maximum is wider; otherwise it takes
                // MaximumSize.Width and the layout is redone explicitly.
                if (this.Width - memberControl.Width + chatLogControl.Width < MaximumSize.Width)
                {
                    this.Width = this.Width - memberControl.Width + chatLogControl.Width;
                }
                else
                {
                    this.Size = new Size(MaximumSize.Width, this.Height);
                    FreshFormSize();
                }

                // The minimum rises by the same difference, so the history panel cannot be
                // squeezed.
                MinimumSize = new Size(MinimumSize.Width - memberControl.Width + chatLogControl.Width, this.MinimumSize.Height);

                //clear原先聊天记录
                initHTML();

                ResumeLayout();//开启自动伸缩

                // History is reloaded from the database each time the panel opens, so logList
                // reflects the latest stored records.
                initeChatLogView();//加载聊天记录
                chatLogControl.Visible = true;
            }
            //隐藏
            else
            {
                isShowLog = false;
                this.chatLogControl.Visible = false;
                this.memberControl.Visible = true;
                // The minimum is lowered before the form narrows; in the other order, the narrower
                // width would be held at the old minimum.
                this.MinimumSize = new Size(MinimumSize.Width + memberControl.Width - chatLogControl.Width, this.MinimumSize.Height);
                if (this.Width - memberControl.Width + chatLogControl.Width < MaximumSize.Width)
                {
                    this.Width = this.Width - chatLogControl.Width + memberControl.Width;
                }
                else
                {
                    this.Size = new Size(MaximumSize.Width, this.Height);
                    FreshFormSize();
                }
            }
        }

        public void initHTML()
        {
            // Empties the history page through its removeAllNode script; RefreshChatLogs calls
            // this before rendering each page.
            chatLogWebBroswer.Document.InvokeScript("removeAllNode", new object[] { "C#访问JavaScript脚本" });
        }

        private void initeChatLogView()
        {
            // Removing the handler before adding it keeps exactly one ContextMenuShowing handler,
            // however often the panel is reopened.
            chatLogWebBroswer.Document.ContextMenuShowing -= new HtmlElementEventHandler(Document_ContextMenuShowing);
            chatLogWebBroswer.Document.ContextMenuShowing += new HtmlElementEventHandler(Document_ContextMenuShowing);
            // A null result from the store is paged as an empty list, but logList itself stays
            // null in that case.
            logList = new ArrayList();
            logList = dbop.GetAllChatLogService(barID.ToString());
            if (logList != null)
            {
                PaginationList(logList);
            }
            else
            {
                PaginationList(new ArrayList());
            }

        }

        private void PaginationList(ArrayList all_loglist)
        {
            // The page count is a ceiling division: 65 records at 30 per page give 2 with a
            // remainder, so 3. The pager is then set to the last page and asked to go there; its
            // refresh callback is De_RefreshChatLogs.
            int totalpages = all_loglist.Count / itemsPerPage;
            if (all_loglist.Count % itemsPerPage > 0)
            {
                totalpages++;
            }
            chatFormPages1.Totalpages = totalpages;
            chatFormPages1.Currentpage = totalpages;
            chatFormPages1.gotoPage(chatFormPages1.Currentpage);
        }

        /// <summary>
        /// 图文聊天记录初始化显示
        /// </summary>
        public void InitChatLogWebBroswer()
        {
            // index.html has to sit in the application folder; setting ObjectForScripting lets its
            // scripts call the public callFrom and callToLoad methods.
            string path = Application.StartupPath;//获取程序的所在路径
            chatLogWebBroswer.Url = new Uri(path + @"\index.html", UriKind.Absolute);
            chatLogWebBroswer.ObjectForScripting = this;
        }

        private void Document_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            // Suppresses the browser's own menu, keeps the event for its mouse position, and runs
            // the page script cCallToCheckID.
            e.ReturnValue = false;
            _ee = e;
            chatLogWebBroswer.Document.InvokeScript("cCallToCheckID");
        }

        /// <summary>
        /// js里通过document.parentWindow.window.external.callFromJSCheck（obj）方法调用
        /// </summary>
        /// <param name="id"></param>
        public void callFromJSCheck(string id)
        {
            //在javaScript中可以用窗口的external对象的函数来调用带剪辑板的常见菜单功能,js的document对象没有该方法和属性，因此会调用失败
            if (!id.Equals("0"))
            {
                // An id of 0 shows no menu. Otherwise the record is looked up in logList by
                // numeric id, its content is reduced to text by getFwMsgByHt when it parses, and a
                // fresh delete menu is built.
                contextMenuStripCheckID = id;
                //获取复制的内容
                string _msg = "";
                ChatBarChatLog cs = getChatRecordStructByJSID(contextMenuStripCheckID);
                Hashtable msght = chatconvert.getHtFromContent(cs.Content);
                if (msght != null && msght.Count > 0)
                {
                    _msg = chatconvert.getFwMsgByHt(msght);
                }
                else
                {
                    _msg = cs.Content;
                }

                _contextMenuStrip2 = CreateSysMenus();

                // Without a local connection, the forward and number items are disabled; with one,
                // numbers found in the text become a submenu. Both helpers accept a missing item:
                // addExtractNumItemSubMenu returns on null, and OnlineWithoutMobileMode_Handle
                // checks each lookup.
                if (!_mainForm.IsLocalConnect_)
                {
                    OnlineWithoutMobileMode_Handle();
                }
                else
                {
                    VallaZaToolStripMenuItem rtMenu2 = Common_s.GetCorrespondingMenuItem(_contextMenuStrip2, "extractNumChatLog");
                    addExtractNumItemSubMenu(rtMenu2, _msg);
                }

                // Shown at the mouse position saved by Document_ContextMenuShowing.
                _contextMenuStrip2.Show(chatLogWebBroswer, _ee.ClientMousePosition);
            }
        }

        /// <summary>
        /// js里通过document.parentWindow.window.external.callToLoad()方法调用
        /// </summary>
        public int callToLoad()
        {
            // Moves the pager one page back toward page 1; with several pages it re-requests page
            // 1 when already there. It returns 0 to the script in every case.
            int currentpage = chatFormPages1.Currentpage;
            int totalpage = chatFormPages1.Totalpages;

            if (currentpage == 1 && totalpage == 1)
            {
            }
            else if (currentpage == 1 && totalpage > 1)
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
        /// js里通过document.parentWindow.window.external.callFromJS的方法调用
        /// </summary>
        /// <param name="id"></param>
        public int callFromJS(string id)
        {
            //首先去数据库删除该记录
            ChatBarChatLog csr = null;
            // The record is read before it is deleted, because its content is still needed below
            // to find the image files to remove; int.Parse requires a numeric id.
            csr = dbop.GetLogByLogIdService(barID.ToString(), int.Parse(id));
            dbop.DeleteLogByLogIdService(barID.ToString(), int.Parse(id));

            //去chatFormlist的chatrecord找到并删除记录
            ChatBarChatLog rcs = getChatRecordStructByJSID(id);
            // logList is searched for the same id; a record that is not in the loaded list is
            // simply not removed from it.
            if (rcs != null)
            {
                logList.Remove(rcs);
            }

            //javaScript中每一聊天记录对应一节点，点击删除按钮删除节点
            chatLogWebBroswer.Document.InvokeScript("removeJSnode", new object[] { id });

            //删除聊天记录文件聊天自动截图
            if (csr != null)
            {
                // The parsed table is walked with keys 0 to Count-1. Entries of type 2 name image
                // files under StartupPath plus chatimgpath; each is deleted if present, and IO
                // errors are ignored.
                Hashtable msght = chatconvert.getHtFromContent(csr.Content);
                for (int i = 0; i < msght.Count; i++)
                {
                    S_inputMsg sis = msght[i] as S_inputMsg;

                    if (sis.type == 2)//image file
                    {
                        string appPath = Application.StartupPath;
                        string pics = appPath + Common_s.chatimgpath + sis.filename;
                        try
                        {
                            if (File.Exists(pics))
                            {
                                File.Delete(pics);
                            }
                        }
                        catch { }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// js里通过document.parentWindow.window.external.callFromJSwhenDoubleClickTR(obj, obj)方法调用
        /// 双击聊天记录tr内容
        /// </summary>
        /// <param name="trBody"></param>
        /// <param name="thisId"></param>
        /// <returns></returns>
        public int callFromJSwhenDoubleClickTR(string trBody, string thisId)
        {
            // callToClickImage is set by callFromJSwhenDoubleClickImage. When it is set, this row
            // double-click is consumed and the flag reset, so saving an image does not also copy
            // the row into the input.
            if (!callToClickImage)
            {
                callToClickImage = false;
                if (trBody != null && !trBody.Equals(""))
                {
                    // A row with an image is copied by reloading its record from the database and
                    // inserting the full content into the input; ids containing MSG are skipped,
                    // and any failure is ignored.
                    if (trBody.IndexOf("<IMG ondblclick") >= 0)
                    {

                        try
                        {
                            ChatBarChatLog csr = null;
                            if (thisId.IndexOf("MSG") >= 0)
                            {
                            }
                            else
                            {
                                csr = dbop.GetLogByLogIdService(barID.ToString(), int.Parse(thisId));
                                Hashtable msght = chatconvert.getHtFromContent(csr.Content);
                                chatconvert.InsertMsgByHt(crRichTextBox_input, msght);
                            }

                        }
                        catch { }


                        return 0;
                    }

                    // A plain row is turned back into text: <br> in either case becomes a newline,
                    // and &lt; and &gt; are unescaped, so a&lt;b<br>c becomes a<b, a newline, then
                    // c. Other entities stay as they are.
                    trBody = trBody.Replace("<br>", "\n");
                    trBody = trBody.Replace("<BR>", "\n");
                    trBody = trBody.Replace("&lt;", "<");
                    trBody = trBody.Replace("&gt;", ">");
                    crRichTextBox_input.AppendText(trBody);
                }
            }
            else { callToClickImage = false; }
            return 0;
        }

        /// <summary>
        /// js里通过document.parentWindow.window.external.callFromJSwhenDoubleClickImage(obj)方法调用
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        public int callFromJSwhenDoubleClickImage(string imagePath)
        {
            // Marks the next row double-click as belonging to this image.
            callToClickImage = true;
            // Each '*' in the path from the page becomes a backslash again before loading.
            imagePath = imagePath.Replace("*", "\\");
            Image img = Image.FromFile(imagePath);
            string filePath = GetSaveFilePath("聊天记录图片", ".png", "");
            // An empty path means the save dialog was cancelled, and nothing is written; the
            // loaded image is disposed either way.
            if (!filePath.Equals(""))
            {
                img.Save(filePath);
            }
            img.Dispose();
            return 0;
        }

        /// <summary>
        /// 获取图片保存路径
        /// </summary>
        /// <param name="defaFileName"></param>
        /// <param name="ext"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static string GetSaveFilePath(string defaFileName, string ext, string filter)
        {
            // Returns the chosen file name, or an empty string on cancel. The PNG filter is always
            // offered, and a non-empty filter argument is placed in front of it.
            string fill = "png图片|*.png";
            string returnstr = string.Empty;

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = ext;
            sfd.FileName = defaFileName;
            sfd.Filter = fill;//设置保存的为*.png格式
            if (filter != string.Empty) sfd.Filter = filter + "|" + fill;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                returnstr = sfd.FileName;
                sfd.RestoreDirectory = false;
                sfd = null;
            }
            return returnstr;
        }

        /// <summary>
        /// js里通过document.parentWindow.window.external.callFromJSwhenDoubleClick(obj)方法调用
        /// </summary>
        /// <param name="id"></param>
        public int callFromJSwhenDoubleClick(string id)
        {
            return 0;
        }

        /// <summary>
        /// 根据Div的ID获取对应的聊天记录
        /// </summary>
        /// <param name="contextMenuStripCheckID"></param>
        /// <returns></returns>
        private ChatBarChatLog getChatRecordStructByJSID(string contextMenuStripCheckID)
        {
            // Linear search of logList by ChatLogId, parsing the id string on each comparison;
            // returns null when no record matches.
            ChatBarChatLog csr = null;
            for (int i = 0; i < logList.Count; i++)
            {
                ChatBarChatLog rcs = logList[i] as ChatBarChatLog;//找到对应的聊天记录
                if (rcs.ChatLogId == int.Parse(contextMenuStripCheckID))
                {
                    csr = rcs;
                    break;
                }
            }
            return csr;
        }

        /// <summary>
        /// 为右键菜单添加项
        /// </summary>
        /// <param name="itemSender"></param>
        /// <param name="_msg"></param>
        private void addExtractNumItemSubMenu(VallaZaToolStripMenuItem itemSender, string _msg)
        {
            // A null item or text does nothing. With no numbers found the item is disabled;
            // otherwise each number becomes a submenu entry that dials it, and the submenu opens
            // on hover.
            if (itemSender == null || _msg == null)
            {
                return;
            }

            VallaZaContextMenu subContextMenus = new VallaZaContextMenu();

            List<string> numberList = Common_s.getNumbersInStr(_msg);

            if (!(numberList.Count > 0))
            {
                itemSender.Enabled = false;
                return;
            }
            itemSender.Enabled = true;
            if (!(numberList.Count < 1))
            {
                for (int i = 0; i < numberList.Count; i++)
                {
                    VallaZaToolStripMenuItem menuItem = new VallaZaToolStripMenuItem();
                    menuItem.Text = numberList[i];
                    menuItem.Click += new EventHandler(getNumber_Click);
                    subContextMenus.Items.Add(menuItem);
                }

                itemSender.DropDown = subContextMenus;
                itemSender.EventHandlerMouseEnter += new EventHandler(menuItemMouseEnter);
            }

        }

        /// <summary>
        /// 点击新建从右键菜单复制的号码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void getNumber_Click(object sender, EventArgs e)
        {
            // The menu text is normalised by parsePhoneNumFromString; an empty result shows a tip
            // instead of dialling.
            string rightNum = Common_s.parsePhoneNumFromString((sender as VallaZaToolStripMenuItem).Text);
            if (string.IsNullOrWhiteSpace(rightNum))
            {
                VallaZaExceptionTipForm e2 = new VallaZaExceptionTipForm("号码格式不正确，无法拨号");
                e2.ShowDialog();
                return;
            }

            // The dial request goes to the phone through the mobile server sender; the prompt
            // appears only when that send reports success.
            if (this._mainForm.sendPacketToMobileServer.sendCall_androidPacket(rightNum))
            {
                this._mainForm.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
            }

        }

        /// <summary>
        /// 菜单项鼠标进入时下拉菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemMouseEnter(object sender, EventArgs e)
        {
            // Opens the number submenu as soon as the pointer enters the item.
            VallaZaToolStripMenuItem rtMenu = (VallaZaToolStripMenuItem)sender;
            rtMenu.ShowDropDown();
        }

        private void pnlChatLogLeft_MouseLeave(object sender, EventArgs e)
        {
            // The left strip shows the collapse image only while the pointer is over it; clicking
            // it toggles the history panel like the log button.
            pnlChatLogLeft.BackgroundImage = null;
        }

        private void pnlChatLogLeft_MouseMove(object sender, MouseEventArgs e)
        {
            pnlChatLogLeft.BackgroundImage = _imgContract;
        }

        private void pnlChatLogLeft_MouseClick(object sender, MouseEventArgs e)
        {
            ChatLogButton_MouseClick(sender, e);
        }

        #endregion

        /// <summary>
        /// 创建发送操作右菜单
        /// </summary>
        private void CreateSendOptionConMenu()
        {
            // The items are named opItem_Enter and opItem_CtrlEnter; SetConMenuImg, SetSendMode
            // and both click handlers find them by these names.
            if (_sendBtnOptionConMenu == null)
            {
                _sendBtnOptionConMenu = new VallaZaContextMenu();
            }

            VallaZaToolStripMenuItem VallaZaToolStripMenuItem1 = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem1.Text = "按Enter键发送消息";
            VallaZaToolStripMenuItem1.Name = "opItem_Enter";
            VallaZaToolStripMenuItem1.Click += new EventHandler(this.sendmodel_enter_Click);

            VallaZaToolStripMenuItem VallaZaToolStripMenuItem2 = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem2.Text = "按Ctrl+Enter键发送消息";
            VallaZaToolStripMenuItem2.Name = "opItem_CtrlEnter";
            VallaZaToolStripMenuItem2.Click += new EventHandler(this.sendmodel_ctrl_Click);

            _sendBtnOptionConMenu.Items.AddRange(new ToolStripItem[] { VallaZaToolStripMenuItem1, VallaZaToolStripMenuItem2 });
        }

        private void SetConMenuImg()
        {
            VallaZaToolStripMenuItem VallaZaToolStripMenuItem;
            // Only modes 1 and 2 mark an item; any other value leaves both unmarked.
            if (_sendMode == 1)
            {
                VallaZaToolStripMenuItem = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_Enter");
                VallaZaToolStripMenuItem.Image = _hockImg;
            }
            else if (_sendMode == 2)
            {
                VallaZaToolStripMenuItem = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_CtrlEnter");
                VallaZaToolStripMenuItem.Image = _hockImg;
            }
        }

        private void sendmodel_enter_Click(object sender, EventArgs e)
        {
            //改变机制
            _sendMode = 1;
            // Choosing Enter mode saves it under HotKeySet/SendMode, moves the check image from
            // the Ctrl+Enter item, and passes mode 1 to the main form.
            ini.IniWriteValue("HotKeySet", "SendMode", _sendMode.ToString());

            VallaZaToolStripMenuItem itemSender = (VallaZaToolStripMenuItem)sender;
            itemSender.Image = _hockImg;

            VallaZaToolStripMenuItem rtMenu = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_CtrlEnter");
            rtMenu.Image = null;
            _mainForm.SetSendMsgKeyMode(1, false);
        }

        private void sendmodel_ctrl_Click(object sender, EventArgs e)
        {
            //改变机制
            _sendMode = 2;
            // Choosing Ctrl+Enter mode saves 2 under HotKeySet/SendMode, moves the check image
            // from the Enter item, and passes mode 2 to the main form.
            ini.IniWriteValue("HotKeySet", "SendMode", _sendMode.ToString());

            VallaZaToolStripMenuItem itemSender = (VallaZaToolStripMenuItem)sender;
            itemSender.Image = _hockImg;
            VallaZaToolStripMenuItem rtMenu = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_Enter");
            rtMenu.Image = null;
            _mainForm.SetSendMsgKeyMode(2, false);
        }

        /// <summary>
        /// 创建右键菜单
        /// </summary>
        /// <returns></returns>
        private VallaZaContextMenu CreateSysMenus()
        {
            // Builds a fresh menu with delete-this and delete-all items each time a history record
            // is right-clicked.
            VallaZaContextMenu contextMenuStrip = new VallaZaContextMenu();

            VallaZaToolStripMenuItem delThisLog = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem delAllLog = new VallaZaToolStripMenuItem();

            delThisLog.Text = "删除这条聊天记录";
            delAllLog.Text = "删除所有聊天记录";

            delThisLog.Click += new EventHandler(this.delThisLog_Click);
            delAllLog.Click += new EventHandler(this.delAllLog_Click);

            contextMenuStrip.Items.AddRange(new ToolStripItem[] { delThisLog, delAllLog });

            return contextMenuStrip;
        }

        private void fwThisLog_Click(object sender, EventArgs e)
        {
            //获取复制的内容
            string _msg = "";
            ChatBarChatLog cs = getChatRecordStructByJSID(contextMenuStripCheckID);
            if (cs.MsgType == 1)
            {
                _msg = cs.Content;
            }
            else if (cs.MsgType == 0)
            {
                Hashtable msght = chatconvert.getHtFromContent(cs.Content);
                if (msght != null && msght.Count > 0)
                {
                    _msg = chatconvert.getFwMsgByHt(msght);
                }
                else
                {
                    _msg = cs.Content;
                }
            }


            SendSMSForm ssf = new SendSMSForm(_mainForm.HtVcards, null, 1, null, _msg, _mainForm.sendPacketToMobileServer);
            ssf.Show();
        }

        private void delThisLog_Click(object sender, EventArgs e)
        {
            // After confirmation, only the page script cCallToGetID is run from here; the database
            // and file removal for a single record is done in callFromJS.
            VallaZaConfirmForm cfForm = new VallaZaConfirmForm("确认删除此聊天记录？");
            cfForm.ShowDialog();
            if (cfForm.isSelectedOK == true)
            {
                chatLogWebBroswer.Document.InvokeScript("cCallToGetID", new object[] { "C#访问JavaScript脚本" });
            }
            cfForm = null;
        }

        private void delAllLog_Click(object sender, EventArgs e)
        {
            // Delete-all asks for confirmation before calling DeleteAllChatLogs.
            VallaZaConfirmForm cfForm = new VallaZaConfirmForm("确认删除所有聊天记录？");
            cfForm.ShowDialog();
            if (cfForm.isSelectedOK == true)
            {
                DeleteAllChatLogs();
            }
            cfForm = null;
        }

        private void DeleteAllChatLogs()
        {
            // Clears the page through initToRemoveAllChatLog, deletes the image files of type 0
            // records, empties logList, clears the bar's stored history, reloads the now empty
            // view, and clears the page again after the tip.
            chatLogWebBroswer.Document.InvokeScript("initToRemoveAllChatLog", new object[] { "C#访问JavaScript脚本" });
            ChatBarChatLog rcs = null;
            // Walks logList from the end because entries are removed inside the loop; walking
            // forward would skip the entry after each removal.
            for (int i = logList.Count - 1; i >= 0; i--)
            {
                rcs = logList[i] as ChatBarChatLog;
                if (rcs.MsgType == 1)
                {
                    //sms just delete from list
                }
                if (rcs.MsgType == 0)
                {
                    Hashtable msght = chatconvert.getHtFromContent(rcs.Content);
                    for (int j = 0; j < msght.Count; j++)
                    {
                        S_inputMsg sis = msght[j] as S_inputMsg;

                        if (sis.type == 2)//image file
                        {
                            string appPath = Application.StartupPath;
                            string pics = appPath + Common_s.chatimgpath + sis.filename;
                            try
                            {
                                if (File.Exists(pics))
                                {
                                    File.Delete(pics);
                                }
                            }
                            catch { }
                        }
                    }
                }

                logList.Remove(rcs);
            }

            // The database is cleared after the files; initeChatLogView then reloads, so the pager
            // shows zero pages.
            dbop.ClearLogService(barID.ToString());
            initeChatLogView();
            VallaZaExceptionTipForm exer = new VallaZaExceptionTipForm("删除成功");
            exer.ShowDialog();
            initHTML();
        }

        private void extractNumItem_Click(object sender, EventArgs e)
        {

        }

        private void crRichTextBox_input_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter without Ctrl sends in mode 1, and Ctrl+Enter sends in mode 2; Handled and
            // SuppressKeyPress stop the key from also reaching the box.
            if (e.KeyCode == Keys.Return && !e.Control)
            {
                if (_sendMode == 1)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    //enter发送消息
                    ButtonSend_Click(sender, e);
                }
            }

            if (e.KeyCode == Keys.Return && e.Control)
            {
                if (_sendMode == 2)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    //ctrl+enter发送消息
                    ButtonSend_Click(sender, e);
                }
            }

            // Ctrl+V is swallowed when the clipboard holds a file list, so files cannot be pasted
            // into the input.
            if (e.KeyCode == Keys.V && e.Control)
            {
                if (System.Windows.Forms.Clipboard.ContainsFileDropList())
                {
                    e.Handled = true;
                    return;
                }
            }

            // Escape closes the window, which runs FormClosing and then FormClosed.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void ChatBarForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removes this bar from the main form's registry first, then disposes the record pane,
            // the browser, the chat log button images and the collapse image, and nulls those
            // fields.
            _mainForm.RemoveChatBarForm(_chatBarInfo.BarId);

            crRichTextBox_chatRec.Dispose();
            crRichTextBox_chatRec = null;
            
            chatLogWebBroswer.Dispose();
            chatLogWebBroswer = null;

            _imgChatLog.Dispose();
            _imgChatLog = null;
            _imgChatLogDown.Dispose();
            _imgChatLogDown = null;
            _imgChatLogMove.Dispose();
            _imgChatLogMove = null;
            _imgContract.Dispose();
            _imgContract = null;
        }

        private void ChatBarForm_MouseClick(object sender, MouseEventArgs e)
        {
            
        }


        private void ChatBarForm_MouseDown(object sender, MouseEventArgs e)
        {
            // Releasing capture and sending SC_MOVE | HTCAPTION lets Windows drag the form from
            // any bare client area.
            Win32.ReleaseCapture();
            Win32.SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE | HTCAPTION, 0);
        }

        private void ChatBarForm_MouseMove(object sender, MouseEventArgs e)
        {

        }
        private void ChatBarForm_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void buttonSend_Click_1(object sender, EventArgs e)
        {

        }

        private void ChatSingle(object sender, EventArgs e)
        {
            // Opens a one-to-one chat for the selected member; no selection, or selecting the
            // current user, does nothing.
            ChatBarMemberInfo barMemInfo = memberControl.GetSelectedMemberInfo();
            if (barMemInfo == null)
            {
                return;
            }
            //不打开自己的聊天窗口
            if (barMemInfo.UserId == Common_s.CurrUserId)
            {
                return;
            }
            
            //针对陌生人与非陌生人
            //首先打开窗体
            string nickname = barMemInfo.NickName;
            // The name prefers NameInPhone over NickName.
            if (!string.IsNullOrWhiteSpace(barMemInfo.NameInPhone))
            {
                nickname = barMemInfo.NameInPhone;
            }

            // Strangers get 000 followed by the user id as PhoneNum, for example 00042 for user
            // 42, and fall back to the id as name when both names are blank; known contacts use
            // their stored PhoneNum.
            string PhoneNum = "000" + barMemInfo.UserId.ToString();
            if (!barMemInfo.IsStranger)
            {
                PhoneNum = barMemInfo.PhoneNum;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(nickname))
                {
                    nickname = barMemInfo.UserId.ToString();
                }
            }
             
            // The bar id is passed along with the stranger flag and the head image.
            _mainForm.addChatform(barMemInfo.UserId, nickname, PhoneNum, null, barMemInfo.Head, true, barMemInfo.IsStranger, barID);
        }


        private void ViewInfo(object sender, EventArgs e)
        {
            // Opens the info window of the selected member; ShowBarMemberInfoFormByUserId ignores
            // a null selection.
            ChatBarMemberInfo barMemInfo = memberControl.GetSelectedMemberInfo();
            ShowBarMemberInfoFormByUserId(barMemInfo);
        }


        private void ShowContactInfoFormByUserId(vCard card)
        {
            if (card == null)
            {
                return;
            }
        }

        private void ShowBarMemberInfoFormByUserId(ChatBarMemberInfo memInfo)
        {
            if (memInfo == null)
            {
                return;
            }

            //不能查看自己的信息，非好友的陌生人不能查看
            bool isStranger = true;
            // A member counts as a stranger unless it is the current user or the main form knows a
            // phone number for its user id.
            if (memInfo.UserId == Common_s.CurrUserId || !string.IsNullOrWhiteSpace(_mainForm.GetPhoneNumByUserId(memInfo.UserId)))
            {
                    isStranger = false;
            }


            // One info window per user, found by the name ConMoreInfoForm plus the id; an existing
            // one is restored and focused instead of opening another.
            string contactFormName = "ConMoreInfoForm" + memInfo.UserId.ToString();
            if (Common_s.IsFormExistByFormName(contactFormName) != null)
            {
                Common_s.ShowWindow_InStyle(Common_s.IsFormExistByFormName(contactFormName).Handle, SW_SHOWNORMAL);
                Common_s.IsFormExistByFormName(contactFormName).Focus();
            }
            else
            {
                ConMoreInfoForm cmif = new ConMoreInfoForm(0, isStranger, memInfo.UserId);
                string sex = "男";
                // Sex 1 selects the second label; any other value keeps the first.
                if (memInfo.Sex == 1)
                {
                    sex = "女";
                }

                // The window is shown before InitInfo fills in the head, names, number, sex label
                // and mood.
                cmif.Show();
                cmif.InitInfo(memInfo.Head, memInfo.NameInPhone, memInfo.PhoneNum, memInfo.NickName, sex, memInfo.Mood);
            }
        }


        public void SetChatBarMembers(Hashtable ht)
        {
            // A null or empty table keeps the current list.
            if (ht == null || ht.Count <= 0)
            {
                return;
            }
                      
            memberControl.InitChatBarMembers(ht);
        }


        private void pictureBox_UserHead_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            // A left click opens the bar settings window, one per bar found by name. An existing
            // window is restored, focused and given SetShowTag(0); a new one receives the creator
            // flag, the bar info, the chat server sender and the main form.
            string chatBarSetFormName = "ChatBarSettingForm" + _chatBarInfo.BarId.ToString();

            if (Common_s.IsFormExistByFormName(chatBarSetFormName) != null)
            {
                Common_s.ShowWindow_InStyle((Common_s.IsFormExistByFormName(chatBarSetFormName) as ChatBarSettingForm).Handle, SW_SHOWNORMAL);
                (Common_s.IsFormExistByFormName(chatBarSetFormName) as ChatBarSettingForm).Focus();
                (Common_s.IsFormExistByFormName(chatBarSetFormName) as ChatBarSettingForm).SetShowTag(0);
            }
            else
            {
                ChatBarSettingForm chatBarStForm = new ChatBarSettingForm(_chatBarInfo.IsCreator, 0, _chatBarInfo, false);
                chatBarStForm.ChatServer = _mainForm.sendPacketToChatServer;
                chatBarStForm.MainForm = _mainForm;
                chatBarStForm.Show();
            }
        }

        /// <summary>
        /// 聊吧聊天记录右键菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void crRichTextBox_chatRec_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Menu for the read-only record pane, without a paste item, shown 2 px right of
                // and 1 px below the pointer.
                VallaZaContextMenu menu = CreateContextMenu(crRichTextBox_chatRec);
                menu.Show(sender as Control, new Point(e.X + 2, e.Y + 1));
            }
        }

        /// <summary>
        /// 聊吧聊天框右键菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void crRichTextBox_input_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Menu for the input box, including the paste item.
                VallaZaContextMenu menu = CreateContextMenu(crRichTextBox_input, true);
                menu.Show(sender as Control, new Point(e.X + 2, e.Y + 1));
            }
        }

        /// <summary>
        /// 创建菜单空间
        /// </summary>
        /// <param name="tb">鼠标所属Re</param>
        /// <param name="isPaste">是否创建粘贴</param>
        /// <returns></returns>
        private VallaZaContextMenu CreateContextMenu(MyExtRichTextBox tb, bool isPaste=false)
        {
            // Builds a fresh menu per click. Copy is disabled when nothing is selected, select-all
            // when the text is empty, and paste when the clipboard holds neither text nor an
            // image.
            if (tb == null)
            {
                return null;
            }

            VallaZaContextMenu contextMenuStrip = new VallaZaContextMenu();

            VallaZaToolStripMenuItem copyItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem pasteItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem selectAllItem = new VallaZaToolStripMenuItem();

            copyItem.Text = "复制";
            pasteItem.Text = "粘贴";
            selectAllItem.Text = "全选";

            copyItem.Click += new EventHandler(this.copyItem_Click);
            pasteItem.Click += new EventHandler(this.pasteItem_Click);
            selectAllItem.Click += new EventHandler(this.selectAllItem_Click);

            if (tb.SelectedText.Length < 1)
            {
                copyItem.Enabled = false;
            }
            if (tb.Text.Length < 1)
            {
                selectAllItem.Enabled = false;
            }
            if (!Clipboard.ContainsText() && !Clipboard.ContainsImage())
            {
                pasteItem.Enabled = false;
            }
            if (isPaste == true)
            {
                contextMenuStrip.Items.AddRange(new ToolStripItem[] { copyItem, pasteItem, selectAllItem });
            }
            else
            {
                contextMenuStrip.Items.AddRange(new ToolStripItem[] { copyItem, selectAllItem });
            }

            return contextMenuStrip;
        }


        private void selectAllItem_Click(object sender, EventArgs e)
        {
            // Copy and select-all act on whichever of the two boxes has focus; with neither
            // focused they do nothing.
            if (crRichTextBox_input.Focused)
            {
                crRichTextBox_input.SelectAll();
            }
            else if (crRichTextBox_chatRec.Focused)
            {
                crRichTextBox_chatRec.SelectAll();
            }
        }

        /// <summary>
        /// 试着加载粘贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pasteItem_Click(object sender, EventArgs e)
        {
            // Paste always targets the input box. File lists are ignored and text is pasted
            // normally; an image stored as a Bitmap object is pasted, and any other image format
            // is inserted from MyExtRichTextBox.ClipboardImage.
            if (Clipboard.ContainsFileDropList())
            {
                return;
            }

            //粘贴文本格式
            if (Clipboard.ContainsText())
            {
                crRichTextBox_input.Paste();
                return;
            }

            //粘贴图片
            if (Clipboard.ContainsImage())
            {
                System.Windows.Forms.IDataObject dataObj = Clipboard.GetDataObject();
                if (dataObj.GetDataPresent(typeof(System.Drawing.Bitmap)))
                {
                    crRichTextBox_input.Paste();
                }
                else
                {
                    crRichTextBox_input.InsertImage(MyExtRichTextBox.ClipboardImage);
                }
            }

          

        }

        private void copyItem_Click(object sender, EventArgs e)
        {
            if (crRichTextBox_input.Focused)
            {
                crRichTextBox_input.Copy();
            }
            else if (crRichTextBox_chatRec.Focused)
            {
                crRichTextBox_chatRec.Copy();
            }
        }


        private void OnlineWithoutMobileMode_Handle()
        {
            // Disables the forward and number-extraction items when the current history menu has
            // them.
            VallaZaToolStripMenuItem rtMenu1 = Common_s.GetCorrespondingMenuItem(_contextMenuStrip2, "fwThisLog");
            VallaZaToolStripMenuItem rtMenu2 = Common_s.GetCorrespondingMenuItem(_contextMenuStrip2, "extractNumChatLog");
            if (rtMenu1 != null)
            {
                rtMenu1.Enabled = false;
            }
            if (rtMenu2 != null)
            {
                rtMenu2.Enabled = false;
            }
        }

        /// <summary>
        /// 设置发送方式并更新菜单的选中图标
        /// </summary>
        /// <param name="mode">发送方法</param>
        public void SetSendMode(byte mode)
        {
            // Mode 1 checks the Enter item, and any other value selects Ctrl+Enter; unlike the
            // menu handlers, this neither writes the config nor notifies the main form.
            if (mode == 1)
            {
                _sendMode = 1;
                VallaZaToolStripMenuItem VallaZaToolStripMenuItem = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_Enter");
                VallaZaToolStripMenuItem.Image = _hockImg;
                VallaZaToolStripMenuItem rtMenu = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_CtrlEnter");
                rtMenu.Image = null;
            }
            else
            {
                _sendMode = 2;
                VallaZaToolStripMenuItem VallaZaToolStripMenuItem = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_Enter");
                VallaZaToolStripMenuItem.Image = null;
                VallaZaToolStripMenuItem rtMenu = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_CtrlEnter");
                rtMenu.Image = _hockImg;
            }
        }

        /// <summary>
        /// 调整成员聊天状态
        /// </summary>
        /// <param name="userId">用户id</param>
        /// <param name="status">0：离线，1：在线</param>
        public void AdjustBarMemberStatus(int userId, byte status, Hashtable ht = null)
        {
            // Passes a status change straight to the member list, with ht forwarded unchanged.
            memberControl.AdjustBarMemberStatus(userId, status, ht);
        }

        /// <summary>
        /// 发送PACKET告诉聊天服务端获取聊天吧成员状态
        /// </summary>
        public void SendPacketToGetBarMembersStatus()
        {
            // The member list serialises its members as JSON, which is sent with the bar id to
            // request their statuses.
            string jsonList = memberControl.GetBarMembersJsonList();
            _mainForm.sendPacketToChatServer.SendPacket_GetBarMembersStatus(jsonList, _chatBarInfo.BarId);
        }

        /// <summary>
        /// 删除成员节点
        /// </summary>
        /// <param name="memId">成员id</param>
        public void DeleteMemberNode(int memId)
        {
            // Ids of zero or less are ignored; after a removal, statuses are requested again for
            // the updated list.
            if (memId <= 0)
            {
                return;
            }

            //删除成员节点
            memberControl.DeleteMemberNode(memId);
          
            //告诉服务端重新获取聊天吧成员状态
            SendPacketToGetBarMembersStatus();
        }

        /// <summary>
        /// 增加成员节点
        /// </summary>
        /// <param name="info">聊吧成员信息</param>
        public void AddMemberNode(ChatBarMemberInfo info)
        {
            // Re-enters on the UI thread. There a null info is ignored; otherwise the node is
            // added and the statuses are requested again.
            if (this.InvokeRequired)
            {
                this.Invoke(new AddMemberNodeDelegate(AddMemberNode), new object[] { info });
            }
            else
            {
                if (info == null)
                {
                    return;
                }

                //增加成员节点
                memberControl.AddMemberNode(info);

                //告诉服务端重新获取聊天吧成员状态
                SendPacketToGetBarMembersStatus();
            }
        }

        /// <summary>
        /// 线程关闭聊吧会话窗口
        /// </summary>
        public void ThreadCloseThisForm()
        {
            // Lets other threads close the window through Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new QueryCloseForm(ThreadCloseThisForm));
            }
            else
            {
                this.Close();
            }
        }



        //设置此方法打开url
        private void crRichTextBox_chatRec_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                //  通过系统处理打开网页 
                string link = e.LinkText;
                if (link.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
                {
                    link = "http://" + link;
                }
                Uri uri;
                // Only http, https, ftp and mailto URIs are handed to the shell; other schemes,
                // unparsable text and launch failures are ignored.
                if (Uri.TryCreate(link, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps
                    || uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeMailto))
                {
                    Process.Start(uri.AbsoluteUri);
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
            catch (System.Exception)
            {
            }
        }

        private void crRichTextBox_chatRec_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            // Closing runs the same FormClosing and FormClosed path as Escape.
            this.Close();
        }

        public void SetFormTitleForeColor(Color clr)
        {
            // The header name and the about label share the title colour; ChatBarForm_Load applies
            // Common_s.ChatFormTitleForeColor.
            lable_buddyInfo.ForeColor = clr;
            barAboutLabel.ForeColor = clr;
        }

        private void ChatBarForm_Activated(object sender, EventArgs e)
        {
            // IsFormActivated follows Activated and Deactivate, so callers can tell whether this
            // window has focus.
            this.IsFormActivated = true;
        }

        private void ChatBarForm_Deactivate(object sender, EventArgs e)
        {
            this.IsFormActivated = false;
        }

        /// <summary>
        /// 聊天主界面头像鼠标移上图标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pb_UserHead_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseMove)
            {
                pb_UserHead.BackgroundImage = imgHeadBkgMove;
                isMouseMove = true;
            }
        }

        /// <summary>
        /// 聊天主界面头像鼠标移下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pb_UserHead_MouseLeave(object sender, EventArgs e)
        {
            // Restores the normal frame and re-arms the hover guard.
            pb_UserHead.BackgroundImage = imgHeadBkgNormal;
            isMouseMove = false;
        }

        #region 表情

        private void LoadFacesAndSetImgPopupCtrl()
        {
            // Reuses the image list and the picker if they already exist; every file in
            // image/faces is loaded as a 30 by 30, 32-bit image in the order Directory.GetFiles
            // returns them.
            if (imgListFaces == null)
                imgListFaces = new ImageList();
            imgListFaces.ImageSize = new Size(30, 30);
            imgListFaces.ColorDepth = ColorDepth.Depth32Bit;
            string[] pngPaths = Directory.GetFiles(Application.StartupPath + "/image/faces/");
            for (int i = 0; i < pngPaths.Length; i++)
            {
                // Each file is copied into a new Bitmap and the loaded image disposed, so the file
                // is not left open.
                using (Image png = Image.FromFile(pngPaths[i]))
                {
                    imgListFaces.Images.Add(new Bitmap(png));
                }
            }
            if (imgListPopup == null)
                imgListPopup = new ImageListPopup();
            imgListPopup.Init(imgListFaces, 8, 8, 10, 8);
            // The click handler is added on each call; in this class ChatBarForm_Load is the only
            // caller.
            imgListPopup.ItemClick += new ImageListPopupEventHandler(imgListPopup_ItemClick);
        }
        void imgListPopup_ItemClick(object sender, ImageListPopupEventArgs ilpea)
        {
            // The selection index looks up chatconvert.faceNames, so the face file order has to
            // match that list; a blank name appends nothing.
            string faceName = chatconvert.faceNames[ilpea.SelectedItem];
            if (!string.IsNullOrWhiteSpace(faceName))
            {
                crRichTextBox_input.AppendText(faceName);
            }
        }

        /// <summary>
        /// 将图片插入文本框中
        /// </summary>
        /// <param name="bmp"></param>
        public void InsertImageIntoInputTextBox(Bitmap bmp)
        {
            // Public entry for images coming from elsewhere; a null bitmap is ignored.
            if (bmp == null)
            {
                return;
            }

            crRichTextBox_input.InsertImage(bmp);
        }
        #endregion


        /// <summary>
        /// Delegate types Invoke uses to re-enter the member, close, receive and append calls on
        /// the UI thread.
        /// </summary>
        private delegate void AddMemberNodeDelegate(ChatBarMemberInfo info);
        private delegate void QueryCloseForm();

        private delegate void callDispatchBarMeassage(int sendUserID, byte[] contents, ChatBarMemberInfo memInfo, string time);

        private delegate void deappendMsgText(string source, Color color, Font f, bool issms, bool isbodyinfo);
        private delegate void deappendMsgTextht(Hashtable source, Color color, Font f, bool issms, bool isbodyinfo, bool isSend);
    }
}
