/*
 * Lets the user choose a proxy type, enter the proxy's address, port and credentials, test it on a
 * worker thread and save or clear the stored proxy record. Init loads saved records into
 * _proxyList and info_. Combo changes then clear the fields and refill them from the saved record
 * of the chosen type. FillProxyParamer copies the form into info_ for both the test button and
 * Save. Run executes off the UI thread, so it shares info_, socket_ and stop_ with the UI thread.
 * It reaches the controls only through the Invoke-based helpers.
 */
using CommonLib;
using MelsaRia.RealComControl;
using MelsaRia.RealComControl.RealComComboBox;
using NetWorkProxy;
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
namespace PelveRex.userControl.setting
{
    public partial class NetWorkSettingControl : UserControl
    {
        public const string NET_TEXT_UNMOVE_PNG = "Image/Login/NetSetUnMove.png";
        public const string NET_TEXT_MOVE_PNG = "Image/Login/NetSetMove.png";
        public const string BTN_NORMAL_MOVE = "Image/Login/BtnMove.png";
        public const string BTN_NORMAL_NOMOVE = "Image/Login/BtnNoMove.png";

        /// <summary>
        /// txt_TextChanged and typeComboBox_MouseClick invoke this handler directly, so the host
        /// must assign it before the user can edit any field.
        /// </summary>
        private EventHandler _eventHandlerControlsValueChanged = null;
        public EventHandler EventHandlerControlsValueChanged
        {
            get
            {
                return _eventHandlerControlsValueChanged;
            }
            set
            {
                _eventHandlerControlsValueChanged = value;
            }
        }

        /// <summary>
        /// The working proxy record: set in Init, overwritten field by field in FillProxyParamer,
        /// then read by the worker thread in Run and persisted by Save.
        /// </summary>
        private ProxyInfo info_ = null;
        /// <summary>
        /// Written by the worker thread in Run and read on the UI thread in
        /// CreateProxySocketFinished; stays null when the connection attempt throws.
        /// </summary>
        private Socket socket_ = null;
        public Socket ProxySocket
        {
            get { return socket_; }
            set { socket_ = value; }
        }

        public ProxyInfo ProInfo
        {
            get
            {
                return info_;
            }


        }

        private Thread thread_ = null;
        /// <summary>
        /// Volatile because Save and Cancle set it on the UI thread while Run reads it on the
        /// worker thread. Save and confirmTestBtn_Click set it back to false before use.
        /// </summary>
        private volatile bool stop_ = false;

        /// <summary>
        /// Set by any edit in the four hooked text boxes and reported by GetControlsValueIsChanged;
        /// this class never clears it.
        /// </summary>
        private bool _valueIsChanged = false;    

        /// <summary>
        /// The order these labels are placed in Init defines the index mapping in
        /// typeComboBox_SelectIndexChange: 0 none, 1 browser settings, 2 HTTP, 3 SOCKS5.
        /// </summary>
        private const string PROXY_NONE = "不使用代理";
        private const string PROXY_HTTP = "HTTP代理";
        private const string PROXY_IE = "使用浏览器设置";
        private const string PROXY_SOCKS5 = "SOCKS5代理";

        /// <summary>
        /// Records read from the config store in Init. The first becomes info_, and
        /// SetControlValue_ByProxyType later searches them by type.
        /// </summary>
        private ArrayList _proxyList = null;
        public NetWorkSettingControl()
        {
            InitializeComponent();
            // The whole control starts disabled; nothing shown in this class re-enables it, so the
            // host must do so.
            Enabled = false;
            txtPort.IfContainsEnter = false;
            txtPort.IfNumOnly = true;
            txtPwd.IsPass = true;
            txtPwd.IfForbiddenSysKeys = true;
        }

        private void NetWorkSettingControl_Load(object sender, EventArgs e)
        {
            // One shared handler covers address, port, user and password; edits to txtDns do not
            // mark the panel as changed.
            EventHandler eventHandler = new EventHandler(txt_TextChanged);
            txtAddress.SetTextChangedEventHandler(eventHandler);
            txtPort.SetTextChangedEventHandler(eventHandler);
            txtUser.SetTextChangedEventHandler(eventHandler);
            txtPwd.SetTextChangedEventHandler(eventHandler);
        }

        /// <summary>
        /// Must be called before the user interacts, because it fills the combo, loads info_ and
        /// _proxyList, and leaves info_ null until it runs. The change handler is attached only
        /// after index 0 is set, so that assignment cannot reach it.
        /// </summary>
        public void Init()
        {
            string[] proxyItems = { PROXY_NONE, PROXY_IE, PROXY_HTTP, PROXY_SOCKS5 };
            typeComboBox.Items = proxyItems;
            typeComboBox.SelectIndex = 0;
            typeComboBox.SelectIndexChange += typeComboBox_SelectIndexChange;

            // The store is created before it is read, so ReadFile works even on first run.
            CNetWorkConfig.GetIntance().CreateDataBase();
            _proxyList = CNetWorkConfig.GetIntance().ReadFile();
            // With a saved record, the first entry drives the combo and fields. With none, the
            // panel defaults to no proxy with the address fields and test button disabled.
            if (_proxyList.Count > 0)
            {
                info_ = (ProxyInfo)_proxyList[0];
                SetLblTypeText(info_);
            }
            else
            {
                typeComboBox.SelectIndex = 0;
                confirmTestBtn.Enabled = false;
                SetEnabled(false);
                info_ = new ProxyInfo();
            }

        }

        private void typeComboBox_SelectIndexChange(object sender, int index)
        {
            // Index 1 maps to IE and 2 to HTTP, matching the item order in Init. An index outside
            // 0–3 leaves both type and proxyType at NONE.
            int indexType = index;
            int type = 0;
            ProxyInfo.ProxyType proxyType = ProxyInfo.ProxyType.NONE;
            if (indexType == 0)
            {
                type = Convert.ToInt16(ProxyInfo.ProxyType.NONE);
                proxyType = ProxyInfo.ProxyType.NONE;

            }
            else if (indexType == 2)
            {
                type = Convert.ToInt16(ProxyInfo.ProxyType.HTTP);
                 proxyType = ProxyInfo.ProxyType.HTTP;
            }
            else if (indexType == 1)
            {
                type = Convert.ToInt16(ProxyInfo.ProxyType.IE);
                 proxyType = ProxyInfo.ProxyType.IE;
            }
            else if (indexType == 3)
            {
                type = Convert.ToInt16(ProxyInfo.ProxyType.SOCKS5);
                proxyType = ProxyInfo.ProxyType.SOCKS5;
            }

            // Only HTTP and SOCKS5 take an address, so only they enable the fields and the test
            // button.
            if (type == Convert.ToInt16(ProxyInfo.ProxyType.HTTP)
                || type == Convert.ToInt16(ProxyInfo.ProxyType.SOCKS5))
            {
                SetEnabled(true);
                confirmTestBtn.Enabled = true;
                txtDns.Focus();
            }
            else
            {
                SetEnabled(false);
                confirmTestBtn.Enabled = false;  
            }

            // Fields are blanked first so an old type's values never linger.
            // SetControlValue_ByProxyType then refills them from a saved record of the new type,
            // or leaves them blank when no records were loaded.
            SetTextBoxEmptyText();

            SetControlValue_ByProxyType(proxyType);
        }

        private delegate void SetEnabledDelegate(bool enabled, bool isSetTestBtn = false, bool isSetDropList = false);
        /// <summary>
        /// Run calls this from its worker thread, so it re-invokes itself on the UI thread. It
        /// toggles only txtDns, txtAddress and txtPort; the optional flags extend it to the test
        /// button and the type combo.
        /// </summary>
        private void SetEnabled(bool enabled, bool isSetTestBtn = false, bool isSetDropList = false)
        {
            if (InvokeRequired)
            {
                Invoke(new SetEnabledDelegate(SetEnabled), new object[] { enabled, isSetTestBtn, isSetDropList});
                return;
            }
            txtDns.Enabled = enabled;
            txtAddress.Enabled = enabled;
            txtPort.Enabled = enabled;

            if (isSetTestBtn)
            {
                confirmTestBtn.Enabled = enabled;
            }

            if (isSetDropList)
            {
                typeComboBox.Enabled = enabled;
            }
        }

        private void SetTextBoxEmptyText()
        {
            txtDns.Text = string.Empty;
            txtAddress.Text = string.Empty;
            txtPort.Text = string.Empty;
            txtUser.Text = string.Empty;
            txtPwd.Text = string.Empty;
        }

        /// <summary>
        /// Returns false after showing an error dialog when validation fails; info_ may already
        /// hold the new type by then. While the combo is disabled (a test is running) it returns
        /// true and leaves info_ untouched.
        /// </summary>
        private bool FillProxyParamer()
        {
            if (!typeComboBox.Enabled)
            {
                return true;
            }

            // The type comes from substring matches on the combo text rather than its index. The
            // browser label is tested first, and any text matching none of the three falls back to
            // NONE.
            if (typeComboBox.Texts.Trim().ToUpper().Contains("浏览器"))
            {
                info_.Type = Convert.ToInt16(ProxyInfo.ProxyType.IE);
            }
            else if (typeComboBox.Texts.Trim().ToUpper().Contains("HTTP"))
            {
                info_.Type = Convert.ToInt16(ProxyInfo.ProxyType.HTTP);
            }
            else if (typeComboBox.Texts.Trim().ToUpper().Contains("SOCKS5"))
            {
                info_.Type = Convert.ToInt16(ProxyInfo.ProxyType.SOCKS5);
            }
            else
            {
                info_.Type = Convert.ToInt16(ProxyInfo.ProxyType.NONE);
            }

            try
            {
                string port = txtPort.text.Trim();
                // A blank port is rejected only for HTTP and SOCKS5; for NONE or IE an empty port
                // is accepted and later stored as 0.
                if (((info_.Type == Convert.ToInt16(ProxyInfo.ProxyType.HTTP))
                    || info_.Type == Convert.ToInt16(ProxyInfo.ProxyType.SOCKS5))
                    && string.IsNullOrWhiteSpace(port))
                {
                    RealComExceptionTipForm errMsgInputForm = new RealComExceptionTipForm("端口号为空，请重新输入。");
                    errMsgInputForm.ShowDialog();
                    return false;
                }
                if (!string.IsNullOrWhiteSpace(txtAddress.Text.Trim())
                    || info_.Type == Convert.ToInt16(ProxyInfo.ProxyType.HTTP)
                    || info_.Type == Convert.ToInt16(ProxyInfo.ProxyType.SOCKS5))
                {
                    IPAddress.Parse(txtAddress.Text);
                    info_.ProxyAddress = txtAddress.Text;
                }
            }
            catch
            {
                RealComExceptionTipForm errMsgInputForm = new RealComExceptionTipForm("IP地址输入不正确，请重新输入。");
                errMsgInputForm.ShowDialog();
                return false;
            }

            info_.DNS = txtDns.Text;

            // An empty box stores 0, which SetLblTypeText turns back into an empty box when the
            // record is shown again.
            if (txtPort.Text == string.Empty)
            {
                info_.ProxyPort = 0;
            }
            else
            {
                info_.ProxyPort = Convert.ToInt32(txtPort.Text);
            }

            info_.User = txtUser.Text;
            info_.Pwd = txtPwd.Text;

            return true;
        }

        private void txtPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBoxKeyUp.AllowOnlyNum(e);
        }

        /// <summary>
        /// Worker-thread body started by confirmTestBtn_Click. It builds a ProxySocket from info_
        /// and tries to connect. A failure shows an error only if the test was not stopped.
        /// </summary>
        private void Run()
        {
             ProxySocket proxySocket = new  ProxySocket(info_);
             try
             {
                 socket_ = proxySocket.GetProxySocket();
             }
             catch (Exception)
             {
                 if (!stop_)
                 {
                     RealComExceptionTipForm errForm = new RealComExceptionTipForm("连接代理服务器失败。");
                     errForm.ShowDialog();
                 }
             }

            // All controls, including the combo and test button, are re-enabled before stop_ is
            // checked, so the panel unlocks whether or not the test was stopped.
            SetEnabled(true, true, true);

             if (!stop_)
             {
                 CreateProxySocketFinished();
             }
             else
             {
                 // When stopped, the socket obtained by the test is handed back to Realse instead
                 // of being reported.
                 proxySocket.Realse(ref socket_);
             }
        }

        private delegate void ConnectProxyFinishedEventHandler();
        /// <summary>
        /// Runs on the UI thread. The success dialog appears only when the connection produced a
        /// socket. For HTTP it also re-enables the fields and focuses txtDns.
        /// </summary>
        private void CreateProxySocketFinished()
        {
            if (InvokeRequired)
            {
                Invoke(new ConnectProxyFinishedEventHandler(CreateProxySocketFinished));
                return;
            }

            if (socket_ != null)
            {
                RealComExceptionTipForm infoFrom = new RealComExceptionTipForm("成功连接到代理服务器。");
                infoFrom.ShowDialog();
            }

            if (info_.Type == Convert.ToInt16(ProxyInfo.ProxyType.HTTP))
            {
                confirmTestBtn.Enabled = true;
                SetEnabled(true);
                txtDns.Focus();
            }
        }

        /// <summary>
        /// Selects the record's type in the combo by text. For HTTP and SOCKS5 it copies every
        /// stored field into the boxes; for NONE and IE it only disables the fields and leaves
        /// their text as is.
        /// </summary>
        private void SetLblTypeText(ProxyInfo info)
        {
            if (info == null || typeComboBox == null) return;
            if (info.Type == Convert.ToInt16(ProxyInfo.ProxyType.NONE))
            {
                typeComboBox.Texts = PROXY_NONE;
                SetEnabled(false);
            }
            else if (info.Type == Convert.ToInt16(ProxyInfo.ProxyType.IE))
            {
                typeComboBox.Texts = PROXY_IE;
                SetEnabled(false);
            }
            else if (info.Type == Convert.ToInt16(ProxyInfo.ProxyType.HTTP))
            {
                typeComboBox.Texts = PROXY_HTTP;
                txtDns.Text = info.DNS;
                txtAddress.Text = info.ProxyAddress;

                // Port 0 is the stored form of "no port", so it is shown as an empty box instead
                // of "0".
                if (info.ProxyPort > 0)
                {
                    txtPort.Text = info.ProxyPort.ToString();
                }
                else
                {
                    txtPort.Text = string.Empty;
                }

                txtUser.Text = info.User;
                txtPwd.Text = info.Pwd;

                SetEnabled(true);
            }
            else if (info.Type == Convert.ToInt16(ProxyInfo.ProxyType.SOCKS5))
            {
                typeComboBox.Texts = PROXY_SOCKS5;
                txtDns.Text = info.DNS;
                txtAddress.Text = info.ProxyAddress;

                if (info.ProxyPort > 0)
                {
                    txtPort.Text = info.ProxyPort.ToString();
                }
                else
                {
                    txtPort.Text = string.Empty;
                }

                txtUser.Text = info.User;
                txtPwd.Text = info.Pwd;

                SetEnabled(true);
            }
        }

        private void txtAddress_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBoxKeyUp.AllowOnlyNumAndPSymbol(e);
        }

        #region  接口类方法

        /// <summary>
        /// Returns false only when FillProxyParamer rejects the input. Because the combo is
        /// disabled during a test, Save returns true at once and stores nothing while a test is
        /// running.
        /// </summary>
        public bool Save()
        {
            if (!typeComboBox.Enabled)
            {
                return true;
            }

            stop_ = false;
            if (thread_ != null)
            {
                if (thread_.IsAlive)
                {
                    stop_ = true;
                }
            }

            if (FillProxyParamer())
            {
                // A proxy record is written only if no test was stopped, while NONE clears the
                // store. IE, for example, is saved as a record and sets Common_s.IsProxy to true.
                if (info_.Type != Convert.ToInt16(ProxyInfo.ProxyType.NONE) && !stop_)
                {
                    CNetWorkConfig.GetIntance().WriteFile(info_);
                    Common_s.IsProxy = true;
                }
                else if (info_.Type == Convert.ToInt16(ProxyInfo.ProxyType.NONE))
                {
                    CNetWorkConfig.GetIntance().DeleteDatas();
                    Common_s.IsProxy = false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only flags the running test; Run then suppresses its dialogs and releases its socket
        /// when it finishes.
        /// </summary>
        public void Cancle()
        {
            if (thread_ != null)
            {
                if (thread_.IsAlive)
                {
                    stop_ = true;
                }
            }
        }

        /// <summary>
        /// Marks the panel changed and forwards the event to the host's handler.
        /// </summary>
        private void txt_TextChanged(object sender, System.EventArgs e)
        {
            _valueIsChanged = true;
            _eventHandlerControlsValueChanged(sender,e);
        }
       

        public bool GetControlsValueIsChanged()
        {
            return _valueIsChanged;
        }
        #endregion

        /// <summary>
        /// Validates and copies the form first. Only on success does it lock the fields, test
        /// button and combo for the duration of the test and start Run on a new thread.
        /// </summary>
        private void confirmTestBtn_Click(object sender, EventArgs e)
        {
            if (FillProxyParamer())
            {
                confirmTestBtn.Enabled = false;
                SetEnabled(false);
                typeComboBox.Enabled = false;
                stop_ = false;
                thread_ = new Thread(new ThreadStart(Run));
                thread_.Start();
            }
        }

        private void NetWorkSettingControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking the control's background moves focus to the parent, away from the text
            // boxes.
            Parent.Focus();
        }

        /// <summary>
        /// Does nothing when no records were loaded, leaving the enabled state the caller just set.
        /// For HTTP and SOCKS5 it shows the saved record of that type, or a blank one.
        /// </summary>
        private void SetControlValue_ByProxyType(ProxyInfo.ProxyType type)
        {
            if (_proxyList == null || _proxyList.Count <= 0)
            {
                return;
            }

            if (type == ProxyInfo.ProxyType.NONE || type == ProxyInfo.ProxyType.IE)
            {
                SetTextBoxEmptyText();
                SetEnabled(false);
                confirmTestBtn.Enabled = false;
            }
            else if (type == ProxyInfo.ProxyType.HTTP || type == ProxyInfo.ProxyType.SOCKS5)
            {
                SetEnabled(true);
                confirmTestBtn.Enabled = true;
                SetLblTypeText(GetProxyInfoFromList(type, _proxyList));
            }
        }

        /// <summary>
        /// Returns the first record whose Type matches. With none, it returns a fresh ProxyInfo
        /// with only Type set, so SetLblTypeText still selects the right label. It returns null
        /// only for an empty or null list.
        /// </summary>
        private ProxyInfo GetProxyInfoFromList(ProxyInfo.ProxyType type, ArrayList list)
        {
            if (list == null || list.Count <= 0)
            {
                return null;
            }

            ProxyInfo infoReturn = new ProxyInfo();
            infoReturn.Type = Convert.ToInt16(type);
            for (int i = 0; i < list.Count; i++)
            {
                ProxyInfo info = (ProxyInfo)list[i];
                if (info.Type == Convert.ToInt16(type))
                {
                    infoReturn = info;
                    break;
                }
            }

            return infoReturn;
        }

        private void typeComboBox_MouseClick(object sender, MouseEventArgs e)
        {
             // Reports a change to the host without setting _valueIsChanged.
             _eventHandlerControlsValueChanged(sender,e);
        }

        /// <summary>
        /// Replaces the title text and shifts panel2 by the difference in measured text width. If
        /// the new title measures 40 px narrower, sizeX is 40, so panel2 moves from X 134 to 94 and
        /// widens from 223 to 263, keeping its right edge at 357.
        /// </summary>
        public void ModifyTitleHead()
        {
            string titleOldStr = label1.Text;
            System.Drawing.Graphics objGraphics = label1.CreateGraphics();
            SizeF oldTitle = objGraphics.MeasureString(titleOldStr, label1.Font);
            label1.Text = "网络设置";
            SizeF newTitle = objGraphics.MeasureString(label1.Text, label1.Font);
            int sizeX = (int)(oldTitle.Width - newTitle.Width);

            label1.Width = label1.Width + sizeX;
            panel2.Location = new Point(panel2.Location.X - (sizeX), panel2.Location.Y);
            panel2.Width = panel2.Width + sizeX;

            objGraphics.Dispose();
        }


    }
}
