/*
 * Shows a contact picker that lists the main form's contacts under letter headers and lets the
 * user pick one by search, by double-click, from the context menu or with the OK button. The
 * constructor sets up the skin, a header panel, the search bar and the tree, then fills the tree
 * from the main form's first-letter list through drawContacts. Every pick path copies the chosen
 * card with cloneVCard and looks up the photo on the main form. It then raises
 * SelectContactEventHandler with the card, chat state and photo, and closes the form. Tree nodes
 * hold the chat state read from the main form's phone-to-state table when the tree was drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using VallaZaVcard;
using CSearchLib;
using MelsaRia;
using MelsaRia.VallaZaForm;
using PelveRex.userControl;
using MelsaRia.VallaZaControl.VallaZaContextMenu;
using PelbeRia;

namespace PelveRex {
    public partial class SelectSingleContactForm : VallaZaBaseForm {

        #region 嵌入消息
        public event selectContactEventDelegate SelectContactEventHandler;

        /// <summary>
        /// Raised once per pick, just before the form closes. isNeedRegetVCard is true only when
        /// the pick came from the search bar; double-click, the context menu and OK pass false.
        /// </summary>
        public delegate void selectContactEventDelegate(vCard card, ContactChatObj cco, Image imgHead, bool isNeedRegetVCard = false);

        private delegate void DrawContactDelegate(ArrayList firstLetterArrayList);
        #endregion
                
        #region private attribute
        /// <summary>
        /// Copy of the caller's table made in the constructor and given to the search bar, so later
        /// adds or removals in the caller's table do not change what the search bar holds.
        /// </summary>
        private Hashtable _htContacts = null;
               
        private ContactTreeView _contactTree = null;
        private Form1 _mainForm = null;
        /// <summary>
        /// Taken from the main form on the first drawContacts call and then kept. It maps the
        /// non-letter entries of the first-letter list to their vCards.
        /// </summary>
        private Hashtable _htFirstLettervCards = null;
        private CloudRealPanel _plClient = null;
        /// <summary>
        /// Created on the first right-click on a contact node and reused after that.
        /// </summary>
        private VallaZaContextMenu _contextMenu = null;
        #endregion

        #region Constructor
        public SelectSingleContactForm(Hashtable contacts, Form1 form1 = null) {
            InitializeComponent();
            this._mainForm = form1;
            this._htContacts = new Hashtable(contacts);


            #region form skin
            base.SetCenterScreen();
            base.SetUnableMaxForm();
            base.IsResize = false;
            base.FormSystemBtnSet = FormSystemBtn.UnableMinAndMax;
            //form background image
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            //form title fore color
            base.FormTitleForeClr = Common_s.FormTitleForeColor;
            #endregion



            #region init panel _plClient && panel plContactsTree
            this.plContactsTree.HorizontalScroll.Visible = false;

            
            // Gray strip across the top of the form; its Paint handler draws the frame around the
            // search bar.
            this._plClient = new CloudRealPanel();
            this._plClient.Location = new Point(1, 31);
            this._plClient.Size = new Size(base.Width - 2, 50);
            this._plClient.BackColor = Color.FromArgb(238, 238, 238);
            
            this._plClient.Paint += _plClient_Paint;
            base.Controls.Add(this._plClient);

            #endregion


            #region init searchBar
            searchBar.InitParam(this._htContacts);
            searchBar.Size = new Size(searchBar.Width, searchBar.Height);

            searchBar.SetSearchTip("搜索联系人");
            searchBar.OnContactShowed += new CContactSearch.ContactShowedEventHandler(searchBar_OnContactShowed);

            #endregion

            #region init contactTree

            this._contactTree = new ContactTreeView(true);
            
            this._contactTree.Location = new Point(1,1);
            this._contactTree.ItemHeight = 30;
            // Inset by one pixel on each side so the tree sits inside the panel's edge.
            this._contactTree.Size = new System.Drawing.Size(plContactsTree.Width - 2,plContactsTree.Height-2);
            this._contactTree.ShowPlusMinus = false;

            
            this._contactTree.MouseClick += new MouseEventHandler(contactTreeView_MouseClick);
            this._contactTree.MouseDoubleClick += new MouseEventHandler(contactTreeView_MouseDoubleClick);

            
            plContactsTree.Controls.Add(_contactTree);
            #endregion


            #region 筛选联系人
            // Without a main form the tree stays empty.
            if(this._mainForm != null)
                drawContacts(_mainForm.firstLetterArrayList);
            #endregion

            // The header panel covers the search bar's area (panel y 31 to 81, bar y 38 to 62), so
            // the bar is raised to keep it above the panel.
            this.searchBar.BringToFront();
        }

        void _plClient_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            Graphics g = e.Graphics;
            // The search bar's form Y is shifted into panel coordinates, e.g. 38 - 31 - 2 = 5.
            // This gives a 244 by 26 outline starting two pixels above and left of the 242 by 24
            // bar.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(173,173,173)))
            using (Pen pen = new Pen(brush)) {
                g.DrawRectangle(pen, new Rectangle(searchBar.Location.X - 2, searchBar.Location.Y - _plClient.Location.Y - 2, searchBar.Width + 2, searchBar.Height + 2));
            }
        }
        #endregion

        #region triggerSecret
        /// <summary>
        /// Runs when the search bar reports a contact. It expands the root holding the node with
        /// the same UniqueId and selects that node. It then sends a copy of the search result's
        /// card with the selected node's chat state and closes. If no node ends up selected,
        /// nothing is raised and the form stays open.
        /// </summary>
        private void searchBar_OnContactShowed(vCard card) {
            if (card == null) return;

            vCard tmp_card = new vCard();
            cloneVCard(tmp_card, card);



            
            for (int i = 0; i < this._contactTree.Nodes.Count; i++) {
                if (this._contactTree.Nodes[i] is ContactRootNode) {
                    ContactRootNode ctn = this._contactTree.Nodes[i] as ContactRootNode;
                    for (int j = 0; j < ctn.Nodes.Count; j++) {
                        if ((ctn.Nodes[j] as ContactTreeNode).Card.UniqueId.Equals(card.UniqueId)) {
                            ctn.Expand();
                            this._contactTree.SelectedNode = ctn.Nodes[j] as ContactTreeNode;
                            break;
                        }
                    }
                }
            }

            ContactTreeNode impressionTreeNode = this._contactTree.SelectedNode as ContactTreeNode;
            if (impressionTreeNode == null) return;
            ContactChatObj cco = impressionTreeNode.ContactChatObj;
            Image imgHead = this._mainForm.getImageByUniqueID(tmp_card.UniqueId);
            String phoneNumber = Common.getPhoneNumberFromVcard(tmp_card);

            if (SelectContactEventHandler != null)
                SelectContactEventHandler(tmp_card, cco, imgHead, true);                    
            this.Close();
        }
        #endregion

        #region draw ContactTree
        /// <summary>
        /// Builds the tree from a flat list. A letter A to Z, or the one-character string of '\0',
        /// opens a new root node. Any other entry is a key into _htFirstLettervCards, and its card
        /// goes under the most recent root. For example, ["A", k1, k2, "B", k3] gives root A with
        /// two contacts and root B with one. Entries before the first header go to the initial
        /// root, which is never added to the tree.
        /// </summary>
        public void drawContacts(ArrayList firstLetterArrayList) {
            // Calls from a non-UI thread are re-run on the form's thread through Invoke, which
            // blocks until the drawing finishes.
            if (this.InvokeRequired) {
                this.Invoke(new DrawContactDelegate(drawContacts), new object[] { firstLetterArrayList });
                return;
            }
            if (_mainForm == null) return;

            int firstLetter_count = firstLetterArrayList.Count;

            if (this._htFirstLettervCards == null) this._htFirstLettervCards = this._mainForm.htFirstLetterVcards;

            ContactRootNode crNode = new ContactRootNode("");
            for (int i = 0; i < firstLetter_count; i++) {
                String l = firstLetterArrayList[i] as String;

                // The '\0' header becomes the root labeled 空.
                if (l.Equals('\0'.ToString())) {
                    crNode = new ContactRootNode("空");
                    crNode.Checked = false;
                    this._contactTree.Nodes.Add(crNode);
                } else if (l.Equals("A") || l.Equals("B") || l.Equals("C") || l.Equals("D") || l.Equals("E") || l.Equals("F") || l.Equals("G") || l.Equals("H") || l.Equals("I") || l.Equals("J") || l.Equals("K") || l.Equals("L") || l.Equals("M") || l.Equals("N") || l.Equals("O") || l.Equals("P") || l.Equals("Q") || l.Equals("R") || l.Equals("S") || l.Equals("T") || l.Equals("U") || l.Equals("V") || l.Equals("W") || l.Equals("X") || l.Equals("Y") || l.Equals("Z")) {
                    crNode = new ContactRootNode(l);
                    this._contactTree.Nodes.Add(crNode);
                } else {
                    vCard card = (vCard)this._htFirstLettervCards[l];
                    String phone = Common.getPhoneNumberFromVcard(card);

                    ContactTreeNode cNode = new ContactTreeNode(card, l);
                    cNode.Checked = false;
                    // Chat state is looked up by the phone number taken from the card. Contacts
                    // with no entry get no ContactChatObj. Only entries whose state isn't unRegist
                    // touch the root's registered count.
                    if (_mainForm.HtPhoneChatStateR.ContainsKey(phone)) {
                        ContactChatObj cco = _mainForm.HtPhoneChatStateR[phone] as ContactChatObj;
                        cNode.ContactChatObj = cco;

                        if (cco.onlineState != ContactChatObj.OnlineState.unRegist) {
                            crNode.updateCount(crNode.RegistCount++);
                        }
                    }


                    cNode.HeadImage = _mainForm.getImageByUniqueID(card.UniqueId);
                    crNode.Nodes.Add(cNode);
                    // The total is reset to the child count after each add, so it ends equal to
                    // the number of contacts under this root.
                    crNode.updateAllCount(crNode.Nodes.Count);
                }
            }
        }
        #endregion

        #region treeView mouse click
        /// <summary>
        /// A left click on a letter root opens or closes it. A right click on a contact selects it
        /// first, so the menu's confirm item acts on that node.
        /// </summary>
        void contactTreeView_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                Point p = new Point(e.X, e.Y);
                TreeNode tn = this._contactTree.GetNodeAt(p);
                if (tn == null) return;
                if (tn.Level == 0) {
                    tn.Toggle();
                }
                    
            } else if (e.Button == MouseButtons.Right) {
                Point p = new Point(e.X, e.Y);
                TreeNode tn = this._contactTree.GetNodeAt(p);
                if (tn == null) return;
                if (tn.Level == 0) {
                    //right click on first letter node
                } else {
                    //right click on contact node
                    this._contactTree.SelectedNode = tn;
                                        
                    if (this._contextMenu == null) {
                        this._contextMenu = createContextMenu();
                    }
                    this._contextMenu.Show(sender as Control, e.Location);
                }
            }
        }

        /// <summary>
        /// A double-click on a contact picks it, while double-clicks on letter roots, on empty
        /// space or with other buttons are ignored. The form closes even when no handler is
        /// attached.
        /// </summary>
        void contactTreeView_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) return;
            Point p = new Point(e.X, e.Y);
            TreeNode tn = this._contactTree.GetNodeAt(p);
            if (tn == null) return;
            if (tn.Level == 0) return;
            if (tn is ContactTreeNode) {
                
                if (SelectContactEventHandler != null) {
                    ContactTreeNode impressionTreeNode = this._contactTree.SelectedNode as ContactTreeNode;
                    if (impressionTreeNode == null) return;

                    vCard tmp_card = new vCard();
                    cloneVCard(tmp_card, impressionTreeNode.Card);
                    ContactChatObj cco = impressionTreeNode.ContactChatObj;
                    Image imgHead = this._mainForm.getImageByUniqueID(tmp_card.UniqueId);

                    SelectContactEventHandler.Invoke(tmp_card, cco, imgHead, false);
                }
                this.Close();
            }

        }
        #endregion

        #region clone vCard
        /// <summary>
        /// Copies srcCard into desCard field by field and appends the phone, nickname, email and
        /// category items to desCard's lists, so a fresh card ends with exactly the source's items.
        /// Callers pass a new vCard, so the card handed to the handler is a separate object from
        /// the tree node's card. Does nothing when srcCard is null.
        /// </summary>
        private void cloneVCard(vCard desCard, vCard srcCard) {
            if (srcCard == null) return;
            if (desCard == null) {
                desCard = new vCard();
            }

            desCard.UniqueId = srcCard.UniqueId;
            desCard.Role = srcCard.Role;
            desCard.FamilyName = srcCard.FamilyName;
            desCard.DisplayName = srcCard.DisplayName;
            desCard.Department = srcCard.Department;
            desCard.FormattedName = srcCard.FormattedName;
            desCard.GivenName = srcCard.GivenName;
            desCard.BirthDate = srcCard.BirthDate;
            desCard.Gender = srcCard.Gender;

            desCard.Mailer = srcCard.Mailer;
            desCard.NamePrefix = srcCard.NamePrefix;
            desCard.NameSuffix = srcCard.NameSuffix;
            desCard.Office = srcCard.Office;
            desCard.ProductId = srcCard.ProductId;
            desCard.TimeZone = srcCard.TimeZone;

            for (int i = 0; i < srcCard.Phones.Count; i++) {
                desCard.Phones.Add(srcCard.Phones[i]);
            }
            for (int i = 0; i < srcCard.Nicknames.Count; i++) {
                desCard.Nicknames.Add(srcCard.Nicknames[i]);
            }
            for (int i = 0; i < srcCard.EmailAddresses.Count; i++) {
                desCard.EmailAddresses.Add(srcCard.EmailAddresses[i]);
            }
            for (int i = 0; i < srcCard.Categories.Count; i++) {
                desCard.Categories.Add(srcCard.Categories[i]);
            }
        }
        #endregion



        

       

       
        #region create contextMenu
        /// <summary>
        /// Builds a one-item menu whose 选定 entry runs the same path as the OK button.
        /// </summary>
        private VallaZaContextMenu createContextMenu() {
            VallaZaContextMenu contexMenu = new VallaZaContextMenu();
            VallaZaToolStripMenuItem confirmItem = new VallaZaToolStripMenuItem();

            confirmItem.Text = "选定";
            confirmItem.Click += new EventHandler(confirmItem_Click);            
            confirmItem.Name = "confirmItem";

            contexMenu.Items.AddRange(new ToolStripItem[] { 
                confirmItem });
            
            return contexMenu;
        }
        #endregion
               
        #region 弹出menu单击事件
        /// <summary>
        /// Picks the selected tree node. If the selection is not a contact node, a tip is shown
        /// modally and the form stays open for another try.
        /// </summary>
        private void confirmItem_Click(object sender, EventArgs e) {
            ContactTreeNode impressionTreeNode = this._contactTree.SelectedNode as ContactTreeNode;
            if (impressionTreeNode == null) {
                using (VallaZaExceptionTipForm etf = new VallaZaExceptionTipForm("请选择一个联系人。")) {
                    etf.ShowDialog();
                }
                return;
            }
            if (SelectContactEventHandler != null) {
                    
                vCard tmp_card = new vCard();
                cloneVCard(tmp_card, impressionTreeNode.Card);
                Image imgHead = this._mainForm.getImageByUniqueID(tmp_card.UniqueId);
                
                SelectContactEventHandler(tmp_card, impressionTreeNode.ContactChatObj, imgHead, false);
            }
            this.Close();
        }
        #endregion














        #region 关闭按钮
        /// <summary>
        /// Closes without raising SelectContactEventHandler.
        /// </summary>
        private void btnCancel_MouseClick(object sender, MouseEventArgs e) {
            this.Close();
        }
        #endregion

        #region 确定按钮
        /// <summary>
        /// Shares confirmItem_Click, so OK and the context menu's confirm item behave alike.
        /// </summary>
        private void btnOk_MouseClick(object sender, MouseEventArgs e) {
            this.confirmItem_Click(sender, e);
        }
        #endregion











        /// <summary>
        /// Draws a one-pixel gray divider along the top of the button strip.
        /// </summary>
        private void plBottom_Paint(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(173, 173, 173)))
            using (Pen pen = new Pen(brush)) {
                g.DrawLine(pen, new Point(0, 1), new Point(plBottom.Width, 1));
            }
        }


    }
}
