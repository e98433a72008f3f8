/*
 * Provides a general-settings panel that reads values from the INI file into a settings struct and
 * shows them in checkboxes, a login-status combo and two close-behaviour radio buttons. The
 * INIClass constructor fills the struct through GetConfigInfo, and Load pushes it into the
 * controls through InitSetView. SaveChange reads the controls back with getSetValue and writes the
 * INI keys. It also stores the login state through the login configuration, applies always-on-top
 * and edge-hide to the given form, and sets the Run registry value. Each MouseUp on an option
 * marks the panel changed and raises EventHandlerControlsValueChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Security.Cryptography;

using Microsoft.Win32;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace PelveRex.userControl
{
    /// <summary>
    /// 基本设置-常规设置 控件类
    /// </summary>
    public class CommonSetControl : UserControl
    {
        private RadioButton radioButton_Exit;
        private RadioButton radioButton_MiniSize;
        private Label label3;
        private PictureBox pictureBox2;
        private Label label2;
        private PictureBox pictureBox1;
        private Label label1;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox checkBox_AutoLogin;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox checkBox_AutoHide;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox checkBox_onTop;
        private MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox comboBox1;
        private Label label5;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox cbAutoRun;

        /// <summary>
        /// 类：读写INI文件操作类
        /// </summary>
        INIClass ini;
        /// <summary>
        /// 基本设置UI使用的配置信息结构体
        /// </summary>
        S_BasicSet_CommonSet s_set;

        /// <summary>
        /// 释放所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonSetControl));
            this.radioButton_Exit = new System.Windows.Forms.RadioButton();
            this.radioButton_MiniSize = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox_AutoLogin = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.checkBox_AutoHide = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.checkBox_onTop = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.comboBox1 = new MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbAutoRun = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButton_Exit
            // 
            this.radioButton_Exit.AutoSize = true;
            this.radioButton_Exit.Location = new System.Drawing.Point(54, 247);
            this.radioButton_Exit.Name = "radioButton_Exit";
            this.radioButton_Exit.Size = new System.Drawing.Size(71, 16);
            this.radioButton_Exit.TabIndex = 5;
            this.radioButton_Exit.TabStop = true;
            this.radioButton_Exit.Text = "退出程序";
            this.radioButton_Exit.UseVisualStyleBackColor = true;
            this.radioButton_Exit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox_MouseUp);
            // 
            // radioButton_MiniSize
            // 
            this.radioButton_MiniSize.AutoSize = true;
            this.radioButton_MiniSize.Location = new System.Drawing.Point(54, 225);
            this.radioButton_MiniSize.Name = "radioButton_MiniSize";
            this.radioButton_MiniSize.Size = new System.Drawing.Size(119, 16);
            this.radioButton_MiniSize.TabIndex = 4;
            this.radioButton_MiniSize.TabStop = true;
            this.radioButton_MiniSize.Text = "最小化到系统托盘";
            this.radioButton_MiniSize.UseVisualStyleBackColor = true;
            this.radioButton_MiniSize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox_MouseUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 201);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "关闭主面板时：";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.InitialImage")));
            this.pictureBox2.Location = new System.Drawing.Point(54, 168);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(357, 12);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 22;
            this.pictureBox2.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(7, 168);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "主面板";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(75, 18);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(336, 12);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 20;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(4, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "启动和登录";
            // 
            // checkBox_AutoLogin
            // 
            this.checkBox_AutoLogin.BackColor = System.Drawing.Color.Transparent;
            this.checkBox_AutoLogin.Checked = false;
            this.checkBox_AutoLogin.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.UnChecked;
            this.checkBox_AutoLogin.Enabled_ = true;
            this.checkBox_AutoLogin.IsEllipsisCharacter = false;
            this.checkBox_AutoLogin.Location = new System.Drawing.Point(30, 75);
            this.checkBox_AutoLogin.MinimumSize = new System.Drawing.Size(15, 15);
            this.checkBox_AutoLogin.Name = "checkBox_AutoLogin";
            this.checkBox_AutoLogin.Size = new System.Drawing.Size(130, 15);
            this.checkBox_AutoLogin.TabIndex = 1;
            this.checkBox_AutoLogin.Texts = "启动瑞聊时自动登录";
            this.checkBox_AutoLogin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox_MouseUp);
            // 
            // checkBox_AutoHide
            // 
            this.checkBox_AutoHide.BackColor = System.Drawing.Color.Transparent;
            this.checkBox_AutoHide.Checked = false;
            this.checkBox_AutoHide.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.UnChecked;
            this.checkBox_AutoHide.Enabled_ = true;
            this.checkBox_AutoHide.IsEllipsisCharacter = false;
            this.checkBox_AutoHide.Location = new System.Drawing.Point(30, 279);
            this.checkBox_AutoHide.MinimumSize = new System.Drawing.Size(15, 15);
            this.checkBox_AutoHide.Name = "checkBox_AutoHide";
            this.checkBox_AutoHide.Size = new System.Drawing.Size(161, 15);
            this.checkBox_AutoHide.TabIndex = 6;
            this.checkBox_AutoHide.Texts = "窗口停靠在屏幕边缘时隐藏";
            this.checkBox_AutoHide.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox_MouseUp);
            // 
            // checkBox_onTop
            // 
            this.checkBox_onTop.BackColor = System.Drawing.Color.Transparent;
            this.checkBox_onTop.Checked = false;
            this.checkBox_onTop.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.UnChecked;
            this.checkBox_onTop.Enabled_ = true;
            this.checkBox_onTop.IsEllipsisCharacter = false;
            this.checkBox_onTop.Location = new System.Drawing.Point(30, 310);
            this.checkBox_onTop.MinimumSize = new System.Drawing.Size(15, 15);
            this.checkBox_onTop.Name = "checkBox_onTop";
            this.checkBox_onTop.Size = new System.Drawing.Size(150, 15);
            this.checkBox_onTop.TabIndex = 7;
            this.checkBox_onTop.Texts = "始终保持在其他窗口前端";
            this.checkBox_onTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox_MouseUp);
            // 
            // comboBox1
            // 
            this.comboBox1.BackColor = System.Drawing.Color.White;
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Items = null;
            this.comboBox1.Location = new System.Drawing.Point(108, 103);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectIndex = 0;
            this.comboBox1.SelectItem = null;
            this.comboBox1.SelectText = null;
            this.comboBox1.Size = new System.Drawing.Size(72, 22);
            this.comboBox1.TabIndex = 3;
            this.comboBox1.Texts = "在线";
            this.comboBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox_MouseUp);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(28, 108);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 24;
            this.label5.Text = "登录后状态为";
            // 
            // cbAutoRun
            // 
            this.cbAutoRun.BackColor = System.Drawing.Color.Transparent;
            this.cbAutoRun.Checked = false;
            this.cbAutoRun.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.UnChecked;
            this.cbAutoRun.Enabled_ = true;
            this.cbAutoRun.IsEllipsisCharacter = false;
            this.cbAutoRun.Location = new System.Drawing.Point(30, 46);
            this.cbAutoRun.MinimumSize = new System.Drawing.Size(15, 15);
            this.cbAutoRun.Name = "cbAutoRun";
            this.cbAutoRun.Size = new System.Drawing.Size(82, 15);
            this.cbAutoRun.TabIndex = 25;
            this.cbAutoRun.Texts = "开机自启动";
            this.cbAutoRun.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox_MouseUp);
            // 
            // CommonSetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.cbAutoRun);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.checkBox_onTop);
            this.Controls.Add(this.checkBox_AutoHide);
            this.Controls.Add(this.checkBox_AutoLogin);
            this.Controls.Add(this.radioButton_Exit);
            this.Controls.Add(this.radioButton_MiniSize);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Name = "CommonSetControl";
            this.Size = new System.Drawing.Size(414, 400);
            this.Load += new System.EventHandler(this.CommonSetControl_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CommonSetControl_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #region 事件监听
        /// <summary>
        /// 保存设置事件句柄
        /// </summary>
        private EventHandler _eventHandlerSaveConfig;
        /// <summary>
        /// 存储 保存设置事件句柄
        /// </summary>
        public EventHandler EventHandlerSaveConfig
        {
            get { return _eventHandlerSaveConfig; }
            set { _eventHandlerSaveConfig = value; }
        }
        /// <summary>
        /// 控件值改变事件句柄
        /// </summary>
        private EventHandler _eventHandlerControlsValueChanged;
        /// <summary>
        /// 存储 控件值改变事件句柄
        /// </summary>
        public EventHandler EventHandlerControlsValueChanged
        {
            get { return _eventHandlerControlsValueChanged; }
            set { _eventHandlerControlsValueChanged = value; }
        }
        #endregion

        /// <summary>
        /// 设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Becomes true on the first MouseUp of any option control and is never reset in this
        /// class; GetControlsValueIsChanged reports it.
        /// </summary>
        private bool _valueIsChanged = false;

        /// <summary>
        /// 有参构造函数 参数1：读写本地配置文件对象
        /// </summary>
        public CommonSetControl(INIClass iniclass)
        {
            InitializeComponent();

            ini = iniclass;
            // The struct is filled now, but it only reaches the controls when Load fires.
            s_set = GetConfigInfo();
        }
        /// <summary>
        /// 重载读取配置信息 从本地配置文件中获取 返回给其他界面
        /// </summary>
        /// <returns></returns>
        private S_BasicSet_CommonSet GetConfigInfo()
        {
            // Starts from default values, so if parsing stops partway, the keys read so far keep
            // their parsed values and the rest stay false or 0.
            S_BasicSet_CommonSet tempset = new S_BasicSet_CommonSet();
            // Each flag is true only when its stored text parses to exactly 1, and any other
            // integer gives false. A non-numeric or missing value reads as 0 for that key only.
            try
            {
                //开机启动
                if (ReadCommonInt("IfStartOnboot") == 1)
                {
                    tempset.ifStartOnboot = true;
                }
                else
                {
                    tempset.ifStartOnboot = false;
                }
                //自动登录
                if (ReadCommonInt("IfAutoLogin") == 1)
                {
                    tempset.ifAutoLogin = true;
                }
                else
                {
                    tempset.ifAutoLogin = false;
                }
                //自动登录后的状态
                tempset.loginState = ReadCommonInt("LoginState");
                //关闭行为
                if (ReadCommonInt("OnCloseAct") == 1)
                {
                    tempset.onCloseAct = true;
                }
                else
                {
                    tempset.onCloseAct = false;
                }
                //窗体总在前端
                if (ReadCommonInt("IfOntop") == 1)
                {
                    tempset.ifOntop = true;
                }
                else
                {
                    tempset.ifOntop = false;
                }
                //窗体贴边缩放行为
                if (ReadCommonInt("IfAutoHide") == 1)
                {
                    tempset.ifAutoHide = true;
                }
                else
                {
                    tempset.ifAutoHide = false;
                }

                // Read from a separate section, and only the exact text "minimized" counts. In
                // InitSetView this value, not OnCloseAct, decides which close radio button ends up
                // checked.
                tempset.isCloseMinimized = ini.IniReadValue("CloseSet", "CloseStyle").Equals("minimized") ? true : false;
            }
            catch (Exception)
            {
            }
            // A missing or malformed key leaves only that field at its default rather than an error.
            return tempset;
        }

        private int ReadCommonInt(string key)
        {
            int value;
            int.TryParse(ini.IniReadValue("CommonSet", key), out value);
            return value;
        }

        /// <summary>
        /// 构造函数 参数列表：依次为 开机自启动、自动登录、登录状态(1 在线|2 隐身)、关闭行为(true 退出,false 最小化)、贴边隐藏行为、总在前端行为
        /// </summary>
        public CommonSetControl(bool a_start,bool a_login,int s_loginstate,bool a_close, bool a_hide,bool o_top)
        {
            // Like the struct constructor, SaveChange writes to the client's own INI file.
            // isCloseMinimized follows a_close, so InitSetView checks the radio button that
            // a_close asks for.
            InitializeComponent();
            ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            s_set.ifStartOnboot = a_start;
            s_set.ifAutoLogin = a_login;
            s_set.loginState = s_loginstate;
            s_set.onCloseAct = a_close;
            s_set.isCloseMinimized = !a_close;
            s_set.ifAutoHide = a_hide;
            s_set.ifOntop = o_top;
        }
        /// <summary>
        /// 构造函数 接收外界配置文件
        /// </summary>
        /// <param name="set"></param>
        public CommonSetControl(S_BasicSet_CommonSet set)
        {
            InitializeComponent();
            ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            s_set = set;
        }

        private void CommonSetControl_Load(object sender, EventArgs e)
        {
            //界面上的值逻辑上与保存时不同 所以加以区分
            InitSetView(s_set);
        }

        /// <summary>
        /// 初始化设置界面控件
        /// </summary>
        /// <param name="s_set">基本设置-常规设置 结构体</param>
        private void InitSetView(S_BasicSet_CommonSet s_set)
        {
            // Index 0 is online and index 1 is invisible, which matches getSetValue's loginState
            // of index plus one.
            string[] items ={"在线", "隐身"};
            //枚举登录状态
            comboBox1.Items = items;
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;

            //初始化item值
            if (s_set.ifStartOnboot)
            {
                // Controls are only ever set to checked in this method and never cleared, so unset
                // flags rely on the designer's unchecked defaults.
                cbAutoRun.Checked = true;
            }
            if (s_set.ifAutoLogin)
            {
                checkBox_AutoLogin.Checked = true;
            }
            // loginState 1 selects index 0 and 2 selects index 1. A value of 0 or any other number
            // keeps the designer's SelectIndex of 0 (online).
            if (s_set.loginState != 0)
            {
                if (s_set.loginState == 1)//在线
                {
                    comboBox1.SelectIndex = 0;
                }
                else if (s_set.loginState == 2)//隐身
                {
                    comboBox1.SelectIndex = 1;
                }
            }
            if (!s_set.onCloseAct)
            {
                radioButton_MiniSize.Checked = true;
            }
            else if (s_set.onCloseAct)
            {
                radioButton_Exit.Checked = true;
            }
            if (s_set.ifAutoHide)
            {
                checkBox_AutoHide.Checked = true;
            }
            if (s_set.ifOntop)
            {
                checkBox_onTop.Checked = true;
            }
            // Runs after the onCloseAct branch and sets one of the same two radio buttons again,
            // so the CloseStyle value read into isCloseMinimized decides the final state.
            if (!s_set.isCloseMinimized)
            {
                radioButton_Exit.Checked = true;
            }
            else
            {
                radioButton_MiniSize.Checked = true;
            }
        }

        /// <summary>
        /// 获取界面UI中的常规设置值  返回结构体实例
        /// </summary>
        /// <returns></returns>
        public S_BasicSet_CommonSet getSetValue()
        {
            //获取基本设置-常规设置 界面中的值
            S_BasicSet_CommonSet tempset = new S_BasicSet_CommonSet();
            tempset.ifStartOnboot = cbAutoRun.Checked;
            tempset.ifAutoLogin = checkBox_AutoLogin.Checked;
            tempset.loginState = 1;
            // Turns the combo index back into the stored code: index 0 gives 1 (online) and index
            // 1 gives 2 (invisible).
            tempset.loginState = 1 + comboBox1.SelectIndex;
            tempset.onCloseAct = radioButton_MiniSize.Checked;
            // The exit radio button's state is the value that is kept; true means the program
            // exits when the main panel closes.
            tempset.onCloseAct = radioButton_Exit.Checked;
            tempset.ifAutoHide = checkBox_AutoHide.Checked;
            tempset.ifOntop = checkBox_onTop.Checked;

            return tempset;
        }

        /// <summary>
        /// 保存修改后的配置
        /// </summary>
        /// <param name="f"></param>
        public void SaveChange(ref Form1 f)
        {
            //获取UI界面上的值
            s_set = getSetValue();

            //写入开机自启动      写入值为"1"或"0"
            if (s_set.ifStartOnboot)
            {
                // Each flag is written as "1" or "0", the same form GetConfigInfo parses back with
                // int.Parse.
                ini.IniWriteValue("CommonSet", "IfStartOnboot", "1");
            }
            else
            {
                ini.IniWriteValue("CommonSet", "IfStartOnboot", "0");
            }

            //写入自动登录
            if (s_set.ifAutoLogin)
            {
                ini.IniWriteValue("CommonSet", "IfAutoLogin", "1");
            }
            else
            {
                ini.IniWriteValue("CommonSet", "IfAutoLogin", "0");
            }

            //写入自动登录状态
            LoginBusiness.CLoginConfig.GetIntance().UpdateLoginState(Common_s.CurrUserPhoneNum, Common_s.CurrUserId.ToString(), s_set.loginState); //存数据库

            //写入关闭时行为
            if (s_set.onCloseAct)//柔性退出：close
            {
                // Two keys are written for the close behaviour. OnCloseAct holds the flag, and
                // CloseSet/CloseStyle holds the text that GetConfigInfo turns into
                // isCloseMinimized.
                ini.IniWriteValue("CommonSet", "OnCloseAct", "1");
                ini.IniWriteValue("CloseSet", "CloseStyle", "exit");
            }
            else //最小化：minimized
            {
                ini.IniWriteValue("CommonSet", "OnCloseAct", "0");
                ini.IniWriteValue("CloseSet", "CloseStyle", "minimized");
            }

            //是否总在最前端
            if (s_set.ifOntop)
            {
                ini.IniWriteValue("CommonSet", "ifOntop", "1");
            }
            else
            {
                ini.IniWriteValue("CommonSet", "ifOntop", "0");
            }

            //是否贴边隐藏
            if (s_set.ifAutoHide)
            {
                ini.IniWriteValue("CommonSet", "IfAutoHide", "1");
            }
            else
            {
                ini.IniWriteValue("CommonSet", "IfAutoHide", "0");
            }

            // The window changes apply only when a form is passed. The INI writes above and the
            // Run registry update below happen either way.
            if (f != null)
            {
                SetFormTopMost(ref f, s_set.ifOntop);
                SetFormDockHide(ref f, s_set.ifAutoHide);
            }

            //设置软件开机自启动
            SetAutoRun(s_set.ifStartOnboot);
        }

        /// <summary>
        /// 设置窗体是否总在最前端
        /// </summary>
        /// <param name="form"></param>
        /// <param name="isTop"></param>
        public void SetFormTopMost(ref Form1 form, bool isTop)
        {
            if (form == null) return;
            // Sets both the Windows Forms TopMost property and the form's own IsMostTop flag, so
            // the two always agree after a save.
            form.TopMost = isTop;
            form.IsMostTop = isTop;
        }

        /// <summary>
        /// 设置主面板贴边隐藏
        /// </summary>
        /// <param name="form"></param>
        /// <param name="isHide"></param>
        public void SetFormDockHide(ref Form1 form, bool isHide)
        {
            if (form == null) return;
            form.AllowAppressHide = isHide;
        }

        /// <summary>
        /// 获取控件的值是否改变
        /// </summary>
        /// <returns></returns>
        public bool GetControlsValueIsChanged()
        {
            return _valueIsChanged;
        }

        /// <summary>
        /// 修改了值 点击离开 鼠标弹起 提示外界值改变 由界面决定确认按钮是否可用
        /// </summary>
        private void checkBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Any MouseUp counts as a change, even one that leaves the value the same. The handler
            // is invoked directly, so it must be assigned before the user clicks an option.
            _valueIsChanged = true;
            _eventHandlerControlsValueChanged(sender, e);
        }

        /// <summary>
        /// 单击时全局获得焦点
        /// </summary>
        private void CommonSetControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking the panel background moves focus to the section label, taking it off
            // whichever option control held it.
            label1.Focus();//全局获得焦点
        }

        /// <summary>
        /// 设置软件是否开机启动
        /// </summary>
        /// <param name="isAutoRun"></param>
        private void SetAutoRun(bool isAutoRun)
        {
            try
            {
                // Opened for writing under HKEY_LOCAL_MACHINE, which needs administrator rights.
                // If that fails, the catch below writes a console message, tells the user when
                // autostart was asked for, and the setting is left as it was.
                RegistryKey local = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (local == null)
                {
                    local = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                }
                if (isAutoRun)
                {
                    // Stores the current executable's full path under this value name, so Windows
                    // starts it at logon.
                    local.SetValue("autorunrealtalk", System.Windows.Forms.Application.ExecutablePath);
                }
                else
                {
                    // Passing false means a missing value is not an error, so turning the option
                    // off when it is already off does nothing.
                    local.DeleteValue("autorunrealtalk", false);
                }
                if (local != null)
                {
                    local.Close();
                }
            }
            catch
            {
                Console.WriteLine("设置开机自启动异常~~");
                if (isAutoRun)
                {
                    MessageBox.Show("设置开机自启动失败，可能需要管理员权限。");
                }
            }
        }
    }
}
