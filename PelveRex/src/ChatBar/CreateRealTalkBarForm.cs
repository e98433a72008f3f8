/*
 * Creates a chat bar: the user gives its name, tags (ChatBarTagsControl, with suggested tags),
 * about text and whether joining needs the owner's approval; the bar gets the default face. OK
 * checks the user's quota of created bars and the ChatBarCheckHelp rules, then sends the create
 * request (SendPacket_CreateBar) and waits: the main window closes this form by its name when the
 * server's reply arrives and shows the new bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;
using PelveRex.ChatBar.Controls;

namespace PelveRex.ChatBar
{
    public class CreateRealTalkBarForm : VallaZaBaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private PictureBox headPb;
        private Label nameLabel;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox nameTb;
        private Label tagsLabel;
        private ChatBarTagsControl tagsCtrl;
        private Label aboutLabel;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox aboutTb;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox verifyCb;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton okBtn;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton cancelBtn;

        private SendPacketToChatServer chatServer = null;

        public CreateRealTalkBarForm(SendPacketToChatServer server)
        {
            InitializeComponent();

            this.IsResize = false;
            this.FormSystemBtnSet = VallaZaBaseForm.FormSystemBtn.CLOSE_MINI;
            SetUnableMaxForm();
            SetCenterScreen();
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            this.headPb.Image = Common_s.DEFAULT_CHATBAR_HEAD_IMG;
            this.tagsCtrl.InitIntrestingTags();

            chatServer = server;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ShowError(string text)
        {
            VallaZaExceptionTipForm errFm = new VallaZaExceptionTipForm(text);
            errFm.ShowDialog();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (Common_s.CurrUser_CreateBarSum >= Common_s.CreateChatBarMax)
            {
                ShowError("目前每个用户可创建" + Common_s.CreateChatBarMax + "个聊吧，您已达到此上限，不可创建。");
                return;
            }
            if (chatServer == null || !chatServer.IsChatServerConnect)
            {
                ShowError("您当前处于离线状态，无法创建聊吧。");
                return;
            }

            string barName = this.nameTb.Text.Trim();
            string about = this.aboutTb.Text.Trim();
            string[] tags = this.tagsCtrl.GetTags();
            string strError = "";
            if (!ChatBarCheckHelp.CheckChatBarName(barName, ref strError)
                || !ChatBarCheckHelp.CheckChatBarTags(tags, ref strError)
                || !ChatBarCheckHelp.CheckChatBarAbout(about, ref strError))
            {
                ShowError(strError);
                return;
            }

            ChatBarInfo info = new ChatBarInfo();
            info.CreatorId = Common_s.CurrUserId;
            info.BarName = barName;
            info.FaceId = 0;
            info.Tags = tags;
            info.About = about;
            info.VerityMode = (byte)(this.verifyCb.Checked ? 1 : 0);
            info.Level = 1;
            chatServer.SendPacket_CreateBar(info);
            // The reply closes this form; until then a second click would create a second bar.
            this.okBtn.Enabled = false;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.headPb = new System.Windows.Forms.PictureBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTb = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.tagsLabel = new System.Windows.Forms.Label();
            this.tagsCtrl = new PelveRex.ChatBar.Controls.ChatBarTagsControl();
            this.aboutLabel = new System.Windows.Forms.Label();
            this.aboutTb = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.verifyCb = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.okBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.cancelBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            ((System.ComponentModel.ISupportInitialize)(this.headPb)).BeginInit();
            this.SuspendLayout();
            // 
            // headPb
            // 
            this.headPb.BackColor = System.Drawing.Color.White;
            this.headPb.Location = new System.Drawing.Point(20, 48);
            this.headPb.Name = "headPb";
            this.headPb.Size = new System.Drawing.Size(80, 80);
            this.headPb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.headPb.TabStop = false;
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(116, 50);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Text = "聊吧名称：";
            // 
            // nameTb
            // 
            this.nameTb.Location = new System.Drawing.Point(116, 68);
            this.nameTb.MaxLength = 20;
            this.nameTb.Name = "nameTb";
            this.nameTb.Size = new System.Drawing.Size(380, 22);
            this.nameTb.TabIndex = 0;
            // 
            // tagsLabel
            // 
            this.tagsLabel.AutoSize = true;
            this.tagsLabel.Location = new System.Drawing.Point(116, 100);
            this.tagsLabel.Name = "tagsLabel";
            this.tagsLabel.Text = "聊吧标签：";
            // 
            // tagsCtrl
            // 
            this.tagsCtrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.tagsCtrl.Location = new System.Drawing.Point(116, 118);
            this.tagsCtrl.Name = "tagsCtrl";
            this.tagsCtrl.Size = new System.Drawing.Size(380, 147);
            this.tagsCtrl.TabIndex = 1;
            // 
            // aboutLabel
            // 
            this.aboutLabel.AutoSize = true;
            this.aboutLabel.Location = new System.Drawing.Point(116, 274);
            this.aboutLabel.Name = "aboutLabel";
            this.aboutLabel.Text = "聊吧简介：";
            // 
            // aboutTb
            // 
            this.aboutTb.Location = new System.Drawing.Point(116, 292);
            this.aboutTb.MaxLength = 100;
            this.aboutTb.Multiline = true;
            this.aboutTb.Name = "aboutTb";
            this.aboutTb.Size = new System.Drawing.Size(380, 70);
            this.aboutTb.TabIndex = 2;
            // 
            // verifyCb
            // 
            this.verifyCb.AutoSize = true;
            this.verifyCb.BackColor = System.Drawing.Color.Transparent;
            this.verifyCb.Location = new System.Drawing.Point(116, 372);
            this.verifyCb.Name = "verifyCb";
            this.verifyCb.TabIndex = 3;
            this.verifyCb.Text = "加入本聊吧需要我的验证";
            this.verifyCb.Texts = "加入本聊吧需要我的验证";
            // 
            // okBtn
            // 
            this.okBtn.BackColor = System.Drawing.Color.Transparent;
            this.okBtn.Location = new System.Drawing.Point(340, 408);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 4;
            this.okBtn.Text = "创建";
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.Location = new System.Drawing.Point(421, 408);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 5;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // CreateRealTalkBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.ClientSize = new System.Drawing.Size(516, 448);
            this.Controls.Add(this.headPb);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameTb);
            this.Controls.Add(this.tagsLabel);
            this.Controls.Add(this.tagsCtrl);
            this.Controls.Add(this.aboutLabel);
            this.Controls.Add(this.aboutTb);
            this.Controls.Add(this.verifyCb);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Name = "CreateRealTalkBarForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "创建聊吧";
            ((System.ComponentModel.ISupportInitialize)(this.headPb)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
