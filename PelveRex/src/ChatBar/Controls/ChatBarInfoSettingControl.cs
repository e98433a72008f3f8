/*
 * The "bar details" tab of ChatBarSettingForm: the bar's number, name, tags, about text and
 * notice, and this user's remark name for the bar. Init fills it from a ChatBarInfo and the Get
 * methods read the edited values back. Only the owner may edit the bar's own values; any member
 * may edit the remark; a view-only window (or SetUnEnabled) locks everything.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.ChatBar.Controls
{
    public class ChatBarInfoSettingControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label idTitleLabel;
        private Label idLabel;
        private Label nameLabel;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox nameTb;
        private Label remarksLabel;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox remarksTb;
        private Label tagsLabel;
        private ChatBarTagsControl tagsCtrl;
        private Label aboutLabel;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox aboutTb;
        private Label noticeLabel;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox noticeTb;

        private bool isMaster = false;

        public ChatBarInfoSettingControl(bool isMaster, bool isShowOnly)
        {
            InitializeComponent();

            this.isMaster = isMaster;
            if (isShowOnly)
            {
                SetUnEnabled();
            }
            else if (!isMaster)
            {
                SetBarValuesEnabled(false);
            }
            else
            {
                this.tagsCtrl.InitIntrestingTags();
            }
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
            this.idLabel.Text = info.BarId.ToString();
            this.nameTb.Text = info.BarName;
            this.remarksTb.Text = info.Remarks;
            this.tagsCtrl.SetInitSelectedTags(info.Tags);
            this.aboutTb.Text = info.About;
            this.noticeTb.Text = info.Notice;
        }

        public string GetBarName()
        {
            return this.nameTb.Text.Trim();
        }

        public string GetRemarks()
        {
            return this.remarksTb.Text;
        }

        public string[] GetTags()
        {
            return this.tagsCtrl.GetTags();
        }

        public string GetAbout()
        {
            return this.aboutTb.Text;
        }

        public string GetNotice()
        {
            return this.noticeTb.Text;
        }

        /// <summary>
        /// Puts the caret in the remark box (selecting its text) when bl is true.
        /// </summary>
        public void SetFocusRemarks(bool bl)
        {
            if (!bl)
                return;
            this.remarksTb.Select();
            this.remarksTb.SelectAll();
        }

        public void SetUnEnabled()
        {
            SetBarValuesEnabled(false);
            this.remarksTb.ReadOnly = true;
        }

        private void SetBarValuesEnabled(bool enabled)
        {
            this.nameTb.ReadOnly = !enabled;
            this.aboutTb.ReadOnly = !enabled;
            this.noticeTb.ReadOnly = !enabled;
            this.tagsCtrl.SetEnabled(enabled);
        }

        private void InitializeComponent()
        {
            this.idTitleLabel = new System.Windows.Forms.Label();
            this.idLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTb = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.remarksLabel = new System.Windows.Forms.Label();
            this.remarksTb = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.tagsLabel = new System.Windows.Forms.Label();
            this.tagsCtrl = new PelveRex.ChatBar.Controls.ChatBarTagsControl();
            this.aboutLabel = new System.Windows.Forms.Label();
            this.aboutTb = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.noticeLabel = new System.Windows.Forms.Label();
            this.noticeTb = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.SuspendLayout();
            // 
            // idTitleLabel
            // 
            this.idTitleLabel.AutoSize = true;
            this.idTitleLabel.Location = new System.Drawing.Point(12, 14);
            this.idTitleLabel.Name = "idTitleLabel";
            this.idTitleLabel.Text = "聊吧号码：";
            // 
            // idLabel
            // 
            this.idLabel.Location = new System.Drawing.Point(76, 14);
            this.idLabel.Name = "idLabel";
            this.idLabel.Size = new System.Drawing.Size(200, 14);
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(12, 42);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Text = "聊吧名称：";
            // 
            // nameTb
            // 
            this.nameTb.Location = new System.Drawing.Point(76, 38);
            this.nameTb.MaxLength = 20;
            this.nameTb.Name = "nameTb";
            this.nameTb.Size = new System.Drawing.Size(360, 22);
            this.nameTb.TabIndex = 0;
            // 
            // remarksLabel
            // 
            this.remarksLabel.AutoSize = true;
            this.remarksLabel.Location = new System.Drawing.Point(12, 72);
            this.remarksLabel.Name = "remarksLabel";
            this.remarksLabel.Text = "我的备注：";
            // 
            // remarksTb
            // 
            this.remarksTb.Location = new System.Drawing.Point(76, 68);
            this.remarksTb.MaxLength = 20;
            this.remarksTb.Name = "remarksTb";
            this.remarksTb.Size = new System.Drawing.Size(360, 22);
            this.remarksTb.TabIndex = 1;
            // 
            // tagsLabel
            // 
            this.tagsLabel.AutoSize = true;
            this.tagsLabel.Location = new System.Drawing.Point(12, 102);
            this.tagsLabel.Name = "tagsLabel";
            this.tagsLabel.Text = "聊吧标签：";
            // 
            // tagsCtrl
            // 
            this.tagsCtrl.Location = new System.Drawing.Point(76, 98);
            this.tagsCtrl.Name = "tagsCtrl";
            this.tagsCtrl.Size = new System.Drawing.Size(360, 147);
            this.tagsCtrl.TabIndex = 2;
            // 
            // aboutLabel
            // 
            this.aboutLabel.AutoSize = true;
            this.aboutLabel.Location = new System.Drawing.Point(12, 254);
            this.aboutLabel.Name = "aboutLabel";
            this.aboutLabel.Text = "聊吧简介：";
            // 
            // aboutTb
            // 
            this.aboutTb.Location = new System.Drawing.Point(76, 250);
            this.aboutTb.MaxLength = 100;
            this.aboutTb.Multiline = true;
            this.aboutTb.Name = "aboutTb";
            this.aboutTb.Size = new System.Drawing.Size(360, 56);
            this.aboutTb.TabIndex = 3;
            // 
            // noticeLabel
            // 
            this.noticeLabel.AutoSize = true;
            this.noticeLabel.Location = new System.Drawing.Point(12, 318);
            this.noticeLabel.Name = "noticeLabel";
            this.noticeLabel.Text = "聊吧公告：";
            // 
            // noticeTb
            // 
            this.noticeTb.Location = new System.Drawing.Point(76, 314);
            this.noticeTb.MaxLength = 100;
            this.noticeTb.Multiline = true;
            this.noticeTb.Name = "noticeTb";
            this.noticeTb.Size = new System.Drawing.Size(360, 56);
            this.noticeTb.TabIndex = 4;
            // 
            // ChatBarInfoSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.idTitleLabel);
            this.Controls.Add(this.idLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameTb);
            this.Controls.Add(this.remarksLabel);
            this.Controls.Add(this.remarksTb);
            this.Controls.Add(this.tagsLabel);
            this.Controls.Add(this.tagsCtrl);
            this.Controls.Add(this.aboutLabel);
            this.Controls.Add(this.aboutTb);
            this.Controls.Add(this.noticeLabel);
            this.Controls.Add(this.noticeTb);
            this.Name = "ChatBarInfoSettingControl";
            this.Size = new System.Drawing.Size(455, 387);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
