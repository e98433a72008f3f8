/*
 * Builds a row of image buttons aligned toward the right edge and keeps one of them as the current
 * selection. The constructor creates the buttons and tags each one with its image index. A left
 * click stores that index in CurrClkBtnIndex, releases the other buttons and then calls
 * EventHandlerBtnClk. freshSize lays the buttons out again from the right edge, using the button
 * width remembered during construction.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using MelsaRia;

namespace PelveRex.userControl
{
    public class MenuSubButtonNew : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set before EventHandlerBtnClk runs, so the handler can read it; it starts at 0 whatever
        /// defaultClkIndex is.
        /// </summary>
        public int CurrClkBtnIndex
        {
            get { return _currClkBtnIndex; }
            set { _currClkBtnIndex = value; }
        }

        /// <summary>
        /// This holds a single handler, so assigning a new one replaces the old one.
        /// </summary>
        public EventHandler EventHandlerBtnClk
        {
            get { return _eventHandlerBtnClk; }
            set { _eventHandlerBtnClk = value; }
        }

        private int _currClkBtnIndex = 0;
        private EventHandler _eventHandlerBtnClk = null;

        private int _spaceRight = 5;
        private int _space = 5;
        /// <summary>
        /// Holds the width of the last button created; freshSize spaces every button by this width.
        /// </summary>
        private int _btnWidth = 0;

        private System.ComponentModel.IContainer components = null;

        public MenuSubButtonNew()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A width of 10 or less, or a height of 5 or less, keeps the designer size of 282 by 23.
        /// </summary>
        public MenuSubButtonNew(int width, int height, ArrayList imgList, int defaultClkIndex = 0, ArrayList toolTipContentList = null)
        {
            InitializeComponent();

            //双缓冲存储,减少刷新次数
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            if (width > 10)
            {
                this.Width = width;
            }
            if (height > 5)
            {
                this.Height = height;
            }
            if (imgList != null && imgList.Count > 0)
            {
                int numImg = imgList.Count;
                // Only the first image is measured; the control grows to that height plus 4 so the
                // vertically centred buttons fit.
                if (this.Height <= (imgList[0] as Image).Height)
                {
                    this.Height = (imgList[0] as Image).Height + 4;
                }
                // For example, with width 282 and three 20-pixel images, x = 282 - (28*3 + 5 + 15)
                // - 10 = 168. Each button is placed at x, which then advances past it, so the first
                // button sits at this value.
                int x = this.Width - (((imgList[0] as Image).Width + 8) * imgList.Count + _spaceRight + _space * imgList.Count) - 10;
                for (var i = 0; i < imgList.Count; i++)
                {
                    // Entries that are not images are skipped, but Tag still takes the list
                    // position, so clicked indexes match imgList.
                    if (imgList[i] is Image)
                    {
                        Image img = imgList[i] as Image;
                        string contentToolTip = "";
                        if (null != toolTipContentList && toolTipContentList.Count - 1 >= i)
                        {
                            contentToolTip = toolTipContentList[i] as string;
                        }
                        RealComButtonWithFloat rcf = new RealComButtonWithFloat(1, contentToolTip);
                        rcf.Init(new Bitmap(img), null);
                        rcf.MouseClick += new System.Windows.Forms.MouseEventHandler(rcf_MouseClick);
                        rcf.MouseMove += new System.Windows.Forms.MouseEventHandler(rcf_MouseMove);
                        rcf.MouseLeave += new EventHandler(rcf_MouseLeave);
                        rcf.Tag = i;
                        rcf.Location = new Point(x, (this.Height - rcf.Height) / 2);
                        x = x + rcf.Width + _space;
                        _btnWidth = rcf.Width;
                        if (defaultClkIndex == i)
                        {
                            rcf.setDefaultMouseDown();
                        }
                        this.Controls.Add(rcf);
                    }
                }
            }
        }

        void rcf_MouseLeave(object sender, EventArgs e)
        {
        }

        void rcf_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Right and middle clicks are ignored. Other buttons are released by comparing Tag
        /// objects, and the external handler runs last.
        /// </summary>
        void rcf_MouseClick(object sender, MouseEventArgs e)
        {   
            if (MouseButtons.Left != e.Button){
                return ;
            }
           
            if (sender is RealComButtonWithFloat)
            {
              
                var clickedbtn = sender as RealComButtonWithFloat;
                CurrClkBtnIndex = (int)clickedbtn.Tag;
                for (var i = 0; i < Controls.Count; i++)
                {
                    if (Controls[i] is RealComButtonWithFloat)
                    {
                        var newButton = Controls[i] as RealComButtonWithFloat;
                        if (newButton.Tag != clickedbtn.Tag)
                        {
                            (Controls[i] as RealComButtonWithFloat).setMouseUp();
                        }
                    }
                }
                if (_eventHandlerBtnClk != null)
                {
                    _eventHandlerBtnClk(sender, e);
                }
            }
        }

        public void setText(String text)
        {
            lbText.Text = text;
        }

        /// <summary>
        /// Keeps the height and walks Controls from the end down to index 1. The last-added button
        /// goes flush with the right margin, and each earlier one goes _space plus _btnWidth to its
        /// left. Index 0 is lbText, which InitializeComponent adds first, so it never moves.
        /// </summary>
        public void freshSize(int width)
        {
            this.Size = new Size(width, this.Size.Height);
            int x = this.Width - _btnWidth - _spaceRight;
            for (var i = this.Controls.Count - 1; i > 0; i--)
            {
                if (Controls[i] is RealComButtonWithFloat)
                {
                    var item = Controls[i] as RealComButtonWithFloat;
                    var index = (int)item.Tag;
                    item.Location = new Point(x, item.Location.Y);
                    x = x - _space - _btnWidth;
                }
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbText
            // 
            this.lbText.AutoSize = true;
            this.lbText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(122)))), ((int)(((byte)(148)))));
            this.lbText.Location = new System.Drawing.Point(6, 8);
            this.lbText.Name = "lbText";
            this.lbText.Size = new System.Drawing.Size(0, 12);
            this.lbText.TabIndex = 0;
            // 
            // MenuSubButtonNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lbText);
            this.Name = "MenuSubButtonNew";
            this.Size = new System.Drawing.Size(282, 23);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbText;
    }
}
