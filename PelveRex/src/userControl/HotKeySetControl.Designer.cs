using System;
using System.Windows.Forms;
namespace PelveRex.userControl
{
    partial class HotKeySetControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HotKeySetControl));
            this.radioButton_Ctrl = new System.Windows.Forms.RadioButton();
            this.radioButton_Enter = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tbHotKeys = new PelveRex.userControl.HotKeyTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButton_Ctrl
            // 
            this.radioButton_Ctrl.AutoSize = true;
            this.radioButton_Ctrl.Location = new System.Drawing.Point(30, 74);
            this.radioButton_Ctrl.Name = "radioButton_Ctrl";
            this.radioButton_Ctrl.Size = new System.Drawing.Size(131, 16);
            this.radioButton_Ctrl.TabIndex = 1;
            this.radioButton_Ctrl.TabStop = true;
            this.radioButton_Ctrl.Text = "按Ctrl+Enter键发送";
            this.radioButton_Ctrl.UseVisualStyleBackColor = true;
            this.radioButton_Ctrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseUp);
            // 
            // radioButton_Enter
            // 
            this.radioButton_Enter.AutoSize = true;
            this.radioButton_Enter.Location = new System.Drawing.Point(30, 52);
            this.radioButton_Enter.Name = "radioButton_Enter";
            this.radioButton_Enter.Size = new System.Drawing.Size(101, 16);
            this.radioButton_Enter.TabIndex = 0;
            this.radioButton_Enter.TabStop = true;
            this.radioButton_Enter.Text = "按Enter键发送";
            this.radioButton_Enter.UseVisualStyleBackColor = true;
            this.radioButton_Enter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(4, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 12);
            this.label1.TabIndex = 32;
            this.label1.Text = "发送消息";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(5, 115);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 12);
            this.label2.TabIndex = 34;
            this.label2.Text = "其他热键";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 150);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 36;
            this.label3.Text = "截屏";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.InitialImage")));
            this.pictureBox2.Location = new System.Drawing.Point(63, 115);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(336, 12);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 35;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(62, 18);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(336, 12);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 33;
            this.pictureBox1.TabStop = false;
            // 
            // tbHotKeys
            // 
            this.tbHotKeys.HostKey = System.Windows.Forms.Keys.None;
            this.tbHotKeys.HotKeysResult = System.Windows.Forms.Keys.None;
            this.tbHotKeys.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbHotKeys.Location = new System.Drawing.Point(65, 145);
            this.tbHotKeys.Name = "tbHotKeys";
            this.tbHotKeys.Size = new System.Drawing.Size(166, 21);
            this.tbHotKeys.TabIndex = 37;
            this.tbHotKeys.TextChangedEvent = null;
            // 
            // HotKeySetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.tbHotKeys);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.radioButton_Ctrl);
            this.Controls.Add(this.radioButton_Enter);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "HotKeySetControl";
            this.Size = new System.Drawing.Size(414, 400);
            this.Load += new System.EventHandler(this.HotKeySetControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private RadioButton radioButton_Ctrl;
        private RadioButton radioButton_Enter;
        private PictureBox pictureBox1;
        private Label label1;
        private PictureBox pictureBox2;
        private Label label2;
        private Label label3;
        private HotKeyTextBox tbHotKeys;
    }
}
