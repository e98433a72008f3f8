/*
 * Shows a fixed dialog telling an unregistered user that three steps are enough to become a
 * member, with a register button and a postpone button. The constructor keeps the login panel it
 * is given, then replaces the designer colours and background with shared theme values.
 * Registering closes the dialog and opens a registration form tied to the same panel. Postponing
 * switches the panel's parent form out of password-entry mode and sets the panel's Offcheck_ flag
 * before closing.
 */
namespace PelveRex
{
    using System;
    using System.Drawing;

    public class RegistTipForm : MelsaRia.VallaZaForm.VallaZaBaseForm
    {
        private const string TEXT_FORM_TITLE = "注册提示";

        private System.ComponentModel.IContainer components = null;

        private PelveRex.userControl.LoginPanel parent_ = null;
        private LoginBusiness.CLoginHelper helper_ = null;

        private System.Windows.Forms.Label lblThree;
        private System.Windows.Forms.PictureBox picTip;
        private System.Windows.Forms.Label lblOne;
        private System.Windows.Forms.Label lblTwo;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton cancelBtn;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton registBtn;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistTipForm));
            this.lblThree = new System.Windows.Forms.Label();
            this.picTip = new System.Windows.Forms.PictureBox();
            this.lblOne = new System.Windows.Forms.Label();
            this.lblTwo = new System.Windows.Forms.Label();
            this.cancelBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.registBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            ((System.ComponentModel.ISupportInitialize)(this.picTip)).BeginInit();
            this.SuspendLayout();
            // 
            // lblThree
            // 
            this.lblThree.AutoSize = true;
            this.lblThree.BackColor = System.Drawing.Color.Transparent;
            this.lblThree.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblThree.Location = new System.Drawing.Point(99, 69);
            this.lblThree.Name = "lblThree";
            this.lblThree.Size = new System.Drawing.Size(293, 12);
            this.lblThree.TabIndex = 5;
            this.lblThree.Text = "步，即可注册成为瑞聊会员，轻松体验跨网畅聊乐趣！";
            // 
            // picTip
            // 
            this.picTip.BackColor = System.Drawing.Color.Transparent;
            this.picTip.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picTip.BackgroundImage")));
            this.picTip.Location = new System.Drawing.Point(30, 60);
            this.picTip.Name = "picTip";
            this.picTip.Size = new System.Drawing.Size(28, 28);
            this.picTip.TabIndex = 3;
            this.picTip.TabStop = false;
            // 
            // lblOne
            // 
            this.lblOne.AutoSize = true;
            this.lblOne.BackColor = System.Drawing.Color.Transparent;
            this.lblOne.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOne.Location = new System.Drawing.Point(61, 69);
            this.lblOne.Name = "lblOne";
            this.lblOne.Size = new System.Drawing.Size(29, 12);
            this.lblOne.TabIndex = 5;
            this.lblOne.Text = "只需";
            // 
            // lblTwo
            // 
            this.lblTwo.AutoSize = true;
            this.lblTwo.BackColor = System.Drawing.Color.Transparent;
            this.lblTwo.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTwo.ForeColor = System.Drawing.Color.Red;
            this.lblTwo.Location = new System.Drawing.Point(87, 69);
            this.lblTwo.Name = "lblTwo";
            this.lblTwo.Size = new System.Drawing.Size(11, 12);
            this.lblTwo.TabIndex = 5;
            this.lblTwo.Text = "3";
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("cancelBtn.BackImg")));
            this.cancelBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cancelBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelBtn.Location = new System.Drawing.Point(223, 115);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 6;
            this.cancelBtn.Text = "以后再说";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // registBtn
            // 
            this.registBtn.BackColor = System.Drawing.Color.Transparent;
            this.registBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("registBtn.BackImg")));
            this.registBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.registBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.registBtn.Location = new System.Drawing.Point(110, 115);
            this.registBtn.Name = "registBtn";
            this.registBtn.Size = new System.Drawing.Size(75, 23);
            this.registBtn.TabIndex = 7;
            this.registBtn.Text = "免费注册";
            this.registBtn.UseVisualStyleBackColor = false;
            this.registBtn.Click += new System.EventHandler(this.registBtn_Click);
            // 
            // RegistTipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.ClientSize = new System.Drawing.Size(400, 162);
            this.Controls.Add(this.registBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.lblTwo);
            this.Controls.Add(this.lblOne);
            this.Controls.Add(this.lblThree);
            this.Controls.Add(this.picTip);
            this.FormSystemBtnSet = MelsaRia.VallaZaForm.VallaZaBaseForm.FormSystemBtn.only_X;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsResize = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegistTipForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "注册提示";
            this.Load += new System.EventHandler(this.RegistTipForm_Load);
            this.Controls.SetChildIndex(this.picTip, 0);
            this.Controls.SetChildIndex(this.lblThree, 0);
            this.Controls.SetChildIndex(this.lblOne, 0);
            this.Controls.SetChildIndex(this.lblTwo, 0);
            this.Controls.SetChildIndex(this.cancelBtn, 0);
            this.Controls.SetChildIndex(this.registBtn, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picTip)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();



        }

        public RegistTipForm(userControl.LoginPanel parent)
        {
            this.InitializeComponent();
            this.parent_ = parent;
            this.helper_ = parent.GetLoginHelper();

            // Runs after InitializeComponent, so the shared theme replaces the designer's grey
            // background.
            this.BackColor = Common_s.formBackColor;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
        }

        private void RegistTipForm_Load(object sender, EventArgs e)
        {
            this.CenterToParent();
            this.Text = TEXT_FORM_TITLE;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.Close();
            this.parent_.SetFormStep(string.Empty);
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            //修改操作类型
            this.parent_.ParForm.SetNoPasswordEnter(); //退出“有输入密码”模式
            this.parent_.Offcheck_ = true;
            this.Close();
        }

        private void registBtn_Click(object sender, EventArgs e)
        {
            this.Close();
            // The registration form is built from the panel's PacketToChatServerObj result and is
            // then handed the panel itself.
            RegistForm registForm = new RegistForm(this.parent_.PacketToChatServerObj());
            registForm.SetParent(this.parent_);
            registForm.Show();
        }

    }
}
