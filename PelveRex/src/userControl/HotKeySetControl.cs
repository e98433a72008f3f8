/*
 * Lets the user choose between Enter and Ctrl+Enter for sending and define the screenshot hotkey,
 * then saves both to the "HotKeySet" section of the INI file. On load, the send mode comes from
 * the INI value or the int constructor, and the hotkey display is rebuilt from the Keys
 * combination held in Common_s. GetKeyDataString and GetKeyDataByString translate between Keys
 * names and the friendlier text shown in the box. SaveChange writes the send mode, then either
 * clears the hotkey or re-registers it under id 100 on the main form's window through user32,
 * falling back to "无" when Windows refuses; a page never shown leaves the hotkey as it is. Any
 * radio click or hotkey text change raises the value-changed handler supplied by the host.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PelveRex.userControl;

namespace PelveRex.userControl
{
    /// <summary>
    /// 热键设置控件
    /// </summary>
    public partial class HotKeySetControl : UserControl
    {
        /// <summary>
        /// Set to true by a radio-button click or a hotkey text change and never reset in this
        /// class, so once true it stays true for the life of the control; read through
        /// GetControlsValueIsChanged.
        /// </summary>
        private bool _valueIsChanged = false;

        /// <summary>
        /// 输入事件的值是否有更改
        /// </summary>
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

        #region Declare
        private const int WM_HOTKEY = 0x0312;
        private Keys hotKeyData = Keys.W | Keys.Control | Keys.Alt;
        /// <summary>
        /// Shown in the box by the Load handler before Init replaces it with text rebuilt from
        /// Common_s; if Init throws partway through, the box keeps this text.
        /// </summary>
        private string defaultHotKeyStr = "Ctrl + Alt + W";
        #endregion

        #region 方法
        /// <summary>
        /// Reads SendMode from the INI file; a value int.Parse cannot read makes it throw, the
        /// exception is swallowed, and sendmode stays 0, so Init then checks neither radio button.
        /// </summary>
        public HotKeySetControl(INIClass iniclass)
        {
            InitializeComponent();
            ini = iniclass;
            try
            {
                sendmode = int.Parse(ini.IniReadValue("HotKeySet", "SendMode"));
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Leaves ini null, so SetSendMode does nothing for a control built this way.
        /// </summary>
        public HotKeySetControl(int mode)
        {
            InitializeComponent();
            sendmode = mode;
        }
        /// <summary>
        /// 登记热键
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="id"></param>
        /// <param name="fsModifiers"></param>
        /// <param name="vk"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, MyKeys fsModifiers, Keys vk);

        /// <summary>
        /// 注销热键
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
        private void HotKeySetControl_Load(object sender, EventArgs e)
        {
            this.tbHotKeys.Text = this.defaultHotKeyStr;
            this.tbHotKeys.TextChangedEvent += new EventHandler(tbHotKeysTextChangedHandle);
            this.tbHotKeys.LostFocus += new EventHandler(tbHotKeys_LostFocus);
            // An empty ContextMenu replaces the text box's built-in edit menu, so right-clicking
            // offers no edit commands.
            this.tbHotKeys.ContextMenu = new ContextMenu();
            // Runs after the default text is set, so the text Init rebuilds from Common_s
            // overwrites it; Init bases the radio choice on the sendmode field.
            this.Init(sendmode);
        }
        /// <summary>
        /// Leaving the box with only half a combination (no result or no main key) wipes both the
        /// box and the shared Common_s values and shows "无", so an incomplete hotkey does not
        /// survive focus loss. Nothing is unregistered here; that happens in SaveChange.
        /// </summary>
        private void tbHotKeys_LostFocus(object sender, EventArgs e)
        {
            if (this.tbHotKeys.HotKeysResult == Keys.None || this.tbHotKeys.HostKey == Keys.None)
            {
                this.tbHotKeys.HotKeysResult = Keys.None;
                this.tbHotKeys.HostKey = Keys.None;
                Common_s.CurrCaptureScreenHotKey = Keys.None;
                Common_s.OtherKey = Keys.None;
                this.tbHotKeys.Text = "无";
                this.tbHotKeys.SelectionStart = this.tbHotKeys.Text.Length;
            }
        }
        /// <summary>
        /// 获取发送方式设定的值
        /// </summary>
        /// <returns></returns>
        public int getSetValue()
        {
            // If neither button is checked, for example when sendmode was 0 at load, both tests
            // fail and the previous sendmode is returned unchanged; the field is updated as a side
            // effect.
            if (this.radioButton_Enter.Checked == true)
            {
                sendmode = 1;
            }
            if (this.radioButton_Ctrl.Checked == true)
            {
                sendmode = 2;
            }
            return sendmode;
        }
        /// <summary>
        /// 保存修改
        /// </summary>
        /// <returns></returns>
        public bool SaveChange()
        {
            // SendMode is written before any hotkey work, so it is saved even when the
            // registration below fails and the method returns false.
            sendmode = getSetValue();
            ini.IniWriteValue("HotKeySet", "SendMode", sendmode.ToString());

            // The box is filled by the Load handler: on a page never shown it is empty, and the
            // hotkey in the INI file and Common_s stays as it is.
            if (this.tbHotKeys.Text == "")
            {
                return true;
            }

            // An incomplete or cleared hotkey removes whatever is registered under id 100, stores
            // "None" in the INI file and still counts as success.
            if (this.tbHotKeys.HotKeysResult == Keys.None || this.tbHotKeys.HostKey == Keys.None)
            {
                Common_s.CurrCaptureScreenHotKey = Keys.None;
                Common_s.OtherKey = Keys.None;
                UnregisterHotKey(Common_s.MAINFORM.Handle, 100);
                this.ini.IniWriteValue("HotKeySet", "CaptureScreen", "None");
                Common_s.DefaultCaptureScreenHotKeyString = this.tbHotKeys.Text;
                return true;
            }

            // Builds the INI form of the hotkey. For example, "Ctrl + Alt + W" becomes "Control +
            // Alt + W", splits on "+" into "Control ", " Alt " and " W", and each piece is mapped
            // back to a Keys name, giving "Control#Alt#W#" with a trailing separator.
            string keySettingTxtNew = "";

            string currHotKeyStr = this.tbHotKeys.Text;
            currHotKeyStr = currHotKeyStr.Replace("Ctrl", "Control");
            currHotKeyStr = currHotKeyStr.Replace("NumPad +", "Add");
            string[] currHotKeyStrArry = currHotKeyStr.Split(new string[] { "+" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < currHotKeyStrArry.Length; i++)
            {
                // Turns display symbols such as "=" or "5" back into names like "Oemplus" or "D5";
                // unmatched pieces come back with their surrounding spaces, which Enum.Parse
                // trims.
                string tmpKeyData = GetKeyDataByString(currHotKeyStrArry[i]);
                keySettingTxtNew += ((Keys)Enum.Parse(typeof(Keys), tmpKeyData)).ToString() + "#";
            }

            // Any comma in the joined names, which Keys.ToString emits for a combined value,
            // becomes "$", so the stored text holds no commas.
            keySettingTxtNew = keySettingTxtNew.Replace(",", "$");

            // Publishes the box's values to Common_s before registering; the failure branch clears
            // them again.
            Common_s.CurrCaptureScreenHotKey = this.tbHotKeys.HotKeysResult;
            Common_s.OtherKey = this.tbHotKeys.HostKey;

            // Modifiers are read from the flag names of the combined value. For Ctrl+Alt+W it
            // prints "W, Control, Alt", which yields MyKeys.Ctrl | MyKeys.Alt = 3.
            string CurrCaptureVal = Common_s.CurrCaptureScreenHotKey.ToString();

            // Starts with no modifiers and adds one flag for each modifier name found below.
            MyKeys mtmp = MyKeys.None;
            if (CurrCaptureVal.Contains("Ctrl") || CurrCaptureVal.Contains("Control"))
            {
                mtmp = mtmp | MyKeys.Ctrl;
            }
            if (CurrCaptureVal.Contains("Shift"))
            {
                mtmp = mtmp | MyKeys.Shift;
            }
            if (CurrCaptureVal.Contains("Alt"))
            {
                mtmp = mtmp | MyKeys.Alt;
            }

            //注销热键
            bool unHotResult = UnregisterHotKey(Common_s.MAINFORM.Handle, 100);

            //添加新的热键
            bool RegisterHotKeyMgr = RegisterHotKey(Common_s.MAINFORM.Handle, 100, mtmp, Common_s.OtherKey);
            // Registration runs after id 100 is unregistered and targets the main form's handle,
            // so WM_HOTKEY for the screenshot is posted to that window. On refusal, the user is
            // warned, the box and Common_s are reset to no hotkey, the INI file stores "None", and
            // false tells the caller the hotkey was not saved.
            if (!RegisterHotKeyMgr)
            {
                VallaZaExceptionTipForm form = new VallaZaExceptionTipForm("您设置的热键可能已被系统使用，请重新设置。");
                form.ShowDialog();
                form.Dispose();

                this.tbHotKeys.HotKeysResult = Keys.None;
                this.tbHotKeys.HostKey = Keys.None;
                Common_s.CurrCaptureScreenHotKey = Keys.None;
                Common_s.OtherKey = Keys.None;
                this.tbHotKeys.Text = "无";
                this.tbHotKeys.SelectionStart = this.tbHotKeys.Text.Length;
                this.ini.IniWriteValue("HotKeySet", "CaptureScreen", "None");
                Common_s.DefaultCaptureScreenHotKeyString = this.tbHotKeys.Text;

                return false;
            }
            else
            {
                // On success, the INI file keeps the "#"-joined names and Common_s keeps the
                // registered keys. The box's key fields are cleared, but its text is kept as the
                // new default display string.
                this.ini.IniWriteValue("HotKeySet", "CaptureScreen", keySettingTxtNew);
                this.tbHotKeys.HotKeysResult = Keys.None;
                this.tbHotKeys.HostKey = Keys.None;
                Common_s.DefaultCaptureScreenHotKeyString = this.tbHotKeys.Text;

                return true;

            }

        }
        /// <summary>
        /// Radio selection follows sendmode: 1 checks Enter, 2 checks Ctrl+Enter, and any other
        /// value leaves both unchecked.
        /// </summary>
        private void Init(int p)
        {
            if (sendmode == 1)
            {
                radioButton_Enter.Checked = true;
            }
            else if (sendmode == 2)
            {
                radioButton_Ctrl.Checked = true;
            }
            /***初始化截屏热键*/
            try
            {
                // Example: Common_s holding Ctrl+Alt+W prints "W, Control, Alt", becomes "W#
                // Control# Alt" and splits into "W", " Control" and " Alt".
                defaultHotKeyStr = Common_s.CurrCaptureScreenHotKey.ToString();
                defaultHotKeyStr = defaultHotKeyStr.Replace(",", "#");
                defaultHotKeyStr = defaultHotKeyStr.Replace("Ctrl", "Control");
                bool isExistCtrl = false;
                bool isExistAlt = false;
                bool isExistShift = false;
                string[] defaultHotKeyStrArry = defaultHotKeyStr.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                string mainKeyValue = "";
                for (int i = 0; i < defaultHotKeyStrArry.Length; i++)
                {
                    string tmpKeyData = GetKeyDataByString(defaultHotKeyStrArry[i]);
                    // Each piece is trimmed before parsing because the split leaves the space that
                    // followed each comma.
                    Keys k = (Keys)Enum.Parse(typeof(Keys), tmpKeyData.Trim());
                    string keyStr = GetKeyDataString(k);
                    // A piece that names no modifier is taken as the main key; if several do, the
                    // last one wins. A None value arrives here as "无" through GetKeyDataString and
                    // becomes the main key text.
                    if (!keyStr.Trim().ToLower().Contains("control") && !keyStr.Trim().ToLower().Contains("ctrl") && !keyStr.Trim().ToLower().Contains("shift") && !keyStr.Trim().ToLower().Contains("alt"))
                    {
                        mainKeyValue = keyStr;
                    }
                    if (keyStr.Trim().ToLower().Contains("control") || keyStr.Trim().ToLower().Contains("ctrl"))
                    {
                        isExistCtrl = true;
                    }
                    if (keyStr.Trim().ToLower().Contains("shift"))
                    {
                        isExistShift = true;
                    }
                    if (keyStr.Trim().ToLower().Contains("alt"))
                    {
                        isExistAlt = true;
                    }
                }

                // Rebuilt in a fixed order (Ctrl, Shift, Alt, then the main key), so the example
                // gives "Ctrl + Alt + W" whatever order ToString used.
                defaultHotKeyStr = "";

                if (isExistCtrl)
                {
                    defaultHotKeyStr = "Ctrl + ";
                }
                if (isExistShift)
                {
                    defaultHotKeyStr += "Shift + ";
                }
                if (isExistAlt)
                {
                    defaultHotKeyStr += "Alt + ";
                }

                defaultHotKeyStr += mainKeyValue;
                // Any leftover "None" becomes "无", the same text the box shows for no hotkey.
                defaultHotKeyStr = defaultHotKeyStr.Replace("None", "无");
                tbHotKeys.Text = defaultHotKeyStr;
                Common_s.DefaultCaptureScreenHotKeyString = defaultHotKeyStr;
                // Copying Common_s into the box means an unchanged save re-registers the same keys
                // instead of taking the cleared branch in SaveChange.
                tbHotKeys.HotKeysResult = Common_s.CurrCaptureScreenHotKey;
                tbHotKeys.HostKey = Common_s.OtherKey;
            }
            catch
            {

            }
        }
        #endregion
        /// <summary>
        /// The value-changed delegate is invoked without a null check, so the host must assign
        /// EventHandlerControlsValueChanged before the user can click. Using MouseUp rather than
        /// CheckedChanged means checks made in code by Init or SetSendMode do not mark the control
        /// as changed.
        /// </summary>
        private void radioButton_MouseUp(object sender, MouseEventArgs e)
        {
            _valueIsChanged = true;
            _eventHandlerControlsValueChanged(sender, e);
        }
        /// <summary>
        /// 获取输入事件的值是否有更改
        /// </summary>
        /// <returns>输入事件的值是否有更改</returns>
        public bool GetControlsValueIsChanged()
        {
            return _valueIsChanged;
        }
        /// <summary>
        /// Same rule as the radio handler: the delegate must be set before the hotkey text can
        /// change.
        /// </summary>
        private void tbHotKeysTextChangedHandle(object sender, EventArgs e)
        {
            _valueIsChanged = true;
            _eventHandlerControlsValueChanged(sender, e);
        }

        /// <summary>
        /// Any mode other than 1, including 0, selects Ctrl+Enter and is written as 2; with
        /// isWriteIniFile false, only the radio button changes. The sendmode field is not updated
        /// here, because getSetValue re-derives it from the radio buttons.
        /// </summary>
        public void SetSendMode(byte mode, bool isWriteIniFile = true)
        {
            if (ini == null)
            {
                return;
            }
            if (mode == 1)
            {
                if (isWriteIniFile)
                {
                    ini.IniWriteValue("HotKeySet", "SendMode", mode.ToString());
                }
                radioButton_Enter.Checked = true;
            }
            else
            {
                if (isWriteIniFile)
                {
                    mode = 2;
                    ini.IniWriteValue("HotKeySet", "SendMode", mode.ToString());
                }
                radioButton_Ctrl.Checked = true;
            }
        }

        public byte GetSendKeyMode()
        {
            // Called for its side effect of refreshing sendmode from the radio buttons; the int is
            // then narrowed to byte.
            getSetValue();
            return (byte)sendmode;
        }

        /// <summary>
        /// Converts a Keys value to display text, and only the first matching name is replaced. For
        /// example, Keys.D5 gives "5", Keys.Next gives "PageDown" and Keys.Oemplus gives "=". Names
        /// containing Delete, Back, Space, Esc, Return, Menu or None become "无".
        /// </summary>
        public static string GetKeyDataString(Keys keyData)
        {
            string result = "";
            result =keyData.ToString();
            if (result.Contains("Oemplus"))
            {
                result = result.Replace("Oemplus", "=");
            }
            else if (result.Contains("OemMinus"))
            {
                result = result.Replace("OemMinus", "-");
            }
            else if (result.Contains("Oemtilde"))
            {
                result = result.Replace("Oemtilde", "`");
            }
            else if (result.Contains("Oem5"))
            {
                result = result.Replace("Oem5", "\\");
            }
            else if (result.Contains("Oemcomma"))
            {
                result = result.Replace("Oemcomma", ",");
            }
            else if (result.Contains("OemPeriod"))
            {
                result = result.Replace("OemPeriod", ".");
            }
            else if (result.Contains("OemQuestion"))
            {
                result = result.Replace("OemQuestion", "/");
            }
            else if (result.Contains("Oem1"))
            {
                result = result.Replace("Oem1", ";");
            }
            else if (result.Contains("Oem7"))
            {
                result = result.Replace("Oem7", "'");
            }
            else if (result.Contains("Oem6"))
            {
                result = result.Replace("Oem6", "]");
            }
            else if (result.Contains("OemOpenBrackets"))
            {
                result = result.Replace("OemOpenBrackets", "[");
            }
            else if (result.Contains("Divide"))
            {
                result = result.Replace("Divide", "NumPad /");
            }
            else if (result.Contains("Multiply"))
            {
                result = result.Replace("Multiply", "NumPad *");
            }
            else if (result.Contains("Subtract"))
            {
                result = result.Replace("Subtract", "NumPad -");
            }
            else if (result.Contains("Add"))
            {
                result = result.Replace("Add", "NumPad +");
            }
            else if (result.Contains("Decimal"))
            {
                result = result.Replace("Decimal", "NumPad .");
            }
            else if (result.Contains("Next"))
            {
                result = result.Replace("Next", "PageDown");
            }
            else if (result.Contains("D0"))
            {
                result = result.Replace("D0", "0");
            }
            else if (result.Contains("D1"))
            {
                result = result.Replace("D1", "1");
            }
            else if (result.Contains("D2"))
            {
                result = result.Replace("D2", "2");
            }
            else if (result.Contains("D3"))
            {
                result = result.Replace("D3", "3");
            }
            else if (result.Contains("D4"))
            {
                result = result.Replace("D4", "4");
            }
            else if (result.Contains("D5"))
            {
                result = result.Replace("D5", "5");
            }
            else if (result.Contains("D6"))
            {
                result = result.Replace("D6", "6");
            }
            else if (result.Contains("D7"))
            {
                result = result.Replace("D7", "7");
            }
            else if (result.Contains("D8"))
            {
                result = result.Replace("D8", "8");
            }
            else if (result.Contains("D9"))
            {
                result = result.Replace("D9", "9");
            }
            else if (result.Contains("Delete") || result.Contains("Back") || result.Contains("Space") || result.Contains("Esc") || result.Contains("Return") || result.Contains("Menu") || result.Contains("None"))
            {
                result = "无";
            }
            return result;
        }

        /// <summary>
        /// Reverses GetKeyDataString for one piece of display text. Empty or whitespace input gives
        /// "None", trimmed symbols map back to Keys names, and the modifier virtual keys
        /// ControlKey, ShiftKey and Menu map to the flag names Control, Shift and Alt. Anything
        /// else is returned exactly as given, spaces included.
        /// </summary>
        public static string GetKeyDataByString(string keyStrValue)
        {

            string result = keyStrValue;
            if (String.IsNullOrWhiteSpace(result))
            {
                return Keys.None.ToString();
            }

            if (result.Trim() == "=")
            {
                result = "Oemplus";
            }
            else if (result.Trim() == "-")
            {
                result = "OemMinus";
            }
            else if (result.Trim() == "`")
            {
                result = "Oemtilde";
            }
            else if (result.Trim() == "\\")
            {
                result = "Oem5";
            }
            else if (result.Trim() == ",")
            {
                result = "Oemcomma";
            }
            else if (result.Trim() == ".")
            {
                result = "OemPeriod";
            }
            else if (result.Trim() == "/")
            {
                result = "OemQuestion";
            }
            else if (result.Trim() == ";")
            {
                result = "Oem1";
            }
            else if (result.Trim() == "'")
            {
                result = "Oem7";
            }
            else if (result.Trim() == "[")
            {
                result = "OemOpenBrackets";
            }
            else if (result.Trim() == "]")
            {
                result = "Oem6";
            }
            else if (result.Trim() == "NumPad /")
            {
                result = "Divide";
            }
            else if (result.Trim() == "NumPad *")
            {
                result = "Multiply";
            }
            else if (result.Trim() == "NumPad -")
            {
                result = "Subtract";
            }
            else if (result.Trim() == "NumPad +")
            {
                result = "Add";
            }
            else if (result.Trim() == "NumPad .")
            {
                result = "Decimal";
            }
            else if (result.Trim() == "PageDown")
            {
                result = "Next";
            }
            else if (result.Trim() == "0")
            {
                result = "D0";
            }
            else if (result.Trim() == "1")
            {
                result = "D1";
            }
            else if (result.Trim() == "2")
            {
                result = "D2";
            }
            else if (result.Trim() == "3")
            {
                result = "D3";
            }
            else if (result.Trim() == "4")
            {
                result = "D4";
            }
            else if (result.Trim() == "5")
            {
                result = "D5";
            }
            else if (result.Trim() == "6")
            {
                result = "D6";
            }
            else if (result.Trim() == "7")
            {
                result = "D7";
            }
            else if (result.Trim() == "8")
            {
                result = "D8";
            }
            else if (result.Trim() == "9")
            {
                result = "D9";
            }
            else if (result.Trim() == "ControlKey")
            {
                result = "Control";
            }
            else if (result.Trim() == "ShiftKey")
            {
                result = "Shift";
            }
            else if (result.Trim() == "Menu")
            {
                result = "Alt";
            }
            else
            {
                result = keyStrValue;
            }
            return result;
        }
        /// <summary>
        /// 自定义快捷键
        /// </summary>
        /// <remarks>
        /// 采用位运算
        /// 0000  0  无功能键                   
        /// 0001  1  Alt                        
        /// 0010  2  Ctrl                       
        /// 0100  4  Shift                      
        /// 1000  8  Windows                    
        /// </remarks>
        public enum MyKeys
        {
            /// <summary>
            /// These values equal the Win32 MOD_ALT, MOD_CONTROL, MOD_SHIFT and MOD_WIN modifier
            /// flags, so a combined value passes straight to RegisterHotKey as fsModifiers.
            /// </summary>
            None = 0,
            Alt = 1,
            Ctrl = 2,
            Shift = 4,
            Win = 8
        }
        /// <summary>
        /// 1 means Enter sends and 2 means Ctrl+Enter sends; stays 0 when the INI value cannot be
        /// parsed.
        /// </summary>
        private int sendmode;//发送方式

        private EventHandler _eventHandlerControlsValueChanged;
        /// <summary>
        /// Null when the control is built from a mode number; SetSendMode checks for that case.
        /// </summary>
        private INIClass ini;
    }
}
