namespace PelveRex
{
    partial class SelectSingleContactForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSingleContactForm));
            this.searchBar = new CSearchLib.CContactSearch();
            this.plBottom = new PelveRex.userControl.CloudRealPanel();
            this.btnOk = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.btnCancel = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.plContactsTree = new PelveRex.userControl.CloudRealPanel();
            this.plBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // searchBar
            // 
            this.searchBar.BackColor = System.Drawing.Color.Transparent;
            this.searchBar.Hash = null;
            this.searchBar.Location = new System.Drawing.Point(8, 38);
            this.searchBar.Name = "searchBar";
            this.searchBar.Secret = "";
            this.searchBar.Size = new System.Drawing.Size(242, 24);
            this.searchBar.TabIndex = 0;
            this.searchBar.TriggerSecret = null;
            // 
            // plBottom
            // 
            this.plBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
            this.plBottom.Controls.Add(this.btnOk);
            this.plBottom.Controls.Add(this.btnCancel);
            this.plBottom.Location = new System.Drawing.Point(1, 468);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new System.Drawing.Size(258, 40);
            this.plBottom.TabIndex = 5;
            this.plBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.plBottom_Paint);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnOk.BackImg")));
            this.btnOk.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnOk.Location = new System.Drawing.Point(108, 9);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(65, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnOk_MouseClick);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnCancel.BackImg")));
            this.btnCancel.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Location = new System.Drawing.Point(181, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnCancel_MouseClick);
            // 
            // plContactsTree
            // 
            this.plContactsTree.AutoScroll = true;
            this.plContactsTree.BackColor = System.Drawing.Color.Transparent;
            this.plContactsTree.Location = new System.Drawing.Point(1, 68);
            this.plContactsTree.Name = "plContactsTree";
            this.plContactsTree.Size = new System.Drawing.Size(258, 399);
            this.plContactsTree.TabIndex = 4;
            // 
            // SelectSingleContactForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.ClientSize = new System.Drawing.Size(260, 510);
            this.Controls.Add(this.plBottom);
            this.Controls.Add(this.plContactsTree);
            this.Controls.Add(this.searchBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SelectSingleContactForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "选择联系人";
            this.Controls.SetChildIndex(this.searchBar, 0);
            this.Controls.SetChildIndex(this.plContactsTree, 0);
            this.Controls.SetChildIndex(this.plBottom, 0);
            this.plBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private CSearchLib.CContactSearch searchBar;
        private PelveRex.userControl.CloudRealPanel plContactsTree;
        private PelveRex.userControl.CloudRealPanel plBottom;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton btnCancel;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton btnOk;
    }
}
