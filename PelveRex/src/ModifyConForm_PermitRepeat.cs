/*
 * Edits or creates one phone contact: the Load handler turns a vCard into a name box, an avatar
 * and rows of typed phone and e-mail entry controls. Row buttons add, delete or retype rows, and
 * the submit handler reads the rows back into a new vCard. That vCard is sent to the phone or,
 * when adding without a connected phone, cached locally. Every row is recorded in _htItems, a
 * Hashtable from info type to a list of row records, and layout, tab order, reading and writing
 * all walk that table. The constructor prepares the scaled avatar, background images and type
 * lists that Load depends on.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.RealComControl;
using CSharpWin;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Collections.Generic;
using RealComVcard;
using System.Text.RegularExpressions;
using MelsaRia.RealComForm;
using MelsaRia.RealComControl.RealComButton;
using MelsaRia.RealComControl.RealComTextBox;
using PelveRex.userControl;

namespace PelveRex
{
	/// <summary>
	/// _nIsAddConFlag selects the mode. A value of 0 adds a contact: the add title is set, the
	/// more-info button is disabled and a create packet is sent on submit. A value of 1 modifies an
	/// existing contact: the title is built from the name and a modify packet is sent. For any
	/// other value, submit builds the vCard but sends nothing.
	/// </summary>
	public class ModifyConForm_PermitRepeat : RealComBaseForm//实现修改联系人信息的Form窗体
    {
        #region Properties
        /// <summary>
        /// Reads and writes the same backing field as IsAllowModifyInfo, so either name changes the
        /// same flag.
        /// </summary>
        public Boolean IsAllowModifyInfo1
        {
            get { return _isAllowModifyInfo; }
            set { _isAllowModifyInfo = value; }
        }
        /// <summary>
        /// The flag is applied to the controls only once, at the end of Load through
        /// BlockUI_UnEnabledModifyInfo_ByFlag. Setting it later changes what submit does but leaves
        /// the controls as they were. When false, submit just closes the form.
        /// </summary>
        public Boolean IsAllowModifyInfo
        {
            get { return _isAllowModifyInfo; }
            set { _isAllowModifyInfo = value; }
        }
        /// <summary>
        /// Connection object used for every outgoing packet: modify, create and head image. Submit
        /// and ModifyConHead call it; only the add paths and SendPacketToModifyHead check it for
        /// null first.
        /// </summary>
        public SendPacketToMobileServer SendPacketToMobileServer
        {
            get { return _sendPacketToMobileServer; }
            set { _sendPacketToMobileServer = value; }
        }
        /// <summary>
        /// Set at the end of an add-mode submit from modHead.isChangedHead, so callers can tell
        /// afterwards whether the user also picked a new avatar while adding.
        /// </summary>
        public Boolean IfAddHeadWhileAddCon
        {
            get { return _ifAddHeadWhileAddCon; }
            set { _ifAddHeadWhileAddCon = value; }
        }
        /// <summary>
        /// Mood, nickname and sex for the more-info window and the mood box come from here. It must
        /// be assigned before the form loads, because Load copies the mood only once.
        /// </summary>
        public ContactChatObj ContactServerInfo//从服务器端获取的单个联系人信息
        {
            get { return contactServerInfo; }
            set { contactServerInfo = value; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Form background colour; Load applies it before building controls.
        /// </summary>
        private Color baseClr = Common_s.formBackColor;
        private Color mainPanelClr = Color.FromArgb(247, 247, 247);
        private Size szPanel;
        private Point ptPanel;
        private ArrayList alPhoneNumDrpItems = new ArrayList();
        private ArrayList alAddrDrpItems = new ArrayList();
        /// <summary>
        /// Top-left of the first phone row inside plAll. Every later row is placed relative to it
        /// in steps of nCtrlHeight + nSpace.
        /// </summary>
        private int nFirstCicY = 180;
        private int nFirstCicX = 95;
        private int nHeadX = 30;

        private ArrayList alPhoneNums = new ArrayList();
        private Image _imgHeadBig;
        private Image _imgHeadSmall;
        /// <summary>
        /// Transaction id captured right after a modify packet is sent. GetCurrContactTranId hands
        /// it out so callers can tie a reply to this form.
        /// </summary>
        private string _currModiHandleTranId;
        private SendPacketToMobileServer _sendPacketToMobileServer;
        private vCard _card;
        /// <summary>
        /// Mode switch passed to the constructor: 0 adds, 1 modifies. It decides card parsing in
        /// Load, the title, whether more-info is enabled, and which packet submit sends.
        /// </summary>
        private int _nIsAddConFlag = 0;
        /// <summary>
        /// ShowNew scales a newly chosen avatar to this 30x30 size. That small bitmap is what
        /// pbHead then holds and what ModifyConHead encodes and sends.
        /// </summary>
        private Size szSmallHead = new Size(30, 30);
        private Size szBigHead = new Size(100, 100);
        /// <summary>
        /// Vertical gap in pixels between rows. Added to nCtrlHeight, it gives the step used to
        /// place, push down and pull up rows.
        /// </summary>
        private int nSpace = 6;
        /// <summary>
        /// Maximum number of rows per group. add_Click refuses once a group already holds this
        /// many; for example, a ninth phone row is blocked.
        /// </summary>
        private int nSumEachGroup = 8;
        /// <summary>
        /// Row height measured once from the first row in Load and reused as the row pitch. It
        /// stays 0 until Load runs, so rows added earlier would overlap.
        /// </summary>
        private int nCtrlHeight = 0;
        /// <summary>
        /// True when the name text differs from the original card's formatted name. In modify mode
        /// it is one of the signals that prevents submit from closing without sending.
        /// </summary>
        private Boolean _isValueChanged = false;
        private Boolean _isAllowModifyInfo = true;

        //主区域背景Panel
        private CloudRealPanel plAll = null;
        //底部区域Panel
        private CloudRealPanel plBottom = null;

        private CloudRealPanel plBtn = null;
        //提交按钮
        private RealComButton btnConfirm = null;
        //取消按钮
        private RealComButton btnCancel = null;

        //用于显示头像的PictureBox
        private PictureBox pbHead = null;

        //展示输入姓名的文本框
        private RealComTextBox tbName = null;
        //展示输入心情短语的文本框
        private TextBox tbMood = null;
        //展示联系人心情短语
        private Label lbMood = null;
        //修改心情短语文本（指更换的心情短语内容）
        private Label lbMoodInfo = null;

        //姓名
        private Label lbName = null;
        //修改头像按钮
        private RealComButton btnModifyHead = null;
        //更多按钮
        private RealComButton btnMoreInfo = null;
        //同步设置Checkbox
        private Label cbSync = null;

        /// <summary>
        /// The single more-info window. btnMoreInfo_Click reuses it while _moreInfoFrmHandle is
        /// non-zero.
        /// </summary>
        private ConMoreInfoForm _mmif = null;

        /// <summary>
        /// Avatar editor; isChangedHead is read on submit. CloseModHeadForm sets it to null, and
        /// the submit checks are all guarded by a null test.
        /// </summary>
        ModifyHeadImg modHead = new ModifyHeadImg();
        /// <summary>
        /// When true, a modify-mode submit sends even when nothing appears changed.
        /// </summary>
        private Boolean _isForceModify = false;

        //鼠标是否移入头像
        private Boolean isMouseMove = false;

        //是否已选择过新头像
        private Boolean _isHeadChanged = false;


        /// <summary>
        /// Handle of the open more-info window, or IntPtr.Zero when none is open. It is cleared by
        /// that window's HandleDestroyed event.
        /// </summary>
        private IntPtr _moreInfoFrmHandle = IntPtr.Zero;
        /// <summary>
        /// Running tab index. It starts at the more-info button's index and is incremented for
        /// every row each time SetTBTabIndex runs, so it only grows.
        /// </summary>
        private int nCurrTabIndex = 0;

        private Form1 _mainForm = null;

        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Stores the inputs and builds the big avatar. It does not build any rows; those are
        /// created in Load, which runs when the form is first shown. form may be null, but the
        /// offline add path on submit needs it.
        /// </summary>
        public ModifyConForm_PermitRepeat(SendPacketToMobileServer sendPacketToMobileServer, vCard card, int modAddFlag, Image imgHead,Form1 form=null, Boolean isAllowMod = true,Boolean isForceModify=false)
        {

            _sendPacketToMobileServer = sendPacketToMobileServer;
            _card = card;
            _nIsAddConFlag = modAddFlag;
            _imgHeadSmall = imgHead;
            _isForceModify = isForceModify;
            if (form != null)
            {
                _mainForm = form;
            }
            _isAllowModifyInfo = isAllowMod;

            // Pre-scales the avatar to 90x90, falling back to the default big head picture when
            // imgHead is null. Load shrinks it again to 86x86 to fit the 92x92 picture box frame.
            if (imgHead != null)
            {
                Bitmap b = new Bitmap(this._imgHeadSmall, 90, 90);
                _imgHeadBig = b;
            }
            else
            {
                Bitmap b = new Bitmap(CloudRealImage.getImage("image\\sysHeads\\head-default-big.png"), 90, 90);
                _imgHeadBig = b;
            }
            // Creates plAll and wires the Load handler. SetPanelSize, SetPanelLocation and
            // everything in Load use plAll, so this call must come first.
            this.InitializeComponent();

            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.JUST_CANCEL;
            SetUnableMaxForm();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE; 
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            // Fills allPhoneTypeList and allEmailTypeList. Their order decides which type
            // GetNextType offers when the user adds a row.
            InitAllType();

            // The two frame images that the head picture box swaps between on hover. They are
            // loaded here so Load can assign the normal one at once.
            imgHeadBkgNormal = CloudRealImage.getImage("\\image\\mainform\\headBkg_normal_92.png");
            imgHeadBkgMove = CloudRealImage.getImage("\\image\\mainform\\headBkg.png");
        }

        /// <summary>
        /// Keeps the size in szPanel and applies it to plAll. plAll must already exist.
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
        /// Builds the whole dialog. The two default rows must be registered in _htItems before the
        /// tab order, the caption labels and SetContactInfo run, because all of them walk that
        /// table. The permission flag is applied last so rows created by SetContactInfo are covered
        /// too.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)//Form加载事件
        {
            this.BackColor = baseClr;
            SetCenterScreen();

            Point firstLoc = new Point(nFirstCicX, nFirstCicY);

            // One phone row and one e-mail row always exist; del_Click refuses to remove the last
            // row of a group. The e-mail row sits one pitch below the phone row; with a row height
            // of 24 it lands at (95, 210).
            ContactItemCtrl cic1 = new ContactItemCtrl("", "phone", firstLoc);
            // nCtrlHeight is taken from the first row, so every row is assumed to have the same
            // height.
            nCtrlHeight = GetItemSize(cic1).Height;
            ContactItemCtrl cic2 = new ContactItemCtrl("", "email", new Point(cic1.Location.X, cic1.Location.Y + nCtrlHeight + nSpace));

            // SetDefaultItem takes the first menu entry. The first SetMenuItem call must therefore
            // come before it, or there would be no entry to take.
            cic1.SetMenuItem("移动电话", cic1, ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER);
            cic1.SetDefaultItem(cic1.GetFirstMenu());
            cic1.SetMenuItem("工作电话", cic1, ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER);
            cic1.SetMenuItem("家庭电话", cic1, ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER);
            cic1.SetMenuItem("工作传真", cic1, ContactItemCtrl.INFOTYPE.CONTACT_BUSI_FAXNUMBER);
            cic1.SetMenuItem("家庭传真", cic1, ContactItemCtrl.INFOTYPE.CONTACT_HOME_FAXNUMBER);
            cic1.SetMenuItem("寻呼机", cic1, ContactItemCtrl.INFOTYPE.CONTACT_PAGER);
            cic1.SetMenuItem("自定义", cic1, ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER);
            cic1.SetMenuItem("其他", cic1, ContactItemCtrl.INFOTYPE.CONTACT_OTHER_TELEPHONENUMBER);
            // Records that the mobile type is in use, so GetNextType skips it. The e-mail list
            // gets the default e-mail type the same way below.
            existPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER);
            cic1.SetType(ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER);


            cic2.SetMenuItem("个人", cic2, ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR);
            cic2.SetDefaultItem(cic2.GetFirstMenu());
            cic2.SetMenuItem("家庭", cic2, ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_HOME);
            cic2.SetMenuItem("工作", cic2, ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_WORK);
            cic2.SetMenuItem("其他", cic2, ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_OTHER);
            cic2.SetType(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR);
            existEmailTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR);

            // Every row, including those made later, wires the same three handlers. Each handler
            // casts its sender to ContactItemCtrl.
            cic1.EventHandlerAdd += new EventHandler(add_Click);
            cic1.EventHandlerDel += new EventHandler(del_Click);
            cic1.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);
            CTRLITEM_INFO ctrl1 = new CTRLITEM_INFO();
            ctrl1.cic = cic1;
            ctrl1.ptLocation = firstLoc;
            ctrl1.szSize = new Size(cic1.Size.Width, cic1.Size.Height);
            ctrl1.grpType = SetCtrlGroup(cic1);

            cic2.EventHandlerAdd += new EventHandler(add_Click);
            cic2.EventHandlerDel += new EventHandler(del_Click);
            cic2.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);
            CTRLITEM_INFO ctrl2 = new CTRLITEM_INFO();
            ctrl2.cic = cic2;
            ctrl2.ptLocation = cic2.Location;
            ctrl2.szSize = new Size(cic2.Size.Width, cic2.Size.Height);
            ctrl2.grpType = SetCtrlGroup(cic2);

            // Each type gets its own fresh list. AddContactItem registers the list under the type
            // key on first use.
            ArrayList phoneList = new ArrayList();
            AddContactItem(_htItems, ctrl1.cic.GetInfoType(), ctrl1, phoneList);

            ArrayList emailList = new ArrayList();
            AddContactItem(_htItems, ctrl2.cic.GetInfoType(), ctrl2, emailList);

            AddContactItemToArr(alItems, ctrl1.cic.GetInfoType(), ctrl1);
            AddContactItemToArr(alItems, ctrl2.cic.GetInfoType(), ctrl2);

            this.pbHead = new PictureBox();
            this.pbHead.Location = new Point(nHeadX, 10);
            this.pbHead.Size = new Size(92, 92);
            this.pbHead.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbHead.BackColor = Color.Transparent;
            this.pbHead.Cursor = Cursors.Hand;
            // Shrinks the avatar by 6 px each way, 86x86, so the 92x92 frame background shows
            // around it.
            Bitmap temp = new Bitmap(_imgHeadBig, new Size(pbHead.Width - 6, pbHead.Height - 6));
            _imgHeadBig = temp;
            this.pbHead.Image = _imgHeadBig;
            this.pbHead.SizeMode = PictureBoxSizeMode.CenterImage;
            //被调用时的背景图片
            pbHead.BackgroundImage = imgHeadBkgNormal;
            pbHead.BackgroundImageLayout = ImageLayout.Stretch;

            this.pbHead.MouseMove += new MouseEventHandler(pbHead_MouseMove);
            this.pbHead.MouseLeave += new EventHandler(pbHead_MouseLeave);
            this.pbHead.MouseClick += new MouseEventHandler(btnModifyHead_Click);
            this.plAll.Controls.Add(this.pbHead);

            lbName = new Label();
            lbName.Location = new Point(pbHead.Location.X + pbHead.Width + 25, pbHead.Location.Y + 10);
            lbName.Text = "姓名:";
            lbName.Size = new Size(45, 20);
            lbName.BackColor = Color.Transparent;
            lbName.ForeColor = Color.FromArgb(27, 76, 138);
            Common_s.SetControlDrag(lbName, this);

            lbMood = new Label();
            lbMood.Location = new Point(pbHead.Location.X + pbHead.Width + 3, lbName.Location.Y + lbName.Height +10);
            lbMood.Text = "心情短语:";
            lbMood.Size = new Size(90, 20);
            lbMood.BackColor = Color.Transparent;
            lbMood.ForeColor = Color.FromArgb(27, 76, 138);
            Common_s.SetControlDrag(lbMood, this);

            tbName = new RealComTextBox();
            tbName.Location = new Point(lbName.Location.X + lbName.Width + 5, lbName.Location.Y - 3);
            tbName.Size = new Size(130, 20);

            tbName.font = new Font("宋体", 10, FontStyle.Regular, GraphicsUnit.Point, 134);
            tbName.Multiline = false;
            tbName.TabIndex = 0;
            tbName.Focus();
            EventHandler evt = new EventHandler(tbName_TextChanged);
            // The handler compares the text with the original card's name to keep _isValueChanged
            // current.
            tbName.SetTextChangedEventHandler(evt);

            tbMood = new TextBox();
            tbMood.Location = new Point(this.tbName.Location.X, lbMood.Location.Y - 3);
            tbMood.Size = new Size(230, this.tbName.Height*2);
            tbMood.Font = new Font("宋体", 10, FontStyle.Regular, GraphicsUnit.Point, 134);
            tbMood.Multiline = true;
            tbMood.BackColor = Common_s.PANEL_BACKCOLOR;
            tbMood.TabIndex = 1;
            tbMood.BorderStyle = BorderStyle.None;
            // The mood is display-only. It shows "-" unless ContactServerInfo was set with a
            // non-blank mood before Load.
            tbMood.ReadOnly = true;
            tbMood.Text = "-";
            if (this.contactServerInfo != null && !string.IsNullOrWhiteSpace(this.contactServerInfo.Mood))
            {
                this.tbMood.Text = this.contactServerInfo.Mood;

            }

            lbMoodInfo = new Label();
            lbMoodInfo.Location = new Point(this.tbName.Location.X, lbMood.Location.Y - 3);
            lbMoodInfo.Size = new Size(230, this.tbName.Height * 2);
            lbMoodInfo.Font = new Font("宋体", 10, FontStyle.Regular, GraphicsUnit.Point, 134);
            lbMoodInfo.TabIndex = 1;
            //更换头像按钮
            this.btnModifyHead = new RealComButton();
            this.btnModifyHead.Size = Common_s.COMMON_BUTTON_SIZE;
            this.btnModifyHead.Location = new Point(pbHead.Location.X + (pbHead.Width - this.btnModifyHead.Width) / 2, pbHead.Location.Y + pbHead.Height + 5);
            this.btnModifyHead.Text = "更换头像";
            this.btnModifyHead.ForeColor = Color.Black;
            this.btnModifyHead.BackColor = Color.Transparent;
            this.btnModifyHead.MouseClick += new MouseEventHandler(btnModifyHead_Click);
            this.btnModifyHead.TabIndex = 2;

            // When the setting HeadShowAndSyncSet/ShowType is "1" and a main form whose
            // onlineState is not 99 was given, avatar changes are disabled. Without a main form
            // they stay enabled.
            INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string syncShowFlag = ini.IniReadValue("HeadShowAndSyncSet", "ShowType");
            if (syncShowFlag == "1")
            {
                if (_mainForm != null && _mainForm.onlineState != (int)Common_s.OnlineState.Offline)
                {
                    this.btnModifyHead.Enabled = false;
                    this.pbHead.Enabled = false;
                }
            }

            //同步设置Checkbox
            cbSync = new Label();
            cbSync.Location = new Point(pbHead.Location.X, this.btnModifyHead.Location.Y + this.btnModifyHead.Height + 15);
            cbSync.Size = new Size(pbHead.Width + 35, 17);
            cbSync.BackColor = Color.Transparent;
            cbSync.Text = "将头像更新到手机";
            cbSync.TabIndex = 3;

            this.btnMoreInfo = new RealComButton();
            // Placed 120 px in from the form's right edge and 8 px above the sync label line.
            this.btnMoreInfo.Location = new Point(this.Width - 120, cbSync.Location.Y - 8);
            this.btnMoreInfo.Size = Common_s.COMMON_BUTTON_SIZE;
            this.btnMoreInfo.Text = "更多资料";
            this.btnMoreInfo.ForeColor = Color.Black;
            this.btnMoreInfo.BackColor = Color.Transparent;
            this.btnMoreInfo.MouseClick += new MouseEventHandler(btnMoreInfo_Click);
            this.btnMoreInfo.TabIndex = 4;
            nCurrTabIndex = this.btnMoreInfo.TabIndex;
            // In add mode there is no stored contact yet, so the more-info button is disabled.
            if (_nIsAddConFlag == 0)
            {
                btnMoreInfo.Enabled = false;
            }

            this.plAll.AutoScroll = true;
            this.plAll.Controls.Add(this.tbName);
            this.plAll.Controls.Add(this.tbMood);
            this.plAll.Controls.Add(this.lbName);
            this.plAll.Controls.Add(this.lbMood);
            this.plAll.Controls.Add(this.btnModifyHead);
            this.plAll.Controls.Add(this.btnMoreInfo);
            this.plAll.Controls.Add(this.cbSync);

            //底部区域Panel(白色部分)
            plBottom = new CloudRealPanel();
            this.plBottom.Location = new Point(2, 32);
            // plBottom fills the form except 2 px on each side and the top 32 px, which leaves the
            // title strip visible.
            this.plBottom.Size = new Size(this.Size.Width - 4, this.Size.Height - 34);
            this.plBottom.BackColor = this.mainPanelClr;
            Common_s.SetControlDrag(plBottom, this);
            this.plBottom.Paint += new PaintEventHandler(plBottom_Paint);

            plBtn = new CloudRealPanel();
            plBtn.Location = new Point(2, 401);
            plBtn.Size = new Size(this.Size.Width - 10, 60);
            plBtn.BackColor = System.Drawing.Color.White;
            Common_s.SetControlDrag(plBtn, this);
            this.plBtn.Paint += new PaintEventHandler(plBtn_Paint);
            //主区域背景Panel
            this.SetPanelSize(new Size(plBottom.Width, plBottom.Height-60));
            this.SetPanelLocation(new Point(0,0));
            this.plAll.BackColor = this.mainPanelClr;
            plAll.MouseMove += new MouseEventHandler(plAll_MouseMove);

            // scrTemp starts at 0 to match the scroll bar's initial value, so the first scroll
            // moves plAll by the full change.
            vScrollBar = new VScrollBarEx();
            this.vScrollBar.Location = new Point(this.Width - 23 - 1, 35);
            scrTemp = 0;
            this.vScrollBar.Name = "vScrollBarEx1";
            this.vScrollBar.Size = new Size(17, 407);
            this.vScrollBar.Scroll += new ScrollEventHandler(this.scroll_Event);

            // If the last e-mail row sits at or above y = 401, where the button strip starts, all
            // rows fit and the scroll bar is hidden.
            Point ptLast =  this.GetGrpLastItemLocation(cic2); 
            if (ptLast.Y <= plBtn.Location.Y)
            {
                this.vScrollBar.Hide();
            }

            this.btnConfirm = new RealComButton();
            this.btnConfirm.Location = new Point((Width - this.btnConfirm.Width*2)/2 - 20, this.Size.Height-80);
            this.btnConfirm.Size = Common_s.COMMON_BUTTON_SIZE;
            this.btnConfirm.Text = "提交";
            this.btnConfirm.ForeColor = Color.Black;
            this.btnConfirm.Font = new Font("宋体", 9);
            this.btnConfirm.MouseClick += new MouseEventHandler(btnConfirm_Click);
            this.btnCancel = new RealComButton();
            this.btnCancel.Font = new Font("宋体", 9);
            this.btnCancel.ForeColor = Color.Black;
            this.btnCancel.Text = "取消";
            this.btnCancel.Size = this.btnConfirm.Size;
            this.btnCancel.Location = new Point(this.btnConfirm.Location.X + this.btnConfirm.Width + 20, this.btnConfirm.Location.Y);
            this.btnCancel.MouseClick += new MouseEventHandler(btnCancel_Click);
            this.btnCancel.BackColor = Color.Transparent;

            //基本区域背景图(灰色)
            this.plBottom.Controls.Add(this.plAll);
            this.plBottom.Controls.Add(this.btnConfirm);
            this.plBottom.Controls.Add(this.btnCancel);
            this.Controls.Add(this.plBottom);
            // Row controls are put onto plAll only by this paint handler. Rows added later
            // therefore appear after plAll is invalidated.
            plAll.Paint += new PaintEventHandler(Panel_Paint);

            // The card is parsed only in add and modify modes. For other modes _contact stays an
            // empty record and the title shows just the suffix.
            if (this._nIsAddConFlag == 1 || _nIsAddConFlag == 0)
            {
                if (this._card != null)
                {
                    this._contact = GetContactInfoFromVCard(this._card);

                    // CONTACTINFO is a struct, so this assignment copies the parsed values. Later
                    // changes to _contact do not reach oldContact.
                    this.oldContact = this._contact;
                    SetName(this._contact.strName);
                }
            }


            // First tab-order pass. With the more-info button at index 4, the phone and e-mail
            // rows get 5 and 6.
            SetTBTabIndex();

            #region Lines And Labels
            _pbUpLine = new PictureBox();
            _pbUpLine.SizeMode = PictureBoxSizeMode.StretchImage;
            _pbUpLine.Size = new Size(plAll.Width - 58, 2);
            // The separator sits 5 px below the more-info button. Its width is plAll.Width - 58,
            // which leaves a 29 px margin on each side.
            _pbUpLine.Location = new Point(29, this.btnMoreInfo.Location.Y + this.btnMoreInfo.Height + 5);
            _pbUpLine.Image = CloudRealImage.getImage("image\\settings\\cutline.png");

            _pbDownLine = new PictureBox();
            _pbDownLine.SizeMode = PictureBoxSizeMode.StretchImage;
            _pbDownLine.Size = _pbUpLine.Size;
            _pbDownLine.Location = new Point(_pbUpLine.Location.X, btnConfirm.Location.Y - 13);
            _pbDownLine.Image = _pbUpLine.Image;

            Color frcClr = Color.FromArgb(65, 101, 131);
            _lbPhones = new Label();
            _lbPhones.Text = "电话";
            _lbPhones.Name = "phones";
            _lbPhones.Size = new Size(29, 12);
            _lbPhones.ForeColor = frcClr;

            _lbAddrs = new Label();
            _lbAddrs.Text = "地址";
            _lbAddrs.Name = "address";
            _lbAddrs.Size = new Size(29, 12);
            _lbAddrs.ForeColor = frcClr;

            _lbEmails = new Label();
            _lbEmails.Text = "Email";
            _lbEmails.Name = "email";
            _lbEmails.Size = new Size(35,12);
            _lbEmails.ForeColor = frcClr;

            _lbCompany = new Label();
            _lbCompany.Text = "公司";
            _lbCompany.Name = "company";
            _lbCompany.Size = new Size(29, 12);
            _lbCompany.ForeColor = frcClr;

            _lbOthers = new Label();
            _lbOthers.Text = "其他";
            _lbOthers.Name = "other";
            _lbOthers.Size = new Size(29, 12);
            _lbOthers.ForeColor = frcClr;

            // Label positions come from the top row of each group, so this must run after the
            // default rows are registered.
            SetGrpCaptionLabelLoc();

            // Only the upper line and the phone and e-mail captions are put on the panel here.
            this.plAll.Controls.Add(_pbUpLine);
            this.plAll.Controls.Add(_lbPhones);
            this.plAll.Controls.Add(_lbEmails);
            #endregion

            //在联系人详情页面展示联系人具体信息
            this.SetContactInfo(this._contact);

            if (this._nIsAddConFlag == 0)
            {
                this.Text = "添加联系人";
                this.Name = "AddContactForm";
            }
            else
            {
                this.Text = this._contact.strName + "的资料";
                // Window name is "ModifyConForm" followed by the contact's UniqueId, for example
                // "ModifyConForm42"; add mode uses the fixed name set above.
                this.Name = "ModifyConForm" + this._contact.lId;
            }

            //根据权限是否允许联系人来处理界面的状态信息设置
            BlockUI_UnEnabledModifyInfo_ByFlag(this._isAllowModifyInfo);
        }

        /// <summary>
        /// 通过vCard对象得到联系人信息对象
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        private CONTACTINFO GetContactInfoFromVCard(vCard card)
        {
            // Maps a vCard onto the flat record and also appends every mobile, home, business and
            // default-type number to the four phone lists. A null card yields an empty record and
            // leaves the lists untouched.
            CONTACTINFO conInfo = new CONTACTINFO();
            if (card == null)
            {
                return conInfo;
            }

            // Each phone type is compared by exact equality, so a flag mix not listed here is
            // skipped. Single fields keep the last number of their type, while the lists keep all
            // of them. Two Cellular numbers "111" then "222" give strMobileTelephoneNumber "222"
            // and alMobilePhones ["111", "222"].
            foreach (vCardPhone phone in card.Phones)
            {
                if (phone.PhoneType == vCardPhoneTypes.Default)
                {
                    conInfo.strOtherTelephoneNumber = phone.FullNumber;
                    alOtherPhones.Add(phone.FullNumber);
                }
                if (phone.PhoneType == vCardPhoneTypes.Cellular)
                {
                    conInfo.strMobileTelephoneNumber = phone.FullNumber;
                    alMobilePhones.Add(phone.FullNumber);
                }
                // Home combined with Cellular is read as a home number, not as a mobile one.
                if (phone.PhoneType == (vCardPhoneTypes.Home | vCardPhoneTypes.Cellular) || phone.PhoneType == vCardPhoneTypes.Home)
                {
                    conInfo.strHomeTelephoneNumber = phone.FullNumber;
                    alHomePhones.Add(phone.FullNumber);
                }
                if (phone.PhoneType == vCardPhoneTypes.WorkCellular || phone.PhoneType == vCardPhoneTypes.Work)
                {
                    conInfo.strBusinessTelephoneNumber = phone.FullNumber;
                    alBusiPhones.Add(phone.FullNumber);
                }
                // Home combined with Fax, or plain Fax, both land in the home fax field; submit
                // writes home fax back as Home|Fax.
                if (phone.PhoneType == (vCardPhoneTypes.Home | vCardPhoneTypes.Fax) || phone.PhoneType == vCardPhoneTypes.Fax)
                {
                    conInfo.strHomeFaxNumber = phone.FullNumber;
                }
                if (phone.PhoneType == vCardPhoneTypes.WorkFax)
                {
                    conInfo.strBusinessFaxNumber = phone.FullNumber;
                }
                if (phone.PhoneType == vCardPhoneTypes.Car)
                {
                    conInfo.strCarTelephoneNumber = phone.FullNumber;
                }
                // Pager, alone or combined with Home or Work, fills the single pager field.
                if (phone.PhoneType == vCardPhoneTypes.Pager || phone.PhoneType == (vCardPhoneTypes.Pager | vCardPhoneTypes.Home)
                    || phone.PhoneType == (vCardPhoneTypes.Pager | vCardPhoneTypes.Work))
                {
                    conInfo.strPager = phone.FullNumber;
                }
                // A BBS phone is stored in strWebPage. A Personal website found in the later loop
                // overwrites it.
                if (phone.PhoneType == vCardPhoneTypes.BBS)
                {
                    conInfo.strWebPage = phone.FullNumber;
                }
                if (phone.PhoneType == vCardPhoneTypes.Car)
                {
                    conInfo.strCarTelephoneNumber = phone.FullNumber;
                }
            }

            // The name comes from FormattedName and the id from UniqueId. Submit reuses that id so
            // the phone can match the modified contact.
            conInfo.strName = card.FormattedName;
            conInfo.lId = card.UniqueId;
            conInfo.strDepartment = card.Department;
            conInfo.strCompanyName = card.Organization;
            // One address is kept per e-mail type, and a later address of the same type overwrites
            // an earlier one.
            foreach (vCardEmailAddress email in card.EmailAddresses)
            {
                if (email.EmailType == vCardEmailAddressType.Default)
                {
                    conInfo.strEmailAddress = email.Address;
                }
                else if (email.EmailType == vCardEmailAddressType.Work)
                {
                    conInfo.strEmailAddress_Work = email.Address;
                }
                else if (email.EmailType == vCardEmailAddressType.Other)
                {
                    conInfo.strEmailAddress_Other = email.Address;
                }
                else if (email.EmailType == vCardEmailAddressType.Home)
                {
                    conInfo.strEmailAddress_Home = email.Address;
                }
            }
            // Parts are joined with no separator, and a null part contributes nothing. Country
            // "A", City "B" and Street "C" give "ABC".
            foreach (vCardDeliveryAddress address in card.DeliveryAddresses)
            {
                if (address.AddressType == vCardDeliveryAddressTypes.Home)
                {
                    conInfo.strHomeAddressCity = address.Country + address.City + address.Street;
                }
                if (address.AddressType == vCardDeliveryAddressTypes.Work)
                {
                    conInfo.strBusinessAddressCity = address.Country + address.City + address.Street;
                }
            }
            foreach (vCardWebsite website in card.Websites)
            {
                if (website.WebsiteType == vCardWebsiteTypes.Personal)
                {
                    conInfo.strWebPage = website.Url;
                }
            }
            return conInfo;
        }

        #region GroupTitledLabel
        /// <summary>
        /// Places each group caption 50 px left of and 5 px below the group's top row. With the top
        /// phone row at (95, 180), the phone caption goes to (45, 185).
        /// </summary>
        public void SetGrpCaptionLabelLoc()
        {
            GROUPTYPE grpType = ModifyConForm_PermitRepeat.GROUPTYPE.GROUPTYPE_PHONENUMBER;
            grpType = ModifyConForm_PermitRepeat.GROUPTYPE.GROUPTYPE_PHONENUMBER;
            // (1000, 1000) is the starting bound for the search. If no phone row lies at or above
            // y = 1000, the caption ends up at (950, 1005).
            Point pt = new Point(1000, 1000);
            GetGrpTopCtrl(grpType, ref pt);
            pt.X -= 50;
            pt.Y += 5;
            if (_lbPhones != null)
            {
                _lbPhones.Location = pt;
            }

            Point pt2 = new Point(1000, 1000);
            grpType = ModifyConForm_PermitRepeat.GROUPTYPE.GROUPTYPE_EMAIL;
            GetGrpTopCtrl(grpType, ref pt2);
            pt2.X -= 50;
            pt2.Y += 5;

            if (_lbEmails != null)
            {
                _lbEmails.Location = pt2;
            }
        }
        #endregion

        private void plAll_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.X >= pbHead.Location.X &&
                e.X <= pbHead.Location.X &&
                e.Y >= pbHead.Location.Y && e.Y <= pbHead.Location.Y)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        #region 鼠标移入移出和滚动事件处理方法
        // Control ： pictureBox
        //object   ：  pictureBox背景名
        // Control ： Control
        //imgHeadBkgNormal ：  背景名
        private void pbHead_MouseLeave(object sender, EventArgs e)
        {
            // Restores the normal frame and resets the flag, so the next hover swaps the image
            // again.
            PictureBox pb = (PictureBox)sender;
            pb.BackgroundImage = imgHeadBkgNormal;
            isMouseMove = false;
        }

        // Control ： pictureBox   
        //  object   ：  pictureBox背景名
        //  Control ： Control
        //imgHeadBkgNormal ： 背景名
        private void pbHead_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            // The flag makes the image swap only once per hover instead of on every mouse-move
            // event.
            if (!isMouseMove)
            {
                pb.BackgroundImage = imgHeadBkgMove;
                isMouseMove = true;
            }
        }

        //滚动条滚动事件，主要改变plAll里的通讯信息
        private void scroll_Event(object obj, EventArgs e)
        {
            // The panel moves 4 px per scroll unit against the scroll direction. Going from 0 to 3
            // gives chg = -3 and moves plAll up by 12 px; X is pinned at 2.
            int chg = scrTemp - this.vScrollBar.Value;
            int vLocation = this.vScrollBar.Value;
            plAll.Location = new Point(2, plAll.Location.Y + chg * 4);

            // Remembering the value makes the next event move only by the new difference.
            scrTemp = this.vScrollBar.Value;
        }



        #endregion 鼠标移入移出和滚动事件处理方法

        #region 变量区
        //装通讯信息用的Hashtable
        private Hashtable _htItems = new Hashtable();
        private Hashtable _htRemainItems = new Hashtable();
        private ArrayList alItems = new ArrayList();
        /// <summary>
        /// These four lists hold every number of the multi-row phone types. Parsing fills them and
        /// GetContactInfo clears and refills them from the rows. SetContactInfo reads them by row
        /// index, and submit writes each entry as its own vCard phone.
        /// </summary>
        private ArrayList alMobilePhones = new ArrayList();
        private ArrayList alBusiPhones = new ArrayList();
        private ArrayList alHomePhones = new ArrayList();
        private ArrayList alOtherPhones = new ArrayList();

        private VScrollBarEx vScrollBar = null;
        private int scrTemp = 0;

        /// <summary>
        /// _contact is the record parsed from the card; its lId is reused on submit. oldContact is
        /// a copy taken at load, and newContact keeps the last result of GetContactInfo.
        /// </summary>
        private CONTACTINFO _contact = new CONTACTINFO();
        private CONTACTINFO oldContact = new CONTACTINFO();
        private CONTACTINFO newContact = new CONTACTINFO();

        /// <summary>
        /// Set by the caller before submit. In add mode it requires at least one non-blank phone
        /// number and caches the contact locally when no phone is connected.
        /// </summary>
        public bool isAddContactForChatBar = false;

        //用于装载所有手机端传到客户端的电话类型
        private ArrayList allPhoneTypeList = new ArrayList();
        //用于装载所有手机端传到客户端的email类型
        private ArrayList allEmailTypeList = new ArrayList();

        //用于装载除所有手机端传到客户端的电话类型的已有电话类型
        private ArrayList existPhoneTypeList = new ArrayList();
        /// <summary>
        /// Types currently present as rows. add_Click and SupplyContactItem add to them, and
        /// del_Click removes one occurrence per delete. GetNextType offers the first type of the
        /// group that is not listed here.
        /// </summary>
        private ArrayList existEmailTypeList = new ArrayList();

        private Boolean _ifAddHeadWhileAddCon = false;


        private ContactChatObj contactServerInfo = null;

        //获取的系统头像背景图片
        Image imgHeadBkgNormal = null;
        //鼠标移入头像后的头像背景图片
        Image imgHeadBkgMove = null;

        /// <summary>
        /// Set by any row add or delete. It makes a modify-mode submit send even when no text
        /// changed.
        /// </summary>
        private Boolean isAddOrDelete = false;

        /// <summary>
        /// Groups that rows are sorted into for counting, limits, captions and layout. SetCtrlGroup
        /// maps each info type to one of them.
        /// </summary>
        public enum GROUPTYPE
        {
            GROUPTYPE_PHONENUMBER = 0,
            GROUPTYPE_ADDRESS = 1,
            GROUPTYPE_EMAIL = 2,
            GROUPTYPE_COMPANY = 3,
            GROUPTYPE_OTHERINFO = 4
        }

        /// <summary>
        /// Record for one row, stored in the per-type lists of _htItems. Being a struct, each cast
        /// out of an ArrayList is a copy, so setting a field on it does not change the stored
        /// element. The cic reference is shared, however, so moving cic moves the real row.
        /// </summary>
        private struct CTRLITEM_INFO
        {
            public GROUPTYPE grpType;
            public ContactItemCtrl cic;
            public Point ptLocation;
            public Size szSize;
        }

        /// <summary>
        /// Flat contact record moved between the card, the rows and the vCard writer. As a struct
        /// it is copied on assignment, and each string field stays null until something sets it.
        /// </summary>
        public struct CONTACTINFO
        {
            public String lId;  //UniqueId
            public String strFamilyName; //姓
            public String strName;
            public String strNickName;
            public String strMobileTelephoneNumber;
            public String strAssistantName;
            public String strAssistantTelephoneNumber; //助理
            /// <summary>
            /// These two fields are numbers despite their names; 0 means unset, and submit's empty
            /// check tests them against 0.
            /// </summary>
            public long strAnniversary;
            public long strBirthday; //生日
            public String strBusinessAddressCity;
            public String strBusinessAddressCity_two;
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
            public String strPager; //寻呼机号码
            public String strEmailAddress;
            public String strEmailAddress_Home;
            public String strEmailAddress_Work;
            public String strEmailAddress_Other;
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
            public String strOtherTelephoneNumber;
            public String strSpouse;

            //自定义
            public String strIMAddress;
            public String strMobileOther;
        }

        Label _lbPhones = null;
        Label _lbAddrs = null;
        Label _lbEmails = null;
        Label _lbCompany = null;
        Label _lbOthers = null;

        private PictureBox _pbUpLine = null;
        private PictureBox _pbDownLine = null;

        #endregion 变量区

        // 添加“联系人项”到hash表中
        // Hashtable : table中
        //ContactItemCtrl.INFOTYPE : type
        //CTRLITEM_INFO : 通讯类型对应的属性
        //ArrayList : al中
        private void AddContactItem(Hashtable table, ContactItemCtrl.INFOTYPE type, CTRLITEM_INFO ctrl, ArrayList al)
        {
            // Appends the record to al. al is registered in the table only when the type has no
            // entry yet. When the type is already present, callers must pass that type's existing
            // list, or the record lands in a list the table never sees.
            if (ctrl.cic != null)
            {
                al.Add(ctrl);
                if (!table.ContainsKey(type))
                {
                    table.Add(type, al);
                }
            }
        }

        private void AddContactItemToArr(ArrayList list, ContactItemCtrl.INFOTYPE type, CTRLITEM_INFO ctrl)
        {
            if (ctrl.cic != null)
            {
                list.Add(ctrl);
            }
        }

        // 根据通讯信息类型取得所属分组
        private GROUPTYPE SetCtrlGroup(ContactItemCtrl value)
        {
            GROUPTYPE grpType;
            switch (value.GetInfoType())
            {
                case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_FAXNUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_COMP_TELEPHONENUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_HOME_FAXNUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_RADIO_TELEPHONENUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_PAGER:
                case ContactItemCtrl.INFOTYPE.CONTACT_OTHER_TELEPHONENUMBER:
                    grpType = GROUPTYPE.GROUPTYPE_PHONENUMBER;
                    break;
                case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY:
                case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_COUNTRY:
                case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_POSTALCODE:
                case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_STATE:
                case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_STREET:
                case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_CITY:
                case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_COUNTRY:
                case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_POSTALCODE:
                case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_STATE:
                case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_STREET:
                case ContactItemCtrl.INFOTYPE.CONTACT_OFFICELOCATION:
                case ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_CITY:
                case ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_COUNTRY:
                case ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_POSTALCODE:
                case ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_STATE:
                case ContactItemCtrl.INFOTYPE.CONTACT_OTHER_ADDR_STREET:
                    grpType = GROUPTYPE.GROUPTYPE_ADDRESS;
                    break;
                case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR:
                case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_HOME:
                case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_WORK:
                case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_OTHER:
                    grpType = GROUPTYPE.GROUPTYPE_EMAIL;
                    break;
                case ContactItemCtrl.INFOTYPE.CONTACT_COMP_NAME:
                case ContactItemCtrl.INFOTYPE.CONTACT_DEPARTMENT:
                case ContactItemCtrl.INFOTYPE.CONTACT_JOBTITLE:
                    grpType = GROUPTYPE.GROUPTYPE_COMPANY;
                    break;
                default:
                    grpType = GROUPTYPE.GROUPTYPE_OTHERINFO;
                    break;
            }
            return grpType;
        }

        // 根据控件类型为其设定默认显示文字:电话 ， Email ， 地址 
        // GROUPTYPE : value
        private string SetDefaultLabelCaption(GROUPTYPE value)
        {
            // Returns the caption for a group. Groups without a case here, such as company, get
            // the default caption.
            string caption = "其他";
            switch (value)
            {
                case GROUPTYPE.GROUPTYPE_PHONENUMBER:
                    caption = "电话";
                    break;
                case GROUPTYPE.GROUPTYPE_ADDRESS:
                    caption = "地址";
                    break;
                case GROUPTYPE.GROUPTYPE_EMAIL:
                    caption = "Email";
                    break;
            }
            return caption;
        }

        #region 布局 - 修改联系人通讯信息
        //获取通讯信息各个分组最上方的控件的位置
        private void GetGrpTopCtrl(GROUPTYPE type, ref Point pt)//type:分组，pt信息最上方距离Panel顶部距离
        {
            int minY = pt.Y;
            Hashtable ht = new Hashtable();
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = new ArrayList();
                al = (ArrayList)var.Value;
                for (int i = 0; i < al.Count; i++)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                    GROUPTYPE groupType = SetCtrlGroup(ctrl.cic);
                    ctrl.grpType = groupType;
                    if (ht.ContainsKey(ctrl.cic.GetInfoType()))
                    {
                        ht.Add(ctrl.cic.GetInfoType(), ctrl);
                    }
                }
            }
            foreach (DictionaryEntry var in ht)
            {
                foreach (DictionaryEntry variable in _htItems)
                {
                    ArrayList al2 = (ArrayList)variable.Value;
                    for (int j = 0; j < al2.Count; j++)
                    {
                        CTRLITEM_INFO ctrl1 = (CTRLITEM_INFO)al2[j];
                        ContactItemCtrl.INFOTYPE it = (ContactItemCtrl.INFOTYPE)var.Key;
                        CTRLITEM_INFO ctrl2 = (CTRLITEM_INFO)var.Value;
                        if (ctrl1.cic.GetInfoType().Equals(it))
                        {
                            al2.Remove(ctrl1);
                            al2.Add(ctrl2);
                        }
                    }
                } ;
            }

            // This pass decides the result. It compares each record's stored grpType, not one
            // recomputed from the control.
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = (ArrayList)var.Value;
                for (int j = 0; j < al.Count; j++)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[j];
                    if (ctrl.grpType.Equals(type))
                    {
                        // Using <= means that among rows at the same height, the last one
                        // enumerated wins. Hashtable order is not defined, so which one that is
                        // can vary.
                        if (ctrl.cic.Location.Y <= minY)
                        {
                            minY = ctrl.cic.Location.Y;
                            pt.X = ctrl.cic.Location.X;
                            pt.Y = ctrl.cic.Location.Y;
                        }
                    }
                }
            }
        }


        //获取最后一个通讯信息项的位置大小
        public Point GetGrpLastItemLocation(ContactItemCtrl value)
        {
            // Returns the location of the lowest row in the clicked row's group, found through the
            // stored group of the first record of its type. It returns (0, 0) when that type has
            // no entry or an empty list.
            Point pt = new Point(0, 0);
            GROUPTYPE type;
            CTRLITEM_INFO ctrl = new CTRLITEM_INFO();
            ArrayList al;
            if (_htItems.Contains(value.GetInfoType()))
            {
                al = new ArrayList();
                al = (ArrayList)_htItems[value.GetInfoType()];
                if (al.Count > 0)
                {
                    ctrl = (CTRLITEM_INFO)al[0];
                    type = ctrl.grpType;
                }
                else
                {
                    return pt;
                }
            }
            else
            {
                return pt;
            }
            // Starts from the first record's location and then looks for any row in the same group
            // that is lower or level.
            pt = ctrl.cic.Location;

            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al2 = new ArrayList();
                al2 = (ArrayList)var.Value;
                for (int i = 0; i < al2.Count; i++)
                {
                    CTRLITEM_INFO c = (CTRLITEM_INFO)al2[i];
                    if (c.grpType == type)
                    {
                        // Ties move pt to the later row. The result is the same point either way,
                        // since they share the same Y.
                        if (c.cic.Location.Y >= pt.Y)
                        {
                            pt = c.cic.Location;
                        }
                    }
                }
            }
            return pt;
        }

        // 如果是分组中的第一项，则为固定项，不能删除。
        public bool IsDefaultItem(ContactItemCtrl ctrl)
        {
            // Reports the types treated as a group's fixed first row: mobile, business city,
            // default e-mail and name.
            switch (ctrl.GetInfoType())
            {
                case ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER:
                case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY:
                case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR:
                case ContactItemCtrl.INFOTYPE.CONTACT_NAME:
                    return true;
                default:
                    return false;
            }
        }

        public Size GetItemSize(ContactItemCtrl ctrl)
        {
            return ctrl.Size;
        }
        #endregion

        //把通讯信息项控件加入主区域
        private void Panel_Paint(Object obj, PaintEventArgs e)
        {
            // Adds every row control to plAll on each paint. This is how rows created by
            // add_Click, CreateNewContactItem and menuItem_Click become visible after Invalidate.
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = new ArrayList();
                al = (ArrayList)var.Value;
                for (int i = 0; i < al.Count; i++)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                    ContactItemCtrl cic = ctrl.cic;
                    GROUPTYPE grp = SetCtrlGroup(cic);
                    ctrl.grpType = grp;
                    plAll.Controls.Add(cic);
                }
            }
        }

        private void plBottom_Paint(Object obj, PaintEventArgs e)
        {
            // Draws the grey separator 13 px above the confirm button, at the same height as
            // _pbDownLine.
            Graphics g = e.Graphics;
            Pen pen = new Pen(Color.Gray);
            Point pt1 = new Point(29, this.btnConfirm.Location.Y - 13);
            Point pt2 = new Point(this.Width - 29, this.btnConfirm.Location.Y - 13);
            g.DrawLine(pen, pt1, pt2);
            pen.Dispose();
        }

        private void plBtn_Paint(Object obj, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen pen = new Pen(Color.Gray);
            Point pt1 = new Point(29, 2);
            Point pt2 = new Point(this.Width - this.vScrollBar.Width - 20, 2);
            g.DrawLine(pen, pt1, pt2);
            pen.Dispose();
        }

        //绘制虚线
        private void DrawDotLine(Graphics g, Pen pen)//g:绘图对象，pen:画笔
        {
            foreach (DictionaryEntry var in _htItems)
            {
                CTRLITEM_INFO ctrl = (CTRLITEM_INFO)var.Value;
                ContactItemCtrl cic = ctrl.cic;
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                if (this.IsDefaultItem(cic))
                {
                    g.DrawLine(pen, new Point(cic.Location.X - 3, cic.Location.Y - 5),
                        new Point(cic.Location.X + cic.Size.Width + 3, cic.Location.Y - 5));
                }
            }
        }

        /// <summary>
        /// 计算每个组的通讯信息数量；当超过限制数量时则不能添加
        /// </summary>
        /// <param name="grp"></param>
        /// <returns></returns>
        private int GetCountEachGroupByType(GROUPTYPE grp)
        {
            // Counts rows whose stored grpType equals grp across all type lists. add_Click
            // compares the count with nSumEachGroup.
            int gCount = 0;
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = (ArrayList)var.Value;
                for (int i = 0; i < al.Count; i++)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                    if (ctrl.grpType == grp) { gCount++; }
                }
            }
            return gCount;
        }

        //添加通讯信息项按钮点击事件
        private void add_Click(object obj, EventArgs e)
        {
            // The sender is the row whose add button was clicked. Its type must be a key of
            // _htItems with at least one record, since al[0] is read without checks.
            ContactItemCtrl curClkCIC = (ContactItemCtrl)obj;
            int ctrlHeight = GetItemSize(curClkCIC).Height;
            ContactItemCtrl.INFOTYPE ctrlInfoType = curClkCIC.GetInfoType();
            ArrayList al = (ArrayList)_htItems[ctrlInfoType];
            CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[0];
            GROUPTYPE grpType = ctrl.grpType;
            int gCount = GetCountEachGroupByType(grpType);
            // Stops at the group limit. With 8 phone rows already present, the tip is shown and
            // nothing is added.
            if (gCount >= nSumEachGroup)
            {
                string str = "该分组下最多可存储 " + nSumEachGroup.ToString() + " 个，已不能添加!";
                RealComExceptionTipForm tipForm = new RealComExceptionTipForm(str);
                tipForm.ShowDialog();
                return;
            }
            //取得当前控件的菜单选项
            ArrayList arrList = curClkCIC.GetAllMenuItems();
            ArrayList curArr = new ArrayList(arrList);
            ContactItemCtrl.INFOTYPE preInType = curClkCIC.GetInfoType();
            ContactItemCtrl.ITEMINFO item = (ContactItemCtrl.ITEMINFO)curArr[0];

            // Picks the first type of the group not yet in use. When every type is used,
            // CONTACT_NULL comes back and the click does nothing; four e-mail rows of all four
            // types, for example, block a fifth.
            ContactItemCtrl.INFOTYPE itNext = GetNextType(grpType);
            if (itNext == ContactItemCtrl.INFOTYPE.CONTACT_NULL)
            {
                return;
            }

            // Finds the menu entry whose type matches the chosen next type. The loop does not
            // break, so a later duplicate entry would win; with no match, nothing is added.
            Boolean isFindFlag = false;
            for (int j = 0; j < curArr.Count; j++)
            {
                ContactItemCtrl.ITEMINFO temp = (ContactItemCtrl.ITEMINFO)curArr[j];
                if (temp.type == itNext)
                {
                    item = (ContactItemCtrl.ITEMINFO)curArr[j];
                    isFindFlag = true;
                }

            }
            if (!isFindFlag)
            {
                return;
            }

            // The new row goes one pitch below the group's lowest row. If the lowest e-mail row is
            // at y = 210 and rows are 24 high, it lands at 240.
            Point curLastCtrlPt = GetGrpLastItemLocation(curClkCIC);
            Point newCtrlInitPt = new Point(curLastCtrlPt.X, curLastCtrlPt.Y + nCtrlHeight + nSpace);
            ContactItemCtrl addNewCic = new ContactItemCtrl("", "aa", newCtrlInitPt);
            addNewCic.SetDefaultItem(item);
            addNewCic.SetType(GetNextType(grpType));
            addNewCic.Name = addNewCic.GetInfoType().ToString();
            addNewCic.EventHandlerAdd += new EventHandler(add_Click);
            addNewCic.EventHandlerDel += new EventHandler(del_Click);
            addNewCic.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);
            CTRLITEM_INFO addCtrl = new CTRLITEM_INFO();
            addCtrl.cic = addNewCic;
            addCtrl.ptLocation = newCtrlInitPt;
            addCtrl.szSize = GetItemSize(curClkCIC);
            // The group comes from the clicked row. The new row's type comes from the same group's
            // type list, so both agree.
            addCtrl.grpType = SetCtrlGroup(curClkCIC);

            // Marks the new type as used so the next add offers a different one.
            if (addCtrl.grpType == GROUPTYPE.GROUPTYPE_PHONENUMBER)
            {
                if (!existPhoneTypeList.Contains(addNewCic.GetInfoType()))
                {
                    existPhoneTypeList.Add(addNewCic.GetInfoType());
                }
            }
            else if (addCtrl.grpType == GROUPTYPE.GROUPTYPE_EMAIL)
            {
                if (!existEmailTypeList.Contains(addNewCic.GetInfoType()))
                {
                    existEmailTypeList.Add(addNewCic.GetInfoType());
                }
            }

            // Uses the existing list for the new type when one exists, so AddContactItem appends
            // to it instead of creating an unregistered list.
            ArrayList all = new ArrayList();
            if (_htItems.ContainsKey(addNewCic.GetInfoType()))
            {
                all = (ArrayList)_htItems[addNewCic.GetInfoType()];
            }

            Hashtable ht = new Hashtable();

            // Every row at or below the new row's Y moves down one pitch, which makes room below
            // the group. Changes are collected in ht and applied after the loop, because a
            // Hashtable cannot be changed while it is being enumerated.
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList als = (ArrayList)var.Value;
                for (int i = 0; i < als.Count; i++)
                {
                    CTRLITEM_INFO curAl = (CTRLITEM_INFO)als[i];
                    ContactItemCtrl v = curAl.cic;
                    if (curAl.cic.Location.Y >= newCtrlInitPt.Y)
                    {
                        curAl.ptLocation = new Point(curAl.cic.Location.X, curAl.cic.Location.Y + nCtrlHeight + nSpace);
                        v.Location = curAl.ptLocation;

                        if (ht.ContainsKey(v.GetInfoType()))
                        {
                            ArrayList temp = (ArrayList)ht[v.GetInfoType()];
                            temp.Add(curAl);
                        }
                        else
                        {
                            ArrayList temp = new ArrayList();
                            temp.Add(curAl);
                            ht.Add(v.GetInfoType(), temp);
                        }
                    }
                }
            }

            // For each type that had a moved row, replaces its table entry with the list of moved
            // records gathered above.
            foreach (DictionaryEntry var in ht)
            {
                _htItems.Remove(var.Key);
                _htItems.Add(var.Key, var.Value);
            }

            ArrayList arr = new ArrayList();
            ArrayList tempArr = curClkCIC.GetAllMenuItems();
            ContactItemCtrl.ITEMINFO[] vs = (ContactItemCtrl.ITEMINFO[])tempArr.ToArray(typeof(ContactItemCtrl.ITEMINFO));
            for (int i = 0; i < tempArr.Count; i++)
            {
                ContactItemCtrl.ITEMINFO tempInfo = vs[i];
                arr.Add(tempInfo);
            }

            ContactItemCtrl.ITEMINFO[] vs1 = (ContactItemCtrl.ITEMINFO[])tempArr.ToArray(typeof(ContactItemCtrl.ITEMINFO));

            // Gives the new row the same menu entries as the clicked row, in the same order, so it
            // can be switched to any type of the group.
            for (int i = 0; i < tempArr.Count; i++)
            {
                addNewCic.SetMenuItem(vs1[i].name, addNewCic, vs1[i].type);
            }

            // The new record is registered only after the shift, so the loop above never moves the
            // new row itself.
            AddContactItem(_htItems, addNewCic.GetInfoType(), addCtrl, all);

            // The scroll range grows by 61 per added row; del_Click takes off the same amount,
            // which keeps adds and deletes balanced.
            vScrollBar.Maximum += 61;
            plAll.Invalidate();
            plBottom.Invalidate();
            //取得Group的Label的位置
            this.SetGrpCaptionLabelLoc();
            // Labels and tab order depend on row positions, so both are redone after the shift.
            SetTBTabIndex();

            isAddOrDelete = true;
        }

        //删除通讯信息项按钮点击事件
        private void del_Click(object obj, EventArgs e)
        {
            ContactItemCtrl curClkCIC = (ContactItemCtrl)obj;
            ContactItemCtrl.INFOTYPE infoType = curClkCIC.GetInfoType();
            GROUPTYPE grpTp = SetCtrlGroup(curClkCIC);
            // Counts rows of the clicked row's group by stored grpType, including the clicked row
            // itself.
            int nGrpCnt = 0;
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = (ArrayList)var.Value;
                for (int i = 0; i < al.Count; i++)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                    if (ctrl.grpType.Equals(grpTp))
                    {
                        nGrpCnt++;
                    }
                }
            }
            // Each group keeps at least one row. With a single e-mail row, deleting it is refused
            // with a tip.
            if (nGrpCnt <= 1)
            {
                RealComExceptionTipForm tipForm = new RealComExceptionTipForm("每个分组至少要有一个预留项");
                tipForm.ShowDialog();
                return;
            }

            // Frees the deleted row's type so GetNextType can offer it again. ArrayList.Remove
            // drops only the first occurrence.
            if (grpTp == GROUPTYPE.GROUPTYPE_PHONENUMBER)
            {
                if (existPhoneTypeList.Contains(infoType))
                {
                    existPhoneTypeList.Remove(infoType);
                }
            }
            else if (grpTp == GROUPTYPE.GROUPTYPE_EMAIL)
            {
                if (existEmailTypeList.Contains(infoType))
                {
                    existEmailTypeList.Remove(infoType);
                }

            }

            string groupDefCaption = SetDefaultLabelCaption(grpTp);
            // The record is removed before the shift loop, so the deleted row is not moved and
            // does not end up in the rebuilt lists.
            DeleteOneItem(curClkCIC);

            // Rows at or below the deleted row move up one pitch into the gap. If a row at 240 is
            // deleted, a row at 270 moves to 240.
            Point _ctrlInitPt = curClkCIC.Location;
            Hashtable ht = new Hashtable();
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = (ArrayList)var.Value;
                for (int i = 0; i < al.Count; i++)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                    ContactItemCtrl v = ctrl.cic;
                    // Both branches collect every remaining record into ht, grouped by the row's
                    // current type. The rebuild below then re-keys each list by what its rows now
                    // are.
                    if (ctrl.cic.Location.Y >= _ctrlInitPt.Y)
                    {
                        ctrl.ptLocation = new Point(ctrl.cic.Location.X,
                        ctrl.cic.Location.Y - nCtrlHeight - nSpace);
                        v.Location = ctrl.ptLocation;

                        if (ht.ContainsKey(v.GetInfoType()))
                        {
                            ArrayList temp = (ArrayList)ht[v.GetInfoType()];
                            temp.Add(ctrl);
                        }
                        else
                        {
                            ArrayList temp = new ArrayList();
                            temp.Add(ctrl);
                            ht.Add(v.GetInfoType(), temp);
                        }

                    }
                    else
                    {
                        if (ht.ContainsKey(v.GetInfoType()))
                        {
                            ArrayList temp = (ArrayList)ht[v.GetInfoType()];
                            temp.Add(ctrl);
                        }
                        else
                        {
                            ArrayList temp = new ArrayList();
                            temp.Add(ctrl);
                            ht.Add(v.GetInfoType(), temp);
                        }
                    }
                }
            }

            // Applies the regrouped lists after enumeration ends, for the same reason as in
            // add_Click.
            foreach (DictionaryEntry var in ht)
            {
                _htItems.Remove(var.Key);
                _htItems.Add(var.Key, var.Value);
            }

            // Matches the 61 added per row in add_Click.
            vScrollBar.Maximum -= 61;
            this.plAll.Controls.Remove(curClkCIC);
            plAll.Invalidate();
            this.SetGrpCaptionLabelLoc();
            SetTBTabIndex();
            isAddOrDelete = true;
        }

        // 重新设置选单内容
        private void menuItem_Click(object obj, EventArgs e)
        {

            // newCic is the same object as curClkCIC, so deleting one deletes the other.
            ContactItemCtrl curClkCIC = (ContactItemCtrl)obj;
            ContactItemCtrl newCic = new ContactItemCtrl();
            newCic = curClkCIC;
            ContactItemCtrl.INFOTYPE oldInfoType = curClkCIC.GetOldType();
            ContactItemCtrl.INFOTYPE newInfoType = curClkCIC.GetCurrClkItemInfo().type;
            GROUPTYPE grpTp = SetCtrlGroup(curClkCIC);
            // Picking the entry that matches the row's previous type changes nothing.
            if (oldInfoType == newInfoType)
            {
                return;
            }
            if (grpTp == GROUPTYPE.GROUPTYPE_PHONENUMBER)
            {
                existPhoneTypeList.Remove(curClkCIC.GetInfoType());
                existPhoneTypeList.Add(newInfoType);
            }
            else if (grpTp == GROUPTYPE.GROUPTYPE_EMAIL)
            {
                existEmailTypeList.Remove(curClkCIC.GetInfoType());
                existEmailTypeList.Add(newInfoType);
            }
            // If some row already uses the new type, the record joins that type's list; otherwise
            // the else branch registers a new key with a one-record list.
            if (_htItems.ContainsKey(newInfoType)) //如果选择通讯信息项更换
            {
                foreach (DictionaryEntry var in _htItems)
                {
                    ArrayList al = (ArrayList)var.Value;
                    ContactItemCtrl.INFOTYPE inType = (ContactItemCtrl.INFOTYPE)var.Key;
                    {
                        if (newInfoType == inType)
                        {
                            CTRLITEM_INFO ctrl = new CTRLITEM_INFO();
                            ctrl.cic = curClkCIC;
                            ctrl.ptLocation = curClkCIC.Location;
                            ctrl.szSize = curClkCIC.Size;
                            ctrl.grpType = grpTp;
                            // Removes the row's record from whichever list holds it before the
                            // type changes, so the row is not listed under two types.
                            DeleteOneItem(newCic);

                            ContactItemCtrl.ITEMINFO info = curClkCIC.GetCurrClkItemInfo();
                            ctrl.cic.SetTextBoxCon(curClkCIC.GetTextBoxCon());
                            ctrl.cic.strDefaultShowText = info.name;
                            ctrl.cic.SetOldType(curClkCIC.GetInfoType());
                            // The previous type is stored as the old type before the new one is
                            // set, which lets the next menu click compare against it.
                            ctrl.cic.SetType(newInfoType);
                            // AddOneItem keys by cic.GetInfoType(), which now returns the new
                            // type, so the record lands in the right list.
                            AddOneItem(ctrl);
                            break;
                        }
                    }
                }
            }
            else  //添加通讯信息项
            {
                CTRLITEM_INFO ctrl = new CTRLITEM_INFO();
                ctrl.cic = curClkCIC;
                ctrl.ptLocation = curClkCIC.Location;
                ctrl.szSize = curClkCIC.Size;
                ctrl.grpType = grpTp;

                DeleteOneItem(newCic);

                ContactItemCtrl.ITEMINFO info = curClkCIC.GetCurrClkItemInfo();
                ctrl.cic.SetTextBoxCon(curClkCIC.GetTextBoxCon());
                ctrl.cic.strDefaultShowText = info.name;
                ctrl.cic.SetOldType(curClkCIC.GetInfoType());
                ctrl.cic.SetType(newInfoType);
                ArrayList newList = new ArrayList();
                newList.Add(ctrl);
                // Hashtable.Add cannot meet a duplicate key here, because this branch runs only
                // when newInfoType is not yet a key.
                _htItems.Add(newInfoType, newList);
            }
            // Repaints the row's drop-down picture so the new type name shows.
            curClkCIC.pbDrp.Invalidate();
            return;
        }

        // 删除联系人通讯信息item
        // ContactItemCtrl : ctrl
        private void DeleteOneItem(ContactItemCtrl ctrl)
        {
            // Removes the first record whose control is ctrl, then re-inserts its list under
            // ctrl's current type. An empty table returns at once.
            if (_htItems.Count <= 0)
            {
                return;
            }
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = (ArrayList)var.Value;
                for (int i = 0; i < al.Count; i++)
                {
                    CTRLITEM_INFO ctrlItem = (CTRLITEM_INFO)al[i];
                    if (ctrlItem.cic.Equals(ctrl))
                    {
                        al.Remove(ctrlItem);
                        _htItems.Remove(ctrl.GetInfoType());
                        _htItems.Add(ctrl.GetInfoType(), al);
                        // Returning right after changing the table is required, because continuing
                        // the foreach over a modified Hashtable would throw.
                        return;
                    }
                }
            }
        }

        // 在通讯信息hash表中增加一个项
        // CTRLITEM_INFO : ctrl
        private void AddOneItem(CTRLITEM_INFO ctrl)
        {
            // With an empty table nothing is added. Callers only use it after Load has registered
            // the default rows.
            if (_htItems.Count <= 0)
            {
                return;
            }
            ContactItemCtrl.INFOTYPE type = ctrl.cic.GetInfoType();
            ArrayList ar;
            // The list is updated in place, and the Remove and Add pair puts the same list back
            // under the same key.
            if (_htItems.ContainsKey(type))
            {
                ar = (ArrayList)_htItems[type];
                ar.Add(ctrl);
                _htItems.Remove(type);
                _htItems.Add(type, ar);
            }
            else
            {
                ar = new ArrayList();
                ar.Add(ctrl);
                _htItems.Add(type, ar);
            }
        }


        //重新设置当前所有项
        //全局可变变量Hashtable<big:ContactItemCtrl.INFOTYPE,small:ArrayList>_htItems;
        //ContactItemCtrl : ctrl
        //ContactItemCtrl.INFOTYPE(数据库传来的可用types(联系人信息类型;工作,家庭,手机...名字类型))
        //GROUPTYPE(分组类型->:地址,EMAIL,公司...)
        //string
        private void CreateNewContactItem(ContactItemCtrl ctrl, ContactItemCtrl.INFOTYPE it,
            GROUPTYPE gt, string content)
        {
            // Adds a row of type it under ctrl's group, using ctrl as the template for menu
            // entries and size. content is the text the new row shows as its current entry, for
            // example "工作电话".
            ArrayList arrList = ctrl.GetAllMenuItems();
            ArrayList arr = new ArrayList(arrList);
            ArrayList al = new ArrayList();
            if (_htItems.ContainsKey(it))
            {
                al = (ArrayList)_htItems[it];
            }
            //当前联系方式项控件组中最下面一个(现加上一项)
            Point newCtrlPt = GetGrpLastItemLocation(ctrl);
            //增加一个项后后面所有项要往下移动的高度(当前联系方式项控件组中最下面一个(现加上一项))
            Point newCtrlInitPt = new Point(newCtrlPt.X, newCtrlPt.Y + nCtrlHeight + nSpace);
            ContactItemCtrl addNewCic = new ContactItemCtrl("", "aa", newCtrlInitPt);
            // A placeholder default entry taken from the template's first menu entry; it is
            // replaced by mitem further down.
            ContactItemCtrl.ITEMINFO item = (ContactItemCtrl.ITEMINFO)arr[0];
            addNewCic.SetDefaultItem(item);
            addNewCic.SetType(it);
            addNewCic.Name = addNewCic.GetInfoType().ToString();
            addNewCic.EventHandlerAdd += new EventHandler(add_Click);
            addNewCic.EventHandlerDel += new EventHandler(del_Click);
            addNewCic.EventHandlerMenuItemClk += new EventHandler(menuItem_Click);
            CTRLITEM_INFO addCtrl = new CTRLITEM_INFO();
            addCtrl.cic = addNewCic;
            addCtrl.ptLocation = newCtrlInitPt;
            addCtrl.szSize = GetItemSize(ctrl);
            addCtrl.grpType = gt;

            // Unlike add_Click, ht here maps each moved row's type to a single shifted record, not
            // to a list.
            Hashtable ht = new Hashtable();
            //移动需要移动的那些项,把要移动的项加到hash表里
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList temp = new ArrayList();
                temp = (ArrayList)var.Value;
                for (int i = 0; i < temp.Count; i++)
                {
                    CTRLITEM_INFO curAl = (CTRLITEM_INFO)temp[i];
                    ContactItemCtrl v = curAl.cic;
                    // A row exactly at the new Y moves too, so the new row never overlaps an
                    // existing one.
                    if (curAl.cic.Location.Y >= newCtrlInitPt.Y)
                    {
                        curAl.ptLocation = new Point(curAl.cic.Location.X,
                        curAl.cic.Location.Y + nCtrlHeight + nSpace);
                        v.Location = curAl.ptLocation;
                        ht.Add(v.GetInfoType(), curAl);
                    }
                }
            }
            //hash表里的项替换_htItems
            Hashtable ht2 = new Hashtable();
            // For every shifted type, finds matching records in each list, swaps in the shifted
            // record and queues that whole list in ht2 under its first record's type. The queued
            // lists replace table entries only after enumeration ends.
            foreach (DictionaryEntry var in ht)
            {
                foreach (DictionaryEntry variable in _htItems)
                {
                    ArrayList al2 = (ArrayList)variable.Value;
                    for (int j = 0; j < al2.Count; j++)
                    {
                        CTRLITEM_INFO ctrl1 = (CTRLITEM_INFO)al2[j];
                        ContactItemCtrl.INFOTYPE it2 = (ContactItemCtrl.INFOTYPE)var.Key;

                        if (ctrl1.cic.GetInfoType() == it2)
                        {
                            al2.Remove(ctrl1);
                            CTRLITEM_INFO ctrlInfo = (CTRLITEM_INFO)var.Value;
                            al2.Add(ctrlInfo);
                            CTRLITEM_INFO firstCtrl = (CTRLITEM_INFO)al2[0];
                            ContactItemCtrl.INFOTYPE type = firstCtrl.cic.GetInfoType();
                            ht2.Add(type, al2);
                        }
                    }
                }
                ;
            }
            //_htItems里的项替换为ht中的项
            foreach (DictionaryEntry var in ht2)
            {
                _htItems.Remove(var.Key);
                _htItems.Add(var.Key, var.Value);
            }

            //新加的ContactItemCtrl项的menuitem内容
            ArrayList arr1 = new ArrayList();
            ArrayList tempArr = ctrl.GetAllMenuItems();
            ContactItemCtrl.ITEMINFO[] vs = (ContactItemCtrl.ITEMINFO[])tempArr.ToArray(typeof(ContactItemCtrl.ITEMINFO));
            arr1.AddRange(tempArr);

            // mitem becomes the row's visible current entry: it shows content and carries type it,
            // built fresh rather than taken from the menu list.
            ContactItemCtrl.ITEMINFO mitem;
            mitem.item = new MenuItemLib.CMenuExItem(content);
            mitem.name = content;
            mitem.type = it;


            addNewCic.SetDefaultItem(mitem);

            ContactItemCtrl.ITEMINFO[] vs1 = (ContactItemCtrl.ITEMINFO[])tempArr.ToArray(typeof(ContactItemCtrl.ITEMINFO));
            // Menu entries are copied after the default is set, so the row shows content while
            // still offering every type of the template's menu.
            for (int i = 0; i < tempArr.Count; i++)
            {
                addNewCic.SetMenuItem(vs1[i].name, addNewCic, vs1[i].type);
            }
            addNewCic.SetType(it);
            addNewCic.Invalidate();
            ArrayList temp1 = new ArrayList();
            // Appends to the existing list for it when there is one; otherwise AddContactItem
            // registers the fresh list.
            if (_htItems.ContainsKey(it))
            {
                temp1 = (ArrayList)_htItems[it];

            }
            AddContactItem(_htItems, addNewCic.GetInfoType(), addCtrl, temp1);
            // Same 61-unit growth per row as add_Click; no delete path reverses rows made here
            // except del_Click.
            vScrollBar.Maximum += 61;
            plAll.Invalidate();
            plBottom.Invalidate();
            //取得Group的Label的位置
            this.SetGrpCaptionLabelLoc();
        }

        //按联系人已有的信息补充相应的通讯信息项
        public void SupplyContactItem(CONTACTINFO contact)
        {
            // Creates the extra rows a loaded contact needs, using the first mobile or first
            // default e-mail row as the template. A type is handled only when its single field is
            // non-blank.
            if (!string.IsNullOrWhiteSpace(contact.strMobileTelephoneNumber))
            {
                ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                // The mobile group already has one row from Load, so Count - 1 more are made.
                // Three mobile numbers give two new rows, three in all.
                for (int i = 0; i < alMobilePhones.Count - 1; i++)
                {
                    CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                    ContactItemCtrl orgCtrl = new ContactItemCtrl();
                    orgCtrl = curCtrl.cic;
                    CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "移动电话");
                    existPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER);
                }
            }
            // No business row exists at start, so one row per number is made. Two business numbers
            // give two rows, templated on the first mobile row.
            if (!string.IsNullOrWhiteSpace(contact.strBusinessTelephoneNumber))
            {
                ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                for (int i = 0; i < alBusiPhones.Count; i++)
                {
                    CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                    ContactItemCtrl orgCtrl = new ContactItemCtrl();
                    orgCtrl = curCtrl.cic;
                    CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "工作电话");
                    existPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER);
                }
            }
            if (!string.IsNullOrWhiteSpace(contact.strHomeTelephoneNumber))
            {
                ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                for (int i = 0; i < alHomePhones.Count; i++)
                {
                    CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                    ContactItemCtrl orgCtrl = curCtrl.cic;
                    CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "家庭电话");
                    existPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER);
                }
            }
            if (!string.IsNullOrWhiteSpace(contact.strBusinessFaxNumber))
            {
                // Business fax, home fax, car and pager are single-valued, so at most one row each
                // is made.
                ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                if (arrL != null)
                {
                    CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                    ContactItemCtrl orgCtrl = new ContactItemCtrl();
                    orgCtrl = curCtrl.cic;
                    CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_BUSI_FAXNUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "工作传真");
                    existPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_BUSI_FAXNUMBER);
                }
            }
            if (!string.IsNullOrWhiteSpace(contact.strHomeFaxNumber))
            {
                ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                if (arrL != null)
                {
                    CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                    ContactItemCtrl orgCtrl = new ContactItemCtrl();
                    orgCtrl = curCtrl.cic;
                    CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_HOME_FAXNUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "家庭传真");
                    existPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_HOME_FAXNUMBER);
                }
            }
            if (!string.IsNullOrWhiteSpace(contact.strCarTelephoneNumber))
            {
                ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                if (arrL != null)
                {
                    CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                    ContactItemCtrl orgCtrl = new ContactItemCtrl();
                    orgCtrl = curCtrl.cic;
                    CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "自定义");
                    existPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER);
                }
            }
            if (!string.IsNullOrWhiteSpace(contact.strOtherTelephoneNumber))
            {
                ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                for (int i = 0; i < alOtherPhones.Count; i++)
                {
                    CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                    ContactItemCtrl orgCtrl = new ContactItemCtrl();
                    orgCtrl = curCtrl.cic;
                    CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_OTHER_TELEPHONENUMBER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "其他电话");
                    existPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_OTHER_TELEPHONENUMBER);
                }
            }
            if (!string.IsNullOrWhiteSpace(contact.strPager))
            {
                ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                if (arrL != null)
                {
                    CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                    ContactItemCtrl orgCtrl = new ContactItemCtrl();
                    orgCtrl = curCtrl.cic;
                    CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_PAGER, GROUPTYPE.GROUPTYPE_PHONENUMBER, "寻呼机");
                    existPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_PAGER);
                }
            }

            // Errors while adding e-mail rows are swallowed, leaving the form with whatever rows
            // were made before the failure.
            if (!string.IsNullOrWhiteSpace(contact.strEmailAddress_Home))
            {
                try
                {
                    ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR];
                    if (arrL != null)
                    {
                        if (arrL.Count > 0)
                        {
                            CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                            ContactItemCtrl orgCtrl = new ContactItemCtrl();
                            orgCtrl = curCtrl.cic;
                            CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_HOME, GROUPTYPE.GROUPTYPE_EMAIL, "家庭");
                            existEmailTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_HOME);
                        }

                    }
                }
                catch
                {

                }

            }
            if (!string.IsNullOrWhiteSpace(contact.strEmailAddress_Work))
            {
                try
                {
                    ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR];
                    if (arrL != null)
                    {
                        if (arrL.Count > 0)
                        {
                            CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                            ContactItemCtrl orgCtrl = new ContactItemCtrl();
                            orgCtrl = curCtrl.cic;
                            CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_WORK, GROUPTYPE.GROUPTYPE_EMAIL, "工作");
                            existEmailTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_WORK);
                        }
                    }
                }
                catch
                {
                }

            }
            if (!string.IsNullOrWhiteSpace(contact.strEmailAddress_Other))
            {
                try
                {
                    ArrayList arrL = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR];
                    if (arrL != null)
                    {
                        if (arrL.Count > 0)
                        {
                            CTRLITEM_INFO curCtrl = (CTRLITEM_INFO)arrL[0];
                            ContactItemCtrl orgCtrl = new ContactItemCtrl();
                            orgCtrl = curCtrl.cic;
                            CreateNewContactItem(orgCtrl, ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_OTHER, GROUPTYPE.GROUPTYPE_EMAIL, "其他");
                            existEmailTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_OTHER);
                        }
                    }
                }
                catch
                {
                }

            }
            // Repaints so the new rows get attached by Panel_Paint, then renumbers the tab order.
            this.Invalidate();
            SetTBTabIndex();
        }

        //设置联系人的具体信息
        public void SetContactInfo(CONTACTINFO contact)
        {
            // Rows must exist before they are filled, so the extra rows are created first.
            SupplyContactItem(contact);
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList l = new ArrayList();
                l = (ArrayList)var.Value;
                for (int i = 0; i < l.Count; i++)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)l[i];
                    ContactItemCtrl cic = ctrl.cic;
                    switch (cic.GetInfoType())
                    {
                        case ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER:
                            // Row i of the mobile list gets number i of alMobilePhones. With
                            // numbers ["111", "222"] and two mobile rows, the first shows "111"
                            // and the second "222".
                            if (alMobilePhones.Count > 0)
                            {
                                string str = (string)alMobilePhones[i];
                                cic.SetTextBoxCon(str);
                            }
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER:
                            cic.SetTextBoxCon(contact.strAssistantTelephoneNumber);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER:
                            if (alBusiPhones.Count > 0)
                            {
                                string str = (string)alBusiPhones[i];
                                cic.SetTextBoxCon(str);
                            }
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER:
                            if (alHomePhones.Count > 0)
                            {
                                string str = (string)alHomePhones[i];
                                cic.SetTextBoxCon(str);
                            }
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_COMP_TELEPHONENUMBER:
                            cic.SetTextBoxCon(contact.strCompanyTelephoneNumber);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER:
                            cic.SetTextBoxCon(contact.strCarTelephoneNumber);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_PAGER:
                            cic.SetTextBoxCon(contact.strPager);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_FAXNUMBER:
                            cic.SetTextBoxCon(contact.strHomeFaxNumber);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_OTHER_TELEPHONENUMBER:
                            if (alOtherPhones.Count > 0)
                            {
                                string str = (string)alOtherPhones[i];
                                cic.SetTextBoxCon(str);
                            }
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_FAXNUMBER:
                            cic.SetTextBoxCon(contact.strBusinessFaxNumber);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY:
                            cic.SetTextBoxCon(contact.strBusinessAddressCity);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_CITY:
                            cic.SetTextBoxCon(contact.strHomeAddressCity);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR:
                            cic.SetTextBoxCon(contact.strEmailAddress);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_HOME:
                            cic.SetTextBoxCon(contact.strEmailAddress_Home);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_WORK:
                            cic.SetTextBoxCon(contact.strEmailAddress_Work);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_OTHER:
                            cic.SetTextBoxCon(contact.strEmailAddress_Other);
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
                        case ContactItemCtrl.INFOTYPE.CONTACT_BUSINESS_TELEPHONENUMBER_TWO:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_OFFICELOCATION:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_TWO:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_COUNTRY:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_POSTALCODE:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_STATE:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_STREET:
                            break;
                        default:
         
                            break;
                    }
                }
            }
        }

        // 设置名字
        public void SetName(string value)
        {
            // Sets the custom text box's lowercase text property, which fires tbName_TextChanged
            // and so may set _isValueChanged.
            tbName.text = value;
        }
        public String GetName()
        {
            // Returns null for an empty name but returns whitespace as it is. Submit's empty check
            // and the vCard name both rely on this.
            string strName = tbName.text;
            if (strName == null || strName == "")
            {
                return null;
            }
            else

                return strName;
        }

        // 设置头像
        public void SetHead(Image image)
        {
            // Replaces only the shown picture; _imgHeadBig keeps the original for Clear.
            pbHead.Image = image;
            _isHeadChanged = _isHeadChanged || (modHead != null && modHead.isChangedHead);
        }

        // 获取联系人信息
        public CONTACTINFO GetContactInfo()//从控件获取通讯信息
        {
            // Rebuilds the four phone lists from the current rows. Submit reads those lists after
            // this call, so it must run first.
            CONTACTINFO contact = new CONTACTINFO();
            alMobilePhones.Clear();
            alBusiPhones.Clear();
            alHomePhones.Clear();
            alOtherPhones.Clear();

            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = (ArrayList)var.Value;
                for (int i = 0; i < al.Count; i++)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                    ContactItemCtrl cic = ctrl.cic;
                    string str = cic.GetTextBoxCon();

                    // Single-valued types keep the last row enumerated when two rows share a type.
                    // Company, job title, web page and similar rows are not read back.
                    switch (cic.GetInfoType())
                    {
                        case ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER:
                            alMobilePhones.Add(str);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_NAME:

                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER:
                            contact.strAssistantTelephoneNumber = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_ADDR_CITY:
                            contact.strBusinessAddressCity = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER:
                            alBusiPhones.Add(str);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER:
                            alHomePhones.Add(str);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_FAXNUMBER:
                            contact.strBusinessFaxNumber = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_FAXNUMBER:
                            contact.strHomeFaxNumber = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_OTHER_TELEPHONENUMBER:
                            alOtherPhones.Add(str);
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_PAGER:
                            contact.strPager = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER:
                            contact.strCarTelephoneNumber = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_HOME_ADDR_CITY:
                            contact.strHomeAddressCity = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR:
                            contact.strEmailAddress = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_HOME:
                            contact.strEmailAddress_Home = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_WORK:
                            contact.strEmailAddress_Work = str;
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_OTHER:
                            contact.strEmailAddress_Other = str;
                            break;

                        case ContactItemCtrl.INFOTYPE.CONTACT_BUSINESS_TELEPHONENUMBER_TWO:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_OFFICELOCATION:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_JOBTITLE:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_WEBPAGE:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_COMP_NAME:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_COMP_TELEPHONENUMBER:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_DEPARTMENT:
                            break;
                        case ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_TWO:
                            break;
                        default:
                            break;
                    }
                }
            }
            // Name and id come from the name box and from the contact parsed at load, not from the
            // rows.
            contact.strName = GetName();
            contact.lId = this._contact.lId;
            // The first entry of each list also fills its single field. Mobile rows "111" and
            // "222" give strMobileTelephoneNumber "111".
            if (alMobilePhones != null && alMobilePhones.Count > 0)
            {
                contact.strMobileTelephoneNumber = (string)alMobilePhones[0];
            }
            if (alBusiPhones != null && alBusiPhones.Count > 0)
            {
                contact.strBusinessTelephoneNumber = (string)alBusiPhones[0];
            }
            if (alHomePhones != null && alHomePhones.Count > 0)
            {
                contact.strHomeTelephoneNumber = (string)alHomePhones[0];
            }
            if (alOtherPhones != null && alOtherPhones.Count > 0)
            {
                contact.strOtherTelephoneNumber = (string)alOtherPhones[0];
            }

            this.newContact = contact;

            return contact;

        }


        #region 清空联系人信息
        //清空联系人信息
        public void Clear()
        {
            // Empties every row and the name, re-enables submit and restores the avatar built at
            // construction.
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = (ArrayList)var.Value;
                for (int i = 0; i < al.Count; i++)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                    ContactItemCtrl cic = ctrl.cic;
                    cic.SetTextBoxCon("");
                }
            }
            this.tbName.text = "";
            this.btnConfirm.Enabled = true;
            this.pbHead.Image = _imgHeadBig;
        }
        #endregion


        #region 修改联系人的具体内容
        //取消按钮
        private void btnCancel_Click(Object sender, MouseEventArgs e)
        {
            // Closes without sending; nothing in the rows is saved.
            this.Close();
        }
        //提交按钮
        private void btnConfirm_Click(Object sender, MouseEventArgs e)
        {
            // In read-only mode the button is labelled for confirming and only closes the form.
            if (!_isAllowModifyInfo)
            {
                this.Close();
            }
            else
            {
                CONTACTINFO cInfo = GetContactInfo();
                RealComExceptionTipForm tipForm;
                // Refuses to save when every field is unset. Most fields are tested only for null,
                // while business city, default e-mail and mobile number also count as empty when
                // "". Name counts as empty when GetName returns null.
                if (cInfo.strAnniversary == 0 && cInfo.strAssistantName == null && cInfo.strAssistantTelephoneNumber == null &&
                    cInfo.strBirthday == 0 && cInfo.strBusiness2TelephoneNumber == null && (cInfo.strBusinessAddressCity == null || cInfo.strBusinessAddressCity == "") &&
                    cInfo.strBusinessAddressCountry == null &&
                    cInfo.strBusinessAddressPostalCode == null && cInfo.strBusinessAddressState == null && cInfo.strBusinessAddressStreet == null &&
                    cInfo.strBusinessFaxNumber == null && cInfo.strBusinessTelephoneNumber == null && cInfo.strCarTelephoneNumber == null &&
                    cInfo.strCompanyName == null && cInfo.strCompanyTelephoneNumber == null && cInfo.strDepartment == null &&
                    (cInfo.strEmailAddress == null || cInfo.strEmailAddress == "") && cInfo.strFamilyName == null && cInfo.strHomeAddressCity == null && cInfo.strHomeAddressCountry == null &&
                    cInfo.strHomeAddressPostalCode == null && cInfo.strHomeAddressState == null && cInfo.strHomeAddressStreet == null && cInfo.strHomeFaxNumber == null &&
                    cInfo.strHomeTelephoneNumber == null && cInfo.strIMAddress == null && cInfo.strJobTitle == null &&
                    (cInfo.strMobileTelephoneNumber == null || cInfo.strMobileTelephoneNumber == "") && cInfo.strName == null && cInfo.strNickName == null && cInfo.strOfficeLocation == null &&
                    cInfo.strOtherAddressCity == null && cInfo.strOtherAddressCountry == null &&
                    cInfo.strOtherAddressPostalCode == null && cInfo.strOtherAddressState == null && cInfo.strOtherAddressStreet == null && cInfo.strPager == null &&
                    cInfo.strRadioTelephoneNumber == null && cInfo.strSpouse == null && cInfo.strWebPage == null)
                {
                    tipForm = new RealComExceptionTipForm("您未填写任何内容，将无法保存。");
                    tipForm.ShowDialog();
                    return;
                }


                // Stops at the first row whose control reports a changed value; the second check
                // leaves the outer loop too.
                Boolean ifIsModifyItemFlag = false;
                foreach (DictionaryEntry var in _htItems)
                {
                    ArrayList al = (ArrayList)var.Value;
                    for (int i = 0; i < al.Count; i++)
                    {
                        CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                        ContactItemCtrl cic = ctrl.cic;
                        if (cic.IsControlsValueChanged == true)
                        {
                            ifIsModifyItemFlag = true;
                            break;
                        }
                    }
                    if (ifIsModifyItemFlag == true)
                    {
                        break;
                    }
                }

                if (_nIsAddConFlag == 1)
                {
                    if (!_isForceModify)
                    {
                        // In modify mode, an untouched form closes without sending: no changed
                        // row, same name, no new avatar and no row added or deleted.
                        // _isForceModify skips this early close.
                        if (!ifIsModifyItemFlag && !_isValueChanged && !IsHeadChanged() && !isAddOrDelete)
                        {
                            this.Close();
                            return;
                        }
                    }
                }

                // Checked after the empty test, so a form with only a bad e-mail still reaches
                // this tip. Blank addresses pass.
                if (!(CheckIsEmail(cInfo.strEmailAddress) && CheckIsEmail(cInfo.strEmailAddress_Home) &&
                CheckIsEmail(cInfo.strEmailAddress_Work) && CheckIsEmail(cInfo.strEmailAddress_Other)))
                {
                    tipForm = new RealComExceptionTipForm("Email格式不正确，请重新输入。");
                    tipForm.ShowDialog();
                    return;
                }


                // Name and id are set only when non-blank, so an add-mode card has no UniqueId
                // until the offline path below assigns one.
                vCard card = new vCard();
                if (!String.IsNullOrWhiteSpace(cInfo.strName))
                {
                    card.FormattedName = cInfo.strName;
                }
                if (!string.IsNullOrWhiteSpace(cInfo.lId))
                {
                    card.UniqueId = cInfo.lId;
                }

                //手机
                for (int i = 0; i < alMobilePhones.Count; i++)
                {
                    string temp = (string)alMobilePhones[i];
                    vCardPhone p = new vCardPhone(temp, vCardPhoneTypes.Cellular);
                    card.Phones.Add(p);
                }
                //工作电话
                for (int i = 0; i < alBusiPhones.Count; i++)
                {
                    string temp = (string)alBusiPhones[i];
                    // Phone types written here are the ones the parser reads back into the same
                    // fields (Work, Home, Default, Car, Pager, WorkFax and Home|Fax), so a round
                    // trip keeps each number's type.
                    vCardPhone p = new vCardPhone(temp, vCardPhoneTypes.Work);
                    card.Phones.Add(p);
                }
                //家庭电话
                for (int i = 0; i < alHomePhones.Count; i++)
                {
                    string temp = (string)alHomePhones[i];
                    vCardPhone p = new vCardPhone(temp, vCardPhoneTypes.Home);
                    card.Phones.Add(p);
                }
                //寻呼机
                if (!string.IsNullOrWhiteSpace(cInfo.strPager))
                {
                    vCardPhone p = new vCardPhone(cInfo.strPager, vCardPhoneTypes.Pager);
                    card.Phones.Add(p);
                }
                //工作传真
                if (!string.IsNullOrWhiteSpace(cInfo.strBusinessFaxNumber))
                {
                    vCardPhone p = new vCardPhone(cInfo.strBusinessFaxNumber, vCardPhoneTypes.WorkFax);
                    card.Phones.Add(p);
                }
                //家庭传真
                if (!string.IsNullOrWhiteSpace(cInfo.strHomeFaxNumber))
                {
                    vCardPhone p = new vCardPhone(cInfo.strHomeFaxNumber, vCardPhoneTypes.Home | vCardPhoneTypes.Fax);
                    card.Phones.Add(p);
                }
                //其他
                for (int i = 0; i < alOtherPhones.Count; i++)
                {
                    string temp = (string)alOtherPhones[i];
                    vCardPhone p = new vCardPhone(temp, vCardPhoneTypes.Default);
                    card.Phones.Add(p);
                }
                //自定义
                if (!string.IsNullOrWhiteSpace(cInfo.strCarTelephoneNumber))
                {
                    vCardPhone p = new vCardPhone(cInfo.strCarTelephoneNumber, vCardPhoneTypes.Car);
                    card.Phones.Add(p);
                }

                //Email地址
                if (!string.IsNullOrWhiteSpace(cInfo.strEmailAddress))
                {
                    vCardEmailAddress me = new vCardEmailAddress(cInfo.strEmailAddress, vCardEmailAddressType.Default);
                    card.EmailAddresses.Add(me);
                }
                //Email家庭 
                if (!string.IsNullOrWhiteSpace(cInfo.strEmailAddress_Home))
                {
                    vCardEmailAddress me = new vCardEmailAddress(cInfo.strEmailAddress_Home, vCardEmailAddressType.Home);
                    card.EmailAddresses.Add(me);
                }
                //Email工作
                if (!string.IsNullOrWhiteSpace(cInfo.strEmailAddress_Work))
                {
                    vCardEmailAddress me = new vCardEmailAddress(cInfo.strEmailAddress_Work, vCardEmailAddressType.Work);
                    card.EmailAddresses.Add(me);
                }
                //Email其他
                if (!string.IsNullOrWhiteSpace(cInfo.strEmailAddress_Other))
                {
                    vCardEmailAddress me = new vCardEmailAddress(cInfo.strEmailAddress_Other, vCardEmailAddressType.Other);
                    card.EmailAddresses.Add(me);
                }

                //家庭地址
                vCardDeliveryAddress mAddrHm = new vCardDeliveryAddress();
                mAddrHm.AddressType = vCardDeliveryAddressTypes.Home;
                // All four parts are joined with no separator, and null parts add nothing. Only
                // the city field is set from a row, so City usually equals that row's text.
                mAddrHm.City = cInfo.strHomeAddressCountry + cInfo.strHomeAddressState + cInfo.strHomeAddressCity + cInfo.strHomeAddressStreet;
                //工作地址
                vCardDeliveryAddress mAddrBusi = new vCardDeliveryAddress();
                mAddrBusi.AddressType = vCardDeliveryAddressTypes.Work;
                mAddrBusi.City = cInfo.strBusinessAddressCountry + cInfo.strBusinessAddressState + cInfo.strBusinessAddressCity + cInfo.strBusinessAddressStreet;
                // Both addresses are always added, even when every part is empty.
                card.DeliveryAddresses.Add(mAddrHm);
                card.DeliveryAddresses.Add(mAddrBusi);
                // The form has no company, web page or address rows, so the loaded card's ones are
                // kept; the empty addresses above write no line.
                if (this._card != null)
                {
                    card.Organization = this._card.Organization;
                    card.Department = this._card.Department;
                    card.Websites.AddRange(this._card.Websites);
                    card.DeliveryAddresses.AddRange(this._card.DeliveryAddresses);
                }
                vCardWriter writer = new vCardStandardWriter();
                TextWriter tw = new StringWriter();
                writer.Write(card, tw);
                string vContactStr = tw.ToString();
                // Packs the serialized text before sending; both send paths use the packed string.
                vContactStr = Common_s.PackVCardString(vContactStr);
                if (_nIsAddConFlag == 1)
                {
                    // cbSync is created in Load, so after Load this check always passes and
                    // sending goes ahead.
                    if (this.cbSync == null)
                    {
                        return;
                    }
                    // The avatar is sent before the contact, under the contact's id, and only when
                    // the user picked a new one.
                    if (IsHeadChanged())
                    {
                        ModifyConHead(cInfo.lId);
                    }

                    this._sendPacketToMobileServer.sendModifyContactPacket(vContactStr);
                    // Captured straight after sending, while the connection's transaction id still
                    // refers to this modify packet.
                    _currModiHandleTranId = this._sendPacketToMobileServer.ModiConTranId.ToString();
                }
                else if (_nIsAddConFlag == 0)
                {
                    //for chatbar
                    if (isAddContactForChatBar)
                    {
                        // A contact added this way needs a phone number. Empty mobile, business
                        // and home lists fail at once; otherwise the check fails when all four
                        // phone lists hold only blank text.
                        Boolean isHasNoFlag = false;
                        if (alMobilePhones.Count <= 0 && alBusiPhones.Count <= 0 && alHomePhones.Count <= 0)
                        {
                            isHasNoFlag = true;
                        }
                        else
                        {
                            if (alMobilePhones.Count >= 0 && GetMobilesIsEmpty(this.alMobilePhones) &&
                                alBusiPhones.Count >= 0 && GetMobilesIsEmpty(this.alBusiPhones) &&
                                alHomePhones.Count >= 0 && GetMobilesIsEmpty(this.alHomePhones) &&
                                alOtherPhones.Count >= 0 && GetMobilesIsEmpty(this.alOtherPhones))
                            {
                                isHasNoFlag = true;
                            }
                        }
                        if (isHasNoFlag)
                        {
                            tipForm = new RealComExceptionTipForm("电话号码为空，请重新输入。");
                            tipForm.ShowDialog();
                            return;
                        }
                        //已连接手机时直接发送，未连接时记录在本地
                        if (this._sendPacketToMobileServer != null && this._sendPacketToMobileServer.IsConnectMobile)
                        {
                            this._sendPacketToMobileServer.sendCreateContactPacket(vContactStr);
                        }
                        else
                        {
                            // The cache is kept per user id.
                            ContactCacheLogic contactCacheLogic = new ContactCacheLogic(Common_s.CurrUserId.ToString());
                            ContactCacheObj contactCacheObj = new ContactCacheObj();
                            contactCacheObj.VCardContact = vContactStr;
                            // Inserts the cache row under a fixed marker as UniqueId, reads it
                            // back by that marker to learn its generated Id, then rewrites the row
                            // under its real UniqueId.
                            contactCacheObj.UniqueId = "&*(";
                            contactCacheObj.IsNewContact = true;
                            contactCacheLogic.AddContact(contactCacheObj);

                            //查询出刚插入的联系人Id
                            ContactCacheObj contactCObj = new ContactCacheObj();
                            contactCObj = contactCacheLogic.GetContact_ByUniqueId("&*(");

                            // The real UniqueId is "N" followed by the cache row's Id, for example
                            // Id 15 gives "N15". It is also written into the card.
                            contactCacheObj.UniqueId = "N" + contactCObj.Id;
                            card.UniqueId = contactCacheObj.UniqueId;

                            vCardWriter nwriter = new vCardStandardWriter();
                            TextWriter ntw = new StringWriter();
                            nwriter.Write(card, ntw);
                            string nvContactStr = ntw.ToString();
                            // The cached text is the card serialized again with the new UniqueId,
                            // without packing.
                            contactCacheObj.VCardContact = nvContactStr;

                            // _mainForm must be non-null here; it is given to the constructor or
                            // set through SetMainForm.
                            _mainForm.AddContactToCacheSuccHandle(card);//加入CacheContactList

                            // Only a successful rewrite shows the offline tip and closes. On
                            // failure the code falls through, records the avatar flag and disables
                            // submit.
                            bool isFlag = contactCacheLogic.ModifyContact_ByUniqueId("&*(", contactCacheObj);
                            if (isFlag)
                            {
                                tipForm = new RealComExceptionTipForm("未连接手机，已记录在本地。下次连接手机时提示添加。");
                                tipForm.ShowDialog();
                                this.Close();
                                return;
                            }
                        }
                    }
                    else//正常流程
                    {
                        // Without a connected phone this path sends nothing and stores nothing.
                        if (this._sendPacketToMobileServer != null && this._sendPacketToMobileServer.IsConnectMobile)
                        {
                            this._sendPacketToMobileServer.sendCreateContactPacket(vContactStr);
                        }
                    }
                    // Records whether a new avatar was chosen, so the caller can send it once
                    // the new contact has an id.
                    _ifAddHeadWhileAddCon = IsHeadChanged();
                }
                // Submit stays disabled until ModifyFailHandle or Clear turns it back on, so
                // repeated clicks send nothing more.
                btnConfirm.Enabled = false;
            }
        }
        #endregion

        //判断电话号码是否均为空
        private Boolean GetMobilesIsEmpty(ArrayList list)
        {
            // Returns true when the list is null or empty, or when every entry is null or
            // whitespace; one non-blank entry makes it false.
            if (list == null || list.Count <= 0)
            {
                return true;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    string str = (string)list[i];
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        #region 修改头像
        //修改头像
        private delegate void ModifyConHeadDelegate(string uniqueId);
        /// <summary>
        /// Marshals onto the UI thread when needed, then sends the current avatar as JPEG bytes
        /// under the given id. Nothing is sent if there is no picture or the encoded stream is
        /// empty.
        /// </summary>
        public void ModifyConHead(string uniqueId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ModifyConHeadDelegate(ModifyConHead), uniqueId);
            }
            else
            {
                if (this.pbHead == null)
                {
                    return;
                }
                if (this.pbHead.Image != null)
                {
                    Image img = this.pbHead.Image;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The stream is rewound after saving so StreamToBytes reads from the
                        // start.
                        img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        ms.Seek(0, SeekOrigin.Begin);
                        if (ms.Length > 0)
                        {
                            byte[] bt = ModifyHeadImg.StreamToBytes(ms);
                            _sendPacketToMobileServer.sendModifyConHeadPacket(uniqueId, bt, bt.Length);
                        }
                    }
                }
            }
        }
        #endregion

        #region 发送包到手机设备去
        // 发送包到手机设备去
        // string : conId
        public void SendPacketToModifyHead(string conId)
        {
            // Like ModifyConHead, but it returns early when there is no connection or the id is
            // blank, and it does not switch threads.
            if (_sendPacketToMobileServer == null || string.IsNullOrWhiteSpace(conId))
            {
                return;
            }
            if (this.pbHead == null)
            {
                return;
            }

            if (this.pbHead.Image != null)
            {
                Image img = this.pbHead.Image;
                using (MemoryStream ms = new MemoryStream())
                {
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    ms.Seek(0, SeekOrigin.Begin);
                    if (ms.Length > 0)
                    {
                        byte[] bt = ModifyHeadImg.StreamToBytes(ms);
                        _sendPacketToMobileServer.sendModifyConHeadPacket(conId, bt, bt.Length);
                    }
                }
            }
        }
        #endregion

        #region 弹出更多联系人资料界面
        public void btnMoreInfo_Click(Object sender, MouseEventArgs e)
        {
            // Only one more-info window is kept; a second click brings the open one forward
            // instead of creating another.
            if (_moreInfoFrmHandle != IntPtr.Zero)
            {
                _mmif.Activate();
                Common_s.ShowWindow_InStyle(_mmif.Handle, 1);
                return;
            }
            _mmif = new ConMoreInfoForm(0,false,0);
            // The handle is cleared when the window is destroyed, so the next click creates a
            // fresh one.
            _mmif.HandleDestroyed += new EventHandler(_mmif_HandleDestroyed);
            _mmif.Show();
            _mmif.SetHeadImg(this.pbHead.Image);
            _mmif.SetName(this.tbName.text);
            _mmif.SetPhoneNum(GetOnePhoneNum());
            string sex = "-";
            string nickName = "-";
            string mood = "-";
            if (this.contactServerInfo != null)
            {
                // Sex 0 shows "男" and 1 shows "女"; any other value, or no server info, shows "-".
                if (this.contactServerInfo.Sex == 0)
                {
                    sex = "男";
                }
                else if (this.contactServerInfo.Sex == 1)
                {
                    sex = "女";
                }
                if (!string.IsNullOrWhiteSpace(this.contactServerInfo.NickName))
                {
                    nickName = this.contactServerInfo.NickName;
                }
                if (!string.IsNullOrWhiteSpace(this.contactServerInfo.Mood))
                {
                    mood = this.contactServerInfo.Mood;
                }
            }
            // Passes the current avatar, name and best phone number, so the window reflects
            // unsaved edits too.
            _mmif.InitInfo(this.pbHead.Image, this.tbName.text, GetOnePhoneNum(), nickName, sex, mood);
            _moreInfoFrmHandle = _mmif.Handle;
        }
        private void _mmif_HandleDestroyed(object sender, EventArgs e)
        {
            _moreInfoFrmHandle = IntPtr.Zero;
        }
        #endregion

        //添加通讯信息类型
        private void AddContactMenuItem(ArrayList arrList, string strMenuName, Control parControl,
            ContactItemCtrl.INFOTYPE type)
        {
            // Builds a menu entry of fixed width 70 attached to parControl and appends it to
            // arrList.
            ContactItemCtrl.ITEMINFO item = new ContactItemCtrl.ITEMINFO();
            item.item = new MenuItemLib.CMenuExItem(strMenuName);
            item.item.SetWidth(70);
            item.item.SetParentControl(parControl);
            item.type = type;
            arrList.Add(item);
        }

        #region 更换头像
        //头像或更换头像按钮点击事件
        private void btnModifyHead_Click(object obj, MouseEventArgs e)
        {
            // Only the left button opens the avatar editor.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // A new editor is made on each click, replacing modHead, and it starts from the
            // current picture.
            modHead = new ModifyHeadImg(this.pbHead.Image, 99);
            modHead.SetMobileServer(_sendPacketToMobileServer);
            modHead.Name = "ModifyHeadImg";
            modHead.EventHandlerCancel += new EventHandler(CloseModHeadForm);
            // The editor calls ShowNew when the user picks a picture, and ShowDialog blocks until
            // the editor closes.
            modHead.SetUpdateHeadDeleg(new ModifyHeadImg.UpdateNewHeadDelegate(ShowNew));
            modHead.ParentControl = this;
            modHead.ShowDialog();
        }

        private void CloseModHeadForm(object obj, EventArgs e)
        {
            if (modHead != null)
            {
                modHead.Close();
                modHead.Dispose();
                // With modHead null, submit relies on _isHeadChanged for a chosen avatar.
                modHead = null;
            }
        }

        //显示新选择的头像
        public void ShowNew()
        {
            // Shows the editor's chosen picture scaled to 30x30. A null result leaves the current
            // avatar.
            if (modHead != null)
            {
                Image img = modHead.GetNewHead(1);
                Bitmap bmp = null;
                if (img != null)
                {
                    bmp = new Bitmap(img, szSmallHead);
                    this.pbHead.Image = bmp;
                }
            }
        }
        #endregion

        private Boolean IsHeadChanged()
        {
            return _isHeadChanged || (modHead != null && modHead.isChangedHead);
        }

        //取得一个联系人电话号码
        public string GetOnePhoneNum()
        {
            // Prefers the first mobile row, then the first business row, then the first home row,
            // skipping any that are blank.
            string phoneNum = "";
            if (_htItems.Contains(ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER))
            {
                ArrayList al = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER];
                if (al.Count > 0)
                {
                    CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[0];
                    ContactItemCtrl cic = ctrl.cic;
                    phoneNum = cic.GetTextBoxCon();
                }
            }
            if (string.IsNullOrWhiteSpace(phoneNum))
            {
                if (_htItems.Contains(ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER))
                {
                    ArrayList al = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER];
                    if (al.Count > 0)
                    {
                        CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[0];
                        ContactItemCtrl cic = ctrl.cic;
                        phoneNum = cic.GetTextBoxCon();
                    }
                }
            }
            if (string.IsNullOrWhiteSpace(phoneNum))
            {
                if (_htItems.Contains(ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER))
                {
                    ArrayList al = (ArrayList)_htItems[ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER];
                    if (al.Count > 0)
                    {
                        CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[0];
                        ContactItemCtrl cic = ctrl.cic;
                        phoneNum = cic.GetTextBoxCon();
                    }
                }
            }
            // As a last resort, scans all rows of those types plus assistant. A later non-blank
            // number overwrites an earlier one, and Hashtable order is not defined.
            if (string.IsNullOrWhiteSpace(phoneNum))
            {
                foreach (DictionaryEntry var in _htItems)
                {
                    ArrayList al = (ArrayList)var.Value;
                    for (int i = 0; i < al.Count; i++)
                    {
                        CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                        ContactItemCtrl cic = ctrl.cic;
                        string str = cic.GetTextBoxCon();
                        switch ((ContactItemCtrl.INFOTYPE)var.Key)
                        {
                            case ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER:
                                if (!string.IsNullOrWhiteSpace(str))
                                {
                                    phoneNum = str;
                                }
                                break;
                            case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER:
                                if (!string.IsNullOrWhiteSpace(str))
                                {
                                    phoneNum = str;
                                }
                                break;
                            case ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER:
                                if (!string.IsNullOrWhiteSpace(str))
                                {
                                    phoneNum = str;
                                }
                                break;
                            case ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER:
                                if (!string.IsNullOrWhiteSpace(str))
                                {
                                    phoneNum = str;
                                }
                                break;
                            case ContactItemCtrl.INFOTYPE.CONTACT_ASSI_NAME:
                                break;
                        }
                    }
                }
            }
            return phoneNum;
        }

        //按控件位置从上到下设置通讯信息项的TabIndex
        public void SetTBTabIndex()
        {
            // Sorts all records by Y and hands out increasing tab indexes top to bottom. An empty
            // table is left alone.
            if (_htItems.Count <= 0)
            {
                return;
            }
            ArrayList list = new ArrayList();
            foreach (DictionaryEntry var in _htItems)
            {
                ArrayList al = (ArrayList)var.Value;
                for (int i = 0; i < al.Count; i++)
                {
                    list.Add(al[i]);
                }
            }
            MyCompare compare = new MyCompare();
            list.Sort(compare);
            foreach (CTRLITEM_INFO item in list)
            {
                ContactItemCtrl cic = item.cic;
                foreach (DictionaryEntry var in _htItems)
                {
                    ArrayList al = (ArrayList)var.Value;
                    for (int i = 0; i < al.Count; i++)
                    {
                        CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                        // ValueType.Equals compares the struct's fields, so the sorted copy
                        // matches the stored record with the same row and location.
                        if (item.Equals(ctrl))
                        {
                            // The counter is never reset, so each pass continues from the last
                            // value. Rows that got 5 and 6 get 7 and 8 on the next call, and their
                            // order is kept.
                            ctrl.cic.TabIndex = ++nCurrTabIndex;
                        }
                    }
                }
            }
        }

        public void SetMainForm(Form1 form)
        {
            _mainForm = form;
        }

        //根据是否允许修改设置界面控件的可用状态
        public void BlockUI_UnEnabledModifyInfo_ByFlag(Boolean isBlock)
        {
            // Marshals onto the UI thread when needed. true makes everything editable with the
            // submit label; false makes the name, avatar and rows read-only and relabels the
            // button for confirming.
            if (this.InvokeRequired)
            {
                this.Invoke(new BlockUI_UnEnabledModifyInfo_ByFlag_Deleg(BlockUI_UnEnabledModifyInfo_ByFlag), isBlock);
                return;
            }
            if (!isBlock)
            {
                tbName.SetReadOnly(true);
                this.btnModifyHead.Enabled = false;
                this.pbHead.Enabled = false;
                this.cbSync.Enabled = false;
                this.btnConfirm.Text = "确定";
                foreach (DictionaryEntry var in _htItems)
                {
                    ArrayList al = (ArrayList)var.Value;
                    for (int i = 0; i < al.Count; i++)
                    {
                        CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                        ctrl.cic.SetEnAbled(false);
                    }
                }
            }
            else
            {
                tbName.SetReadOnly(false);
                this.btnModifyHead.Enabled = true;
                this.pbHead.Enabled = true;
                this.cbSync.Enabled = true;
                this.btnConfirm.Text = "提交";
                foreach (DictionaryEntry var in _htItems)
                {
                    ArrayList al = (ArrayList)var.Value;
                    for (int i = 0; i < al.Count; i++)
                    {
                        CTRLITEM_INFO ctrl = (CTRLITEM_INFO)al[i];
                        ctrl.cic.SetEnAbled(true);
                    }
                }
            }
        }

        public Image GetOneModifiedHead(string uniqueId)
        {
            // Returns the shown avatar only when the id matches the contact loaded into this form.
            if (uniqueId.Equals(this._contact.lId))
            {
                return this.pbHead.Image;
            }
            return null;
        }

        public void ModifyFailHandle()
        {
            // Re-enables submit, which was disabled after sending.
            this.btnConfirm.Enabled = true;
        }

        public string GetCurrContactUniqueId()
        {
            // Reads the id from the card passed in, not from the edited rows.
            if (_card == null)
            {
                return null;
            }
            return _card.UniqueId;
        }

        public string GetCurrContactTranId()
        {
            return _currModiHandleTranId;
        }

        public Image GetHeadImg()
        {
            return this.pbHead.Image;
        }

        private void tbName_TextChanged(Object obj, EventArgs e)
        {
            // A null card always counts as changed. Otherwise the flag tracks whether the text
            // differs from the card's formatted name, so typing the name back clears it.
            if (_card == null || !string.Equals(_card.FormattedName, this.tbName.text))
            {
                _isValueChanged = true;
            }
            else
            {
                _isValueChanged = false;
            }
        }

        private ContactItemCtrl.INFOTYPE GetNextType(GROUPTYPE gt)
        {
            // Returns the first type of the group in InitAllType order that no row uses. With only
            // mobile in use, home is offered next; groups other than phone and e-mail always get
            // CONTACT_NULL.
            if (gt == GROUPTYPE.GROUPTYPE_PHONENUMBER)
            {
                for (int i = 0; i < allPhoneTypeList.Count; i++)
                {
                    if (!existPhoneTypeList.Contains((ContactItemCtrl.INFOTYPE)allPhoneTypeList[i]))
                    {
                        return (ContactItemCtrl.INFOTYPE)allPhoneTypeList[i];
                    }
                }
            }
            else if (gt == GROUPTYPE.GROUPTYPE_EMAIL)
            {
                for (int i = 0; i < allEmailTypeList.Count; i++)
                {
                    if (!existEmailTypeList.Contains((ContactItemCtrl.INFOTYPE)allEmailTypeList[i]))
                    {
                        return (ContactItemCtrl.INFOTYPE)allEmailTypeList[i];
                    }
                }
            }
            return ContactItemCtrl.INFOTYPE.CONTACT_NULL;
        }

        /// <summary>
        /// 初始化所有手机端传到客户端的电话类型
        /// </summary>
        private void InitAllType()
        {
            // This order is the order in which add_Click offers phone and e-mail types.
            if (allPhoneTypeList != null)
            {
                allPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER);
                allPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER);
                allPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER);
                allPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_PAGER);
                allPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_BUSI_FAXNUMBER);
                allPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_HOME_FAXNUMBER);
                allPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER);
                allPhoneTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_OTHER_TELEPHONENUMBER);
            }
            if (allEmailTypeList != null)
            {
                allEmailTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR);
                allEmailTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_HOME);
                allEmailTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_WORK);
                allEmailTypeList.Add(ContactItemCtrl.INFOTYPE.CONTACT_EMAILADDR_OTHER);
            }
        }

        #region 处理Email
        /// <summary>
        /// 验证Email格式
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public bool CheckIsEmail(String email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return true;
            }
            else
                return System.Text.RegularExpressions.Regex.IsMatch(email, @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container, then lets the base form dispose its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates plAll at a placeholder 200x100 that Load resizes, sets the 459x521 client area
        /// and wires Form1_Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyConForm_PermitRepeat));
            this.plAll = new CloudRealPanel();
            this.SuspendLayout();
            // 
            // plAll
            // 
            this.plAll.Location = new System.Drawing.Point(0, 0);
            this.plAll.Name = "plAll";
            this.plAll.Size = new System.Drawing.Size(200, 100);
            this.plAll.TabIndex = 0;
            // 
            // ModifyConForm_PermitRepeat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 521);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ModifyConForm_PermitRepeat";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "联系人资料";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }

        //按控件纵坐标排序
        private class MyCompare : IComparer
        {
            public int Compare(object x, object y)
            {
                CTRLITEM_INFO ctrlX = (CTRLITEM_INFO)x;
                CTRLITEM_INFO ctrlY = (CTRLITEM_INFO)y;
                // Orders records by the row control's current Y. Rows at 180 and 210 give -30, so
                // the upper row sorts first.
                return ctrlX.cic.Location.Y - ctrlY.cic.Location.Y;
            }
        }

        /// <summary>
        /// Lets BlockUI_UnEnabledModifyInfo_ByFlag re-invoke itself on the UI thread.
        /// </summary>
        private delegate void BlockUI_UnEnabledModifyInfo_ByFlag_Deleg(bool isBlock);
    }
}
