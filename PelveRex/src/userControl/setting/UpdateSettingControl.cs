/*
 * Shows a panel of radio buttons for how updates are handled, and keeps the choice as an integer
 * code of 1, 2 or 3. The constructor reads the code from the UpdateSet section of the INI file,
 * and the Load handler checks the matching button. SaveConfig turns the checked button back into a
 * code and writes it. Every mouse release on a button marks the panel changed and calls the host's
 * delegate, so the host can ask GetControlsValueIsChanged before saving.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace PelveRex.userControl.setting
{
    public class UpdateSettingControl : System.Windows.Forms.UserControl
    {

        #region 自动生成的成员
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label UpdateSetting;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.RadioButton autoUpdate;
        private System.Windows.Forms.RadioButton checkUpdate;
        private System.Windows.Forms.RadioButton noCheckUpdate; 
        private System.Windows.Forms.LinkLabel linkLabel1;
        #endregion

        #region 成员变量
        private INIClass ini;
        private int updateType;
        private bool _valueIsChanged = false;
        #endregion

        #region 释放用到的资源
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        } 
        #endregion

        #region 自动生成的成员

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSettingControl));
            this.UpdateSetting = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.autoUpdate = new System.Windows.Forms.RadioButton();
            this.checkUpdate = new System.Windows.Forms.RadioButton();
            this.noCheckUpdate = new System.Windows.Forms.RadioButton();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // UpdateSetting
            // 
            this.UpdateSetting.AutoSize = true;
            this.UpdateSetting.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.UpdateSetting.Location = new System.Drawing.Point(4, 18);
            this.UpdateSetting.Name = "UpdateSetting";
            this.UpdateSetting.Size = new System.Drawing.Size(83, 12);
            this.UpdateSetting.TabIndex = 0;
            this.UpdateSetting.Text = "软件更新设置";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.Location = new System.Drawing.Point(88, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(317, 1);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // autoUpdate
            // 
            this.autoUpdate.AutoSize = true;
            this.autoUpdate.Location = new System.Drawing.Point(22, 49);
            this.autoUpdate.Name = "autoUpdate";
            this.autoUpdate.Size = new System.Drawing.Size(215, 16);
            this.autoUpdate.TabIndex = 2;
            this.autoUpdate.TabStop = true;
            this.autoUpdate.Text = "自动下载更新，安装时询问（推荐）";
            this.autoUpdate.UseVisualStyleBackColor = true;
            this.autoUpdate.Visible = false;
            this.autoUpdate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.autoUpdate_MouseUp);
            // 
            // checkUpdate
            // 
            this.checkUpdate.AutoSize = true;
            this.checkUpdate.Location = new System.Drawing.Point(22, 74);
            this.checkUpdate.Name = "checkUpdate";
            this.checkUpdate.Size = new System.Drawing.Size(239, 16);
            this.checkUpdate.TabIndex = 2;
            this.checkUpdate.TabStop = true;
            this.checkUpdate.Text = "检查更新，有新版本时提示我下载和安装";
            this.checkUpdate.UseVisualStyleBackColor = true;
            this.checkUpdate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.autoUpdate_MouseUp);
            // 
            // noCheckUpdate
            // 
            this.noCheckUpdate.AutoSize = true;
            this.noCheckUpdate.Location = new System.Drawing.Point(22, 102);
            this.noCheckUpdate.Name = "noCheckUpdate";
            this.noCheckUpdate.Size = new System.Drawing.Size(143, 16);
            this.noCheckUpdate.TabIndex = 2;
            this.noCheckUpdate.TabStop = true;
            this.noCheckUpdate.Text = "不检查更新（不推荐）";
            this.noCheckUpdate.UseVisualStyleBackColor = true;
            this.noCheckUpdate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.autoUpdate_MouseUp);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(22, 137);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(101, 12);
            this.linkLabel1.TabIndex = 3;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "查看官网最新版本";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // UpdateSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.noCheckUpdate);
            this.Controls.Add(this.checkUpdate);
            this.Controls.Add(this.autoUpdate);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.UpdateSetting);
            this.Name = "UpdateSettingControl";
            this.Size = new System.Drawing.Size(414, 400);
            this.Load += new System.EventHandler(this.UpdateSettingControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        

        #endregion

        #region 构造函数
        public UpdateSettingControl(INIClass iniParam)
        {
            InitializeComponent();
            try
            {
                ini = iniParam;
                // If the value is not an integer, int.Parse throws and the dialog below is shown.
                // updateType then stays 0, so Load checks no button.
                updateType = int.Parse(ini.IniReadValue("UpdateSet", "updateType"));

            }
            catch (Exception)
            {
                VallaZaExceptionTipForm commonTipForm = new VallaZaExceptionTipForm("配置文件错误!");
                commonTipForm.ShowDialog();
            }
        }
        #endregion

        #region 取值函数
        /// <summary>
        /// Each check overwrites updateType, and the buttons share one parent, so at most one is
        /// checked. For example, with checkUpdate checked the result is 2. With none checked, the
        /// previous value is returned unchanged, such as 0 after a failed read.
        /// </summary>
        public int getSetValue()
        {
            if (autoUpdate.Checked)
            {
                updateType = 1;
            }
            if (checkUpdate.Checked)
            {
                updateType = 2;
            }
            if (noCheckUpdate.Checked)
            {
                updateType = 3;
            }
            return updateType;
        }   
        #endregion

        #region 事件响应处理函数
        /// <summary>
        /// The host must set this before the user clicks a button, because autoUpdate_MouseUp
        /// invokes it directly.
        /// </summary>
        public EventHandler EventHandlerControlsValueChanged
        {
            get
            {
                return _eventHandlerControlsValueChanged;
            }
            set
            {
                _eventHandlerControlsValueChanged = value;
            }
        }
        #endregion

        #region 应用配置选项
        //  释放鼠标后，寄宿窗体启用应用按钮
        private EventHandler _eventHandlerControlsValueChanged;  
        #endregion

        #region 保存状态
        /// <summary>
        /// getSetValue is called for its side effect of refreshing updateType before the write. The
        /// result is always true.
        /// </summary>
        public bool SaveConfig() 
        {
            getSetValue();
            ini.IniWriteValue("UpdateSet", "updateType", updateType.ToString());
            return true;
        }
        #endregion

        #region 控件初始化
        private void UpdateSettingControl_Load(object sender, EventArgs e)
        {
            // Code 1 still checks its button even though that button is hidden, so a stored 1 is
            // written back unchanged on the next save.
            if (updateType == 1)
            {
                autoUpdate.Checked = true;
            }
            else if (updateType == 2)
            {
                checkUpdate.Checked = true;
            }
            else if (updateType == 3)
            {
                noCheckUpdate.Checked = true;
            }

            /* 隐藏自动下载选项后，其他选项上移 */
            checkUpdate.Location = new Point(checkUpdate.Location.X, checkUpdate.Location.Y-20);
            noCheckUpdate.Location = new Point(noCheckUpdate.Location.X, noCheckUpdate.Location.Y-20);
        }

        /// <summary>
        /// This handler is wired to the MouseUp of all three radio buttons, so choosing one with
        /// the keyboard neither sets the flag nor notifies the host.
        /// </summary>
        private void autoUpdate_MouseUp(object sender, MouseEventArgs e)
        {
            _valueIsChanged = true;
            _eventHandlerControlsValueChanged(sender, e);
        } 
        #endregion

        #region 是否有控件被用户更改
        public bool GetControlsValueIsChanged()
        {
            return _valueIsChanged;
        } 
        #endregion

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only a left click opens the site, through the shell's default handler for the
            // address.
            if (e.Button == MouseButtons.Left)
            {
                Process.Start("http://www.vendor-site.example");
            }
        }
 
    }
    #region 结构体
    /// <summary>
    /// Holds notification switches. The bool constructor sets all four flags to the same value and
    /// starts NoticeFriends empty.
    /// </summary>
    public struct NoticeSettingInfo
    {
        public bool NewMsg_Notice;
        public bool NewSMS_Notice;
        public bool All_Friend_OnlineNotice;
        public bool Some_FiriendNotice;
        public string NoticeFriends;
        public NoticeSettingInfo(bool istrue)
        {
            NewMsg_Notice = istrue;
            NewSMS_Notice = istrue;
            All_Friend_OnlineNotice = istrue;
            Some_FiriendNotice = istrue;
            NoticeFriends = "";
        }
    } 
    #endregion
}
