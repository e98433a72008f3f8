/*
 * Shows one progress row per package and installs the packages one after another on the connected
 * phone. It uses adb.exe from the application folder, run on a background thread that the
 * constructor starts after Init has built the rows. The thread reads the device serial and the
 * connection flag from the main form, turns each adb reply into a success flag and a message, and
 * hands them to installFinishedHandler. That handler moves onto the UI thread and updates the row
 * whose file path matches. Destroying the window handle aborts the thread.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace PelveRex
{
    public partial class ApkInstallingForm : MelsaRia.VallaZaForm.VallaZaBaseForm
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds APKINFO items. The rows, the install loop and the row lookup all match on each
        /// item's filePath.
        /// </summary>
        ArrayList _apkList = null;
        System.Threading.Thread _threadInstallApk = null;
        Form1 _mainForm = null;
        public ApkInstallingForm(ArrayList list, Form1 form1 = null)
        {
            InitializeComponent();
            this.SetCenterScreen();
            this.SetUnableMaxForm();
            this.IsResize = false;
            this.FormSystemBtnSet = MelsaRia.VallaZaForm.VallaZaBaseForm.FormSystemBtn.MaxAndClose;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            // Stays true while installs run; the install thread sets it to false once its loop
            // ends.
            this.IsHideFormWithCloseBtn = true;
            this.plClient.HorizontalScroll.Visible = false;
            _apkList = list;
            Init();
            _mainForm = form1;
            _threadInstallApk = new System.Threading.Thread(installApkThreadHandle);
            _threadInstallApk.IsBackground = true;
            _threadInstallApk.Start();
            this.HandleDestroyed += new EventHandler(ApkInstallingForm_HandleDestroyed);
        }

        void ApkInstallingForm_HandleDestroyed(object sender, EventArgs e)
        {
            // Stops the install loop if the window is torn down before every package has finished.
            if((_threadInstallApk!=null)&&_threadInstallApk.IsAlive)
            {
                _threadInstallApk.Abort();
                _threadInstallApk = null;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        void Init()
        {
            // A null or empty list leaves the panel without rows.
            if ((_apkList == null)||(_apkList.Count<=0))
            {
                return;
            }
            // Rows stack downward with a one-pixel gap, so rows 40 pixels high are placed at y =
            // 1, 42, 83.
            int y = 1;
            for (int i = 0; i < _apkList.Count; i++)
            {
                PelveRex.userControl.ApkInstallControl.APKINFO apkInfo = (PelveRex.userControl.ApkInstallControl.APKINFO)(_apkList[i]);
                PelveRex.userControl.ApkInstallingControl iCtrl = new PelveRex.userControl.ApkInstallingControl(apkInfo);
                iCtrl.Size = new Size(this.plClient.Width - 20, iCtrl.Height);
                iCtrl.Location = new Point(1, y);
                this.plClient.Controls.Add(iCtrl);
                y += iCtrl.Height + 1;
            }
        }

        /// <summary>
        /// 安装线程句柄
        /// </summary>
        void installApkThreadHandle()
        {
            // Without a main form or a device serial, nothing is installed and every row stays
            // unfinished.
            if ((_mainForm == null) || string.IsNullOrWhiteSpace(_mainForm.currentDeviceToConnectStr))
            {
                this.IsHideFormWithCloseBtn = false;
                return;
            }
            string curDir = Application.StartupPath;
            // One Process object is reused: each step changes Arguments and calls Start again, and
            // the output is redirected so adb's reply can be parsed.
            Process _proc = new Process();
            _proc.StartInfo.FileName = curDir + "\\adb.exe";
            _proc.StartInfo.UseShellExecute = false;
            _proc.StartInfo.RedirectStandardInput = true;
            _proc.StartInfo.RedirectStandardOutput = true;
            _proc.StartInfo.RedirectStandardError = true;
            _proc.StartInfo.CreateNoWindow = true;
            _proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            int i = 0;

            try
            {
                string deviceStr = _mainForm.currentDeviceToConnectStr;
                // Runs once before the loop to set the phone's install location; its output is
                // read but not used.
                _proc.StartInfo.Arguments = " -s " + deviceStr + "  shell pm setInstallLocation 0";
                _proc.Start();
                // Reading the output to the end before WaitForExit keeps adb from blocking on a
                // full output pipe.
                string output = _proc.StandardOutput.ReadToEnd();//执行过后产生的消息
                _proc.WaitForExit();
                string tips = "";

                for (i = 0; i < _apkList.Count; i++)
                {
                    // The connection is checked before each package. If it is lost, a modal notice
                    // is shown from this worker thread, and the form is then closed through
                    // Invoke.
                    if (!_mainForm.IsLocalConnect_)
                    {
                        VallaZaExceptionTipForm exTipForm = new VallaZaExceptionTipForm("手机连接断开，安装终止。请连接手机重试。");
                        exTipForm.ShowDialog();
                        _proc.Close();
                        forceCloseFormHandler();
                        return;
                    }
                    PelveRex.userControl.ApkInstallControl.APKINFO apkInfo = (PelveRex.userControl.ApkInstallControl.APKINFO)(_apkList[i]);
                    string tempstr = apkInfo.filePath;
                    // -s targets the chosen device, and -r replaces an app that is already
                    // installed.
                    _proc.StartInfo.Arguments = " -s " + deviceStr + " install -r \"" + tempstr + "\"";
                    _proc.Start();
                    output = _proc.StandardOutput.ReadToEnd();//执行过后产生的消息
                    _proc.WaitForExit();
                    bool isSucc = false;
                    bool lowStorage = false;
                    // On a storage failure, the package is copied to a fixed temp file in the
                    // application folder and installed once more from there, and the copy is
                    // deleted. output then holds the retry's reply.
                    if (output.Contains("FAILED_INSUFFICIENT_STORAGE"))
                    {
                        lowStorage = true;
                        string tempPath = Application.StartupPath + "\\tempApkRealTalk.apk";
                        if (System.IO.File.Exists(tempPath))
                        {
                            System.IO.File.Delete(tempPath);
                        }
                        System.IO.File.Copy(tempstr, tempPath);
                        _proc.StartInfo.Arguments = " -s " + deviceStr + " install -r \"" + tempPath + "\"";
                        _proc.Start();
                        output = _proc.StandardOutput.ReadToEnd();//执行过后产生的消息
                        _proc.WaitForExit();
                        System.IO.File.Delete(tempPath);
                    }
                    // Any occurrence of Success counts as installed. Otherwise, known failure
                    // codes become a short message, and anything else passes the raw adb output as
                    // the message.
                    if (output.IndexOf("Success") >= 0)
                    {
                        isSucc = true;
                    }
                    else
                    {
                        isSucc = false;
                        if (output.IndexOf("FAILED_OLDER_SDK") > 0)
                        {
                            tips = "安装失败:手机系统版本过低，不支持此APK";
                        }
                        else if (output.IndexOf("FAILED_MEDIA_UNAVAILABLE") > 0)
                        {
                            // Tests whether this package's first attempt failed for lack of
                            // space.
                            if (lowStorage)
                            {
                                tips = "安装失败:空间不足";
                            }
                            else
                            {
                                tips = "安装失败:安装位置不支持";
                            }
                        }
                        else if ((output.IndexOf("FAILED_INSUFFICIENT_STORAGE") > 0) || (output.IndexOf("INSTALL_FAILED_DEXOPT") > 0))
                        {
                            tips = "安装失败:空间不足";
                        }
                        else if (output.IndexOf("INSTALL_FAILED_ALREADY_EXISTS") > 0)
                        {
                            tips = "安装失败:APK已存在";
                        }
                        else
                        {
                            tips = output;
                        }
                    }

                    // Blocks until the UI thread has updated the row, because
                    // installFinishedHandler uses Invoke.
                    installFinishedHandler(apkInfo.filePath, isSucc, tips);
                }
            }
            catch (Exception err)
            {
                Debug.Print(err.ToString());
                if (!(err is System.Threading.ThreadAbortException))
                {
                    for (; i < _apkList.Count; i++)
                    {
                        installFinishedHandler(((PelveRex.userControl.ApkInstallControl.APKINFO)(_apkList[i])).filePath, false, err.Message);
                    }
                }
            }
            // Reached after the loop or after a caught error, but not after the return on a lost
            // connection.
            _proc.Close();
            this.IsHideFormWithCloseBtn = false;
        }


        delegate void forceCloseFormDelegate();
        /// <summary>
        /// 关闭窗体
        /// </summary>
        public void forceCloseFormHandler()
        {
            // Called from the install thread, so it re-enters itself on the UI thread through the
            // blocking Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new forceCloseFormDelegate(forceCloseFormHandler));
            }
            else
            {
                this.Close();
            }
        }

        delegate void installFinishedDelegate(string fileName,bool isSucc,string err="");
        public void installFinishedHandler(string fileName,bool isSucc,string err="")
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new installFinishedDelegate(installFinishedHandler), new object[] { fileName, isSucc, err });
            }
            else
            {
                // Scans the panel for the first row whose filePath equals fileName and stops
                // there, so two packages with the same path both update that first row.
                for (int i = 0; i < plClient.Controls.Count; i++)
                {
                    if (plClient.Controls[i] is PelveRex.userControl.ApkInstallingControl)
                    {
                        PelveRex.userControl.ApkInstallingControl iCtrl = plClient.Controls[i] as PelveRex.userControl.ApkInstallingControl;
                        PelveRex.userControl.ApkInstallControl.APKINFO apkInfo = iCtrl._apkInfo;
                        if (apkInfo.filePath == fileName)
                        {
                            iCtrl.setFinished(isSucc, err);
                            // Besides updating the row, this prepares a notice naming the app and
                            // its result when the window is hidden.
                            if ((!this.Visible)||(this.WindowState == FormWindowState.Minimized))
                            {
                                if (isSucc)
                                {
                                    showTipForm(apkInfo.apkName + " 安装完成", isSucc);
                                }
                                else
                                {
                                    showTipForm(apkInfo.apkName + " 安装失败", isSucc);
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        void showTipForm(string content, bool isSucc = true)
        {
            // Blank content produces no notice.
            if (string.IsNullOrWhiteSpace(content))
            {
                return;
            }
            TipForm tipForm = new TipForm(true, isSucc);
            // Places the notice at the bottom-right of the primary working area. With a 1920×1040
            // area and a 300×100 notice, Location becomes (1620, 940).
            Point p = new Point(Screen.PrimaryScreen.WorkingArea.Width - tipForm.Width, Screen.PrimaryScreen.WorkingArea.Height);
            tipForm.PointToScreen(p);
            tipForm.Location = new Point(p.X, p.Y - tipForm.Height);
            tipForm.label2.Text = content;
            // Clicking the notice's content brings this window back through tipFormClkHandler.
            tipForm.ContentClkEventHandler += new EventHandler(tipFormClkHandler);
        }

        void tipFormClkHandler(object sender, EventArgs e)
        {
            // Looks the window up by its Name; if it is found, it is passed to ShowWindow_InStyle
            // and activated so a hidden window comes forward.
            Form frm = Common_s.IsFormExistByFormName(this.Name);
            if (frm != null)
            {
                Common_s.ShowWindow_InStyle(frm.Handle, 1);
                frm.Activate();
            }
        }
    }
}
