/*
 * Asks to join a bar that needs the owner's approval, opened from the bar search window: shows
 * the bar's face, name, number and about text, takes a verification message and, on OK, sends
 * the join request (member change 3 with the message) through the SendPacketToChatServer given in
 * ChatServer. isConfirm tells the caller afterwards whether the request went out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.RealComForm;

namespace PelveRex.ChatBar
{
    public class ChatBarAskForJoinForm : RealComBaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private PictureBox headPb;
        private Label nameLabel;
        private Label idLabel;
        private Label aboutLabel;
        private Label tipLabel;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox contentTb;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton okBtn;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton cancelBtn;

        private ChatBarInfo barInfo = null;
        private ChatBarAskForJoinLogic askForJoinLogic = new ChatBarAskForJoinLogic();

        /// <summary>
        /// True once the request was handed to the chat server.
        /// </summary>
        public bool isConfirm = false;

        public SendPacketToChatServer ChatServer
        {
            set { askForJoinLogic.SendPacketToChatServer = value; }
        }

        public ChatBarAskForJoinForm()
        {
            InitializeComponent();

            this.IsResize = false;
            this.FormSystemBtnSet = RealComBaseForm.FormSystemBtn.Close;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void InitInfo(ChatBarInfo info)
        {
            if (info == null)
                return;
            barInfo = info;
            this.headPb.Image = info.Face != null ? info.Face : Common_s.DEFAULT_CHATBAR_HEAD_IMG;
            this.nameLabel.Text = info.BarName;
            this.idLabel.Text = "聊吧号码：" + info.BarId.ToString();
            this.aboutLabel.Text = "聊吧简介：" + info.About;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (barInfo == null)
                return;
            isConfirm = askForJoinLogic.SendPacket_AskForJoin(barInfo.BarId, Common_s.CurrUserId, this.contentTb.Text.Trim());
            this.Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.headPb = new System.Windows.Forms.PictureBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.idLabel = new System.Windows.Forms.Label();
            this.aboutLabel = new System.Windows.Forms.Label();
            this.tipLabel = new System.Windows.Forms.Label();
            this.contentTb = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.okBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.cancelBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            ((System.ComponentModel.ISupportInitialize)(this.headPb)).BeginInit();
            this.SuspendLayout();
            // 
            // headPb
            // 
            this.headPb.BackColor = System.Drawing.Color.White;
            this.headPb.Location = new System.Drawing.Point(16, 44);
            this.headPb.Name = "headPb";
            this.headPb.Size = new System.Drawing.Size(60, 60);
            this.headPb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.headPb.TabStop = false;
            // 
            // nameLabel
            // 
            this.nameLabel.AutoEllipsis = true;
            this.nameLabel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
            this.nameLabel.Location = new System.Drawing.Point(88, 46);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(250, 18);
            // 
            // idLabel
            // 
            this.idLabel.Location = new System.Drawing.Point(88, 68);
            this.idLabel.Name = "idLabel";
            this.idLabel.Size = new System.Drawing.Size(250, 16);
            // 
            // aboutLabel
            // 
            this.aboutLabel.AutoEllipsis = true;
            this.aboutLabel.Location = new System.Drawing.Point(88, 88);
            this.aboutLabel.Name = "aboutLabel";
            this.aboutLabel.Size = new System.Drawing.Size(250, 32);
            // 
            // tipLabel
            // 
            this.tipLabel.AutoSize = true;
            this.tipLabel.Location = new System.Drawing.Point(16, 128);
            this.tipLabel.Name = "tipLabel";
            this.tipLabel.Text = "该聊吧需要验证，请输入验证信息：";
            // 
            // contentTb
            // 
            this.contentTb.Location = new System.Drawing.Point(16, 148);
            this.contentTb.MaxLength = 50;
            this.contentTb.Multiline = true;
            this.contentTb.Name = "contentTb";
            this.contentTb.Size = new System.Drawing.Size(322, 60);
            this.contentTb.TabIndex = 0;
            // 
            // okBtn
            // 
            this.okBtn.BackColor = System.Drawing.Color.Transparent;
            this.okBtn.Location = new System.Drawing.Point(182, 220);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 1;
            this.okBtn.Text = "发送";
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.Location = new System.Drawing.Point(263, 220);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // ChatBarAskForJoinForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.ClientSize = new System.Drawing.Size(354, 256);
            this.Controls.Add(this.headPb);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.idLabel);
            this.Controls.Add(this.aboutLabel);
            this.Controls.Add(this.tipLabel);
            this.Controls.Add(this.contentTb);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Name = "ChatBarAskForJoinForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "申请加入聊吧";
            ((System.ComponentModel.ISupportInitialize)(this.headPb)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
