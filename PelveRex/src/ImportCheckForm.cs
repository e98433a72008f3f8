/*
 * Asks, during a vCard import, what to do with a card whose name is already in the phone book.
 * getResult gives the answer once the dialog has closed: 1 skip this card, 2 skip it and every
 * later duplicate, 3 import it anyway, 4 import it and every later duplicate (the check box "apply
 * to all later duplicates" turns 1 into 2 and 3 into 4), -1 stop the import. Closing the window
 * any other way leaves 0, which the import treats as its previous choice.
 */
using System;
using System.Windows.Forms;
using MelsaRia.RealComForm;

namespace PelveRex
{
    public class ImportCheckForm : RealComBaseForm
    {
        private int result = 0;

        private Label lbTip;
        private CheckBox cbForAll;
        private MelsaRia.RealComControl.RealComButton.RealComButton importBtn;
        private MelsaRia.RealComControl.RealComButton.RealComButton skipBtn;
        private MelsaRia.RealComControl.RealComButton.RealComButton stopBtn;

        public ImportCheckForm(string name)
        {
            InitializeComponent();
            this.IsResize = false;
            this.FormSystemBtnSet = RealComBaseForm.FormSystemBtn.OnlyClose;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            this.lbTip.Text = "联系人“" + name + "”已经存在，是否仍然导入？";
        }

        public int getResult()
        {
            return result;
        }

        private void InitializeComponent()
        {
            this.lbTip = new System.Windows.Forms.Label();
            this.cbForAll = new System.Windows.Forms.CheckBox();
            this.importBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.skipBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.stopBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.SuspendLayout();
            // 
            // lbTip
            // 
            this.lbTip.BackColor = System.Drawing.Color.Transparent;
            this.lbTip.Location = new System.Drawing.Point(24, 50);
            this.lbTip.Name = "lbTip";
            this.lbTip.Size = new System.Drawing.Size(300, 36);
            this.lbTip.TabIndex = 0;
            // 
            // cbForAll
            // 
            this.cbForAll.AutoSize = true;
            this.cbForAll.BackColor = System.Drawing.Color.Transparent;
            this.cbForAll.Location = new System.Drawing.Point(24, 96);
            this.cbForAll.Name = "cbForAll";
            this.cbForAll.Size = new System.Drawing.Size(192, 16);
            this.cbForAll.TabIndex = 1;
            this.cbForAll.Text = "以后的重名联系人都这样处理";
            this.cbForAll.UseVisualStyleBackColor = false;
            // 
            // importBtn
            // 
            this.importBtn.BackColor = System.Drawing.Color.Transparent;
            this.importBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.importBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.importBtn.Location = new System.Drawing.Point(70, 130);
            this.importBtn.Name = "importBtn";
            this.importBtn.Size = new System.Drawing.Size(75, 23);
            this.importBtn.TabIndex = 2;
            this.importBtn.Text = "导入";
            this.importBtn.UseVisualStyleBackColor = false;
            this.importBtn.Click += new System.EventHandler(this.importBtn_Click);
            // 
            // skipBtn
            // 
            this.skipBtn.BackColor = System.Drawing.Color.Transparent;
            this.skipBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.skipBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.skipBtn.Location = new System.Drawing.Point(155, 130);
            this.skipBtn.Name = "skipBtn";
            this.skipBtn.Size = new System.Drawing.Size(75, 23);
            this.skipBtn.TabIndex = 3;
            this.skipBtn.Text = "不导入";
            this.skipBtn.UseVisualStyleBackColor = false;
            this.skipBtn.Click += new System.EventHandler(this.skipBtn_Click);
            // 
            // stopBtn
            // 
            this.stopBtn.BackColor = System.Drawing.Color.Transparent;
            this.stopBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.stopBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.stopBtn.Location = new System.Drawing.Point(240, 130);
            this.stopBtn.Name = "stopBtn";
            this.stopBtn.Size = new System.Drawing.Size(75, 23);
            this.stopBtn.TabIndex = 4;
            this.stopBtn.Text = "停止导入";
            this.stopBtn.UseVisualStyleBackColor = false;
            this.stopBtn.Click += new System.EventHandler(this.stopBtn_Click);
            // 
            // ImportCheckForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 170);
            this.Controls.Add(this.lbTip);
            this.Controls.Add(this.cbForAll);
            this.Controls.Add(this.importBtn);
            this.Controls.Add(this.skipBtn);
            this.Controls.Add(this.stopBtn);
            this.Name = "ImportCheckForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "导入联系人";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void importBtn_Click(object sender, EventArgs e)
        {
            result = cbForAll.Checked ? 4 : 3;
            this.Close();
        }

        private void skipBtn_Click(object sender, EventArgs e)
        {
            result = cbForAll.Checked ? 2 : 1;
            this.Close();
        }

        private void stopBtn_Click(object sender, EventArgs e)
        {
            result = -1;
            this.Close();
        }
    }
}
