/*
 * Shows one attached device as a row with a connect button, a name label and an inline rename
 * editor, and reports user actions to its owner through events and through calls on the main form.
 * On connect, the control runs adb to list the devices, checks that its own device serial is still
 * listed and not offline, then points the main form and the Helper statics at that device.
 * Renaming swaps the label for a text box with OK and Cancel icons. A saved name is persisted by
 * serial, written back to the shared device object and pushed to the form's top bar. The Enter key
 * also saves and then raises SaveAndCloseEventHandler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.RealComControl.RealComButton;
using MelsaRia.RealComControl.RealComTextBox;
using PelveRex.USBCommon;

namespace PelveRex.userControl
{
    public class DevicesUserControl : UserControl
    {
        public delegate void _saveAndCloseDelegate();

        private MelsaRia.RealComControl.RealComButton.RealComButton connectButton;
        private Label label1;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox tbRename;
        private RealComButtonWithFloat btnRename;
        private RealComButtonWithFloat btnOk;
        private RealComButtonWithFloat btnCancel;

        public EventHandler DeviceSelectedEventHandler
        {
            get { return deviceSelectedEventHandler; }
            set { deviceSelectedEventHandler = value; }
        }

        public EventHandler RenameDeviceEventHandler
        {
            get { return _renameDeviceEventHandler; }
            set { _renameDeviceEventHandler = value; }
        }

        /// <summary>
        /// Multicast target behind SaveAndCloseEventHandler; ProcessCmdKey invokes it after an
        /// Enter-key save.
        /// </summary>
        private _saveAndCloseDelegate di;

        public event _saveAndCloseDelegate SaveAndCloseEventHandler
        {
            add { di += value; }
            remove { di -= value; }
        }

        private IContainer components = null;

        private EventHandler deviceSelectedEventHandler = null;
        private EventHandler _renameDeviceEventHandler  = null;
        /// <summary>
        /// Hover flags, one per icon button, so each hover calls SetToolTip once and MouseLeave
        /// hides the tip only after a matching move.
        /// </summary>
        private bool _isMouseMoveRenameBtn = false;
        private bool _isMouseMoveOkBtn = false;
        private bool _isMouseMoveCancelBtn = false;
        private ToolTip _renameBtnTooltip = null;
        private ToolTip _okBtnTooltip = null;
        private ToolTip _cancelBtnTooltip = null;

        /// <summary>
        /// Shared with the owner: DeviceString is the adb serial used for matching and saving, and
        /// DeviceCompany is the display name that renaming overwrites.
        /// </summary>
        private DeviceObject _devicesObject;
        private Form1 form1;
        private Color oldBackColor;

        /// <summary>
        /// The argument i is not used. The device and form are stored before InitializeComponent
        /// because the constructor body reads the device right after the controls exist.
        /// </summary>
        public DevicesUserControl(DeviceObject dc, Form1 form, int i)
        {
            _devicesObject = dc;
            form1 = form;

            InitializeComponent();

            // User-painted double buffering with transparent back colour support suits the skinned
            // buttons, which all use Color.Transparent.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // The label starts with the device's current display name, replacing the designer's
            // placeholder text.
            label1.Text = _devicesObject.DeviceCompany;

            oldBackColor = BackColor;

            btnRename.Init((Bitmap)CloudRealImage.getImage(@"\image\mobileDataManage\rename.png"), null);
            // Layout is computed from the label and the control height, overriding the designer
            // positions. At the designer sizes, rename goes to X = 38 - 21 - 5 = 12, Y = (41 - 20)
            // / 2 = 10, the text box to (38, 9), OK to X = 38 + 172 + 5 = 215 and Cancel to X =
            // 215 + 16 + 5 = 236.
            btnRename.Location = new Point(label1.Location.X - btnRename.Width - 5, (this.Height - btnRename.Height) / 2);
            tbRename.Location = new Point(label1.Location.X, (this.Height - tbRename.Height) / 2);
            tbRename.Hide();
            btnOk.Init((Bitmap)CloudRealImage.getImage(@"\image\mobileDataManage\ok.png"), null);
            btnOk.Location = new Point(tbRename.Location.X + tbRename.Width + 5, tbRename.Location.Y);
            btnCancel.Init((Bitmap)CloudRealImage.getImage(@"\image\mobileDataManage\cancel.png"), null);
            btnCancel.Location = new Point(btnOk.Location.X + btnOk.Width + 5, btnOk.Location.Y);
            btnOk.Hide();
            btnCancel.Hide();

            // Each icon has its own ToolTip so hiding one never affects the others.
            _renameBtnTooltip = new ToolTip();
            _renameBtnTooltip.AutoPopDelay = 4000;
            _renameBtnTooltip.InitialDelay = 500;
            _renameBtnTooltip.ReshowDelay = 20;
            _renameBtnTooltip.ShowAlways = true;
            _renameBtnTooltip.SetToolTip(this.btnRename, "修改为个性设备名");

            _okBtnTooltip = new ToolTip();
            _okBtnTooltip.AutoPopDelay = 4000;
            _okBtnTooltip.InitialDelay = 500;
            _okBtnTooltip.ReshowDelay = 20;
            _okBtnTooltip.ShowAlways = true;
            _okBtnTooltip.SetToolTip(this.btnOk, "保存修改");

            _cancelBtnTooltip = new ToolTip();
            _cancelBtnTooltip.AutoPopDelay = 4000;
            _cancelBtnTooltip.InitialDelay = 500;
            _cancelBtnTooltip.ReshowDelay = 20;
            _cancelBtnTooltip.ShowAlways = true;
            _cancelBtnTooltip.SetToolTip(this.btnCancel, "取消修改");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (_renameBtnTooltip != null)
                    _renameBtnTooltip.Dispose();
                if (_okBtnTooltip != null)
                    _okBtnTooltip.Dispose();
                if (_cancelBtnTooltip != null)
                    _cancelBtnTooltip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires the child controls. The constructor then moves the rename, text box,
        /// OK and Cancel controls, so their Location values here do not hold at run time.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DevicesUserControl));
            this.label1 = new Label();
            this.connectButton = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.tbRename = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.btnCancel = new RealComButtonWithFloat();
            this.btnOk = new RealComButtonWithFloat();
            this.btnRename = new RealComButtonWithFloat();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(38, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(23, 12);
            this.label1.TabIndex = 13;
            this.label1.Text = "ddd";
            // 
            // connectButton
            // 
            this.connectButton.BackColor = Color.Transparent;
            this.connectButton.BackImg = (Bitmap)resources.GetObject("connectButton.BackImg");
            this.connectButton.BacklightLTRB = new Rectangle(0, 0, 0, 0);
            this.connectButton.ForeColor = SystemColors.ControlText;
            this.connectButton.Location = new Point(274, 10);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new Size(66, 22);
            this.connectButton.TabIndex = 12;
            this.connectButton.Text = "连接";
            this.connectButton.UseVisualStyleBackColor = false;
            this.connectButton.Click += new EventHandler(this.connectButton_Click);
            // 
            // tbRename
            // 
            this.tbRename.BackColor = Color.White;
            this.tbRename.font = new Font("Microsoft Sans Serif", 9f);
            this.tbRename.Ico = null;
            this.tbRename.IcoPadding = new Padding(3, 3, 0, 0);
            this.tbRename.IfForbiddenSysKeys = false;
            this.tbRename.IfNumOnly = false;
            this.tbRename.Isico = false;
            this.tbRename.IsPass = false;
            this.tbRename.lines = new string[0];
            this.tbRename.Location = new Point(40, 10);
            this.tbRename.MaxLength = 30;
            this.tbRename.Multiline = false;
            this.tbRename.Name = "tbRename";
            this.tbRename.PassChar = '\0';
            this.tbRename.ReadOnly = false;
            this.tbRename.Size = new Size(172, 22);
            this.tbRename.TabIndex = 14;
            this.tbRename.text = "";
            this.tbRename.TextBoxKeyEventEx = null;
            this.tbRename.TextBoxKeyUp = null;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.Location = new Point(242, 11);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(16, 16);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.MouseClick += new MouseEventHandler(this.btnCancel_MouseClick);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.Location = new Point(219, 11);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(16, 16);
            this.btnOk.TabIndex = 16;
            this.btnOk.MouseClick += new MouseEventHandler(this.btnOk_MouseClick);
            // 
            // btnRename
            // 
            this.btnRename.BackColor = Color.Transparent;
            this.btnRename.Location = new Point(6, 10);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new Size(21, 20);
            this.btnRename.TabIndex = 15;
            this.btnRename.MouseClick += new MouseEventHandler(this.btnRename_MouseClick);
            this.btnRename.MouseLeave += new EventHandler(this.btnRename_MouseLeave);
            this.btnRename.MouseMove += new MouseEventHandler(this.btnRename_MouseMove);
            // 
            // DevicesUserControl
            // 
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnRename);
            this.Controls.Add(this.tbRename);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.connectButton);
            this.Cursor = Cursors.Arrow;
            this.Name = "DevicesUserControl";
            this.Size = new Size(345, 41);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Null or whitespace values are ignored, so the label keeps its previous text.
        /// </summary>
        public void setText(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                label1.Text = value;
            }
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            // Requires adb.exe in the startup folder. The call blocks the UI thread until adb
            // exits.
            ArrayList adb = GetDevicesStr();
            // When adb lists nothing, the click returns silently, with no dialog and no events.
            if (adb != null && adb.Count > 0)
            {
                bool isExist = false;
                for (int i = 0; i < adb.Count; i++)
                {
                    // Values cast with as string are compared by string equality, so only an exact
                    // serial match counts as present.
                    if (_devicesObject != null && _devicesObject.DeviceString == adb[i] as string)
                    {
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                {
                    // The device is absent or offline, so an error dialog is shown and nothing on
                    // the form changes.
                    RealComExceptionTipForm form = new RealComExceptionTipForm("连接失败，请检查手机连接状态。");
                    form.ShowDialog();
                    return;
                }
            }
            else
                return;

            // Subscribers are notified before the form's connection fields change, so they still
            // see the previous connection.
            if (deviceSelectedEventHandler != null)
            {
                deviceSelectedEventHandler(sender, e);
            }
            form1.currentIMSICode = "000000"; //默认值对应手机默认的imsi
            //手机端要连接的device字符串赋值
            if (_devicesObject != null)
            {
                // The main form connects to this serial, and the display name becomes the unique
                // device id. CurrMobileModel is filled in only when it is blank.
                form1.currentDeviceToConnectStr = _devicesObject.DeviceString;
                Helper.CurrMobileModel_UniqueDeviceId = _devicesObject.DeviceCompany;
                if (string.IsNullOrWhiteSpace(Helper.CurrMobileModel))
                {
                    Helper.CurrMobileModel = Helper.CurrMobileModel_UniqueDeviceId;
                }
            }
            form1.ChangeMobilePhoneConnectTodo(true);
            // Repeats the Helper assignments after ChangeMobilePhoneConnectTodo, so these values
            // stand even if that call changed them.
            if (_devicesObject != null)
            {
                Helper.CurrMobileModel_UniqueDeviceId = _devicesObject.DeviceCompany;
                if (string.IsNullOrWhiteSpace(Helper.CurrMobileModel))
                {
                    Helper.CurrMobileModel = Helper.CurrMobileModel_UniqueDeviceId;
                }
            }
            form1.CloseAllOpenWindows();
        }

        /// <summary>
        /// Marks this row as the active connection: the button is disabled and its caption changed,
        /// and nothing here re-enables it.
        /// </summary>
        public void SetUnEnabled()
        {
            connectButton.Enabled = false;
            connectButton.Text = "当前连接";
        }

        private void btnRename_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            // Raised on every left click, both when opening and when closing the editor, before
            // the toggle happens.
            if (_renameDeviceEventHandler != null)
            {
                _renameDeviceEventHandler(this, e);
            }
            if (!tbRename.Visible)//显示编辑框
            {
                tbRename.Show();
                // The editor always opens with the current label text, so text left over from a
                // cancelled edit is overwritten.
                tbRename.text = label1.Text;
                label1.Hide();
                btnOk.Show();
                btnCancel.Show();
            }
            else//隐藏编辑框
            {
                // If the name is blank, HideTbAndSave keeps the text box open, and OK and Cancel
                // stay shown with it.
                HideTbAndSave();
                if (!tbRename.Visible)
                {
                    btnCancel.Hide();
                    btnOk.Hide();
                }
            }
        }

        /// <summary>
        /// Does nothing unless the editor is open, so callers may invoke it at any time.
        /// </summary>
        public void HideTbAndSave()
        {
            if (tbRename.Visible)
            {
                // A blank or whitespace name shows a dialog and leaves edit mode as it is, with
                // nothing saved.
                if (string.IsNullOrWhiteSpace(tbRename.text))
                {
                    RealComExceptionTipForm form = new RealComExceptionTipForm("设备名不可为空，请重新输入。");
                    form.ShowDialog();
                    return;
                }

                label1.Text = tbRename.text;
                label1.Show();
                tbRename.Hide();
                btnCancel.Hide();
                btnOk.Hide();

                // Saves only a real change. If the label was "A1" and "A1" is confirmed, nothing
                // is written. If it is changed to "B2", the name is saved under the serial, the
                // shared object is updated, and the top bar refreshes.
                if (label1.Text != _devicesObject.DeviceCompany)
                {
                    Helper.SaveDeviceDiyName(_devicesObject.DeviceString, label1.Text);
                    _devicesObject.DeviceCompany = label1.Text;
                    if (form1 != null)
                    {
                        form1.top.modifyDeviceName();
                    }
                }
            }
        }

        private void btnOk_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // With the editor open, the rename handler takes its save branch. That also raises
            // RenameDeviceEventHandler with this control as the sender.
            btnRename_MouseClick(sender, e);

            if (!tbRename.Visible)
            {
                btnOk.Hide();
                btnCancel.Hide();
            }
        }

        /// <summary>
        /// Discards the edit. The label keeps its text and nothing is saved.
        /// </summary>
        private void btnCancel_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            label1.Show();
            tbRename.Hide();

            btnCancel.Hide();
            btnOk.Hide();
        }

        /// <summary>
        /// Shared hover handler. The sender decides which tooltip is re-armed, and a hidden or
        /// non-skinned sender is ignored.
        /// </summary>
        private void btnRename_MouseMove(object sender, MouseEventArgs e)
        {
            RealComButtonWithFloat btn = sender as RealComButtonWithFloat;
            if (btn == null || !btn.Visible)
                return;

            if (btn == btnRename)
            {
                if (!_isMouseMoveRenameBtn)
                {
                    _renameBtnTooltip.SetToolTip(this.btnRename, "修改为个性设备名");
                    _isMouseMoveRenameBtn = true;
                }
            }
            else if (btn == btnOk)
            {
                if (!_isMouseMoveOkBtn)
                {
                    _okBtnTooltip.SetToolTip(this.btnOk, "保存修改");
                    _isMouseMoveOkBtn = true;
                }
            }
            else if (btn == btnCancel)
            {
                if (!_isMouseMoveCancelBtn)
                {
                    _cancelBtnTooltip.SetToolTip(this.btnCancel, "取消修改");
                    _isMouseMoveCancelBtn = true;
                }
            }
        }

        /// <summary>
        /// Hides the tip and clears the flag so the next hover sets the tooltip again.
        /// </summary>
        private void btnRename_MouseLeave(object sender, EventArgs e)
        {
            RealComButtonWithFloat btn = sender as RealComButtonWithFloat;
            if (btn == null || !btn.Visible)
                return;

            if (btn == btnRename)
            {
                if (_isMouseMoveRenameBtn)
                {
                    _renameBtnTooltip.Hide(btnRename);
                    _isMouseMoveRenameBtn = false;
                }
            }
            else if (btn == btnOk)
            {
                if (_isMouseMoveOkBtn)
                {
                    _okBtnTooltip.Hide(btnOk);
                    _isMouseMoveOkBtn = false;
                }
            }
            else if (btn == btnCancel)
            {
                if (_isMouseMoveCancelBtn)
                {
                    _cancelBtnTooltip.Hide(btnCancel);
                    _isMouseMoveCancelBtn = false;
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 0x100 is the Win32 WM_KEYDOWN message, so only the key press, not its release,
            // triggers a save.
            if (msg.Msg == 0x100 && (int)keyData == (int)Keys.Return)
            {
                if (tbRename.Visible)
                {
                    HideTbAndSave();

                    // Raised only when the save closed the editor; a blank name leaves it open.
                    if (!tbRename.Visible && this.di != null)
                        this.di();
                }
            }

            // Enter is always passed on to the base class as well, so the parent form still sees
            // it.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private ArrayList GetDevicesStr()
        {
            ArrayList deviceNames = new ArrayList();

            Process P = new Process();
            P.StartInfo.FileName = Application.StartupPath + "\\adb.exe";

            P.StartInfo.UseShellExecute = false;
            P.StartInfo.RedirectStandardInput = true;
            P.StartInfo.RedirectStandardOutput = true;
            P.StartInfo.RedirectStandardError = true;

            P.StartInfo.CreateNoWindow = true;
            P.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            P.StartInfo.Arguments = " devices";
            P.Start();

            string res = "";
            // The whole output is read before WaitForExit, which keeps the wait from stalling on a
            // full output pipe.
            res = P.StandardOutput.ReadToEnd();
            P.WaitForExit();
            P.Dispose();

            deviceNames = DevicesFromResult(res);

            return deviceNames;
        }

        /// <summary>
        /// Parses adb devices output into serials. For "List of devices
        /// attached\r\nS1\tdevice\r\nS2\toffline\r\n", the header has no tab and is skipped, S1 is
        /// kept and S2 is dropped, giving [S1].
        /// </summary>
        private ArrayList DevicesFromResult(string res)
        {
            ArrayList ar = new ArrayList();
            int startindex = res.IndexOf("\n");
            // Output with no newline, or with one only at position 0, yields an empty list.
            if (startindex > 0)
            {
                res = res.Replace("\r\n", "\n");
                string[] strings = res.Split('\n');

                for (int j = 0; j < strings.Length; j++)
                {
                    if (!string.IsNullOrWhiteSpace(strings[j]))
                    {
                        int index1 = strings[j].IndexOf("\t");
                        if (index1 > 0)
                        {
                            string temp = strings[j].Substring(0, index1);
                            string temp1 = strings[j].Substring(index1 + 1, strings[j].Length - index1 - 1);
                            // Only the exact state text "offline" is excluded. Every other state
                            // after the tab is kept as a listed device.
                            if (temp1 == "offline")
                            {
                                continue;
                            }

                            ar.Add(temp);
                        }
                    }
                }
            }
            return ar;
        }
    }
}
