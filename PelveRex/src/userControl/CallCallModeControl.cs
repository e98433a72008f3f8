/*
 * Shows the phone's call records as a two-level tree, with one group node per contact or bare
 * number and one child per call, and turns mouse, key and context-menu actions on it into requests
 * to the phone sender and to the chat, invite, SMS and contact-editing windows. Within this
 * control, records enter only through threadAddCallLog and leave only through threadRemoveCallLog
 * or threadFreshInitTreeView. The delete actions here only send remove packets. Multi-selection
 * lives in checkedNodeList, fed by Ctrl-clicks and group check boxes, while groupNodesList holds
 * the records of the last right-clicked group. Most menu handlers act on the tree's SelectedNode,
 * so a right click selects its record before the menu appears.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using PelveRex.userControl;
using System.Collections;
using RealComVcard;
using MelsaRia.RealComControl.RealComContextMenu;

namespace PelveRex.userControl
{
    public partial class CallCallModeControl : UserControl
    {

        /// <summary>
        /// Point of the last click on the tree. The menu handlers pass it to
        /// GetNodeAt and go on only if some node lies there, then act on SelectedNode.
        /// </summary>
        System.Drawing.Point _mouseRightButtonClickLoc = new Point(0, 0);
        /// <summary>
        /// Most recent single-record menu from CreatRightBtnMenu. ContextMenuHandle finds its items
        /// by Name, so it reaches this last built menu even while a different menu is being shown.
        /// </summary>
        private RealComContextMenu _conMenu = null;
        /// <summary>
        /// Most recent multi-record menu. ContextMenuHandle also looks up its items by Name.
        /// </summary>
        private RealComContextMenu _conMenuOfManyItems = null;
        /// <summary>
        /// True between a Ctrl KeyDown and its KeyUp, and reset by a left click on a top-level
        /// node. While it is set, BeforeSelect cancels selection changes, so Ctrl-clicks build up
        /// checkedNodeList instead of moving the selection.
        /// </summary>
        private bool isCtrlKeyPress = false;
        /// <summary>
        /// CallBodyNode records marked by Ctrl-click or by checking their group box. They drive the
        /// many-items menu, the Delete key, bulk delete and bulk invite. Entries leave again
        /// through threadRemoveCallLog, through unchecking, or through a plain click on a record.
        /// </summary>
        private ArrayList checkedNodeList = new ArrayList();
        /// <summary>
        /// Filled with every record of the group last right-clicked. delByGroup_Click reads it and
        /// clears it after a confirmed delete.
        /// </summary>
        private ArrayList groupNodesList = new ArrayList();//存储选中的组

        /// <summary>
        /// Set only around the two SelectedNode assignments in the Ctrl-click path, so that
        /// BeforeSelect lets them through although isCtrlKeyPress would cancel them.
        /// </summary>
        private bool notCancelThisSelectHandlle = false;//是否取消这次选中操作
        private SendPacketToMobileServer _sendPacketToMobileServer;
        private SendPacketToChatServer _sendPacketToChatServer;
        /// <summary>
        /// Contact cards, scanned phone by phone in GetUniqueIdByPhoneNum and GetVCardByPhoneNum
        /// when the number map has no direct entry.
        /// </summary>
        private Hashtable _htvcard;
        private Hashtable _htMessages;
        /// <summary>
        /// Map from phone number to vCard. threadAddCallLog uses it to pick a record's group key
        /// and display name, and both lookup methods try it first.
        /// </summary>
        private Hashtable _htPhoneNumVcards;
        /// <summary>
        /// When true, each record node created afterwards gets its CallLog TYPE in CalleState.
        /// Nodes already in the tree are not updated when it changes.
        /// </summary>
        private bool _isAllCallLogs = false;
        /// <summary>
        /// Public so the owner can reach it. It is sized to the control in the constructor and in
        /// freshSize.
        /// </summary>
        public CallTreeView callCallTreeView = new CallTreeView();
        private Form1 _form1;
        /// <summary>
        /// Indexes, not nodes, of the groups that were open when freshExplan last found any open.
        /// They are used to reopen the same positions on the next call.
        /// </summary>
        private ArrayList _explanList = new ArrayList();
        /// <summary>
        /// Makes the first freshExplan call expand every group instead of toggling.
        /// </summary>
        private bool isfirstExplan = true;//是否第一次完全展开

        private Form _modifyConForm = null;
        /// <summary>
        /// Must be assigned before the "save as contact" item is used, because addContactItem_Click
        /// invokes it without a null check.
        /// </summary>
        private EventHandler _eventHandlerAddCon = null;

        #region 属性
        public bool IsAllCallLogs
        {
            get { return _isAllCallLogs; }
            set { _isAllCallLogs = value; }
        }

        public SendPacketToMobileServer SendPacketToMobileServer
        {
            get { return _sendPacketToMobileServer; }
            set { _sendPacketToMobileServer = value; }
        }

        /// <summary>
        /// Handler run by addContactItem_Click. When it runs, a fresh card holding the record's
        /// number has already been placed in Common_s.CurrConCard.
        /// </summary>
        public EventHandler EventHandlerAddCon
        {
            get { return _eventHandlerAddCon; }
            set { _eventHandlerAddCon = value; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Keeps references to the shared maps and senders, then builds the tree at the given size
        /// with 30-pixel rows and hooks its mouse, key and BeforeSelect events. The tree is added
        /// to Controls last, so every field is set before any of those events can fire.
        /// </summary>
        public CallCallModeControl(SendPacketToMobileServer sendPacketToMobileServer, SendPacketToChatServer sendPacketToChatServer
            , Hashtable htvcard, Hashtable htMessages, Hashtable htPhoneNumVcards, Size size, Form1 form1)
        {
            _form1 = form1;
            _htPhoneNumVcards = htPhoneNumVcards;
            _htMessages = htMessages;
            _sendPacketToChatServer = sendPacketToChatServer;
            _htvcard = htvcard;
            _sendPacketToMobileServer = sendPacketToMobileServer;

            InitializeComponent();
            // Double buffering plus a full repaint on resize, so that the tree's redraws do not
            // flicker.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);

            this.Size = size;
            callCallTreeView.Location = new Point(0, 0);
            callCallTreeView.ItemHeight = 30;
            callCallTreeView.Size = size;
            callCallTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(callCallTreeView_MouseClick);
            callCallTreeView.MouseDoubleClick += new MouseEventHandler(callCallTreeView_MouseDoubleClick);
            callCallTreeView.KeyDown += new KeyEventHandler(callCallTreeView_KeyDown);
            callCallTreeView.KeyUp += new KeyEventHandler(callCallTreeView_KeyUp);
            callCallTreeView.BeforeSelect += new TreeViewCancelEventHandler(callCallTreeView_BeforeSelect);
            this.Controls.Add(callCallTreeView);

        }
        #endregion

        #region 下级控件(树状控件)的相关动作
        /// <summary>
        /// Cancels every selection change while Ctrl is held, except the ones the Ctrl-click code
        /// makes itself with notCancelThisSelectHandlle set. The flag test comes second so that it
        /// overrides the cancel.
        /// </summary>
        private void callCallTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {

            if (isCtrlKeyPress)
            {
                e.Cancel = true;
            }
            if (notCancelThisSelectHandlle)
            {
                e.Cancel = false;
            }
        }
        /// <summary>
        /// Ends the Ctrl state begun in KeyDown. If focus leaves before the key is released, the
        /// flag stays set until a top-level left click clears it.
        /// </summary>
        private void callCallTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress = false;
            }
        }

        //碰见回车打开对话窗口
        private void callCallTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter opens the chat for the selected record's number exactly as the call log holds
            // it. ShowChatForm, used by double-click and the menu, removes a leading "+86" first.
            if (e.KeyCode == Keys.Return)
            {
                if (callCallTreeView.SelectedNode != null)
                {
                    if (callCallTreeView.SelectedNode is CallBodyNode)
                    {
                        CallBodyNode tempNode = callCallTreeView.SelectedNode as CallBodyNode;
                        _form1.openChatFormAction(tempNode.CallLogObj.ADR);
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                //删除键删除当前选中的通话记录
                if (callCallTreeView.SelectedNode != null)
                {
                    //如果有选中的，先删除掉选中的
                    if (checkedNodeList.Count > 0)
                    {
                        // When any records are checked, Delete removes all of them after one
                        // confirmation, whichever node is selected. Otherwise only a selected
                        // record node is removed, and a selected group node does nothing.
                        RealComConfirmForm checkedForm = new RealComConfirmForm("确定删除选中通话记录?");
                        checkedForm.ShowDialog();
                        if (checkedForm.isSelectedOK)
                        {
                            // Only remove requests are sent here. The nodes and their
                            // checkedNodeList entries are taken out in threadRemoveCallLog.
                            for (int j = 0; j < checkedNodeList.Count; j++)
                            {
                                CallBodyNode tempNode = (CallBodyNode)checkedNodeList[j];
                                RemoveCallLog(tempNode.CallLogObj.ID);
                            }
                        }
                    }
                    else
                    {

                        if (callCallTreeView.SelectedNode is CallBodyNode)
                        {
                            RealComConfirmForm delFileForm = new RealComConfirmForm("确定删除这条通话记录?");
                            delFileForm.ShowDialog();
                            if (delFileForm.isSelectedOK)
                            {
                                CallBodyNode tempNode = callCallTreeView.SelectedNode as CallBodyNode;
                                RemoveCallLog(tempNode.CallLogObj.ID);
                            }
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress = true;
            }
        }
        //删除一条通话记录
        private void RemoveCallLog(int id) {

            // Sends the id as a decimal string, so 42 becomes "42". The tree is not changed here.
            _sendPacketToMobileServer.sendRemoveCallLogPacket(id.ToString());
        }
        /// <summary>
        /// A right click picks and shows one of three menus. Any other button changes checks,
        /// selection or expansion. A right click on empty space does nothing.
        /// </summary>
        private void callCallTreeView_MouseClick(object sender,
                                           System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)//右键点击弹出菜单
            {
                Point boundsOfnodesClik = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = boundsOfnodesClik;
                TreeNode clickNode = callCallTreeView.GetNodeAt(boundsOfnodesClik);
                if (clickNode != null)
                {
                    //子节点
                    if (clickNode is CallBodyNode)
                    {
                        // The record is selected first because every single-record menu handler
                        // acts on SelectedNode, not on the click position.
                        callCallTreeView.SelectedNode = clickNode;
                        CallBodyNode clickNodeCall = callCallTreeView.SelectedNode as CallBodyNode;
                        CallRootNode rootNode = clickNodeCall.Parent as CallRootNode;
                        //如果点击的是一级菜单选中的分组或者其他的选中了
                        if (rootNode.IsChecked || checkedNodeList.Contains(clickNodeCall) && checkedNodeList.Count > 1)
                        {
                            _conMenuOfManyItems = CreateRightBtnMenu_ManyItems();
                            if (null != _conMenuOfManyItems)
                            {
                                // ContextMenuHandle reads _conMenuOfManyItems, so it has to run
                                // after that field is assigned.
                                ContextMenuHandle();
                                _conMenuOfManyItems.Show(sender as Control, e.Location);
                            }
                        }
                        else //否则取消原来多选，并且生成新的联系右键菜单
                        {
                            // Any other right click ends the multi-selection: Ctrl marks and group
                            // checks are cleared and the tree is repainted before the single menu
                            // is built.
                            for (int i = 0; i < checkedNodeList.Count; i++)
                            {
                                (checkedNodeList[i] as CallBodyNode).IsCTRLChrcked = false;
                                CallRootNode pNode1 = (checkedNodeList[i] as CallBodyNode).Parent as CallRootNode;//父节点
                                if (pNode1 != null && pNode1.IsChecked)
                                {
                                    pNode1.IsChecked = false;
                                }
                            }
                            checkedNodeList.Clear();//重新清空选择
                            callCallTreeView.Invalidate();
                            _conMenu = CreatRightBtnMenu(clickNodeCall);
                            if (null != _conMenu)
                            {
                                string num = clickNodeCall.CallLogObj.ADR;
                                // The item is found by the Name "inviteItem" given to it in
                                // CreatRightBtnMenu.
                                RealComToolStripMenuItem inviteItem = Common_s.
                                GetCorrespondingMenuItem(_conMenu, "inviteItem");//邀请菜单项
                                // A number that is not a phone number disables invite. A number in
                                // the contact map enables it only when it has no chat state or its
                                // state is unRegist. A phone number not in the map keeps the
                                // item as built. ContextMenuHandle runs after these rules, so
                                // without the phone link the item stays disabled.
                                if (!Common_s.CheckIsPhoneNum(num))
                                {
                                    inviteItem.Enabled = false;
                                }
                                else
                                {
                                    //如果在本地通讯录中
                                    if (_form1.HtPhoneNumVcards.Contains(num))
                                    {
                                        //获得存在本地的那个联系人, 显示当前在线状态
                                        ContactChatObj contact = (ContactChatObj)_form1.HtPhoneChatStateR[num];
                                        if (contact == null ||
                                            contact.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                        {
                                            inviteItem.Enabled = true;
                                        }
                                        else
                                        {
                                            inviteItem.Enabled = false;
                                        }
                                    }
                                }
                                ContextMenuHandle();
                                _conMenu.Show(sender as Control, e.Location);
                            }
                        }
                    }
                    else if (clickNode is CallRootNode)//点击的是分组
                    {
                        //取消原来被选中的节点
                        for (int i = 0; i < checkedNodeList.Count; i++)
                        {
                            // Right-clicking a group first drops every Ctrl mark and every group
                            // check belonging to the current selection.
                            CallBodyNode temp_node = (CallBodyNode)checkedNodeList[i];
                            CallRootNode pNode = (CallRootNode)temp_node.Parent;
                            if (pNode.IsChecked)
                            {
                                pNode.IsChecked = false;
                            }
                            (checkedNodeList[i] as CallBodyNode).IsCTRLChrcked = false;
                        }
                        // Both lists start empty, so the group menu acts on this group alone.
                        checkedNodeList.Clear();
                        groupNodesList.Clear();
                        callCallTreeView.Invalidate();
                        // groupNodesList is filled with this group's records after Show is called.
                        // delByGroup_Click returns without doing anything if the list is still
                        // empty.
                        conMenuOfPareNode = CreateRightBtnMenu_ParentNode();
                        conMenuOfPareNode.Show(sender as Control, e.Location);
                        CallRootNode rootNode = clickNode as CallRootNode;
                        for (int i = 0; i < rootNode.Nodes.Count; i++)
                        {
                            if (!groupNodesList.Contains(rootNode.Nodes[i] as CallBodyNode))
                            {
                                groupNodesList.Add(rootNode.Nodes[i] as CallBodyNode);
                            }

                        }

                    }
                }

            }
            else//左键点击
            {
                //设置存储右键的点击位置变量
                Point boundsOfnodesClik = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = boundsOfnodesClik;
                TreeNode clickNode = callCallTreeView.GetNodeAt(boundsOfnodesClik);
                if (null == clickNode)
                {
                    return;
                }

                // Top-level click: the Ctrl state is reset and the records of an unchecked group
                // leave the selection. Then a hit on the check box toggles the group, and a hit
                // anywhere else expands or collapses it.
                if (clickNode.Level == 0)//如果是根节点
                {
                    isCtrlKeyPress = false;
                    //如果是联系人分组节点
                    if (clickNode is CallRootNode) //在左键点击的情况下
                    {
                        //如果根节点没被选上,就取消根节点下的子节点选择
                        if (!(clickNode as CallRootNode).IsChecked)
                        {
                            // Matches are collected first and removed afterwards, because removing
                            // from checkedNodeList while indexing through it would skip entries.
                            ArrayList tempArrList = new ArrayList();
                            for (int i = 0; i < checkedNodeList.Count; i++)
                            {
                                CallBodyNode temp_node = (CallBodyNode)checkedNodeList[i];
                                CallRootNode pNode = (CallRootNode)temp_node.Parent;
                                if (pNode.Equals(clickNode))
                                {
                                    (checkedNodeList[i] as CallBodyNode).IsCTRLChrcked = false;
                                    tempArrList.Add(temp_node);
                                }
                            }
                            for (int i = 0; i < tempArrList.Count; i++)
                            {
                                checkedNodeList.Remove((CallBodyNode)tempArrList[i]);
                            }
                        }
                    }
                    // The hit test uses the row's Y and the tree's RowWidth. getCheckBoxP gives
                    // the exact rectangle.
                    if (getCheckBoxP(clickNode.Bounds, callCallTreeView.RowWidth)
                                     .Contains(e.X, e.Y))//碰到选中框
                    {

                        if (clickNode is CallRootNode)//点击了根节点选中框
                        {
                            //顺便选择所有节点
                            (clickNode as CallRootNode).IsChecked = (clickNode as CallRootNode).IsChecked ? false : true;
                            for (int i = 0; i < clickNode.Nodes.Count; i++)
                            {
                                (clickNode.Nodes[i] as CallBodyNode).IsCTRLChrcked =
                                    (clickNode as CallRootNode).IsChecked;
                                //如果被选择上
                                if ((clickNode as CallRootNode).IsChecked)
                                {
                                    checkedNodeList.Add(clickNode.Nodes[i] as CallBodyNode);
                                }
                                else if (!(clickNode as CallRootNode).IsChecked && checkedNodeList.Contains(clickNode.Nodes[i] as CallBodyNode))
                                {
                                    checkedNodeList.Remove(clickNode.Nodes[i] as CallBodyNode);
                                }
                            }
                            callCallTreeView.Invalidate();
                            //展开节点
                            if ((clickNode as CallRootNode).IsChecked)
                            {
                                // A group that becomes checked is expanded, so its marked records
                                // are visible.
                                clickNode.Expand();
                            }
                        }
                    }
                    else
                    {
                        clickNode.Toggle();//展开和合拢
                    }
                }
                else //如果是子节点
                {
                    // On a record row, a box hit flips IsChecked only. It changes neither
                    // checkedNodeList nor IsCTRLChrcked.
                    if (getCheckBoxP(clickNode.Bounds, callCallTreeView.RowWidth)
                        .Contains(e.X, e.Y))//碰到选中框
                    {
                        if (clickNode is CallBodyNode)//点击了子节点选中框
                        {
                            (clickNode as CallBodyNode).IsChecked = (clickNode as CallBodyNode).IsChecked ? false : true;
                        }
                        callCallTreeView.Invalidate();
                    }
                    else
                    {
                        if (clickNode is CallBodyNode)//点击的子节点
                        {
                            //取消所在分组的选中
                            if (((clickNode as CallBodyNode).Parent as CallRootNode).IsChecked)
                            {
                                ((clickNode as CallBodyNode).Parent as CallRootNode).IsChecked = false;
                            }

                            //当前是CTRL点击
                            if (isCtrlKeyPress)
                            {
                                //选中上一个点击的同一个分组的选择
                                if (callCallTreeView.SelectedNode is CallBodyNode)
                                {
                                    // On a Ctrl-click, the record selected before also joins the
                                    // selection. Selecting A and then Ctrl-clicking B marks both A
                                    // and B.
                                    if (!((callCallTreeView.SelectedNode as CallBodyNode) == (clickNode as CallBodyNode)))
                                    {
                                        (callCallTreeView.SelectedNode as CallBodyNode).IsCTRLChrcked = true;
                                        if (!checkedNodeList.Contains((callCallTreeView.SelectedNode as CallBodyNode)))
                                        {
                                            checkedNodeList.Add((callCallTreeView.SelectedNode as CallBodyNode));
                                        }
                                    }
                                }
                                //选中当前联系人节点
                                (clickNode as CallBodyNode).IsCTRLChrcked = (clickNode as CallBodyNode).IsCTRLChrcked ? false : true;
                                // The clicked record's mark has just flipped. A marked record is
                                // added and becomes the selected node. An unmarked record is
                                // removed, and the selection moves to the first remaining entry.
                                if ((clickNode as CallBodyNode).IsCTRLChrcked)
                                {
                                    if (!checkedNodeList.Contains(clickNode as CallBodyNode))
                                    {
                                        checkedNodeList.Add(clickNode);
                                    }
                                    // Raised so that BeforeSelect, which cancels while Ctrl is
                                    // down, lets this assignment through. It is lowered right
                                    // after, so user selections stay blocked.
                                    notCancelThisSelectHandlle = true;
                                    callCallTreeView.SelectedNode = clickNode as CallBodyNode;//自动选中到当前选择的那个手动选择的节点
                                    notCancelThisSelectHandlle = false;
                                }
                                //取消选中当前联系人节点
                                else
                                {
                                    checkedNodeList.Remove(clickNode);
                                    if (checkedNodeList.Count != 0)
                                    {
                                        notCancelThisSelectHandlle = true;
                                        callCallTreeView.SelectedNode = checkedNodeList[0] as CallBodyNode;//自动选中到第一个节点
                                        notCancelThisSelectHandlle = false;
                                    }
                                }
                            }
                            else
                            {
                                // A click without Ctrl drops the whole multi-selection and all
                                // group checks. The clicked record is then selected by the
                                // TreeView's own click handling, since BeforeSelect no longer
                                // cancels.
                                CallRootNode pNode = (CallRootNode)clickNode.Parent;
                                for (int i = 0; i < checkedNodeList.Count; i++)
                                {
                                    CallBodyNode temp_node = (CallBodyNode)checkedNodeList[i];
                                    CallRootNode pNode1 = (CallRootNode)temp_node.Parent;
                                    if (pNode1.IsChecked)
                                    {
                                        pNode1.IsChecked = false;
                                    }
                                    (checkedNodeList[i] as CallBodyNode).IsCTRLChrcked = false;

                                }
                                checkedNodeList.Clear();
                            }
                        }
                        callCallTreeView.Invalidate();
                    }
                }
            }




        }

        //双击之后弹出窗口
        private void callCallTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking a record opens its chat window. Group rows are ignored.
            Point clickPoint = new Point(e.X, e.Y);//存储左键的点击位置
            TreeNode clickNode = callCallTreeView.GetNodeAt(clickPoint);
            if (null != clickNode)
            {
                //如果是叶节点
                if (clickNode is CallBodyNode)
                {

                    CallBodyNode node1 = (CallBodyNode)clickNode;
                    ShowChatForm(node1);
                }

            }
        }

        //由子节点生成的右键菜单（单联系人）
        public RealComContextMenu CreatRightBtnMenu(CallBodyNode node)
        {
            
                //聊天
                RealComToolStripMenuItem chatMenuItem = new RealComToolStripMenuItem();
                // A fresh single-record menu is built on every call. The Name values set below are
                // the keys that ContextMenuHandle and the right-click handler use to find items
                // again, so renaming one breaks those lookups.
                chatMenuItem.Text = "瑞聊会话";
                chatMenuItem.Image = CloudRealImage.getImage("image//contact/chat.png");
                chatMenuItem.Name = "chatItem";
                //给出呼叫电话op
                RealComToolStripMenuItem makeCallItem = new RealComToolStripMenuItem();
                makeCallItem.Text = "呼叫";
                makeCallItem.Image = CloudRealImage.getImage("image//contact/makeCall.PNG");
                makeCallItem.Name = "makeCallItem";
                //邀请
                RealComToolStripMenuItem inviteItem1 = new RealComToolStripMenuItem();
                inviteItem1.Text = "邀请加入瑞聊";
                inviteItem1.Name = "inviteItem";
                inviteItem1.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");

                //查看详细资料菜单项
                RealComToolStripMenuItem viewConInfoItem = new RealComToolStripMenuItem();
                viewConInfoItem.Text = "查看联系人资料";
                viewConInfoItem.Image = CloudRealImage.getImage("image//contact/openUserImage.png");
                viewConInfoItem.Name = "viewConInfoItem";

                //添加联系人到本地电话簿菜单项
                RealComToolStripMenuItem addContactItem = new RealComToolStripMenuItem();
                addContactItem.Text = "存为联系人";
                addContactItem.Image = CloudRealImage.getImage("image//contact/addCon.png");
                addContactItem.Name = "addContactItem";
                //添加到已有联系人
                RealComToolStripMenuItem addToExistContactItem = new RealComToolStripMenuItem();
                addToExistContactItem.Text = "添加到已有联系人";
                addToExistContactItem.Name = "addToExistContactItem";
                //给出发短信op
                RealComToolStripMenuItem sendSmsItem = new RealComToolStripMenuItem();
                sendSmsItem.Text = "发送短信";
                sendSmsItem.Image = CloudRealImage.getImage("image//contact/openSendMessageImage.png");
                sendSmsItem.Name = "sendSmsItem";

                //删除这条通话记录菜单项
                RealComToolStripMenuItem delThisItem = new RealComToolStripMenuItem();
                delThisItem.Text = "删除这条通话记录";
                delThisItem.Image = CloudRealImage.getImage("image//callLog/delThisCallLog.png");
                delThisItem.Name = "delThisItem";

                // The clear item names the folder currently shown in _form1. For an id without a
                // title the text is only "清空".
                string title = GetCurrFloaderName(_form1.CurrShowPanel_CallLog);
                RealComToolStripMenuItem clearItem = new RealComToolStripMenuItem();
                clearItem.Text = "清空" + title;
                clearItem.Image = CloudRealImage.getImage("image//callLog/delAllCallLog.png");
                clearItem.Name = "clearItem";

                RealComToolStripSeparator separate1 = new RealComToolStripSeparator();
                RealComToolStripSeparator separate2 = new RealComToolStripSeparator();
                RealComToolStripSeparator separate3 = new RealComToolStripSeparator();
                RealComToolStripSeparator separate4 = new RealComToolStripSeparator();

                //申明菜单所调用的方法
                chatMenuItem.Click += chatItem_Click;
                makeCallItem.Click += makeCallItem_Click;
                inviteItem1.Click += inviteItem_Click;
                viewConInfoItem.Click += viewConInfoItem_Click;
                addContactItem.Click += addContactItem_Click;
                addToExistContactItem.Click += addToExistContactItem_Click;
                sendSmsItem.Click += sendSmsItem_Click;
                delThisItem.Click += delThisItem_Click;
                clearItem.Click += clearItem_Click;

                //向菜单添加菜单项
                RealComContextMenu conMenu1 = new RealComContextMenu();
                conMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{
                    chatMenuItem, separate4,
                    sendSmsItem,
                    makeCallItem,
                    separate1,
                    viewConInfoItem,addContactItem,addToExistContactItem,
                    separate2,delThisItem,clearItem,
                    separate3,
                    inviteItem1
                 });
                // When a record is given, a number already in the contact map can be viewed but
                // not added, and any other number can be added but not viewed. A null node leaves
                // all these items enabled.
                if (null != node)
                {
                    string num = node.CallLogObj.ADR;
                    //如果本地通讯录存在这人
                    if (IsExistInContactBook(num))
                    {
                        addContactItem.Enabled = false;
                        addToExistContactItem.Enabled = false;
                    }
                    else
                    {
                        viewConInfoItem.Enabled = false;
                    }
                }
                return conMenu1;
            
        }

        //右键菜单操作多个(选中的通话记录）
        private RealComContextMenu CreateRightBtnMenu_ManyItems()
        {
            // Both actions work on checkedNodeList. The invite item shares inviteItem_Click with
            // the single-record menu.
            RealComContextMenu conMenuManyItem = new RealComContextMenu();
            //右键菜单之删除选中通话记录
            RealComToolStripMenuItem delCheckedMenuItem = new RealComToolStripMenuItem();
            delCheckedMenuItem.Text = "删除选中的通话记录";
            delCheckedMenuItem.Image = CloudRealImage.getImage("image//callLog/delThisCallLog.png");
            delCheckedMenuItem.Click += delCheckedItem_Click;
            delCheckedMenuItem.Name = "delCheckedItem";
            //给出邀请多个联系人菜单项
            RealComToolStripMenuItem inviteCheckedMenuItem = new RealComToolStripMenuItem();
            inviteCheckedMenuItem.Text = "邀请加入瑞聊";
            inviteCheckedMenuItem.Name = "InviteCheckedItem";
            inviteCheckedMenuItem.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");
            inviteCheckedMenuItem.Click += inviteItem_Click;

            conMenuManyItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                delCheckedMenuItem,
                inviteCheckedMenuItem
                });

            return conMenuManyItem;
        }

        //右键 分组节点菜单
        private RealComContextMenu CreateRightBtnMenu_ParentNode()
        {
            RealComContextMenu conMenu = new RealComContextMenu();
            RealComToolStripMenuItem delItemByGroup = new RealComToolStripMenuItem();
            delItemByGroup.Text = "删除该组记录";
            // This item reuses the Name "delCheckedItem", but ContextMenuHandle searches only
            // _conMenuOfManyItems, so this menu's item is never disabled there.
            delItemByGroup.Name = "delCheckedItem";
            delItemByGroup.Image = CloudRealImage.getImage("image//callLog/delThisCallLog.png");
            delItemByGroup.Click += delByGroup_Click;

            conMenu.Items.Add(delItemByGroup);
            return conMenu;
        }

        //右键菜单之删除该组通话记录
        private void delByGroup_Click(object sender, EventArgs e)
        {
            // A missing or empty group list returns before the confirm dialog is shown.
            if (null == groupNodesList || groupNodesList.Count <= 0)
            {
                return;
            }
            RealComConfirmForm delChechedForm = new RealComConfirmForm
                ("确定删除该组记录?");
            delChechedForm.ShowDialog();
            //删除其组下的所有记录
            if (delChechedForm.isSelectedOK)
            {
                // One remove packet is sent per record. The list is cleared only after a confirmed
                // delete, so a cancel leaves it filled.
                for (int i = 0; i < groupNodesList.Count; i++)
                {
                    CallBodyNode node = (CallBodyNode)groupNodesList[i];
                    _sendPacketToMobileServer.sendRemoveCallLogPacket(node.CallLogObj.ID.ToString());
                }
                groupNodesList.Clear();
            }
        }
        //右键菜单之删除选中通话记录
        private void delCheckedItem_Click(object sender, EventArgs e)
        {
            // Every checked record is deleted after confirmation. checkedNodeList itself shrinks
            // entry by entry as threadRemoveCallLog handles each id.
            RealComConfirmForm delChechedForm = new RealComConfirmForm
                ("确认删除所有选中的通话记录?");
            delChechedForm.ShowDialog();
            //删除所有选中的记录
            if (delChechedForm.isSelectedOK)
            {
                for (int i = 0; i < checkedNodeList.Count; i++)
                {
                    CallBodyNode node = (CallBodyNode)checkedNodeList[i];
                    _sendPacketToMobileServer.sendRemoveCallLogPacket(node.CallLogObj.ID.ToString());
                }
            }
        }
        //发起聊天点击
        private void chatItem_Click(object sender, EventArgs e)
        {
            // The node under the stored point only gates the action. The record actually used is
            // SelectedNode, which the right click set.
            Point clickPoint = _mouseRightButtonClickLoc;
            TreeNode clickNode = callCallTreeView.GetNodeAt(clickPoint);
            if (null != clickNode)
            {
                //如果是叶节点
                if (callCallTreeView.SelectedNode is CallBodyNode)
                {
                    CallBodyNode node = callCallTreeView.SelectedNode as CallBodyNode;
                    ShowChatForm(node);
                }

            }
        }
        //当右键菜单选中联系人节点时触发的拨打事件点击
        private void makeCallItem_Click(object sender, EventArgs e)
        {
            // Same gate as chatItem_Click.
            Point clickPoint = _mouseRightButtonClickLoc;
            TreeNode clickNode = callCallTreeView.GetNodeAt(clickPoint);
            if (null != clickNode)
            {
                //如果是叶节点
                if (callCallTreeView.SelectedNode is CallBodyNode)
                {
                    CallBodyNode node = callCallTreeView.SelectedNode as CallBodyNode;
                    // An empty number stops without a message, and a number that does not parse
                    // shows an error. Only a non-blank parsed number is sent for dialing, and the
                    // prompt appears only when sending returns true.
                    if (node.CallLogObj.ADR.Length == 0)
                    {
                        return;
                    }

                    string cNum = Common_s.parsePhoneNumFromString(node.CallLogObj.ADR);
                    if (string.IsNullOrWhiteSpace(cNum))
                    {
                        RealComExceptionTipForm ettForm = new RealComExceptionTipForm("号码格式不正确，无法拨号");
                        ettForm.ShowDialog();
                        return;
                    }
                    if (_form1.sendPacketToMobileServer.sendCall_androidPacket(cNum))
                    {
                        _form1.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
                    }
                }
            }
        }
        //邀请用户
        private void inviteItem_Click(object sender, EventArgs e)
        {
            // One invite window per number: an open window named "InviteForm_" plus the number is
            // brought forward instead of opening a second one.
            Point clickPoint = _mouseRightButtonClickLoc;
            TreeNode clickNode = callCallTreeView.GetNodeAt(clickPoint);
            if (null != clickNode)
            {
                //如果是叶节点
                if (callCallTreeView.SelectedNode is CallBodyNode)
                {
                    CallBodyNode node = callCallTreeView.SelectedNode as CallBodyNode;
                    SMSMessage sms = new SMSMessage();
                    sms.ADR = node.CallLogObj.ADR;
                    sms.FN = node.CallLogObj.FN;
                    string formName = "InviteForm_" + sms.ADR;
                    Form iForm = Common_s.IsFormExistByFormName(formName);
                    if (null != iForm)
                    {
                        InviteForm inviteForm = (InviteForm)iForm;
                        inviteForm.Activate();
                        Common_s.ShowWindow_InStyle(inviteForm.Handle, 1);
                    }
                    else
                    {
                        // With two or more checked records, the window gets all of them as cards
                        // and states. It is still named after the selected record's number, for
                        // example "InviteForm_123".
                        bool isCheckMoreThanOne = checkedNodeList.Count > 1;
                        //如果是一个
                        if (!isCheckMoreThanOne)
                        {
                            InviteForm chat = new InviteForm(_sendPacketToMobileServer, sms);
                            chat.Show();
                            chat.Name = formName;
                        }
                        else
                        {
                            //聊天项目中的邀请好友动作
                            InviteForm chat = new InviteForm(_sendPacketToMobileServer,
                                GetCheckedContactsCard(), GetCheckedContactsStatus());
                            chat.Show();
                            chat.Name = formName;
                        }
                    }
                }

            }
        }
        //将被选中的联系人节点的bodyNode转换为Vcard保存
        private System.Collections.Hashtable GetCheckedContactsCard()
        {
            // Returns null when nothing is checked. A known number maps to its stored vCard keyed
            // by UniqueId, so two records of one contact give one entry. An unknown number gets a
            // new card whose id is "tel:" plus the number, so two records of one number give one
            // entry and no contact's numeric id is taken. InviteForm reads the id after the last
            // '#' of "name#id", so the id itself holds no '#'.
            if (null == checkedNodeList || checkedNodeList.Count <= 0)
            {
                return null;
            }
            System.Collections.Hashtable vcards = new System.Collections.Hashtable();
            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                CallBodyNode node = checkedNodeList[i] as CallBodyNode;
                string phoneNum = node.CallLogObj.ADR;
                if (_form1.HtPhoneNumVcards.Contains(phoneNum))
                {
                    vCard temp_Vcard = _form1.HtPhoneNumVcards[phoneNum] as vCard;
                    if (!vcards.Contains(temp_Vcard.UniqueId))
                    {
                        vcards.Add(temp_Vcard.UniqueId, temp_Vcard);
                    }
                }
                else
                {
                    //生成一个APhone chat中不存在的Vcard
                    vCard temp_Vcard = new vCard();
                    temp_Vcard.FormattedName = node.CallLogObj.FN;
                    temp_Vcard.Phones.Add(new vCardPhone(node.CallLogObj.ADR));
                    //生成一个唯一的ID                                      
                    temp_Vcard.UniqueId = "tel:" + phoneNum;
                    if (!vcards.Contains(temp_Vcard.UniqueId))
                    {
                        vcards.Add(temp_Vcard.UniqueId, temp_Vcard);
                    }
                }
            }
            return vcards;
        }
        //获取被选中联系人节点对应的在线状态信息
        private System.Collections.Hashtable GetCheckedContactsStatus()
        {
            // Keyed by number, with the first record winning. An unknown number gets a placeholder
            // state of unRegist carrying the call-log name, matching the placeholder cards of
            // GetCheckedContactsCard.
            if (null == checkedNodeList || checkedNodeList.Count <= 0)
            {
                return null;
            }
            System.Collections.Hashtable statusArray = new System.Collections.Hashtable();
            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                CallBodyNode node = checkedNodeList[i] as CallBodyNode;
                if (_form1.HtPhoneChatStateR.Contains(node.CallLogObj.ADR))
                {
                    if (!statusArray.Contains(node.CallLogObj.ADR))
                    {
                        //根据手机获取状态信息
                        statusArray.Add(node.CallLogObj.ADR, _form1.HtPhoneChatStateR[node.CallLogObj.ADR] as ContactChatObj);
                    }
                }
                else
                {
                    //生成一个APhone chat中不存在的ContactChatObj
                    ContactChatObj obj = new ContactChatObj();
                    obj.NameInPhone = node.CallLogObj.FN;
                    obj.onlineState = ContactChatObj.OnlineState.unRegist;
                    obj.phoneNumber = node.CallLogObj.ADR;
                    if (!statusArray.Contains(obj.phoneNumber))
                    {
                        statusArray.Add(obj.phoneNumber, obj);
                    }
                }
            }
            return statusArray;
        }
        //查看联系人资料
        private void viewConInfoItem_Click(object sender, EventArgs e)
        {
            if (null == _form1)
            {
                return;
            }
            // viewCard is replaced by GetVCardByPhoneNum's result, which is null for an unknown
            // number. CreatRightBtnMenu enables this item only for numbers found in the contact
            // map.
            vCard viewCard = new vCard();
            Point clickPoint = _mouseRightButtonClickLoc;
            TreeNode clickNode = callCallTreeView.GetNodeAt(clickPoint);

            string phoneNum = "";
            //如果是叶节点
            if (callCallTreeView.SelectedNode is CallBodyNode)
            {
                CallBodyNode node = callCallTreeView.SelectedNode as CallBodyNode;
                phoneNum = node.CallLogObj.ADR;

                viewCard = GetVCardByPhoneNum(phoneNum);
            }

            //获取该好友的详细资料信息
            ContactChatObj cco = (ContactChatObj)_form1.HtPhoneChatStateR[phoneNum];
            if (null != cco)
            {
                cco = _form1.GetContactInfoById(cco.userID, false);
            }

            // One editor per card: a window named "ModifyConForm" plus the UniqueId is brought
            // forward if it is already open.
            string formName = "ModifyConForm" + viewCard.UniqueId;
            Form iForm = Common_s.IsFormExistByFormName(formName);
            if (null != iForm)
            {
                Common_s.ShowWindow_InStyle(iForm.Handle, 1);

                iForm.Activate();
            }
            else
            {
                ModifyConForm_PermitRepeat modifyConPm = new ModifyConForm_PermitRepeat(_sendPacketToMobileServer,
                viewCard, 1,null,null,true,false);
                modifyConPm.ContactServerInfo = cco;
                modifyConPm.Show();
            }

        }



        //添加为联系人菜单项
        private void addContactItem_Click(object sender, EventArgs e)
        {
            if (null == _form1)
            {
                return;
            }

            // The selected record's number becomes a Cell phone on a blank card.
            CallBodyNode temp_Node_Call = callCallTreeView.SelectedNode as CallBodyNode;
            string temp_Phone = temp_Node_Call.CallLogObj.ADR;
            //临时显示一个编辑联系人界面给用户
            vCard card1 = new vCard();
            vCardPhone phone = new vCardPhone(temp_Phone, vCardPhoneTypes.Cell);
            card1.Phones.Add(phone);
            //清空app存储的上次的数据
            Common_s.CurrConCard.Phones.Clear();
            Common_s.CurrConCard = card1;
            
            _eventHandlerAddCon.Invoke(sender, e);
        }

        //添加到已有联系人
        private void addToExistContactItem_Click(object sender, EventArgs e)
        {
            //获得当前打开的窗体
            Form selectSingleForm = Common_s.IsFormExistByFormName("SelectSingleContactForm");
            // Only one picker at a time: an existing "SelectSingleContactForm" is brought forward
            // instead.
            if (null != selectSingleForm)
            {
                Common_s.ShowWindow_InStyle(selectSingleForm.Handle, 1);
                selectSingleForm.Activate();
                return;
            }
            // The picker is modal. The chosen contact comes back through
            // selectForm_SelectContactEventHandler.
            SelectSingleContactForm addToExistForm = new SelectSingleContactForm(_form1.GetAllContactsVcard(),_form1);
            addToExistForm.SelectContactEventHandler += new SelectSingleContactForm.selectContactEventDelegate(selectForm_SelectContactEventHandler);
            addToExistForm.ShowDialog();
        }

        /// <summary>
        /// When asked to re-read, looks in _form1.HtVcards for a card with the same UniqueId and
        /// otherwise falls back to the passed card. The test sits inside the phone loop, so only
        /// cards with at least one phone can match. If an editor for the card is already open, it
        /// is only brought forward and no number is added.
        /// </summary>
        private void selectForm_SelectContactEventHandler(vCard card, ContactChatObj cco, Image imgHead, bool isNeedRegetVCard = false)
        {
            vCard tempVCard = null;
            if (isNeedRegetVCard)
            {
                bool isNeedBreak = false;
                foreach (DictionaryEntry item in _form1.HtVcards)
                {
                    vCard vcard = item.Value as vCard;
                    foreach (vCardPhone phone in vcard.Phones)
                    {
                        if (card.UniqueId == vcard.UniqueId)
                        {
                            tempVCard = vcard;
                            isNeedBreak = true;
                            break;
                        }
                    }
                    if (isNeedBreak)
                    {
                        break;
                    }

                }
            }
            if (null == tempVCard)
            {
                tempVCard = card;
            }
            string formName1 = "ModifyConForm" + card.UniqueId;
            Form iForm_ = Common_s.IsFormExistByFormName(formName1);
            if (null != iForm_)
            {
                Common_s.ShowWindow_InStyle(iForm_.Handle, 1);
                iForm_.Activate();
            }
            else
            {
                CallBodyNode temp_Node_Call = callCallTreeView.SelectedNode as CallBodyNode;
                string temp_Phone = temp_Node_Call.CallLogObj.ADR;
                // The number is added to the card object itself, not to a copy, so the map entry
                // or the picker's card gains it.
                tempVCard.Phones.Add(new vCardPhone(temp_Phone, vCardPhoneTypes.Cell));
                ModifyConForm_PermitRepeat modifyConForm_PermitRepeat = new ModifyConForm_PermitRepeat(_sendPacketToMobileServer, tempVCard, 1, imgHead, null, true,true);
                modifyConForm_PermitRepeat.ContactServerInfo = cco;
                modifyConForm_PermitRepeat.Show();
            }
        }

        //选择当前的联系人号码通过系统短信发送短信
        private void sendSmsItem_Click(object sender, EventArgs e)
        {
            Point clickPoint = _mouseRightButtonClickLoc;
            TreeNode clickNode = callCallTreeView.GetNodeAt(clickPoint);
            if (null != clickNode)
            {
                //如果是叶节点
                if (callCallTreeView.SelectedNode is CallBodyNode)
                {
                    CallBodyNode node = callCallTreeView.SelectedNode as CallBodyNode;
                    Hashtable hTable = new Hashtable();
                    // The send window shows the contact's FormattedName when the number is in the
                    // map, and the number itself otherwise.
                    string num_name = node.CallLogObj.ADR;
                    if (_htPhoneNumVcards.Contains(node.CallLogObj.ADR))
                    {
                        num_name = (_htPhoneNumVcards[node.CallLogObj.ADR] as vCard).FormattedName;
                    }
                    string formName = "SendSMSForm";
                    // Only one send window at a time. An open window is brought forward, and this
                    // record's number is not passed to it.
                    Form iForm = Common_s.IsFormExistByFormName(formName);
                    if (null != iForm)
                    {
                        
                        Common_s.ShowWindow_InStyle(iForm.Handle, 1);
                        iForm.Activate();
                    }
                    else
                    {
                        SendSMSForm sms = new SendSMSForm(_form1.HtVcards, node.CallLogObj.ADR, 1, num_name, _sendPacketToMobileServer);
                        sms.Show();
                    }

                }
            }

        }

        //删除通话记录
        private void delThisItem_Click(object sender, EventArgs e)
        {
            // Same gate as chatItem_Click; one record is deleted after confirmation.
            Point clickPoint = _mouseRightButtonClickLoc;
            TreeNode clickNode = callCallTreeView.GetNodeAt(clickPoint);
            if (null != clickNode)
            {
                //如果是叶节点
                if (callCallTreeView.SelectedNode is CallBodyNode)
                {
                    CallBodyNode node = callCallTreeView.SelectedNode as CallBodyNode;
                    RealComConfirmForm delFileForm = new RealComConfirmForm("确定删除这条通话记录?");
                    delFileForm.ShowDialog();
                    if (delFileForm.isSelectedOK)
                    {
                        _sendPacketToMobileServer.sendRemoveCallLogPacket(node.CallLogObj.ID.ToString());
                    }
                }
            }
        }
        //清空通话记录
        private void clearItem_Click(object sender, EventArgs e)
        {
            if (null == _form1)
            {
                return;
            }
            // Clears the folder currently shown in _form1, identified by its id.
            RemoveChatLog_ByFloaderId(_form1.CurrShowPanel_CallLog);
        }
        #endregion

        #region 给出对树状列表checkBox位置的判别，作用类似toggle
        //对树状列表checkBox位置的判别，作用类似toggle
        //上部节点的checkBox判断
        public Rectangle getCheckBoxP(Rectangle bounds1, int width)
        {
            // Rectangle of a row's 14x14 check box, placed 35 pixels in from the row width and 8
            // pixels below the row top; only bounds1.Y is used. For example, width 300 and row Y
            // 60 give X 265 and Y 68, so Contains hits X 265–278 and Y 68–81.
            Rectangle rect1 = new Rectangle(0, 0, 0, 0);
            rect1.X += width - 35;
            rect1.Y += bounds1.Y + 5 + 3;
            rect1.Width = 14;
            rect1.Height = 14;
            return rect1;
        }
        #endregion

        #region 碰到终端消息发送菜单项
        private void openSubSendMessageItem_Click(object sender, EventArgs e)
        {
            MenuItemLib.CMenuExItem currItem = sender as MenuItemLib.CMenuExItem;
            if (callCallTreeView.SelectedNode is ContactTreeNode)
            {
                ContactTreeNode node = callCallTreeView.SelectedNode as ContactTreeNode;
                string formName = "SendSMSForm";
                Form iForm = Common_s.IsFormExistByFormName(formName);
                if (null != iForm)
                {
                    Common_s.ShowWindow_InStyle(iForm.Handle, 1);
                    iForm.Activate();
                }
                else
                {
                    SendSMSForm sms = new SendSMSForm(_htvcard, currItem.Text, 1, node.Card.FormattedName, _sendPacketToMobileServer);
                    sms.Show();
                }

            }

        }
        #endregion

        #region 外部调用函数
        //添加一条记录
        private delegate void callMeAddCallLog(CallLog call);
        /// <summary>
        /// Callable from a worker thread: Invoke runs the method again on the UI thread and blocks
        /// the caller until the node is placed.
        /// </summary>
        public void threadAddCallLog(CallLog call)
        {
            if (this.InvokeRequired)
            {
                callMeAddCallLog cc = new callMeAddCallLog(threadAddCallLog);
                this.Invoke(cc, new object[] { call });
            }
            else
            {

                // Becomes 1 once the record has been placed, which skips the later fallbacks.
                int flag = 0;
                string adr = call.ADR;
                string tempUniqueIdCall = null;
                long methodCallSeconds;

                string name = call.FN;
                try
                {
                    // DATE is integer-divided by 1000, so "1500" gives 1. The prefix strip shares
                    // this try, so a DATE that does not parse leaves the time at 0 and the number
                    // unstripped.
                    methodCallSeconds = long.Parse(call.DATE) / 1000;
                    // A leading "+86" is cut, so "+86123" groups with "123".
                    if (adr.Contains("+86") && adr.IndexOf("+86") == 0)
                    {
                        adr = adr.Substring(3, adr.Length - 3);
                    }
                }
                catch (Exception)
                {
                    methodCallSeconds = 0;
                }

                // Group key: the card's UniqueId when the number is in the map, so numbers that
                // map to one card share a group; otherwise "#" plus the number. The display name
                // follows the card when there is one.
                if (null != _htPhoneNumVcards[adr])
                {
                    tempUniqueIdCall = (_htPhoneNumVcards[adr] as vCard).UniqueId;
                    name = (_htPhoneNumVcards[adr] as vCard).FormattedName;
                }
                else
                {
                    tempUniqueIdCall = "#" + adr;

                }
                //没有叶
                if (callCallTreeView.Nodes.Count == 0)
                {
                    // In an empty tree the record starts the first group. Groups keep call.ADR as
                    // it arrived, not the stripped number.
                    CallRootNode tempNode1 = new CallRootNode(name, call.ADR, 1);
                    tempNode1.CallRootID = tempUniqueIdCall;
                    tempNode1.LongLatestTiem = methodCallSeconds;
                    tempNode1.Checked = false;
                    CallBodyNode tempCallNode = new CallBodyNode(name, call);
                    if (_isAllCallLogs)
                    {
                        tempCallNode.CalleState = call.TYPE;
                    }
                    tempNode1.Nodes.Insert(0, tempCallNode);
                    tempNode1.LongLatestTiem = methodCallSeconds;
                    callCallTreeView.Nodes.Insert(callCallTreeView.Nodes.Count, tempNode1);
                }
                //有叶，首先上遍历
                else
                {
                    // Groups are kept newest first by LongLatestTiem, and records newest first
                    // inside each group. The placement steps below keep both orders.
                    for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
                    {
                        if (callCallTreeView.Nodes[i] is CallRootNode)
                        {
                            CallRootNode n = callCallTreeView.Nodes[i] as CallRootNode;
                            //如果ID相等，则在该通知中
                            if (n.CallRootID.Equals(tempUniqueIdCall))
                            {
                                //子叶结构
                                for (int j = 0; j < n.Nodes.Count; j++)
                                {
                                    // The new record goes before the first older record: times
                                    // [90, 50, 20] with a new 60 give [90, 60, 50, 20].
                                    CallBodyNode call1 = ((n.Nodes[j]) as CallBodyNode);
                                    //新建CallNode
                                    if (methodCallSeconds > call1.LongTime)
                                    {
                                        CallBodyNode tempCallNode = new CallBodyNode(name, call);
                                        if (_isAllCallLogs)
                                        {
                                            tempCallNode.CalleState = call.TYPE;
                                        }
                                        n.Nodes.Insert(j, tempCallNode);

                                        n.updateCount(n.Nodes.Count);
                                        flag = 1;
                                        // Landing at index 0 makes it the group's newest record.
                                        // If the group is now newer than the group above it, it
                                        // moves up before the first group that is older than it.
                                        if (j == 0)
                                        {
                                            //更新父节点最新记录的值
                                            n.LongLatestTiem = methodCallSeconds;
                                            if (i > 0 && methodCallSeconds > (callCallTreeView.Nodes[i - 1] as CallRootNode).LongLatestTiem)//如果比前面的分组新，就上移
                                            {
                                                callCallTreeView.Nodes.Remove(n);
                                                int pos = 0;
                                                while (methodCallSeconds <= (callCallTreeView.Nodes[pos] as CallRootNode).LongLatestTiem)
                                                {
                                                    pos++;
                                                }
                                                callCallTreeView.Nodes.Insert(pos, n);
                                            }
                                        }
                                        break;
                                    }
                                }
                                // A record older than every record in its group is appended at the
                                // end, and the group's time and position stay as they were.
                                if (flag == 0)
                                {
                                    CallBodyNode tempCallNode = new CallBodyNode(name, call);
                                    if (_isAllCallLogs)
                                    {
                                        tempCallNode.CalleState = call.TYPE;
                                    }
                                    n.Nodes.Insert(n.Nodes.Count, tempCallNode);
                                    n.updateCount(n.Nodes.Count);
                                    flag = 1;
                                }
                                break;
                            }


                        }
                    }
                    //实在找不到
                    if (flag == 0)
                    {
                        // When no group has this key, the new group goes before the first group
                        // with an older latest time. Latest times [500, 300, 100] with a call at
                        // 200 put it at index 2.
                        for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
                        {
                            if (callCallTreeView.Nodes[i] is CallRootNode)
                            {
                                CallRootNode root_Node = callCallTreeView.Nodes[i] as CallRootNode;
                                if (methodCallSeconds > root_Node.LongLatestTiem)
                                {
                                    CallRootNode tempNode1 = new CallRootNode(name, call.ADR, 1);
                                    tempNode1.CallRootID = tempUniqueIdCall;
                                    tempNode1.LongLatestTiem = methodCallSeconds;
                                    tempNode1.Checked = false;
                                    CallBodyNode tempCallNode = new CallBodyNode(name, call);
                                    if (_isAllCallLogs)
                                    {
                                        tempCallNode.CalleState = call.TYPE;
                                    }
                                    tempNode1.Nodes.Insert(0, tempCallNode);
                                    tempNode1.LongLatestTiem = methodCallSeconds;
                                    callCallTreeView.Nodes.Insert(i, tempNode1);
                                    flag = 1;
                                    break;
                                }
                            }
                        }
                    }
                    // Older than every group, or no group matched: the new group is appended last.
                    if (flag == 0)//插入到最后一个节点
                    {
                        CallRootNode tempNode1 = new CallRootNode(name, call.ADR, 1);
                        tempNode1.CallRootID = tempUniqueIdCall;
                        tempNode1.LongLatestTiem = methodCallSeconds;
                        tempNode1.Checked = false;
                        CallBodyNode tempCallNode = new CallBodyNode(name, call);
                        if (_isAllCallLogs)
                        {
                            tempCallNode.CalleState = call.TYPE;
                        }
                        tempNode1.Nodes.Insert(0, tempCallNode);
                        tempNode1.LongLatestTiem = methodCallSeconds;
                        callCallTreeView.Nodes.Insert(callCallTreeView.Nodes.Count, tempNode1);
                        flag = 1;
                    }

                }
            }
        }

        //激活执行布局大小改变的函数
        public void freshSize(Size size)
        {
            // The tree is resized with the control so it always fills it.
            this.Size = size;
            callCallTreeView.Size = size;
        }

        //移除通话记录
        private delegate void callMeRemoveCallLog(string callId);
        /// <summary>
        /// Marshalled like threadAddCallLog. Finds the first record with this id across all groups.
        /// Removing a group's last record removes the whole group; otherwise the group's count is
        /// refreshed. The record also leaves checkedNodeList, and the search stops at the first
        /// match.
        /// </summary>
        public void threadRemoveCallLog(string callId)
        {
            if (this.InvokeRequired)
            {
                callMeRemoveCallLog cc = new callMeRemoveCallLog(threadRemoveCallLog);
                this.Invoke(cc, new object[] { callId });
            }
            else
            {
                for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
                {
                    if (callCallTreeView.Nodes[i] is CallRootNode)
                    {
                        CallRootNode root_Node = (callCallTreeView.Nodes[i] as CallRootNode);
                        for (int j = 0; j < root_Node.Nodes.Count; j++)
                        {
                            CallBodyNode cb_Node = (CallBodyNode)(root_Node.Nodes[j]);

                            // Ids are compared as decimal strings, so callId must be written the
                            // way ID.ToString() writes it, for example "42".
                            if (cb_Node.CallLogObj.ID.ToString().Equals(callId))
                            {
                                if (root_Node.Nodes.Count == 1)
                                {
                                    callCallTreeView.Nodes.Remove(root_Node);
                                }
                                else
                                {
                                    root_Node.Nodes.Remove(root_Node.Nodes[j] as CallBodyNode);
                                    root_Node.updateCount(root_Node.Nodes.Count);
                                }
                                //从checklist中删除
                                RemoveNodeFromCheckedList(cb_Node);
                                return;
                            }
                        }
                    }
                }
            }
        }

        #region 删除选中节点
        /// <summary>
        /// 从选择链表里面删除指定节点
        /// </summary>
        /// <param name="node"></param>
        private void RemoveNodeFromCheckedList(CallBodyNode node)
        {
            // A null node, or a node not in the list, is ignored, so calling this twice for one
            // node is harmless.
            if (null == checkedNodeList || checkedNodeList.Count == 0
                || null == node || !checkedNodeList.Contains(node))
            {
                return;
            }
            checkedNodeList.Remove(node);
        }
        #endregion

        #region 获得当前联系人历史记录列表的虚拟Node，用来显示信息
        /// <summary>
        /// The first call expands every group and selects group 0. Each later call toggles: if any
        /// group is open, the open indexes are saved and everything collapses; if none is open, the
        /// saved indexes are expanded again and the first of them is selected. Example: with groups
        /// 0 and 2 open, [0, 2] is saved and all collapse, and the next call reopens 0 and 2 and
        /// selects 0.
        /// </summary>
        public void freshExplan()
        {

            if (callCallTreeView.Nodes.Count == 0)
            {
                return;
            }
            else
            {
                bool isExplanOne = false;//测试1级是否展开
                for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
                {
                    if (callCallTreeView.Nodes[i] is CallRootNode)
                    {
                        CallRootNode rn = callCallTreeView.Nodes[i] as CallRootNode;
                        if (rn.IsExpanded)
                        {
                            isExplanOne = true;
                            break;
                        }
                    }
                }
                if (isExplanOne)
                {
                    // Indexes are saved only when something is open, so a call with every group
                    // closed keeps the earlier list for the restore below.
                    _explanList.Clear();
                    for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
                    {
                        if (callCallTreeView.Nodes[i] is CallRootNode)
                        {
                            CallRootNode rn = callCallTreeView.Nodes[i] as CallRootNode;
                            if (rn.IsExpanded)
                            {
                                _explanList.Add(i);
                            }
                        }
                    }
                }
                if (isfirstExplan)//完全强制展开
                {
                    isfirstExplan = false;
                    callCallTreeView.ExpandAll();
                    CallRootNode rnOne = callCallTreeView.Nodes[0] as CallRootNode;

                    callCallTreeView.SelectedNode = rnOne;
                    callCallTreeView.Nodes[0].EnsureVisible();
                }
                else
                {
                    //如果有被展开的一级菜单
                    if (isExplanOne)
                    {
                        callCallTreeView.CollapseAll();
                        callCallTreeView.SelectedNode = callCallTreeView.Nodes[0];

                    }
                    else
                    {
                        callCallTreeView.SuspendLayout();
                        int preExplan = 0;//上一次展开先
                        for (int i = 0; i < _explanList.Count; i++)
                        {
                            // preExplan ends as the first saved index, or stays 0 when no saved
                            // index still exists, in which case group 0 is selected.
                            int v = (int)_explanList[i];
                            if (v >= callCallTreeView.Nodes.Count)
                            {
                                continue;
                            }
                            preExplan = (int)_explanList[0];
                            ((CallRootNode)callCallTreeView.Nodes[v]).Expand();

                        }
                        callCallTreeView.SelectedNode = callCallTreeView.Nodes[preExplan];
                        callCallTreeView.Nodes[preExplan].EnsureVisible();
                        callCallTreeView.ResumeLayout();

                    }
                }
            }

        }

        //强行刷新树状结构，清空树结构
        private delegate void callMeFresh();
        /// <summary>
        /// Removes every group on the UI thread and blocks the caller until that is done.
        /// </summary>
        public void threadFreshInitTreeView()
        {
            if (this.InvokeRequired)
            {
                callMeFresh cc = new callMeFresh(threadFreshInitTreeView);
                this.Invoke(cc);
            }
            else
            {
                callCallTreeView.Nodes.Clear();
            }
        }

        #endregion

        /// <summary>
        /// 判断传入的这个号码是否存在在本地聊天通讯录的电话映射表里面
        /// </summary>
        /// <param name="num">传入的号码</param>
        /// <returns></returns>
        public bool IsExistInContactBook(string num)
        {
            //如果传入的号码为空
            if (num == string.Empty)
            {
                // An empty number is never in the book. The checks below are exact key matches
                // with no prefix handling, so "+86123" and "123" are different keys.
                return false;
            }
            //如果当前的电话簿信息为空或者个数为0
            if (_form1.HtPhoneNumVcards == null || _form1.HtPhoneNumVcards.Count == 0)
            {
                return false;
            }
            if (_form1.HtPhoneNumVcards.Contains(num))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 当传入一个号码时，返回这个号码所在的名片的UID唯一一项，作为一个唯一的身份
        /// 匹配规则为传入的号码与电话簿里面的号码完全一致
        /// </summary>
        /// <param name="phoneNum">传入的需要判断的号码串</param>
        /// <returns>返回关于传入的这个号的名片的唯一ID还是null</returns>
        public string GetUniqueIdByPhoneNum(string phoneNum)
        {
            // An empty string returns null.
            if (phoneNum == string.Empty)
            {
                return null;
            }
            vCard card;
            //第一次首先遍历一遍Hashtable
            if (_htPhoneNumVcards != null && _htPhoneNumVcards.Count > 0)
            {
                // Fast path: a direct key in the number map. Otherwise every card's phones are
                // scanned for an exact FullNumber match, and the first card found in Hashtable
                // enumeration order wins; that order is not defined.
                if (_htPhoneNumVcards.Contains(phoneNum))
                {
                    card = (vCard)_htPhoneNumVcards[phoneNum];
                    return card.UniqueId;
                }
            }

            if (_htvcard != null && _htvcard.Count > 0)
            {
                foreach (DictionaryEntry v in _htvcard)
                {
                    card = (vCard)v.Value;
                    vCardPhoneCollection phones = card.Phones;
                    for (int i = 0; i < phones.Count; i++)
                    {
                        //取出每一个电话号码，对单个号码完整匹配
                        vCardPhone phone = phones[i];
                        if (phone.FullNumber == phoneNum)
                        {
                            return card.UniqueId;//返回这个名片的唯一ID
                        }
                    }
                }
            }
            return null;
        }

        //传入本地通讯录手机号，返回这个名片对应的Vcard,不存在为null,或者这个手机号为空，都返回null
        public vCard GetVCardByPhoneNum(string phoneNum)
        {
            // Null, empty or whitespace input gives null. The search is the same two-stage search
            // as in GetUniqueIdByPhoneNum, but it returns the card itself.
            if (string.IsNullOrWhiteSpace(phoneNum))
            {
                return null;
            }
            // This starting card is only a placeholder: when nothing matches, null is returned,
            // not this card.
            vCard card = new vCard();
            //第一次首先遍历一遍Hashtable
            if (_htPhoneNumVcards != null && _htPhoneNumVcards.Count > 0)
            {
                if (_htPhoneNumVcards.Contains(phoneNum))
                {
                    card = (vCard)_htPhoneNumVcards[phoneNum];
                    return card;
                }
            }

            if (_htvcard != null && _htvcard.Count > 0)
            {
                foreach (DictionaryEntry v in _htvcard)
                {
                    card = (vCard)v.Value;
                    vCardPhoneCollection phones = card.Phones;
                    for (int i = 0; i < phones.Count; i++)
                    {
                        //取出每一个电话号码，对单个号码完整匹配
                        vCardPhone phone = phones[i];
                        if (phone.FullNumber == phoneNum)
                        {
                            return card;//返回这个名片对象
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        #region 弹出聊天窗口
        /// <summary>
        /// 弹出对应节点的聊天窗口
        /// </summary>
        /// <param name="node"></param>
        private void ShowChatForm(CallBodyNode node)
        {
            // Opens the chat window for the record's number with a leading "+86" removed, so
            // "+86123" opens the chat for "123".
            if (null == node || null == _form1)
            {
                return;
            }


            string numberInCallLog = node.CallLogObj.ADR;
            try
            {
                if (numberInCallLog.Contains("+86") && numberInCallLog.IndexOf("+86") == 0)
                {
                    numberInCallLog = numberInCallLog.Substring(3, numberInCallLog.Length - 3);
                }
            }
            catch
            {

            }
            string parsedName = numberInCallLog;
            int tempContactServerId = 0;
            System.Drawing.Image tempImgHead = null;
            ContactChatObj cco = new ContactChatObj();
            //获得服务器的userId号
            if (_form1.HtPhoneChatStateR[numberInCallLog] != null)
            {
                cco = _form1.HtPhoneChatStateR[numberInCallLog] as ContactChatObj;
                tempContactServerId = cco.userID;
            }

            //获得存在本地手机里面的姓名
            if (_form1.HtPhoneNumVcards.Contains(numberInCallLog))
            {
                vCard tempCard = _form1.HtPhoneNumVcards[numberInCallLog] as vCard;
                parsedName = tempCard.FormattedName;
                string tempUniq = tempCard.UniqueId;
                tempImgHead = _form1.getImageByUniqueID(tempUniq);
            }

            //如果还为空,按号码查找该联系人头像
            if (tempImgHead == null)
            {
                tempImgHead = _form1.getImageByPhoneNumber(numberInCallLog);
            }
            _form1.openChatFormAction(numberInCallLog);

        }
        

        //清空历史通话记录
        private void RemoveChatLog_ByFloaderId(short fid)
        {
            // Only folder ids 9 to 12 clear anything; every other id returns without asking.
            if (fid < 9 || fid > 12)
            {
                return;
            }
            // Each branch asks once, then walks every group and sends a remove packet for each
            // matching record. Folder 9 takes every record; folders 10, 11 and 12 take only
            // records whose TYPE is 1, 2 and 3 respectively.
            if (fid == 9)//表示打开的是identity文件夹的全部通话记录
            {
                RealComConfirmForm OkAndCancel = new RealComConfirmForm("确认清空通话记录?");
                OkAndCancel.ShowDialog();
                if (OkAndCancel.isSelectedOK)
                {
                    //删除本地记录与移动端记录
                    for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
                    {
                        // Every top-level node must be a CallRootNode here, or the cast throws.
                        CallRootNode crn = (CallRootNode)callCallTreeView.Nodes[i];
                        for (int j = 0; j < crn.Nodes.Count; j++)
                        {
                            CallBodyNode cbn = (CallBodyNode)crn.Nodes[j];
                            string calllogId = cbn.CallLogObj.ID.ToString();
                            _sendPacketToMobileServer.sendRemoveCallLogPacket(calllogId);
                        }
                    }
                }

            }
            else if (fid == 10)
            {
                RealComConfirmForm OkAndCancel = new RealComConfirmForm("确认清空已接来电?");
                OkAndCancel.ShowDialog();
                if (OkAndCancel.isSelectedOK)
                {
                    //删除本地记录与移动端记录
                    for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
                    {
                        CallRootNode crn = (CallRootNode)callCallTreeView.Nodes[i];
                        for (int j = 0; j < crn.Nodes.Count; j++)
                        {
                            CallBodyNode cbn = (CallBodyNode)crn.Nodes[j];
                            if (cbn.CallLogObj.TYPE == 1)
                            {
                                string calllogId = cbn.CallLogObj.ID.ToString();
                                _sendPacketToMobileServer.sendRemoveCallLogPacket(calllogId);
                            }        
                        }
                    }
                }
            }
            else if (fid == 11)
            {
                RealComConfirmForm OkAndCancel = new RealComConfirmForm("确认清空已拨电话?");
                OkAndCancel.ShowDialog();
                if (OkAndCancel.isSelectedOK)
                {
                    //删除本地记录与移动端记录
                    for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
                    {
                        CallRootNode crn = (CallRootNode)callCallTreeView.Nodes[i];
                        for (int j = 0; j < crn.Nodes.Count; j++)
                        {
                            CallBodyNode cbn = (CallBodyNode)crn.Nodes[j];
                            if (cbn.CallLogObj.TYPE == 2)
                            {
                                string calllogId = cbn.CallLogObj.ID.ToString();
                                _sendPacketToMobileServer.sendRemoveCallLogPacket(calllogId);
                            }
                        }
                    }
                }
            }
            else if (fid == 12)
            {
                RealComConfirmForm OkAndCancel = new RealComConfirmForm("确认清空未接来电?");
                OkAndCancel.ShowDialog();
                if (OkAndCancel.isSelectedOK)
                {
                    //删除本地记录与移动端记录
                    for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
                    {
                        CallRootNode crn = (CallRootNode)callCallTreeView.Nodes[i];
                        for (int j = 0; j < crn.Nodes.Count; j++)
                        {
                            CallBodyNode cbn = (CallBodyNode)crn.Nodes[j];
                            if (cbn.CallLogObj.TYPE == 3)
                            {
                                string calllogId = cbn.CallLogObj.ID.ToString();
                                _sendPacketToMobileServer.sendRemoveCallLogPacket(calllogId);
                            }
                        }
                    }
                }
            }
        }
        //获得当前通话记录是选择的那个文件夹
        private string GetCurrFloaderName(short fid)
        {

            // Ids 0 to 12 pass this range check, but only 9 to 12 have titles. Every other id,
            // including negative ones, gives string.Empty.
            if (fid < 0 || fid > 12)
            {
                return string.Empty;
            }
            string title = string.Empty;
            switch (fid)
            {
                case 9:
                    title = "全部通话记录";
                    break;
                case 10:
                    title = "已接来电";
                    break;
                case 11:
                    title = "已拨电话";
                    break;
                case 12:
                    title = "未接来电";
                    break;
            }
            return title;
        }

        #endregion

        /// <summary>
        /// Disables items according to the connection state. Without a local phone connection,
        /// every phone-dependent item in both menus is disabled. With a connection but
        /// _form1.onlineState equal to 99, only the invite items are. Items are found by Name in
        /// the last built menus and skipped when missing. Nothing is ever enabled here, so an item
        /// that CreatRightBtnMenu disabled stays disabled.
        /// </summary>
        private void ContextMenuHandle()
        {
            RealComToolStripMenuItem inviteItem = Common_s.GetCorrespondingMenuItem(_conMenu, "inviteItem");
            RealComToolStripMenuItem makeCallItem = Common_s.GetCorrespondingMenuItem(_conMenu, "makeCallItem");
            RealComToolStripMenuItem addContactItem = Common_s.GetCorrespondingMenuItem(_conMenu, "addContactItem");
            RealComToolStripMenuItem sendSmsItem = Common_s.GetCorrespondingMenuItem(_conMenu, "sendSmsItem");
            RealComToolStripMenuItem delThisItem = Common_s.GetCorrespondingMenuItem(_conMenu, "delThisItem");
            RealComToolStripMenuItem clearItem = Common_s.GetCorrespondingMenuItem(_conMenu, "clearItem");

            RealComToolStripMenuItem delCheckedItem = Common_s.GetCorrespondingMenuItem(_conMenuOfManyItems, "delCheckedItem");
            RealComToolStripMenuItem InviteCheckedItem = Common_s.GetCorrespondingMenuItem(_conMenuOfManyItems, "InviteCheckedItem");
            if (!_form1.IsLocalConnect_)
            {
                if (null != inviteItem)
                {
                    inviteItem.Enabled = false;

                }
                if (null != makeCallItem)
                {
                    makeCallItem.Enabled = false;
                }

                if (null != delThisItem)
                {
                    delThisItem.Enabled = false;
                }
                if (null != delCheckedItem)
                {
                    delCheckedItem.Enabled = false;
                }

                if (null != InviteCheckedItem)
                {
                    InviteCheckedItem.Enabled = false;
                }

                if (null != clearItem)
                {
                    clearItem.Enabled = false;
                }

                if (null != addContactItem)
                {
                    addContactItem.Enabled = false;
                }

                if (null != sendSmsItem)
                {
                    sendSmsItem.Enabled = false;
                }
            }
            else if (_form1.onlineState == (int)Common_s.OnlineState.Offline)
            {
                if (null != inviteItem)
                {
                    inviteItem.Enabled = false;
                }

                if (null != InviteCheckedItem)
                {
                    InviteCheckedItem.Enabled = false;
                }
            }

        }
        //获得当前连通信录里面存在的联系人的电话号码和联系人姓名 
        //后面那个名字要么来自移动端，要么来自通话记录的识别
        public ArrayList GetContactedListByCallLog()
        {
            // Returns one "number#name" string per group, taken from the group's first and newest
            // record. Blank numbers and exact duplicates are skipped. For example, a record with
            // number "123" and no known name gives "123#123".
            ArrayList list = new ArrayList();
            for (int i = 0; i < callCallTreeView.Nodes.Count; i++)
            {
                // Every top-level node is taken as a CallRootNode with at least one record. That
                // holds here because groups are created with one record and removed along with
                // their last record.
                CallRootNode crn = callCallTreeView.Nodes[i] as CallRootNode;
                //取出分组里的第一条记录的名字就可以得到当前分组的所代表的联系人
                CallBodyNode node = crn.Nodes[0] as CallBodyNode;
                string CallLogNumber = node.CallLogObj.ADR;
                string CallLogName = node.CallLogObj.FN;
                //如果名字展示的时候为空，并且备注名可以存在，则使用备注名
                if (CallLogNumber == CallLogName && !string.IsNullOrWhiteSpace(CallLogNumber))
                {
                    vCard tempVCard = GetVCardByPhoneNum(CallLogNumber);
                    if (null != tempVCard)
                    {
                        CallLogName = tempVCard.FormattedName;
                    }
                }
                string strConcat = CallLogNumber + "#" + CallLogName;
                if (!string.IsNullOrWhiteSpace(CallLogNumber) && !list.Contains(strConcat))
                {
                    list.Add(strConcat);
                }
            }
            return list;
        }
    }
}
