namespace PelveRex
{
    partial class SendSMSForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendSMSForm));
            this.label1 = new System.Windows.Forms.Label();
            this.panelSMSBody = new PelveRex.userControl.CloudRealPanel();
            this.textBoxSMSBody = new System.Windows.Forms.TextBox();
            this.panel1 = new PelveRex.userControl.CloudRealPanel();
            this.textBoxSMSReceiver = new System.Windows.Forms.RichTextBox();
            this.plButtomControls = new PelveRex.userControl.CloudRealPanel();
            this.buttonSend = new MelsaRia.RealComControl.RealComButton_withDrop.RealComButton_withDrop();
            this.labelNotice = new System.Windows.Forms.Label();
            this.buttonChose = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.panelSMSBody.SuspendLayout();
            this.panel1.SuspendLayout();
            this.plButtomControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(10, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(191, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "发送给:(号码之间以英文分号间隔)";
            // 
            // panelSMSBody
            // 
            this.panelSMSBody.BackColor = System.Drawing.Color.Transparent;
            this.panelSMSBody.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSMSBody.BackgroundImage")));
            this.panelSMSBody.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelSMSBody.Controls.Add(this.textBoxSMSBody);
            this.panelSMSBody.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.panelSMSBody.Location = new System.Drawing.Point(10, 139);
            this.panelSMSBody.Name = "panelSMSBody";
            this.panelSMSBody.Size = new System.Drawing.Size(400, 100);
            this.panelSMSBody.TabIndex = 10;
            // 
            // textBoxSMSBody
            // 
            this.textBoxSMSBody.BackColor = System.Drawing.Color.White;
            this.textBoxSMSBody.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSMSBody.Location = new System.Drawing.Point(5, 5);
            this.textBoxSMSBody.MaxLength = 500;
            this.textBoxSMSBody.Multiline = true;
            this.textBoxSMSBody.Name = "textBoxSMSBody";
            this.textBoxSMSBody.Size = new System.Drawing.Size(390, 90);
            this.textBoxSMSBody.TabIndex = 2;
            this.textBoxSMSBody.TextChanged += new System.EventHandler(this.textBoxSMSBody_TextChanged);
            this.textBoxSMSBody.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSMSBody_KeyDown);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.textBoxSMSReceiver);
            this.panel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.panel1.Location = new System.Drawing.Point(10, 73);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(400, 60);
            this.panel1.TabIndex = 11;
            // 
            // textBoxSMSReceiver
            // 
            this.textBoxSMSReceiver.BackColor = System.Drawing.Color.White;
            this.textBoxSMSReceiver.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSMSReceiver.Location = new System.Drawing.Point(5, 5);
            this.textBoxSMSReceiver.Name = "textBoxSMSReceiver";
            this.textBoxSMSReceiver.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBoxSMSReceiver.Size = new System.Drawing.Size(390, 50);
            this.textBoxSMSReceiver.TabIndex = 1;
            this.textBoxSMSReceiver.Text = "";
            // 
            // plButtomControls
            // 
            this.plButtomControls.BackColor = System.Drawing.Color.Transparent;
            this.plButtomControls.Controls.Add(this.buttonSend);
            this.plButtomControls.Controls.Add(this.labelNotice);
            this.plButtomControls.Location = new System.Drawing.Point(10, 245);
            this.plButtomControls.Name = "plButtomControls";
            this.plButtomControls.Size = new System.Drawing.Size(398, 30);
            this.plButtomControls.TabIndex = 17;
            // 
            // buttonSend
            // 
            this.buttonSend.BackColor = System.Drawing.Color.Transparent;
            this.buttonSend.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("buttonSend.BackImg")));
            this.buttonSend.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.buttonSend.DropWidth = 20;
            this.buttonSend.EventHandleLeftClk = null;
            this.buttonSend.EventHandleRightClk = null;
            this.buttonSend.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonSend.Location = new System.Drawing.Point(308, 3);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(90, 23);
            this.buttonSend.TabIndex = 15;
            this.buttonSend.Text = "发送";
            this.buttonSend.UseVisualStyleBackColor = false;
            // 
            // labelNotice
            // 
            this.labelNotice.AutoSize = true;
            this.labelNotice.BackColor = System.Drawing.Color.Transparent;
            this.labelNotice.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelNotice.Location = new System.Drawing.Point(0, 9);
            this.labelNotice.Name = "labelNotice";
            this.labelNotice.Size = new System.Drawing.Size(143, 12);
            this.labelNotice.TabIndex = 4;
            this.labelNotice.Text = "已输入[0]字,共[0]条短信";
            // 
            // buttonChose
            // 
            this.buttonChose.BackColor = System.Drawing.Color.Transparent;
            this.buttonChose.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("buttonChose.BackImg")));
            this.buttonChose.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.buttonChose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonChose.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonChose.Location = new System.Drawing.Point(326, 42);
            this.buttonChose.Name = "buttonChose";
            this.buttonChose.Size = new System.Drawing.Size(82, 25);
            this.buttonChose.TabIndex = 0;
            this.buttonChose.Text = "选择联系人";
            this.buttonChose.UseVisualStyleBackColor = true;
            this.buttonChose.Click += new System.EventHandler(this.buttonChose_Click);
            // 
            // SendSMSForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.ClientSize = new System.Drawing.Size(420, 280);
            this.Controls.Add(this.buttonChose);
            this.Controls.Add(this.plButtomControls);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelSMSBody);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(420, 280);
            this.MinimumSize = new System.Drawing.Size(420, 280);
            this.Name = "SendSMSForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "发送短信";
            this.Load += new System.EventHandler(this.SendSMSForm_Load);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.panelSMSBody, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.plButtomControls, 0);
            this.Controls.SetChildIndex(this.buttonChose, 0);
            this.panelSMSBody.ResumeLayout(false);
            this.panelSMSBody.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.plButtomControls.ResumeLayout(false);
            this.plButtomControls.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private PelveRex.userControl.CloudRealPanel panelSMSBody;
        private System.Windows.Forms.TextBox textBoxSMSBody;
        private PelveRex.userControl.CloudRealPanel panel1;
        private PelveRex.userControl.CloudRealPanel plButtomControls;
        private System.Windows.Forms.Label labelNotice;
        private MelsaRia.RealComControl.RealComButton.RealComButton buttonChose;
        private System.Windows.Forms.RichTextBox textBoxSMSReceiver;
        private MelsaRia.RealComControl.RealComButton_withDrop.RealComButton_withDrop buttonSend;
    }
}
