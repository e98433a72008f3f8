/*
 * Lets the user pick phone numbers and send each an invitation text through the connected phone.
 * Each constructor calls InitializeComponent first and then fills selectPanel with checkboxes. The
 * first constructor uses a whole address book filtered to unregistered numbers; the others use one
 * vCard or one SMS sender. checkBox1, the select-all box, must stay at index 0 of
 * selectPanel.Controls, because the toggle and send loops start at index 1 and every new box is
 * positioned from the last control. On send, each checked box's Name becomes the SMS address and
 * the text box contents the body.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SQLite;
using VallaZaVcard;
using System.Collections;

using PelbeRia;


namespace PelveRex
{
    public class InviteForm : MelsaRia.VallaZaForm.VallaZaBaseForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton sendButton;

        /// <summary>
        /// Holds "FormattedName#UniqueId" strings. After SortData they are in sorted order, and
        /// DrawSelectPanel reads the id back from after the last '#'.
        /// </summary>
        ArrayList _alSortVCards = new ArrayList();
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox checkBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox richTextBox1;
        /// <summary>
        /// Vertical step between checkbox rows, in pixels.
        /// </summary>
        private int _rowDis = 35;

        /// <summary>
        /// _htPhoneChatStateR maps a phone number to its chat state and _htvcards maps a unique id
        /// to a vCard. Both are set only by the first constructor and stay null otherwise.
        /// </summary>
        private Hashtable _htPhoneChatStateR = null;
        private Hashtable _htvcards = null;
        private System.Windows.Forms.Panel selectPanel;

        /// <summary>
        /// Numbers that already have a checkbox, so a number shared by two contacts appears only
        /// once.
        /// </summary>
        private ArrayList phoneNumListTemp = new ArrayList();
        private SendPacketToMobileServer _sendPacketToMobileServer = null;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InviteForm));
            this.selectPanel = new System.Windows.Forms.Panel();
            this.checkBox1 = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.sendButton = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.richTextBox1 = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.selectPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // selectPanel
            // 
            this.selectPanel.AutoScroll = true;
            this.selectPanel.BackColor = System.Drawing.Color.White;
            this.selectPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.selectPanel.Controls.Add(this.checkBox1);
            this.selectPanel.Location = new System.Drawing.Point(40, 173);
            this.selectPanel.Name = "selectPanel";
            this.selectPanel.Size = new System.Drawing.Size(344, 287);
            this.selectPanel.TabIndex = 3;
            this.selectPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseClick);
            // 
            // checkBox1
            // 
            this.checkBox1.BackColor = System.Drawing.Color.Transparent;
            this.checkBox1.Checked = false;
            this.checkBox1.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.UnChecked;
            this.checkBox1.Enabled_ = true;
            this.checkBox1.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.checkBox1.IsEllipsisCharacter = false;
            this.checkBox1.Location = new System.Drawing.Point(16, 16);
            this.checkBox1.MinimumSize = new System.Drawing.Size(15, 15);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(45, 15);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Texts = "全选";
            this.checkBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox1_MouseClick);
            // 
            // sendButton
            // 
            this.sendButton.BackColor = System.Drawing.Color.Transparent;
            this.sendButton.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("sendButton.BackImg")));
            this.sendButton.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.sendButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.sendButton.Location = new System.Drawing.Point(308, 112);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(75, 23);
            this.sendButton.TabIndex = 4;
            this.sendButton.Text = "发送";
            this.sendButton.UseVisualStyleBackColor = false;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click_1);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(38, 141);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(346, 5);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.label1.Location = new System.Drawing.Point(40, 154);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 12);
            this.label1.TabIndex = 22;
            this.label1.Text = "请选择你要邀请的联系人";
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.Color.White;
            this.richTextBox1.font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.richTextBox1.Ico = null;
            this.richTextBox1.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.richTextBox1.IfForbiddenSysKeys = false;
            this.richTextBox1.IfNumOnly = false;
            this.richTextBox1.Isico = false;
            this.richTextBox1.IsPass = false;
            this.richTextBox1.lines = new string[0];
            this.richTextBox1.Location = new System.Drawing.Point(38, 45);
            this.richTextBox1.MaxLength = 32767;
            this.richTextBox1.Multiline = true;
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.PassChar = '\0';
            this.richTextBox1.ReadOnly = false;
            this.richTextBox1.Size = new System.Drawing.Size(344, 61);
            this.richTextBox1.TabIndex = 23;
            this.richTextBox1.text = "";
            this.richTextBox1.TextBoxKeyEventEx = null;
            this.richTextBox1.TextBoxKeyUp = null;
            // 
            // InviteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 496);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.selectPanel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormSystemBtnSet = MelsaRia.VallaZaForm.VallaZaBaseForm.FormSystemBtn.CLOSE;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximumSize = new System.Drawing.Size(420, 496);
            this.MinimumSize = new System.Drawing.Size(420, 496);
            this.Name = "InviteForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "邀请加入瑞聊";
            this.Load += new System.EventHandler(this.InviteForm_Load);
            this.Controls.SetChildIndex(this.selectPanel, 0);
            this.Controls.SetChildIndex(this.sendButton, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.richTextBox1, 0);
            this.selectPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public bool IsRequestServer_IfReg
        {
            get { return _isRequestServer_IfReg; }
            set { _isRequestServer_IfReg = value; }
        }
        private bool _isRequestServer_IfReg = false;



        /// <summary>
        /// Clone gives this form its own shallow copies, so the caller adding or removing entries
        /// later does not change the list; the vCard and state objects inside are still shared. A
        /// null table throws here. SortData must run before DrawSelectPanel, which reads the sorted
        /// list, and both need the controls created by InitializeComponent.
        /// </summary>
        public InviteForm(SendPacketToMobileServer sendPacketToMobileServer, Hashtable htVcard,Hashtable htPhoneChatStateR)
        {
            _sendPacketToMobileServer = sendPacketToMobileServer;

            _htPhoneChatStateR =(Hashtable) htPhoneChatStateR.Clone();
            _htvcards = (Hashtable)htVcard.Clone();
            this.InitializeComponent();
            checkBox1.ForeColor = System.Drawing.Color.Blue;
            selectPanel.MouseWheel += new System.Windows.Forms.MouseEventHandler(Panel_MouseWheel);
            selectPanel.Focus();
            IsResize = false;
            FormSystemBtnSet = FormSystemBtn.CLOSE;
            SetUnableMaxForm();
            SetCenterScreen();



            SortData(this._htvcards);
            DrawSelectPanel();


        }



        /// <summary>
        /// 查看联系人信息时的调用方法
        /// </summary>
        /// <param name="card"></param>
        public InviteForm(SendPacketToMobileServer sendPacketToMobileServer ,VallaZaVcard.vCard card)
        {
            _sendPacketToMobileServer = sendPacketToMobileServer;

            this.InitializeComponent();
            // Every phone on the card gets a pre-checked box, with no format or registration
            // filter. If the card has no phones, only checkBox1 remains and it stays unchecked.
            drawSelectPanel(card.FormattedName, card);
            checkBox1.ForeColor = System.Drawing.Color.Blue;
            selectPanel.MouseWheel += new System.Windows.Forms.MouseEventHandler(Panel_MouseWheel);
            selectPanel.Focus();
            IsResize = false;
            FormSystemBtnSet = FormSystemBtn.CLOSE;
            SetUnableMaxForm();
            SetCenterScreen();
            FormTitleForeClr = Common_s.FormTitleForeColor;
        }


        /// <summary>
        /// 短信联系人
        /// </summary>
        /// <param name="msg"></param>
        public InviteForm(SendPacketToMobileServer sendPacketToMobileServer,SMSMessage msg)
        {
            _sendPacketToMobileServer = sendPacketToMobileServer;

            this.InitializeComponent();
            string name = msg.FN;
            // Falls back to the sender address when the name is the placeholder "未知", the literal
            // text "null" or blank, so the label then reads address(address).
            if (name.Equals("未知") || name.Equals("null") || string.IsNullOrWhiteSpace(name))
            {
                name = msg.ADR;
            }
            drawSelectPanel(name, msg.ADR);
            checkBox1.ForeColor = System.Drawing.Color.Blue;
            selectPanel.MouseWheel += new System.Windows.Forms.MouseEventHandler(Panel_MouseWheel);
            selectPanel.Focus();
            IsResize = false;
            FormSystemBtnSet = FormSystemBtn.CLOSE;
            SetUnableMaxForm();
            SetCenterScreen();
        }

        /// <summary>
        /// Load runs after the constructor, so values set here win; for example, checkBox1's blue
        /// color from the constructor is replaced by TIP_TEXTCOLOR.
        /// </summary>
        private void InviteForm_Load(object sender, EventArgs e)
        {
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            base.FormTitleForeClr = Common_s.FormTitleForeColor;

            sendButton.Size = Common_s.COMMON_BUTTON_SIZE;

            label1.ForeColor = Common_s.TIP_TEXTCOLOR;
            checkBox1.ForeColor = Common_s.TIP_TEXTCOLOR; 

            richTextBox1.Text = "你好，我想邀请你加入瑞聊，和我一起享受极致跨网畅聊体验!点这个网址进去下载就好了...www.chat-download.example";
            richTextBox1.font = new Font("0", 9F);
            this.Name = "InviteForm";

            Common_s.SetControlDrag(selectPanel, this);
            Common_s.SetControlDrag(label1, this);
            Common_s.SetControlDrag(pictureBox1, this);
        }

        /// <summary>
        /// Adds one pre-checked box per phone and marks the select-all box checked, since every box
        /// starts checked. dex is the last control's index, and Controls[0] is checkBox1 at Y = 16.
        /// An even dex starts a new row 35 px lower at X = 16; an odd dex puts the box beside the
        /// previous one at X = 166. The first three boxes land at (16,51), (166,51) and (16,86).
        /// </summary>
        public void drawSelectPanel(string name, vCard card)
        {
            foreach (vCardPhone num in card.Phones)
            {
                checkBox1.Checked = true;
                MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox checkBox = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
                
                checkBox.Texts = name + "(" + num.FullNumber + ")";
                checkBox.Name = num.FullNumber;
                checkBox.Size = new System.Drawing.Size(130, 16);
                checkBox.Checked = true;
                checkBox.IsEllipsisCharacter = true;
                checkBox.MouseClick += new System.Windows.Forms.MouseEventHandler(cb_MouseClick);

                //取得Panel里面最后一个控件
                int dex = selectPanel.Controls.Count - 1;
                //取得控件的y坐标
                int y = selectPanel.Controls[dex].Location.Y;
                //如果第二个控件
                if (dex % 2 == 0)
                {
                    y += _rowDis;
                    //使其在第一列将它的x坐标进行偏移
                    checkBox.Location = new System.Drawing.Point(16, y);
                }

                //如果第二个控件
                if (dex % 2 == 1)
                {
                    checkBox.Location = new System.Drawing.Point(166, y);
                }
                selectPanel.Controls.Add(checkBox);

            }
        }



        /// <summary>
        ///在listView右键添加邀请瑞聊，邀请函
        /// </summary>
        /// <param name="name"></param>
        /// <param name="phoneNumber"></param>
        public void drawSelectPanel(string name, string phoneNumber)
        {

            checkBox1.Checked = true;
            MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox checkBox = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
     
            checkBox.Texts = name + "(" + phoneNumber + ")";
            checkBox.Name = phoneNumber;
            checkBox.Size = new System.Drawing.Size(130, 16);
            checkBox.Checked = true;
            checkBox.IsEllipsisCharacter = true;

            checkBox.MouseClick += new System.Windows.Forms.MouseEventHandler(cb_MouseClick);

            //取得Panel里面最后一个控件
            int dex = selectPanel.Controls.Count - 1;
            //取得控件的y坐标
            int y = selectPanel.Controls[dex].Location.Y;
            //如果第二个控件
            if (dex % 2 == 0)
            {
                y += _rowDis;
                //使其在第一列将它的x坐标进行偏移
                checkBox.Location = new System.Drawing.Point(16, y);
            }

            //如果第二个控件
            if (dex % 2 == 1)
            {
                checkBox.Location = new System.Drawing.Point(166, y);
            }
            selectPanel.Controls.Add(checkBox);

        }

        /// <summary>
        /// Takes each unique id from after the last '#', so names containing '#' still split
        /// correctly; ids missing from _htvcards are skipped. Unlike the other fill methods, boxes
        /// here start unchecked and checkBox1 is left unchecked.
        /// </summary>
        public void DrawSelectPanel()
        {
            if (this._alSortVCards == null || this._htvcards == null)
            {
                return;
            }

            bool bSend = false;
            for (int i = 0; i < this._alSortVCards.Count; i++)
            {
                string aCard = (string)_alSortVCards[i];
                int posUniqueIdEndIndex = aCard.LastIndexOf('#');
                string uniqueId = aCard.Substring(posUniqueIdEndIndex + 1);
                if (uniqueId.Equals(string.Empty) || (!this._htvcards.Contains(uniqueId)))
                {
                    continue;
                }

                VallaZaVcard.vCard pItem = (VallaZaVcard.vCard)this._htvcards[uniqueId];
                foreach (VallaZaVcard.vCardPhone numObj in pItem.Phones)
                {
                    // Numbers that fail Common_s.CheckIsPhoneNum are never offered.
                    if (!Common_s.CheckIsPhoneNum(numObj.FullNumber))
                    {
                        continue;
                    }
                    string strNum = numObj.FullNumber;
                    bool bReg = false;
                    #region re   如果当前好友有聊天句柄的时候
                    // A number counts as registered only when it has a ContactChatObj whose state
                    // is not unRegist. A missing entry, or an entry of another type, leaves it
                    // open to invitation.
                    if (this._htPhoneChatStateR[strNum]!=null)
                    {
                        //如果当前好友是已注册状态的时候
                        ContactChatObj pItem1 = this._htPhoneChatStateR[strNum] as ContactChatObj;
                        if (pItem1 != null)
                        {
                            if (pItem1.onlineState != ContactChatObj.OnlineState.unRegist)
                            {
                                bReg = true;
                            }
                        }
                    }
                    #endregion
                    if (!bReg)
                    {
                        if (!(phoneNumListTemp.Contains(strNum)))
                        {
                            MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox checkBox = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();

                            string location = Common.getLocationRegion(strNum);
                            if (string.IsNullOrWhiteSpace(location))
                            {
                                location = "";
                            }

                            //将vcf中的联系人名称和电话绑定在一起
                            checkBox.Texts = pItem.FormattedName + "(" + strNum + ")";
                            checkBox.Name = strNum;
                            checkBox.Size = new System.Drawing.Size(130, 16);
                            checkBox.MouseClick += new System.Windows.Forms.MouseEventHandler(cb_MouseClick);

                            checkBox.IsEllipsisCharacter = true;

                            //取得Panel里面最后一个控件
                            int dex = selectPanel.Controls.Count - 1;
                            //取得控件的y坐标
                            int y = selectPanel.Controls[dex].Location.Y;
                            //如果第二个控件
                            if (dex % 2 == 0)
                            {
                                y += _rowDis;
                                //使其在第一列将它的x坐标进行偏移
                                checkBox.Location = new System.Drawing.Point(16, y);
                            }

                            //如果第二个控件
                            if (dex % 2 == 1)
                            {
                                checkBox.Location = new System.Drawing.Point(166, y);
                            }
                            selectPanel.Controls.Add(checkBox);
                            phoneNumListTemp.Add(strNum);
                            bSend = true;
                        }
                    }
                }//foreach同组远程客户手机列表
            }//foreach排序后的通讯录成员


            // When no box was added, the panel shows a red notice, the select-all box is hidden,
            // the text is cleared and sending is disabled. The notice is centered from its
            // measured size and raised 10 px: a 300x12 text in the 344x287 panel goes to (22,
            // 127).
            if (!bSend)
            {
                Label lb = new Label();
                lb.Text = "您选中的联系人均已注册或号码格式不对，不能邀请。";
                Graphics grap = lb.CreateGraphics();
                SizeF size = grap.MeasureString(lb.Text, lb.Font);
                lb.Location = new System.Drawing.Point((selectPanel.Width - (int)(size.Width)) / 2, (selectPanel.Height - (int)(size.Height)) / 2 - 10);
                grap.Dispose();
                lb.AutoEllipsis = true;
                lb.AutoSize = true;
                lb.ForeColor = Color.Red;
                Common_s.SetControlDrag(lb,this);
                selectPanel.Controls.Add(lb);
                checkBox1.Hide();
                richTextBox1.text = "";
                sendButton.Enabled = false;
            }
        }

        #region 选择发送对象

        /// <summary>
        /// Any click on a single box clears the select-all mark, even when all boxes end up
        /// checked, and enables the send button.
        /// </summary>
        private void cb_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.checkBox1 == null)
            {
                return;
            }

            if (checkBox1.Checked)
            {
                checkBox1.Checked = false;
            }

            sendButton.Enabled = true;
        }
        /// <summary>
        /// Index 0 is checkBox1 itself, so the loop starts at 1 and copies its new Checked state
        /// onto every other checkbox. The notice label from DrawSelectPanel fails the type test and
        /// is skipped.
        /// </summary>
        private void checkBox1_MouseClick(object sender, MouseEventArgs e)
        {

            for (int i = 1; i < selectPanel.Controls.Count; i++)
            {
                if (selectPanel.Controls[i] is MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox)
                {
                    (selectPanel.Controls[i] as MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox).Checked = (selectPanel.Controls[0] as MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox).Checked;
                }
            }
            sendButton.Enabled = true;
        }
        #endregion

        #region 发送邀请内容



        /// <summary>
        /// The confirmation dialog appears only before the first checked box, and cancelling sends
        /// nothing. The phone connection is checked before each send. If it drops partway, the
        /// earlier numbers have already been sent and the method returns without the success
        /// notice. The notice appears only if every send succeeds.
        /// </summary>
        private void sendButton_Click_1(object sender, EventArgs e)
        {
            bool hasSelected = false;
            bool isSendSuccess = true;
            for (int i = 1; i < this.selectPanel.Controls.Count; i++)
            {
                if (this.selectPanel.Controls[i] is MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox)
                {
                    if ((this.selectPanel.Controls[i] as MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox).Checked)
                    {
                        if (!hasSelected)
                        {
                            VallaZaConfirmForm confirmForm = new VallaZaConfirmForm("确定发送短信邀请?");
                            confirmForm.ShowDialog();
                            if (!confirmForm.isSelectedOK)
                            {
                                return;
                            }
                        }
                        hasSelected = true;
                        SMSMessage sms = new SMSMessage();
                        // Every recipient gets the same body from the text box. The address comes
                        // from the box's Name, which each fill method set to the phone number.
                        sms.BODY = this.richTextBox1.Text;
                        sms.ADR = (this.selectPanel.Controls[i] as MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox).Name;
                        if (!_sendPacketToMobileServer.IsConnectMobile)
                        {
                            VallaZaExceptionTipForm cForm = new VallaZaExceptionTipForm("您的手机未连接，无法发送邀请短信，请连接手机重新操作。");
                            cForm.ShowDialog();
                            return;
                        }
                        isSendSuccess = _sendPacketToMobileServer.sendNewSMSPacketAndReturn(sms) && isSendSuccess;
                       
                    }
                }
            }

            if (!hasSelected)
            {
                VallaZaExceptionTipForm cForm = new VallaZaExceptionTipForm("请选择联系人。");
                cForm.ShowDialog();
            }
            else
            {
                if (isSendSuccess)
                {
                    VallaZaExceptionTipForm cForm = new VallaZaExceptionTipForm("邀请短信已发出。");
                    cForm.ShowDialog();
                }
            }

        }




        #endregion

        #region 邀请短信
        //1.排序
        void SortData(Hashtable htVCards)
        {
            // Returns on a null or empty table. Every value is cast to vCard before the key is
            // tested, so entries with int keys must also hold vCards; those entries are then left
            // out. Sorting the combined strings orders them by formatted name first.
            if (htVCards == null || htVCards.Count <= 0 || this._alSortVCards == null)
            {
                return;
            }
            //保存排序后的姓名,RealName#UniqueId
            foreach (DictionaryEntry de in htVCards)
            {
                vCard card = (vCard)de.Value;
                if (de.Key is int)
                {
                    continue;
                }

                string str = card.FormattedName + "#" + card.UniqueId;
                _alSortVCards.Add(str);
            }

            this._alSortVCards.Sort();
        }

        private void Panel_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each wheel event moves 10 px whatever the size of the delta, and the sign flip makes
            // wheel-up scroll up. The result is clamped to the scroll range: at Value 50, delta
            // 120 gives 40 and delta -120 gives 60.
            int value = selectPanel.VerticalScroll.Value - Math.Sign(e.Delta) * 10;
            selectPanel.VerticalScroll.Value = Math.Max(selectPanel.VerticalScroll.Minimum, Math.Min(selectPanel.VerticalScroll.Maximum, value));
            selectPanel.Refresh();
            selectPanel.Invalidate();
            selectPanel.Update();
        }

        #endregion



        /// <summary>
        /// Focusing the panel on click lets it receive the MouseWheel events handled by
        /// Panel_MouseWheel.
        /// </summary>
        private void selectPanel_MouseClick(object sender, MouseEventArgs e)
        {
            selectPanel.Focus();
        }
    }
}
