/*
 * Composes a text message and sends one copy to each phone number found in the receiver box,
 * through the SendPacketToMobileServer passed to the constructor. The constructors fill the
 * receiver box with name<number>; entries and an optional body. The Load handler then reads the
 * saved send-key mode from the INI file, wires the split send button and builds its mode menu. On
 * send, both boxes are read, checked for empty input and a live phone connection, and one packet
 * is sent per extracted number. The send mode is shared by the key handler, the two menu handlers
 * and the INI file, which keep it in step.
 */
#region Using directives

using RealComVcard;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace PelveRex
{
    public partial class SendSMSForm : MelsaRia.RealComForm.RealComBaseForm
    {
        /// <summary>
        /// Holds the raw receiver text; buttonSend_Click_1 overwrites it with the receiver box
        /// contents on every send.
        /// </summary>
        private string recevicerStr;
        public System.Collections.ArrayList Recevierlist { get { return recevierlist; } set { recevierlist = value; } }
        public string RecevicerStr { get { return recevicerStr; } set { recevicerStr = value; } }
        private string smsContentStr;
        /// <summary>
        /// Send-key mode: 1 means plain Enter sends, 2 means Ctrl+Enter sends. It defaults to 1
        /// until Load reads the INI value.
        /// </summary>
        private short _sendMode = 1;
        private INIClass ini;
        /// <summary>
        /// Contacts keyed by whatever the caller uses; each value is cast to vCard in
        /// buttonChose_Click.
        /// </summary>
        System.Collections.Hashtable htVcards = new System.Collections.Hashtable();
        /// <summary>
        /// Filled only by setReceiver, which expects every element to be an S_userInfo.
        /// </summary>
        private System.Collections.ArrayList recevierlist = new System.Collections.ArrayList();
        private MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu _sendBtnOptionConMenu = null;       
        /// <summary>
        /// Check-mark image shown beside the active send mode in the button's drop menu.
        /// </summary>
        private System.Drawing.Image _hockImg = CloudRealImage.getImage("image/chat/send_hock.png");
    
        private SendPacketToMobileServer _sendPacketToMobileServer;   
   
        /// <summary>
        /// Keeps the contacts and receiver string only. It does not write the receiver into the
        /// box, set the title through initForm, or set the connection object used when sending.
        /// </summary>
        public SendSMSForm(Hashtable ht, string recever)
        {
            InitializeComponent();
            this.htVcards = ht;
            this.recevicerStr = recever;
            base.IsResize = false;
            base.FormSystemBtnSet = MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.BTN_CLOSE | MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.BTN_MIN;
            base.SetUnableMaxForm();
        }

        public SendSMSForm(Hashtable ht, string recever, int type, string name, SendPacketToMobileServer sendPacketToMobileServer)
        {
            InitializeComponent();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            // Centres a 430 by 510 area on the primary working area. For example, a 1920 wide area
            // gives Left = (1920 - 430) / 2 = 745.
            this.Left = Convert.ToInt32((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 430) / 2);
            this.Top = Convert.ToInt32((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 510) / 2);
            this._sendPacketToMobileServer = sendPacketToMobileServer;
            this.htVcards = ht;
            this.recevicerStr = "";
            // A receiver is shown as name<number>; with only the number in blue. The send code
            // later uses the angle brackets to choose its parser.
            if(!string.IsNullOrWhiteSpace(recever))
            {
                textBoxSMSReceiver.AppendText(name+"<");
                textBoxSMSReceiver.SelectionColor = Color.Blue;
                textBoxSMSReceiver.AppendText(recever);
                textBoxSMSReceiver.SelectionColor = Color.Black;
                textBoxSMSReceiver.AppendText(">;");
            }
            this.textBoxSMSBody.Text = "";
            initForm(type);
            base.IsResize = false;
            base.FormSystemBtnSet = MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.BTN_CLOSE | MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.BTN_MIN;
            base.SetUnableMaxForm();
        }

        /// <summary>
        /// Same as the previous constructor, but it pre-fills the body with msgbody, for example
        /// for forwarding or replying.
        /// </summary>
        public SendSMSForm(Hashtable ht, string recever, int type, string name, string msgbody, SendPacketToMobileServer sendPacketToMobileServer)
        {
            InitializeComponent();
            this.BackColor = Common_s.formBackColor;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Left = Convert.ToInt32((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 430) / 2);
            this.Top = Convert.ToInt32((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 510) / 2);
            this._sendPacketToMobileServer = sendPacketToMobileServer;
            this.htVcards = ht;
            this.recevicerStr = "";
            if (!string.IsNullOrWhiteSpace(recever))
            {
                textBoxSMSReceiver.AppendText(name + "<");
                textBoxSMSReceiver.SelectionColor = Color.Blue;
                textBoxSMSReceiver.AppendText(recever);
                textBoxSMSReceiver.SelectionColor = Color.Black;
                textBoxSMSReceiver.AppendText(">;");
            }
            this.textBoxSMSBody.Text = msgbody;
            initForm(type);
            base.IsResize = false;
            base.FormSystemBtnSet = MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.BTN_CLOSE | MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.BTN_MIN;
            base.SetUnableMaxForm();
        }

        /// <summary>
        /// Every setup step runs inside one try block. A missing or non-numeric SendMode keeps the
        /// default mode, and the button wiring and the menu setup still follow.
        /// </summary>
        private void SendSMSForm_Load(object sender, EventArgs e)
        {
            try
            {
                this.ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
                short parsedMode;
                if (Int16.TryParse(ini.IniReadValue("HotKeySet", "SendMode"), out parsedMode))
                {
                    _sendMode = parsedMode;
                }
                this.BackColor = Common_s.formBackColor;
                this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
                base.FormTitleForeClr = Common_s.FormTitleForeColor;
                buttonSend.EventHandleLeftClk += new System.EventHandler(buttonSend_Click_1);
                buttonSend.EventHandleRightClk += new System.EventHandler(pictureBoxSendMethoud_Click);
                // Must run before SetConMenuImg, which looks the menu items up by the names given
                // here.
                CreateSendOptionConMenu();
                SetConMenuImg();
                Common_s.SetControlDrag(plButtomControls, this);
                SetSelectedUserList();
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Only sets the window title: types 1 to 4 each choose a title, and any other value uses
        /// the same title as type 1.
        /// </summary>
        private void initForm(int type)
        {
            switch (type)
            {
                case 1:
                    this.Text = "新建短信";
                    break;
                case 2:
                    this.Text = "转发短信";
                    break;
                case 3:
                    this.Text = "群发短信";
                    break;
                case 4:
                    this.Text = "回复短信";
                    break;
                default:
                    this.Text = "新建短信";
                    break;
            }
        }

        /// <summary>
        /// Appends rather than replaces, so entries already in the receiver box stay. An element
        /// that is not an S_userInfo becomes null and throws when its name is read.
        /// </summary>
        public void setReceiver(ArrayList list)
        {
            this.recevierlist = list;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int index = 0; index < recevierlist.Count; index++)
            {
                S_userInfo userInfo = recevierlist[index] as S_userInfo;
                sb.Append(userInfo.name + "<" + userInfo.number + ">;");
                textBoxSMSReceiver.AppendText(userInfo.name + "<");
                textBoxSMSReceiver.SelectionColor = Color.Blue;
                textBoxSMSReceiver.AppendText(userInfo.number);
                textBoxSMSReceiver.SelectionColor = Color.Black;
                textBoxSMSReceiver.AppendText(">;");
            }
            SetSelectedUserList();
        }

        /// <summary>
        /// Checks run in order: empty receiver text, then empty body, then the phone connection.
        /// Each failure shows a tip or a connect prompt and returns without sending.
        /// </summary>
        private void buttonSend_Click_1(object sender, System.EventArgs e)
        {
            recevicerStr = textBoxSMSReceiver.Text.ToString();
            smsContentStr = textBoxSMSBody.Text.ToString();
            if (string.IsNullOrWhiteSpace(recevicerStr))
            {
                RealComExceptionTipForm tipForm = new RealComExceptionTipForm("联系人为空，请重新输入。");
                tipForm.ShowDialog();
                return;
            }
            else if (string.IsNullOrWhiteSpace(smsContentStr))
            {
                RealComExceptionTipForm tipForm = new RealComExceptionTipForm("短信内容为空，请重新输入。");
                tipForm.ShowDialog();
                return;
            }
            if (_sendPacketToMobileServer.IsConnectMobile)
            {
                List<string> numbers = new List<string>();
                // Text with angle brackets came from name<number>; entries and goes to the
                // bracket-aware parser. Plain typed numbers go to the other parser.
                if (recevicerStr.Contains("<") || recevicerStr.Contains(">"))
                {
                    numbers = Common_s.getNumbersInStrForSendSMS(recevicerStr);
                }
                else
                {
                    numbers = Common_s.getNumbersInStr(recevicerStr);
                }
                if (numbers == null||numbers.Count<=0)
                {
                    RealComExceptionTipForm tipForm = new RealComExceptionTipForm("号码不正确，请重新输入号码。");
                    tipForm.ShowDialog();
                    return;
                }
                // The window closes only when packetSMStosend reports true; otherwise it stays
                // open with its text.
                bool rtn = packetSMStosend(numbers);
                if (rtn)
                {
                    Common_s.ShowTipFormRightBottom("发送短信的指令已发出。");
                    this.Close();
                }
            }
            else
            {
                this._sendPacketToMobileServer.ShowMobileConnectTip();
            }
        }
        /// <summary>
        /// A single SMSMessage object is reused; every field is reassigned before each send. flag
        /// stays true only if every number's send succeeds, and that decides what the caller
        /// sees.
        /// </summary>
        private bool packetSMStosend(System.Collections.Generic.List<string> phonelist)
        {
            SMSMessage sms = new SMSMessage();
            bool flag = phonelist.Count > 0;
            for (int i = 0; i < phonelist.Count; i++)
            {
                sms.ADR = phonelist[i].ToString();
                sms.BODY = smsContentStr;
                sms.FN = "";
                // Stamps each packet with the current time as converted by ConvertDateTimeILong.
                sms.DATE = Common_s.ConvertDateTimeILong(System.DateTime.Now).ToString();
                sms.ID = 100;
                sms.MP = 1;
                sms.TYPE = 40;
                flag = this._sendPacketToMobileServer.sendNewSMSPacketAndReturn(sms) && flag;
            }
            return flag;
        }

        /// <summary>
        /// Cards whose Role is "ChatBar" are left out of the picker. The keys come from a
        /// Hashtable, so Add meets no duplicates. The form passes itself to ChoseUserForm along
        /// with the SMS and call-log contact lists.
        /// </summary>
        private void buttonChose_Click(object sender, EventArgs e)
        {
            ArrayList smsList = Common_s.MAINFORM.GetContactedListBySms();
            ArrayList callLogList = Common_s.MAINFORM.GetContactedListByCallLog();
            Hashtable userListHashtable = new Hashtable();
            foreach (DictionaryEntry entry in htVcards)
            {
                vCard card = (vCard)entry.Value;
                if (card.Role != "ChatBar")
                {
                    userListHashtable.Add(entry.Key, entry.Value);
                }                
            }
            ChoseUserForm choseForm = new ChoseUserForm(userListHashtable,this, smsList, callLogList);
            choseForm.ShowDialog();                   
        }

        private void textBoxSMSBody_TextChanged(object sender, EventArgs e)
        {
            // The count is length / 70 + 1 in integer division. So 1 to 69 characters shows 1
            // message, 70 shows 2 and 140 shows 3. The designer caps the body at 500 characters,
            // which shows 8.
            int lenght = this.textBoxSMSBody.Text.Length;
            if (lenght > 0)
            {
                this.labelNotice.Text = "已输入[" + lenght + "]个字，共[" + (lenght / 70 + 1) + "]条短信";
            }
            else
            {
                this.labelNotice.Text = "已输入[" + lenght + "]个字，共[0]条短信";
            }
            this.labelNotice.Font = new System.Drawing.Font("STSongti", 10f);
        }

        /// <summary>
        /// Opens the mode menu below the drop part of the button. With the designer sizes this is x
        /// = 90 - 20 = 70 and y = 23.
        /// </summary>
        private void pictureBoxSendMethoud_Click(object sender, EventArgs e)
        {
            if (null != this._sendBtnOptionConMenu)
            {
                this._sendBtnOptionConMenu.Show(sender as Control, new System.Drawing.Point(this.buttonSend.Width - this.buttonSend.DropWidth, this.buttonSend.Height));
            }
        }

        #region 创建右键菜单
        /// <summary>
        /// Saves mode 1 to the INI file so later windows read it in Load. It then moves the check
        /// mark from the Ctrl+Enter item to the clicked item.
        /// </summary>
        private void sendmodel_enter_Click(object sender, EventArgs e)
        {
            this._sendMode = 1;
            ini.IniWriteValue("HotKeySet", "SendMode", _sendMode.ToString());
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem sendmodelMenu = (MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem)sender;
            sendmodelMenu.Image = this._hockImg;
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem opItem_ctrl = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_CtrlEnter");
            opItem_ctrl.Image = null; 
        }

        /// <summary>
        /// Mirror of sendmodel_enter_Click for mode 2, clearing the check mark on the Enter item.
        /// </summary>
        private void sendmodel_ctrl_Click(object sender, EventArgs e)
        {
            this._sendMode = 2;
            ini.IniWriteValue("HotKeySet", "SendMode", _sendMode.ToString());
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem sendmodelMenu = (MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem)sender;
            sendmodelMenu.Image = this._hockImg;
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem opItem_enter = Common_s.GetCorrespondingMenuItem(_sendBtnOptionConMenu, "opItem_Enter");
            opItem_enter.Image = null; 
        }

        private void textBoxSMSBody_KeyDown(object sender, KeyEventArgs e)
        {
            // Plain Enter sends only in mode 1. In mode 2 this branch does nothing, so the key
            // reaches the text box.
            if (e.KeyCode == Keys.Enter && !e.Control)
            {
                if (this._sendMode == 1)
                {
                    e.Handled = true;
                    this.buttonSend_Click_1(sender, e);
                }
            }
            // Ctrl+Enter sends only in mode 2.
            if (e.KeyCode == Keys.Enter && e.Control)
            {
                if (this._sendMode == 2)
                {
                    e.Handled = true;
                    this.buttonSend_Click_1(sender, e);
                }
            }
        }

        /// <summary>
        /// Adds both items on each call, so calling it twice would list them twice. Load calls it
        /// once.
        /// </summary>
        private void CreateSendOptionConMenu()
        {
            if (null == this._sendBtnOptionConMenu)
            {
                this._sendBtnOptionConMenu = new MelsaRia.RealComControl.RealComContextMenu.RealComContextMenu();
            }
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem sendmodelEnter = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            sendmodelEnter.Text = "按Enter键发送短信";
            // The handlers and SetConMenuImg find items by these names through
            // GetCorrespondingMenuItem.
            sendmodelEnter.Name = "opItem_Enter";
            sendmodelEnter.Click += new System.EventHandler(sendmodel_enter_Click);
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem sendmodelCtrl = new MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem();
            sendmodelCtrl.Text = "按Ctrl+Enter键发送短信";
            sendmodelCtrl.Name = "opItem_CtrlEnter";
            sendmodelCtrl.Click += new System.EventHandler(sendmodel_ctrl_Click);
            this._sendBtnOptionConMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            sendmodelEnter,
            sendmodelCtrl});            
        }

        /// <summary>
        /// Marks the item matching the loaded mode. A mode other than 1 or 2 leaves both items
        /// unmarked.
        /// </summary>
        private void SetConMenuImg()
        {
            MelsaRia.RealComControl.RealComContextMenu.RealComToolStripMenuItem selItem;
            if (this._sendMode == 1)
            {
                selItem = Common_s.GetCorrespondingMenuItem(this._sendBtnOptionConMenu, "opItem_Enter");
                selItem.Image = this._hockImg;
            }
            else if (this._sendMode == 2)
            {
                selItem = Common_s.GetCorrespondingMenuItem(this._sendBtnOptionConMenu, "opItem_CtrlEnter");
                selItem.Image = this._hockImg;
            }
        }
        #endregion

        /// <summary>
        /// Extracts the numbers from name&lt;number&gt;; entries in the receiver box and returns
        /// them as a new list of strings. The box itself is left unchanged.
        /// </summary>
        public System.Collections.ArrayList SetSelectedUserList()
        {
            List<string> numbers = Common_s.getNumbersInStrForSendSMS(textBoxSMSReceiver.Text);
            System.Collections.ArrayList selectedUserList = new System.Collections.ArrayList();
            for (int i = 0; i < numbers.Count; i++)
            {
                string nub = numbers[i];
                selectedUserList.Add(nub);
            }
            return selectedUserList;
        }        
    }
}
