/*
 * Shows one phone contact in an editable dialog, lets the user add, remove or retype grouped rows
 * (phones, addresses, e-mails, company, other), and on submit turns the edited values into a vCard
 * string that is sent to the phone as a create or modify request. Form1_Load builds the whole UI,
 * copies the incoming vCard into the _contact struct, and passes that struct to SetContactInfo,
 * which adds extra rows for filled fields and fills every row's text. Every row is a
 * ContactItemCtrl kept in htItems, keyed by its info type, so each type appears at most once on
 * screen. add_Click, del_Click and menuItem_Click change that table and shift rows vertically,
 * then call SetGrpCaptionLabelLoc and SetTBTabIndex so the labels and tab order follow the new
 * layout. btnConfirm_Click reads the rows back through GetContactInfo, serialises a vCard, and
 * hands it to SendPacketToMobileServer, optionally sending the photo through ModifyConHead first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using CSharpWin;

using MenuItemLib;
using PelbeRia;

using MelsaRia.VallaZaForm;
using MelsaRia.VallaZaControl;

using MelsaRia.VallaZaControl.VallaZaButton;

using MelsaRia.VallaZaControl.VallaZaTextBox;
using VallaZaVcard;



namespace PelveRex
{
    public partial class ModifyConForm : VallaZaBaseForm
    {
        #region private_member_var
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Last size and location given to SetPanelSize and SetPanelLocation; they are cached here
        /// and also applied directly to plAll.
        /// </summary>
        private Size szPanel;
        private Point ptPanel;

        //注意,baseClr是主窗体颜色,主窗体颜色、Panel的背景色应该保持一致,
        //而mainPanlClr是主窗体中较暗的一个Panel.
        private Color baseClr = Common_s.formBackColor;
        /// <summary>
        /// Background of plBottom and plAll, a little darker than baseClr, so the scrolling area
        /// stands apart from the form frame.
        /// </summary>
        private Color mainPanelClr = Color.FromArgb(247, 247, 247);
        ArrayList alPhoneNumDrpItems = new ArrayList();
        ArrayList alAddrDrpItems = new ArrayList();
        private string strCurrClkItemName;
        /// <summary>
        /// Top-left of the first phone row, which is (95, 180). The four other default group rows
        /// are stacked under it in Form1_Load, each at the previous row's Y plus its height plus
        /// nSpace + 2.
        /// </summary>
        int nFirstCicY = 180;
        int nFirstCicX = 95;
        /// <summary>
        /// Left edge of the photo box. The name label, mood label and head button are all placed
        /// relative to pbHead, so moving this shifts the whole header block.
        /// </summary>
        int nHeadX = 30;

        ArrayList alPhoneNums = new ArrayList();
        /// <summary>
        /// 0 means a new contact is being added and 1 means an existing one is being modified.
        /// Form1_Load fills _contact from the card only for these two values, and btnConfirm_Click
        /// sends only for them.
        /// </summary>
        private int _nIsAddConFlag = 0;//判断是否是新增联系人
        /// <summary>
        /// Image shown in pbHead when the form opens: the caller's image scaled to 90x90, or the
        /// default big head image when none is passed.
        /// </summary>
        Image imgHeadBig = null;
        Image imgHeadSmall = null;
        /// <summary>
        /// Target size used by ShowNew when it puts a newly chosen photo into pbHead.
        /// </summary>
        Size szSmallHead = new Size(30, 30);
        Size szBigHead = new Size(100, 100);
        /// <summary>
        /// Transaction id of the last modify request, saved as a string after
        /// sendModifyContactPacket so a caller can match the phone's reply through
        /// GetCurrContactTranId.
        /// </summary>
        private string _currModiHandleTranId = null;

        int _scrollDis = 0;
        /// <summary>
        /// Vertical gap in pixels between rows of one group; add_Click, del_Click and
        /// CreateNewContactItem each move rows by a row height plus this gap.
        /// </summary>
        int nSpace = 6;
        /// <summary>
        /// Set only by tbName_TextChanged, so it tracks changes to the name alone; row edits are
        /// picked up through each row's IsControlsValueChanged.
        /// </summary>
        bool _isValueChanged = false;
        /// <summary>
        /// When false, BlockUI_UnEnabledModifyInfo_ByFlag locks the inputs and btnConfirm_Click
        /// closes the form without sending anything.
        /// </summary>
        private bool _isAllowModifyInfo = true;//默认是允许修改联系人信息.能改.
        #endregion

        #region 成员域
        private Panel plAll = null;
        private Panel plBottom = null;
        private Panel plBtn = null;

        private VallaZaButton btnConfirm = null;
        private VallaZaButton btnCancel = null;
        private PictureBox pbHead = null;

        private VallaZaTextBox tbName = null;
        private TextBox tbMood = null;

        private Label lbName = null;
        private Label lbMood = null;
        private VallaZaButton btnModifyHead = null;

        private VallaZaButton btnMoreInfo = null;
        private CheckBox cbSync = null;

        private PelbeRia.Common.TERMINAL_TYPE terminalType;
        /// <summary>
        /// The "more info" window and its window handle. The handle returns to IntPtr.Zero when
        /// that window's handle is destroyed, so btnMoreInfo_Click can tell whether to create a new
        /// one or bring back the existing one.
        /// </summary>
        private ConMoreInfoForm _mmif = null;

        private ModifyHeadImg modHead = null;
        private IntPtr _moreInfoFrmHandle = IntPtr.Zero;
        /// <summary>
        /// Running tab index. It starts at btnMoreInfo's index (4) and SetTBTabIndex keeps
        /// incrementing it, so row tab indexes grow across calls but keep their top-to-bottom
        /// order.
        /// </summary>
        private int nCurrTabIndex = 0;

        private SendPacketToMobileServer _sendPacketToMobileServer;

        /// <summary>
        /// Card the dialog was opened with; tbName_TextChanged compares the name box against its
        /// FormattedName to decide whether the name changed.
        /// </summary>
        private vCard _card;
        private Form1 _mainForm = null;

        private PictureBox _pbUpLine = null;
        private PictureBox _pbDownLine = null;

        private Label _lbPhones = null;
        private Label _lbAddrs = null;
        private Label _lbEmails = null;
        private Label _lbCompany = null;
        private Label _lbOthers = null;
        /// <summary>
        /// Holds the sync checkbox state captured when a create request is sent, so the owner can
        /// later decide whether to upload the photo for the new contact.
        /// </summary>
        private bool _ifAddHeadWhileAddCon = false;

        //主Hashtable,存储ctrlItemInfo
        Hashtable htItems = new Hashtable();
        Hashtable htRemainItems = new Hashtable();

        /// <summary>
        /// Custom scrollbar driving plAll's vertical offset. add_Click and CreateNewContactItem
        /// raise its Maximum by 61 for each new row and del_Click lowers it by the same amount.
        /// </summary>
        VScrollBarEx vScrollBar = null;

        /// <summary>
        /// Scrollbar value at the previous scroll event; scroll_Event moves the panel by the
        /// difference from this value, not by the absolute value.
        /// </summary>
        int scrTemp = 0;

        /// <summary>
        /// Flat contact record moved between the vCard, the rows and the vCard writer. Strings use
        /// null for "not set", and the two Int64 date fields use 0 for it, which is the test
        /// btnConfirm_Click uses for an empty contact. Only some fields are ever filled from the
        /// card or read back from rows.
        /// </summary>
        public struct CONTACTINFO
        {
            public String lId;
            public String strFamilyName;
            public String strName;
            public String strNickName;
            public String strMobileTelephoneNumber;
            public String strAssistantName;
            public String strAssistantTelephoneNumber;
            public Int64 strAnniversary;
            public Int64 strBirthday;
            public String strBusinessAddressCity;
            public String strBusinessAddressCountry;
            public String strBusinessAddressPostalCode;
            public String strBusinessAddressState;
            public String strBusinessAddressStreet;
            public String strBusinessFaxNumber;
            public String strBusinessTelephoneNumber;
            public String strBusiness2TelephoneNumber;
            public String strCategories;
            public String strOfficeLocation;
            public String strJobTitle;
            public String strWebPage;
            public String strCarTelephoneNumber;
            public String strCompanyName;
            public String strCompanyTelephoneNumber;
            public String strDepartment;
            public String strPager;
            public String strEmail1Address;
            public String strEmail2Address;
            public String strHomeTelephoneNumber;
            public String strHome2TelephoneNumber;
            public String strHomeAddressCity;
            public String strHomeAddressCountry;
            public String strHomeAddressPostalCode;
            public String strHomeAddressState;
            public String strHomeAddressStreet;
            public String strHomeFaxNumber;
            public String strRadioTelephoneNumber;
            public String strOtherAddressCountry;
            public String strOtherAddressState;
            public String strOtherAddressCity;
            public String strOtherAddressStreet;
            public String strOtherAddressPostalCode;
            public String strSpouse;
            public String strIMAddress;

        }

        /// <summary>
        /// _contact is filled from the incoming card in Form1_Load. oldContact is a struct copy
        /// taken right after that fill, and newContact is the struct last produced by
        /// GetContactInfo.
        /// </summary>
        ModifyConForm.CONTACTINFO _contact;
        ModifyConForm.CONTACTINFO oldContact;
        ModifyConForm.CONTACTINFO newContact;
        #endregion

        #region 构造函数
        /// <summary>
        /// modAddFlag selects add (0) or modify (1) mode. imgHead may be null, and then the default
        /// big head is shown. The form pointer is optional and stored only when given. isAllowMod
        /// false opens the dialog read-only. Most of the UI is built later in Form1_Load, not here.
        /// </summary>
        public ModifyConForm(SendPacketToMobileServer sendPacketToMobileServer, vCard card, int modAddFlag, Image imgHead, Form1 form = null, bool isAllowMod = true)
        {
            _sendPacketToMobileServer = sendPacketToMobileServer;

            _card = card;
            _nIsAddConFlag = modAddFlag;
            this.imgHeadSmall = imgHead;
            this._isAllowModifyInfo = isAllowMod;

            if (form != null)
            {
                _mainForm = form;
            }

            if (imgHead != null)
            {
                // Scaling to a fixed 90x90 ignores the source aspect ratio. The result goes in
                // imgHeadBig, while the unscaled image stays in imgHeadSmall.
                Bitmap btmImgBig = new Bitmap(imgHead, 90, 90);
                imgHeadBig = btmImgBig;
            }
            else
            {
                imgHeadBig = TorraTixImage.getImage("image\\sysHeads\\head-default-big.png");
            }

            // Must run before plAll is used, because it creates plAll, sets the client size to
            // 451x521 and wires Load, which builds everything else.
            InitializeComponent();

            // Turns off resizing and leaves only minimise and close buttons; the absolute pixel
            // layout in Form1_Load depends on the size staying fixed.
            this.IsResize = false;
            this.FormSystemBtnSet = VallaZaBaseForm.FormSystemBtn.MINISIZE | VallaZaBaseForm.FormSystemBtn.CLOSE;

            this.SetUnableMaxForm();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
        }
        #endregion

        #region 成员函数

        /// <summary>
        /// Disposes the designer container when present, then lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates only plAll, makes it drag the window, and sets the form's size, icon and title.
        /// It then hooks Load, Paint and Resize; Form1_Load adds all the real controls.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ModifyConForm));
            this.plAll = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // plAll
            // 
            this.plAll.Location = new System.Drawing.Point(0, 0);
            this.plAll.Name = "plAll";
            this.plAll.Size = new System.Drawing.Size(200, 100);
            this.plAll.TabIndex = 0;
            Common_s.SetControlDrag(this.plAll, this);
            // 
            // ModifyConForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(451, 521);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ModifyConForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "联系人资料";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Reads and writes the same field as IsAllowModifyInfo; both properties can be used the
        /// same way.
        /// </summary>
        public bool IsAllowModifyInfo1
        {
            get { return _isAllowModifyInfo; }
            set { _isAllowModifyInfo = value; }
        }

        /// <summary>
        /// Setting this does not re-lock or unlock the controls on its own;
        /// BlockUI_UnEnabledModifyInfo_ByFlag must be called for that. It does change what
        /// btnConfirm_Click does.
        /// </summary>
        public bool IsAllowModifyInfo
        {
            get { return _isAllowModifyInfo; }
            set { this._isAllowModifyInfo = value; }
        }
        /// <summary>
        /// True once a create request was sent with "sync photo" checked; set in btnConfirm_Click
        /// in add mode.
        /// </summary>
        public bool IfAddHeadWhileAddCon
        {
            get { return _ifAddHeadWhileAddCon; }
            set { this._ifAddHeadWhileAddCon = value; }
        }


        /// <summary>
        /// Sets plAll's size and remembers it; Form1_Load uses it to make plAll 60 pixels shorter
        /// than plBottom.
        /// </summary>
        public void SetPanelSize(Size sz)
        {
            szPanel = sz;
            plAll.Size = szPanel;
        }

        public void SetPanelLocation(Point pt)
        {
            ptPanel = pt;
            plAll.Location = ptPanel;
        }

        /// <summary>
        /// Builds the whole dialog in a fixed order. It creates the five default group rows and
        /// their menus, registers them in htItems, adds the header controls and panels, loads the
        /// card into _contact, then calls SetContactInfo to add and fill extra rows.
        /// SetGrpCaptionLabelLoc must run after the rows are in htItems, and the read-only lock is
        /// applied last so it reaches every row created before it.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            this.BackColor = baseClr;
            this.Text = "联系人资料";
            SetCenterScreen();
            Point pt = new Point(nFirstCicX, nFirstCicY);

            // Rows are stacked by the previous row's bottom. With a row height of h pixels, the
            // address row sits at Y = 180 + h + 8, the e-mail row at 180 + 2(h + 8), and so on
            // down to the "other" row.
            ContactItemCtrl cic = new ContactItemCtrl("", "phone", pt);
            ContactItemCtrl cic1 = new ContactItemCtrl("", "addr", new Point(cic.Location.X, cic.Location.Y + cic.Size.Height + nSpace + 2));
            ContactItemCtrl cic2 = new ContactItemCtrl("", "email", new Point(cic.Location.X, cic1.Location.Y + cic1.Size.Height + nSpace + 2));
            ContactItemCtrl cic3 = new ContactItemCtrl("", "company", new Point(cic.Location.X, cic2.Location.Y + cic2.Size.Height + nSpace + 2));
            ContactItemCtrl cic4 = new ContactItemCtrl("", "other", new Point(cic.Location.X, cic3.Location.Y + cic3.Height + nSpace + 2));

            //设置下拉菜单
            cic.SetMenuItem("移动电话", cic, ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER);
            // Making the first menu entry the default right after adding it gives the row its
            // shown caption; the other entries are then added as alternatives, and SetType fixes
            // the row's starting info type.
            cic.SetDefaultItem(cic.GetFirstMenu());
            cic.SetMenuItem("工作电话", cic, ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER);
            cic.SetMenuItem("家庭电话", cic, ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER);
            cic.SetMenuItem("工作电话2", cic, ContactItemCtrl.INFOTYPE.CONTACT_BUSINESS_TELEPHONENUMBER_TWO);
            cic.SetMenuItem("家庭电话2", cic, ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER_TWO);
            cic.SetMenuItem("助理电话", cic, ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER);
            cic.SetMenuItem("公司电话", cic, ContactItemCtrl.INFOTYPE.CONTACT_COMP_TELEPHONENUMBER);
            cic.SetMenuItem("自定义", cic, ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER);
            cic.SetType(ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER);

            cic1.SetMenuItem("工作地址", cic1, ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY);
            cic1.SetDefaultItem(cic1.GetFirstMenu());
            cic1.SetMenuItem("家庭地址", cic1, ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_CITY);
            cic1.SetType(ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY);

            cic2.SetMenuItem("电子邮件1", cic2, ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR);
            cic2.SetDefaultItem(cic2.GetFirstMenu());
            cic2.SetMenuItem("电子邮件2", cic2, ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_TWO);
            cic2.SetType(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR);

            cic3.SetMenuItem("公司名字", cic3, ContactItemCtrl.INFOTYPE.CONTACT_COMP_NAME);
            cic3.SetDefaultItem(cic3.GetFirstMenu());
            cic3.SetMenuItem("部门", cic3, ContactItemCtrl.INFOTYPE.CONTACT_DEPARTMENT);
            cic3.SetMenuItem("职务", cic3, ContactItemCtrl.INFOTYPE.CONTACT_JOBTITLE);
            cic3.SetType(ContactItemCtrl.INFOTYPE.CONTACT_COMP_NAME);

            cic4.SetMenuItem("寻呼机", cic4, ContactItemCtrl.INFOTYPE.CONTACT_PAGER);
            cic4.SetDefaultItem(cic4.GetFirstMenu());
            cic4.SetMenuItem("个人主页", cic4, ContactItemCtrl.INFOTYPE.CONTACT_WEBPAGE);
            cic4.SetMenuItem("助理名字", cic4, ContactItemCtrl.INFOTYPE.CONTACT_ASSI_NAME);
            cic4.SetMenuItem("生日", cic4, ContactItemCtrl.INFOTYPE.CONTACT_BIRTHDAY);
            cic4.SetType(ContactItemCtrl.INFOTYPE.CONTACT_PAGER);

            //设置事件函数，添加.删除
            cic.EventHandlerAdd += new EventHandler(add_Click);
            cic.EventHandlerDel += new EventHandler(del_Click);
            cic.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);
            // The record stored per row: the control, its starting location and size, and its
            // group. grpType is computed from the row's current info type by SetCtrlGroup.
            CTRLITEM_INFO ctrl1;
            ctrl1.cic = cic;
            ctrl1.ptLocation = pt;
            ctrl1.szSize = new Size(cic.Size.Width, cic.Size.Height);

            //设置分组
            ctrl1.grpType = this.SetCtrlGroup(cic);

            //设置
            cic1.EventHandlerAdd += new EventHandler(add_Click);
            cic1.EventHandlerDel += new EventHandler(del_Click);
            cic1.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);

            CTRLITEM_INFO ctrl2;
            ctrl2.cic = cic1;
            ctrl2.ptLocation = cic1.Location;
            ctrl2.szSize = new Size(cic1.Size.Width, cic1.Size.Height);
            ctrl2.grpType = this.SetCtrlGroup(cic1);

            cic2.EventHandlerAdd += new EventHandler(add_Click);
            cic2.EventHandlerDel += new EventHandler(del_Click);
            cic2.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);

            CTRLITEM_INFO ctrl3;
            ctrl3.cic = cic2;
            ctrl3.ptLocation = cic2.Location;
            ctrl3.szSize = new Size(cic2.Size.Width, cic2.Size.Height);
            ctrl3.grpType = this.SetCtrlGroup(cic2);


            cic3.EventHandlerAdd += new EventHandler(add_Click);
            cic3.EventHandlerDel += new EventHandler(del_Click);
            cic3.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);

            CTRLITEM_INFO ctrl4;
            ctrl4.cic = cic3;
            ctrl4.ptLocation = cic3.Location;
            ctrl4.szSize = new Size(cic3.Size.Width, cic3.Size.Height);
            ctrl4.grpType = this.SetCtrlGroup(cic3);


            cic4.EventHandlerAdd += new EventHandler(add_Click);
            cic4.EventHandlerDel += new EventHandler(del_Click);
            cic4.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);

            CTRLITEM_INFO ctrl5;
            ctrl5.cic = cic4;
            ctrl5.ptLocation = cic4.Location;
            ctrl5.szSize = new Size(cic4.Size.Width, cic4.Size.Height);
            ctrl5.grpType = this.SetCtrlGroup(cic4);

            // Keys are info types. Hashtable.Add throws on a duplicate key, so the five default
            // rows must start with five different types, which the SetType calls above ensure.
            AddContactItem(htItems, ctrl1.cic.GetInfoType(), ctrl1);
            AddContactItem(htItems, ctrl2.cic.GetInfoType(), ctrl2);
            AddContactItem(htItems, ctrl3.cic.GetInfoType(), ctrl3);
            AddContactItem(htItems, ctrl4.cic.GetInfoType(), ctrl4);
            AddContactItem(htItems, ctrl5.cic.GetInfoType(), ctrl5);

            //设置panel
            pbHead = new PictureBox();
            pbHead.Location = new Point(nHeadX, 10);
            pbHead.Size = new Size(92, 92);

            // Clicking the photo opens the same photo editor as the "change photo" button;
            // hovering switches to a hand cursor through pbHead_MouseMove and pbHead_MouseLeave.
            pbHead.SizeMode = PictureBoxSizeMode.CenterImage;

            pbHead.BackColor = Color.Transparent;
            pbHead.Image = imgHeadBig;
            pbHead.MouseMove += new MouseEventHandler(pbHead_MouseMove);
            pbHead.MouseLeave += new EventHandler(pbHead_MouseLeave);
            pbHead.Click += new EventHandler(btnModifyHead_Click);

            plAll.Controls.Add(pbHead);

            lbName = new Label();
            lbName.Location = new Point(pbHead.Location.X + pbHead.Width + 25, pbHead.Location.Y + 10);
            lbName.Text = "姓名:";
            lbName.Size = new Size(45, 20);
            lbName.BackColor = Color.Transparent;
            lbName.ForeColor = Color.FromArgb(27, 76, 138);
            Common_s.SetControlDrag(lbName, this);

            lbMood = new Label();
            lbMood.Location = new Point(pbHead.Location.X + pbHead.Width + 3, lbName.Location.Y + lbName.Height + 10);
            lbMood.Text = "心情短语:";
            lbMood.Size = new Size(90, 20);
            lbMood.BackColor = Color.Transparent;
            lbMood.ForeColor = Color.FromArgb(27, 76, 138);
            Common_s.SetControlDrag(lbMood, this);

            tbName = new VallaZaTextBox();
            tbName.Location = new Point(lbName.Location.X + lbName.Width + 5, lbName.Location.Y - 3);
            tbName.Size = new Size(130, 20);
            tbName.font = new Font("宋体", 10.0f, FontStyle.Regular, GraphicsUnit.Point,
                    ((byte)(134)));
            tbName.TabIndex = 0;
            tbName.Multiline = false;
            tbName.Focus();
            EventHandler ev = new EventHandler(this.tbName_TextChanged);
            tbName.SetTextChangedEventHandler(ev);

            tbMood = new TextBox();
            tbMood.Location = new Point(tbName.Location.X, lbMood.Location.Y - 3);
            tbMood.Size = new Size(230, tbName.Height * 2);
            tbMood.Font = new Font("宋体", 10.0f, FontStyle.Regular, GraphicsUnit.Point,
                    ((byte)(134)));
            tbMood.Multiline = true;
            tbMood.Enabled = false;
            tbMood.TabIndex = 1;
            tbMood.ReadOnly = true;
            tbMood.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbMood.BackColor = Common_s.PANEL_BACKCOLOR;

            btnModifyHead = new VallaZaButton();
            btnModifyHead.Size = Common_s.COMMON_BUTTON_SIZE;
            btnModifyHead.Location = new Point(pbHead.Location.X + (pbHead.Width - btnModifyHead.Width) / 2, pbHead.Location.Y + pbHead.Height + 5);
            btnModifyHead.Text = "更换头像";
            btnModifyHead.ForeColor = Color.Black;
            btnModifyHead.BackColor = Color.Transparent;
            btnModifyHead.Click += new EventHandler(btnModifyHead_Click);
            btnModifyHead.TabIndex = 2;
            // When the INI setting ShowType is "1" and the main form's onlineState is anything but
            // 99, photo editing is switched off. The head button and the picture box are disabled
            // together so neither route opens the editor.
            INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string strShowType = ini.IniReadValue("HeadShowAndSyncSet", "ShowType");
            if (strShowType == "1")
            {
                if (_mainForm != null && _mainForm.onlineState != (int)Common_s.OnlineState.Offline)
                {
                    btnModifyHead.Enabled = false;
                    pbHead.Enabled = false;
                }
            }

            cbSync = new CheckBox();
            cbSync.Location = new Point(pbHead.Location.X, btnModifyHead.Location.Y + btnModifyHead.Height + 15);
            cbSync.Size = new Size(pbHead.Width + 35, 17);
            cbSync.BackColor = Color.Transparent;
            cbSync.Text = "将头像同步到手机";


            cbSync.TabIndex = 3;

            btnMoreInfo = new VallaZaButton();
            btnMoreInfo.Location = new Point(this.Width - 120, cbSync.Location.Y - 8);
            btnMoreInfo.Size = Common_s.COMMON_BUTTON_SIZE;
            btnMoreInfo.Text = "更多资料";
            btnMoreInfo.ForeColor = Color.Black;
            btnMoreInfo.BackColor = Color.Transparent;
            btnMoreInfo.MouseClick += new MouseEventHandler(btnMoreInfo_Click);
            btnMoreInfo.TabIndex = 4;
            nCurrTabIndex = btnMoreInfo.TabIndex;

            // In add mode there is no stored contact yet, so the "more info" button stays
            // disabled.
            if (_nIsAddConFlag == 0)
            {
                btnMoreInfo.Enabled = false;
            }

            btnMoreInfo.LocationChanged += new EventHandler(btnMoreInfo_LocationChanged);

            plAll.Controls.Add(tbName);
            plAll.Controls.Add(tbMood);
            plAll.Controls.Add(lbName);
            plAll.Controls.Add(lbMood);
            plAll.Controls.Add(btnModifyHead);
            plAll.Controls.Add(btnMoreInfo);
            plAll.Controls.Add(cbSync);

            // plBottom fills the form below the title bar, 2 pixels in from each side, and later
            // holds plAll and the two bottom buttons.
            plBottom = new Panel();
            plBottom.Location = new Point(2, 32);
            plBottom.Size = new Size(this.Size.Width - 4, this.Size.Height - 34);
            plBottom.BackColor = mainPanelClr;
            Common_s.SetControlDrag(plBottom, this);
            plBottom.Paint += new PaintEventHandler(plBottom_Paint);

            plBtn = new Panel();
            plBtn.Location = new Point(2, 401);
            plBtn.Size = new Size(this.Size.Width - 10, 60);
            plBtn.BackColor = Color.White;
            Common_s.SetControlDrag(plBtn, this);
            plBtn.Paint += new PaintEventHandler(plBtn_Paint);

            // plAll is 60 pixels shorter than plBottom, which leaves the bottom strip free for the
            // submit and cancel buttons.
            SetPanelSize(new System.Drawing.Size(plBottom.Width, plBottom.Height - 60));
            SetPanelLocation(new System.Drawing.Point(0, 0));

            // AutoScroll is on for plAll, but the custom vScrollBar moves plAll itself through
            // scroll_Event.
            plAll.AutoScroll = true;
            plAll.Paint += new PaintEventHandler(Panel_Paint);
            plAll.BackColor = mainPanelClr;
            vScrollBar = new VScrollBarEx();

            vScrollBar.Location = new System.Drawing.Point(this.Width - 23 - 1, 35);
            scrTemp = 0;
            vScrollBar.Name = "vScrollBarEx1";
            vScrollBar.Size = new System.Drawing.Size(17, 407);

            vScrollBar.Scroll += new ScrollEventHandler(scroll_Event);

            // The scrollbar is hidden when the lowest "other" row starts at or above Y = 401, the
            // top of plBtn, so a short contact shows no scrollbar.
            Point ptLast = this.GetGrpLastItemLocation(cic4);
            if (ptLast.Y <= plBtn.Location.Y)
            {
                vScrollBar.Hide();
            }

            btnConfirm = new VallaZaButton();
            // The submit button is centred with a 20-pixel shift to the left, and cancel is placed
            // 20 pixels to its right on the same line, 80 pixels above the form's bottom edge.
            btnConfirm.Location = new Point((this.Width - btnConfirm.Width * 2) / 2 - 20, this.Size.Height - 80);
            btnConfirm.Size = Common_s.COMMON_BUTTON_SIZE;
            btnConfirm.Text = "提交";
            btnConfirm.ForeColor = Color.Black;
            btnConfirm.Font = new Font("宋体", 9.0f);
            btnConfirm.MouseClick += new MouseEventHandler(btnConfirm_Click);

            btnCancel = new VallaZaButton();
            btnCancel.Font = new Font("宋体", 9.0f);
            btnCancel.ForeColor = Color.Black;
            btnCancel.Text = "取消";
            btnCancel.Size = btnConfirm.Size;
            btnCancel.Location = new Point(btnConfirm.Location.X + btnConfirm.Width + 20, btnConfirm.Location.Y);
            btnCancel.MouseClick += new MouseEventHandler(btnCancel_Click);
            btnCancel.BackColor = Color.Transparent;

            plBottom.Controls.Add(plAll);
            plBottom.Controls.Add(btnConfirm);
            plBottom.Controls.Add(btnCancel);



            this.Controls.Add(plBottom);


            // Copies the card into the flat _contact struct. Within each loop, a later entry of
            // the same type overwrites an earlier one, so only the last phone, e-mail or address
            // of each kind is kept.
            if (_nIsAddConFlag == 1 || _nIsAddConFlag == 0)
            {
                foreach (vCardPhone phone in this._card.Phones)
                {
                    if (phone.PhoneType == vCardPhoneTypes.Cell)
                    {
                        _contact.strMobileTelephoneNumber = phone.FullNumber;
                    }

                    if (phone.PhoneType == vCardPhoneTypes.Home)
                    {
                        _contact.strHomeTelephoneNumber = phone.FullNumber;
                    }
                    if (phone.PhoneType == vCardPhoneTypes.Business)
                    {
                        _contact.strBusinessTelephoneNumber = phone.FullNumber;
                    }
                    if (phone.PhoneType == vCardPhoneTypes.HomeFax)
                    {
                        _contact.strHomeFaxNumber = phone.FullNumber;
                    }
                    if (phone.PhoneType == vCardPhoneTypes.Car)
                    {
                        _contact.strCarTelephoneNumber = phone.FullNumber;
                    }
                    if (phone.PhoneType == vCardPhoneTypes.Pager)
                    {
                        _contact.strPager = phone.FullNumber;
                    }
                    if (phone.PhoneType == vCardPhoneTypes.BusinessFax)
                    {
                        _contact.strBusinessFaxNumber = phone.FullNumber;
                    }
                    // A phone of type Main is stored in strWebPage. The Websites loop below runs
                    // later and overwrites that value whenever the card has a HomePage website.
                    if (phone.PhoneType == vCardPhoneTypes.Main)
                    {
                        _contact.strWebPage = phone.FullNumber;
                    }
                }

                _contact.strName = this._card.FormattedName;
                _contact.lId = this._card.UniqueId;
                _contact.strDepartment = this._card.Department;
                _contact.strCompanyName = this._card.Organization;
                // Internet-type addresses go to the first e-mail field and Preferred-type ones to
                // the second; any other e-mail type is not copied.
                foreach (vCardEmailAddress pEmail in this._card.EmailAddresses)
                {
                    if (pEmail.EmailType == vCardEmailAddressType.Internet)
                    {
                        _contact.strEmail1Address = pEmail.Address;
                    }
                    if (pEmail.EmailType == vCardEmailAddressType.Preferred)
                    {
                        _contact.strEmail2Address = pEmail.Address;
                    }
                }

                // Country, city and street are joined with no separator, so Country "A", City "B"
                // and Street "C" become the single string "ABC" in the city field shown by the
                // address row.
                foreach (vCardDeliveryAddress pAd in this._card.DeliveryAddresses)
                {
                    if (pAd.AddressType == vCardDeliveryAddressTypes.Home)
                    {
                        _contact.strHomeAddressCity = pAd.Country + pAd.City + pAd.Street;
                    }
                    if (pAd.AddressType == vCardDeliveryAddressTypes.Work)
                    {
                        _contact.strBusinessAddressCity = pAd.Country + pAd.City + pAd.Street;
                    }
                }

                foreach (vCardWebsite pAd in this._card.Websites)
                {
                    if (pAd.WebsiteType == vCardWebsiteTypes.HomePage)
                    {
                        _contact.strWebPage = pAd.Url;
                    }

                }

                // Struct assignment copies the values, so oldContact keeps the loaded state even
                // if _contact changes later.
                oldContact = this._contact;

                this.SetName(this._contact.strName);
            }
            // Gives the default rows their first tab indexes; SupplyContactItem calls it again
            // after it adds rows.
            this.SetTBTabIndex();
            // The upper divider sits 5 pixels under the "more info" button. The lower divider
            // copies its size and image but stays hidden, and plBottom_Paint draws a line at the
            // same height instead.
            this._pbUpLine = new PictureBox();
            _pbUpLine.SizeMode = PictureBoxSizeMode.StretchImage;
            _pbUpLine.Size = new Size(this.plAll.Width - 58, 2);
            _pbUpLine.Location = new Point(29, btnMoreInfo.Location.Y + btnMoreInfo.Height + 5);
            _pbUpLine.Image = TorraTixImage.getImage("image\\settings\\cutline.png");

            this._pbDownLine = new PictureBox();
            _pbDownLine.SizeMode = PictureBoxSizeMode.StretchImage;
            _pbDownLine.Size = _pbUpLine.Size;
            _pbDownLine.Location = new Point(_pbUpLine.Location.X, this.btnConfirm.Location.Y - 13);
            _pbDownLine.Image = _pbUpLine.Image;
            _pbDownLine.Visible = false;

            Color grpLabelColor = Color.FromArgb(65, 101, 131);
            _lbPhones = new Label();
            _lbPhones.Text = "电话";
            _lbPhones.Name = "phones";
            _lbPhones.Size = new Size(29, 12);
            _lbPhones.ForeColor = grpLabelColor;

            _lbAddrs = new Label();
            _lbAddrs.Text = "地址";
            _lbAddrs.Name = "address";
            _lbAddrs.Size = new Size(29, 12);
            _lbAddrs.ForeColor = grpLabelColor;

            _lbEmails = new Label();
            _lbEmails.Text = "Email";
            _lbEmails.Name = "email";
            _lbEmails.Size = new Size(32, 12);
            _lbEmails.ForeColor = grpLabelColor;

            _lbCompany = new Label();
            _lbCompany.Text = "公司";
            _lbCompany.Name = "company";
            _lbCompany.Size = new Size(29, 12);
            _lbCompany.ForeColor = grpLabelColor;

            _lbOthers = new Label();
            _lbOthers.Text = "其他";
            _lbOthers.Name = "other";
            _lbOthers.Size = new Size(29, 12);
            _lbOthers.ForeColor = grpLabelColor;

            // Places the five group captions beside their groups' top rows; the labels must exist
            // before this call and are added to plAll just after.
            SetGrpCaptionLabelLoc();
            plAll.Controls.Add(_pbUpLine);
            plAll.Controls.Add(_lbPhones);
            plAll.Controls.Add(_lbAddrs);
            plAll.Controls.Add(_lbEmails);
            plAll.Controls.Add(_lbCompany);
            plAll.Controls.Add(_lbOthers);


            // Adds rows for the extra filled fields and then writes every row's text. The card
            // must already have been copied into _contact, or only empty rows appear.
            this.SetContactInfo(this._contact);

            // Add mode shows a fixed "add contact" title, and modify mode shows the contact's name
            // followed by a fixed suffix.
            if (_nIsAddConFlag == 0)
            {
                this.Text = "添加联系人";
            }
            else
            {
                this.Text = this._contact.strName + "的资料";
            }

            // Applies read-only mode last so the lock also reaches rows created by SetContactInfo.
            this.BlockUI_UnEnabledModifyInfo_ByFlag(this._isAllowModifyInfo);

        }

        /// <summary>
        /// Puts each group caption 50 pixels left of and 5 pixels below the top row of its group.
        /// With the phone row at (95, 180), the phone caption lands at (45, 185). Call it again
        /// after any change to the rows.
        /// </summary>
        public void SetGrpCaptionLabelLoc()
        {
            ModifyConForm.GROUPTYPE type = GROUPTYPE.GROUPTYPE_PHONENUMBER;

            type = GROUPTYPE.GROUPTYPE_PHONENUMBER;
            // (1000, 1000) is the starting point for the minimum search in GetGrpTopCtrl. If a
            // group has no rows, the point stays there and the caption goes to (950, 1005).
            Point pt = new Point(1000, 1000);
            this.GetGrpTopCtrl(type, ref pt);
            pt.X -= 50;
            pt.Y += 5;
            _lbPhones.Location = pt;

            Point pt1 = new Point(1000, 1000);
            type = GROUPTYPE.GROUPTYPE_ADDRESS;
            GetGrpTopCtrl(type, ref pt1);
            pt1.X -= 50;
            pt1.Y += 5;
            _lbAddrs.Location = pt1;

            Point pt2 = new Point(1000, 1000);
            type = GROUPTYPE.GROUPTYPE_EMAIL;
            GetGrpTopCtrl(type, ref pt2);
            pt2.X -= 50;
            pt2.Y += 5;
            _lbEmails.Location = pt2;

            Point pt3 = new Point(1000, 1000);
            type = GROUPTYPE.GROUPTYPE_COMPANY;
            GetGrpTopCtrl(type, ref pt3);
            pt3.X -= 50;
            pt3.Y += 5;
            _lbCompany.Location = pt3;

            Point pt4 = new Point(1000, 1000);
            type = GROUPTYPE.GROUPTYPE_OTHERINFO;
            GetGrpTopCtrl(type, ref pt4);
            pt4.X -= 50;
            pt4.Y += 5;
            _lbOthers.Location = pt4;

        }

        void btnMoreInfo_LocationChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Resets the cursor when it leaves the photo; the cursor is set on the form, not on the
        /// picture box.
        /// </summary>
        private void pbHead_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            Cursor = Cursors.Arrow;

        }

        private void pbHead_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            Cursor = Cursors.Hand;
        } 

        /// <summary>
        /// Moves plAll by 4 pixels per scroll unit in the opposite direction of the scroll. Going
        /// from value 0 to 3 gives scrChange = -3, so the panel moves up 12 pixels. X is always set
        /// to 2, and scrTemp records the new value for the next event.
        /// </summary>
        private void scroll_Event(object obj, EventArgs e)
        {
            int scrChange = scrTemp - vScrollBar.Value;
            int nRe = vScrollBar.Value;
            plAll.Location = new Point(2, plAll.Location.Y + scrChange * 4);
            scrTemp = vScrollBar.Value;
        }

        private void Form1_Resize(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Rows with no control are skipped. An existing key makes Hashtable.Add throw, so callers
        /// must first check that the type is free.
        /// </summary>
        private void AddContactItem(Hashtable table, ContactItemCtrl.INFOTYPE type, CTRLITEM_INFO ctrl)
        {
            if (ctrl.cic != null)
            {
                table.Add(type, ctrl);
            }
        }

        /// <summary>
        /// Maps a row's current info type to its group. Checks run in order: phones, then
        /// addresses, e-mails and company. CONTACT_OFFICELOCATION appears in both the address and
        /// company lists, so it is always grouped as an address. Any type not listed, such as
        /// pager, web page, assistant name or birthday, falls into GROUPTYPE_OTHERINFO.
        /// </summary>
        private ModifyConForm.GROUPTYPE SetCtrlGroup(ContactItemCtrl value)
        {
            ModifyConForm.GROUPTYPE ret;

            ContactItemCtrl.INFOTYPE info = value.GetInfoType();

            if (info == ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_HOME_FAXNUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_RADIO_TELEPHONENUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_COMP_TELEPHONENUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_BUSINESS_TELEPHONENUMBER_TWO
                || info == ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_COMP_TELEPHONENUMBER
                || info == ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER_TWO)
            {
                ret = ModifyConForm.GROUPTYPE.GROUPTYPE_PHONENUMBER;
                return ret;
            }

            if (info == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY
                || info == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_COUNTRY
                || info == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_POSTALCODE
                || info == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_STATE
                || info == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_STREET
                || info == ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_CITY
                || info == ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_COUNTRY
                || info == ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_POSTALCODE
                || info == ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_STATE
                || info == ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_STREET
                || info == ContactItemCtrl.INFOTYPE.CONTACT_OFFICELOCATION
                || info == ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_CITY
                || info == ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_COUNTRY
                || info == ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_POSTALCODE
                || info == ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_STATE
                || info == ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_STREET)
            {
                ret = ModifyConForm.GROUPTYPE.GROUPTYPE_ADDRESS;
                return ret;
            }

            if (info == ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR
                || info == ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_TWO)
            {
                ret = ModifyConForm.GROUPTYPE.GROUPTYPE_EMAIL;
                return ret;
            }

            if (info == ContactItemCtrl.INFOTYPE.CONTACT_COMP_NAME
                || info == ContactItemCtrl.INFOTYPE.CONTACT_DEPARTMENT
                || info == ContactItemCtrl.INFOTYPE.CONTACT_JOBTITLE
                || info == ContactItemCtrl.INFOTYPE.CONTACT_OFFICELOCATION)
            {
                ret = ModifyConForm.GROUPTYPE.GROUPTYPE_COMPANY;
                return ret;
            }

            ret = ModifyConForm.GROUPTYPE.GROUPTYPE_OTHERINFO;
            return ret;
        }

        /// <summary>
        /// Gives the default caption for a group; del_Click uses it to restore the caption of the
        /// last remaining row in a group.
        /// </summary>
        private string SetDefaultLabelCaption(GROUPTYPE value)
        {
            string ret = "其他";
            switch (value)
            {
                case ModifyConForm.GROUPTYPE.GROUPTYPE_PHONENUMBER:
                    ret = "电话";
                    break;

                case GROUPTYPE.GROUPTYPE_ADDRESS:
                    ret = "地址";
                    break;

                case GROUPTYPE.GROUPTYPE_EMAIL:
                    ret = "Email";
                    break;

                case GROUPTYPE.GROUPTYPE_COMPANY:
                    ret = "公司";
                    break;

                case GROUPTYPE.GROUPTYPE_OTHERINFO:
                    ret = "其他";
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Finds the top-left of the highest row in a group and writes it into pt, but only when
        /// that row is at or above pt's starting Y. It first recomputes every entry's grpType from
        /// its current type, because menuItem_Click stores a new record whose grpType keeps the
        /// enum default.
        /// </summary>
        private void GetGrpTopCtrl(GROUPTYPE type, ref Point pt)
        {
            int nY = pt.Y;

            Hashtable htTemp = new Hashtable();

            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO cinfo = (CTRLITEM_INFO)de.Value;
                GROUPTYPE grpType = this.SetCtrlGroup(cinfo.cic);
                cinfo.grpType = grpType;
                if (!htTemp.ContainsKey(cinfo.cic.GetInfoType()))
                {
                    htTemp.Add(cinfo.cic.GetInfoType(), cinfo);
                }
            }

            // CTRLITEM_INFO is a struct, so changing the copy taken from the enumerator does not
            // change the table. The copies are written back after the loop ends, because changing
            // a Hashtable while enumerating it throws InvalidOperationException.
            foreach (DictionaryEntry de in htTemp)
            {
                htItems.Remove(de.Key);
                htItems.Add(de.Key, de.Value);
            }

            // Keeps the smallest Y in the group. With "<=" a tie keeps the row found later, which
            // only matters if two rows share a Y.
            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO cinfo = (CTRLITEM_INFO)de.Value;

                if (cinfo.grpType.Equals(type))
                {
                    if (cinfo.cic.Location.Y <= nY)
                    {
                        nY = cinfo.cic.Location.Y;
                        pt.X = cinfo.cic.Location.X;
                        pt.Y = cinfo.cic.Location.Y;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the location of the lowest row in the group of the given row. The group comes
        /// from the stored grpType of that row's entry. Returns (0, 0) when the row's type is not a
        /// key in htItems.
        /// </summary>
        public Point GetGrpLastItemLocation(ContactItemCtrl value)
        {
            Point pt = new Point(0, 0);
            GROUPTYPE gtType;
            CTRLITEM_INFO item;
            if (htItems.Contains(value.GetInfoType()))
            {
                item = (CTRLITEM_INFO)htItems[value.GetInfoType()];
                gtType = item.grpType;
            }
            else
            {
                return pt;
            }

            pt = item.cic.Location;

            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO temp = (CTRLITEM_INFO)de.Value;

                if (temp.grpType == gtType)
                {
                    if (temp.cic.Location.Y > pt.Y)
                    {
                        pt = temp.cic.Location;
                    }
                }
            }

            return pt;
        }
        /// <summary>
        /// True for the mobile, business address city, first e-mail and name types, the types
        /// DrawDotLine marks with a dotted line.
        /// </summary>
        public bool IsDefaultItem(ContactItemCtrl ctrl)
        {
            ContactItemCtrl.INFOTYPE type = ctrl.GetInfoType();
            if (type == ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER
                || type == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY
                || type == ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR
                || type == ContactItemCtrl.INFOTYPE.CONTACT_NAME)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns the control's current size; add and delete use its height as the step when
        /// shifting rows.
        /// </summary>
        public Size GetItemSize(ContactItemCtrl ctrl)
        {
            return ctrl.Size;
        }

        private void Form1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        /// <summary>
        /// Each paint adds every row in htItems to plAll, so rows created by add_Click or
        /// CreateNewContactItem become children of the panel here, after those methods call
        /// plAll.Invalidate(). The grpType assignment writes to a struct copy and leaves the table
        /// unchanged.
        /// </summary>
        private void Panel_Paint(Object obj, PaintEventArgs e)
        {
            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO info = (CTRLITEM_INFO)de.Value;
                ContactItemCtrl cic = info.cic;
                GROUPTYPE type = this.SetCtrlGroup(cic);
                info.grpType = type;

                this.plAll.Controls.Add(cic);
            }
        }

        /// <summary>
        /// Draws a gray line from x = 29 to 29 pixels short of the form width, 13 pixels above the
        /// submit button.
        /// </summary>
        private void plBottom_Paint(Object obj, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Pen pen = new Pen(Color.Gray);
            Point pt1 = new Point(29, this.btnConfirm.Location.Y - 13);
            Point pt2 = new Point(this.Width - 29, this.btnConfirm.Location.Y - 13);
            graphics.DrawLine(pen, pt1, pt2);
            pen.Dispose();

        }

        private void plBtn_Paint(Object obj, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Pen pen = new Pen(Color.Gray);
            Point pt1 = new Point(29, 2);
            Point pt2 = new Point(this.Width - this.vScrollBar.Width - 20, 2);
            graphics.DrawLine(pen, pt1, pt2);
        }

        private void DrawDotLine(Graphics g, Pen pen)
        {
            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO info = (CTRLITEM_INFO)de.Value;
                ContactItemCtrl cic = info.cic;
                pen.DashStyle = DashStyle.Dot;

                if (this.IsDefaultItem(cic))
                {
                    g.DrawLine(pen, new Point(cic.Location.X - 3, cic.Location.Y - 5), new Point(cic.Location.X + cic.Size.Width + 3, cic.Location.Y - 5));
                }
            }
        }

        /// <summary>
        /// Handles a row's add button. It picks the first menu type of that row that is not already
        /// a key, creates a new row just under the group's lowest row, pushes every lower row down,
        /// registers the new row, and grows the scroll range. If every menu type is already used,
        /// it shows a tip and changes nothing.
        /// </summary>
        private void add_Click(object obj, EventArgs e)
        {
            ContactItemCtrl submitter = (ContactItemCtrl)obj;
            ArrayList alMenuItems = submitter.GetAllMenuItems();
            ArrayList arrItemInfo = new ArrayList(alMenuItems);
            //这个arrItemInfo存放的是菜单项的信息,
            //所谓菜单项的信息，就是名称和类型值
            //当前类型值代表的菜单项信息应该被除掉，
            //因为此时该项还没有被加入到classItems里面
            for (int i = 0; i < alMenuItems.Count; i++)
            {
                // A menu type that is already a key is in use on screen, so it is removed from the
                // candidates; what is left are the types a new row may take.
                ContactItemCtrl.ITEMINFO menuInfo = (ContactItemCtrl.ITEMINFO)alMenuItems[i];
                if (htItems.ContainsKey(menuInfo.type))
                {
                    arrItemInfo.Remove(alMenuItems[i]);
                }
            }

            if (arrItemInfo.Count == 0)
            {
                VallaZaExceptionTipForm ef = new VallaZaExceptionTipForm("已超过可添加上限!");
                ef.ShowDialog();
                return;
            }

            //控件紧连布局.
            //1.获得y坐标
            Point ptTemp = this.GetGrpLastItemLocation(submitter);

            // With the group's last row at Y = 180 and a row height of 25, the new row goes at 180
            // + 25 + 6 = 211, in the same column as that last row.
            Point ptLoc = new Point(ptTemp.X, ptTemp.Y + this.GetItemSize(submitter).Height + nSpace);
            ContactItemCtrl tmp = new ContactItemCtrl("", "aa", ptLoc);

            // The new row's caption and type are the first free menu entry, so rows are added in
            // menu order, skipping types already in use.
            ContactItemCtrl.ITEMINFO info = (ContactItemCtrl.ITEMINFO)arrItemInfo[0];
            tmp.SetDefaultItem(info);
            tmp.SetType(info.type);
            tmp.Name = tmp.GetInfoType().ToString();
            tmp.EventHandlerAdd += new EventHandler(add_Click);
            tmp.EventHandlerDel += new EventHandler(del_Click);
            tmp.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);

            CTRLITEM_INFO ctrl;
            ctrl.cic = tmp;
            ctrl.ptLocation = ptLoc;
            ctrl.szSize = this.GetItemSize(submitter);

            //设置分组
            ctrl.grpType = this.SetCtrlGroup(submitter);

            // Rows at or below the new row's Y move down by one row height plus nSpace. The new
            // row is not in htItems yet, so it is not moved. With height 25, a row at 219 moves to
            // 250. Changed records are collected and written back after the loop.
            Hashtable tempItems = new Hashtable();
            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO info1 = (CTRLITEM_INFO)de.Value;
                ContactItemCtrl ctrl1 = info1.cic;

                //第一步：重新设置y坐标
                if (info1.cic.Location.Y >= ptLoc.Y)
                {
                    info1.ptLocation = new Point(info1.cic.Location.X, info1.cic.Location.Y + this.GetItemSize(submitter).Height + nSpace);
                    ctrl1.Location = info1.ptLocation;
                    tempItems.Add(ctrl1.GetInfoType(), info1);
                }
            }

            foreach (DictionaryEntry de in tempItems)
            {
                if (htItems.Contains(de.Key))
                {
                    htItems.Remove(de.Key);
                    htItems.Add(de.Key, de.Value);
                }
            }

            //设置下拉菜单
            //我的思路：当点击加按钮时，根据所有菜单项减去存在的菜单项至少要为1,
            //所以这个submitter的菜单应该是剩余的菜单项目.

            ArrayList arrtemp = new ArrayList();
            //... 所有的菜单项
            ArrayList alAllInfo = submitter.GetAllMenuItems();

            ContactItemCtrl.ITEMINFO[] itemary = (ContactItemCtrl.ITEMINFO[])alAllInfo.ToArray(typeof(ContactItemCtrl.ITEMINFO));

            for (int j = 0; j < alAllInfo.Count; j++)
            {
                ContactItemCtrl.ITEMINFO de = itemary[j];
                arrtemp.Add(de);

            }

            // The new row gets the full menu of the row it was added from, including types already
            // in use; menuItem_Click rejects picking one of those.
            ContactItemCtrl.ITEMINFO[] items = (ContactItemCtrl.ITEMINFO[])alAllInfo.ToArray(typeof(ContactItemCtrl.ITEMINFO));
            for (int i = 0; i < alAllInfo.Count; i++)
            {
                tmp.SetMenuItem(items[i].name, tmp, items[i].type);
            }

            // The row is registered only after the shift; the control reaches the screen through
            // Panel_Paint when plAll repaints.
            this.AddContactItem(htItems, tmp.GetInfoType(), ctrl);

            this.vScrollBar.Maximum = this.vScrollBar.Maximum + 61;

            // Repainting adds the new control to plAll. Captions and tab order are then
            // recomputed, because both depend on row positions.
            this.plAll.Invalidate();
            this.plBottom.Invalidate();
            this.SetGrpCaptionLabelLoc();
            this.SetTBTabIndex();
        }

        /// <summary>
        /// Handles a row's remove button. It refreshes all group types, then refuses to remove a
        /// row that is the last one in its group, restoring that row's default caption and showing
        /// a tip. Otherwise it unregisters the row, moves every lower row up by one row height plus
        /// nSpace, shrinks the scroll range and removes the control.
        /// </summary>
        private void del_Click(object obj, EventArgs e)
        {
            ContactItemCtrl submitter = (ContactItemCtrl)obj;
            ContactItemCtrl.INFOTYPE infoType = submitter.GetInfoType();

            //为了避免异常发生，我要重新设置htItems的分组.
            Hashtable tempItems = new Hashtable();
            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO info1 = (CTRLITEM_INFO)de.Value;
                GROUPTYPE type = this.SetCtrlGroup(info1.cic);
                info1.grpType = type;
                if (!tempItems.ContainsKey(info1.cic.GetInfoType()))
                {
                    tempItems.Add(info1.cic.GetInfoType(), info1);
                }
            }

            // Writes back the recomputed struct copies. After a menu change a record's grpType can
            // be stale, and the group count below reads grpType directly.
            foreach (DictionaryEntry de in tempItems)
            {
                htItems.Remove(de.Key);
                htItems.Add(de.Key, de.Value);
            }

            GROUPTYPE type0 = SetCtrlGroup(submitter);

            //当分组中清除某一项后还剩几项,
            //如果分组中至少要有一项.
            int nCount = 0;
            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO tempInfo = (CTRLITEM_INFO)de.Value;

                if (tempInfo.grpType.Equals(type0))
                {
                    nCount++;
                }
            }

            //设置分组最少是一项，不然会导致ordered集合大小为0 发生异常.
            if (nCount <= 1)
            {
                // Only rows in the submitter's group are visited, and each gets its group's
                // default caption. The record found last is stored again under its own key.
                string strCap = SetDefaultLabelCaption(type0);
                CTRLITEM_INFO tempInfo = new CTRLITEM_INFO();
                ContactItemCtrl.INFOTYPE name = ContactItemCtrl.INFOTYPE.CONTACT_FAMILYNAME;
                foreach (DictionaryEntry de in htItems)
                {
                    CTRLITEM_INFO info1 = (CTRLITEM_INFO)de.Value;
                    if (info1.grpType.Equals(type0))
                    {
                        name = info1.cic.GetInfoType();
                        tempInfo = (CTRLITEM_INFO)htItems[name];
                        tempInfo.cic.SetLabelCaption(strCap);
                    }
                }

                htItems[name] = tempInfo;

                VallaZaExceptionTipForm ef = new VallaZaExceptionTipForm("每个分组至少要有一个选项!");
                ef.ShowDialog();
                return;
            }

            // The row leaves the table before the shift, so the shift loop does not move the
            // removed row itself.
            htItems.Remove(submitter.GetInfoType());
            Point pointTemp = submitter.Location;

            //1.找到其他的带有y坐标比它大的控件,设置y坐标-displayDIS
            Hashtable htTemp = new Hashtable();
            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO info = (CTRLITEM_INFO)de.Value;
                ContactItemCtrl cic = info.cic;
                if (info.cic.Location.Y >= pointTemp.Y)
                {
                    // With a height of 25 and nSpace of 6, a row at Y = 242 under a deleted row at
                    // Y = 211 moves back to 211. Rows above the deleted one keep their places.
                    info.ptLocation = new Point(info.cic.Location.X, info.cic.Location.Y - this.GetItemSize(submitter).Height - nSpace);
                    cic.Location = info.ptLocation;
                    System.Diagnostics.Debug.WriteLine("type = " + info.cic.GetInfoType() + "; location.Y =  " + cic.Location.Y);
                    htTemp.Add(cic.GetInfoType(), info);
                }
            }

            System.Diagnostics.Debug.WriteLine("-------------------------");

            foreach (DictionaryEntry de in htTemp)
            {
                if (htItems.Contains(de.Key))
                {
                    htItems.Remove(de.Key);
                    htItems.Add(de.Key, de.Value);
                }

            }

            // Undoes the 61 added when a row is created, so the scroll range keeps matching the
            // number of rows.
            this.vScrollBar.Maximum = this.vScrollBar.Maximum - 61;

            // The control is removed here explicitly; Panel_Paint only adds the rows still in
            // htItems.
            this.plAll.Controls.Remove(submitter);
            this.plAll.Invalidate();
            this.SetGrpCaptionLabelLoc();
            this.SetTBTabIndex();
        }

        /// <summary>
        /// Handles a choice in a row's type menu. If the chosen type already belongs to another
        /// row, the row goes back to its old type and a tip is shown. Otherwise the table entry is
        /// moved from the old key to the new one, keeping the row's text and control.
        /// </summary>
        private void menuItem_Click(object obj, EventArgs e)
        {
            ContactItemCtrl submitter = (ContactItemCtrl)obj;
            ContactItemCtrl.INFOTYPE type0 = submitter.GetOldType();
            ContactItemCtrl.INFOTYPE type1 = submitter.GetCurrClkItemInfo().type;

            // The type set on the row before this click is put back, so the row and its htItems
            // key agree again.
            if (htItems.ContainsKey(type1))
            {
                submitter.SetType(type0);
                VallaZaExceptionTipForm ef = new VallaZaExceptionTipForm("该项已经存在!");
                ef.ShowDialog();
                return;
            }

            CTRLITEM_INFO ctrl;
            ctrl = new CTRLITEM_INFO();
            ctrl.cic = submitter;
            ctrl.ptLocation = submitter.Location;
            ctrl.szSize = submitter.Size;
            // Moves the row from the old key to the new one. The new record leaves grpType at its
            // default, GROUPTYPE_PHONENUMBER, until GetGrpTopCtrl or del_Click recomputes it from
            // the type.
            htItems.Remove(type0);
            htItems.Add(type1, ctrl);
            ContactItemCtrl.ITEMINFO itfo = submitter.GetCurrClkItemInfo();

            // Writes the row's own text back into it so the typed value stays visible after the
            // caption and type change.
            submitter.SetTextBoxCon(submitter.GetTextBoxCon());
            submitter.strDefaultShowText = itfo.name;

            // The chosen menu item is shown in gray; after that the row records its previous type
            // as the old type and switches to the new one.
            itfo.item.SetFontColor(Color.Gray);
            submitter.SetOldType(submitter.GetInfoType());
            submitter.SetType(type1);
            submitter.pbDrp.Invalidate();
        }

        /// <summary>
        /// Like add_Click, but the new row's type is set to it and its caption to content, instead
        /// of the first free menu entry. It is used while loading a contact, so it shows no tip and
        /// returns silently when every menu type of the template row is already in use. It also
        /// leaves tab order to its caller.
        /// </summary>
        private void CreateNewContactItem(ModifyConForm.CONTACTINFO contact, ContactItemCtrl ctrl, ContactItemCtrl.INFOTYPE it, GROUPTYPE gt, string content)
        {
            ArrayList alMenuItems = ctrl.GetAllMenuItems();
            ArrayList arrItemInfo = new ArrayList(alMenuItems);
            //这个arrItemInfo存放的是菜单项的信息,
            //所谓菜单项的信息，就是名称和类型值
            //当前类型值代表的菜单项信息应该被除掉，
            //因为此时该项还没有被加入到classItems里面
            for (int i = 0; i < alMenuItems.Count; i++)
            {
                ContactItemCtrl.ITEMINFO menuInfo = (ContactItemCtrl.ITEMINFO)alMenuItems[i];
                if (htItems.ContainsKey(menuInfo.type))
                {
                    arrItemInfo.Remove(alMenuItems[i]);
                }
            }

            if (arrItemInfo.Count == 0)
            {
                return;
            }

            //控件紧连布局.
            //1.获得y坐标
            Point ptTemp = this.GetGrpLastItemLocation(ctrl);

            Point ptLoc = new Point(ptTemp.X, ptTemp.Y + this.GetItemSize(ctrl).Height + nSpace);
            ContactItemCtrl tmp = new ContactItemCtrl("", "aa", ptLoc);

            ContactItemCtrl.ITEMINFO info = (ContactItemCtrl.ITEMINFO)arrItemInfo[0];
            tmp.SetDefaultItem(info);
            // The type is set to it right away, so the control's Name and the key used later come
            // from it, not from the first free entry.
            tmp.SetType(it);
            tmp.Name = tmp.GetInfoType().ToString();
            tmp.EventHandlerAdd += new EventHandler(add_Click);
            tmp.EventHandlerDel += new EventHandler(del_Click);
            tmp.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);

            CTRLITEM_INFO info0;
            info0.cic = tmp;
            info0.ptLocation = ptLoc;
            info0.szSize = this.GetItemSize(ctrl);

            info0.grpType = gt;

            Hashtable tempItems = new Hashtable();
            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO info1 = (CTRLITEM_INFO)de.Value;
                ContactItemCtrl ctrl1 = info1.cic;

                //第一步：重新设置y坐标
                if (info1.cic.Location.Y >= ptLoc.Y)
                {
                    info1.ptLocation = new Point(info1.cic.Location.X, info1.cic.Location.Y + this.GetItemSize(ctrl).Height + nSpace);
                    ctrl1.Location = info1.ptLocation;
                    tempItems.Add(ctrl1.GetInfoType(), info1);
                }
            }

            foreach (DictionaryEntry de in tempItems)
            {
                if (htItems.Contains(de.Key))
                {
                    htItems.Remove(de.Key);
                    htItems.Add(de.Key, de.Value);
                }
            }

            ArrayList arrtemp = new ArrayList();
            //... 所有的菜单项
            ArrayList alAllInfo = ctrl.GetAllMenuItems();

            ContactItemCtrl.ITEMINFO[] itemary = (ContactItemCtrl.ITEMINFO[])alAllInfo.ToArray(typeof(ContactItemCtrl.ITEMINFO));

            for (int j = 0; j < alAllInfo.Count; j++)
            {
                ContactItemCtrl.ITEMINFO de = itemary[j];
                arrtemp.Add(de);

            }


            // Replaces the default caption picked from the first free entry with the caption given
            // by the caller, so the row reads as that type.
            ContactItemCtrl.ITEMINFO itemContent;

            itemContent.item = new CMenuExItem(content);
            itemContent.name = content;
            itemContent.type = it;
            tmp.SetDefaultItem(itemContent);
            ContactItemCtrl.ITEMINFO[] items = (ContactItemCtrl.ITEMINFO[])alAllInfo.ToArray(typeof(ContactItemCtrl.ITEMINFO));
            for (int i = 0; i < alAllInfo.Count; i++)
            {
                tmp.SetMenuItem(items[i].name, tmp, items[i].type);
            }

            tmp.SetType(it);
            tmp.Invalidate();

            // Registered under it. The caller must pass a type not already in htItems, or
            // Hashtable.Add throws.
            this.AddContactItem(htItems, tmp.GetInfoType(), info0);

            this.vScrollBar.Maximum = this.vScrollBar.Maximum + 61;

            this.plAll.Invalidate();
            this.plBottom.Invalidate();
            this.SetGrpCaptionLabelLoc();

        }
        /// <summary>
        /// For each extra field filled in contact, adds a row of that type below the matching
        /// group, using an existing row as the template for menu and size. Phone rows use the
        /// mobile row and the home address row uses the business address row. The web page row uses
        /// the pager row and sits in the "other" group. Mobile, business address and first e-mail
        /// need no new row because the default rows already show them.
        /// </summary>
        public void SupplyContactItem(ModifyConForm.CONTACTINFO contact)
        {
            CTRLITEM_INFO item;
            ContactItemCtrl cic;

            if (contact.strBusinessTelephoneNumber != null && contact.strBusinessTelephoneNumber != "")
            {
                item = (CTRLITEM_INFO)htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                cic = new ContactItemCtrl();
                cic = item.cic;
                this.CreateNewContactItem(contact, cic, ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "工作电话");
            }

            if (contact.strBusiness2TelephoneNumber != null && contact.strBusiness2TelephoneNumber != "")
            {
                item = (CTRLITEM_INFO)htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                cic = new ContactItemCtrl();
                cic = item.cic;
                this.CreateNewContactItem(contact, cic, ContactItemCtrl.INFOTYPE.CONTACT_BUSINESS_TELEPHONENUMBER_TWO, GROUPTYPE.GROUPTYPE_PHONENUMBER, "工作电话2");
            }
            if (contact.strHomeTelephoneNumber != null && contact.strHomeTelephoneNumber != "")
            {
                item = (CTRLITEM_INFO)htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                cic = item.cic;
                this.CreateNewContactItem(contact, cic, ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "家庭电话");
            }
            if (contact.strHome2TelephoneNumber != null && contact.strHome2TelephoneNumber != "")
            {
                item = (CTRLITEM_INFO)htItems[ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER_TWO];
                cic = item.cic;
                this.CreateNewContactItem(contact, cic, ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER_TWO, GROUPTYPE.GROUPTYPE_PHONENUMBER, "家庭电话2");
            }
            if (contact.strAssistantTelephoneNumber != null && contact.strAssistantTelephoneNumber != "")
            {
                item = (CTRLITEM_INFO)htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                cic = new ContactItemCtrl();
                cic = item.cic;
                this.CreateNewContactItem(contact, cic, ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "助理电话");
            }
            if (contact.strCompanyTelephoneNumber != null && contact.strCompanyTelephoneNumber != "")
            {
                item = (CTRLITEM_INFO)htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                cic = new ContactItemCtrl();
                cic = item.cic;
                this.CreateNewContactItem(contact, cic, ContactItemCtrl.INFOTYPE.CONTACT_COMP_TELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "公司电话");
            }
            if (contact.strCarTelephoneNumber != null && contact.strCarTelephoneNumber != "")
            {
                item = (CTRLITEM_INFO)htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                cic = new ContactItemCtrl();
                cic = item.cic;
                this.CreateNewContactItem(contact, cic, ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "自定义");
            }

            // Only strHomeAddressCity is checked, because Form1_Load packs country, city and
            // street for a home address into that one field.
            if (contact.strHomeAddressCity != null && contact.strHomeAddressCity != "")
            {
                item = (CTRLITEM_INFO)htItems[ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY];
                cic = new ContactItemCtrl();
                cic = item.cic;
                this.CreateNewContactItem(contact, cic, ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_CITY, GROUPTYPE.GROUPTYPE_ADDRESS, "家庭地址");
            }
            if (contact.strWebPage != null && contact.strWebPage != "")
            {
                item = (CTRLITEM_INFO)htItems[ContactItemCtrl.INFOTYPE.CONTACT_PAGER];
                cic = new ContactItemCtrl();
                cic = item.cic;
                this.CreateNewContactItem(contact, cic, ContactItemCtrl.INFOTYPE.CONTACT_WEBPAGE, GROUPTYPE.GROUPTYPE_OTHERINFO, "个人主页");
            }
            // Repaints so the new rows are added, then renumbers tab order once for all of them.
            this.Invalidate();
            this.SetTBTabIndex();
        }
        /// <summary>
        /// Adds rows for the filled fields, then walks htItems and puts each row's text from the
        /// matching struct field. Types whose case does nothing, and types with no case, keep
        /// whatever text they already have.
        /// </summary>
        public void SetContactInfo(ModifyConForm.CONTACTINFO contact)
        {
            this.SupplyContactItem(contact);
            foreach (DictionaryEntry de in htItems)
            {
                CTRLITEM_INFO item = (CTRLITEM_INFO)de.Value;
                ContactItemCtrl cic = item.cic;
                // Keys are info types, so the switch works on the key; it always matches the row's
                // current type, which menuItem_Click keeps in step.
                switch ((ContactItemCtrl.INFOTYPE)de.Key)
                {
                    case ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER:
                        cic.SetTextBoxCon(contact.strMobileTelephoneNumber);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER:
                        cic.SetTextBoxCon(contact.strAssistantTelephoneNumber);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER:
                        cic.SetTextBoxCon(contact.strBusinessTelephoneNumber);
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSINESS_TELEPHONENUMBER_TWO:
                        cic.SetTextBoxCon(contact.strBusiness2TelephoneNumber);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER:
                        cic.SetTextBoxCon(contact.strHomeTelephoneNumber);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER_TWO:
                        cic.SetTextBoxCon(contact.strHome2TelephoneNumber);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_COMP_TELEPHONENUMBER:
                        cic.SetTextBoxCon(contact.strCompanyTelephoneNumber);
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER:
                        cic.SetTextBoxCon(contact.strCarTelephoneNumber);
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY:
                        cic.SetTextBoxCon(contact.strBusinessAddressCity);
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_CITY:
                        cic.SetTextBoxCon(contact.strHomeAddressCity);
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR:
                        cic.SetTextBoxCon(contact.strEmail1Address);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_TWO:
                        cic.SetTextBoxCon(contact.strEmail2Address);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_COMP_NAME:
                        cic.SetTextBoxCon(contact.strCompanyName);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_DEPARTMENT:
                        cic.SetTextBoxCon(contact.strDepartment);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_JOBTITLE:
                        cic.SetTextBoxCon(contact.strJobTitle);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_WEBPAGE:
                        cic.SetTextBoxCon(contact.strWebPage);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_NAME:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_ANNIVERSARY:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BIRTHDAY:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_COUNTRY:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_POSTALCODE:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_STATE:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_STREET:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_FAXNUMBER:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_OFFICELOCATION:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_PAGER:
                        cic.SetTextBoxCon(contact.strPager);
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_HOME:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_WORK:
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_OTHER:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes through the text box's own text property.
        /// </summary>
        public void SetName(string value)
        {
            this.tbName.text = value;
        }

        /// <summary>
        /// Turns an empty name into null, which the empty-contact test in btnConfirm_Click and the
        /// vCard builder both treat as "no name".
        /// </summary>
        public string GetName()
        {
            string ret = this.tbName.text;
            if (ret == null || ret == "")
            {
                return null;
            }

            return ret;
        }

        public void SetHead(Image image)
        {
            this.pbHead.Image = image;
        }

        /// <summary>
        /// Builds a fresh CONTACTINFO from the rows. Only phone, address city and e-mail rows are
        /// read back; every other field stays null or 0. The name comes from tbName and the id from
        /// the loaded contact. The result is also kept in newContact.
        /// </summary>
        public ModifyConForm.CONTACTINFO GetContactInfo()
        {
            ModifyConForm.CONTACTINFO info;
            info = new ModifyConForm.CONTACTINFO();
            ModifyConForm.CTRLITEM_INFO temp;
            ContactItemCtrl cic;
            string strCon;
            foreach (DictionaryEntry de in htItems)
            {
                temp = (ModifyConForm.CTRLITEM_INFO)de.Value;
                cic = temp.cic;
                strCon = cic.GetTextBoxCon();
                switch ((ContactItemCtrl.INFOTYPE)de.Key)
                {
                    case ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER:
                        info.strMobileTelephoneNumber = strCon;
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER:
                        info.strAssistantTelephoneNumber = strCon;
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER:
                        info.strBusinessTelephoneNumber = strCon;
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSINESS_TELEPHONENUMBER_TWO:
                        info.strBusiness2TelephoneNumber = strCon;
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER:
                        info.strHomeTelephoneNumber = strCon;
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER_TWO:
                        info.strHome2TelephoneNumber = strCon;
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY:
                        info.strBusinessAddressCity = strCon;
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_CITY:
                        info.strHomeAddressCity = strCon;
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR:
                        info.strEmail1Address = strCon;
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_TWO:
                        info.strEmail2Address = strCon;
                        break;
                }
            }

            info.strName = this.GetName();
            // The id always comes from the loaded card, so in modify mode the request targets the
            // same contact. In add mode it is whatever the card handed to the constructor carried.
            info.lId = this._contact.lId;

            this.newContact = info;

            return info;
        }

        private void btnCancel_Click(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Submits the dialog. In read-only mode it only closes. It refuses a contact with no
        /// content, and closes without sending when nothing changed and photo sync is off.
        /// Otherwise it builds a vCard from the rows and sends a modify request (with an optional
        /// photo upload first) or a create request. It then disables itself until StopBlock,
        /// ModifyFailHandle or Clear enables it again.
        /// </summary>
        private void btnConfirm_Click(object sender, MouseEventArgs e)
        {

            // Read-only dialogs end here, so nothing is built or sent even though the button stays
            // clickable.
            if (_isAllowModifyInfo == false)
            {
                this.Close();
                return;
            }

            ModifyConForm.CONTACTINFO contactTemp = this.GetContactInfo();

            // Treats the contact as empty when every field is null or 0. The business address
            // city, first e-mail and mobile number also count as empty when they are "".
            // GetContactInfo fills only a few fields, so in practice the result depends on the
            // name and the phone, address and e-mail rows.
            if (contactTemp.strAnniversary == 0 && contactTemp.strAssistantName == null
              && contactTemp.strAssistantTelephoneNumber == null && contactTemp.strBirthday == 0 &&
              contactTemp.strBusiness2TelephoneNumber == null && (contactTemp.strBusinessAddressCity == null ||
              contactTemp.strBusinessAddressCity == "") && contactTemp.strBusinessAddressCountry == null &&
              contactTemp.strBusinessAddressPostalCode == null &&
              contactTemp.strBusinessAddressState == null && contactTemp.strBusinessAddressStreet == null &&
              contactTemp.strBusinessFaxNumber == null && contactTemp.strBusinessTelephoneNumber == null &&
              contactTemp.strCarTelephoneNumber == null && contactTemp.strCompanyName == null && contactTemp.strCompanyTelephoneNumber ==
              null && contactTemp.strDepartment == null && (contactTemp.strEmail1Address == null || contactTemp.strEmail1Address == "") && contactTemp.strEmail2Address == null && contactTemp.strFamilyName == null &&
              contactTemp.strHome2TelephoneNumber == null && contactTemp.strHomeAddressCity == null &&
              contactTemp.strHomeAddressCountry == null && contactTemp.strHomeAddressPostalCode == null &&
              contactTemp.strHomeAddressState == null && contactTemp.strHomeAddressStreet == null &&
              contactTemp.strHomeFaxNumber == null && contactTemp.strHomeTelephoneNumber == null &&
              contactTemp.strIMAddress == null && contactTemp.strJobTitle == null &&
              (contactTemp.strMobileTelephoneNumber == null || contactTemp.strMobileTelephoneNumber == "") && contactTemp.strName == null && contactTemp.strNickName == null &&
              contactTemp.strOfficeLocation == null && contactTemp.strOtherAddressCity == null &&
              contactTemp.strOtherAddressCountry == null && contactTemp.strOtherAddressPostalCode == null &&
              contactTemp.strOtherAddressState == null && contactTemp.strOtherAddressStreet == null &&
              contactTemp.strPager == null && contactTemp.strRadioTelephoneNumber == null &&
              contactTemp.strSpouse == null && contactTemp.strWebPage == null)
            {
                VallaZaExceptionTipForm ef = new VallaZaExceptionTipForm("您未填写任何内容，将无法保存。");
                ef.ShowDialog();
                return;
            }

            // Any row reporting a changed value counts as a change; the loop stops at the first
            // one.
            bool ctrlValueChanged = false;

            ModifyConForm.CTRLITEM_INFO ctrlInfo;
            ContactItemCtrl tempCic;
            foreach (DictionaryEntry de in htItems)
            {
                ctrlInfo = (ModifyConForm.CTRLITEM_INFO)de.Value;
                tempCic = ctrlInfo.cic;
                if (tempCic.IsControlsValueChanged)
                {
                    ctrlValueChanged = true;
                    break;
                }
            }


            // With no row change, no name change and the sync box unchecked, there is nothing to
            // send and the form just closes.
            if (ctrlValueChanged == false && _isValueChanged == false && cbSync.Checked == false)
            {
                this.Close();
                return;
            }


            // Only the name, id, mobile, home and business phones and the first e-mail are copied
            // into the new card; the other phone types and the second e-mail read from the rows
            // are not sent.
            vCard card = new vCard();
            if (contactTemp.strName != null && contactTemp.strName != "")
            {
                card.FormattedName = contactTemp.strName;
            }

            if (contactTemp.lId != null && contactTemp.lId != "")
            {
                card.UniqueId = contactTemp.lId;
            }

            if (contactTemp.strMobileTelephoneNumber != null && contactTemp.strMobileTelephoneNumber != "")
            {
                vCardPhone phone = new vCardPhone(contactTemp.strMobileTelephoneNumber, vCardPhoneTypes.Cell);
                card.Phones.Add(phone);
            }

            if (contactTemp.strHomeTelephoneNumber != null && contactTemp.strHomeTelephoneNumber != "")
            {
                vCardPhone phone = new vCardPhone(contactTemp.strHomeTelephoneNumber, vCardPhoneTypes.Home);
                card.Phones.Add(phone);
            }

            if (contactTemp.strBusinessTelephoneNumber != null && contactTemp.strBusinessTelephoneNumber != "")
            {
                vCardPhone phone = new vCardPhone(contactTemp.strBusinessTelephoneNumber, vCardPhoneTypes.Business);//businessTelephone
                card.Phones.Add(phone);
            }

            if (contactTemp.strEmail1Address != null && contactTemp.strEmail1Address != "")
            {
                vCardEmailAddress address = new vCardEmailAddress(contactTemp.strEmail1Address, vCardEmailAddressType.Internet);
                card.EmailAddresses.Add(address);
            }

            // Both delivery addresses are always added, even when empty. Each puts country, state,
            // city and street joined without separators into City, so "A", null, "B", null becomes
            // "AB", because concatenating null gives an empty string.
            vCardDeliveryAddress address1 = new vCardDeliveryAddress();
            address1.AddressType = vCardDeliveryAddressTypes.Home;
            address1.City = contactTemp.strHomeAddressCountry + contactTemp.strHomeAddressState + contactTemp.strHomeAddressCity + contactTemp.strHomeAddressStreet;

            vCardDeliveryAddress address2 = new vCardDeliveryAddress();
            address2.AddressType = vCardDeliveryAddressTypes.Work;
            address2.City = contactTemp.strBusinessAddressCountry + contactTemp.strBusinessAddressState + contactTemp.strBusinessAddressCity + contactTemp.strBusinessAddressStreet;
            card.DeliveryAddresses.Add(address1);
            card.DeliveryAddresses.Add(address2);
            // Writes the card in the library's standard vCard text form into a StringWriter; the
            // resulting string is the payload of the request.
            vCardStandardWriter write = new vCardStandardWriter();
            TextWriter tw = new StringWriter();
            write.Write(card, tw);
            string str = tw.ToString();

           

            // Modify mode. A null checkbox stops it before anything is sent.
            if (_nIsAddConFlag == 1)
            {
                if (this.cbSync == null)
                {
                    return;
                }
                // The photo is sent before the modify request, using the loaded contact's id.
                if (this.cbSync.Checked)
                {
                    ModifyConHead(contactTemp.lId);
                }

                this._sendPacketToMobileServer.sendModifyContactPacket(str);

                // Read right after the send, so it holds the id of the request just sent.
                _currModiHandleTranId = _sendPacketToMobileServer.ModiConTranId.ToString();
            }
            else if (_nIsAddConFlag == 0)
            {
                // In add mode the new contact's id is not known here, so the checkbox state is
                // only recorded and no photo is sent.
                _ifAddHeadWhileAddCon = cbSync.Checked;
                this._sendPacketToMobileServer.sendCreateContactPacket(str);
            }
            // Stays disabled until the owner calls StopBlock or ModifyFailHandle, or Clear runs,
            // so one submit can't send twice.
            btnConfirm.Enabled = false;
        }

        /// <summary>
        /// Sends the current photo for uniqueId when the sync box is checked and pbHead has an
        /// image. Calls from another thread are passed to the UI thread with Invoke, because the
        /// checkbox and picture box are read here.
        /// </summary>
        public void ModifyConHead(string uniqueId)
        {
            if (base.InvokeRequired)
            {
                ModifyConHeadDelegate d = new ModifyConHeadDelegate(ModifyConHead);
                this.Invoke(d, new object[] { uniqueId });
                return;
            }

            if (this.pbHead == null)
            {
                return;
            }
            if (this.cbSync.Checked && this.pbHead.Image != null)
            {
                Image img = this.pbHead.Image;
                MemoryStream msHead = new MemoryStream();
                // The photo is always encoded as JPEG, whatever its source format.
                img.Save(msHead, System.Drawing.Imaging.ImageFormat.Jpeg);
                // Saving leaves the stream position at the end, so it is rewound before the bytes
                // are read.
                msHead.Seek(0, SeekOrigin.Begin);

                if (msHead.Length > 0)
                {
                    byte[] headPic = ModifyHeadImg.StreamToBytes(msHead);
                    // The byte count is sent together with the bytes; an empty encoding was
                    // already filtered out by the Length check.
                    this._sendPacketToMobileServer.sendModifyConHeadPacket(uniqueId, headPic, headPic.Length);
                }
            }


        }

        /// <summary>
        /// Keeps at most one "more info" window. While its handle is alive, the window is activated
        /// and shown with style 1. Otherwise a new one is created and handed the current photo,
        /// name and one phone number, and its handle is stored.
        /// </summary>
        public void btnMoreInfo_Click(object sender, MouseEventArgs e)
        {
            if (_moreInfoFrmHandle == IntPtr.Zero)
            {
                _mmif = new ConMoreInfoForm(0, false, 0);
                _mmif.HandleDestroyed += new EventHandler(_mmif_HandleDestroyed);
                _mmif.Show();
                _mmif.SetHeadImg(this.pbHead.Image);
                _mmif.SetName(tbName.text);
                _mmif.SetPhoneNum(this.GetOnePhoneNum());
                _moreInfoFrmHandle = _mmif.Handle;
            }
            else
            {
                this._mmif.Activate();
                Common_s.ShowWindow_InStyle(_mmif.Handle, 1);
            }
        }

        /// <summary>
        /// Clears the stored handle so the next click creates a new window instead of reusing a
        /// closed one.
        /// </summary>
        void _mmif_HandleDestroyed(object sender, EventArgs e)
        {
            this._moreInfoFrmHandle = IntPtr.Zero;
        }
        /// <summary>
        /// Builds a menu entry 70 pixels wide with the given caption, parent control and info type,
        /// and appends it to arrList.
        /// </summary>
        private void AddContactMenuItem(ArrayList arrList, string strMenuName, Control parControl,
           ContactItemCtrl.INFOTYPE type)
        {
            ContactItemCtrl.ITEMINFO info;
            info = new ContactItemCtrl.ITEMINFO();
            info.item = new CMenuExItem(strMenuName);
            info.item.SetWidth(70);
            info.item.SetParentControl(parControl);
            info.type = type;
            arrList.Add(info);
        }

        private delegate void  ModifyConHeadDelegate(string uniqueId);

        /// <summary>
        /// Empties every row, the name and the sync box and re-enables submit; rows added for extra
        /// fields stay on screen, just blank.
        /// </summary>
        public void Clear()
        {
            //清除联系人所有项.
            ModifyConForm.CTRLITEM_INFO info;
            ContactItemCtrl cic;
            foreach (DictionaryEntry de in this.htItems)
            {
                info = (ModifyConForm.CTRLITEM_INFO)de.Value;
                cic = info.cic;
                cic.SetTextBoxCon("");
            }

            this.tbName.text = "";
            this.cbSync.Checked = false;

            this.btnConfirm.Enabled = true;
        }
        /// <summary>
        /// Per-row record stored in htItems. It is a struct, so a copy read from the table must be
        /// stored back under its key for changes to grpType or ptLocation to persist. cic is a
        /// reference, so changes made through it apply directly to the control.
        /// </summary>
        private struct CTRLITEM_INFO
        {
            public ModifyConForm.GROUPTYPE grpType;
            public ContactItemCtrl cic;
            public Point ptLocation;
            public Size szSize;

        }

        /// <summary>
        /// 用于占位:
        /// 电话，地址,email,company,其他的一些信息
        /// </summary>
        public enum GROUPTYPE
        {
            /// <summary>
            /// Group ids used to lay out rows and captions; the zero value is the phone group,
            /// which is also what a record gets when grpType is never set.
            /// </summary>
            GROUPTYPE_PHONENUMBER = 0,
            GROUPTYPE_ADDRESS,
            GROUPTYPE_EMAIL,
            GROUPTYPE_COMPANY,
            GROUPTYPE_OTHERINFO,
        }

        #region " --- 头像编辑 ---- "

        /// <summary>
        /// Opens the photo editor modally with the current photo. The editor calls ShowNew through
        /// a delegate to pass back a new photo, and raises EventHandlerCancel to close through
        /// CloseModHeadForm.
        /// </summary>
        private void btnModifyHead_Click(Object obj, EventArgs e)
        {
            modHead = new ModifyHeadImg(pbHead.Image, 99);
            modHead.SetMobileServer(_sendPacketToMobileServer);
            modHead.Name = "ModifyHeadImg";
            modHead.EventHandlerCancel += new EventHandler(CloseModHeadForm);

            modHead.SetUpdateHeadDeleg(new ModifyHeadImg.UpdateNewHeadDelegate(ShowNew));
            modHead.ParentControl = this;
            modHead.ShowDialog();
        }

        /// <summary>
        /// Closes and disposes the editor and clears the reference, so ShowNew does nothing for an
        /// editor that is gone.
        /// </summary>
        private void CloseModHeadForm(Object obj, EventArgs e)
        {
            if ((modHead != null))
            {
                modHead.Close();
                modHead.Dispose();
                modHead = null;
            }
        }

        /// <summary>
        /// Pulls the new photo from the open editor and shows it scaled to szSmallHead (30x30). The
        /// picture box keeps its previous image when the editor returns null.
        /// </summary>
        public void ShowNew()
        {
            if (modHead != null)
            {
                Image img = modHead.GetNewHead(1);
                Bitmap btmImgSmall = null;
                if (img != null)
                {
                    btmImgSmall = new Bitmap(img, this.szSmallHead);
                    this.pbHead.Image = btmImgSmall;
                }
            }
        } 
        #endregion

        #region " ---  获取第一个电话号码  --- "

        /// <summary>
        /// Returns a non-empty number from the mobile, assistant, business, second business, home
        /// or second home rows, or "" when none is filled. Every match overwrites ret, so when
        /// several are filled the one returned is the last in Hashtable enumeration order, which
        /// does not follow screen order.
        /// </summary>
        public string GetOnePhoneNum()
        {
            string ret = "";
            ModifyConForm.CTRLITEM_INFO temp;
            ContactItemCtrl cic;
            string strCon;
            foreach (DictionaryEntry de in htItems)
            {
                temp = (ModifyConForm.CTRLITEM_INFO)de.Value;
                cic = temp.cic;
                strCon = cic.GetTextBoxCon();
                switch ((ContactItemCtrl.INFOTYPE)de.Key)
                {
                    case ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER:
                        if (strCon != "" && strCon != null)
                        {
                            ret = strCon;
                        }
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER:
                        if (strCon != "" && strCon != null)
                        {
                            ret = strCon;
                        }
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER:
                        if (strCon != "" && strCon != null)
                        {
                            ret = strCon;
                        }
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_BUSINESS_TELEPHONENUMBER_TWO:
                        if (strCon != "" && strCon != null)
                        {
                            ret = strCon;
                        }
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER:
                        if (strCon != "" && strCon != null)
                        {
                            ret = strCon;
                        }
                        break;

                    case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER_TWO:
                        if (strCon != "" && strCon != null)
                        {
                            ret = strCon;
                        }
                        break;
                    case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_NAME:
                        break;

                }
            }

            return ret;

        } 
        #endregion

        /// <summary>
        /// Gives rows tab indexes in top-to-bottom order. It copies the records into an ArrayList,
        /// sorts them by Y with MyCompare, and hands out nCurrTabIndex + 1, + 2 and so on. Five
        /// rows after the header get 5 to 9, and the next call continues at 10. An empty table
        /// returns at once.
        /// </summary>
        public void SetTBTabIndex()
        {
            if (htItems.Count <= 0)
            {
                return;
            }

            // The sorted copy is what gets iterated, so the remove and add on htItems below do not
            // break an active enumeration.
            ArrayList fromHT = new ArrayList();

            foreach (DictionaryEntry de in htItems)
            {
                fromHT.Add(de.Value);
            }

            MyCompare mp = new MyCompare();
            fromHT.Sort(mp);

            ContactItemCtrl item;
            ModifyConForm.CTRLITEM_INFO info;
            int iTemp;
            foreach (ModifyConForm.CTRLITEM_INFO cf in fromHT)
            {
                item = cf.cic;

                if (htItems.ContainsKey(cf.cic.GetInfoType()))
                {
                    info = (ModifyConForm.CTRLITEM_INFO)htItems[cf.cic.GetInfoType()];
                    // TabIndex is set on the control through the record's reference; the remove
                    // and add only store the same record again.
                    info.cic.TabIndex = ++nCurrTabIndex;
                    htItems.Remove(cf.cic.GetInfoType());
                    htItems.Add(cf.cic.GetInfoType(), info);
                    iTemp = info.cic.TabIndex;

                }

            }
        }

        /// <summary>
        /// Disables submit, for example while a request is in progress.
        /// </summary>
        public void BlockUI()
        {
            this.btnConfirm.Enabled = false;
        }

        public void StopBlock()
        {
            this.btnConfirm.Enabled = true;
        }

        public void SetMainForm(Form1 form)
        {
            this._mainForm = form;
        }

        /// <summary>
        /// Returns the shown photo only when uniqueId equals the loaded contact's id, otherwise
        /// null. uniqueId must not be null, since Equals is called on it.
        /// </summary>
        public Image GetOneModifiedHead(string uniqueId)
        {
            if (uniqueId.Equals(this._contact.lId))
            {
                return this.pbHead.Image;
            }

            return null;
        }

        /// <summary>
        /// Re-enables submit after a failed request so the user can try again.
        /// </summary>
        public void ModifyFailHandle()
        {
            this.btnConfirm.Enabled = true;
        }

        public string GetCurrContactTranId()
        {
            return _currModiHandleTranId;
        }
        /// <summary>
        /// false locks the dialog: the photo controls, sync box, name box and every row are
        /// disabled and the submit button gets a different caption. true undoes all of this. It
        /// covers only rows in htItems at the time of the call, and it does not change
        /// _isAllowModifyInfo, which decides what submit does. Calls from another thread are passed
        /// to the UI thread.
        /// </summary>
        public void BlockUI_UnEnabledModifyInfo_ByFlag(bool flag)
        {
            if (base.InvokeRequired)
            {
                BlockUI_UnEnabledModifyInfo_ByFlag_Deleg d = new BlockUI_UnEnabledModifyInfo_ByFlag_Deleg(BlockUI_UnEnabledModifyInfo_ByFlag);
                this.Invoke(d, new object[] { flag });
                return;
            }
            //如果为Block状态，则修改信息应该不可以被允许.
            if (flag == false)
            {
                this.btnModifyHead.Enabled = false;
                this.pbHead.Enabled = false;
                this.cbSync.Enabled = false;
                this.tbName.SetReadOnly(true);
                this.btnConfirm.Text = "确定";
                DictionaryEntry de;
                ModifyConForm.CTRLITEM_INFO ctrl;
                foreach (object obj in htItems)
                {
                    de = (DictionaryEntry)obj;
                    ctrl = (ModifyConForm.CTRLITEM_INFO)de.Value;
                    ctrl.cic.SetEnAbled(false);
                }
            }
            else
            {
                this.btnModifyHead.Enabled = true;
                this.pbHead.Enabled = true;
                this.cbSync.Enabled = true;
                this.tbName.SetReadOnly(false);
                this.btnConfirm.Text = "提交";
                DictionaryEntry de;
                ModifyConForm.CTRLITEM_INFO ctrl;
                foreach (object obj in htItems)
                {
                    de = (DictionaryEntry)obj;
                    ctrl = (ModifyConForm.CTRLITEM_INFO)de.Value;
                    ctrl.cic.SetEnAbled(true);
                }
            }

        }
        private delegate void BlockUI_UnEnabledModifyInfo_ByFlag_Deleg(bool isBlock);

        public Image GetHeadImg()
        {
            return this.pbHead.Image;
        }

        /// <summary>
        /// Marks the name as changed whenever the box differs from the card's FormattedName, and
        /// clears the mark when it is typed back to the same value. FormattedName must not be null,
        /// since Equals is called on it.
        /// </summary>
        private void tbName_TextChanged(object sender, EventArgs e)
        {
            if (this._card.FormattedName.Equals(tbName.text))
            {
                this._isValueChanged = false;
            }
            else
            {
                this._isValueChanged = true;
            }
        }
        #endregion

        /// <summary>
        /// Orders row records by the Y of their controls, ascending, for SetTBTabIndex.
        /// </summary>
        private class MyCompare : IComparer
        {
            public int Compare(Object x, Object y)
            {
                ModifyConForm.CTRLITEM_INFO tempx = (ModifyConForm.CTRLITEM_INFO)x;
                ModifyConForm.CTRLITEM_INFO tempy = (ModifyConForm.CTRLITEM_INFO)y;

                // The difference of two Y values is negative, zero or positive as IComparer
                // requires. Form coordinates are far too small for the subtraction to overflow.
                return tempx.cic.Location.Y - tempy.cic.Location.Y;
            }
        }
    }
}
