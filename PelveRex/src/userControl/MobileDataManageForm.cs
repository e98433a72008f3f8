/*
 * Phone data overview (数据管理) opened from the bottom bar: hosts one MobileDataInfoControl with
 * the contact, SMS and call-log counts, the phone, card and external card space, and the model,
 * IMEI and serial. Init sets the figures (a null form keeps the current main form); setForm1
 * takes them from the main form, which calls it again whenever the phone reports its storage.
 * The control's buttons open the backup, restore, APK install and device list windows for the
 * phone of that main form, each only once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;

namespace PelveRex.userControl
{
    public class MobileDataManageForm : VallaZaBaseForm
    {
        private MobileDataInfoControl mobileDataInfoControl;

        private Form1 form1 = null;

        public MobileDataManageForm()
        {
            InitializeComponent();
            this.SetCenterScreen();
            this.SetUnableMaxForm();
            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.MinClose;
            this.BackColor = Common_s.formBackColor;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            mobileDataInfoControl.BackupBtnClickHandler = new EventHandler(backup_Click);
            mobileDataInfoControl.RestoreBtnClickHandler = new EventHandler(restore_Click);
            mobileDataInfoControl.InstallApkEventHandler = new EventHandler(installApk_Click);
            mobileDataInfoControl.SelectDeviceEventHandler = new EventHandler(selectDevice_Click);
        }

        private void InitializeComponent()
        {
            this.mobileDataInfoControl = new PelveRex.userControl.MobileDataInfoControl();
            this.SuspendLayout();
            // 
            // mobileDataInfoControl
            // 
            this.mobileDataInfoControl.Location = new System.Drawing.Point(1, 31);
            this.mobileDataInfoControl.Name = "mobileDataInfoControl";
            this.mobileDataInfoControl.Size = new System.Drawing.Size(536, 585);
            this.mobileDataInfoControl.TabIndex = 0;
            // 
            // MobileDataManageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(538, 618);
            this.Controls.Add(this.mobileDataInfoControl);
            this.Name = "MobileDataManageForm";
            this.Text = "数据管理";
            this.ResumeLayout(false);
        }

        public void Init(int contactSum, int smsSum, int callLogSum, long mobileSpaceSum, long mobileSpaceUsed,
            long cardSpaceSum, long cardSpaceUsed, Form1 form, long externCardSpaceSum, long externCardSpaceUsed)
        {
            if (form != null)
            {
                form1 = form;
            }
            MobileDataInfoControl c = mobileDataInfoControl;
            if (!c.Created)
            {
                // Before the control's Load, its fields are what Load builds the bars from.
                c.contactSum = contactSum; c.smsSum = smsSum; c.callLogSum = callLogSum;
                c.mobileMemorySpaceSum = mobileSpaceSum; c.mobileMemorySpaceUsed = mobileSpaceUsed;
                c.cardStorageSpaceSum = cardSpaceSum; c.cardStorageSpaceUsed = cardSpaceUsed;
                c.externCardStorageSpaceSum = externCardSpaceSum; c.externCardStorageSapceUsed = externCardSpaceUsed;
                return;
            }
            string serial = form1 == null ? string.Empty : form1.currentDeviceToConnectStr;
            c.SetValues(contactSum, smsSum, callLogSum, mobileSpaceSum, mobileSpaceUsed, cardSpaceSum, cardSpaceUsed,
                Helper.CurrMobileModel, Helper.CurrDeviceIMEI, serial, externCardSpaceSum, externCardSpaceUsed);
        }

        public void setForm1(Form1 form)
        {
            if (form == null)
            {
                return;
            }
            Init(form.HtVcards.Count, form.htSmsAll.Count, form.htCallLogsAll.Count,
                form.mobileMemorySpaceSum, form.mobileMemorySapceUsed, form.cardStorageSpaceSum, form.cardStorageSpaceUsed,
                form, form.externCardStorageSpaceSum, form.externCardStorageSpaceUsed);
        }

        /// <summary>
        /// Brings an open window of that name forward, or shows the new one.
        /// </summary>
        private static void ShowOnce(string formName, Func<Form> create, bool isModal)
        {
            Form exist = Common_s.IsFormExistByFormName(formName);
            if (exist != null)
            {
                exist.Show();
                exist.Activate();
                return;
            }
            Form form = create();
            if (isModal)
            {
                form.ShowDialog();
            }
            else
            {
                form.Show();
            }
        }

        private void backup_Click(object sender, EventArgs e)
        {
            ShowOnce("BackupForm", delegate { return new BackupForm(form1); }, true);
        }

        private void restore_Click(object sender, EventArgs e)
        {
            ShowOnce("RestoreForm", delegate { RestoreForm f = new RestoreForm(); f.form1 = form1; return f; }, true);
        }

        private void installApk_Click(object sender, EventArgs e)
        {
            ShowOnce("ApkInstallForm", delegate { return new ApkInstallForm(form1); }, false);
        }

        private void selectDevice_Click(object sender, EventArgs e)
        {
            ShowOnce("DevicesShowForm", delegate { return new DevicesShowForm(form1, false); }, true);
        }
    }
}
