/*
 * Displays the signed-in user's head image, name, online state and mood phrase, plus the state of
 * the connected phone, and sends the user's changes on to the main form and the packet senders.
 * The constructor and the Load handler place the child controls relative to each other;
 * SizeChanged then keeps the right-hand items anchored. LoadHead chooses a system, custom or
 * default head image, and SaveGrayHead keeps a gray copy so that SetHeadState can switch between
 * the two as the online state changes. A mood edit swaps the painted label for a text box, sends
 * the new text and starts a 20-second timer; ThreadSetHeart, called with the server's reply or
 * after the timeout, restores the label. Background callers reach the UI through methods that
 * re-invoke themselves on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;
using PelveRex.userControl;
using MelsaRia.VallaZaControl.VallaZaContextMenu;
using System.Timers;
using PelveRex;
using PelbeRia;

namespace PelveRex
{
    /// <summary>
    /// Each method that checks InvokeRequired calls itself again through a matching delegate with
    /// the same arguments and returns, so its body always runs on the control's UI thread and
    /// callers on other threads need not marshal.
    /// </summary>
    public class TopControl : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// The interval is 20000 ms, so a mood change not confirmed within 20 seconds counts as
        /// failed. The Elapsed handler runs on a thread-pool thread, not the UI thread.
        /// </summary>
        public System.Timers.Timer modifyHeartTimer = new System.Timers.Timer(20000);
        ComponentResourceManager resources = new ComponentResourceManager(typeof(TopControl));        // 主控资源

        private PictureBox pbMyHead;
        private Label numberLabel;
        public PictureBox onlinePictureBox;
        private Label lbMobileConnStatus;
        private TextBox moodInputTextBox;
        private TorraTixPanel moodShowLabel;
        private ToolTip FullContext;
        private Panel panel_inputBk;
        private PictureBox pbMobileConnStatus;
        private VallaZaButtonWithFloat btnFlush;
        private PictureBox pbChargeStatus;
        private PictureBox pbGPRSStatus;
        private PictureBox pbWifiStatus;

        private Form1 _mainForm;
        /// <summary>
        /// Distances from the right edge of the control, recorded once in Load, so that
        /// TopControl_SizeChanged can resize the mood label while keeping the same right margin.
        /// </summary>
        private int _moodLabelRight;
        private int _moodTextBoxRight;
        private SendPacketToChatServer _sendPacketToChatServer;
        private SendPacketToMobileServer _sendPacketToMobileServer;
        /// <summary>
        /// Set by SetUserIdPhoneNum. LoadHead talks to the chat server about a custom head only
        /// when the id is above zero, the phone number is non-null and a chat sender has been
        /// attached.
        /// </summary>
        private int _userId;
        private string _userPhoneNum;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region construct function
        public TopControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Width is applied here, before Load runs, so the right-anchored positions and the margins
        /// that Load records are based on this width.
        /// </summary>
        public TopControl(Form1 from1, string numberLabelText, MouseEventHandler mouclick, int width)
        {            
            InitializeComponent();
            _mainForm = from1;

            // This replaces the designer's StretchImage. The scaled head copies are 55x55 inside
            // the 61x61 box, so each one is shown centred with a 3-pixel frame around it.
            this.pbMyHead.SizeMode = PictureBoxSizeMode.CenterImage;

            // these lines stop background flicker when drag and resizing the form.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.Width = width;
            numberLabel.Text = numberLabelText;            

            this.lbMobileConnStatus.ForeColor = Common_s.FORECOLOR_MAINSKIN;
            this.moodShowLabel.ForeColor = Common_s.FORECOLOR_MAINSKIN;
            this.numberLabel.ForeColor = Common_s.FORECOLOR_MAINSKIN;
            // Subscribed once here. The timer only starts when a mood edit is committed, in
            // InputLabel_Leave or InputLabel_KeyDown.
            this.modifyHeartTimer.Elapsed += new ElapsedEventHandler(modifyHeartTimer_Elapsed);
            
            // Both menus are built ahead of time; onlinePictureBox_Click picks one depending on
            // whether the main form logged in without a password.
            this._onlineStateContextMenu_PwdLogin = CreateOnlineStateContextMenu();
            this._onlineStateContextMenu_NoPwdLogin = CreateOnlineStateContextMenu_NoPwdLogin();

            myHeadToolTip.AutoPopDelay = 4000;
            myHeadToolTip.InitialDelay = 500;
            myHeadToolTip.ReshowDelay = 20;
            myHeadToolTip.ShowAlways = true;
            myHeadToolTip.SetToolTip(this.pbMyHead, "我的资料");

            moodToolTip.AutoPopDelay = 4000;
            moodToolTip.InitialDelay = 500;
            moodToolTip.ReshowDelay = 20;
            moodToolTip.ShowAlways = true;
            // Starts with the default mood text. moodShowLabel_MouseHover sets the current text
            // again on the first hover after each leave.
            moodToolTip.SetToolTip(this.moodShowLabel, moodShowLabelText);

            // The two head backgrounds are swapped by pbMyHead_MouseMove and
            // myImagePictureBox_MouseLeave to give a hover highlight.
            this.imgHeadBkg_Move = TorraTixImage.getImage("\\image\\mainform\\headBkg.png");
            this.imgHeadBkg_Normal = TorraTixImage.getImage("\\image\\mainform\\headBkg_normal.png");

            this._pbDeviceDrop = new PictureBox();
            // The arrow overlaps the device label's right edge by 2 pixels and sits 2 pixels
            // lower. The label is AutoSize, so every code path that changes its text moves the
            // arrow again with this same formula.
            _pbDeviceDrop.Location = new Point(this.lbMobileConnStatus.Location.X + lbMobileConnStatus.Size.Width - 2, this.lbMobileConnStatus.Location.Y + 2);
            _pbDeviceDrop.Size = new Size(15,11);
            _pbDeviceDrop.Image = TorraTixImage.getImage("\\image\\mainform\\drop.png");
            _pbDeviceDrop.Cursor = Cursors.Hand;
            // A click on the arrow runs the same handler as a click on the device label and opens
            // the device list.
            _pbDeviceDrop.MouseClick += new MouseEventHandler(lbMobileConnStatus_MouseClick);
            this.Controls.Add(this._pbDeviceDrop);
        }
        #endregion

        #region 组件初始化
        /// <summary>
        /// Several positions and sizes set here are replaced in TopControl_Load, which works them
        /// out from the mood label and the control's width.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelveRex.TopControl));
            this.pbMyHead = new System.Windows.Forms.PictureBox();
            this.numberLabel = new System.Windows.Forms.Label();
            this.onlinePictureBox = new System.Windows.Forms.PictureBox();
            this.lbMobileConnStatus = new System.Windows.Forms.Label();
            this.moodInputTextBox = new System.Windows.Forms.TextBox();
            this.FullContext = new System.Windows.Forms.ToolTip(this.components);
            this.panel_inputBk = new System.Windows.Forms.Panel();
            this.pbMobileConnStatus = new System.Windows.Forms.PictureBox();
            this.pbChargeStatus = new System.Windows.Forms.PictureBox();
            this.pbGPRSStatus = new System.Windows.Forms.PictureBox();
            this.pbWifiStatus = new System.Windows.Forms.PictureBox();
            this.btnFlush = new PelveRex.userControl.VallaZaButtonWithFloat();
            this.moodShowLabel = new PelveRex.userControl.TorraTixPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pbMyHead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.onlinePictureBox)).BeginInit();
            this.panel_inputBk.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbMobileConnStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbChargeStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGPRSStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWifiStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // pbMyHead
            // 
            this.pbMyHead.BackColor = System.Drawing.Color.Transparent;
            this.pbMyHead.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbMyHead.BackgroundImage")));
            this.pbMyHead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbMyHead.ImageLocation = "";
            this.pbMyHead.Location = new System.Drawing.Point(2, 1);
            this.pbMyHead.Name = "pbMyHead";
            this.pbMyHead.Size = new System.Drawing.Size(61, 61);
            this.pbMyHead.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbMyHead.TabIndex = 0;
            this.pbMyHead.TabStop = false;
            this.pbMyHead.MouseClick += new System.Windows.Forms.MouseEventHandler(this.myImagePictureBox_MouseClick);
            this.pbMyHead.MouseLeave += new System.EventHandler(this.myImagePictureBox_MouseLeave);
            this.pbMyHead.MouseHover += new System.EventHandler(this.myImagePictureBox_MouseHover);
            this.pbMyHead.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbMyHead_MouseMove);
            // 
            // numberLabel
            // 
            this.numberLabel.AutoEllipsis = true;
            this.numberLabel.BackColor = System.Drawing.Color.Transparent;
            this.numberLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.numberLabel.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numberLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.numberLabel.Location = new System.Drawing.Point(113, 2);
            this.numberLabel.MaximumSize = new System.Drawing.Size(120, 13);
            this.numberLabel.Name = "numberLabel";
            this.numberLabel.Size = new System.Drawing.Size(120, 13);
            this.numberLabel.TabIndex = 1;
            this.numberLabel.Text = "未登录";
            this.numberLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.myImagePictureBox_MouseClick);
            // 
            // onlinePictureBox
            // 
            this.onlinePictureBox.Location = new System.Drawing.Point(68, 0);
            this.onlinePictureBox.Name = "onlinePictureBox";
            this.onlinePictureBox.Size = new System.Drawing.Size(45, 18);
            this.onlinePictureBox.TabIndex = 2;
            this.onlinePictureBox.TabStop = false;
            this.onlinePictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.onlinePictureBox_Click);
            this.onlinePictureBox.MouseLeave += new System.EventHandler(this.onlinePictureBox_MouseLeave);
            this.onlinePictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onlinePictureBox_MouseMove);
            // 
            // lbMobileConnStatus
            // 
            this.lbMobileConnStatus.AutoSize = true;
            this.lbMobileConnStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbMobileConnStatus.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbMobileConnStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbMobileConnStatus.Location = new System.Drawing.Point(90, 51);
            this.lbMobileConnStatus.MaximumSize = new System.Drawing.Size(72, 13);
            this.lbMobileConnStatus.Name = "lbMobileConnStatus";
            this.lbMobileConnStatus.Size = new System.Drawing.Size(72, 13);
            this.lbMobileConnStatus.TabIndex = 3;
            this.lbMobileConnStatus.Text = "手机已连接";
            this.lbMobileConnStatus.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbMobileConnStatus_MouseClick);
            this.lbMobileConnStatus.MouseLeave += new System.EventHandler(this.lbMobileConnStatus_MouseLeave);
            this.lbMobileConnStatus.MouseHover += new System.EventHandler(this.lbMobileConnStatus_MouseHover);
            this.lbMobileConnStatus.MouseMove += new System.Windows.Forms.MouseEventHandler(this.deviceLabel_MouseMove);
            // 
            // moodInputTextBox
            // 
            this.moodInputTextBox.BackColor = System.Drawing.Color.White;
            this.moodInputTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.moodInputTextBox.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.moodInputTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.moodInputTextBox.Location = new System.Drawing.Point(5, 3);
            this.moodInputTextBox.MaxLength = 40;
            this.moodInputTextBox.Name = "moodInputTextBox";
            this.moodInputTextBox.Size = new System.Drawing.Size(150, 14);
            this.moodInputTextBox.TabIndex = 5;
            this.moodInputTextBox.TabStop = false;
            this.moodInputTextBox.Visible = false;
            this.moodInputTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InputLabel_KeyDown);
            this.moodInputTextBox.Leave += new System.EventHandler(this.InputLabel_Leave);
            // 
            // panel_inputBk
            // 
            this.panel_inputBk.Controls.Add(this.moodInputTextBox);
            this.panel_inputBk.Location = new System.Drawing.Point(68, 20);
            this.panel_inputBk.Name = "panel_inputBk";
            this.panel_inputBk.Size = new System.Drawing.Size(161, 21);
            this.panel_inputBk.TabIndex = 8;
            this.panel_inputBk.Visible = false;
            this.panel_inputBk.MouseLeave += new System.EventHandler(this.label_MouseLeave);
            this.panel_inputBk.MouseHover += new System.EventHandler(this.moodShowLabel_MouseHover);
            // 
            // pbMobileConnStatus
            // 
            this.pbMobileConnStatus.Image = ((System.Drawing.Image)(resources.GetObject("pbMobileConnStatus.Image")));
            this.pbMobileConnStatus.Location = new System.Drawing.Point(73, 48);
            this.pbMobileConnStatus.Name = "pbMobileConnStatus";
            this.pbMobileConnStatus.Size = new System.Drawing.Size(17, 16);
            this.pbMobileConnStatus.TabIndex = 11;
            this.pbMobileConnStatus.TabStop = false;
            // 
            // pbChargeStatus
            // 
            this.pbChargeStatus.Location = new System.Drawing.Point(212, 51);
            this.pbChargeStatus.Name = "pbChargeStatus";
            this.pbChargeStatus.Size = new System.Drawing.Size(22, 14);
            this.pbChargeStatus.TabIndex = 15;
            this.pbChargeStatus.TabStop = false;
            this.pbChargeStatus.Visible = false;
            this.pbChargeStatus.MouseLeave += new System.EventHandler(this.pbWifiStatus_MouseLeave);
            this.pbChargeStatus.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbWifiStatus_MouseMove);
            // 
            // pbGPRSStatus
            // 
            this.pbGPRSStatus.Location = new System.Drawing.Point(190, 51);
            this.pbGPRSStatus.Name = "pbGPRSStatus";
            this.pbGPRSStatus.Size = new System.Drawing.Size(16, 16);
            this.pbGPRSStatus.TabIndex = 16;
            this.pbGPRSStatus.TabStop = false;
            this.pbGPRSStatus.Visible = false;
            this.pbGPRSStatus.MouseLeave += new System.EventHandler(this.pbWifiStatus_MouseLeave);
            this.pbGPRSStatus.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbWifiStatus_MouseMove);
            // 
            // pbWifiStatus
            // 
            this.pbWifiStatus.Location = new System.Drawing.Point(168, 51);
            this.pbWifiStatus.Name = "pbWifiStatus";
            this.pbWifiStatus.Size = new System.Drawing.Size(16, 16);
            this.pbWifiStatus.TabIndex = 17;
            this.pbWifiStatus.TabStop = false;
            this.pbWifiStatus.Visible = false;
            this.pbWifiStatus.MouseLeave += new System.EventHandler(this.pbWifiStatus_MouseLeave);
            this.pbWifiStatus.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbWifiStatus_MouseMove);
            // 
            // btnFlush
            // 
            this.btnFlush.BackColor = System.Drawing.Color.Transparent;
            this.btnFlush.Location = new System.Drawing.Point(247, 48);
            this.btnFlush.Name = "btnFlush";
            this.btnFlush.Size = new System.Drawing.Size(25, 14);
            this.btnFlush.TabIndex = 12;
            this.btnFlush.MouseClick += new System.Windows.Forms.MouseEventHandler(this.freshButton_Click);
            this.btnFlush.MouseLeave += new System.EventHandler(this.btnFlush_MouseLeave);
            this.btnFlush.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnFlush_MouseMove);
            // 
            // moodShowLabel
            // 
            this.moodShowLabel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.moodShowLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.moodShowLabel.Location = new System.Drawing.Point(69, 20);
            this.moodShowLabel.Name = "moodShowLabel";
            this.moodShowLabel.Size = new System.Drawing.Size(161, 22);
            this.moodShowLabel.TabIndex = 6;
            this.moodShowLabel.Text = " 编辑心情短语";
            this.moodShowLabel.Click += new System.EventHandler(this.label_Click);
            this.moodShowLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.moodShowLabel_Paint);
            this.moodShowLabel.MouseEnter += new System.EventHandler(this.label_MouseEnter);
            this.moodShowLabel.MouseLeave += new System.EventHandler(this.label_MouseLeave);
            this.moodShowLabel.MouseHover += new System.EventHandler(this.moodShowLabel_MouseHover);
            // 
            // TopControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.pbWifiStatus);
            this.Controls.Add(this.pbGPRSStatus);
            this.Controls.Add(this.pbChargeStatus);
            this.Controls.Add(this.btnFlush);
            this.Controls.Add(this.pbMobileConnStatus);
            this.Controls.Add(this.panel_inputBk);
            this.Controls.Add(this.moodShowLabel);
            this.Controls.Add(this.lbMobileConnStatus);
            this.Controls.Add(this.onlinePictureBox);
            this.Controls.Add(this.numberLabel);
            this.Controls.Add(this.pbMyHead);
            this.Name = "TopControl";
            this.Size = new System.Drawing.Size(278, 71);
            this.Load += new System.EventHandler(this.TopControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbMyHead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.onlinePictureBox)).EndInit();
            this.panel_inputBk.ResumeLayout(false);
            this.panel_inputBk.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbMobileConnStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbChargeStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGPRSStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWifiStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        } 
        #endregion

        #region public string MoodShowLabelText
        public string MoodShowLabelText
        {
            get { return moodShowLabelText; }
            // The mood text is drawn by moodShowLabel_Paint from moodShowLabelText, not from the
            // label's Text property, so a change only shows after the Invalidate below.
            set
            {
                this.moodShowLabelText = value;
                moodShowLabel.Invalidate();
            }
        }
        #endregion

        #region public Image ImgBigHead_Out
        /// <summary>
        /// The unscaled source of the current head image; the box itself shows a shrunk copy.
        /// GetDefaultHeadImg, LoadHeadImg and SetHeadImg overwrite it as a side effect.
        /// </summary>
        public Image ImgBigHead_Out
        {
            get { return _imgBigHead_Out; }
            set { _imgBigHead_Out = value; }
        }
        #endregion

        #region public SendPacketToChatServer
        public SendPacketToChatServer SendPacketToChatServer
        {
            get { return _sendPacketToChatServer; }
            set { _sendPacketToChatServer = value; }
        } 
        #endregion

        #region public SendPacketToMobileServer SendPacketToMobileServer
        public SendPacketToMobileServer SendPacketToMobileServer
        {
            get { return _sendPacketToMobileServer; }
            set { _sendPacketToMobileServer = value; }
        } 
        #endregion

        int contactTotleCount = 0;
        Image imgHeadBkg_Move = null;
        Image imgHeadBkg_Normal = null;
        string myHeadImgPath = "Users";
        /// <summary>
        /// 0 means custom head, 1 system head, 2 gray head; see LoadHead. sysHeadId picks the
        /// system image when headType is 1.
        /// </summary>
        public byte headType = 2;
        public byte sysHeadId = 1;
        string loadingImage = "image/mainform/loading.gif";
        /// <summary>
        /// Set when a refresh packet goes out and cleared by freshOver, so at most one refresh is
        /// pending at a time.
        /// </summary>
        bool isFreshLoading = false;


        Bitmap _imgInputBk = null;
        Bitmap _imgInputTbPanelBk = null;
        Image imgFlushing = null;

        /// <summary>
        /// Hover flags: each one makes the highlight be drawn once per mouse entry instead of on
        /// every MouseMove. The matching leave handler clears the flag and invalidates the control
        /// to wipe the drawing.
        /// </summary>
        bool _blMoveFlag_Mood = false;
        bool _blMoveFlag_OnlineState = false;
        bool _blMoveFlag_FlushBtn = false;

        Image _imgBigHead_Out = null;
        Image connectImage = TorraTixImage.getImage(@"image\mainform\connected.png");
        Image unConnectImage = TorraTixImage.getImage(@"image\mainform\unConnected.png");

        /// <summary>
        /// Starts as OffLine (99). SetCtrlState_ByOnlineState changes it, and SetStatusPic reads it
        /// to choose the status button image.
        /// </summary>
        public int status_ = Convert.ToInt32(NowStatus.OffLine);

        private string moodShowLabelText = "编辑心情短语";
        private int contactRegistCount = 0;
        VallaZaContextMenu _onlineStateContextMenu_PwdLogin = null;
        VallaZaContextMenu _onlineStateContextMenu_NoPwdLogin = null;
        private bool moodToolTipFlag = false;
        PictureBox pbFlushing = null;
        Label lbFlushing = null;

        private ToolTip myHeadToolTip = new ToolTip();
        private ToolTip moodToolTip = new ToolTip();
        private ToolTip changeMobileToolTip = new ToolTip();

        /// <summary>
        /// Makes deviceLabel_MouseMove set the device tooltip only once per entry.
        /// </summary>
        private bool isMouseMoveDeviceLabel = false;

        Image imgWifiNormal = null;
        Image imgGprsNormal = null;
        Image imgBatteryCharging = null;
        Image imgBatteryFull = null;
        Image imgBatteryNotFull = null;
        Image imgSimNormal = null;

        PictureBox _pbDeviceDrop = null;
        /// <summary>
        /// These numbers are also used as plain ints elsewhere, for example _mainForm.onlineState
        /// == 99 to test for offline.
        /// </summary>
        public enum NowStatus
        {
            OnLine = 1,
            Hide = 2,
            OffLine = 99
        }

        private const string ON_LINE = "在线";
        private const string HIDDEN_LINE = "隐身";
        private const string DOWN_LINE = "下线";

        #region test
        public int ContactTotleCount
        {
            get { return contactTotleCount; }
            set { contactTotleCount = value; }
        }
        #endregion

        #region int ContactRegistCount
        public int ContactRegistCount
        {
            get { return contactRegistCount; }
            set { contactRegistCount = value; }
        } 
        #endregion

        // 事件管理
        private EventHandler _eventHandlerAddCon;

        #region 事件添加
        public EventHandler EventHandlerAddCon
        {
            get { return _eventHandlerAddCon; }
            set { _eventHandlerAddCon = value; }
        }
        #endregion

        #region button initialization

        /// <summary>
        /// The order matters here. LoadImgs must run before pbFlushing is built, because pbFlushing
        /// takes its size from imgFlushing. The margins are recorded before SizeChanged is
        /// subscribed, so the handler never runs with zero margins.
        /// </summary>
        private void TopControl_Load(object sender, EventArgs e)
        {
            // status_ is still OffLine at this point, so the unhovered offline button is shown.
            SetStatusPic(onlinePictureBox, false);

            // 设置小头像
            LoadHead(this.headType);            

            // 初始化界面控件的image
            LoadImgs();

            // init
            btnFlush.Init((Bitmap)TorraTixImage.getImage(@"\image\mainform\fresh.png"),null);
            // Example: the mood label at (69,20) with height 22 puts the phone icon at (73,45) and
            // the device label at (73+17-2, 47) = (88,47).
            pbMobileConnStatus.Location = new Point(moodShowLabel.Location.X + 4, moodShowLabel.Location.Y + moodShowLabel.Height + 3);
            lbMobileConnStatus.Location = new Point(pbMobileConnStatus.Location.X + pbMobileConnStatus.Width - 2, pbMobileConnStatus.Location.Y + 2);
            // Right-aligned with a 3-pixel margin: a width of 278 gives x = 278-25-3 = 250, and y
            // is 6 above the device label.
            btnFlush.Location = new Point(this.Width - btnFlush.Width - 3, lbMobileConnStatus.Location.Y - 6);


            // Example: at a width of 278 the mood label ends at 69+161 = 230, so the stored right
            // margin is 48.
            _moodLabelRight = this.Width - moodShowLabel.Right;
            _moodTextBoxRight = this.Width - moodInputTextBox.Right;
            this.SizeChanged += new EventHandler(TopControl_SizeChanged);

            moodShowLabel.Font = new Font("宋体", 9.5f);
            panel_inputBk.BackColor = Color.White;
            // The input panel takes the label's width and is 2 pixels shorter, so the text box
            // appears in the same place as the label it replaces.
            panel_inputBk.Size = new Size(moodShowLabel.Width, moodShowLabel.Height - 2);
            // Centres the text box vertically inside the panel.
            moodInputTextBox.Location = new Point(2, (panel_inputBk.Height - moodInputTextBox.Height) / 2);
            moodInputTextBox.Size = new Size(panel_inputBk.Width - 2, panel_inputBk.Height - 2);
            moodInputTextBox.Font = new Font("宋体", 9.5f);

            // The spinner takes the refresh button's place, 3 pixels lower. freshData shows it and
            // freshOver hides it.
            pbFlushing = new PictureBox();
            pbFlushing.Image = imgFlushing;
            pbFlushing.Location = new Point(btnFlush.Location.X, btnFlush.Location.Y + 3);
            pbFlushing.Size = new Size(imgFlushing.Width, imgFlushing.Height);
            pbFlushing.Visible = false;            

            lbFlushing = new Label();
            lbFlushing.Text = "刷新";
            lbFlushing.Location = new Point(pbFlushing.Location.X + pbFlushing.Width + 1, pbFlushing.Location.Y + 3);
            lbFlushing.Visible = false;
            lbFlushing.ForeColor = Common_s.FORECOLOR_MAINSKIN;

            this.Controls.Add(this.pbFlushing);

            
            changeMobileToolTip.AutoPopDelay = 4000;
            changeMobileToolTip.InitialDelay = 1000;
            changeMobileToolTip.ReshowDelay = 300;
            changeMobileToolTip.ShowAlways = true;
            changeMobileToolTip.SetToolTip(lbMobileConnStatus, "查看设备连接");

            // The status icons sit in a fixed row: WiFi at x=170, then 16 pixels of width plus a
            // 5-pixel gap each, giving x=191 for the SIM icon and x=212 for the battery.
            // TopControl_SizeChanged and setNetAndChargeStatus repeat this layout.
            pbWifiStatus.Location = new Point(170, lbMobileConnStatus.Location.Y - 3);
            pbGPRSStatus.Location = new Point(pbWifiStatus.Location.X + pbWifiStatus.Width + 5, pbWifiStatus.Location.Y);
            pbChargeStatus.Location = new Point(pbGPRSStatus.Location.X + pbGPRSStatus.Width + 5, pbGPRSStatus.Location.Y);
            this._netStatusTooltip = new ToolTip();
            this._netStatusTooltip.AutoPopDelay = 4000;
            this._netStatusTooltip.InitialDelay = 1000;
            this._netStatusTooltip.ReshowDelay = 300;
            this._netStatusTooltip.ShowAlways = true;

            this._simNetStatusTooltip = new ToolTip();
            this._simNetStatusTooltip.AutoPopDelay = 4000;
            this._simNetStatusTooltip.InitialDelay = 1000;
            this._simNetStatusTooltip.ReshowDelay = 300;
            this._simNetStatusTooltip.ShowAlways = true;

            this._batteryTooltip = new ToolTip();
            this._batteryTooltip.AutoPopDelay = 4000;
            this._batteryTooltip.InitialDelay = 1000;
            this._batteryTooltip.ReshowDelay = 300;
            this._batteryTooltip.ShowAlways = true;

            this._freshBtnTooltip = new ToolTip();
            this._freshBtnTooltip.AutoPopDelay = 4000;
            this._freshBtnTooltip.InitialDelay = 1000;
            this._freshBtnTooltip.ReshowDelay = 300;
            this._freshBtnTooltip.ShowAlways = true;
            this._freshBtnTooltip.SetToolTip(btnFlush, "刷新");
        }
        #endregion

        /// <summary>
        /// Clearing the flag makes the next MouseMove set the tooltip again.
        /// </summary>
        private void deviceLabel_MouseLeave(object sender, EventArgs e)
        {
            this.changeMobileToolTip.Hide(this.lbMobileConnStatus);
            isMouseMoveDeviceLabel = false;
        }

        private void deviceLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseMoveDeviceLabel)
            {
                changeMobileToolTip.SetToolTip(lbMobileConnStatus, "查看设备连接");
                isMouseMoveDeviceLabel = true;
            }
        }
        

        #region headType初使化LoadHead
        /// <param name="headTypeValue">0表示自定义头像，1表示系统自带头像，2表示灰化头像，99表示不改变当前类型</param>
        public void LoadHead(Byte headTypeValue = 99)
        {
            // Re-enters on the UI thread and returns, because the rest of the method reads and
            // writes controls.
            if (this.InvokeRequired)
            {
                this.Invoke(new LoadHeadDelegate(LoadHead), new object[] { headTypeValue });
                return;
            }
            // 99 keeps the current headType, so a caller can reload the image without changing
            // which kind is used.
            if (headTypeValue != 99)
            {
                this.headType = headTypeValue;
            }
            
            Image img = null;
            // The default image is loaded first; it stays when headType is 2 or has an unknown
            // value. As a side effect it also replaces _imgBigHead_Out.
            img = this.GetDefaultHeadImg();
            if (this.headType == 1)//表示用的是系统自带的头像
            {
                // If the system image for sysHeadId cannot be found, the default image is used.
                // Either way the unscaled image becomes the big head and a 55x55 copy is shown.
                img = Common_s.GetSysImageById(this.sysHeadId, 2);
                if (img == null)
                {
                    img = this.GetDefaultHeadImg();
                }
                //小图变大图
                _imgBigHead_Out = img;
                Bitmap new_img = new Bitmap(img, new Size(pbMyHead.Width - 6, pbMyHead.Height - 6));
                img = new_img;
            }
            else if (this.headType == 0)
            {
                // Reads the locally saved custom head; it returns null when the file is missing or
                // cannot be read.
                img = LoadHeadImg();
                if (this._userId > 0 && this._userPhoneNum != null && this._sendPacketToChatServer != null)//表示用的是自定义头像
                {
                    Image customImage = null;
                    Common.HEAD_IMAGE_TYPE imgType;

                    // With no local file, ContactImgConfig.ini decides. If it says SYS, or a DIY
                    // entry yields no image, the default is shown and the head is requested with
                    // no image data. If a DIY image is found, it is saved, shown and sent as
                    // base64.
                    if (img == null)//表示从自定义头像文件夹中没有获取到头像的
                    {
                        //说明要去加载器去获取从联系人传过来的值
                        imgType = Common.HEAD_IMAGE_TYPE.SYS;
                        customImage = this.GetHeadImgFromContactFloader(_userId, ref imgType);
                        if (imgType == PelbeRia.Common.HEAD_IMAGE_TYPE.SYS)
                        {
                            img = GetDefaultHeadImg();
                            this._sendPacketToChatServer.sendPacketGetContactHeadById(this._userId, this._userPhoneNum, 0, 0, null);
                        }
                        else
                        {
                            if (customImage == null)
                            {
                                img = GetDefaultHeadImg();
                                this._sendPacketToChatServer.sendPacketGetContactHeadById(this._userId, this._userPhoneNum, 0, 0, null);
                            }
                            else if (customImage != null)
                            {
                                string imageBase64Code = "";
                                byte[] imgData = PelbeRia.Common.getImageDate(customImage);
                                if (imgData != null)
                                {
                                    imageBase64Code = PelbeRia.Common.getImageBase64Code(imgData);

                                    // This also writes the image to the user folder and calls
                                    // SetHeadImg. The assignment to pbMyHead.Image after this
                                    // block then replaces what SetHeadImg showed.
                                    this.GetCustHeadDatasAndShowImg(ref imgData);
                                    img = new Bitmap(customImage, pbMyHead.Width - 6, pbMyHead.Height - 6);
                                    this._sendPacketToChatServer.sendPacketGetContactHeadById(this._userId, this._userPhoneNum, 0, 0, imageBase64Code);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A local custom head exists: its bytes are saved again through
                        // GetCustHeadDatasAndShowImg and sent to the chat server as base64 with
                        // the request.
                        string imageBase64Code = "";
                        byte[] imgData = PelbeRia.Common.getImageDate(img);
                        if (imgData != null)
                        {
                            imageBase64Code = PelbeRia.Common.getImageBase64Code(imgData);

                            this.GetCustHeadDatasAndShowImg(ref imgData);
                            this._sendPacketToChatServer.sendPacketGetContactHeadById(this._userId, this._userPhoneNum, 0, 0, imageBase64Code);
                        }
                    }
                }
                else
                {
                    //说明此时还没有加载上头像信息呢！
                    img = GetDefaultHeadImg();
                }
            }
            // SaveGrayHead reads pbMyHead.Image as a Bitmap, so the image must be assigned before
            // it is called.
            this.pbMyHead.Image = img;
            
            this.headImage = img;
            SaveGrayHead();

            // For the gray head type, the gray copy just made replaces both the shown image and
            // headImage, so SetHeadState(true) also shows it gray.
            if (this.headType == 2)
            {
                img = grayHeadImage;
                this.pbMyHead.Image = img;
                this.headImage = img;
            }
        }
        #endregion

        #region LoadImgs  
        /// <summary>
        /// These bitmaps are used later: _imgInputBk for the hover frames, imgFlushing for the
        /// refresh spinner.
        /// </summary>
        private void LoadImgs()
        {
            #region 界面控件的images
            _imgInputBk = (Bitmap)TorraTixImage.getImage(@"\image\mainform\mood_inputBk_move.png");
            _imgInputTbPanelBk = (Bitmap)TorraTixImage.getImage(@"\image\mainform\InputBk.png");
            
             imgFlushing= TorraTixImage.getImage(@"\image\mainform\loading.gif");
            #endregion
        }
        #endregion

        protected override void WndProc(ref Message m)
        {
            // Dropping the erase-background message leaves all drawing to the paint pass, in line
            // with the double-buffer styles set in the constructor.
            if (m.Msg == 0x0014) return;//屏蔽背景擦除消息
            
            base.WndProc(ref m);
        }

        //修改手机
        private void btnChangeMobile_MouseClick(object sender, MouseEventArgs e)
        {
            string formName = "DevicesShowForm";
            // An existing DevicesShowForm is brought forward; otherwise a new one opens as a modal
            // dialog.
            Form showForm = Common_s.IsFormExistByFormName(formName);
            if (showForm != null)
            {
                Common_s.ShowWindow_InStyle(showForm.Handle, 1);
                showForm.Activate();
            }
            else
            {
                DevicesShowForm frmDevice = new DevicesShowForm(this._mainForm, false);
                frmDevice.ShowDialog();
            }
        }

        public void setNumberLabelText(String name,String numberLabelText)
        {
            threadSetNumberLabelText(name, numberLabelText);
        }

        private void onlineState_MouseClick(object sender, MouseEventArgs e)
        {
        }

        //线程设置numberLabel控件的text
        delegate void callSetNumberLabelText(string name, string numberLabelText);
        /// <summary>
        /// The display name wins over the number. When both are blank or whitespace, the label
        /// keeps its current text.
        /// </summary>
        public void threadSetNumberLabelText(string name, string numberLabelTextValue)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callSetNumberLabelText(threadSetNumberLabelText), new object[] { name, numberLabelTextValue });
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(name))
                {
                    numberLabel.Text = name;
                }
                else if(!string.IsNullOrWhiteSpace(numberLabelTextValue))
                {
                    numberLabel.Text = numberLabelTextValue;
                }
            }
        }

        /// <summary>
        /// _onlineStateContextMenu_NoPwdLogin
        /// _onlineStateContextMenu_PwdLogin
        /// </summary>
        private void onlinePictureBox_Click(object sender, MouseEventArgs e)
        {
            // Only the left button opens the state menu.
            if (e.Button != MouseButtons.Left) return;

            ContextMenu cm = new ContextMenu();
            // The control's Parent, not _mainForm, is read here, so this handler expects the
            // control to sit directly on a Form1.
            Form1 mainWindow = this.Parent as Form1;
            if (!mainWindow.isLoginNoPassword)
            {
                if (_onlineStateContextMenu_PwdLogin != null)
                    _onlineStateContextMenu_PwdLogin.Show(this.onlinePictureBox, new Point(0, this.onlinePictureBox.Height));
            }
            else
            {
                if (_onlineStateContextMenu_NoPwdLogin != null)
                    _onlineStateContextMenu_NoPwdLogin.Show(this.onlinePictureBox, new Point(0, this.onlinePictureBox.Height));
            }
        }

        private void onlinePictureBox_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pic = (PictureBox)sender;
            _blMoveFlag_OnlineState = false;
            pic.Invalidate();
        }


        private void onlinePictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox pic = (PictureBox)sender;
            if (!_blMoveFlag_OnlineState)
            {
                Graphics g = pic.CreateGraphics();
                Rectangle rect = new Rectangle(0, 0, pic.Width, pic.Height);
                // The frame is drawn with CreateGraphics, so it is not part of the control's
                // normal paint and the leave handler's Invalidate wipes it.
                Common_s.DrawRect(g, _imgInputBk, rect, new Rectangle(10, 10, 10, 10));
                _blMoveFlag_OnlineState = true;
                g.Dispose();
            }
        }

        //设置绘图区域
        public void SetStatusPic(Control control, bool bMove)
        {
            // A status_ value other than 1, 2 or 99 leaves the current background unchanged.
            if (status_ == (int)NowStatus.OnLine)
            {
                SetControlImage(control, bMove, "image/Login/BtnOnLine.png", "image/Login/BtnNoMoveOnLine.png");
            }
            else if (status_ == (int)NowStatus.Hide)
            {
                SetControlImage(control, bMove, "image/Login/BtnHide.png",
                                     "image/Login/BtnNoMoveHide.png");
            }
            else if (status_ == (int)NowStatus.OffLine)
            {
                SetControlImage(control, bMove, "image/Login/BtnoffLine.png",
                    "image/Login/BtnNoMoveOffline.png");
            }
        }

        //设置布局区域图片
        public void SetControlImage(Control control, bool bHover, string strHover, string strUnHover)
        {
            string strImg = String.Empty;
            // bHover picks the highlighted image, otherwise the normal one.
            strImg = bHover ? strHover : strUnHover;
            Image image = TorraTixImage.getImage(strImg);
            control.BackgroundImage = image;
        }

        //设置手机连接状态显示

        public void SetTopTotleLabel(bool isConnectMobile)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callSetTopTotleLabel(SetTopTotleLabel), new object[] { isConnectMobile });
                return;
            }
            else
            {
                // When connected, the device name comes from the first non-blank of: the user's
                // own name for the device, its stored model, and the raw connection string. It is
                // then shortened to fit the label.
                if (isConnectMobile)
                {
                    pbMobileConnStatus.Image = connectImage;
                    lbMobileConnStatus.Text = "手机已连接";
                    if (this._mainForm != null)
                    {
                        string diyDeviceName = Helper.ReadDeviceDiyName(_mainForm.currentDeviceToConnectStr);
                        if (string.IsNullOrWhiteSpace(diyDeviceName))
                        {
                            diyDeviceName = Helper.ReadDeviceModel(_mainForm.currentDeviceToConnectStr);
                        }
                        if (string.IsNullOrWhiteSpace(diyDeviceName))
                        {
                            diyDeviceName = _mainForm.currentDeviceToConnectStr;
                        }
                        this.resetMobileModeText(diyDeviceName);
                        _pbDeviceDrop.Show();
                        _pbDeviceDrop.Location = new Point(this.lbMobileConnStatus.Location.X + lbMobileConnStatus.Size.Width - 2, this.lbMobileConnStatus.Location.Y + 2);
                    }
                    btnFlush.Visible = true;
                    if (this._mainForm == null)
                    {
                        _pbDeviceDrop.Hide();
                    }
                }
                else
                {
                    // When not connected, every phone status icon and the drop arrow are hidden;
                    // setNetAndChargeStatus shows them again.
                    pbMobileConnStatus.Image = unConnectImage;
                    lbMobileConnStatus.Text = "未连接手机";
                    pbGPRSStatus.Hide();
                    pbWifiStatus.Hide();
                    pbChargeStatus.Hide();
                    _pbDeviceDrop.Hide();
                }
            }
        }

        delegate void callSetTopTotleLabel(bool isConnectMobile);

        public void SetTopTotleLabelConnecting()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callSetTopTotleLabelConnecting(SetTopTotleLabelConnecting));
            }
            else
            {
                // The loading gif is shown as the phone icon during connection, and the drop arrow
                // is hidden.
                pbMobileConnStatus.Image = TorraTixImage.getImage("image/mainform/loading.gif");
                lbMobileConnStatus.Text = "正在连接";

                pbMobileConnStatus.Visible = true;
                lbMobileConnStatus.Visible = true;
                _pbDeviceDrop.Hide();
            }


        }

        delegate void callSetTopTotleLabelConnecting();

        #region GetHeadImg()
        public Image GetHeadImg()
        {
            if (pbMyHead == null)
            {
                return null;
            }
            // Returns the unscaled head image, not the shrunk copy shown in the box. It is null
            // only while no head has been loaded.
            return _imgBigHead_Out;
        }
        #endregion

        #region SetHeadImg()
        public void SetHeadImg(Image img)
        {
            // A null image is ignored, so the current head and its gray copy stay as they are.
            if (img == null || pbMyHead == null) return;

            _imgBigHead_Out = img;
            // Example: in the 61x61 box the copy is 55x55. The gray copy is rebuilt from it, so
            // SetHeadState shows the new head in both states.
            Bitmap new_img = new Bitmap(img, pbMyHead.Width - 6, pbMyHead.Height - 6);

            this.pbMyHead.Image = new_img;

            this.headImage = new_img;
            SaveGrayHead();
        }
        #endregion

        public void GetMyHeadFilePath()
        {
            // A missing file sets the path to null. Because File.Exists(null) is false, the path
            // then stays null until SetUserIdPhoneNum or GetCustHeadDatasAndShowImg sets it again.
            if (File.Exists(this.myHeadImgPath))
            {
                string file = myHeadImgPath;
                if (File.Exists(file))
                {
                    this.myHeadImgPath = file;
                }
                else
                {
                    this.myHeadImgPath = null;
                }
            }
            else
            {
                this.myHeadImgPath = null;
            }
        }
   

        public Image LoadHeadImg()
        {
            try
            {
                GetMyHeadFilePath();
                if(myHeadImgPath!=null)
                {
                    // The full image is kept as the big head and a 57x57 copy is returned. Any
                    // exception, such as a missing or unreadable file, gives null.
                    FileStream myFileStream = new FileStream(myHeadImgPath, FileMode.Open);
                    try
                    {
                        // A copy, since the file is closed below and a stream-backed image
                        // needs its stream for as long as it is drawn.
                        Image newImg = new Bitmap(Image.FromStream(myFileStream));
                        this._imgBigHead_Out =  newImg;

                        Bitmap newImage = new Bitmap(newImg, this.pbMyHead.Width-4, this.pbMyHead.Height-4);
                        myFileStream.Close();
                        return newImage;
                    }
                    finally
                    {
                        myFileStream.Close();
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Only stores the values; LoadHead must be called afterwards for the change to show.
        /// </summary>
        public void SetHeadType(Byte type, Byte id)
        {
            
            this.headType = type;
            this.sysHeadId = id;
        }

        public void SetChatServer(SendPacketToChatServer sendPacketToChatServer)
        {
            _sendPacketToChatServer = sendPacketToChatServer;
        }

        public void SetUserIdPhoneNum(int userid, string phoneNum)
        {
            this._userId = userid;
            this._userPhoneNum = phoneNum;
            string userIdStr = this._userId.ToString();
            // The path is under the application folder, Users\<id>\<id>_my_head, the name the
            // avatar copy is saved under (Mono keeps a trailing dot that Windows drops).
            this.myHeadImgPath = Application.StartupPath + "\\Users\\" + userIdStr + "\\" + userIdStr + "_my_head";
        }

        public void SetMobileServer(SendPacketToMobileServer sendPacketToMobileServer)
        {
            this.SendPacketToMobileServer = sendPacketToMobileServer;
        }

        #region 获取头像数据并且展示
        public bool GetCustHeadDatasAndShowImg(ref byte[] datas)
        {
            try
            {
                // Any failure while turning the bytes into an image, or while saving it, gives
                // false. When it succeeds the image is written to the user info folder and shown
                // through SetHeadImg.
                Stream newStream = ModifyHeadImg.BytesToStream(datas);
                if (newStream == null)
                {
                    return false;
                }
                // The stream stays open, since the image is saved and drawn from it later.
                Image headImg = Image.FromStream(newStream);

                string imgName = this._userId.ToString() + "_my_head";
                // From here on myHeadImgPath holds the path of the saved head file.
                string imgDirectory = Common_s.USER_INFO_DIRECTIONARY + "\\" + this._userId.ToString();
                CreateImgFile(headImg, imgDirectory, imgName, null);
                myHeadImgPath = imgDirectory + "\\" + imgName;
                SetHeadImg(headImg);

                return true;
            }
            catch (Exception)
            {
                return false;
            }         
        }
        #endregion

        private void panel_inputBk_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(panel_inputBk.Location, panel_inputBk.Size);
        }

        /// <summary>
        /// Runs only after Load has subscribed it. It re-applies the right-anchored layout: for
        /// example, with a right margin of 48 and a new width of 300, the mood label becomes
        /// 300-48-69 = 183 wide.
        /// </summary>
        private void TopControl_SizeChanged(object sender, EventArgs e)
        {
            btnFlush.Location = new Point(this.Width - btnFlush.Width - 3, lbMobileConnStatus.Location.Y - 6);
            moodShowLabel.Size = new Size(this.Width - _moodLabelRight - moodShowLabel.Location.X, moodShowLabel.Height);
            pbFlushing.Location = new Point(btnFlush.Location.X, btnFlush.Location.Y + 3);
            lbFlushing.Location = new Point(pbFlushing.Location.X + pbFlushing.Width + 1, pbFlushing.Location.Y + 3);
            pbWifiStatus.Location = new Point(170, lbMobileConnStatus.Location.Y - 3);
            pbGPRSStatus.Location = new Point(pbWifiStatus.Location.X + pbWifiStatus.Width + 5, pbWifiStatus.Location.Y);
            pbChargeStatus.Location = new Point(pbGPRSStatus.Location.X + pbGPRSStatus.Width + 5, pbGPRSStatus.Location.Y);
            // When the SIM icon is hidden, the WiFi icon moves into its slot at x=191 so that no
            // gap is left.
            if (!pbGPRSStatus.Visible)
            {
                pbWifiStatus.Location = pbGPRSStatus.Location;
            }
        }

        #region GetHeadImgFromContactFloader
        /// <summary>
        /// 从ContactImgConfig.ini中得到头像的类型，如果是自定义头像，则从本地头像文件夹中加载；否则返回null
        /// </summary>
        public Image GetHeadImgFromContactFloader(int userId, ref Common.HEAD_IMAGE_TYPE imgType)
        {
            // The ini is keyed by user id under the ImageInfo section; the stored value is parsed
            // into a type and data.
            INIClass contactConfigIni = new INIClass(Common_s.USER_HEADIMAGE_PATH + "\\ContactImgConfig.ini");
            string imgInfo = contactConfigIni.IniReadValue("ImageInfo", userId.ToString());
            PelbeRia.Common.HEAD_IMAGE_DATA headImgData = PelbeRia.Common.getIniImageData(imgInfo);
            imgType = headImgData.type;
            if (headImgData.type == PelbeRia.Common.HEAD_IMAGE_TYPE.DIY)
            {
                // Only a DIY entry loads an image, from <id>.png in the head image folder;
                // Image.FromFile throws if that file is missing.
                return Image.FromFile((Common_s.USER_HEADIMAGE_PATH + "\\" + userId.ToString() + ".png").Replace('\\', Path.DirectorySeparatorChar));
            }
            else if (headImgData.type == PelbeRia.Common.HEAD_IMAGE_TYPE.SYS)
            {
                return null;
            }
            return null;
        }
        #endregion

        #region GetDefaultHeadImg
        /// <summary>
        /// 默认头像
        /// </summary>
        public Image GetDefaultHeadImg()
        {
            // Also sets _imgBigHead_Out to the unscaled default. Returns a 55x55 copy, or null if
            // the default image is not found.
            Image img = TorraTixImage.getImage(@"image//sysHeads//head-default-big.png");
            _imgBigHead_Out = img;
            if (img != null)
            {
                Bitmap new_img = new Bitmap(img, new Size(pbMyHead.Width - 6, pbMyHead.Height - 6));
                return new_img;
            }
            else
                return null;
        }
        #endregion

        //delegate functions
        delegate void LoadHeadDelegate(Byte headTypeValue = 99);

        delegate void SetHeadStateDelegate(Boolean headLight);
        /// <summary>
        /// true shows the normal head and false the gray one. Both images must have been built by
        /// LoadHead or SetHeadImg first.
        /// </summary>
        public void SetHeadState(Boolean headLight)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetHeadStateDelegate(SetHeadState), new object[]{ headLight});
            }
            else
            {
                if (headLight)
                {
                    this.pbMyHead.Image = this.headImage;
                }
                else
                {
                    this.pbMyHead.Image = this.grayHeadImage;
                }
            }
        }

        Image headImage = null;
        Image grayHeadImage = null;
        public void SaveGrayHead()
        {
            // The gray copy has the same size as the image shown in the box.
            int height = this.pbMyHead.Image.Height;
            int width = this.pbMyHead.Image.Width;

            Bitmap bitmap = new Bitmap(width, height);

            Bitmap grayBitmap = (Bitmap)this.pbMyHead.Image;
            // 使用GetPixel()，SetPixel()直接获取灰度方式（慢）
            Color c;
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    c = grayBitmap.GetPixel(i, j);

                    int R = 0, G = 0, B = 0, Gray = 0;
                    R = c.R;
                    G = c.G;
                    B = c.B;

                    int selectMethod = 2;//选择灰度方式
                    switch (selectMethod)
                    {
                        case 0: //0-平均方式(简单)
                            Gray = (R + G + B) / 3;
                            break;
                        case 1:   //1-最大值法(简单)
                            Gray = R > G ? R : G;
                            Gray = Gray > B ? Gray : B;
                            break;
                        case 2:  //2-加权平均法 变换方法一
                            // Example: the pixel (200,100,50) gives 140+20+5 = 165. Each term is
                            // truncated separately, and the weights add up to 1.0, so the result
                            // stays within 0 to 255.
                            Gray = (int)(0.7 * R) + (int)(0.2 * G) + (int)(0.1 * B);  //根据权值变换比例
                            break;
                    }
                    bitmap.SetPixel(i, j, Color.FromArgb(Gray, Gray, Gray));
                }
            }

            this.grayHeadImage = bitmap;
        }


        /// <summary>
        /// 创建图像文件
        /// </summary>
        public void CreateImgFile(Image img, string directory, string filename, string fileFomat)
        {
            try
            {
                // The folder is created when it is missing. Any failure while creating it or
                // saving is caught, so the caller never sees an error.
                if (!System.IO.Directory.Exists(directory))
                {
                    System.IO.Directory.CreateDirectory(directory);
                }
                img.Save((directory + "\\" + filename).Replace('\\', Path.DirectorySeparatorChar));
            }
            catch (Exception)
            {

            }
        }

        #region label_Click : 修改心情短语
        /// <summary>
        /// Requires _mainForm.onlineState not equal to 99 (offline); otherwise a tip dialog is
        /// shown instead of the editor.
        /// </summary>
        private void label_Click(object sender, EventArgs e)
        {
            //需要登录
            if (_mainForm.onlineState == (int)Common_s.OnlineState.Offline)
            {
                VallaZaExceptionTipForm frm = new VallaZaExceptionTipForm("请登录修改心情。");
                frm.ShowDialog();
                return;
            }

            // When the logged-in mood is non-empty, the editor starts with the shown text;
            // otherwise it starts empty, so the placeholder text is never submitted.
            if (_mainForm.loginPanel.GetLoginHelper().LoginParam.StrHeart_ != null && _mainForm.loginPanel.GetLoginHelper().LoginParam.StrHeart_ != "")
            {
                this.moodInputTextBox.Text = this.moodShowLabelText;
                moodShowLabel.Hide();
                panel_inputBk.Show();
                this.moodInputTextBox.Show();
                this.moodInputTextBox.Focus();
            }
            else
            {
                this.moodInputTextBox.Text = "";
                moodShowLabel.Hide();
                panel_inputBk.Show();
                this.moodInputTextBox.Show();
                this.moodInputTextBox.Focus();
            }
            // The editor is resized to the label's current size, which may have changed with
            // SizeChanged. SelectAll lets typing replace the old text.
            this.panel_inputBk.Size = new Size(moodShowLabel.Width, moodShowLabel.Height);
            this.moodInputTextBox.Size = new Size(panel_inputBk.Width - 4, panel_inputBk.Height);
            this.moodInputTextBox.SelectAll();
        }
        #endregion

        #region InputLabel_Leave
        private void InputLabel_Leave(object sender, EventArgs e)
        {
            panel_inputBk.Hide();
            this.moodInputTextBox.Hide();
            this.moodShowLabel.Show();

            // A request is only sent when the text differs from the mood stored with the login.
            // The label then shows a pending message and stays disabled until ThreadSetHeart runs,
            // either with the server's reply or after the timer expires.
            if (this.moodInputTextBox.Text != this._mainForm.loginPanel.GetLoginHelper().LoginParam.StrHeart_)
            {

                this.MoodShowLabelText = "正在设置心情短语...";
                this.moodShowLabel.Enabled = false;
                _mainForm.sendPacketToChatServer.SendPacketChangePersonalityHeart(this.moodInputTextBox.Text);

                //启动修改心情短语的超时
                this.modifyHeartTimer.Start();
            }
        }
        #endregion


        #region label_MouseEnter, label_MouseLeave
        private void label_MouseEnter(object sender, EventArgs e)
        {
            // Draws the hover frame once per entry; label_MouseLeave clears the flag and repaints.
            if (!_blMoveFlag_Mood)
            {
                Graphics g = this.moodShowLabel.CreateGraphics();
                Rectangle rect = new Rectangle(0, 0, moodShowLabel.Width, moodShowLabel.Height);
                Common_s.DrawRect(g, _imgInputBk, rect, Rectangle.FromLTRB(10, 10, 10, 10));
                g.Dispose();
                _blMoveFlag_Mood = true;
            }
        }

        private void label_MouseLeave(object sender, EventArgs e)
        {
            // Clearing moodToolTipFlag lets the next hover refresh the tooltip with the current
            // mood text.
            this._blMoveFlag_Mood = false;
            this.moodToolTipFlag = false;
            moodShowLabel.Invalidate();
            this.moodToolTip.Hide(this.moodShowLabel);
        }
        #endregion

        #region myImagePictureBox_MouseLeave
        private void myImagePictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.pbMyHead.BackgroundImage = this.imgHeadBkg_Normal;
            this.myHeadToolTip.Hide(this.pbMyHead);
        }
        #endregion

        #region myImagePictureBox_MouseHover
        private void myImagePictureBox_MouseHover(object sender, EventArgs e)
        {
            PictureBox box = (PictureBox)sender;
            this.myHeadToolTip.SetToolTip(this.pbMyHead, "我的资料");
        }
        #endregion

        #region pbMyHead_MouseMove
        private void pbMyHead_MouseMove(object sender, MouseEventArgs e)
        {
            // Swaps in the hover background; myImagePictureBox_MouseLeave puts the normal one
            // back.
            this.pbMyHead.BackgroundImage = this.imgHeadBkg_Move;
            this.pbMyHead.BackgroundImageLayout = ImageLayout.Stretch;
        }
        #endregion

        #region freshOver
        delegate void SetfreshOverDelegate(bool isHideFlush = false);
        /// <summary>
        /// Hides the spinner and clears isFreshLoading so that freshData can run again.
        /// isHideFlush=true leaves the refresh button hidden as well.
        /// </summary>
        public void freshOver(bool isHideFlush=false)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetfreshOverDelegate(freshOver), new object[] { isHideFlush });
                return;
            }
            else
            {
                this.btnFlush.Visible = !isHideFlush;
                this.pbFlushing.Visible = false;
                this.lbFlushing.Visible = false;
                this.isFreshLoading = false;
            }
        }
        #endregion

        #region ThreadSetHeard
        delegate void CallSetHeart(string strHeard);
        public void ThreadSetHeart(string strHeard)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CallSetHeart(ThreadSetHeart), new object[] { strHeard });
            }
            else
            {
                // Re-enables the label that was disabled when the edit was committed. A blank
                // phrase shows the default prompt instead.
                this.moodShowLabel.Enabled = true;
                if (!string.IsNullOrWhiteSpace(strHeard))//有内容
                {
                    this.MoodShowLabelText = strHeard;
                }
                else
                {
                    this.MoodShowLabelText = "编辑心情短语";
                }
                // An open profile form is updated so that it shows the same mood.
                Form editInfoForm = Common_s.IsFormExistByFormName("ModifyMyInfoForm");
                if ((editInfoForm as ModifyMyInfoForm) != null)
                {
                    (editInfoForm as ModifyMyInfoForm).SetMood(this.MoodShowLabelText);
                }
            }
        }
        #endregion

        #region myImagePictureBox_MouseClick
        private void myImagePictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            // Offline (99) shows a login tip. A pending mood edit is committed before the profile
            // form opens.
            if (this._mainForm != null && this._mainForm.onlineState == (int)Common_s.OnlineState.Offline)
            {
                VallaZaExceptionTipForm frm = new VallaZaExceptionTipForm("请登录查看个人资料!");
                frm.ShowDialog();
                return;
            }

            if (moodInputTextBox.Visible)
            {
                InputLabel_Leave(moodInputTextBox, e);
            }

            System.Windows.Forms.Form modifyMyInfoForm = Common_s.IsFormExistByFormName("ModifyMyInfoForm");
            if (modifyMyInfoForm != null)
            {
                Common_s.ShowWindow_InStyle(modifyMyInfoForm.Handle, 1);
                modifyMyInfoForm.Activate();
            }
            else
            {
                // The info is set after Show. The mood is the one stored with the login, not the
                // text on the label.
                ModifyMyInfoForm frm = new ModifyMyInfoForm(_sendPacketToChatServer, _sendPacketToMobileServer);
                frm.SetState(_mainForm.onlineState);
                Image _userHeadImg = TorraTixImage.getImage("image/modifyMyInfo/14-30.png");
                frm.SetHeadImage(_userHeadImg);
                frm.SetParentCtrl(_mainForm);
                ModifyMyInfoForm.MYINFO m;
                m = new ModifyMyInfoForm.MYINFO();
                m.mood = _mainForm.loginPanel.GetLoginHelper().LoginParam.StrHeart_;
                m.nickName = _mainForm._myName;
                m.sex = this._mainForm.mySex;
                frm.Show();
                frm.SetMyInfoData(m);
            }
        }
        #endregion

        #region InputLabel_KeyDown
        private void InputLabel_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Tab commit the same way as leaving the box.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                panel_inputBk.Hide();
                this.moodInputTextBox.Hide();
                this.moodShowLabel.Show();

                if (this.moodShowLabel.Enabled && this.moodInputTextBox.Text != this._mainForm.loginPanel.GetLoginHelper().LoginParam.StrHeart_)
                {
                    this.MoodShowLabelText = "正在设置心情短语...";
                    this.moodShowLabel.Enabled = false;
                    _mainForm.sendPacketToChatServer.SendPacketChangePersonalityHeart(this.moodInputTextBox.Text);

                    //启动修改心情短语的超时
                    this.modifyHeartTimer.Start();
                }

            }
        }
        #endregion

        #region modifyHeart超时(登陆心情改所需消耗的时间)
        public void modifyHeartTimer_Elapsed(Object source, ElapsedEventArgs e)
        {
            // Stopped first so that it fires only once, because the tip dialog below blocks this
            // thread until it is closed. The label is then reset to the stored mood.
            modifyHeartTimer.Stop();

            VallaZaExceptionTipForm frm = new VallaZaExceptionTipForm("修改心情短语失败！");
            frm.ShowDialog();
            this.ThreadSetHeart(this._mainForm.loginPanel.GetLoginHelper().LoginParam.StrHeart_);
        }
        #endregion

        #region 设置用户在线状态：直接设置、ContextMenu设置_ChangeOnlineState

        #region SetCtrlState_ByOnlineState
        public void SetCtrlState_ByOnlineState(string userPhoneNum, int state)
        {
            // An empty phone number or a state other than 1, 2 or 99 is ignored and changes
            // nothing.
            if (string.IsNullOrWhiteSpace(userPhoneNum) || (state != 1 && state != 2&&state!=99))
            {
                return;
            }

            this.status_ = state;
            this.SetStatusPic(onlinePictureBox, false);

            // Online and hidden both show the normal head; offline shows the gray one.
            if (state == 1)
            {
                this.SetHeadState(true);
            }
            else if (state == 2)
            {
                this.SetHeadState(true);
            }
            else if (state == 99)
            {
                this.SetHeadState(false);
            }
        }
        #endregion

        #region 选择
        private void freshButton_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox pic = (PictureBox)sender;

            if (!this._blMoveFlag_FlushBtn)
            {
                Graphics g = pic.CreateGraphics();
                Rectangle rect = new Rectangle(0, 0, pic.Width, pic.Height);
                Common_s.DrawRect(g, this._imgInputBk, rect, new Rectangle(10, 10, 10, 10));
                g.Dispose();
                this._blMoveFlag_FlushBtn = true;
            }
        }

        private void freshButton_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pic = (PictureBox)sender;
            this._blMoveFlag_FlushBtn = false;
            pic.Invalidate();
        }
        #endregion
        #region 构建右键菜单

        /// <summary>
        /// Items in order: online, hidden, offline. Each one calls ChangeOnlineState with the
        /// matching NowStatus value.
        /// </summary>
        private VallaZaContextMenu CreateOnlineStateContextMenu()
        {
            VallaZaContextMenu contextMenuStrip_onlineState = new VallaZaContextMenu();
            VallaZaToolStripMenuItem onlineItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem hideItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem offlineItem = new VallaZaToolStripMenuItem();
            onlineItem.Text = ON_LINE;
            hideItem.Text = HIDDEN_LINE;
            offlineItem.Text = "离线";
            onlineItem.Image = TorraTixImage.getImage(@"image//Login//OnLine.png");
            hideItem.Image = TorraTixImage.getImage(@"image//Login//Hide.png");
            offlineItem.Image = TorraTixImage.getImage(@"image//Login//offLine.png");

            onlineItem.Click += new EventHandler(onlineItem_Click);

            hideItem.Click += new EventHandler(hideItem_Click);

            offlineItem.Click += new EventHandler(offlineItem_Click);

            contextMenuStrip_onlineState.Items.AddRange(
                new System.Windows.Forms.ToolStripItem[]{
                    onlineItem,
                    hideItem,
                    offlineItem});

            return contextMenuStrip_onlineState;
        }

        /// <summary>
        /// This menu is used after a password-less login and holds only one entry, which switches
        /// to a full login.
        /// </summary>
        private VallaZaContextMenu CreateOnlineStateContextMenu_NoPwdLogin()
        {
            VallaZaContextMenu contextMenuStrip_onlineState = new VallaZaContextMenu();
            VallaZaToolStripMenuItem loginItem = new VallaZaToolStripMenuItem();
            loginItem.Text = "会员模式登录";
            loginItem.Image = TorraTixImage.getImage(@"image//Login//OnLine.png");
            loginItem.Click += new EventHandler(loginItem_Click);
            contextMenuStrip_onlineState.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{ loginItem});
            return contextMenuStrip_onlineState;
        }

        private void onlineItem_Click(object obj, EventArgs e)
        {            
            this.ChangeOnlineState(Convert.ToInt32(NowStatus.OnLine));
        }
        private void hideItem_Click(object obj, EventArgs e)
        {
            this.ChangeOnlineState(Convert.ToInt32(NowStatus.Hide));
        }

        private void offlineItem_Click(object obj, EventArgs e)
        {
            this.ChangeOnlineState(Convert.ToInt32(NowStatus.OffLine));
        }

        private void loginItem_Click(object obj, EventArgs e)
        {
            // -1 only reaches the password-less branch of ChangeOnlineState, which ignores the
            // value.
            this.ChangeOnlineState((-1));
            _mainForm.ChangeNotifyIconContextMenu(0);
        }
        #endregion
        #region 改变用户在线状态

        /// <summary>
        /// tag 含义:1 -- 上线状态，2--隐身状态，99--离线状态
        /// 说明：当登录状态为离线模式登录时，切换在线状态需要重新联网
        /// </summary>
        /// <param name="tag"></param>
        private void ChangeOnlineState(int tag)
        {
            // Parent is cast to Form1 just as in onlinePictureBox_Click. The state requested is
            // recorded on the form before anything is sent.
            Form1 mainWindow = this.Parent as Form1;
            if (!mainWindow.isLoginNoPassword)
            {
                mainWindow.requestState =(short) tag;
                // With no live chat connection, asking for a different state reconnects instead of
                // sending a packet.
                if (mainWindow.onlineState == (int)Common_s.OnlineState.Offline || mainWindow.chatServer == null)
                {
                    if (mainWindow.onlineState != mainWindow.requestState)
                    {
                        mainWindow.reconnectTochatServer();                        
                    }
                }
                else
                {
                    if (mainWindow.onlineState != mainWindow.requestState)
                    {
                        // Offline chosen by the user is flagged before the packet is sent;
                        // modifyOnlineState is called after it, only for offline.
                        if (mainWindow.requestState == 99)
                        {
                            mainWindow.isOffLineByUser = true;
                        }
                        this._sendPacketToChatServer.sendOnlineStatePacket(mainWindow.requestState);
                        if (mainWindow.requestState == 99)
                        {
                            mainWindow.modifyOnlineState();
                        }
                    }
                }
            }
            else
            {
                //离线模式转为直接登录
                for (int i = 0; i < 5; i++)
                {
                    // Up to five reconnect attempts, stopping as soon as IsConnect is true.
                    if (mainWindow.IsConnect)
                    {
                        break;
                    }
                    mainWindow.reconnectTochatServer();
                }
               
                
                if (mainWindow.IsConnect)
                {
                    //线程true
                    mainWindow.chatServerThreadOn = true;
                    // After a successful reconnect, the chat thread is re-enabled and signalled,
                    // the login mode is switched to password login, and the main form goes back to
                    // the login screen.
                    mainWindow.myResetChatServerEvent.Set();
                    //修改各种登录中的数值                    
                    mainWindow.isLoginNoPassword =false;
                    mainWindow.loginPanel.changeLoginStateToLogin();
                    mainWindow.returnToLonginForm(); 

                }
                else
                {
                    VallaZaExceptionTipForm frmException = new VallaZaExceptionTipForm("无法连接服务器，只能以离线模式进入!");
                    frmException.ShowDialog();
                }              
            }
        }
        #endregion
        #endregion
        #region userGroupChange
        public void FreshFlushLabelText(int i)
        {
        }
        #endregion

        #region freshData 刷新数据
        public void freshData()
        {
            // Refreshing needs a connected phone; otherwise the main form shows a connect-phone
            // message.
            if (_mainForm.sendPacketToMobileServer.IsConnectMobile)
            {
                if (!isFreshLoading)
                {
                    // The menu state picks the refresh packet: 1, 2 or 5 send 1 (contacts), 3
                    // sends 2 (custom expressions), 4 sends 3 (groups).
                    if (this._mainForm.menuControl.SelectedState == 1 || this._mainForm.menuControl.SelectedState == 2 || this._mainForm.menuControl.SelectedState == 5)
                    {
                        this.pbFlushing.Image = null;
                        this.pbFlushing.Image = TorraTixImage.getImage(this.loadingImage);

                        //刷新联系人
                        _mainForm.sendPacketToMobileServer.sendFreshPacket(1);
                        _mainForm.isBeginFresh = true;
                        this.isFreshLoading = true;
                    }
                    if (this._mainForm.menuControl.SelectedState == 3)
                    {
                        this.pbFlushing.Image = null;
                        this.pbFlushing.Image = TorraTixImage.getImage(this.loadingImage);

                        //刷新自定义表情
                        _mainForm.sendPacketToMobileServer.sendFreshPacket(2);
                        _mainForm.isBeginFresh = true;
                        this.isFreshLoading = true;
                    }
                    if (this._mainForm.menuControl.SelectedState == 4)
                    {
                        this.pbFlushing.Image = null;
                        this.pbFlushing.Image = TorraTixImage.getImage(this.loadingImage);

                        //刷新群列表
                        _mainForm.sendPacketToMobileServer.sendFreshPacket(3);
                        _mainForm.isBeginFresh = true;
                        this.isFreshLoading = true;
                    }
                    // The button is swapped for the spinner even when no state matched. In that
                    // case isFreshLoading stays false and nothing is pending.
                    this.btnFlush.Visible = false;
                    this.pbFlushing.Visible = true;
                    this.lbFlushing.Visible = true;
                }
            }
            else
            {
                this._mainForm.PopUpConnectMobileMessageBox("刷新失败。检测到未连接手机，请连接手机后再试。");
            }

        }

        private void freshButton_Click(object sender, MouseEventArgs e)
        {
            // Only a left click refreshes.
            if (e.Button != MouseButtons.Left) return;

            this.freshData();
        }
        #endregion

        #region 更改前景色\背景色
        public void SetForeColor(Color clr)
        {
            // Each child is null-checked because lbFlushing and others only exist after Load.
            if (this.numberLabel != null)
            {
                this.numberLabel.ForeColor = clr;
            }
            if (this.moodShowLabel != null)
            {
                this.moodShowLabel.ForeColor = clr;
            }
            if (this.lbMobileConnStatus != null)
            {
                this.lbMobileConnStatus.ForeColor = clr;
            }
            if (this.lbFlushing != null)
            {
                this.lbFlushing.ForeColor = clr;
            }
            if (this.btnFlush != null)
            {
                this.btnFlush.SetForeColor(clr);
            }
        }

        #endregion

        private void moodShowLabel_MouseHover(object sender, EventArgs e)
        {
            // Sets the tooltip once per entry with the current mood text.
            if (!this.moodToolTipFlag)
            {
                this.moodToolTip.SetToolTip(this.moodShowLabel, this.moodShowLabelText);
                this.moodToolTipFlag = true;
            }
           
        }

        private void moodShowLabel_Paint(object sender, PaintEventArgs e)
        {
            // Inset 3 pixels left and 4 from the top: for example, a 161x22 label gives a 155x16
            // text box. Overlong text ends with an ellipsis.
            RectangleF rect = new RectangleF(3, 4, this.moodShowLabel.Width - 6, this.moodShowLabel.Height - 6);
            using (StringFormat format = new StringFormat())
            using (Font font = new Font("宋体", 9.5f))
            using (SolidBrush brush = new SolidBrush(this.moodShowLabel.ForeColor))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                e.Graphics.DrawString(this.moodShowLabelText, font, brush, rect, format);
            }
        }

        #region 刷新当前是否连接手机
        delegate void setNetAndChargeStatusDelegate(string sdkVer, byte batteryNum, bool ifCharging, byte netStatus, string currMobileModel, byte netStatusLevel, byte simNetStatusLevel);
        /// <summary>
        /// batteryNum   电量值：如果手机处于充电状态,当电量到达100时，会显示“已充满”
        ///              ifCharging    是否正在充电
        ///              netStatus   0:无网络，1:wifi，2：gprs
        /// </summary>
        public void setNetAndChargeStatus(string sdkVer,byte batteryNum,bool ifCharging,byte netStatus,string currMobileModel, byte netStatusLevel, byte simNetStatusLevel)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new setNetAndChargeStatusDelegate(setNetAndChargeStatus), new object[] { sdkVer, batteryNum, ifCharging, netStatus,currMobileModel,netStatusLevel,simNetStatusLevel });
                return;
            }

            #region 设置手机图片
            // The images are loaded the first time they are needed and reused on later calls.
            if (imgWifiNormal == null)
            {
                imgWifiNormal = TorraTixImage.getImage("image/netStatus/wifiStatus_4.png");
            }
            if (imgGprsNormal == null)
            {
                imgGprsNormal = TorraTixImage.getImage("image/netStatus/3G.png");
            }            
            if (imgBatteryCharging == null)
            {
                imgBatteryCharging = TorraTixImage.getImage("image/mainform/charging.gif");
            }
            if (imgBatteryNotFull == null)
            {
                imgBatteryNotFull = TorraTixImage.getImage("image/mainform/battery_66.png");
            }
            if (imgBatteryFull == null)
            {
                imgBatteryFull = TorraTixImage.getImage("image/mainform/batteryFull.png");
            }
            if (imgSimNormal == null)
            {
                imgSimNormal = TorraTixImage.getImage("image/netStatus/simStatus_4.png");
            }
            #endregion

            // The model reported by the phone is stored only when none is stored yet; a name the
            // user has given the device takes precedence on the label.
            if (string.IsNullOrWhiteSpace(Helper.ReadDeviceModel(_mainForm.currentDeviceToConnectStr)))
            {
                Helper.SaveDeviceModel(_mainForm.currentDeviceToConnectStr, currMobileModel);
            }
            string diyDeviceName = Helper.ReadDeviceDiyName(_mainForm.currentDeviceToConnectStr);
            if (!string.IsNullOrWhiteSpace(diyDeviceName))
            {
                currMobileModel = diyDeviceName;
            }
            // Set here at full length, then shortened to fit; the drop arrow follows the new label
            // width.
            this.lbMobileConnStatus.Text = currMobileModel;
            this.resetMobileModeText(currMobileModel);
            _pbDeviceDrop.Show();
            _pbDeviceDrop.Location = new Point(this.lbMobileConnStatus.Location.X + lbMobileConnStatus.Size.Width - 2, this.lbMobileConnStatus.Location.Y + 2);
          

            // Resets the icon row first, so a WiFi icon moved into the SIM slot by an earlier call
            // goes back to x=170.
            pbWifiStatus.Location = new Point(170, lbMobileConnStatus.Location.Y - 3);
            pbGPRSStatus.Location = new Point(pbWifiStatus.Location.X + pbWifiStatus.Width + 5, pbWifiStatus.Location.Y);
            pbChargeStatus.Location = new Point(pbGPRSStatus.Location.X + pbGPRSStatus.Width + 5, pbGPRSStatus.Location.Y);


            //设置电量状态
            if (batteryNum == 100)
            {
                //图标变为已充满
                pbChargeStatus.Image = imgBatteryFull;
                // A full battery always shows the full icon, whether or not it is charging.
                pbChargeStatus.Show();
            }
            // Below 100 the icon shows charging or not full. A value above 100 while not charging
            // leaves the icon as it was.
            if (ifCharging)
            {
                if (batteryNum != 100)
                {
                    //图标变为正在充电
                    pbChargeStatus.Image = imgBatteryCharging;
                    pbChargeStatus.Show();
                }
            }
            else
            {
                if (batteryNum < 100)
                {
                    //图标变为未充满
                    pbChargeStatus.Image = imgBatteryNotFull;
                    pbChargeStatus.Show();
                }
            }

            #region 设置手机网络状态

            //设置手机网络状态
            string tempStr;
            // netStatus is 0 for none, 1 for WiFi and 2 for mobile data; any other value leaves
            // the WiFi icon unchanged.
            if (netStatus == 0)
            {
                //无网络连接
                this.pbWifiStatus.Image = null;
                this.pbWifiStatus.Hide();
            }
            else if (netStatus == 1)
            {
                //WIFI网络
                this.pbWifiStatus.Show();
                // Level 99 hides the icon. Any other level picks wifiStatus_<level>.png, with 5
                // mapped to 4, so level 5 shows wifiStatus_4.png. The cached WiFi image is
                // replaced by the last one loaded.
                if (netStatusLevel == 99)
                {
                    this.pbWifiStatus.Hide();
                }
                else if (netStatusLevel >= 0)
                {
                    switch (netStatusLevel)
                    {
                        case 5:
                            netStatusLevel = 4;
                            break;
                    }

                    tempStr = "image/netStatus/wifiStatus_" + netStatusLevel.ToString() + ".png";
                    imgWifiNormal = TorraTixImage.getImage(tempStr);
                    this.pbWifiStatus.Image = imgWifiNormal;
                }
            }
            else if (netStatus == 2)
            {
                // On mobile data the WiFi slot shows the mobile data image.
                this.pbWifiStatus.Show();
                this.pbWifiStatus.Image = this.imgGprsNormal;
            }
            #endregion

            #region 设置sim卡在3G网络状态
            // The SIM icon is always shown here: 99 shows its own image, 100 hides it, and any
            // other level loads simStatus_<level>.png with 5 mapped to 4.
            this.pbGPRSStatus.Show();
            if (simNetStatusLevel == 99)
            {
                this.pbGPRSStatus.Image = TorraTixImage.getImage("image\\netStatus\\simStatus_99.png");
            }
            else if (simNetStatusLevel >= 0)
            {
                if (simNetStatusLevel != 100)
                {
                    //设置状态图片
                    switch (simNetStatusLevel)
                    {
                        case 5:
                            simNetStatusLevel = 4;
                            break;
                    }
                    tempStr = "image/netStatus/simStatus_" + simNetStatusLevel.ToString() + ".png";
                    this.pbGPRSStatus.Image = TorraTixImage.getImage(tempStr);
                }
                else
                {
                    // With the SIM icon hidden, WiFi moves into its slot, just as
                    // TopControl_SizeChanged does.
                    this.pbGPRSStatus.Hide();
                    //在此，如果pbGPRSStatus不显示，那么pbWifiStatus放置在之前的pbGPRSStatus的位置
                    this.pbWifiStatus.Location = this.pbGPRSStatus.Location;
                }
            }
            #endregion

          
        }
        #endregion

        /// <summary>
        /// 重置满足条件时 label上设备名的值
        /// </summary>
        private void resetMobileModeText(String wholeMode)
        {
            // Blank names are ignored and the label keeps its text. The name is shortened only
            // when it measures wider than the 72-pixel maximum minus 3, which is 69.
            if (string.IsNullOrWhiteSpace(wholeMode))
                return;
            Graphics g = this.lbMobileConnStatus.CreateGraphics();
            if (g.MeasureString(wholeMode, this.lbMobileConnStatus.Font).Width > this.lbMobileConnStatus.MaximumSize.Width - 3)
            {
                for (int i = 0; i < wholeMode.Length; i++)
                {
                    // Finds the first prefix of i+1 characters that reaches 69 pixels, keeps its
                    // first i-1 characters and adds a dot. For example, if the first 10 characters
                    // reach the limit (i=9), the label shows 8 characters plus ".".
                    if (g.MeasureString(wholeMode.Substring(0, i + 1), this.lbMobileConnStatus.Font).Width >= this.lbMobileConnStatus.MaximumSize.Width - 3)
                    {
                        string newStr = wholeMode.Substring(0, i - 1) + ".";
                        if (!string.IsNullOrWhiteSpace(newStr))
                        {
                            this.lbMobileConnStatus.Text = newStr;
                            g.Dispose();
                            return;
                        }
                    }
                }
            }
            // Reached when the full name fits.
            this.lbMobileConnStatus.Text = wholeMode;
            g.Dispose();
        }

        #region 查看手机设备列表
        private void lbMobileConnStatus_MouseClick(object sender, MouseEventArgs e)
        {
            string formName = "DevicesShowForm";
            Form showForm = Common_s.IsFormExistByFormName(formName);
            // An open device list is brought forward. Otherwise a new one opens, with connectState
            // taken from the label text: true while it shows not connected or connecting.
            if (showForm != null)
            {
                Common_s.ShowWindow_InStyle(showForm.Handle, 1);
                showForm.Activate();
            }
            else
            {
                bool connectState = false;
                if (this.lbMobileConnStatus.Text.Contains("未连接") || this.lbMobileConnStatus.Text.Contains("正在连接"))
                {
                    connectState = true;
                }
                DevicesShowForm frmDevice = new DevicesShowForm(this._mainForm, connectState);

                frmDevice.Show();
            }
        }
        #endregion

        #region 修改手机的名称
        /// <summary>
        /// Uses the same name fallback as SetTopTotleLabel: user name, then model, then the raw
        /// connection string. The drop arrow is shown and moved to follow the new label width.
        /// </summary>
        public void modifyDeviceName()
        {
            string diyDeviceName = Helper.ReadDeviceDiyName(_mainForm.currentDeviceToConnectStr);
            if (string.IsNullOrWhiteSpace(diyDeviceName))
            {
                diyDeviceName = Helper.ReadDeviceModel(_mainForm.currentDeviceToConnectStr);
            }
            if (string.IsNullOrWhiteSpace(diyDeviceName))
            {
                diyDeviceName = _mainForm.currentDeviceToConnectStr;
            }
            this.resetMobileModeText(diyDeviceName);
            _pbDeviceDrop.Show();
            _pbDeviceDrop.Location = new Point(this.lbMobileConnStatus.Location.X + lbMobileConnStatus.Size.Width - 2, this.lbMobileConnStatus.Location.Y + 2);
        }
        #endregion
        #region 显示修改手机名称的toolTip

        private void lbMobileConnStatus_MouseHover(object sender, EventArgs e)
        {

        }
        #endregion

        private void lbMobileConnStatus_MouseLeave(object sender, EventArgs e)
        {
            // Hides the tooltip and clears the flag, so the next move over the label sets the
            // tooltip again.
            this.changeMobileToolTip.Hide(this.lbMobileConnStatus);
            this.isMouseMoveDeviceLabel = false;
        }

        /// <summary>
        /// One flag per status icon, so that each tooltip is built once per mouse entry;
        /// pbWifiStatus_MouseLeave clears them.
        /// </summary>
        bool _isMouseMoveNetStatusLabel = false;
        bool _isMouseMoveSimNetStatusLabel = false;
        bool _isMouseMoveBarreryLabel = false;
        private void pbWifiStatus_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox picMove = sender as PictureBox;
            string strTemp;
            if (picMove == this.pbWifiStatus && this.pbWifiStatus.Visible)
            {
                if (!this._isMouseMoveNetStatusLabel)
                {
                    strTemp = "";
                    // The text comes from the values stored in Helper, not from this control. For
                    // WiFi, levels below 3 read poor, 3 good, and above 3 (except 99) very good.
                    // Level 99 gets only the prefix.
                    if (Helper.NetStatus == 1)
                    {
                        strTemp = "wifi信号强度:";
                        if (Helper.CurrNetStatusLevel < 3)
                        {
                            strTemp += "差";
                        }
                        else if (Helper.CurrNetStatusLevel == 3)
                        {
                            strTemp += "好";
                        }
                        else if (Helper.CurrNetStatusLevel > 3 && Helper.CurrNetStatusLevel != 99)
                        {
                            strTemp += "非常好";
                        }

                    }
                    else if (Helper.NetStatus == 2)
                    {
                        strTemp = "移动网络";
                    }
                    this._netStatusTooltip.SetToolTip(this.pbWifiStatus, strTemp);

                    this._isMouseMoveNetStatusLabel = true;
                }

            }
            else if (picMove == this.pbGPRSStatus && this.pbGPRSStatus.Visible)
            {
                if (!this._isMouseMoveSimNetStatusLabel)
                {
                    // The same scale is used for the SIM signal, except that level 99 reads as no
                    // signal.
                    strTemp = "信号强度:";
                    if (Helper.CurrSimNetStatusLevel < 3)
                    {
                        strTemp += "差";
                    }
                    else if (Helper.CurrSimNetStatusLevel == 3)
                    {
                        strTemp += "好";
                    }
                    else if (Helper.CurrSimNetStatusLevel > 3 && Helper.CurrSimNetStatusLevel != 99)
                    {
                        strTemp += "非常好";
                    }
                    else if (Helper.CurrSimNetStatusLevel == 99)
                    {
                        strTemp += "无信号";
                    }
                    this._simNetStatusTooltip.SetToolTip(this.pbGPRSStatus, strTemp);

                    this._isMouseMoveSimNetStatusLabel = true;
                }
            }
            else if (picMove == this.pbChargeStatus && this.pbChargeStatus.Visible)
            {
                if (!this._isMouseMoveBarreryLabel)
                {
                    strTemp = "";
                    // While charging below 100 the text shows the percentage; at 100, charging or
                    // not, it reads as full.
                    if (Helper.IfCharging)
                    {
                        strTemp = "正在充电:";

                        if (Helper.BatteryNum < 100)
                        {
                            strTemp += Helper.BatteryNum.ToString() + "%";
                        }
                        else
                        {
                            strTemp = "电已充满";
                        }
                    }
                    else
                    {
                        if (Helper.BatteryNum == 100)
                        {
                            strTemp = "电已充满";
                        }
                        else
                        {
                            strTemp += "当前电量:" + Helper.BatteryNum.ToString() + "%";
                        }
                    }
                    this._batteryTooltip.SetToolTip(this.pbChargeStatus, strTemp);
                    this._isMouseMoveBarreryLabel = true;
                }
            }
        }

        private void pbWifiStatus_MouseLeave(object sender, EventArgs e)
        {
            PictureBox picMove = sender as PictureBox;
            // Each icon hides only its own tooltip and clears its own flag.
            if (picMove != null && picMove == this.pbWifiStatus)
            {
                this._netStatusTooltip.Hide(this.pbWifiStatus);
                this._isMouseMoveNetStatusLabel = false;
            }
            else if (picMove != null && picMove == this.pbGPRSStatus)
            {
                this._simNetStatusTooltip.Hide(this.pbGPRSStatus);
                this._isMouseMoveSimNetStatusLabel = false;
            }
            else if (picMove != null && picMove == this.pbChargeStatus)
            {
                this._batteryTooltip.Hide(this.pbChargeStatus);
                this._isMouseMoveBarreryLabel = false;
            }
        }

        /// <summary>
        /// Created in TopControl_Load and used only by the hover handlers that follow.
        /// </summary>
        ToolTip _netStatusTooltip = null;
        ToolTip _simNetStatusTooltip = null;
        ToolTip _batteryTooltip = null;

        bool _isMouseMoveFreshBtn = false;
        ToolTip _freshBtnTooltip = null;
        private void btnFlush_MouseMove(object sender, MouseEventArgs e)
        {
            // Sets the refresh tooltip once per entry; btnFlush_MouseLeave hides it and clears the
            // flag.
            if (!this._isMouseMoveFreshBtn)
            {
                this._freshBtnTooltip.SetToolTip(this.btnFlush, "刷新");
                this._isMouseMoveFreshBtn = true;
            }
        }

        private void btnFlush_MouseLeave(object sender, EventArgs e)
        {
            if (this._isMouseMoveFreshBtn)
            {
                this._freshBtnTooltip.Hide(this.btnFlush);
                this._isMouseMoveFreshBtn = false;
            }
        }
    }
}
