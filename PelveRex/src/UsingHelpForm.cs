/*
 * Help window of the login panel: a read-only text with the first steps of using the client
 * (connecting the phone, member and offline entry, registering, finding a password, the network
 * settings). The login panel shows one at a time and brings an open one forward.
 */
using System;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;

namespace PelveRex
{
    public class UsingHelpForm : VallaZaBaseForm
    {
        private const string HELP_TEXT =
            "一、连接手机\r\n" +
            "    用USB数据线连接手机并打开USB调试，程序会自动安装瑞聊手机助手并读取联系人、短信和通话记录。" +
            "点击顶部的手机状态可以查看设备列表、切换或重命名手机。\r\n\r\n" +
            "二、登录\r\n" +
            "    会员进入：输入手机号码或账号和密码登录，可以与好友聊天、加入聊吧。\r\n" +
            "    离线进入：不登录服务器，只管理手机上的联系人、短信和通话记录。\r\n\r\n" +
            "三、注册与找回密码\r\n" +
            "    点击“注册”，输入手机号码获取短信验证码，再设置密码即可完成注册。\r\n" +
            "    忘记密码时点击“找回密码”，通过短信验证码设置新密码。\r\n\r\n" +
            "四、网络设置\r\n" +
            "    需要通过代理上网时，点击“网络设置”选择代理类型并填写代理服务器。";

        private TextBox tbHelp;

        public UsingHelpForm()
        {
            InitializeComponent();
            this.SetCenterScreen();
            this.SetUnableMaxForm();
            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.MinClose;
            this.BackColor = Common_s.formBackColor;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
        }

        private void InitializeComponent()
        {
            this.tbHelp = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // tbHelp
            // 
            this.tbHelp.BackColor = System.Drawing.Color.White;
            this.tbHelp.Location = new System.Drawing.Point(10, 36);
            this.tbHelp.Multiline = true;
            this.tbHelp.Name = "tbHelp";
            this.tbHelp.ReadOnly = true;
            this.tbHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbHelp.Size = new System.Drawing.Size(400, 300);
            this.tbHelp.TabIndex = 0;
            this.tbHelp.TabStop = false;
            this.tbHelp.Text = HELP_TEXT;
            // 
            // UsingHelpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 346);
            this.Controls.Add(this.tbHelp);
            this.Name = "UsingHelpForm";
            this.Text = "使用帮助";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
