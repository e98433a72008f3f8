/*
 * Shows one group-chat submenu button, already selected with the click background. The button sits
 * at a fixed spot near the left of a panel whose width the caller sets and whose designer height
 * is kept.
 */
using System.Windows.Forms;

using System.Drawing;

using MelsaRia;

using PelveRex.userControl;

namespace PelveRex.userControl
{
    public class GroupChatMenuSubControl : CloudRealUserControl
    {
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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Field initializers run before the constructor body, so the button and its image already
        /// exist when the constructor places them.
        /// </summary>
        private MenuSubButton msb1 = new MenuSubButton("最近联系人", 68, null);

        private Image click_image = CloudRealImage.getImage("image/menu/button_click.png");

        public GroupChatMenuSubControl(int width)
        {
            InitializeComponent();
            this.Size = new Size(width, this.Size.Height);

            msb1.Location = new Point(10, 4);
            this.Controls.Add(msb1);

            msb1.BackgroundImage = click_image;
            msb1.IsSelected = true;

        }

        /// <summary>
        /// Only the width changes; the button stays at (10, 4) whatever the new width is.
        /// </summary>
        public void freshSize(int width)
        {
            this.Size = new Size(width, this.Size.Height);
            msb1.Location = new Point(10, 4);

        }
    }
}
