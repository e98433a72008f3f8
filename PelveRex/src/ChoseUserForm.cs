/*
 * Runs the recipient picker for the message-sending window. The constructor takes an address-book
 * table and two optional lists of "number#name" strings. On load, InitAllContacts turns each
 * source into a table that maps a checkbox to its contact, and InitAllContactsCB stacks those
 * checkboxes in three panels that share one spot; the combo box shows one panel at a time. Ticking
 * or unticking a box goes through cb_CheckedChanged, which keeps _htSelectedContact, _compareList
 * and the side tree view in step. Confirming calls SetSendFormReceiverList, which drops numbers
 * the send window already holds, then passes the rest back through setReceiver.
 */
using MelsaRia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VallaZaVcard;
using CSearchLib;
using MelsaRia.VallaZaForm;
using MelsaRia.VallaZaControl.VallaZaCheckBox;

namespace PelveRex
{
    /// <summary>
    /// 选择短信接收人窗口
    /// </summary>
    public partial class ChoseUserForm : VallaZaBaseForm
    {
        /// <summary>
        /// Gives the numbers already chosen and takes the new receiver list on confirm; only the
        /// data constructor sets it.
        /// </summary>
        private SendSMSForm sendform;      // 短信发送主窗口
        /// <summary>
        /// Address-book table from the caller; only its values are read, and each one is cast to
        /// vCard.
        /// </summary>
        Hashtable htVcards = new Hashtable();
        List<S_userInfo> userlist = new List<S_userInfo>();
        public Hashtable ht_select_userlist = new Hashtable();
        private CContactSearch contactSearchTextBox;
        ShowSelectContactsTreeView selectedContactTreeView;
        ArrayList u_list = new ArrayList();

        private Panel plClient = null;
        /// <summary>
        /// Maps each checkbox in the all-contacts view to its SHOWALL_CONTACT_ITEM; the checkbox
        /// itself is the key, so a CheckedChanged sender leads straight to its contact.
        /// </summary>
        private Hashtable _htAllContact = new Hashtable();
        /// <summary>
        /// Same mapping for the SMS-order view, built from UserListBySms.
        /// </summary>
        private Hashtable htAllContactSms = new Hashtable();
        /// <summary>
        /// Same mapping for the call-order view, built from UserListByCallLog.
        /// </summary>
        private Hashtable htAllContactCallLog = new Hashtable();
        /// <summary>
        /// Keeps the SMS items in their incoming order, because enumerating a Hashtable does not
        /// follow insertion order; InitAllContactsCB lays out the SMS panel from this list.
        /// </summary>
        private ArrayList listAllContactSms = new ArrayList();
        private ArrayList listAllContactCallLog = new ArrayList();
        /// <summary>
        /// Current selection keyed by item id. Ids are positions inside one view's table, so ids
        /// from different views can be equal; this is why switching views clears it.
        /// </summary>
        private Hashtable _htSelectedContact = new Hashtable();
        private System.Drawing.Image _imgDel = CloudRealImage.getImage(@"image//messageControl//del.png");
        /// <summary>
        /// Ids in the order they were ticked. It is added to and removed from together with
        /// _htSelectedContact.
        /// </summary>
        private List<int> _compareList = new List<int>();
        private bool _mouseMoveFlag = false;
        private bool _flag = false;
        private Panel plTemp = null;
        /// <summary>
        /// Hidden list panel that Load places over allConShowPanel; only one of the three list
        /// panels is visible at a time.
        /// </summary>
        private Panel plConatctsBySms = new Panel();
        private Panel plConatctsByCallLog = new Panel();

        public ChoseUserForm()
        {
            InitializeComponent();

            this.BackColor = Common_s.formBackColor;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
        }

        //联系人窗口构造函数
        public ChoseUserForm(Hashtable ht, SendSMSForm sendf, ArrayList listSms = null, ArrayList listCallLog = null)
        {
            // Only this constructor creates plClient and the selected-contacts tree view, and
            // ChoseUserForm_Load adds both to the form. The SMS and call lists hold "number#name"
            // strings.
            InitializeComponent();

            this.BackColor = Common_s.formBackColor;

            htVcards = ht;
            sendform = sendf;

            plClient = new System.Windows.Forms.Panel();
            // The panel starts below a 31-pixel title strip and leaves a 1-pixel edge at the left,
            // right and bottom: width minus 2 with x at 1, and height minus 32 with y at 31.
            plClient.Size = new Size(this.Width - 2, this.Height - 32);
            plClient.Location = new Point(1, 31);
            plClient.BackColor = Common_s.PANEL_BACKCOLOR;
            plClient.MouseDown += new MouseEventHandler(plClient_MouseDown);
            Common_s.SetControlDrag(plClient, this);
            plClient.Paint += new PaintEventHandler(plClient_Paint);

            // Stored before Load runs, because InitAllContacts reads them through UserListBySms
            // and UserListByCallLog.
            userListBySms = listSms;
            userListByCallLog = listCallLog;

            plTemp = new Panel();

            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.CLose;

            SetUnableMaxForm();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            this.buttonok.Size = Common_s.COMMON_BUTTON_SIZE;
            this.button2.Size = this.buttonok.Size;

            // Starts empty; SetSendFormReceiverList replaces it with the send window's current
            // list before any duplicate check.
            initUserList = new ArrayList();

            selectedContactTreeView = new ShowSelectContactsTreeView();

            // A left click on a row's delete icon or a double click on a row removes that person
            // from the selection.
            selectedContactTreeView.MouseClick += new MouseEventHandler(selectedContactTreeView_MouseClick);
            selectedContactTreeView.MouseDoubleClick += new MouseEventHandler(selectedContactTreeView_MouseDoubleClick);
        }

        private void plClient_Paint(object sender, PaintEventArgs e)
        {
            Graphics gra = e.Graphics;
            Pen pen = new Pen(new SolidBrush(Common_s.formBackColor));
            Rectangle rec = new Rectangle(this.panel1.Location.X - 1, this.groupComboBox.Location.Y - 1,
                                          this.panel1.Width + 2, this.panel1.Height + 2);
        }

        /// <summary>
        /// Any press on the panel's background moves focus to the panel itself.
        /// </summary>
        private void plClient_MouseDown(object sender, MouseEventArgs e)
        {
            plClient.Focus();
        }

        private void ChoseUserForm_Load(object sender, EventArgs e)
        {
            // Order matters here: InitAllContacts fills the three checkbox tables and item lists,
            // and InitAllContactsCB only places the boxes those tables already hold.
            this.initView();
            this.InitAllContacts(htVcards);
            InitAllContactsCB(_htAllContact, this.allConShowPanel.Size);

            this.allConShowPanel.AutoScroll = true;
            // The designer laid out these controls in form coordinates, but they are moved into
            // plClient, which starts 31 pixels down. Moving each one up 31 keeps it in the same
            // spot on screen: panel1 at (224,104) becomes (224,73) inside plClient, and that is
            // 104 on the form again.
            this.panel1.Location = new Point(this.panel1.Location.X, this.panel1.Location.Y - 31);
            this.buttonok.Location = new Point(this.buttonok.Location.X, this.buttonok.Location.Y - 31);
            this.button2.Location = new Point(this.button2.Location.X, this.button2.Location.Y - 31);
            this.label1.Location = new Point(this.label1.Location.X, this.label1.Location.Y - 31);
            this.groupComboBox.Location = new Point(this.groupComboBox.Location.X, this.groupComboBox.Location.Y - 31);
            this.label2.Location = new Point(this.label2.Location.X, this.label2.Location.Y - 31);
            this.selectAllCheckBox.Location = new Point(this.selectAllCheckBox.Location.X, this.selectAllCheckBox.Location.Y - 31);
            this.allConShowPanel.Location = new Point(this.allConShowPanel.Location.X, this.allConShowPanel.Location.Y - 31);


            // The tree view is set 1 pixel inside panel1 and 2 pixels smaller, so panel1's single
            // border frames it once both sit in plClient.
            selectedContactTreeView.Location = new Point(this.panel1.Location.X + 1, this.panel1.Location.Y + 1);
            selectedContactTreeView.ItemHeight = 20;
            selectedContactTreeView.Size = new Size(this.panel1.Width - 2, this.panel1.Height - 2);
            selectedContactTreeView.ShowPlusMinus = false;

            // The SMS and call panels copy allConShowPanel's bounds and look, so switching views
            // swaps panels in the same place.
            plConatctsBySms.Location = allConShowPanel.Location;
            plConatctsBySms.Size = allConShowPanel.Size;
            plConatctsBySms.BackColor = allConShowPanel.BackColor;
            plConatctsBySms.Visible = false;
            plConatctsBySms.BorderStyle = BorderStyle.FixedSingle;
            plConatctsBySms.AutoScroll = true;

            plConatctsByCallLog.Location = allConShowPanel.Location;
            plConatctsByCallLog.Size = allConShowPanel.Size;
            plConatctsByCallLog.BackColor = allConShowPanel.BackColor;
            plConatctsByCallLog.Visible = false;
            plConatctsByCallLog.BorderStyle = BorderStyle.FixedSingle;
            plConatctsByCallLog.AutoScroll = true;

            // A control has only one parent, so the later Add to plClient moves the tree view out
            // of panel1. Its location, already worked out in plClient coordinates, then puts it
            // over panel1's inside.
            panel1.Controls.Add(selectedContactTreeView);
            plClient.Controls.Add(this.label1);
            plClient.Controls.Add(this.groupComboBox);
            plClient.Controls.Add(this.selectAllCheckBox);
            plClient.Controls.Add(this.label2);
            plClient.Controls.Add(this.allConShowPanel);
            plClient.Controls.Add(this.buttonok);
            plClient.Controls.Add(this.button2);
            plClient.Controls.Add(this.plConatctsBySms);
            plClient.Controls.Add(this.plConatctsByCallLog);

            plClient.Controls.Add(this.selectedContactTreeView);
        
            // panel1 is added after the tree view, so it lies behind the tree view in z-order and
            // shows as the border around it.
            plClient.Controls.Add(this.panel1);


            this.Controls.Add(plClient);

            groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Item order fixes the view index used everywhere: 0 all contacts, 1 SMS order, 2 call
            // order.
            string[] items = { "全部联系人", "按短信联系顺序", "按通话联系顺序" };
            this.groupComboBox.Items = items;
            this.groupComboBox.SelectIndex = 0;
            this.groupComboBox.TabIndex = 1;

            // The handler is attached after the first index is set; currSelectedIndex starts at 0
            // to match.
            this.groupComboBox.SelectIndexChange += new MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox.SelectIndexChangeEventHandler(this.groupComboBox_SelectIndexChange);
        }


        /// <summary>
        /// Index of the view last shown; picking the same index again changes nothing.
        /// </summary>
        private int currSelectedIndex = 0;
        private bool blFlag = true;
        /// <summary>
        /// comboBox选择值改变事件方法
        /// </summary>
        private void groupComboBox_SelectIndexChange(object sender, int index)
        {
            // Each branch shows its own panel, hides the other two, unticks every box in those two
            // views, then empties the side list and the selection. Example: going from 0 to 1
            // unticks the all-contacts and call boxes, so only SMS-view boxes can stay ticked. The
            // boxes of the view being shown were unticked when it was last left.
            if (index == 0)
            {
                if (currSelectedIndex != index)
                {
                    allConShowPanel.Visible = true;
                    plConatctsBySms.Visible = false;
                    plConatctsByCallLog.Visible = false;
                    selectedContactTreeView.Nodes.Clear();
                    // cb_CheckedChanged looks a sender up only in the current view's table, so the
                    // selection tables are cleared directly below rather than through these
                    // untickings.
                    foreach (DictionaryEntry item in htAllContactSms)
                    {
                        VallaZaCheckBox tempCheck = (VallaZaCheckBox)item.Key;
                        if (tempCheck.Checked)
                        {
                            tempCheck.Checked = false;
                        }
                    }

                    foreach (DictionaryEntry item in htAllContactCallLog)
                    {
                        VallaZaCheckBox tempCheck = (VallaZaCheckBox)item.Key;
                        if (tempCheck.Checked)
                        {
                            tempCheck.Checked = false;
                        }
                    }
                    _htSelectedContact.Clear();
                    _compareList.Clear();
                }
            }
            else if (index == 1)
            {
                if (currSelectedIndex != index)
                {
                    allConShowPanel.Visible = false;
                    plConatctsBySms.Visible = true;
                    plConatctsByCallLog.Visible = false;
                    selectedContactTreeView.Nodes.Clear();
                    foreach (DictionaryEntry item in _htAllContact)
                    {
                        VallaZaCheckBox tempCheck = (VallaZaCheckBox)item.Key;
                        if (tempCheck.Checked)
                        {
                            tempCheck.Checked = false;
                        }
                    }

                    foreach (DictionaryEntry item in htAllContactCallLog)
                    {
                        VallaZaCheckBox tempCheck = (VallaZaCheckBox)item.Key;
                        if (tempCheck.Checked)
                        {
                            tempCheck.Checked = false;
                        }
                    }
                    _htSelectedContact.Clear();
                    _compareList.Clear();
                }
            }
            else if (index == 2)
            {
                if (currSelectedIndex != index)
                {
                    allConShowPanel.Visible = false;
                    plConatctsBySms.Visible = false;
                    plConatctsByCallLog.Visible = true;
                    selectedContactTreeView.Nodes.Clear();
                    foreach (DictionaryEntry item in _htAllContact)
                    {
                        VallaZaCheckBox tempCheck = (VallaZaCheckBox)item.Key;
                        if (tempCheck.Checked)
                        {
                            tempCheck.Checked = false;
                        }
                    }

                    foreach (DictionaryEntry item in htAllContactSms)
                    {
                        VallaZaCheckBox tempCheck = (VallaZaCheckBox)item.Key;
                        if (tempCheck.Checked)
                        {
                            tempCheck.Checked = false;
                        }
                    }
                    _htSelectedContact.Clear();
                    _compareList.Clear();
                }
            }
            currSelectedIndex = index;
        }

        private void InitAllContacts(Hashtable table)
        {
            // With no address book nothing is built, not even the SMS and call tables.
            if (table == null || table.Count <= 0)
                return;
            // Ids count from 0 in the Hashtable's enumeration order, which is also the key
            // SetCheckBoxState searches by.
            int i = 0;

            foreach (DictionaryEntry de in table)
            {
                vCard tempVcard = (vCard)de.Value;
                VallaZaCheckBox tempCheckBox = new VallaZaCheckBox();
                tempCheckBox.CheckedChanged += new VallaZaCheckBox.CheckedChangedEventHandler(this.cb_CheckedChanged);

                SHOWALL_CONTACT_ITEM item = new SHOWALL_CONTACT_ITEM();
                item.id = i;
                item.vConInfo = tempVcard;
                item.cb = tempCheckBox;
                item.name = tempVcard.FormattedName;
                item.phoneNum = Common_s.GetNumFromVCard(tempVcard);
                _htAllContact.Add(tempCheckBox, item);
                tempCheckBox.Texts = tempVcard.FormattedName;
                i++;
            }

            // Each entry is split at its first '#': "1001#Tom" has '#' at 4, so the number is
            // "1001" and the name is the 3 characters after it, "Tom". An entry without '#' makes
            // IndexOf return -1, and Substring then throws.
            if (UserListBySms != null && UserListBySms.Count > 0)//按沟通顺序显示的 
            {
                for (int m = 0; m < UserListBySms.Count; m++)
                {
                    string temp = (string)UserListBySms[m];
                    int index = temp.IndexOf("#");
                    string numTemp = temp.Substring(0, index);
                    string nameTemp = temp.Substring(index + 1, temp.Length - index - 1);

                    VallaZaCheckBox tempCheckBox = new VallaZaCheckBox();
                    tempCheckBox.Texts = nameTemp;
                    tempCheckBox.CheckedChanged += new VallaZaCheckBox.CheckedChangedEventHandler(this.cb_CheckedChanged);

                    SHOWALL_CONTACT_ITEM item = new SHOWALL_CONTACT_ITEM();
                    // The id is the entry's position in the incoming list, so the first SMS entry
                    // and the first address-book contact both have id 0.
                    item.id = m;
                    item.cb = tempCheckBox;
                    item.name = nameTemp;
                    item.phoneNum = numTemp;
                    // These items carry no vCard, so SetSendFormReceiverList falls back to their
                    // stored phoneNum.
                    htAllContactSms.Add(tempCheckBox, item);
                    listAllContactSms.Add(item);
                }
            }

            if (UserListByCallLog != null && UserListByCallLog.Count > 0)//按沟通顺序显示的 
            {
                for (int m = 0; m < UserListByCallLog.Count; m++)
                {
                    string temp = (string)UserListByCallLog[m];
                    int index = temp.IndexOf("#");
                    string numTemp = temp.Substring(0, index);
                    string nameTemp = temp.Substring(index + 1, temp.Length - index - 1);

                    VallaZaCheckBox tempCheckBox = new VallaZaCheckBox();
                    tempCheckBox.Texts = nameTemp;
                    tempCheckBox.CheckedChanged += new VallaZaCheckBox.CheckedChangedEventHandler(this.cb_CheckedChanged);

                    SHOWALL_CONTACT_ITEM item = new SHOWALL_CONTACT_ITEM();
                    item.id = m;
                    item.cb = tempCheckBox;
                    item.name = nameTemp;
                    item.phoneNum = numTemp;
                    htAllContactCallLog.Add(tempCheckBox, item);
                    listAllContactCallLog.Add(item);
                }
            }
        }

        private void cb_CheckedChanged(object sender, bool Checked)
        {
            // Unticking any single box also unticks select-all, so it never shows as ticked while
            // some box is clear.
            if (!Checked)
            {
                if (selectAllCheckBox.Checked)
                {
                    selectAllCheckBox.Checked = false;
                }
            }

            // An empty address book ends handling here in every view, so SMS or call boxes change
            // no selection then.
            if (_htAllContact.Count <= 0)
            {
                return;
            }

            // The sender is looked up only in the current view's table; a box from a hidden view
            // returns at the ContainsKey check.
            if (this.groupComboBox.SelectIndex == 0)
            {
                VallaZaCheckBox obj = (VallaZaCheckBox)sender;
                if (!_htAllContact.ContainsKey(obj))
                    return;
                SHOWALL_CONTACT_ITEM item = (SHOWALL_CONTACT_ITEM)_htAllContact[obj];

                if (Checked)
                {
                    SELECTED_CONTACT_ITEM selectedItem = new SELECTED_CONTACT_ITEM();
                    selectedItem.id = item.id;
                    selectedItem.vConInfo = item.vConInfo;
                    selectedItem.name = item.name;
                    selectedItem.phoneNum = item.phoneNum;
                    // An id already selected is not added again to the table or to _compareList.
                    if (!_htSelectedContact.ContainsKey(item.id))
                    {
                        _htSelectedContact.Add(item.id, selectedItem);
                        _compareList.Add(selectedItem.id);
                    }
                    DrawSelectedItem(true, selectedItem);
                }
                else
                {
                    // Unticking an id that is not selected does nothing; otherwise the tree node
                    // goes first, then both selection entries.
                    if (_htSelectedContact.Contains(item.id))
                    {
                        SELECTED_CONTACT_ITEM selectedItem = (SELECTED_CONTACT_ITEM)_htSelectedContact[item.id];
                        DrawSelectedItem(false, selectedItem);
                        _htSelectedContact.Remove(item.id);
                        _compareList.Remove(item.id);
                    }
                }
            }
            else if (this.groupComboBox.SelectIndex == 1)
            {
                VallaZaCheckBox obj = (VallaZaCheckBox)sender;
                if (!htAllContactSms.ContainsKey(obj))
                    return;
                SHOWALL_CONTACT_ITEM item = (SHOWALL_CONTACT_ITEM)htAllContactSms[obj];

                if (Checked)
                {
                    SELECTED_CONTACT_ITEM selectedItem = new SELECTED_CONTACT_ITEM();
                    selectedItem.id = item.id;
                    selectedItem.vConInfo = item.vConInfo;
                    selectedItem.phoneNum = item.phoneNum;
                    selectedItem.name = item.name;
                    if (!_htSelectedContact.ContainsKey(item.id))
                    {
                        _htSelectedContact.Add(item.id, selectedItem);
                        _compareList.Add(selectedItem.id);
                    }
                    DrawSelectedItem(true, selectedItem);
                }
                else
                {
                    if (_htSelectedContact.Contains(item.id))
                    {
                        SELECTED_CONTACT_ITEM selectedItem = (SELECTED_CONTACT_ITEM)_htSelectedContact[item.id];
                        DrawSelectedItem(false, selectedItem);
                        _htSelectedContact.Remove(item.id);
                        _compareList.Remove(item.id);
                    }
                }
            }
            else if (this.groupComboBox.SelectIndex == 2)
            {
                VallaZaCheckBox obj = (VallaZaCheckBox)sender;
                if (!htAllContactCallLog.ContainsKey(obj))
                    return;
                SHOWALL_CONTACT_ITEM item = (SHOWALL_CONTACT_ITEM)htAllContactCallLog[obj];

                if (Checked)
                {
                    SELECTED_CONTACT_ITEM selectedItem = new SELECTED_CONTACT_ITEM();
                    selectedItem.id = item.id;
                    selectedItem.vConInfo = item.vConInfo;
                    selectedItem.phoneNum = item.phoneNum;
                    selectedItem.name = item.name;
                    if (!_htSelectedContact.ContainsKey(item.id))
                    {
                        _htSelectedContact.Add(item.id, selectedItem);
                        _compareList.Add(selectedItem.id);
                    }
                    DrawSelectedItem(true, selectedItem);
                }
                else
                {
                    if (_htSelectedContact.Contains(item.id))
                    {
                        SELECTED_CONTACT_ITEM selectedItem = (SELECTED_CONTACT_ITEM)_htSelectedContact[item.id];
                        DrawSelectedItem(false, selectedItem);
                        _htSelectedContact.Remove(item.id);
                        _compareList.Remove(item.id);
                    }
                }
            }
        }

        private void selectAllCheckBox_MouseClick(object sender, MouseEventArgs e)
        {
            // Nothing happens while the address book is empty, in any view.
            if (_htAllContact == null || _htAllContact.Count <= 0)
                return;

            VallaZaCheckBox selectAllCheckBox = (VallaZaCheckBox)sender;
            // Select-all just cleared, so the side list is emptied at once instead of node by
            // node.
            if (!selectAllCheckBox.Checked)
            {
                selectedContactTreeView.Nodes.Clear();
            }
            if (this.groupComboBox.SelectIndex == 0)
            {
                foreach (DictionaryEntry de in _htAllContact)
                {
                    VallaZaCheckBox cb = (VallaZaCheckBox)de.Key;
                    // Only boxes whose state differs from select-all are set; boxes that already
                    // match are left alone.
                    if (cb.Checked != selectAllCheckBox.Checked)
                    {
                        cb.Checked = selectAllCheckBox.Checked;
                    }
                }
               
            }
            else if (this.groupComboBox.SelectIndex == 1)
            {
                foreach (DictionaryEntry de in htAllContactSms)
                {
                    VallaZaCheckBox cb = (VallaZaCheckBox)de.Key;
                    if (cb.Checked != selectAllCheckBox.Checked)
                    {
                        cb.Checked = selectAllCheckBox.Checked;
                    }
                }
            }
            else if (this.groupComboBox.SelectIndex == 2)
            {
                foreach (DictionaryEntry de in htAllContactCallLog)
                {
                    VallaZaCheckBox cb = (VallaZaCheckBox)de.Key;
                    if (cb.Checked != selectAllCheckBox.Checked)
                    {
                        cb.Checked = selectAllCheckBox.Checked;
                    }
                }
            }
        }

        private void InitAllContactsCB(Hashtable ht, Size szContainer)
        {
            // Returning here also leaves the SMS and call panels empty, since they are filled
            // further down.
            if (ht == null || ht.Count <= 0 || szContainer.IsEmpty)
            {
                return;
            }

            int left = 2;
            int top = 2;

            ArrayList all = new ArrayList(ht.Keys);
            // The all-contacts boxes are ordered with MySorter; the SMS and call panels keep their
            // incoming order from the item lists.
            all.Sort(new MySorter());
            for (int i = 0; i < all.Count; i++)
            {
                VallaZaCheckBox cb = (VallaZaCheckBox)all[i];
                // Boxes are stacked in one column 2 pixels apart: with 20-pixel boxes the tops are
                // 2, 24, 46, and the panel's AutoScroll covers any overflow.
                cb.Location = new Point(left, top);
                top = top + cb.Height + 2;
                this.allConShowPanel.Controls.Add(cb);
            }

            left = 2;
            top = 2;

            for (int i = 0; i < listAllContactSms.Count; i++)
            {
                VallaZaCheckBox cb = ((SHOWALL_CONTACT_ITEM)listAllContactSms[i]).cb;
                cb.Location = new Point(left, top);
                top = top + cb.Height + 2;
                this.plConatctsBySms.Controls.Add(cb);
            }

            left = 2;
            top = 2;

            for (int i = 0; i < listAllContactCallLog.Count; i++)
            {
                VallaZaCheckBox cb = ((SHOWALL_CONTACT_ITEM)listAllContactCallLog[i]).cb;
                cb.Location = new Point(left, top);
                top = top + cb.Height + 2;
                this.plConatctsByCallLog.Controls.Add(cb);
            }
        }

        private void DrawSelectedItem(bool flag, SELECTED_CONTACT_ITEM selectedItem)
        {
            if (flag)
            {
                TreeNode node = new TreeNode(selectedItem.name);
                // The id in Tag is how DeleteNode and the tree view's mouse handlers find the row
                // again.
                node.Tag = selectedItem.id;
                selectedContactTreeView.Nodes.Add(node);
            }
            else if (!flag)
            {
                DeleteNode(selectedItem.id);
            }
        }

        /// <summary>
        /// Searches only the current view's table for the first item with this id. An empty address
        /// book or an id not found leaves every box as it is.
        /// </summary>
        private void SetCheckBoxState(int id, bool isChecked)
        {
            if (_htAllContact.Count <= 0)
            {
                return;
            }
            
            if (this.groupComboBox.SelectIndex == 0)
            {
                foreach (DictionaryEntry de in _htAllContact)
                {
                    SHOWALL_CONTACT_ITEM item = (SHOWALL_CONTACT_ITEM)de.Value;
                    if (item.id == id)
                    {
                        // The struct is a copy, but cb is a reference, so this sets the real
                        // checkbox on screen.
                        item.cb.Checked = isChecked;
                        break;
                    }
                }
            }
            else if (this.groupComboBox.SelectIndex == 1)
            {
                foreach (DictionaryEntry de in htAllContactSms)
                {
                    SHOWALL_CONTACT_ITEM item = (SHOWALL_CONTACT_ITEM)de.Value;
                    if (item.id == id)
                    {
                        item.cb.Checked = isChecked;
                        break;
                    }
                }
            }
            else if (this.groupComboBox.SelectIndex == 2)
            {
                foreach (DictionaryEntry de in htAllContactCallLog)
                {
                    SHOWALL_CONTACT_ITEM item = (SHOWALL_CONTACT_ITEM)de.Value;
                    if (item.id == id)
                    {
                        item.cb.Checked = isChecked;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// One selected person; vConInfo is null for SMS and call entries, which changes how
        /// SetSendFormReceiverList reads the number.
        /// </summary>
        public struct SELECTED_CONTACT_ITEM
        {
            public int id;
            public vCard vConInfo;
            public string phoneNum;
            public string name;
        }

        /// <summary>
        /// One listed person and its checkbox; vConInfo is set only for address-book entries.
        /// </summary>
        public struct SHOWALL_CONTACT_ITEM
        {
            public int id;
            public vCard vConInfo;
            public VallaZaCheckBox cb;
            public string phoneNum;
            public string name;
        }

        public Hashtable GetSelectedContacts()
        {
            // Returns the live table, not a copy, so later ticks and unticks show through it.
            return _htSelectedContact;
        }

        /// <summary>
        /// 设置短信发送主窗口的接收人列表！
        /// </summary>
        public void SetSendFormReceiverList()
        {
            // A selected address-book contact adds every phone with more than 3 characters that
            // the send window lacks; one without a vCard adds its single stored number. Example: a
            // vCard with "10" and "13900" gives one entry, "13900", if that number is not already
            // listed.
            ArrayList receiveList = new ArrayList();
            ArrayList initRe = new ArrayList();
            // 接收短信的联系人
            initUserList = sendform.SetSelectedUserList();

            foreach (DictionaryEntry de in _htSelectedContact)
            {
                SELECTED_CONTACT_ITEM item = (SELECTED_CONTACT_ITEM)de.Value;
                if (item.vConInfo != null)
                {
                    foreach (vCardPhone phone in item.vConInfo.Phones)
                    {
                        if (!string.IsNullOrWhiteSpace(phone.FullNumber) && phone.FullNumber.Length > 3
                            && !IsRepeatUser(phone.FullNumber))
                        {
                            S_userInfo tempVcardInfo = new S_userInfo();
                            tempVcardInfo.id = item.id;
                            tempVcardInfo.isselected = true;
                            // Address-book entries use the vCard's FamilyName as the name, not the
                            // FormattedName shown on the checkbox.
                            tempVcardInfo.name = item.vConInfo.FamilyName;
                            tempVcardInfo.uid = item.vConInfo.UniqueId;
                            tempVcardInfo.number = phone.FullNumber;
                            receiveList.Add(tempVcardInfo);
                        }
                    }
                }
                else
                {
                    if (!IsRepeatUser(item.phoneNum))
                    {
                        S_userInfo info = new S_userInfo();
                        info.id = item.id;
                        info.isselected = true;
                        info.name = item.name;
                        info.number = item.phoneNum;
                        receiveList.Add(info);
                    }
                }
            }

            // Replaces the send window's list with only the new numbers; buttonok_Click then
            // passes it to setReceiver.
            sendform.Recevierlist = receiveList;
        }

        /// <summary>
        /// 初始化联系人窗口数据
        /// </summary>
        private void initView()
        {
            getUserList();
        }

        /// <summary>
        /// 获取联系人集合构造S_userInfo集合
        /// </summary>
        private void getUserList()
        {
            // Builds userlist from the address book: the name is DisplayName, or FamilyName when
            // that is empty, and the number comes from the first phone typed Cell or Other.
            foreach (DictionaryEntry d in htVcards)
            {
                vCard vc = d.Value as vCard;
                S_userInfo tempVcardInfo = new S_userInfo();
                tempVcardInfo.uid = vc.UniqueId;
                if (vc.DisplayName != null && vc.DisplayName != "")
                {
                    tempVcardInfo.name = vc.DisplayName;
                }
                else if (vc.FamilyName != null && vc.FamilyName != "")
                {
                    tempVcardInfo.name = vc.FamilyName;
                }
                string numstr = "";
                foreach (vCardPhone phone in vc.Phones)
                {
                    // Whichever of Cell or Other comes first in Phones wins; a Cell phone listed
                    // after an Other one is not used.
                    if (phone.PhoneType == vCardPhoneTypes.Cell)
                    {
                        numstr = phone.FullNumber;
                        break;
                    }
                    if (phone.PhoneType == vCardPhoneTypes.Other)
                    {
                        numstr = phone.FullNumber;
                        break;
                    }
                }
                // A contact with neither phone type is left out of userlist.
                if (numstr.Length > 0)
                {
                    tempVcardInfo.number = numstr;
                    userlist.Add(tempVcardInfo);
                }
            }
        }

        #region User with return selections
        /// <summary>
        /// 名称3位 国家地区号及号码
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        private string getSelectionStr(S_userInfo temp)
        {
            // Cuts the name to 3 characters plus ".." and adds the number: "Alexander" with "1001"
            // gives "Ale.. 1001". A name of 3 characters or fewer stays whole.
            string selectionStr = "";
            selectionStr = temp.name;
            if (selectionStr.Length > 3)
            {
                selectionStr = selectionStr.Substring(0, 3) + "..";
            }
            selectionStr = selectionStr + " " + temp.number;
            return selectionStr;
        }

        private ArrayList initUserList = null;
        public ArrayList InitUserList
        {
            get
            {
                return initUserList; 
            }
            set
            {
                initUserList = value;
            }
        }

        private ArrayList userListBySms = null;
        public ArrayList UserListBySms
        {
            get
            {
                return userListBySms;
            }
            set
            {
                userListBySms = value;
            }
        }

        private ArrayList userListByCallLog = null;
        public ArrayList UserListByCallLog
        {
            get
            {
                return userListByCallLog;
            }
            set
            {
                userListByCallLog = value;
            }
        }
        #endregion

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        private void buttonok_Click(object sender, EventArgs e)
        {
            StringBuilder resulUser = new StringBuilder();
            // With nothing selected, the send window's receivers are left as they were and the
            // dialog just closes.
            if (_htSelectedContact.Count < 1)
            {
                this.Close();
                return;
            }
            else
            {
                this.SetSendFormReceiverList();
                sendform.setReceiver(sendform.Recevierlist);
                this.Close();
            }
           
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ChoseUserForm_Click(object sender, EventArgs e)
        {
            if (contactSearchTextBox != null)
            {
                contactSearchTextBox.Focus();
            }
        }

        /// <summary>
        /// 判断短信发送主窗体的联系人列表中是否已有该用户
        /// </summary>
        private bool IsRepeatUser(string phoneNum)
        {
            // A blank number, or a missing send-window list, counts as a repeat, so that number is
            // never added. Otherwise it is an exact string match against the list's entries.
            if (string.IsNullOrWhiteSpace(phoneNum) || initUserList == null)
            {
                return true;
            }
            for (int i = 0; i < initUserList.Count; i++)
            {
                string temp = (string)initUserList[i];
                if (temp == phoneNum)
                {
                    return true;
                }
            }
            return false;
        }

        private void selectAllCheckBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A fast second click arrives as a double click, so it is handled like a click to keep
            // select-all and the boxes in step.
            selectAllCheckBox_MouseClick(sender, e);
        }

        private void DeleteNode(int id)
        {
            // Ignores negative ids and an empty list; otherwise it removes the first row whose Tag
            // equals the id, and nothing if none does.
            if (id < 0 || selectedContactTreeView.Nodes.Count <= 0)
            {
                return;
            }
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
            Point point = new Point(e.X, e.Y);
            TreeNode selectedNode = selectedContactTreeView.GetNodeAt(point);
            if (selectedNode == null)
            {
                return;
            }
            // A double-click on the delete icon was already handled by the first click.
            if ((e.Button == MouseButtons.Left) && GetDelBtnRect(selectedNode.Bounds, selectedContactTreeView.RowWidth).Contains(e.X, e.Y))
            {
                return;
            }
            // The row is removed first, then the matching box in the current view is unticked; if
            // the untick leads back to DeleteNode, that call finds no row and does nothing.
            DeleteNode((int)selectedNode.Tag);
            SetCheckBoxState((int)selectedNode.Tag, false);
        }

        private void selectedContactTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a left click inside the delete icon's square removes a row; other clicks on a
            // row do nothing.
            if (e.Button != MouseButtons.Left)
                return;
            Point point = new Point(e.X, e.Y);
            TreeNode selectedNode = selectedContactTreeView.GetNodeAt(point);
            if (selectedNode == null)
            {
                return;
            }
            Rectangle rt = GetDelBtnRect(selectedNode.Bounds, selectedContactTreeView.RowWidth);
            if (rt.Contains(e.X, e.Y))
            {
                DeleteNode((int)selectedNode.Tag);
                SetCheckBoxState((int)selectedNode.Tag, false);
            }
        }
        /// <summary>
        /// Places the 16x16 delete icon 30 pixels in from the right edge of the row width and 1
        /// pixel below the row's top: width 176 with a row at Y 40 gives (146,41,16,16). Only the
        /// row's Y is taken from its bounds.
        /// </summary>
        public Rectangle GetDelBtnRect(Rectangle bounds1, int width)
        {
            Rectangle rt = new Rectangle(0, 0, 0, 0);
            rt.X += width - 30;
            rt.Y += bounds1.Y + 1;
            rt.Width = 16;
            rt.Height = 16;
            return rt;
        }
    }
}
