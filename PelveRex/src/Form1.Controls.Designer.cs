using System;
using System.Drawing; //窗体图片
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using LoginBusiness;
using MelsaRia;
using MelsaRia.RealComControl;
using MelsaRia.RealComControl;
using ComboxEx;
using System.Management;
using CommonLib;

namespace PelveRex
{
    partial class Form1 
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.onlineStripMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.callmeStripMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.leaveMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.onlineStateMenuStrip = new MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu();
            this.离线ToolStripMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.toolStripMenuItem1 = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripSeparator();
            this.openMainFormToolStripMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.toolStripMenuItem2 = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripSeparator();
            this.Exit = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.注销ToolStripMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.offlineStateMenuStrip = new MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu();
            this.OpenMainFormToolStripMenuItem1 = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.退出ToolStripMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.注销登录ToolStripMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.loginStateMenuStrip = new MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu();
            this.打开主界面ToolStripMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.exist = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.lockStateMenuStrip = new MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu();
            this.realComToolStripMenuItem1 = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.realComToolStripMenuItem2 = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.offline_InMainFormMenuStrip = new MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu();
            this.打开主界面ToolStripMenuItem1 = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.会员模式登录ToolStripMenuItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.退出ToolStripMenuItem1 = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            this.onlineStateMenuStrip.SuspendLayout();
            this.offlineStateMenuStrip.SuspendLayout();
            this.loginStateMenuStrip.SuspendLayout();
            this.lockStateMenuStrip.SuspendLayout();
            this.offline_InMainFormMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // onlineStripMenuItem
            //
            this.onlineStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.onlineStripMenuItem.EventHandlerMouseEnter = null;
            this.onlineStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("onlineStripMenuItem.Image")));
            this.onlineStripMenuItem.Name = "onlineStripMenuItem";
            this.onlineStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.onlineStripMenuItem.Text = "在线";
            this.onlineStripMenuItem.Click += new System.EventHandler(this.onlineStripMenuItem_Click);
            // 
            // callmeStripMenuItem
            // 
            this.callmeStripMenuItem.EventHandlerMouseEnter = null;
            this.callmeStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("callmeStripMenuItem.Image")));
            this.callmeStripMenuItem.Name = "callmeStripMenuItem";
            this.callmeStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.callmeStripMenuItem.Text = "隐身";
            this.callmeStripMenuItem.Click += new System.EventHandler(this.hideStateStripMenuItem_Click);
            // 
            // leaveMenuItem
            // 
            this.leaveMenuItem.EventHandlerMouseEnter = null;
            this.leaveMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("leaveMenuItem.Image")));
            this.leaveMenuItem.Name = "leaveMenuItem";
            this.leaveMenuItem.Size = new System.Drawing.Size(130, 22);
            this.leaveMenuItem.Text = "离开";
            this.leaveMenuItem.Click += new System.EventHandler(this.leaveMenuItem_Click);
            // 
            // onlineStateMenuStrip
            //
            this.onlineStateMenuStrip.BackColor = System.Drawing.SystemColors.Control;
            this.onlineStateMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onlineStripMenuItem,
            this.callmeStripMenuItem,
            this.离线ToolStripMenuItem,
            this.toolStripMenuItem1,
            this.openMainFormToolStripMenuItem,
            this.toolStripMenuItem2,
            this.Exit});
            this.onlineStateMenuStrip.Name = "onlineStateMenuStrip";
            this.onlineStateMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.onlineStateMenuStrip.Size = new System.Drawing.Size(131, 126);
            // 
            // 离线ToolStripMenuItem
            // 
            this.离线ToolStripMenuItem.EventHandlerMouseEnter = null;
            this.离线ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("离线ToolStripMenuItem.Image")));
            this.离线ToolStripMenuItem.Name = "离线ToolStripMenuItem";
            this.离线ToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.离线ToolStripMenuItem.Text = "离线";
            this.离线ToolStripMenuItem.Click += new System.EventHandler(this.OffLineToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(127, 6);
            // 
            // openMainFormToolStripMenuItem
            //
            this.openMainFormToolStripMenuItem.EventHandlerMouseEnter = null;
            this.openMainFormToolStripMenuItem.Name = "openMainFormToolStripMenuItem";
            this.openMainFormToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.openMainFormToolStripMenuItem.Text = "打开主界面";
            this.openMainFormToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OpenMainFormToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            //
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(127, 6);
            // 
            // Exit
            //
            this.Exit.EventHandlerMouseEnter = null;
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(130, 22);
            this.Exit.Text = "退出瑞聊";
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // 注销ToolStripMenuItem
            //
            this.注销ToolStripMenuItem.EventHandlerMouseEnter = null;
            this.注销ToolStripMenuItem.Name = "注销ToolStripMenuItem";
            this.注销ToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.注销ToolStripMenuItem.Text = "注销登录";
            this.注销ToolStripMenuItem.Click += new System.EventHandler(this.logOutToolStripMenuItem_Click);
            // 
            // offlineStateMenuStrip
            //
            this.offlineStateMenuStrip.BackColor = System.Drawing.Color.White;
            this.offlineStateMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenMainFormToolStripMenuItem1,
            this.退出ToolStripMenuItem});
            this.offlineStateMenuStrip.Name = "offlineStateMenuStrip";
            this.offlineStateMenuStrip.Size = new System.Drawing.Size(131, 48);
            // 
            // OpenMainFormToolStripMenuItem1
            //
            this.OpenMainFormToolStripMenuItem1.EventHandlerMouseEnter = null;
            this.OpenMainFormToolStripMenuItem1.Name = "OpenMainFormToolStripMenuItem1";
            this.OpenMainFormToolStripMenuItem1.Size = new System.Drawing.Size(130, 22);
            this.OpenMainFormToolStripMenuItem1.Text = "打开主界面";
            this.OpenMainFormToolStripMenuItem1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OpenMainFormToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            //
            this.退出ToolStripMenuItem.EventHandlerMouseEnter = null;
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.Exit_Click);
            // 
            // 注销登录ToolStripMenuItem
            //
            this.注销登录ToolStripMenuItem.EventHandlerMouseEnter = null;
            this.注销登录ToolStripMenuItem.Name = "注销登录ToolStripMenuItem";
            this.注销登录ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.注销登录ToolStripMenuItem.Text = "注销登录";
            this.注销登录ToolStripMenuItem.Click += new System.EventHandler(this.logOutToolStripMenuItem_Click);
            // 
            // loginStateMenuStrip
            //
            this.loginStateMenuStrip.BackColor = System.Drawing.SystemColors.Control;
            this.loginStateMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.打开主界面ToolStripMenuItem,
            this.exist});
            this.loginStateMenuStrip.Name = "loginStateMenuStrip";
            this.loginStateMenuStrip.Size = new System.Drawing.Size(131, 48);
            this.loginStateMenuStrip.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OpenMainFormToolStripMenuItem_Click);
            // 
            // 打开主界面ToolStripMenuItem
            //
            this.打开主界面ToolStripMenuItem.EventHandlerMouseEnter = null;
            this.打开主界面ToolStripMenuItem.Name = "打开主界面ToolStripMenuItem";
            this.打开主界面ToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.打开主界面ToolStripMenuItem.Text = "打开主界面";
            this.打开主界面ToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OpenMainFormToolStripMenuItem_Click);
            // 
            // exist
            //
            this.exist.EventHandlerMouseEnter = null;
            this.exist.Name = "exist";
            this.exist.Size = new System.Drawing.Size(130, 22);
            this.exist.Text = "退出瑞聊";
            this.exist.Click += new System.EventHandler(this.Exit_Click);
            // 
            // notifyIcon
            //
            this.notifyIcon.ContextMenuStrip = this.loginStateMenuStrip;
            this.notifyIcon.Visible = true;
            this.notifyIcon.Click += new System.EventHandler(this.notifyIcon_Click);
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            this.notifyIcon.MouseMove += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseMove);
            // 
            // timer
            // 
            this.timer.Interval = 300;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // lockStateMenuStrip
            //
            this.lockStateMenuStrip.BackColor = System.Drawing.Color.White;
            this.lockStateMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.realComToolStripMenuItem1,
            this.realComToolStripMenuItem2});
            this.lockStateMenuStrip.Name = "offlineStateMenuStrip";
            this.lockStateMenuStrip.Size = new System.Drawing.Size(119, 48);
            // 
            // realComToolStripMenuItem1
            //
            this.realComToolStripMenuItem1.EventHandlerMouseEnter = null;
            this.realComToolStripMenuItem1.Name = "realComToolStripMenuItem1";
            this.realComToolStripMenuItem1.Size = new System.Drawing.Size(118, 22);
            this.realComToolStripMenuItem1.Text = "解除锁定";
            this.realComToolStripMenuItem1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OpenMainFormToolStripMenuItem_Click);
            // 
            // realComToolStripMenuItem2
            //
            this.realComToolStripMenuItem2.EventHandlerMouseEnter = null;
            this.realComToolStripMenuItem2.Name = "realComToolStripMenuItem2";
            this.realComToolStripMenuItem2.Size = new System.Drawing.Size(118, 22);
            this.realComToolStripMenuItem2.Text = "退出";
            this.realComToolStripMenuItem2.Click += new System.EventHandler(this.Exit_Click);
            // 
            // offline_InMainFormMenuStrip
            //
            this.offline_InMainFormMenuStrip.BackColor = System.Drawing.Color.White;
            this.offline_InMainFormMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.打开主界面ToolStripMenuItem1,
            this.会员模式登录ToolStripMenuItem,
            this.退出ToolStripMenuItem1});
            this.offline_InMainFormMenuStrip.Name = "offline_InMainFormMenuStrip";
            this.offline_InMainFormMenuStrip.Size = new System.Drawing.Size(153, 92);
            // 
            // 打开主界面ToolStripMenuItem1
            //
            this.打开主界面ToolStripMenuItem1.EventHandlerMouseEnter = null;
            this.打开主界面ToolStripMenuItem1.Name = "打开主界面ToolStripMenuItem1";
            this.打开主界面ToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.打开主界面ToolStripMenuItem1.Text = "打开主界面";
            this.打开主界面ToolStripMenuItem1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OpenMainFormToolStripMenuItem_Click);
            // 
            // 会员模式登录ToolStripMenuItem
            //
            this.会员模式登录ToolStripMenuItem.EventHandlerMouseEnter = null;
            this.会员模式登录ToolStripMenuItem.Name = "会员模式登录ToolStripMenuItem";
            this.会员模式登录ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.会员模式登录ToolStripMenuItem.Text = "会员模式登录";
            this.会员模式登录ToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LoginToolStripMenuItem_MouseUp);
            // 
            // 退出ToolStripMenuItem1
            //
            this.退出ToolStripMenuItem1.EventHandlerMouseEnter = null;
            this.退出ToolStripMenuItem1.Name = "退出ToolStripMenuItem1";
            this.退出ToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.退出ToolStripMenuItem1.Text = "退出";
            this.退出ToolStripMenuItem1.Click += new System.EventHandler(this.Exit_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(211)))), ((int)(((byte)(239)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BacklightImg = null;
            this.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.ClientSize = new System.Drawing.Size(280, 612);
            this.FormSystemBtnSet = MelsaRia.RealComForm.RealComMainBaseForm.FormSystemBtn.Close|MelsaRia.RealComForm.RealComMainBaseForm.FormSystemBtn.Mini;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximumSize = new System.Drawing.Size(280, 612);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(280, 612);
            this.Name = "Form1";
            this.RgnRadius = 10;
            this.ShowInTaskbar = false;
            this.ShowText = true;
            this.Text = "瑞聊 2013";
            this.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(101)))), ((int)(((byte)(140)))));
            this.TitleHeight = 120;
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
            this.onlineStateMenuStrip.ResumeLayout(false);
            this.offlineStateMenuStrip.ResumeLayout(false);
            this.loginStateMenuStrip.ResumeLayout(false);
            this.lockStateMenuStrip.ResumeLayout(false);
            this.offline_InMainFormMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region InitMainFormControls
        /// <summary>
        /// 初始化主界面所有控件
        /// </summary>
        public void InitMainFormControls()
        {
            //主windows主窗体
            MaximumSize = Screen.PrimaryScreen.WorkingArea.Size;           
            StartPosition = FormStartPosition.CenterScreen;
            Left = Convert.ToInt32(Screen.PrimaryScreen.WorkingArea.Width * 0.7);
            Top = Convert.ToInt32((Screen.PrimaryScreen.WorkingArea.Height - base.Size.Height) / 2);
            //经过封装的主窗体的大小
            Size = new Size(280, 612);
            //设置主窗体大小 (宽度方向进行扩展)
            thisSize = new Size(this.Size.Width, this.Size.Height);
            this.MaximumSize = new Size(280, 612);
            this.MinimumSize = new Size(280, 612);

            //初使化界面
            initControl = new userControl.InitControl(this.Size);
            initControl.Location = new System.Drawing.Point(10, 120);
            initControl.Visible = false;
            Controls.Add(initControl);
            Common_s.SetControlDrag(initControl, this);

            //设置登陆界面
            loginPanel = new userControl.LoginPanel(this, sendPacketToChatServer);
            lockPanel = new userControl.LockPanel(this);

            loginPanel.MouseDown += new MouseEventHandler(lbTip_Click);
            Common_s.SetControlDrag(loginPanel, this);
            lockPanel.MouseDown += new MouseEventHandler(lbTip_Click);

            //创建用户配置文件的 数据库
            CLoginConfig.GetIntance().CreateDataBase();
            InitLoginPanel();

            //设置联系人列表和消息列表
            //主界面底后的控件Panel: listPanel
            listPanel = new Panel();
            listPanel.BackColor = Color.White;
            listPanel.Location = new Point(leftLine, contactY + 58);
            listPanel.Size = new Size(this.ClientSize.Width - leftLine * 2, this.ClientSize.Height - contactY - 38 - 42 - 20);
            //底部分栏panel内容的设置

            //加载联系人list
            contactlistPanel = new userControl.ContactPinyinModeControl(this.sendPacketToMobileServer, this.sendPacketToChatServer, listPanel.Size, htFirstLetterVcards, this);
            contactlistPanel.AutoScroll = true;
            contactlistPanel.BackColor = SystemColors.ControlLightLight;
            contactlistPanel.Location = new Point(0, 0);
            contactlistPanel.Size = new Size(listPanel.Size.Width, listPanel.Size.Height);
            contactlistPanel.EventHandlerAddCon += AddCon_Click;
            contactlistPanel.SetParentCtrl(this);

            localContactlistPanel = new userControl.ContactLocationModeControl(this, this.sendPacketToMobileServer, this.sendPacketToChatServer, listPanel.Size, htFirstLetterVcards);
            localContactlistPanel.AutoScroll = true;
            localContactlistPanel.BackColor = SystemColors.ControlLightLight;
            localContactlistPanel.Location = new Point(0, 0);
            localContactlistPanel.Size = new Size(listPanel.Size.Width, listPanel.Size.Height);
            localContactlistPanel.EventHandlerAddCon += AddCon_Click;
            localContactlistPanel.SetParentCtrl(this);

            //最近联系人list
            recentlyControlPanel = new userControl.RecentlyContactControl(listPanel.Size, this);
            recentlyControlPanel.SendPacketToMobileServer = sendPacketToMobileServer;
            recentlyControlPanel.AutoScroll = true;
            recentlyControlPanel.BackColor = SystemColors.ControlLightLight;
            recentlyControlPanel.Location = new Point(0, 0);
            recentlyControlPanel.Size = new Size(listPanel.Size.Width, listPanel.Size.Height);

            //定义对话列表
            messagePanelControl = new userControl.MessagePanelControl(ref this.sendPacketToMobileServer, this.sendPacketToChatServer, listPanel, htMsgTreeView, htVcards, htMessages, this);
            messagePanelControl.Location = new Point(0, 0);
            messagePanelControl.HtPhoneNums = _htPhoneNumVcards;
            messagePanelControl.EventHandlerAddCon += AddCon_Click;

            messageChatModeControl = new userControl.MessageChatModeControl(this.sendPacketToMobileServer, this.sendPacketToChatServer, htVcards, htMessages, _htPhoneNumVcards, listPanel.Size, this);
            messageChatModeControl.Location = new Point(0, 0);
            messageChatModeControl.EventHandlerAddCon += AddCon_Click;

            //第四组展开的分组层：  通话控制层
            callAllModeControl = new userControl.CallCallModeControl(this.sendPacketToMobileServer, this.sendPacketToChatServer, htVcards, null, _htPhoneNumVcards, listPanel.Size, this);
            callCallModeControl = new userControl.CallCallModeControl(this.sendPacketToMobileServer, this.sendPacketToChatServer, htVcards, null, _htPhoneNumVcards, listPanel.Size, this);
            callReceivedModeControl = new userControl.CallCallModeControl(this.sendPacketToMobileServer, this.sendPacketToChatServer, htVcards, null, _htPhoneNumVcards, listPanel.Size, this);
            callUnReceivedModeControl = new userControl.CallCallModeControl(this.sendPacketToMobileServer, this.sendPacketToChatServer, htVcards, null, _htPhoneNumVcards, listPanel.Size, this);

            callAllModeControl.IsAllCallLogs = true; //设置为全部通话的记录
            callAllModeControl.EventHandlerAddCon += AddCon_Click;
            callCallModeControl.EventHandlerAddCon += AddCon_Click;
            callReceivedModeControl.EventHandlerAddCon += AddCon_Click;
            callUnReceivedModeControl.EventHandlerAddCon += AddCon_Click;

            //扩展层(聊天试条形式的)
            chatBarControl = new userControl.ChatBarControl();
            chatBarControl.AutoScroll = true;
            chatBarControl.BackColor = SystemColors.ControlLightLight;
            chatBarControl.Location = new Point(0, 0);
            chatBarControl.Size = new Size(listPanel.Size.Width, listPanel.Size.Height);
            chatBarControl.form1 = this;
        }
        #endregion

        #region 窗体隐藏（窗体隐藏不改变，EllipseSize大小）
        private void formHide()
        {
            if (listPanel.Location.X == 1)
            {
                listPanel.Location = new Point(listPanel.Location.X + 1, listPanel.Location.Y);
                menuControl.Location = new Point(menuControl.Location.X + 1, menuControl.Location.Y);
                contactSearchTextBox.Location = new Point(contactSearchTextBox.Location.X + 1, contactSearchTextBox.Location.Y);
                messageSearchTextBox.Location = new Point(messageSearchTextBox.Location.X + 1, messageSearchTextBox.Location.Y);

                isFormHiding = true;
            }

        }
        #endregion
    }
}
