/*
 * Implements a search box control that holds a table of vCard contacts and, as text changes,
 * rebuilds a drop-down list of matching rows under the text box. Typing flows from
 * txtSearch_TextChanged into SearchChar, which matches each contact by name, by its chosen phone
 * number or by the start of its spelling code, builds result rows, sorts them and stacks them in
 * palFill while growing the control's height. Picking a row, by click or by Enter, goes through
 * FillSearchString, which writes "Name(phone)" into the box, collapses the list and raises
 * OnContactShowed. A gray tip label covers the hidden text box until clicked, and the flags
 * _blIsStartSearchFlag and isAutoFill let code set the text without starting a new search.
 */
using VallaZaVcard;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;

namespace CSearchLib
{
    public partial class CContactSearch : UserControl
    {
        #region 属性变量初始化

        /// <summary>
        /// Relative to the application's startup folder; SearchChar loads this image from disk on
        /// every search, so the file must exist there.
        /// </summary>
        private const string path_ = @"\image\Common\01.png";//搜索图标的路径
        /// <summary>
        /// Scratch point reused by SearchChar to place the result group and the row below it.
        /// </summary>
        private System.Drawing.Point point_ = new System.Drawing.Point();
        /// <summary>
        /// True only while FillSearchString writes into txtSearch, so the TextChanged it raises
        /// makes SearchChar return without searching again.
        /// </summary>
        private Boolean isAutoFill = false;
        private CSearchNoResult noResult_ = new CSearchNoResult();
        private CSearchEnterResult enterResult_ = new CSearchEnterResult();
        /// <summary>
        /// Rows created by the current search, in creation order until SearchChar sorts them;
        /// cleared at the start of each search.
        /// </summary>
        private ArrayList arrList_ = new ArrayList();
        private ResultCompare compare_ = new ResultCompare();
        /// <summary>
        /// Last row picked with Enter, kept so a later Enter with an empty list can fill the same
        /// contact again; cleared whenever a new search starts or the text becomes empty.
        /// </summary>
        private CSingleContactResult resultFocus_ = null;
        private String _secret = string.Empty;
        private Label _searchTipLabel = null;
        /// <summary>
        /// Lets txtSearch_MouseClick select all text only on the first click after focus returns;
        /// reset in txtSearch_LostFocus.
        /// </summary>
        private bool isTbSearchLostFocus = true;//tbSearch框失去焦点了

        //用于标记当前搜索框是否开始搜索，文本改变时，如果是空值，也设置为false
        private bool _blIsStartSearchFlag = true;
        #endregion
        /// <summary>
        /// The result group is created here rather than in the designer, and it joins palFill only
        /// when SearchChar places it.
        /// </summary>
        public CContactSearch()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true); // 双缓冲
            this.SetStyle(ControlStyles.ResizeRedraw, false);//调整大小时重绘
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);//禁止擦除背景.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true); // 双缓冲
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);  //设置透明
            //点击查到的结果项
            cSearchGroup = new CSearchGroup();
            // Must run after InitializeComponent, since it sizes and positions the tip label from
            // txtSearch and adds it to palTopMiddle.
            InitSearchTipLabel();
        } 
        
        /// <summary>
        /// 初始化搜索提示文字
        /// </summary>
        private void InitSearchTipLabel()
        {
            // The text box stays hidden and the label takes its place until the user clicks the
            // label.
            this.txtSearch.Visible = false;
            _searchTipLabel = new Label();
            _searchTipLabel.Size = this.txtSearch.Size;
            // Shifted down 2 pixels so the label's text lines up with where the text box draws its
            // text.
            _searchTipLabel.Location = new Point(this.txtSearch.Location.X, this.txtSearch.Location.Y + 2);
            _searchTipLabel.BackColor = Color.Transparent;
            _searchTipLabel.Visible = true;
            _searchTipLabel.ForeColor = Color.Gray;
            _searchTipLabel.Font = new Font("宋体", 9);
            _searchTipLabel.MouseDown += new MouseEventHandler(_searchTipLabel_MouseDown);
            _searchTipLabel.MouseMove += new MouseEventHandler(_searchTipLabel_MouseMove);
            _searchTipLabel.MouseLeave += new EventHandler(_searchTipLabel_MouseLeave);
            // These two handlers are wired here and not in the designer, so the tip label must
            // exist before focus or click events can reach them.
            txtSearch.LostFocus += new System.EventHandler(this.txtSearch_LostFocus);
            txtSearch.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtSearch_MouseClick);
            palTopMiddle.Controls.Add(_searchTipLabel);
        }
       
        private void txtSearch_MouseClick(object sender,MouseEventArgs e)
        {
            // On the first click after focus returns, a caret at the end means the user has not
            // placed it yet, so the whole text is selected for easy replacing; later clicks leave
            // the selection alone.
            if (isTbSearchLostFocus && !string.IsNullOrWhiteSpace(this.txtSearch.Text))
            {
                if (txtSearch.SelectionStart == txtSearch.Text.Length)
                {
                    txtSearch.SelectAll();
                }
                isTbSearchLostFocus = false;
            }
        }                 
         
        private void _searchTipLabel_MouseLeave(object sender, EventArgs e)
        {
            _searchTipLabel.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        private void _searchTipLabel_MouseMove(object sender, MouseEventArgs e)
        {
            _searchTipLabel.Cursor = System.Windows.Forms.Cursors.IBeam;
        }

        private void txtSearch_LostFocus(object sender, EventArgs e)
        {
            // Brings the tip label back when the box is empty with no list open, or when its text
            // is still the unchanged tip copied in by _searchTipLabel_MouseDown.
            if ((string.IsNullOrWhiteSpace(txtSearch.Text) && !palFill.Visible)|| 
                (!string.IsNullOrWhiteSpace(txtSearch.Text) && (txtSearch.Text == this._searchTipLabel.Text)))
            {
                _searchTipLabel.Visible = true;
                txtSearch.Visible = false;
            }

            isTbSearchLostFocus = true;
        }

        /// <summary>
        /// 动态设置搜索框提示文字
        /// </summary>
        /// <param name="str"></param>
        public void SetSearchTip(String str)
        {
            if(_searchTipLabel != null)
            _searchTipLabel.Text = str;
        }
#region method
        /// <summary>
        /// Replaces the contact table, giving each non-blank phone of a multi-phone card its own
        /// entry so every number shows as a separate row; null or empty input leaves the current
        /// table unchanged.
        /// </summary>
        public void InitParam(Hashtable htVcards)
        {
            if (htVcards == null || htVcards.Count == 0)
            {
                return;
            }

            Hashtable httemp = new Hashtable();
            int i = 0;
            // Keys are new sequential integers from 0, so the input table's keys are dropped; for
            // example a card with three phones, one blank, becomes two entries carrying the same
            // UniqueId and name.
            foreach (DictionaryEntry de in htVcards)
            {
                vCard card = de.Value as vCard;
                // A card with zero or one phone is stored as is, not copied.
                if (card.Phones.Count > 1)
                {
                    foreach (vCardPhone p in card.Phones)
                    {
                        if (string.IsNullOrWhiteSpace(p.FullNumber))
                        {
                            continue;
                        }
                        else
                        {
                            vCard vtemp = new vCard();
                            vtemp.Phones.Add(p);
                            vtemp.UniqueId = card.UniqueId;
                            vtemp.FormattedName = card.FormattedName;
                            httemp.Add(i++, vtemp);
                        }
                    }
                }
                else
                {
                    httemp.Add(i++, card);
                }
            }

            hash_ = httemp;
        }

        /// <summary>
        /// 添加和删除参数
        /// </summary>
        /// <param name="htChatBarCards"></param>
        public void AddOrDeleteParam(Hashtable htChatBarCards,bool isAdd = true,int barId = 0)
        {
            if (isAdd)
            {
                if (htChatBarCards == null)
                {
                    return;
                }

                foreach (var item in htChatBarCards)
                {
                    DictionaryEntry de = (DictionaryEntry)item;

                    if(!hash_.Contains(de.Key))
                    {
                        hash_.Add(de.Key, de.Value);
                    }
                }
            }
            else
            {
                if (htChatBarCards == null)
                {
                    if(hash_.Contains(barId.ToString()))
                    {
                        hash_.Remove(barId.ToString());
                    }
                }
                else
                {
                    foreach (var item in htChatBarCards)
                    {
                        DictionaryEntry de = (DictionaryEntry)item;

                        if(hash_.Contains(de.Key))
                        {
                            hash_.Remove(de.Key);
                        }
                    }
                }

            }
        }

        public delegate void ContactShowedEventHandler(vCard card);

        public event ContactShowedEventHandler OnContactShowed;
        /// <summary>
        /// When the text is set by _searchTipLabel_MouseDown, _blIsStartSearchFlag is false and
        /// this pass only shows the close icon; the flag is reset to true at the end, so the next
        /// change searches as usual.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {           
            if (!string.IsNullOrWhiteSpace(txtSearch.Text))
            {
                if(_blIsStartSearchFlag)
                {
                    SetClosePanelVisable(true);
                    // Lower-cased here, so spelling-code prefixes compare against lower case.
                    SearchChar(txtSearch.Text.ToLower());
                }
                else
                {
                    SetClosePanelVisable(true);
                }
            }
            else
            {//如果文本是空值，应该设置为可以搜索状态
                // Empty text drops the remembered pick and collapses the list back to the height
                // of the top bar.
                if (null != resultFocus_)
                {
                    resultFocus_ = null;
                }
                SetClosePanelVisable(false);
                SetControlHeight();
            }
            _blIsStartSearchFlag = true;
        }

        /// <summary>
        /// Rebuilds the drop-down from scratch on every call: clears old rows, collapses palFill to
        /// zero, then tests each contact in order by name, by number, then by spelling prefix, and
        /// creates at most one row per contact.
        /// </summary>
        private void SearchChar(string strSearch)
        {
            if (isAutoFill || String.IsNullOrWhiteSpace(strSearch))
            {
                return;
            }
            arrList_.Clear();
            if (null != resultFocus_)
            {
                resultFocus_ = null;
            }
            cSearchGroup.ClearCompent();

            palFill.Visible = false;
            palFill.Height = 0;
            // palFill is reset to zero height because SetControlLocation adds each placed
            // control's height to it.
            this.Height = palTop.Height;

            string number = "";

            string path = System.Windows.Forms.Application.StartupPath + path_;
            Bitmap btm = new Bitmap(path.Replace('\\', '/'));
            CSingleContactResult result = null;
            foreach (DictionaryEntry de in hash_)
            {
                // The check runs before each contact, so up to 101 rows can be created before the
                // loop stops.
                if (arrList_.Count > 100)
                {
                    break;
                }
                vCard vcard = (vCard)de.Value;
                if (vcard.FormattedName.Contains(strSearch))
                {
                    // CreateContactResult adds the row to arrList_ itself; the returned value is
                    // kept only for its height below.
                    number = GetNumber(vcard);
                    result = CreateContactResult(vcard, btm, number, vcard.FormattedName);
                }
                else
                {
                    // GetNumber never returns null for a real card, giving "" when there are no
                    // phones, so Contains is safe here.
                    number = GetNumber(vcard);

                    if (number.Contains(strSearch))
                    {
                        result = CreateContactResult(vcard, btm, number, vcard.FormattedName);
                    }
                    else
                    {
                        string strVcardSpell = Spell.MakeSpellCode(vcard.FormattedName, SpellOptions.EnableUnicodeLetter);
                        int searchStrLenth = strSearch.Length;
                        int vcardSpellLenth = strVcardSpell.Length;
                        // Prefix match on the spelling code: if the code is "zsf", typing "zs"
                        // takes its first 2 characters, "zs", and matches, while a search longer
                        // than the code never matches.
                        if (searchStrLenth <= vcardSpellLenth)
                        {
                            string strTemp = strVcardSpell.ToLower().Substring(0, searchStrLenth);
                            if (strTemp == strSearch.ToLower())
                            {
                                result = CreateContactResult(vcard, btm, number, vcard.FormattedName);
                            }
                        }
                    }
                }
            }
            // Sorted with ResultCompare before the rows go into the group, so display order comes
            // from that comparer, not from table order.
            arrList_.Sort(compare_);
            foreach (Control control in arrList_)
            {
                cSearchGroup.AddCompent(control);
            }

            if (cSearchGroup.GetCount() > 0)
            {
                // Height is row height times row count, capped at 400: with 30-pixel rows, 10
                // matches give 300, while 20 give 600, which becomes 400 with scrolling.
                int count = result.Height * cSearchGroup.GetCount();
                if (count < 400)
                {
                    this.cSearchGroup.Height = result.Height * cSearchGroup.GetCount();
                }
                else
                {
                    this.cSearchGroup.Height = 400;
                    cSearchGroup.AutoScroll = true;
                }
                point_.X = 0;
                point_.Y = 2;
                // The group goes at Y=2 and enterResult_ right under it; passing true for the last
                // control adds 1 pixel for the bottom border line.
                SetControlLocation(cSearchGroup, point_, false);
                point_.X = cSearchGroup.Location.X;
                point_.Y = cSearchGroup.Height;
                SetControlLocation(enterResult_, point_, true);
                // The control grows to hold the top bar plus every height SetControlLocation added
                // to palFill.
                this.Height = palTop.Height + palFill.Height;
                palFill.Visible = true;
                cSearchGroup.SetControlsLocation();
                // The first row is highlighted so Enter can pick it without any arrow key.
                SetFirstSelect();
            }
            else
            {
                // With no match, the no-result row is shown in the group in place of contact rows.
                cSearchGroup.AddCompent(noResult_);
                this.cSearchGroup.Height = noResult_.Height * cSearchGroup.GetCount();
                SetControlLocation(cSearchGroup, new Point(0, 2), true);
                this.Height = palTop.Height + palFill.Height;
                palFill.Visible = true; cSearchGroup.SetControlsLocation();
            }
        }

        /// <summary>
        /// Also grows palFill by the control's height, so callers must reset palFill.Height first
        /// and then set the control's own height from it.
        /// </summary>
        private void SetControlLocation(Control control, Point point, Boolean isLast)
        {
            control.Location = point;
            control.Width = palTop.Width;
            palFill.Height += control.Height;
            if (isLast)
            {
                palFill.Height += 1;
            }

            palFill.Controls.Add(control);
        }

        /// <summary>
        /// Tag stores the row's index in arrList_ at creation, so 0 marks the first row created;
        /// clicking a row calls FillSearchString through OnGetString.
        /// </summary>
        private CSingleContactResult CreateContactResult(vCard vcard, Bitmap btm, String strNumber, String strName)
        {
            CSingleContactResult result = new CSingleContactResult();
            result.VCard = vcard;
            result.InitParamer(btm, strNumber, strName);
            result.OnGetString += FillSearchString;
            result.Width = palTop.Width - 2;
            result.Tag = arrList_.Count;
            result.mouseMoveEvent += MouseMoveHandler;
            arrList_.Add(result);
            return result;
        }

        /// <summary>
        /// When the mouse moves over any row whose Tag is not 0, the highlight that SetFirstSelect
        /// put on the group's first control is cleared, so two rows are not highlighted at once.
        /// </summary>
        public void MouseMoveHandler(object obj, EventArgs e)
        {
            if (obj is CSingleContactResult)
            {
                if ((int)(obj as CSingleContactResult).Tag != 0)
                {
                    if (cSearchGroup.GetCount() > 0)
                    {
                        IEnumerator em = cSearchGroup.Controls.GetEnumerator();
                        if (em.MoveNext())
                        {
                            if (em.Current is CSingleContactResult)
                            {
                                CSingleContactResult result = (CSingleContactResult)em.Current;
                                result.BSelect = false;
                                result.Invalidate();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks one phone to show and match: the first Mobile with a non-blank number, else Home,
        /// else Work, else Pref. Returns null only for a null card and "" for a card with no
        /// phones.
        /// </summary>
        private string GetNumber(vCard vcard)
        {
            if (null == vcard) return null;
            string number = null;
            vCardPhone vcardPhone2 = null;
            foreach (vCardPhone p in vcard.Phones)
            {
                vCardPhone vcardPhone = p;
                if (vcardPhone.PhoneType == vCardPhoneTypes.Mobile)
                {
                    number = vcardPhone.FullNumber;
                    break;
                }
            }
            if (string.IsNullOrWhiteSpace(number))
            {
                foreach (vCardPhone p in vcard.Phones)
                {
                    vCardPhone vcardPhone = p;
                    if (vcardPhone.PhoneType == vCardPhoneTypes.Home)
                    {
                        number = vcardPhone.FullNumber;
                        break;
                    }
                }
            }
            if (string.IsNullOrWhiteSpace(number))
            {
                foreach (vCardPhone p in vcard.Phones)
                {
                    vCardPhone vcardPhone = p;
                    if (vcardPhone.PhoneType == vCardPhoneTypes.Work)
                    {
                        number = vcardPhone.FullNumber;
                        break;
                    }
                }
            }
            if (string.IsNullOrWhiteSpace(number))
            {
                foreach (vCardPhone p in vcard.Phones)
                {
                    vCardPhone vcardPhone = p;
                    if (vcardPhone.PhoneType == vCardPhoneTypes.Pref)
                    {
                        number = vcardPhone.FullNumber;
                        break;
                    }
                }
            }

            // Fallback when no phone has one of those four types with a number: 11-character
            // numbers are pushed on a stack, and number is left as the last phone's number.
            if (string.IsNullOrWhiteSpace(number))
            {//没有任何常用属性
                number = "";
                Stack<vCardPhone> stackLongPhone = new Stack<vCardPhone>();
                foreach (vCardPhone p in vcard.Phones)
                {
                    vcardPhone2 = p;
                    number = vcardPhone2.FullNumber;
                    if (number.Length == 11)
                    {
                        stackLongPhone.Push(vcardPhone2);
                    }
                }
                // With no 11-character number, it takes the first phone typed Mobile, Work or
                // Home, or else the last phone in the list.
                if (stackLongPhone.Count == 0)
                {
                    foreach (vCardPhone p in vcard.Phones)
                    {
                        vcardPhone2 = p;
                        number = vcardPhone2.FullNumber;
                        if (vcardPhone2.PhoneType == vCardPhoneTypes.Mobile || vcardPhone2.PhoneType == vCardPhoneTypes.Work || vcardPhone2.PhoneType == vCardPhoneTypes.Home)
                        {
                            break;
                        }
                    }
                }

                // Pops 11-character numbers, latest pushed first, stopping at one typed Mobile,
                // Work or Home; otherwise number keeps the last one popped.
                for (int i = 0; i < stackLongPhone.Count; i++)
                {
                    vcardPhone2 = stackLongPhone.Pop();
                    number = vcardPhone2.FullNumber;
                    if (vcardPhone2.PhoneType == vCardPhoneTypes.Mobile || vcardPhone2.PhoneType == vCardPhoneTypes.Work || vcardPhone2.PhoneType == vCardPhoneTypes.Home)
                    {
                        break;
                    }
                }
            }
            return number;
        }
        
        /// <summary>
        /// Writes "Name(phone)" into the box; txtSearch_KeyDown later pulls the phone back out of
        /// the last parentheses, so this format and that parsing must change together.
        /// </summary>
        private void FillSearchString(vCard card, String strPhone)
        {
            String str = card.FormattedName + "(" + strPhone + ")";
            // The assignment raises TextChanged at once, so isAutoFill must wrap it or SearchChar
            // would reopen the list over the chosen contact.
            isAutoFill = true;
            txtSearch.Text = str;
            isAutoFill = false;
            cSearchGroup.ClearCompent();
            palFill.Visible = false;
            this.Height = palTop.Height;
            txtSearch.Focus();
            if (null != OnContactShowed)
            {
                OnContactShowed(card);
            }
        }

        /// <summary>
        /// Reopens the list for the text already in the box when the drop-down is closed.
        /// </summary>
        private void txtSearch_MouseDown(object sender, MouseEventArgs e)
        {
            
            if (!string.IsNullOrWhiteSpace(txtSearch.Text))
            {
                if (!palFill.Visible)
                {
                    SetClosePanelVisable(true);
                    SearchChar(txtSearch.Text);
                }
            }
        }

        /// <summary>
        /// Setting _blIsStartSearchFlag first keeps the copied tip text from starting a search;
        /// selecting it all lets the first keystroke replace it.
        /// </summary>
        private void _searchTipLabel_MouseDown(object sender, MouseEventArgs e)
        {
            _searchTipLabel.Visible = false;
            txtSearch.Visible = true;
            _blIsStartSearchFlag = false;
            txtSearch.Text = _searchTipLabel.Text;
            txtSearch.SelectAll();
            txtSearch.Focus();
        }

        /// <summary>
        /// 设置控件宽度
        /// </summary>
        /// <param name="width"></param>
        public void SetWidth(int width, bool bwidth)
        {
            // Grows or shrinks the control by width pixels, then reruns the search so the rows are
            // rebuilt at the new width, or collapses the list when the box is empty.
            if (bwidth)
            {
                this.Width += width;
                palTopMiddle.Size = new Size(palTopMiddle.Width + width, palTopMiddle.Height);
            }
            else
            {
                this.Width -= width;
                palTopMiddle.Size = new Size(palTopMiddle.Width - width, palTopMiddle.Height);
            }

            if (!string.IsNullOrWhiteSpace(txtSearch.Text))
            {
                SetClosePanelVisable(true);
                SearchChar(txtSearch.Text);
            }
            else
            {              
                SetClosePanelVisable(false);
                SetControlHeight();
            }
            this.Invalidate();
        }

        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                // Handled on key up, after the text box has finished with the key.
                SetFirstFocus();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            txtSearch.Text = String.Empty;
            SetClosePanelVisable(false);
            SetControlHeight();
        }

        /// <summary>
        /// Resizes the text box too, so the box and the tip label always match the middle panel's
        /// width.
        /// </summary>
        protected void SetClosePanelVisable(Boolean isShowed)
        {
            this.picClose.Visible = isShowed;
            SetTextSearchSize();
        }

        /// <summary>
        /// picClose is wired to this handler; clearing the text raises TextChanged, which hides
        /// this icon and collapses the list.
        /// </summary>
        private void btnCloseSearch_Click(object sender, EventArgs e)
        {
            txtSearch.Text = String.Empty;         
            txtSearch.Focus();
        }

        private void CSearch_Load(object sender, EventArgs e)
        {
            SetControlHeight();
            SetClosePanelVisable(false);
        }

        private void CSearch_Leave(object sender, EventArgs e)
        {
            SetControlHeight();
        }

        /// <summary>
        /// Runs only while palFill is visible, so calling it twice does not shrink the control
        /// twice.
        /// </summary>
        protected void SetControlHeight()
        {
            if (this.palFill.Visible)
            {
                if (cSearchGroup.GetCount() > 0)
                {
                    cSearchGroup.ClearCompent();
                }
                this.Height -= palFill.Height;            
                this.palFill.Visible = false;
            }
        }

        protected void SetTextSearchSize()
        {
            txtSearch.Width = palTopMiddle.Width - 2;
            this._searchTipLabel.Width = this.txtSearch.Width;
        }

        protected void SetSearchAndClosePanelLoc(Boolean isShowed)
        {
            this.palTopRight.Visible = isShowed;
        }

        /// <summary>
        /// Widens or narrows every listed row and the row below the group to the current top bar
        /// width, with layout held until all are set.
        /// </summary>
        public void RedrawSetWidth()
        {
            this.SuspendLayout();
            SetTextSearchSize();
            if (cSearchGroup.GetCount() > 0)
            {
                cSearchGroup.Width = palTop.Width - 2;
                IEnumerator em = cSearchGroup.Controls.GetEnumerator();
                while (em.MoveNext())
                {
                    Control control = (Control)em.Current;
                    control.Width = palTop.Width - 2;
                }
                enterResult_.Width = palTop.Width - 2;
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Highlights the group's first control if it is a contact row; keyboard focus is not
        /// moved.
        /// </summary>
        private void SetFirstSelect()
        {
            if (cSearchGroup.GetCount() > 0)
            {
                IEnumerator em = cSearchGroup.Controls.GetEnumerator();
                if (em.MoveNext())
                {
                    if (em.Current is CSingleContactResult)
                    {
                        CSingleContactResult result = (CSingleContactResult)em.Current;
                        result.BSelect = true;
                        result.Invalidate();
                    }
                }
            }
        }

        #region 控制箭头向下按键选中

        /// <summary>
        /// Down arrow: if the first row is highlighted, its highlight is dropped and focus moves to
        /// the second row; with a single row nothing moves. If it is not highlighted, the first row
        /// gets focus.
        /// </summary>
        private void SetFirstFocus()
        {
            if (cSearchGroup.GetCount() > 0)
            {
                IEnumerator em = cSearchGroup.Controls.GetEnumerator();
                if (em.MoveNext())
                {
                    Object oc = em.Current;
                    if (oc.GetType() == typeof(CSingleContactResult))
                    {
                        CSingleContactResult result = (CSingleContactResult)em.Current;
                        if (result.BSelect)
                        {
                            if (em.MoveNext())
                            {
                                result.BSelect = false;
                                result.Invalidate();
                                result = (CSingleContactResult)em.Current;
                                result.Focus();
                            }
                        }
                        else
                        {
                            result.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the box from the first row that is highlighted or focused and remembers it; with
        /// an empty group it falls back to the remembered pick.
        /// </summary>
        private void SearchFirstFocus()
        {
            if (cSearchGroup.GetCount() > 0)
            {
                IEnumerator em = cSearchGroup.Controls.GetEnumerator();
                while (em.MoveNext())
                {
                    Object oc = em.Current;
                    if (oc.GetType() == typeof(CSingleContactResult))
                    {
                        CSingleContactResult result = (CSingleContactResult)em.Current;
                        if (result.BSelect || result.Focused)
                        {
                            resultFocus_ = new CSingleContactResult();
                            resultFocus_ = result;
                            FillSearchString(result.VCard, result.Phone);
                            break;
                        }
                    }
                }
            }
            else if (null != resultFocus_)
            {
                FillSearchString(resultFocus_.VCard, resultFocus_.Phone);
            }
        }
        #endregion 

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // With the list closed, the text is usually a filled "Name(phone)", so Backspace
            // clears it all rather than one character.
            if (e.KeyCode == Keys.Back)
            {
                if (!palFill.Visible)
                {
                    e.Handled = true;
                    txtSearch.Text = String.Empty;
                }
            }
            else if (e.KeyCode == Keys.Enter)
            {
                if (txtSearch.Text != String.Empty)
                {
                    // Enter with "Name(phone)" in the box keeps only what is between the last "("
                    // and the last ")": "Li(123)" becomes "123", whose TextChanged reruns the
                    // search before SearchFirstFocus picks the highlighted row.
                    int beginIndex = txtSearch.Text.LastIndexOf("(");
                    int lastIndex = txtSearch.Text.LastIndexOf(")");
                    int endIndex = txtSearch.Text.Length;
                    if (beginIndex >= 0 && lastIndex >= 0)
                    {
                        String strTemp = txtSearch.Text.Substring(beginIndex + 1, lastIndex - beginIndex - 1);
                        txtSearch.Text = strTemp;
                        e.Handled = true;
                        SearchFirstFocus();
                    }
                    else
                    {
                        e.Handled = true;
                        SearchFirstFocus();
                    }
                }

                // Compared after any parentheses are stripped above. The delegate is called
                // directly, so a host that sets Secret must also set TriggerSecret.
                if (!String.IsNullOrWhiteSpace(txtSearch.Text) && txtSearch.Text == this._secret)
                {
                    _triggerSecret();
                }
            }
        }

        /// <summary>
        /// The contact table searched by SearchChar: values must be vCard objects, since the loop
        /// casts each one.
        /// </summary>
        private System.Collections.Hashtable hash_ = new System.Collections.Hashtable();

        /// <summary>
        /// Setting it replaces the table as given, without the per-phone splitting InitParam does.
        /// </summary>
        public Hashtable Hash
        {
            get { return hash_; }
            set { hash_ = value; }
        }

        public string Secret
        {
            get { return _secret; }
            set { _secret = value; }
        }

        public delegate void TriggerSecretDelegate();
        private TriggerSecretDelegate _triggerSecret;

        public TriggerSecretDelegate TriggerSecret
        {
            get { return _triggerSecret; }
            set { _triggerSecret = value; }
        }
        #endregion

    }
}
