namespace PelveRex
{
    partial class ChoseUserForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChoseUserForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonok = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.button2 = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupComboBox = new MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.selectAllCheckBox = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.allConShowPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(224, 104);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(178, 353);
            this.panel1.TabIndex = 13;
            // 
            // buttonok
            // 
            this.buttonok.BackColor = System.Drawing.Color.Transparent;
            this.buttonok.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("buttonok.BackImg")));
            this.buttonok.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.buttonok.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonok.Location = new System.Drawing.Point(118, 472);
            this.buttonok.Name = "buttonok";
            this.buttonok.Size = new System.Drawing.Size(76, 23);
            this.buttonok.TabIndex = 15;
            this.buttonok.Text = "确定";
            this.buttonok.UseVisualStyleBackColor = false;
            this.buttonok.Click += new System.EventHandler(this.buttonok_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.Transparent;
            this.button2.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("button2.BackImg")));
            this.button2.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.button2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button2.Location = new System.Drawing.Point(224, 472);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 16;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(14, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 17;
            this.label1.Text = "分 组:";
            // 
            // groupComboBox
            // 
            this.groupComboBox.BackColor = System.Drawing.Color.White;
            this.groupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupComboBox.Items = null;
            this.groupComboBox.Location = new System.Drawing.Point(61, 43);
            this.groupComboBox.Name = "groupComboBox";
            this.groupComboBox.SelectIndex = 0;
            this.groupComboBox.SelectItem = null;
            this.groupComboBox.SelectText = null;
            this.groupComboBox.Size = new System.Drawing.Size(127, 22);
            this.groupComboBox.TabIndex = 18;
            this.groupComboBox.Texts = null;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(224, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 12);
            this.label2.TabIndex = 19;
            this.label2.Text = "已选择:";
            // 
            // selectAllCheckBox
            // 
            this.selectAllCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.selectAllCheckBox.Checked = false;
            this.selectAllCheckBox.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.Unchecked;
            this.selectAllCheckBox.Enabled_ = true;
            this.selectAllCheckBox.IsEllipsisCharacter = false;
            this.selectAllCheckBox.Location = new System.Drawing.Point(19, 76);
            this.selectAllCheckBox.MinimumSize = new System.Drawing.Size(15, 15);
            this.selectAllCheckBox.Name = "selectAllCheckBox";
            this.selectAllCheckBox.Size = new System.Drawing.Size(49, 20);
            this.selectAllCheckBox.TabIndex = 20;
            this.selectAllCheckBox.Texts = "全选";
            this.selectAllCheckBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.selectAllCheckBox_MouseClick);
            this.selectAllCheckBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.selectAllCheckBox_MouseDoubleClick);
            // 
            // allConShowPanel
            // 
            this.allConShowPanel.BackColor = System.Drawing.Color.White;
            this.allConShowPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.allConShowPanel.Location = new System.Drawing.Point(16, 104);
            this.allConShowPanel.Name = "allConShowPanel";
            this.allConShowPanel.Size = new System.Drawing.Size(178, 353);
            this.allConShowPanel.TabIndex = 21;
            // 
            // ChoseUserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 514);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.MinimumSize = new System.Drawing.Size(420, 500);
            this.Name = "ChoseUserForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "选择联系人";
            this.Load += new System.EventHandler(this.ChoseUserForm_Load);
            this.Click += new System.EventHandler(this.ChoseUserForm_Click);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton buttonok;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton button2;
        private System.Windows.Forms.Label label1;
        private MelsaRia.VallaZaControl.VallaZaComboBox.VallaZaComboBox groupComboBox;
        private System.Windows.Forms.Label label2;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox selectAllCheckBox;
        private System.Windows.Forms.Panel allConShowPanel;
    }
}
