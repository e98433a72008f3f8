namespace PelveRex
{
    partial class MergeContactForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel selectPanel;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox checkBox1;
        private System.Windows.Forms.Label label1;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton confirmBtn;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton cancelBtn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbTip;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MergeContactForm));
            this.selectPanel = new System.Windows.Forms.Panel();
            this.lbTip = new System.Windows.Forms.Label();
            this.checkBox1 = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.confirmBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.cancelBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.label2 = new System.Windows.Forms.Label();
            this.selectPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectPanel
            // 
            this.selectPanel.AutoScroll = true;
            this.selectPanel.BackColor = System.Drawing.Color.White;
            this.selectPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.selectPanel.Controls.Add(this.lbTip);
            this.selectPanel.Controls.Add(this.checkBox1);
            this.selectPanel.Location = new System.Drawing.Point(25, 96);
            this.selectPanel.Name = "selectPanel";
            this.selectPanel.Size = new System.Drawing.Size(344, 287);
            this.selectPanel.TabIndex = 3;
            this.selectPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseClick);
            // 
            // lbTip
            // 
            this.lbTip.AutoSize = true;
            this.lbTip.ForeColor = System.Drawing.Color.Red;
            this.lbTip.Location = new System.Drawing.Point(81, 104);
            this.lbTip.Name = "lbTip";
            this.lbTip.Size = new System.Drawing.Size(173, 12);
            this.lbTip.TabIndex = 2;
            this.lbTip.Text = "没有重复的联系人，无需合并。";
            this.lbTip.Visible = false;
            // 
            // checkBox1
            // 
            this.checkBox1.BackColor = System.Drawing.Color.Transparent;
            this.checkBox1.Checked = false;
            this.checkBox1.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.Unchecked;
            this.checkBox1.Enabled_ = true;
            this.checkBox1.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.checkBox1.IsEllipsisCharacter = false;
            this.checkBox1.Location = new System.Drawing.Point(16, 13);
            this.checkBox1.MinimumSize = new System.Drawing.Size(15, 15);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(95, 20);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Texts = "全选";
            this.checkBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox1_MouseClick);
            this.checkBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.checkBox1_MouseClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.label1.Location = new System.Drawing.Point(25, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(341, 12);
            this.label1.TabIndex = 22;
            this.label1.Text = "以下是为您搜索到的重复的联系人，请勾选您需要合并的联系人";
            // 
            // confirmBtn
            // 
            this.confirmBtn.BackColor = System.Drawing.Color.Transparent;
            this.confirmBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("confirmBtn.BackImg")));
            this.confirmBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.confirmBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.confirmBtn.Location = new System.Drawing.Point(100, 400);
            this.confirmBtn.Name = "confirmBtn";
            this.confirmBtn.Size = new System.Drawing.Size(75, 23);
            this.confirmBtn.TabIndex = 23;
            this.confirmBtn.Text = "确认";
            this.confirmBtn.UseVisualStyleBackColor = false;
            this.confirmBtn.Click += new System.EventHandler(this.confirmBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("cancelBtn.BackImg")));
            this.cancelBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cancelBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelBtn.Location = new System.Drawing.Point(219, 400);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 24;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.label2.Location = new System.Drawing.Point(25, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 25;
            this.label2.Text = "复选框。";
            // 
            // MergeContactForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 439);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.confirmBtn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.selectPanel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormSystemBtnSet = FormSystemBtn.MINISIZE_CLOSE;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.Name = "MergeContactForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "合并联系人";
            this.Load += new System.EventHandler(this.MergeContactForm_Load);
            this.Controls.SetChildIndex(this.selectPanel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.confirmBtn, 0);
            this.Controls.SetChildIndex(this.cancelBtn, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.selectPanel.ResumeLayout(false);
            this.selectPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
