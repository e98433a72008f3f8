/*
 * Sound settings page of the settings dialog: silent mode, the three prompt sounds (friend online,
 * new message, system message) and the sound file. The values come from the INI section SoundSet
 * and are read the way Form1 reads them at start: a prompt is on unless its key is "0", silent is
 * on only when IsSilent is "1", and a blank or missing sound file falls back to sounds\msg.wav.
 * Silent mode turns the three prompts off and locks them. GetValue gives the choices in the shape
 * Form1 keeps them, SaveChange writes them back, and every change raises
 * EventHandlerControlsValueChanged.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PelveRex.userControl
{
    public class SoundSetControl : UserControl
    {
        private Label lbCaption;
        private CheckBox cbSilent;
        private CheckBox cbOnline;
        private CheckBox cbNewMsg;
        private CheckBox cbSystem;
        private Label lbSoundFile;
        private TextBox tbSoundFile;
        private Button btnBrowse;

        private INIClass ini = null;
        private EventHandler _eventHandlerControlsValueChanged;

        public EventHandler EventHandlerControlsValueChanged
        {
            get { return _eventHandlerControlsValueChanged; }
            set { _eventHandlerControlsValueChanged = value; }
        }

        public SoundSetControl(INIClass iniclass)
        {
            InitializeComponent();
            ini = iniclass;

            tbSoundFile.Text = Application.StartupPath + "\\sounds\\msg.wav";
            if (ini != null)
            {
                cbSilent.Checked = ini.IniReadValue("SoundSet", "IsSilent") == "1";
                cbOnline.Checked = ini.IniReadValue("SoundSet", "Ifsound_Online") != "0";
                cbNewMsg.Checked = ini.IniReadValue("SoundSet", "Ifsound_Newmsg") != "0";
                cbSystem.Checked = ini.IniReadValue("SoundSet", "Ifsound_System") != "0";
                string soundFile = ini.IniReadValue("SoundSet", "soundFilePath");
                if (!string.IsNullOrWhiteSpace(soundFile))
                {
                    tbSoundFile.Text = soundFile;
                }
            }
            ApplySilent();
        }

        private void InitializeComponent()
        {
            this.lbCaption = new System.Windows.Forms.Label();
            this.cbSilent = new System.Windows.Forms.CheckBox();
            this.cbOnline = new System.Windows.Forms.CheckBox();
            this.cbNewMsg = new System.Windows.Forms.CheckBox();
            this.cbSystem = new System.Windows.Forms.CheckBox();
            this.lbSoundFile = new System.Windows.Forms.Label();
            this.tbSoundFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbCaption
            // 
            this.lbCaption.AutoSize = true;
            this.lbCaption.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbCaption.Location = new System.Drawing.Point(4, 18);
            this.lbCaption.Name = "lbCaption";
            this.lbCaption.Text = "声音设置";
            // 
            // cbSilent
            // 
            this.cbSilent.AutoSize = true;
            this.cbSilent.Location = new System.Drawing.Point(20, 46);
            this.cbSilent.Name = "cbSilent";
            this.cbSilent.TabIndex = 0;
            this.cbSilent.Text = "静音（关闭所有提示音）";
            this.cbSilent.Click += new System.EventHandler(this.cbSilent_Click);
            // 
            // cbOnline
            // 
            this.cbOnline.AutoSize = true;
            this.cbOnline.Location = new System.Drawing.Point(20, 74);
            this.cbOnline.Name = "cbOnline";
            this.cbOnline.TabIndex = 1;
            this.cbOnline.Text = "好友上线提示音";
            this.cbOnline.Click += new System.EventHandler(this.option_Click);
            // 
            // cbNewMsg
            // 
            this.cbNewMsg.AutoSize = true;
            this.cbNewMsg.Location = new System.Drawing.Point(20, 102);
            this.cbNewMsg.Name = "cbNewMsg";
            this.cbNewMsg.TabIndex = 2;
            this.cbNewMsg.Text = "新消息提示音";
            this.cbNewMsg.Click += new System.EventHandler(this.option_Click);
            // 
            // cbSystem
            // 
            this.cbSystem.AutoSize = true;
            this.cbSystem.Location = new System.Drawing.Point(20, 130);
            this.cbSystem.Name = "cbSystem";
            this.cbSystem.TabIndex = 3;
            this.cbSystem.Text = "系统消息提示音";
            this.cbSystem.Click += new System.EventHandler(this.option_Click);
            // 
            // lbSoundFile
            // 
            this.lbSoundFile.AutoSize = true;
            this.lbSoundFile.Location = new System.Drawing.Point(20, 166);
            this.lbSoundFile.Name = "lbSoundFile";
            this.lbSoundFile.Text = "提示音文件：";
            // 
            // tbSoundFile
            // 
            this.tbSoundFile.Location = new System.Drawing.Point(20, 186);
            this.tbSoundFile.Name = "tbSoundFile";
            this.tbSoundFile.ReadOnly = true;
            this.tbSoundFile.Size = new System.Drawing.Size(290, 21);
            this.tbSoundFile.TabIndex = 4;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(318, 185);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "浏览...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // SoundSetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.lbCaption);
            this.Controls.Add(this.cbSilent);
            this.Controls.Add(this.cbOnline);
            this.Controls.Add(this.cbNewMsg);
            this.Controls.Add(this.cbSystem);
            this.Controls.Add(this.lbSoundFile);
            this.Controls.Add(this.tbSoundFile);
            this.Controls.Add(this.btnBrowse);
            this.Name = "SoundSetControl";
            this.Size = new System.Drawing.Size(414, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Silent mode clears the three prompts and locks them; leaving it unlocks them.
        /// </summary>
        private void ApplySilent()
        {
            if (cbSilent.Checked)
            {
                cbOnline.Checked = false;
                cbNewMsg.Checked = false;
                cbSystem.Checked = false;
            }
            cbOnline.Enabled = cbNewMsg.Enabled = cbSystem.Enabled = cbSilent.Enabled && !cbSilent.Checked;
        }

        private void cbSilent_Click(object sender, EventArgs e)
        {
            ApplySilent();
            option_Click(sender, e);
        }

        private void option_Click(object sender, EventArgs e)
        {
            if (_eventHandlerControlsValueChanged != null)
            {
                _eventHandlerControlsValueChanged(this, e);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "声音文件(*.wav)|*.wav";
            if (File.Exists(tbSoundFile.Text))
            {
                ofd.InitialDirectory = Path.GetDirectoryName(tbSoundFile.Text);
            }
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                tbSoundFile.Text = ofd.FileName;
                option_Click(sender, e);
            }
        }

        public Form1.SoundSettingInfo GetValue()
        {
            Form1.SoundSettingInfo info = new Form1.SoundSettingInfo();
            info.ifSilent = cbSilent.Checked;
            info.ifNotice_Online = cbOnline.Checked;
            info.ifNotice_NewMsg = cbNewMsg.Checked;
            info.ifNotice_SysMsg = cbSystem.Checked;
            info.soundFilePath = tbSoundFile.Text;
            return info;
        }

        public void SaveChange()
        {
            if (ini == null)
            {
                return;
            }
            ini.IniWriteValue("SoundSet", "IsSilent", cbSilent.Checked ? "1" : "0");
            ini.IniWriteValue("SoundSet", "Ifsound_Online", cbOnline.Checked ? "1" : "0");
            ini.IniWriteValue("SoundSet", "Ifsound_Newmsg", cbNewMsg.Checked ? "1" : "0");
            ini.IniWriteValue("SoundSet", "Ifsound_System", cbSystem.Checked ? "1" : "0");
            ini.IniWriteValue("SoundSet", "soundFilePath", tbSoundFile.Text);
        }

        /// <summary>
        /// The settings dialog locks the page while the user is in do-not-disturb state.
        /// </summary>
        public void setEnabled(bool enabled)
        {
            cbSilent.Enabled = enabled;
            btnBrowse.Enabled = enabled;
            ApplySilent();
        }
    }
}
