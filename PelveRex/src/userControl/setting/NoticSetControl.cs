/*
 * Message-reminder page of the settings dialog: whether the chat window asks before a message to
 * a friend who is not online goes out as an SMS. The choice is the INI key NoticeSet/SendSMS_Notice
 * ("1" asks, "0" does not), which ChatForm reads when it opens. SaveChange writes it back and a
 * click raises EventHandlerControlsValueChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl.setting
{
    public class NoticSetControl : UserControl
    {
        private Label lbCaption;
        private CheckBox cbSendSmsNotice;

        private INIClass ini = null;
        private EventHandler _eventHandlerControlsValueChanged;

        public EventHandler EventHandlerControlsValueChanged
        {
            get { return _eventHandlerControlsValueChanged; }
            set { _eventHandlerControlsValueChanged = value; }
        }

        public NoticSetControl(INIClass iniclass)
        {
            InitializeComponent();
            ini = iniclass;
            cbSendSmsNotice.Checked = (ini == null) || ini.IniReadValue("NoticeSet", "SendSMS_Notice") != "0";
        }

        private void InitializeComponent()
        {
            this.lbCaption = new System.Windows.Forms.Label();
            this.cbSendSmsNotice = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lbCaption
            // 
            this.lbCaption.AutoSize = true;
            this.lbCaption.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbCaption.Location = new System.Drawing.Point(4, 18);
            this.lbCaption.Name = "lbCaption";
            this.lbCaption.Text = "消息提醒";
            // 
            // cbSendSmsNotice
            // 
            this.cbSendSmsNotice.AutoSize = true;
            this.cbSendSmsNotice.Location = new System.Drawing.Point(20, 46);
            this.cbSendSmsNotice.Name = "cbSendSmsNotice";
            this.cbSendSmsNotice.TabIndex = 0;
            this.cbSendSmsNotice.Text = "好友不在线时，以短信发送消息前提醒我";
            this.cbSendSmsNotice.Click += new System.EventHandler(this.cbSendSmsNotice_Click);
            // 
            // NoticSetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.lbCaption);
            this.Controls.Add(this.cbSendSmsNotice);
            this.Name = "NoticSetControl";
            this.Size = new System.Drawing.Size(414, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void cbSendSmsNotice_Click(object sender, EventArgs e)
        {
            if (_eventHandlerControlsValueChanged != null)
            {
                _eventHandlerControlsValueChanged(this, e);
            }
        }

        public void SaveChange()
        {
            if (ini != null)
            {
                ini.IniWriteValue("NoticeSet", "SendSMS_Notice", cbSendSmsNotice.Checked ? "1" : "0");
            }
        }
    }
}
