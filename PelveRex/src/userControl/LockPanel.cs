/*
 * Fills the main window while it is locked because the phone's link was lost: a lock notice, a
 * hint to reconnect the phone and a link to the device list. After a member login the lock also
 * names the account it keeps (ThreadSetLoginLock). The main window removes the panel when the
 * same phone comes back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl
{
    public class LockPanel : CloudRealUserControl
    {
        private Label lbLock;
        private Label lbTip;
        private Label lbAccount;
        private LinkLabel llbDevices;

        private Form1 form1 = null;

        public LockPanel(Form1 form)
        {
            InitializeComponent();
            form1 = form;
        }

        private void InitializeComponent()
        {
            this.lbLock = new System.Windows.Forms.Label();
            this.lbTip = new System.Windows.Forms.Label();
            this.lbAccount = new System.Windows.Forms.Label();
            this.llbDevices = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lbLock
            // 
            this.lbLock.BackColor = System.Drawing.Color.Transparent;
            this.lbLock.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbLock.Location = new System.Drawing.Point(10, 200);
            this.lbLock.Name = "lbLock";
            this.lbLock.Size = new System.Drawing.Size(260, 24);
            this.lbLock.Text = "界面已锁定";
            this.lbLock.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbTip
            // 
            this.lbTip.BackColor = System.Drawing.Color.Transparent;
            this.lbTip.Location = new System.Drawing.Point(20, 236);
            this.lbTip.Name = "lbTip";
            this.lbTip.Size = new System.Drawing.Size(240, 36);
            this.lbTip.Text = "手机连接已断开，重新连接同一部手机即可解除锁定。";
            this.lbTip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbAccount
            // 
            this.lbAccount.BackColor = System.Drawing.Color.Transparent;
            this.lbAccount.Location = new System.Drawing.Point(20, 280);
            this.lbAccount.Name = "lbAccount";
            this.lbAccount.Size = new System.Drawing.Size(240, 16);
            this.lbAccount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbAccount.Visible = false;
            // 
            // llbDevices
            // 
            this.llbDevices.BackColor = System.Drawing.Color.Transparent;
            this.llbDevices.Location = new System.Drawing.Point(20, 310);
            this.llbDevices.Name = "llbDevices";
            this.llbDevices.Size = new System.Drawing.Size(240, 16);
            this.llbDevices.TabIndex = 0;
            this.llbDevices.TabStop = true;
            this.llbDevices.Text = "查看设备列表";
            this.llbDevices.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.llbDevices.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llbDevices_LinkClicked);
            // 
            // LockPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lbLock);
            this.Controls.Add(this.lbTip);
            this.Controls.Add(this.lbAccount);
            this.Controls.Add(this.llbDevices);
            this.Name = "LockPanel";
            this.Size = new System.Drawing.Size(280, 612);
            this.ResumeLayout(false);
        }

        private delegate void SetLoginLockDelegate();

        /// <summary>
        /// 会员登录状态下锁定: 显示被锁定的账号
        /// </summary>
        public void ThreadSetLoginLock()
        {
            if (InvokeRequired)
            {
                Invoke(new SetLoginLockDelegate(ThreadSetLoginLock));
                return;
            }
            lbAccount.Text = "当前账号：" + (string.IsNullOrWhiteSpace(form1._myName) ? Form1.myPhoneNumber : form1._myName);
            lbAccount.Visible = true;
        }

        private void llbDevices_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Form exist = Common_s.IsFormExistByFormName("DevicesShowForm");
            if (exist != null)
            {
                exist.Activate();
                return;
            }
            new DevicesShowForm(form1, true).ShowDialog();
        }
    }
}
