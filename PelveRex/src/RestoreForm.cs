/*
 * First step of a restore: lists the backups recorded in AssistantConfig.xml, newest first, one
 * BackupFileSelectControl row each (file name and date), and lets the user pick one or browse for
 * another zip. Next hides this window and opens RestoringForm on the chosen file; RestoringForm
 * shows this window again on Back and closes it on Cancel or when done. A listed backup whose zip
 * no longer exists is dropped from the list and from the config file.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;
using MelsaRia.VallaZaControl.VallaZaButton;
using PelveRex.userControl;

namespace PelveRex
{
    public class RestoreForm : VallaZaBaseForm
    {
        /// <summary>
        /// 主窗体, 传给RestoringForm以向手机发送数据
        /// </summary>
        public Form1 form1 = null;

        private Label lbTip;
        private Panel plFiles;
        private Label lbNoFileTip;
        private LinkLabel llbOtherFile;
        private VallaZaButton nextBtn;
        private VallaZaButton cancelBtn;

        public RestoreForm()
        {
            InitializeComponent();

            base.SetCenterScreen();
            base.SetUnableMaxForm();
            base.IsResize = false;
            base.FormSystemBtnSet = FormSystemBtn.UnableMinAndMax;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            base.FormTitleForeClr = Common_s.FormTitleForeColor;

            LoadBackupFiles();
        }

        private void InitializeComponent()
        {
            this.lbTip = new System.Windows.Forms.Label();
            this.plFiles = new System.Windows.Forms.Panel();
            this.lbNoFileTip = new System.Windows.Forms.Label();
            this.llbOtherFile = new System.Windows.Forms.LinkLabel();
            this.nextBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.cancelBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.SuspendLayout();
            // 
            // lbTip
            // 
            this.lbTip.AutoSize = true;
            this.lbTip.BackColor = System.Drawing.Color.Transparent;
            this.lbTip.Location = new System.Drawing.Point(20, 44);
            this.lbTip.Name = "lbTip";
            this.lbTip.Size = new System.Drawing.Size(161, 12);
            this.lbTip.TabIndex = 0;
            this.lbTip.Text = "请选择要恢复的备份文件：";
            // 
            // plFiles
            // 
            this.plFiles.AutoScroll = true;
            this.plFiles.BackColor = System.Drawing.Color.White;
            this.plFiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.plFiles.Controls.Add(this.lbNoFileTip);
            this.plFiles.Location = new System.Drawing.Point(20, 64);
            this.plFiles.Name = "plFiles";
            this.plFiles.Size = new System.Drawing.Size(381, 180);
            this.plFiles.TabIndex = 1;
            // 
            // lbNoFileTip
            // 
            this.lbNoFileTip.AutoSize = true;
            this.lbNoFileTip.ForeColor = System.Drawing.Color.Gray;
            this.lbNoFileTip.Location = new System.Drawing.Point(10, 10);
            this.lbNoFileTip.Name = "lbNoFileTip";
            this.lbNoFileTip.Size = new System.Drawing.Size(209, 12);
            this.lbNoFileTip.TabIndex = 0;
            this.lbNoFileTip.Text = "没有备份记录，请选择其他位置的备份文件。";
            this.lbNoFileTip.Visible = false;
            // 
            // llbOtherFile
            // 
            this.llbOtherFile.AutoSize = true;
            this.llbOtherFile.BackColor = System.Drawing.Color.Transparent;
            this.llbOtherFile.Location = new System.Drawing.Point(20, 258);
            this.llbOtherFile.Name = "llbOtherFile";
            this.llbOtherFile.Size = new System.Drawing.Size(113, 12);
            this.llbOtherFile.TabIndex = 2;
            this.llbOtherFile.TabStop = true;
            this.llbOtherFile.Text = "选择其他备份文件...";
            this.llbOtherFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llbOtherFile_LinkClicked);
            // 
            // nextBtn
            // 
            this.nextBtn.BackColor = System.Drawing.Color.Transparent;
            this.nextBtn.Location = new System.Drawing.Point(233, 282);
            this.nextBtn.Name = "nextBtn";
            this.nextBtn.Size = new System.Drawing.Size(75, 23);
            this.nextBtn.TabIndex = 3;
            this.nextBtn.Text = "下一步";
            this.nextBtn.UseVisualStyleBackColor = false;
            this.nextBtn.Click += new System.EventHandler(this.nextBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.Location = new System.Drawing.Point(326, 282);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // RestoreForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.ClientSize = new System.Drawing.Size(421, 320);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.nextBtn);
            this.Controls.Add(this.llbOtherFile);
            this.Controls.Add(this.plFiles);
            this.Controls.Add(this.lbTip);
            this.Name = "RestoreForm";
            this.ShowInTaskbar = false;
            this.Text = "数据恢复";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 读取备份记录, 每条一行, 第一条默认选中
        /// </summary>
        private void LoadBackupFiles()
        {
            ArrayList files = Helper.ReadAllBackupFile();
            int y = 0;
            if (files != null)
            {
                foreach (BackupFileInfo bfi in files)
                {
                    BackupFileSelectControl row = new BackupFileSelectControl(bfi.fileName, bfi.date);
                    row.BackupFilePath = bfi.filePath;
                    row.Tag = bfi;
                    row.BackColor = Color.White;
                    row.Location = new Point(0, y);
                    row.RadioButtonChangeCheckHandler = new EventHandler(row_RadioButtonClick);
                    plFiles.Controls.Add(row);
                    y += row.Height;
                }
            }
            BackupFileSelectControl first = GetRows().Count > 0 ? (BackupFileSelectControl)GetRows()[0] : null;
            if (first != null)
            {
                first.SetRadioButtonChecked(true);
            }
            lbNoFileTip.Visible = (first == null);
        }

        private ArrayList GetRows()
        {
            ArrayList rows = new ArrayList();
            foreach (Control ctrl in plFiles.Controls)
            {
                if (ctrl is BackupFileSelectControl)
                {
                    rows.Add(ctrl);
                }
            }
            return rows;
        }

        /// <summary>
        /// Each row is its own container, so the other rows are unchecked here.
        /// </summary>
        private void row_RadioButtonClick(object sender, EventArgs e)
        {
            foreach (BackupFileSelectControl row in GetRows())
            {
                row.SetRadioButtonChecked(row.Contains(sender as Control));
            }
        }

        private void nextBtn_Click(object sender, EventArgs e)
        {
            BackupFileSelectControl selected = null;
            foreach (BackupFileSelectControl row in GetRows())
            {
                if (row.GetIsChecked())
                {
                    selected = row;
                }
            }
            if (selected == null)
            {
                VallaZaExceptionTipForm tip = new VallaZaExceptionTipForm("请选择要恢复的备份文件。");
                tip.ShowDialog();
                return;
            }
            if (!File.Exists(selected.BackupFilePath))
            {
                VallaZaExceptionTipForm tip = new VallaZaExceptionTipForm("备份文件不存在，已从列表中删除。");
                tip.ShowDialog();
                Helper.DeleteBackupFile((BackupFileInfo)selected.Tag);
                plFiles.Controls.Clear();
                plFiles.Controls.Add(lbNoFileTip);
                LoadBackupFiles();
                return;
            }
            OpenRestoringForm(selected.BackupFilePath);
        }

        private void llbOtherFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "备份文件(*.zip)|*.zip";
            ofd.Title = "请选择备份文件";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                OpenRestoringForm(ofd.FileName);
            }
        }

        /// <summary>
        /// Form1 reports the phone's clear and progress replies to the restoring window through
        /// its static restoringForm.
        /// </summary>
        private void OpenRestoringForm(string zipFilePath)
        {
            RestoringForm restoringForm = new RestoringForm(zipFilePath);
            restoringForm.form1 = form1;
            Form1.restoringForm = restoringForm;
            // A result ends ShowDialog first: under Mono, Hide alone leaves the other windows disabled.
            this.DialogResult = DialogResult.OK;
            this.Hide();
            restoringForm.Show();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
