/*
 * The main part of the main window: the constructor, the state the other parts share, and the two
 * links the client keeps. The constructor builds the designer controls, reads the settings, makes
 * the tables and timers, starts the address lookup and then the two receive threads of Form1.cs.
 * The chat link connects to the business server that the address dispatcher names (through the
 * saved proxy when one is set) and is kept alive by packetTimer_. The phone link runs adb from the
 * startup folder (start-server, devices, forward tcp:androidConnectPort) and connects the socket c
 * to the forwarded port; WaitForResponse retries it every 800 ms while it is down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CSearchLib;
using MelsaRia.VallaZaForm;
using PelveRex.ChatBar;
using PelveRex.userControl;
using USBCommon.ADBHelper;
using VallaZaVcard;

namespace PelveRex
{
    public partial class Form1 : VallaZaMainBaseForm
    {
        #region 托盘与菜单(InitializeComponent)
        private MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem onlineStripMenuItem, callmeStripMenuItem, leaveMenuItem,
            离线ToolStripMenuItem, openMainFormToolStripMenuItem, Exit, 注销ToolStripMenuItem, OpenMainFormToolStripMenuItem1, 退出ToolStripMenuItem,
            注销登录ToolStripMenuItem, 打开主界面ToolStripMenuItem, exist, realComToolStripMenuItem1, realComToolStripMenuItem2,
            打开主界面ToolStripMenuItem1, 会员模式登录ToolStripMenuItem, 退出ToolStripMenuItem1;
        private MelsaRia.RealComControl.RealComContextMenu.RealComToolStripSeparator toolStripMenuItem1, toolStripMenuItem2;
        private MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu onlineStateMenuStrip, offlineStateMenuStrip, loginStateMenuStrip,
            lockStateMenuStrip, offline_InMainFormMenuStrip;
        private NotifyIcon notifyIcon;
        /// <summary>Flashes the tray icon while chat windows wait in msgBoxlist.</summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>The tray icon, for the windows that remove it before the client quits.</summary>
        public NotifyIcon NotifyIcon { get { return notifyIcon; } }
        private Icon iconOnline, iconFlash, iconHideState, iconLeaveState, iconDownLine, iconLockOnline, iconLockOffline;
        /// <summary>1 while the tray shows iconOnline, 2 while it shows iconFlash.</summary>
        private int iconType = 1;
        #endregion

        #region 界面
        public LoginPanel loginPanel;
        public LockPanel lockPanel;
        public TopControl top;
        public NewMenuControl menuControl;
        public BottomControl bottomControl;
        public Panel listPanel;
        public CContactSearch contactSearchTextBox;
        public CMessageSearch messageSearchTextBox;
        public RecentlyContactControl recentlyControlPanel;
        public ChatBarControl chatBarControl;
        public TipForm frmConnectMobileShowWarning;
        public ChatForm activatedChatForm;
        public ChatBarForm activatedChatBarForm;
        /// <summary>Size of the window before the main view was drawn; the header is made this wide.</summary>
        public Size thisSize;
        /// <summary>Top of the menu bar; listPanel starts 60 pixels below it.</summary>
        public int contactY = 120;
        public Color clrMainTone;
        public Image defaultHeadImg = CloudRealImage.getImage("\\image\\contact\\defaultHead.png");
        /// <summary>Chat and bar windows opened hidden, shown one by one from the tray.</summary>
        public List<Form> msgBoxlist = new List<Form>();
        private int contextMenuStripId;
        /// <summary>Changes the skin from the top-left corner while the main view is up.</summary>
        private Button changeSkinBtn;
        #endregion

        #region 会话状态
        /// <summary>Open one-to-one chat windows by phone number.</summary>
        public Hashtable chatFormList = new Hashtable();
        /// <summary>Open bar windows by bar id.</summary>
        public Hashtable chatBarFormList = new Hashtable();
        /// <summary>Requests waiting for an answer from the chat server or the phone, by TranId.</summary>
        public Hashtable sendPacketList = new Hashtable();
        /// <summary>Presence and profile (ContactChatObj) of registered contacts by phone number.</summary>
        private Hashtable htPhoneChatStateR = new Hashtable();
        public Hashtable HtPhoneChatStateR { get { return htPhoneChatStateR; } }
        public Hashtable HtPhoneNumVcards { get { return _htPhoneNumVcards; } }
        public Hashtable HtVcards { get { return htVcards; } }
        private Hashtable htMsgTreeView = new Hashtable();
        public Hashtable htAllRegistedUserInfo = new Hashtable();
        /// <summary>The lock tip shown while the phone is away, at key 0.</summary>
        public Hashtable htLockConfirmForm = new Hashtable();
        /// <summary>Unique ids of the contacts whose photo came from the phone (1038).</summary>
        public ArrayList _alConHasHeadImgInMobile = new ArrayList();
        internal ContactCacheLogic _contactCacheLogic;
        public SendPacketToMobileServer sendPacketToMobileServer;
        public PacketTimer packetTimer_;
        public SoundSettingInfo sountSettingInfo;

        public static string myPhoneNumber = "";
        public string _myName = "";
        public byte mySex;
        public string passWord = "";
        public string thisNickname = "";
        public int thisUserid;
        public int _iRtn;
        public bool _isSuccessed;
        public string contactInfo = "";
        public string messageInfo = "";
        /// <summary>State the user is in (1 online, 2 hidden, 99 offline) and the one asked of the server.</summary>
        public int onlineState = (int)Common_s.OnlineState.Offline;
        public int requestState = 1;
        public bool isLoginSuccessed;
        public bool isLoginNoPassword;
        public bool isOffLineByUser;
        public bool forcedDownLineByServer;
        public bool isChallageToConnectServer;
        public bool isInitFinish;
        public bool isNeedToReadWriteCache;
        public bool isGetAllDataFinished;
        public bool isBeginFresh;
        public bool isFormHiding;
        public bool _isShowServerImage;
        private int _CurrShowPanel_CallLog = 9;
        /// <summary>Folder code of the call-log view shown last (9 all, 10 dialled, 11 received, 12 missed).</summary>
        public short CurrShowPanel_CallLog { get { return (short)_CurrShowPanel_CallLog; } }
        private System.Windows.Forms.Timer _getBatteryTimer;
        /// <summary>Runs from a login request until the server answers it.</summary>
        private System.Timers.Timer loginTimeOutTimer = new System.Timers.Timer(30000) { AutoReset = false };
        /// <summary>Runs from the phone going away until the lock tip opens.</summary>
        private System.Timers.Timer goToLockTimer = new System.Timers.Timer(10000) { AutoReset = false };
        #endregion

        #region 聊天服务器连接
        public Socket chatServer;
        /// <summary>The receive loop reads while this is set, and waits for myResetChatServerEvent otherwise.</summary>
        public bool chatServerThreadOn;
        private bool chatReceiveLoopRunning = true;
        public AutoResetEvent myResetChatServerEvent = new AutoResetEvent(false);
        private AutoResetEvent myResetSendToChatServerEvent = new AutoResetEvent(false);
        private bool isConnect_ { get { return IsConnect; } }
        private static object serversLock = new object();
        #endregion

        #region 手机连接
        /// <summary>Phone port that adb forwards androidConnectPort to.</summary>
        private const int MOBILE_SERVER_PORT = 22001;
        /// <summary>The phone helper, installed from the startup folder when the phone asks for a newer one.</summary>
        private const string MOBILE_HELPER_APK = "RealTalkAssistant.apk";
        private Socket c;
        private bool isLocalConnect_;
        public bool IsLocalConnect_ { get { return isLocalConnect_; } }
        public bool IsNeedUpdateAPK;
        public bool isConnectMobileFinish;
        public bool isNeedPopup = true;
        public bool isFirstConnect = true;
        private bool mobileReceiveLoopRunning = true;
        private bool waitedCloseResponse;
        private bool isExcuteADBProcessFlag;
        private bool isAdbServerStarted;
        /// <summary>Attempts left before the login goes on without the phone.</summary>
        private int initMobileCount = 3;
        public int androidConnectPort = 10000;
        /// <summary>adb serial of the phone in use.</summary>
        public string currentDeviceToConnectStr = "";
        /// <summary>IMSI of the phone in use; "000000" until the first 21.</summary>
        public string currentIMSICode = "000000";
        private int returnCode_Android;
        private int returnCode_WM;
        public long mobileMemorySpaceSum, mobileMemorySapceUsed, cardStorageSpaceSum, cardStorageSpaceUsed, externCardStorageSpaceSum, externCardStorageSpaceUsed;
        #endregion

        private const int WM_DEVICECHANGE = 0x0219;
        private const int WM_HOTKEY = 0x0312;

        [DllImport("user32.dll")]
        private static extern bool FlashWindow(IntPtr hWnd, bool bInvert);

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        /// <summary>
        /// 主窗体
        /// </summary>
        /// <param name="args0">"99" when 001 starts the client right after installing the phone helper</param>
        public Form1(string args0)
        {
            InitializeComponent();
            Common_s.MAINFORM = this;
            _formState = 1;
            leftLine = 1;

            htVcards = new Hashtable();
            HtVCardString = new Hashtable();
            _htPhoneNumVcards = new Hashtable();
            htLocalityList = new Hashtable();
            htMessages = new Hashtable();
            htFirstLetterVcards = new Hashtable();
            firstLetterArrayList = new ArrayList();
            htDateMessages = new Hashtable();
            dateMessageArrayList = new ArrayList();
            messageSort = new ArrayList();
            htMessageSort = new Hashtable();
            htSMSbyID = new Hashtable();
            htCallLogs = new Hashtable();
            htCallLogsAll = new Hashtable();
            htSmsAll = new Hashtable();

            sendPacketToChatServer = new SendPacketToChatServer(null, sendPacketList, false);
            sendPacketToMobileServer = new SendPacketToMobileServer(null, sendPacketList, false);
            packetTimer_ = new PacketTimer(this);

            string iconPath = Application.StartupPath + "\\image\\icon\\";
            iconOnline = LoadIcon(iconPath + "online.ico");
            iconFlash = LoadIcon(iconPath + "flash.ico");
            iconHideState = LoadIcon(iconPath + "hide.ico");
            iconLeaveState = LoadIcon(iconPath + "leave.ico");
            iconDownLine = LoadIcon(iconPath + "offline.ico");
            iconLockOnline = LoadIcon(iconPath + "lockOnline.ico");
            iconLockOffline = LoadIcon(iconPath + "lockOffline.ico");

            SetInitConfig();
            SetIsShowServerImg();
            InitMainFormControls();
            this.BackgroundImage = CloudRealImage.getImage("\\image\\mainform\\loginBkgImg.png");

            changeSkinBtn = new Button { Text = "换肤", Location = new Point(6, 4), Size = new Size(40, 20), Visible = false };
            changeSkinBtn.Click += new EventHandler(changeSkinBtn_Click);
            Controls.Add(changeSkinBtn);

            loginTimeOutTimer.Elapsed += new System.Timers.ElapsedEventHandler(loginTimeOut);
            goToLockTimer.Elapsed += new System.Timers.ElapsedEventHandler(goToLockTimerOut);

            // The dispatcher is asked for the server addresses in the background; the update check
            // needs its update URL (without one it is skipped), and is skipped when the installer has just
            // started the client.
            Thread lookup = new Thread(() =>
            {
                GetServersIpPort();
                if (args0 != "99" && Common_s.UpdateURL != "")
                {
                    // Its prompt is a window, so it runs on the window's thread (Mono shows no
                    // dialog opened from this one).
                    while (!IsHandleCreated) Thread.Sleep(200);
                    Invoke(new MethodInvoker(VersionCheck_FromServer));
                }
            });
            lookup.IsBackground = true;
            lookup.Start();

            foreach (ThreadStart loop in new ThreadStart[] { WaitForChatResponse, WaitForResponse, WaitForSendToChatResponse })
            {
                new Thread(loop) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// An icon from an image file, or none when the file is missing.
        /// </summary>
        private static Icon LoadIcon(string path)
        {
            return File.Exists(path) ? new Icon(path) : null;
        }

        #region 聊天服务器
        /// <summary>
        /// Fills _serverIP/_serverPort (and the registration server) from the address dispatcher,
        /// once; a caller that comes while the lookup runs waits for it.
        /// </summary>
        private void GetServersIpPort()
        {
            lock (serversLock)
            {
                if (!string.IsNullOrEmpty(_serverIP))
                {
                    return;
                }
                new GetServersIpPort_FromProxy().StartThread_GetServersIpPort();
                _serverIP = Common_s.serverip ?? "";
                _serverPort = Common_s.serverport;
                _regServerIP = Common_s.regServerIp ?? "";
                _regServerPort = Common_s.regServerPort;
            }
        }

        /// <summary>
        /// Connects to the chat server before a member login, when not connected yet; the login
        /// panel reads IsConnect right after.
        /// </summary>
        public void challageToConnectChatServer()
        {
            if (!IsConnect)
            {
                connectChatServer();
            }
        }

        /// <summary>
        /// Opens a new connection after the old one was lost or closed. For a user who went
        /// offline or was dropped, connectSocket logs in again with requestState.
        /// </summary>
        public void reconnectTochatServer()
        {
            if (!IsConnect)
            {
                closeChatServerSocket();
                connectChatServer();
            }
        }

        private void connectChatServer()
        {
            GetServersIpPort();
            if (string.IsNullOrEmpty(_serverIP))
            {
                return;
            }
            if (chatServer == null)
            {
                chatServer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }
            // connectSocket logs in again right after connecting (back from offline), so the
            // sender counts as connected while it runs.
            sendPacketToChatServer.IsChatServerConnect = true;
            connectSocket(_serverIP, _serverPort, chatServer);
            sendPacketToChatServer.IsChatServerConnect = IsConnect;
            // The receive loop is woken for the new socket.
            if (IsConnect && !chatServerThreadOn)
            {
                chatServerThreadOn = true;
                myResetChatServerEvent.Set();
            }
        }

        /// <summary>
        /// Closes the chat connection; the receive loop sees the closed socket.
        /// </summary>
        public void closeChatServerSocket()
        {
            IsConnect = false;
            sendPacketToChatServer.IsChatServerConnect = false;
            Socket s = chatServer;
            chatServer = null;
            if (s != null)
            {
                s.Close();
            }
        }
        #endregion

        #region 手机
        /// <summary>
        /// One attempt to reach the phone helper: adb lists the phone, forwards androidConnectPort
        /// to it and the socket c connects there. After the helper closed the link itself (2601)
        /// the next attempt waits for a USB change. When attempts keep failing before the first
        /// connection, the login goes on without the phone.
        /// </summary>
        private void mobileServiceInit(bool isClosedByMobile)
        {
            if (isClosedByMobile && !getIsExcuteADBProcessFlag())
            {
                return;
            }
            setIsExcuteADBProcessFlag(false);
            waitedCloseResponse = false;

            string adb = Path.Combine(Application.StartupPath, "adb.exe");
            RunProcess run = new RunProcess();
            if (!isAdbServerStarted)
            {
                run.Run(adb, "start-server");
                isAdbServerStarted = !run.HasError;
            }
            string serial = GetAdbDevice(run, adb);
            if (serial != null)
            {
                returnCode_Android = 10000;
                GetTerminalType();
                currentDeviceToConnectStr = serial;
                initControl.freshInitConnectDeviceProgress();
                string apk = Path.Combine(Application.StartupPath, MOBILE_HELPER_APK);
                if (IsNeedUpdateAPK && File.Exists(apk))
                {
                    initControl.freshInstallAPKProgress();
                    run.Run(adb, "-s " + serial + " install -r \"" + apk + "\"");
                    IsNeedUpdateAPK = false;
                }
                run.Run(adb, "-s " + serial + " forward tcp:" + androidConnectPort + " tcp:" + MOBILE_SERVER_PORT);
                c = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                connectSocket("127.0.0.1", androidConnectPort, c);
            }
            if (!isLocalConnect_)
            {
                if (c != null)
                {
                    c.Close();
                }
                if (!isConnectMobileFinish && --initMobileCount <= 0)
                {
                    doCacheLoginByMobileThread(true);
                }
            }
        }

        /// <summary>
        /// The serial of a ready phone in the output of "adb devices": the one in use when it is
        /// still listed, else the first.
        /// </summary>
        private string GetAdbDevice(RunProcess run, string adb)
        {
            run.Run(adb, "devices");
            string first = null;
            foreach (string line in (run.Output ?? "").Split('\r', '\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 2 && parts[1].Trim() == "device")
                {
                    if (parts[0] == currentDeviceToConnectStr)
                    {
                        return parts[0];
                    }
                    first = first ?? parts[0];
                }
            }
            return first;
        }
        #endregion

        #region 界面操作
        /// <summary>
        /// Shows the change-skin button in the main view and hides it on the login and lock views.
        /// </summary>
        public void setChangeSkinBtnVisible(bool visible)
        {
            changeSkinBtn.Visible = visible;
            if (visible)
            {
                changeSkinBtn.BringToFront();
            }
        }

        /// <summary>
        /// Takes a picture as the skin of the main window and keeps it in the settings.
        /// </summary>
        private void changeSkinBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "图片|*.png;*.jpg;*.jpeg;*.bmp;*.gif" };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                new INIClass(Common_s.INICONFIG_FILE_PATH).IniWriteValue("Skin", "SkinFilePath", dialog.FileName);
                Common_s.FormBkgImgDefaultFilePath = dialog.FileName;
                GetMainToneAndSetForeColor(Image.FromFile(dialog.FileName));
                this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// A click on the state icon of the header offers the online states.
        /// </summary>
        private void onlineState_MouseClick(object sender, MouseEventArgs e)
        {
            onlineStateMenuStrip.Show(Cursor.Position);
        }

        /// <summary>
        /// A press on the login, lock or header panel brings the window forward.
        /// </summary>
        private void lbTip_Click(object sender, MouseEventArgs e)
        {
            this.Activate();
        }

        /// <summary>
        /// “联系人”菜单点击事件：切换至联系人列表。
        /// </summary>
        private void contactPictureBox_Click(object sender, EventArgs e)
        {
            if (menuControl.SelectedState != 1)
            {
                top.FreshFlushLabelText(1);
                drawContacts();
            }
        }

        /// <summary>
        /// A pick in the contact search box: a bar opens its window, a contact is shown in the list.
        /// </summary>
        private void contactSearch_KeyDown(vCard card)
        {
            if (card.Role == "ChatBar")
            {
                OpenChatBarFormAction(Convert.ToInt32(card.UniqueId));
            }
            else
            {
                contactPictureBox_Click(null, null);
                contactlistPanel.focusSearch(card);
            }
        }

        /// <summary>
        /// A pick in the message search box opens the chat window of that number.
        /// </summary>
        private void MessageSearch_KeyDown(SMSMessage sms)
        {
            openChatFormAction(sms.ADR);
        }

        /// <summary>
        /// The secret code typed in the contact search box shows the team window.
        /// </summary>
        private void ShowTeamForm()
        {
            new TeamShowForm().Show();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            mobileReceiveLoopRunning = false;
            chatReceiveLoopRunning = false;
            chatServerThreadOn = false;
            packetTimer_.Stop();
            if (_contactCacheLogic != null)
            {
                _contactCacheLogic.CloseDBConnection();
            }
            closeChatServerSocket();
            if (c != null)
            {
                c.Close();
            }
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
        }
        #endregion

        /// <summary>
        /// The sound settings (SoundSet in the INI file).
        /// </summary>
        public struct SoundSettingInfo
        {
            public bool ifNotice_NewMsg;
            public bool ifNotice_Online;
            public bool ifNotice_SysMsg;
            public bool ifSilent;
            public string soundFilePath;
        }
    }
}
