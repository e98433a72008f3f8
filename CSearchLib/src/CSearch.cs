/*
 * Builds a search box from two parts. A 24-pixel top strip holds a search picture on the left, a
 * borderless text box in the middle and a close picture on the right. Below it, a fill area is
 * framed by one-pixel lines on the left, right and bottom. On load, and whenever focus leaves the
 * control, the fill area is hidden and the control shrinks to the top strip. isfirst_ becomes true
 * when the text box gains focus and false on a mouse release in it, on leaving it and on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;


namespace CSearchLib
{
    // 批量搜索控件
    public class CSearch:System.Windows.Forms.UserControl
    {
        // 文本框内容开始输入标志 控制内容初始化是了清空文本框的操作
        protected bool isfirst_ = false;

        // 显示搜索结果的容器
        protected CSearchGroup cSearchGroup;
        // 控制搜索关闭
        protected PictureBox picClose;

        // 文本框部分
        protected Panel palFill;
        /// <summary>
        /// These three one-pixel frame lines live inside palFill, so hiding palFill also hides the
        /// left, right and bottom edges of the frame.
        /// </summary>
        System.Windows.Forms.Panel palBottom;
        System.Windows.Forms.Panel palRight;
        System.Windows.Forms.Panel palLeft;

        // 搜索框部分
        protected Panel palTopRight;
        protected PictureBox picSearch;
        /// <summary>
        /// palTopMiddle is docked to Fill, so it gets the width left between the two 36-pixel side
        /// panels: 212 - 36 - 36 = 140 at the designer size.
        /// </summary>
        protected Panel palTopMiddle;
        protected TextBox txtSearch;
        protected Panel palTopLeft;
        /// <summary>
        /// palTop is public, so code outside the control can reach the top strip directly.
        /// </summary>
        public Panel palTop;

        // 两个偏差量 搜索框右边界与搜索结果列表的右边界相同
        private short RIGHT_MARGIN = 5;
        // 右边界非控件部分
        private short RIGHT_PANEL_MARGIN = 3;
        private System.Drawing.Point point_ = new Point();

        /// <summary>
        /// Nothing here assigns components, so Dispose skips it and only calls the base.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        public CSearch()
        {
            // All panels are created and all event handlers are wired here, so the other members
            // need this call to have run first.
            InitializeComponent();            
        }

        // 部分函数 只对批量搜索的部分行为进行了扩展
        // 是否显示关闭按钮
        protected void SetClosePanelVisable(bool isShowed)
        {
            // Only the picture is hidden; palTopRight stays docked, so the right 36 pixels of the
            // strip stay taken.
            this.picClose.Visible = isShowed;

            SetTextSearchLocation(isShowed);
        }

        /// <summary>
        /// Wired to picClose.Click; clearing the text changes neither focus nor the control's
        /// height.
        /// </summary>
        private void btnCloseSearch_Click(object sender, EventArgs e)
        {
            // Clearing the text is the only effect of this handler.
            this.txtSearch.Text = string.Empty;
        }

        /// <summary>
        /// 可以进行文本框的清空设定
        /// </summary>
        private void txtSearch_MouseUp(object sender, MouseEventArgs e)
        {
            this.isfirst_ = false;
        }
        #region 设置进入和退出状态
        /// <summary>
        /// 设置离开状态
        /// </summary>
        private void CSearch_Load(object sender, EventArgs e)
        {
           this.isfirst_ = false;
            // 设置控件的高度
            SetControlHeight();  
           
            // 设置是否显示搜索关闭不见
            SetClosePanelVisable(false);
        }

        /// <summary>
        /// Leave fires when focus moves from any part of the control, the text box included, to
        /// somewhere outside it.
        /// </summary>
        private void CSearch_Leave(object sender, EventArgs e)
        {
            SetControlHeight();  
        }
        /// <summary>
        /// The Visible check makes repeated calls harmless; at the designer height of 462 with
        /// palFill at 438, the first call leaves 24, the height of palTop, and later calls change
        /// nothing.
        /// </summary>
        protected void SetControlHeight()
        { 
            // 添加搜索框时显示的边框它是搜索列表的一部分
            if (this.palFill.Visible)
            {
                // The height is read while palFill still fills the area below palTop, so it is
                // exactly the amount to remove.
                this.Height -= this.palFill.Height;
                this.palFill.Visible = false;
            }
        }

        private void txtSearch_Enter(object sender, EventArgs e)
        {
            isfirst_ = true;
        }

        private void txtSearch_Leave(object sender, EventArgs e)
        {
            isfirst_ = false;
        }

        #endregion

        #region 设置文本框属性有无背景等
        /// <summary>
        /// 根据是否显示关闭图片决定文本框的位置
        /// </summary>
        /// <param name="isShowed"></param>
        protected void SetTextSearchLocation(bool isShowed)
        {
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// palFill is added before palTop, so docking lays out palTop first along the top edge and
        /// palFill takes the remaining area below it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSearch));
            this.picClose = new System.Windows.Forms.PictureBox();
            this.palFill = new System.Windows.Forms.Panel();
            this.palBottom = new System.Windows.Forms.Panel();
            this.palRight = new System.Windows.Forms.Panel();
            this.palLeft = new System.Windows.Forms.Panel();
            this.palTopRight = new System.Windows.Forms.Panel();
            this.picSearch = new System.Windows.Forms.PictureBox();
            this.palTopMiddle = new System.Windows.Forms.Panel();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.palTopLeft = new System.Windows.Forms.Panel();
            this.palTop = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.palFill.SuspendLayout();
            this.palTopRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSearch)).BeginInit();
            this.palTopMiddle.SuspendLayout();
            this.palTopLeft.SuspendLayout();
            this.palTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // picClose
            // 
            this.picClose.BackColor = System.Drawing.Color.Transparent;
            this.picClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.Location = new System.Drawing.Point(13, 7);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(13, 13);
            this.picClose.TabIndex = 0;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.btnCloseSearch_Click);
            // 
            // palFill
            // 
            this.palFill.BackColor = System.Drawing.Color.Transparent;
            this.palFill.Controls.Add(this.palBottom);
            this.palFill.Controls.Add(this.palRight);
            this.palFill.Controls.Add(this.palLeft);
            this.palFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.palFill.Location = new System.Drawing.Point(0, 24);
            this.palFill.Name = "palFill";
            this.palFill.Size = new System.Drawing.Size(212, 438);
            this.palFill.TabIndex = 12;
            // 
            // palBottom
            // 
            this.palBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(66)))), ((int)(((byte)(114)))));
            this.palBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.palBottom.Location = new System.Drawing.Point(1, 437);
            this.palBottom.Name = "palBottom";
            this.palBottom.Size = new System.Drawing.Size(210, 1);
            this.palBottom.TabIndex = 0;
            // 
            // palRight
            // 
            this.palRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(66)))), ((int)(((byte)(114)))));
            this.palRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.palRight.Location = new System.Drawing.Point(211, 0);
            this.palRight.Name = "palRight";
            this.palRight.Size = new System.Drawing.Size(1, 438);
            this.palRight.TabIndex = 0;
            // 
            // palLeft
            // 
            this.palLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(66)))), ((int)(((byte)(114)))));
            this.palLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.palLeft.Location = new System.Drawing.Point(0, 0);
            this.palLeft.Name = "palLeft";
            this.palLeft.Size = new System.Drawing.Size(1, 438);
            this.palLeft.TabIndex = 0;
            // 
            // palTopRight
            // 
            this.palTopRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("palTopRight.BackgroundImage")));
            this.palTopRight.Controls.Add(this.picClose);
            this.palTopRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.palTopRight.Location = new System.Drawing.Point(176, 0);
            this.palTopRight.Name = "palTopRight";
            this.palTopRight.Size = new System.Drawing.Size(36, 24);
            this.palTopRight.TabIndex = 5;
            // 
            // picSearch
            // 
            this.picSearch.BackColor = System.Drawing.Color.Transparent;
            this.picSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picSearch.BackgroundImage")));
            this.picSearch.Location = new System.Drawing.Point(9, 4);
            this.picSearch.Name = "picSearch";
            this.picSearch.Size = new System.Drawing.Size(16, 17);
            this.picSearch.TabIndex = 0;
            this.picSearch.TabStop = false;
            // 
            // palTopMiddle
            // 
            this.palTopMiddle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("palTopMiddle.BackgroundImage")));
            this.palTopMiddle.Controls.Add(this.txtSearch);
            this.palTopMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.palTopMiddle.Location = new System.Drawing.Point(36, 0);
            this.palTopMiddle.Name = "palTopMiddle";
            this.palTopMiddle.Size = new System.Drawing.Size(140, 24);
            this.palTopMiddle.TabIndex = 6;
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSearch.Location = new System.Drawing.Point(3, 5);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(127, 14);
            this.txtSearch.TabIndex = 2;
            // 
            // palTopLeft
            // 
            this.palTopLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("palTopLeft.BackgroundImage")));
            this.palTopLeft.Controls.Add(this.picSearch);
            this.palTopLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.palTopLeft.Location = new System.Drawing.Point(0, 0);
            this.palTopLeft.Name = "palTopLeft";
            this.palTopLeft.Size = new System.Drawing.Size(36, 24);
            this.palTopLeft.TabIndex = 3;
            // 
            // palTop
            // 
            this.palTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(66)))), ((int)(((byte)(114)))));
            this.palTop.Controls.Add(this.palTopMiddle);
            this.palTop.Controls.Add(this.palTopLeft);
            this.palTop.Controls.Add(this.palTopRight);
            this.palTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.palTop.Location = new System.Drawing.Point(0, 0);
            this.palTop.Name = "palTop";
            this.palTop.Size = new System.Drawing.Size(212, 24);
            this.palTop.TabIndex = 11;
            // 
            // CSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.palFill);
            this.Controls.Add(this.palTop);
            this.Name = "CSearch";
            this.Size = new System.Drawing.Size(212, 462);
            this.Load += new System.EventHandler(this.CSearch_Load);
            this.Leave += new System.EventHandler(this.CSearch_Leave);
            this.txtSearch.Enter += new System.EventHandler(this.txtSearch_Enter);
            this.txtSearch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtSearch_MouseUp);
            this.txtSearch.Leave += new System.EventHandler(this.txtSearch_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.palFill.ResumeLayout(false);
            this.palTopRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSearch)).EndInit();
            this.palTopMiddle.ResumeLayout(false);
            this.palTopMiddle.PerformLayout();
            this.palTopLeft.ResumeLayout(false);
            this.palTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
