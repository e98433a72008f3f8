/*
 * Shows a fixed-size dialog with the user's name, gender, mood text and avatar. The caller
 * constructs it and then calls Init to fill the fields from current values. The constructor sets
 * up the skinned base form: no resizing, no maximize, centred on screen. It also passes the client
 * panel and the form to Common_s.SetControlDrag and loads the two gender choices. Both buttons
 * ignore everything but left clicks; Cancel closes the form. The panel's Paint handler draws the
 * grey backgrounds behind the avatar column and the button strip.
 */
using System.Drawing;
using System.Windows.Forms;


using MelsaRia;
using MelsaRia.RealComForm;

using PelveRex.userControl;
namespace PelveRex
{
    /// <summary>
    /// 修改我的资料界面
    /// </summary>
    public class ModifyMyInfoFormNew : RealComBaseForm
    {
        /// <summary>
        /// Holds every visible control, and its Paint handler draws the backgrounds.
        /// </summary>
        private CloudRealPanel plClient;
        private PictureBox pbHead;
        private MelsaRia.RealComControl.RealComButton.RealComButton btnModifyHead;
        private Label label1;
        private Label label2;
        private Label label3;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox tbNickName;
        private MelsaRia.RealComControl.RealComComboBox.RealComComboBox cbSex;
        private MelsaRia.RealComControl.RealComButton.RealComButton btnCancel;
        private MelsaRia.RealComControl.RealComButton.RealComButton btnConfirm;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox tbMood;

        #region 构造
        /// <summary>
        /// 修改我的资料界面
        /// </summary>
        public ModifyMyInfoFormNew()
        {
            InitializeComponent(); ;
            IsResize = false;
            FormSystemBtnSet = FormSystemBtn.CustomSetting;
            SetUnableMaxForm();
            SetCenterScreen();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            FormTitleForeClr=Common_s.FormTitleForeColor;
            Common_s.SetControlDrag(plClient, this);
            // Index 0 is "男" and index 1 is "女"; Init depends on this order when it maps the sex
            // byte to a selection.
            string[] list = new string[] { "男", "女" };
            this.cbSex.Items = list;
            // Starts with the first entry selected, so the combo shows a value even if Init is
            // never called.
            this.cbSex.SelectIndex = 0;
        }

        /// <summary>
        /// 初始化界面控件显示
        /// </summary>
        public void Init(string name, byte sex, string mood, Image headImg)
        {
            this.tbNickName.text = name;
            // Only a value of 1 selects the second entry; any other byte, such as 0 or 2, falls
            // through to index 0.
            if (sex == 1)
            {
                this.cbSex.SelectIndex = 1;
            }
            else
            {
                this.cbSex.SelectIndex = 0;
            }

            this.tbMood.text = mood;
            // A null image leaves the avatar that InitializeComponent loaded from resources, so
            // the default picture stays in place.
            if (null != headImg)
            {
                this.pbHead.Image = headImg;
            }
        }
        #endregion

        #region  事件处理
        /// <summary>
        /// 取消按钮事件
        /// </summary>
        private void btnCancel_MouseClick(object sender, MouseEventArgs e)
        {
            // Right and middle clicks return here, so only a left click closes the dialog.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            this.Close();
        }

        /// <summary>
        /// 确定按钮事件
        /// </summary>
        private void btnConfirm_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
           
        }

        /// <summary>
        /// 容器绘画事件
        /// </summary>
        private void plClient_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Fills x 0–134 and y 0–243 in light grey behind the avatar column, then draws a
            // divider at y 241. The remainder, from y 243 to the bottom, gets a slightly lighter
            // grey. At the designer height of 282 that footer is 39 px tall, and it holds the
            // buttons placed at y 251.
            using (SolidBrush topBrush = new SolidBrush(Color.FromArgb(242, 242, 242)))
            {
                g.FillRectangle(topBrush, new Rectangle(0, 0, 134, 243));
            }
            using (Pen linePen = new Pen(Color.FromArgb(221, 221, 221)))
            {
                g.DrawLine(linePen, new Point(0, 241), new Point(this.plClient.Width, 241));
            }
            using (SolidBrush bottomBrush = new SolidBrush(Color.FromArgb(245, 245, 245)))
            {
                g.FillRectangle(bottomBrush, new Rectangle(0, 243, this.plClient.Width, this.plClient.Height - 243));
            }
        }
        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyMyInfoFormNew));
            this.plClient = new CloudRealPanel();
            this.tbMood = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.btnConfirm = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.btnCancel = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.cbSex = new MelsaRia.RealComControl.RealComComboBox.RealComComboBox();
            this.tbNickName = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnModifyHead = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.pbHead = new System.Windows.Forms.PictureBox();
            this.plClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHead)).BeginInit();
            this.SuspendLayout();
            // 
            // plClient
            // 
            this.plClient.BackColor = System.Drawing.Color.Transparent;
            this.plClient.Controls.Add(this.tbMood);
            this.plClient.Controls.Add(this.btnConfirm);
            this.plClient.Controls.Add(this.btnCancel);
            this.plClient.Controls.Add(this.cbSex);
            this.plClient.Controls.Add(this.tbNickName);
            this.plClient.Controls.Add(this.label3);
            this.plClient.Controls.Add(this.label2);
            this.plClient.Controls.Add(this.label1);
            this.plClient.Controls.Add(this.btnModifyHead);
            this.plClient.Controls.Add(this.pbHead);
            this.plClient.Location = new System.Drawing.Point(2, 31);
            this.plClient.Name = "plClient";
            this.plClient.Size = new System.Drawing.Size(496, 282);
            this.plClient.TabIndex = 4;
            this.plClient.Paint += new System.Windows.Forms.PaintEventHandler(this.plClient_Paint);
            // 
            // tbMood
            // 
            this.tbMood.BackColor = System.Drawing.Color.White;
            this.tbMood.font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.tbMood.Ico = null;
            this.tbMood.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.tbMood.IfForbiddenSysKeys = false;
            this.tbMood.IfNumOnly = false;
            this.tbMood.Isico = false;
            this.tbMood.IsPass = false;
            this.tbMood.lines = new string[0];
            this.tbMood.Location = new System.Drawing.Point(163, 116);
            this.tbMood.MaxLength = 32767;
            this.tbMood.Multiline = true;
            this.tbMood.Name = "tbMood";
            this.tbMood.PassChar = '\0';
            this.tbMood.ReadOnly = false;
            this.tbMood.Size = new System.Drawing.Size(297, 92);
            this.tbMood.TabIndex = 9;
            this.tbMood.text = "";
            this.tbMood.TextBoxKeyEventEx = null;
            this.tbMood.TextBoxKeyUp = null;
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = System.Drawing.Color.Transparent;
            this.btnConfirm.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnConfirm.BackImg")));
            this.btnConfirm.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnConfirm.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnConfirm.Location = new System.Drawing.Point(286, 251);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 8;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = false;
            this.btnConfirm.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnConfirm_MouseClick);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnCancel.BackImg")));
            this.btnCancel.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Location = new System.Drawing.Point(385, 251);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnCancel_MouseClick);
            // 
            // cbSex
            // 
            this.cbSex.BackColor = System.Drawing.Color.White;
            this.cbSex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSex.Items = null;
            this.cbSex.Location = new System.Drawing.Point(242, 60);
            this.cbSex.Name = "cbSex";
            this.cbSex.SelectIndex = 0;
            this.cbSex.SelectItem = null;
            this.cbSex.SelectText = null;
            this.cbSex.Size = new System.Drawing.Size(160, 22);
            this.cbSex.TabIndex = 6;
            this.cbSex.Texts = null;
            // 
            // tbNickName
            // 
            this.tbNickName.BackColor = System.Drawing.Color.White;
            this.tbNickName.font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.tbNickName.Ico = null;
            this.tbNickName.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.tbNickName.IfForbiddenSysKeys = false;
            this.tbNickName.IfNumOnly = false;
            this.tbNickName.Isico = false;
            this.tbNickName.IsPass = false;
            this.tbNickName.lines = new string[0];
            this.tbNickName.Location = new System.Drawing.Point(242, 27);
            this.tbNickName.MaxLength = 10;
            this.tbNickName.Multiline = true;
            this.tbNickName.Name = "tbNickName";
            this.tbNickName.PassChar = '\0';
            this.tbNickName.ReadOnly = false;
            this.tbNickName.Size = new System.Drawing.Size(160, 23);
            this.tbNickName.TabIndex = 5;
            this.tbNickName.text = "";
            this.tbNickName.TextBoxKeyEventEx = null;
            this.tbNickName.TextBoxKeyUp = null;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(161, 95);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "心情短语：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(161, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "性    别：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(161, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "姓    名：";
            // 
            // btnModifyHead
            // 
            this.btnModifyHead.BackColor = System.Drawing.Color.Transparent;
            this.btnModifyHead.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnModifyHead.BackImg")));
            this.btnModifyHead.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnModifyHead.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnModifyHead.Location = new System.Drawing.Point(31, 123);
            this.btnModifyHead.Name = "btnModifyHead";
            this.btnModifyHead.Size = new System.Drawing.Size(75, 23);
            this.btnModifyHead.TabIndex = 1;
            this.btnModifyHead.Text = "修改头像";
            this.btnModifyHead.UseVisualStyleBackColor = false;
            // 
            // pbHead
            // 
            this.pbHead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbHead.Image = (System.Drawing.Image)resources.GetObject("pbHead.Image");
            this.pbHead.Location = new System.Drawing.Point(22, 25);
            this.pbHead.Name = "pbHead";
            this.pbHead.Size = new System.Drawing.Size(90, 90);
            this.pbHead.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbHead.TabIndex = 0;
            this.pbHead.TabStop = false;
            // 
            // ModifyMyInfoFormNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 315);
            this.Controls.Add(this.plClient);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ModifyMyInfoFormNew";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "我的资料";
            this.Controls.SetChildIndex(this.plClient, 0);
            this.plClient.ResumeLayout(false);
            this.plClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHead)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion 
    }
}
