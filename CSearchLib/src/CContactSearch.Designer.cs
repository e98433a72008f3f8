namespace CSearchLib
{
    partial class CContactSearch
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CContactSearch));
            this.palFill = new CSearchLib.TorraTixPanel();
            this.palBottom = new CSearchLib.TorraTixPanel();
            this.palTop = new CSearchLib.TorraTixPanel();
            this.palTopMiddle = new CSearchLib.TorraTixPanel();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.palTopLeft = new CSearchLib.TorraTixPanel();
            this.picSearch = new System.Windows.Forms.PictureBox();
            this.palTopRight = new CSearchLib.TorraTixPanel();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.palRight = new CSearchLib.TorraTixPanel();
            this.palLeft = new CSearchLib.TorraTixPanel();
            this.palFill.SuspendLayout();
            this.palTop.SuspendLayout();
            this.palTopMiddle.SuspendLayout();
            this.palTopLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSearch)).BeginInit();
            this.palTopRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.SuspendLayout();
            // 
            // palFill
            // 
            this.palFill.BackColor = System.Drawing.Color.Transparent;
            this.palFill.Controls.Add(this.palBottom);
            this.palFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.palFill.Location = new System.Drawing.Point(0, 24);
            this.palFill.Name = "palFill";
            this.palFill.Size = new System.Drawing.Size(212, 0);
            this.palFill.TabIndex = 8;
            // 
            // palBottom
            // 
            this.palBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(150)))), ((int)(((byte)(215)))));
            this.palBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.palBottom.Location = new System.Drawing.Point(0, -1);
            this.palBottom.Name = "palBottom";
            this.palBottom.Size = new System.Drawing.Size(212, 1);
            this.palBottom.TabIndex = 0;
            // 
            // palTop
            // 
            this.palTop.BackColor = System.Drawing.Color.Transparent;
            this.palTop.Controls.Add(this.palTopMiddle);
            this.palTop.Controls.Add(this.palTopLeft);
            this.palTop.Controls.Add(this.palTopRight);
            this.palTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.palTop.Location = new System.Drawing.Point(0, 0);
            this.palTop.Name = "palTop";
            this.palTop.Size = new System.Drawing.Size(212, 24);
            this.palTop.TabIndex = 7;
            // 
            // palTopMiddle
            // 
            this.palTopMiddle.BackColor = System.Drawing.Color.White;
            this.palTopMiddle.Controls.Add(this.txtSearch);
            this.palTopMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.palTopMiddle.Location = new System.Drawing.Point(22, 0);
            this.palTopMiddle.Name = "palTopMiddle";
            this.palTopMiddle.Size = new System.Drawing.Size(171, 24);
            this.palTopMiddle.TabIndex = 6;
            // 
            // txtSearch
            // 
            this.txtSearch.BackColor = System.Drawing.Color.White;
            this.txtSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSearch.Font = new System.Drawing.Font("宋体", 10F);
            this.txtSearch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtSearch.Location = new System.Drawing.Point(2, 4);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(166, 16);
            this.txtSearch.TabIndex = 2;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            this.txtSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyUp);
            // 
            // palTopLeft
            // 
            this.palTopLeft.BackColor = System.Drawing.Color.White;
            this.palTopLeft.Controls.Add(this.picSearch);
            this.palTopLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.palTopLeft.Location = new System.Drawing.Point(0, 0);
            this.palTopLeft.Name = "palTopLeft";
            this.palTopLeft.Size = new System.Drawing.Size(22, 24);
            this.palTopLeft.TabIndex = 3;
            // 
            // picSearch
            // 
            this.picSearch.BackColor = System.Drawing.Color.Transparent;
            this.picSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picSearch.BackgroundImage")));
            this.picSearch.Location = new System.Drawing.Point(4, 5);
            this.picSearch.Name = "picSearch";
            this.picSearch.Size = new System.Drawing.Size(13, 14);
            this.picSearch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSearch.TabIndex = 0;
            this.picSearch.TabStop = false;
            // 
            // palTopRight
            // 
            this.palTopRight.BackColor = System.Drawing.Color.White;
            this.palTopRight.Controls.Add(this.picClose);
            this.palTopRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.palTopRight.Location = new System.Drawing.Point(193, 0);
            this.palTopRight.Name = "palTopRight";
            this.palTopRight.Size = new System.Drawing.Size(19, 24);
            this.palTopRight.TabIndex = 5;
            // 
            // picClose
            // 
            this.picClose.BackColor = System.Drawing.Color.Transparent;
            this.picClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.Location = new System.Drawing.Point(3, 6);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(13, 13);
            this.picClose.TabIndex = 0;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.btnCloseSearch_Click);
            // 
            // palRight
            // 
            this.palRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(150)))), ((int)(((byte)(215)))));
            this.palRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.palRight.Location = new System.Drawing.Point(211, 0);
            this.palRight.Name = "palRight";
            this.palRight.Size = new System.Drawing.Size(1, 0);
            this.palRight.TabIndex = 0;
            // 
            // palLeft
            // 
            this.palLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(150)))), ((int)(((byte)(215)))));
            this.palLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.palLeft.Location = new System.Drawing.Point(0, 0);
            this.palLeft.Name = "palLeft";
            this.palLeft.Size = new System.Drawing.Size(1, 0);
            this.palLeft.TabIndex = 0;
            // 
            // CContactSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.palFill);
            this.Controls.Add(this.palTop);
            this.DoubleBuffered = true;
            this.Name = "CContactSearch";
            this.Size = new System.Drawing.Size(212, 24);
            this.Load += new System.EventHandler(this.CSearch_Load);
            this.Leave += new System.EventHandler(this.CSearch_Leave);
            this.palFill.ResumeLayout(false);
            this.palTop.ResumeLayout(false);
            this.palTopMiddle.ResumeLayout(false);
            this.palTopMiddle.PerformLayout();
            this.palTopLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSearch)).EndInit();
            this.palTopRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.ResumeLayout(false);

        }

        

        #endregion
        #region Variable
        protected TorraTixPanel palFill;
        protected TorraTixPanel palTopLeft;
        protected System.Windows.Forms.PictureBox picSearch;
        private TorraTixPanel palBottom;
        private TorraTixPanel palRight;
        private TorraTixPanel palLeft;
        protected TorraTixPanel palTopMiddle;
        protected System.Windows.Forms.TextBox txtSearch;
        protected TorraTixPanel palTopRight;
        protected System.Windows.Forms.PictureBox picClose;
        public TorraTixPanel palTop;
        protected CSearchGroup cSearchGroup;
        private short RIGHT_MARGIN = 5;
        private short RIGHT_PANEL_MARGIN = 3;
        #endregion
    }
}
