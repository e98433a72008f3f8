using System.Windows.Forms;

namespace ComboxEx
{
    partial class ComboxEx
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComboxEx));
            this.Droppanel = new System.Windows.Forms.Panel();
            this.DroppanelVector = new System.Windows.Forms.Panel();
            this.DropButton = new System.Windows.Forms.PictureBox();
            this.Inputpanel = new System.Windows.Forms.Panel();
            this.backgroundpanel = new System.Windows.Forms.Panel();
            this.textBox = new ComboxEx.MyAccountTextBox();
            this.Droppanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DropButton)).BeginInit();
            this.Inputpanel.SuspendLayout();
            this.backgroundpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Droppanel
            // 
            this.Droppanel.BackColor = System.Drawing.Color.White;
            this.Droppanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Droppanel.BackgroundImage")));
            this.Droppanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Droppanel.Controls.Add(this.DroppanelVector);
            this.Droppanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(7)))));
            this.Droppanel.Location = new System.Drawing.Point(0, 29);
            this.Droppanel.Name = "Droppanel";
            this.Droppanel.Size = new System.Drawing.Size(164, 113);
            this.Droppanel.TabIndex = 8;
            // 
            // DroppanelVector
            // 
            this.DroppanelVector.BackColor = System.Drawing.Color.White;
            this.DroppanelVector.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.DroppanelVector.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(7)))));
            this.DroppanelVector.Location = new System.Drawing.Point(1, 1);
            this.DroppanelVector.Name = "DroppanelVector";
            this.DroppanelVector.Size = new System.Drawing.Size(158, 95);
            this.DroppanelVector.TabIndex = 10;
            // 
            // DropButton
            // 
            this.DropButton.Image = ((System.Drawing.Image)(resources.GetObject("DropButton.Image")));
            this.DropButton.Location = new System.Drawing.Point(136, 1);
            this.DropButton.Name = "DropButton";
            this.DropButton.Size = new System.Drawing.Size(28, 26);
            this.DropButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.DropButton.TabIndex = 7;
            this.DropButton.TabStop = false;
            this.DropButton.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DropButton_MouseClick);
            this.DropButton.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DropButton_MouseDoubleClick);
            this.DropButton.MouseEnter += new System.EventHandler(this.DropButton_MouseEnter);
            this.DropButton.MouseLeave += new System.EventHandler(this.DropButton_MouseLeave);
            // 
            // Inputpanel
            // 
            this.Inputpanel.BackColor = System.Drawing.Color.White;
            this.Inputpanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Inputpanel.BackgroundImage")));
            this.Inputpanel.Controls.Add(this.DropButton);
            this.Inputpanel.Controls.Add(this.backgroundpanel);
            this.Inputpanel.Location = new System.Drawing.Point(0, 0);
            this.Inputpanel.Name = "Inputpanel";
            this.Inputpanel.Size = new System.Drawing.Size(164, 28);
            this.Inputpanel.TabIndex = 9;
            // 
            // backgroundpanel
            // 
            this.backgroundpanel.BackColor = System.Drawing.Color.White;
            this.backgroundpanel.Controls.Add(this.textBox);
            this.backgroundpanel.Location = new System.Drawing.Point(1, 1);
            this.backgroundpanel.Name = "backgroundpanel";
            this.backgroundpanel.Size = new System.Drawing.Size(134, 26);
            this.backgroundpanel.TabIndex = 10;
            this.backgroundpanel.MouseEnter += new System.EventHandler(this.textBox_MouseEnter);
            this.backgroundpanel.MouseLeave += new System.EventHandler(this.textBox_MouseLeave);
            // 
            // textBox
            // 
            this.textBox.BackColor = System.Drawing.Color.White;
            this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox.Font = new System.Drawing.Font("宋体", 12F);
            this.textBox.Location = new System.Drawing.Point(3, 5);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(131, 19);
            this.textBox.TabIndex = 7;
            this.textBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseClick_1);
            this.textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyUp);
            this.textBox.MouseEnter += new System.EventHandler(this.textBox_MouseEnter);
            this.textBox.MouseLeave += new System.EventHandler(this.textBox_MouseLeave);
            this.textBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseClick);
            // 
            // ComboxEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.Inputpanel);
            this.ForeColor = System.Drawing.Color.Transparent;
            this.Name = "ComboxEx";
            this.Size = new System.Drawing.Size(165, 130);
            this.SizeChanged += new System.EventHandler(this.ComboxEx_SizeChanged);
            this.Droppanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DropButton)).EndInit();
            this.Inputpanel.ResumeLayout(false);
            this.backgroundpanel.ResumeLayout(false);
            this.backgroundpanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel Droppanel;
        private System.Windows.Forms.Panel DroppanelVector;
        private System.Windows.Forms.PictureBox DropButton;
        private System.Windows.Forms.Panel Inputpanel;
        private System.Windows.Forms.Panel backgroundpanel;
        private MyAccountTextBox textBox;
        public MouseEventHandler TextBoxMouseDownRightHandler { get { return this.textBoxMouseDownRightHandler; } set { this.textBoxMouseDownRightHandler = value; } }
    }

    public partial class ComboxEx
    {
        public class MyAccountTextBox : TextBox
        {

            public const int WM_PASTE = 0x302;

            public MyAccountTextBox()
                : base()
            {

            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == ComboxEx.MyAccountTextBox.WM_PASTE)
                {
                    IDataObject iData = Clipboard.GetDataObject();
                    if (iData.GetDataPresent(DataFormats.Text))
                    {
                        string text = (string)iData.GetData(DataFormats.Text);
                        if (!System.Text.RegularExpressions.Regex.IsMatch(text, "^[0-9]*[1-9][0-9]*$"))
                        {
                            return;
                        }
                        else
                        {
                            base.WndProc(ref m);
                        }
                    }
                }
                else
                {
                    base.WndProc(ref m);
                }
            }

        }

    }

}
