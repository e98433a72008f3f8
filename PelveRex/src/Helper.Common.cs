/*
 * The rest of the shared static helpers, which most of the client reads as Common_s: the paths of
 * the settings file and of each user's data, skin colours, fonts and default pictures, the signed-in
 * user and the session flags, the server addresses the dispatcher hands out, the online states and
 * return codes with their texts, phone-number checks and extraction from text, vCard text as it
 * goes to and comes from the phone, the JSON lists sent to the chat server, the register of open
 * windows, and small window, icon, image and date utilities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using LitJson;

namespace PelveRex
{
    partial class Helper
    {
        #region 路径
        /// <summary>The client's settings file, beside the exe; [Server] DomainName and Port name the dispatcher.</summary>
        public static string INICONFIG_FILE_PATH = Application.StartupPath + "\\RealTalk.ini";
        public static string USER_INFO_DIRECTIONARY = Application.StartupPath + "\\Users";
        public static string USER_HEADIMAGE_PATH = USER_INFO_DIRECTIONARY + "\\HeadImage";
        /// <summary>Joined after the startup folder, so it starts with a separator.</summary>
        public static string chatimgpath = "\\ChatImage\\";
        /// <summary>The installed version, as /AutoUpdater/UpdateInfo/Version/@Num.</summary>
        public static string DEFAULT_VERSIONCHECK_FILEPATH_OLD = Application.StartupPath + "\\VerCheck\\AutoUpdater.xml";
        /// <summary>Where the version check saves the server's answer.</summary>
        public static string VERSIONCHECK_FILEPATH_NEW = Application.StartupPath + "\\VerCheck\\temp\\AutoUpdater.xml";
        public static string FormBkgImgDefaultFilePath = "image\\mainform\\mainFormBkg.png";

        public static string PUB_MSGS_DBNAME(string userId)
        {
            return USER_INFO_DIRECTIONARY + "\\" + userId + "\\msgs.db";
        }

        public static string PUB_RECENTLY_CONTACT_DBNAME(string userId)
        {
            return USER_INFO_DIRECTIONARY + "\\" + userId + "\\recentlyContact.db";
        }

        /// <summary>Files received in chats (Users\<id>\ReceivedFile\, where the open and save
        /// actions look); ends with a separator so a file name can follow.</summary>
        public static string getReceiveFilePath(string userId)
        {
            return USER_INFO_DIRECTIONARY + "\\" + userId + "\\ReceivedFile\\";
        }
        #endregion

        #region 颜色 字体 图片
        public static Color FormTitleForeColor = Color.Black;
        public static Color ChatFormTitleForeColor = Color.Black;
        public static Color FormClientBackColor = Color.FromArgb(240, 247, 252);
        public static Color PANEL_BACKCOLOR = Color.White;
        public static Color FORECOLOR_MAINSKIN = Color.Black;
        public static Color TIP_TEXTCOLOR = Color.FromArgb(102, 102, 102);
        public static Color TREENODE_SELECTED_BKGCLR = Color.FromArgb(204, 232, 255);
        public static Color COLOR_ERROINFO = Color.Red;
        public static Color COLOR_FRIEND_BODYINFO = Color.Blue;
        public static Color COLOR_MY_BODYINFO = Color.Green;
        public static Color COLOR_MSGBODY = Color.Black;
        public static Font FONT_BODYINFO = new Font("宋体", 9F);
        public static Font FONT_ERROINFO = new Font("宋体", 9F);
        public static Font FONT_MSGBODY = new Font("宋体", 10.5F);

        public static Image DEFAULT_HEAD_IMG = CloudRealImage.getImage("image\\sysHeads\\head-default-big.png") ?? PlainImage(106, string.Empty);
        public static Image DEFAULT_CHATBAR_HEAD_IMG = CloudRealImage.getImage("image\\chatBar\\defaultBarHead.png") ?? PlainImage(106, string.Empty);

        /// <summary>Icons of the import and export windows; the application icon when the file is missing.</summary>
        public static Stream importICON
        {
            get { return IconStream("image\\icon\\import.ico"); }
        }

        public static Stream outputICON
        {
            get { return IconStream("image\\icon\\output.ico"); }
        }

        private static Stream IconStream(string file)
        {
            string path = Application.StartupPath + "\\" + file;
            if (File.Exists(path))
            {
                return new MemoryStream(File.ReadAllBytes(path));
            }
            MemoryStream ms = new MemoryStream();
            SystemIcons.Application.Save(ms);
            ms.Position = 0;
            return ms;
        }

        /// <summary>A square of the given size in the form colour, with text in the middle: the picture drawn when an image file is missing.</summary>
        private static Image PlainImage(int size, string text)
        {
            Bitmap bmp = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.LightSteelBlue);
                using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                {
                    g.DrawString(text, SystemFonts.DefaultFont, Brushes.White, new RectangleF(0, 0, size, size), sf);
                }
            }
            return bmp;
        }

        /// <summary>System head id (1..SystemHeadCount_Max); size 2 is the big picture.</summary>
        public static Image GetSysImageById(int id, int size)
        {
            int px = size == 2 ? 106 : 50;
            return CloudRealImage.getImage("image\\sysHeads\\" + px + "px\\" + id + ".png") ?? PlainImage(px, id.ToString());
        }

        /// <summary>The icon of a file, large (32) or small (16); the application icon if it has none.</summary>
        public static Icon GetIcon(string filePath, bool isLargeIcon)
        {
            Icon icon = null;
            try
            {
                icon = Icon.ExtractAssociatedIcon(filePath);
            }
            catch
            {
            }
            int px = isLargeIcon ? 32 : 16;
            return new Icon(icon ?? SystemIcons.Application, px, px);
        }
        #endregion

        #region 当前用户与状态
        public static int CurrUserId = 0;
        public static string CurrUserPhoneNum = string.Empty;
        public static string CurrUserNickName = string.Empty;
        public static byte CurrUser_CreateBarSum = 0;
        public static byte CurrUser_JoinBarSum = 0;

        /// <summary>The registration and password-reset windows while open (their results go to them).</summary>
        public static Form CurrRegistForm = null;
        public static Form CurrGetPwdForm = null;

        /// <summary>The main window, set by its constructor.</summary>
        public static Form1 MAINFORM = null;
        /// <summary>The head-image editor while open, so that it is brought forward instead of opened twice.</summary>
        public static ModifyHeadImg CurrModifyHeadForm = null;
        /// <summary>The connection to the registration server that RegistProcess opens.</summary>
        public static SendPacketToChatServer SendPacketToRegServer = null;
        /// <summary>The kind of phone connected (Form1.GetTerminalType).</summary>
        public static PelbeRia.Common.TERMINAL_TYPE CurrTerminalType = PelbeRia.Common.TERMINAL_TYPE.TERMINAL_TYPE_NONE;
        /// <summary>The contact being added from a number, filled before the contact editor opens.</summary>
        public static VallaZaVcard.vCard CurrConCard = new VallaZaVcard.vCard();

        public static Keys CurrCaptureScreenHotKey = Keys.Control | Keys.Alt;
        public static Keys OtherKey = Keys.A;
        public static string DefaultCaptureScreenHotKeyString = "Ctrl + Alt + A";

        public static bool IsNeedWriteNewConToNewCache = false;
        public static bool IsReadCacheToGetNewConFinished = false;
        public static bool IsWriteNewCacheFinished = true; // false only while a login rewrites the contact cache
        public static ArrayList ListNewConFromCache = new ArrayList();

        /// <summary>Open contact-edit windows, keyed by window handle.</summary>
        public static Hashtable All_ModifyCon_Forms = new Hashtable();

        public const int JoinChatBarMax = 10;
        public const int CreateChatBarMax = 3;
        public const int SystemHeadCount_Max = 50;
        public const int PasswordCharacterMinLength = 6;
        public const int PasswordCharacterMaxLength = 16;
        public const int RecentContactSum = 30;
        public const long SendFileSize_Max = 2 * 1024 * 1024;
        public const int MINUS_ONE_INDEX = -1;

        /// <summary>The state numbers the chat server uses (600, 404).</summary>
        public enum OnlineState
        {
            NoLogin = 0,
            Online = 1,
            Hide = 2,
            Away = 3,
            Offline = 99
        }

        /// <summary>Return codes the client acts on (field 1 of a type-0 reply).</summary>
        public enum RetunCode
        {
            NORMAL_ERROR = 0,
            PASSWORD_ERROR = 8
        }

        private static Dictionary<int, string> returnCodeTexts = new Dictionary<int, string>
        {
            { 0, "操作失败" },
            { 1, "操作成功" },
            { 2, "手机号码已经存在" },
            { 3, "手机号码不存在" },
            { 4, "验证码错误" },
            { 5, "获取验证码错误" },
            { 6, "密码更新失败" },
            { 7, "达到验证码最大限制" },
            { 8, "密码错误" },
            { 12, "密码错误" },
            { 28, "加入聊吧失败" },
            { 39, "用户名不存在" },
            { 89, "服务器已停止服务" }
        };

        public static string HandleErrorReturnString(int returnCode)
        {
            string text;
            if (returnCodeTexts.TryGetValue(returnCode, out text))
            {
                return text;
            }
            return "未知错误(" + returnCode + ")";
        }
        #endregion

        #region 服务器
        public static string serverip = string.Empty;
        public static int serverport = 0;
        public static string regServerIp = string.Empty;
        public static int regServerPort = 0;
        public static string UpdateURL = string.Empty;
        public static bool IsProxy = false;
        /// <summary>Outcome of the dispatcher step: 1 addresses received, 0 refused, -2 no connection.</summary>
        public static int Result_ = -1;
        /// <summary>1 once the registration server is connected, 0 when that failed.</summary>
        public static int ConnRegServerSucc_ = 0;

        /// <summary>
        /// The dispatcher from RealTalk.ini [Server]: DomainName (an address, or a name that is
        /// resolved) and Port (8888 when absent).
        /// </summary>
        public static IPEndPoint GetServerIpPort()
        {
            INIClass ini = new INIClass(INICONFIG_FILE_PATH);
            string host = ini.IniReadValue("Server", "DomainName");
            int port;
            if (!int.TryParse(ini.IniReadValue("Server", "Port"), out port))
            {
                port = 8888;
            }
            IPAddress ip;
            if (!IPAddress.TryParse(host, out ip))
            {
                ip = IPAddress.None;
                try
                {
                    ip = Dns.GetHostAddresses(host)[0];
                }
                catch
                {
                }
            }
            return new IPEndPoint(ip, port);
        }

        /// <summary>
        /// A socket connected to host:port through the proxy (directly for NONE); login, when
        /// given, supplies the proxy's user and password.
        /// </summary>
        public static System.Net.Sockets.Socket GetProxySocket(NetWorkProxy.ProxyInfo.ProxyType type, string proxyAddress, int proxyPort, string host, int port, NetWorkProxy.ProxyInfo login = null)
        {
            NetWorkProxy.ProxyInfo info = new NetWorkProxy.ProxyInfo();
            info.Type = (short)type;
            info.ProxyAddress = proxyAddress;
            info.ProxyPort = proxyPort;
            info.Address = host;
            info.AddressType = (byte)AddressType.DOMAINNAME;
            info.Port = port;
            if (login != null)
            {
                info.User = login.User;
                info.Pwd = login.Pwd;
            }
            return new NetWorkProxy.ProxySocket(info).GetProxySocket();
        }

        /// <summary>
        /// True when the answer saved from the update server names a newer version than the
        /// installed one; false when either file or version is missing.
        /// </summary>
        public static bool GetIfNeedUpdateVer()
        {
            Version server = ReadVersion(VERSIONCHECK_FILEPATH_NEW);
            Version local = ReadVersion(DEFAULT_VERSIONCHECK_FILEPATH_OLD);
            return server != null && local != null && server > local;
        }

        private static Version ReadVersion(string file)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file);
                return new Version(doc.SelectSingleNode("/AutoUpdater/UpdateInfo/Version").Attributes["Num"].Value);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>Ends the adb server processes, so the upgrader can replace the files.</summary>
        public static void KillAdb()
        {
            foreach (Process p in Process.GetProcessesByName("adb"))
            {
                try
                {
                    p.Kill();
                }
                catch
                {
                }
            }
        }
        #endregion

        #region 号码
        /// <summary>A mobile number a chat account can have: 11 digits starting with 1, with an optional 86 or +86 in front.</summary>
        public static bool CheckIsPhoneNum(string num)
        {
            return num != null && Regex.IsMatch(StripSeparators(num), @"^(\+?86)?1\d{10}$");
        }

        /// <summary>Any number that can be called or texted: 3 to 20 digits, an optional + in front.</summary>
        public static bool CheckIsTelephoneNum(string num)
        {
            return num != null && Regex.IsMatch(StripSeparators(num), @"^\+?\d{3,20}$");
        }

        private static string StripSeparators(string num)
        {
            return num.Replace(" ", "").Replace("-", "").Trim();
        }

        /// <summary>
        /// The number at the start of a menu text such as "13800138000(北京)": the text before a
        /// bracket without separators, or empty when that is no telephone number.
        /// </summary>
        public static string parsePhoneNumFromString(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }
            int bracket = text.IndexOfAny(new char[] { '(', '（' });
            string num = StripSeparators(bracket >= 0 ? text.Substring(0, bracket) : text);
            return CheckIsTelephoneNum(num) ? num : string.Empty;
        }

        /// <summary>
        /// Every number of 5 to 20 digits in a text (an SMS body, typed receivers), in order and
        /// once each; dashes inside a number are dropped.
        /// </summary>
        public static List<string> getNumbersInStr(string text)
        {
            List<string> numbers = new List<string>();
            if (text == null)
            {
                return numbers;
            }
            foreach (Match m in Regex.Matches(text, @"\+?\d+(-\d+)*"))
            {
                string num = m.Value.Replace("-", "");
                int digits = num.TrimStart('+').Length;
                if (digits >= 5 && digits <= 20 && !numbers.Contains(num))
                {
                    numbers.Add(num);
                }
            }
            return numbers;
        }

        /// <summary>
        /// The numbers of a receiver box filled as "name&lt;number&gt;;": the part in angle
        /// brackets of each entry (the whole entry when it has none), keeping the valid ones.
        /// </summary>
        public static List<string> getNumbersInStrForSendSMS(string text)
        {
            List<string> numbers = new List<string>();
            if (text == null)
            {
                return numbers;
            }
            foreach (string entry in text.Split(new char[] { ';', '；', ',', '，' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string num = entry;
                int open = entry.LastIndexOf('<');
                int close = entry.LastIndexOf('>');
                if (open >= 0 && close > open)
                {
                    num = entry.Substring(open + 1, close - open - 1);
                }
                num = StripSeparators(num);
                if (CheckIsTelephoneNum(num) && !numbers.Contains(num))
                {
                    numbers.Add(num);
                }
            }
            return numbers;
        }
        #endregion

        #region vCard 文本
        /// <summary>
        /// vCard text for the phone: CRLF line ends, no blank lines, a final CRLF. ParseVCardString
        /// gives it back unchanged.
        /// </summary>
        public static string GetNumFromVCard(VallaZaVcard.vCard card)
        {
            // The first number of the card, or empty when it has none.
            return card != null && card.Phones.Count > 0 ? card.Phones[0].FullNumber : string.Empty;
        }

        public static string PackVCardString(string vCardText)
        {
            return NormalizeVCardLines(vCardText);
        }

        /// <summary>
        /// vCard text from the phone (or a .vcf file) as the vCard reader takes it: a byte-order
        /// mark and blank lines dropped, LF or CR line ends made CRLF, a final CRLF.
        /// </summary>
        public static string ParseVCardString(string vCardText)
        {
            return NormalizeVCardLines(vCardText);
        }

        private static string NormalizeVCardLines(string vCardText)
        {
            if (string.IsNullOrEmpty(vCardText))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            foreach (string line in vCardText.TrimStart('\uFEFF').Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
            {
                if (line.Trim().Length > 0)
                {
                    sb.Append(line).Append("\r\n");
                }
            }
            return sb.ToString();
        }
        #endregion

        #region JSON
        /// <summary>{"listName":[{"itemKey":"v1"},{"itemKey":"v2"}]}, e.g. USERIDLIST/ID for bar members.</summary>
        public static string PacketToJson(string listName, string itemKey, string[] values)
        {
            JsonWriter writer = new JsonWriter();
            writer.WriteObjectStart();
            writer.WritePropertyName(listName);
            writer.WriteArrayStart();
            foreach (string value in values)
            {
                writer.WriteObjectStart();
                writer.WritePropertyName(itemKey);
                writer.Write(value);
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
            writer.WriteObjectEnd();
            return writer.ToString();
        }

        /// <summary>{"BARTAGS":[{"TAG":"x"}]}, as the bar replies carry the tags back.</summary>
        public static string PacketToJson_Tags(string[] tags)
        {
            return PacketToJson("BARTAGS", "TAG", tags);
        }

        /// <summary>The numbers asked about in 260: {"USERPHONELIST":[{"PN":"138..."}]}; the reply names them PN too.</summary>
        public static string PacketToJson_UserPhoneList(string[] phoneNumbers)
        {
            return PacketToJson("USERPHONELIST", "PN", phoneNumbers);
        }
        #endregion

        #region 窗体
        /// <summary>Every open window but the main one, keyed by its handle.</summary>
        public static Hashtable GetAllOpenedForms()
        {
            Hashtable ht = new Hashtable();
            foreach (Form form in Application.OpenForms)
            {
                if (form != MAINFORM)
                    ht[form.Handle] = form;
            }
            return ht;
        }

        /// <summary>The open windows whose Name contains the text, keyed by handle.</summary>
        public static Hashtable IsFormExistBySimilarFormName(string namePart)
        {
            Hashtable ht = new Hashtable();
            foreach (Form form in Application.OpenForms)
            {
                if (form.Name.Contains(namePart))
                {
                    ht[form.Handle] = form;
                }
            }
            return ht;
        }

        /// <summary>Drops a contact-edit window from All_ModifyCon_Forms when its handle goes.</summary>
        public static void CloseModifyFormByHandle(IntPtr handle)
        {
            All_ModifyCon_Forms.Remove(handle);
        }

        public const int SW_SHOWNORMAL = 1;

        public enum SW
        {
            ShowNormal = SW_SHOWNORMAL
        }

        /// <summary>Shows the window of the handle; the callers pass SW_SHOWNORMAL, so a minimised window is restored.</summary>
        public static void ShowWindow_InStyle(IntPtr hWnd, int nCmdShow)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
            {
                return;
            }
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Show();
        }

        public static void ShowWindow_InStyle(IntPtr hWnd, SW style)
        {
            ShowWindow_InStyle(hWnd, (int)style);
        }

        public static void SetToolTip(PictureBox pb, string text, int autoPopDelay, int initialDelay, int reshowDelay, bool showAlways)
        {
            ToolTip tip = new ToolTip();
            tip.AutoPopDelay = autoPopDelay;
            tip.InitialDelay = initialDelay;
            tip.ReshowDelay = reshowDelay;
            tip.ShowAlways = showAlways;
            tip.SetToolTip(pb, text);
        }

        /// <summary>A small note above the bottom-right corner of the screen that closes itself after 3 seconds.</summary>
        public static void ShowTipFormRightBottom(string text)
        {
            Form tip = new Form();
            tip.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            tip.ShowInTaskbar = false;
            tip.TopMost = true;
            tip.StartPosition = FormStartPosition.Manual;
            tip.Size = new Size(240, 100);
            tip.BackColor = FormClientBackColor;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            tip.Location = new Point(area.Right - tip.Width, area.Bottom - tip.Height);
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = text;
            tip.Controls.Add(label);
            Timer timer = new Timer();
            timer.Interval = 3000;
            timer.Tick += delegate { timer.Stop(); timer.Dispose(); tip.Close(); };
            tip.Show();
            timer.Start();
        }

        /// <summary>Deletes a folder with everything in it; a missing folder or a locked file is ignored.</summary>
        public static void DeleteFolder(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region 菜单
        /// <summary>The entry of a menu with the given Name, or null (also for a menu not built yet).</summary>
        public static MelsaRia.VallaZaControl.VallaZaContextMenu.VallaZaToolStripMenuItem GetCorrespondingMenuItem(MelsaRia.VallaZaControl.VallaZaContextMenu.VallaZaContextMenu menu, string itemName)
        {
            return menu == null ? null : menu.Items[itemName] as MelsaRia.VallaZaControl.VallaZaContextMenu.VallaZaToolStripMenuItem;
        }

        public static MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem GetCorrespondingMenuItem(MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu menu, string itemName)
        {
            return menu == null ? null : menu.Items[itemName] as MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem;
        }
        #endregion

        #region 日期
        /// <summary>Milliseconds since 1970-01-01, with no time-zone conversion.</summary>
        public static long ConvertDateTimeILong(DateTime time)
        {
            return (long)(time - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        public static DateTime GetDateTimeILong(long milliseconds)
        {
            return new DateTime(1970, 1, 1).AddMilliseconds(milliseconds);
        }
        #endregion
    }
}
