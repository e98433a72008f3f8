/*
 * Lists the user's chat bars as a flat, sorted tree and routes right-click, double-click and Enter
 * on it to menus and to windows owned by form1. Each ChatBarTreeNode carries a ChatBarInfo whose
 * Members table is the shared member cache. An empty Members table is treated as not loaded yet,
 * so handlers send a member-list request instead of editing it, and SetMemberListByBarId later
 * fills it. Calls that may arrive off the UI thread first re-enter themselves through Invoke. They
 * then find the node by BarId with a linear scan over the root nodes and push the change to any
 * open settings or chat window for that bar. form1 must be assigned before any handler or menu
 * runs, since nearly every path reads it.
 */
using System;
using MelsaRia.VallaZaControl.VallaZaContextMenu;
using System.Windows.Forms;
using System.Drawing;
using MelsaRia;
using PelveRex.ChatBar;
using System.Collections;
using LitJson;

namespace PelveRex.userControl
{
    /// <summary>
    /// 聊吧控件
    /// </summary>
    public partial class ChatBarControl : UserControl
    {
        /// <summary>
        /// 保存窗口句柄
        /// </summary>
        public Form1 form1;
        /// <summary>
        /// The tree is built here rather than in InitializeComponent, so the constructor sizes it,
        /// wires its events and adds it to Controls; assigning a new tree through the
        /// ChatBarTreeView setter does none of that.
        /// </summary>
        private ChatBarTreeView chatBarTreeView = new ChatBarTreeView();
        /// <summary>
        /// Holds the last node menu that was built, so OfflineHandle can find its items by name; it
        /// is rebuilt on every right-click over a node and stays null until the first one.
        /// </summary>
        private VallaZaContextMenu conMenu;
        private System.Drawing.Point _mouseRightButtonClickLoc = new Point(0, 0);
        private ArrayList checkedNodeList = new ArrayList();
        private ArrayList explanList = new ArrayList();

        /// <summary>
        /// 获取聊吧树
        /// </summary>
        public ChatBarTreeView ChatBarTreeView
        {
            get { return chatBarTreeView; }
            set { chatBarTreeView = value; }
        }

        // 是否已经初始化此控件
        private bool isInitRecentlyControl = false;
        /// <summary>
        /// 是否已经初始化此控件
        /// </summary>
        public bool IsInitRecentlyControl
        {
            get { return isInitRecentlyControl; }
            set { isInitRecentlyControl = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ChatBarControl()
        {
            InitializeComponent();
            // The tree sits at the top-left corner and takes the control's size once here; it is
            // not docked, so FreshSize has to keep the two sizes in step afterwards.
            this.chatBarTreeView.Location = new System.Drawing.Point(0, 0);
            this.chatBarTreeView.ItemHeight = 30;
            this.chatBarTreeView.Size = this.Size;
            // Bars are root nodes only, with no children, so the expand glyphs are hidden; every
            // lookup in this class scans only tree.Nodes.
            this.chatBarTreeView.ShowPlusMinus = false;
            this.chatBarTreeView.MouseClick += new MouseEventHandler(treeView_MouseClick);
            this.chatBarTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeSelect);
            this.chatBarTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDoubleClick);
            this.chatBarTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            this.chatBarTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyUp);
            this.Controls.Add(this.chatBarTreeView);
            // MouseUp covers right-clicks on empty space and MouseClick covers right-clicks on a
            // node; each returns early in the other's case, so a single click opens only one menu.
            this.chatBarTreeView.MouseUp += new MouseEventHandler(chatBarTreeView_MouseUp);

            // ClearAllNodes sets this back to null, and only this constructor creates one, so
            // after a clear it stays null until something assigns the public field.
            chatBarLogic = new ChatBar.ChatBarLogic();
            // NodeSorter puts bars the user created ahead of joined ones, and orders each group by
            // BarName.
            this.chatBarTreeView.TreeViewNodeSorter = new ChatBarControl.NodeSorter();
        }

        //树区域鼠标释放事件
        private void chatBarTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                System.Drawing.Point clickPoint = new System.Drawing.Point(e.X, e.Y);
                // GetNodeAt takes client coordinates, which MouseEventArgs already gives relative
                // to the tree.
                TreeNode currentNode = chatBarTreeView.GetNodeAt(clickPoint);
                bool isFlag = false;
                if (currentNode == null)
                {
                    isFlag = true;
                }

                if (isFlag)
                {
                    // Right-release over empty space offers only create and search; the menu is
                    // built fresh each time, so its offline check reads the current onlineState.
                    VallaZaContextMenu conMenu_Blank = CreateContextMenu_Blank();
                    conMenu_Blank.Show(sender as Control, e.Location);
                }
            }
        }

        /// <summary>
        /// 树控件鼠标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeView_MouseClick(object sender, MouseEventArgs e)
        {
            //鼠标是右击
            if (e.Button == MouseButtons.Right)
            {
                //获得鼠标右击所选中的节点
                System.Drawing.Point clickPoint = new System.Drawing.Point(e.X, e.Y);
                // A click below the last node hits nothing and returns here; MouseUp shows the
                // blank-area menu for that case.
                TreeNode currentNode = chatBarTreeView.GetNodeAt(clickPoint);

                if (currentNode == null)
                    return;
                if (currentNode is ChatBarTreeNode)
                {
                    // The clicked node is made the selected node before the menu opens, because
                    // every menu handler reads chatBarTreeView.SelectedNode rather than the click
                    // point.
                    chatBarTreeView.SelectedNode = currentNode;
                    ChatBarTreeNode selectedNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
                    if (selectedNode != null)
                    {
                        // IsCreator picks which menu is built; the two menus differ only in their
                        // last item, dismiss for the creator and exit for a member.
                        ChatBar.ChatBarInfo info = selectedNode.ChatBarInfo;
                        //右击是树上节点时，出现菜单
                        if (info.IsCreator)
                        {
                            conMenu = CreateContextMenu_Master();
                            // Sets the shield item's text and icon from the node's current
                            // IsReceiveMsg, so a toggle made earlier shows on the next
                            // right-click.
                            ModifyContextMenu(selectedNode, conMenu);
                            conMenu.Show(sender as Control, e.Location);
                        }
                        else
                        {
                            conMenu = CreateContextMenu_Member();
                            ModifyContextMenu(selectedNode, conMenu);
                            conMenu.Show(sender as Control, e.Location);
                        }
                        // Runs after Show and works on conMenu, the menu just shown, disabling its
                        // action items while offline; the view item is left enabled.
                        OfflineHandle();
                    }
                }
            }
        }

        #region

        /// <summary>
        /// 选择节点之前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {

        }

        /// <summary>
        /// 树控件鼠标双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Reuses the chat action, which works on the selected node; the first click of a
            // double-click has already selected it, and a double-click on empty space acts on
            // whatever node is still selected.
            chatItem_Click(sender, e);
        }
        /// <summary>
        /// 树控件键盘点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            //按下回车键
            if (e.KeyCode == Keys.Return)
            {
                // Enter follows the same steps as chatItem_Click: request members when the cache
                // is empty, then open or raise the chat window for the selected bar.
                ChatBarTreeNode currentNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
                if (currentNode == null)
                    return;

                ChatBar.ChatBarInfo info = currentNode.ChatBarInfo;
                if (info == null)
                    return;
                // Members.Count of zero marks a list not fetched yet; the request is sent and the
                // chat window below still opens at once, without waiting for the reply.
                if (info.Members.Count == 0)
                {
                    form1.sendPacketToChatServer.SendPacket_GetBarMembersList(info.BarId);
                }

                //如果是在选中状态,回车聊天聊吧
                if (chatBarTreeView.SelectedNode != null)
                {
                    if (chatBarTreeView.SelectedNode is ChatBarTreeNode)
                    {
                        ChatBarTreeNode selectedNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
                        form1.AddChatBarForm(selectedNode.ChatBarInfo.BarId, selectedNode.ChatBarInfo, true);
                    }
                }
            }
        }
        /// <summary>
        /// 树控件键盘释放事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeView_KeyUp(object sender, KeyEventArgs e)
        {

        }
        #endregion

        #region 编辑右键菜单

        /// <summary>
        /// 构建创建者菜单
        /// </summary>
        /// <returns></returns>
        private VallaZaContextMenu CreateContextMenu_Master()
        {
            //主菜单对象
            VallaZaContextMenu conMenu_Master = new VallaZaContextMenu();
            //子菜单列表
            VallaZaToolStripMenuItem chatItem = new VallaZaToolStripMenuItem();//发送聊天消息
            VallaZaToolStripMenuItem shieldMsgItem = new VallaZaToolStripMenuItem();//屏蔽消息
            VallaZaToolStripMenuItem viewBarInfoItem = new VallaZaToolStripMenuItem();//查看资料
            VallaZaToolStripMenuItem modifyRemarksItem = new VallaZaToolStripMenuItem();//修改备注
            VallaZaToolStripMenuItem barSettingItem = new VallaZaToolStripMenuItem();//聊吧设置
            VallaZaToolStripMenuItem dismissBarItem = new VallaZaToolStripMenuItem();//解散聊吧
            // The dismiss item shares the name "exitBarItem" with the member menu's exit item, so
            // OfflineHandle's lookup by that name finds and disables it as well.
            dismissBarItem.Name = "exitBarItem";

            // Items are found later by these names in ModifyContextMenu and OfflineHandle;
            // OfflineHandle uses its results without null checks, so renaming an item here makes
            // that lookup fail.
            chatItem.Name = "chatItem";
            shieldMsgItem.Name = "shieldMsgItem";
            viewBarInfoItem.Name = "viewBarInfoItem";
            modifyRemarksItem.Name = "modifyRemarksItem";
            barSettingItem.Name = "barSettingItem";

            VallaZaToolStripSeparator separate1 = new VallaZaToolStripSeparator();
            VallaZaToolStripSeparator separate2 = new VallaZaToolStripSeparator();
            VallaZaToolStripSeparator separate3 = new VallaZaToolStripSeparator();
            //菜单标题
            chatItem.Text = "发送聊吧消息";
            shieldMsgItem.Text = "屏蔽该聊吧消息";
            viewBarInfoItem.Text = "查看/修改聊吧资料";
            modifyRemarksItem.Text = "修改备注名称";
            barSettingItem.Text = "聊吧设置";
            dismissBarItem.Text = "解散聊吧";
            //image
            viewBarInfoItem.Image = TorraTixImage.getImage("\\image\\chatBar\\viewBarInfo.png");
            modifyRemarksItem.Image = TorraTixImage.getImage("\\image\\chatBar\\modifyRemarks.png");

            //响应函数
            chatItem.Click += new System.EventHandler(this.chatItem_Click);
            shieldMsgItem.Click += new System.EventHandler(this.shieldMsgItem_Click);
            viewBarInfoItem.Click += new System.EventHandler(this.viewBarInfoItem_Click);
            modifyRemarksItem.Click += new System.EventHandler(this.modifyRemarksItem_Click);
            barSettingItem.Click += new System.EventHandler(this.barSettingItem_Click);
            dismissBarItem.Click += new System.EventHandler(this.dismissBarItem_Click);

            // Order is chat, separator, shield, view, settings, separator, remarks, separator,
            // dismiss.
            conMenu_Master.Items.AddRange(new ToolStripItem[] { 
                chatItem,separate3,
                shieldMsgItem,viewBarInfoItem,
                barSettingItem,separate2,modifyRemarksItem,separate1,dismissBarItem});//构建主菜单

            return conMenu_Master;
        }

        /// <summary>
        /// 构建非创建者菜单
        /// </summary>
        /// <returns></returns>
        private VallaZaContextMenu CreateContextMenu_Member()
        {
            //主菜单对象
            VallaZaContextMenu conMenu_Member = new VallaZaContextMenu();
            //子菜单列表
            VallaZaToolStripMenuItem chatItem = new VallaZaToolStripMenuItem();//发送聊天消息
            VallaZaToolStripMenuItem shieldMsgItem = new VallaZaToolStripMenuItem();//屏蔽消息
            VallaZaToolStripMenuItem viewBarInfoItem = new VallaZaToolStripMenuItem();//查看资料
            VallaZaToolStripMenuItem modifyRemarksItem = new VallaZaToolStripMenuItem();//修改备注
            VallaZaToolStripMenuItem barSettingItem = new VallaZaToolStripMenuItem();//聊吧设置
            VallaZaToolStripMenuItem exitBarItem = new VallaZaToolStripMenuItem();//退出聊吧
            // Named like the creator's dismiss item, so a single lookup in OfflineHandle covers
            // both menus.
            exitBarItem.Name = "exitBarItem";

            chatItem.Name = "chatItem";
            shieldMsgItem.Name = "shieldMsgItem";
            viewBarInfoItem.Name = "viewBarInfoItem";
            modifyRemarksItem.Name = "modifyRemarksItem";
            barSettingItem.Name = "barSettingItem";

            VallaZaToolStripSeparator separate1 = new VallaZaToolStripSeparator();
            VallaZaToolStripSeparator separate2 = new VallaZaToolStripSeparator();
            VallaZaToolStripSeparator separate3 = new VallaZaToolStripSeparator();
            //菜单标题
            chatItem.Text = "发送聊吧消息";
            shieldMsgItem.Text = "屏蔽该聊吧消息";
            viewBarInfoItem.Text = "查看/修改聊吧资料";
            modifyRemarksItem.Text = "修改备注名称";
            barSettingItem.Text = "聊吧设置";
            exitBarItem.Text = "退出聊吧";
            //image
            viewBarInfoItem.Image = TorraTixImage.getImage("\\image\\chatBar\\viewBarInfo.png");
            modifyRemarksItem.Image = TorraTixImage.getImage("\\image\\chatBar\\modifyRemarks.png");

            //响应函数
            chatItem.Click += new System.EventHandler(this.chatItem_Click);
            shieldMsgItem.Click += new System.EventHandler(this.shieldMsgItem_Click);
            viewBarInfoItem.Click += new System.EventHandler(this.viewBarInfoItem_Click);
            modifyRemarksItem.Click += new System.EventHandler(this.modifyRemarksItem_Click);
            barSettingItem.Click += new System.EventHandler(this.barSettingItem_Click);
            exitBarItem.Click += new System.EventHandler(this.exitBarItem_Click);

            // Same layout as the creator menu, ending with exit instead of dismiss.
            conMenu_Member.Items.AddRange(new ToolStripItem[] { 
                chatItem,separate1,shieldMsgItem,viewBarInfoItem,
                barSettingItem,separate3,modifyRemarksItem,separate2,exitBarItem});//构建主菜单
            return conMenu_Member;
        }

        /// <summary>
        /// 构建空白处菜单
        /// </summary>
        /// <returns></returns>
        private VallaZaContextMenu CreateContextMenu_Blank()
        {
            // Built anew on every right-release over empty space; its items carry no Name because
            // nothing looks them up.
            VallaZaContextMenu menu = new VallaZaContextMenu();
            VallaZaToolStripMenuItem createItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem searchItem = new VallaZaToolStripMenuItem();

            //菜单标题
            createItem.Text = "创建聊吧";
            searchItem.Text = "搜索聊吧";

            //响应函数
            createItem.Click += new System.EventHandler(this.createItem_Click);
            searchItem.Click += new System.EventHandler(this.searchItem_Click);


            //离线处理
            if (form1.onlineState == (int)Common_s.OnlineState.Offline)
            {
                // onlineState 99 is the value every handler in this class treats as offline, and
                // there both blank-area actions are disabled.
                createItem.Enabled = false;
                searchItem.Enabled = false;
            }

            menu.Items.AddRange(new ToolStripItem[] { createItem, searchItem });
            return menu;
        }

        /// <summary>
        /// 搜索聊吧,创建聊吧窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchItem_Click(object sender, EventArgs e)
        {
            //查看是否窗口存在
            if (Common_s.IsFormExistByFormName("ChatBarSearchForm") != null)
            {
                // Only one search window is kept: if a form named "ChatBarSearchForm" is open, it
                // is raised and focused, and no second one is made.
                Common_s.ShowWindow_InStyle((Common_s.IsFormExistByFormName("ChatBarSearchForm") as ChatBar.ChatBarSearchForm).Handle, 1);
                (Common_s.IsFormExistByFormName("ChatBarSearchForm") as ChatBar.ChatBarSearchForm).Focus();
                return;
            }
            ChatBarSearchForm frm = new ChatBarSearchForm(form1.sendPacketToChatServer);
            // The search window is given this control; results reach it through
            // SearchChatBarSuccHandle, which finds the window by the same name.
            frm.SetChatBarControl(this);
            frm.Show();
        }
        /// <summary>
        /// 创建聊吧
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void createItem_Click(object sender, EventArgs e)
        {
            //用户是否可以创建聊吧,保留
            int sum = Common_s.CurrUser_JoinBarSum;
            // Two limits are checked in order: the created-plus-joined count against
            // JoinChatBarMax, then the created count against CreateChatBarMax. With JoinChatBarMax
            // 10 and CurrUser_JoinBarSum 10, the first message shows. With 9 joined but
            // CreateChatBarMax 3 and CurrUser_CreateBarSum 3, the second one does. In both cases
            // no create window opens.
            if (sum >= Common_s.JoinChatBarMax)
            {
                VallaZaExceptionTipForm form = new VallaZaExceptionTipForm("目前每个用户可创建和加入的聊吧数不可超过" + Common_s.JoinChatBarMax + "个，您已达到此上限，不可创建。");
                form.ShowDialog();
                
            }
            else
            {
                if (Common_s.CurrUser_CreateBarSum >= Common_s.CreateChatBarMax)
                {
                    VallaZaExceptionTipForm form = new VallaZaExceptionTipForm("目前每个用户可创建" + Common_s.CreateChatBarMax + "个聊吧，您已达到此上限，不可创建。");
                    form.ShowDialog();
                }
                else
                {
                    //查看是否窗口存在
                    if (Common_s.IsFormExistByFormName("CreateRealTalkBarForm") != null)
                    {
                        // Same single-window rule as search: an open create window is raised and
                        // focused instead of making another.
                        Common_s.ShowWindow_InStyle((Common_s.IsFormExistByFormName("CreateRealTalkBarForm") as ChatBar.CreateRealTalkBarForm).Handle, 1);
                        (Common_s.IsFormExistByFormName("CreateRealTalkBarForm") as ChatBar.CreateRealTalkBarForm).Focus();
                        return;
                    }
                    // When AddBarNodeDelegate is later called with isCreate true, it closes this
                    // window by its name before showing the success dialog.
                    ChatBar.CreateRealTalkBarForm form = new ChatBar.CreateRealTalkBarForm(form1.sendPacketToChatServer);
                    form.Show();
                }
            }
        }

        /// <summary>
        /// 与聊吧聊天
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chatItem_Click(object sender, EventArgs e)
        {
            // Shared by the menu item, the tree's double-click, and a copy in the Enter handler;
            // it reads the selected node, so sender and e are not used.
            ChatBarTreeNode currentNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
            if (currentNode == null)
                return;

            ChatBar.ChatBarInfo info = currentNode.ChatBarInfo;
            if (info == null)
                return;
            // An empty member cache triggers a list request, but the chat window below still opens
            // right away.
            if (info.Members.Count == 0)
            {
                form1.sendPacketToChatServer.SendPacket_GetBarMembersList(info.BarId);
            }

            //如果是在选中状态,双击聊天聊吧
            if (chatBarTreeView.SelectedNode != null)
            {
                if (chatBarTreeView.SelectedNode is ChatBarTreeNode)
                {
                    ChatBarTreeNode selectedNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
                    form1.AddChatBarForm(selectedNode.ChatBarInfo.BarId, selectedNode.ChatBarInfo, true);
                }
            }
        }
        /// <summary>
        /// 屏蔽该聊吧的聊吧消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void shieldMsgItem_Click(object sender, EventArgs e)
        {
            ChatBarTreeNode currentNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
            if (currentNode == null || currentNode.ChatBarInfo == null)
                return;

            VallaZaToolStripMenuItem item = new VallaZaToolStripMenuItem();
            // The sender is the shield item of the open node menu; its text is changed here, and
            // the next right-click rebuilds it from IsReceiveMsg through ModifyContextMenu.
            item = (VallaZaToolStripMenuItem)sender;

            ChatBarInfo info = currentNode.ChatBarInfo;
            // Flips message receiving and sets picture receiving to the same value, so after a
            // toggle both are on or both are off. ShieldOrReceiveMsgHandle then sends these flags
            // together with the current remarks.
            info.IsReceiveMsg = !info.IsReceiveMsg;
            info.IsReceivePictures = info.IsReceiveMsg;

            if (info.IsReceiveMsg)
            {
                item.Text = "接收该聊吧消息";
            }
            else
            {
                item.Text = "屏蔽该聊吧消息";
            }
            currentNode.ChatBarInfo = info;

            ShieldOrReceiveMsgHandle(info);
        }
        /// <summary>
        /// 查看资料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void viewBarInfoItem_Click(object sender, EventArgs e)
        {
            ChatBarTreeNode currentNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
            if (currentNode == null || currentNode.ChatBarInfo == null)
                return;

            // Settings windows are one per bar, named by BarId: bar 1005 gives
            // "ChatBarSettingForm1005". Every handler and update method here finds that window by
            // this name.
            string formName = "ChatBarSettingForm" + currentNode.ChatBarInfo.BarId;
            if (Common_s.IsFormExistByFormName(formName) != null)
            {
                Common_s.ShowWindow_InStyle((Common_s.IsFormExistByFormName(formName) as ChatBarSettingForm).Handle, 1);
                (Common_s.IsFormExistByFormName(formName) as ChatBarSettingForm).Focus();
                (Common_s.IsFormExistByFormName(formName) as ChatBarSettingForm).SetShowTag(0);// 展示基本资料
                return;
            }
            else
            {
                // OfflineHandle leaves the view item enabled, so this flag is the offline state
                // handed to a new settings window.
                bool isOffline = false;
                if (form1.onlineState == (int)Common_s.OnlineState.Offline)
                {
                    isOffline = true;
                }
                // Creators and members get the same window class, with IsCreator passed in and tab
                // 0 as the page opened.
                ChatBarSettingForm form = new ChatBarSettingForm(currentNode.ChatBarInfo.IsCreator, 0, currentNode.ChatBarInfo,isOffline);
                // ChatServer and MainForm are assigned after construction and before Show.
                form.ChatServer = form1.sendPacketToChatServer;
                form.MainForm = form1;
                form.Show();
            }
        }

        /// <summary>
        /// 修改备注
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void modifyRemarksItem_Click(object sender, EventArgs e)
        {
            ChatBarTreeNode currentNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
            if (currentNode == null || currentNode.ChatBarInfo == null)
                return;

            string formName = "ChatBarSettingForm" + currentNode.ChatBarInfo.BarId;
            if (Common_s.IsFormExistByFormName(formName) != null)
            {
                // An existing window only switches to tab 0 and gets focus; SetFocusRemarks is
                // called only on a newly made window.
                ChatBarSettingForm frm = (Common_s.IsFormExistByFormName(formName) as ChatBarSettingForm);
                Common_s.ShowWindow_InStyle((frm).Handle, 1);
                (frm).Focus();
                frm.SetShowTag(0);// 展示基本资料
                return;
            }
            else
            {
                bool isOffline = false;
                if (form1.onlineState == (int)Common_s.OnlineState.Offline)
                {
                    isOffline = true;
                }
                ChatBarSettingForm newForm = new ChatBarSettingForm(currentNode.ChatBarInfo.IsCreator, 0, currentNode.ChatBarInfo, isOffline);
                newForm.ChatServer = form1.sendPacketToChatServer;
                newForm.MainForm = form1;
                newForm.Show();
                // Called after Show, so the remarks field exists on screen when it gets focus.
                newForm.SetFocusRemarks(true);
                return;
            }
        }

        /// <summary>
        /// 聊吧设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barSettingItem_Click(object sender, EventArgs e)
        {
            ChatBarTreeNode currentNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
            if (currentNode == null || currentNode.ChatBarInfo == null)
                return;

            string formName = "ChatBarSettingForm" + currentNode.ChatBarInfo.BarId;
            if (Common_s.IsFormExistByFormName(formName) != null)
            {
                Common_s.ShowWindow_InStyle((Common_s.IsFormExistByFormName(formName) as ChatBarSettingForm).Handle, 1);
                (Common_s.IsFormExistByFormName(formName) as ChatBarSettingForm).Focus();
                (Common_s.IsFormExistByFormName(formName) as ChatBarSettingForm).SetShowTag(2);// 展示更多设定
                return;
            }
            // Opens on tab 2 with false for the offline flag; OfflineHandle disables this item
            // while offline, so this path runs only when online.
            ChatBarSettingForm form = new ChatBarSettingForm(currentNode.ChatBarInfo.IsCreator, 2, currentNode.ChatBarInfo, false);
            form.MainForm = form1;
            form.ChatServer = form1.sendPacketToChatServer;
            form.Show();
        }

        /// <summary>
        /// 解散聊吧(创建者)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dismissBarItem_Click(object sender, EventArgs e)
        {
            ChatBarTreeNode currentNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
            if (currentNode == null)
                return;

            // The confirm text is built from three pieces: plain "确定要解散", the bar name as a link
            // piece, and "?". "[null]" is shown as the name when the node has no info.
            ArrayList mixList = new ArrayList();
            //添加msg
            ChatBarTipForm.MIXLABELINFO info = new ChatBarTipForm.MIXLABELINFO();
            info.id = 0;
            info.isLinkType = false;
            info.text = "确定要解散";
            ChatBarTipForm.MIXLABELINFO info1 = new ChatBarTipForm.MIXLABELINFO();
            info1.id = 0;
            info1.isLinkType = true;
            string barName = "[null]";
            if (currentNode.ChatBarInfo != null)
            {
                barName = currentNode.ChatBarInfo.BarName;
            }
            info1.text = barName;
            ChatBarTipForm.MIXLABELINFO info2 = new ChatBarTipForm.MIXLABELINFO();
            info2.id = 0;
            info2.isLinkType = false;
            info2.text = "?";

            mixList.Add(info);
            mixList.Add(info1);
            mixList.Add(info2);
            ChatBarTipForm frm = new ChatBarTipForm(ChatBarTipForm.ChatBarTip_Type.WARNING_CONFIRM, mixList, true);
            frm.SetIsShowImage(true);
            // ShowDialog blocks until the user answers, so IsConfirm is read only after the dialog
            // closes.
            frm.ShowDialog();

            if (frm.IsConfirm)
            {
                // Sends the current user's id with code 2, where exit sends code 1 in the same
                // packet; the tree node is not removed here.
                form1.sendPacketToChatServer.SendPacket_MemberChangeHandler(currentNode.ChatBarInfo.BarId, Common_s.CurrUserId, 2, "", 0);
            }
        }

        /// <summary>
        /// 退出聊吧(非创建者)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exitBarItem_Click(object sender, EventArgs e)
        {
            ChatBarTreeNode currentNode = chatBarTreeView.SelectedNode as ChatBarTreeNode;
            if (currentNode == null)
                return;

            ArrayList mixList = new ArrayList();
            //添加msg
            ChatBarTipForm.MIXLABELINFO info = new ChatBarTipForm.MIXLABELINFO();
            info.id = 0;
            info.isLinkType = false;
            info.text = "确定要退出";
            ChatBarTipForm.MIXLABELINFO info1 = new ChatBarTipForm.MIXLABELINFO();
            info1.id = 0;
            info1.isLinkType = true;
            string barName = "[null]";
            if (currentNode.ChatBarInfo != null)
            {
                barName = currentNode.ChatBarInfo.BarName;
            }
            info1.text = barName;
            ChatBarTipForm.MIXLABELINFO info2 = new ChatBarTipForm.MIXLABELINFO();
            info2.id = 0;
            info2.isLinkType = false;
            info2.text = "?";

            mixList.Add(info);
            mixList.Add(info1);
            mixList.Add(info2);
            ChatBarTipForm frm = new ChatBarTipForm(ChatBarTipForm.ChatBarTip_Type.WARNING_CONFIRM, mixList, true);
            frm.SetIsShowImage(true);
            frm.ShowDialog();

            if (frm.IsConfirm)
            {
                // Same packet as dismiss, with 1 in place of 2; the tree is left unchanged by this
                // handler.
                form1.sendPacketToChatServer.SendPacket_MemberChangeHandler(currentNode.ChatBarInfo.BarId, Common_s.CurrUserId, 1, "", 0);
            }
        }

        #endregion

        /// <summary>
        /// 调整大小
        /// </summary>
        /// <param name="size"></param>
        public void FreshSize(Size size)
        {
            // The tree is not docked, so it is resized by hand to match the control.
            this.Size = size;
            this.chatBarTreeView.Size = size;
        }

        /// <summary>
        /// The delegate repeats the method's signature, defaults included, so Invoke can call the
        /// method again on the UI thread with the same arguments.
        /// </summary>
        private delegate void AddbarNodeDeleg(ChatBarInfo info, bool isCreate = false);
        /// <summary>
        /// 增加聊吧节点
        /// </summary>
        /// <param name="info"></param>
        public void AddBarNodeDelegate(ChatBarInfo info, bool isCreate = false)
        {
            // Invoke re-runs this method on form1's thread and blocks the caller until it
            // finishes; the return keeps the body from running twice.
            if (form1.InvokeRequired)
            {
                form1.Invoke(new AddbarNodeDeleg(AddBarNodeDelegate), new object[] { info, isCreate });
                return;
            }
            // A bar without a face gets the default chat bar head image before its node is built
            // from the info.
            if (info.Face == null)
            {
                info.Face = Common_s.DEFAULT_CHATBAR_HEAD_IMG;
            }
            // AddNode ignores a BarId already in the tree, but the success dialog below still
            // shows whenever isCreate is true.
            AddNode(this.chatBarTreeView, info);
            //创建成功弹出框
            if (isCreate)
            {
                //关闭创建界面
                if (Common_s.IsFormExistByFormName("CreateRealTalkBarForm") != null)
                {
                    (Common_s.IsFormExistByFormName("CreateRealTalkBarForm") as ChatBar.CreateRealTalkBarForm).Close();
                }

                // For bar 1005 named Foo, the three pieces read "恭喜您聊吧创建成功！", "\n聊吧号码：1005" and
                // "\n\n聊吧名称：Foo"; the dialog's checkbox offers to invite friends at once.
                ArrayList mixList = new ArrayList();
                //添加msg
                ChatBarTipForm.MIXLABELINFO info2 = new ChatBarTipForm.MIXLABELINFO();
                info2.id = 0;
                info2.isLinkType = false;
                info2.text = "恭喜您聊吧创建成功！";

                ChatBarTipForm.MIXLABELINFO info3 = new ChatBarTipForm.MIXLABELINFO();
                info3.id = 0;
                info3.isLinkType = false;
                info3.text = "\n聊吧号码：" + info.BarId;

                ChatBarTipForm.MIXLABELINFO info4 = new ChatBarTipForm.MIXLABELINFO();
                info4.id = 0;
                info4.isLinkType = false;
                info4.text = "\n\n聊吧名称：" + info.BarName;

                mixList.Add(info2);
                mixList.Add(info3);
                mixList.Add(info4);
                ChatBarTipForm frm = new ChatBarTipForm(ChatBarTipForm.ChatBarTip_Type.TIP_WITHCHECKBOX, mixList, false);
                frm.SetCheckBoxText("立即邀请好友加入聊吧");
                frm.SetIsShowImage(true);
                frm.ShowDialog();
                // On confirm, CreateSuccDialogHandle opens the invite window, but only if the
                // checkbox was ticked.
                if (frm.IsConfirm)
                {
                    CreateSuccDialogHandle(frm, info.BarId);
                }
            }
        }

        private delegate void ModifyBarNodeDeleg(ChatBarInfo info, byte modifyMode = 0);
        /// <summary>
        /// 修改聊吧节点
        /// </summary>
        /// <param name="info"></param>
        public void ModifyBarNodeDelegate(ChatBarInfo info, byte modifyMode = 0)
        {
            if (this.InvokeRequired)
            {
                // Marshals onto this control's thread with the same info and mode, then returns so
                // the body runs only once.
                this.Invoke(new ModifyBarNodeDeleg(ModifyBarNodeDelegate), new object[] { info, modifyMode });
                return;
            }
            ModifyNode(this.chatBarTreeView, info, modifyMode);
        }

        /// <summary>
        /// 修改节点
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="info"></param>
        void ModifyNode(ChatBarTreeView tree, ChatBarInfo info, byte modifyMode = 0)
        {
            // Bars with an id of zero or less are rejected. Every root node is cast to
            // ChatBarTreeNode, so the tree must hold nothing else.
            if (tree == null || info == null || info.BarId <= 0)
                return;

            for (int i = 0; i < tree.Nodes.Count; i++)
            {
                ChatBarTreeNode node = (ChatBarTreeNode)tree.Nodes[i];
                ChatBarInfo barInfo = node.ChatBarInfo;
                if (barInfo.BarId == info.BarId)
                {
                    // modifyMode picks what is copied: 0 replaces the whole info, 1 copies the
                    // user's own settings (remarks and receive flags), and 2 copies the bar
                    // profile. Any other value changes nothing but still ends the scan at the
                    // matching node.
                    if (modifyMode == 0)
                    {
                        // If the node already has a non-blank CreatorName, it is written into the
                        // incoming info, overwriting what that carried, before the incoming info
                        // replaces the node's; an update without a creator name therefore never
                        // blanks it.
                        if (node.ChatBarInfo != null && !string.IsNullOrWhiteSpace(node.ChatBarInfo.CreatorName))
                        {
                            info.CreatorName = node.ChatBarInfo.CreatorName;
                        }
                        node.ChatBarInfo = info;
                    }
                    else if (modifyMode == 1)
                    {
                        //修改备注 这种修改还要改变图标的样式
                        if (node.ChatBarInfo.Remarks != info.Remarks)
                        {
                            node.ChatBarInfo.Remarks = info.Remarks;
                            node.ChangeChatBarName();
                        }
                        node.ChatBarInfo.IsReceiveMsg = info.IsReceiveMsg;
                        node.ChangeChatBarImage();

                        node.ChatBarInfo.IsReceivePictures = info.IsReceivePictures;
                        // The node object is kept and edited in place, so the tree is invalidated
                        // to repaint it.
                        tree.Invalidate();
                    }
                    else if (modifyMode == 2)
                    {
                        // Mode 2 copies only the profile fields into the node's existing info, so
                        // its members, remarks and receive flags stay as they were.
                        node.ChatBarInfo.BarName = info.BarName;
                        node.ChatBarInfo.FaceId = info.FaceId;
                        node.ChatBarInfo.Level = info.Level;
                        node.ChatBarInfo.Notice = info.Notice;
                        node.ChatBarInfo.About = info.About;
                        node.ChatBarInfo.Tags = info.Tags;
                        node.ChatBarInfo.VerityMode = info.VerityMode;
                        node.ChangeChatBarName();
                        tree.Invalidate();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 增加节点
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="info"></param>
        void AddNode(ChatBarTreeView tree, ChatBarInfo info)
        {
            if (tree == null || info == null)
                return;
            // A BarId already present is ignored. GetAllJoinedBar rebuilds a table of every node
            // on each call, so adding 100 bars one by one scans 0+1+…+99 = 4950 nodes in total.
            if (this.GetAllJoinedBar().ContainsKey(info.BarId))
                return;
            ChatBarTreeNode node = new ChatBarTreeNode(info);
            tree.Nodes.Add(node);
            tree.Invalidate();
        }

        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="barId"></param>
        void DelNode(ChatBarTreeView tree, int barId)
        {
            // Ids of zero or less are rejected. Only the first node with the BarId is removed, and
            // the method returns at once, so the index shift after RemoveAt never reaches the
            // loop.
            if (tree == null || barId <= 0)
                return;

            for (int i = 0; i < tree.Nodes.Count; i++)
            {
                ChatBarTreeNode node = (ChatBarTreeNode)tree.Nodes[i];
                if (node.ChatBarInfo.BarId == barId)
                {
                    tree.Nodes.RemoveAt(i);
                    return;
                }
            }
        }

        private delegate void DelbarNodeDeleg(int barid);
        /// <summary>
        /// 删除聊吧节点
        /// </summary>
        /// <param name="barid"></param>
        public void DelBarNodeDelegate(int barid)
        {
            if (this.InvokeRequired)
            {
                // Re-enters on this control's thread; the removal then runs only there.
                this.Invoke(new DelbarNodeDeleg(DelBarNodeDelegate), new object[] { barid });
                return;
            }
            DelNode(this.chatBarTreeView, barid);
        }

        private delegate void InviteSuccDeleg(int barId, ArrayList idList);
        /// <summary>
        /// 邀请成功后的聊吧处理
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="idList"></param>
        public void InviteSuccDelegate(int barId, ArrayList idList)
        {
            if (form1.InvokeRequired)
            {
                form1.Invoke(new InviteSuccDeleg(InviteSuccDelegate), new object[] { barId, idList });
                return;
            }
            // A bad bar id or an empty invite list does nothing. idList must hold boxed int
            // values, since each one is unboxed with (int).
            if (barId <= 0 || idList.Count == 0)
                return;
            for (int i = 0; i < chatBarTreeView.Nodes.Count; i++)
            {
                ChatBarTreeNode node = (ChatBarTreeNode)chatBarTreeView.Nodes[i];
                ChatBarInfo barInfo = node.ChatBarInfo;
                if (barId == barInfo.BarId)
                {
                    Hashtable mInfo = barInfo.Members;
                    // With an empty cache the invitees are not added one by one; a full
                    // member-list request is sent and the method stops.
                    if (mInfo.Count <= 0)
                    {
                        form1.sendPacketToChatServer.SendPacket_GetBarMembersList(barId);
                        return;
                    }
                    for (int j = 0; j < idList.Count; j++)
                    {
                        int memId = (int)idList[j];
                        // Known members are skipped. Each new one is built from form1's contact
                        // record, marked as not a stranger, added to the cache, and also shown in
                        // that bar's settings window if it is open.
                        if (!mInfo.Contains(memId))
                        {
                            ContactChatObj conObj = new ContactChatObj();
                            conObj = form1.GetContactInfoById(memId, false);
                            ChatBarMemberInfo member = new ChatBarMemberInfo();
                            member.BarId = barId;
                            member.UserId = memId;
                            member.PhoneNum = conObj.phoneNumber;
                            member.IsStranger = false;
                            member.NickName = conObj.NickName;
                            member.NameInPhone = conObj.NameInPhone;
                            member.HeadId = conObj.HeadId;
                            member.Mood = conObj.Mood;
                            mInfo.Add(memId, member);

                            string sName = "ChatBarSettingForm" + member.BarId;
                            if (Common_s.IsFormExistByFormName(sName) != null)
                            {
                                (Common_s.IsFormExistByFormName(sName) as ChatBarSettingForm).AddMemberNode(member);
                            }
                        }
                    }
                    // Bar ids are unique in the tree, so the scan stops at the first matching
                    // node.
                    break;
                }
            }
        }
        /// <summary>
        /// 屏蔽或接收聊吧消息处理
        /// </summary>
        /// <param name="info"></param>
        private void ShieldOrReceiveMsgHandle(ChatBarInfo info)
        {
            if (info == null || info.BarId <= 0)
                return;
            // Flags sent: receive off gives 0,0 whatever the picture setting; receive on with
            // pictures off gives 1,0; both on gives 1,1. After a toggle in shieldMsgItem_Click the
            // two flags are equal, so only 0,0 or 1,1 come from there.
            byte tag1 = (byte)1;
            byte tag2 = (byte)1;
            if (!info.IsReceiveMsg)//是否接收消息
            {
                tag1 = (byte)0;
                tag2 = (byte)0;
            }
            else
            {
                if (!info.IsReceivePictures)//放图是否 需要验证
                {
                    tag2 = (byte)0;
                }
            }
            // Remarks go out in the same packet as the flags on every call.
            form1.sendPacketToChatServer.SendPacket_UpdateBar_Member(info.BarId, Common_s.CurrUserId, info.Remarks, tag1, tag2);
        }

        /// <summary>
        /// 修改右键菜单
        /// </summary>
        /// <param name="node"></param>
        /// <param name="menu"></param>
        private void ModifyContextMenu(ChatBarTreeNode node, VallaZaContextMenu menu)
        {
            if (node == null || menu == null)
                return;
            // The item is found by the name "shieldMsgItem"; a menu without it is left as built.
            VallaZaToolStripMenuItem item = Common_s.GetCorrespondingMenuItem(menu, "shieldMsgItem");
            if (item == null)
                return;

            ChatBarInfo info = node.ChatBarInfo;
            // Text and icon follow the node's current setting each time a menu is prepared.
            if (info.IsReceiveMsg)
            {//需要接受消息
                item.Text = "屏蔽该聊吧消息";
                item.Image = TorraTixImage.getImage("\\image\\chatBar\\shield.png");
            }
            else
            {
                //不需要接受消息
                item.Text = "接收该聊吧消息";
                item.Image = TorraTixImage.getImage("\\image\\chat\\send_hock.png");
            }
        }

        /// <summary>
        /// 创建聊吧成功回调
        /// </summary>
        /// <param name="form"></param>
        /// <param name="barId"></param>
        private void CreateSuccDialogHandle(ChatBarTipForm form, int barId)
        {
            if (form == null || barId <= 0)
                return;
            // The invite window opens only when the success dialog's checkbox was ticked;
            // GetAllRegistedUser(false) supplies its candidates, and ShowDialog blocks until it
            // closes.
            if (form.GetCheckBoxIsChecked())
            {
                ChatBarInviteForm frm = new ChatBarInviteForm(form1.GetAllRegistedUser(false), barId);
                frm.ChatServer = form1.sendPacketToChatServer;
                frm.ShowDialog();
            }
        }

        private delegate void SetMemberlistByBarIdDelegate(int barid, Hashtable ht);
        /// <summary>
        /// 设置指定聊吧成员列表
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="ht"></param>
        public void SetMemberListByBarId(int barId, Hashtable ht)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetMemberlistByBarIdDelegate(SetMemberListByBarId), new object[] { barId, ht });
                return;
            }
            // An empty table is ignored, so Members keeps its old content. A bar whose list comes
            // back empty therefore still counts as not loaded, and later actions send the request
            // again.
            if (barId <= 0 || ht == null || ht.Count <= 0)
                return;
            for (int i = 0; i < this.chatBarTreeView.Nodes.Count; i++)
            {
                ChatBarTreeNode node = this.chatBarTreeView.Nodes[i] as ChatBarTreeNode;
                ChatBarInfo info = node.ChatBarInfo;
                if (info.BarId == barId)
                {
                    // The node keeps the Hashtable reference it was given, so later AddMemberToBar
                    // and DelMembers calls edit that same table.
                    info.Members = ht;
                    string barFormName = "ChatBarSettingForm" + barId;
                    // An open settings window for the bar receives the whole list, with mode 0
                    // passed to AddMembers.
                    if (Common_s.IsFormExistByFormName(barFormName) != null)
                    {
                        (Common_s.IsFormExistByFormName(barFormName) as ChatBarSettingForm).AddMembers(ht, 0);
                    }
                    // An open chat window for the bar receives the list and is then asked to
                    // request the members' statuses.
                    if ((form1.chatBarFormList[barId] as ChatBarForm) != null)
                    {
                        (form1.chatBarFormList[barId] as ChatBarForm).SetChatBarMembers(ht);
                        (form1.chatBarFormList[barId] as ChatBarForm).SendPacketToGetBarMembersStatus();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 添加聊吧成员
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="ht"></param>
        public void AddMemberToBar(int barId, Hashtable ht)
        {
            // Runs on the caller's thread, unlike the Invoke-wrapped methods; SomeOneJoinBarHandle
            // calls it on the UI thread. Keys already present are skipped, so a member reported
            // twice keeps its first value.
            if (barId <= 0 || ht == null || ht.Count <= 0)
                return;
            for (int i = 0; i < this.chatBarTreeView.Nodes.Count; i++)
            {
                ChatBarTreeNode node = this.chatBarTreeView.Nodes[i] as ChatBarTreeNode;
                ChatBarInfo info = node.ChatBarInfo;
                if (info.BarId == barId)
                {
                    foreach (DictionaryEntry de in ht)
                    {
                        if (!info.Members.ContainsKey(de.Key))
                        {
                            info.Members.Add(de.Key, de.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 删除聊吧成员
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="ht"></param>
        public void DelMembers(int barId, Hashtable ht)
        {
            if (barId <= 0 || ht == null || ht.Count <= 0)
                return;
            for (int i = 0; i < this.chatBarTreeView.Nodes.Count; i++)
            {
                ChatBarTreeNode node = this.chatBarTreeView.Nodes[i] as ChatBarTreeNode;
                ChatBarInfo info = node.ChatBarInfo;
                if (info.BarId == barId)
                {
                    // Removal goes by the keys of ht, and keys not in the cache are skipped. Each
                    // value is still cast to ChatBarMemberInfo, so ht must hold member objects.
                    foreach (DictionaryEntry de in ht)
                    {
                        ChatBarMemberInfo mInfo = (ChatBarMemberInfo)de.Value;
                        if (info.Members.ContainsKey(de.Key))
                        {
                            info.Members.Remove(de.Key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 聊吧被解散总控函数
        /// </summary>
        /// <param name="barId"></param>
        public void BarBeDismissedHandle(int barId, int creatorId, string creatorNickName)
        {
            // Bad ids are ignored, and when creatorId is the current user's id, no notice is shown
            // and the node stays through this path.
            if (barId <= 0 || creatorId == Common_s.CurrUserId)
                return;
            //更新聊吧列表
            ChatBarInfo barInfo = GetBarInfoByBarId(barId);
            // The bar's info is read before the node is deleted below, so its name can appear in
            // the notice; an unknown bar shows an empty name, as in "(1005)".
            ArrayList mixList = new ArrayList();

            ChatBarTipForm.MIXLABELINFO info1 = new ChatBarTipForm.MIXLABELINFO();
            info1.id = 0;
            info1.isLinkType = false;
            info1.text = "您所在的聊吧";
            ChatBarTipForm.MIXLABELINFO info2 = new ChatBarTipForm.MIXLABELINFO();
            // The pieces carry ids 0 to 4 in order, and the bar and the creator are link pieces.
            // For bar Foo 1005 and creator id 42, the notice reads 您所在的聊吧, Foo(1005), 已被, then the
            // creator's nickname with (42), then 解散.
            info2.id = 1;
            info2.isLinkType = true;
            string barName = "";
            if (barInfo != null)
            {
                barName = barInfo.BarName;
            }
            info2.text = barName + "(" + barId + ")";
            ChatBarTipForm.MIXLABELINFO info3 = new ChatBarTipForm.MIXLABELINFO();
            info3.id = 2;
            info3.isLinkType = false;
            info3.text = "已被";
            ChatBarTipForm.MIXLABELINFO info4 = new ChatBarTipForm.MIXLABELINFO();
            info4.id = 3;
            info4.isLinkType = true;
            info4.text = creatorNickName + "(" + creatorId + ")";

            ChatBarTipForm.MIXLABELINFO info5 = new ChatBarTipForm.MIXLABELINFO();
            info5.id = 4;
            info5.isLinkType = false;
            info5.text = "解散";

            mixList.Add(info1);
            mixList.Add(info2);
            mixList.Add(info3);
            mixList.Add(info4);
            mixList.Add(info5);
            ChatBarTipForm form = new ChatBarTipForm(ChatBarTipForm.ChatBarTip_Type.WARNING_COMMON, mixList, true);
            // The notice is modal, so the node and the chat window are removed only after the user
            // closes it.
            form.ShowDialog();

            // DelBarNodeDelegate marshals itself onto the UI thread; form1 then removes the bar's
            // chat window.
            DelBarNodeDelegate(barId);
            form1.DeleteChatBarFormByBarId(barId);
        }

        private delegate void SearchChatBarSuccHandleDelegate(int page, ArrayList list, int barSum = 0);
        /// <summary>
        /// 搜索聊吧成功
        /// </summary>
        /// <param name="page"></param>
        /// <param name="list"></param>
        /// <param name="barSum"></param>
        public void SearchChatBarSuccHandle(int page, ArrayList list, int barSum = 0)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SearchChatBarSuccHandleDelegate(SearchChatBarSuccHandle), new object[] { page, list, barSum });
                return;
            }
            // Results go only to an open search window, found by name; if it has been closed, they
            // are dropped.
            if (Common_s.IsFormExistByFormName("ChatBarSearchForm") != null)
            {
                (Common_s.IsFormExistByFormName("ChatBarSearchForm") as ChatBarSearchForm).AddBarToListView(page, list, barSum);
            }
        }

        private delegate void MakeFriendsReponeseResultHandleDelegate(int barId, byte isAgree, int beApplicatantsUserId, string beApplicatantsPhoneNum);
        /// <summary>
        /// 聊吧加好友反馈处理
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="isAgree"></param>
        /// <param name="beApplicatantsUserId"></param>
        /// <param name="beApplicatantsPhoneNum"></param>
        public void MakeFriendsReponeseResultHandle(int barId, byte isAgree, int beApplicatantsUserId, string beApplicatantsPhoneNum)
        {
            if (form1.InvokeRequired)
            {
                form1.Invoke(new MakeFriendsReponeseResultHandleDelegate(MakeFriendsReponeseResultHandle), new object[] { barId, isAgree, beApplicatantsUserId, beApplicatantsPhoneNum });
                return;
            }
            string str = "";
            // isAgree 1 means accepted, and any other value means declined. For user 42 accepting
            // with phone P, the text reads "42同意了您加其为联系人,其手机号码为 P". The message names the user by
            // id.
            if (isAgree == 1)
            {
                str += beApplicatantsUserId + "同意了您加其为联系人,其手机号码为 " + beApplicatantsPhoneNum;
            }
            else
            {
                str += beApplicatantsUserId + "不同意您加其为联系人。";
            }
            VallaZaExceptionTipForm frm = new VallaZaExceptionTipForm(str);
            frm.ShowDialog();
            //添加联系人
            if (isAgree == 1)
            {
                // After an accept, the nickname comes from the bar's member cache, or is empty if
                // the member isn't there, and prefills the add-contact window along with the
                // returned phone number.
                ChatBarMemberInfo mem = GetMemberInfoByMemberId(barId, beApplicatantsUserId);
                string nickName = "";
                if (mem != null)
                {
                    nickName = mem.NickName;
                }
                ShowAddConForm(beApplicatantsPhoneNum, nickName);
            }
        }

        /// <summary>
        /// 显示添加联系人窗口
        /// </summary>
        /// <param name="phoneNum"></param>
        /// <param name="name"></param>
        public void ShowAddConForm(string phoneNum, string name)
        {
            //查看是否窗口存在
            if (Common_s.IsFormExistByFormName("AddContactForm") != null)
            {
                // Only one add-contact window is kept, found by the name "AddContactForm" set
                // below. An open one is raised, flagged for chat bar use and activated, and the
                // new phone and name are not applied to it.
                Common_s.ShowWindow_InStyle((Common_s.IsFormExistByFormName("AddContactForm") as ModifyConForm_PermitRepeat).Handle, 1);
                (Common_s.IsFormExistByFormName("AddContactForm") as ModifyConForm_PermitRepeat).isAddContactForChatBar = true;
                (Common_s.IsFormExistByFormName("AddContactForm")).Activate();
                return;
            }
            // A new window gets a vCard holding the phone number as its only phone and the name as
            // its formatted name.
            VallaZaVcard.vCard din = new VallaZaVcard.vCard();
            VallaZaVcard.vCardPhone din1 = new VallaZaVcard.vCardPhone();
            din1.FullNumber = phoneNum;
            din.Phones.Add(din1);
            din.FormattedName = name;
            ModifyConForm_PermitRepeat addContactForm = new ModifyConForm_PermitRepeat(form1.sendPacketToMobileServer, din, 0, null, form1, true, false);
            // Setting Name is what lets the lookup above find this window on the next call.
            addContactForm.Name = "AddContactForm";//窗口名称
            addContactForm.isAddContactForChatBar = true;
            addContactForm.Show();
        }

        /// <summary>
        /// 根据成员ID获取成员信息
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="memId"></param>
        public ChatBarMemberInfo GetMemberInfoByMemberId(int barId, int memId)
        {
            if (barId <= 0 || memId <= 0)
                return null;
            // Finds the bar by a linear scan, then walks its members comparing UserId instead of
            // using the table key. Returns null for non-positive ids, an unknown bar or a missing
            // member.
            for (int i = 0; i < this.chatBarTreeView.Nodes.Count; i++)
            {
                ChatBarTreeNode node = (ChatBarTreeNode)this.chatBarTreeView.Nodes[i];
                ChatBarInfo info = node.ChatBarInfo;
                if (info.BarId == barId)
                {
                    Hashtable memList = new Hashtable();
                    memList = info.Members;
                    foreach (DictionaryEntry de in memList)
                    {
                        ChatBarMemberInfo memInfo = (ChatBarMemberInfo)de.Value;
                        if (memInfo.UserId == memId)
                        {
                            return memInfo;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 根据聊吧ID获取聊吧信息
        /// </summary>
        /// <param name="barId"></param>
        /// <returns></returns>
        public ChatBarInfo GetBarInfoByBarId(int barId)
        {
            if (barId <= 0)
                return null;
            // Returns the node's own ChatBarInfo object, so a caller that changes it changes what
            // the node holds.
            for (int i = 0; i < this.chatBarTreeView.Nodes.Count; i++)
            {
                ChatBarTreeNode node = (ChatBarTreeNode)this.chatBarTreeView.Nodes[i];
                ChatBarInfo info = node.ChatBarInfo;
                if (info.BarId == barId)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取所有已加入的聊吧
        /// </summary>
        /// <returns></returns>
        public Hashtable GetAllJoinedBar()
        {
            // Builds a new table from BarId to info on every call; if two nodes share a BarId, the
            // first in tree order is kept. The table is new, but its values are the nodes' own
            // info objects.
            Hashtable isBarExist = new Hashtable();
            for (int i = 0; i < chatBarTreeView.Nodes.Count; i++)
            {
                ChatBarTreeNode node = (ChatBarTreeNode)chatBarTreeView.Nodes[i];
                //判断聊吧是否存在,如果不存在则加入
                if (!isBarExist.ContainsKey(node.ChatBarInfo.BarId))
                    isBarExist.Add(node.ChatBarInfo.BarId, node.ChatBarInfo);
            }
            return isBarExist;
        }

        /// <summary>
        /// 离线处理
        /// </summary>
        public void OfflineHandle()
        {
            // Works on conMenu, the last node menu built; before any right-click on a node it
            // returns at once.
            if (conMenu == null)
                return;
            // Both menus have an item named "exitBarItem" (exit for members, dismiss for
            // creators), so one lookup covers either. The results are used without null checks, so
            // these names must match the ones the menu builders set.
            VallaZaToolStripMenuItem exitBarItem = Common_s.GetCorrespondingMenuItem(conMenu, "exitBarItem");
            VallaZaToolStripMenuItem chatItem = Common_s.GetCorrespondingMenuItem(conMenu, "chatItem");
            VallaZaToolStripMenuItem shieldMsgItem = Common_s.GetCorrespondingMenuItem(conMenu, "shieldMsgItem");
            VallaZaToolStripMenuItem modifyRemarksItem = Common_s.GetCorrespondingMenuItem(conMenu, "modifyRemarksItem");
            VallaZaToolStripMenuItem barSettingItem = Common_s.GetCorrespondingMenuItem(conMenu, "barSettingItem");

            // Only disables items: each right-click builds a new menu whose items start enabled,
            // so nothing needs to be re-enabled when back online. The view item is not touched and
            // stays usable offline.
            if (form1.onlineState == (int)Common_s.OnlineState.Offline)
            {
                exitBarItem.Enabled = false;
                chatItem.Enabled = false;
                shieldMsgItem.Enabled = false;
                modifyRemarksItem.Enabled = false;
                barSettingItem.Enabled = false;
            }
        }

        private delegate void SomeOneQuitBarOrKickHandleDelegate(int barId, int userId, string userName);
        /// <summary>
        /// 有人退出聊吧或被踢处理
        /// 1)更新聊吧成员表
        /// 2)更新聊吧列表
        /// 3)如果是群主则弹出提示
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="userId"></param>
        /// <param name="userName"></param>
        public void SomeOneQuitBarOrKickHandle(int barId, int userId, string userName)
        {
            if (form1.InvokeRequired)
            {
                form1.Invoke(new SomeOneQuitBarOrKickHandleDelegate(SomeOneQuitBarOrKickHandle), new object[] { barId, userId, userName });
                return;
            }
            //更新聊吧列表
            ChatBarInfo info = GetBarInfoByBarId(barId);
            if (info == null)
                return;
            // The departed user is wrapped in a one-entry table keyed by user id, the form
            // DelMembers takes.
            Hashtable memSet = new Hashtable();
            ChatBarMemberInfo memInfo = new ChatBarMemberInfo();
            memInfo.UserId = userId;
            memInfo.NickName = userName;
            memSet.Add(userId, memInfo);
            // With an empty cache the list is requested again instead of deleting; otherwise the
            // member is removed from the cache, the open settings window and the open chat window.
            if (info.Members.Count == 0)
            {
                form1.sendPacketToChatServer.SendPacket_GetBarMembersList(barId);
            }
            else
            {
                DelMembers(barId, memSet);
                string barFormName = "ChatBarSettingForm" + barId;
                if (Common_s.IsFormExistByFormName(barFormName) != null)
                {
                    (Common_s.IsFormExistByFormName(barFormName) as ChatBarSettingForm).DelMemberNodeByMemId(userId);
                }
                if (form1.chatBarFormList.Contains(barId))
                {
                    (form1.chatBarFormList[barId] as ChatBarForm).DeleteMemberNode(userId);
                }
            }
            // Only a creator sees this notice, shown modelessly with Show so it does not block;
            // for user Nick leaving bar Foo it reads "Nick已退出聊吧Foo".
            if (info.IsCreator)
            {
                VallaZaExceptionTipForm frm = new VallaZaExceptionTipForm(userName + "已退出聊吧" + info.BarName);
                frm.Show();
            }
        }

        private delegate void SomeOneJoinBarHandleDelegate(int barId, string userJson);
        /// <summary>
        /// 一些人加入聊吧
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="userJson"></param>
        public void SomeOneJoinBarHandle(int barId, string userJson)
        {
            if (form1.InvokeRequired)
            {
                form1.Invoke(new SomeOneJoinBarHandleDelegate(SomeOneJoinBarHandle), new object[] { barId, userJson });
                return;
            }
            // The outer catch discards every error, so malformed JSON, a missing key, or a
            // duplicate UserId in the array (Hashtable.Add throws) leaves the bar unchanged and
            // shows nothing.
            try
            {
                Hashtable memSet = new Hashtable();
                // Expects an object whose "GROUPMEMBER" array holds entries with UserId, Phone,
                // NickName, Heart, Birthday, Sex and SysHeadID; LitJson's explicit casts throw
                // when a value has another JSON type.
                JsonData data = JsonMapper.ToObject(userJson);
                JsonData jdata = data["GROUPMEMBER"];
                int userId = 0;
                string phoneNum = "";
                string nickName = "";
                string mood = "";
                string birtyDay = "";
                byte sex = 0;
                int headId = 0;
                ChatBarMemberInfo mInfo = new ChatBarMemberInfo();
                // The registered-user table is fetched once before the loop; its values are cast
                // to string for NameInPhone.
                Hashtable newHt = form1.GetAllRegistedUser(true);
                foreach (JsonData iNode in jdata)
                {
                    userId = (int)iNode["UserId"];
                    phoneNum = (string)iNode["Phone"];
                    nickName = (string)iNode["NickName"];
                    mood = (string)iNode["Heart"];
                    birtyDay = (string)iNode["Birthday"];
                    sex = (byte)(int)iNode["Sex"];
                    headId = (int)iNode["SysHeadID"];

                    mInfo = new ChatBarMemberInfo();
                    mInfo.BarId = barId;
                    mInfo.HeadId = headId;
                    mInfo.NickName = nickName;
                    mInfo.UserId = userId;
                    mInfo.Sex = sex;
                    mInfo.PhoneNum = phoneNum;
                    // PhoneNum is first set from the JSON, then replaced by form1's lookup for the
                    // same user id.
                    mInfo.PhoneNum = form1.GetPhoneNumByUserId(userId);
                    // Known users and the current user are marked as not strangers and given their
                    // stored name; for the current user missing from the table, the Hashtable
                    // indexer returns null, so NameInPhone is null. Other users keep
                    // ChatBarMemberInfo's default.
                    if (newHt.ContainsKey(userId) || userId == Common_s.CurrUserId)
                    {
                        mInfo.IsStranger = false;
                        mInfo.NameInPhone = (string)newHt[userId];
                    }

                    memSet.Add(userId, mInfo);
                }

                // After the loop, userId and mInfo still hold the last entry parsed, and both the
                // notice and the chat window update below use it.
                ChatBarInfo barInfo = GetBarInfoByBarId(barId);
                if (barInfo == null)
                    return;
                // Errors while building the notice are swallowed here, so the member update below
                // still runs.
                try
                {
                    if (barInfo.IsCreator)
                    {
                        // For a creator, one new member gives "Nick(42)已加入聊吧Foo(1005)", and three
                        // give "Nick(42)等3人已加入聊吧Foo(1005)", naming the last entry parsed. An empty
                        // array shows neither, since memSet is then empty.
                        if (memSet.Count == 1 && memSet.ContainsKey(userId))
                        {
                            ChatBarMemberInfo member = (ChatBarMemberInfo)memSet[userId];
                            VallaZaExceptionTipForm form = new VallaZaExceptionTipForm(member.NickName + "(" + member.UserId + ")已加入聊吧" + barInfo.BarName + "(" + barInfo.BarId + ")");
                            form.Show();
                        }
                        else if (memSet.Count > 1 && memSet.ContainsKey(userId))
                        {
                            ChatBarMemberInfo member = (ChatBarMemberInfo)memSet[userId];
                            VallaZaExceptionTipForm form = new VallaZaExceptionTipForm(member.NickName + "(" + member.UserId + ")等" + memSet.Count + "人已加入聊吧" + barInfo.BarName + "(" + barInfo.BarId + ")");
                            form.Show();
                        }
                    }
                }
                catch
                {
                }
                // With an empty cache the parsed members are not stored; a full list request is
                // sent instead.
                if (barInfo.Members.Count == 0)
                {
                    form1.sendPacketToChatServer.SendPacket_GetBarMembersList(barId);
                    return;
                }
                else
                {
                    // The whole set goes into the cache, skipping known ids, and every parsed
                    // member is passed to an open chat window.
                    AddMemberToBar(barId, memSet);
                    if (form1.chatBarFormList.Contains(barId))
                    {
                        foreach (DictionaryEntry de in memSet)
                        {
                            (form1.chatBarFormList[barId] as ChatBarForm).AddMemberNode((ChatBarMemberInfo)de.Value);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 设置节点的选中状态
        /// </summary>
        /// <param name="barId"></param>
        public void SetNodeFocus(int barId)
        {
            if (barId <= 0)
                return;
            for (int i = 0; i < this.chatBarTreeView.Nodes.Count; i++)
            {
                ChatBarTreeNode node = this.chatBarTreeView.Nodes[i] as ChatBarTreeNode;
                ChatBarInfo info = node.ChatBarInfo;
                if (info.BarId == barId)
                {
                    // Setting SelectedNode also raises BeforeSelect, whose handler in this class
                    // does nothing; the scan stops at the first node with the bar id.
                    this.chatBarTreeView.SelectedNode = node;
                    return;
                }
            }
        }

        private delegate void clearAllNodesDelegate();
        public void ClearAllNodes()
        {
            // Re-enters on this control's thread before touching the nodes.
            if (this.InvokeRequired)
            {
                this.Invoke(new clearAllNodesDelegate(ClearAllNodes));
                return;
            }
            if (chatBarTreeView != null)
            {
                chatBarTreeView.Nodes.Clear();
            }
            // Clearing also drops chatBarLogic, and nothing here creates a new one outside the
            // constructor.
            chatBarLogic = null;
        }

        public ChatBarLogic chatBarLogic = null;

        /// <summary>
        /// 节点比较器
        /// </summary>
        public class NodeSorter : IComparer
        {
            public int Compare(object x, object y)
            {
                // Both arguments are taken as ChatBarTreeNode with a non-null ChatBarInfo, so the
                // tree must hold only such nodes for sorting to work.
                ChatBarTreeNode tx = x as ChatBarTreeNode;
                ChatBarTreeNode ty = y as ChatBarTreeNode;
                // Created bars sort before joined ones, and within each group string.Compare
                // orders BarName by the current culture. Example: created "B", joined "A" and
                // created "A" end up as created A, created B, joined A.
                if (tx.ChatBarInfo.IsCreator && ty.ChatBarInfo.IsCreator)
                {
                    return string.Compare(tx.ChatBarInfo.BarName, ty.ChatBarInfo.BarName);
                }
                else if (tx.ChatBarInfo.IsCreator)
                {
                    return -1;
                }
                else if (ty.ChatBarInfo.IsCreator)
                {
                    return 1;
                }
                return string.Compare(tx.ChatBarInfo.BarName, ty.ChatBarInfo.BarName);
            }
        }
    }
}
