/*
 * Shows the phone contacts grouped by the home region of their number (from LOCATION.DATA through
 * PelbeRia.Common.getLocationRegion; no region gives "未知"): one header per region, in the order
 * of the region names with "未知" last, and the contacts under it, online ones first, then by name.
 * Each header shows "(registered/total)". drawContacts and threadFreshContact build the tree from
 * the main window's region table (region -> List<vCard>); the thread* and update methods change
 * single contacts from any thread, re-entering on the UI thread through Invoke. A double click or
 * Enter opens the chat with a contact, Delete asks and removes it from the phone, and the right
 * button offers chat, SMS, call, details, delete and add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MelsaRia.VallaZaControl.VallaZaContextMenu;
using VallaZaVcard;

namespace PelveRex.userControl
{
    public class ContactLocationModeControl : UserControl
    {
        private const string UNKNOWN_REGION = "未知";

        private Form1 _form1;
        private SendPacketToMobileServer _sendPacketToMobileServer;
        private EventHandler _eventHandlerAddCon;
        private VallaZaContextMenu _conMenu;

        public ContactTreeView contactTreeView = new ContactTreeView(false);

        public ContactLocationModeControl(Form1 form1, SendPacketToMobileServer sendPacketToMobileServer, SendPacketToChatServer sendPacketToChatServer, Size size, Hashtable htFirstLetterVcards)
        {
            InitializeComponent();
            _form1 = form1;
            _sendPacketToMobileServer = sendPacketToMobileServer;
            Size = size;
            contactTreeView.Location = new Point(0, 0);
            contactTreeView.ItemHeight = 30;
            contactTreeView.Size = size;
            contactTreeView.ShowPlusMinus = false;
            contactTreeView.MouseClick += contactTreeView_MouseClick;
            contactTreeView.MouseDoubleClick += contactTreeView_MouseDoubleClick;
            contactTreeView.KeyDown += contactTreeView_KeyDown;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ContactLocationModeControl";
            this.Size = new Size(392, 412);
            this.ResumeLayout(false);
        }

        public SendPacketToMobileServer SendPacketToMobileServer
        {
            get { return _sendPacketToMobileServer; }
            set { _sendPacketToMobileServer = value; }
        }

        public EventHandler EventHandlerAddCon
        {
            get { return _eventHandlerAddCon; }
            set { _eventHandlerAddCon = value; }
        }

        public void SetParentCtrl(Form1 parent)
        {
        }

        public void freshSize(Size size)
        {
            Size = size;
            contactTreeView.Size = size;
        }

        #region 构建与增删
        private delegate void DrawContactDelegate(Hashtable htLocalityList);

        /// <summary>
        /// Adds the contacts of the region table (region -> List&lt;vCard&gt;) to the tree.
        /// </summary>
        public void drawContacts(Hashtable htLocalityList)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DrawContactDelegate(drawContacts), new object[] { htLocalityList });
                return;
            }
            foreach (DictionaryEntry de in htLocalityList)
            {
                List<vCard> cards = de.Value as List<vCard>;
                if (cards == null)
                {
                    continue;
                }
                foreach (vCard card in cards)
                {
                    InsertNode(de.Key as string, card);
                }
            }
            if (!Controls.Contains(contactTreeView))
            {
                Controls.Add(contactTreeView);
            }
        }

        public void threadFreshContact(Hashtable htLocalityList)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DrawContactDelegate(threadFreshContact), new object[] { htLocalityList });
                return;
            }
            contactTreeView.Nodes.Clear();
            drawContacts(htLocalityList);
        }

        private delegate void callMeInitContact();

        public void threadInitContact()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeInitContact(threadInitContact));
                return;
            }
            contactTreeView.Nodes.Clear();
            Controls.Clear();
        }

        private delegate void callMeAdd(vCard card);

        /// <summary>
        /// Puts the card under the region of its number.
        /// </summary>
        public void threadAddContact(vCard card)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeAdd(threadAddContact), new object[] { card });
                return;
            }
            string region = null;
            try
            {
                region = PelbeRia.Common.getLocationRegion(PelbeRia.Common.getPhoneNumberFromVcard(card) ?? "");
            }
            catch
            {
            }
            InsertNode(region, card);
            if (!Controls.Contains(contactTreeView))
            {
                Controls.Add(contactTreeView);
            }
        }

        private delegate void callMeRemove(string UniqueId);

        /// <summary>
        /// Takes the contact out of its region; an emptied region goes too.
        /// </summary>
        public void threadRemoveContact(string UniqueId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeRemove(threadRemoveContact), new object[] { UniqueId });
                return;
            }
            foreach (ContactTreeNode node in AllContactNodes())
            {
                if (node.Card.UniqueId == UniqueId)
                {
                    ContactRootNode root = (ContactRootNode)node.Parent;
                    root.Nodes.Remove(node);
                    if (root.Nodes.Count == 0)
                    {
                        contactTreeView.Nodes.Remove(root);
                    }
                    else
                    {
                        UpdateCounts(root);
                    }
                }
            }
        }

        public void freshWhenModifyContacts(string uniqueId, vCard card)
        {
            threadRemoveContact(uniqueId);
            threadAddContact(card);
        }

        /// <summary>
        /// Finds or makes the region's header (by region name, "未知" last) and puts the card in its
        /// place there.
        /// </summary>
        private void InsertNode(string region, vCard card)
        {
            if (card == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(region))
            {
                region = UNKNOWN_REGION;
            }
            ContactRootNode root = null;
            int at = contactTreeView.Nodes.Count;
            for (int i = 0; i < contactTreeView.Nodes.Count; i++)
            {
                ContactRootNode r = (ContactRootNode)contactTreeView.Nodes[i];
                if (r.FirsterLetterString == region)
                {
                    root = r;
                    break;
                }
                if (CompareRegion(region, r.FirsterLetterString) < 0)
                {
                    at = i;
                    break;
                }
            }
            if (root == null)
            {
                root = new ContactRootNode(region);
                contactTreeView.Nodes.Insert(at, root);
            }
            ContactTreeNode node = new ContactTreeNode(card, card.FormattedName);
            node.Checked = false;
            root.Nodes.Add(node);
            SortGroup(root);
        }

        private static int CompareRegion(string a, string b)
        {
            if (a == b) return 0;
            if (a == UNKNOWN_REGION) return 1;
            if (b == UNKNOWN_REGION) return -1;
            return string.Compare(a, b, StringComparison.CurrentCulture);
        }

        /// <summary>
        /// Online contacts first, then by name; the header's counts follow.
        /// </summary>
        private void SortGroup(ContactRootNode root)
        {
            List<ContactTreeNode> nodes = new List<ContactTreeNode>();
            foreach (ContactTreeNode n in root.Nodes)
            {
                nodes.Add(n);
            }
            nodes.Sort(delegate (ContactTreeNode x, ContactTreeNode y)
            {
                bool xOn = x.ContactChatObj != null && x.ContactChatObj.onlineState == ContactChatObj.OnlineState.online;
                bool yOn = y.ContactChatObj != null && y.ContactChatObj.onlineState == ContactChatObj.OnlineState.online;
                if (xOn != yOn) return xOn ? -1 : 1;
                return string.Compare(x.Card.FormattedName, y.Card.FormattedName, StringComparison.CurrentCulture);
            });
            TreeNode selected = contactTreeView.SelectedNode;
            root.Nodes.Clear();
            root.Nodes.AddRange(nodes.ToArray());
            if (selected is ContactTreeNode && nodes.Contains((ContactTreeNode)selected))
            {
                contactTreeView.SelectedNode = selected;
            }
            UpdateCounts(root);
        }

        private static void UpdateCounts(ContactRootNode root)
        {
            int registered = 0;
            foreach (ContactTreeNode n in root.Nodes)
            {
                if (n.ContactChatObj != null && !n.ContactChatObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                {
                    registered++;
                }
            }
            root.updateAllCount(root.Nodes.Count);
            root.updateRgistCount(registered);
        }

        private List<ContactTreeNode> AllContactNodes()
        {
            List<ContactTreeNode> list = new List<ContactTreeNode>();
            foreach (TreeNode root in contactTreeView.Nodes)
            {
                foreach (TreeNode node in root.Nodes)
                {
                    if (node is ContactTreeNode)
                    {
                        list.Add((ContactTreeNode)node);
                    }
                }
            }
            return list;
        }
        #endregion

        #region 状态与头像
        private delegate void callMe(string phoneNumber, ContactChatObj cco, bool isFirst, bool isStatusChange);

        /// <summary>
        /// Gives every contact with this number the new presence and re-sorts its region.
        /// </summary>
        public void updateContactLoginState(string phoneNumber, ContactChatObj cco, bool isFirst, bool isStatusChange = true)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMe(updateContactLoginState), new object[] { phoneNumber, cco, isFirst, isStatusChange });
                return;
            }
            foreach (ContactTreeNode node in AllContactNodes())
            {
                if (node.PhoneNumber == phoneNumber)
                {
                    node.ContactChatObj = cco;
                    if (isStatusChange)
                    {
                        SortGroup((ContactRootNode)node.Parent);
                    }
                    else
                    {
                        UpdateCounts((ContactRootNode)node.Parent);
                    }
                }
            }
        }

        private delegate void callInvalidateTree();

        public void ThreadInvalidateTree()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callInvalidateTree(ThreadInvalidateTree));
                return;
            }
            contactTreeView.Invalidate();
        }

        private delegate void CallSetHeadDelegate(string UniqueId, ref byte[] datas);

        /// <summary>
        /// Shows the phone's photo of the contact; bytes that are no picture change nothing.
        /// </summary>
        public void ThreadSetHeadImage(string UniqueId, ref byte[] datas)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CallSetHeadDelegate(ThreadSetHeadImage), new object[] { UniqueId, datas });
                return;
            }
            Image head = BytesToImage(datas);
            foreach (ContactTreeNode node in AllContactNodes())
            {
                if (head != null && node.Card.UniqueId == UniqueId)
                {
                    node.HeadImage = head;
                }
            }
        }

        private delegate void SetAllContactShowHeadDelegate(Image headImg);

        /// <summary>
        /// Gives every contact this picture; null means the default head.
        /// </summary>
        public void SetAllContactShowHead(Image headImg)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetAllContactShowHeadDelegate(SetAllContactShowHead), new object[] { headImg });
                return;
            }
            if (headImg == null)
            {
                headImg = Common_s.DEFAULT_HEAD_IMG;
            }
            foreach (ContactTreeNode node in AllContactNodes())
            {
                node.HeadImage = headImg;
            }
        }

        private delegate void CallSetServerHeadDelegate(string pNumber, ref byte[] datas, bool isUpdateHeadImage, string nickName, string mood, byte sex);

        /// <summary>
        /// The friend's own picture (when isUpdateHeadImage) and profile, for every contact with
        /// this number.
        /// </summary>
        public void ThreadSetServerHeadImageAndUserInfo(string pNumber, ref byte[] datas, bool isUpdateHeadImage, string nickName, string mood, byte sex = 0)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CallSetServerHeadDelegate(ThreadSetServerHeadImageAndUserInfo), new object[] { pNumber, datas, isUpdateHeadImage, nickName, mood, sex });
                return;
            }
            if (string.IsNullOrWhiteSpace(pNumber))
            {
                return;
            }
            Image head = isUpdateHeadImage ? BytesToImage(datas) : null;
            foreach (ContactTreeNode node in AllContactNodes())
            {
                if (node.PhoneNumber == pNumber)
                {
                    if (head != null)
                    {
                        node.HeadImage = head;
                    }
                    SetUserInfo(node, nickName, mood, sex);
                }
            }
        }

        private delegate void CallSetSysHeadDelegate(string pNumber, int sysid, bool isUpdateHeadImage, string nickName, string mood, byte sex);

        /// <summary>
        /// A built-in picture by id (when isUpdateHeadImage) and the profile, for every contact
        /// with this number.
        /// </summary>
        public void ThreadSetSysHeadImageAndUserInfo(string pNumber, int sysid, bool isUpdateHeadImage, string nickName, string mood, byte sex = 0)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CallSetSysHeadDelegate(ThreadSetSysHeadImageAndUserInfo), new object[] { pNumber, sysid, isUpdateHeadImage, nickName, mood, sex });
                return;
            }
            if (string.IsNullOrWhiteSpace(pNumber))
            {
                return;
            }
            foreach (ContactTreeNode node in AllContactNodes())
            {
                if (node.PhoneNumber == pNumber)
                {
                    if (isUpdateHeadImage)
                    {
                        node.ContactChatObj.HeadId = sysid;
                        Image head = Common_s.GetSysImageById(sysid, 2);
                        if (head != null)
                        {
                            node.HeadImage = head;
                        }
                    }
                    SetUserInfo(node, nickName, mood, sex);
                }
            }
        }

        private static void SetUserInfo(ContactTreeNode node, string nickName, string mood, byte sex)
        {
            node.ContactChatObj.Mood = mood;
            node.ContactChatObj.NickName = nickName;
            node.ContactChatObj.Sex = sex;
        }

        private static Image BytesToImage(byte[] datas)
        {
            try
            {
                return datas == null ? null : Image.FromStream(new MemoryStream(datas));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Opens every region the first time; later calls close all when any is open, or open all
        /// when none is.
        /// </summary>
        public void freshExplan()
        {
            if (contactTreeView.Nodes.Count == 0)
            {
                return;
            }
            bool anyOpen = false;
            foreach (TreeNode root in contactTreeView.Nodes)
            {
                anyOpen |= root.IsExpanded;
            }
            if (anyOpen)
            {
                contactTreeView.CollapseAll();
            }
            else
            {
                contactTreeView.ExpandAll();
            }
            contactTreeView.SelectedNode = contactTreeView.Nodes[0];
            contactTreeView.Nodes[0].EnsureVisible();
        }
        #endregion

        #region 鼠标与键盘
        private ContactTreeNode SelectedContact
        {
            get { return contactTreeView.SelectedNode as ContactTreeNode; }
        }

        private void OpenChat(ContactTreeNode node)
        {
            if (node != null && _form1 != null)
            {
                _form1.addChatform(node.ContactChatObj.userID, node.Card.FormattedName, node.PhoneNumber, null, node.HeadImage, true, false, 0);
            }
        }

        private void contactTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenChat(contactTreeView.GetNodeAt(e.Location) as ContactTreeNode);
        }

        private void contactTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                OpenChat(SelectedContact);
            }
            else if (e.KeyCode == Keys.Delete && SelectedContact != null)
            {
                removeThisContact(SelectedContact.Card);
            }
        }

        /// <summary>
        /// A left click opens or closes a region; a right click on a contact selects it and shows
        /// its menu, whose phone items need the phone linked.
        /// </summary>
        private void contactTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            TreeNode node = contactTreeView.GetNodeAt(e.Location);
            if (node == null)
            {
                return;
            }
            if (e.Button == MouseButtons.Left && node is ContactRootNode)
            {
                node.Toggle();
            }
            else if (e.Button == MouseButtons.Right && node is ContactTreeNode)
            {
                contactTreeView.SelectedNode = node;
                _conMenu = CreatConContextMenu(_form1 != null && _form1.IsLocalConnect_);
                _conMenu.Show(contactTreeView, e.Location);
            }
        }

        private VallaZaContextMenu CreatConContextMenu(bool phoneLinked)
        {
            VallaZaContextMenu menu = new VallaZaContextMenu();
            menu.Items.Add(MenuItem("瑞聊会话", "image//contact/chat.png", true, (s, e) => OpenChat(SelectedContact)));
            menu.Items.Add(new VallaZaToolStripSeparator());
            menu.Items.Add(MenuItem("发送短信", "image//contact/openSendMessageImage.png", phoneLinked, sendSmsItem_Click));
            menu.Items.Add(MenuItem("呼叫", "image//contact/makeCall.PNG", phoneLinked, makeCallItem_Click));
            menu.Items.Add(new VallaZaToolStripSeparator());
            menu.Items.Add(MenuItem("查看联系人资料", "image//contact/openUserImage.png", true, openUserInfoItem_Click));
            menu.Items.Add(MenuItem("删除联系人", "image//contact/removeThisContactImage.png", phoneLinked, (s, e) => removeThisContact(SelectedContact.Card)));
            menu.Items.Add(MenuItem("新增联系人", "image//contact/addCon.png", phoneLinked, (s, e) => _eventHandlerAddCon(this, e)));
            return menu;
        }

        private static VallaZaToolStripMenuItem MenuItem(string text, string image, bool enabled, EventHandler click)
        {
            VallaZaToolStripMenuItem item = new VallaZaToolStripMenuItem();
            item.Text = text;
            item.Image = CloudRealImage.getImage(image);
            item.Enabled = enabled;
            item.Click += click;
            return item;
        }

        private void sendSmsItem_Click(object sender, EventArgs e)
        {
            ContactTreeNode node = SelectedContact;
            if (node != null)
            {
                new SendSMSForm(_form1.HtVcards, PelbeRia.Common.getPhoneNumberFromVcard(node.Card), 1, node.Card.FormattedName, _sendPacketToMobileServer).Show();
            }
        }

        private void makeCallItem_Click(object sender, EventArgs e)
        {
            ContactTreeNode node = SelectedContact;
            if (node != null && node.PhoneNumber.Length > 0 && _form1.sendPacketToMobileServer.sendCall_androidPacket(node.PhoneNumber))
            {
                _form1.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
            }
        }

        private void openUserInfoItem_Click(object sender, EventArgs e)
        {
            ContactTreeNode node = SelectedContact;
            if (node == null)
            {
                return;
            }
            Form form = Common_s.IsFormExistByFormName("ModifyConForm" + node.Card.UniqueId);
            if (form != null)
            {
                Common_s.ShowWindow_InStyle(form.Handle, 1);
                form.Activate();
                return;
            }
            ModifyConForm_PermitRepeat modifyConForm = new ModifyConForm_PermitRepeat(_sendPacketToMobileServer, node.Card, 1, _form1.getImageByUniqueID(node.Card.UniqueId), null, true, false);
            modifyConForm.ContactServerInfo = node.ContactChatObj;
            modifyConForm.Show();
        }

        /// <summary>
        /// Asks, then has the phone remove the card; the row goes when the phone confirms
        /// (threadRemoveContact).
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
        #endregion
    }
}
