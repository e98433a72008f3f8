/*
 * Provides a two-button strip. A left-button press on either button records which one is pressed
 * and repaints both buttons through the selection setter. The release clears the selection and
 * then calls the host's delegate for that button. Selection lives in one integer, and freshClick
 * is the only place that turns it into the buttons' IsSelected flags, icons and backgrounds. The
 * host supplies the two delegates and calls freshSize on resize so the search button stays pinned
 * to the right edge.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PelveRex;

namespace PelveRex.userControl
{
    public class chatBarMenuSubControl : CloudRealUserControl
    {
        /// <summary>
        /// 当前容器组件中的所有组件
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Both buttons are built by these field initializers, before the constructor body
        /// positions them and wires their mouse events.
        /// </summary>
        private MenuSubButton createBarMsb = new MenuSubButton("创建聊吧", 75, CloudRealImage.getImage("\\image\\menu\\chatBar_Create.png"));
        private MenuSubButton searchBarMsb = new MenuSubButton("搜索聊吧", 75, CloudRealImage.getImage("\\image\\menu\\chatBar_Search.png"));

        /// <summary>
        /// 点亮的背景图片
        /// </summary>
        Image click_image = CloudRealImage.getImage("image/menu/button_click.png");

        /// <summary>
        /// Normal and pressed icons for each button, loaded in the constructor and swapped in by
        /// freshClick.
        /// </summary>
        Image imgCreateBarMsbNormal = null;
        Image imgCreateBarMsbClk = null;
        Image imgSearchBarMsbNormal = null;
        Image imgSearchBarMsbClk = null;


         /// 当前选中状态
        ///// -1：什么都不选择；1：创建聊吧；2：搜索聊吧
        ///// </summary>
        int selectedSubState = 1;
        //委托事件
        EventHandler _createChatBarEventHandler;
        EventHandler _searchChatBarEventHandler;
        /// <summary>
        /// 委托事件-创建聊吧
        /// </summary>
        public EventHandler CreateChatBarEventHandler
        {
            get { return _createChatBarEventHandler; }
            set { _createChatBarEventHandler = value; }
        }

        /// <summary>
        /// 委托事件-搜索聊吧
        /// </summary>
        public EventHandler SearchChatBarEventHandler
        {
            get { return _searchChatBarEventHandler; }
            set { _searchChatBarEventHandler = value; }
        }
        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="width">容器整体宽度</param>
        public chatBarMenuSubControl(int width)
        {
            InitializeComponent();
            this.Size = new System.Drawing.Size(width, this.Size.Height);

            createBarMsb.Location = new Point(10, 4);
            createBarMsb.MouseDown += new MouseEventHandler(createBarMsb_MouseDown);
            createBarMsb.MouseUp += new MouseEventHandler(createBarMsb_MouseUp);
            this.Controls.Add(createBarMsb);

            // Right-aligns the search button with a 10-pixel margin at the same top as the create
            // button; for example, a 300-wide strip with a 75-wide button puts it at x = 215.
            searchBarMsb.Location = new Point(this.Width - searchBarMsb.Width - 10, createBarMsb.Location.Y);
            searchBarMsb.MouseDown += new MouseEventHandler(searchBarMsb_MouseDown);
            searchBarMsb.MouseUp += new MouseEventHandler(searchBarMsb_MouseUp);
            this.Controls.Add(searchBarMsb);

            // freshClick is not called during construction, so the starting value 1 of
            // selectedSubState does not show on the buttons until SelectedSubState is first
            // assigned.
            imgCreateBarMsbNormal = CloudRealImage.getImage("\\image\\menu\\chatBar_Create.png");

            imgSearchBarMsbNormal = CloudRealImage.getImage("\\image\\menu\\chatBar_Search.png");
            imgCreateBarMsbClk = CloudRealImage.getImage("\\image\\menu\\chatBar_Create_clk.png");

            imgSearchBarMsbClk = CloudRealImage.getImage("\\image\\menu\\chatBar_Search_clk.png");
           
        }

        /// <summary>
        /// 释放所有正在使用的资源。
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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        /// <summary>
        /// 当前选中状态
        /// -1：什么都不选择；1：创建聊吧；2：搜索聊吧
        /// </summary>
        public int SelectedSubState
        {
            get
            {
                return selectedSubState;
            }
            set
            {
                // Every assignment repaints both buttons, even when the value is unchanged.
                selectedSubState = value;
                freshClick();
            }
        }

        void searchBarMsb_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            // 0 is neither 1 nor 2, so freshClick takes its last branch and clears both highlights
            // before the host is notified.
            SelectedSubState = 0;
            // Invoked without a null check, so the host is expected to set
            // SearchChatBarEventHandler before the button can be released; sender is the button
            // itself.
            this._searchChatBarEventHandler(sender, e);
        }

        void searchBarMsb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            // A press only changes the highlight; the host hears nothing until the release.
            SelectedSubState = 2;
        }

        void createBarMsb_MouseUp(object sender, MouseEventArgs e)
        {

            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            SelectedSubState = 0;
            // Same order as the search button, clear first and then notify;
            // CreateChatBarEventHandler is likewise invoked with no null check.
            this._createChatBarEventHandler(sender, e);
        }

        void createBarMsb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            SelectedSubState = 1;
        }

        /// <summary>
        /// 刷新菜单栏按钮的选中状态
        /// </summary>
        private void freshClick()
        {
            // Any value other than 1 or 2, including the documented -1 and the 0 set on release,
            // falls to the last branch and shows both buttons unselected.
            if (selectedSubState == 1)
            {
                createBarMsb.IsSelected = true;
                searchBarMsb.IsSelected = false;
                // The pressed button gets the shared highlight background and its pressed icon,
                // while the other is reset to its normal icon with no background.
                createBarMsb.BackgroundImage = click_image;

                createBarMsb.Img = imgCreateBarMsbClk;
                searchBarMsb.Img = imgSearchBarMsbNormal;
                searchBarMsb.BackgroundImage = null;
            }
            else if (selectedSubState == 2)
            {
                searchBarMsb.IsSelected = true;
                createBarMsb.IsSelected = false;
                searchBarMsb.BackgroundImage = click_image;
                createBarMsb.BackgroundImage = null;

                createBarMsb.Img = imgCreateBarMsbNormal;
                searchBarMsb.Img = imgSearchBarMsbClk;
            }
            else
            {
                createBarMsb.IsSelected = false;
                searchBarMsb.IsSelected = false;
                createBarMsb.BackgroundImage = null;
                createBarMsb.Img = imgCreateBarMsbNormal;
                searchBarMsb.Img = imgSearchBarMsbNormal;
                searchBarMsb.BackgroundImage = null;
            }
        }

        /// <summary>
        /// 窗体缩放时重新设置大小
        /// </summary>
        /// <param name="width"></param>
        public void freshSize(int width)
        {
            // Repeats the constructor's layout so creation and resizing place the buttons the same
            // way.
            this.Size = new System.Drawing.Size(width, this.Size.Height);

            createBarMsb.Location = new Point(10, 4);

            searchBarMsb.Location = new Point(this.Width - searchBarMsb.Width - 10, createBarMsb.Location.Y);

        }

    }
}
