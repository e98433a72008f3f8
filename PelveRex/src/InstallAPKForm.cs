/*
 * Shows one row per selected package and installs them in order on the connected phone, from a
 * background thread started once the window is shown. For each row it runs adb.exe from the
 * application folder twice against the device in Common_s.MAINFORM.currentDeviceToConnectStr:
 * first setting the install location, then installing the package. The install output sets the
 * row's state. When every row has been tried or closing is confirmed, the thread hands back to the UI thread, which marks
 * the install finished and reveals the exit button. Until then, the title-bar close asks for
 * confirmation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PelveRex.userControl;
namespace PelveRex
{
    public class InstallAPKForm : MelsaRia.VallaZaForm.VallaZaBaseForm
    {
        private System.Windows.Forms.Label label1;
        private TorraTixPanel panel1;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton confirmBtn;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Package paths from the constructor; each becomes one row in panel1, and InstallAPKs
        /// later reads the paths back from the rows, not from this array.
        /// </summary>
        string[] fileNames = new string[]{};
        public InstallAPKForm(string[] _fileNames)
        {
            fileNames = _fileNames;
            InitializeComponent();
            this.SetCenterScreen();

            this.SetUnableMaxForm();
            this.IsResize = false;
            this.FormSystemBtnSet = MelsaRia.VallaZaForm.VallaZaBaseForm.FormSystemBtn.OnlyClosed;//让主界面只有关闭按钮
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE; //背景图

            InitInstallAPKControls(fileNames);
            Common_s.SetControlDrag(this.panel1, this);
            Common_s.SetControlDrag(this.label1, this);
            // Centres the exit button horizontally; it stays hidden until ThreadInstallFinish
            // shows it.
            this.confirmBtn.Location = new System.Drawing.Point((this.Width - this.confirmBtn.Width) /2,this.confirmBtn.Location.Y);

        }
        /// <summary>
        /// Written only on the UI thread by ThreadInstallFinish and read by btn_close_Click to
        /// decide whether closing needs confirmation.
        /// </summary>
        bool isInstallFinish = false;
        /// <summary>
        /// Set on the UI thread when closing is confirmed before the install finishes; the worker
        /// stops at the next row.
        /// </summary>
        volatile bool isInstallCancelled = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallAPKForm));
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new PelveRex.userControl.TorraTixPanel();
            this.confirmBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(23, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(241, 14);
            this.label1.TabIndex = 4;
            this.label1.Text = "正在安装已选择APK，请勿断开手机";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(26, 73);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(398, 201);
            this.panel1.TabIndex = 5;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // confirmBtn
            // 
            this.confirmBtn.BackColor = System.Drawing.Color.Transparent;
            this.confirmBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("confirmBtn.BackImg")));
            this.confirmBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.confirmBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.confirmBtn.Location = new System.Drawing.Point(189, 292);
            this.confirmBtn.Name = "confirmBtn";
            this.confirmBtn.Size = new System.Drawing.Size(75, 23);
            this.confirmBtn.TabIndex = 12;
            this.confirmBtn.Text = "退出";
            this.confirmBtn.UseVisualStyleBackColor = false;
            this.confirmBtn.Visible = false;
            this.confirmBtn.Click += new System.EventHandler(this.confirmBtn_Click);
            // 
            // InstallAPKForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(456, 327);
            this.Controls.Add(this.confirmBtn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "InstallAPKForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "安装APK";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.InstallAPKForm_Paint);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.confirmBtn, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// 初始化显示界面
        /// </summary>
        /// <param name="filenames"></param>
        void InitInstallAPKControls(string[] filenames)
        {
            for (int i = 0; i < filenames.Length;i++ )
            {
                InstallAPKControl ic = new InstallAPKControl();
                int p=2;
                if (i > 0)
                {
                    // Rows stack by row height: the first sits at y 2 and later ones at i × height
                    // + 5, so with a height of 40 the second lands at 45 and the third at 85.
                    p = (i * (ic.Height))+5;
                }
                ic.Location = new Point(2,p);
                // Rows are 4 pixels narrower than the panel, leaving the 2-pixel left offset on
                // each side.
                ic.Width =this.panel1.Width-4;
                ic.ApkPath=filenames[i];
                panel1.Controls.Add(ic);
            }
        }
        /// <summary>
        /// 安装APK
        /// </summary>
        void InstallAPKs()
        {
            string ExePath = System.Windows.Forms.Application.StartupPath;
            string strExecutablePath = ExePath + "\\adb.exe";
            Process p = new Process();
            // The panel holds only rows added by InitInstallAPKControls, so each child index maps
            // to one package; one Process object is reused for every adb call.
            int count = panel1.Controls.Count;
            //对pro的属性进行配置,使到exe在后台执行,并转向输出流                 
            p.StartInfo.FileName = strExecutablePath;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; //后台开启
            for (int i = 0; i < count; i++)
            {
                
                if (isInstallCancelled)
                {
                    break;
                }
                InstallAPKControl control = panel1.Controls[i] as InstallAPKControl;
                control.InstallState = InstallAPKControl.INSTALLSTATE.INIT;
                try
                {
                    // Runs pm setInstallLocation 0 on the selected device before each package; its
                    // output is read only so the process can finish.
                    string strcommand = " -s " + Common_s.MAINFORM.currentDeviceToConnectStr + "  shell pm setInstallLocation 0";
                    p.StartInfo.Arguments = strcommand;
                    p.Start();
                    // Output is read to the end before WaitForExit, so the child never waits on a
                    // full output pipe.
                    string output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    // The package path is wrapped in quotes, so a path with spaces stays one
                    // argument.
                    strcommand = " -s " + Common_s.MAINFORM.currentDeviceToConnectStr + " install -r -s \"" + control.ApkPath + "\"";
                    p.StartInfo.Arguments = strcommand;
                    p.Start();
                    string output1 = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    // Any "Success" in the install output marks the row finished; otherwise the
                    // first matching failure code below, in this order, picks the message, and
                    // unmatched output gives the unknown-reason text.
                    if (output1.IndexOf("Success") >= 0)
                    {
                        control.InstallState = InstallAPKControl.INSTALLSTATE.FINISH;
                    }
                    else
                    {
                        string errMsg = "";
                        if(output1.IndexOf("FAILED_OLDER_SDK") > 0)
                        {
                             errMsg="失败原因：您的手机系统版本过低，不支持此APK";
                        }
                        else if (output1.IndexOf("FAILED_MEDIA_UNAVAILABLE") > 0)
                        {
                             errMsg="失败原因：您的手机长时间未响应，请确定您的手机能正常连接";
                        }
                        else if (output1.IndexOf("FAILED_INSUFFICIENT_STORAGE") > 0)
                        {
                            errMsg = "失败原因：您的手机空间不足，未能安装";
                        }
                        else if (output1.IndexOf("INSTALL_FAILED_ALREADY_EXISTS") > 0)
                        {
                            errMsg = "失败原因：APK已存在";
                        }
                        else
                        {
                            errMsg = "失败原因：未知原因";
                        }
                        control.ErrorMessage = errMsg;
                        control.InstallState = InstallAPKControl.INSTALLSTATE.ERROR;
                    }
                }
                catch (Exception)
                {
                    if (isInstallCancelled)
                    {
                        break;
                    }
                    control.ErrorMessage = "失败原因：未知原因";
                    control.InstallState = InstallAPKControl.INSTALLSTATE.ERROR;
                }
            }
            p.Close();
            // Called after the loop whether or not each install succeeded.
            ThreadInstallFinish();
        }
        private void InstallAPKForm_Paint(object sender, PaintEventArgs e)
        {
        }
        /// <summary>
        /// 窗体已启动时，开启新线程安装apk
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Starting here lets the rows appear before work begins; IsBackground means this
            // thread does not keep the process alive once the foreground threads end.
            new Thread(InstallAPKs) { IsBackground = true }.Start(); 
        }
        /// <summary>
        /// 线程返回委托
        /// </summary>
        public void ThreadInstallFinish()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the worker until the UI thread has run the else branch.
                try
                {
                    this.Invoke(new threadDelegate(ThreadInstallFinish));
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                isInstallFinish = true;
                this.confirmBtn.Visible = true;
                
            }
        }
        protected override void btn_close_Click(System.Object sender, System.EventArgs e)
        {
            // Before the install finishes, closing goes ahead only if the confirmation dialog
            // returns OK.
            if (isInstallFinish)
            {
                base.btn_close_Click(sender, e);
            }
            else
            {
                VallaZaConfirmForm confirmFrm = new VallaZaConfirmForm("安装未完成,强制退出安装？");
                confirmFrm.ShowDialog();
                if (confirmFrm.isSelectedOK)
                {
                    isInstallCancelled = true;
                    base.btn_close_Click(sender, e);
                }
            }
        }
        private delegate void threadDelegate();
        /// <summary>
        /// 确定，关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void confirmBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.HighQuality;
                // Draws a one-pixel border, inset by 1 pixel, around the row list.
                using (Pen borderPen = new Pen(Color.FromArgb(84, 164, 213)))
                {
                    g.DrawRectangle(borderPen,
                    new Rectangle(1, 1, this.panel1.Width - 2, this.panel1.Height - 2));//rectagle 边框
                }
        }
        //---------------屏蔽窗口双击放大开始
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            
            // Messages with this id return without reaching base.WndProc; every other message
            // passes through.
            if (m.Msg == 0x00A3)
            {
                return;//不调用系统才做消息处理，这样在双击过程中系统就不会进行消息处理
            }
            else
            {
                base.WndProc(ref m);
            }
        }
        //---------------屏蔽窗口双击放大结束

    }

}
