/*
 * Shows a skinned dialog of checkboxes, two per row inside selectPanel under a select-all box
 * (checkBox1). On confirm it sends one remove-contact packet per chosen unique id through
 * SendPacketToMobileServer. The first constructor takes every vCard keyed by unique id plus a
 * table of int keys to id lists. SortData must fill _alSortVCards before DrawSelectPanel draws one
 * box per list, tagged with its key. The other constructors draw boxes for one contact's phones or
 * one message sender and leave htUniqueId empty. Load ticks everything, any item click clears
 * select-all, and confirm reads either all of htUniqueId or the ticked boxes' tags.
 */
using PelbeRia;
using MelsaRia.VallaZaControl;
using MelsaRia.VallaZaControl.VallaZaCheckBox;
using System;
using System.Collections;
using System.Collections.Generic;


using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VallaZaVcard;
namespace PelveRex
{
    public partial class MergeContactForm : MelsaRia.VallaZaForm.VallaZaBaseForm
    {
        private Hashtable _htvcards;                        //手机端所有联系人的vCard集合
        /// <summary>
        /// Maps an int key to an ArrayList of unique-id strings; entry 0 names the contact drawn
        /// for the group, and confirm removes every id in the list. Only the first constructor
        /// replaces this empty table.
        /// </summary>
        private Hashtable htUniqueId = new Hashtable();
        private SendPacketToMobileServer _sendPacketToMobileServer;
        /// <summary>
        /// Filled by SortData with "FamilyName#UniqueId" strings; DrawSelectPanel only checks that
        /// it is non-empty.
        /// </summary>
        private ArrayList _alSortVCards = new ArrayList();  // 排序好的联系人集合
        /// <summary>
        /// Vertical gap in pixels between checkbox rows; each row holds two boxes, at x 16 and x
        /// 166.
        /// </summary>
        private int _rowDis = 35;
        /// <summary>
        /// Only stored and exposed through IsRequestServer_IfReg; nothing in this form reads it.
        /// </summary>
        private bool _isRequestServer_IfReg = false;

        public bool IsRequestServer_IfReg
        {
            get { return _isRequestServer_IfReg; }
            set { _isRequestServer_IfReg = value; }
        }

        public MergeContactForm(SendPacketToMobileServer sendPacketToMobileServer, Hashtable htVcard, Hashtable htUniqueIdValue)
        {
            _sendPacketToMobileServer = sendPacketToMobileServer;
            htUniqueId = htUniqueIdValue;
            _htvcards = htVcard;
            InitializeComponent();
            if (htUniqueId == null || htUniqueId.Count == 0)//没有重复联系人
            {
                // The designer already placed lbTip in selectPanel. Hiding select-all here makes
                // confirm just close.
                lbTip.Visible = true;
                selectPanel.Controls.Add(lbTip);
                checkBox1.Visible = false;
            }
            else
            {
                // Removing lbTip leaves checkBox1 as panel control 0, so the layout arithmetic
                // starts from it and SetAllCheckBoxChecked, which begins at index 1, skips only
                // the select-all box.
                selectPanel.Controls.Remove(lbTip);
                // Must run first: DrawSelectPanel returns at once while _alSortVCards is empty.
                SortData(_htvcards);
                DrawSelectPanel();
                checkBox1.ForeColor = Color.Blue;
                selectPanel.MouseWheel  += new MouseEventHandler(Panel_MouseWheel);
                selectPanel.Focus();
            }

            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.MINISIZE_CLOSE;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
            
        }

        public MergeContactForm(SendPacketToMobileServer sendPacketToMobileServer, vCard card)
        {
            _sendPacketToMobileServer = sendPacketToMobileServer;

            InitializeComponent();
            // lbTip stays as control 0 here, so the first phone box takes index 1 and lands beside
            // select-all at (166, 13).
            drawSelectPanel(card.FormattedName, card);
            checkBox1.ForeColor = Color.Blue;
            selectPanel.MouseWheel += new MouseEventHandler(Panel_MouseWheel);
            selectPanel.Focus();

            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.MINISIZE_CLOSE;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
        }

        public MergeContactForm(SendPacketToMobileServer sendPacketToMobileServer, SMSMessage msg)
        {
            _sendPacketToMobileServer = sendPacketToMobileServer;

            InitializeComponent();
            string name = msg.FN;
            // A sender name of "未知", the literal text "null" or a blank name falls back to the
            // sender address, so the box shows the address twice.
            if (name.Equals("未知") || name.Equals("null") || string.IsNullOrWhiteSpace(name))
            {
                name = msg.ADR;
            }

            drawSelectPanel(name, msg.ADR);
            checkBox1.ForeColor = Color.Blue;
            selectPanel.MouseWheel += new MouseEventHandler(Panel_MouseWheel);
            selectPanel.Focus();
            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.MINISIZE_CLOSE;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
        }
        private void MergeContactForm_Load(object sender, EventArgs e)
        {
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            label1.ForeColor = Common_s.TIP_TEXTCOLOR;
            label2.ForeColor = Common_s.TIP_TEXTCOLOR;
            this.checkBox1.ForeColor = Common_s.TIP_TEXTCOLOR;

            this.Name =  "MergeContactForm" ; 
         
            // Ticks every item box too, including those from DrawSelectPanel, which never set
            // Checked themselves.
            if (checkBox1.Visible)
            {
                this.checkBox1.Checked = true;
                this.SetAllCheckBoxChecked(true);
            }
            Common_s.SetControlDrag(selectPanel, this);
            Common_s.SetControlDrag(label1, this);
            Common_s.SetControlDrag(label2, this);
            Common_s.SetControlDrag(lbTip, this);
        }

        /// <summary>
        /// 绘制选项(单条记录：名字(uniqueId))
        /// </summary>
        /// <param name="name">姓名</param>
        /// <param name="card">vcard</param>
        public void drawSelectPanel(string name, vCard card)
        {

            //以手机号绘制
            foreach (vCardPhone phone in card.Phones)
            {
                // Set inside the loop, so a card with no phones leaves select-all as it was.
                this.checkBox1.Checked = true;
                VallaZaCheckBox phoneCB = new VallaZaCheckBox();
                phoneCB.Texts = name + "(" + phone.FullNumber + ")";
                // The raw number doubles as the control name; no Tag is set for these boxes.
                phoneCB.Name = phone.FullNumber;
                phoneCB.Size = new System.Drawing.Size(130, 16);
                phoneCB.Checked = true;
                phoneCB.IsEllipsisCharacter = true;
                //添加鼠标单击事件
                phoneCB.MouseClick += (object sender, MouseEventArgs e) => { cb_MouseClick(sender, e); };

                // Same two-column placement as DrawSelectPanel, driven by the index and Y of the
                // last control already in the panel.
                int collectionCount = selectPanel.Controls.Count - 1;
                int y = selectPanel.Controls[collectionCount].Location.Y;


                if (collectionCount % 2 == 0)
                {
                    y = y + _rowDis;
                    phoneCB.Location = new System.Drawing.Point(16, y);
                }

                if (collectionCount % 2 == 1)
                {
                    phoneCB.Location = new System.Drawing.Point(166, y);
                }

                this.selectPanel.Controls.Add(phoneCB);
            }

        }

        /// <summary>
        /// Single-number form of the card overload, used for a message sender; always adds exactly
        /// one ticked box named after the number.
        /// </summary>
        public void drawSelectPanel(string name, string phoneNumber)
        {
            this.checkBox1.Checked = true;
            VallaZaCheckBox phoneCB = new VallaZaCheckBox();
            phoneCB.Texts = name + "(" + phoneNumber + ")";
            phoneCB.Name = phoneNumber;
            phoneCB.Size = new System.Drawing.Size(130, 16);
            phoneCB.Checked = true;
            phoneCB.IsEllipsisCharacter = true;
            //添加鼠标单击事件
            phoneCB.MouseClick += (object sender, MouseEventArgs e) => { cb_MouseClick(sender, e); };

            int collectionCount = selectPanel.Controls.Count - 1;
            int y = selectPanel.Controls[collectionCount].Location.Y;


            if (collectionCount % 2 == 0)
            {
                y = y + _rowDis;
                phoneCB.Location = new System.Drawing.Point(16, y);
            }

            if (collectionCount % 2 == 1)
            {
                phoneCB.Location = new System.Drawing.Point(166, y);
            }

            this.selectPanel.Controls.Add(phoneCB);

        }
        /// <summary>
        /// 绘制选择复选框的面板
        /// </summary>
        public void DrawSelectPanel()
        {
            // Any missing or empty input leaves the panel holding only select-all.
            if (_alSortVCards == null || _alSortVCards.Count <= 0 || _htvcards == null
                || _htvcards.Count <= 0 || htUniqueId == null || htUniqueId.Count <= 0)
            {
                return;
            }
            foreach (DictionaryEntry de in htUniqueId)
            {
                ArrayList list = de.Value as ArrayList;
                if (list == null || list.Count <= 0) continue;
                // Only the first id of each group is drawn; the others in the list are removed
                // along with it on confirm.
                string uniqueId = (string)list[0];
                if (string.IsNullOrWhiteSpace(uniqueId)||!_htvcards.ContainsKey(uniqueId)) continue;

                vCard card = _htvcards[uniqueId] as vCard;
                if (card != null)
                {
                    string phoneNumber = Common.getPhoneNumberFromVcard(card);
                    string name = card.FormattedName;
                    VallaZaCheckBox phoneCB = new VallaZaCheckBox();
                    phoneCB.Texts = name + "(" + phoneNumber + ")";
                    phoneCB.Name = phoneNumber;
 
                    phoneCB.Size = new System.Drawing.Size(130, 16);
                    //添加鼠标双击事件和鼠标单击事件，二者处理内容相同
                    phoneCB.MouseClick += (object sender, MouseEventArgs e) => { cb_MouseClick(sender, e); };
                    // Double clicks clear select-all as well, so fast clicking on an item cannot
                    // leave it ticked.
                    phoneCB.MouseDoubleClick += (object sender, MouseEventArgs e) => { cb_MouseClick(sender, e); };
                    phoneCB.IsEllipsisCharacter = true;
                    // Keys must be boxed ints or this cast throws; confirm uses the tag to find
                    // the group again.
                    phoneCB.Tag = (int)de.Key;

                    // An even index of the last control starts a new row _rowDis lower at x 16,
                    // and an odd one shares its row at x 166. With only checkBox1 at y 13: index 0
                    // gives (16, 48), index 1 gives (166, 48), index 2 gives (16, 83).
                    int collectionCount = selectPanel.Controls.Count - 1;
                    int y = selectPanel.Controls[collectionCount].Location.Y;
                    if (collectionCount % 2 == 0)
                    {
                        y = y + _rowDis;
                        phoneCB.Location = new System.Drawing.Point(16, y);
                    }

                    if (collectionCount % 2 == 1)
                    {
                        phoneCB.Location = new System.Drawing.Point(166, y);
                    }

                    this.selectPanel.Controls.Add(phoneCB);

                }
            }

        }

        /// <summary>
        /// 选择复选框鼠标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_MouseClick(object sender, MouseEventArgs e)
        {
            if (checkBox1 == null) return;
            // Any item click clears select-all so confirm takes the per-box path; nothing re-ticks
            // it when every box ends up ticked.
            if (checkBox1.Checked )
            {
                checkBox1.Checked = false;
            }
        }

        private void checkBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // Copies select-all's current state to every item box.
            SetAllCheckBoxChecked(checkBox1.Checked );
        }

        private void SetAllCheckBoxChecked(bool isChecked)
        {
            // Starts at 1 to skip control 0, which is checkBox1 once lbTip has been removed.
            for (int i = 1; i < selectPanel.Controls.Count; i++)
            {
                if ((selectPanel.Controls[i] as Control) is VallaZaCheckBox)
                {
                    ((selectPanel.Controls[i] as Control) as VallaZaCheckBox).Checked = isChecked;
                }
            }
        }
        /// <summary>
        /// 按首字母给vCard排序
        /// </summary>
        /// <param name="htVCards"></param>
        private void SortData(Hashtable htVCards)
        {
            if (htVCards == null || htVCards.Count <= 0 || _alSortVCards == null)
            {
                return;
            }

            foreach (DictionaryEntry de in htVCards)
            {
                // Throws InvalidCastException if any value is not a vCard.
                vCard card = (vCard)de.Value;
                // Sorting these strings orders by family name first, with the unique id breaking
                // ties.
                string names = card.FamilyName + "#" + card.UniqueId;
                _alSortVCards.Add(names);
            }

            // ArrayList.Sort uses the default comparer, which gives culture-sensitive string
            // order.
            _alSortVCards.Sort();
        }

        /// <summary>
        /// 定义panel的滚动条Scroll事件,现在panel的滚动条默认事件不能刷新
        /// </summary>
        private void Panel_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each wheel event moves 10 units, capped at Maximum because the setter throws on
            // out-of-range values.
            int step = e.Delta > 0 ? -10 : 10;
            selectPanel.VerticalScroll.Value = Math.Max(selectPanel.VerticalScroll.Minimum, Math.Min(selectPanel.VerticalScroll.Value + step, selectPanel.VerticalScroll.Maximum));
            // Forces the panel to repaint at the new scroll position.
            this.selectPanel.Refresh();
            this.selectPanel.Invalidate();
            this.selectPanel.Update();

        }

        private void selectPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Focus lets the panel receive the MouseWheel events handled above.
            selectPanel.Focus();
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();


        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void confirmBtn_Click(object sender, EventArgs e)
        {
            // Hidden select-all means no duplicates were listed, so confirm only closes.
            if (!checkBox1.Visible|| _sendPacketToMobileServer == null)
            {
                this.Close();
                return;
            }
            if (checkBox1.Checked)
            {
                // With select-all ticked, every id of every group is removed, and the individual
                // boxes are not read.
                foreach (DictionaryEntry de in htUniqueId)
                {
                    ArrayList list = de.Value as ArrayList;
                    if (list == null) continue;
                    for (int i = 0; i < list.Count; i++)
                    {
                        string uniqueId = (string)list[i];
                        if (string.IsNullOrWhiteSpace(uniqueId)) continue;
                        _sendPacketToMobileServer.sendRemoveContactPacket(uniqueId);
                    }
                }

                this.Close();
            }
            else
            {
                
                // Per-box path: every ticked item except select-all removes the whole id list of
                // its group.
                for (int i = 0; i < selectPanel.Controls.Count; i++)
                {
                    Control control = selectPanel.Controls[i];
                    if (control is VallaZaCheckBox)
                    {
                        VallaZaCheckBox vallazaCheck = control as VallaZaCheckBox;
                        if (vallazaCheck != checkBox1  && vallazaCheck.Checked)
                        {
                            // The tag is the htUniqueId key set in DrawSelectPanel; keys below 0
                            // or above Count are skipped.
                            if (!(vallazaCheck.Tag is int)) continue;
                            int key = (int)vallazaCheck.Tag;
                            if (key < 0 || key > htUniqueId.Count) continue;
                            ArrayList list = htUniqueId[key] as ArrayList;
                            for (int j = 0; j < list.Count; j++)
                            {
                                string uniqueId = (string)list[j];
                                _sendPacketToMobileServer.sendRemoveContactPacket(uniqueId);
                            }
                        }
                    }

                }

                // The dialog closes whether or not any box was ticked.
                this.Close();
            }
        }
    }
}
