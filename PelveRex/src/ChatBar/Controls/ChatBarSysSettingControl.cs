/*
 * The "bar settings" tab of ChatBarSettingForm: whether this user receives the bar's messages and
 * pictures (any member may change these), and how others join the bar (0 anyone, 1 the owner
 * approves, 2 no one), which only the owner may change. Init fills it from a ChatBarInfo, the Get
 * methods read it back and SetUnEnabled locks it for a view-only window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.ChatBar.Controls
{
    public class ChatBarSysSettingControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private GroupBox msgGroupBox;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox receiveMsgCb;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox receivePicturesCb;
        private GroupBox verifyGroupBox;
        private RadioButton verifyNoneRb;
        private RadioButton verifyNeedRb;
        private RadioButton verifyRefuseRb;

        public ChatBarSysSettingControl(bool isMaster)
        {
            InitializeComponent();

            this.verifyGroupBox.Enabled = isMaster;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void Init(ChatBarInfo info)
        {
            if (info == null)
                return;
            this.receiveMsgCb.Checked = info.IsReceiveMsg;
            this.receivePicturesCb.Checked = info.IsReceivePictures;
            this.verifyNoneRb.Checked = info.VerityMode == 0;
            this.verifyNeedRb.Checked = info.VerityMode == 1;
            this.verifyRefuseRb.Checked = info.VerityMode == 2;
        }

        public bool GetIsReceiveMsg()
        {
            return this.receiveMsgCb.Checked;
        }

        public bool GetIsReceivePictures()
        {
            return this.receivePicturesCb.Checked;
        }

        public byte GetVerifyMode()
        {
            if (this.verifyNeedRb.Checked)
                return 1;
            if (this.verifyRefuseRb.Checked)
                return 2;
            return 0;
        }

        public void SetUnEnabled()
        {
            this.msgGroupBox.Enabled = false;
            this.verifyGroupBox.Enabled = false;
        }

        private void InitializeComponent()
        {
            this.msgGroupBox = new System.Windows.Forms.GroupBox();
            this.receiveMsgCb = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.receivePicturesCb = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.verifyGroupBox = new System.Windows.Forms.GroupBox();
            this.verifyNoneRb = new System.Windows.Forms.RadioButton();
            this.verifyNeedRb = new System.Windows.Forms.RadioButton();
            this.verifyRefuseRb = new System.Windows.Forms.RadioButton();
            this.msgGroupBox.SuspendLayout();
            this.verifyGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // msgGroupBox
            // 
            this.msgGroupBox.Controls.Add(this.receiveMsgCb);
            this.msgGroupBox.Controls.Add(this.receivePicturesCb);
            this.msgGroupBox.Location = new System.Drawing.Point(16, 16);
            this.msgGroupBox.Name = "msgGroupBox";
            this.msgGroupBox.Size = new System.Drawing.Size(420, 84);
            this.msgGroupBox.TabIndex = 0;
            this.msgGroupBox.TabStop = false;
            this.msgGroupBox.Text = "消息设置";
            // 
            // receiveMsgCb
            // 
            this.receiveMsgCb.AutoSize = true;
            this.receiveMsgCb.Checked = true;
            this.receiveMsgCb.Location = new System.Drawing.Point(16, 24);
            this.receiveMsgCb.Name = "receiveMsgCb";
            this.receiveMsgCb.TabIndex = 0;
            this.receiveMsgCb.Text = "接收该聊吧的消息";
            this.receiveMsgCb.Texts = "接收该聊吧的消息";
            // 
            // receivePicturesCb
            // 
            this.receivePicturesCb.AutoSize = true;
            this.receivePicturesCb.Checked = true;
            this.receivePicturesCb.Location = new System.Drawing.Point(16, 52);
            this.receivePicturesCb.Name = "receivePicturesCb";
            this.receivePicturesCb.TabIndex = 1;
            this.receivePicturesCb.Text = "接收该聊吧的图片";
            this.receivePicturesCb.Texts = "接收该聊吧的图片";
            // 
            // verifyGroupBox
            // 
            this.verifyGroupBox.Controls.Add(this.verifyNoneRb);
            this.verifyGroupBox.Controls.Add(this.verifyNeedRb);
            this.verifyGroupBox.Controls.Add(this.verifyRefuseRb);
            this.verifyGroupBox.Location = new System.Drawing.Point(16, 116);
            this.verifyGroupBox.Name = "verifyGroupBox";
            this.verifyGroupBox.Size = new System.Drawing.Size(420, 108);
            this.verifyGroupBox.TabIndex = 1;
            this.verifyGroupBox.TabStop = false;
            this.verifyGroupBox.Text = "加入验证（仅吧主可修改）";
            // 
            // verifyNoneRb
            // 
            this.verifyNoneRb.AutoSize = true;
            this.verifyNoneRb.Checked = true;
            this.verifyNoneRb.Location = new System.Drawing.Point(16, 24);
            this.verifyNoneRb.Name = "verifyNoneRb";
            this.verifyNoneRb.TabIndex = 0;
            this.verifyNoneRb.Text = "允许任何人加入";
            // 
            // verifyNeedRb
            // 
            this.verifyNeedRb.AutoSize = true;
            this.verifyNeedRb.Location = new System.Drawing.Point(16, 50);
            this.verifyNeedRb.Name = "verifyNeedRb";
            this.verifyNeedRb.TabIndex = 1;
            this.verifyNeedRb.Text = "需要验证才能加入";
            // 
            // verifyRefuseRb
            // 
            this.verifyRefuseRb.AutoSize = true;
            this.verifyRefuseRb.Location = new System.Drawing.Point(16, 76);
            this.verifyRefuseRb.Name = "verifyRefuseRb";
            this.verifyRefuseRb.TabIndex = 2;
            this.verifyRefuseRb.Text = "不允许任何人加入";
            // 
            // ChatBarSysSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.msgGroupBox);
            this.Controls.Add(this.verifyGroupBox);
            this.Name = "ChatBarSysSettingControl";
            this.Size = new System.Drawing.Size(455, 387);
            this.msgGroupBox.ResumeLayout(false);
            this.msgGroupBox.PerformLayout();
            this.verifyGroupBox.ResumeLayout(false);
            this.verifyGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
