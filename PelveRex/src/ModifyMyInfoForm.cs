/*
 * Edits the signed-in user's profile in a skinned dialog and sends the changes to the chat server.
 * The constructor keeps the two packet senders. Load builds the editable controls around the
 * designer's labels, then fills the year, month and day lists. SetMyInfoData fills the fields and
 * records the baseline that later edits are compared against. The month and year handlers rebuild
 * the day list to match the month's length. Confirm sends only what differs from the baseline, and
 * Cancel asks before sending. The avatar is edited in a separate ModifyHeadImg window, whose
 * callback updates both this dialog and the parent window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CSharpWin;
using CSearchLib;
using CommonLib;
using Microsoft.Win32;
using System.Management;
using System.Data.SQLite;
using PelveRex.userControl;
using MelsaRia;

namespace PelveRex
{
    /// <summary>
    /// Skinned form with resizing and maximizing turned off in the constructor. It keeps one
    /// baseline MYINFO and compares a fresh read of the controls against it on Confirm and on
    /// Cancel.
    /// </summary>
    public class ModifyMyInfoForm : MelsaRia.VallaZaForm.VallaZaBaseForm
    {
        /// <summary>
        /// Profile snapshot used in both directions. SetMyInfoData reads one to fill the controls,
        /// GetMyInfoData builds one from them, and myInfoInit keeps the starting values for change
        /// detection. birthday holds the value produced by Common_s.ConvertDateTimeILong from the
        /// chosen date.
        /// </summary>
        public struct MYINFO
        {
            public int userId;
            public string phoneNum;
            public string nickName;
            public byte   sex;         //0-男生；1-女生
            public long   birthday;    //生日
            public string mood;        //心情短语
            public int    headId;
        }

        private PictureBox pbHead;
        private Label lbNickName;
        private Label lbMood;
        private Label lbSex;
        private Label lbBirth;
        private PictureBox pbSexMale;
        private PictureBox pbSexFeMale;
        private PelveRex.userControl.CloudRealPanel plClient;

        /// <summary>
        /// Main window that supplies and receives the avatar image. InitAllInfo runs during Load,
        /// so SetParentCtrl has to be called before the form is shown for the parent's avatar to
        /// appear.
        /// </summary>
        private Form1 ctrlParent = null;

        /// <summary>
        /// Left margin and top offset, shared by the layout in Load and by the separator lines in
        /// plClient_Paint.
        /// </summary>
        private int nFirstX = 31;
        private int nFirstY = 21;

        /// <summary>
        /// Display size of the avatar. Both the parent's image and a newly chosen one are rescaled
        /// to it, and pbHead is made 2 pixels larger in each direction.
        /// </summary>
        private Size szHead = new Size(90, 90);

        private Color baseClr = Common_s.formBackColor;
        private Color mainPanelClr = Color.FromArgb(247, 247, 247);
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton btnModifyHead = null;
        //男
        private CSharpWin.RadioButtonEx rbSexMale = null;
        //女
        private CSharpWin.RadioButtonEx rbSexFeMale = null;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton btnConfirm = null;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton btnCancel = null;
        private
            MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox tbNickName = null;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox tbMood;
        private MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox
            cbYear = null;
        private MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox
            cbMonth = null;
        private MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox
            cbDay = null;

        /// <summary>
        /// Year labels from 2011 down to 1940, which is exactly 72 entries, so index 0 is the
        /// newest year.
        /// </summary>
        private string[] strYears = new string[72];
        private string[] strMonths = new string[12];
        /// <summary>
        /// Day labels. The array starts with 31 entries and is replaced by ChangeDaysArrayItems, so
        /// its Length tracks the current day list and serves as the month-length state that the
        /// selection handlers compare against.
        /// </summary>
        private string[] strDays = new string[31];

        private Image _imgHead = null;

        /// <summary>
        /// Avatar editor window. It may start as the shared instance from
        /// Common_s.CurrModifyHeadForm and is reused while it is still open.
        /// </summary>
        private ModifyHeadImg _modHead = null;

        //=0-到提示框中修改
        //=1-到个人中心中修改
        private int nState = 1;

        //线程发送命令

        private SendPacketToChatServer _sendPacketToChatServer = null;
        private SendPacketToMobileServer _sendPacketToMobileServer = null;

        /// <summary>
        /// Baseline for nickname, sex and mood, written by SetMyInfoData and SetMood. Until one of
        /// them runs, its strings are null, so any non-null text in the boxes counts as a change.
        /// </summary>
        private MYINFO myInfoInit = new MYINFO();

        private System.ComponentModel.IContainer components = null;

        public ModifyMyInfoForm(SendPacketToChatServer sendPacketToChatServer,
            SendPacketToMobileServer sendPacketToMobileServer)
        {
            // The designer controls must exist before the skin settings below and before Load,
            // which positions its own controls relative to them.
            InitializeComponent();

            _sendPacketToChatServer = sendPacketToChatServer;
            _sendPacketToMobileServer = sendPacketToMobileServer;

            this.IsResize = false;
            this.FormSystemBtnSet = MelsaRia.VallaZaForm.VallaZaBaseForm.FormSystemBtn.SHOW_MIN_CLOSE;
            this.SetUnableMaxForm();

            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor; 

            // Picks up an editor that was already created, so the avatar button can bring it to
            // the front instead of opening a second one.
            this._modHead = Common_s.CurrModifyHeadForm;

            this.Name = "ModifyMyInfoForm";
        }

        /// <summary>
        /// Builds the controls the designer does not create, placing each one relative to a
        /// designer label. With the designer's sizes, the nickname box lands at X = 52 + 35 + 20 =
        /// 107 and Y = 195 - 5 = 190. It then adds them to plClient and fills the lists. These
        /// controls are null until Load runs, so SetMyInfoData and GetMyInfoData depend on it
        /// having run.
        /// </summary>
        private void ModifyMyInfoForm_Load(System.Object sender, System.EventArgs e)
        {           
            this.SetCenterScreen();
            this.BackColor = baseClr;

            Font commonFont = new System.Drawing.Font("宋体", 9);

            this.tbNickName = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();         
                
            this.tbNickName.Location = new System.Drawing.Point(lbNickName.Location.X + this.lbNickName.Width + 20, this.lbNickName.Location.Y-5);
            this.tbNickName.Size = new System.Drawing.Size(200, 25);
            this.tbNickName.font = new System.Drawing.Font("宋体", 10, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbNickName.TabIndex = 1;
            this.tbNickName.Multiline = false;
            this.tbNickName.MaxLength = 10;

            this.tbMood = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();          
            this.tbMood.Location = new System.Drawing.Point(this.tbNickName.Location.X, this.lbMood.Location.Y-18);
            // The mood box is two nickname rows high and multiline to fit the longer 40-character
            // phrase.
            this.tbMood.Size = new Size(277, this.tbNickName.Height *2);
            this.tbMood.font = new System.Drawing.Font("宋体", 10, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
     
            this.tbMood.Multiline = true;
            this.tbMood.TabIndex = 2;
            this.tbMood.MaxLength = 40;
          
            //性别男
            this.rbSexMale = new RadioButtonEx();        
            // The male radio sits 16 pixels right of the sex label and 3 pixels higher.
            this.rbSexMale.Location = new Point(this.lbSex.Location.X + this.lbSex.Width + 16,
                                                                     this.lbSex.Location.Y  - 3);
            this.rbSexMale.Size = new Size(14,14);
            this.rbSexMale.BackColor = Color.White;
            this.rbSexMale.BaseColor = Color.FromArgb(52, 165, 59);
            rbSexMale.TabIndex = 3;
            //性别女
            this.rbSexFeMale  = new RadioButtonEx();
            // The female radio is placed from pbSexMale's designer position, because pbSexMale is
            // only moved next to the male radio further down.
            rbSexFeMale.Location = new Point(this.pbSexMale.Location.X + this.pbSexMale.Width + 80,rbSexMale.Location.Y);
            this.rbSexFeMale.Size = rbSexMale.Size;
            this.rbSexFeMale.BackColor = Color.White;
            this.rbSexFeMale.BaseColor = Color.FromArgb(52, 165, 59);
            this.rbSexFeMale.TabIndex = 4;

            Point point1 = new Point(this.nFirstX + 5, this.nFirstY + 28);
            Point point2 = new Point(this.nFirstX - 2, point1.Y + 35 + 16);
            Point point3 = new Point(this.Width - 34, point1.Y + 35 + 16);

            Point point4 = new Point(point2.X, this.pbSexMale.Location.Y + this.pbSexFeMale.Height + 22);
            Point point5 = new Point(point3.X, this.pbSexMale.Location.Y + this.pbSexFeMale.Height + 22);

            // Centering uses the designer width of 90, taken before the resize below to 92.
            this.pbHead.Location = new Point((this.Width - this.pbHead.Width) / 2, this.nFirstY);
            this.pbHead.Size = new Size(this.szHead.Width + 2, this.szHead.Height + 2);
            this.pbHead.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbHead.BackColor = Color.Transparent;
            this.pbHead.MouseMove += new MouseEventHandler(this.pbHead_MouseMove);
            this.pbHead.MouseLeave += new EventHandler(this.pbHead_MouseLeave);
            // Clicking the avatar itself opens the editor the same way the button does.
            this.pbHead.MouseClick += new MouseEventHandler(this.btnModifyHead_Click);

            // Shows an avatar that was passed in through SetHeadImage before Load ran.
            if (this._imgHead != null)
            {
                this.pbHead.Image = this._imgHead;
            }

            this.btnModifyHead = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.btnModifyHead.Size = PelveRex.Common_s.COMMON_BUTTON_SIZE;
            this.btnModifyHead.Location = new Point(
                                (this.Width - this.btnModifyHead.Width) / 2,
                                this.pbHead.Location.Y + this.pbHead.Height + 10);
            this.btnModifyHead.Text = "修改头像";
            this.btnModifyHead.Font = new System.Drawing.Font("宋体", 9);
            this.btnModifyHead.ForeColor = System.Drawing.Color.Black;
            this.btnModifyHead.BackColor = Color.Transparent;
            this.btnModifyHead.MouseClick += new MouseEventHandler(this.btnModifyHead_Click);
            this.btnModifyHead.TabIndex = 0;    

            this.lbSex.BackColor = Color.Transparent;
            // The labels and the panel pass mouse drags to the form, so the window can be moved by
            // grabbing them.
            Common_s.SetControlDrag(this.lbSex, this);

            this.lbBirth.BackColor = Color.Transparent;
            Common_s.SetControlDrag(this.lbBirth, this);

            this.btnConfirm = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.btnConfirm.Font = new System.Drawing.Font("宋体", 9);
            this.btnConfirm.ForeColor = System.Drawing.Color.Black;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.Size = PelveRex.Common_s.COMMON_BUTTON_SIZE;

            // Confirm and Cancel form a pair. Confirm starts 20 pixels left of where a centered
            // pair of two button widths would start, 80 pixels above the form's bottom, and Cancel
            // follows after a 20-pixel gap.
            this.btnConfirm.Location = new System.Drawing.Point(
                                (this.Width - this.btnConfirm.Width * 2) / 2 - 20, this.Height - 80);
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            this.btnConfirm.BackColor = Color.Transparent;
            this.btnConfirm.TabIndex = 8;

            this.btnCancel = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            
            this.btnCancel.Font = new System.Drawing.Font("宋体", 9);
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Text = "取消";
            this.btnCancel.Size = this.btnConfirm.Size;

            this.btnCancel.Location = new System.Drawing.Point(
                                this.btnConfirm.Location.X + this.btnConfirm.Width + 20, this.btnConfirm.Location.Y);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.TabIndex = 9;
          
            this.plClient.BackColor = this.mainPanelClr;
            // A mouse-down on the panel background takes focus away from the text boxes.
            this.plClient.MouseDown += new MouseEventHandler(this.plClient_Click);
            Common_s.SetControlDrag(this.plClient, this);
            this.plClient.Paint += new PaintEventHandler(this.plClient_Paint);

            // Each sex icon sits 3 pixels right of its radio button and 3 pixels higher.
            this.pbSexMale.Location = new System.Drawing.Point( this.rbSexMale.Location.X + this.rbSexMale.Width + 3,
                this.rbSexMale.Location.Y -3);
            this.pbSexFeMale.Location = new System.Drawing.Point( this.rbSexFeMale.Location.X + this.rbSexFeMale.Width + 3,
                this.rbSexFeMale.Location.Y - 3);


            Common_s.SetControlDrag(this.lbNickName, this);
            Common_s.SetControlDrag(this.lbMood, this);

            this.cbYear = new MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox();          
            this.cbYear.Location = new Point(this.tbMood.Location.X, this.lbBirth.Location.Y -5);
            this.cbYear.Size = new System.Drawing.Size(90, 22);
            this.cbYear.DropDownStyle = ComboBoxStyle.DropDownList;
            // Only year and month react to selection changes; the day list is rebuilt by their
            // handlers and has none of its own.
            this.cbYear.SelectIndexChange += new MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox.SelectIndexChangeEventHandler(this.cbYear_SelectIndexChange);

            this.cbMonth = new MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox();       
            this.cbMonth.Location = new Point(this.cbYear.Location.X + this.cbYear.Width + 10, this.cbYear.Location.Y);
            this.cbMonth.Size = this.cbYear.Size;
            this.cbMonth.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMonth.SelectIndexChange += new MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox.SelectIndexChangeEventHandler(this.cbMonth_SelectIndexChange);

            this.cbDay = new MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox();        
            this.cbDay.Location = new Point(this.cbMonth.Location.X + this.cbMonth.Width + 10, this.cbYear.Location.Y);
            this.cbDay.Size = this.cbMonth.Size;
            this.cbDay.DropDownStyle = ComboBoxStyle.DropDownList;

            this.cbYear.TabIndex = 5;
            this.cbMonth.TabIndex = 6;
            this.cbDay.TabIndex = 7;

            this.plClient.Controls.Add(this.tbNickName);
            this.plClient.Controls.Add(this.tbMood);
            this.plClient.Controls.Add(this.pbHead);
            this.plClient.Controls.Add(this.btnModifyHead);
            this.plClient.Controls.Add(this.btnConfirm);
            this.plClient.Controls.Add(this.btnCancel);
            this.plClient.Controls.Add(this.rbSexFeMale);
            this.plClient.Controls.Add(this.rbSexMale);
            this.plClient.Controls.Add(this.pbSexFeMale);
            this.plClient.Controls.Add(this.pbSexMale);          
            this.plClient.Controls.Add(this.lbSex);
            this.Controls.Add(this.plClient);

            // Runs last because AddDropList returns early while the combo boxes are still null.
            this.InitAllInfo(); 
        }

        /// <summary>
        /// Resizes the day list to the chosen month: 29 days for February in a leap year, 28 for
        /// other Februaries, 30 for April, June, September and November, and 31 otherwise. The
        /// current day index is kept when it still fits and reset to the first day when it does
        /// not. For example, the 31st (index 30) becomes the 1st on moving to February 2008. The
        /// list is rebuilt only when its length differs.
        /// </summary>
        private void cbMonth_SelectIndexChange(Object sender, int index)
        {         
            string strSelMonth = this.strMonths[index];
            int nSelMonthLen = strSelMonth.Length;

            int index1 = this.cbYear.SelectIndex;
            string strSelYear = this.strYears[index1];
            // Year labels are four digits plus a suffix, so the first four characters give the
            // number.
            int nSelYear = Convert.ToInt32(strSelYear.Substring(0, 4));

            // Drops the one-character suffix, so '12月' of length 3 yields 12.
            int nSelMonth = Convert.ToInt32(strSelMonth.Substring(0, nSelMonthLen - 1));
            int index2 = this.cbDay.SelectIndex;
            string strSelDay = this.strDays[index2];
            nSelMonthLen = strSelDay.Length;
            int nSelDay = Convert.ToInt32(strSelDay.Substring(0, nSelMonthLen - 1));

            int index3 = this.cbDay.SelectIndex;

            //闰年
            if (ModifyMyInfoForm.IsLeapYear(nSelYear))
            {
                if (nSelMonth == 2)
                {
                    if (this.strDays.Length == 29)
                    {
                        return;
                    }

                    this.ChangeDaysArrayItems(29);
                    //最大应该是29号
                    if (index3 >= 29)
                    {
                        this.cbDay.SelectIndex = 0;
                    }
                    else
                    {
                        this.cbDay.SelectIndex = index3;
                    }
                }
            }
            else    //平年
            {
                if (nSelMonth == 2)
                {
                    if (this.strDays.Length == 28)
                    {
                        return;
                    }
                    this.ChangeDaysArrayItems(28);
                    //最大应该是28号
                    if (index3 >= 28)
                    {
                        this.cbDay.SelectIndex = 0;
                    }
                    else
                    {
                        this.cbDay.SelectIndex = index3;
                    }
                }
            }
            // February was handled above, and both branches here exclude it. This one covers the
            // four 30-day months.
            if ( (!ModifyMyInfoForm.IsBigMonth(nSelMonth))&& (nSelMonth != 2 ))
            {
                if (this.strDays.Length == 30)
                {
                    return;
                }
                else
                {
                    this.ChangeDaysArrayItems(30);
                    //最大应该是30号
                    if (index3 >= 30)
                    {
                        this.cbDay.SelectIndex = 0;
                    }
                    else
                    {
                        this.cbDay.SelectIndex = index3;
                    }
                }
            }
            else if (ModifyMyInfoForm.IsBigMonth(nSelMonth))
            {
                if (this.strDays.Length == 31)
                {
                    return;
                }
                this.ChangeDaysArrayItems(31);
                // Every old index is below 31, so the selection can be kept as it is.
                this.cbDay.SelectIndex = index3;
            }
        }

        /// <summary>
        /// A year change only matters when February is selected. It then switches the day list
        /// between 28 and 29 entries, using the same keep-or-reset rule as the month handler. For
        /// other months the list depends only on the month.
        /// </summary>
        private void cbYear_SelectIndexChange(Object sender, int index)
        {
            string strSelYear = this.strYears[index];
            int nSelYear = Convert.ToInt32(strSelYear.Substring(0, 4));

            int index1 = this.cbMonth.SelectIndex;
            string strSelMonth = this.strMonths[index1];
            int nSelMonthLen = strSelMonth.Length;
            int nSelMonth = Convert.ToInt32(strSelMonth.Substring(0, nSelMonthLen - 1));

            int index2 = this.cbDay.SelectIndex;

            //闰年
            if (ModifyMyInfoForm.IsLeapYear(nSelYear))
            {
                if (nSelMonth == 2)
                {
                    if (this.strDays.Length == 29)
                    {
                        return;
                    }

                    this.ChangeDaysArrayItems(29);
                    //最大应该是29号
                    if (index2 >= 29)
                    {
                        this.cbDay.SelectIndex = 0;
                    }
                    else
                    {
                        this.cbDay.SelectIndex = index2;
                    }
                }
            }
            else    //平年
            {
                if (nSelMonth == 2)
                {
                    if (this.strDays.Length == 28)
                    {
                        return;
                    }
                    this.ChangeDaysArrayItems(28);
                    //最大应该是28号
                    if (index2 >= 28)
                    {
                        this.cbDay.SelectIndex = 0;
                    }
                    else
                    {
                        this.cbDay.SelectIndex = index2;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the day list with max entries labelled 1号 through max号. Values outside 1 to 31
        /// are ignored, so the list never becomes empty. Callers reselect the day afterwards.
        /// </summary>
        private void ChangeDaysArrayItems(int max)
        {
            if (max <= 0 || max > 31)
            {
                return;
            }

            this.strDays = null;
            this.strDays = new string[max];

            for (int i = 0; i < max; i++)
            {
                string strTemp = (i + 1).ToString() + "号";

                this.strDays[i] = strTemp;
            }

            this.cbDay.Items = this.strDays;
        }

        /// <summary>
        /// Undoes the hover highlight set in pbHead_MouseMove.
        /// </summary>
        private void pbHead_MouseLeave(Object sender, EventArgs e)
        {
            PictureBox p = (PictureBox)sender;
            p.BackColor = Color.Transparent;

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Hover feedback that marks the avatar as clickable.
        /// </summary>
        private void pbHead_MouseMove(Object sender, MouseEventArgs e)
        {
            PictureBox p = (PictureBox)sender;
            p.BackColor = Common_s.formBackColor;

            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Draws four gray separator lines across the panel, from x = nFirstX to Width - nFirstX -
        /// 10. They sit halfway between the avatar button and the nickname box, halfway between the
        /// nickname and mood boxes, 5 pixels under the mood box, and 43 pixels below the sex label.
        /// All positions come from the controls, so moving a control in Load moves its line too.
        /// </summary>
        private void plClient_Paint(Object sender, PaintEventArgs e)
        {                  
            //画线
            Graphics graphics = e.Graphics;

            SolidBrush b = new SolidBrush(Color.FromArgb(76, 101, 141));
            Pen pen = new Pen(Color.FromArgb(204, 204, 204));

            int x1 = this.nFirstX;
            int x2 = this.Width - nFirstX - 10;
            // Half the gap between the bottom of the avatar button and the top of the nickname
            // box, which centers the line in that gap.
            int specY = (this.tbNickName.Location.Y - this.btnModifyHead.Location.Y - this.btnModifyHead.Height) / 2;

            Point p1 = new Point(x1, this.btnModifyHead.Location.Y + this.btnModifyHead.Height + specY);
            Point p2 = new Point(x2, this.btnModifyHead.Location.Y + this.btnModifyHead.Height + specY);

            graphics.DrawLine(pen, p1, p2);

            specY = (this.tbMood.Location.Y - this.tbNickName.Location.Y - this.tbNickName.Height) / 2;

            p1.Y = this.tbNickName.Location.Y + this.tbNickName.Height + specY;
            p2.Y = p1.Y;

            graphics.DrawLine(pen, p1, p2);

            p1.Y = this.tbMood.Location.Y + this.tbMood.Height +5;
            p2.Y = p1.Y;

            graphics.DrawLine(pen, p1, p2);

            p1.Y = this.lbSex.Location.Y + 43;
            p2.Y = p1.Y;
            graphics.DrawLine(pen, p1, p2);

            pen.Dispose();
            b.Dispose();
        }

        private void plClient_Click(Object sender, MouseEventArgs e)
        {
            this.plClient.Focus();
        }

        /// <summary>
        /// Stores and shows the image without rescaling; InitAllInfo passes in a bitmap already
        /// scaled to szHead.
        /// </summary>
        public void SetHeadImage(Image value)
        {
            this._imgHead = value;
            this.pbHead.Image = this._imgHead;
        }

        public Image GetHeadImage()
        {
            return this._imgHead;
        }

        /// <summary>
        /// Opens the avatar editor for left clicks only. If an editor is still created, it is
        /// brought to the front instead of opened again. Otherwise a new one is built from the
        /// parent's current avatar and nState and given both packet senders. It is wired so that
        /// its Cancel calls CloseModHeadForm and a saved head calls ShowNew.
        /// </summary>
        private void btnModifyHead_Click(Object obj, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if ((this._modHead != null) && (_modHead.Created))
            {
                this._modHead.Activate();
                Common_s.ShowWindow_InStyle(_modHead.Handle,1);
                return;
            }

            // ctrlParent is used here without a check, so SetParentCtrl must have been called
            // first.
            Image img = this.ctrlParent.GetMyHead();

            this._modHead = new ModifyHeadImg(img, this.nState);
            this._modHead.SetChatServer(this._sendPacketToChatServer);
            this._modHead.SetMobileServer(this._sendPacketToMobileServer);
            this._modHead.Name = "ModifyHeadImg";
            // Delegate.Combine keeps any handler already attached to the editor's cancel event and
            // appends this form's handler.
            this._modHead.EventHandlerCancel = (System.EventHandler)Delegate.Combine(this._modHead.EventHandlerCancel, new System.EventHandler(this.CloseModHeadForm));
            this._modHead.SetUpdateHeadDeleg(new ModifyHeadImg.UpdateNewHeadDelegate(this.ShowNew));
            this._modHead.Show();
        }

        /// <summary>
        /// Compares the controls against the baseline. A changed nickname or sex sends the profile
        /// packet, which also carries the chosen birthday. A changed mood sends a separate mood
        /// packet, and with no changes nothing is sent. The avatar editor is disposed before
        /// closing because it is a separate window.
        /// </summary>
        private void btnConfirm_Click(Object obj, System.EventArgs e)
        {
            MYINFO newMyInfo = this.GetMyInfoData();

            //修改过昵称和性别
            if ((this.myInfoInit.nickName != newMyInfo.nickName) ||
                (this.myInfoInit.sex != newMyInfo.sex))
            {
                //通知服务器
                this._sendPacketToChatServer.SendPacket_ModifyMyInfo(newMyInfo.userId,
                    newMyInfo.phoneNum, newMyInfo.nickName, newMyInfo.sex, newMyInfo.birthday);
            }

            //修改过心情短语
            if (this.myInfoInit.mood != newMyInfo.mood)
            {
                //发送心情短语到服务器
                this._sendPacketToChatServer.SendPacketChangePersonalityHeart(newMyInfo.mood);
            }
            if (this._modHead != null)
            {
                this._modHead.Dispose();
            }
            this.Close();
        }

        /// <summary>
        /// Asks before discarding edits to nickname, sex or mood. On OK the profile packet is sent
        /// even when only the mood changed, while the mood packet is still sent only for a changed
        /// mood. The form closes whether or not the user saves.
        /// </summary>
        private void btnCancel_Click(Object obj, System.EventArgs e)
        {
            MYINFO newMyInfo = this.GetMyInfoData();

            //修改过昵称、性别或心情短语
            if ( (this.myInfoInit.nickName != newMyInfo.nickName)||
                  (this.myInfoInit.sex != newMyInfo.sex) ||
                  (this.myInfoInit.mood != newMyInfo.mood))
            {
                VallaZaConfirmForm confirmForm = new VallaZaConfirmForm("您已修改了内容，是否保存?");
                // ShowDialog blocks until the user answers, so isSelectedOK is read after the
                // choice is made.
                confirmForm.ShowDialog();

                if (confirmForm.isSelectedOK)
                {
                    //通知服务器
                    this._sendPacketToChatServer.SendPacket_ModifyMyInfo(newMyInfo.userId,
                        newMyInfo.phoneNum, newMyInfo.nickName, newMyInfo.sex, newMyInfo.birthday);

                    if (this.myInfoInit.mood != newMyInfo.mood)
                    {
                        this._sendPacketToChatServer.SendPacketChangePersonalityHeart(newMyInfo.mood);
                    }
                }
            }           
      
            this.Close();
        }

        /// <summary>
        /// Callback from the avatar editor after a new head is chosen. The image from GetNewHead(1)
        /// is scaled to szHead for this dialog, while the parent gets an unscaled copy. A null
        /// image leaves both unchanged.
        /// </summary>
        public void ShowNew()
        {
            if (this._modHead != null)
            {
                Image img = this._modHead.GetNewHead(1);
                Bitmap bm = null;

                if (img != null)
                {
                    bm = new Bitmap(img, this.szHead);
                    this._imgHead = bm;
                    this.pbHead.Image = this._imgHead;

                    if (this.ctrlParent != null)
                    {
                        Bitmap bmForm = new Bitmap(img);
                        this.ctrlParent.SetMyHead(bmForm);
                    }           
                }
            }
        }

        /// <summary>
        /// Handler for the editor's cancel event. Clearing _modHead makes the next avatar click
        /// build a new editor instead of reactivating a disposed one.
        /// </summary>
        private void CloseModHeadForm(Object obj, System.EventArgs e)
        {
            if (this._modHead != null)
            {
                this._modHead.Close();
                this._modHead.Dispose();
                this._modHead = null;
            }
        }

        public void SetParentCtrl(Form1 ctrlPare)
        {
            this.ctrlParent = ctrlPare;
        }

        /// <summary>
        /// Only affects editors created after the call, because nState is passed to the
        /// ModifyHeadImg constructor.
        /// </summary>
        public void SetState(int flag)
        {
            this.nState = flag;     
        }

        /// <summary>
        /// Called at the end of Load. It loads and scales the parent's avatar when a parent is set,
        /// then fills the date lists.
        /// </summary>
        public void InitAllInfo()
        {
            //从Form1中得到头像   
            if (this.ctrlParent != null)
            {
                Image img = this.ctrlParent.GetMyHead();
                if (img != null)
                {
                    Bitmap bm = new Bitmap(img, this.szHead);
                    this.SetHeadImage(bm);
                    this.pbHead.Image = bm;
                }
            }

            this.AddDropList();
        }

        /// <summary>
        /// Fills the three date lists and selects index 0 in each, which is 2011, January, 1st.
        /// Does nothing until Load has created the combo boxes.
        /// </summary>
        public void AddDropList()
        {
            if ((this.cbYear == null) || (this.cbMonth == null) || (this.cbDay == null))
            {
                return;
            }
            int j = 0;
            for (int i = 2011; i >= 1940; i--)
            {
                string strTemp = i.ToString() + "年";
                this.strYears[j] = strTemp;
                j++;
            }

            for (int i = 0; i < 12; i++)
            {
                string strTemp = (i + 1).ToString() + "月";
                this.strMonths[i] = strTemp;
            }

            for (int i = 0; i < 31; i++)
            {
                string strTemp = (i + 1).ToString() + "号";

                this.strDays[i] = strTemp;
            }

            this.cbYear.Items = this.strYears;
            this.cbMonth.Items = this.strMonths;
            this.cbDay.Items = this.strDays;

            this.cbYear.SelectIndex = 0;
            this.cbMonth.SelectIndex = 0;
            this.cbDay.SelectIndex = 0;
        }

        private void cbYear_SelectedIndexChanged(Object sender, System.EventArgs e)
        {
            ComboBox comb = (ComboBox)sender;
            int nIndex = comb.SelectedIndex;
        }

        private void cbMonth_SelectedIndexChanged(Object sender, System.EventArgs e)
        {
        }

        public void SetBirthInitValue(string y, string m, string d)
        {
        }

        public static bool IsLeapYear(int year)  
        {  
            // For example, 2000 is leap (divisible by 400), 1900 is not (divisible by 100 but not
            // by 400), and 2008 is (divisible by 4 only).
            if ( ( year % 400 == 0) || ( (year %100 != 0) && (year % 4 == 0 )) )
           // 闰年的计算条件是公历年份能被4整除但是不能被100整除，或者能被400整除
            {           
                return true;  
            }           
            else
            {               
                return false;
            }
        } 

        /// <summary>
        /// True for the seven 31-day months. February and the four 30-day months return false, and
        /// the month handler tells those apart by checking for 2.
        /// </summary>
        public static bool IsBigMonth(int month)
        {
         
                if ((month == 1)
                    || (month == 3)
                    || (month == 5)
                    || (month == 7)
                    || (month == 8)
                    || (month == 10)
                    || (month == 12))
                {
                    return true;   
                }              
                else
                {              
                    return false;          
                }  
        }

        /// <summary>
        /// Passes the server's result through to the avatar editor if one exists; otherwise the
        /// call is ignored.
        /// </summary>
        public void StopBlock(bool isSucc)
        {
            if (this._modHead != null)
            {
                this._modHead.StopBlock(isSucc);
            }
        }

        //方法设置
        public void SetMyInfoData(MYINFO myInfo)
        {
            // Needs Load to have run, since the text boxes and radio buttons are created there. A
            // sex value other than 0 or 1 checks neither radio, and GetMyInfoData then reads it
            // back as 0. Only nickname, sex and mood become the baseline; birthday is not
            // recorded.
            this.tbNickName.text = myInfo.nickName;
            this.tbMood.text = myInfo.mood;

                 //性别
            if (myInfo.sex == 0)
            {
                //男
                this.rbSexMale.Checked = true;
            }
            else if (myInfo.sex == 1)
            {
                //女
                this.rbSexFeMale.Checked = true;
            }
            
            //初始
            this.myInfoInit.nickName = myInfo.nickName;
            this.myInfoInit.sex = myInfo.sex;
            this.myInfoInit.mood = myInfo.mood;          
        }

        private void SetDateDropList( DateTime dt)
        {        
            //年月日
            int nTempYear;
            int nTempMonth;
            int nTempDay;

            bool isFind = true;

            nTempYear = dt.Year;
            nTempMonth = dt.Month;
            nTempDay = dt.Day;
        }

        /// <summary>
        /// Builds a snapshot from the controls. User id and phone come from Common_s, and sex is 1
        /// only when the female radio is checked. The birthday is parsed from the three combo
        /// labels by cutting each at its suffix, so '1990年', '2月', '28号' becomes 1990-02-28 before
        /// conversion.
        /// </summary>
        public MYINFO GetMyInfoData()
        {
            MYINFO myInfo = new MYINFO();

            //昵称
            myInfo.userId = Common_s.CurrUserId;
            myInfo.nickName = this.tbNickName.text;
            myInfo.mood = this.tbMood.text;
            myInfo.phoneNum = Common_s.CurrUserPhoneNum;
         
            //性别
            byte bySex = 0;
            if (this.rbSexFeMale.Checked)
            {
                bySex = 1;
            }
            myInfo.sex = bySex;
       

            //年月日
            string strTemp = this.cbYear.Items[this.cbYear.SelectIndex];
            strTemp = strTemp.Substring(0, strTemp.IndexOf("年"));

            string strTemp1 = this.cbMonth.Items[this.cbMonth.SelectIndex];
            strTemp1 = strTemp1.Substring(0, strTemp1.IndexOf("月"));

            string strTemp2 = this.cbDay.Items[this.cbDay.SelectIndex];
            strTemp2 = strTemp2.Substring(0, strTemp2.IndexOf("号"));

            int nYear = int.Parse(strTemp);
            int nMonth = int.Parse(strTemp1);
            int nDay = int.Parse(strTemp2);

            // Relies on the day list having been trimmed to the month's length; a day past the end
            // of the month would make the DateTime constructor throw.
            DateTime dt = new DateTime(nYear, nMonth, nDay);

            //保存生日            
            myInfo.birthday = (long)Common_s.ConvertDateTimeILong(dt);
            DateTime dt2 = Common_s.GetDateTimeILong((long)myInfo.birthday);
            return myInfo;
        }

        /// <summary>
        /// Updates the baseline together with the box, so a mood set from outside does not count as
        /// a user edit on Confirm or Cancel.
        /// </summary>
        public void SetMood(string mood)
        {
            this.myInfoInit.mood = mood;
            this.tbMood.text = mood;
        }

        /// <summary>
        /// Releases only the designer container; the avatar editor is disposed by Confirm or by
        /// CloseModHeadForm.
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
        /// Designer layout: fixed label and sex-icon positions that Load uses as anchors for the
        /// controls it adds, a 446 by 505 panel, and a 450 by 538 client area. lbBirth starts
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyMyInfoForm));
            this.pbHead = new System.Windows.Forms.PictureBox();
            this.lbNickName = new System.Windows.Forms.Label();
            this.lbMood = new System.Windows.Forms.Label();
            this.lbSex = new System.Windows.Forms.Label();
            this.lbBirth = new System.Windows.Forms.Label();
            this.pbSexMale = new System.Windows.Forms.PictureBox();
            this.pbSexFeMale = new System.Windows.Forms.PictureBox();
            this.plClient = new PelveRex.userControl.CloudRealPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pbHead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSexMale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSexFeMale)).BeginInit();
            this.plClient.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbHead
            // 
            this.pbHead.Location = new System.Drawing.Point(170, 21);
            this.pbHead.Name = "pbHead";
            this.pbHead.Size = new System.Drawing.Size(90, 90);
            this.pbHead.TabIndex = 6;
            this.pbHead.TabStop = false;
            // 
            // lbNickName
            // 
            this.lbNickName.AutoSize = true;
            this.lbNickName.ForeColor = System.Drawing.Color.FromArgb(27, 76, 138);
            this.lbNickName.Location = new System.Drawing.Point(52, 195);
            this.lbNickName.Name = "lbNickName";
            this.lbNickName.Size = new System.Drawing.Size(35, 12);
            this.lbNickName.TabIndex = 7;
            this.lbNickName.Text = "姓名:";
            // 
            // lbMood
            // 
            this.lbMood.AutoSize = true;
            this.lbMood.ForeColor = System.Drawing.Color.FromArgb(27, 76, 138);
            this.lbMood.Location = new System.Drawing.Point(31, 263);
            this.lbMood.Name = "lbMood";
            this.lbMood.Size = new System.Drawing.Size(59, 12);
            this.lbMood.TabIndex = 8;
            this.lbMood.Text = "心情短语:";
            // 
            // lbSex
            // 
            this.lbSex.AutoSize = true;
            this.lbSex.ForeColor = System.Drawing.Color.FromArgb(27, 76, 138);
            this.lbSex.Location = new System.Drawing.Point(54, 325);
            this.lbSex.Name = "lbSex";
            this.lbSex.Size = new System.Drawing.Size(35, 12);
            this.lbSex.TabIndex = 9;
            this.lbSex.Text = "性别:";
            // 
            // lbBirth
            // 
            this.lbBirth.AutoSize = true;
            this.lbBirth.ForeColor = System.Drawing.Color.FromArgb(27, 76, 138);
            this.lbBirth.Location = new System.Drawing.Point(54, 396);
            this.lbBirth.Name = "lbBirth";
            this.lbBirth.Size = new System.Drawing.Size(35, 12);
            this.lbBirth.TabIndex = 10;
            this.lbBirth.Text = "生日:";
            this.lbBirth.Visible = false;
            // 
            // pbSexMale
            // 
            this.pbSexMale.Image = ((System.Drawing.Image)(resources.GetObject("pbSexMale.Image")));
            this.pbSexMale.Location = new System.Drawing.Point(126, 322);
            this.pbSexMale.Name = "pbSexMale";
            this.pbSexMale.Size = new System.Drawing.Size(15, 22);
            this.pbSexMale.TabIndex = 11;
            this.pbSexMale.TabStop = false;
            // 
            // pbSexFeMale
            // 
            this.pbSexFeMale.Image = ((System.Drawing.Image)(resources.GetObject("pbSexFeMale.Image")));
            this.pbSexFeMale.Location = new System.Drawing.Point(210, 322);
            this.pbSexFeMale.Name = "pbSexFeMale";
            this.pbSexFeMale.Size = new System.Drawing.Size(15, 22);
            this.pbSexFeMale.TabIndex = 12;
            this.pbSexFeMale.TabStop = false;
            // 
            // plClient
            // 
            this.plClient.BackColor = System.Drawing.Color.Transparent;
            this.plClient.Controls.Add(this.pbSexFeMale);
            this.plClient.Controls.Add(this.pbSexMale);
            this.plClient.Controls.Add(this.lbBirth);
            this.plClient.Controls.Add(this.lbSex);
            this.plClient.Controls.Add(this.lbMood);
            this.plClient.Controls.Add(this.lbNickName);
            this.plClient.Controls.Add(this.pbHead);
            this.plClient.Location = new System.Drawing.Point(2, 31);
            this.plClient.Name = "plClient";
            this.plClient.Size = new System.Drawing.Size(446, 505);
            this.plClient.TabIndex = 13;
            // 
            // ModifyMyInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 538);
            this.Controls.Add(this.plClient);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ModifyMyInfoForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "我的资料";
            this.Load += new System.EventHandler(this.ModifyMyInfoForm_Load);
            this.Controls.SetChildIndex(this.plClient, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbHead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSexMale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSexFeMale)).EndInit();
            this.plClient.ResumeLayout(false);
            this.plClient.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
