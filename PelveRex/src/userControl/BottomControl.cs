/*
 * Builds the bottom bar of the main window: small icon buttons plus a pop-up main menu. Together
 * they open the settings, profile, password, group SMS, contact import/export/merge, invite, APK
 * install, backup, restore, data management and greeting SMS forms, and handle exit. The owner
 * passes the shared contact and chat-state Hashtables and the two packet senders to the
 * constructor. It must then call SetParentCtrl, because most handlers read the connection and
 * online state from that main form. Each opener first looks for an open form by name and brings it
 * forward, so only one instance of each runs. Phone-bound actions check the main form's local
 * connection flag first and show a tip instead when it is off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.RealComControl;
using MelsaRia.RealComControl.RealComContextMenu;
using RealComVcard;
using Microsoft.Win32;
using System.Linq;

namespace PelveRex.userControl
{
    public partial class BottomControl : UserControl
    {
        /// <summary>
        /// Set on the first hover over the menu button and cleared on leave, so the menu tooltip
        /// text is assigned once per visit rather than on every hover event.
        /// </summary>
        private bool _mouseMoveFlag = false;
        /// <summary>
        /// Single settings window shared by the toolbar button and the menu item; it is reused
        /// while its Created flag is true and replaced by a new one after it has been closed.
        /// </summary>
        private CommonSetForm m_systemSettingForm;
        /// <summary>
        /// Last password form opened from the menu; ModifyPwdForm_Clear, ModifyPwdForm_Close and
        /// GetModifiedPwd act on it, and do nothing or return an empty string while it is null.
        /// </summary>
        private ModifyPwdForm _mpf = null;
        private ModifyMyInfoForm _mmif = null;
        /// <summary>
        /// Assigned only through SetModifyHeadForm.
        /// </summary>
        private ModifyHeadImg _mhi = null;
        /// <summary>
        /// True while the main menu counts as open; conMenu_VisibleChanged keeps it in step and
        /// setPanel_MouseClick toggles it, so a click on the button while the menu is up does not
        /// reopen the menu.
        /// </summary>
        private bool _isShowSysMenu = false;
        private IntPtr _modifyMyInfoFormHandle = IntPtr.Zero;
        /// <summary>
        /// Replaced with a freshly built menu on every left click of the menu button; the instance
        /// created in the constructor only serves until then, for example in setPanel_MouseLeave.
        /// </summary>
        private MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu _conMenu;

        /// <summary>
        /// Used for the logout request on exit and handed to the password and profile forms.
        /// </summary>
        private SendPacketToChatServer _sendPacketToChatServer = null;

        /// <summary>
        /// Shared contact table from the owner, holding vCard values; it is held by reference, so
        /// every form opened from here sees and changes the same table.
        /// </summary>
        private Hashtable _htvcards = null;

        /// <summary>
        /// Shared table that is only passed on to the invite form.
        /// </summary>
        private Hashtable _htPhoneChatStateR = null;

        /// <summary>
        /// Mobile-side sender handed to every phone-related form opened from this bar.
        /// </summary>
        private SendPacketToMobileServer _sendPacketToMobileServer = null;
        /// <summary>
        /// Holds the most recent import form; each import replaces it.
        /// </summary>
        public ImportAndExportForm bcfImPort;
        private Form1 mainForm = null;
        /// <summary>
        /// Normal and pressed images for the menu button; the pressed one shows while the pointer
        /// is inside the button or while the menu is open.
        /// </summary>
        readonly Image _sysMenuUnClkImg = CloudRealImage.getImage("image\\mainform\\sysMenuBtn_Normal.png");
        readonly Image _sysMenuClkImg = CloudRealImage.getImage("image\\mainform\\sysMenuBtn_Click.png");
        /// <summary>
        /// Kept here by SetUserOnlineState and passed to the profile form; the menu's enable rules
        /// read mainForm.onlineState instead of this field.
        /// </summary>
        public int onlineState = 0;//判断当前用户是否是在线用户

        private vCard _currConVCard = null;
        public vCard CurrConVCard
        {
            get { return _currConVCard; }
            set { _currConVCard = value; }
        }

        /// <summary>
        /// 添加联系人事件代表
        /// </summary>
        private EventHandler _eventHandlerAddCon = null;
        /// <summary>
        /// 添加联系人事件代表属性
        /// </summary>
        public EventHandler EventHandlerAddCon
        {
            get { return _eventHandlerAddCon; }
            set { _eventHandlerAddCon = value; }
        }
        /// <summary>
        /// Tooltip for the menu button alone; the small icon buttons use the separate toolTip
        /// created at the end of the constructor.
        /// </summary>
        ToolTip sysMenuToolTip = new ToolTip();

        /// <summary>
        /// Turns on user painting with double buffering and a transparent background so the skinned
        /// bar repaints without flicker over its parent. Stores the shared tables and senders,
        /// wires the menu button's pointer events and gives each image button its bitmap. Buttons
        /// given a null label get hover text from btnSysSetting_MouseMove; the others get a fixed
        /// label through Init.
        /// </summary>
        public BottomControl(int width, Hashtable htPhoneChatStateR, SendPacketToChatServer sendPacketToChatServer, Hashtable htvcards, SendPacketToMobileServer sendPacketToMobileServer)
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _sendPacketToMobileServer = sendPacketToMobileServer;
            _htvcards = htvcards;
            _sendPacketToChatServer = sendPacketToChatServer;
            _htPhoneChatStateR = htPhoneChatStateR;
            this.Width = width;
            _conMenu = new RealComContextMenu();
            btnSysMenu.MouseHover += new EventHandler(setPanel_MouseHover);
            btnSysMenu.MouseMove += new MouseEventHandler(setPanel_MouseMove);
            btnSysMenu.MouseLeave += new EventHandler(setPanel_MouseLeave);
            btnSysMenu.Paint += new PaintEventHandler(setPanel_Paint);
            btnSysMenu.SizeMode = PictureBoxSizeMode.Normal;
            sysMenuToolTip.AutoPopDelay = 4000;
            sysMenuToolTip.InitialDelay = 1000;
            sysMenuToolTip.ReshowDelay = 300;
            sysMenuToolTip.ShowAlways = true;
            sysMenuToolTip.SetToolTip(btnSysMenu, "主菜单");
            btnSysSetting.Init(CloudRealImage.getImage(@"\image\mainform\sysSetting.png") as Bitmap,null);
            // Only the settings button is wired here; the other small buttons get their click,
            // move and leave handlers in InitializeComponent.
            btnSysSetting.MouseClick += btnSysSetting_MouseClick;
            btnSysSetting.MouseMove += btnSysSetting_MouseMove;
            btnSysSetting.MouseLeave += btnSysSetting_MouseLeave;

            btnAddCon.Init(CloudRealImage.getImage(@"\image\mainform\addCon.png") as Bitmap,null);

            btnInvite.Init(CloudRealImage.getImage(@"\image\mainform\invite.png") as Bitmap,null);

            btnApkInstall.Init(CloudRealImage.getImage(@"\image\mainform\installApkIco.png") as Bitmap,"应用安装");

            btnBackup.Init(CloudRealImage.getImage(@"\image\mainform\backup.png") as Bitmap,"备份");

            btnRestore.Init(CloudRealImage.getImage(@"\image\mainform\restore.png") as Bitmap,"恢复");

            btnRing.Init(CloudRealImage.getImage(@"\image\mainform\ringMgr.png") as Bitmap,null);

            btnBlessingSms.Init(CloudRealImage.getImage(@"\image\mainform\blessingSms.png") as Bitmap,null);

            btnDataManage.Init(CloudRealImage.getImage(@"\image\mainform\mobileDataManage.png") as Bitmap,"数据管理");
            // Uses a shorter initial delay than the menu-button tooltip: 300 ms against 1000 ms.
            toolTip = new ToolTip();
            toolTip.AutoPopDelay = 4000;
            toolTip.InitialDelay = 300;
            toolTip.ReshowDelay = 300;
            toolTip.ShowAlways = true;
        }

        /// <summary>
        /// One flag per small icon button. Each is true once that button's tooltip text has been
        /// set during the current hover and is reset on leave, which keeps SetToolTip from running
        /// on every mouse move.
        /// </summary>
        private bool isMouseMoveSettingBtn = false;
        private bool isMouseMoveInviteBtn = false;
        private bool isMouseMoveAddContact = false;
        private bool isMouseMoveRing = false ; 
        private bool isMouseMoveBlessingSms =false;
        private ToolTip toolTip = null;
        /// <summary>
        /// Shared MouseLeave handler for the five small buttons. It finds which button the pointer
        /// left and, only if that button's flag is set, clears the flag and hides its tooltip, so
        /// the next entry sets the text again.
        /// </summary>
        private void btnSysSetting_MouseLeave(object sender, EventArgs e)
        {
            if (sender is RealComButtonWithFloat)
            {
                RealComButtonWithFloat rbf = (RealComButtonWithFloat)sender;
                if (rbf == btnSysSetting && isMouseMoveSettingBtn)
                {
                    isMouseMoveSettingBtn = false;
                    toolTip.Hide(btnSysSetting);
                }else if (rbf == btnInvite && isMouseMoveInviteBtn)
                {
                    isMouseMoveInviteBtn = false;
                    toolTip.Hide(btnInvite);
                }else if(rbf == btnAddCon && isMouseMoveAddContact)
                {
                    isMouseMoveAddContact = false;
                    toolTip.Hide(btnAddCon);
                }else if(rbf == btnRing && isMouseMoveRing)
                {
                    isMouseMoveRing = false;
                    toolTip.Hide(btnRing);
                }
                else if(rbf == btnBlessingSms && isMouseMoveBlessingSms)
                {
                    isMouseMoveBlessingSms = false;
                    toolTip.Hide(btnBlessingSms);
                }
            }
        }

        /// <summary>
        /// Shared MouseMove handler. On the first move over a button since it was entered, it sets
        /// that button's tooltip text and raises its flag; later moves match no branch and do
        /// nothing. Senders not listed here, such as the labelled buttons, are ignored.
        /// </summary>
        private void btnSysSetting_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender is RealComButtonWithFloat)
            {
                RealComButtonWithFloat rbf = (RealComButtonWithFloat)sender;
                String  toolTipText = "";
                if (rbf == btnSysSetting && !isMouseMoveSettingBtn)
                {
                    toolTipText = "系统设置";
                    isMouseMoveSettingBtn = true;
                    toolTip.SetToolTip(btnSysSetting, toolTipText);
                }else if (rbf == btnInvite && !isMouseMoveInviteBtn)
                {
                    toolTipText = "邀请好友加入瑞聊";
                    isMouseMoveInviteBtn = true;
                    toolTip.SetToolTip(btnInvite, toolTipText);
                }else if (rbf == btnAddCon && !isMouseMoveAddContact)
                {
                    toolTipText = "添加联系人";
                    isMouseMoveAddContact = true;
                    toolTip.SetToolTip(btnAddCon, toolTipText);
                }else if(rbf == btnRing && !isMouseMoveRing)
                {
                    toolTipText = "铃声管理";
                    isMouseMoveRing = true;
                    toolTip.SetToolTip(btnRing, toolTipText);
                }
                else if(rbf == btnBlessingSms && !isMouseMoveBlessingSms)
                {
                    toolTipText = "发送祝福短信";
                    isMouseMoveBlessingSms = true;
                    toolTip.SetToolTip(btnBlessingSms, toolTipText);
                }
            }
        }

        /// <summary>
        /// Opens the settings window from the toolbar button with the same reuse rule as
        /// systemSettingItem_Click: a window that exists and is still created is activated and
        /// shown again rather than duplicated. SetMainForm is skipped while mainForm is still null.
        /// </summary>
        private void btnSysSetting_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;
            if (m_systemSettingForm != null && m_systemSettingForm.Created)
            {
                m_systemSettingForm.Activate();
                Common_s.ShowWindow_InStyle(m_systemSettingForm.Handle, 1);
                return;
            }
            m_systemSettingForm = new CommonSetForm();
            if(mainForm != null)
            {
                m_systemSettingForm.SetMainForm(mainForm);
            }
            m_systemSettingForm.Show();
        }

        private void csf_ChangeSkinEvent()
        {
            mainForm.GetMainToneAndSetForeColor(null);
        }

        /// <summary>
        /// 添加联系人
        /// </summary>
        private void btnAddCon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            //控制联系人电话可编辑可删除
            Common_s.CurrConCard.Phones.Clear();
            _eventHandlerAddCon(sender, e);
        }

        private void setPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        //设置菜单改变时要做的事件
        private void conMenu_VisibleChanged(object sender, EventArgs e)
        {
            if (_conMenu.Visible)
            {
                btnSysMenu.Image = _sysMenuClkImg;
                _isShowSysMenu = true;
            }
            else
            {
                btnSysMenu.Image = _sysMenuUnClkImg;
                _isShowSysMenu = false;
            }
        }

        //鼠标离开的事件
        private void setPanel_MouseLeave(object sender, EventArgs e)
        {
            // Keeps the pressed image while the menu is open, so leaving the button with the menu
            // up does not switch the image back.
            if (!_conMenu.Visible)
            {
                btnSysMenu.Image = _sysMenuUnClkImg;
            }
            _mouseMoveFlag = false;
            sysMenuToolTip.Hide(btnSysMenu);
        }

        //主菜单鼠标移动经过事件
        private void setPanel_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox pct = (PictureBox)sender;
            // Shows the pressed image only inside an inset area. With the designer size of 34 by
            // 27, X must be 3 to 29 and Y must be 3 to 22; moves near the border leave the image
            // as it was.
            if (e.X > 2 && e.X < pct.Width - 4 && e.Y > 2 && e.Y < pct.Height - 4)
            {
                btnSysMenu.Image = _sysMenuClkImg;
            }
        }

        //鼠标到主菜单上的相关事件
        private void setPanel_MouseHover(object sender, EventArgs e)
        {
            PictureBox pct = (PictureBox)sender;
            // Sets the tooltip text once per visit; setPanel_MouseLeave clears the flag again.
            if (!_mouseMoveFlag)
            {
                sysMenuToolTip.SetToolTip(pct, "主菜单");
                _mouseMoveFlag = true;
            }
        }

        //创建主菜单
        private RealComContextMenu CreateSysMenus()
        {
            // Builds a new menu on each call: eight commands plus exit, split by four separators
            // into 13 items. Items get Name values so setPanel_MouseClick and
            // OnlineWithoutMobileMode_Handle can find them later through
            // Common_s.GetCorrespondingMenuItem; renaming an item breaks those lookups.
            RealComContextMenu conMenu = new RealComContextMenu();
            RealComToolStripMenuItem sysSettingItem = new RealComToolStripMenuItem();
            sysSettingItem.Name = "sysSettingItem";
            RealComToolStripMenuItem userInfoItem = new RealComToolStripMenuItem();
            userInfoItem.Name = "userInfoItem";
            RealComToolStripMenuItem modifyPwdItem = new RealComToolStripMenuItem();
            modifyPwdItem.Name = "modifyPwdItem";
            RealComToolStripMenuItem sendSmsGroupItem = new RealComToolStripMenuItem();
            sendSmsGroupItem.Name = "sendSmsGroupItem";
            RealComToolStripMenuItem addConItem = new RealComToolStripMenuItem();
            addConItem.Name = "addConItem";
            RealComToolStripMenuItem importConItem = new RealComToolStripMenuItem();
            importConItem.Name = "importConItem";
            RealComToolStripMenuItem exportConItem = new RealComToolStripMenuItem();
            exportConItem.Name = "exportConItem";
            RealComToolStripMenuItem mergeConItem = new RealComToolStripMenuItem();
            mergeConItem.Name = "mergeConItem";

            RealComToolStripMenuItem exitSystemMsgItem = new RealComToolStripMenuItem();
            exitSystemMsgItem.Name = "exitSystemItem";
            RealComToolStripSeparator line1 = new RealComToolStripSeparator();
            RealComToolStripSeparator sep1 = new RealComToolStripSeparator();
            RealComToolStripSeparator sep2 = new RealComToolStripSeparator();
            RealComToolStripSeparator sep3 = new RealComToolStripSeparator();


            sysSettingItem.Text = "系统设置";
            userInfoItem.Text = "个人资料";
            modifyPwdItem.Text = "修改密码";
            
            sendSmsGroupItem.Text = "群发短信";
            addConItem.Text = "添加联系人";
            importConItem.Text = "导入联系人";
            exportConItem.Text = "导出联系人";
            mergeConItem.Text = "合并联系人";


            exitSystemMsgItem.Text = "退出";

            sysSettingItem.Image = CloudRealImage.getImage(@"image/setmenuIcon//systemsetting.png");
            userInfoItem.Image = CloudRealImage.getImage(@"image/setmenuIcon//information.png");
            modifyPwdItem.Image = CloudRealImage.getImage(@"image/setmenuIcon//modifypassword.png");
            sendSmsGroupItem.Image = CloudRealImage.getImage(@"image/setmenuIcon//groupMsg.png");
            addConItem.Image = CloudRealImage.getImage(@"image/setmenuIcon//addCon.png");
            exitSystemMsgItem.Image = CloudRealImage.getImage(@"image/setmenuIcon//exitSystem.png");

            sysSettingItem.Click += new System.EventHandler(systemSettingItem_Click);

            userInfoItem.Click += new System.EventHandler(myInfo_Click);
            modifyPwdItem.Click += new System.EventHandler(modifyPswItem_Click);
            sendSmsGroupItem.Click += new System.EventHandler(sendGroupMsgItem_Click);
            addConItem.Click += new System.EventHandler(addConItem_Click);
            importConItem.Click += new System.EventHandler(importContacts_Click);
            exportConItem.Click += new System.EventHandler(exportContacts_Click);
            mergeConItem.Click += new System.EventHandler(mergeContacts_Click);
            exitSystemMsgItem.Click += new System.EventHandler(exitSystemMsgItem_Click);

            // The order here is the on-screen order, and the item count also sets the vertical
            // offset used when the menu is shown.
            conMenu.Items.AddRange(new ToolStripItem[] { sysSettingItem, line1, userInfoItem, modifyPwdItem, sep1, sendSmsGroupItem, sep2, addConItem, importConItem, exportConItem, mergeConItem, sep3, exitSystemMsgItem });

            AddSubMenu();

            return conMenu;
        }

        private void AddSubMenu()
        {
        }

        /// <summary>
        /// 截获消息，不让最小化窗口时重画
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // 0x0014 is WM_ERASEBKGND. Swallowing it stops Windows from clearing the background
            // before the double-buffered paint, which avoids a flash on the transparent bar.
            if (m.Msg == 0x0014) // 禁掉清除背景消息
                return;
            base.WndProc(ref m);
        }

        //邀请按钮点击事件
        private void InvitePanel_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (mainForm != null && mainForm.onlineState == (int)Common_s.OnlineState.Offline)
            {
                RealComExceptionTipForm realComExceptionTipForm = new RealComExceptionTipForm("请登录邀请!");
                realComExceptionTipForm.ShowDialog();
                return;
            }
            if (!mainForm.IsLocalConnect_)
            {
                RealComExceptionTipForm realComExceptionTipForm = new RealComExceptionTipForm("手机未连接，无法发送邀请短信。请连接手机。");
                realComExceptionTipForm.ShowDialog();
            }
            else
            {
                Form formExist = Common_s.IsFormExistByFormName("InviteForm");
                if (formExist != null)
                {
                    InviteForm insiatanceOfInviteForm = (InviteForm)formExist;
                    insiatanceOfInviteForm.Activate();
                    Common_s.ShowWindow_InStyle(insiatanceOfInviteForm.Handle, 1);
                    return;
                }                
                    InviteForm inviteForm = new InviteForm(_sendPacketToMobileServer, _htvcards, _htPhoneChatStateR);
                    inviteForm.Show();
            }
        }   
         
        //安装应用程序按钮事件
        private void btnInstallApk_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (!mainForm.IsLocalConnect_)
            {
                RealComExceptionTipForm realComExceptionTipForm = new RealComExceptionTipForm("手机未连接，无法安装应用。请连接手机。");
                realComExceptionTipForm.ShowDialog();
                return;
            }            

            Form formApkInstalling = Common_s.IsFormExistByFormName("ApkInstallingForm");
            if (formApkInstalling != null)
            {
                Common_s.ShowWindow_InStyle(formApkInstalling.Handle, 1);
                formApkInstalling.Activate();
                return;
            }

            Form formExist = Common_s.IsFormExistByFormName("ApkInstallForm");
            if (formExist != null)
            {
                Common_s.ShowWindow_InStyle(formExist.Handle, 1);
                formExist.Activate();
                return;
            }
            ApkInstallForm apkInstallForm = new ApkInstallForm(mainForm);
            apkInstallForm.Show();
        }
        //备份点击事件
        private void btnBackup_MouseClick(object sender, MouseEventArgs e)
        {


            if (e.Button != MouseButtons.Left)
                return;

            if (!mainForm.IsLocalConnect_)
            {
                RealComExceptionTipForm realComExceptionTipForm = new RealComExceptionTipForm("手机未连接，无法备份数据。请连接手机。");
                realComExceptionTipForm.ShowDialog();
                return;
            }
            string formName = "BackupForm";

            Form formBackup = Common_s.IsFormExistByFormName(formName);
            if (formBackup != null)
            {
                formBackup.Show();
                formBackup.Activate();
                return;
            }

            BackupForm backup = new BackupForm(mainForm);
            backup.ShowDialog();
        }

        //恢复按钮点击事件
        private void btnRestore_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (!mainForm.IsLocalConnect_)
            {
                RealComExceptionTipForm realComExceptionTipForm = new RealComExceptionTipForm("手机未连接，无法恢复数据。请连接手机。");
                realComExceptionTipForm.ShowDialog();
                return;
            }

            string formRestoreName = "RestoreForm";
            string formRestoringName = "RestoringForm";

            Form formRestoring = Common_s.IsFormExistByFormName(formRestoringName);
            Form formRestore = Common_s.IsFormExistByFormName(formRestoreName);
            if (formRestoring != null)
            {
                formRestoring.Show();
                formRestoring.Activate();
                return;
            }
            else if (formRestore != null)
            {
                formRestore.Show();
                formRestore.Activate();
                return;
            }
            RestoreForm restore = new RestoreForm();
            restore.form1 = mainForm;
            restore.ShowDialog();
        }

        //刷新窗体的大小
        public void freshSize(int width, int height)
        {
            this.Width = width;
            if (height > 0)
                this.Location = new Point(1, height);
        }
        /// <summary>
        /// 导出联系人
        /// </summary>
        private void exportContacts_Click(object sender, EventArgs e)
        {
            if (_htvcards == null || _htvcards.Count <= 0)
            {
                RealComExceptionTipForm formTip = new RealComExceptionTipForm("联系人为空，无法导出。");
                formTip.ShowDialog();
                return;
            }
            ImportAndExportForm iexForm = new ImportAndExportForm(2, _htvcards, _sendPacketToMobileServer);
            iexForm.ShowDialog();
        }

        //联系人导入方法
        private void importContacts_Click(object sender, EventArgs e)
        {
            bcfImPort = new ImportAndExportForm(1, _htvcards, _sendPacketToMobileServer);
            bcfImPort.ShowDialog();
            bcfImPort = null;
        }
        //合并联系人
        private void mergeContacts_Click(object sender, EventArgs e)
        {
            string name = "MergeContactForm";
            Form innerForm = Common_s.IsFormExistByFormName(name);
            if (innerForm != null)
            {
                innerForm.Show();
                innerForm.Activate();
                return;
            }
            Hashtable htTo = GetAllSurplusVcardsToDelete(_htvcards);
            MergeContactForm mergeContactForm = new MergeContactForm(_sendPacketToMobileServer, _htvcards, htTo);
            mergeContactForm.Show();
        }

        /// <summary>
        /// key为索引值value为相关联系人的ArrayList
        /// </summary>
        /// <param name="htvcards"></param>
        /// <returns></returns>
        private Hashtable GetAllSurplusVcardsToDelete(Hashtable htvcards)
        {
            Hashtable htTemp = new Hashtable();
            foreach (DictionaryEntry de in htvcards)
            {
                vCard vcard = (vCard)de.Value;
                string strKey = GetVcardKey(vcard);
                if (!htTemp.ContainsKey(strKey))
                {
                    ArrayList al = new ArrayList();
                    al.Add(vcard);
                    htTemp.Add(strKey, al);
                }
                else
                {
                    ArrayList al = htTemp[strKey] as ArrayList;
                    al.Add(vcard);
                    htTemp[strKey] = al;
                }
            }
            Hashtable htto = new Hashtable();
            foreach (DictionaryEntry de in htTemp)
            {
                ArrayList al = (ArrayList)de.Value;
                if (al.Count > 1)
                {
                    ArrayList aDtoDelete = new ArrayList();
                    for (int i = al.Count - 1; i >= 1; i--)
                    {
                        vCard vcard = al[i] as vCard;
                        string uid = vcard.UniqueId;
                        aDtoDelete.Add(uid);
                    }
                    // Reading htto.Count before each Add gives consecutive integer keys 0, 1, 2 in
                    // the order the groups are met.
                    htto.Add(htto.Count, aDtoDelete);
                }
            }

            return htto;
        }

        /// <summary>
        /// Two cards count as duplicates only when their ToString text, every phone FullNumber and
        /// every email address match in the same order. Example: a card whose ToString is N, with
        /// phones 111 and 222 and no email, gives N|111#222#; listing the phones the other way
        /// round gives a different key.
        /// </summary>
        private string GetVcardKey(vCard card)
        {
            string strKey = card.ToString() + "|";
            foreach (vCardPhone p in card.Phones)
            {
                strKey += p.FullNumber + "#";
            }
            foreach (vCardEmailAddress e in card.EmailAddresses)
            {
                strKey += e.Address + "$";
            }
            return strKey;
        }

        //退出系统
        private void exitSystemMsgItem_Click(object sender, EventArgs e)
        {
            if (_sendPacketToChatServer != null
                && _sendPacketToChatServer.IsChatServerConnect && mainForm.onlineState != (int)Common_s.OnlineState.Offline)
            {
                _sendPacketToChatServer.sendLogOutRequestPacket();
            }
            if (Common_s.MAINFORM != null && Common_s.MAINFORM.NotifyIcon != null)
            {
                Common_s.MAINFORM.NotifyIcon.Dispose();
            }
            mainForm.Close();
            mainForm.Dispose();
        }

        //群发短信
        private void sendGroupMsgItem_Click(object sender, EventArgs e)
        {
            Form formSendSms = Common_s.IsFormExistByFormName("SendSMSForm");
            if (formSendSms!=null)
            {
                Common_s.ShowWindow_InStyle((formSendSms as SendSMSForm).Handle, 1);
                (formSendSms as SendSMSForm).Activate();

                return;
            }
            SendSMSForm sendSmsForm = new SendSMSForm(_htvcards, "", 3, "", _sendPacketToMobileServer);
            sendSmsForm.Name="SendSMSForm";
            sendSmsForm.Show();
        }

        //系统设置
        private void systemSettingItem_Click(object sender, EventArgs e)
        {
            if (m_systemSettingForm != null && m_systemSettingForm.Created)
            {
                m_systemSettingForm.Activate();
                Common_s.ShowWindow_InStyle(m_systemSettingForm.Handle,1);
                return;
            }
            m_systemSettingForm = new CommonSetForm();

            if(mainForm != null)
            {
                m_systemSettingForm.SetMainForm(mainForm);
            }
            
            m_systemSettingForm.Show();
        }

        //修改个人密码方法
        private void modifyPswItem_Click(object sender, EventArgs e)
        {
            Form modifyPwdForm = Common_s.IsFormExistByFormName("ModifyPwdForm");
            if (modifyPwdForm != null)
            {
                Common_s.ShowWindow_InStyle(modifyPwdForm.Handle, 1);
                modifyPwdForm.Activate();
                return;
            }
            _mpf = new ModifyPwdForm(_sendPacketToChatServer);
            _mpf.Show();
        }

        //个人资料
        private void myInfo_Click(object sender, EventArgs e)
        {
            Form modifyMyInfoForm = Common_s.IsFormExistByFormName("ModifyMyInfoForm");
            if (modifyMyInfoForm != null)
            {
                Common_s.ShowWindow_InStyle(modifyMyInfoForm.Handle, 1);
                modifyMyInfoForm.Activate();
                return;
            }            
            _mmif = new ModifyMyInfoForm(_sendPacketToChatServer, _sendPacketToMobileServer);
            _mmif.SetState(onlineState);
            Image headImg = CloudRealImage.getImage("image/modifyMyInfo/14-30.png");
            _mmif.SetHeadImage(headImg);
            _mmif.SetParentCtrl(mainForm);
            ModifyMyInfoForm.MYINFO _myinfo = new ModifyMyInfoForm.MYINFO();
            _myinfo.mood = mainForm.loginPanel.GetLoginHelper().LoginParam.StrHeart_;
            _myinfo.nickName = mainForm._myName;
            _myinfo.sex = mainForm.mySex;
            _mmif.Show();
            _mmif.SetMyInfoData(_myinfo);
        }

        //添加联系人
        private void addConItem_Click(object sender, EventArgs e)
        {
            Common_s.CurrConCard.Phones.Clear();
            _eventHandlerAddCon(sender, e);
        }

        //显示菜单
        private void setPanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_conMenu != null)
                {
                    _conMenu.VisibleChanged -= conMenu_VisibleChanged;
                    _conMenu.Dispose();
                }
                _conMenu = CreateSysMenus();
                _conMenu.VisibleChanged += new EventHandler(conMenu_VisibleChanged);
                if (!_conMenu.Visible && !_isShowSysMenu)
                {
                    // Without a local phone connection, the phone-only items are disabled before
                    // the menu appears.
                    if (!mainForm.IsLocalConnect_)
                    {
                        OnlineWithoutMobileMode_Handle();
                    }
                    // Places the menu above the button, rising 20 pixels per item. With the
                    // designer top of 29 and 13 items, X is 10 - 10 = 0 and Y is 29 - 260 + 6 =
                    // -225, relative to the button passed as the anchor control.
                    Point point = new Point(btnSysMenu.Location.X-10, btnSysMenu.Top - _conMenu.Items.Count*20 +6);
                    _conMenu.Show(sender as Control, point);
                    RealComToolStripMenuItem modifyPwdItem = Common_s.GetCorrespondingMenuItem(_conMenu, "modifyPwdItem");
                    RealComToolStripMenuItem userInfoItem = Common_s.GetCorrespondingMenuItem(_conMenu, "userInfoItem");
                    if (modifyPwdItem != null && userInfoItem != null)
                    {
                        // The password and profile items are disabled while mainForm.onlineState
                        // is 99 and enabled otherwise. They are looked up after Show, and both are
                        // left alone if either one is missing.
                        if (mainForm.onlineState == (int)Common_s.OnlineState.Offline)
                        {
                            modifyPwdItem.Enabled = false;                            
                            userInfoItem.Enabled = false; 
                        }
                        else
                        {
                            modifyPwdItem.Enabled = true;
                            userInfoItem.Enabled = true;
                        }
                    }

                    _isShowSysMenu = true;
                }
                else
                {
                    _isShowSysMenu = false;
                }
            }
        }

        // 关闭修改密码窗口时用
        public void ModifyPwdForm_Clear()
        {
            if (_mpf != null)
            {
                _mpf.Clear();
                _mpf.SetErrorTipText("旧密码错误，请重新输入。");
            }
        }

        /// <summary>
        /// Closes the tracked password form and drops the reference, so later calls to the three
        /// password helpers do nothing.
        /// </summary>
        public void ModifyPwdForm_Close()
        {
            if (_mpf != null)
            {
                _mpf.Close();
                _mpf = null;
            }
        }

        /// <summary>
        /// Returns the new password typed into the tracked form, or an empty string when no form is
        /// tracked.
        /// </summary>
        public string GetModifiedPwd()
        {
            if (_mpf != null)
            {
                return _mpf.GetNewPwd();
            }
            else
                return String.Empty;
        }
        /// <summary>
        /// Must be called before the buttons are used, since most handlers read IsLocalConnect_,
        /// onlineState and other data from this form.
        /// </summary>
        public void SetParentCtrl(Form1 form)
        {
            mainForm = form;
        }

        public void SetModifyHeadForm(ref ModifyHeadImg mhi)
        {
            _mhi = mhi;
        }

        /// <summary>
        /// Updates only the local field; the value reaches a profile form only when the next one is
        /// created.
        /// </summary>
        public void SetUserOnlineState(int flag)
        {
            onlineState = flag;
        }

        //离线状态设置菜单修改包括邀请 群发短信 添加联系人  上传联系人不做修改
        private void OnlineWithoutMobileMode_Handle()
        {
            RealComToolStripMenuItem inviteItem = Common_s.GetCorrespondingMenuItem(_conMenu, "inviteItem");
            RealComToolStripMenuItem sendSmsGroupItem = Common_s.GetCorrespondingMenuItem(_conMenu, "sendSmsGroupItem");
            RealComToolStripMenuItem addConItem = Common_s.GetCorrespondingMenuItem(_conMenu, "addConItem");
            RealComToolStripMenuItem importConItem = Common_s.GetCorrespondingMenuItem(_conMenu, "importConItem");

            if (inviteItem != null)
            {
                inviteItem.Enabled = false;
            }
            if (sendSmsGroupItem != null)
            {
                sendSmsGroupItem.Enabled = false;
            }
            if (addConItem != null)
            {
                addConItem.Enabled = false;
            }
            if (importConItem != null)
            {
                importConItem.Enabled = false;
            }
        }

        /// <summary>
        /// Needs a left click and a connected phone. Before a new form is shown, the mobile sender
        /// is asked for the phone's space. The form is then initialised with the main form's counts
        /// of contacts, messages and call logs, and zeros for the remaining values.
        /// </summary>
        private void btnDataManage_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (!mainForm.IsLocalConnect_)
            {
                RealComExceptionTipForm realComExceptionTipForm = new RealComExceptionTipForm("手机未连接，无法查看手机数据。请连接手机。");
                realComExceptionTipForm.ShowDialog();
                return;
            }
            string innerFormName = "MobileDataManageForm";
            Form innerForm = Common_s.IsFormExistByFormName(innerFormName);
            if (innerForm != null)
            {
                innerForm.Activate();
                Common_s.ShowWindow_InStyle(innerForm.Handle, 1);
                return;
            }

            if (mainForm != null)
            {
                mainForm.sendPacketToMobileServer.SendPacket_GetMobileSpace();
            }
            MobileDataManageForm mobileDataManageForm = new MobileDataManageForm();
            mobileDataManageForm.Show();
            mobileDataManageForm.Init(mainForm.HtVcards.Count, mainForm.htSmsAll.Count, mainForm.htCallLogsAll.Count, 0, 0, 0, 0, mainForm,0,0);
        }

        /// <summary>
        /// Checks the phone connection, then reuses an open BlessingSMSForm or opens a new one with
        /// the contact table and the mobile sender. Unlike the other buttons, it reacts to any
        /// mouse button.
        /// </summary>
        private void btnBlessingSms_MouseClick(object sender, MouseEventArgs e)
        {
            if (!mainForm.IsLocalConnect_)
            {
                RealComExceptionTipForm realComExceptionTipForm = new RealComExceptionTipForm("手机未连接，无法发送祝福短信。请连接手机。");
                realComExceptionTipForm.ShowDialog();
                return;
            }
            string innerFormName = "BlessingSMSForm";
            Form innerForm = Common_s.IsFormExistByFormName(innerFormName);
            if (innerForm != null)
            {
                innerForm.Activate();
                Common_s.ShowWindow_InStyle(innerForm.Handle, 1);
                return;
            }
            BlessingSMSForm form = new BlessingSMSForm(_htvcards,_sendPacketToMobileServer);
            form.Show();
        }

        /// <summary>
        /// A left click only shows a modal tip; no form is opened.
        /// </summary>
        private void btnRing_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            RealComExceptionTipForm formTip = new RealComExceptionTipForm("敬请期待!");
            formTip.ShowDialog();
        }

    }
}
