/*
 * Shows the user's recent contacts as a tree of ContactTreeNode rows and handles the actions taken
 * on them. GetRecentlyInfoFromDB opens the per-user store and loads the ordered list of phone
 * numbers. drawContacts then turns each number into a node, using the owning form's vCards or a
 * placeholder card, and UpdateRecentTree moves or inserts a number at the top while persisting the
 * change. Mouse and key handlers keep a Ctrl-click multi-check list and build context menus whose
 * items open chat, call, SMS, details and invite windows or remove entries, always store-first and
 * then from the tree. Methods meant for background threads marshal onto the UI thread with Invoke
 * before touching nodes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using MelsaRia.VallaZaControl.VallaZaContextMenu;

using VallaZaVcard;
using PelbeRia;


namespace PelveRex.userControl
{
    public class RecentlyContactControl : UserControl
    {
        /// <summary>
        /// The only child view. Most loops cast every top-level node to ContactTreeNode without a
        /// type check, so only ContactTreeNode instances are ever added to it.
        /// </summary>
        public RecentlyTreeView recentlyTreeView = new RecentlyTreeView();
        private Form1 _form1;
        private SendPacketToMobileServer _sendPacketToMobileServer;     //发送数据到手机服务端
        /// <summary>
        /// Set on every click, right or not. chatItem_Click and makeCallItem_Click
        /// hit-test this point again as a guard before acting on the selected node.
        /// </summary>
        private Point _mouseRightButtonClickLoc = new Point(0, 0);      //鼠标右击会话列表的位置
        private EventHandler _eventHandlerAddCon = null;

        /// <summary>
        /// Created by GetRecentlyInfoFromDB. While it is null, RemoveThisContact does nothing and
        /// UpdateRecentTree reorders the tree without persisting.
        /// </summary>
        private RecentlyDBOperate _dbop = null;
        /// <summary>
        /// Phone number strings in stored order. drawContacts builds nodes in this order, and
        /// DelNode removes the first matching entry so a later redraw won't bring a removed number
        /// back.
        /// </summary>
        private ArrayList _recentListFromDB = new ArrayList();
        /// <summary>
        /// Maps each non-blank address-book number to a vCard. updateContactLoginState builds it
        /// lazily, and drawContacts rebuilds it when it redraws an already shown tree.
        /// </summary>
        private Hashtable _htPhonesInContactList = null;//保存通讯录里面的手机号码与vCard对应
        /// <summary>
        /// FormattedName given to cards made up for numbers with no address-book match.
        /// openUserInfoItem_Click compares against this text to refuse opening details.
        /// </summary>
        private readonly string STRANGER = "[未命名]";

        private VallaZaContextMenu _conMenu = null;
        private VallaZaContextMenu _conMenuOfManyItems = null;

        /// <summary>
        /// Nodes checked with Ctrl-click. Every add is guarded by Contains, so a node appears at
        /// most once, and each entry's IsChecked is set true when it is added.
        /// </summary>
        private ArrayList checkedNodeList = new ArrayList();

        ArrayList explanList = new ArrayList();//各个node的索引

        /// <summary>
        /// Tracked by KeyDown and KeyUp. While true, contactTreeView_BeforeSelect cancels the
        /// tree's own selection change on click.
        /// </summary>
        bool isCtrlKeyPress = false;//是否被按下
        /// <summary>
        /// Raised only around programmatic SelectedNode assignments in the Ctrl-click path, so
        /// BeforeSelect lets those selections through even while Ctrl is held.
        /// </summary>
        bool notCancelThisSelectHandlle = false;//不取消当前设置的节点

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This sender is handed to the details, SMS and invite windows; the call item sends
        /// through the form's own sendPacketToMobileServer instead.
        /// </summary>
        public SendPacketToMobileServer SendPacketToMobileServer { get => _sendPacketToMobileServer; set => _sendPacketToMobileServer = value; }
        public EventHandler EventHandlerAddCon { get => _eventHandlerAddCon; set => _eventHandlerAddCon = value; }

        /// <summary>
        /// The tree is sized to fill the control but not yet added to Controls; drawContacts adds
        /// it. ItemHeight 30 is what getCheckBoxP's 8-pixel offset and 14-pixel box are centred in.
        /// </summary>
        public RecentlyContactControl(Size size, Form1 form1)
        {
            InitializeComponent();
            _form1 = form1;
            this.Size = size;
            recentlyTreeView.Location = new Point(0, 0);
            recentlyTreeView.ItemHeight = 30;
            recentlyTreeView.Size = this.Size;
            recentlyTreeView.ShowPlusMinus = false;

            recentlyTreeView.MouseClick += new MouseEventHandler(contactTreeView_MouseClick);
            recentlyTreeView.BeforeSelect += contactTreeView_BeforeSelect;
            recentlyTreeView.MouseDoubleClick += new MouseEventHandler(contactTreeView_MouseDoubleClick);
            recentlyTreeView.KeyDown += new KeyEventHandler(contactTreeView_KeyDown);
            recentlyTreeView.KeyUp += new KeyEventHandler(contactTreeView_KeyUp);
        }

        public bool IsInitRecentlyControl { get => isInitRecentlyControl; set => isInitRecentlyControl = value; }

        bool isInitRecentlyControl = false;

        /// <summary>
        /// Both sizes are set because the tree is positioned at 0,0 with an explicit size rather
        /// than docked.
        /// </summary>
        public void freshSize(Size size)
        {
            this.Size = size;
            recentlyTreeView.Size = size;
        }

        private delegate void DrawContactDelegate();

        /// <summary>
        /// Rebuilds every node from _recentListFromDB, so GetRecentlyInfoFromDB must have run first
        /// or the tree comes out empty. The tree is detached while nodes are added and re-attached
        /// at the end.
        /// </summary>
        public void drawContacts()
        {
            if (InvokeRequired)
            {
                this.Invoke(new DrawContactDelegate(drawContacts), new object[] { });
            }
            else
            {
                // On the first call the tree isn't in Controls yet, so there is nothing to clear.
                // Later calls empty the old nodes and detach the tree before rebuilding.
                if (this.Controls.Contains(recentlyTreeView))
                {
                    recentlyTreeView.Nodes.Clear();
                    this.Controls.Remove(recentlyTreeView);
                    _htPhonesInContactList = GetPhoneNumVCard_AllCon();
                }
                Hashtable htPhoneNumVcards = new Hashtable();
                htPhoneNumVcards = GetPhoneNumVCard_AllCon();
                for (int i = 0; i < _recentListFromDB.Count; i++)
                {
                    string phoneNum = (string)_recentListFromDB[i];
                    vCard card;
                    ContactTreeNode node;
                    // The lookup uses the number exactly as stored, so a stored number with a
                    // leading "000" only matches a card that also carries that prefix.
                    if (htPhoneNumVcards.Contains(phoneNum))
                    {
                        card = new vCard();
                        card = (vCard)htPhoneNumVcards[phoneNum];
                        node = new ContactTreeNode(card);
                        node.Checked = false;
                        recentlyTreeView.Nodes.Add((TreeNode)node);
                    }
                    else
                    {
                        //通讯录中没有发话者
                        card = new vCard();
                        card.FormattedName = STRANGER;
                        vCardPhone phone = new vCardPhone();

                        // Only the placeholder card's number loses a leading "000", and only once:
                        // "0001234" is shown as "1234", while "0000123" becomes "0123".
                        if (!string.IsNullOrWhiteSpace(phoneNum) && phoneNum.IndexOf("000") == 0)
                        {
                            phoneNum = phoneNum.Substring(3, phoneNum.Length - 3);
                        }
                        phone.FullNumber = phoneNum;
                        card.Phones.Add(phone);

                        node = new ContactTreeNode(card);
                        node.Checked = false;
                        recentlyTreeView.Nodes.Add((TreeNode)node);
                    }
                }
                this.Controls.Add(recentlyTreeView);
            }
        }

        /// <summary>
        /// Inverts the form's HtVcards, which holds cards as values, into number to vCard, skipping
        /// blank numbers. When two cards share a number, the card enumerated first wins because of
        /// the Contains check, and Hashtable enumeration order is not defined.
        /// </summary>
        private Hashtable GetPhoneNumVCard_AllCon()
        {
            Hashtable phoneNumVCard = new Hashtable();
            Hashtable _htVcards = new Hashtable();
            _htVcards = _form1.HtVcards;

            vCard card;
            string value;
            foreach (DictionaryEntry kvp in _htVcards)
            {
                card = kvp.Value as vCard;
                foreach (vCardPhone ap in card.Phones)
                {
                    if (!string.IsNullOrWhiteSpace(ap.FullNumber))  //跳过空号码
                    {
                        value = ap.FullNumber;
                        if (!phoneNumVCard.Contains(value))
                        {
                            phoneNumVCard.Add(value, card);
                        }
                    }
                }
            }
            return phoneNumVCard;
        }

        /// <summary>
        /// The hit test only confirms the double-click landed on a node; the chat opens for the
        /// currently selected node. The name falls back to "未知" when the node has no card.
        /// </summary>
        private void contactTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point ClickPoint = new Point(e.X, e.Y);

            //1、选中
            TreeNode currentNode = recentlyTreeView.GetNodeAt(ClickPoint);
            if (currentNode != null)
            {
                if (recentlyTreeView.SelectedNode is ContactTreeNode)
                {
                    ContactTreeNode modelContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;

                    string chatName = string.Empty;
                    if (modelContactTreeNode.Card == null)
                    {
                        chatName = "未知";
                    }
                    else
                    {
                        chatName = modelContactTreeNode.Card.FormattedName;
                    }

                    _form1.addChatform(modelContactTreeNode.ContactChatObj.userID, chatName, modelContactTreeNode.PhoneNumber, null, modelContactTreeNode.HeadImage, true, false);
                }
            }
        }

        private void contactTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress = false;
            }
        }

        /// <summary>
        /// Delete removes the selected node only when nothing is checked; otherwise it removes
        /// every checked node and leaves the selection alone. Ctrl press is recorded here and
        /// cleared in KeyUp.
        /// </summary>
        private void contactTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)   //回车
            {
                if (recentlyTreeView.SelectedNode != null)
                {
                    if (recentlyTreeView.SelectedNode is ContactTreeNode)
                    {
                        ContactTreeNode modelContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;
                        // Unlike the double-click path, this reads Card.FormattedName with no null
                        // fallback.
                        _form1.addChatform(modelContactTreeNode.ContactChatObj.userID, modelContactTreeNode.Card.FormattedName, modelContactTreeNode.PhoneNumber, null, modelContactTreeNode.HeadImage, true, false);
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (checkedNodeList.Count == 0)
                {
                    if (recentlyTreeView.SelectedNode != null)
                    {
                        if (recentlyTreeView.SelectedNode is ContactTreeNode)
                        {
                            ContactTreeNode modelContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;
                            RemoveThisContact(modelContactTreeNode.PhoneNumber);
                        }
                    }
                }
                else
                {
                    // RemoveThisContact doesn't touch checkedNodeList, so indexing through it
                    // while removing is stable.
                    for (int i = 0; i < checkedNodeList.Count; i++)
                    {
                        ContactTreeNode node = (ContactTreeNode)checkedNodeList[i];
                        node.IsChecked = false;
                        RemoveThisContact(node.PhoneNumber);
                    }
                    checkedNodeList.Clear();
                }
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress = true;
            }
        }

        /// <summary>
        /// The order of the two checks matters: the second runs last, so a programmatic selection
        /// made while Ctrl is held is allowed.
        /// </summary>
        private void contactTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (isCtrlKeyPress)
            {
                e.Cancel = true;//按下ctrl键时，选中操作取消
            }
            if (notCancelThisSelectHandlle)
            {
                //是自己这么操作的，不取消选中操作
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Right click selects the node under the cursor and chooses a menu. Any other button
        /// drives selection and Ctrl-click checking. Each right click builds a fresh menu, so the
        /// enabled states below are recomputed every time.
        /// </summary>
        private void contactTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)  //右击
            {
                Point ClickPoint = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = ClickPoint;

                TreeNode currentNode = recentlyTreeView.GetNodeAt(ClickPoint);
                if (currentNode != null)
                {
                    if (currentNode is ContactTreeNode)  //当节点是会话联系人节点
                    {
                        recentlyTreeView.SelectedNode = currentNode;
                        ContactTreeNode selectedContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;
                        // The bulk menu appears only when the right-clicked node is one of at
                        // least two checked nodes. Right-clicking anywhere else drops all checks
                        // and shows the single-contact menu.
                        if (checkedNodeList.Contains(selectedContactTreeNode) && checkedNodeList.Count > 1)
                        {
                            _conMenuOfManyItems = this.CreateRightBtnMenu_ManyItems();
                            _conMenuOfManyItems.Show(sender as Control, e.Location);
                        }
                        else
                        {
                            //右击时候，非check项要把check去掉
                            for (int i = 0; i < checkedNodeList.Count; i++)
                            {
                                (checkedNodeList[i] as ContactTreeNode).IsChecked = false;
                            }
                            checkedNodeList.Clear();
                            recentlyTreeView.Invalidate();

                            if (selectedContactTreeNode != null)
                            {
                                _conMenu = CreatConContextMenu();

                                // Without the local phone link, OnlineWithoutMobileMode_Handle
                                // disables the phone-dependent items and the invite rules below
                                // are skipped.
                                if (!_form1.IsLocalConnect_)
                                {
                                    OnlineWithoutMobileMode_Handle();
                                }
                                else
                                {
                                    VallaZaToolStripMenuItem menuItem_Invite = Common_s.GetCorrespondingMenuItem(_conMenu, "inviteItem");
                                    // Only the card's first phone decides whether invite is
                                    // offered; a card with no phones would fail here.
                                    string phone = (currentNode as ContactTreeNode).Card.Phones[0].FullNumber;
                                    if (!Common_s.CheckIsPhoneNum(phone))
                                    {
                                        menuItem_Invite.Enabled = false;
                                    }
                                    else
                                    {
                                        ContactChatObj contactChatObj = (currentNode as ContactTreeNode).ContactChatObj;
                                        //不是未注册  或   开机后，初始化好友消息完成
                                        if ((contactChatObj != null && !contactChatObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                        || _form1.onlineState == (int)Common_s.OnlineState.Offline)         //从离线/其他状态，到主动重新上线，等初始化完毕时，在右击显示菜单项
                                        {
                                            menuItem_Invite.Enabled = false;
                                        }
                                        else
                                        {//未注册

                                            menuItem_Invite.Enabled = true;
                                        }
                                    }
                                }

                                _conMenu.Show(sender as Control, e.Location);
                            }
                        }
                    }
                }
            }
            else  //左击
            {
                // Left and other non-right clicks end up here.
                Point checkPoint = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = checkPoint;

                TreeNode currentNode = recentlyTreeView.GetNodeAt(checkPoint);
                if (currentNode != null && currentNode.Level == 0)
                {
                    Rectangle c_rect = this.getCheckBoxP(currentNode.Bounds, recentlyTreeView.RowWidth);
                    if (currentNode is ContactTreeNode)
                    {
                        // Because BeforeSelect cancelled the built-in selection, SelectedNode
                        // still refers to the previously selected node at this point. Example:
                        // select A, then Ctrl-click B: A is checked too, B toggles to checked,
                        // checkedNodeList is [A, B] and B is force-selected.
                        if (isCtrlKeyPress)   //按下ctrl键
                        {
                            //选中之前的末项check
                            if (recentlyTreeView.SelectedNode is ContactTreeNode)
                            {
                                if (!(recentlyTreeView.SelectedNode as ContactTreeNode == currentNode as ContactTreeNode))
                                {
                                    (recentlyTreeView.SelectedNode as ContactTreeNode).IsChecked = true;

                                    if (!checkedNodeList.Contains(recentlyTreeView.SelectedNode as ContactTreeNode))
                                    {
                                        checkedNodeList.Add(recentlyTreeView.SelectedNode as ContactTreeNode);
                                    }
                                }
                            }

                            //已有check项发生变化
                            (currentNode as ContactTreeNode).IsChecked = (currentNode as ContactTreeNode).IsChecked ? false : true;
                            if ((currentNode as ContactTreeNode).IsChecked)   //check选中
                            {
                                if (!checkedNodeList.Contains(currentNode as ContactTreeNode))
                                {
                                    checkedNodeList.Add(currentNode);
                                }

                                //强制选中
                                notCancelThisSelectHandlle = true;
                                recentlyTreeView.SelectedNode = currentNode as ContactTreeNode;
                                notCancelThisSelectHandlle = false;
                            }
                            else
                            {
                                checkedNodeList.Remove(currentNode);

                                if (checkedNodeList.Count != 0)
                                {
                                    //强制选中
                                    notCancelThisSelectHandlle = true;
                                    recentlyTreeView.SelectedNode = checkedNodeList[0] as ContactTreeNode;
                                    notCancelThisSelectHandlle = false;
                                }
                            }
                        }
                        else
                        {
                            // A plain click clears every check; the normal TreeView selection then
                            // proceeds because BeforeSelect doesn't cancel it.
                            for (int i = 0; i < checkedNodeList.Count; i++)
                            {
                                ContactTreeNode node = (ContactTreeNode)checkedNodeList[i];
                                (checkedNodeList[i] as ContactTreeNode).IsChecked = false;
                            }
                            checkedNodeList.Clear();
                        }
                    }
                    recentlyTreeView.Invalidate();
                }
            }
        }

        /// <summary>
        /// Computes a 14x14 square near the right edge of a row: x = width − 35, y = row top + 8.
        /// Example: width 300 and a row at Y 60 give (265, 68, 14, 14). With ItemHeight 30, this
        /// leaves 8 pixels above and below the box. Only bounds1.Y is used.
        /// </summary>
        public Rectangle getCheckBoxP(Rectangle bounds1, int width)
        {
            Rectangle r = new Rectangle(0, 0, 0, 0);
            r.X += width - 35;
            r.Y += bounds1.Y + 5 + 3;
            r.Width = 14;
            r.Height = 14;
            return r;
        }

        /// <summary>
        /// Builds a new context menu on each call. The Name values are the keys
        /// Common_s.GetCorrespondingMenuItem looks items up by, so renaming one breaks the
        /// enable/disable logic. Shown order: chat, call, SMS, separator, details, remove,
        /// separator, invite.
        /// </summary>
        public VallaZaContextMenu CreatConContextMenu()
        {
            VallaZaContextMenu conMenu = new VallaZaContextMenu();

            VallaZaToolStripMenuItem chatItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem makeCallItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem addConItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem openUserInfoItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem sendSmsItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem delThisConItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem openInviteItem = new VallaZaToolStripMenuItem();

            openInviteItem.Name = "inviteItem";
            chatItem.Name = "chatItem";
            makeCallItem.Name = "makeCallItem";
            openUserInfoItem.Name = "viewConInfoItem";
            sendSmsItem.Name = "sendSmsItem";
            delThisConItem.Name = "delThisConItem";

            VallaZaToolStripSeparator line = new VallaZaToolStripSeparator();
            VallaZaToolStripSeparator line1 = new VallaZaToolStripSeparator();

            chatItem.Text = "瑞聊会话";
            makeCallItem.Text = "呼叫";
            addConItem.Text = "新增联系人";
            openUserInfoItem.Text = "查看联系人资料";
            sendSmsItem.Text = "发送短信";
            delThisConItem.Text = "从最近联系人列表移除";
            openInviteItem.Text = "邀请加入瑞聊";

            chatItem.Image = CloudRealImage.getImage("image//contact/chat.png");
            makeCallItem.Image = CloudRealImage.getImage("image//contact/makeCall.PNG");
            addConItem.Image = CloudRealImage.getImage("image//contact/addCon.png");
            openUserInfoItem.Image = CloudRealImage.getImage("image//contact/openUserImage.png");
            sendSmsItem.Image = CloudRealImage.getImage("image//contact/openSendMessageImage.png");
            delThisConItem.Image = CloudRealImage.getImage("image//contact/removeThisContactImage.png");
            openInviteItem.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");

            chatItem.Click += new System.EventHandler(this.chatItem_Click);
            makeCallItem.Click += new System.EventHandler(this.makeCallItem_Click);
            addConItem.Click += new System.EventHandler(this.addUserInfoItem_Click);
            openUserInfoItem.Click += new System.EventHandler(this.openUserInfoItem_Click);
            sendSmsItem.Click += new System.EventHandler(this.sendSmsItem_Click);
            delThisConItem.Click += new System.EventHandler(this.removeThisContactItem_Click);
            openInviteItem.Click += new System.EventHandler(this.openInviteItem_Click);

            conMenu.Items.AddRange(new ToolStripItem[] {
            chatItem,
                makeCallItem,
                sendSmsItem,
            line,
            openUserInfoItem,
            delThisConItem,
            line1,
            openInviteItem,
        });

            return conMenu;
        }

        /// <summary>
        /// Menu for a multi-check right click, with a single item that removes every checked
        /// contact.
        /// </summary>
        private VallaZaContextMenu CreateRightBtnMenu_ManyItems()
        {
            VallaZaContextMenu conMenu = new VallaZaContextMenu();

            VallaZaToolStripMenuItem delThisConItem = new VallaZaToolStripMenuItem();
            delThisConItem.Text = "从最近联系人列表移除";
            delThisConItem.Image = CloudRealImage.getImage("image//contact/removeThisContactImage.png");
            delThisConItem.Click += new System.EventHandler(this.delCheckedItem_Click);

            conMenu.Items.Add(delThisConItem);
            return conMenu;
        }

        /// <summary>
        /// Removes each checked contact through the store, so a number the store fails to delete
        /// stays in the tree.
        /// </summary>
        private void delCheckedItem_Click(Object sender, EventArgs e)
        {
            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                ContactTreeNode node = (ContactTreeNode)checkedNodeList[i];
                node.IsChecked = false;
                RemoveThisContact(node.PhoneNumber);
            }
            checkedNodeList.Clear();
        }

        /// <summary>
        /// Opens a chat for the selected node. User ID and phone come from the form's
        /// HtPhoneChatStateR; for a number absent there, userId stays 0 and the phone stays empty.
        /// </summary>
        private void chatItem_Click(Object sender, EventArgs e)
        {
            Point pressPoint = _mouseRightButtonClickLoc;
            TreeNode currentNode = recentlyTreeView.GetNodeAt(pressPoint);
            if (currentNode != null)
            {
                if (recentlyTreeView.SelectedNode is ContactTreeNode)
                {
                    ContactTreeNode selectedContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;
                    string chatName = string.Empty;
                    if (selectedContactTreeNode.Card == null)
                    {
                        chatName = "未知";
                    }
                    else
                    {
                        chatName = selectedContactTreeNode.Card.FormattedName;
                    }

                    ContactChatObj contactChatObj = new ContactChatObj();
                    int userId = 0;
                    string phone = "";
                    if (this._form1.HtPhoneChatStateR[selectedContactTreeNode.PhoneNumber] != null)
                    {
                        contactChatObj = this._form1.HtPhoneChatStateR[selectedContactTreeNode.PhoneNumber] as ContactChatObj;
                        userId = contactChatObj.userID;
                        phone = selectedContactTreeNode.PhoneNumber;
                    }
                    _form1.addChatform(userId, chatName, phone, null, selectedContactTreeNode.HeadImage, true, false);
                }
            }
        }

        /// <summary>
        /// Refuses an empty number, then one that Common_s.parsePhoneNumFromString reduces to
        /// blank. The success prompt appears only when sendCall_androidPacket returns true.
        /// </summary>
        private void makeCallItem_Click(Object sender, EventArgs e)
        {
            Point pressPoint = _mouseRightButtonClickLoc;
            TreeNode currentNode = recentlyTreeView.GetNodeAt(pressPoint);
            if (currentNode != null)
            {
                if (recentlyTreeView.SelectedNode is ContactTreeNode)
                {
                    ContactTreeNode selectedContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;
                    if (selectedContactTreeNode.PhoneNumber.Length == 0)
                    {
                        VallaZaExceptionTipForm errorForm = new VallaZaExceptionTipForm("未获取到手机号码,无法呼叫");
                        errorForm.ShowDialog();
                        return;
                    }

                    string phoneNum = Common_s.parsePhoneNumFromString(selectedContactTreeNode.PhoneNumber);
                    if (string.IsNullOrWhiteSpace(phoneNum))
                    {
                        VallaZaExceptionTipForm errorForm = new VallaZaExceptionTipForm("号码格式不正确，无法拨号");
                        errorForm.ShowDialog();
                        return;
                    }

                    if (this._form1.sendPacketToMobileServer.sendCall_androidPacket(phoneNum))
                    {
                        _form1.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
                    }
                }
            }
        }

        private void addUserInfoItem_Click(Object sender, EventArgs e)
        {
            _eventHandlerAddCon(this, e);
        }

        /// <summary>
        /// Acts only on the selected node. This menu is shown only when at most one node is
        /// checked, and those checks were cleared on the right click.
        /// </summary>
        private void removeThisContactItem_Click(Object sender, EventArgs e)
        {
            if (recentlyTreeView.SelectedNode is ContactTreeNode)
            {
                ContactTreeNode selectedContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;
                RemoveThisContact(selectedContactTreeNode.PhoneNumber);
            }
        }

        /// <summary>
        /// Store first: the node and the cached list entry are removed only when the store reports
        /// the delete succeeded. Without _dbop, nothing changes.
        /// </summary>
        private void RemoveThisContact(string phoneNum)
        {
            if (_dbop != null)
            {
                if (_dbop.deleteRecentlyContactSercive(phoneNum))
                {
                    DelNode(phoneNum);
                }
            }
        }

        private void removeCheckedItem_Click(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Placeholder contacts are refused by name. Card.UniqueId, held in phoneNumber, keys both
        /// the current head image lookup and the "ModifyConForm" window name, so an already open
        /// details window for the same card is restored and activated instead of opening a second
        /// one.
        /// </summary>
        private void openUserInfoItem_Click(Object sender, EventArgs e)
        {
            if (recentlyTreeView.SelectedNode is ContactTreeNode)
            {
                ContactTreeNode selectedContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;
                if (selectedContactTreeNode.Card.FormattedName.Equals(STRANGER))
                {
                    VallaZaExceptionTipForm errorForm = new VallaZaExceptionTipForm("您的通讯录中没有此人,无法查看其资料。");
                    errorForm.ShowDialog();
                    return;
                }

                string phoneNumber = selectedContactTreeNode.Card.UniqueId;

                //原有头像数据
                Image headImg = GetCurrHeadImg(phoneNumber);

                string formName = "ModifyConForm" + phoneNumber;
                Form repeatForm = Common_s.IsFormExistByFormName(formName);
                if (repeatForm != null)
                {
                    Common_s.ShowWindow_InStyle(repeatForm.Handle, Common_s.SW_SHOWNORMAL);
                    repeatForm.Activate();
                }
                else
                {
                    ModifyConForm_PermitRepeat modifyConForm = new ModifyConForm_PermitRepeat(_sendPacketToMobileServer,
                        selectedContactTreeNode.Card,
                        1,
                        headImg,
                        null,
                        true,
                        false);

                    //联系人相关服务值
                    modifyConForm.ContactServerInfo = selectedContactTreeNode.ContactChatObj;
                    modifyConForm.Show();
                }
            }
        }

        /// <summary>
        /// The SMS window receives the whole vCard table plus the number taken from this node's
        /// card.
        /// </summary>
        private void sendSmsItem_Click(Object sender, EventArgs e)
        {
            if (recentlyTreeView.SelectedNode is ContactTreeNode)
            {
                // 发送短信窗口
                ContactTreeNode selectedContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;

                SendSMSForm smsForm = new SendSMSForm(_form1.HtVcards,
                    Common.getPhoneNumberFromVcard(selectedContactTreeNode.Card), 1,
                    selectedContactTreeNode.Card.FormattedName, _sendPacketToMobileServer);
                smsForm.Show();
            }
        }

        private void _modifyConForm_HandleDestroyed(object sender, EventArgs e)
        {
            Form curForm = (Form)sender;
            IntPtr frmHandle = curForm.Handle;
            Common_s.CloseModifyFormByHandle(frmHandle);
        }

        /// <summary>
        /// Invite windows are keyed by "InviteForm_" plus the card's number. Name is set after
        /// Show, and that name is what lets a later click find and restore the open window.
        /// </summary>
        private void openInviteItem_Click(Object sender, EventArgs e)
        {
            if (recentlyTreeView.SelectedNode is ContactTreeNode)
            {
                ContactTreeNode selectedContactTreeNode = recentlyTreeView.SelectedNode as ContactTreeNode;
                //已打开的邀请好友窗口

                string formName = "InviteForm_" + Common.getPhoneNumberFromVcard(selectedContactTreeNode.Card);
                Form repeatForm = Common_s.IsFormExistByFormName(formName);
                if (repeatForm != null)
                {
                    InviteForm repeatFormCurren = (InviteForm)repeatForm;
                    repeatFormCurren.Activate();
                    Common_s.ShowWindow_InStyle(repeatFormCurren.Handle, Common_s.SW_SHOWNORMAL);
                }
                else
                {
                    InviteForm inviteForm = new InviteForm(_sendPacketToMobileServer, selectedContactTreeNode.Card);
                    inviteForm.Show();
                    inviteForm.Name = formName;
                }
            }
        }

        private delegate void callMe(string phoneNumber, ContactChatObj cco);

        //一旦更改某个好友的在线状态讲,重新刷新会话内容显示；
        public void updateContactLoginState(string phoneNumber, ContactChatObj cco)
        {
            if (this.InvokeRequired)
            {
                Invoke(new callMe(updateContactLoginState), new object[] { phoneNumber, cco });
            }
            else
            {
                if (_htPhonesInContactList == null)
                {
                    _htPhonesInContactList = GetPhoneNumVCard_AllCon();
                }

                //当前登录的用户没有在通讯录中,就不管了；
                if (!_htPhonesInContactList.Contains(phoneNumber))
                {
                    return;
                }

                if (cco.onlineState != ContactChatObj.OnlineState.unRegist)
                {//不是未注册的
                    for (int i = 0; i < recentlyTreeView.Nodes.Count; i++)
                    {
                        if ((recentlyTreeView.Nodes[i] as ContactTreeNode).PhoneNumber.Equals(phoneNumber))
                        {
                            (recentlyTreeView.Nodes[i] as ContactTreeNode).ContactChatObj = cco;
                        }
                    }
                }
            }
        }

        private delegate void callInvalidateTree();

        /// <summary>
        /// Update flushes any pending paint first, then Invalidate queues a full repaint with the
        /// new node data.
        /// </summary>
        public void ThreadInvalidateTree()
        {
            if (this.InvokeRequired)
            {
                Invoke(new callInvalidateTree(ThreadInvalidateTree));
            }
            else
            {
                recentlyTreeView.Update();
                recentlyTreeView.Invalidate();
                Console.WriteLine("刷新最近联系人");
            }
        }

        /// <summary>
        /// Each guard makes this a no-op: a null or empty list, a null node, or a node not in the
        /// list.
        /// </summary>
        private void RemoveNodeFromCheckedList(ContactTreeNode node)
        {
            if (checkedNodeList == null || checkedNodeList.Count == 0 || node == null || !checkedNodeList.Contains(node))
            {
                return;
            }
            checkedNodeList.Remove(node);
        }

        //加载自定义头像
        private delegate void CallSetHeadDelegate(string UniqueId, ref byte[] datas);

        /// <summary>
        /// Matches by Card.UniqueId and stops at the first match. If the bytes don't decode to an
        /// image, the node keeps its current head.
        /// </summary>
        public void ThreadSetHeadImage(string UniqueId, ref byte[] datas)
        {
            if (this.InvokeRequired)
            {
                Invoke(new CallSetHeadDelegate(this.ThreadSetHeadImage),
                   new object[] { UniqueId, datas });
            }
            else
            {
                for (int i = 0; i < recentlyTreeView.Nodes.Count; i++)
                {
                    if ((recentlyTreeView.Nodes[i] as ContactTreeNode).Card.UniqueId.Equals(UniqueId))
                    {
                        Image head = this.GetCustHeadDatasAndShowImg(ref datas);
                        if (head != null)
                        {
                            (recentlyTreeView.Nodes[i] as ContactTreeNode).HeadImage = head;
                        }
                        break;
                    }
                }
            }
        }

        //加载服务端头像及用户信息
        private delegate void CallSetServerHeadDelegate(string pNumber, ref byte[] datas, bool isUpdateHeadImage, string nickName, string mode, byte sex);

        /// <summary>
        /// Matches by phone number and updates every matching node. The head is replaced only when
        /// isUpdateHeadImage is true and decoding succeeds, but the mood (passed in as mode),
        /// nickname and sex are always overwritten.
        /// </summary>
        public void ThreadSetServerHeadImageAndUserInfo(string pNumber, ref byte[] datas, bool isUpdateHeadImage, string nickName, string mode, byte sex)
        {
            if (this.InvokeRequired)
            {
                Invoke(new CallSetServerHeadDelegate(this.ThreadSetServerHeadImageAndUserInfo),
                   new object[] { pNumber, datas, isUpdateHeadImage, nickName, mode, sex });
            }
            else
            {
                if (string.IsNullOrWhiteSpace(pNumber))
                {
                    return;
                }

                for (int i = 0; i < recentlyTreeView.Nodes.Count; i++)
                {
                    if ((recentlyTreeView.Nodes[i] as ContactTreeNode).PhoneNumber.Equals(pNumber))
                    {
                        if (isUpdateHeadImage)
                        {
                            Image head = this.GetCustHeadDatasAndShowImg(ref datas);
                            if (head != null)
                            {
                                (recentlyTreeView.Nodes[i] as ContactTreeNode).HeadImage = head;
                            }
                        }
                        (recentlyTreeView.Nodes[i] as ContactTreeNode).ContactChatObj.Mood = mode;
                        (recentlyTreeView.Nodes[i] as ContactTreeNode).ContactChatObj.NickName = nickName;
                        (recentlyTreeView.Nodes[i] as ContactTreeNode).ContactChatObj.Sex = sex;
                    }
                }
            }
        }

        //为所有联系人显示某张头像
        private delegate void SetAllContactShowHeadDelegate(Image headImg);

        /// <summary>
        /// A null image is replaced by Common_s.DEFAULT_HEAD_IMG, so every contact node always ends
        /// up with some head.
        /// </summary>
        public void SetAllContactShowHead(Image headImg)
        {
            if (this.InvokeRequired)
            {
                Invoke(new SetAllContactShowHeadDelegate(this.SetAllContactShowHead),
                   new object[] { headImg });
            }
            else
            {
                if (headImg == null)
                {
                    headImg = Common_s.DEFAULT_HEAD_IMG;
                }
                for (int i = 0; i < recentlyTreeView.Nodes.Count; i++)
                {
                    if (recentlyTreeView.Nodes[i] is ContactTreeNode)
                    {
                        (recentlyTreeView.Nodes[i] as ContactTreeNode).HeadImage = headImg;
                    }
                }
            }
        }

        //加载系统头像及用户信息
        private delegate void CallSetSysHeadDelegate(string pNumber, int sysid, bool isUpdateHeadImage, string nickName, string mode, byte sex);

        /// <summary>
        /// Same flow as the server variant, but the head is a built-in image chosen by sysid.
        /// HeadId is stored even when Common_s.GetSysImageById returns null and the old picture
        /// stays.
        /// </summary>
        public void ThreadSetSysHeadImageAndUserInfo(string pNumber, int sysid, bool isUpdateHeadImage, string nickName, string mode, byte sex)
        {
            if (this.InvokeRequired)
            {
                Invoke(new CallSetSysHeadDelegate(this.ThreadSetSysHeadImageAndUserInfo),
                   new object[] { pNumber, sysid, isUpdateHeadImage, nickName, mode, sex });
            }
            else
            {
                if (string.IsNullOrWhiteSpace(pNumber))
                {
                    return;
                }

                for (int i = 0; i < recentlyTreeView.Nodes.Count; i++)
                {
                    ContactTreeNode cTN = recentlyTreeView.Nodes[i] as ContactTreeNode;
                    if (cTN.PhoneNumber.Equals(pNumber))
                    {
                        if (isUpdateHeadImage)
                        {
                            cTN.ContactChatObj.HeadId = sysid;
                            Image head = Common_s.GetSysImageById(sysid, 2);
                            if (head != null)
                            {
                                cTN.HeadImage = head;
                            }
                        }
                        (recentlyTreeView.Nodes[i] as ContactTreeNode).ContactChatObj.Mood = mode;
                        (recentlyTreeView.Nodes[i] as ContactTreeNode).ContactChatObj.NickName = nickName;
                        (recentlyTreeView.Nodes[i] as ContactTreeNode).ContactChatObj.Sex = sex;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null instead of throwing: when ModifyHeadImg.BytesToStream yields no stream, or
        /// when reading or decoding fails. Callers treat null as "keep the current head".
        /// </summary>
        public Image GetCustHeadDatasAndShowImg(ref byte[] datas)
        {
            try
            {
                Stream fs = ModifyHeadImg.BytesToStream(datas);
                if (fs == null)
                {
                    return null;
                }

                Image image;
                using (Image streamImage = System.Drawing.Image.FromStream(fs))
                {
                    image = new Bitmap(streamImage);
                }
                fs.Close();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Image GetCurrHeadImg(string uniqueId)
        {
            if (_form1 == null)
            {
                return null;
            }
            return _form1.getImageByUniqueID(uniqueId);
        }

        /// <summary>
        /// Opens the store named for this user and caches its number list. It must run before
        /// drawContacts and before any removal can persist. It replaces any earlier store and list,
        /// and always returns true.
        /// </summary>
        public bool GetRecentlyInfoFromDB(string userId)
        {
            _dbop = new RecentlyDBOperate(Common_s.PUB_RECENTLY_CONTACT_DBNAME(userId), userId);
            _recentListFromDB = _dbop.QueryRecentlyListService();

            return true;
        }

        /// <summary>
        /// Moves phoneNum to the top, persisting first; a failed store update aborts the whole
        /// change. Example with a cap of 3 and [A, B, C]: updating C gives [C, A, B]; then updating
        /// D drops B and gives [D, C, A].
        /// </summary>
        public void UpdateRecentTree(string phoneNum)
        {
            if (InvokeRequired)
            {
                this.Invoke(new UpdateRecentTreeDelegate(this.UpdateRecentTree),
                    new object[] { phoneNum });
                return;
            }

            if (string.IsNullOrWhiteSpace(phoneNum))
            {
                return;
            }

            if (_dbop != null)
            {
                if (!_dbop.updateRecentlyContactSercive(phoneNum))
                {
                    return;
                }
            }

            vCard card = new vCard();
            Hashtable htPhoneNumVcards = new Hashtable();
            htPhoneNumVcards = _form1.HtPhoneNumVcards;
            // This path looks numbers up in the form's HtPhoneNumVcards directly and does not
            // strip a "000" prefix for placeholder cards.
            if (htPhoneNumVcards.Contains(phoneNum))
            {
                card = (vCard)htPhoneNumVcards[phoneNum];
            }
            else
            {
                //通讯录中没有发话者
                vCardPhone phone = new vCardPhone();
                phone.FullNumber = phoneNum;
                card.Phones.Add(phone);

                card.FormattedName = STRANGER;
            }

            ContactChatObj contactChatObj = new ContactChatObj();
            Hashtable htPhoneChatStateR = new Hashtable();
            htPhoneChatStateR = _form1.HtPhoneChatStateR;
            // A number with no known chat state gets a fresh object marked unRegist, which later
            // enables the invite item for it.
            if (htPhoneChatStateR.Contains(phoneNum))
            {
                contactChatObj = (ContactChatObj)htPhoneChatStateR[phoneNum];
            }
            else
            {
                contactChatObj.phoneNumber = phoneNum;
                contactChatObj.onlineState = ContactChatObj.OnlineState.unRegist;
            }

            int index = -1;
            for (int i = 0; i < recentlyTreeView.Nodes.Count; i++)
            {
                ContactTreeNode node = (ContactTreeNode)recentlyTreeView.Nodes[i];
                if (node != null)
                {
                    if (node.PhoneNumber == phoneNum)
                    {
                        index = i;
                        break;
                    }
                }
            }
            // index starts at -1 and is set only when an existing node has this number.
            if (index > Common_s.MINUS_ONE_INDEX)   //最近会话联系人在最近联系人列表里面
            {
                if (index == 0)
                {
                    // An entry already at the top is left as it is, so its card, state and head
                    // aren't refreshed here.
                    return;//已经排在首位
                }
                recentlyTreeView.Nodes.RemoveAt(index);
            }
            else
            {
                // Only a new number can grow the list, so the last, oldest node is dropped once
                // the count reaches Common_s.RecentContactSum.
                if (recentlyTreeView.Nodes.Count >= Common_s.RecentContactSum)
                {
                    recentlyTreeView.Nodes.RemoveAt(recentlyTreeView.Nodes.Count - 1);
                }
            }

            if (_recentListFromDB != null)
            {
                _recentListFromDB.Remove(phoneNum);
                _recentListFromDB.Insert(0, phoneNum);
                if (_recentListFromDB.Count > Common_s.RecentContactSum)
                {
                    _recentListFromDB.RemoveAt(_recentListFromDB.Count - 1);
                }
            }

            ContactTreeNode node_ = new ContactTreeNode(card);
            node_.PhoneNumber = phoneNum;
            node_.ContactChatObj = contactChatObj;

            //获取此手机号对应的头像
            node_.HeadImage = this._form1.getImageByPhoneNumber(phoneNum);

            recentlyTreeView.Nodes.Insert(0, node_);
            recentlyTreeView.SelectedNode = node_;

            //刷新
            recentlyTreeView.Invalidate();
        }

        private delegate void UpdateRecentTreeDelegate(string phoneNum);

        /// <summary>
        /// Removes only the first tree node and the first cached entry matching the number. The ==
        /// comparison on strings compares their values.
        /// </summary>
        private void DelNode(string phoneNum)
        {
            int count = recentlyTreeView.Nodes.Count;
            for (int i = 0; i < count; i++)
            {
                ContactTreeNode node = (ContactTreeNode)recentlyTreeView.Nodes[i];
                if (node.PhoneNumber == phoneNum)
                {
                    recentlyTreeView.Nodes.RemoveAt(i);
                    break;
                }
            }

            for (int i = 0; i < _recentListFromDB.Count; i++)
            {
                string n = (string)_recentListFromDB[i];
                if (n == phoneNum)
                {
                    _recentListFromDB.RemoveAt(i);
                    return;
                }
            }
        }

        private delegate void ClearUpAllNodesDelegate();
        /// <summary>
        /// Empties the tree and detaches every child. Because the tree is then no longer in
        /// Controls, the next drawContacts skips its clearing step and re-attaches it.
        /// </summary>
        public void ClearUpAllNodes()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ClearUpAllNodesDelegate(ClearUpAllNodes));
                return;
            }

            if (recentlyTreeView != null)
            {
                recentlyTreeView.Nodes.Clear();
            }
            this.Controls.Remove(recentlyTreeView);
            this.Controls.Clear();
        }

        /// <summary>
        /// Only the cached number list is cleared; _dbop and the displayed nodes are untouched.
        /// </summary>
        public void ClearDatas()
        {
            if (_recentListFromDB != null)
            {
                _recentListFromDB.Clear();
            }
        }

        /// <summary>
        /// Each lookup is null-checked, so an item missing from the menu is simply skipped. Chat,
        /// details and remove stay enabled without the phone link.
        /// </summary>
        private void OnlineWithoutMobileMode_Handle()
        {
            VallaZaToolStripMenuItem menuItem_Invite = Common_s.GetCorrespondingMenuItem(_conMenu, "inviteItem");
            VallaZaToolStripMenuItem menuItem_MakeCall = Common_s.GetCorrespondingMenuItem(_conMenu, "makeCallItem");
            VallaZaToolStripMenuItem menuItem_AddCon = Common_s.GetCorrespondingMenuItem(_conMenu, "addConItem");
            VallaZaToolStripMenuItem menuItem_SendSms = Common_s.GetCorrespondingMenuItem(_conMenu, "sendSmsItem");
            VallaZaToolStripMenuItem menuItem_DelThisCon = Common_s.GetCorrespondingMenuItem(_conMenu, "delThisConItem");

            if (!_form1.IsLocalConnect_)
            {
                if (menuItem_Invite != null)
                {
                    menuItem_Invite.Enabled = false;
                }
                if (menuItem_AddCon != null)
                {
                    menuItem_AddCon.Enabled = false;
                }
                if (menuItem_MakeCall != null)
                {
                    menuItem_MakeCall.Enabled = false;
                }
                if (menuItem_SendSms != null)
                {
                    menuItem_SendSms.Enabled = false;
                }
            }
        }

        private delegate void updateNodeContentDelegate(string phoneNum);

        /// <summary>
        /// Refreshes one node in place, keeping its position, with the same card and chat-state
        /// rules as UpdateRecentTree. It does not touch the store, and does nothing if the number
        /// isn't listed.
        /// </summary>
        public void updateNodeContent(string phoneNum)
        {
            if (InvokeRequired)
            {
                this.Invoke(new updateNodeContentDelegate(this.updateNodeContent),
                    new object[] { phoneNum });
                return;
            }

            if (string.IsNullOrWhiteSpace(phoneNum))
            {
                return;
            }

            vCard card = new vCard();
            Hashtable htPhoneNumVcards = new Hashtable();
            htPhoneNumVcards = _form1.HtPhoneNumVcards;
            if (htPhoneNumVcards.Contains(phoneNum))
            {
                card = (vCard)htPhoneNumVcards[phoneNum];
            }
            else
            {
                //通讯录中没有发话者
                vCardPhone phone = new vCardPhone();
                phone.FullNumber = phoneNum;
                card.Phones.Add(phone);

                card.FormattedName = STRANGER;
            }

            ContactChatObj contactChatObj = new ContactChatObj();
            Hashtable htPhoneChatStateR = new Hashtable();
            htPhoneChatStateR = _form1.HtPhoneChatStateR;
            if (htPhoneChatStateR.Contains(phoneNum))
            {
                contactChatObj = (ContactChatObj)htPhoneChatStateR[phoneNum];
            }
            else
            {
                contactChatObj.phoneNumber = phoneNum;
                contactChatObj.onlineState = ContactChatObj.OnlineState.unRegist;
            }

            for (int i = 0; i < recentlyTreeView.Nodes.Count; i++)
            {
                ContactTreeNode node = (ContactTreeNode)recentlyTreeView.Nodes[i];
                if (node != null)
                {
                    if (node.PhoneNumber == phoneNum)
                    {
                        // A new node object replaces the old one at index i, rather than the old
                        // node being edited.
                        node = new ContactTreeNode(card);
                        node.ContactChatObj = contactChatObj;
                        node.HeadImage = _form1.getImageByPhoneNumber(phoneNum);
                        node.PhoneNumber = phoneNum;
                        recentlyTreeView.Nodes[i] = node;
                        break;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer defaults. The constructor sets Size again right after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RecentlyContactControl";
            this.Size = new System.Drawing.Size(349, 390);
            this.ResumeLayout(false);
        }
    }


}
