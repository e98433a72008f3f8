/*
 * Builds and runs the password-change dialog. The constructor applies the skin settings and keeps
 * the sender for chat-server packets. The Load handler then creates every label, password box,
 * button and divider in code, placing each one relative to the control above it. Pressing submit
 * runs the ordered input checks and shows the first failure in the red tip label. Only when no
 * check fails does it send the old and new password through the sender and disable submit. Clear
 * empties the boxes and re-enables submit, and SetErrorTipText shows a given or default failure
 * message; both are public.
 */
using System.Windows.Forms;
using System.Drawing;
using MelsaRia.VallaZaForm;
using System.ComponentModel;
using MelsaRia.VallaZaControl.VallaZaTextBox;
using System.Drawing.Imaging;
using MelsaRia.VallaZaControl.VallaZaButton;
using MelsaRia;
using System;
namespace PelveRex
{
    public class ModifyPwdForm : VallaZaBaseForm
    {
        /// <summary>
        /// Does not call InitializeComponent, so the Load handler is never attached and no controls
        /// are built; only the other constructor gives a working dialog.
        /// </summary>
        public ModifyPwdForm()
        {

        }
        /// <summary>
        /// Set only by the constructor below; btnConfirm_Click sends through it, so it must not be
        /// null once submit passes validation.
        /// </summary>
        private SendPacketToChatServer _sendPacketToChatServer;
        public ModifyPwdForm(SendPacketToChatServer sendPacketToChatServer)
        {
            this._sendPacketToChatServer = sendPacketToChatServer;
            // InitializeComponent attaches ModifyPwdForm_Load, which builds the controls later;
            // the skin settings below run after it, so they replace the designer values.
            InitializeComponent();

            //修改密码窗口定义
            this.IsResize = false;
            this.FormSystemBtnSet = VallaZaBaseForm.FormSystemBtn.OnlyClosed;//让主界面只有关闭按钮
            this.SetUnableMaxForm();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE; //背景图
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            this.Name = "ModifyPwdForm";

             // The dividers and the error label are created here, before Load, because Load only
             // sets their properties and would otherwise touch null fields; SetErrorTipText can
             // then also run before Load.
             pbCutLine1 = new PictureBox();
             pbCutLine2 = new PictureBox();
             pbCutLine3 = new PictureBox();
             lbErrorTip = new Label();
        }

        /// <summary>
        /// Colours shared by the Load handler: baseClr paints the form behind the panel, foreClr
        /// the field captions, mainPanelClr the client panel.
        /// </summary>
        Color baseClr = Common_s.formBackColor;
        Color foreClr = Color.FromArgb(73, 103, 143);
        Color mainPanelClr = Color.FromArgb(247, 247, 247);
        /// <summary>
        /// All controls stay null until ModifyPwdForm_Load runs; GetOldPwd, GetNewPwd and
        /// GetInputErrorTypeString check for null for this reason.
        /// </summary>
        Panel plClient = null;
        VallaZaTextBox tbOldPwd = null;
        VallaZaTextBox tbNewPwd = null;
        VallaZaTextBox tbPwdAgain = null;
        VallaZaButton btnConfirm = null;
        VallaZaButton btnCancel = null;
        Label lbTip = null;
        Label lbOldPwd = null;
        Label lbNewPwd = null;
        Label lbNewPwdAgn = null;
        PictureBox pbCutLine1 = null;
        PictureBox pbCutLine2 = null;
        PictureBox pbCutLine3 = null;
        Label lbErrorTip = null;

        /// <summary>
        /// Left margin and top offset for the first caption; the old-password box also takes its Y
        /// from nFirstX, which gives it the point (39, 51).
        /// </summary>
        int nFirstX = 35, nFirstY = 27;

        private void ModifyPwdForm_Load(object sender, EventArgs e)
        {
            this.SetCenterScreen();
            this.BackColor = baseClr;

            // 主界面
            plClient = new Panel();
            // Leaves 31 pixels of the form uncovered at the top, 1 at each side and 2 at the
            // bottom.
            plClient.Location = new Point(1, 31);
            plClient.Size = new Size(this.Width - 2, this.Height - 33);
            plClient.BackColor = mainPanelClr;
            // Labels, pictures and the panel are registered with Common_s.SetControlDrag against
            // this form; the text boxes and buttons are not.
            Common_s.SetControlDrag(plClient, this);

            //旧密码label
            lbOldPwd = new Label();
            lbOldPwd.Text = "请输入旧密码";
            lbOldPwd.Font = new System.Drawing.Font("宋体", 9F);
            lbOldPwd.Location = new Point(nFirstX, nFirstY);
            lbOldPwd.BackColor = Color.Transparent;
            lbOldPwd.ForeColor = foreClr;
            Common_s.SetControlDrag(lbOldPwd, this);

            //旧密码输入框
            tbOldPwd = new VallaZaTextBox();
            tbOldPwd.Location = new Point(nFirstX + 4, nFirstX + 16);
            tbOldPwd.Size = new Size(207, 25);
            // Masked with '*' and capped at PasswordCharacterMaxLength, matching the upper bound
            // shown in lbTip; the lower bound is checked only on submit.
            tbOldPwd.IsPass = true;
            tbOldPwd.PassChar = '*';
            tbOldPwd.Multiline = false;
            tbOldPwd.MaxLength = Common_s.PasswordCharacterMaxLength;
            tbOldPwd.TabIndex = 0;

            //新密码label
            lbNewPwd = new Label();
            lbNewPwd.Text = "请输入新密码";
            lbNewPwd.Font = new System.Drawing.Font("宋体", 9F);
            // Each caption sits 40 pixels below the box above it, which is 19 below the divider
            // drawn 21 below that box; with a box height of 25 the old box ends at 76, divider 1
            // lies at 97 and this caption at 116.
            lbNewPwd.Location = new Point(nFirstX, tbOldPwd.Location.Y + tbOldPwd.Height + 21 + 19);
            lbNewPwd.BackColor = Color.Transparent;
            lbNewPwd.ForeColor = foreClr;
            Common_s.SetControlDrag(lbNewPwd, this);

            //新密码输入框
            tbNewPwd = new VallaZaTextBox();
            // The box sits 63 below the old box's bottom, 23 under its caption: 76 + 63 = 139 with
            // the example height.
            tbNewPwd.Location = new Point(tbOldPwd.Location.X, tbOldPwd.Location.Y + tbOldPwd.Height + 63);
            tbNewPwd.Size = tbOldPwd.Size;
            tbNewPwd.IsPass = true;
            tbNewPwd.PassChar = '*';
            tbNewPwd.Multiline = false;
            tbNewPwd.MaxLength = Common_s.PasswordCharacterMaxLength;
            tbNewPwd.TabIndex = 1;

            //密码提示label
            lbTip = new Label();
            // The length hint goes 28 pixels right of the new-password box on the same row, and
            // its text is built from the same min and max constants the checks use.
            Point pt = new Point(tbNewPwd.Location.X + tbNewPwd.Width + 28, tbNewPwd.Location.Y);
            lbTip.Location = pt;
            lbTip.Size = new Size(111, tbNewPwd.Height + 10);
            lbTip.Text = "密码由" + Common_s.PasswordCharacterMinLength + "-" + Common_s.PasswordCharacterMaxLength + "个字符组成，区分大小写";
            lbTip.ForeColor = Color.Red;
            lbTip.BackColor = Color.Transparent;
            Common_s.SetControlDrag(lbTip, this);

            //新密码再输入label
            lbNewPwdAgn = new Label();
            lbNewPwdAgn.Text = "请再次输入新密码";
            lbNewPwdAgn.Size = new Size(111, tbNewPwd.Height);
            lbNewPwdAgn.Font = new System.Drawing.Font("宋体", 9F);
            lbNewPwdAgn.Location = new Point(nFirstX, tbNewPwd.Location.Y + tbNewPwd.Height + 21 + 19);
            lbNewPwdAgn.BackColor = Color.Transparent;
            lbNewPwdAgn.ForeColor = foreClr;
            Common_s.SetControlDrag(lbNewPwdAgn, this);

            //新密码再输入输入框
            tbPwdAgain = new VallaZaTextBox();
            // Uses 65 instead of 63, so this box sits 2 pixels lower relative to its caption than
            // the new-password box.
            tbPwdAgain.Location = new Point(tbOldPwd.Location.X, tbNewPwd.Location.Y + tbNewPwd.Height + 65);
            tbPwdAgain.Size = tbOldPwd.Size;
            tbPwdAgain.IsPass = true;
            tbPwdAgain.PassChar = '*';
            tbPwdAgain.Multiline = false;
            tbPwdAgain.MaxLength = Common_s.PasswordCharacterMaxLength;
            tbPwdAgain.TabIndex = 2;

            //提交按钮
            btnConfirm = new VallaZaButton();
            btnConfirm.Font = new System.Drawing.Font("宋体", 9F);
            btnConfirm.ForeColor = Color.Black;
            btnConfirm.Text = "提交";
            // Submit and cancel sit 60 pixels above the panel's bottom edge.
            btnConfirm.Location = new Point((this.plClient.Width - (btnConfirm.Width * 2)) / 2 - 20, this.plClient.Height - 60);
            btnConfirm.Size = Common_s.COMMON_BUTTON_SIZE;
            btnConfirm.Click += new System.EventHandler(btnConfirm_Click); 
            btnConfirm.BackColor = Color.Transparent;
            // Tab order runs old, new, repeat, submit, cancel through TabIndex 0 to 4.
            btnConfirm.TabIndex = 3;

            //取消按钮
            btnCancel = new VallaZaButton();
            btnCancel.Font = new System.Drawing.Font("宋体", 9F);
            btnCancel.ForeColor = Color.Black;
            btnCancel.Text = "取消";
            btnCancel.Size = btnConfirm.Size;
            // Cancel starts 20 pixels right of submit's right edge, on the same row.
            btnCancel.Location = new Point(btnConfirm.Location.X + btnConfirm.Width + 20, btnConfirm.Location.Y);
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            btnCancel.BackColor = Color.Transparent;
            btnCancel.TabIndex = 4;

            //分割线
            Image b = TorraTixImage.getImage("\\image\\settings\\cutline.png");

            pbCutLine1.Location = new Point(tbOldPwd.Location.X - 2, tbOldPwd.Location.Y + tbOldPwd.Height + 21);
            // Dividers start 2 pixels left of the boxes, at X 37, and are the form width minus
            // that inset on both sides, so a form of width W gives W − 74.
            pbCutLine1.Size = new Size(this.Width - (tbOldPwd.Location.X - 2) * 2, 2);
            pbCutLine1.Image = b;

            pbCutLine2.Location = new Point(pbCutLine1.Location.X, tbNewPwd.Location.Y + tbNewPwd.Height + 21);
            pbCutLine2.Size = pbCutLine1.Size;
            pbCutLine2.Image = b;


            pbCutLine3 = new PictureBox();
            pbCutLine3.Location = new Point(pbCutLine1.Location.X, tbPwdAgain.Location.Y + tbPwdAgain.Height + 21);
            pbCutLine3.Size = pbCutLine1.Size;
            pbCutLine3.Image = b;

            Common_s.SetControlDrag(pbCutLine1, this);
            Common_s.SetControlDrag(pbCutLine2, this);
            Common_s.SetControlDrag(pbCutLine3, this);

            //错误提示Label
            lbErrorTip.Location = new Point(lbOldPwd.Location.X, pbCutLine3.Location.Y + pbCutLine3.Height + 21);
            lbErrorTip.Text = "";
            lbErrorTip.AutoSize = true;
            lbErrorTip.AutoEllipsis = true;
            lbErrorTip.ForeColor = Color.Red;
            Common_s.SetControlDrag(lbErrorTip, this);

            // The panel is added to the form before its children; tab order comes from TabIndex,
            // not from the order of these adds.
            this.Controls.Add(plClient);

            plClient.Controls.Add(lbOldPwd);
            plClient.Controls.Add(lbNewPwd);
            plClient.Controls.Add(lbNewPwdAgn);
            plClient.Controls.Add(tbOldPwd);
            plClient.Controls.Add(tbNewPwd);
            plClient.Controls.Add(lbTip);
            plClient.Controls.Add(tbPwdAgain);

            plClient.Controls.Add(btnConfirm);
            plClient.Controls.Add(btnCancel);

            plClient.Controls.Add(pbCutLine1);
            plClient.Controls.Add(pbCutLine2);
            plClient.Controls.Add(pbCutLine3);

            plClient.Controls.Add(lbErrorTip);

        }

        private void btnConfirm_Click(System.Object obj, System.EventArgs e)
        {
            // An empty string means every check passed; assigning it to lbErrorTip also clears any
            // earlier message.
            string strTip=GetInputErrorTypeString();
            lbErrorTip.Text = strTip;
            if (string.IsNullOrWhiteSpace(strTip))
            {
                //表示没有错误信息，执行提交动作
                if (GetNewPwd() != null)
                {
                    // GetNewPwd repeats the match and minimum-length checks and returns null if
                    // either fails, so the send happens only with a confirmed new password; Clear
                    // is what enables submit again.
                    _sendPacketToChatServer.sendPacketPwdChange(GetOldPwd(), GetNewPwd());
                    btnConfirm.Enabled = false;//表示只能提交一次，不然可能出现连续点击导致发送N次的现象。
                }
            }
        }

        private void btnCancel_Click(System.Object obj, System.EventArgs e)
        {
            this.Close();
        }


        public string GetOldPwd()
        {
            // Returns the raw text with no trimming or checks; null only before Load has created
            // the box.
            if (this.tbOldPwd != null)
            {
                return tbOldPwd.text;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the new password only when both boxes exist and hold the same text, and that
        /// text is neither blank nor shorter than PasswordCharacterMinLength; otherwise it returns
        /// null without saying why.
        /// </summary>
        public string GetNewPwd()
        {
            //新密码和确认密码都进行过判空处理
            if ((object)tbNewPwd != null && null != tbPwdAgain && tbNewPwd.text.Equals(tbPwdAgain.text) && (null != tbNewPwd.text) && !string.IsNullOrWhiteSpace(tbNewPwd.text) && tbNewPwd.text.Length >= Common_s.PasswordCharacterMinLength)
            {
                return tbNewPwd.text;
            }
            else
            {
                return null;
            }
        }
        //输入错误提示
        private string GetInputErrorTypeString()
        {
            // Only the first failing check is reported, in the order: old blank, old too short,
            // both new boxes blank, new too short, mismatch. For example, a valid old password
            // with new values "abc123" and "abc124", both at least the minimum length, gives the
            // mismatch message. The result is empty when all checks pass or the boxes do not exist
            // yet.
            string strTip = string.Empty;
            if (this.tbOldPwd != null && tbNewPwd != null && tbPwdAgain != null)
            {
                string strOldPwd = tbOldPwd.text;
                string strNewPwd = tbNewPwd.text;
                string strNewPwdAgn = tbPwdAgain.text;

                if (string.IsNullOrWhiteSpace(strOldPwd))
                {
                    strTip = "请输入旧密码";
                }
                else if (strOldPwd.Length < Common_s.PasswordCharacterMinLength)
                {
                    strTip = "旧密码格式不正确";
                }
                else if (string.IsNullOrWhiteSpace(strNewPwd) && string.IsNullOrWhiteSpace(strNewPwdAgn))
                {
                    strTip = "请输入新密码";
                }
                else if (strNewPwd.Length < Common_s.PasswordCharacterMinLength)
                {
                    strTip = "新密码格式不正确";
                }
                else if (!strNewPwd.Equals(strNewPwdAgn))
                {
                    strTip = "新密码两次输入不一致";
                }
            }
            return strTip;

        }
        //清除起组件的Text
        public void Clear()
        {
            // Assumes Load has run, since it uses the boxes and button directly; it empties all
            // three boxes, re-enables submit after a send and clears the tip.
            tbOldPwd.text = "";
            tbNewPwd.text = "";
            tbPwdAgain.text = "";

            btnConfirm.Enabled = true;
            lbErrorTip.Text = "";
        }

        //设置错误提示字符串
        public void SetErrorTipText(string errContent)
        {
            // A null or blank errContent falls back to this default message; anything else is
            // shown as given.
            string strErrInfo = "密码修改失败，请重新修改。";//默认错误信息
            if (!string.IsNullOrWhiteSpace(errContent)) //判断错误信息不为空
            {
                strErrInfo = errContent;//服务器端返回的错误信息
            }
            lbErrorTip.Text = strErrInfo;
        }

        #region 窗体控件

        private System.ComponentModel.IContainer components = null;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if ((disposing && this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyPwdForm));
            this.SuspendLayout();
            // 
            // ModifyPwdForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(418, 422);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ModifyPwdForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "修改密码";
            this.Load += new System.EventHandler(this.ModifyPwdForm_Load);
            this.ResumeLayout(false);

        }

    }
}
