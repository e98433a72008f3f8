/*
 * Shows a dialog for picking contacts to invite into a chat room, then sends the invitation. The
 * constructor stores a table of user ids to names and the room id. Load turns each entry into a
 * checkbox in the left panel, keyed in _htAllContact, and moves the controls into a client panel.
 * Checking or unchecking a box fires cb_CheckedChanged, which updates _htSelectedContact, a node
 * in the right tree view and the counter label; select-all and the tree's delete clicks also work
 * by setting checkbox states, so they reach that handler too. On confirm, the selected user ids
 * become a JOINLIST JSON string, which is handed to ChatBarInviteLogic with the room id and the
 * current user id.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia;
using MelsaRia.RealComForm;
using MelsaRia.RealComControl.RealComButton;
using MelsaRia.RealComControl.RealComComboBox;
using MelsaRia.RealComControl.RealComCheckBox;

namespace PelveRex.ChatBar
{
    /// <summary>
    /// 邀请面前聊天窗的用户界面
    /// </summary>
    public class ChatBarInviteForm : RealComBaseForm
    {
        private System.Windows.Forms.Panel panel1;
        private MelsaRia.RealComControl.RealComButton.RealComButton buttonok;
        private MelsaRia.RealComControl.RealComButton.RealComButton button2;
        private System.Windows.Forms.Label label1;
        private RealComComboBox groupComboBox;
        private System.Windows.Forms.Label label2;
        private RealComCheckBox selectAllCheckBox;
        private Panel allConShowPanel;
        private System.Windows.Forms.Label userCountLabel;
        private CSearchLib.CContactSearch contactSearchTextBox;
        private ShowSelectContactsTreeView selectedContactTreeView;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Keys must be int user ids and values string display names; InitAllContacts casts both,
        /// so any other type throws while the form loads.
        /// </summary>
        private Hashtable htVcards = new Hashtable();
        private List<S_userInfo> userlist = new System.Collections.Generic.List<S_userInfo>();
        public Hashtable ht_select_userlist = new Hashtable();
        private System.Collections.ArrayList u_list = new System.Collections.ArrayList();
        
        private Panel plClient = null;              /*存放所有控件的面板*/
        /// <summary>
        /// Keyed by each contact's RealComCheckBox, so a CheckedChanged sender can be looked up
        /// directly; the value is that contact's SHOWALL_CONTACT_ITEM.
        /// </summary>
        private Hashtable _htAllContact = new Hashtable();       /*存放所有联系人列表的hashtable*/
        /// <summary>
        /// Keyed by the contact's load-order id (int), not by user id; the same id is stored as the
        /// Tag of the matching tree node.
        /// </summary>
        private Hashtable _htSelectedContact = new Hashtable();  /*存放选择的联系人列表的Hashtable*/
        private Image _imgDel = CloudRealImage.getImage("image//messageControl//del.png");/*右侧的删除按钮*/
        /// <summary>
        /// Kept in step with the keys of _htSelectedContact: added and removed at the same points,
        /// and cleared together.
        /// </summary>
        private List<int> _compareList = new List<int>();                           /*为比较而存在的一个List表，用于判断选择的column是否已加载到已选列表中*/
        private bool _mouseMoveFlag = false;
        private bool _flag = false;
        
        
        private ChatBarInviteLogic inviteLogic = null;
        SendPacketToChatServer chatServer = null;
        /// <summary>
        /// Init creates inviteLogic while chatServer is still null, so this setter is what hands
        /// the server to inviteLogic when it is assigned after construction.
        /// </summary>
        public SendPacketToChatServer ChatServer
        {
            get { return chatServer; }
            set
            {
                chatServer = value;
                if (inviteLogic != null)
                {
                    inviteLogic.ChatServer = chatServer;
                }
            }
        }

        /// <summary>
        /// The chat room id sent with the invitation; it stays 0 when the parameterless constructor
        /// is used.
        /// </summary>
        int barId = 0;
        

        /// <summary>
        /// Leaves htVcards empty and barId at 0, so Load builds no contact checkboxes and the
        /// counter reads "0/0".
        /// </summary>
        public ChatBarInviteForm()
        {
                                   
            InitializeComponent();
            this.Init();
        }
        /// <summary>
        /// ht maps int user ids to display names; it is kept by reference and read in Load, which
        /// makes the checkboxes and the total in the counter.
        /// </summary>
        public ChatBarInviteForm(Hashtable ht, int barid)
        {
            
            InitializeComponent();
            htVcards = ht;
            barId = barid;
            
            this.Init();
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
        /// The designer positions assume a 31-pixel strip at the top of the form; Load subtracts
        /// that strip when it moves the controls into plClient.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatBarInviteForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonok = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.button2 = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupComboBox = new RealComComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.selectAllCheckBox = new RealComCheckBox();
            this.allConShowPanel = new System.Windows.Forms.Panel();
            this.userCountLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(224, 104);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(178, 353);
            this.panel1.TabIndex = 13;
            // 
            // buttonok
            // 
            this.buttonok.BackColor = System.Drawing.Color.Transparent;
            this.buttonok.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("buttonok.BackImg")));
            this.buttonok.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.buttonok.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonok.Location = new System.Drawing.Point(113, 472);
            this.buttonok.Name = "buttonok";
            this.buttonok.Size = new System.Drawing.Size(76, 23);
            this.buttonok.TabIndex = 15;
            this.buttonok.Text = "确定";
            this.buttonok.UseVisualStyleBackColor = false;
            this.buttonok.Click += new System.EventHandler(this.buttonok_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.Transparent;
            this.button2.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("button2.BackImg")));
            this.button2.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.button2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button2.Location = new System.Drawing.Point(224, 472);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 16;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(14, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 17;
            this.label1.Text = "分 组:";
            // 
            // groupComboBox
            // 
            this.groupComboBox.BackColor = System.Drawing.Color.White;
            this.groupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupComboBox.Items = null;
            this.groupComboBox.Location = new System.Drawing.Point(61, 43);
            this.groupComboBox.Name = "groupComboBox";
            this.groupComboBox.SelectIndex = 0;
            this.groupComboBox.SelectItem = null;
            this.groupComboBox.SelectText = null;
            this.groupComboBox.Size = new System.Drawing.Size(127, 22);
            this.groupComboBox.TabIndex = 18;
            this.groupComboBox.Texts = null;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.label2.Location = new System.Drawing.Point(224, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 12);
            this.label2.TabIndex = 19;
            this.label2.Text = "已选中成员数:";
            // 
            // selectAllCheckBox
            // 
            this.selectAllCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.selectAllCheckBox.Checked = false;
            this.selectAllCheckBox.CheckState = default(RealComCheckBox.CheckStates);
            this.selectAllCheckBox.Enabled_ = true;
            this.selectAllCheckBox.IsEllipsisCharacter = false;
            this.selectAllCheckBox.Location = new System.Drawing.Point(19, 76);
            this.selectAllCheckBox.MinimumSize = new System.Drawing.Size(15, 15);
            this.selectAllCheckBox.Name = "selectAllCheckBox";
            this.selectAllCheckBox.Size = new System.Drawing.Size(49, 20);
            this.selectAllCheckBox.TabIndex = 20;
            this.selectAllCheckBox.Texts = "全选";
            this.selectAllCheckBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.selectAllCheckBox_MouseClick);
            this.selectAllCheckBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.selectAllCheckBox_MouseDoubleClick);
            // 
            // allConShowPanel
            // 
            this.allConShowPanel.BackColor = System.Drawing.Color.White;
            this.allConShowPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.allConShowPanel.Location = new System.Drawing.Point(16, 104);
            this.allConShowPanel.Name = "allConShowPanel";
            this.allConShowPanel.Size = new System.Drawing.Size(178, 353);
            this.allConShowPanel.TabIndex = 21;
            // 
            // userCountLabel
            // 
            this.userCountLabel.AutoSize = true;
            this.userCountLabel.BackColor = System.Drawing.Color.Transparent;
            this.userCountLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.userCountLabel.Location = new System.Drawing.Point(315, 82);
            this.userCountLabel.Name = "userCountLabel";
            this.userCountLabel.Size = new System.Drawing.Size(23, 12);
            this.userCountLabel.TabIndex = 22;
            this.userCountLabel.Text = "0/0";
            // 
            // ChatBarInviteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 514);
            this.Controls.Add(this.userCountLabel);
            this.Controls.Add(this.allConShowPanel);
            this.Controls.Add(this.selectAllCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.buttonok);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.MinimumSize = new System.Drawing.Size(420, 500);
            this.Name = "ChatBarInviteForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "选择联系人";
            this.Load += new System.EventHandler(this.ChatBarInviteForm_Load);
            this.Click += new System.EventHandler(this.ChoseUserForm_Click);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.buttonok, 0);
            this.Controls.SetChildIndex(this.button2, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.groupComboBox, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.selectAllCheckBox, 0);
            this.Controls.SetChildIndex(this.allConShowPanel, 0);
            this.Controls.SetChildIndex(this.userCountLabel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void Init()
        {
            this.Name = "ChatBarInviteForm";//窗口的名称
            this.BackColor = Common_s.formBackColor;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            this.IsResize = false;
            this.FormSystemBtnSet = RealComBaseForm.FormSystemBtn.Button_Min_Max_Close;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
            
            plClient = new Panel();
            // plClient fills the form except a 1-pixel edge and the top 31 pixels, so coordinates
            // of controls placed in it start below that strip.
            plClient.Size = new Size(this.Width - 2, this.Height - 32);
            plClient.Location = new Point(1, 31);
            plClient.BackColor = Common_s.PANEL_BACKCOLOR;
            plClient.MouseDown += new MouseEventHandler(plClient_MouseDown);
            Common_s.SetControlDrag(plClient, this);
            
            // These repeat settings made above; the later FormSystemBtnSet value,
            // Button_Min_Close, is the one in effect.
            this.IsResize = false;
            this.FormSystemBtnSet = RealComBaseForm.FormSystemBtn.Button_Min_Close;
            this.SetUnableMaxForm();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.buttonok.Size = Common_s.COMMON_BUTTON_SIZE;
            this.button2.Size = this.buttonok.Size;
            selectedContactTreeView = new ShowSelectContactsTreeView();
            selectedContactTreeView.MouseClick += new MouseEventHandler(selectedContactTreeView_MouseClick);
            selectedContactTreeView.MouseDoubleClick += new MouseEventHandler(selectedContactTreeView_MouseDoubleClick);

            // chatServer is null here in both constructors, because a caller can set ChatServer
            // only after construction.
            inviteLogic = new ChatBarInviteLogic(chatServer);
        }

        void plClient_MouseDown(object sender, MouseEventArgs e)
        {
            plClient.Focus();
        }

        void panel1_Scroll(object sender, ScrollEventArgs e)
        {
            this.panel1.Invalidate();
        }
        
       
        private void ChatBarInviteForm_Load(object sender, EventArgs e)
        {
            // Checkboxes must exist in _htAllContact before InitAllContactsCB can place them, so
            // the two calls stay in this order.
            InitAllContacts(htVcards);
            InitAllContactsCB(this._htAllContact, this.allConShowPanel.Size);
            // The stacked checkboxes can be taller than the panel's 353 pixels, so scrolling is
            // turned on.
            allConShowPanel.AutoScroll = true;
            //调整位置，删除了顶端的标题栏
            panel1.Location = new Point(panel1.Location.X, panel1.Location.Y - 31);
            // Each control moves up 31 pixels because it is re-parented into plClient, which
            // itself starts at y = 31. For example, buttonok goes from y 472 to y 441 inside
            // plClient, which is still y 472 on the form.
            buttonok.Location = new Point(buttonok.Location.X, buttonok.Location.Y - 31);
            button2.Location = new Point(button2.Location.X, button2.Location.Y - 31);
            label1.Location = new Point(label1.Location.X, label1.Location.Y - 31);
            groupComboBox.Location = new Point(groupComboBox.Location.X, groupComboBox.Location.Y - 31);
            label2.Location = new Point(label2.Location.X, label2.Location.Y - 31);
            selectAllCheckBox.Location = new Point(selectAllCheckBox.Location.X, selectAllCheckBox.Location.Y - 31);
            allConShowPanel.Location = new Point(allConShowPanel.Location.X, allConShowPanel.Location.Y - 31);

            //初始化选择列表TreeView
            selectedContactTreeView.Location = new Point(panel1.Location.X + 1, panel1.Location.Y + 1);
            selectedContactTreeView.ItemHeight = 20;
            selectedContactTreeView.Size = new Size(panel1.Width - 2, panel1.Height - 2);
            selectedContactTreeView.ShowPlusMinus = false;
            panel1.Controls.Add(selectedContactTreeView);

            plClient.Controls.Add(this.label1);
            plClient.Controls.Add(this.groupComboBox);
            plClient.Controls.Add(this.selectAllCheckBox);
            plClient.Controls.Add(this.label2);
            plClient.Controls.Add(this.allConShowPanel);
            plClient.Controls.Add(buttonok);
            plClient.Controls.Add(button2);
            // Adding the tree view to plClient moves it out of panel1. Its location was taken from
            // panel1 in plClient coordinates, so it overlays panel1 with a 1-pixel inset. Because
            // it is added before panel1, it sits above panel1 in the z-order.
            plClient.Controls.Add(selectedContactTreeView);
            plClient.Controls.Add(panel1);
            this.Controls.Add(plClient);

            //初始化组COMBOX
            this.groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            string[] groupStr = { "全部联系人" };
            this.groupComboBox.Items = groupStr;
            this.groupComboBox.SelectIndex = 0;
            this.groupComboBox.TabIndex = 1;
            this.groupComboBox.SelectIndexChange += new RealComComboBox.SelectIndexChangeEventHandler(groupComboBox_SelectIndexChange);
            // The counter has the form selected/total; SetSelectedSumLabelText later replaces only
            // the part before the '/', so the text must keep that slash.
            this.userCountLabel.Text = "0/" + htVcards.Count.ToString();
        }

        void groupComboBox_SelectIndexChange(object sender, int index)
        {
            // Switching to index 0 from another index clears the tree, both selection stores and
            // _compareList. Picking index 0 again while it is already current keeps the selection,
            // because currSelectedIndex still equals 0.
            if (index == 0)
            {
                if (currSelectedIndex != index)
                {
                    allConShowPanel.Visible = true;
                    selectedContactTreeView.Nodes.Clear();
                    _htSelectedContact.Clear();
                    _compareList.Clear();
                }
            }

            currSelectedIndex = index;
        }

        private void InitAllContacts(Hashtable table)
        {
            if ((table == null) || (table.Count <= 0))
            {
                return;
            }
            // id counts up in the Hashtable's enumeration order; it is the key used in the
            // selected list and as node Tag, and is separate from userId.
            int id = 0;
            foreach (DictionaryEntry de in table)
            {
                // Unboxes the key as int, so a table with non-int keys throws InvalidCastException
                // here.
                String userId = ((int)de.Key).ToString();//userId;
                String userName = (string)de.Value;
                RealComCheckBox cb = new RealComCheckBox();
                cb.Texts = userName;
                cb.CheckedChanged += new RealComCheckBox.CheckedChangedEventHandler(cb_CheckedChanged);
                SHOWALL_CONTACT_ITEM ShowAllItem = new SHOWALL_CONTACT_ITEM();
                ShowAllItem.id = id;
                ShowAllItem.cb = cb;
                ShowAllItem.name = userName;
                ShowAllItem.userId = userId;
                this._htAllContact.Add(cb, ShowAllItem);
                id++;
            }
        }

        void cb_CheckedChanged(object sender, bool Checked)
        {
            // Unchecking any single contact also clears the select-all box, so that box is never
            // left checked while a contact is unchecked.
            if (!Checked)           /*从true状态到false状态*/
            {
                if (selectAllCheckBox.Checked)
                {
                    selectAllCheckBox.Checked = false;
                }
            }

            if (this._htAllContact.Count <= 0)
            {
                return;
            }

            // Selection is tracked only while the combo box shows index 0 (all contacts); at any
            // other index the checkbox state changes without updating the lists or the counter.
            if (this.groupComboBox.SelectIndex == 0)
            {
                RealComCheckBox cb = (RealComCheckBox)sender;
                if (!this._htAllContact.ContainsKey(cb))
                {
                    return;
                }

                SHOWALL_CONTACT_ITEM ShowAllItem = (SHOWALL_CONTACT_ITEM)_htAllContact[cb];
                if (Checked)        /*加进已选择的列表*/
                {
                    SELECTED_CONTACT_ITEM SelectItem = new SELECTED_CONTACT_ITEM();
                    SelectItem.id = ShowAllItem.id;
                    SelectItem.name = ShowAllItem.name;
                    SelectItem.userId = ShowAllItem.userId;

                    // The table and _compareList take each id at most once, while the tree node
                    // and counter below are updated on every checked event.
                    if (!_htSelectedContact.ContainsKey(ShowAllItem.id))
                    {
                        _htSelectedContact.Add(ShowAllItem.id, SelectItem);
                        _compareList.Add(SelectItem.id);
                    }
                    this.DrawSelectedItem(true, SelectItem);
                    this.selectedSum++;
                }
                else                /*从已选择的列表中减掉*/
                {
                    // The counter drops only when the id was actually in the selected table, so
                    // unchecking an unselected contact leaves the count unchanged.
                    if (_htSelectedContact.Contains(ShowAllItem.id))
                    {
                        SELECTED_CONTACT_ITEM SelectItem = (SELECTED_CONTACT_ITEM)_htSelectedContact[ShowAllItem.id];
                        this.DrawSelectedItem(false, SelectItem);
                        _htSelectedContact.Remove(ShowAllItem.id);
                        _compareList.Remove(ShowAllItem.id);
                        this.selectedSum--;
                    }
                }
                // For example, with a label of "2/10" and selectedSum now 3, the label becomes
                // "3/10".
                this.SetSelectedSumLabelText(selectedSum);
            }	
        }

        /// <summary>
        /// 全选反选功能实现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectAllCheckBox_MouseClick(object sender, MouseEventArgs e)
        {

            if ((_htAllContact == null) || (_htAllContact.Count <= 0))
            {
                return;
            }
            RealComCheckBox cb = (RealComCheckBox)sender;

            // The handler reads the box's new state after the click; when it is now unchecked,
            // every node is removed at once, and the DeleteNode calls made later by
            // cb_CheckedChanged find an empty tree and return.
            if (!cb.Checked)        /*如果为反选,实始化已选中列表*/
            {
                selectedContactTreeView.Nodes.Clear();
            }


            if (groupComboBox.SelectIndex == 0)
            {
                foreach (DictionaryEntry de in this._htAllContact)
                {
                    RealComCheckBox cbValue = (RealComCheckBox)de.Key;

                    // Only boxes whose state differs are set, so each contact fires
                    // cb_CheckedChanged at most once. Already-selected contacts are not added
                    // again and the counter stays correct.
                    if (cbValue.Checked != cb.Checked)
                    {
                        cbValue.Checked = cb.Checked;
                    }

                }
            }
        }


        /// <summary>
        /// Only whether szContainer is empty is checked; the layout does not use its size.
        /// </summary>
        private void InitAllContactsCB(Hashtable ht,Size szContainer)
        {
            if ((ht == null) || (ht.Count <= 0) || (szContainer.IsEmpty))
            {
                return;
            }

            int x = 2;              /*起点x坐标*/
            int y = 2;              /*起点y坐标*/
            ArrayList list = new ArrayList(ht.Keys);
            MySorter ms = new MySorter();
            // Sorting uses MySorter on the checkbox keys, so the display order comes from that
            // comparer, not from the Hashtable's order.
            list.Sort(ms);

            for (int i = 0; i < list.Count; i++)
            {
                RealComCheckBox cbBuddy = (RealComCheckBox)list[i];
                cbBuddy.Location=new Point(x,y);
                // Boxes stack downward with a 2-pixel gap: with 20-pixel boxes they land at y = 2,
                // 24, 46 and so on.
                y += cbBuddy.Height + 2;
                this.allConShowPanel.Controls.Add(cbBuddy);
            }
        }
      
        /// <summary>
        /// 绘制已选列表中的项目
        /// </summary>
        /// <param name="flag">表示是插入还是删除:true插入;false删除</param>
        /// <param name="selectedItem">已选中的联系人项</param>
        private void DrawSelectedItem(bool flag, SELECTED_CONTACT_ITEM selectedItem)
        {
            if (flag)
            {
                TreeNode node = new TreeNode(selectedItem.name);
                // The id is stored as a boxed int; DeleteNode and the tree's click handlers cast
                // Tag back to int when they look it up.
                node.Tag = selectedItem.id;
                selectedContactTreeView.Nodes.Add(node);
            }
            else if (!flag)
            {
                DeleteNode(selectedItem.id);
            }
        }

        /// <summary>
        /// Changing the checkbox fires cb_CheckedChanged, which updates the selected table, tree
        /// and counter, so callers only need to set the state here.
        /// </summary>
        private void SetCheckBoxState(int id, bool isChecked)
        {
            if (_htAllContact.Count <= 0)
            {
                return;
            }
            if (this.groupComboBox.SelectIndex == 0)
            {
                foreach (DictionaryEntry de in this._htAllContact)
                {
                    SHOWALL_CONTACT_ITEM showAllitem = (SHOWALL_CONTACT_ITEM)de.Value;
                    if (showAllitem.id == id)
                    {
                        // showAllitem is a copy of the struct, but cb is a reference to the real
                        // checkbox, so setting Checked through the copy changes the control on
                        // screen.
                        showAllitem.cb.Checked = isChecked;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 返回已选中的Contact列表(key:联系人序号(Type:int),value:SELECTED_CONTACT_ITEM)
        /// </summary>
        /// <returns>已选中的Contact列表</returns>
        public Hashtable GetSelectedContacts()
        {
            // Returns the same Hashtable the form edits, not a snapshot, so later picks or
            // removals show through to the caller.
            return _htSelectedContact;
        }

        /// <summary>
        /// 生成JSON包格式的用户列表
        /// </summary>
        /// <returns>
        /// {"JOINLIST":[{"ID":666661},{"ID":666662},{"ID":666663}]}
        /// </returns>
        public string GetUserList_Json()
        {
            ArrayList userIdList = new ArrayList();
            // Ids are emitted in Hashtable enumeration order, not in the order the user picked
            // them.
            foreach (DictionaryEntry de in _htSelectedContact)
            {
                SELECTED_CONTACT_ITEM item = (SELECTED_CONTACT_ITEM)de.Value;
                userIdList.Add(item.userId.ToString());
            }
            return PacketToJson_Users(userIdList);
        }
        /// <summary>
        /// 用户与服务器端聊天室交互	{"JOINLIST":[{"ID":666661},{"ID":666662},{"ID":666663}]}
        /// </summary>
        /// <param name="userIdList">待封装的用户ID列表</param>
        /// <returns>JSON格式的字符串</returns>
        public static string PacketToJson_Users(ArrayList userIdList)
        {
            // An empty or null list yields String.Empty instead of an object with an empty
            // JOINLIST.
            if ((userIdList == null) || (userIdList.Count <= 0))
            {
                return String.Empty;
            }
            StringBuilder sb = new StringBuilder();
            LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);

            writer.WriteObjectStart();
            writer.WritePropertyName("JOINLIST");
            writer.WriteArrayStart();

            for (int i = 0; i < userIdList.Count; i++)
            {
                writer.WriteObjectStart();
                writer.WritePropertyName("ID");
                // Each element must be a string holding an int; a non-string element throws on the
                // cast, and text that is not a number or is out of int range throws in
                // Convert.ToInt32. For example, "12" and "34" produce
                // {"JOINLIST":[{"ID":12},{"ID":34}]}, with numbers rather than strings.
                string userId = (string)userIdList[i];
                writer.Write(Convert.ToInt32(userId));
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
            writer.WriteObjectEnd();

            string packet = sb.ToString();
            return packet;
        }


        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonok_Click(object sender, EventArgs e)
        {
            StringBuilder nodeName = new StringBuilder("");
            // With nothing selected, the tip dialog is shown and the form stays open, so no empty
            // invitation is sent.
            if (_htSelectedContact.Count < 1)
            {
                RealComExceptionTipForm exceptionForm = new RealComExceptionTipForm("请选择联系人。");
                exceptionForm.ShowDialog();
            }
            else
            {
                if (inviteLogic != null)
                {
                    // The invitation carries the room id from the constructor, the current user's
                    // id and the JSON list of selected user ids; the form closes right after this
                    // call.
                    inviteLogic.SendPacket_InviteUsers(barId, Common_s.CurrUserId, GetUserList_Json());
                }
                this.Close();
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ChoseUserForm_Click(object sender, EventArgs e)
        {
            if (this.contactSearchTextBox != null)
            {
                this.contactSearchTextBox.Focus();
            }

        }
        private int selectedSum = 0;
        private int currSelectedIndex = 0;

        private void SetSelectedSumLabelText(int selectedSum)
        {
            string text = userCountLabel.Text;
            // IndexOf returns -1 when there is no '/', and Substring then throws, so the label
            // must keep the "n/total" format set in Load.
            int index = text.IndexOf('/');
            userCountLabel.Text = selectedSum.ToString() + text.Substring(index, text.Length - index);

        }
        /// <summary>
        /// 双击执行跟点击X相同的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectAllCheckBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A quick second click can arrive as a double-click; routing it through the same
            // handler keeps the contacts in step with the box.
            this.selectAllCheckBox_MouseClick(sender, e);
        }

        private void DeleteNode(int id)
        {
            // Ids start at 0, so the negative check rejects only values that InitAllContacts never
            // assigns.
            if ((id < 0) || (selectedContactTreeView.Nodes.Count <= 0))
            {
                return;
            }
            // Only the first node whose Tag matches is removed, then the loop stops.
            for (int i = 0; i < selectedContactTreeView.Nodes.Count; i++)
            {
                TreeNode node = selectedContactTreeView.Nodes[i];
                if ((int)node.Tag == id)
                {
                    selectedContactTreeView.Nodes.RemoveAt(i);
                    break;
                }
            }
        }


        private void selectedContactTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point location = new Point(e.X, e.Y);
            TreeNode node = selectedContactTreeView.GetNodeAt(location);
            if (node == null)
            {
                return;
            }
            // A double-click on the delete area was already handled by the first click.
            if ((e.Button == MouseButtons.Left) && this.GetDelBtnRect(node.Bounds, selectedContactTreeView.RowWidth).Contains(e.X, e.Y))
            {
                return;
            }
            // The node is removed first; the unchecking that follows calls DeleteNode again
            // through cb_CheckedChanged, which then finds no match and returns.
            DeleteNode((int)node.Tag);
            SetCheckBoxState((int)node.Tag, false);
        }

        private void selectedContactTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a left click inside a row's delete area removes the contact; a click elsewhere
            // on the row does nothing, while a double-click elsewhere on a node removes it.
            if ((e.Button != MouseButtons.Left))
            {
                return;
            }
            Point location = new Point(e.X, e.Y);
            TreeNode node = selectedContactTreeView.GetNodeAt(location);
            if (node == null)
            {
                return;
            }

            if (this.GetDelBtnRect(node.Bounds, selectedContactTreeView.RowWidth).Contains(e.X, e.Y))
            {
                DeleteNode((int)node.Tag);
                SetCheckBoxState((int)node.Tag, false);
            }
        }

        /// <summary>
        /// 得到删除按钮的位置
        /// </summary>
        /// <param name="bounds1">当前treenode的位置</param>
        /// <param name="width">左边控件的长度</param>
        /// <returns>返回删除按钮的那一块矩形区域</returns>
        public Rectangle GetDelBtnRect(Rectangle bounds1, int width)
        {
            Rectangle rt = new Rectangle(0, 0, 0, 0);

            // Only the row's Y and the given width are used: with width 174 and a row at Y 40, the
            // area is the 16 by 16 square at (144, 41).
            rt.X += width - 30;
            rt.Y += bounds1.Y + 1;
            rt.Width = 16;
            rt.Height = 16;
            return rt;
        }

        /// <summary>
        /// 已选择待拉来会话的用户的联系人列表
        /// </summary>
        public struct SELECTED_CONTACT_ITEM
        {
            /// <summary>
            /// Load-order index from InitAllContacts; it is the key in _htSelectedContact and the
            /// Tag of the tree node.
            /// </summary>
            public int id;              
            public string name;
            /// <summary>
            /// String form of the int key from the contact table; it is the value sent as ID in the
            /// JSON list.
            /// </summary>
            public string userId;
        }

        /// <summary>
        /// 全部联系人列表中的项
        /// </summary>
        public struct SHOWALL_CONTACT_ITEM
        {
            public int id;
            /// <summary>
            /// A reference to the contact's checkbox, so copies of this struct still reach the same
            /// control.
            /// </summary>
            public RealComCheckBox cb;
            public string name;
            public string userId;
        }
    }
}
