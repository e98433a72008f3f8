/*
 * Shows the phone's text messages in a tree with one root node per contact and that contact's
 * messages as child nodes, newest first. Messages arrive and leave only through threadAddMessage
 * and threadRemoveMessage, which move onto the UI thread and keep both levels sorted by time.
 * Mouse and keyboard handlers track a multi-selection in checkedNodeList and a right-clicked group
 * in groupNodesList, then build one of three context menus. The menu handlers send read, delete
 * and call packets to the phone, or open chat, SMS, invite and contact forms. The extract-number
 * submenus share a single number, _currGetNum, which is set when an item is hovered and read when
 * an item is clicked.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using RealComVcard;
using MelsaRia.RealComControl.RealComContextMenu;


namespace PelveRex.userControl
{
    public partial class MessageChatModeControl : UserControl
    {
        /// <summary>
        /// Holds the number from the extract-number item the mouse last entered, with any
        /// "(region)" suffix removed by menuItemMouseEnter. The chat, SMS, call and contact
        /// handlers of the number submenu read it, so it must be set by hovering before one of
        /// those items is clicked.
        /// </summary>
        private string _currGetNum = string.Empty;
        /// <summary>
        /// Holds the positions of the root nodes that were expanded when freshExplan last collapsed
        /// the tree, so that the next call can expand the same positions again.
        /// </summary>
        private ArrayList _explanList = new ArrayList();
        private SendPacketToMobileServer _sendPacketToMobileServer;
        private SendPacketToChatServer _sendPacketToChatServer;
        /// <summary>
        /// Shared phone-book table that is passed unchanged to every SendSMSForm this control
        /// opens.
        /// </summary>
        private Hashtable _htvcard;
        /// <summary>
        /// Holds the single-message menu from the most recent right-click on a lone message.
        /// ContextMenuHandle reads it together with the other two menu fields, so it may hold an
        /// older menu or still be null.
        /// </summary>
        private RealComContextMenu _conMenu;
        private RealComContextMenu _conMenuOfManyItems;
        private RealComContextMenu conMenuOfPareNode;
        /// <summary>
        /// True until freshExplan first runs, which expands every group once; after that
        /// freshExplan switches between collapsing and restoring.
        /// </summary>
        private bool isfirstExplan = true;
        /// <summary>
        /// Kept from the constructor; none of the methods here read it.
        /// </summary>
        private Hashtable _htMessages;
        /// <summary>
        /// Number-to-vCard table used by threadAddMessage to choose a group key and display name.
        /// IsExistInContactBook also checks here that it is not empty.
        /// </summary>
        private Hashtable _htPhoneNumVcards;
        private Form1 _form1;
        /// <summary>
        /// Message nodes picked by Ctrl+click or by a group checkbox. It decides between the
        /// multi-item menu and the single-message menu, and supplies the targets for bulk delete
        /// and bulk invite.
        /// </summary>
        ArrayList checkedNodeList = new ArrayList();
        /// <summary>
        /// Filled with every message node of the group that was last right-clicked, and consumed by
        /// delByGroup_Click.
        /// </summary>
        ArrayList groupNodesList = new ArrayList();
        ToolTip toolTip1 = new ToolTip();
        /// <summary>
        /// Set while Ctrl is held down on the tree. BeforeSelect reads it to stop Ctrl+click from
        /// moving the tree's selection by itself.
        /// </summary>
        bool isCtrlKeyPress = false;
        /// <summary>
        /// Set to true only around code that assigns SelectedNode itself, so that BeforeSelect lets
        /// that change through while Ctrl is still held.
        /// </summary>
        private bool notCancelThisSelectHandlle = false;
        /// <summary>
        /// Callback that addContactItem_GetNum_Click invokes after it loads the new phone into
        /// Common_s.CurrConCard. It must be assigned through EventHandlerAddCon before that item
        /// can be used.
        /// </summary>
        private EventHandler _eventHandlerAddCon;
        private bool _isRequestConIsRegis = false;

        /// <summary>
        /// The tree fills the whole control. Root nodes are MessageChatModeRootNode and child nodes
        /// are MessageChatModeBodyNode; the handlers below test for these types before they cast.
        /// </summary>
        public MessageChatModeTreeView messageChatModeTreeView = new MessageChatModeTreeView();
        /// <summary>
        /// Keeps the shared tables and packet senders, then sets up the tree. MouseMove is not
        /// attached here, so the body-text tooltip handler does not run unless something else
        /// attaches it.
        /// </summary>
        public MessageChatModeControl(SendPacketToMobileServer sendPacketToMobileServer, SendPacketToChatServer sendPacketToChatServer, Hashtable htvcard, Hashtable htMessages,Hashtable htPhoneNumVcards, Size size, Form1 form1)
        {
            this._form1 = form1;
            this._htPhoneNumVcards = htPhoneNumVcards;
            this._htMessages = htMessages;
            this._sendPacketToChatServer = sendPacketToChatServer;
            this._htvcard = htvcard;
            this._sendPacketToMobileServer = sendPacketToMobileServer;

            this.InitializeComponent();

            // ResizeRedraw repaints the whole control on every resize. OptimizedDoubleBuffer
            // together with AllPaintingInWmPaint draws through a back buffer, which avoids flicker
            // when the owner-drawn rows are invalidated often.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.Size = size;

            toolTip1.AutoPopDelay = 4000;
			toolTip1.InitialDelay = 500;
			toolTip1.ReshowDelay = 100;
			toolTip1.ShowAlways = true;

            messageChatModeTreeView.Location = new Point(0, 0);
            // A 30-pixel row is the height the checkbox rectangle in getCheckBoxP is placed in;
            // that rectangle starts 8 pixels below the row top and is 14 pixels tall.
            messageChatModeTreeView.ItemHeight = 30;
            messageChatModeTreeView.Size = size;
            messageChatModeTreeView.MouseClick += new MouseEventHandler(messageChatModeTreeView_MouseClick);
            messageChatModeTreeView.MouseDoubleClick += new MouseEventHandler(messageChatModeTreeView_MouseDoubleClick);
            messageChatModeTreeView.KeyDown += new KeyEventHandler(messageChatModeTreeView_KeyDown);
            messageChatModeTreeView.KeyUp += new KeyEventHandler(messageChatModeTreeView_KeyUp);
            // Attaching BeforeSelect lets a Ctrl+click add to the multi-selection instead of
            // replacing the current selection.
            messageChatModeTreeView.BeforeSelect += new TreeViewCancelEventHandler(messageChatModeTreeView_BeforeSelect);
            this.Controls.Add(messageChatModeTreeView);
		}

        /// <summary>
        /// Clears the Ctrl flag when the key is released. A click on a root node also clears it, in
        /// case the release happened outside the tree.
        /// </summary>
        void messageChatModeTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress = false;
            }
        }

        /// <summary>
        /// Ctrl held means a click only toggles the node's marking, so the built-in selection
        /// change is cancelled. The second check runs after the first, so a change the code makes
        /// on purpose still goes through even while Ctrl is down.
        /// </summary>
        void messageChatModeTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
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
        /// Shows the full message text as a tooltip for the message node under the cursor; root
        /// nodes leave the current tooltip unchanged.
        /// </summary>
        void messageChatModeTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            TreeNode node = messageChatModeTreeView.GetNodeAt(e.X, e.Y);
            if (node != null)
            {
                if (node is MessageChatModeBodyNode)
                {
                    MessageChatModeBodyNode mnode = node as MessageChatModeBodyNode;
                    toolTip1.SetToolTip(messageChatModeTreeView, mnode.StrBody);
                }

            }
        }

        /// <summary>
        /// Right-click picks a menu from the node under the cursor and the current multi-selection.
        /// Left-click toggles group checkboxes, row checkboxes or Ctrl marks, or expands and
        /// collapses a group. Every branch ends with Invalidate because the checked and marked
        /// states are drawn by the tree itself.
        /// </summary>
        void messageChatModeTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)//右击
            {
                #region 右键菜单逻辑
                Point point = new Point(e.X, e.Y);//获取光标点击坐标
                TreeNode node1 = messageChatModeTreeView.GetNodeAt(point);
                if (node1 != null)
                {
                    if (node1 is MessageChatModeBodyNode)//如果获取到身体节点
                    {
                        messageChatModeTreeView.SelectedNode = node1;//进行选中
                        MessageChatModeBodyNode bodyNode = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;

                        // The multi-item menu appears only when the right-clicked message is
                        // itself one of at least two marked messages. For example, with A and B
                        // marked, right-clicking A opens it, while right-clicking an unmarked C
                        // clears A and B and opens the single-message menu for C.
                        if (checkedNodeList.Contains(bodyNode) && checkedNodeList.Count > 1)//如果身体节点所存储的list数量大于1，那么设置新菜单
                        {
                            _conMenuOfManyItems = CreateRightBtnMenu_ManyItems();
                            if (_conMenuOfManyItems != null)
                            {
                                ContextMenuHandle();
                                _conMenuOfManyItems.Show(sender as Control, e.Location);//显示新菜单
                            }
                        }
                        else//否则先重置身体节点然后再进行菜单显示新增弹出表单操作
                        {
                            // Clears every mark before the single-message menu is built: each
                            // marked node and its group checkbox are unchecked, then the list is
                            // emptied, so later handlers see no multi-selection.
                            for (int i = 0; i < checkedNodeList.Count; i++)//重置身体节点
                            {
                                MessageChatModeBodyNode node = (MessageChatModeBodyNode)checkedNodeList[i];
                                MessageChatModeRootNode rootNode = (MessageChatModeRootNode)node.Parent;
                                if (rootNode.IsChecked)
                                {
                                    rootNode.IsChecked = false;
                                }

                                (checkedNodeList[i] as MessageChatModeBodyNode).IsCTRLChecked = false;
                            }

                            checkedNodeList.Clear();//清除已选中身体节点集合
                            messageChatModeTreeView.Invalidate();
                            _conMenu = CreatMessageContextMenu();//创建菜单对象
                            if (_conMenu != null)
                            {
                                RealComToolStripMenuItem extractNum = Common_s.GetCorrespondingMenuItem(this._conMenu, "extractNum");//获取菜单中"提取号码"项
                                // Builds the extract-number submenu from this message's text and
                                // sender. It has to run on each right-click because the numbers
                                // depend on the message that was clicked.
                                addExtractNumItemSubMenu(extractNum, bodyNode.Msg);//"提取号码"项添加子菜单
                                string strPhoneNum = bodyNode.Msg.ADR;
                                RealComToolStripMenuItem item1 = Common_s.GetCorrespondingMenuItem(this._conMenu, "inviteItem");//获取菜单中"邀请加入瑞聊"项
                                // The invite item is disabled when the sender address does not
                                // pass the phone-number check. When it passes and the number has a
                                // chat state that is null or unRegist, the item is enabled. Any
                                // other known state disables it. A number with no entry at all
                                // leaves the item as it was built.
                                if (!Common_s.CheckIsPhoneNum(strPhoneNum))//如果号码不合法
                                {
                                    item1.Enabled = false;
                                }
                                else
                                {
                                    if (_form1.HtPhoneChatStateR.Contains(strPhoneNum))
                                    {
                                        ContactChatObj Contact = (ContactChatObj)_form1.HtPhoneChatStateR[strPhoneNum];
                                        if (Contact == null || Contact.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                        {
                                            item1.Enabled = true;
                                        }
                                        else
                                        {
                                            item1.Enabled = false;
                                        }
                                    }
                                }
                                
                                ContextMenuHandle();
                                _conMenu.Show(sender as Control, e.Location);
                            }
                        }

                    }
                    else if (node1 is MessageChatModeRootNode)//如果获取到更节点
                    {
                        // A right-click on a group also clears every mark first, so the group menu
                        // never acts on an older multi-selection.
                        for (int i = 0; i < checkedNodeList.Count; i++)
                        {
                            MessageChatModeBodyNode node = (MessageChatModeBodyNode)checkedNodeList[i];
                            MessageChatModeRootNode rootNode = (MessageChatModeRootNode)node.Parent;
                            if (rootNode.IsChecked)
                            {
                                rootNode.IsChecked = false;
                            }

                            (checkedNodeList[i] as MessageChatModeBodyNode).IsCTRLChecked = false;
                        }

                        checkedNodeList.Clear();
                        groupNodesList.Clear();
                        messageChatModeTreeView.Invalidate();
                        conMenuOfPareNode = CreateRightBtnMenu_ParentNode();
                        ContextMenuHandle();
                        // The menu is shown before groupNodesList is filled. Show returns straight
                        // away, and the list is complete before any menu click can be handled on
                        // this UI thread.
                        conMenuOfPareNode.Show(sender as Control, e.Location);

                        MessageChatModeRootNode rootNode1 = node1 as MessageChatModeRootNode;
                        for (int i = 0; i < rootNode1.Nodes.Count; i++)
                        {
                            // Collects this group's message nodes, skipping any that are already
                            // in the list, so that delByGroup_Click can remove the whole
                            // conversation.
                            if (!groupNodesList.Contains(rootNode1.Nodes[i] as MessageChatModeBodyNode))
                            {
                                groupNodesList.Add(rootNode1.Nodes[i] as MessageChatModeBodyNode);
                            }
                        }
                    }
                }
                #endregion
            }
            else
            {
                #region 鼠标左键的逻辑
                Point point = new Point(e.X, e.Y);
                TreeNode node1 = messageChatModeTreeView.GetNodeAt(point);
                if (node1 == null)
                {
                    return;
                }
                // Level 0 is a group row. A click inside its checkbox rectangle marks or unmarks
                // every message in the group; a click anywhere else on the row expands or
                // collapses it.
                if (node1.Level == 0)
                {
                    isCtrlKeyPress = false;
                    // The rectangle depends only on the tree's row width and the node's top edge.
                    // A click at the far right of the row therefore hits the checkbox whatever the
                    // node's text width is.
                    if (getCheckBoxP(node1.Bounds, messageChatModeTreeView.RowWidth).Contains(e.X, e.Y))
                    {
                        if (node1 is MessageChatModeRootNode)
                        {
                            (node1 as MessageChatModeRootNode).IsChecked = (node1 as MessageChatModeRootNode).IsChecked ? false : true;

                            // Every child copies the group's new state. Checking adds each child
                            // to checkedNodeList; unchecking removes only the children that are
                            // already there.
                            for (int i = 0; i < node1.Nodes.Count; i++)
                            {
                                (node1.Nodes[i] as MessageChatModeBodyNode).IsCTRLChecked = (node1 as MessageChatModeRootNode).IsChecked;
                                if ((node1 as MessageChatModeRootNode).IsChecked)
                                {
                                    if (!checkedNodeList.Contains(node1.Nodes[i] as MessageChatModeBodyNode))
                                    {
                                        checkedNodeList.Add(node1.Nodes[i] as MessageChatModeBodyNode);
                                    }
                                }
                                else if (!(node1 as MessageChatModeRootNode).IsChecked
                                    && checkedNodeList.Contains(node1.Nodes[i] as MessageChatModeBodyNode))
                                {
                                    checkedNodeList.Remove(node1.Nodes[i] as MessageChatModeBodyNode);
                                }
                            }

                            messageChatModeTreeView.Invalidate();

                            // A group that has just been checked is expanded so that the newly
                            // marked messages can be seen.
                            if ((node1 as MessageChatModeRootNode).IsChecked)
                            {
                                node1.Expand();
                            }
                        }
                    }
                    else
                        node1.Toggle();
                }
                else
                {
                    // A click in a message row's checkbox toggles that node's IsChecked flag,
                    // which is separate from IsCTRLChecked and is not recorded in checkedNodeList.
                    if (getCheckBoxP(node1.Bounds, messageChatModeTreeView.RowWidth).Contains(e.X, e.Y))
                    {
                        if (node1 is MessageChatModeBodyNode)
                        {
                            (node1 as MessageChatModeBodyNode).IsChecked = (node1 as MessageChatModeBodyNode).IsChecked ? false : true;
                        }
                        messageChatModeTreeView.Invalidate();
                    }
                    else
                    {
                        if (node1 is MessageChatModeBodyNode)
                        {
                            //in here just when one and one node select,you click CTRL button,may be perform select handle                       
                            if (((node1 as MessageChatModeBodyNode).Parent as MessageChatModeRootNode).IsChecked)
                            {
                                ((node1 as MessageChatModeBodyNode).Parent as MessageChatModeRootNode).IsChecked = false;
                            }

                            // Ctrl+click builds the multi-selection. For example, with A selected
                            // and no marks, Ctrl+click on B marks A and adds it, marks B and adds
                            // it, and moves the selection to B. Ctrl+click on B again unmarks and
                            // removes B, and the selection moves to A, the first entry left in the
                            // list.
                            if (isCtrlKeyPress)
                            {
                                // The node that was selected before the first Ctrl+click joins the
                                // marks, so selecting one message and then Ctrl+clicking another
                                // marks both of them.
                                if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
                                {
                                    if (((messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode) != (node1 as MessageChatModeBodyNode)))
                                    {
                                        (messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode).IsCTRLChecked = true;
                                        if (!checkedNodeList.Contains(messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode))
                                        {
                                            checkedNodeList.Add(messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode);
                                        }
                                    }
                                }

                                (node1 as MessageChatModeBodyNode).IsCTRLChecked = (node1 as MessageChatModeBodyNode).IsCTRLChecked ? false : true;

                                if ((node1 as MessageChatModeBodyNode).IsCTRLChecked)
                                {
                                    if (!checkedNodeList.Contains(node1 as MessageChatModeBodyNode))
                                    {
                                        checkedNodeList.Add(node1);
                                    }
                                    // Because Ctrl is still down, BeforeSelect would cancel this
                                    // assignment; raising the flag around it lets the selection
                                    // follow the node that was just marked.
                                    notCancelThisSelectHandlle = true;
                                    messageChatModeTreeView.SelectedNode = (TreeNode)(node1 as MessageChatModeBodyNode);//IMPORTANT!!!是的选中的节点改变
                                    notCancelThisSelectHandlle = false;
                                }
                                else
                                {
                                    checkedNodeList.Remove(node1);
                                    // After the last mark is removed the selection stays where it
                                    // was; otherwise it moves to the earliest remaining mark,
                                    // using the same override.
                                    if (checkedNodeList.Count != 0)
                                    {
                                        notCancelThisSelectHandlle = true;
                                        messageChatModeTreeView.SelectedNode = (TreeNode)(checkedNodeList[0] as MessageChatModeBodyNode);//IMPORTANT!!!是的选中的节点改变
                                        notCancelThisSelectHandlle = false;
                                    }
                                }

                            }
                            else
                            {
                                // A click without Ctrl drops the whole multi-selection and all
                                // group checkboxes, and the tree then selects the clicked message
                                // normally.
                                for (int i = 0; i < checkedNodeList.Count; i++)
                                {
                                    MessageChatModeBodyNode node = (MessageChatModeBodyNode)checkedNodeList[i];
                                    MessageChatModeRootNode rootNode = (MessageChatModeRootNode)node.Parent;
                                    if (rootNode.IsChecked)
                                    {
                                        rootNode.IsChecked = false;
                                    }

                                    (checkedNodeList[i] as MessageChatModeBodyNode).IsCTRLChecked = false;
                                }

                                checkedNodeList.Clear();
                            }
                        }

                        messageChatModeTreeView.Invalidate();
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Double-clicking a message opens the chat with that message attached; double-clicking a
        /// group row does nothing here.
        /// </summary>
        void messageChatModeTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point point = new Point(e.X, e.Y);
            TreeNode node = messageChatModeTreeView.GetNodeAt(point);
            if (node != null)
            {
                if (node is MessageChatModeBodyNode)
                {
                    MessageChatModeBodyNode bodyNode = node as MessageChatModeBodyNode;
                    openChatFormAction(bodyNode,true);                
                }
            }
        }
        /// <summary>
        /// 打开聊天页面
        /// </summary>
        private void openChatFormAction(MessageChatModeBodyNode body,bool isTakingThisMessage)
        {
            // A sender with no chat state entry still gets an empty ContactChatObj, so
            // Contact.userID below is read from that default object rather than from null.
            ContactChatObj Contact = new ContactChatObj();
            if(_form1.HtPhoneChatStateR[body.Msg.ADR]!=null)
            {
                Contact = _form1.HtPhoneChatStateR[body.Msg.ADR] as ContactChatObj;
            }

            string name = body.Msg.ADR;           
            System.Drawing.Image imgHead = null;

            if (_form1.HtPhoneNumVcards[body.Msg.ADR] != null)
            {
                name = (_form1.HtPhoneNumVcards[body.Msg.ADR] as vCard).FormattedName;

                string uniqueId = (_form1.HtPhoneNumVcards[body.Msg.ADR] as vCard).UniqueId;
                imgHead = _form1.getImageByUniqueID(uniqueId);
            }
            if (imgHead == null)
            {
                imgHead = _form1.getImageByPhoneNumber(body.Msg.ADR);
            }

            // A message whose TYPE is 12 is switched to 11 in three places: the phone is told
            // through a packet, the tree node and message object are updated, and the message
            // panel is updated. This is the same change that ModifyUnReadSmsToRead makes for every
            // such message.
            if (body.Msg.TYPE == 12)
            {
                _sendPacketToMobileServer.sendSetMessageType(body.Msg.ID.ToString());
                body.MessageState = 11;
                body.Msg.TYPE = 11;

                //Modify DB MESSAGE: to Read
                _form1.messagePanelControl.setMessageRead(body.Msg.ID);
            }

            if (isTakingThisMessage)
            {
                _form1.addChatform(Contact.userID, name, body.Msg.ADR, body.Msg, imgHead, true, false, 0);
            }
            else
            {
                _form1.addChatform(Contact.userID, name, body.Msg.ADR, null, imgHead, true, false, 0);
            }
        }

        /// <summary>
        /// 快捷键处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void messageChatModeTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Return opens the selected message's chat, Delete asks for confirmation and then asks
            // the phone to delete it, and Ctrl starts the multi-selection mode.
            if (e.KeyCode == Keys.Return)
            {
                if (messageChatModeTreeView.SelectedNode != null)
                {
                    if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
                    {
                        MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                        openChatFormAction(node,true);
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {

                // The confirmation is shown even when a group row is selected. In that case
                // nothing is deleted because the cast below returns null.
                RealComConfirmForm realComForm = new RealComConfirmForm("确定删除短信?");
                realComForm.ShowDialog();
                if (realComForm.isSelectedOK)
                {
                    //should delete from server
                    MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                    if (node != null)
                    {
                        // Only the removal packet is sent here. The node stays in the tree until
                        // threadRemoveMessage is called with this message's ID.
                        _sendPacketToMobileServer.sendRemoveMsgPacket(node.Msg.ID);
                    }
                }
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress = true;
            }
        }
		#region 菜单处理函数
        /// <summary>
        /// 创建右键菜单对象
        /// </summary>
        /// <returns></returns>
        public RealComContextMenu CreatMessageContextMenu()
        {
            RealComContextMenu conMenu = new RealComContextMenu();
            #region 创建菜单
            // 
            // chatItem
            // 
            RealComToolStripMenuItem chatItem = new RealComToolStripMenuItem();
            chatItem.Name = "chatItem";
            chatItem.Text = "瑞聊会话";
            chatItem.Image = CloudRealImage.getImage("image//contact/chat.png");
            chatItem.Click += new EventHandler(chatItem_Click);
            // 
            // replySmsItem
            // 
            RealComToolStripMenuItem replySmsItem = new RealComToolStripMenuItem();
            replySmsItem.Name = "replySmsItem";
            replySmsItem.Text = "回复短信";
            replySmsItem.Image = CloudRealImage.getImage("image//contact/replySms.png");
            replySmsItem.Click += new EventHandler(replySmsItem_Click);
            // 
            // forwardingSmsItem
            // 
            RealComToolStripMenuItem forwardingSmsItem = new RealComToolStripMenuItem();
            forwardingSmsItem.Name = "forwardingSmsItem";
            forwardingSmsItem.Text = "转发短信";
            forwardingSmsItem.Image = CloudRealImage.getImage("image//contact/forwardingSms.png");
            forwardingSmsItem.Click += new EventHandler(forwardingSmsItem_Click);
            // 
            // extractNum
            // 
            RealComToolStripMenuItem extractNum = new RealComToolStripMenuItem();
            extractNum.Name = "extractNum";
            extractNum.Text = "提取号码";
            extractNum.Image = CloudRealImage.getImage("image//contact/extractNum.png");
            // The click handler for this item is empty; its useful content is the number submenu
            // that addExtractNumItemSubMenu attaches after the menu is built.
            extractNum.Click += new EventHandler(extractNumItem_Click);
            // 
            // inviteItem
            // 
            RealComToolStripMenuItem inviteItem = new RealComToolStripMenuItem();
            inviteItem.Name = "inviteItem";
            inviteItem.Text = "邀请加入瑞聊";
            inviteItem.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");
            inviteItem.Click += new EventHandler(inviteItem_Click);
            // 
            // delSmsItem
            // 
            RealComToolStripMenuItem delSmsItem = new RealComToolStripMenuItem();
            delSmsItem.Name = "delSmsItem";
            delSmsItem.Text = "删除该条短信";
            delSmsItem.Image = CloudRealImage.getImage("image//contact/delSms.png");
            delSmsItem.Click += new EventHandler(delSmsItem_Click);
            // 
            // createSmsItem
            // 
            RealComToolStripMenuItem createSmsItem = new RealComToolStripMenuItem();
            createSmsItem.Name = "createSmsItem";
            createSmsItem.Text = "新建短信";
            createSmsItem.Image = CloudRealImage.getImage("image//contact/createSms.png");
            createSmsItem.Click += new EventHandler(createSmsItem_Click);
            // 
            // sendSmsGroupItem
            // 
            RealComToolStripMenuItem sendSmsGroupItem = new RealComToolStripMenuItem();
            sendSmsGroupItem.Name = "sendSmsGroupItem";
            sendSmsGroupItem.Text = "群发短信";
            sendSmsGroupItem.Image = CloudRealImage.getImage("image//contact/sendSmsGroup.png");
            sendSmsGroupItem.Click += new EventHandler(sendSmsGroupItem_Click);
            // 
            // modiToReadItem
            // 
            RealComToolStripMenuItem modiToReadItem = new RealComToolStripMenuItem();
            modiToReadItem.Name = "modiToReadItem";
            modiToReadItem.Text = "全部标记为已读";
            modiToReadItem.Click += new EventHandler(modiToReadItem_Click);
            RealComToolStripSeparator toolStripSeparator3 = new RealComToolStripSeparator();
            RealComToolStripSeparator toolStripSeparator4 = new RealComToolStripSeparator();
            RealComToolStripSeparator toolStripSeparator6 = new RealComToolStripSeparator();
            RealComToolStripSeparator toolStripSeparator7 = new RealComToolStripSeparator();

            conMenu.Items.AddRange(new ToolStripItem[] {
                chatItem,
                replySmsItem,
                toolStripSeparator3,
                extractNum,
                toolStripSeparator6,
                delSmsItem,
                forwardingSmsItem,
                createSmsItem,
                sendSmsGroupItem,
                toolStripSeparator7,
                inviteItem
            });
            #endregion
            return conMenu;
        }

        /// <summary>
        /// 创建右键菜单对象_多个项目
        /// </summary>
        /// <returns></returns>
        public RealComContextMenu CreateRightBtnMenu_ManyItems()
        {
            RealComContextMenu conMenu = new RealComContextMenu();
            RealComToolStripMenuItem itemDel = new RealComToolStripMenuItem();
            itemDel.Text = "删除选中的短信";
            itemDel.Name="delCheckedItem";
            itemDel.Image = CloudRealImage.getImage("image//contact/delSms.png");
            itemDel.Click += new EventHandler(delCheckedItem_Click);
            RealComToolStripMenuItem itemInvite = new RealComToolStripMenuItem();
            itemInvite.Text = "邀请加入瑞聊";
            itemInvite.Name = "InviteCheckedItem";
            itemInvite.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");
            itemInvite.Click += new EventHandler(inviteItem_Click);

            conMenu.Items.AddRange(new ToolStripItem[] {
                itemDel,
                itemInvite
            });
            return conMenu;
        }

        /// <summary>
        /// 创建右键菜单对象_父节点
        /// </summary>
        /// <returns></returns>
        private RealComContextMenu CreateRightBtnMenu_ParentNode()
        {
            RealComContextMenu conMenu = new RealComContextMenu();
            RealComToolStripMenuItem itemDel = new RealComToolStripMenuItem();

            itemDel.Text = "删除该组记录";
            itemDel.Name = "delCheckedItem";
            itemDel.Image = CloudRealImage.getImage("image//contact/delSms.png");
            itemDel.Click += new EventHandler(delByGroup_Click);
            RealComToolStripMenuItem modiToReadItem = new RealComToolStripMenuItem();
            modiToReadItem.Text = "全部标记为已读";
            modiToReadItem.Name = "modiToReadItem";
            modiToReadItem.Image = CloudRealImage.getImage("image//contact/modifyToReaded.png");
            modiToReadItem.Click += new EventHandler(modiToReadItem_Click);

            // 
            // createSmsItem
            // 
            RealComToolStripMenuItem createSmsItem = new RealComToolStripMenuItem();
            createSmsItem.Name = "createSmsItem";
            createSmsItem.Text = "新建短信";
            createSmsItem.Image = CloudRealImage.getImage("image//contact/createSms.png");
            createSmsItem.Click += new EventHandler(createSmsItem_Click);

            conMenu.Items.AddRange(new ToolStripItem[] {
                itemDel,
                modiToReadItem,
                createSmsItem,
            });
            return conMenu;

        }

        #region 右键菜单处理函数
        
        /// <summary>
        /// 右键菜单_父节点_删除该组处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void delByGroup_Click(object sender, EventArgs e)
        {
            if (groupNodesList == null || groupNodesList.Count <= 0)
            {
                return;
            }
            RealComConfirmForm realComForm = new RealComConfirmForm("确定删除该组记录?");
            realComForm.ShowDialog();

            if (realComForm.isSelectedOK) 
            {
                //should delete from server
                for (int i = 0; i < groupNodesList.Count; i++)
                {
                    MessageChatModeBodyNode node = groupNodesList[i] as MessageChatModeBodyNode;
                    _sendPacketToMobileServer.sendRemoveMsgPacket(node.Msg.ID);
                }
                groupNodesList.Clear();
            }
        }
        /// <summary>
        /// 右键菜单_删除选中处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void delCheckedItem_Click(object sender, EventArgs e)
        {
            // One confirmation covers all marked messages; the answer is checked on each pass of
            // the loop, so cancelling sends nothing.
            RealComConfirmForm realComForm = new RealComConfirmForm("确认删除所有选中的短信?");
            realComForm.ShowDialog();

            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                MessageChatModeBodyNode node = (MessageChatModeBodyNode)checkedNodeList[i];
                if (realComForm.isSelectedOK)
                {
                    //should delete from server
                    _sendPacketToMobileServer.sendRemoveMsgPacket(node.Msg.ID);
                }
            }
        }
        /// <summary>
        /// 右键菜单_快速回复处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void replyMessageItem_Click(object sender, EventArgs e)
        {
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                string name = node.Msg.ADR;
                if (_form1.HtPhoneNumVcards[node.Msg.ADR] != null)
                {
                    name = (_form1.HtPhoneNumVcards[node.Msg.ADR] as vCard).FormattedName;
                }
                //in here to check if there's a SendSMS_form was created,if it is create a new one ,and focus it

                string formName = "SendSMSForm";
                Form form = Common_s.IsFormExistByFormName(formName);
                if (form != null)
                {
                    Common_s.ShowWindow_InStyle(form.Handle, RealComHelper.ShowWindowInStyle.SW_RESTORE);                                    
                    form.Activate();

                }
                else
                {
                    SendSMSForm send = new SendSMSForm(this._htvcard, node.Msg.ADR, 1, name, this._sendPacketToMobileServer);
                    send.Show();
                }
                   
            }
        }
        /// <summary>
        /// 右键菜单_回电处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void callMessageItem_Click(object sender, EventArgs e)
        {
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                this._sendPacketToMobileServer.sendCall_androidPacket(node.Msg.ADR);
            }
        }
        /// <summary>
        /// 右键菜单_删除该条处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void removeMessageItem_Click(object sender, EventArgs e)
        {
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                _sendPacketToMobileServer.sendRemoveMsgPacket(node.Msg.ID);
            }
        }

        /// <summary>
        /// 给提取号码的菜单添加子菜单
        /// </summary>
        /// <param name="itemSender"></param>
        /// <param name="_msg"></param>
        void addExtractNumItemSubMenu(RealComToolStripMenuItem itemSender, SMSMessage _msg)
        {
            if (itemSender == null || _msg == null)
            {
                return;
            }
            RealComContextMenu rcm = new RealComContextMenu();
            // The sender address is appended after a "#" so that it is scanned together with the
            // body, and the sender's own number is offered too.
            List<string> numOfmsg = Common_s.getNumbersInStr(_msg.BODY + "#" + _msg.ADR);
            

            if (!(numOfmsg.Count > 0))
            {
                itemSender.Enabled = false;
            }
            else
            {

                if (numOfmsg.Count < 1)
                {
                    return;
                }
                for (int i = 0; i < numOfmsg.Count; i++)
                {
                    RealComToolStripMenuItem item = new RealComToolStripMenuItem();
                    string strNumPlus = "";
                    string RegionName = PelbeRia.Common.getLocationRegion(numOfmsg[i]);
                    // The region is added in parentheses, and menuItemMouseEnter strips everything
                    // from the first "(" when the item is hovered. For example, "12345(X)" becomes
                    // "12345".
                    if (!string.IsNullOrWhiteSpace(RegionName))
                    {
                        strNumPlus += "(" + RegionName + ")";
                    }
                    item.Text = numOfmsg[i] + strNumPlus;

                    addSunConMenu_GetNum(item, item.Text);
                    rcm.Items.Add(item);
                }
                itemSender.DropDown = rcm;
                // The parent item gets the hover handler too, so hovering it writes its own text
                // into _currGetNum. The value becomes a number only once a number item is hovered,
                // which has to happen before any of that number's actions can be clicked.
                itemSender.EventHandlerMouseEnter += menuItemMouseEnter;
            }
        }
#region 给新的菜单项增加子菜单
        /// <summary>
        /// 独立出来一个菜单项子菜单的添加函数
        /// </summary>
        /// <param name="itemSender"></param>
        public void addSunConMenu_GetNum(RealComToolStripMenuItem itemSender,string num)
        {
            if (itemSender == null || string.IsNullOrWhiteSpace(num))
            {
                return;
            }
            num = Common_s.parsePhoneNumFromString(num);
            _currGetNum = string.Empty;
            RealComContextMenu rcm = new RealComContextMenu();
            rcm = CreateConMenu_GetNum();
            itemSender.DropDown = rcm;
            //in here need pay attention to the "EventHandlerMouseEnter'sign
            itemSender.EventHandlerMouseEnter += menuItemMouseEnter;

            // A number that fails the telephone check, or a session without a local phone
            // connection, disables SMS, call and both contact actions. Only the chat item stays
            // enabled, because it has no Name and so is never looked up.
            if (!Common_s.CheckIsTelephoneNum(num)||!_form1.IsLocalConnect_)
            {
                RealComToolStripMenuItem item0 = Common_s.GetCorrespondingMenuItem(rcm, "sendSmsItem");
                item0.Enabled = false;
                RealComToolStripMenuItem item1 = Common_s.GetCorrespondingMenuItem(rcm, "makeCallItem");
                item1.Enabled = false;
                RealComToolStripMenuItem item2 = Common_s.GetCorrespondingMenuItem(rcm, "addContactItem");
                item2.Enabled = false;
                RealComToolStripMenuItem item3 = Common_s.GetCorrespondingMenuItem(rcm, "addToExistContactItem");
                item3.Enabled = false;
            }
            else///如果格式检查正确
            {
                // A valid number that is already in the contact book keeps SMS and call enabled
                // but cannot be saved again.
                bool isContactExist = IsExistInContactBook(num);
                if (isContactExist)
                {
                    RealComToolStripMenuItem item2 = Common_s.GetCorrespondingMenuItem(rcm, "addContactItem");
                    item2.Enabled = false;
                    RealComToolStripMenuItem item3 = Common_s.GetCorrespondingMenuItem(rcm, "addToExistContactItem");
                    item3.Enabled = false;
                }
            }
        }

        /// <summary>
        /// 给子菜单项添加菜单
        /// </summary>
        /// <returns></returns>
        public RealComContextMenu CreateConMenu_GetNum()
        {
            RealComContextMenu conMenu = new RealComContextMenu();            
            // 
            // chatItem
            // 
            RealComToolStripMenuItem chatItem = new RealComToolStripMenuItem();
            chatItem.Text = "瑞聊会话";
            chatItem.Image = CloudRealImage.getImage("image//contact/chat.png");
            chatItem.Click += new EventHandler(chatItem_GetNum_Click);
            // 
            // sendSmsItem
            // 
            RealComToolStripMenuItem sendSmsItem = new RealComToolStripMenuItem();
            sendSmsItem.Name = "sendSmsItem";
            sendSmsItem.Text = "发送短信";
            sendSmsItem.Image = CloudRealImage.getImage("image//contact/openSendMessageImage.png");
            sendSmsItem.Click += new EventHandler(sendSmsItem_GetNum_Click);
            // 
            // makeCallItem
            // 
            RealComToolStripMenuItem makeCallItem = new RealComToolStripMenuItem();
            makeCallItem.Name = "makeCallItem";
            makeCallItem.Text = "呼叫";
            makeCallItem.Image = CloudRealImage.getImage("image//contact/makeCall.PNG");
            makeCallItem.Click += new EventHandler(makeCallItem_GetNum_Click);
            // 
            // addContactItem
            // 
            RealComToolStripMenuItem addContactItem = new RealComToolStripMenuItem();
            addContactItem.Name = "addContactItem";
            addContactItem.Text = "存为联系人";
            addContactItem.Image = CloudRealImage.getImage("image//contact/addCon.png");
            addContactItem.Click += new EventHandler(addContactItem_GetNum_Click);
            // 
            // addToExistContactItem
            // 
            RealComToolStripMenuItem addToExistContactItem = new RealComToolStripMenuItem();
            addToExistContactItem.Name = "addToExistContactItem";
            addToExistContactItem.Text = "添加到已有联系人";
            addToExistContactItem.Click += new EventHandler(addToExistContactItem_GetNum_Click);


            RealComToolStripSeparator toolStripSeparator3 = new RealComToolStripSeparator();
            RealComToolStripSeparator toolStripSeparator2 = new RealComToolStripSeparator();
            conMenu.Items.AddRange(new ToolStripItem[] {
                chatItem,
                toolStripSeparator3,
                sendSmsItem,
                makeCallItem,
                toolStripSeparator2,
                addContactItem,
                addToExistContactItem
            });
            return conMenu;
        }
        /// <summary>
        /// 菜单_瑞聊会话处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void chatItem_GetNum_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_currGetNum))
            { 
                return;
            }
            string name = string.Empty;
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                if (node == null)
                {
                    return;
                }

                _form1.openChatFormAction(_currGetNum);//打开用户聊天会话栏
            }
        }
        /// <summary>
        /// 菜单_发送短信处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void sendSmsItem_GetNum_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_currGetNum))
            {
                return;
            }
            string name = string.Empty;
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;                
                string num = _currGetNum;
                if (_form1.HtPhoneNumVcards[num] != null)
                {
                    num = (_form1.HtPhoneNumVcards[num] as vCard).FormattedName;
                }
                // The name is filled only when a message node is selected; otherwise an empty name
                // goes to the form.
                name = num;
            }
            //in here to check if there's a SendSMS_form was created,if it is create a new one ,and focus it
            string formName = "SendSMSForm";
            Form form = Common_s.IsFormExistByFormName(formName);
            if (form != null)
            {
                Common_s.ShowWindow_InStyle(form.Handle, RealComHelper.ShowWindowInStyle.SW_RESTORE);                               

                form.Activate();
            }
            else
            {
                SendSMSForm send = new SendSMSForm(this._htvcard, _currGetNum, 1, name, this._sendPacketToMobileServer);
                send.ShowDialog();
            }
        }
        /// <summary>
        /// 菜单_呼叫电话处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void makeCallItem_GetNum_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_currGetNum))
            { 
                return; 
            }
            string phone = Common_s.parsePhoneNumFromString(_currGetNum);
            if (string.IsNullOrWhiteSpace(phone))
            {
                RealComExceptionTipForm realComForm = new RealComExceptionTipForm("号码格式不正确，无法拨号");
                realComForm.ShowDialog();
            }
            else if (_form1.sendPacketToMobileServer.sendCall_androidPacket(phone))
            {
                _form1.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
            }
        }
        /// <summary>
        /// 菜单_添加到已有联系人处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void addToExistContactItem_GetNum_Click(object sender, EventArgs e)
        {
            //in here to check if there's a SelectSingleContactForm was created,if it is, focus it
            string formName = "SelectSingleContactForm";
            Form form = Common_s.IsFormExistByFormName(formName);
            if (form != null)
            {
                Common_s.ShowWindow_InStyle(form.Handle, RealComHelper.ShowWindowInStyle.SW_RESTORE);
                form.Activate();
            }
            else
            {
                SelectSingleContactForm selectForm = new SelectSingleContactForm(_form1.GetAllContactsVcard(), _form1);
                selectForm.SelectContactEventHandler += new SelectSingleContactForm.selectContactEventDelegate(selectForm_SelectContactEventHandler);
                selectForm.ShowDialog();
            }
        }

        /// <summary>
        /// Adds the hovered number as a work phone to the chosen card and opens the contact editor.
        /// If an editor for that card's id is already open, it is only brought forward and the
        /// number is not added.
        /// </summary>
        private void selectForm_SelectContactEventHandler(vCard card, ContactChatObj cco, Image imgHead, bool isNeedRegetVCard=false)
        {
            vCard tempCard = null;
            // When asked to reload, the card with the same UniqueId is looked for in the main
            // vCard table. The comparison sits inside the phone loop, so a table card with no
            // phones is never chosen; when nothing matches, the card passed in is used.
            if (isNeedRegetVCard)
            {
                bool isHaveVcard = false;
                foreach (DictionaryEntry de in _form1.HtVcards)
                {
                    vCard card1 = de.Value as vCard;

                    foreach (vCardPhone item in card1.Phones)
                    {
                        if (card.UniqueId == card1.UniqueId)
                        {
                            tempCard = card1;
                            isHaveVcard = true;
                            break;
                        }
                    }
                    if (isHaveVcard)
                    {
                        break;
                    }
                }
            }
            if (tempCard == null)
            {
                tempCard = card;
            }

            // The editor is found by a window name built from the card id, so an editor opened
            // under another id is not detected here.
            string formName = "ModifyConForm" + card.UniqueId;//因为这唯一ID会改变，因此这种方法不可取
            Form form = Common_s.IsFormExistByFormName(formName);
            if (form != null)
            {
                Common_s.ShowWindow_InStyle(form.Handle, RealComHelper.ShowWindowInStyle.SW_RESTORE);
                form.Activate();
            }
            else
            {
                string num = _currGetNum;

                vCardPhone newPhone = new vCardPhone(num, vCardPhoneTypes.work);
                // The phone is added to the card object itself. When that card came from HtVcards,
                // the table entry has the new phone before the editor saves anything.
                tempCard.Phones.Add(newPhone);
                ModifyConForm_PermitRepeat modifyCon = new ModifyConForm_PermitRepeat(this._sendPacketToMobileServer, tempCard, 1, imgHead, null,true,true);
                modifyCon.ContactServerInfo = cco;
                modifyCon.Show();
            }
        }
        
        /// <summary>
        /// 菜单_存为联系人处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void addContactItem_GetNum_Click(object sender, EventArgs e)
        {
            if (_form1 == null)
            {
                return; 
            }
            vCardPhone newPhone = new vCardPhone(_currGetNum, vCardPhoneTypes.work);            

            Common_s.CurrConCard.Phones.Clear();
            Common_s.CurrConCard.Phones.Add(newPhone);

            this._eventHandlerAddCon.Invoke(sender, e);
        }
        /// <summary>
        /// 鼠标移动到此菜单处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void menuItemMouseEnter(object sender, System.EventArgs e)
        {
            RealComToolStripMenuItem item = (RealComToolStripMenuItem)sender;
            string strText = item.Text;
            if (strText.Contains("("))
            {
                strText = strText.Substring(0, strText.IndexOf("("));
            }
            _currGetNum = strText;
            item.ShowDropDown();
        }
        #endregion
        #endregion
#endregion

        void getNumber_Click(object sender, EventArgs e)
        {
            // Opens a number dialog for the clicked item's text, including any region suffix, with
            // the main form attached.
            PNumberForm pnf = new PNumberForm(((ToolStripMenuItem)(sender as RealComToolStripMenuItem)).Text, _sendPacketToMobileServer);
            pnf.MainForm = _form1;
            pnf.ShowDialog();
        }
        /// <summary>
        /// 菜单_打开短信会话界面处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void chatItem_Click(object sender, EventArgs e)
        {
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                if (node == null)
                {
                    return;
                }

                openChatFormAction(node, false);//打开用户聊天会话栏
            }
        }
        /// <summary>
        /// Opens an invite window named after the selected sender. With at most one marked message
        /// only that message is invited; with more, the cards and chat states of every marked
        /// sender are passed together.
        /// </summary>
        void inviteItem_Click(object sender, EventArgs e)
        {
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                //in here to check if there's an InviteForm was created,if it is, focus it
                string formName = "InviteForm_" + node.Msg.ADR;
                Form form = Common_s.IsFormExistByFormName(formName);
                if (form != null)
                {
                    InviteForm inviteF = (InviteForm)form;
                    inviteF.Activate();
                    Common_s.ShowWindow_InStyle(inviteF.Handle, RealComHelper.ShowWindowInStyle.SW_RESTORE);                                             
                }
                else
                {
                    if (!(checkedNodeList.Count > 1))//如果选中的身体节点列表的数量不大于1
                    {
                        InviteForm inviteF = new InviteForm(_sendPacketToMobileServer, node.Msg);
                        inviteF.Show();
                        // The window name is set after Show. The next click looks for this name,
                        // so it brings this window forward instead of opening a second one.
                        inviteF.Name = formName;
                    }
                    else
                    {
                        InviteForm inviteF = new InviteForm(_sendPacketToMobileServer, GetCheckedContactsCard(), GetCheckedContactsStatus());
                        inviteF.Show();
                        inviteF.Name = formName;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a UniqueId-to-card table for the marked messages and returns null when nothing is
        /// marked. A sender with a card is added once, whatever the number of messages. A sender
        /// without one gets a temporary card named from the message, with the table's current size
        /// as its id; for example, the third entry added gets "2".
        /// </summary>
        private Hashtable GetCheckedContactsCard()
        {
            if (checkedNodeList == null || checkedNodeList.Count <= 0)
            {
                return null;            
            }
            Hashtable htPhoneNumVcards = new Hashtable();
            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                MessageChatModeBodyNode node = checkedNodeList[i] as MessageChatModeBodyNode;
                string phoneNum = node.Msg.ADR;

                vCard vCard;
                if (_form1.HtPhoneNumVcards.Contains(phoneNum))
                {
                    vCard = _form1.HtPhoneNumVcards[phoneNum] as vCard;
                    if (!htPhoneNumVcards.Contains(vCard.UniqueId))
                    {
                        htPhoneNumVcards.Add(vCard.UniqueId, vCard);
                    }                    
                }
                else
                {
                    vCard = new vCard();
                    vCard.FormattedName = node.Msg.FN;
                    vCard.Phones.Add(new vCardPhone(node.Msg.ADR));
                    vCard.UniqueId = "tel:" + phoneNum;
                    if (!htPhoneNumVcards.Contains(vCard.UniqueId))
                    {
                        htPhoneNumVcards.Add(vCard.UniqueId, vCard);
                    }
                }
            }

            return htPhoneNumVcards;
        }

        /// <summary>
        /// Builds a phone-to-chat-state table for the marked messages and returns null when nothing
        /// is marked. Senders without a known state get a new object marked unRegist, so the invite
        /// form always has an entry for each number.
        /// </summary>
        private Hashtable GetCheckedContactsStatus()
        {
            if (checkedNodeList == null || checkedNodeList.Count <= 0)
            {
                return null;
            }
            Hashtable htPhoneChatStateR = new Hashtable();
            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                MessageChatModeBodyNode node = checkedNodeList[i] as MessageChatModeBodyNode;
                if (_form1.HtPhoneChatStateR.Contains(node.Msg.ADR))
                {
                    if (!htPhoneChatStateR.Contains(node.Msg.ADR))
                    {
                        htPhoneChatStateR.Add(node.Msg.ADR, _form1.HtPhoneChatStateR[node.Msg.ADR] as ContactChatObj);
                    }
                }
                else
                {
                    ContactChatObj cco = new ContactChatObj();
                    cco.NameInPhone = node.Msg.FN;
                    cco.onlineState = ContactChatObj.OnlineState.unRegist;
                    cco.phoneNumber = node.Msg.ADR;
                    if (!htPhoneChatStateR.Contains(cco.phoneNumber))
                    {
                        htPhoneChatStateR.Add(cco.phoneNumber, cco);
                    }
                }
            }

            return htPhoneChatStateR;
        }
        /// <summary>
        /// 菜单_修改为已读处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void modiToReadItem_Click(object sender, EventArgs e)
        {
            ModifyUnReadSmsToRead();
        }
        /// <summary>
        /// 菜单_回复短信处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void replySmsItem_Click(object sender, EventArgs e)
        {
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                string name = node.Msg.ADR;
                if (_form1.HtPhoneNumVcards[node.Msg.ADR] != null)
                {
                    name = (_form1.HtPhoneNumVcards[node.Msg.ADR] as vCard).FormattedName;
                }
                //in here to check if there's a SendSMS_form was created,if it is create a new one ,and focus it
                string formName = "SendSMSForm";
                Form form = Common_s.IsFormExistByFormName(formName);
                if (form != null)
                {
                    Common_s.ShowWindow_InStyle(form.Handle, RealComHelper.ShowWindowInStyle.SW_RESTORE);                                             
                    form.Activate();

                }
                else
                {
                    SendSMSForm send = new SendSMSForm(this._htvcard, node.Msg.ADR, 4, name, this._sendPacketToMobileServer);
                    send.Show();
                }
            }
        }
        /// <summary>
        /// 菜单_转发短信处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void forwardingSmsItem_Click(object sender, EventArgs e)
        {
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                string name = node.Msg.FN;
                // When FN is one of these two literal values, the sender address is used as the
                // name.
                if (name.Equals("未知") || name.Equals("null"))
                {
                    name = node.Msg.ADR;
                }
                //in here to check if there's a SendSMS_form was created,if it is create a new one ,and focus it
                string formName = "SendSMSForm";
                Form form = Common_s.IsFormExistByFormName(formName);
                if (form != null)
                {
                    Common_s.ShowWindow_InStyle(form.Handle, RealComHelper.ShowWindowInStyle.SW_RESTORE);                                             
                    form.Activate();

                }
                else
                {
                    SendSMSForm send = new SendSMSForm(this._htvcard, null, 2, null, node.Msg.BODY, this._sendPacketToMobileServer);
                    send.Show();
                }
            }
        }
        /// <summary>
        /// 菜单_提取号码处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void extractNumItem_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 菜单_删除短信处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void delSmsItem_Click(object sender, EventArgs e)
        {
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                RealComConfirmForm realComForm = new RealComConfirmForm("确定删除短信?");
                realComForm.ShowDialog();
                if (realComForm.isSelectedOK)
                {
                    //should delete from server
                    _sendPacketToMobileServer.sendRemoveMsgPacket(node.Msg.ID);
                }
            }
        }
        /// <summary>
        /// 菜单_新建信息处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void createSmsItem_Click(object sender, EventArgs e)
        {
            //in here to check if there's a SendSMS_form was created,if it is create a new one ,and focus it
            string formName = "SendSMSForm";
            Form form = Common_s.IsFormExistByFormName(formName);
            if (form != null)
            {
                Common_s.ShowWindow_InStyle(form.Handle, RealComHelper.ShowWindowInStyle.SW_RESTORE);                    
                form.Activate();
            }
            else
            {
                SendSMSForm send = new SendSMSForm(this._htvcard, null, 1, null, null, this._sendPacketToMobileServer);
                send.Show();
            }
        }
        /// <summary>
        /// 菜单_群发信息处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void sendSmsGroupItem_Click(object sender, EventArgs e)
        {
            if (messageChatModeTreeView.SelectedNode is MessageChatModeBodyNode)
            {
                MessageChatModeBodyNode node = messageChatModeTreeView.SelectedNode as MessageChatModeBodyNode;
                //in here to check if there's a SendSMS_form was created,if it is create a new one ,and focus it
                string formName = "SendSMSForm";
                Form form = Common_s.IsFormExistByFormName(formName);
                if (form != null)
                {
                    Common_s.ShowWindow_InStyle(form.Handle, RealComHelper.ShowWindowInStyle.SW_RESTORE);                                             
                    form.Activate();
                }
                else
                {
                    SendSMSForm send = new SendSMSForm(this._htvcard, null, 3, null, null, this._sendPacketToMobileServer);
                    send.Show();
                }
            }
        }


        /// <summary>
        /// Returns the 14 by 14 checkbox hit rectangle for a row. It sits 35 pixels in from the
        /// right edge and 8 pixels below the row top, and ignores the node's X position. For
        /// example, a row width of 325 and a node top of 60 give (290, 68, 14, 14).
        /// </summary>
        public Rectangle getCheckBoxP(Rectangle bounds1, Int32 width)
        {
            Rectangle textBounds = new Rectangle(0, 0, 0, 0);
            textBounds.X += width - 35;
            textBounds.Y += bounds1.Y + 5 + 3;
            textBounds.Width = 14;
            textBounds.Height = 14;
            return textBounds;
        }

        delegate void callMeAddMessage(SMSMessage mes);
        /// <summary>
        /// Inserts one message, calling itself again through Invoke when the call is made on
        /// another thread; Invoke waits for the UI thread to finish. Messages are grouped by
        /// contact card id, or by "#" plus the number when there is no card. Inside a group,
        /// messages are ordered newest first by LongTime.
        /// </summary>
        public void threadAddMessage(SMSMessage mes)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeAddMessage(threadAddMessage), new object[] { mes });
            }
            else
            {
                #region Logic
                int count_ = 0;
                string num = mes.ADR;
                string uniqueId = null;
                long dateTime = 0;
                string name = mes.ADR;
                try
                {
                    // DATE is read as milliseconds and reduced to whole seconds, so "5000" becomes
                    // 5. Text that does not parse gives 0, which places the message below every
                    // dated one in its group.
                    dateTime = long.Parse(mes.DATE) / 1000;
                }
                catch (Exception)
                {
                    dateTime = 0;
                }
                
                if (_htPhoneNumVcards[num] != null)
                {
                    uniqueId = (_htPhoneNumVcards[num] as vCard).UniqueId;
                    name = (_htPhoneNumVcards[num] as vCard).FormattedName;
                }
                else
                {
                    uniqueId = "#" + num;
                }
                //in here ,compare the longtime of chatmodemessage mostly condition is the latest message.
                if (messageChatModeTreeView.Nodes.Count == 0)
                {                   
                    MessageChatModeRootNode root = new MessageChatModeRootNode(name, mes.ADR, 1);
                    root.MessageChatRootID = uniqueId;
                    root.LongLatestTiem = dateTime;
                    root.Checked = false;
                    MessageChatModeBodyNode body = new MessageChatModeBodyNode(name, mes);
                    root.Nodes.Insert(0, body);
                    root.LongLatestTiem = dateTime;
                    messageChatModeTreeView.Nodes.Insert(messageChatModeTreeView.Nodes.Count, root);                   
                    
                }
                else//first must compare the core id of root node ,if is equal,second compare the longtime of every node
                {
                    // Looks for the sender's group. The new message goes before the first child
                    // that is strictly older, so a message with the same time as an existing one
                    // goes after it.
                    for (int i = 0; i < messageChatModeTreeView.Nodes.Count; i++)//compare coreid in root node
                    {
                        if (messageChatModeTreeView.Nodes[i] is MessageChatModeRootNode)
                        {
                            MessageChatModeRootNode root = messageChatModeTreeView.Nodes[i] as MessageChatModeRootNode;
                            //in here is not a new group,it must be add in existed grop,just to compare the childnode's longtime and make the sort
                            if (root.MessageChatRootID.Equals(uniqueId))
                            {                                                              
                                for (int j = 0; j < root.Nodes.Count; j++)//compare longtime in body node
                                {
                                    MessageChatModeBodyNode body = (MessageChatModeBodyNode)root.Nodes[j];
                                   
                                    //in here if exist,we should make a move
                                    if (dateTime > body.LongTime)//just when the root node is latest,we insert
                                    {
                                        MessageChatModeBodyNode reBody = new MessageChatModeBodyNode(name, mes);
                                        root.Nodes.Insert(j, reBody);
                                        count_ = 1;
                                        // Only a message that becomes its group's newest updates
                                        // the group time. The group then moves to the top only if
                                        // it is newer than the first group; otherwise it keeps its
                                        // place. For example, with groups at 50, 40 and 30, a
                                        // message at 45 for the third group leaves that group
                                        // third.
                                        if (j == 0)//only insert first node in ,we update the latest time
                                        {
                                            root.LongLatestTiem = dateTime;
                                            long temp = (messageChatModeTreeView.Nodes[0] as MessageChatModeRootNode).LongLatestTiem;
                                            //in here if the insert node's longtime is larger than the CTMM,we also perform insert
                                            if (dateTime > temp)
                                            {
                                                messageChatModeTreeView.Nodes.Remove(root);
                                                messageChatModeTreeView.Nodes.Insert(0, root);
                                            }
                                        }
                                        root.updateCount(root.Nodes.Count);//to update the count and time                                            
                                        break;
                                    }
                                }
                                // No child was older, so the message goes last in its group and
                                // the group time is unchanged.
                                if (count_ == 0)//root node is earliest , we insert it as the last
                                {
                                    MessageChatModeBodyNode reBody = new MessageChatModeBodyNode(name, mes);
                                    root.Nodes.Insert(root.Nodes.Count, reBody);
                                    count_ = 1;                                        
                                    root.updateCount(root.Nodes.Count);
                                    break;
                                }
                                break;
                            }
                        }
                    }
                    // No group matched, so a new group is created before the first group whose
                    // latest time is strictly smaller. For example, with groups at 50, 40 and 30,
                    // a new group at 35 goes to position 2; one at 30 or older is appended.
                    if (count_ == 0)//just process this on condition that it is a new root node not exist
                    {
                        for (int i = 0; i < messageChatModeTreeView.Nodes.Count; i++)
                        {
                            if (messageChatModeTreeView.Nodes[i] is MessageChatModeRootNode)
                            {
                                MessageChatModeRootNode root = messageChatModeTreeView.Nodes[i] as MessageChatModeRootNode;
                                if (dateTime > root.LongLatestTiem)//insert in number[i]
                                {                                
                                    MessageChatModeRootNode root1 = new MessageChatModeRootNode(name, mes.ADR, 1);
                                    root1.MessageChatRootID = uniqueId;
                                    root1.LongLatestTiem = dateTime;
                                    root1.Checked = false;
                                    MessageChatModeBodyNode body = new MessageChatModeBodyNode(name, mes);
                                    root1.Nodes.Insert(0, body);
                                    root1.LongLatestTiem = dateTime;
                                    messageChatModeTreeView.Nodes.Insert(i, root1);                                   
                                    count_ = 1;
                                    break;
                                }
                            }
                        }
                        if (count_ == 0)
                        {
                            MessageChatModeRootNode root1 = new MessageChatModeRootNode(name, mes.ADR, 1);
                            root1.MessageChatRootID = uniqueId;
                            root1.LongLatestTiem = dateTime;
                            root1.Checked = false;
                            MessageChatModeBodyNode body = new MessageChatModeBodyNode(name, mes);
                            root1.Nodes.Insert(0, body);
                            root1.LongLatestTiem = dateTime;
                            messageChatModeTreeView.Nodes.Insert(messageChatModeTreeView.Nodes.Count, root1);
                            count_ = 1;
                        }
                        
                    }
                }
                #endregion
            }
        }

        delegate void callMeRemoveMessage(string strMsgId);
        /// <summary>
        /// Removes the message with this ID, calling itself again through Invoke when needed. IDs
        /// are compared as strings and the search stops at the first match.
        /// </summary>
        public void threadRemoveMessage(string strMsgId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeRemoveMessage(threadRemoveMessage), new object[] { strMsgId });
            }
            else
            {
                #region Logic
                //it must be identify in messaage tree
                for (int i = 0; i < messageChatModeTreeView.Nodes.Count; i++)
                {
                    if (messageChatModeTreeView.Nodes[i] is MessageChatModeRootNode)
                    {
                        MessageChatModeRootNode root = messageChatModeTreeView.Nodes[i] as MessageChatModeRootNode;
                        for (int j = 0; j < root.Nodes.Count; j++)
                        {
                            if (root.Nodes[j] is MessageChatModeBodyNode)
                            {
                                MessageChatModeBodyNode body = root.Nodes[j] as MessageChatModeBodyNode;
                                if (body.Msg.ID.ToString().Equals(strMsgId))
                                {                                    
                                    #region move
                                    // Removing the only child removes the whole group, so no empty
                                    // group row is left; otherwise the group's count is refreshed.
                                    if (root.Nodes.Count == 1)//is the last ,remove root
                                    {
                                        messageChatModeTreeView.Nodes.Remove(root);
                                    }
                                    else
                                    {
                                        root.Nodes.Remove(body);
                                        root.updateCount(root.Nodes.Count);
                                    }
                                    // Keeps checkedNodeList from holding a node that is no longer
                                    // in the tree, which would otherwise still count toward the
                                    // multi-item menu and bulk actions.
                                    RemoveNodeFromCheckedList(body);
                                    return;
                                    #endregion
                                }
                            }
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// 删除一个节点之后要检查一下这个节点是否在被选中的list中，如果有，那么要删去，然后再检查接下来删除的时候是否还存在选中该节点的情况发生
        /// </summary>
        /// <param name="node"></param>
        private void RemoveNodeFromCheckedList(MessageChatModeBodyNode node)
        {
            if (checkedNodeList == null || checkedNodeList.Count == 0 || node == null)
            {
                return;
            }
            if (!checkedNodeList.Contains(node))
            {
                return;
            }
            checkedNodeList.Remove(node);
        }
        delegate void callMeFresh();

        /// <summary>
        /// 将Timestamp转换成日期
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime GetDateTimeILong(long timeStamp)
        {
            DateTime dateTimeStart = DateTime.Parse("1970-01-01 00:00:00");
            return dateTimeStart.AddSeconds(timeStamp);
        }

        /// <summary>
        /// Resizes the control and the tree together, because the tree is not docked and would
        /// otherwise keep its old size.
        /// </summary>
        public void freshSize(Size size)
        {
            this.Size = size;
            messageChatModeTreeView.Size = size;
            messageChatModeTreeView.Invalidate();
        }

        /// <summary>
        /// On its first call it expands every group and selects the top group. After that each call
        /// swaps states: if any group is open, it records which positions are open, collapses all
        /// groups and selects the first. If none is open, it reopens the recorded positions and
        /// selects the first of them.
        /// </summary>
        public void freshExplan()
        {
            if (messageChatModeTreeView.Nodes.Count == 0)
            {
                return;
            }
            bool firstallCollapse = false;
            // Looks for at least one expanded group; only then are the open positions recorded
            // again. A call that finds everything collapsed keeps the list recorded last time.
            for (int i = 0; i < messageChatModeTreeView.Nodes.Count; i++)
            {
                if (messageChatModeTreeView.Nodes[i] is MessageChatModeRootNode)
                {
                    MessageChatModeRootNode root = messageChatModeTreeView.Nodes[i] as MessageChatModeRootNode;
                    if (root.IsExpanded)
                    {
                        firstallCollapse = true;
                        break;
                    }
                }
            }
            if (firstallCollapse)
            {
                _explanList.Clear();
                for (int i = 0; i < messageChatModeTreeView.Nodes.Count; i++)
                {
                    if (messageChatModeTreeView.Nodes[i] is MessageChatModeRootNode)
                    {
                        MessageChatModeRootNode root = messageChatModeTreeView.Nodes[i] as MessageChatModeRootNode;
                        if (root.IsExpanded)
                        {
                            _explanList.Add(i);
                        }
                    }
                }
            }
            if (isfirstExplan)
            {
                isfirstExplan = false;
                messageChatModeTreeView.ExpandAll();
                MessageChatModeRootNode root = messageChatModeTreeView.Nodes[0] as MessageChatModeRootNode;
                messageChatModeTreeView.SelectedNode = root;
                messageChatModeTreeView.Nodes[0].EnsureVisible();
            }
            else
            {
                if (firstallCollapse)
                {
                    messageChatModeTreeView.CollapseAll();
                    messageChatModeTreeView.SelectedNode = messageChatModeTreeView.Nodes[0];
                }
                else
                {
                    messageChatModeTreeView.SuspendLayout();
                    int num = 0;
                    // The saved indices are positions, so groups that are added or moved between
                    // the two calls change which conversations open again. For example, with saved
                    // [0, 2], groups 0 and 2 are expanded and group 0 is selected; with an empty
                    // list nothing opens and group 0 is selected.
                    for (int i = 0; i < _explanList.Count; i++)
                    {
                        int num1 = (int)(_explanList[i]);
                        if (num1 >= messageChatModeTreeView.Nodes.Count)
                        {
                            continue;
                        }
                        num = (int)_explanList[0];
                        MessageChatModeRootNode root = messageChatModeTreeView.Nodes[num1] as MessageChatModeRootNode;
                        root.Expand();
                    }
                    messageChatModeTreeView.SelectedNode = messageChatModeTreeView.Nodes[num];
                    messageChatModeTreeView.Nodes[num].EnsureVisible();
                    messageChatModeTreeView.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Empties the tree on the UI thread. It does not touch the mark lists or the saved
        /// expansion state.
        /// </summary>
        public void threadFreshInitTreeView()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeFresh(threadFreshInitTreeView));
            }
            else
            {
                #region Logic
                messageChatModeTreeView.Nodes.Clear();
                #endregion
            }
        }

        /// <summary>
        /// 检验Contactbook中是否存在指定号码 
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public bool IsExistInContactBook(string num)
        {
            if (string.IsNullOrWhiteSpace(num))
            {
                return false;
            }
            if (_htPhoneNumVcards == null || _htPhoneNumVcards.Count == 0)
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
        /// 标记为已读
        /// </summary>
        /// <param name="messageId"></param>
        public void setMessageRead(int messageId)
        {
            for (int i = 0; i < messageChatModeTreeView.Nodes.Count; i++)
            {
                if (messageChatModeTreeView.Nodes[i] is MessageChatModeRootNode)
                {
                    MessageChatModeRootNode root = messageChatModeTreeView.Nodes[i] as MessageChatModeRootNode;
                    for (int j = 0; j < root.Nodes.Count; j++)
                    {
                        if (root.Nodes[j] is MessageChatModeBodyNode)
                        {
                            MessageChatModeBodyNode body = root.Nodes[j] as MessageChatModeBodyNode;
                            if (body.Msg.ID == messageId)
                            {
                                body.MessageState = 11;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 全部阅读处理函数
        /// </summary>
        private void ModifyUnReadSmsToRead()
        {
            for (int i = 0; i < messageChatModeTreeView.Nodes.Count; i++)
            {
                if (messageChatModeTreeView.Nodes[i] is MessageChatModeRootNode)
                {
                    MessageChatModeRootNode root = messageChatModeTreeView.Nodes[i] as MessageChatModeRootNode;
                    for (int j = 0; j < root.Nodes.Count; j++)
                    {
                        if (root.Nodes[j] is MessageChatModeBodyNode)
                        {
                            MessageChatModeBodyNode body = root.Nodes[j] as MessageChatModeBodyNode;
                            if(body.MessageState==12)
                            {
                                body.MessageState = 11;
                                body.Msg.TYPE = 11;
                                _sendPacketToMobileServer.sendSetMessageType(body.Msg.ID.ToString());

                                //Modify DB MESSAGE: to Read
                                _form1.messagePanelControl.setMessageRead(body.Msg.ID);
                            }
                        }
                    }
                }
            }

            messageChatModeTreeView.Invalidate();
        }


        /// <summary>
        /// 获取已经短信联系使用者字符集合，格式是phone#name.phone#name
        /// </summary>
        /// <returns></returns>
        public ArrayList GetContactedListBySms()
        {
            ArrayList UsedContacts = new ArrayList();
            for (int i = 0; i < messageChatModeTreeView.Nodes.Count; i++)
            {
                MessageChatModeRootNode root = messageChatModeTreeView.Nodes[i] as MessageChatModeRootNode;
                MessageChatModeBodyNode body = root.Nodes[0] as MessageChatModeBodyNode;
                string strTelephone = body.Msg.ADR;
                string strName = body.Msg.FN;
               string strFriendString=  strTelephone + "#" + strName;//#为分隔符
                if (!UsedContacts.Contains(strFriendString) && !string.IsNullOrWhiteSpace(strTelephone))
                {
                    UsedContacts.Add(strFriendString);
                }

            }
            return UsedContacts;

        }

        /// <summary>
        /// Disables the invite, call, add, SMS and delete items on the single-message and
        /// multi-item menus when there is no local phone connection. Each lookup result is checked
        /// for null before it is used.
        /// </summary>
        private void OnlineWithoutMobileMode_Handle()
        {
            RealComToolStripMenuItem item0 = Common_s.GetCorrespondingMenuItem(_conMenu, "inviteItem");
            RealComToolStripMenuItem item1 = Common_s.GetCorrespondingMenuItem(_conMenu, "makeCallItem");
            RealComToolStripMenuItem item2 = Common_s.GetCorrespondingMenuItem(_conMenu, "addConItem");
            RealComToolStripMenuItem item3 = Common_s.GetCorrespondingMenuItem(_conMenu, "sendSmsItem");
            RealComToolStripMenuItem item4 = Common_s.GetCorrespondingMenuItem(_conMenu, "delThisConItem");

            RealComToolStripMenuItem item5 = Common_s.GetCorrespondingMenuItem(_conMenuOfManyItems, "delCheckedItem");
            RealComToolStripMenuItem item6 = Common_s.GetCorrespondingMenuItem(_conMenuOfManyItems, "InviteCheckedItem");
            if (!_form1.IsLocalConnect_)
            {
                if (item0 != null)
                {
                    item0.Enabled = false;
                }
                if (item1 != null)
                {
                    item1.Enabled = false;
                }
                if (item2 != null)
                {
                    item2.Enabled = false;
                }
                if (item3 != null)
                {
                    item3.Enabled = false;
                }
                if (item4 != null)
                {
                    item4.Enabled = false;
                }

                if (item5 != null)
                {
                    item5.Enabled = false;
                }

                if (item6 != null)
                {
                    item6.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sets the menu items according to the connection state and must be called after the menu
        /// that is about to be shown has been stored in its field. Without a local phone
        /// connection, every action that needs the phone is disabled on all three menus. With one,
        /// onlineState 99 disables only the two invite items.
        /// </summary>
        private void ContextMenuHandle()
        {
            RealComToolStripMenuItem item0 = Common_s.GetCorrespondingMenuItem(_conMenu, "inviteItem");
            RealComToolStripMenuItem item1 = Common_s.GetCorrespondingMenuItem(_conMenu, "replySmsItem");
            RealComToolStripMenuItem item3 = Common_s.GetCorrespondingMenuItem(_conMenu, "forwardingSmsItem");
            RealComToolStripMenuItem item4 = Common_s.GetCorrespondingMenuItem(_conMenu, "createSmsItem");
            RealComToolStripMenuItem item5 = Common_s.GetCorrespondingMenuItem(_conMenu, "sendSmsGroupItem");
            RealComToolStripMenuItem item6 = Common_s.GetCorrespondingMenuItem(_conMenu, "modiToReadItem");
            RealComToolStripMenuItem item7 = Common_s.GetCorrespondingMenuItem(_conMenu, "delSmsItem");
            RealComToolStripMenuItem item8 = Common_s.GetCorrespondingMenuItem(_conMenuOfManyItems, "delCheckedItem");
            RealComToolStripMenuItem item9 = Common_s.GetCorrespondingMenuItem(_conMenuOfManyItems, "InviteCheckedItem");

            RealComToolStripMenuItem item10 = Common_s.GetCorrespondingMenuItem(conMenuOfPareNode, "createSmsItem");
            RealComToolStripMenuItem item11 = Common_s.GetCorrespondingMenuItem(conMenuOfPareNode, "modiToReadItem");
            RealComToolStripMenuItem item12 = Common_s.GetCorrespondingMenuItem(conMenuOfPareNode, "delCheckedItem");

            if (!_form1.IsLocalConnect_)
            {
                if (item0 != null)
                {
                    item0.Enabled = false;
                }
                if (item1 != null)
                {
                    item1.Enabled = false;
                }
                if (item7 != null)
                {
                    item7.Enabled = false;
                }
                if (item8 != null)
                {
                    item8.Enabled = false;
                }
                if (item9 != null)
                {
                    item9.Enabled = false;
                }

                if (item3 != null)
                {
                    item3.Enabled = false;
                }
                if (item4 != null)
                {
                    item4.Enabled = false;
                }

                if (item5 != null)
                {
                    item5.Enabled = false;
                }

                if (item6 != null)
                {
                    item6.Enabled = false;
                }

                if (item11 != null)
                {
                    item11.Enabled = false;
                }
                if (item10 != null)
                {
                    item10.Enabled = false;
                }
                if (item12 != null)
                {
                    item12.Enabled = false;
                }
            }
            else if (_form1.onlineState == (int)Common_s.OnlineState.Offline)
            {
                if (item0 != null)
                {
                    item0.Enabled = false;
                }
                if (item9 != null)
                {
                    item9.Enabled = false;
                }
            }

        }

        /// <summary>
        /// Plain flag that is stored for other code to read; nothing in this control reads it.
        /// </summary>
        public bool IsRequestConIsRegis
        {
            get { return _isRequestConIsRegis; }
            set { _isRequestConIsRegis = value; }
        }

		public SendPacketToMobileServer SendPacketToMobileServer
        {
            get { return _sendPacketToMobileServer; }
            set { _sendPacketToMobileServer = value; }
        }

        /// <summary>
        /// The callback that the save-as-contact action hands control to once the new phone is in
        /// Common_s.CurrConCard.
        /// </summary>
        public EventHandler EventHandlerAddCon
        {
            get { return _eventHandlerAddCon; }
            set { _eventHandlerAddCon = value; }
        }
	}
}
