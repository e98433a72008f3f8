/*
 * Shows phone contacts as a two-level tree: one header node per pinyin initial and contact nodes
 * under it. drawContacts and threadFreshContact build the tree from a flat key list.
 * InsertNodeByLetter, threadRemoveContact and the head-image and state updaters then change single
 * nodes in place. Public thread* and update methods may be called from worker threads and re-enter
 * themselves on the UI thread through Invoke. Mouse and key handlers keep a Ctrl-driven
 * multi-selection in checkedNodeList and build a fresh context menu on each right click. Menu
 * actions send packets through the mobile-server sender or open forms, so deletions reach the tree
 * only when threadRemoveContact is called later.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PelbeRia;
using MelsaRia.VallaZaControl.VallaZaContextMenu;
using VallaZaVcard;

#endregion

namespace PelveRex.userControl
{
    
    /// <summary>
    /// Every node under the tree's top level is handled as a ContactTreeNode and every top-level
    /// node as a ContactRootNode; several loops cast without checking, so other node types must not
    /// be added.
    /// </summary>
    public class ContactPinyinModeControl : UserControl
    {
        /// <summary>
        /// Used for invitations, SMS forms, contact editing and every delete request; calls go
        /// through the form's own sender instead.
        /// </summary>
        private SendPacketToChatServer _sendPacketToChatServer;
        private SendPacketToMobileServer _sendPacketToMobileServer;
        /// <summary>
        /// Maps the non-letter entries of the key list passed to drawContacts and
        /// threadFreshContact to their vCard.
        /// </summary>
        private Hashtable _htFirstLetterVcards;
        /// <summary>
        /// Taken from the form at construction and handed unchanged to every SendSMSForm opened
        /// here.
        /// </summary>
        private Hashtable _htvcard;
        private Form1 _form1;
        /// <summary>
        /// Rebuilt on each right click of a single contact; OnlineWithoutMobileMode_Handle reads
        /// whichever menu was built last.
        /// </summary>
        private VallaZaContextMenu _conMenu;
        /// <summary>
        /// Rebuilt when a contact inside a multi-selection of two or more is right-clicked.
        /// </summary>
        private VallaZaContextMenu _conMenuOfManyItems = null;
        /// <summary>
        /// Rebuilt on each right click of a letter header.
        /// </summary>
        private VallaZaContextMenu conMenuOfPareNode = null;
        private string _currSelectedUserId;
        private IContainer components = null;
        /// <summary>
        /// Set by clicks of any button. The chat and call handlers hit-test this point and act only
        /// when some node lies under it.
        /// </summary>
        private Point _mouseRightButtonClickLoc = new Point(0, 0);
        /// <summary>
        /// Used only when ordering contacts inside the "空" group.
        /// </summary>
        ChsSpell chs = new ChsSpell();
        /// <summary>
        /// Not added to Controls by the constructor; drawContacts, threadFreshContact and
        /// InsertNodeByLetter each add it when it is missing.
        /// </summary>
        public ContactTreeView contactTreeView = new ContactTreeView(false);
        private Form _modifyConForm = null;
        private Hashtable _htModConFormWithId = new Hashtable();

        private Form1 _parentCtrl = null;
        private EventHandler _eventHandlerAddCon;
        /// <summary>
        /// Indices of the header nodes that were expanded when freshExplan last collapsed the tree;
        /// a later call re-expands them. The indices are positions, so headers inserted or removed
        /// in between shift what gets re-expanded.
        /// </summary>
        ArrayList explanList = new ArrayList();
        /// <summary>
        /// Makes the first freshExplan call expand everything rather than toggle.
        /// </summary>
        bool isfirstExplan = true;
        /// <summary>
        /// True between a Ctrl key-down and key-up, and cleared by a double click; while true,
        /// BeforeSelect cancels every selection change.
        /// </summary>
        private bool isCtrlKeyPress = false;
        /// <summary>
        /// Raised only around the code's own SelectedNode assignments during a Ctrl-click, so
        /// BeforeSelect lets them through.
        /// </summary>
        private bool notCancelThisSelectHandlle = false;
        /// <summary>
        /// The contacts ticked for multi-select; drives the many-items menu, bulk delete and bulk
        /// invite.
        /// </summary>
        ArrayList checkedNodeList = new ArrayList();
        /// <summary>
        /// Children of the header last right-clicked, filled after its menu is shown and read by
        /// delByGroup_Click.
        /// </summary>
        ArrayList groupNodesList = new ArrayList();
        /// <summary>
        /// InitializeComponent runs first and sets the designer size 392x412, which the size
        /// argument then replaces. The tree view is sized to match. Its handlers are wired here
        /// once, so later rebuilds of the tree keep them.
        /// </summary>
        public ContactPinyinModeControl(SendPacketToMobileServer sendPacketToMobileServer, SendPacketToChatServer sendPacketToChatServer, Size size, Hashtable htFirstLetterVcards, Form1 form1)
        {
            InitializeComponent();
            _form1 = form1;
            _htvcard = _form1.HtVcards;
            Size = size;
            _sendPacketToChatServer = sendPacketToChatServer;
            _htFirstLetterVcards = htFirstLetterVcards;
            _sendPacketToMobileServer = sendPacketToMobileServer;
            contactTreeView.Location = new Point(0, 0);
            // Rows are 30 pixels high; the 14-pixel checkbox box from getCheckBoxP is placed 8
            // pixels below a row's top and fits inside this height.
            contactTreeView.ItemHeight = 30;
            contactTreeView.Size = Size;
            // With no plus/minus glyphs, headers open and close only through the left-click Toggle
            // and the expand calls made here.
            contactTreeView.ShowPlusMinus = false;
            contactTreeView.MouseClick += contactTreeView_MouseClick;
            contactTreeView.BeforeSelect += contactTreeView_BeforeSelect;
            contactTreeView.MouseDoubleClick += contactTreeView_MouseDoubleClick;
            contactTreeView.MouseMove += contactTreeView_MouseMove;
            contactTreeView.KeyDown += contactTreeView_KeyDown;
            contactTreeView.KeyUp += contactTreeView_KeyUp;
        }

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base class release the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. The name and size set here are defaults that the constructor
        /// overrides.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ContactPanelControl";
            this.Size = new Size(392, 412);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Lets the owner swap the sender used by later menu actions; forms already open keep the
        /// one they were given.
        /// </summary>
        public SendPacketToMobileServer SendPacketToMobileServer
        {
            get { return _sendPacketToMobileServer; }
            set { _sendPacketToMobileServer = value; }
        }

        /// <summary>
        /// Must be set before the add-contact menu item is clicked, because addUserInfoItem_Click
        /// calls it without a null check.
        /// </summary>
        public EventHandler EventHandlerAddCon
        {
            get { return _eventHandlerAddCon; }
            set { _eventHandlerAddCon = value; }
        }

        //当有新的联系人添加到获取的列表框中添加数据------------------------------------------------------ 生成界面    
        private delegate void DrawContactDelegate(ArrayList firstLetterArrayList);
        /// <summary>
        /// Reads the list as a stream: a letter or the NUL marker opens a new header, and every
        /// other entry is a key whose contact goes under the header opened last. For example,
        /// ["A","k1","k2","B","k3"] gives A with two contacts and B with one. Existing nodes are
        /// kept, so calling it twice duplicates groups; threadFreshContact clears first.
        /// </summary>
        public void drawContacts(ArrayList firstLetterArrayList)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the worker thread until the UI thread has finished the rebuild.
                this.Invoke(new DrawContactDelegate(drawContacts), new object[] { firstLetterArrayList });
            }
            else
            {
                int count = firstLetterArrayList.Count;
                // Entries that come before any marker attach to this header, which is never placed
                // in the tree.
                ContactRootNode root = new ContactRootNode("");
                for (int i = 0; i < count; i++)
                {
                    string key = firstLetterArrayList[i] as string;
                    // A one-character NUL marker opens the "空" group for names whose spelling does
                    // not start with a Latin letter.
                    if (key.Equals('\0'.ToString()))
                    {
                        root = new ContactRootNode("空");
                        root.Checked = false;
                        contactTreeView.Nodes.Add(root);
                    }
                    else if (key.Equals("A") || key.Equals("B") || key.Equals("C") || key.Equals("D") || key.Equals("E")
                        || key.Equals("F") || key.Equals("G") || key.Equals("H") || key.Equals("I") || key.Equals("J")
                        || key.Equals("K") || key.Equals("L") || key.Equals("M") || key.Equals("N") || key.Equals("O")
                        || key.Equals("P") || key.Equals("Q") || key.Equals("R") || key.Equals("S") || key.Equals("T")
                        || key.Equals("U") || key.Equals("V") || key.Equals("W") || key.Equals("X") || key.Equals("Y")
                        || key.Equals("Z"))
                    {
                        // Only single upper-case letters A to Z open a lettered header; any other
                        // string is taken as a contact key.
                        root = new ContactRootNode(key);
                        contactTreeView.Nodes.Add(root);
                    }
                    else
                    {
                        // A key that is missing from the table gives a null vCard to the node
                        // constructor.
                        vCard vcard = (vCard)_htFirstLetterVcards[key];
                        string phoneNumber = Common.getPhoneNumberFromVcard(vcard);
                        ContactTreeNode tn = new ContactTreeNode(vcard, key);
                        tn.Checked = false;
                        root.Nodes.Add(tn);
                        // Called after each add so the header's total always equals its child
                        // count.
                        root.updateAllCount(root.Nodes.Count);
                    }
                }
                try
                {
                    // The check keeps a second rebuild from adding the tree view twice; any
                    // failure is only written to the console.
                    if (!Controls.Contains(this.contactTreeView))
                    {
                        Controls.Add(contactTreeView);
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("********  " + ex.ToString());
                }
            }
        }

        private void contactTreeView_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Clears the Ctrl flag so a stale key state cannot keep blocking selection. It then opens
        /// a chat window for the contact under the pointer, using its chat user id, vCard name,
        /// phone number and head image. Headers are ignored.
        /// </summary>
        private void contactTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            isCtrlKeyPress = false;
            Point pngLocation = new Point(e.X, e.Y);
            TreeNode node = contactTreeView.GetNodeAt(pngLocation);
            if (node != null)
            {
                if (node is ContactTreeNode)
                {
                    ContactTreeNode cNode = node as ContactTreeNode;
                    _form1.addChatform(cNode.ContactChatObj.userID, cNode.Card.FormattedName, cNode.PhoneNumber, null, cNode.HeadImage, true, false, 0);
                }
            }
        }

        /// <summary>
        /// Paired with the key-down branch; losing focus while Ctrl is held leaves the flag set
        /// until the next key-up or double click.
        /// </summary>
        private void contactTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress = false;
            }
        }

        /// <summary>
        /// Enter and Delete act on the selected contact and do nothing on a header. Delete only
        /// asks for confirmation and sends the removal packet; the node stays until
        /// threadRemoveContact is called.
        /// </summary>
        private void contactTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (contactTreeView.SelectedNode != null)
                {
                    if (contactTreeView.SelectedNode is ContactTreeNode)
                    {
                        ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;
                        _form1.addChatform(cNode.ContactChatObj.userID, cNode.Card.FormattedName, cNode.PhoneNumber, null, cNode.HeadImage, true, false, 0);
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (contactTreeView.SelectedNode != null)
                {
                    if (contactTreeView.SelectedNode is ContactTreeNode)
                    {
                        ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;
                        removeThisContact(cNode.Card);
                    }
                }
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress = true;
            }
        }

        /// <summary>
        /// The order of the two checks matters: the second overrides the first, so code-driven
        /// selections during a Ctrl-click still go through.
        /// </summary>
        private void contactTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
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
        /// The right button opens a context menu chosen by node type and current multi-selection.
        /// Any other button handles header checkboxes, expand/collapse and Ctrl-click multi-select.
        /// Every branch that changes tick marks ends with Invalidate, because the tick state is
        /// drawn by the tree, not stored by WinForms.
        /// </summary>
        private void contactTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            bool isCheckState = false;
            if (e.Button == MouseButtons.Right)
            {
                Point pngLocation = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = pngLocation;
                TreeNode node = contactTreeView.GetNodeAt(pngLocation);

                if (node != null)
                {
                    //右键菜单操作，统一的操作 复选框设置为false
                    if (node is ContactTreeNode)
                    {
                        // Right-clicking moves the real selection first, since every
                        // single-contact menu action reads SelectedNode.
                        contactTreeView.SelectedNode = node;
                        ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;

                        // The multi menu appears only when the clicked contact is itself ticked
                        // and at least two are ticked; any other right click drops the whole
                        // multi-selection.
                        if (checkedNodeList.Contains(cNode) && checkedNodeList.Count > 1)
                        {
                            _conMenuOfManyItems = CreateRightBtnMenu_ManyItems();
                            // Without a local phone link, OnlineWithoutMobileMode_Handle greys out
                            // delete and invite on this menu.
                            if (!_form1.IsLocalConnect_)
                            {
                                OnlineWithoutMobileMode_Handle();
                            }
                            // In this state only the bulk invite item is turned off.
                            if (_form1.onlineState == (int)Common_s.OnlineState.Offline)
                            {
                                OffLineMode_Handle();
                            }
                            _conMenuOfManyItems.Show(sender as Control, e.Location);
                        }
                        else
                        {
                            // Unticks each selected contact and its header before the list is
                            // emptied, so no tick mark survives without a list entry.
                            for (int i = 0; i < checkedNodeList.Count; i++)
                            {
                                (checkedNodeList[i] as ContactTreeNode).IsChecked = false;
                                ContactRootNode root = (checkedNodeList[i] as ContactTreeNode).Parent as ContactRootNode;
                                if (root != null)
                                {
                                    root.IsChecked = false;
                                }
                            }
                            checkedNodeList.Clear();
                            contactTreeView.Invalidate();
                           
                            if (cNode != null)
                            {
                                // A new menu per click, so enabled states from an earlier right
                                // click never carry over.
                                if (_conMenu != null)
                                {
                                    foreach (ToolStripItem oldItem in _conMenu.Items)
                                    {
                                        ToolStripMenuItem oldMenuItem = oldItem as ToolStripMenuItem;
                                        if (oldMenuItem != null && oldMenuItem.HasDropDownItems)
                                        {
                                            oldMenuItem.DropDown.Dispose();
                                        }
                                    }
                                    _conMenu.Dispose();
                                }
                                _conMenu = CreatConContextMenu(cNode.Card);
                                if (!_form1.IsLocalConnect_)
                                {
                                    OnlineWithoutMobileMode_Handle();
                                }
                                else
                                {
                                    VallaZaToolStripMenuItem inviteItem = Common_s.GetCorrespondingMenuItem(_conMenu, "inviteItem");
                                    ContactChatObj cco = (node as ContactTreeNode).ContactChatObj;
                                    // Invite stays enabled only if some number on the card passes
                                    // CheckIsPhoneNum.
                                    if (!checkNodeIsCanbeInvited(cNode))
                                    {
                                        inviteItem.Enabled = false;
                                    }
                                    else
                                    {
                                        // Since && binds tighter than ||, invite is disabled when
                                        // the contact has a chat object and is registered, or when
                                        // the form's state is 99. A contact with a null chat
                                        // object and a state other than 99 keeps invite enabled.
                                        if (cco != null && !cco.onlineState.Equals(ContactChatObj.OnlineState.unRegist) || _form1.onlineState == (int)Common_s.OnlineState.Offline)
                                        {
                                            inviteItem.Enabled = false;
                                        }
                                    }
                                }
                                _conMenu.Show(sender as Control, e.Location);
                            }
                        }
                    }
                    else if (node is ContactRootNode)
                    {
                        for (int i = 0; i < checkedNodeList.Count; i++)
                        {
                            ContactTreeNode ctn = (ContactTreeNode) checkedNodeList[i];
                            ContactRootNode cr = (ContactRootNode) ctn.Parent;
                            if (cr != null)
                            {
                                if (cr.IsChecked)
                                {
                                    cr.IsChecked = false;
                                }
                            }
                            (checkedNodeList[i] as ContactTreeNode).IsChecked = false;
                        }
                        checkedNodeList.Clear();
                        groupNodesList.Clear();
                        contactTreeView.Invalidate();
                        conMenuOfPareNode = CreateRightBtnMenu_ParentNode();
                        //离线状态 部分菜单项处理
                        VallaZaToolStripMenuItem delcheckedItem = Common_s.GetCorrespondingMenuItem(conMenuOfPareNode, "delCheckedItem");
                        // Group delete is disabled when there is no local phone link; the form
                        // null check guards this lookup only.
                        if (delcheckedItem != null && _form1 != null && !_form1.IsLocalConnect_)
                        {
                            delcheckedItem.Enabled = false;
                        }
                        conMenuOfPareNode.Show(sender as Control, e.Location);                        
                       
                        // Filled after Show; the list is read only when the menu item is clicked.
                        // The Contains check keeps each child once.
                        ContactRootNode conttemp = node as ContactRootNode;
                        for (int i = 0; i < conttemp.Nodes.Count; i++)
                        {
                            if (!groupNodesList.Contains(conttemp.Nodes[i] as ContactTreeNode))
                            {
                                groupNodesList.Add(conttemp.Nodes[i] as ContactTreeNode);
                            }
                        }
                    }
                }
            }
            else
            {
                // Records the point for the chat and call handlers. A click below the last row
                // finds no node here.
                Point pngLocation = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = pngLocation;
                TreeNode node = contactTreeView.GetNodeAt(pngLocation);
                if (node == null)
                {
                    return;
                }

                //如果是同一级的 checkbox属性 修改掉 并且释放点击消息，使得鼠标点击 能够选中 TreeNode
                if (node.Level == 0)
                {
                    System.Drawing.Rectangle rect = getCheckBoxP(node.Bounds, contactTreeView.RowWidth);
                    if (rect.Contains(e.X, e.Y))
                    {
                        if (node is ContactRootNode)
                        {
                            (node as ContactRootNode).IsChecked = (node as ContactRootNode).IsChecked ? false : true;
                            for (int i = 0; i < node.Nodes.Count; i++)
                            {
                                (node.Nodes[i] as ContactTreeNode).IsChecked = (node as ContactRootNode).IsChecked;
                                if ((node as ContactRootNode).IsChecked)
                                {
                                    if (!checkedNodeList.Contains(node.Nodes[i] as ContactTreeNode))
                                    {
                                        checkedNodeList.Add(node.Nodes[i] as ContactTreeNode);
                                    }
                                }
                                else if (!(node as ContactRootNode).IsChecked && checkedNodeList.Contains(node.Nodes[i] as ContactTreeNode))
                                {
                                    checkedNodeList.Remove(node.Nodes[i] as ContactTreeNode);
                                }
                            }
                            if ((node as ContactRootNode).IsChecked)
                            {
                                node.Expand();
                            }
                        }
                        contactTreeView.Invalidate();
                    }
                    else
                    {
                        //当做展开折叠处理 ZTREEVIEW控件主要不能双击直接打开文件 
                        node.Toggle();
                    }
                }
                //第二级处理
                else
                {
                    // Second-level rows are contacts. A plain click resets the multi-selection,
                    // and a Ctrl-click builds it up.
                    System.Drawing.Rectangle rect = getCheckBoxP(node.Bounds, contactTreeView.RowWidth);

                    if (node is ContactTreeNode)
                    {
                        //如果点击了第二级的菜单，将其父亲打钩去掉。
                        if (((node as ContactTreeNode).Parent as ContactRootNode).IsChecked)
                        {
                            ((node as ContactTreeNode).Parent as ContactRootNode).IsChecked = false;
                        }

                        // Ctrl-click: the contact that was selected before joins the ticked set
                        // first. For example, a plain click on X followed by a Ctrl-click on Y
                        // ticks both and selects Y, leaving [X, Y].
                        if (isCtrlKeyPress)
                        {
                            if (contactTreeView.SelectedNode is ContactTreeNode)
                            {
                                if (!((contactTreeView.SelectedNode as ContactTreeNode) == (node as ContactTreeNode)))
                                {
                                    (contactTreeView.SelectedNode as ContactTreeNode).IsChecked = true;
                                    if (!checkedNodeList.Contains(contactTreeView.SelectedNode as ContactTreeNode))
                                    {
                                        checkedNodeList.Add(contactTreeView.SelectedNode as ContactTreeNode);
                                    }
                                }
                            }

                            (node as ContactTreeNode).IsChecked = (node as ContactTreeNode).IsChecked ? false : true;
                            if ((node as ContactTreeNode).IsChecked)
                            {
                                if (!checkedNodeList.Contains(node as ContactTreeNode))
                                {
                                    checkedNodeList.Add(node);
                                }
                                // BeforeSelect cancels selection while Ctrl is held, so the flag
                                // is raised just for this assignment and lowered straight after.
                                notCancelThisSelectHandlle = true;
                                contactTreeView.SelectedNode = node as ContactTreeNode;
                                notCancelThisSelectHandlle = false;
                            }
                            else
                            {
                                checkedNodeList.Remove(node);
                                if (checkedNodeList.Count != 0)
                                {
                                    notCancelThisSelectHandlle = true;
                                    contactTreeView.SelectedNode = (checkedNodeList[0] as ContactTreeNode);
                                    notCancelThisSelectHandlle = false;
                                }
                            }
                        }
                        else
                        {
                            // A plain click unticks every ticked contact and its header, ending
                            // the multi-selection; the tree then selects the clicked row itself.
                            for (int i = 0; i < checkedNodeList.Count; i++)
                            {
                                ContactTreeNode ctn = (ContactTreeNode)checkedNodeList[i];
                                ContactRootNode cr = (ContactRootNode)ctn.Parent;
                                if (cr != null)
                                {
                                    if (cr.IsChecked)
                                    {
                                        cr.IsChecked = false;
                                    }
                                }
                                (checkedNodeList[i] as ContactTreeNode).IsChecked = false;
                            }
                            checkedNodeList.Clear();
                        }
                    }
                    contactTreeView.Invalidate();
                }
            }
        }

        /// <summary>
        /// Builds the single-contact menu for one card. The Name values are the keys that
        /// Common_s.GetCorrespondingMenuItem looks up later, so renaming them breaks the enabling
        /// logic in MouseClick and OnlineWithoutMobileMode_Handle. The SMS and call items are wired
        /// according to the number of phones on the card.
        /// </summary>
        public VallaZaContextMenu CreatConContextMenu(vCard card)
        {
            VallaZaContextMenu myContextMenu = new VallaZaContextMenu();
            VallaZaToolStripMenuItem chatItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem makeCallItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem addConItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem viewUserInfoItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem sendSmsItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem deleteConItem = new VallaZaToolStripMenuItem();
            VallaZaToolStripMenuItem inviteItem = new VallaZaToolStripMenuItem();
            inviteItem.Name = "inviteItem";
            chatItem.Name = "chatItem";
            makeCallItem.Name = "makeCallItem";
            viewUserInfoItem.Name = "viewConInfoItem";
            sendSmsItem.Name = "sendSmsItem";
            deleteConItem.Name = "delThisConItem";
            VallaZaToolStripSeparator toolStripSeparator1 = new VallaZaToolStripSeparator();
            VallaZaToolStripSeparator VallaZaToolStripSeparator3 = new VallaZaToolStripSeparator();
            VallaZaToolStripSeparator VallaZaToolStripSeparator2 = new VallaZaToolStripSeparator();

            chatItem.Text = "瑞聊会话";
            makeCallItem.Text = "呼叫";
            addConItem.Text = "新增联系人";
            viewUserInfoItem.Text = "查看联系人资料";
            sendSmsItem.Text = "发送短信";
            deleteConItem.Text = "删除联系人";
            inviteItem.Text = "邀请加入瑞聊";

            // Images load by relative path; these same paths are reused by the other menu
            // builders.
            chatItem.Image = CloudRealImage.getImage("image//contact/chat.png");
            makeCallItem.Image = CloudRealImage.getImage("image//contact/makeCall.PNG");
            addConItem.Image = CloudRealImage.getImage("image//contact/addCon.png");
            viewUserInfoItem.Image = CloudRealImage.getImage("image//contact/openUserImage.png");
            sendSmsItem.Image = CloudRealImage.getImage("image//contact/openSendMessageImage.png");
            deleteConItem.Image = CloudRealImage.getImage("image//contact/removeThisContactImage.png");
            inviteItem.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");

            chatItem.Click += chatItem_Click;
            addConItem.Click += addUserInfoItem_Click;
            viewUserInfoItem.Click += openUserInfoItem_Click;
            deleteConItem.Click += removeThisContactItem_Click;
            inviteItem.Click += openInviteItem_Click;


            //判断是否有多个手机号码 
            if (card.Phones.Count > 1)
            {
                VallaZaContextMenu myContextMenuSendSms = new VallaZaContextMenu();
                foreach (vCardPhone phone in card.Phones)
                {
                    vCardPhone vcardPhone = phone;
                    VallaZaToolStripMenuItem sendSmsSubitem = new VallaZaToolStripMenuItem();
                    string extStr = "";
                    string location = Common.getLocationRegion(vcardPhone.FullNumber);
                    if (!string.IsNullOrWhiteSpace(location))
                    {
                        extStr = extStr + "(" + location + ")";
                    }
                    sendSmsSubitem.Text = vcardPhone.FullNumber + extStr;
                    sendSmsSubitem.Click += openSubSendMessageItem_Click;
                    myContextMenuSendSms.Items.Add(sendSmsSubitem);
                }
                
                sendSmsItem.DropDown = myContextMenuSendSms;
                // Opening the submenu on hover makes the parent items behave as cascades; they
                // have no click action of their own.
                sendSmsItem.EventHandlerMouseEnter += menuItemMouseEnter;
                //呼叫菜单项
                VallaZaContextMenu myContextdMakeCall = new VallaZaContextMenu();
                foreach (vCardPhone phone in card.Phones)
                {
                    vCardPhone vcardPhone = phone;
                    VallaZaToolStripMenuItem itemSubMakeCall = new VallaZaToolStripMenuItem();
                    string extStr = "";
                    string location = Common.getLocationRegion(vcardPhone.FullNumber);
                    if (!string.IsNullOrWhiteSpace(location))
                    {
                        extStr = extStr + "(" + location + ")";
                    }
                    itemSubMakeCall.Text = vcardPhone.FullNumber + extStr;
                    itemSubMakeCall.Click += makeCallItem_Click;
                    myContextdMakeCall.Items.Add(itemSubMakeCall);
                }
                makeCallItem.DropDown = myContextdMakeCall;
                makeCallItem.EventHandlerMouseEnter += menuItemMouseEnter;
            }
                //单个号码
            else if (card.Phones.Count == 1)
            {
                sendSmsItem.Click += openSendMessageItem_Click;
                makeCallItem.Click += new EventHandler(makeCallItem_Click);
            }
            else //号码数量为0
            {
                sendSmsItem.Enabled = false;
                makeCallItem.Enabled = false;
            }
            // Sets the menu order: chat, SMS and call, view and delete, then invite.
            myContextMenu.Items.AddRange(new ToolStripItem[] { chatItem, VallaZaToolStripSeparator2, sendSmsItem, makeCallItem, toolStripSeparator1, viewUserInfoItem, deleteConItem, VallaZaToolStripSeparator3, inviteItem });
            return myContextMenu;
        }

        /// <summary>
        /// The menu shown for a multi-selection. Its item names are the ones
        /// OnlineWithoutMobileMode_Handle and OffLineMode_Handle look up to disable entries.
        /// </summary>
        private VallaZaContextMenu CreateRightBtnMenu_ManyItems()
        {
            VallaZaContextMenu myContextMenu = new VallaZaContextMenu();

            VallaZaToolStripMenuItem delCheckedItem = new VallaZaToolStripMenuItem();
            delCheckedItem.Text = "删除选中的联系人记录";
            delCheckedItem.Name = "delCheckedItem";
            delCheckedItem.Image = CloudRealImage.getImage("image//contact/removeThisContactImage.png");
            delCheckedItem.Click += delCheckedItem_Click;

            VallaZaToolStripMenuItem inviteItem = new VallaZaToolStripMenuItem();
            inviteItem.Text = "邀请加入瑞聊";
            inviteItem.Name = "InviteCheckedItem";
            inviteItem.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");
            // Shares the single-contact invite handler, which switches to bulk mode when more than
            // one contact is ticked.
            inviteItem.Click += openInviteItem_Click;

            myContextMenu.Items.AddRange(new ToolStripItem[] { delCheckedItem, inviteItem });
            return myContextMenu;
        }


        /// <summary>
        /// 这个函数是向root节
        /// 点右击菜单表现形式
        /// </summary>
        private VallaZaContextMenu CreateRightBtnMenu_ParentNode()
        {
            VallaZaContextMenu myContextMenu = new VallaZaContextMenu();
            VallaZaToolStripMenuItem delCheckedItem = new VallaZaToolStripMenuItem();
            delCheckedItem.Text = "删除该组记录";
            delCheckedItem.Name = "delCheckedItem";
            delCheckedItem.Image = CloudRealImage.getImage("image//contact/removeThisContactImage.png");
            delCheckedItem.Click += delByGroup_Click;
            myContextMenu.Items.Add(delCheckedItem);
            return myContextMenu;
        }

        /// <summary>
        /// Does nothing when no group was recorded. After confirmation it sends one removal packet
        /// per contact of the right-clicked header and empties the list. The tree changes only as
        /// threadRemoveContact is called for each id.
        /// </summary>
        private void delByGroup_Click(object sender, EventArgs e)
        {
            if (groupNodesList == null || groupNodesList.Count <= 0)
            {
            }
            else
            {
                VallaZaConfirmForm confirmForm = new VallaZaConfirmForm("确定删除该组记录?");
                confirmForm.ShowDialog();
                if (confirmForm.isSelectedOK)
                {
                    for (int i = 0; i < groupNodesList.Count; i++)
                    {
                        ContactTreeNode ctn = groupNodesList[i] as ContactTreeNode;
                        _sendPacketToMobileServer.sendRemoveContactPacket((ctn.Card).UniqueId);
                    }
                    groupNodesList.Clear();
                }
            }
        }

        /// <summary>
        /// Sends one removal packet per ticked contact after a single confirmation. The list is not
        /// cleared here; entries leave it through threadRemoveContact, which calls
        /// RemoveNodeFromCheckedList.
        /// </summary>
        private void delCheckedItem_Click(object sender, EventArgs e)
        {
            VallaZaConfirmForm confirmForm = new VallaZaConfirmForm("确定删除所有选中的联系人?");
            confirmForm.ShowDialog();
            if (confirmForm.isSelectedOK)
            {
                for (int i = 0; i < checkedNodeList.Count; i++)
                {
                    ContactTreeNode ctn = (ContactTreeNode)checkedNodeList[i];
                    _sendPacketToMobileServer.sendRemoveContactPacket((ctn.Card).UniqueId);
                }
            }
        }

        /// <summary>
        /// Opens the submenu of SMS or call items as soon as the pointer enters them.
        /// </summary>
        private void menuItemMouseEnter(object sender, EventArgs e)
        {
            VallaZaToolStripMenuItem menuItem = (VallaZaToolStripMenuItem)sender;
            menuItem.ShowDropDown();
        }

        /// <summary>
        /// The window name is built from the selected contact's number, and an open invite window
        /// with that name is brought forward instead of opening another. With one or no ticked
        /// contact, a single-contact form is opened and named. With more, a bulk form gets the
        /// ticked cards and their chat states.
        /// </summary>
        private void openInviteItem_Click(object sender, EventArgs e)
        {
            if (contactTreeView.SelectedNode is ContactTreeNode)
            {
                ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;
                string uniqueId = "InviteForm_" + Common.getPhoneNumberFromVcard(cNode.Card);

                Form form = Common_s.IsFormExistByFormName(uniqueId);
                if (form != null)
                {
                    InviteForm tempForm = (InviteForm)form;
                    tempForm.Activate();
                    Common_s.ShowWindow_InStyle((tempForm).Handle, 1);
                }
                else
                {
                    if (this.checkedNodeList.Count <= 1)
                    {
                        InviteForm inviteForm = new InviteForm(_sendPacketToMobileServer, cNode.Card);
                        inviteForm.Show();
                        inviteForm.Name = uniqueId;
                    }
                    else if (checkedNodeList.Count > 1)
                    {
                        InviteForm imviteForm = new InviteForm(_sendPacketToMobileServer, GetCheckedContactsCard(), GetCheckedContactsStatus());
                        imviteForm.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an empty selection; otherwise maps each card's UniqueId to the card,
        /// keeping the first of any duplicates.
        /// </summary>
        private Hashtable GetCheckedContactsCard()
        {
            if (checkedNodeList == null || checkedNodeList.Count <= 0)
            {
                return null;
            }
            Hashtable ht = new Hashtable();
            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                ContactTreeNode ctn = checkedNodeList[i] as ContactTreeNode;
                if (!ht.Contains(ctn.Card.UniqueId))
                {
                    ht.Add(ctn.Card.UniqueId, ctn.Card);
                }
            }
            return ht;
        }

        /// <summary>
        /// Maps every phone number that passes CheckIsPhoneNum, over all ticked cards, to the chat
        /// object of its contact. For example, a contact with two valid numbers gives two entries
        /// with the same object. A number shared by two contacts keeps the first one. Returns null
        /// for an empty selection.
        /// </summary>
        private Hashtable GetCheckedContactsStatus()
        {
            if (checkedNodeList == null || checkedNodeList.Count <= 0)
            {
                return null;
            }
            Hashtable ht = new Hashtable(); ;
            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                ContactTreeNode ctn = checkedNodeList[i] as ContactTreeNode;
                vCard card = ctn.Card;
                if (card != null)
                {
                    foreach (vCardPhone phone in card.Phones)
                    {
                        if (Common_s.CheckIsPhoneNum(phone.FullNumber))
                        {
                            if (!ht.Contains(phone.FullNumber))
                            {
                                ContactChatObj cco = ctn.ContactChatObj;
                                ht.Add(phone.FullNumber, cco);
                            }
                        }
                    }
                }
            }
            return ht;
        }

        /// <summary>
        /// The clicked entry's full text, location suffix included, becomes the SMS target.
        /// </summary>
        private void openSubSendMessageItem_Click(object sender, EventArgs e)
        {
            VallaZaToolStripMenuItem menuItem = (VallaZaToolStripMenuItem)sender;
            if (contactTreeView.SelectedNode is ContactTreeNode)
            {
                ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;
                SendSMSForm sendSms = new SendSMSForm(_htvcard, menuItem.Text, 1, cNode.Card.FormattedName, _sendPacketToMobileServer);
                sendSms.Show();
            }
        }

        /// <summary>
        /// Uses the number that Common.getPhoneNumberFromVcard picks from the card.
        /// </summary>
        private void openSendMessageItem_Click(object sender, EventArgs e)
        {
            if (contactTreeView.SelectedNode is ContactTreeNode)
            {
                ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;
                SendSMSForm sendSms = new SendSMSForm(_htvcard, Common.getPhoneNumberFromVcard(cNode.Card), 1, cNode.Card.FormattedName, _sendPacketToMobileServer);
                sendSms.Show();
            }

        }

        /// <summary>
        /// Acts only when some node lies under the recorded point, then opens a chat for the
        /// selected contact the same way a double click does.
        /// </summary>
        private void chatItem_Click(object sender, EventArgs e)
        {
            Point pngLocation = _mouseRightButtonClickLoc;
            TreeNode node = contactTreeView.GetNodeAt(pngLocation);

            if (node != null)
            {
                if (contactTreeView.SelectedNode is ContactTreeNode)
                {
                    ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;
                    _form1.addChatform
                        (cNode.ContactChatObj.userID, cNode.Card.FormattedName, cNode.PhoneNumber, null, cNode.HeadImage, true, false, 0);
                }
            }
        }

        /// <summary>
        /// Calls through the phone: it sends the number to the mobile link and shows the pick-up
        /// prompt only when sending returns true. It returns early when the node has no phone
        /// number.
        /// </summary>
        private void makeCallItem_Click(object sender, EventArgs e)
        {
            VallaZaToolStripMenuItem menuItem = (VallaZaToolStripMenuItem)sender;

            Point pngLocation = _mouseRightButtonClickLoc;
            TreeNode node = contactTreeView.GetNodeAt(pngLocation);

            if (node != null)
            {
                if (contactTreeView.SelectedNode is ContactTreeNode)
                {
                    ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;
                    if (cNode.PhoneNumber.Length == 0)
                    {
                        return;
                    }
                    vCard card = cNode.Card;
                    if (card != null)
                    {
                        // With several numbers, the number is parsed from the clicked submenu
                        // entry. Text that yields no number shows an error tip and sends nothing.
                        if (card.Phones.Count > 1)
                        {
                            string itemText = Common_s.parsePhoneNumFromString(menuItem.Text);
                            if (string.IsNullOrWhiteSpace(itemText))
                            {
                                new VallaZaExceptionTipForm("号码格式不正确，无法拨号").ShowDialog();
                                return;
                            }
                            if (_form1.sendPacketToMobileServer.sendCall_androidPacket(itemText))
                            {
                                _form1.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
                            }
                        }
                        else
                        {
                            // With a single number, the node's own number is dialled.
                            if (_form1.sendPacketToMobileServer.sendCall_androidPacket(cNode.PhoneNumber))
                            {
                                _form1.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the owner's add-contact handler with this control as sender.
        /// </summary>
        private void addUserInfoItem_Click(object sender, EventArgs e)
        {
            _eventHandlerAddCon(this, e);
        }

        private void removeThisContactItem_Click(object sender, EventArgs e)
        {
            if (contactTreeView.SelectedNode is ContactTreeNode)
            {
                ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;
                removeThisContact(cNode.Card);
            }
        }

        /// <summary>
        /// Sends the removal only after confirmation; the node stays until threadRemoveContact runs
        /// for this UniqueId.
        /// </summary>
        private void removeThisContact(vCard card)
        {
            VallaZaConfirmForm confirmForm = new VallaZaConfirmForm("确定删除这条联系人信息?");
            confirmForm.ShowDialog();
            if (confirmForm.isSelectedOK)
            {
                _sendPacketToMobileServer.sendRemoveContactPacket(card.UniqueId);
            }
        }

        /// <summary>
        /// Marshals to the UI thread and inserts the card in sorted position.
        /// </summary>
        public void threadAddContact(vCard card)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeAdd(threadAddContact), new object[] { card });
            }
            else
            {
                InsertNodeByLetter(card);
            }
        }

        private delegate void callThreadListPanel(Panel listPanel, Control value);

        /// <summary>
        /// General helper that adds a control to any panel on this control's UI thread; it does not
        /// touch the tree.
        /// </summary>
        public void addThreadMessagePanel(Panel listPanel, Control value)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callThreadListPanel(addThreadMessagePanel), new object[] { listPanel, value });
            }
            else
            {
                listPanel.Controls.Add(value);
            }
        }

        private delegate void callThreadRemove(Panel listPanel, Control value);

        /// <summary>
        /// Counterpart of addThreadMessagePanel for removal.
        /// </summary>
        public void ThreadRemoveControl(Panel listPanel, Control value)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callThreadRemove(ThreadRemoveControl), new object[] { listPanel, value });
            }
            else
            {
                listPanel.Controls.Remove(value);
            }
        }


        private void removeCheckedItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 打开联系人详情
        /// </summary>
        private void openUserInfoItem_Click(object sender, EventArgs e)
        {
            if (contactTreeView.SelectedNode is ContactTreeNode)
            {
                ContactTreeNode cNode = contactTreeView.SelectedNode as ContactTreeNode;
                string uniqueId = cNode.Card.UniqueId;
                Image headImg = GetCurrHeadImg(uniqueId);
                string formName = "ModifyConForm" + uniqueId;
                Form form = Common_s.IsFormExistByFormName(formName);
                if (form != null)
                {
                    Common_s.ShowWindow_InStyle((form).Handle, 1);
                    form.Activate();
                }
                else
                {
                    ModifyConForm_PermitRepeat modifyConForm = new ModifyConForm_PermitRepeat(_sendPacketToMobileServer, cNode.Card, 1, headImg, null, true, false);
                    modifyConForm.ContactServerInfo = cNode.ContactChatObj;
                    modifyConForm.Show();
                }
            }
        }

        /// <summary>
        /// Only the row's Y is used, and the box sits 35 pixels from the right edge of the row
        /// width. For example, width 300 and a row at Y 60 give a 14x14 box at (265, 68). Clicks
        /// inside it tick, and clicks elsewhere on a header toggle it.
        /// </summary>
        public Rectangle getCheckBoxP(Rectangle bounds1, int width)
        {
            Rectangle rect = new Rectangle(0, 0, 0, 0);
            rect.X += width - 35;
            rect.Y += bounds1.Y + 5 + 3;
            rect.Width = 14;
            rect.Height = 14;
            return rect;
        }

        /// <summary>
        /// Keeps the tree view the same size as the control.
        /// </summary>
        public void freshSize(Size size)
        {
            Size = size;
            contactTreeView.Size = size;
        }

        private delegate void callMe(string phoneNumber, ContactChatObj cco, bool isFirst, bool isStatusChange);
        /// <summary>
        /// Marshals to the UI thread and defers to UpdateContactStateHandle with the same
        /// arguments; isStatusChange defaults to true.
        /// </summary>
        public void updateContactLoginState(string phoneNumber, ContactChatObj cco, bool isFirst, bool isStatusChange = true)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMe(updateContactLoginState), new object[] { phoneNumber, cco, isFirst, isStatusChange });
            }
            else
            {
                UpdateContactStateHandle(phoneNumber, cco, isFirst, isStatusChange);
            }
        }

        private delegate void callInvalidateTree();

        /// <summary>
        /// Repaints the tree from any thread, for example after node data changed without a
        /// structural edit.
        /// </summary>
        public void ThreadInvalidateTree()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callInvalidateTree(ThreadInvalidateTree));
            }
            else
            {
                contactTreeView.Invalidate();
            }
        }

        private delegate void callMeRemove(string UniqueId);

        /// <summary>
        /// Finds the contact by UniqueId in every header. When it is the header's only child, the
        /// whole header is removed; otherwise it updates the registered count for a registered
        /// contact, removes the node and resets the total. The contact also leaves the
        /// multi-selection. The break ends only the inner loop, so other headers are still
        /// searched.
        /// </summary>
        public void threadRemoveContact(string UniqueId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeRemove(threadRemoveContact), new object[] { UniqueId });
            }
            else
            {
                for (int i = 0; i < contactTreeView.Nodes.Count; i++)
                {
                    if (contactTreeView.Nodes[i] is ContactRootNode)
                    {
                        ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                        for (int j = 0; j < root.Nodes.Count; j++)
                        {
                            ContactTreeNode node = (root.Nodes[j] as ContactTreeNode);
                            if (node.Card.UniqueId.Equals(UniqueId))
                            {
                                if (root.Nodes.Count == 1)
                                {
                                    contactTreeView.Nodes.Remove(root);
                                }
                                else
                                {
                                    if (!(root.Nodes[j] as ContactTreeNode).ContactChatObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                    {
                                        root.updateRemoveRigstCount();
                                    }
                                    root.Nodes.Remove(root.Nodes[j] as ContactTreeNode);
                                    root.updateAllCount(root.Nodes.Count);
                                }
                                RemoveNodeFromCheckedList(node);
                                break;
                            }
                        }
                    }
                }
            }
        }

        private delegate void callMeAdd(vCard card);

        /// <summary>
        /// Removing and re-adding moves the contact into the group and position its new name sorts
        /// to.
        /// </summary>
        public void freshWhenModifyContacts(string uniqueId, vCard card)
        {
            threadRemoveContact(uniqueId);
            threadAddContact(card);
        }

        private delegate void callMeFresh(ArrayList firstLetterArrayList);

        /// <summary>
        /// 先清理数据，再重新绘制
        /// </summary>
        public void threadFreshContact(ArrayList firstLetterArrayList)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeFresh(threadFreshContact), new object[] { firstLetterArrayList });
            }
            else
            {
                contactTreeView.Nodes.Clear();
                Controls.Clear();
                int count = firstLetterArrayList.Count;
                ContactRootNode root = new ContactRootNode("");
                for (int i = 0; i < count; i++)
                {
                    string key = firstLetterArrayList[i] as string;
                    if (key.Equals('\0'.ToString()))
                    {
                        root = new ContactRootNode("空");
                        root.Checked = false;
                        contactTreeView.Nodes.Add(root);
                    }
                    else if (key.Equals("A") || key.Equals("B") || key.Equals("C") || key.Equals("D") || key.Equals("E")
                        || key.Equals("F") || key.Equals("G") || key.Equals("H") || key.Equals("I") || key.Equals("J")
                        || key.Equals("K") || key.Equals("L") || key.Equals("M") || key.Equals("N") || key.Equals("O")
                        || key.Equals("P") || key.Equals("Q") || key.Equals("R") || key.Equals("S") || key.Equals("T")
                        || key.Equals("U") || key.Equals("V") || key.Equals("W") || key.Equals("X") || key.Equals("Y")
                        || key.Equals("Z"))
                    {
                        root = new ContactRootNode(key);
                        contactTreeView.Nodes.Add(root);
                    }
                    else
                    {
                        vCard vCard = (vCard)_htFirstLetterVcards[key];
                        string phoneNumber = PelbeRia.Common.getPhoneNumberFromVcard(vCard);
                        ContactTreeNode tn = new ContactTreeNode(vCard, key);
                        tn.Checked = false;

                        root.Nodes.Add(tn);
                        root.updateAllCount(root.Nodes.Count);
                    }
                } 
                Controls.Add(this.contactTreeView);
            }
        }

        /// <summary>
        /// Expands the contact's header, selects it, scrolls it to the top and focuses the tree. A
        /// null card does nothing, and the break ends only the inner loop.
        /// </summary>
        public void focusSearch(VallaZaVcard.vCard card)
        {
            if (card == null)
            {
                return;
            }
            for (int i = 0; i < contactTreeView.Nodes.Count; i++)
            {
                if (contactTreeView.Nodes[i] is ContactRootNode)
                {
                    ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                    for (int j = 0; j < root.Nodes.Count; j++)
                    {
                        if ((root.Nodes[j] as ContactTreeNode).Card.UniqueId.Equals(card.UniqueId))
                        {
                            root.Expand();
                            contactTreeView.SelectedNode = (root.Nodes[j] as ContactTreeNode);
                            contactTreeView.TopNode = (root.Nodes[j] as ContactTreeNode);
                            contactTreeView.Focus();
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// A null argument leaves the stored form unchanged.
        /// </summary>
        public void SetParentCtrl(Form1 parent)
        {
            if (parent != null)
            {
                _parentCtrl = parent;
            }
        }

        private delegate void ModifyFailHandle_Delegate(string uniqueId);

        /// <summary>
        /// Searches open forms whose names resemble "ModifyConForm" for a details form whose
        /// transaction id matches, and tells only the first match that the edit failed.
        /// </summary>
        public void ModifyFailHandle(string tranId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ModifyFailHandle_Delegate(ModifyFailHandle), new object[] { tranId });
            }
            else
            {
                Hashtable modConformForms = Common_s.IsFormExistBySimilarFormName("ModifyConForm");
                if (modConformForms != null)
                {
                    foreach (DictionaryEntry dEntry in modConformForms)
                    {
                        Form tempForm = dEntry.Value as Form;
                        if (tempForm is ModifyConForm_PermitRepeat)
                        {
                            if ((tempForm as ModifyConForm_PermitRepeat).GetCurrContactTranId() == tranId)
                            {
                                (tempForm as ModifyConForm_PermitRepeat).ModifyFailHandle();
                                break;
                            }
                        }
                    }
                }
            }
        }

        private delegate void CallSetHeadDelegate(string UniqueId, ref byte[] datas);
        /// <summary>
        /// Sets the decoded head image on the first node with this UniqueId. Bytes that do not
        /// decode leave the old image.
        /// </summary>
        public void ThreadSetHeadImage(string UniqueId, ref byte[] datas)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CallSetHeadDelegate(ThreadSetHeadImage), new object[] { UniqueId, datas });
            }
            else
            {
                for (int i = 0; i < contactTreeView.Nodes.Count; i++)
                {
                    if (contactTreeView.Nodes[i] is ContactRootNode)
                    {
                        ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                        for (int j = 0; j < root.Nodes.Count; j++)
                        {
                            if ((root.Nodes[j] as ContactTreeNode).Card.UniqueId.Equals(UniqueId))
                            {
                                Image custHeadImage = GetCustHeadDatasAndShowImg(ref datas);
                                if (custHeadImage != null)
                                {
                                    (root.Nodes[j] as ContactTreeNode).HeadImage = custHeadImage;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        private delegate void ShowContactMobileHeadDelegate(string uniqueId, int headId);
        /// <summary>
        /// Looks up a built-in head image by id and sets it on the first matching node. If the
        /// lookup gives null, the search continues without changing anything.
        /// </summary>
        public void ShowContactMobileHead(string uniqueId, int headId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ShowContactMobileHeadDelegate(ShowContactMobileHead), new object[] { uniqueId, headId });
            }
            else
            {
                for (int i = 0; i < contactTreeView.Nodes.Count; i++)
                {
                    if (contactTreeView.Nodes[i] is ContactRootNode)
                    {
                        ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                        for (int j = 0; j < root.Nodes.Count; j++)
                        {
                            if ((root.Nodes[j] as ContactTreeNode).Card.UniqueId.Equals(uniqueId))
                            {
                                Image headImg = Common_s.GetSysImageById(headId, 2);
                                if (headImg != null)
                                {
                                    (root.Nodes[j] as ContactTreeNode).HeadImage = headImg;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        private delegate void SetAllContactShowHeadDelegate(Image headImg);
        /// <summary>
        /// A null image means the default head, so every contact ends up with a non-null image.
        /// </summary>
        public void SetAllContactShowHead(Image headImg)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetAllContactShowHeadDelegate(SetAllContactShowHead), new object[] { headImg });
            }
            else
            {
                if (headImg == null)
                {
                    headImg = Common_s.DEFAULT_HEAD_IMG;
                }
                for (int i = 0; i < contactTreeView.Nodes.Count; i++)
                {
                    if (contactTreeView.Nodes[i] is ContactRootNode)
                    {
                        ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                        for (int j = 0; j < root.Nodes.Count; j++)
                        {
                            ContactTreeNode ctn = (root.Nodes[j] as ContactTreeNode);
                            ctn.HeadImage = headImg;
                        }
                    }
                }
            }
        }

        private delegate void CallSetServerHeadDelegate(string pNumber, ref byte[] datas, bool isUpdateHeadImage, string nickName, string mood, byte sex);
        /// <summary>
        /// Matches by phone number with no break, so every node carrying that number is updated.
        /// Mood, nickname and sex are always overwritten. The head image changes only when the flag
        /// is set and the bytes decode. A blank number does nothing.
        /// </summary>
        public void ThreadSetServerHeadImageAndUserInfo(string pNumber, ref byte[] datas, bool isUpdateHeadImage, string nickName, string mood, byte sex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CallSetServerHeadDelegate(ThreadSetServerHeadImageAndUserInfo), new object[] { pNumber, datas, isUpdateHeadImage, nickName, mood, sex });
            }
            else
            {
                if (string.IsNullOrWhiteSpace(pNumber))
                {
                    return;
                }
                for (int i = 0; i < contactTreeView.Nodes.Count; i++)
                {
                    if (contactTreeView.Nodes[i] is ContactRootNode)
                    {
                        ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                        for (int j = 0; j < root.Nodes.Count; j++)
                        {
                            if ((root.Nodes[j] as ContactTreeNode).PhoneNumber.Equals(pNumber))
                            {
                                if (isUpdateHeadImage)
                                {
                                    Image custHeadImage = GetCustHeadDatasAndShowImg(ref datas);
                                    if (custHeadImage != null)
                                    {
                                        (root.Nodes[j] as ContactTreeNode).HeadImage = custHeadImage;
                                    }
                                }
                                (root.Nodes[j] as ContactTreeNode).ContactChatObj.Mood = mood;
                                (root.Nodes[j] as ContactTreeNode).ContactChatObj.NickName = nickName;
                                (root.Nodes[j] as ContactTreeNode).ContactChatObj.Sex = sex;
                            }
                        }
                    }
                }
            }
        }


        private delegate void CallSetSysHeadDelegate(string pNumber, int sysid, bool isUpdateHeadImage, string nickName, string mood, byte sex);
        /// <summary>
        /// Like the server-image variant, but stores the built-in head id even when no image exists
        /// for it, and changes the image only when one is found.
        /// </summary>
        public void ThreadSetSysHeadImageAndUserInfo(string pNumber, int sysid, bool isUpdateHeadImage, string nickName, string mood, byte sex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CallSetSysHeadDelegate(ThreadSetSysHeadImageAndUserInfo), new object[] { pNumber, sysid, isUpdateHeadImage, nickName, mood, sex });
            }
            else
            {
                if (string.IsNullOrWhiteSpace(pNumber))
                {
                    return;
                }
                for (int i = 0; i < contactTreeView.Nodes.Count; i++)
                {
                    if (contactTreeView.Nodes[i] is ContactRootNode)
                    {
                        ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                        for (int j = 0; j < root.Nodes.Count; j++)
                        {
                            ContactTreeNode ctn = (root.Nodes[j] as ContactTreeNode);
                            if (ctn.PhoneNumber.Equals(pNumber))
                            {
                                if (isUpdateHeadImage)
                                {
                                    ctn.ContactChatObj.HeadId = sysid;
                                    Image headImg = Common_s.GetSysImageById(sysid, 2);
                                    if (headImg != null)
                                    {
                                        ctn.HeadImage = headImg;
                                    }
                                }
                                (root.Nodes[j] as ContactTreeNode).ContactChatObj.Mood = mood;
                                (root.Nodes[j] as ContactTreeNode).ContactChatObj.NickName = nickName;
                                (root.Nodes[j] as ContactTreeNode).ContactChatObj.Sex = sex;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any failure while turning the bytes into an image, or a null stream, gives null rather
        /// than an exception.
        /// </summary>
        public Image GetCustHeadDatasAndShowImg(ref byte[] datas)
        {
            try
            {
                Stream modHeadStream = ModifyHeadImg.BytesToStream(datas);
                if (modHeadStream == null)
                {
                    return null;
                }
                Image streamImg = Image.FromStream(modHeadStream);
                Image headImg = new Bitmap(streamImg);
                streamImg.Dispose();
                modHeadStream.Close();
                return headImg;
            }
            catch (Exception)
            {
                return null;
            }
        }

        //刷新展开的节点
        public void freshExplan()
        {
            if (contactTreeView.Nodes.Count == 0)
            {
                return;
            }
            bool hasExpanded = false;
            for (int i = 0; i < contactTreeView.Nodes.Count; i++)
            {
                if (contactTreeView.Nodes[i] is ContactRootNode)
                {
                    ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                    if (root.IsExpanded)
                    {
                        hasExpanded = true;
                        break;
                    }
                }
            }
            //如果有展开的树,就记下哪些展开了
            if (hasExpanded)
            {
                // The remembered set is replaced only when something is open, so a call on a fully
                // collapsed tree uses the set saved by the call that collapsed it.
                explanList.Clear();
                for (int i = 0; i < contactTreeView.Nodes.Count; i++)
                {
                    if (contactTreeView.Nodes[i] is ContactRootNode)
                    {
                        ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                        if (root.IsExpanded)
                        {
                            explanList.Add(i);
                        }
                    }
                }
            }
            if (isfirstExplan)
            {
                isfirstExplan = false;
                contactTreeView.ExpandAll();
                ContactRootNode firstRoot = contactTreeView.Nodes[0] as ContactRootNode;
                contactTreeView.SelectedNode = firstRoot;
                contactTreeView.Nodes[0].EnsureVisible();
            }
            else
            {
                //如果之前有展开的树,全部折叠并选中第一个
                if (hasExpanded)
                {
                    contactTreeView.CollapseAll();
                    contactTreeView.SelectedNode = contactTreeView.Nodes[0];
                }
                else
                {
                    //清空了以后再展开这些树
                    contactTreeView.SuspendLayout();
                    int selectedIndex = 0;
                    for (int i = 0; i < explanList.Count; i++)
                    {
                        // The first remembered index while it still exists; otherwise the selection
                        // falls back to the first header.
                        if ((int)explanList[0] < contactTreeView.Nodes.Count)
                        {
                            selectedIndex = (int)explanList[0];
                        }
                        int current = (int)explanList[i];
                        if (current < contactTreeView.Nodes.Count)
                        {
                            (contactTreeView.Nodes[current] as ContactRootNode).Expand();
                        }
                    }
                    //选中了索引为 selectedIndex的树,并定位到要显示出来的位置(离顶端远一点)
                    contactTreeView.SelectedNode = contactTreeView.Nodes[selectedIndex];
                    contactTreeView.Nodes[selectedIndex].EnsureVisible();
                    contactTreeView.ResumeLayout();
                }
            }
        }
        /// <summary>
        /// Ignores nulls, an empty list and nodes that are not ticked.
        /// </summary>
        private void RemoveNodeFromCheckedList(ContactTreeNode node)
        {
            if (checkedNodeList == null || checkedNodeList.Count == 0 || node == null || !checkedNodeList.Contains(node))
            {
                return;
            }
            checkedNodeList.Remove(node);
        }

        private delegate void callMeInitContact();
        /// <summary>
        /// Leaves the control empty, with the tree view detached; the next insert or rebuild adds
        /// it back.
        /// </summary>
        public void threadInitContact()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeInitContact(threadInitContact));
            }
            else
            {
                contactTreeView.Nodes.Clear();
                Controls.Clear();
            }
        }

        /// <summary>
        /// 往下面的树里面添加一个节点 一个一个插值
        /// 所有的索引的长度都要即时更新，也就是说当添加的节点是第几个，那么给这个节点上前后节点做标记  （唯一索引）
        /// </summary>
        private void InsertNodeByLetter(vCard card)
        {
            int isAdd = 0;
            string firsterNumber = card.FormattedName;
            string _allSpellFirstLover = "";
            // An empty name becomes a space, so its key is not a letter and it lands in the "空"
            // group.
            if (firsterNumber == string.Empty)
            {
                firsterNumber = " ";
            }
            for (int i = 0; i < firsterNumber.Length; i++)
            {
                _allSpellFirstLover += Spell.MakeSpellCodeAndChinese(firsterNumber.Substring(i, 1), SpellOptions.EnableUnicodeLetter);
            }
            string key = "";
            if (_allSpellFirstLover.Length > 0)
            {
                key = _allSpellFirstLover.Substring(0, 1).ToUpper();
            }


            if (key.Equals("A") || key.Equals("B") || key.Equals("C") || key.Equals("D") || key.Equals("E")
                    || key.Equals("F") || key.Equals("G") || key.Equals("H") || key.Equals("I") || key.Equals("J")
                    || key.Equals("K") || key.Equals("L") || key.Equals("M") || key.Equals("N") || key.Equals("O")
                    || key.Equals("P") || key.Equals("Q") || key.Equals("R") || key.Equals("S") || key.Equals("T")
                    || key.Equals("U") || key.Equals("V") || key.Equals("W") || key.Equals("X") || key.Equals("Y")
                    || key.Equals("Z"))
            {
                for (int i = 0; i < contactTreeView.Nodes.Count; i++)
                {
                    ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                    string rootKey = root.FirsterLetterString;
                    if (rootKey.Equals("空"))
                    {
                        // The "空" header is compared as the NUL marker, so it never equals a
                        // letter key.
                        rootKey = '\0'.ToString(); ;
                    }
                    if (key.Equals(rootKey))
                    {
                        for (int j = 0; j < root.Nodes.Count; j++)
                        {
                            string str = (root.Nodes[j] as ContactTreeNode).Card.FamilyName;
                            string letterChs = (root.Nodes[j] as ContactTreeNode).ContactPingYin;

                            if (letterChs.CompareTo(_allSpellFirstLover) > 0)
                            {
                                ContactTreeNode ctn = new ContactTreeNode(card, _allSpellFirstLover);
                                ctn.Checked = false;
                                root.Nodes.Insert(j, ctn);
                                isAdd = 1;
                                root.updateAllCount(root.Nodes.Count);
                                break;
                            }
                        }
                        if (isAdd == 0)
                        {
                            ContactTreeNode ctn = new ContactTreeNode(card, _allSpellFirstLover);
                            ctn.Checked = false;
                            root.Nodes.Insert(root.Nodes.Count, ctn);
                            isAdd = 1;
                            root.updateAllCount(root.Nodes.Count);
                            break;
                        }
                        break;
                    }
                    else if (rootKey.CompareTo(key) > 0)
                    {
                        ContactRootNode subRoot = new ContactRootNode(key);
                        subRoot.Checked = false;
                        ContactTreeNode ctn = new ContactTreeNode(card, _allSpellFirstLover);
                        ctn.Checked = false;
                        subRoot.Nodes.Add(ctn);
                        contactTreeView.Nodes.Insert(i, subRoot);
                        isAdd = 1;
                        break;
                    }
                }
                if (isAdd == 0)
                {
                    ContactRootNode subRoot = new ContactRootNode(key);
                    subRoot.Checked = false;
                    ContactTreeNode ctn = new ContactTreeNode(card, _allSpellFirstLover);
                    ctn.Checked = false;
                    subRoot.Nodes.Add(ctn);
                    contactTreeView.Nodes.Insert(contactTreeView.Nodes.Count, subRoot);
                    isAdd = 1;
                }
            }
            else
            {
                // Non-letter keys belong to the "空" group, which is looked for only at index 0;
                // when it is absent, a new one is inserted at the top.
                ContactRootNode root = new ContactRootNode(string.Empty);
                if (contactTreeView.Nodes.Count > 0)
                {
                    root = contactTreeView.Nodes[0] as ContactRootNode;
                }
                if (root.FirsterLetterString.Equals("空"))
                {
                    for (int i = 0; i < root.Nodes.Count; i++)
                    {
                        string str = (root.Nodes[i] as ContactTreeNode).Card.FamilyName;
                        // In this group, existing children are ordered by ChsSpell of the family
                        // name, compared with the new contact's spelling.
                        string letterChs = chs.GetChsSpell(str);
                        if (letterChs.CompareTo(_allSpellFirstLover) > 0)
                        {
                            ContactTreeNode ctn = new ContactTreeNode(card, _allSpellFirstLover);
                            ctn.Checked = false;
                            root.Nodes.Insert(i, ctn);
                            isAdd = 1;
                            root.updateAllCount(root.Nodes.Count);
                            break;
                        }
                    }
                    if (isAdd == 0)
                    {
                        ContactTreeNode ctn = new ContactTreeNode(card, _allSpellFirstLover);
                        ctn.Checked = false;
                        root.Nodes.Insert(root.Nodes.Count, ctn);
                        isAdd = 1;
                        root.updateAllCount(root.Nodes.Count);
                    }
                }
                else
                {
                    ContactRootNode subRoot = new ContactRootNode("空");
                    subRoot.Checked = false;
                    ContactTreeNode ctn = new ContactTreeNode(card, _allSpellFirstLover);
                    ctn.Checked = false;
                    subRoot.Nodes.Add(ctn);
                    contactTreeView.Nodes.Insert(0, subRoot);
                    isAdd = 1;
                }
            }
            // Makes a single insert enough to show the tree after threadInitContact or on first
            // use.
            if (contactTreeView != null && !(this).Controls.Contains(contactTreeView))
            {
                Controls.Add(contactTreeView);
            }
        }

        private delegate void SortByOnlineStateDelegate();
        /// <summary>
        /// Moves each header's online contacts to its front, keeping their relative order and that
        /// of the rest. For example, [a off, b on, c off, d on] becomes [b, d, a, c].
        /// </summary>
        public void SortByOnlineState()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SortByOnlineStateDelegate(SortByOnlineState));
            }
            else
            {
                for (int i = 0; i < contactTreeView.Nodes.Count; i++)
                {
                    ContactRootNode node = (ContactRootNode)contactTreeView.Nodes[i];
                    ContactRootNode tmpRoot = node;
                    ArrayList authedRootList = new ArrayList();
                    for (int j = 0; j < tmpRoot.Nodes.Count; j++)
                    {
                        ContactTreeNode ctn = (ContactTreeNode)tmpRoot.Nodes[j];
                        if (ctn.ContactChatObj.onlineState == ContactChatObj.OnlineState.online)
                        {
                            authedRootList.Add(ctn);
                            node.Nodes.Remove(ctn);
                            // The index steps back after a removal so the node that slid into this
                            // slot is not skipped.
                            j--;
                        }
                    }
                    for (int j = 0; j < authedRootList.Count; j++)
                    {
                        ContactTreeNode ctn = (ContactTreeNode)authedRootList[j];
                        node.Nodes.Insert(j, ctn);
                    }
                }
            }
        }

        /// <summary>
        /// 修改联系人状态(第一次改变状态因为要排序，之后不需要了，即提高效率又可把握好时机)
        /// </summary>
        private void UpdateContactStateHandle(string phoneNumber, ContactChatObj cco, bool isFirst, bool isStatusChange = true)
        {
            for (int i = 0; i < contactTreeView.Nodes.Count; i++)
            {
                if (contactTreeView.Nodes[i] is ContactRootNode)
                {
                    int counts = 0;//已经注册的人数
                    ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                    int count = root.Nodes.Count;
                    if (!isFirst && cco.onlineState != ContactChatObj.OnlineState.online)
                    {
                        for (int j = count - 1; j >= 0; j--)
                        {
                            if ((root.Nodes[j] as ContactTreeNode).PhoneNumber.Equals(phoneNumber))
                            {
                                ContactTreeNode node = (ContactTreeNode)root.Nodes[j];
                                ContactChatObj.OnlineState onlineStateTemp = node.ContactChatObj.onlineState;
                                // The object is replaced before the node moves, so
                                // MoveNodeByOnlineState already sorts it by its new state.
                                node.ContactChatObj = cco;
                                if (!(root.Nodes[j] as ContactTreeNode).ContactChatObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                {
                                    counts++;
                                }
                                if (isStatusChange)
                                {
                                    if (!isFirst && cco.onlineState != ContactChatObj.OnlineState.online && onlineStateTemp != cco.onlineState)
                                    {
                                        MoveNodeByOnlineState(ref root, node, false, false, true);
                                    }
                                }

                            }
                            else if (!(root.Nodes[j] as ContactTreeNode).ContactChatObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                            {
                                counts++;
                            }
                            root.updateRgistCount(counts);
                        }
                    }
                    else
                    {
                        counts = 0;
                        // The forward scan counts every registered child and sets the header count
                        // once after the loop.
                        for (int j = 0; j < root.Nodes.Count; j++)
                        {
                            if ((root.Nodes[j] as ContactTreeNode).PhoneNumber.Equals(phoneNumber))
                            {
                                ContactTreeNode node = (ContactTreeNode)root.Nodes[j];
                                ContactChatObj.OnlineState onlineStateTemp = node.ContactChatObj.onlineState;
                                node.ContactChatObj = cco;
                                if (!(root.Nodes[j] as ContactTreeNode).ContactChatObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                {
                                    counts++;
                                }
                                if (isStatusChange)
                                {
                                    if (onlineStateTemp != ContactChatObj.OnlineState.online && cco.onlineState == ContactChatObj.OnlineState.online)
                                    {
                                        MoveNodeByOnlineState(ref root, node, true);
                                    }
                                }
                            }
                            else
                            {
                                if (!(root.Nodes[j] as ContactTreeNode).ContactChatObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                {
                                    counts++;
                                }
                            }
                        }
                        root.updateRgistCount(counts);
                    }
                }
            }
        }

        /// <summary>
        /// node为要移动的node
        /// 如果isOnline 为false,那么把node节点移动到未上线的位置
        /// </summary>
        private void MoveNodeByOnlineState(ref ContactRootNode rootNode, ContactTreeNode node, bool isOnline, bool isFirst = false, bool isStatusChange = false)
        {
            if (rootNode == null || node == null)
            {
                return;
            }
            if (rootNode.Nodes.Count == 1)
            {
                return;//如果只有一个，那么它就是本来位置
            }
            ArrayList authedRootList = new ArrayList();
            ArrayList authNoCheckedRootList = new ArrayList();
            int current = 0;
            for (int i = 0; i < rootNode.Nodes.Count; i++)
            {
                ContactTreeNode ctn = (ContactTreeNode)rootNode.Nodes[i];
                if (ctn.ContactChatObj.onlineState == ContactChatObj.OnlineState.online)//已经上线了
                {
                    authedRootList.Add(ctn);
                }
                else
                {
                    authNoCheckedRootList.Add(ctn);
                }
                if ((node.ContactChatObj.phoneNumber == ctn.ContactChatObj.phoneNumber) && (node.Card.FormattedName == ctn.Card.FormattedName))
                {
                    current = i;
                }
            }
            //删除掉
            if (isOnline)
            {
                for (int i = 0; i < rootNode.Nodes.Count; i++)
                {
                    ContactTreeNode ctn = (ContactTreeNode)rootNode.Nodes[i];
                    if (ctn.Equals(node))
                    {
                        if (rootNode.Nodes.Contains(ctn))
                        {
                            rootNode.Nodes.Remove(ctn);
                        }
                    }
                }

                if (isFirst)
                {
                    // With isFirst the node goes just before the end of the online block, counted
                    // from the snapshot that still included it.
                    rootNode.Nodes.Insert(authedRootList.Count - 1, node);
                }
                else//根据字母顺序插入节点
                {
                    VallaZaVcard.vCard cd = node.Card;
                    // The online list includes the node itself, and comparing its name with itself
                    // gives 0, so it is re-inserted at the latest at its own place in that list.
                    // That index is its position among the leading online nodes.
                    for (int i = 0; i < authedRootList.Count; i++)
                    {
                        ContactTreeNode ctn = (ContactTreeNode)authedRootList[i];
                        VallaZaVcard.vCard vcard = ctn.Card;
                        if (!rootNode.Nodes.Contains(node))
                        {
                            if (string.Compare(cd.FormattedName, vcard.FormattedName) <= 0)
                            {
                                rootNode.Nodes.Insert(i, node);
                            }
                        }
                    }
                }
            }
            else//isOnline变成false
            {
                for (int i = 0; i < rootNode.Nodes.Count; i++)
                {
                    ContactTreeNode ctn = (ContactTreeNode)rootNode.Nodes[i];
                    if (ctn.Equals(node))
                    {
                        if (rootNode.Nodes.Contains(ctn))
                        {
                            rootNode.Nodes.Remove(ctn);
                        }
                    }
                }

                //判断该结点的位置是在哪里
                //插入的位置索引 为该节点要插入的位置
                VallaZaVcard.vCard cd = node.Card;
                // Looks for neighbours in the other partition with list[i] <= name < list[i+1],
                // and inserts after the online block plus offset i. For example, with online [x]
                // and others [a, n, z], moving n finds i = 1 and inserts at 2, giving [x, a, n,
                // z].
                for (int i = 0; i < authNoCheckedRootList.Count; i++)
                {
                    ContactTreeNode ctn = (ContactTreeNode)authNoCheckedRootList[i];
                    if (i < authNoCheckedRootList.Count - 1)
                    {
                        ContactTreeNode ctn1 = (ContactTreeNode)authNoCheckedRootList[i + 1];
                        VallaZaVcard.vCard vcard = ctn.Card;
                        VallaZaVcard.vCard vcard1 = ctn1.Card;
                        //验证没有当前节点插入
                        if (!rootNode.Nodes.Contains(node))
                        {
                            //验证排序
                            if (string.Compare(cd.FormattedName, vcard.FormattedName) >= 0 && string.Compare(cd.FormattedName, vcard1.FormattedName) < 0)
                            {
                                rootNode.Nodes.Insert(authedRootList.Count + i, node);
                                break;
                            }
                        }
                    }
                    else
                    {
                        rootNode.Nodes.Insert(authedRootList.Count + i, node);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 删除结点通过索引
        /// </summary>
        private void RemoveNodeByIndex(ContactRootNode root, int index)
        {
            if (root == null || index < 0 || index >= root.Nodes.Count)
            {
                return;
            }
            try
            {
                if (root.Nodes[index] is ContactTreeNode)
                {
                    root.Nodes.RemoveAt(index);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Maps chat user id to phone-book name for every registered contact with a positive id,
        /// keeping the first name for an id. With the flag false, the current user's id is removed.
        /// </summary>
        public Hashtable GetAllRegistedUser(bool isIncludeCurrUser)
        {
            Hashtable registedUserTable = new Hashtable();
            for (int i = 0; i < contactTreeView.Nodes.Count; i++)
            {
                ContactRootNode root = (ContactRootNode)contactTreeView.Nodes[i];
                for (int j = 0; j < root.Nodes.Count; j++)
                {
                    ContactTreeNode ctn = (ContactTreeNode)root.Nodes[j];
                    ContactChatObj cco = ctn.ContactChatObj;
                    if (!cco.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                    {
                        int userId = cco.userID;
                        if (userId > 0)
                        {
                            string name = ctn.Card.FormattedName;
                            if (!registedUserTable.Contains(userId))
                            {
                                registedUserTable.Add(userId, name);
                            }
                        }
                    }
                }
            }
            if (!isIncludeCurrUser)
            {
                if (registedUserTable.Contains(Common_s.CurrUserId))
                {
                    registedUserTable.Remove(Common_s.CurrUserId);
                }
            }
            return registedUserTable;
        }
        /// <summary>
        /// Returns null when no main form was given; otherwise the main form resolves the image by
        /// UniqueId.
        /// </summary>
        public Image GetCurrHeadImg(string uniqueId)
        {
            if (_form1 == null)
            {
                return null;
            }
            return _form1.getImageByUniqueID(uniqueId);
        }

        /// <summary>
        /// Returns a new empty object for a non-positive id or an id not found. Otherwise it
        /// returns the first matching node's chat object with NameInPhone set to the card's name.
        /// </summary>
        public ContactChatObj GetRegistedUserInfo(int userId)
        {
            ContactChatObj contactobj = new ContactChatObj();
            if (userId <= 0)
            {
                return contactobj;
            }
            for (int i = 0; i < contactTreeView.Nodes.Count; i++)
            {
                ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                if (root != null)
                {
                    for (int j = 0; j < root.Nodes.Count; j++)
                    {
                        ContactTreeNode ctn = root.Nodes[j] as ContactTreeNode;
                        if (ctn != null)
                        {
                            if (ctn.ContactChatObj.userID == userId)
                            {
                                contactobj = ctn.ContactChatObj;
                                contactobj.NameInPhone = ctn.Card.FormattedName;
                                return contactobj;
                            }
                        }
                    }
                }
            }
            return contactobj;
        }

        /// <summary>
        /// Maps user id to chat object for every contact not in the unregistered state, keeping the
        /// first per id.
        /// </summary>
        public Hashtable GetAllRegistedUserInfo()
        {
            Hashtable allRegisedUser = new Hashtable();
            for (int i = 0; i < contactTreeView.Nodes.Count; i++)
            {
                ContactRootNode root = contactTreeView.Nodes[i] as ContactRootNode;
                if (root != null)
                {
                    for (int j = 0; j < root.Nodes.Count; j++)
                    {
                        ContactTreeNode ctn = root.Nodes[j] as ContactTreeNode;
                        if (ctn != null)
                        {
                            if (!ctn.ContactChatObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                            {
                                if (!allRegisedUser.Contains(ctn.ContactChatObj.userID))
                                {
                                    allRegisedUser.Add(ctn.ContactChatObj.userID, ctn.ContactChatObj);
                                }
                            }
                        }
                    }
                }
            }
            return allRegisedUser;
        }

        /// <summary>
        /// True only when the node, its card and its chat object exist and at least one number on
        /// the card passes CheckIsPhoneNum.
        /// </summary>
        private bool checkNodeIsCanbeInvited(ContactTreeNode node)
        {
            if (node == null || node.Card == null || node.ContactChatObj == null)
            {
                return false;
            }
            foreach (VallaZaVcard.vCardPhone tmp in node.Card.Phones)
            {
                if (Common_s.CheckIsPhoneNum(tmp.FullNumber))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Disables phone-dependent items on both the last single-contact menu and the last multi
        /// menu when there is no local phone link. A lookup returns null when a menu has no item of
        /// that name, so each item is guarded.
        /// </summary>
        private void OnlineWithoutMobileMode_Handle()
        {
            VallaZaToolStripMenuItem inviteItem = Common_s.GetCorrespondingMenuItem(_conMenu, "inviteItem");
            VallaZaToolStripMenuItem makeCallItem = Common_s.GetCorrespondingMenuItem(_conMenu, "makeCallItem");
            VallaZaToolStripMenuItem addConItem = Common_s.GetCorrespondingMenuItem(_conMenu, "addConItem");
            VallaZaToolStripMenuItem sendSmsItem = Common_s.GetCorrespondingMenuItem(_conMenu, "sendSmsItem");
            VallaZaToolStripMenuItem delThisConItem = Common_s.GetCorrespondingMenuItem(_conMenu, "delThisConItem");

            VallaZaToolStripMenuItem delCheckedItem = Common_s.GetCorrespondingMenuItem(_conMenuOfManyItems, "delCheckedItem");
            VallaZaToolStripMenuItem inviteCheckedItem = Common_s.GetCorrespondingMenuItem(_conMenuOfManyItems, "InviteCheckedItem");


            if (!_form1.IsLocalConnect_)
            {
                if (inviteItem != null)
                {
                    inviteItem.Enabled = false;
                }
                if (makeCallItem != null)
                {
                    makeCallItem.Enabled = false;
                }
                if (addConItem != null)
                {
                    addConItem.Enabled = false;
                }
                if (sendSmsItem != null)
                {
                    sendSmsItem.Enabled = false;
                }
                if (delThisConItem != null)
                {
                    delThisConItem.Enabled = false;
                }

                if (delCheckedItem != null)
                {
                    delCheckedItem.Enabled = false;
                }
                if (inviteCheckedItem != null)
                {
                    inviteCheckedItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Only the bulk invite item is affected, and only on the most recent multi menu.
        /// </summary>
        public void OffLineMode_Handle()
        {
            VallaZaToolStripMenuItem inviteCheckedItem = Common_s.GetCorrespondingMenuItem(_conMenuOfManyItems, "InviteCheckedItem");
            if (inviteCheckedItem != null)
            {
                inviteCheckedItem.Enabled = false;
            }
        }

    }
}
