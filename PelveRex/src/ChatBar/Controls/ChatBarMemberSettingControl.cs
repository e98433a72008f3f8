/*
 * Shows a chat room's members in a sortable details list and passes user actions on to
 * EventHandler properties that the host supplies. The host constructs it with the owner flag, sets
 * BarInfo and calls AddMembers. Each row's Tag holds the member's UserId, and htAllMembers maps
 * that id back to the ChatBarMemberInfo that GetSelectedMember and DelMemberNodeByMemId rely on.
 * Load removes the add and delete buttons for non-owners, attaches the MyListViewSorter and builds
 * the columns and head images. Right-click builds a context menu; its items, like the buttons,
 * only forward the click, and the chosen member is read through GetSelectedMember.
 */
using MelsaRia.RealComControl.RealComListView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelveRex.ChatBar.Controls
{
    public class ChatBarMemberSettingControl : UserControl
    {
        private IContainer components = null;

        private MelsaRia.RealComControl.RealComButton.RealComButton addMemBtn;
        private MelsaRia.RealComControl.RealComButton.RealComButton delMemBtn;
        private MelsaRia.RealComControl.RealComListView.RealComListView membersListView;
        private MelsaRia.RealComControl.RealComButton.RealComButton realComButton1;

        /// <summary>
        /// This is also the list view's ListViewItemSorter; lv_ColumnClick changes its column and
        /// direction and then calls Sort.
        /// </summary>
        private MyListViewSorter sorter;
        /// <summary>
        /// Set once by the constructor; Load and MouseDown read it to decide whether the add and
        /// delete buttons apply.
        /// </summary>
        private bool isMaster = false;

        /// <summary>
        /// Holds a ChatBarMemberInfo for every row added. AddMembers stores each one under the
        /// caller's Hashtable key, but lookups and removals use the row Tag (UserId), so the
        /// caller's keys must equal UserId.
        /// </summary>
        System.Collections.Hashtable htAllMembers = null;
        /// <summary>
        /// Must be set before AddMembers, which reads CreatorId to fill the owner column.
        /// </summary>
        private ChatBarInfo barInfo = null;
        public ChatBarInfo BarInfo
        {
            get { return barInfo; }
            set { barInfo = value; }
        }

        /// <summary>
        /// The add button invokes this directly with no null check, so the host assigns it whenever
        /// the control keeps that button.
        /// </summary>
        private EventHandler addMemberEventHandler = null;
        public EventHandler AddMemberEventHandler
        {
            get { return addMemberEventHandler; }
            set { addMemberEventHandler = value; }
        }
        /// <summary>
        /// Invoked directly by the delete button, in the same way as the add handler.
        /// </summary>
        private EventHandler delMemberEventHandler = null;
        public EventHandler DelMemberEventHandler
        {
            get { return delMemberEventHandler; }
            set { delMemberEventHandler = value; }
        }

        /// <summary>
        /// The context menu last shown by a right-click; disposed when it is replaced or when the
        /// control is disposed.
        /// </summary>
        private MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu memberMenu = null;

        private EventHandler chatEventHandler = null;
        public EventHandler ChatEventHandler
        {
            get { return chatEventHandler; }
            set { chatEventHandler = value; }
        }
        private EventHandler viewInfoEventHandler = null;
        public EventHandler ViewInfoEventHandler
        {
            get { return viewInfoEventHandler; }
            set { viewInfoEventHandler = value; }
        }
        private EventHandler makeFriendsEventHandler = null;
        public EventHandler MakeFriendsEventHandler
        {
            get { return makeFriendsEventHandler; }
            set { makeFriendsEventHandler = value; }
        }
        /// <summary>
        /// Fired only from realComButton1, which the designer leaves hidden.
        /// </summary>
        private EventHandler getMemberStateEventHandler = null;
        public EventHandler GetMemberStateEventHandler
        {
            get { return getMemberStateEventHandler; }
            set { getMemberStateEventHandler = value; }
        }

        /// <summary>
        /// bl is the owner flag; it takes effect only when Load runs, so both buttons are still
        /// present right after construction.
        /// </summary>
        public ChatBarMemberSettingControl(bool bl)
        {
            InitializeComponent();

            this.isMaster = bl;
            sorter = new MyListViewSorter();
            htAllMembers = new System.Collections.Hashtable();
        }

        private void ChatBarMemberSettingControl_Load(object sender, EventArgs e)
        {
            //如果自己不是聊吧的主人，那么就不显示下边按钮
            if (!isMaster)
            {
                this.Controls.Remove(this.addMemBtn);
                this.Controls.Remove(this.delMemBtn);
            }
            else
            {
                // Delete starts disabled until MouseDown lands on a row other than the user's own.
                delMemBtn.Enabled = false;
            }

            // addMemBtn.Height is read even after the button has been removed, so every user gets
            // the same strip at the bottom. At the designer height of 390 with a 23-pixel button,
            // the list is 390 - 23 - 5 = 362 pixels tall.
            membersListView.Size = new Size(this.Width, this.Height - addMemBtn.Height - 5);
            membersListView.Location = new Point(0, 0);

            membersListView.FullRowSelect = true;
            membersListView.View = View.Details;

            membersListView.Scrollable = true;
            membersListView.MultiSelect = false;
            // The sorter starts with SortOrder.None, under which Compare returns 0 for every pair.
            // Setting Ascending here means the first click on column 0 flips to Descending, while
            // any other column starts ascending.
            membersListView.ListViewItemSorter = sorter;

            sorter.OrderOfSort = SortOrder.Ascending;

            membersListView.MouseClick += new MouseEventHandler(membersListView_MouseClick);
            membersListView.MouseDown += new MouseEventHandler(membersListView_MouseDown);

            InitListView();
        }

        /// <summary>
        /// Owners only. A press on a row enables delete, except on the row whose text is the
        /// current user's phone number, which AddMembers always writes for that user's own row. A
        /// press on empty space disables delete.
        /// </summary>
        void membersListView_MouseDown(object sender, MouseEventArgs e)
        {
            if (isMaster)
            {
                // 当鼠标按下时，找到相应的项
                ListViewItem item = membersListView.GetItemAt(e.X, e.Y);

                string sID = "";
                if (item != null)
                    sID = item.Text;
                if (item == null)
                {
                    delMemBtn.Enabled = false;
                }
                else
                {
                    delMemBtn.Enabled = true;
                    if (sID == Common_s.CurrUserPhoneNum)
                    {
                        delMemBtn.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// A right-click opens a menu built fresh for the selected member. With MultiSelect off,
        /// GetSelectedMember sees at most one row; it returns null when nothing is selected or the
        /// id is missing from htAllMembers, and then no menu appears.
        /// </summary>
        void membersListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                //这次右击选定的项集合，右击时选定项不唯一
                if (membersListView.SelectedItems != null)
                {
                    ChatBarMemberInfo member = GetSelectedMember();
                    if (member != null)
                    {
                        if (memberMenu != null)
                            memberMenu.Dispose();

                        bool isOwn = member.UserId == Common_s.CurrUserId ? true : false;
                        MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu _menu = CreateConMenu(member.IsStranger, isOwn);
                        memberMenu = _menu;

                        //根据右击鼠标的位置显示菜单
                        _menu.Show(sender as Control, e.Location);                        
                    }
                }
            }
        }

        /// <summary>
        /// Runs from Load; each call adds four more columns and one more ColumnClick subscription.
        /// </summary>
        public void InitListView()
        {
            membersListView.Columns.Add("id", "手机号码", 120);
            membersListView.Columns.Add("nickName", "姓名", 120);
            membersListView.Columns.Add("sex", "性别", 100);
            membersListView.Columns.Add("isMaster", "是否吧主", 1000);

            membersListView.ColumnClick += new ColumnClickEventHandler(lv_ColumnClick);

            // Index 0 is the default head and indices 1..SystemHeadCount_Max hold the system heads
            // in id order, so AddMembers passes HeadId straight in as the image index; for
            // example, HeadId 3 shows GetSysImageById(3, 2).
            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(20, 20);
            imageList.Images.Add(CloudRealImage.getImage("\\image\\sysHeads\\head-default-big.png"));
            for (int index = 1; index <= Common_s.SystemHeadCount_Max; index++)
            {
                Image img = Common_s.GetSysImageById(index, 2);
                imageList.Images.Add(img);
            }
            membersListView.SmallImageList = imageList;
        }
        /// <summary>
        /// 添加成员节点到成员列表
        /// </summary>
        /// <param name="ht"></param>
        public void AddMembers(Hashtable ht)
        {
            if (ht == null || ht.Count <= 0)
            {
                return;
            }

            foreach (DictionaryEntry kv in ht)
            {
                // Keys must be boxed ints and values ChatBarMemberInfo; any other type makes a
                // cast throw partway through, and the rows added before it stay in the list.
                int key = (int)kv.Key;
                ChatBarMemberInfo member = (ChatBarMemberInfo)kv.Value;

                string sID = "";

                // A phone number shows only for non-strangers, and the current user's row always
                // shows their own number. Any row still blank becomes "[陌生人]", so a stranger with
                // a phone number on record still shows "[陌生人]".
                if (!member.IsStranger)//不是陌生人，显示
                {
                    sID = member.PhoneNum;
                }
                if (member.UserId == Common_s.CurrUserId)
                    sID = Common_s.CurrUserPhoneNum;
                if (string.IsNullOrWhiteSpace(sID))
                {
                    sID = "[陌生人]";
                }

                ListViewItem item = new ListViewItem(sID, member.HeadId);
                // The Tag carries UserId; GetSelectedMember and DelMemberNodeByMemId find the
                // member through it.
                item.Tag = member.UserId;

                string nickName = member.NickName;
                if (!string.IsNullOrWhiteSpace(member.NameInPhone))
                    nickName = member.NameInPhone;
                item.SubItems.Add(nickName);

                // Any Sex value other than 1, including 0, is shown as 男.
                string sexInfo = "男";
                if (member.Sex == 1)
                    sexInfo = "女";
                item.SubItems.Add(sexInfo);

                if (member.UserId == barInfo.CreatorId)
                    item.SubItems.Add("是");
                else
                    item.SubItems.Add("");

                // A duplicate key still adds a second row, but htAllMembers keeps the first member
                // stored under that key.
                membersListView.Items.Add(item);
                if (!htAllMembers.Contains(key))
                {
                    htAllMembers.Add(key, member);
                }
            }

         } 

        /// <summary>
        /// Clicking the sorted column toggles its direction; clicking another column switches to
        /// that column and keeps the current direction. For example, after Load (column 0,
        /// Ascending), clicking column 1 sorts by name ascending and clicking it again sorts
        /// descending. If the order is None, the click is ignored and nothing is sorted.
        /// </summary>
        void lv_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ColumnHeader column = membersListView.Columns[e.Column];

            if (column == null)
                return;

                if (e.Column == sorter.SortOfColumnIndex)
                {
                    if (sorter.OrderOfSort == SortOrder.Ascending)
                        sorter.OrderOfSort = SortOrder.Descending;

                    else if (sorter.OrderOfSort == SortOrder.Descending)
                        sorter.OrderOfSort = SortOrder.Ascending;

                    else
                        return;
                }
                else
                {
                    sorter.SortOfColumnIndex = e.Column;

                }

                membersListView.Sort();
        }

        /// <summary>
        /// Your own row gets only view-profile; strangers get add-contact and view-profile; other
        /// members get send-message and view-profile. The Click handlers receive the menu item as
        /// sender, not the member; the member is available through GetSelectedMember.
        /// </summary>
        private MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu CreateConMenu(bool isStranger,bool isOwn=false)
        {            
            MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu menu = new MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu();
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem chatItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem viewInfoItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem makeFriendsItem = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            //
            // name
            //
            chatItem.Name = "chatItem";
            viewInfoItem.Name = "viewInfoItem";
            makeFriendsItem.Name = "makeFriendsItem";
            //
            // text
            //
            chatItem.Text = "发送消息";
            viewInfoItem.Text = "查看资料";
            makeFriendsItem.Text = "申请加为联系人";
            //
            // click
            //
            chatItem.Click += new System.EventHandler(this.chatItem_Click);
            viewInfoItem.Click += new System.EventHandler(this.viewInfoItem_Click);
            makeFriendsItem.Click += new System.EventHandler(this.makeFriendsItem_Click);
            //
            if (isOwn)
            {                
                menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { viewInfoItem});
            }
            else if (isStranger)
            {
                menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { makeFriendsItem, viewInfoItem });
            }
            else
            {
                menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { chatItem, viewInfoItem });
            }
            
            return menu;
        }

        /// <summary>
        /// Each menu handler forwards to the host only when a handler is assigned; otherwise the
        /// click does nothing.
        /// </summary>
        void makeFriendsItem_Click(object sender, EventArgs e)
        {
            if (makeFriendsEventHandler != null)
                makeFriendsEventHandler.Invoke(sender, e);              
        }

        void viewInfoItem_Click(object sender, EventArgs e)
        {
            if(viewInfoEventHandler!=null)
                viewInfoEventHandler.Invoke(sender, e);
        }

        void chatItem_Click(object sender, EventArgs e)
        {
            if (chatEventHandler != null)
                chatEventHandler.Invoke(sender, e);
        }
        

        private void addMemBtn_Click(object sender, EventArgs e)
        {
            addMemberEventHandler.Invoke(sender, e);               
        }

        /// <summary>
        /// The host's handler may remove the row. Afterwards the list regains focus, and delete is
        /// disabled if nothing is still selected.
        /// </summary>
        private void delMemBtn_Click(object sender, EventArgs e)
        {
            delMemberEventHandler.Invoke(sender, e);     

            membersListView.Focus();
            if(membersListView.SelectedItems.Count == 0)
                delMemBtn.Enabled = false;
        }

       /// <summary>
       /// Ids of zero or below are ignored. It scans for the first row whose Tag equals userId,
       /// removes that row and its htAllMembers entry, and then stops; the break matters because
       /// removing a row shifts the later indices.
       /// </summary>
       public void DelMemberNodeByMemId(int userId)
        {
            if (userId <= 0)
                return;

            for (int i = 0; i < membersListView.Items.Count; i++)
            {
                ListViewItem item = membersListView.Items[i];                                    
                if ((int)item.Tag== userId )
                {
                    membersListView.Items.Remove(item);
                    if (htAllMembers.Contains(userId))
                    {
                        htAllMembers.Remove(userId);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Takes the first selected row's Tag and looks it up in htAllMembers. It returns null when
        /// nothing is selected or the id has no entry.
        /// </summary>
        public ChatBarMemberInfo GetSelectedMember()
        {
            
            ListView.SelectedListViewItemCollection items = membersListView.SelectedItems;//获取选中的节点
            if (items == null || items.Count <= 0)
                return null;

            ListViewItem item = items[0];
            int memId = (int)item.Tag; 
            if (htAllMembers.ContainsKey(memId))
                return (ChatBarMemberInfo)htAllMembers[memId];

            return null;
        }

        private void realComButton1_Click(object sender, EventArgs e)
        {
            if (getMemberStateEventHandler != null)
                getMemberStateEventHandler.Invoke(sender, e);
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
        /// Designer layout for a 458 by 390 control; Load later resizes the list view and moves it
        /// to the top-left corner, and realComButton1 starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatBarMemberSettingControl));
            this.delMemBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.addMemBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.membersListView = new MelsaRia.RealComControl.RealComListView.RealComListView();
            this.realComButton1 = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.SuspendLayout();
            // 
            // delMemBtn
            // 
            this.delMemBtn.BackColor = System.Drawing.Color.Transparent;
            this.delMemBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("delMemBtn.BackImg")));
            this.delMemBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.delMemBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.delMemBtn.Location = new System.Drawing.Point(87, 362);
            this.delMemBtn.Name = "delMemBtn";
            this.delMemBtn.Size = new System.Drawing.Size(75, 23);
            this.delMemBtn.TabIndex = 2;
            this.delMemBtn.Text = "删除成员";
            this.delMemBtn.UseVisualStyleBackColor = false;
            this.delMemBtn.Click += new System.EventHandler(this.delMemBtn_Click);
            // 
            // addMemBtn
            // 
            this.addMemBtn.BackColor = System.Drawing.Color.Transparent;
            this.addMemBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("addMemBtn.BackImg")));
            this.addMemBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.addMemBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.addMemBtn.Location = new System.Drawing.Point(6, 362);
            this.addMemBtn.Name = "addMemBtn";
            this.addMemBtn.Size = new System.Drawing.Size(75, 23);
            this.addMemBtn.TabIndex = 1;
            this.addMemBtn.Text = "添加成员";
            this.addMemBtn.UseVisualStyleBackColor = false;
            this.addMemBtn.Click += new System.EventHandler(this.addMemBtn_Click);
            // 
            // membersListView
            // 
            this.membersListView.BackColor = System.Drawing.Color.White;
            this.membersListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.membersListView.EventHandlerLinkClk = null;
            this.membersListView.EventHandlerLinkClk_Two = null;
            this.membersListView.HeaderBkgClick = ((System.Drawing.Bitmap)(resources.GetObject("membersListView.HeaderBkgClick")));
            this.membersListView.HeaderBkgNormal = ((System.Drawing.Bitmap)(resources.GetObject("membersListView.HeaderBkgNormal")));
            this.membersListView.HeaderTextAlign = ((byte)(0));
            this.membersListView.HeaderTextForeClr = System.Drawing.Color.Black;
            this.membersListView.IfChangeColumnWidth = true;
            this.membersListView.IfCutLine = true;
            this.membersListView.IsWithLinkLabel = false;
            this.membersListView.Location = new System.Drawing.Point(2, 2);
            this.membersListView.Name = "membersListView";
            this.membersListView.OwnerDraw = true;
            this.membersListView.Size = new System.Drawing.Size(455, 354);
            this.membersListView.TabIndex = 3;
            this.membersListView.UseCompatibleStateImageBehavior = false;
            // 
            // realComButton1
            // 
            this.realComButton1.BackColor = System.Drawing.Color.Transparent;
            this.realComButton1.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("realComButton1.BackImg")));
            this.realComButton1.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.realComButton1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.realComButton1.Location = new System.Drawing.Point(359, 363);
            this.realComButton1.Name = "realComButton1";
            this.realComButton1.Size = new System.Drawing.Size(87, 23);
            this.realComButton1.TabIndex = 4;
            this.realComButton1.Text = "获取在线状态";
            this.realComButton1.UseVisualStyleBackColor = false;
            this.realComButton1.Visible = false;
            this.realComButton1.Click += new System.EventHandler(this.realComButton1_Click);
            // 
            // ChatBarMemberSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.realComButton1);
            this.Controls.Add(this.membersListView);
            this.Controls.Add(this.delMemBtn);
            this.Controls.Add(this.addMemBtn);
            this.Name = "ChatBarMemberSettingControl";
            this.Size = new System.Drawing.Size(458, 390);
            this.Load += new System.EventHandler(this.ChatBarMemberSettingControl_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 列表排序类
        /// </summary>
        public class MyListViewSorter : System.Collections.IComparer
        {
            /// <summary>
            /// Orders ListViewItems by the text of one column, ignoring case under the current
            /// culture, and negates the result for Descending. The column index must be below each
            /// row's subitem count; AddMembers gives every row four subitems, one per column.
            /// </summary>
            System.Collections.CaseInsensitiveComparer _objCompare;  //文本排序比较
            int _sortOfColumnIndex;    //当前排序的列
            System.Windows.Forms.SortOrder _orderOfSort;    //当前排序的列的排序方式

            public MyListViewSorter()
            {
                _objCompare = new System.Collections.CaseInsensitiveComparer();
                _sortOfColumnIndex = 0;
                _orderOfSort = System.Windows.Forms.SortOrder.None;
            }

            //当前排序的列
            public int SortOfColumnIndex
            {
                set { _sortOfColumnIndex = value; }
                get { return _sortOfColumnIndex; }
            }

            //排序的方式：顺序或逆序
            public System.Windows.Forms.SortOrder OrderOfSort
            {
                set { _orderOfSort = value; }
                get { return _orderOfSort; }
            }

            //重写Icomparer的Compare函数用来排序比较
            public int Compare(object x, object y)
            {
                // Sorting compares text, so phone numbers are compared character by character; for
                // example, "10" sorts before "9" in ascending order.
                int compareResult;

                System.Windows.Forms.ListViewItem listviewX, listviewY;

                listviewX = (System.Windows.Forms.ListViewItem)x;
                listviewY = (System.Windows.Forms.ListViewItem)y;

                // Casting null gives null, so null items compare as equal instead of throwing.
                if (listviewX == null || listviewY == null)
                    return 0;

                compareResult = _objCompare.Compare(listviewX.SubItems[_sortOfColumnIndex].Text, listviewY.SubItems[_sortOfColumnIndex].Text);

                if (_orderOfSort == System.Windows.Forms.SortOrder.Ascending)
                    return compareResult;
                else if (_orderOfSort == System.Windows.Forms.SortOrder.Descending)
                    return (-compareResult);
                else
                    return 0;
            }
        }
    }
}
