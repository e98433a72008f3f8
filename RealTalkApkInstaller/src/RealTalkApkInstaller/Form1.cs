/*
 * Installs one Android package from a single window, using the adb and aapt tools found in the
 * startup folder. The constructor starts a background thread that lists devices through adb. Load
 * runs aapt to fill an ApkFileInfo, then reads the icon out of the package archive. The check
 * thread marshals back through Invoke to fill the device box, and install is enabled only when
 * both devices and package info exist. Install runs adb on another thread and reports back through
 * Invoke. After success a countdown timer launches the companion program and exits the process.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;
using System.Diagnostics;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using USBCommon;
using USBCommon.USBHelper;
using System.Threading;
using System.Collections;

namespace RealTalkApkInstaller
{
    public partial class Form1 : VallaZaBaseForm
    {
        #region 属性

        /// <summary>
        /// Package path given to the constructor; read by Load, and by the install thread both for
        /// adb install and for the fallback copy.
        /// </summary>
        private string _apkFilePath;
        /// <summary>
        /// Archive entry path of the package icon, taken from aapt output; UnZipFiles depends on
        /// it, so the aapt parse must run first. Null when the markers were not found.
        /// </summary>
        private string _iconFilePath;
        /// <summary>
        /// Null when parsing failed; checkDeviceHandle tests it, so install stays disabled even
        /// when devices are found.
        /// </summary>
        private ApkFileInfo _fileVerInfo = null;
        /// <summary>
        /// Replaced by every startAndroidService call, from whichever thread makes it, so it can be
        /// newer than what the device box shows.
        /// </summary>
        private ArrayList _deviceList = null;
        /// <summary>
        /// The list the device box was last filled from; the box's index maps onto this list.
        /// </summary>
        private ArrayList _shownDeviceList = null;
        /// <summary>
        /// Countdown seconds after success; timer_Tick shows 5 down to 0 and exits on the tick
        /// after 0.
        /// </summary>
        private int _timerInterval = 5;
        /// <summary>
        /// Written by the install thread and read on the UI thread; it decides what the install
        /// button does and whether closing launches the companion program.
        /// </summary>
        private bool _isInstallSucc = false;
        /// <summary>
        /// Non-null while a device check is pending; the re-check link will not start a second one,
        /// and checkDeviceHandle and FormClosing set it back to null.
        /// </summary>
        private Thread _checkDeviceThread = null;

        #endregion
        #region 构造

        /// <summary>
        /// Builds only the controls. No package path is stored and no device check starts, so Load
        /// gets null package info and install stays disabled.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        public Form1(string filePath)
        {
            InitializeComponent();

            _apkFilePath = filePath;

            // The re-check link stays hidden until the first device check reports.
            this.llbCheckAgain.Hide();

            // Optional skin image; if the file is missing the form keeps its default background.
            string bkgImagePath = System.Windows.Forms.Application.StartupPath + "\\images\\apkInstaller\\mainFormBkg.png";
            if (File.Exists(bkgImagePath))
            {
                this.BackgroundImage = Image.FromFile(bkgImagePath);
            }

            // Starts before Load runs, so checkDeviceHandle may report before or after the package
            // info is parsed; it enables install only if _fileVerInfo is non-null at that moment.
            _checkDeviceThread = new Thread(checkDeviceThreadFun);
            _checkDeviceThread.IsBackground = true;
            _checkDeviceThread.Start();
        }

        #endregion
        #region 事件触发

        private void Form1_Load(object sender, EventArgs e)
        {
            this.SetCenterScreen();
            this.SetUnableMaxForm();
            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.MinClose;
            // The handler stops a pending device check and, after a successful install, launches
            // the companion program.
            this.FormClosing += Form1_FormClosing;

            try
            {
                //初始化APK信息
                _fileVerInfo = getApkFileInfoWithAAPT(_apkFilePath);
                // Must follow the aapt parse because it reads _iconFilePath set there; it sets
                // pictureBox1 itself.
                bool isUnzipSucc = UnZipFiles(_apkFilePath);

                if (_fileVerInfo != null)
                {
                    // The name falls back in order: Chinese or plain label, then English label,
                    // then file name. For example, C:\a\chat.apk with neither label shows chat.
                    if (!string.IsNullOrWhiteSpace(_fileVerInfo.ProductName))
                    {
                        this.lbProductName.Text = _fileVerInfo.ProductName;
                    }
                    else if (!string.IsNullOrWhiteSpace(_fileVerInfo.ProductNameEnglish))
                    {
                        this.lbProductName.Text = _fileVerInfo.ProductNameEnglish;
                    }
                    else
                    {
                        this.lbProductName.Text = Path.GetFileNameWithoutExtension(_apkFilePath);
                    }

                    // Version and minimum-OS labels keep their empty designer text when aapt gave
                    // no value.
                    if (!string.IsNullOrWhiteSpace(_fileVerInfo.Version))
                    {
                        this.lbVersion.Text = _fileVerInfo.Version;
                    }

                    if (!string.IsNullOrWhiteSpace(_fileVerInfo.SdkLowestVersion))
                    {
                        this.lbSdkVersion.Text = _fileVerInfo.SdkLowestVersion;
                    }

                }
                else
                {
                    // Without package info the button stays disabled, whatever devices the check
                    // finds.
                    this.btnInstall.Enabled = false;
                }

                
            }
            catch
            {
                // Any exception from parsing or from the label updates disables install, hides the
                // spinner and shows a generic error box.
                this.btnInstall.Enabled = false;
                this.pbLoading.Hide();
                MessageBox.Show("未知错误");
            }
        }

        #endregion
        #region APK信息解析

        /// <summary>
        /// 使用aapt来获取apk的信息
        /// </summary>
        /// <param name="apkFilePath"></param>
        /// <returns></returns>
        public ApkFileInfo getApkFileInfoWithAAPT(string apkFilePath)
        {
            // A blank or missing path returns null, which Load treats as unparsable.
            if (string.IsNullOrWhiteSpace(apkFilePath) || !File.Exists(apkFilePath))
            {
                return null;
            }

            string startupPath = System.Windows.Forms.Application.StartupPath;
            try
            {
                Process pro = null;

                pro = new Process();
                // If aapt.exe is absent next to the executable, Start throws and the catch returns
                // null.
                pro.StartInfo.FileName = startupPath + "\\aapt.exe";
                pro.StartInfo.UseShellExecute = false;
                pro.StartInfo.RedirectStandardInput = true;
                pro.StartInfo.RedirectStandardOutput = true;
                pro.StartInfo.RedirectStandardError = true;
                pro.StartInfo.CreateNoWindow = true;
                pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // UTF-8, so that non-ASCII application labels decode correctly.
                pro.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
                pro.StartInfo.Arguments = " d badging \"" + apkFilePath + "\"";
                pro.Start();
                pro.BeginErrorReadLine();
                // All output is read before WaitForExit, because waiting first can block once the
                // output pipe buffer fills.
                string data = pro.StandardOutput.ReadToEnd();
                pro.WaitForExit();

                string targetStr = "application-icon-160:'";
                // 22 is the length of the marker, so index1 lands on the first character of the
                // path. The path runs up to the line that starts the 240 icon entry; for example,
                // application-icon-160:'res/a.png' followed by that line gives res/a.png.
                int index1 = data.IndexOf(targetStr) + 22;
                string targetStr2 = "'\r\napplication-icon-240:'";
                int index2 = data.IndexOf(targetStr2);
                int length = 0;
                if (data.IndexOf(targetStr) >= 0 && index2 >= index1)
                {
                    length = index2 - index1;
                    _iconFilePath = data.Substring(index1, length);
                }
                else
                {
                    _iconFilePath = null;
                }

                ApkFileInfo fileInfo = new ApkFileInfo();

                targetStr = "versionName='";
                if (data.IndexOf(targetStr) > 0)
                {
                    // The value ends at the first quote after its start. For example,
                    // package: name='x' versionCode='3' versionName='1.2' gives 1.2.
                    index1 = data.IndexOf(targetStr) + targetStr.Length;
                    targetStr2 = "'\r\n";
                    index2 = data.IndexOf('\'', index1);
                    length = index2 - index1;
                    fileInfo.Version = data.Substring(index1, length);
                }

                targetStr = "sdkVersion:'";
                if (data.IndexOf(targetStr) > 0)
                {
                    // Searching inside a substring that starts at the marker makes the quote-CRLF
                    // lookup find the end of this line rather than an earlier one; index1 is then
                    // simply the marker length.
                    string dataSdkLine = data.Substring(data.IndexOf(targetStr));
                    index1 = dataSdkLine.IndexOf(targetStr) + targetStr.Length;
                    targetStr2 = "'\r\n";
                    index2 = dataSdkLine.IndexOf(targetStr2);
                    length = index2 - index1;
                    // sdkVersion:'8' parses to 8 and becomes Android 2.2. Non-numeric text, such
                    // as a preview codename, leaves the minimum-OS label empty.
                    int sdkCode;
                    if (int.TryParse(dataSdkLine.Substring(index1, length), out sdkCode))
                    {
                        fileInfo.SdkLowestVersion = getAndroidSdkStr(sdkCode);
                    }
                }

                targetStr = "application-label-en:'";
                if (data.Contains(targetStr))
                {
                    string dataSdkLine = data.Substring(data.IndexOf(targetStr));
                    index1 = dataSdkLine.IndexOf(targetStr) + targetStr.Length;
                    targetStr2 = "'\r\n";
                    index2 = dataSdkLine.IndexOf(targetStr2);
                    length = index2 - index1;
                    fileInfo.ProductNameEnglish = dataSdkLine.Substring(index1, length);
                }

                // The Chinese label is preferred, and the plain application-label is read only
                // when no zh_CN label exists; either one lands in ProductName.
                targetStr = "application-label-zh_CN:'";
                if (data.Contains(targetStr))
                {
                    string dataSdkLine = data.Substring(data.IndexOf(targetStr));
                    index1 = dataSdkLine.IndexOf(targetStr) + targetStr.Length;
                    targetStr2 = "'\r\n";
                    index2 = dataSdkLine.IndexOf(targetStr2);
                    length = index2 - index1;
                    fileInfo.ProductName = dataSdkLine.Substring(index1, length);
                }
                else
                {
                    targetStr = "application-label:'";
                    if (data.Contains(targetStr))
                    {
                        string dataSdkLine = data.Substring(data.IndexOf(targetStr));
                        index1 = dataSdkLine.IndexOf(targetStr) + targetStr.Length;
                        targetStr2 = "'\r\n";
                        index2 = dataSdkLine.IndexOf(targetStr2);
                        length = index2 - index1;
                        fileInfo.ProductName = dataSdkLine.Substring(index1, length);
                    }
                }

                FileInfo tempFileInfo = new FileInfo(apkFilePath);
                if (tempFileInfo != null)
                {
                    string lengthStr = "";
                    // The division by 1024 is an integer division done before the float
                    // conversion, so KB is truncated. 500,000 bytes gives 488KB. 5,242,880 bytes
                    // gives 5120, which is 1024 or more, so it is divided again to 5.00MB.
                    float tt = tempFileInfo.Length / 1024;
                    lengthStr = tt.ToString() + "KB";
                    if (tt >= 1024)
                    {
                        tt = (float)(tt / 1024);
                        lengthStr = tt.ToString("F2") + "MB";
                    }

                    // FileLength gets whichever unit was chosen above: KB below 1024 KB, MB from
                    // there, with no unit stored.
                    fileInfo.FileLength = tt;
                    // Writes a label directly, so this method has to run on the UI thread, as it
                    // does from Load.
                    this.lbSize.Text = lengthStr;
                }

                return fileInfo;
            }
            catch
            {
                // Any failure, including a missing tool or a bad SDK number, yields null;
                // _iconFilePath may already be set by then.
                return null;
            }
        }

        #endregion
        #region startRealTalk

        /// <summary>
        /// Only after a successful install, and only if the executable exists in the startup
        /// folder; the process is started without waiting for it.
        /// </summary>
        public void startRealTalk()
        {
            if (_isInstallSucc)
            {
                Process p = new Process();
                string exePath = Path.Combine(System.Windows.Forms.Application.StartupPath, "RealTalk.exe");
                if (!File.Exists(exePath))
                {
                    return;
                }
                p.StartInfo.FileName = exePath;
                p.StartInfo.Arguments = "99";
                p.Start();
            }
        }

        #endregion

        /// <summary>
        /// Runs on every close; the device check is stopped first so it cannot call back into the
        /// form after it closes.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_checkDeviceThread != null)
            {
                _checkDeviceThread.Abort();
                _checkDeviceThread = null;
            }

            startRealTalk();
        }

        #region 安装

        /// <summary>
        /// Used to re-enter checkDeviceHandle on the UI thread through Invoke.
        /// </summary>
        private delegate void checkDeviceDelegate();



        /// <summary>
        /// Body of the device check thread: it refreshes _deviceList through adb, then hands off to
        /// the UI update.
        /// </summary>
        public void checkDeviceThreadFun()
        {
            string port = "22001";
            startAndroidService(port);
            checkDeviceHandle();
        }

        /// <summary>
        /// Can be called from any thread; off the UI thread it re-enters itself through Invoke,
        /// which blocks the caller until the UI work is done.
        /// </summary>
        private void checkDeviceHandle()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new checkDeviceDelegate(checkDeviceHandle));
            }
            else
            {
                //检测设备
                if (_deviceList != null && _deviceList.Count > 0)
                {
                    // Devices found: the label shows the count, install is enabled only if package
                    // info exists, and one display line is built per device.
                    DeviceObject defaultDevice = _deviceList[0] as DeviceObject;
                    this.lbDevice.Text = "已检测到" + _deviceList.Count.ToString() + "台Android设备";
                    this.lbDevice.ForeColor = Color.Black;
                    this.pbLoading.Hide();
                    this.llbCheckAgain.Show();
                    if (_fileVerInfo != null)
                    {
                        this.btnInstall.Enabled = true;
                    }

                    string[] texts = new string[_deviceList.Count];
                    for (int i = 0; i < _deviceList.Count; i++)
                    {
                        DeviceObject tempObj = _deviceList[i] as DeviceObject;
                        if (tempObj != null)
                        {
                            string itemText = tempObj.DeviceString;
                            // Prefers what Helper.ReadDeviceModel returns for the serial, and
                            // falls back to the serial itself when that is blank.
                            itemText = Helper.ReadDeviceModel(itemText);
                            if (string.IsNullOrWhiteSpace(itemText))
                            {
                                itemText = tempObj.DeviceString;
                            }
                            texts[i] = itemText;
                        }
                    }

                    // Items follow _deviceList order, kept as _shownDeviceList, so btnInstall_Click
                    // can map SelectIndex back onto the device shown.
                    _shownDeviceList = _deviceList;
                    cbDevices.Items = texts;
                    if (cbDevices.Items.Length > 0)
                    {
                        cbDevices.SelectIndex = 0;
                    }
                }
                else
                {
                    // No devices: install is disabled, the spinner hidden, the re-check link shown
                    // and the device box emptied.
                    this.lbDevice.Text = "未检测到Android设备";
                    this.lbDevice.ForeColor = Color.Red;
                    this.btnInstall.Enabled = false;
                    this.pbLoading.Hide();
                    this.llbCheckAgain.Show();
                    cbDevices.SelectIndex = 0;
                    cbDevices.Items = null;
                    cbDevices.Texts = "";
                }

                try
                {
                    // Clearing the field lets the re-check link start another check; any exception
                    // from Abort is swallowed.
                    if (_checkDeviceThread != null)
                    {
                        _checkDeviceThread.Abort();
                        _checkDeviceThread = null;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 暂时使用文件的版本信息
        /// </summary>
        /// <param name="apkFilePath"></param>
        /// <returns></returns>
        private FileVersionInfo getApkVersionInfo(string apkFilePath)
        {
            // Returns Windows version resource data for the file, or null for a blank or missing
            // path.
            if (string.IsNullOrWhiteSpace(apkFilePath) || !File.Exists(apkFilePath))
            {
                return null;
            }

            FileVersionInfo fileVer = FileVersionInfo.GetVersionInfo(apkFilePath);
            return fileVer;
        }

        /// <summary>
        /// 启动某个端口的服务
        /// </summary>
        /// <returns></returns>
        public int startAndroidService(string port)
        {
            // Starts the adb server, then replaces _deviceList from the adb devices output.
            // Returns 10000, which btnInstall_Click compares against, or -1 when the output lacks
            // the word device or anything throws; on -1 _deviceList is left as it was. The header
            // adb prints already contains the word device, so an empty listing still returns 10000
            // with an empty list.
            string startupPath = System.Windows.Forms.Application.StartupPath;
            try
            {
                Process pro = null;

                pro = new Process();
                pro.StartInfo.FileName = startupPath + "\\adb.exe";
                pro.StartInfo.UseShellExecute = false;
                pro.StartInfo.RedirectStandardInput = true;
                pro.StartInfo.RedirectStandardOutput = true;
                pro.StartInfo.RedirectStandardError = true;
                pro.StartInfo.CreateNoWindow = true;
                pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pro.StartInfo.Arguments = " start-server";
                pro.Start();
                pro.WaitForExit();

                // The same Process object is started again with new arguments; each Start launches
                // a separate adb run.
                pro.StartInfo.Arguments = " devices";
                pro.Start();
                string data = pro.StandardOutput.ReadToEnd();
                pro.WaitForExit();

                if (!data.Contains("device"))
                {
                    return -1;
                }

                bool isOffline = false;
                _deviceList = DevicesFromResult(data, ref isOffline);

                return 10000;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// 解析设备
        /// </summary>
        /// <param name="res"></param>
        /// <param name="isOffline"></param>
        /// <returns></returns>
        private ArrayList DevicesFromResult(string res, ref bool isOffline)
        {
            // Each line holding a tab splits into a serial and a state. Lines without a tab, such
            // as the header, are ignored. Output with no newline after position 0 yields an empty
            // list.
            ArrayList list = new ArrayList();
            int lineIndex = res.IndexOf("\n");
            if (lineIndex > 0)
            {
                // CRLF is normalised so that Split leaves no trailing carriage return in the
                // state; otherwise offline would never match exactly.
                res = res.Replace("\r\n", "\n");
                string[] temp = res.Split('\n');
                for (int i = 0; i < temp.Length; i++)
                {
                    string itemStr = temp[i];
                    if (!string.IsNullOrWhiteSpace(itemStr))
                    {
                        int lastIndex = itemStr.IndexOf("\t");
                        if (lastIndex > 0)
                        {
                            string deviceId = itemStr.Substring(0, lastIndex);
                            string temp2 = itemStr.Substring(lastIndex + 1, itemStr.Length - lastIndex - 1);
                            DeviceObject.DEVICE_STATE status = DeviceObject.DEVICE_STATE.DEVICE;
                            // Offline entries only raise the flag and are left out. Every other
                            // state, such as unauthorized, is kept as DEVICE and offered for
                            // install.
                            if (temp2 == "offline")
                            {
                                isOffline = true;
                                continue;
                            }
                            DeviceObject obj = new DeviceObject(deviceId, deviceId, status);
                            list.Add(obj);
                        }
                    }
                }
            }

            if (list.Count > 0)
            {
                //根据端口找到厂商，需要插入手机进行对比的出来的。
                Hashtable htPort = USBHelper.USB.GetDeviceInfo();
                for (int i = 0; i < list.Count; i++)
                {
                    DeviceObject obj = list[i] as DeviceObject;
                    if (htPort[obj.DeviceString] != null)
                    {
                        obj.DeviceCompany = htPort[obj.DeviceString].ToString();
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The button has two roles. Until success, it checks the device choice and starts the
        /// install on a worker thread. After success, it launches the companion program and exits.
        /// </summary>
        private void btnInstall_Click(object sender, MouseEventArgs e)
        {
            if (!_isInstallSucc)
            {
                string port = "22001";
                // Runs adb synchronously on the UI thread to refresh the list just before
                // installing, so the window does not respond until it returns.
                int serviceRes = startAndroidService(port);

                //未启动成功
                if (serviceRes != 10000)
                {
                    // On failure, checkDeviceHandle redraws the UI from whatever _deviceList still
                    // holds.
                    checkDeviceHandle();
                    return;
                }

                if (_deviceList == null || _deviceList.Count == 0)
                {
                    this.btnInstall.Enabled = false;

                    cbDevices.SelectIndex = 0;
                    cbDevices.Items = null;
                    cbDevices.Texts = "";
                    this.llbCheckAgain.Visible = true;

                    MessageBox.Show("请连接手机。");
                    return;
                }

                // SelectIndex indexes the list the device box was last filled from; if that device
                // is no longer listed after the refresh, the box is redrawn from the new list.
                int shownIndex = cbDevices.SelectIndex;
                DeviceObject shownDevice = (_shownDeviceList != null && shownIndex >= 0 && shownIndex < _shownDeviceList.Count) ? _shownDeviceList[shownIndex] as DeviceObject : null;
                string deviceId = shownDevice != null ? shownDevice.DeviceString : null;
                if (!_deviceList.Cast<DeviceObject>().Any(d => d.DeviceString == deviceId))
                {
                    checkDeviceHandle();
                    deviceId = null;
                }
                if (string.IsNullOrWhiteSpace(deviceId))
                {
                    MessageBox.Show("请选择设备。");
                    return;
                }

                // 1 means phone memory and 2 means SD card. The designer starts with the card
                // option checked, so 2 is sent unless the user picks memory.
                byte installPosition = 1; //0默认，1主存储，2sd卡
                if (this.rbCard.Checked == true)
                {
                    installPosition = 2;
                }


                //安装
                ThreadStart th = new ThreadStart(delegate
                {
                    InstallAPKs(deviceId, installPosition);
                });

                Thread thread = new Thread(th);
                thread.IsBackground = true;
                thread.Start();

                // Stays disabled while the install runs; installFinishedHandle enables it again.
                this.btnInstall.Enabled = false;
                pbLoading.Show();
                lbDevice.Text = "正在安装...";
                lbDevice.ForeColor = Color.Black;
                this.llbCheckAgain.Hide();
            }
            else
            {
                // Launches the companion program and exits at once, without waiting for the
                // countdown.
                startRealTalk();
                //打开
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// Matches installFinishedHandle so the worker can marshal its result to the UI thread with
        /// both arguments.
        /// </summary>
        private delegate void installFinishedHandleDelegate(bool isSucc, bool isUnenabledInstallBtn = false);

        /// <summary>
        /// 安装APK
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="installPosition">0默认，1主存储，2sd卡</param>
        private void InstallAPKs(string deviceId, byte installPosition = 0)
        {
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                // A blank serial falls back to the first detected device.
                deviceId =  (_deviceList[0] as DeviceObject).DeviceString;
            }

            if (installPosition < 0)
            {
                installPosition = 1;
            }

            string startupPath = System.Windows.Forms.Application.StartupPath;
            Process pro = new Process();
            pro.StartInfo.FileName = startupPath + "\\adb.exe";
            pro.StartInfo.UseShellExecute = false;
            pro.StartInfo.RedirectStandardInput = true;
            pro.StartInfo.RedirectStandardOutput = true;
            pro.StartInfo.RedirectStandardError = true;
            pro.StartInfo.CreateNoWindow = true;
            pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            bool isUnenabledInstallBtn = false;
            try
            {
                // Double quotes are stripped from the serial, and the serial is wrapped in quotes
                // so it stays a single adb argument.
                string quotedDeviceId = "\"" + deviceId.Replace("\"", "") + "\"";

                pro.StartInfo.Arguments = " -s " + quotedDeviceId + "  shell pm setInstallLocation " + installPosition.ToString();
                pro.Start();
                string data1 = pro.StandardOutput.ReadToEnd();
                pro.WaitForExit();

                pro.StartInfo.Arguments = " -s " + quotedDeviceId + " install -r \"" + _apkFilePath + "\"";
                pro.Start();
                string data = pro.StandardOutput.ReadToEnd();
                pro.WaitForExit();

                //先试下以默认的情况安装
                if (!data.Contains("Success"))
                {
                    //先复制一个文件，以新的文件名再安装一次
                    string copyFile = System.Windows.Forms.Application.StartupPath + "\\tempApk.apk";
                    // Any earlier temp copy is deleted first, because File.Copy without overwrite
                    // throws when the target exists.
                    if (File.Exists(copyFile))
                    {
                        File.Delete(copyFile);
                    }
                    File.Copy(_apkFilePath, copyFile);

                    pro.StartInfo.Arguments = " -s " + quotedDeviceId + " install -r \"" + copyFile + "\"";
                    pro.Start();
                    string dataStr = pro.StandardOutput.ReadToEnd();
                    // The retry's output replaces the first attempt's, so the success check and
                    // failure messages below reflect the second run.
                    data = dataStr;
                    pro.WaitForExit();

                    // If an exception occurs between the copy and this delete, the temp file stays
                    // behind until the next attempt deletes it above.
                    File.Delete(copyFile);
                }

                if (data.IndexOf("Success") >= 0)
                {
                    _isInstallSucc = true;
                }
                else
                {
                    string failMsg = "";
                    // Failure codes are matched as substrings in this order, and the first match
                    // picks the message; output containing none of them gets the unknown-reason
                    // message.
                    if (data.IndexOf("FAILED_OLDER_SDK") > 0)
                    {
                        failMsg = "安装失败：您的手机系统版本过低，不支持此APK";
                    }
                    else if (data.IndexOf("FAILED_MEDIA_UNAVAILABLE") > 0)
                    {
                        failMsg = "安装失败:您所选的安装位置不支持或该位置空间不足。";
                    }
                    else if (data.IndexOf("FAILED_INSUFFICIENT_STORAGE") > 0)
                    {
                        failMsg = "安装失败：空间不足";
                    }
                    else if (data.IndexOf("INSTALL_FAILED_ALREADY_EXISTS") > 0)
                    {
                        failMsg = "安装失败：APK已存在";
                    }
                    else
                    {
                        failMsg = "安装失败：未知原因";

                        // Empty output is treated as a possible disconnect. Devices are listed
                        // again, and with none left the message says the phone was unplugged and
                        // install will be disabled.
                        if (data == "")
                        {
                            //检测一下手机
                            string port = "22001";
                            startAndroidService(port);
                            if (_deviceList == null || _deviceList.Count == 0)
                            {
                                failMsg = "安装失败：手机被拔下。";
                                isUnenabledInstallBtn = true;
                            }
                        }
                    }

                    _isInstallSucc = false;
                    // The message box blocks this worker until it is dismissed, so the UI update
                    // below waits for the user.
                    MessageBox.Show(failMsg);
                }
            }
            catch (Exception e)
            {
                Debug.Print(e.ToString());
            }

            // Releases the Process handle; every adb run has already been waited on.
            pro.Close();

            //安装主线程
            installFinishedHandle(_isInstallSucc, isUnenabledInstallBtn);
        }

        /// <summary>
        /// Applies the result on the UI thread. Success starts the countdown and turns the button
        /// into a close button. Failure shows a red message and re-enables the button.
        /// isUnenabledInstallBtn then overrides both to disable install and clear the device box.
        /// </summary>
        public void installFinishedHandle(bool isSucc, bool isUnenabledInstallBtn = false)
        {
            // 通过InvokeRequired属性判读是否可以在当前线程进行操作
            if (this.InvokeRequired)
            {
                // 通过Invoke方法发起操作
                this.Invoke(new installFinishedHandleDelegate(installFinishedHandle), new object[] { isSucc, isUnenabledInstallBtn });
            }
            else
            {
                if (isSucc)
                {
                    //设置定时器
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                    timer.Interval = 1000;
                    timer.Tick += new EventHandler(timer_Tick);
                    timer.Start();

                    this.btnInstall.Enabled = true;
                    // Only the caption changes; btnInstall_Click chooses its action from
                    // _isInstallSucc.
                    this.btnInstall.Text = "关闭";
                    lbDevice.ForeColor = Color.Black;
                }
                else
                {
                    lbDevice.Text = "安装失败!";
                    this.btnInstall.Enabled = true;
                    lbDevice.ForeColor = Color.Red;
                }

                //设置安装按钮不可用
                if (isUnenabledInstallBtn)
                {
                    this.btnInstall.Enabled = false;

                    cbDevices.SelectIndex = 0;
                    cbDevices.Items = null;
                    cbDevices.Texts = "";
                    this.llbCheckAgain.Visible = true;
                }

                pbLoading.Hide();
            }
        }

        /// <summary>
        /// With _timerInterval starting at 5, six ticks show 5 down to 0. The seventh tick, about
        /// seven seconds after success, starts the companion program and exits.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (_timerInterval >= 0)
            {
                lbDevice.Text = "安装成功! " + _timerInterval.ToString() + "秒后自动关闭窗口";

                _timerInterval--;
            }
            else
            {
                // Environment.Exit ends the process without raising FormClosing, so startRealTalk
                // is called explicitly here.
                startRealTalk();
                //关闭
                System.Environment.Exit(0);
            }
        }

        #endregion
        #region 解压文件
        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFilePath">zip包文件路径</param>
        public bool UnZipFiles(string zipFilePath)
        {
            if (string.IsNullOrWhiteSpace(zipFilePath))
            {
                return false;
            }

            // With no icon path known, the bundled default image is shown if it exists, and false
            // is returned without opening the archive.
            if (string.IsNullOrWhiteSpace(_iconFilePath))
            {
                string defaultPicStr = System.Windows.Forms.Application.StartupPath + "\\images\\apkInstaller\\defaultAndroid.png";
                if (File.Exists(defaultPicStr))
                {
                    Image imagetemp002 = Image.FromFile(System.Windows.Forms.Application.StartupPath + "\\images\\apkInstaller\\defaultAndroid.png");
                    this.pictureBox1.Image = imagetemp002;
                }
                return false;
            }
            ZipInputStream s = null;
            try
            {
                s = new ZipInputStream(File.OpenRead(zipFilePath.Trim()));
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    if(theEntry.Name.Contains(_iconFilePath))
                    {
                        string fileName = Path.GetFileName(theEntry.Name);
                        // An entry whose name ends in a slash has an empty file name and decodes
                        // nothing, but the loop still breaks after the first name match.
                        if (!string.IsNullOrWhiteSpace(fileName))
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                int size = 2048;
                                byte[] data = new byte[size];
                                // Copies the current entry in 2048-byte chunks; Read returns 0 at
                                // the end of that entry, not at the end of the archive.
                                while(true)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        ms.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                // Rewinds before decoding, because writing left the position at
                                // the end.
                                ms.Seek(0, SeekOrigin.Begin);
                                using (Image streamImage = Image.FromStream(ms))
                                {
                                    this.pictureBox1.Image = new Bitmap(streamImage);
                                }

                                ms.Close();
                            }
                        }
                        break;
                    }
                }

                s.Close();


                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }
        }

        #endregion
        #region 获取sdk信息

        /// <summary>
        /// Maps an API level to a display name. Levels below 3 are raised to 3. Levels not listed,
        /// such as 5, 9 or 16, give just Android; for example, 8 gives Android 2.2.
        /// </summary>
        public string getAndroidSdkStr(int sdkCode)
        {
            string resStr = string.Empty;
            if(sdkCode < 3)
            {
                sdkCode = 3;
            }

            switch (sdkCode)
            {
                case 3:
                    resStr = "Android 1.5";
                    break;
                case 4:
                    resStr = "Android 1.6";
                    break;
                case 7:
                    resStr = "Android 2.1";
                    break;
                case 8:
                    resStr = "Android 2.2";
                    break;
                case 10:
                    resStr = "Android 2.3.3";
                    break;
                case 11:
                    resStr = "Android 3.0";
                    break;
                case 12:
                    resStr = "Android 3.1";
                    break;
                case 13:
                    resStr = "Android 3.2";
                    break;
                case 14:
                    resStr = "Android 4.0";
                    break;
                case 15:
                    resStr = "Android 4.0.3";
                    break;
                default:
                    resStr = "Android";
                    break;
            }

            return resStr;
        }

        #endregion

        /// <summary>
        /// Starts a new background check only on a left click and only when no check is pending. It
        /// shows the spinner and keeps install disabled until checkDeviceHandle reports.
        /// </summary>
        private void llbCheckAgain_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            if (_checkDeviceThread != null)
            {
                return;
            }

            _checkDeviceThread = new Thread(checkDeviceThreadFun);
            _checkDeviceThread.IsBackground = true;
            _checkDeviceThread.Start();

            this.pbLoading.Show();
            this.llbCheckAgain.Hide();

            this.lbDevice.ForeColor = Color.Black;
            this.lbDevice.Text = "正在检测设备...";
            this.btnInstall.Enabled = false;
        }
    }
}
