/*
 * Shows a chat group's members in a tree under a count label, keeps them ordered, and opens a menu
 * for each member. InitChatBarMembers and AddMemberNode register each member once, keyed by UserId
 * in the tree's HtAllMembersInfo table, and append a node. AdjustBarMemberStatus changes online
 * state, updates the online count and re-sorts through MySorter. MySorter puts online members
 * first and, within each group, the owner set through MasterId first. A right-click builds a menu
 * from whether the member is the current user or a known contact. The chat and view-info items
 * forward to handlers supplied by the host, and only when ChatServer is set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Drawing;
using CommonLib;
using CommonLib.DBHelper;
using System.Data.Common;
using System.Windows.Forms;

using MelsaRia;
using MelsaRia.RealControl;
using MelsaRia.RealComVScrollBar;
using RealComVCard;
using MelsaRia.RealComControl.RealComContextMenu;

using System.Security.Principal;
using RealTimeCloudMeeting.Rules;
namespace PelveRex.ChatBar.Controls
{
    /// <summary>
    /// 聊吧成员区控件
    /// </summary>
    public class ChatBarMembersControl : UserControl
    {
        /// <summary>
        /// 自定义树结点排序器
        /// </summary>
        public class MySorter : System.Collections.IComparer
        {
            /// <summary>
            /// Owner id that wins ties within each online group; it stays -1 until SetPara is
            /// called.
            /// </summary>
            private int masterId = -1;

            /// <summary>
            /// Called from the MasterId setter so that sorting follows the current owner; it does
            /// not re-sort by itself, the next TreeView.Sort does.
            /// </summary>
            public void SetPara(int value)
            {
                this.masterId = value;
            }
            /// <summary>
            /// Orders online members before all others, then the owner first within its group, then
            /// by ascending UserId. Example: online ids 9 and 4 with owner 9 return -1 for (9,4),
            /// so 9 comes first; with owner 7 the result is 4 - 9 = -5, so 4 comes first. Objects
            /// that are not member nodes, or nodes without member info, compare equal.
            /// </summary>
            public int Compare(Object x, Object y)
            {
                if(x is ChatBarMembersTreeNode  && y is ChatBarMembersTreeNode)
                {
                    ChatBarMembersTreeNode thisTreeNode = x as ChatBarMembersTreeNode;
                    ChatBarMembersTreeNode anotherTreeNode = y as ChatBarMembersTreeNode;

                    ChatBarMemberInfo thisInfo = thisTreeNode.ChatBarMemberInfo;
                    ChatBarMemberInfo anotherInfo = anotherTreeNode.ChatBarMemberInfo;
                    if (thisInfo != null && anotherInfo != null)
                    {
                        // Any state other than online, including unRegist, counts as not online in
                        // every check below.
                        if (thisInfo.ContactChatObj.onlineState == ContactChatObj.OnlineState.online && anotherInfo.ContactChatObj.onlineState != ContactChatObj.OnlineState.online)
                            return -1;
                        if(thisInfo.ContactChatObj.onlineState != ContactChatObj.OnlineState.online && anotherInfo.ContactChatObj.onlineState ==  ContactChatObj.OnlineState.online)
                            return 1;
                        // After the two checks above, both members share the same online status,
                        // so exactly one of the next two blocks applies and each lets the owner
                        // win.
                        if (thisInfo.ContactChatObj.onlineState == ContactChatObj.OnlineState.online && anotherInfo.ContactChatObj.onlineState == ContactChatObj.OnlineState.online)
                        {
                            if (thisInfo.UserId == this.masterId)
                                return -1;
                            if (anotherInfo.UserId == this.masterId)
                                return 1;
                        }
                        if (thisInfo.ContactChatObj.onlineState != ContactChatObj.OnlineState.online && anotherInfo.ContactChatObj.onlineState != ContactChatObj.OnlineState.online)
                        {
                            if (thisInfo.UserId == this.masterId)
                                return -1;
                            if (anotherInfo.UserId == this.masterId)
                                return 1;
                        }

                        // Ascending UserId is the last key; equal ids give 0.
                        return thisInfo.UserId - anotherInfo.UserId;
                    }
                }
                return 0;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private Label label1;

        /// <summary>
        /// Shown as the first number in the label. DeleteMemberNode takes out a member that was
        /// online, and a status table rebuilds it.
        /// </summary>
        public int onlineUserSum = 0;       //聊吧中在线成员数目
        /// <summary>
        /// Shown as the second number in the label; set by InitChatBarMembers and
        /// SetOnlineUserSumLabelText, and adjusted by AddMemberNode and DeleteMemberNode.
        /// </summary>
        public int barMemSum = 0; //聊吧中成员总数目
        /// <summary>
        /// The one tree this control owns; it is created here so the constructor and the MasterId
        /// setter can use it before any members are loaded.
        /// </summary>
        ChatBarMembersTreeView membersTreeView = new ChatBarMembersTreeView();

        Hashtable htAllContact = null;
        /// <summary>
        /// While this is null, the send-message, view-info and add-contact actions, including
        /// double-click, return without doing anything.
        /// </summary>
        SendPacketToChatServer chatServer = null;

        /// <summary>
        /// Host callbacks. Their sender is the menu item or, on double-click, the tree, never the
        /// member; GetSelectedMemberInfo returns the member the action applies to.
        /// </summary>
        EventHandler chatEventHandler = null;
        EventHandler viewInfoEventHandler = null;
        /// <summary>
        /// The context menu last shown by a right-click; disposed when it is replaced or when the
        /// control is disposed.
        /// </summary>
        RealComContextMenu memberMenu = null;
        //聊吧成员排序器
        private MySorter sorter = new MySorter();
        private int masterId = -1;

        public SendPacketToChatServer ChatServer {
            get { return chatServer; }
            set { chatServer = value; }
        }

        public Hashtable HtAllContact
        {
            get { return htAllContact; }
            set { htAllContact = value; }
        }

        public EventHandler ChatEventHandler
        {
            get { return chatEventHandler; }
            set { chatEventHandler = value; }
        }

        public EventHandler ViewInfoEventHandler
        {
            get { return viewInfoEventHandler; }
            set { viewInfoEventHandler = value; }
        }

        /// <summary>
        /// 聊吧的  管理者Id
        /// </summary>
        public int MasterId
        {
            // Passes the id to the tree and the sorter but does not re-sort, so the order changes
            // only at the next AdjustBarMemberStatus call.
            set
            {
                masterId = value;
                if (membersTreeView != null)
                {
                    membersTreeView.MasterId = masterId;
                    sorter.SetPara(masterId);
                }
            }
            get { return masterId; }
        }

        /// <summary>
        /// Places the tree below the count label with 2-pixel side margins, the same rule the
        /// SizeChanged handler applies. Assigning TreeViewNodeSorter makes the tree's Sort use
        /// MySorter.
        /// </summary>
        public ChatBarMembersControl()
        {
            InitializeComponent();
            membersTreeView.BackColor = Color.FromArgb(236, 255, 255);
            membersTreeView.Location = new Point(2, 30);
            membersTreeView.ItemHeight = 30;
            // Uses the designer size of 235x150 at this point, giving 231x115.
            membersTreeView.Size = new Size(this.Size.Width - 4, this.Size.Height - 35);
            membersTreeView.ShowPlusMinus = false;

            membersTreeView.MouseClick += membersTreeView_MouseClick;
            membersTreeView.TreeViewNodeSorter = sorter;
            membersTreeView.MouseDoubleClick += new MouseEventHandler(membersTreeView_MouseDoubleClick);
            this.Controls.Add(membersTreeView);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (memberMenu != null))
            {
                memberMenu.Dispose();
                memberMenu = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label's initial text is replaced on the first SetOnlineUserSumLabelText call.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "聊吧成员(20/40)";
            // 
            // ChatBarMembersControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Name = "ChatBarMembersControl";
            this.Size = new System.Drawing.Size(235, 150);
            this.SizeChanged += new System.EventHandler(this.ChatBarMembersControl_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Double-click goes straight to the send-message action and acts on whatever node is
        /// currently selected.
        /// </summary>
        void membersTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            chatItem_Click(sender, e);
        }

        /// <summary>
        /// 成员控件鼠标click事件
        /// 发送聊吧、查看资料、加为好友
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void membersTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the right button opens a menu. The node under the cursor is selected first
            // because the menu actions read SelectedNode rather than the clicked point.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                Point cursorPoint = new Point(e.X, e.Y);
                TreeNode selectedNode = membersTreeView.GetNodeAt(cursorPoint);
                if (selectedNode != null)
                {
                    if (selectedNode is ChatBarMembersTreeNode)
                    {
                        membersTreeView.SelectedNode = selectedNode;
                        ChatBarMembersTreeNode chatBarMemberNode = (ChatBarMembersTreeNode)membersTreeView.SelectedNode;
                        if (chatBarMemberNode != null)
                        {
                            ChatBarMemberInfo memberInfo = chatBarMemberNode.ChatBarMemberInfo;
                            bool addChatUserFlag = false;
                            // Clicking one's own entry limits the menu to viewing profile info.
                            if (memberInfo.UserId == Common_s.CurrUserId)
                            {
                                addChatUserFlag = true;
                            }

                            //判断用户是否是当前登录者的联系人
                            if (Common_s.MAINFORM != null)
                            {
                                ContactChatObj friendInfo = Common_s.MAINFORM.GetContactInfoById(memberInfo.UserId, false);

                                // A member not found among the contacts, or found with state
                                // unRegist, counts as a stranger and is offered the add-contact
                                // item.
                                if (friendInfo == null || (friendInfo != null && friendInfo.onlineState == ContactChatObj.OnlineState.unRegist ))
                                    memberInfo.IsStranger = true;
                                else
                                    memberInfo.IsStranger = false;
                            }

                            //创建菜单  根据是否是陌生人分别创建菜单

                            if (memberMenu != null)
                                memberMenu.Dispose();
                            RealComContextMenu conextMenu = CreateConMenu(memberInfo.IsStranger, addChatUserFlag);
                            memberMenu = conextMenu;
                            conextMenu.Show(sender as Control, e.Location);
                        }
                    }
                }
            }
        }

      
        /// <summary>
        /// 初始化聊吧成员树
        /// </summary>
        /// <param name="htMembers"></param>
        public void InitChatBarMembers(Hashtable htMembers)
        {
            
            // Members whose UserId is already registered are skipped, so a repeat call adds only
            // new ones. The label total and barMemSum still take htMembers.Count, which includes
            // any skipped entries.
            foreach (DictionaryEntry pair in htMembers)
            {
                ChatBarMemberInfo chatBarMemberInfo = (ChatBarMemberInfo)pair.Value;
                if (!membersTreeView.HtAllMembersInfo.ContainsKey(chatBarMemberInfo.UserId))
                {
                    membersTreeView.HtAllMembersInfo.Add(chatBarMemberInfo.UserId, chatBarMemberInfo);
                    ChatBarMembersTreeNode chatBarMemberNode = new ChatBarMembersTreeNode(chatBarMemberInfo);
                    membersTreeView.Nodes.Add(chatBarMemberNode);
                }
            }
            // Passes the current onlineUserSum back in, so this call refreshes only the total.
            SetOnlineUserSumLabelText(htMembers.Count, this.onlineUserSum);
            barMemSum = htMembers.Count;
        }

        private void ChatBarMembersControl_SizeChanged(object sender, EventArgs e)
        {
            //组织树位置及大小
            membersTreeView.Location = new Point(2, 30);
            // Keeps a 2-pixel left and right margin and leaves 30 pixels above the tree for the
            // label; for example, 235x150 gives 231x115.
            membersTreeView.Size = new Size(this.Size.Width - 4, this.Size.Height - 35);
        }

        /// <summary>
        /// 设置在线用户的数目的标签
        /// </summary>
        /// <param name="sum">聊吧中好友总数</param>
        /// <param name="onlineUserSum">聊吧中的在线用户</param>
        public void SetOnlineUserSumLabelText(int sum, int onlineUserSum)
        {
            // Negative inputs are clamped to 0 and both fields are overwritten, so callers may
            // pass the fields themselves. Example: (40, 20) shows (20/40) after the caption.
            if (sum < 0) sum = 0;
            if (onlineUserSum < 0) onlineUserSum = 0;
            this.onlineUserSum = onlineUserSum;
            this.barMemSum = sum;
            this.label1.Text = "聊吧成员" + "(" + onlineUserSum.ToString() + "/" + sum + ")";
        }

        /// <summary>
        /// 创建树结点菜单
        /// </summary>
        /// <returns></returns>
        private RealComContextMenu CreateConMenu(bool isStranger, bool isOwn = false)
        {
            // Builds a fresh menu on every right-click. Own entry: view info only. Stranger: send
            // message, add contact, view info. Contact: send message, view info. isOwn takes
            // precedence over isStranger.
            RealComContextMenu conextMenu = new RealComContextMenu();

            RealComToolStripMenuItem chatItem = new RealComToolStripMenuItem();
            RealComToolStripMenuItem viewInfoItem = new RealComToolStripMenuItem();
            RealComToolStripMenuItem makeFriendsItem = new RealComToolStripMenuItem();


            chatItem.Name = "chatItem";
            viewInfoItem.Name = "viewInfoItem";
            makeFriendsItem.Name = "makeFriendsItem";

            chatItem.Text = "发送消息";
            viewInfoItem.Text = "查看资料";
            makeFriendsItem.Text = "申请加为联系人";

            chatItem.Click += new EventHandler(chatItem_Click);
            viewInfoItem.Click += new EventHandler(viewInfoItem_Click);
            makeFriendsItem.Click += new EventHandler(makeFriendsItem_Click);

            if (isOwn)
            {
                conextMenu.Items.AddRange(new RealComToolStripMenuItem[] { viewInfoItem });
            }
            else
            {
                if (isStranger)  //跟选中的用户　不是联系人
                {
                    conextMenu.Items.AddRange(new RealComToolStripMenuItem[] { chatItem, makeFriendsItem ,viewInfoItem});
                }
                else //是联系人
                {
                    conextMenu.Items.AddRange(new RealComToolStripMenuItem[] { chatItem, viewInfoItem});
                }
            }
            return conextMenu;

        }

        /// <summary>
        /// 查看成员信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void viewInfoItem_Click(object sender, EventArgs e)
        {
            // Requires ChatServer even though it only forwards to the host handler.
            if (chatServer == null) return;
            if (viewInfoEventHandler != null)
            {
                viewInfoEventHandler(sender, e);
            }
        }

        /// <summary>
        /// 陌生人申请加为联系人事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void makeFriendsItem_Click(object sender, EventArgs e)
        {
            // Reads the member from SelectedNode, which the right-click has just set. The confirm
            // prompt shows the nickname, or "-" when it is blank, and the id in parentheses.
            if (chatServer == null) return;
            ChatBarMembersTreeNode treeNode = (ChatBarMembersTreeNode)membersTreeView.SelectedNode;
            ChatBarMemberInfo chatBarMemberInfo = treeNode.ChatBarMemberInfo;
            if (chatBarMemberInfo != null)
            {
                string nickName = chatBarMemberInfo.NickName;
                if (string.IsNullOrWhiteSpace(nickName)) nickName = "-";

                string idStr = chatBarMemberInfo.UserId.ToString();
                // An int never formats as blank, so only an id of 0 drops the id from the prompt.
                // Example: a blank nickname with id 57 puts "-(57)" in the prompt.
                if (string.IsNullOrWhiteSpace(idStr) || idStr == "0") idStr = string.Empty;

                string str = "请求加" + nickName;
                if (!string.IsNullOrWhiteSpace(idStr)) str += "(" + idStr + ")为联系人?";
                else
                    str += "为联系人?";

                RealComConfirmForm confirmForm = new RealComConfirmForm(str);
                confirmForm.ShowDialog();
                // Only an OK answer sends the request. It carries the group id, the current user's
                // id and phone number, the target's id, and an empty string as the last argument.
                if (confirmForm.isSelectedOK)
                {
                    chatServer.SendPacket_AskForMakeFriends(chatBarMemberInfo.BarId, Common_s.CurrUserId, Common_s.CurrUserPhoneNum, chatBarMemberInfo.UserId, "");
                }
            }
        }


        /// <summary>
        /// 发送聊吧消息菜单项的事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void chatItem_Click(object sender, EventArgs e)
        {
            // Requires ChatServer before forwarding to the host handler; the double-click path
            // passes through here as well.
            if (chatServer == null) return;
            if (chatEventHandler != null)
            {
                chatEventHandler(sender, e);
            }
        }

        /// <summary>
        /// 返回选中的成员信息(如果节点不是成员结点，返回null)
        /// </summary>
        /// <returns></returns>
        public ChatBarMemberInfo GetSelectedMemberInfo()
        {
            // Returns null when nothing is selected or the selected node is not a member node.
            ChatBarMembersTreeNode memNode = membersTreeView.SelectedNode as ChatBarMembersTreeNode;
            if (memNode != null)
            {
                return memNode.ChatBarMemberInfo;
            }
            return null;
        }

        /// <summary>
        /// 设置创建者结点在第一行
        /// </summary>
        /// <param name="masterId"></param>
        private void SetMasterNodePosition(int masterId)
        {
            // Moves the owner by removing its node and inserting a clone taken beforehand: at
            // index 0 when online, back at its own index otherwise. Ids of 0 or less return at
            // once, and the loop stops at the owner.
            if (masterId <= 0) return;
            int offLineTreeNodes = 0;
            for (int i = 0; i < membersTreeView.Nodes.Count; i++)
            {
                ChatBarMembersTreeNode treeNode = (ChatBarMembersTreeNode)membersTreeView.Nodes[i];
                ChatBarMembersTreeNode cloneTreeNode = (ChatBarMembersTreeNode)treeNode.Clone();
                ChatBarMemberInfo info = treeNode.ChatBarMemberInfo;
                if (info.ContactChatObj.onlineState != ContactChatObj.OnlineState.online)
                {
                    offLineTreeNodes = i;
                }
                if (info.UserId == masterId)
                {
                    if (info.ContactChatObj.onlineState == ContactChatObj.OnlineState.online)
                    {
                        membersTreeView.Nodes.Remove(treeNode);
                        membersTreeView.Nodes.Insert(0, cloneTreeNode);
                    }
                    else
                    {
                        membersTreeView.Nodes.Remove(treeNode);
                        membersTreeView.Nodes.Insert(i, cloneTreeNode);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 调整聊吧成员状态
        /// </summary>
        /// <param name="status"></param>
        public void AdjustBarMemberStatus(int userId, byte status, Hashtable ht = null)
        {
            // With no table, updates one member: status 0 marks it offline and takes one from the
            // count if it was online, any other value marks it online and adds one if it was not,
            // then the label is refreshed and the loop stops at that member. With a table mapping
            // UserId to a byte status, the count restarts at 0 and each listed member with status 1
            // adds one. Members missing from the table keep their state and are not counted. Both
            // paths end by sorting and repainting.
            if (ht == null)
            {
                for (int i = 0; i < membersTreeView.Nodes.Count; i++)
                {
                    ChatBarMembersTreeNode tstreeNode = membersTreeView.Nodes[i] as ChatBarMembersTreeNode;
                    if (tstreeNode.ChatBarMemberInfo.UserId == userId)
                    {
                        if (status == 0)
                        {
                            if (tstreeNode.ChatBarMemberInfo.ContactChatObj.onlineState == ContactChatObj.OnlineState.online)
                                onlineUserSum--;
                            tstreeNode.ChatBarMemberInfo.ContactChatObj.onlineState = ContactChatObj.OnlineState.offline;
                            if (onlineUserSum <= 0)
                            {
                                this.onlineUserSum = 0;
                            }
                        }
                        else
                        {
                            if (tstreeNode.ChatBarMemberInfo.ContactChatObj.onlineState != ContactChatObj.OnlineState.online)
                                onlineUserSum++;
                            tstreeNode.ChatBarMemberInfo.ContactChatObj.onlineState = ContactChatObj.OnlineState.online;
                        }
                        SetOnlineUserSumLabelText(barMemSum, onlineUserSum);
                        break;
                    }
                }
            }
            else
            {
                //先把在线人数清0
                onlineUserSum = 0;
                for (int i = 0; i < membersTreeView.Nodes.Count; i++)
                {
                    ChatBarMembersTreeNode tstreeNode = membersTreeView.Nodes[i] as ChatBarMembersTreeNode;
                    if (ht.ContainsKey(tstreeNode.ChatBarMemberInfo.UserId))
                    {
                        // The cast requires the table values to be boxed bytes; any other boxed
                        // type throws InvalidCastException.
                        byte curStatus = (byte)ht[tstreeNode.ChatBarMemberInfo.UserId];
                        if (curStatus == 1)
                        {
                            tstreeNode.ChatBarMemberInfo.ContactChatObj.onlineState = ContactChatObj.OnlineState.online;
                            onlineUserSum++;
                        }
                        else
                        {
                            tstreeNode.ChatBarMemberInfo.ContactChatObj.onlineState = ContactChatObj.OnlineState.offline;
                        }
                        SetOnlineUserSumLabelText(barMemSum, onlineUserSum);
                    }
                }
            }
            // Sort applies MySorter, so online members and the owner move up after every status
            // change.
            membersTreeView.Sort();
            membersTreeView.Invalidate();
        }

        /// <summary>
        /// 返回聊吧成员ID列表(json格式)
        /// </summary>
        /// <returns></returns>
        public string GetBarMembersJsonList()
        {
            // Collects UserIds as strings in current tree order and passes them to
            // Common_s.PacketToJson under the names USERIDLIST and ID.
            string[] memArray = new string[membersTreeView.Nodes.Count];
            for (int i = 0; i < membersTreeView.Nodes.Count; i++)
            {
                ChatBarMembersTreeNode memNode = (ChatBarMembersTreeNode)membersTreeView.Nodes[i];
                memArray[i] = memNode.ChatBarMemberInfo.UserId.ToString();
            }
            string json = Common_s.PacketToJson("USERIDLIST", "ID", memArray);
            return json;

        }

        /// <summary>
        /// 删除成员树结点
        /// </summary>
        /// <param name="memId"></param>
        public void DeleteMemberNode(int memId)
        {
            // Ids of 0 or less return at once, and only the first matching node is removed, with
            // its entry in HtAllMembersInfo, so the member can be added again. An online member
            // leaves the online count, and the label is left as it is until the next status
            // update.
            if (memId <= 0) return;
            for (int i = 0; i < membersTreeView.Nodes.Count; i++)
            {
                ChatBarMembersTreeNode treeNode = membersTreeView.Nodes[i] as ChatBarMembersTreeNode;
                ChatBarMemberInfo info = treeNode.ChatBarMemberInfo;
                if (info.UserId == memId)
                {
                    membersTreeView.Nodes.RemoveAt(i);
                    membersTreeView.HtAllMembersInfo.Remove(memId);
                    barMemSum--;
                    if (info.ContactChatObj.onlineState == ContactChatObj.OnlineState.online) this.onlineUserSum--;
                    return;
                }
            }
        }

        /// <summary>
        /// 添加聊吧成员
        /// </summary>
        /// <param name="info"></param>
        public void AddMemberNode(ChatBarMemberInfo info)
        {
            // Null info and ids already in HtAllMembersInfo are ignored. A new member is recorded,
            // appended as a node and counted in barMemSum.
            if (info == null) return;
            if (!membersTreeView.HtAllMembersInfo.ContainsKey(info.UserId))
            {
                membersTreeView.HtAllMembersInfo.Add(info.UserId, info);
                ChatBarMembersTreeNode chatBarMemberNode = new ChatBarMembersTreeNode(info);
                membersTreeView.Nodes.Add(chatBarMemberNode);
                barMemSum++;
            }
        }
    }
}
