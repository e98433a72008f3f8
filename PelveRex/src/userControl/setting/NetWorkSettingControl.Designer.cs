namespace PelveRex.userControl.setting
{
    partial class NetWorkSettingControl
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetWorkSettingControl));
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.palSepOne = new System.Windows.Forms.Panel();
            this.lblDns = new System.Windows.Forms.Label();
            this.lblPwd = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.typeComboBox = new MelsaRia.RealComControl.RealComComboBox.RealComComboBox();
            this.txtPort = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.txtAddress = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.txtPwd = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.txtUser = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.txtDns = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.confirmTestBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
            this.panel3.Location = new System.Drawing.Point(19, 310);
            this.panel3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(335, 1);
            this.panel3.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Location = new System.Drawing.Point(19, 182);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(337, 1);
            this.panel1.TabIndex = 0;
            // 
            // palSepOne
            // 
            this.palSepOne.BackColor = System.Drawing.Color.Transparent;
            this.palSepOne.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("palSepOne.BackgroundImage")));
            this.palSepOne.Location = new System.Drawing.Point(19, 100);
            this.palSepOne.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.palSepOne.Name = "palSepOne";
            this.palSepOne.Size = new System.Drawing.Size(338, 1);
            this.palSepOne.TabIndex = 23;
            // 
            // lblDns
            // 
            this.lblDns.AutoSize = true;
            this.lblDns.BackColor = System.Drawing.Color.Transparent;
            this.lblDns.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblDns.Location = new System.Drawing.Point(212, 49);
            this.lblDns.Name = "lblDns";
            this.lblDns.Size = new System.Drawing.Size(29, 12);
            this.lblDns.TabIndex = 2;
            this.lblDns.Text = "域：";
            this.lblDns.Visible = false;
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.BackColor = System.Drawing.Color.Transparent;
            this.lblPwd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPwd.Location = new System.Drawing.Point(211, 128);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(41, 12);
            this.lblPwd.TabIndex = 4;
            this.lblPwd.Text = "密码：";
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.BackColor = System.Drawing.Color.Transparent;
            this.lblUser.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblUser.Location = new System.Drawing.Point(42, 128);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(53, 12);
            this.lblUser.TabIndex = 3;
            this.lblUser.Text = "用户名：";
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.BackColor = System.Drawing.Color.Transparent;
            this.lblPort.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPort.Location = new System.Drawing.Point(211, 210);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(41, 12);
            this.lblPort.TabIndex = 6;
            this.lblPort.Text = "端口：";
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.BackColor = System.Drawing.Color.Transparent;
            this.lblAddress.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAddress.Location = new System.Drawing.Point(42, 210);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(41, 12);
            this.lblAddress.TabIndex = 5;
            this.lblAddress.Text = "地址：";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.BackColor = System.Drawing.Color.Transparent;
            this.lblType.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblType.Location = new System.Drawing.Point(43, 49);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(41, 12);
            this.lblType.TabIndex = 1;
            this.lblType.Text = "类型：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(4, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 12);
            this.label1.TabIndex = 24;
            this.label1.Text = "网络设置(敬请期待)";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Location = new System.Drawing.Point(134, 24);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(223, 1);
            this.panel2.TabIndex = 25;
            // 
            // typeComboBox
            // 
            this.typeComboBox.BackColor = System.Drawing.Color.White;
            this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeComboBox.Items = null;
            this.typeComboBox.Location = new System.Drawing.Point(45, 64);
            this.typeComboBox.Name = "typeComboBox";
            this.typeComboBox.SelectIndex = 0;
            this.typeComboBox.SelectItem = null;
            this.typeComboBox.SelectText = null;
            this.typeComboBox.Size = new System.Drawing.Size(118, 22);
            this.typeComboBox.TabIndex = 32;
            this.typeComboBox.Texts = null;
            this.typeComboBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.typeComboBox_MouseClick);
            // 
            // txtPort
            // 
            this.txtPort.BackColor = System.Drawing.Color.White;
            this.txtPort.font = new System.Drawing.Font("微软雅黑", 9F);
            this.txtPort.Ico = null;
            this.txtPort.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.txtPort.IfForbiddenSysKeys = false;
            this.txtPort.IfNumOnly = false;
            this.txtPort.Isico = false;
            this.txtPort.IsPass = false;
            this.txtPort.lines = new string[0];
            this.txtPort.Location = new System.Drawing.Point(216, 232);
            this.txtPort.MaxLength = 32767;
            this.txtPort.Multiline = false;
            this.txtPort.Name = "txtPort";
            this.txtPort.PassChar = '\0';
            this.txtPort.ReadOnly = false;
            this.txtPort.Size = new System.Drawing.Size(119, 22);
            this.txtPort.TabIndex = 31;
            this.txtPort.text = "";
            this.txtPort.TextBoxKeyEventEx = null;
            this.txtPort.TextBoxKeyUp = null;
            // 
            // txtAddress
            // 
            this.txtAddress.BackColor = System.Drawing.Color.White;
            this.txtAddress.font = new System.Drawing.Font("微软雅黑", 9F);
            this.txtAddress.Ico = null;
            this.txtAddress.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.txtAddress.IfForbiddenSysKeys = false;
            this.txtAddress.IfNumOnly = false;
            this.txtAddress.Isico = false;
            this.txtAddress.IsPass = false;
            this.txtAddress.lines = new string[0];
            this.txtAddress.Location = new System.Drawing.Point(44, 232);
            this.txtAddress.MaxLength = 32767;
            this.txtAddress.Multiline = false;
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.PassChar = '\0';
            this.txtAddress.ReadOnly = false;
            this.txtAddress.Size = new System.Drawing.Size(119, 22);
            this.txtAddress.TabIndex = 30;
            this.txtAddress.text = "";
            this.txtAddress.TextBoxKeyEventEx = null;
            this.txtAddress.TextBoxKeyUp = null;
            // 
            // txtPwd
            // 
            this.txtPwd.BackColor = System.Drawing.Color.White;
            this.txtPwd.Enabled = false;
            this.txtPwd.font = new System.Drawing.Font("微软雅黑", 9F);
            this.txtPwd.Ico = null;
            this.txtPwd.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.txtPwd.IfForbiddenSysKeys = true;
            this.txtPwd.IfNumOnly = false;
            this.txtPwd.Isico = false;
            this.txtPwd.IsPass = true;
            this.txtPwd.lines = new string[0];
            this.txtPwd.Location = new System.Drawing.Point(216, 147);
            this.txtPwd.MaxLength = 32767;
            this.txtPwd.Multiline = false;
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PassChar = '*';
            this.txtPwd.ReadOnly = false;
            this.txtPwd.Size = new System.Drawing.Size(119, 22);
            this.txtPwd.TabIndex = 29;
            this.txtPwd.text = "";
            this.txtPwd.TextBoxKeyEventEx = null;
            this.txtPwd.TextBoxKeyUp = null;
            // 
            // txtUser
            // 
            this.txtUser.BackColor = System.Drawing.Color.White;
            this.txtUser.Enabled = false;
            this.txtUser.font = new System.Drawing.Font("微软雅黑", 9F);
            this.txtUser.Ico = null;
            this.txtUser.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.txtUser.IfForbiddenSysKeys = false;
            this.txtUser.IfNumOnly = false;
            this.txtUser.Isico = false;
            this.txtUser.IsPass = false;
            this.txtUser.lines = new string[0];
            this.txtUser.Location = new System.Drawing.Point(45, 147);
            this.txtUser.MaxLength = 32767;
            this.txtUser.Multiline = false;
            this.txtUser.Name = "txtUser";
            this.txtUser.PassChar = '\0';
            this.txtUser.ReadOnly = false;
            this.txtUser.Size = new System.Drawing.Size(118, 22);
            this.txtUser.TabIndex = 28;
            this.txtUser.text = "";
            this.txtUser.TextBoxKeyEventEx = null;
            this.txtUser.TextBoxKeyUp = null;
            // 
            // txtDns
            // 
            this.txtDns.BackColor = System.Drawing.Color.White;
            this.txtDns.font = new System.Drawing.Font("微软雅黑", 9F);
            this.txtDns.Ico = null;
            this.txtDns.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.txtDns.IfForbiddenSysKeys = false;
            this.txtDns.IfNumOnly = false;
            this.txtDns.Isico = false;
            this.txtDns.IsPass = false;
            this.txtDns.lines = new string[0];
            this.txtDns.Location = new System.Drawing.Point(216, 64);
            this.txtDns.MaxLength = 32767;
            this.txtDns.Multiline = true;
            this.txtDns.Name = "txtDns";
            this.txtDns.PassChar = '\0';
            this.txtDns.ReadOnly = false;
            this.txtDns.Size = new System.Drawing.Size(119, 24);
            this.txtDns.TabIndex = 27;
            this.txtDns.text = "";
            this.txtDns.TextBoxKeyEventEx = null;
            this.txtDns.TextBoxKeyUp = null;
            this.txtDns.Visible = false;
            // 
            // confirmTestBtn
            // 
            this.confirmTestBtn.BackColor = System.Drawing.Color.Transparent;
            this.confirmTestBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("confirmTestBtn.BackImg")));
            this.confirmTestBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.confirmTestBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.confirmTestBtn.Location = new System.Drawing.Point(260, 272);
            this.confirmTestBtn.Name = "confirmTestBtn";
            this.confirmTestBtn.Size = new System.Drawing.Size(75, 23);
            this.confirmTestBtn.TabIndex = 26;
            this.confirmTestBtn.Text = "提交测试";
            this.confirmTestBtn.UseVisualStyleBackColor = false;
            this.confirmTestBtn.Click += new System.EventHandler(this.confirmTestBtn_Click);
            // 
            // NetWorkSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.typeComboBox);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.txtPwd);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.txtDns);
            this.Controls.Add(this.confirmTestBtn);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.palSepOne);
            this.Controls.Add(this.lblDns);
            this.Controls.Add(this.lblPwd);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblType);
            this.Name = "NetWorkSettingControl";
            this.Size = new System.Drawing.Size(414, 400);
            this.Load += new System.EventHandler(this.NetWorkSettingControl_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NetWorkSettingControl_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel palSepOne;
        private System.Windows.Forms.Label lblDns;
        private System.Windows.Forms.Label lblPwd;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private MelsaRia.RealComControl.RealComButton.RealComButton confirmTestBtn;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox txtDns;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox txtUser;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox txtPwd;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox txtAddress;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox txtPort;
        private MelsaRia.RealComControl.RealComComboBox.RealComComboBox typeComboBox;
    }
}
