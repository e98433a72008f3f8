/*
 * Builds a panel where the user picks whether contact pictures come from the phone or from
 * friends, with two sync options under the second choice. The constructor lays out the extra
 * controls, then loads the saved choice from the settings file section HeadShowAndSyncSet (keys
 * ShowType and SyncType). Clicks and mouse releases mark the panel as changed and pass each
 * release on to the host's handler. The host can then read the change flag and the selected type,
 * and call SaveChange to write both keys back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace PelveRex.userControl
{
    public class ConHead_ShowAndSyncSetting : System.Windows.Forms.UserControl
    {

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbCaption;
        /// <summary>
        /// Host callback, raised from the shared mouse-up handler of all four option buttons.
        /// </summary>
        private System.EventHandler _eventHandlerControlsValueChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Only the caption and the picture box come from here; the option buttons and sync panel
        /// are built by hand in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConHead_ShowAndSyncSetting));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(98, 18);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(313, 12);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            // 
            // lbCaption
            // 
            this.lbCaption.AutoSize = true;
            this.lbCaption.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbCaption.Location = new System.Drawing.Point(4, 18);
            this.lbCaption.Name = "lbCaption";
            this.lbCaption.Size = new System.Drawing.Size(96, 12);
            this.lbCaption.TabIndex = 35;
            this.lbCaption.Text = "联系人头像显示";
            // 
            // ConHead_ShowAndSyncSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247))))); 
            this.Controls.Add(this.lbCaption);
            this.Controls.Add(this.pictureBox1);
            this.Name = "ConHead_ShowAndSyncSetting";
            this.Size = new System.Drawing.Size(414, 400);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region 私有字段
        private System.ComponentModel.IContainer components = null;

        private CSharpWin.RadioButtonEx rbBaseMobile = null;
        private CSharpWin.RadioButtonEx rbBaseServer = null;
        private CSharpWin.RadioButtonEx rbAutoSync = null;
        private CSharpWin.RadioButtonEx rbManulSync = null;

        private Label lbSyncSet = null;
        private Panel plSync = null;
        private Color clrRbBase = Color.Green;

        /// <summary>
        /// When null, InitCurrSetting reads nothing and SaveChange writes nothing.
        /// </summary>
        private INIClass inic = null;
        /// <summary>
        /// Only ever set to true, by clicks and mouse releases; nothing here resets it to false.
        /// </summary>
        private bool _valueIsChanged = false;
        #endregion



        /// <summary>
        /// InitializeComponent must run first because positions are derived from lbCaption.
        /// InitCurrSetting must run last because it checks buttons created here. With the control
        /// still at (0,0), rbBaseMobile lands at (30, 18+35=53), rbBaseServer at (30,83) and plSync
        /// at (46,113).
        /// </summary>
        public ConHead_ShowAndSyncSetting(INIClass iniclass)
        {
            this.InitializeComponent();
            inic = iniclass;

            rbBaseMobile = new CSharpWin.RadioButtonEx();
            this.rbBaseMobile.Location = new System.Drawing.Point(this.Location.X + 30, this.lbCaption.Location.Y + 35);
            this.rbBaseMobile.Size = new System.Drawing.Size(127, 14);
            this.rbBaseMobile.BackColor = System.Drawing.Color.Transparent;
            this.rbBaseMobile.BaseColor = clrRbBase;
            this.rbBaseMobile.Text = "显示本手机设置头像";
            this.rbBaseMobile.Click += new System.EventHandler(this.rbBaseMobile_Click);
            // Every option button shares this mouse-up handler, so any release marks a change and
            // notifies the host.
            this.rbBaseMobile.MouseUp += new MouseEventHandler(this.rbAutoSync_MouseUp);

            rbBaseServer = new CSharpWin.RadioButtonEx();
            this.rbBaseServer.Location = new System.Drawing.Point(this.rbBaseMobile.Location.X, this.rbBaseMobile.Location.Y + 30);
            this.rbBaseServer.Size = new System.Drawing.Size(117, 14);
            this.rbBaseServer.BackColor = System.Drawing.Color.Transparent;
            this.rbBaseServer.BaseColor = clrRbBase;
            this.rbBaseServer.Text = "接受好友设置头像";
            this.rbBaseServer.Click += new System.EventHandler(this.rbBaseServer_Click);
            this.rbBaseServer.MouseUp += new MouseEventHandler(this.rbAutoSync_MouseUp);

            // Children of plSync use panel-relative coordinates, so rbAutoSync sits at (0,30) and
            // rbManulSync at (0,60) inside it.
            plSync = new Panel();
            this.plSync.Location = new System.Drawing.Point(this.rbBaseServer.Location.X + 16, this.rbBaseServer.Location.Y + 30);
            this.plSync.Size = new System.Drawing.Size(365, 100);
            this.plSync.BackColor = this.BackColor;

            lbSyncSet = new Label();
            lbSyncSet.Location = new System.Drawing.Point(0, 0);
            lbSyncSet.Size = new System.Drawing.Size(110, 12);
            lbSyncSet.Text = "好友头像手机同步设置";
            lbSyncSet.BackColor = Color.Transparent;
            // The sync label and both sync buttons are hidden, but their Checked state is still
            // set by InitCurrSetting and the click handlers, and SaveChange still reads it.
            lbSyncSet.Visible = false;

            rbAutoSync = new CSharpWin.RadioButtonEx();
            this.rbAutoSync.Location = new System.Drawing.Point(this.lbSyncSet.Location.X, this.lbSyncSet.Location.Y + 30);
            this.rbAutoSync.Size = new System.Drawing.Size(365, 14);
            this.rbAutoSync.BackColor = System.Drawing.Color.Transparent;
            this.rbAutoSync.BaseColor = clrRbBase;
            this.rbAutoSync.Text = "有更新时,自动同步到手机通讯录(将覆盖手机通讯录中原有头像)";
            this.rbAutoSync.MouseUp += new MouseEventHandler(this.rbAutoSync_MouseUp);
            this.rbAutoSync.Visible = false;

            rbManulSync = new CSharpWin.RadioButtonEx();
            this.rbManulSync.Location = new System.Drawing.Point(this.rbAutoSync.Location.X, this.rbAutoSync.Location.Y + 30);
            this.rbManulSync.Size = new System.Drawing.Size(70, 14);
            this.rbManulSync.BackColor = System.Drawing.Color.Transparent;
            this.rbManulSync.BaseColor = clrRbBase;
            this.rbManulSync.Text = "手动选择";
            this.rbManulSync.MouseUp += new MouseEventHandler(this.rbAutoSync_MouseUp);
            this.rbManulSync.Visible = false; 

            plSync.Controls.Add(lbSyncSet);
            plSync.Controls.Add(rbAutoSync);
            plSync.Controls.Add(rbManulSync);
            this.Controls.Add(plSync);

            //添加用户控件
            this.Controls.Add(this.rbBaseMobile);
            this.Controls.Add(this.rbBaseServer);

            InitCurrSetting();
        }


        /// <summary>
        /// Maps the buttons to settings: phone gives ShowType 0 and SyncType 0; friends with auto
        /// gives 1 and 0; friends with manual gives 1 and 1. If neither top button is checked, both
        /// keys default to 0.
        /// </summary>
        public bool SaveChange()
        {
            string str_showtype = "0";
            string str_synctype = "0";
            if (this.rbBaseMobile.Checked)
            {
                str_showtype = "0";
                str_synctype = "0";
            }
            else if (this.rbBaseServer.Checked)
            {
                str_showtype = "1";
                if (this.rbAutoSync.Checked)
                {
                    str_synctype = "0";
                }
                else if (this.rbManulSync.Checked)
                {
                    str_synctype = "1";
                }
            }
            if (inic != null)
            {
                inic.IniWriteValue("HeadShowAndSyncSet", "ShowType", str_showtype);
                inic.IniWriteValue("HeadShowAndSyncSet", "SyncType", str_synctype);

            }
            // The result is true even when inic is null and nothing was written.
            return true;
        }

        /// <summary>
        /// ShowType "0" checks the phone option and disables the sync options. "1" checks the
        /// friends option and then picks the sync button from SyncType. Any other value, such as a
        /// missing key, leaves every button unchecked.
        /// </summary>
        public void InitCurrSetting()
        {
            if (inic == null) return;
            
            string str_ifshow = inic.IniReadValue("HeadShowAndSyncSet", "ShowType");
            if (str_ifshow == "0")
            {
                this.rbBaseMobile.Checked = true;
                this.rbAutoSync.Enabled = false;
                this.rbManulSync.Enabled = false;
            }
            else if (str_ifshow == "1")
            {
                this.rbBaseServer.Checked = true;
                string str_synctype = inic.IniReadValue("HeadShowAndSyncSet", "SyncType");
                if (str_synctype == "0")
                {
                    this.rbAutoSync.Checked = true;
                }
                else if (str_synctype == "1")
                {
                    this.rbManulSync.Checked = true;
                }

            }
        }

        /// <summary>
        /// The sync buttons keep their checked state here. SaveChange ignores it because the phone
        /// option wins.
        /// </summary>
        private void rbBaseMobile_Click(object obj, EventArgs e)
        {
            this.rbAutoSync.Enabled = false;
            this.rbManulSync.Enabled = false;
            _valueIsChanged = true;
        }

        /// <summary>
        /// Forcing auto sync means a saved friends choice gets SyncType 0 unless manual is picked
        /// afterwards, even if manual was loaded before.
        /// </summary>
        private void rbBaseServer_Click(object obj, EventArgs e)
        {
            this.rbAutoSync.Enabled = true;
            this.rbManulSync.Enabled = true;
            this.rbAutoSync.Checked = true;
            _valueIsChanged = true;
        }

        /// <summary>
        /// Handles mouse releases on all four option buttons.
        /// </summary>
        private void rbAutoSync_MouseUp(object sender, MouseEventArgs e)
        {
            _valueIsChanged = true;
            _eventHandlerControlsValueChanged(sender, e);
        }

        /// <summary>
        /// Set by the host to be told of mouse-driven changes.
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

        /// <summary>
        /// True once any option was clicked or released since construction.
        /// </summary>
        public bool GetControlsValueIsChanged()
        {
            return _valueIsChanged;
        }

        /// <summary>
        /// Returns the same numbers SaveChange writes as ShowType: 1 for friends, otherwise 0.
        /// </summary>
        public int GetShowHeadType()
        {
            int hType = 0;
            if (this.rbBaseMobile.Checked)
            {
                hType = 0;
            }
            else if (this.rbBaseServer.Checked)
            {
                hType = 1;
            }
            return hType;
        }
    }
}
