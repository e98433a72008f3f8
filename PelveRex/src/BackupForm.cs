/*
 * Runs the backup window. It reads per-category item counts from the main Form1 instance and lets
 * the user pick categories, a folder and a zip file name. It checks these, then hands converted
 * SMS, call-log and contact data to BackupLogic. BackupLogic reports back through two events:
 * per-item progress goes to one ProgressBarEx per category, built just before the run starts, and
 * a finish flag moves the window to its finished or idle state. The static Helper.isStopBackup
 * flag is shared: the constructor clears it, and closing or cancelling sets it, after which
 * progress updates are dropped.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

using PelveRex.userControl.ProgressBar;

namespace PelveRex
{
    /// <summary>
    /// 备份窗体
    /// </summary>
    public partial class BackupForm : MelsaRia.VallaZaForm.VallaZaBaseForm
    {
        /// <summary>
        /// Item counts per category, filled in BackupForm_Load from form1 and rendered by
        /// InitDatasSum; a count of zero disables that category's checkbox.
        /// </summary>
        public int contactSum = 0;
        public int smsSum = 0;
        public int callLogSum = 0;

        /// <summary>
        /// 备份文件路径
        /// </summary>
        private string backupFilePath = string.Empty;
        /// <summary>
        /// 备份文件名
        /// </summary>
        private string backupFileName = string.Empty;


        /// <summary>
        /// 备份逻辑
        /// </summary>
        private BackupLogic backupLogic = null;

        /// <summary>
        /// 联系人备份进度条
        /// </summary>
        private ProgressBarEx pbeContact = null;
        /// <summary>
        /// 短信备份进度条
        /// </summary>
        private ProgressBarEx pbeSms = null;
        /// <summary>
        /// 通话记录备份进度条
        /// </summary>
        private ProgressBarEx pbeCallLog = null;

        /// <summary>
        /// Optional main window that supplies all data; when null the counts stay 0, no category is
        /// disabled, and confirmBtn_Click refuses to back up because ifDataEmpty never turns false.
        /// </summary>
        public Form1 form1 = null;

        /// <summary>
        /// Builds the default file name and folder before the form loads, so BackupForm_Load can
        /// copy them into the controls.
        /// </summary>
        public BackupForm(Form1 mainForm=null)
        {
            InitializeComponent();

            form1 = mainForm;

            // Fixed-size, centred window with only close and minimise buttons.
            this.SetCenterScreen();
            this.SetUnableMaxForm();
            this.IsResize = false;
            this.FormSystemBtnSet = MelsaRia.VallaZaForm.VallaZaBaseForm.FormSystemBtn.CloseBtn | MelsaRia.VallaZaForm.VallaZaBaseForm.FormSystemBtn.MinBtn;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            //设备与手机号码
            string strMyPhoneNumber = "";//手机号码（不带区号）
            // The phone-number part of the default name prefers form1._myName, then the static
            // Form1.myPhoneNumber; with neither, the name becomes the model, a space, the
            // timestamp and ".zip".
            if (form1 != null)
            {
                if (!string.IsNullOrWhiteSpace(form1._myName))
                {
                    strMyPhoneNumber = form1._myName;
                }
                else if (!string.IsNullOrWhiteSpace(Form1.myPhoneNumber))
                {
                    strMyPhoneNumber = Form1.myPhoneNumber;
                }
            }
            //当前时间
            string currDateTime = DateTime.Now.ToString("yyyyMMdd-HHmmss");

            //初始化备份文件名
            backupFileName = Helper.CurrMobileModel + " " + strMyPhoneNumber + currDateTime + ".zip";
            
            //初始化备份文件路径（默认路径：Backup）
            backupFilePath = Application.StartupPath + "\\Backup";

            // One BackupLogic per window; its two events are the only path by which progress and
            // completion come back to this form.
            backupLogic = new BackupLogic();
            backupLogic.BackupEvent += new BackupLogic.BackupDelegate(backupLogic_BackupEvent);
            backupLogic.BackupIfFinishEvent += new BackupLogic.BackupIfFinishDelegate(backupLogic_BackupFinishedEvent);

            // Closing by any route, including the title-bar close button, raises the stop flag so
            // SetProgressBar ignores late progress events.
            this.FormClosed += new FormClosedEventHandler(BackupForm_FormClosed);
            
            //设置备份工作状态为正常（不设置，下次备份会导致无法备份）
            Helper.isStopBackup = false;
        }

        /// <summary>
        /// Runs after the constructor, so backupFilePath and backupFileName already hold their
        /// defaults here.
        /// </summary>
        private void BackupForm_Load(object sender, EventArgs e)
        {
            label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            label2.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            panel1.BackColor = Color.White;

            // Lets the user drag the window by pressing on these otherwise passive controls.
            Common_s.SetControlDrag(panel1, this);
            Common_s.SetControlDrag(pictureBox1, this);
            Common_s.SetControlDrag(label1, this);
            Common_s.SetControlDrag(label2, this);
            Common_s.SetControlDrag(label3, this);
            lbBackupFilePath.AutoEllipsis = true;   //显示文件路径过长，截取掉部分文字

            //初始化UI界面
            SetUIStatus(0);

            //设置备份文件存储位置默认值
            SetBackupFilePathLabelText(backupFilePath);

            //设置备份文件名TextBox默认值
            tbBackupFileName.text = backupFileName;


            // Counts are read only when a main form exists; otherwise the labels keep the designer
            // text "(0)".
            if (form1 != null)
            {
                //各模块备份个数（可备份个数）
                contactSum = form1.GetAllContactsVcard().Count;
                // Note that the counts come from htSmsAll and htCallLogsAll, while GetSmsList and
                // GetCallLogList read htMessages and htCallLogs.
                smsSum = form1.htSmsAll.Count;
                callLogSum = form1.htCallLogsAll.Count;
                //初始化数据个数
                InitDatasSum();
            }
        }

        /// <summary>
        /// Raises the shared stop flag; the next BackupForm constructor clears it again.
        /// </summary>
        private void BackupForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Helper.isStopBackup = true;//窗口关闭为停止备份
        }

        /// <summary>
        /// Draws a one-pixel frame inset by 1 on every side, in the same blue used for the count
        /// labels.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // For the 365x100 panel this draws a rectangle from (1,1) with size 363x98.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(84, 164, 213)))
            using (Pen pen = new Pen(brush))
            {
                g.DrawRectangle(pen, new Rectangle(1, 1, panel1.Width - 2, panel1.Height - 2));
            }
        }

        //设置备份文件路径
        private void SetBackupFilePathLabelText(string path)
        {
            // Both the label and backupFilePath are always set to the same folder, so what the
            // user sees is what confirmBtn_Click uses.
            string tmp = path;
            // A blank or missing folder falls back to the Backup folder under the program's
            // start-up directory, created if absent.
            if (string.IsNullOrWhiteSpace(tmp)||!Directory.Exists(tmp))
            {
                tmp = Application.StartupPath + "\\Backup";
                Directory.CreateDirectory(tmp);
            }
            lbBackupFilePath.Text = tmp;
            backupFilePath = tmp;
        }

        #region 显示数据个数
        /// <summary>
        /// 初始化显示“数据个数”
        /// </summary>
        public void InitDatasSum()
        {
            // Counts are shown in parentheses next to each checkbox, for example "(42)".
            lbContactSum.Text = "(" + contactSum.ToString() + ")";
            lbSmsSum.Text = "(" + smsSum.ToString() + ")";
            lbCallLogSum.Text = "(" + callLogSum.ToString() + ")";

            // An empty category is unchecked and its checkbox disabled, so it cannot be selected
            // for backup.
            if (contactSum == 0)
            {
                cbContact.Checked = false;
                cbContact.Enabled_ = false;
                lbContactSum.ForeColor = Color.Gray;
            }

            if (smsSum == 0)
            {
                cbSMS.Checked = false;
                cbSMS.Enabled_ = false;
                lbSmsSum.ForeColor = Color.Gray;
            }

            if (callLogSum == 0)
            {
                cbCallLog.Checked = false;
                cbCallLog.Enabled_ = false;
                lbCallLogSum.ForeColor = Color.Gray;
            }
        }
        #endregion

        #region 设置界面显示状态
        /// <summary>
        /// 设置备份界面显示状态
        /// </summary>
        /// <param name="backupStatus">备份状态：0:未开始备份，1:正在备份，2：备份完成</param>
        public void SetUIStatus(byte backupStatus)
        {
            //正在备份
            if (backupStatus == 1)
            {
                // State 1 (running) locks every input and shows the warning tip and loading image,
                // so the settings cannot change mid-backup.
                confirmBtn.Enabled = false;
                lbBackupTip.Visible = true;
                tbBackupFileName.ReadOnly = true;   //备份文件名文本框为只读模式
                pbLoading.Visible = true;
                llbSetBackupFilePath.Enabled = false;
                panel1.Enabled = false;
            }//备份完成
            else if (backupStatus == 2)
            {
                // State 2 (finished) keeps the category panel disabled and hides the start button
                // instead of re-enabling it, so the same window cannot start a second backup.
                lbBackupTip.Visible = false;
                tbBackupFileName.ReadOnly = false;  //备份文件名文本框为读写模式
                pbLoading.Visible = false;
                llbSetBackupFilePath.Enabled = true;
                panel1.Enabled = false;

                //隐藏“开始备份”按钮
                confirmBtn.Visible = false;
                //设置“取消”按钮文字为“完成”
                cancelBtn.Text = "完成";
            }
            else //默认（未开始备份）
            {
                // Any value other than 1 or 2 lands here and restores the idle state, with all
                // inputs enabled.
                confirmBtn.Enabled = true;
                lbBackupTip.Visible = false;
                tbBackupFileName.ReadOnly = false;
                pbLoading.Visible = false;
                llbSetBackupFilePath.Enabled = true;
                panel1.Enabled = true;
            }
        }
        #endregion

        #region 备份进度
        ///进度条
        void backupLogic_BackupEvent(byte type, int currValue, int totalValue)
        {
            // Exceptions from updating the bar are swallowed so a UI failure cannot propagate back
            // into BackupLogic; the event's totalValue is not passed on, because each bar's
            // Maximum was fixed in InitProgressBar.
            try
            {
                //设置进度条
                SetProgressBar(type, currValue);
            }
            catch
            {
            }
        }
        #endregion

        #region 检测备份文件名合法性
        /// <summary>
        /// 检测备份文件名合法性
        /// </summary>
        /// <param name="fileName">文件名</param>
        private bool CheckFileNameAndTip(string fileName)
        {
            // Rejects the nine listed characters with a modal tip; a name that passes may still
            // contain other characters that Windows does not allow.
            if (fileName.Contains("/") || fileName.Contains("\\") || fileName.Contains(":")
                || fileName.Contains("*") || fileName.Contains("?") || fileName.Contains("\"")
                || fileName.Contains("<") || fileName.Contains(">") || fileName.Contains("|"))
            {
                VallaZaExceptionTipForm timeOutTip = new VallaZaExceptionTipForm("文件名中不可包含 / \\ : * ? \" < > | 字符，请重新输入。");
                timeOutTip.ShowDialog();

                return false;
            }


            // The comparison is case-sensitive, so "a.zip" passes while "a.ZIP" and a name without
            // an extension are rejected.
            if (Path.GetExtension(fileName) != ".zip")
            {
                VallaZaExceptionTipForm timeOutTip = new VallaZaExceptionTipForm("目前暂仅支持备份成zip文件，请修改文件扩展名。");
                timeOutTip.ShowDialog();
                return false;
            }

            return true;
        }
        #endregion

        #region 取消
        /// <summary>
        /// Sets the stop flag before closing; FormClosed sets it again, which has no further
        /// effect.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Helper.isStopBackup = true;//窗口关闭为停止备份
            this.Close();
        }
        #endregion

        #region 开始备份
        /// <summary>
        /// The checks run in order and only the first failure is reported; the first two test the
        /// stored fields, and the text box is read into backupFileName only in the final branch.
        /// </summary>
        private void confirmBtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(backupFilePath))
            {
                VallaZaExceptionTipForm timeOutTip = new VallaZaExceptionTipForm("请选择存储路径。");
                timeOutTip.ShowDialog();
            }
            else if (string.IsNullOrWhiteSpace(backupFileName))
            {
                VallaZaExceptionTipForm timeOutTip = new VallaZaExceptionTipForm("请输入保存的文件名。");
                timeOutTip.ShowDialog();
            }
            else if (!cbContact.Checked && !cbSMS.Checked && !cbCallLog.Checked)
            {
                VallaZaExceptionTipForm timeOutTip = new VallaZaExceptionTipForm("请选择备份项目。");
                timeOutTip.ShowDialog();
            }
            else if (!cbContact.Enabled_ && !cbSMS.Enabled_ && !cbCallLog.Enabled_)
            {
                VallaZaExceptionTipForm timeOutTip = new VallaZaExceptionTipForm("没有可以备份的数据。");
                timeOutTip.ShowDialog();
            }
            else
            {
                // From here on backupFileName holds what the user typed, replacing the
                // constructor's default.
                backupFileName = tbBackupFileName.text;

                //检测文件名合法性
                if (!CheckFileNameAndTip(backupFileName))
                {
                    return;
                }

                // Recreates the chosen folder if it was removed after being selected.
                if (!Directory.Exists(backupFilePath))
                {
                    Directory.CreateDirectory(backupFilePath);
                }

                // The extension is stripped so fp can be the folder plus the bare name; for
                // "backup.zip" fp becomes "<folder>\backup".
                backupFileName = Path.GetFileNameWithoutExtension(backupFileName);

                string fp = backupFilePath + "\\" + backupFileName;

                //不管什么格式，现在统一名称改成以.zip结尾
                if (!backupFileName.Contains(".zip"))
                {
                    backupFileName += ".zip";
                }

                // Rebuilds the final path from fp's folder; "backup.zip" gives
                // "<folder>\backup.zip", and "a.zip.zip" is stripped to "a.zip", which already
                // contains ".zip", so it stays "<folder>\a.zip".
                string backupFilePathAndName = Path.GetDirectoryName(fp) + "\\" + backupFileName;
                if (File.Exists(backupFilePathAndName))
                {
                    VallaZaExceptionTipForm timeOutTip = new VallaZaExceptionTipForm("该目录下有重名文件，请重新命名。");
                    timeOutTip.ShowDialog();
                    // Resets the idle state and exits without overwriting the existing file.
                    SetUIStatus(0);
                    return;
                }

                ArrayList smsList = new ArrayList();
                ArrayList calllogList = new ArrayList();
                Hashtable contactList = new Hashtable();
                string backupDate = DateTime.Now.ToString();

                //检测备份数据是否为空
                bool ifDataEmpty = true;
                // The data is non-empty only if at least one checked category has entries in
                // form1's tables.
                if (form1 != null)
                {
                    if (cbContact.Checked && form1.HtVcards.Count > 0)
                    {
                        ifDataEmpty = false;
                    }
                    if (cbSMS.Checked && form1.htMessages.Count > 0)
                    {
                        ifDataEmpty = false;
                    }
                    if (cbCallLog.Checked && form1.htCallLogs.Count > 0)
                    {
                        ifDataEmpty = false;
                    }
                }
                // Stops before the UI enters the running state, so the form stays editable after
                // this tip.
                if (ifDataEmpty)
                {
                    VallaZaExceptionTipForm timeOutTip = new VallaZaExceptionTipForm("要备份的数据内容为空，无法备份。");
                    timeOutTip.ShowDialog();
                    return;
                }

                //进度条
                SetUIStatus(1);
                //短信进度条
                if (cbSMS.Checked)
                {
                    // Lists are built on the UI thread before Backup is called; each bar's Maximum
                    // is the number of items actually handed over.
                    smsList = GetSmsList();
                    // Each bar sits at the panel's right edge: x = 365 - 155 = 210, width 150,
                    // ending 5 pixels from the edge, at the checkbox's row and 70% of its height
                    // (20 x 0.7 = 14).
                    InitProgressBar(new Point(panel1.Width - 155, cbSMS.Location.Y), new Size(150, (int)(cbSMS.Height * 0.7)), smsList.Count, 0, 1);
                }
                //通话记录进度条
                if (cbCallLog.Checked)
                {
                    calllogList = GetCallLogList();
                    InitProgressBar(new Point(panel1.Width - 155, cbCallLog.Location.Y), new Size(150, (int)(cbCallLog.Height * 0.7)), calllogList.Count, 0, 2);
                }
                //联系人进度条
                if (cbContact.Checked)
                {
                    // Contacts come straight from form1 with no null check on form1, unlike the
                    // SMS and call-log branches; Backup receives fp without extension and
                    // backupFileName with ".zip", and its return value is not used, so completion
                    // is signalled only through BackupIfFinishEvent.
                    contactList = form1.GetAllContactsVcard();
                    InitProgressBar(new Point(panel1.Width - 155, cbContact.Location.Y), new Size(150, (int)(cbContact.Height * 0.7)), contactList.Count, 0, 0);
                }

                //开始备份
                if (backupLogic.Backup(cbContact.Checked, cbSMS.Checked, cbCallLog.Checked, backupFileName, fp, backupDate, smsList, calllogList, contactList))
                {
                }
            }
        }
        #endregion

        #region 设置备份保存位置
        /// <summary>
        /// 设置备份保存位置
        /// </summary>
        private void llbSetBackupFilePath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only a left click opens the dialog; other buttons are ignored.
            if (e.Button == MouseButtons.Left)
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();

                fbd.RootFolder = System.Environment.SpecialFolder.Desktop;
                fbd.SelectedPath = "C:";
                fbd.ShowNewFolderButton = true;
                fbd.Description = "请选择保存路径";
                // Cancelling the dialog leaves the current folder unchanged; OK routes through
                // SetBackupFilePathLabelText, which also creates or falls back on the folder.
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    SetBackupFilePathLabelText(fbd.SelectedPath);
                }
            }
        }
        #endregion

        #region 初始化备份进度条
        /// <summary>
        /// Builds a styled bar and stores it in the field chosen by type (0 contacts, 1 SMS, 2 call
        /// log), adding it to panel1; any other type creates a bar that is never shown.
        /// </summary>
        public void InitProgressBar(Point location, Size size, int maxValue, int currValue, Byte type)
        {
            GradientBackgroundPainter backbrush = new GradientBackgroundPainter();
            backbrush.BottomColor = Color.FromArgb(211, 220, 226);
            backbrush.GlossPainter = null;
            backbrush.TopColor = Color.FromArgb(253, 253, 253);

            GradientGlossPainter bottombrush = new GradientGlossPainter();
            bottombrush.AlphaHigh = 192;
            bottombrush.AlphaLow = 0;
            bottombrush.Angle = 90;
            bottombrush.Color = Color.White;
            bottombrush.PercentageCovered = 45;
            bottombrush.Style = GlossStyle.Top;
            bottombrush.Successor = null;

            // Painters form a chain through Successor: outlinebrush passes on to bottombrush, and
            // bottombrush ends the chain.
            RoundGlossPainter outlinebrush = new RoundGlossPainter();
            outlinebrush.AlphaHigh = 240;
            outlinebrush.AlphaLow = 0;
            outlinebrush.Color = Color.FromArgb(138, 133, 78);
            outlinebrush.Style = GlossStyle.Bottom;
            outlinebrush.Successor = bottombrush;
            outlinebrush.TaperHeight = 6;

            MiddleGlossPainter topbrush = new MiddleGlossPainter();
            topbrush.AlphaHigh = 64;
            topbrush.AlphaLow = 0;
            topbrush.Color = Color.White;
            topbrush.Style = GlossStyle.Both;
            topbrush.TaperHeight = 10;
            topbrush.Successor = outlinebrush;

            PlainBorderPainter border = new PlainBorderPainter();
            border.Color = Color.FromArgb(90, 143, 174);
            border.RoundedCorners = true;
            border.Style = PlainBorderPainter.PlainBorderStyle.Flat;

            // The progress fill uses bottombrush for gloss and shares the same border painter as
            // the bar itself.
            PlainProgressPainter progbrush = new PlainProgressPainter(Color.Blue);
            progbrush.Color = Color.FromArgb(90, 143, 174);
            progbrush.LeadingEdge = Color.Transparent;
            progbrush.ProgressBorderPainter = border;
            progbrush.GlossPainter = bottombrush;

            ProgressBarEx apb = new ProgressBarEx();

            apb.Size = size;
            apb.Location = location;
            apb.ShowPercentage = true;
            apb.BackgroundPainter = backbrush;
            apb.BorderPainter = border;
            apb.ProgressPainter = progbrush;
            apb.MarqueePercentage = 25;
            apb.Minimum = 0;
            // Maximum equals the item count, so SetProgressBar values are item indexes; a count of
            // 0 yields Maximum 0 until SetProgressBar raises it to 1.
            apb.Maximum = maxValue;
            apb.MarqueeSpeed = 30;
            apb.MarqueeStep = 1;
            apb.ProgressType = ProgressType.Smooth;
            apb.Value = currValue;
            apb.Text = "0%";

            // A new bar replaces any earlier one in the field, but the earlier control stays in
            // panel1.
            if (type == 1)
            {
                pbeSms = apb;

                panel1.Controls.Add(pbeSms);
            }
            else if (type == 2)
            {
                pbeCallLog = apb;

                panel1.Controls.Add(pbeCallLog);
            }
            else if (type == 0)
            {
                pbeContact = apb;
                panel1.Controls.Add(pbeContact);
            }
        }
        #endregion

        #region 设置进度条
        /// <summary>
        /// 设置进度条
        /// </summary>
        /// <param name="type">进度条类型：0：联系人，1：短信，2：通话记录</param>
        public void SetProgressBar(byte type, int currValue)
        {
            // The stop flag is read before marshalling, so updates after close or cancel are
            // dropped without touching disposed controls.
            if (Helper.isStopBackup)
            {
                Console.WriteLine("终止备份,停止操作进度条...");
                return ;
            }

            // Progress may be raised off the UI thread; Invoke re-enters this method on the UI
            // thread and blocks the caller until it returns.
            if (InvokeRequired)
            {
                Invoke(new SetProgressBarDelegate(SetProgressBar), new object[] { type, currValue});
            }
            else
            {
                // Negative values are ignored and leave the bar unchanged.
                if (currValue < 0)
                {
                    return;
                }

                if (type == 1)
                {
                    if (pbeSms != null)
                    {
                        // Values within one of Maximum snap to full: with Maximum 10, a value of 9
                        // shows 10, so a zero-based last index still completes the bar.
                        if (currValue >= pbeSms.Maximum - 1)
                        {
                            currValue = pbeSms.Maximum;
                            // With Maximum 0 any non-negative value ends here; Maximum becomes 1
                            // and Value 1, so an empty category shows a full bar.
                            if (currValue == 0)
                            {
                                pbeSms.Maximum = 1;
                                currValue = 1;
                            }
                        }
                        pbeSms.Value = currValue;
                    }
                }
                else if (type == 2)
                {
                    if (pbeCallLog != null)
                    {
                        if (currValue >= pbeCallLog.Maximum - 1)
                        {
                            currValue = pbeCallLog.Maximum;
                            if (currValue == 0)
                            {
                                pbeCallLog.Maximum = 1;
                                currValue = 1;
                            }
                        }
                        pbeCallLog.Value = currValue;
                    }
                }
                else if (type == 0)
                {
                    if (pbeContact != null)
                    {
                        if (currValue >= pbeContact.Maximum - 1)
                        {
                            currValue = pbeContact.Maximum;
                            if (currValue == 0)
                            {
                                pbeContact.Maximum = 1;
                                currValue = 1;
                            }
                        }
                        pbeContact.Value = currValue;
                    }
                }
            }
        }
        #endregion

        #region 备份完成

        /// <summary>
        /// Forwards BackupLogic's finish event; the marshalling happens in BackupFinishedHandle.
        /// </summary>
        void backupLogic_BackupFinishedEvent(bool isFinished)
        {
            BackupFinishedHandle(isFinished);
        }

        /// <summary>
        /// True moves the window to the finished state; false returns it to idle so the user can
        /// retry.
        /// </summary>
        public void BackupFinishedHandle(bool isFinished)
        {
            // Like SetProgressBar, this re-invokes itself on the UI thread when called from
            // another thread, but it has no stop-flag check.
            if (InvokeRequired)
            {
                Invoke(new BackupFinishedDelegate(BackupFinishedHandle), new object[] { isFinished });
            }
            else
            {
                if (isFinished)
                {
                    SetUIStatus(2);
                }
                else
                {
                    SetUIStatus(0);
                }
            }
        }

        #endregion

        #region 数据格式化
        /// <summary>
        /// 短信列表
        /// </summary>
        /// <returns></returns>
        private ArrayList GetSmsList()
        {
            // Returns null when there is no data source.
            if (form1 == null || form1.htMessages == null)
            { 
                return null;
            }
            else
            {
                ArrayList smsList = new ArrayList();

                // Every value in htMessages must be an SMSMessage, because a failed cast leaves
                // sms null before its fields are read.
                foreach (DictionaryEntry de in form1.htMessages)
                {
                    SMSMessage sms = de.Value as SMSMessage;
                    SMSObject so = new SMSObject();
                    so.Id = sms.ID;
                    so.PhoneNum = sms.ADR;
                    so.Name = sms.FN;
                    so.SmsProtocolType = (byte)sms.MP;
                    so.Type = (byte)sms.TYPE;
                    so.Content = sms.BODY;
                    // DATE is parsed as a long; a non-numeric value throws FormatException and
                    // ends the whole list build.
                    so.Date = long.Parse(sms.DATE);
                    smsList.Add(so);
                }

                return smsList;
            }
        }

        /// <summary>
        /// 通话记录列表
        /// </summary>
        /// <returns></returns>
        private ArrayList GetCallLogList()
        {
            // Mirrors GetSmsList: returns null without form1 or its htCallLogs table.
            if (form1 == null || form1.htCallLogs == null)
            {
                return null;
            }
            else
            {
                ArrayList callLogList = new ArrayList();

                foreach (DictionaryEntry de in form1.htCallLogs)
                {
                    CallLog cl = de.Value as CallLog;
                    CallLogObject clo = new CallLogObject();
                    clo.Id = cl.ID;
                    clo.PhoneNum = cl.ADR;
                    clo.Name = cl.FN;
                    // The same parsing rule applies here: a non-numeric DATE throws and aborts the
                    // conversion.
                    clo.Date = long.Parse(cl.DATE);
                    clo.TalkTimeLength = cl.TIME_LENGTH;
                    clo.Type = (byte)cl.TYPE;
                    callLogList.Add(clo);
                }

                return callLogList;
            }
        }
        #endregion

        /// <summary>
        /// 基类
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 0x100 is the Windows key-down message, so Enter acts once per press and is not
            // passed on, so the focused button is not clicked a second time.
            if (msg.Msg == 0x100 && keyData == Keys.Enter)
            {
                EnterKeyDownHandle();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Calls the click handlers directly; the start handler runs only while the start button
        /// is enabled and visible.
        /// </summary>
        private void EnterKeyDownHandle()
        {
            EventArgs ex = new EventArgs();

            // Enter cancels only when the cancel button has focus; in every other case it starts
            // the backup checks if the start button is enabled and visible.
            if (cancelBtn.Focused)
            {
                cancelBtn_Click(this.cancelBtn, ex);
            }
            else if (confirmBtn.Enabled && confirmBtn.Visible)
            {
                confirmBtn_Click(this.confirmBtn, ex);
            }
        }

        #region 备份进度委托
        /// <summary>
        /// Signatures used by Invoke to re-enter BackupFinishedHandle and SetProgressBar on the UI
        /// thread.
        /// </summary>
        private delegate void BackupFinishedDelegate(bool isFinished);

        private delegate void SetProgressBarDelegate(byte type, int currValue);
        #endregion
    }
}
