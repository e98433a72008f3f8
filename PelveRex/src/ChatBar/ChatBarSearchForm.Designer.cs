namespace PelveRex.ChatBar
{
    partial class ChatBarSearchForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatBarSearchForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSearchByName = new System.Windows.Forms.PictureBox();
            this.btnSearchByID = new System.Windows.Forms.PictureBox();
            this.pnlSearchByID = new System.Windows.Forms.Panel();
            this.searchByIDButton = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.idTextBox = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlSearchByName = new System.Windows.Forms.Panel();
            this.searchByNameButton = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.tagsTb = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nameTb = new MelsaRia.RealComControl.RealComTextBox.RealComTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.resultShowListView = new MelsaRia.RealComControl.RealComListView.RealComListView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.prePageBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.nextPageBtn = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSearchByName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSearchByID)).BeginInit();
            this.pnlSearchByID.SuspendLayout();
            this.pnlSearchByName.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSearchByName);
            this.panel1.Controls.Add(this.btnSearchByID);
            this.panel1.Location = new System.Drawing.Point(1, 31);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(597, 31);
            this.panel1.TabIndex = 4;
            // 
            // btnSearchByName
            // 
            this.btnSearchByName.Location = new System.Drawing.Point(100, 1);
            this.btnSearchByName.Name = "btnSearchByName";
            this.btnSearchByName.Size = new System.Drawing.Size(100, 33);
            this.btnSearchByName.TabIndex = 1;
            this.btnSearchByName.TabStop = false;
            this.btnSearchByName.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnSearchByName_Click);
            // 
            // btnSearchByID
            // 
            this.btnSearchByID.Location = new System.Drawing.Point(0, 1);
            this.btnSearchByID.Name = "btnSearchByID";
            this.btnSearchByID.Size = new System.Drawing.Size(100, 33);
            this.btnSearchByID.TabIndex = 0;
            this.btnSearchByID.TabStop = false;
            this.btnSearchByID.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnSearchByID_Click);
            // 
            // pnlSearchByID
            // 
            this.pnlSearchByID.BackColor = System.Drawing.Color.White;
            this.pnlSearchByID.Controls.Add(this.searchByIDButton);
            this.pnlSearchByID.Controls.Add(this.idTextBox);
            this.pnlSearchByID.Controls.Add(this.label1);
            this.pnlSearchByID.Location = new System.Drawing.Point(1, 64);
            this.pnlSearchByID.Name = "pnlSearchByID";
            this.pnlSearchByID.Size = new System.Drawing.Size(597, 101);
            this.pnlSearchByID.TabIndex = 5;
            // 
            // searchByIDButton
            // 
            this.searchByIDButton.BackColor = System.Drawing.Color.Transparent;
            this.searchByIDButton.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("searchByIDButton.BackImg")));
            this.searchByIDButton.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.searchByIDButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.searchByIDButton.Location = new System.Drawing.Point(498, 33);
            this.searchByIDButton.Name = "searchByIDButton";
            this.searchByIDButton.Size = new System.Drawing.Size(75, 23);
            this.searchByIDButton.TabIndex = 44;
            this.searchByIDButton.Text = "搜索";
            this.searchByIDButton.UseVisualStyleBackColor = false;
            this.searchByIDButton.Click += new System.EventHandler(this.searchByIDButton_Click);
            // 
            // idTextBox
            // 
            this.idTextBox.BackColor = System.Drawing.Color.White;
            this.idTextBox.font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.idTextBox.Ico = null;
            this.idTextBox.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.idTextBox.IfForbiddenSysKeys = false;
            this.idTextBox.IfNumOnly = false;
            this.idTextBox.Isico = false;
            this.idTextBox.IsPass = false;
            this.idTextBox.lines = new string[0];
            this.idTextBox.Location = new System.Drawing.Point(117, 34);
            this.idTextBox.MaxLength = 9;
            this.idTextBox.Multiline = false;
            this.idTextBox.Name = "idTextBox";
            this.idTextBox.PassChar = '\0';
            this.idTextBox.ReadOnly = false;
            this.idTextBox.Size = new System.Drawing.Size(370, 22);
            this.idTextBox.TabIndex = 14;
            this.idTextBox.text = "";
            this.idTextBox.TextBoxKeyEventEx = null;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "请输入聊吧号:";
            // 
            // pnlSearchByName
            // 
            this.pnlSearchByName.BackColor = System.Drawing.Color.White;
            this.pnlSearchByName.Controls.Add(this.searchByNameButton);
            this.pnlSearchByName.Controls.Add(this.tagsTb);
            this.pnlSearchByName.Controls.Add(this.label3);
            this.pnlSearchByName.Controls.Add(this.nameTb);
            this.pnlSearchByName.Controls.Add(this.label2);
            this.pnlSearchByName.Location = new System.Drawing.Point(1, 503);
            this.pnlSearchByName.Name = "pnlSearchByName";
            this.pnlSearchByName.Size = new System.Drawing.Size(597, 100);
            this.pnlSearchByName.TabIndex = 6;
            // 
            // searchByNameButton
            // 
            this.searchByNameButton.BackColor = System.Drawing.Color.Transparent;
            this.searchByNameButton.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("searchByNameButton.BackImg")));
            this.searchByNameButton.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.searchByNameButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.searchByNameButton.Location = new System.Drawing.Point(499, 54);
            this.searchByNameButton.Name = "searchByNameButton";
            this.searchByNameButton.Size = new System.Drawing.Size(75, 23);
            this.searchByNameButton.TabIndex = 50;
            this.searchByNameButton.Text = "搜索";
            this.searchByNameButton.UseVisualStyleBackColor = false;
            this.searchByNameButton.Click += new System.EventHandler(this.searchByNameButton_Click);
            // 
            // tagsTb
            // 
            this.tagsTb.BackColor = System.Drawing.Color.White;
            this.tagsTb.font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tagsTb.Ico = null;
            this.tagsTb.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.tagsTb.IfForbiddenSysKeys = false;
            this.tagsTb.IfNumOnly = false;
            this.tagsTb.Isico = false;
            this.tagsTb.IsPass = false;
            this.tagsTb.lines = new string[0];
            this.tagsTb.Location = new System.Drawing.Point(129, 54);
            this.tagsTb.MaxLength = 10;
            this.tagsTb.Multiline = false;
            this.tagsTb.Name = "tagsTb";
            this.tagsTb.PassChar = '\0';
            this.tagsTb.ReadOnly = false;
            this.tagsTb.Size = new System.Drawing.Size(358, 22);
            this.tagsTb.TabIndex = 49;
            this.tagsTb.text = "";
            this.tagsTb.TextBoxKeyEventEx = null;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(23, 59);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 12);
            this.label3.TabIndex = 48;
            this.label3.Text = "请输入聊吧标签:";
            // 
            // nameTb
            // 
            this.nameTb.BackColor = System.Drawing.Color.White;
            this.nameTb.font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.nameTb.Ico = null;
            this.nameTb.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.nameTb.IfForbiddenSysKeys = false;
            this.nameTb.IfNumOnly = false;
            this.nameTb.Isico = false;
            this.nameTb.IsPass = false;
            this.nameTb.lines = new string[0];
            this.nameTb.Location = new System.Drawing.Point(129, 26);
            this.nameTb.MaxLength = 10;
            this.nameTb.Multiline = false;
            this.nameTb.Name = "nameTb";
            this.nameTb.PassChar = '\0';
            this.nameTb.ReadOnly = false;
            this.nameTb.Size = new System.Drawing.Size(358, 22);
            this.nameTb.TabIndex = 46;
            this.nameTb.text = "";
            this.nameTb.TextBoxKeyEventEx = null;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(95, 12);
            this.label2.TabIndex = 45;
            this.label2.Text = "请输入聊吧名称:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label4.Location = new System.Drawing.Point(8, 174);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(149, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "以下是为您查找到的聊吧：";
            // 
            // resultShowListView
            // 
            this.resultShowListView.BackColor = System.Drawing.Color.White;
            this.resultShowListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.resultShowListView.EventHandlerLinkClk = null;
            this.resultShowListView.EventHandlerLinkClk_Two = null;
            this.resultShowListView.HeaderBkgClick = ((System.Drawing.Bitmap)(resources.GetObject("resultShowListView.HeaderBkgClick")));
            this.resultShowListView.HeaderBkgNormal = ((System.Drawing.Bitmap)(resources.GetObject("resultShowListView.HeaderBkgNormal")));
            this.resultShowListView.HeaderTextAlign = ((byte)(0));
            this.resultShowListView.HeaderTextForeClr = System.Drawing.Color.Black;
            this.resultShowListView.IfChangeColumnWidth = true;
            this.resultShowListView.IfCutLine = true;
            this.resultShowListView.IsWithLinkLabel = false;
            this.resultShowListView.Location = new System.Drawing.Point(0, 0);
            this.resultShowListView.Name = "resultShowListView";
            this.resultShowListView.OwnerDraw = true;
            this.resultShowListView.Size = new System.Drawing.Size(597, 253);
            this.resultShowListView.TabIndex = 8;
            this.resultShowListView.UseCompatibleStateImageBehavior = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.prePageBtn);
            this.panel2.Controls.Add(this.nextPageBtn);
            this.panel2.Controls.Add(this.resultShowListView);
            this.panel2.Location = new System.Drawing.Point(2, 200);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(596, 297);
            this.panel2.TabIndex = 9;
            // 
            // prePageBtn
            // 
            this.prePageBtn.BackColor = System.Drawing.Color.Transparent;
            this.prePageBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("prePageBtn.BackImg")));
            this.prePageBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.prePageBtn.Enabled = false;
            this.prePageBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.prePageBtn.Location = new System.Drawing.Point(447, 267);
            this.prePageBtn.Name = "prePageBtn";
            this.prePageBtn.Size = new System.Drawing.Size(59, 23);
            this.prePageBtn.TabIndex = 10;
            this.prePageBtn.Text = "上一页";
            this.prePageBtn.UseVisualStyleBackColor = false;
            this.prePageBtn.Click += new System.EventHandler(this.prePageBtn_Click);
            // 
            // nextPageBtn
            // 
            this.nextPageBtn.BackColor = System.Drawing.Color.Transparent;
            this.nextPageBtn.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("nextPageBtn.BackImg")));
            this.nextPageBtn.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.nextPageBtn.Enabled = false;
            this.nextPageBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.nextPageBtn.Location = new System.Drawing.Point(519, 266);
            this.nextPageBtn.Name = "nextPageBtn";
            this.nextPageBtn.Size = new System.Drawing.Size(54, 23);
            this.nextPageBtn.TabIndex = 9;
            this.nextPageBtn.Text = "下一页";
            this.nextPageBtn.UseVisualStyleBackColor = false;
            this.nextPageBtn.Click += new System.EventHandler(this.nextPageBtn_Click);
            // 
            // ChatBarSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(600, 615);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pnlSearchByName);
            this.Controls.Add(this.pnlSearchByID);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ChatBarSearchForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "搜索聊吧";
            this.Load += new System.EventHandler(this.ChatBarSearchForm_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.pnlSearchByID, 0);
            this.Controls.SetChildIndex(this.pnlSearchByName, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnSearchByName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSearchByID)).EndInit();
            this.pnlSearchByID.ResumeLayout(false);
            this.pnlSearchByID.PerformLayout();
            this.pnlSearchByName.ResumeLayout(false);
            this.pnlSearchByName.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlSearchByID;
        private System.Windows.Forms.Panel pnlSearchByName;
        private System.Windows.Forms.Label label1;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox idTextBox;
        private MelsaRia.RealComControl.RealComButton.RealComButton searchByIDButton;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox nameTb;
        private System.Windows.Forms.Label label2;
        private MelsaRia.RealComControl.RealComButton.RealComButton searchByNameButton;
        private MelsaRia.RealComControl.RealComTextBox.RealComTextBox tagsTb;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private MelsaRia.RealComControl.RealComListView.RealComListView resultShowListView;
        private System.Windows.Forms.PictureBox btnSearchByName;
        private System.Windows.Forms.PictureBox btnSearchByID;
        private System.Windows.Forms.Panel panel2;
        private MelsaRia.RealComControl.RealComButton.RealComButton prePageBtn;
        private MelsaRia.RealComControl.RealComButton.RealComButton nextPageBtn;
    }
}
