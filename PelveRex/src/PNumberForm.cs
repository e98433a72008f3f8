/*
 * Shows a number taken out of an SMS ("13800000001(北京)" from the "提取号码" menu, or the bare
 * number) for dialling through the phone. The number, without its region suffix, stands in an
 * editable box with its home region beside it. "呼叫" sends the call to the phone through the
 * phone link it was given and, when MainForm is set, shows the main window's "pick up your phone"
 * notice; a number that is not a phone number gets a tip instead and nothing is sent.
 */
using System;
using System.Windows.Forms;
using MelsaRia.RealComForm;

namespace PelveRex
{
    public class PNumberForm : RealComBaseForm
    {
        private SendPacketToMobileServer _sendPacketToMobileServer;
        private Form1 _mainForm = null;

        private Label lbNumber;
        private TextBox tbNumber;
        private Label lbLocation;
        private MelsaRia.RealComControl.RealComButton.RealComButton callBtn;
        private MelsaRia.RealComControl.RealComButton.RealComButton cancelBtn;

        /// <summary>
        /// The main window that shows the notice after a call was sent.
        /// </summary>
        public Form1 MainForm
        {
            get { return _mainForm; }
            set { _mainForm = value; }
        }

        public PNumberForm(string number, SendPacketToMobileServer sendPacketToMobileServer)
        {
            InitializeComponent();
            this.IsResize = false;
            this.FormSystemBtnSet = RealComBaseForm.FormSystemBtn.OnlyClose;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            _sendPacketToMobileServer = sendPacketToMobileServer;
            number = number ?? "";
            if (number.Contains("("))
            {
                number = number.Substring(0, number.IndexOf("("));
            }
            tbNumber.Text = number.Trim();
            string location = null;
            try
            {
                location = PelbeRia.Common.getLocationRegion(tbNumber.Text);
            }
            catch
            {
            }
            lbLocation.Text = location ?? "";
        }

        private void InitializeComponent()
        {
            this.lbNumber = new System.Windows.Forms.Label();
            this.tbNumber = new System.Windows.Forms.TextBox();
            this.lbLocation = new System.Windows.Forms.Label();
            this.callBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.cancelBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.SuspendLayout();
            // 
            // lbNumber
            // 
            this.lbNumber.AutoSize = true;
            this.lbNumber.BackColor = System.Drawing.Color.Transparent;
            this.lbNumber.Location = new System.Drawing.Point(24, 55);
            this.lbNumber.Name = "lbNumber";
            this.lbNumber.Size = new System.Drawing.Size(41, 12);
            this.lbNumber.TabIndex = 0;
            this.lbNumber.Text = "号码：";
            // 
            // tbNumber
            // 
            this.tbNumber.Location = new System.Drawing.Point(70, 51);
            this.tbNumber.MaxLength = 20;
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(140, 21);
            this.tbNumber.TabIndex = 1;
            // 
            // lbLocation
            // 
            this.lbLocation.AutoSize = true;
            this.lbLocation.BackColor = System.Drawing.Color.Transparent;
            this.lbLocation.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lbLocation.Location = new System.Drawing.Point(216, 55);
            this.lbLocation.Name = "lbLocation";
            this.lbLocation.Size = new System.Drawing.Size(0, 12);
            this.lbLocation.TabIndex = 2;
            // 
            // callBtn
            // 
            this.callBtn.BackColor = System.Drawing.Color.Transparent;
            this.callBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.callBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.callBtn.Location = new System.Drawing.Point(110, 95);
            this.callBtn.Name = "callBtn";
            this.callBtn.Size = new System.Drawing.Size(75, 23);
            this.callBtn.TabIndex = 3;
            this.callBtn.Text = "呼叫";
            this.callBtn.UseVisualStyleBackColor = false;
            this.callBtn.Click += new System.EventHandler(this.callBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cancelBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelBtn.Location = new System.Drawing.Point(195, 95);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // PNumberForm
            // 
            this.AcceptButton = this.callBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 135);
            this.Controls.Add(this.lbNumber);
            this.Controls.Add(this.tbNumber);
            this.Controls.Add(this.lbLocation);
            this.Controls.Add(this.callBtn);
            this.Controls.Add(this.cancelBtn);
            this.Name = "PNumberForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "提取号码";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void callBtn_Click(object sender, EventArgs e)
        {
            string phone = Common_s.parsePhoneNumFromString(tbNumber.Text);
            if (string.IsNullOrWhiteSpace(phone))
            {
                new RealComExceptionTipForm("号码格式不正确，无法拨号").ShowDialog();
                return;
            }
            if (_sendPacketToMobileServer != null && _sendPacketToMobileServer.sendCall_androidPacket(phone))
            {
                if (_mainForm != null)
                {
                    _mainForm.PopUpConnectMobileMessageBox("已经为您拨好号码，快拿起手机按下呼叫键吧！");
                }
                this.Close();
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
