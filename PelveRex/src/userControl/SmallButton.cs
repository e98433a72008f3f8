/*
 * Makes a panel act as a small login button by swapping its background among four pictures
 * supplied by the caller. The constructor stores the pictures and then calls the ButtonState
 * setter, which records the state and shows the matching picture. The mouse move, leave and down
 * handlers, wired in InitializeComponent, change the picture directly but leave the stored state
 * unchanged. All three handlers do nothing while the state is UNENABLE, so callers disable and
 * re-enable the button only through ButtonState.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl
{
    /// <summary>
    /// 登陆界面小按钮
    /// </summary>
    public class SmallButton : Panel
    {

        /// <summary>
        /// 小按钮状态
        /// </summary>
        public enum SMALLBUTTON
        {
            /// <summary>
            /// 正常状态 
            /// </summary>
            GENERAL,
            /// <summary>
            /// 点击状态
            /// </summary>
            ONCLICK,
            /// <summary>
            /// 鼠标划过
            /// </summary>
            ONMOVE,
            /// <summary>
            /// 不可用
            /// </summary>
            UNENABLE
        }


        /// <summary>
        /// Holds the last state set through ButtonState. The mouse handlers read it but never write
        /// it, so hovering or pressing leaves it unchanged.
        /// </summary>
        private SMALLBUTTON buttonState;
        /// <summary>
        /// 小按钮状态 外部设置属性
        /// </summary>
        public SMALLBUTTON ButtonState
        {
            set
            {
                // The state is stored before the image checks. A value outside the four named
                // states is still stored, but no branch matches, so the current image stays in
                // place.
                buttonState = value;

                //正常状态
                if (buttonState == SMALLBUTTON.GENERAL)
                {
                    this.BackgroundImage = _imageGeneral;
                }


                //点击状态
                if (buttonState == SMALLBUTTON.ONCLICK)
                {
                    this.BackgroundImage = _imageOnClick;
                }


                //鼠标划过
                if (buttonState == SMALLBUTTON.ONMOVE)
                {
                    this.BackgroundImage = _imageOnMove;
                }


                //不可用
                if (buttonState == SMALLBUTTON.UNENABLE)
                {
                    // Setting UNENABLE shows this image, and the mouse handlers stop replacing it
                    // until another state is set.
                    this.BackgroundImage = _imageUnEnable;
                }
            }

            get
            {
                return buttonState;
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmallButton));
            this.SuspendLayout();
            //
            // SmallButton
            //
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Name = "SmallButton";
            this.Size = new System.Drawing.Size(21, 20);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SmallButton_MouseDown);
            this.MouseLeave += new System.EventHandler(this.SmallButton_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SmallButton_MouseMove);
            this.ResumeLayout(false);
        }

        #endregion

        #region 变量

        /// <summary>
        /// 正常状态
        /// </summary>
        private Image _imageGeneral = null;

        /// <summary>
        /// 点击状态
        /// </summary>
        private Image _imageOnClick = null;

        /// <summary>
        /// 鼠标划过状态
        /// </summary>
        private Image _imageOnMove = null;
        /// <summary>
        /// 不可用状态
        /// </summary>
        private Image _imageUnEnable = null;

        #endregion


        /// <summary>
        /// 此小按钮使用时候必须将其背景图片大小拉伸的 按钮大小相同 此参数有Image类设置。
        /// </summary>
        /// <param name="imageGeneral"></param>
        /// <param name="imageOnClick"></param>
        /// <param name="imageOnMove"></param>
        /// <param name="imageUnEnable"></param>        
        public SmallButton(Image imageGeneral, Image imageOnClick, Image imageOnMove, Image imageUnEnable)
        {
            InitializeComponent();
            // This overrides the Stretch layout set by InitializeComponent, so each image is
            // centred at its own size instead of being scaled to the 21 by 20 panel.
            this.BackgroundImageLayout = ImageLayout.Center;

            // The images must be stored before ButtonState is set below, because the setter reads
            // these fields. If the setter ran first, the background would be null.
            _imageGeneral = imageGeneral;
            _imageOnClick = imageOnClick;
            _imageOnMove = imageOnMove;
            _imageUnEnable = imageUnEnable;

            //设置正常状态作为初始值
            ButtonState = SMALLBUTTON.GENERAL;


        }

        /// <summary>
        /// 鼠标划过事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmallButton_MouseMove(object sender, MouseEventArgs e)
        {
            // This also fires while the button is held down, so the pressed image is replaced by
            // the hover image as soon as the mouse moves.
            if (buttonState != SMALLBUTTON.UNENABLE)
                this.BackgroundImage = _imageOnMove;
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmallButton_MouseLeave(object sender, EventArgs e)
        {
            if (buttonState != SMALLBUTTON.UNENABLE)
                this.BackgroundImage = _imageGeneral;
        }

        /// <summary>
        /// 鼠标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmallButton_MouseDown(object sender, MouseEventArgs e)
        {
            // No handler runs on release, so the pressed image stays until the mouse next moves or
            // leaves.
            if (buttonState != SMALLBUTTON.UNENABLE)
                this.BackgroundImage = _imageOnClick;
        }



    }
}
