/*
 * The wrong-password tip: it shows a message and an underlined link label. It keeps the login panel
 * given to its constructor so the link can open password change for that same panel after the tip
 * has closed.
 */
using System.Windows.Forms;
using MelsaRia.VallaZaForm;
using PelveRex.userControl;
using LoginBusiness;
using System;

namespace PelveRex
{
    public partial class PasswordForgetTipForm : VallaZaBaseForm
    {
        /// <summary>
        /// Shared by the layout and by Load, so both set the same caption.
        /// </summary>
        private const string TEXT_FORM_TITLE = "提示";
        private LoginPanel parent_ = null;
        private CLoginHelper helper_ = null;

        /// <summary>
        /// The parent must not be null, since its login helper is read here at once.
        /// </summary>
        public PasswordForgetTipForm(LoginPanel parent)
        {
            InitializeComponent();
            parent_ = parent;
            helper_ = parent.GetLoginHelper();
            this.BackColor = Common_s.formBackColor;
        }

        #region 事件处理方法

        /// <summary>
        /// Runs after the layout is built, so the close-box-only setting here replaces the
        /// min-and-close setting made there. TopMost keeps the tip above the login window.
        /// </summary>
        private void PasswordForgetTip_Load(object sender, System.EventArgs e)
        {
            this.Text = TEXT_FORM_TITLE;

            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.Closebox;
            SetUnableMaxForm();
            this.BackColor = Common_s.formBackColor;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            this.TopMost = true;
        }

        /// <summary>
        /// The tip is closed and disposed before the password-change dialog opens modally. That
        /// dialog only needs the parent_ reference, which was copied out beforehand.
        /// </summary>
        private void lblPassword_Click(object sender, EventArgs e)
        {
            this.Close();
            this.Dispose();

            PwdChangeForm frm = new PwdChangeForm(parent_);
            frm.ShowDialog();
        }

        private void cancelBtn_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only closes; no result is set for the caller.
        /// </summary>
        private void confirmBtn_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// Red plus a hand cursor make the label read as a link while the pointer is over it.
        /// </summary>
        private void lblPassword_MouseMove(object sender, MouseEventArgs e)
        {
            lblPassword.ForeColor = System.Drawing.Color.Red;
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Restores the DarkRed colour that the layout gives the label at start.
        /// </summary>
        private void lblPassword_MouseLeave(object sender, EventArgs e)
        {
            lblPassword.ForeColor = System.Drawing.Color.DarkRed;
            this.Cursor = Cursors.Arrow;
        }
    }

    partial class PasswordForgetTipForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only when disposing is true, before the base form is
            // disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordForgetTipForm));
            this.lblThree = new System.Windows.Forms.Label();
            this.picTip = new System.Windows.Forms.PictureBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.confirmBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            ((System.ComponentModel.ISupportInitialize)(this.picTip)).BeginInit();
            this.SuspendLayout();
            // 
            // lblThree
            // 
            this.lblThree.AutoSize = true;
            this.lblThree.BackColor = System.Drawing.Color.Transparent;
            this.lblThree.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblThree.Location = new System.Drawing.Point(75, 55);
            this.lblThree.Name = "lblThree";
            this.lblThree.Size = new System.Drawing.Size(224, 17);
            this.lblThree.TabIndex = 39;
            this.lblThree.Text = "对不起，您输入的密码有误，请重新输入";
            // 
            // picTip
            // 
            this.picTip.BackColor = System.Drawing.Color.Transparent;
            this.picTip.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picTip.BackgroundImage")));
            this.picTip.Location = new System.Drawing.Point(30, 60);
            this.picTip.Name = "picTip";
            this.picTip.Size = new System.Drawing.Size(28, 28);
            this.picTip.TabIndex = 38;
            this.picTip.TabStop = false;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.BackColor = System.Drawing.Color.Transparent;
            this.lblPassword.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPassword.ForeColor = System.Drawing.Color.DarkRed;
            this.lblPassword.Location = new System.Drawing.Point(75, 81);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(116, 17);
            this.lblPassword.TabIndex = 39;
            this.lblPassword.Text = "忘记密码？请点这里";
            this.lblPassword.Click += new System.EventHandler(this.lblPassword_Click);
            this.lblPassword.MouseLeave += new System.EventHandler(this.lblPassword_MouseLeave);
            this.lblPassword.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblPassword_MouseMove);
            // 
            // confirmBtn
            // 
            this.confirmBtn.BackColor = System.Drawing.Color.Transparent;
            this.confirmBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("confirmBtn.BackImg")));
            this.confirmBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.confirmBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.confirmBtn.Location = new System.Drawing.Point(159, 123);
            this.confirmBtn.Name = "confirmBtn";
            this.confirmBtn.Size = new System.Drawing.Size(75, 23);
            this.confirmBtn.TabIndex = 43;
            this.confirmBtn.Text = "确定";
            this.confirmBtn.UseVisualStyleBackColor = false;
            this.confirmBtn.Click += new System.EventHandler(this.confirmBtn_Click);
            // 
            // PasswordForgetTipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.ClientSize = new System.Drawing.Size(400, 180);
            this.Controls.Add(this.confirmBtn);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblThree);
            this.Controls.Add(this.picTip);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormSystemBtnSet = MelsaRia.VallaZaForm.VallaZaBaseForm.FormSystemBtn.MinCloseBoth;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsResize = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "PasswordForgetTipForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = TEXT_FORM_TITLE;
            this.Load += new System.EventHandler(this.PasswordForgetTip_Load);
            this.Controls.SetChildIndex(this.picTip, 0);
            this.Controls.SetChildIndex(this.lblThree, 0);
            this.Controls.SetChildIndex(this.lblPassword, 0);
            this.Controls.SetChildIndex(this.confirmBtn, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picTip)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblThree;
        private System.Windows.Forms.PictureBox picTip;
        private System.Windows.Forms.Label lblPassword;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton confirmBtn;
    }
}
