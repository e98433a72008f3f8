namespace PelveRex
{
    partial class LMColorBar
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
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbXi = new System.Windows.Forms.ToolStripButton();
            this.tsbZhong = new System.Windows.Forms.ToolStripButton();
            this.tsbCu = new System.Windows.Forms.ToolStripButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labColor = new PelveRex.LMLabel();
            this.lmLabel16 = new PelveRex.LMLabel();
            this.lmLabel15 = new PelveRex.LMLabel();
            this.lmLabel14 = new PelveRex.LMLabel();
            this.lmLabel13 = new PelveRex.LMLabel();
            this.lmLabel12 = new PelveRex.LMLabel();
            this.lmLabel11 = new PelveRex.LMLabel();
            this.lmLabel10 = new PelveRex.LMLabel();
            this.lmLabel9 = new PelveRex.LMLabel();
            this.lmLabel8 = new PelveRex.LMLabel();
            this.lmLabel7 = new PelveRex.LMLabel();
            this.lmLabel6 = new PelveRex.LMLabel();
            this.lmLabel5 = new PelveRex.LMLabel();
            this.lmLabel4 = new PelveRex.LMLabel();
            this.lmLabel3 = new PelveRex.LMLabel();
            this.lmLabel2 = new PelveRex.LMLabel();
            this.lmLabel1 = new PelveRex.LMLabel();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbXi,
            this.tsbZhong,
            this.tsbCu});
            this.toolStrip1.Location = new System.Drawing.Point(5, 7);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(75, 27);
            this.toolStrip1.TabIndex = 18;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.Paint += new System.Windows.Forms.PaintEventHandler(this.toolStrip1_Paint);
            // 
            // tsbXi
            // 
            this.tsbXi.AutoSize = false;
            this.tsbXi.CheckOnClick = true;
            this.tsbXi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbXi.Image = global::PelveRex.Properties.Resources.细;
            this.tsbXi.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbXi.Name = "tsbXi";
            this.tsbXi.Size = new System.Drawing.Size(24, 24);
            this.tsbXi.Text = "细线条";
            this.tsbXi.Click += new System.EventHandler(this.tsbLineWidth_Click);
            // 
            // tsbZhong
            // 
            this.tsbZhong.AutoSize = false;
            this.tsbZhong.Checked = true;
            this.tsbZhong.CheckOnClick = true;
            this.tsbZhong.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbZhong.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbZhong.Image = global::PelveRex.Properties.Resources.中;
            this.tsbZhong.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbZhong.Name = "tsbZhong";
            this.tsbZhong.Size = new System.Drawing.Size(24, 24);
            this.tsbZhong.Text = "中等线条";
            this.tsbZhong.Click += new System.EventHandler(this.tsbLineWidth_Click);
            // 
            // tsbCu
            // 
            this.tsbCu.AutoSize = false;
            this.tsbCu.CheckOnClick = true;
            this.tsbCu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCu.Image = global::PelveRex.Properties.Resources.粗;
            this.tsbCu.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCu.Name = "tsbCu";
            this.tsbCu.Size = new System.Drawing.Size(24, 24);
            this.tsbCu.Text = "粗线条";
            this.tsbCu.Click += new System.EventHandler(this.tsbLineWidth_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::PelveRex.Properties.Resources.颜色分割线;
            this.pictureBox1.Location = new System.Drawing.Point(81, 7);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(2, 27);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // labColor
            // 
            this.labColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labColor.BackColor = System.Drawing.Color.Transparent;
            this.labColor.Location = new System.Drawing.Point(85, 5);
            this.labColor.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.labColor.Name = "labColor";
            this.labColor.PaddingColor = System.Drawing.Color.Red;
            this.labColor.Size = new System.Drawing.Size(30, 30);
            this.labColor.TabIndex = 16;
            // 
            // lmLabel16
            // 
            this.lmLabel16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel16.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel16.Location = new System.Drawing.Point(223, 20);
            this.lmLabel16.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel16.Name = "lmLabel16";
            this.lmLabel16.PaddingColor = System.Drawing.Color.Cyan;
            this.lmLabel16.Size = new System.Drawing.Size(15, 15);
            this.lmLabel16.TabIndex = 15;
            this.lmLabel16.Text = "lmLabel16";
            this.lmLabel16.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel15
            // 
            this.lmLabel15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel15.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel15.Location = new System.Drawing.Point(208, 20);
            this.lmLabel15.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel15.Name = "lmLabel15";
            this.lmLabel15.PaddingColor = System.Drawing.Color.Fuchsia;
            this.lmLabel15.Size = new System.Drawing.Size(15, 15);
            this.lmLabel15.TabIndex = 14;
            this.lmLabel15.Text = "lmLabel15";
            this.lmLabel15.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel14
            // 
            this.lmLabel14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel14.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel14.Location = new System.Drawing.Point(193, 20);
            this.lmLabel14.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel14.Name = "lmLabel14";
            this.lmLabel14.PaddingColor = System.Drawing.Color.Blue;
            this.lmLabel14.Size = new System.Drawing.Size(15, 15);
            this.lmLabel14.TabIndex = 13;
            this.lmLabel14.Text = "lmLabel14";
            this.lmLabel14.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel13
            // 
            this.lmLabel13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel13.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel13.Location = new System.Drawing.Point(177, 20);
            this.lmLabel13.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel13.Name = "lmLabel13";
            this.lmLabel13.PaddingColor = System.Drawing.Color.Lime;
            this.lmLabel13.Size = new System.Drawing.Size(15, 15);
            this.lmLabel13.TabIndex = 12;
            this.lmLabel13.Text = "lmLabel13";
            this.lmLabel13.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel12
            // 
            this.lmLabel12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel12.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel12.Location = new System.Drawing.Point(162, 20);
            this.lmLabel12.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel12.Name = "lmLabel12";
            this.lmLabel12.PaddingColor = System.Drawing.Color.Yellow;
            this.lmLabel12.Size = new System.Drawing.Size(15, 15);
            this.lmLabel12.TabIndex = 11;
            this.lmLabel12.Text = "lmLabel12";
            this.lmLabel12.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel11
            // 
            this.lmLabel11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel11.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel11.Location = new System.Drawing.Point(147, 20);
            this.lmLabel11.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel11.Name = "lmLabel11";
            this.lmLabel11.PaddingColor = System.Drawing.Color.Red;
            this.lmLabel11.Size = new System.Drawing.Size(15, 15);
            this.lmLabel11.TabIndex = 10;
            this.lmLabel11.Text = "lmLabel11";
            this.lmLabel11.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel10
            // 
            this.lmLabel10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel10.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel10.Location = new System.Drawing.Point(132, 20);
            this.lmLabel10.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel10.Name = "lmLabel10";
            this.lmLabel10.PaddingColor = System.Drawing.Color.Silver;
            this.lmLabel10.Size = new System.Drawing.Size(15, 15);
            this.lmLabel10.TabIndex = 9;
            this.lmLabel10.Text = "lmLabel10";
            this.lmLabel10.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel9
            // 
            this.lmLabel9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel9.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel9.Location = new System.Drawing.Point(117, 20);
            this.lmLabel9.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel9.Name = "lmLabel9";
            this.lmLabel9.PaddingColor = System.Drawing.Color.White;
            this.lmLabel9.Size = new System.Drawing.Size(15, 15);
            this.lmLabel9.TabIndex = 8;
            this.lmLabel9.Text = "lmLabel9";
            this.lmLabel9.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel8
            // 
            this.lmLabel8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel8.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel8.Location = new System.Drawing.Point(223, 5);
            this.lmLabel8.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel8.Name = "lmLabel8";
            this.lmLabel8.PaddingColor = System.Drawing.Color.Teal;
            this.lmLabel8.Size = new System.Drawing.Size(15, 15);
            this.lmLabel8.TabIndex = 7;
            this.lmLabel8.Text = "lmLabel8";
            this.lmLabel8.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel7
            // 
            this.lmLabel7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel7.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel7.Location = new System.Drawing.Point(208, 5);
            this.lmLabel7.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel7.Name = "lmLabel7";
            this.lmLabel7.PaddingColor = System.Drawing.Color.Purple;
            this.lmLabel7.Size = new System.Drawing.Size(15, 15);
            this.lmLabel7.TabIndex = 6;
            this.lmLabel7.Text = "lmLabel7";
            this.lmLabel7.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel6
            // 
            this.lmLabel6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel6.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel6.Location = new System.Drawing.Point(193, 5);
            this.lmLabel6.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel6.Name = "lmLabel6";
            this.lmLabel6.PaddingColor = System.Drawing.Color.Navy;
            this.lmLabel6.Size = new System.Drawing.Size(15, 15);
            this.lmLabel6.TabIndex = 5;
            this.lmLabel6.Text = "lmLabel6";
            this.lmLabel6.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel5
            // 
            this.lmLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel5.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel5.Location = new System.Drawing.Point(177, 5);
            this.lmLabel5.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel5.Name = "lmLabel5";
            this.lmLabel5.PaddingColor = System.Drawing.Color.Green;
            this.lmLabel5.Size = new System.Drawing.Size(15, 15);
            this.lmLabel5.TabIndex = 4;
            this.lmLabel5.Text = "lmLabel5";
            this.lmLabel5.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel4
            // 
            this.lmLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel4.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel4.Location = new System.Drawing.Point(162, 5);
            this.lmLabel4.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel4.Name = "lmLabel4";
            this.lmLabel4.PaddingColor = System.Drawing.Color.Olive;
            this.lmLabel4.Size = new System.Drawing.Size(15, 15);
            this.lmLabel4.TabIndex = 3;
            this.lmLabel4.Text = "lmLabel4";
            this.lmLabel4.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel3
            // 
            this.lmLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel3.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel3.Location = new System.Drawing.Point(147, 5);
            this.lmLabel3.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel3.Name = "lmLabel3";
            this.lmLabel3.PaddingColor = System.Drawing.Color.Maroon;
            this.lmLabel3.Size = new System.Drawing.Size(15, 15);
            this.lmLabel3.TabIndex = 2;
            this.lmLabel3.Text = "lmLabel3";
            this.lmLabel3.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel2
            // 
            this.lmLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel2.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel2.Location = new System.Drawing.Point(132, 5);
            this.lmLabel2.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel2.Name = "lmLabel2";
            this.lmLabel2.PaddingColor = System.Drawing.Color.Gray;
            this.lmLabel2.Size = new System.Drawing.Size(15, 15);
            this.lmLabel2.TabIndex = 1;
            this.lmLabel2.Text = "lmLabel2";
            this.lmLabel2.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // lmLabel1
            // 
            this.lmLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lmLabel1.BackColor = System.Drawing.Color.Transparent;
            this.lmLabel1.Location = new System.Drawing.Point(117, 5);
            this.lmLabel1.MarginColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(91)))), ((int)(((byte)(145)))));
            this.lmLabel1.Name = "lmLabel1";
            this.lmLabel1.PaddingColor = System.Drawing.Color.Black;
            this.lmLabel1.Size = new System.Drawing.Size(15, 15);
            this.lmLabel1.TabIndex = 0;
            this.lmLabel1.Text = "lmLabel1";
            this.lmLabel1.Click += new System.EventHandler(this.lmLabel1_Click);
            // 
            // LMColorBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labColor);
            this.Controls.Add(this.lmLabel16);
            this.Controls.Add(this.lmLabel15);
            this.Controls.Add(this.lmLabel14);
            this.Controls.Add(this.lmLabel13);
            this.Controls.Add(this.lmLabel12);
            this.Controls.Add(this.lmLabel11);
            this.Controls.Add(this.lmLabel10);
            this.Controls.Add(this.lmLabel9);
            this.Controls.Add(this.lmLabel8);
            this.Controls.Add(this.lmLabel7);
            this.Controls.Add(this.lmLabel6);
            this.Controls.Add(this.lmLabel5);
            this.Controls.Add(this.lmLabel4);
            this.Controls.Add(this.lmLabel3);
            this.Controls.Add(this.lmLabel2);
            this.Controls.Add(this.lmLabel1);
            this.Name = "LMColorBar";
            this.Size = new System.Drawing.Size(248, 40);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LMColorBar_Paint);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private LMLabel lmLabel1;
        private LMLabel lmLabel2;
        private LMLabel lmLabel3;
        private LMLabel lmLabel4;
        private LMLabel lmLabel5;
        private LMLabel lmLabel6;
        private LMLabel lmLabel7;
        private LMLabel lmLabel8;
        private LMLabel lmLabel9;
        private LMLabel lmLabel10;
        private LMLabel lmLabel11;
        private LMLabel lmLabel12;
        private LMLabel lmLabel13;
        private LMLabel lmLabel14;
        private LMLabel lmLabel15;
        private LMLabel lmLabel16;
        private System.Windows.Forms.PictureBox pictureBox1;
        public LMLabel labColor;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbXi;
        private System.Windows.Forms.ToolStripButton tsbZhong;
        private System.Windows.Forms.ToolStripButton tsbCu;
    }
}
