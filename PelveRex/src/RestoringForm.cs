/*
 * Runs a restore dialog. On load it unzips the chosen backup into a folder under the program's
 * Backup directory, reads contacts from a .vcf file and messages and call logs from a .db file
 * into a BackupLogic, and shows one check box per item found. Start checks the phone link and the
 * selection, asks whether to clear phone data first, places a progress bar beside each chosen item
 * and hands the work to BackupLogic.Restore, either at once or later through Restore() once the
 * public clear flags are all true again. SetProgressBar may be called from any thread; when every
 * selected item reaches its end it shows the finished state and adds the restored messages and
 * call logs to the main window. Back and Cancel delete the extracted folder before leaving, and
 * closing the dialog sets the Helper stop flags.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommonLib;
using PelveRex.userControl.ProgressBar;
using MelsaRia.VallaZaControl.VallaZaButton;
using MelsaRia.VallaZaControl.VallaZaCheckBox;
using MelsaRia.VallaZaForm;
using PelveRex.Properties;

namespace PelveRex
{
    public class RestoringForm : VallaZaBaseForm
    {

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Matches the signature of SetProgressBar so that a call from a non-UI thread can be
        /// marshalled back to the UI thread with Invoke.
        /// </summary>
        private delegate void SetProgressBarDelegate(byte type,int currValue);
        /// <summary>
        /// Full path of the backup archive; its file name without .zip names the extraction folder
        /// that Init, Cancel and Back all rebuild.
        /// </summary>
        private string zipFilePath = null;

        /// <summary>
        /// Holds the lists read from the backup and performs the actual restore; Init fills it, and
        /// Start and Restore() pass it the chosen items.
        /// </summary>
        private BackupLogic logic = null;

        /// <summary>
        /// Per-item progress bars, created only for the items chosen on Start; SetProgressBar skips
        /// a type whose bar is still null.
        /// </summary>
        private ProgressBarEx pbeContact = null;
        private ProgressBarEx pbeSms = null;
        private ProgressBarEx pbeCallLog = null;

        /// <summary>
        /// Path of the last .vcf found by Init, passed on to the restore call; the .db path is kept
        /// beside it.
        /// </summary>
        private string      vcfFilePath         = "";
        private string      dbFilePath          = "";
        /// <summary>
        /// Public so it can be assigned from outside; when it is null the connection check on Start
        /// is skipped and a new Form1 is created before any packets are sent.
        /// </summary>
        public Form1        form1               = null;

        /// <summary>
        /// These start as true so that an item that was not chosen never blocks the all-finished
        /// test in SetProgressBar; Start sets the chosen ones to false.
        /// </summary>
        private bool        isRestoreContactFinished = true;
        private bool        isRestoreSmsFinished
                                        = true;
        private bool        isRestoreCallLogFinished = true;

        /// <summary>
        /// Public and true by default; Start sets a chosen item's flag to false when it sends the
        /// matching clear packet, and the restore waits until all three are true again, as checked
        /// in Start and in Restore().
        /// </summary>
        public bool         isClearContactFinished = true;
        public bool         isClearSmsFinished     = true;
        public bool         isClearCallLogFinished = true;
      

        /// <summary>
        /// Copy of the Start selection, kept for Restore() and for the final step of
        /// SetProgressBar, which resets the SMS and call log flags after adding their entries so
        /// that they are added only once.
        /// </summary>
        public bool isContact1 = false;
        public bool isSms1 = false;
        public bool isCallLog1 = false;
        private bool isClearData = false;

        private PelveRex.userControl.CloudRealPanel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private VallaZaButton preBtn;
        private VallaZaButton confirmBtn;
        private VallaZaButton cancelBtn;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pbLoading;
        private System.Windows.Forms.Label lbRestoreSuccTip;
        private System.Windows.Forms.Label lbNoDataTip;


        /// <summary>
        /// Takes the archive path; the BackupLogic is created here but is filled only by Init when
        /// the form loads.
        /// </summary>
        public RestoringForm(string zipFilePathValue)
        {
            InitializeComponent();
            SetCenterScreen();
            SetUnableMaxForm();
            IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.Close | FormSystemBtn.Min;
            this.BackgroundImage = PelveRex.Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = PelveRex.Common_s.FormTitleForeColor;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                                       ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer,
                                   true);
            this.UpdateStyles();
            zipFilePath = zipFilePathValue;
            logic = new BackupLogic();
            this.FormClosed += RestoringForm_FormClosed;
            // Clears the stop flag so a restore can run; closing the dialog or pressing Cancel
            // sets it back to true.
            Helper.isStopRestore = false;
        }

        void RestoringForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Drops the static reference that Form1 holds to this dialog so it no longer points at
            // a closed form.
            Form1.restoringForm = null;
            Helper.isStopBackup = true;//出现异常无法清空手机数据时，需要向设备发停止恢复包

            Helper.isStopRestore = true;

        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: panel1 holds the buttons and panel2, the framed area that Init fills
        /// with check boxes and that later receives the progress bars.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoringForm));
            this.panel1 = new PelveRex.userControl.CloudRealPanel();
            this.pbLoading = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbNoDataTip = new System.Windows.Forms.Label();
            this.lbRestoreSuccTip = new System.Windows.Forms.Label();
            this.cancelBtn = new VallaZaButton();
            this.confirmBtn = new VallaZaButton();
            this.preBtn = new VallaZaButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pbLoading);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.cancelBtn);
            this.panel1.Controls.Add(this.confirmBtn);
            this.panel1.Controls.Add(this.preBtn);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(2, 31);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(416, 347);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // pbLoading
            // 
            this.pbLoading.BackColor = System.Drawing.Color.Transparent;
            this.pbLoading.Image = ((System.Drawing.Image)(resources.GetObject("pbLoading.Image")));
            this.pbLoading.Location = new System.Drawing.Point(371, 17);
            this.pbLoading.Name = "pbLoading";
            this.pbLoading.Size = new System.Drawing.Size(19, 17);
            this.pbLoading.TabIndex = 20;
            this.pbLoading.TabStop = false;
            this.pbLoading.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lbNoDataTip);
            this.panel2.Controls.Add(this.lbRestoreSuccTip);
            this.panel2.Location = new System.Drawing.Point(16, 42);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(381, 225);
            this.panel2.TabIndex = 0;
            this.panel2.TabStop = true;
            // 
            // lbNoDataTip
            // 
            this.lbNoDataTip.AutoSize = true;
            this.lbNoDataTip.ForeColor = System.Drawing.Color.Red;
            this.lbNoDataTip.Location = new System.Drawing.Point(18, 18);
            this.lbNoDataTip.Name = "lbNoDataTip";
            this.lbNoDataTip.Size = new System.Drawing.Size(101, 12);
            this.lbNoDataTip.TabIndex = 0;
            this.lbNoDataTip.Text = "没有可恢复的数据";
            this.lbNoDataTip.Visible = false;
            // 
            // lbRestoreSuccTip
            // 
            this.lbRestoreSuccTip.AutoSize = true;
            this.lbRestoreSuccTip.Location = new System.Drawing.Point(7, 206);
            this.lbRestoreSuccTip.Name = "lbRestoreSuccTip";
            this.lbRestoreSuccTip.Size = new System.Drawing.Size(89, 12);
            this.lbRestoreSuccTip.TabIndex = 0;
            this.lbRestoreSuccTip.Text = "恢复成功(今天)";
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("cancelBtn.BackImg")));
            this.cancelBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cancelBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelBtn.Location = new System.Drawing.Point(313, 309);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // confirmBtn
            // 
            this.confirmBtn.BackColor = System.Drawing.Color.Transparent;
            this.confirmBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("confirmBtn.BackImg")));
            this.confirmBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.confirmBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.confirmBtn.Location = new System.Drawing.Point(225, 309);
            this.confirmBtn.Name = "confirmBtn";
            this.confirmBtn.Size = new System.Drawing.Size(75, 23);
            this.confirmBtn.TabIndex = 0;
            this.confirmBtn.Text = "开始恢复";
            this.confirmBtn.UseVisualStyleBackColor = false;
            this.confirmBtn.Click += new System.EventHandler(this.confirmBtn_Click);
            // 
            // preBtn
            // 
            this.preBtn.BackColor = System.Drawing.Color.Transparent;
            this.preBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("preBtn.BackImg")));
            this.preBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.preBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.preBtn.Location = new System.Drawing.Point(137, 309);
            this.preBtn.Name = "preBtn";
            this.preBtn.Size = new System.Drawing.Size(75, 23);
            this.preBtn.TabIndex = 1;
            this.preBtn.Text = "上一步";
            this.preBtn.UseVisualStyleBackColor = false;
            this.preBtn.Click += new System.EventHandler(this.preBtn_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(23, 291);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(365, 3);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择要恢复的数据";
            // 
            // RestoringForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 380);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "RestoringForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "恢复数据";
            this.Load += new System.EventHandler(this.RestoringForm_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #region UIAdjust

        /// <summary>
        /// Styles the dialog, lets it be dragged by its panels, label and divider, puts the UI into
        /// the idle state and then loads the backup.
        /// </summary>
        private void RestoringForm_Load(object sender, EventArgs e)
        {
            this.label1.Font = new Font("宋体", 10, FontStyle.Bold);
            lbRestoreSuccTip.ForeColor = Color.FromArgb(84, 164, 213);
            Common_s.SetControlDrag(this.panel1, this);
            Common_s.SetControlDrag(this.panel2, this);
            Common_s.SetControlDrag(this.label1, this);
            Common_s.SetControlDrag(this.pictureBox1, this);

            // Status 0 runs before Init because it enables Start; running it after Init would
            // enable Start again after Init disabled it for an empty backup.
            this.SetUIStatus(0);
            this.Init();

            confirmBtn.Focus();


        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Draws a one-pixel frame just outside panel2: with panel2 at (16,42) and size
            // 381x225, the rectangle is at (15,41) with size 383x227.
            Rectangle r = new Rectangle(panel2.Location.X - 1, panel2.Location.Y - 1, panel2.Width + 2, panel2.Height + 2);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(84, 164, 213)))
            using (Pen pen = new Pen(brush))
            {
                g.DrawRectangle(pen, r);
            }

        }
        #endregion

        #region Private Methods
        private void Init()
        {
            // Stops before touching the file system when no archive path was given, so no check
            // boxes are built.
            if (string.IsNullOrWhiteSpace(zipFilePath))
            {
                VallaZaExceptionTipForm tipF = new VallaZaExceptionTipForm("备份文件为空。");
                tipF.ShowDialog();
                return;
            }

            // Example: the archive C:\x\phone1.zip gives the folder name phone1 and the root
            // StartupPath\Backup\phone1, the same path that Cancel and Back rebuild in order to
            // delete it.
            string rootPath = Application.StartupPath + "\\Backup";
            string folderName = Path.GetFileName(zipFilePath);
            // The .zip position is found on a trimmed, lower-cased copy, so a name such as
            // Phone1.ZIP also matches; the substring is then taken from the original name.
            int indexValue = folderName.Trim().ToLower().IndexOf(".zip");
            folderName = folderName.Substring(0, indexValue);
            rootPath += "\\" + folderName;

            // Extracts the archive into the root folder; the returned list holds the extracted
            // file paths as strings.
            ArrayList filePathList = Helper.UnZipFiles(zipFilePath, rootPath);

            if (filePathList == null || filePathList.Count <= 0) //没有备份文件
            {
                // With nothing extracted, the no-data tip is shown, Start is disabled and the
                // extraction folder is removed.
                this.lbNoDataTip.Visible = true;
                confirmBtn.Enabled = false;
                DeleteDirectory(rootPath, true);
                return;
            }

            bool isexistContactBackupFile = false;
            bool isexistSmsBackupFile = false;
            bool isexistCallLogBackupFile = false;
            for (int i = 0; i < filePathList.Count; i++)
            {
                string filePath = (string)filePathList[i];
                // IndexOf > 0 accepts .vcf anywhere after the first character of the path, not
                // only at its end; if there are several .vcf files, the last one overwrites the
                // earlier ones.
                if (filePath.ToLower().IndexOf(".vcf") > 0)
                {
                    isexistContactBackupFile = true;

                    vcfFilePath = filePath;

                    BackupContact backupCont = new BackupContact();

                    //加载所有联系人

                    logic.ContactList = backupCont.GetContactList(filePath);

                }
                else if (filePath.ToLower().IndexOf(".db") > 0)
                {
                    // The database helper is opened by file name and folder; a single .db supplies
                    // both the SMS list and the call log list.
                    BackupDBOperator backupDb = new BackupDBOperator(Path.GetFileName(filePath), Path.GetDirectoryName(filePath));
                    logic.SmsList = backupDb.GetAllSMSService();
                    logic.CallLogList = backupDb.GetAllCallLogService();
                    // SMS and call logs are offered only when their list is non-empty, while
                    // contacts are offered whenever a .vcf exists, even one with zero entries.
                    if (logic.SmsList != null && logic.SmsList.Count > 0)
                    {
                        isexistSmsBackupFile = true;
                    }
                    if (logic.CallLogList != null && logic.CallLogList.Count > 0)
                    {
                        isexistCallLogBackupFile = true;
                    }
                    dbFilePath = filePath;
                }


            }

            // Check boxes are stacked down from (5,7), each 3 pixels below the one before; their
            // Tag strings are what Start reads to learn the selection.
            int locationX = 5;
            int locationY = 7;

            if (isexistContactBackupFile)
            {
                VallaZaCheckBox cbContact = new VallaZaCheckBox();
                cbContact.Location = new Point(locationX, locationY);
                cbContact.Size = new Size(100, cbContact.Height);
                cbContact.Texts = "联系人(" + logic.ContactList.Count.ToString() + ")";
                cbContact.Tag = "contact";
                panel2.Controls.Add(cbContact);
                locationY += cbContact.Height + 3;
            }

            if (isexistSmsBackupFile)
            {
                VallaZaCheckBox cbContact = new VallaZaCheckBox();
                cbContact.Location = new Point(locationX, locationY);
                cbContact.Size = new Size(100, cbContact.Height);
                cbContact.Texts = "短信(" + logic.SmsList.Count.ToString() + ")";
                cbContact.Tag = "sms";
                panel2.Controls.Add(cbContact);
                locationY += cbContact.Height + 3;
            }

            if (isexistCallLogBackupFile)
            {
                VallaZaCheckBox cbContact = new VallaZaCheckBox();
                cbContact.Location = new Point(locationX, locationY);
                cbContact.Size = new Size(100, cbContact.Height);
                cbContact.Texts = "通话记录(" + logic.CallLogList.Count.ToString() + ")";
                cbContact.Tag = "calllog";
                panel2.Controls.Add(cbContact);
            }


        }

        /// <summary>
        /// Status 1 means restoring and 2 means finished; any other value is the idle state, with
        /// Start, Back and the check boxes enabled.
        /// </summary>
        private void SetUIStatus(byte statusFlag)
        {
            if (statusFlag == 1) //正在恢复         
            {
                this.pbLoading.Visible = true;
                this.lbRestoreSuccTip.Visible = true;
                this.lbRestoreSuccTip.Text = "正在恢复数据，请不要断开手机连接或对手机数据做读写操作！";
                this.lbRestoreSuccTip.ForeColor = Color.Red;
                this.preBtn.Enabled = false;
                this.confirmBtn.Enabled = false;

                SetCheckBoxEnabled(false);
            }
            else if (statusFlag == 2) //恢复成功
            {
                // On finish, Start and Back are hidden and Cancel becomes the finish button, which
                // deletes the extracted folder and closes the dialog.
                this.confirmBtn.Visible = false;
                this.preBtn.Visible = false;
                this.cancelBtn.Text = "完成";

                this.lbRestoreSuccTip.Visible = true;
                this.lbRestoreSuccTip.Text = "恢复完成。(" + DateTime.Now.ToString() + ")";
                this.lbRestoreSuccTip.ForeColor = Color.FromArgb(84, 164, 213);
                this.pbLoading.Visible = false;
                SetCheckBoxEnabled(true);

            }
            else
            {
                this.pbLoading.Visible = false;
                this.lbRestoreSuccTip.Visible = false;
                this.preBtn.Enabled = true;
                this.confirmBtn.Enabled = true;
                SetCheckBoxEnabled(true);
            }
        }

        /// <summary>
        /// Walks only the direct children of panel2, so it reaches the item check boxes and leaves
        /// the progress bars and labels as they are.
        /// </summary>
        private void SetCheckBoxEnabled(bool bl)
        {
            for (int i = 0; i < panel2.Controls.Count; i++)
            {
                Control ct = panel2.Controls[i];

                if (ct is VallaZaCheckBox)
                {
                    (ct as VallaZaCheckBox).Enabled = bl;
                }
            }
        }


        #endregion

        #region Event

        /// <summary>
        /// Sets the stop flag first so that it is set even when there is no archive path; it then
        /// deletes the extraction folder, closes the RestoreForm if one is open and closes this
        /// dialog.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Helper.isStopRestore = true;
            if (string.IsNullOrWhiteSpace(zipFilePath))
            {
                return;
            }

            string rootPath = Application.StartupPath + "\\Backup";
            string folderName = Path.GetFileName(zipFilePath);
            int indexValue = folderName.Trim().ToLower().IndexOf(".zip");
            folderName = folderName.Substring(0, indexValue);
            rootPath += "\\" + folderName;
            DeleteDirectory(rootPath, true);

            // Looks up an open form by its name; null means no such form is open.
            Form restoreForm = PelveRex.Common_s.IsFormExistByFormName("RestoreForm");
            if (restoreForm != null)
            {
                restoreForm.Close();
            }

            this.Close();
        }

        /// <summary>
        /// Goes back a step: it removes the extracted folder, then shows the existing RestoreForm
        /// or creates a new one, and closes this dialog. Unlike Cancel it does not set the stop
        /// flag itself, though closing the dialog still sets it.
        /// </summary>
        private void preBtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(zipFilePath))
            {
                return;
            }

            string rootPath = Application.StartupPath + "\\Backup";
            string folderName = Path.GetFileName(zipFilePath);
            int indexValue = folderName.Trim().ToLower().IndexOf(".zip");
            folderName = folderName.Substring(0, indexValue);
            rootPath += "\\" + folderName;
            DeleteDirectory(rootPath, true);

            Form restoreForm = PelveRex.Common_s.IsFormExistByFormName("RestoreForm");
            if (restoreForm != null)
            {
                restoreForm.Visible = true;
                restoreForm.Show();
                restoreForm.Activate();
            }
            else
            {
                RestoreForm restoreF = new RestoreForm();
                restoreF.Show();
            }

            this.Close();
        }

        /// <summary>
        /// Collects the checked items by their Tag, confirms the choice and the clear option
        /// through RestoreTipForm, shows progress bars, sends clear packets if asked, and starts
        /// the restore here only when no clear is pending.
        /// </summary>
        private void confirmBtn_Click(object sender, EventArgs e)
        {
            //判断连接是否正常，之后才能恢复
            if (form1 != null)
            {
                if (!form1.IsLocalConnect_)
                {
                    VallaZaExceptionTipForm tipF = new VallaZaExceptionTipForm("检测到手机连接断开，请连接手机重试。");
                    tipF.ShowDialog();
                    return;
                }


            }

            bool isContact = false;
            bool isSms = false;
            bool isCallLog = false;

            Point ptContact = new Point(0, 0);
            Point ptSms = new Point(0, 0);
            Point ptCallLog = new Point(0, 0);

            for (int i = 0; i < panel2.Controls.Count; i++)
            {
                Control ct = panel2.Controls[i];

                if (ct is VallaZaCheckBox)
                {
                    VallaZaCheckBox cbContact = ct as VallaZaCheckBox;
                    // A check box without a string Tag is skipped; an unchecked item keeps its
                    // flag false and its point at (0,0).
                    if (cbContact.Tag is string)
                    {
                        if ((cbContact.Tag as string) == "contact" && cbContact.Checked)
                        {
                            isContact = true;
                            ptContact = cbContact.Location;
                        }
                        else if ((cbContact.Tag as string) == "sms" && cbContact.Checked)
                        {
                            isSms = true;
                            ptSms = cbContact.Location;
                        }
                        else if ((cbContact.Tag as string) == "calllog" && cbContact.Checked)
                        {
                            isCallLog = true;
                            ptCallLog = cbContact.Location;
                        }
                    }
                }
            }

            if (!isContact && !isSms && !isCallLog)
            {
                VallaZaExceptionTipForm tipF = new VallaZaExceptionTipForm("请选择要恢复的项目。");
                tipF.ShowDialog();
                return;
            }




            // The dialog is disabled while the confirmation dialog is open and is enabled again on
            // both outcomes.
            this.Enabled = false;


            //选择清空数据标示(0:默认为"在恢复之前先清空手机已有相关数据" 1:默认为“不清空手机已有数据”)
            byte clearType = 0;


            RestoreTipForm restoreTipF = new RestoreTipForm();
            restoreTipF.ShowDialog();

            if (!restoreTipF.isConfirm)
            {
                this.Enabled = true;
                return;
            }
            else
            {
                clearType = restoreTipF.clearType;


                this.Enabled = true;
                // Status 1 disables Start, Back and the check boxes so that the selection cannot
                // change during the restore.
                SetUIStatus(1);

                // The selection is saved in fields because Restore() and SetProgressBar need it
                // after this method returns.
                this.isContact1 = isContact;
                this.isSms1 = isSms;
                this.isCallLog1 = isCallLog;

                if (isSms)
                {
                    // Each bar sits on its check box's row at the right edge of panel2. With
                    // panel2 381 pixels wide, x is 226 and the 150-pixel bar ends 5 pixels before
                    // the edge. Its maximum is the item count, and its finished flag is cleared so
                    // that completion waits for it.
                    this.InitProgressBar(new Point(panel2.Width - 155, ptSms.Y), new Size(150, 15), logic.SmsList.Count, 0, 1);
                    this.isRestoreSmsFinished = false;
                }
                if (isCallLog)
                {
                    this.InitProgressBar(new Point(panel2.Width - 155, ptCallLog.Y), new Size(150, 15), logic.CallLogList.Count, 0, 2);
                    this.isRestoreCallLogFinished = false;
                }

                if (isContact)
                {
                    this.InitProgressBar(new Point(panel2.Width - 155, ptContact.Y), new Size(150, 15), logic.ContactList.Count, 0, 0);
                    this.isRestoreContactFinished = false;
                }

                // If no main window was assigned, a new Form1 is created only to reach its packet
                // sender.
                if (form1 == null)
                {
                    form1 = new Form1("");
                }


                //清空手机数据
                if (clearType == 0)
                {
                    isClearData = true;
                    if (isContact)
                    {
                        // Each clear flag is set to false before its packet is sent, so the test
                        // below sees the pending clear and defers the restore.
                        this.isClearContactFinished = false;
                        form1.sendPacketToMobileServer.SendPacket_ClearData_Contact();
                    }
                    if (isSms)
                    {
                        this.isClearSmsFinished = false;
                        form1.sendPacketToMobileServer.SendPacket_ClearData_Sms();
                    }
                    if (isCallLog)
                    {
                        this.isClearCallLogFinished = false;
                        form1.sendPacketToMobileServer.SendPacket_ClearData_CallLog();
                    }
                }



                // Without clearing, all three flags are still true and the restore starts here;
                // with clearing, the start is left to Restore().
                if (isClearCallLogFinished && isClearContactFinished && isClearSmsFinished)
                {
                    logic.Restore(isContact, isSms, isCallLog, vcfFilePath, form1.sendPacketToMobileServer);
                }

            }





        }

        #endregion

        /// <summary>
        /// Builds a styled progress bar running from 0 to maxValue at currValue and stores it in
        /// the field for type 0 (contacts), 1 (SMS) or 2 (call logs), adding it to panel2; any
        /// other type builds the bar but neither keeps nor shows it.
        /// </summary>
        public void InitProgressBar(Point location, Size size, int maxValue, int currValue, byte type)
        {
            GradientBackgroundPainter backgroundPainter = new GradientBackgroundPainter();
            backgroundPainter.BottomColor = Color.FromArgb(211, 220, 226);
            backgroundPainter.GlossPainter = null;
            backgroundPainter.TopColor = Color.FromArgb(253, 253, 253);
            GradientGlossPainter successor1 = new GradientGlossPainter();
            successor1.AlphaHigh = 192;
            successor1.AlphaLow = 0;
            successor1.Angle = 90f;
            successor1.Color = Color.White;
            successor1.PercentageCovered = 0x2d;
            successor1.Style = GlossStyle.Top;
            successor1.Successor = null;
            RoundGlossPainter successor = new RoundGlossPainter();
            successor.AlphaHigh = 240;
            successor.AlphaLow = 0;
            successor.Color = Color.FromArgb(0x8a, 0x85, 0x4e);
            successor.Style = GlossStyle.Bottom;
            successor.Successor = successor1;
            successor.TaperHeight = 6;
            MiddleGlossPainter glossPainter = new MiddleGlossPainter();
            glossPainter.AlphaHigh = 0x40;
            glossPainter.AlphaLow = 0;
            glossPainter.Color = Color.White;
            glossPainter.Style = GlossStyle.Both;
            glossPainter.TaperHeight = 10;
            glossPainter.Successor = successor;
            PlainBorderPainter borderPainter = new PlainBorderPainter();
            borderPainter.Color = Color.FromArgb(90, 143, 174);
            borderPainter.RoundedCorners = true;
            borderPainter.Style = PlainBorderPainter.PlainBorderStyle.Flat;
            // The border painter and the top gloss painter are shared with the progress painter,
            // so the fill is drawn with the same outline and gloss as the bar.
            PlainProgressPainter progressPainter = new PlainProgressPainter(Color.Blue);
            progressPainter.Color = Color.FromArgb(90, 143, 174);
            progressPainter.LeadingEdge = Color.Transparent;
            progressPainter.ProgressBorderPainter = borderPainter;
            progressPainter.GlossPainter = successor1;
            ProgressBarEx bar = new ProgressBarEx();
            bar.Size = size;
            bar.Location = location;
            bar.ShowPercentage = true;
            bar.BackgroundPainter = backgroundPainter;
            bar.BorderPainter = borderPainter;
            bar.ProgressPainter = progressPainter;
            bar.MarqueePercentage = 25;
            bar.Minimum = 0;
            bar.Maximum = maxValue;
            bar.MarqueeSpeed = 30;
            bar.MarqueeStep = 1;
            bar.ProgressType = ProgressType.Smooth;
            bar.Value = currValue;
            bar.Text = "0%";
            if (type == 1)
            {
                this.pbeSms = bar;
                panel2.Controls.Add(pbeSms);
            }
            else if (type == 2)
            {
                this.pbeCallLog = bar;
                panel2.Controls.Add(pbeCallLog);
            }
            else if (type == 0)
            {
                this.pbeContact = bar;
                panel2.Controls.Add(pbeContact);
            }
        }

        public void SetProgressBar(byte type, int currValue)
        {
            // Calls from other threads are marshalled onto the UI thread with a synchronous
            // Invoke, which runs this method again there.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetProgressBarDelegate(SetProgressBar), new object[] { type, currValue });
            }
            else
            {
                // Negative values are ignored entirely, including the completion test below.
                if (currValue < 0)
                    return;

                if (type == 1)
                {
                    if (this.pbeSms != null && !this.isRestoreSmsFinished)
                    {
                        // A value of Maximum - 1 or more counts as done: with 50 messages, 49
                        // snaps the bar to 50 and marks SMS as finished; with 0 items, the first
                        // value of 0 already finishes. Later calls for a finished type are
                        // ignored.
                        if (currValue >= pbeSms.Maximum - 1)
                        {
                            currValue = pbeSms.Maximum;

                            this.isRestoreSmsFinished = true;
                        }
                        pbeSms.Value = currValue;
                    }
                }
                else if (type == 2)
                {
                    if (pbeCallLog != null && !this.isRestoreCallLogFinished)
                    {
                        if (currValue >= pbeCallLog.Maximum - 1)
                        {
                            currValue = pbeCallLog.Maximum;

                            this.isRestoreCallLogFinished = true;
                        }
                        pbeCallLog.Value = currValue;
                    }
                }
                else if (type == 0)
                {
                    if (pbeContact != null && !this.isRestoreContactFinished)
                    {
                        if (currValue >= pbeContact.Maximum - 1)
                        {
                            currValue = pbeContact.Maximum;

                            this.isRestoreContactFinished = true;
                        }
                        pbeContact.Value = currValue;
                    }
                }

                // Once all three flags are true, this block runs on every call, because unselected
                // items started as true; the SMS and call log entries are still added only once
                // because their selection flags are reset after use.
                if (isRestoreContactFinished && isRestoreSmsFinished && isRestoreCallLogFinished)
                {
                    SetUIStatus(2);
                    // Any exception while the entries are being added is caught and ignored, so
                    // the counters below are still reset.
                    try
                    {
                        if (this.isSms1)
                        {
                            for (int i = 0; i < logic.SmsList.Count; i++)
                            {
                                // Each backup entry is copied field by field into the main
                                // window's message type; the date becomes a string, and the type
                                // and protocol are cast to int.
                                SMSObject smsObj = logic.SmsList[i] as SMSObject;

                                PelveRex.SMSMessage smsMessage = new SMSMessage();
                                smsMessage.ID = smsObj.Id;
                                smsMessage.ADR = smsObj.PhoneNum;
                                smsMessage.FN = smsObj.Name;
                                smsMessage.DATE = smsObj.Date.ToString();
                                smsMessage.TYPE = (int)smsObj.Type;
                                smsMessage.MP = (int)smsObj.SmsProtocolType;
                                smsMessage.BODY = smsObj.Content;
                                form1.addMsgToMessagePanelControlByRestoring(smsMessage);
                            }
                            this.isSms1 = false;
                        }




                        if (this.isCallLog1)
                        {
                            for (int i = 0; i < logic.CallLogList.Count; i++)
                            {
                                CallLogObject callObj = logic.CallLogList[i] as CallLogObject;

                                PelveRex.CallLog callLog = new CallLog();
                                callLog.ID = callObj.Id;
                                callLog.TYPE = callObj.Type;
                                callLog.FN = callObj.Name;
                                callLog.ADR = callObj.PhoneNum;
                                callLog.DATE = callObj.Date.ToString();
                                callLog.TIME_LENGTH = callObj.TalkTimeLength;
                                form1.addCallLogToCallPanelByRestoring(callLog);
                            }
                            this.isCallLog1 = false;

                        }
                    }
                    catch
                    {
                        this.isSms1 = false;
                        this.isCallLog1 = false;
                    }
                    // Resets Form1's static per-item counters to zero for the next restore.
                    Form1.currContactRestoringValue = 0;
                    Form1.currSmsRestoringValue = 0;
                    Form1.currCallLogRestoringValue = 0;
                }

            }

        }

        /// <summary>
        /// Starts the restore with the saved selection once every clear flag is true; while any
        /// clear is still pending it does nothing, so it can be called again after each clear
        /// completes.
        /// </summary>
        public void Restore()
        {
            if (isClearCallLogFinished && isClearSmsFinished && isClearContactFinished)
            {
                logic.Restore(isContact1, isSms1, isCallLog1, vcfFilePath, form1.sendPacketToMobileServer);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 0x100 is the Windows WM_KEYDOWN message, so Enter is handled on key down and is not
            // passed on to normal key processing.
            if (msg.Msg == 0x100 && keyData == Keys.Enter)
            {
                EnterKeyDownHandle();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Enter triggers Cancel only when Cancel has focus; otherwise it triggers Start whenever
        /// Start is enabled, regardless of focus, and Back only when Start is disabled and Back is
        /// both enabled and focused.
        /// </summary>
        private void EnterKeyDownHandle()
        {
            EventArgs e1 = new EventArgs();

            if (cancelBtn.Focused)
            {
                this.cancelBtn_Click(cancelBtn, e1);
            }
            else if (confirmBtn.Enabled)
            {
                this.confirmBtn_Click(confirmBtn, e1);
            }
            else if (preBtn.Enabled && preBtn.Focused)
            {
                this.preBtn_Click(preBtn, e1);
            }
        }

        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <param name="isDeleteFiles"></param>
        /// <returns></returns>
        private bool DeleteDirectory(string directoryPath, bool isDeleteFiles = true)
        {
            // Returns false for a blank or nonexistent path; otherwise it deletes the files
            // directly inside the folder when asked, then the folder itself, and returns true.
            if (string.IsNullOrWhiteSpace(directoryPath))
            {
                return false;
            }
            if (!Directory.Exists(directoryPath))
            {
                return false;
            }
            if (isDeleteFiles)
            {
                var files = Directory.GetFiles(directoryPath);
                for (int i = 0; i < files.Length; i++)
                {
                    File.Delete(files[i]);
                }
            }
            Directory.Delete(directoryPath);
            return true;
        }
    }
}
