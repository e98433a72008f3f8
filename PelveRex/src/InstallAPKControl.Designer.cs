using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex
{
    partial class InstallAPKControl : UserControl
    {
        private string _apkName = "";
        private string _apkPath = "";
        private System.Windows.Forms.Label apkNameLabel;
        private System.Windows.Forms.Label installStatelabel;
        private System.Windows.Forms.Label errorMessageLabel;
        private PictureBox pictureBox1;
        #region [属性:安装包路径]
        public string ApkPath
        {
            get { return _apkPath; }
            set
            {
                _apkPath = value;
                int index = _apkPath.LastIndexOf("\\");
                if (index > 0)
                {
                    _apkName = _apkPath.Substring(index + 1, (_apkPath.Length - index) - 1);
                }
                else
                {
                    _apkName = _apkPath;
                }
                apkNameLabel.Text = _apkName + "";
            }
        }
        #endregion

        private string _errorMessage = "";
        #region [属性:安装出错信息]
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public InstallAPKControl()
        {
            InitializeComponent();
            apkNameLabel.Text = _apkName;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallAPKControl));
            this.apkNameLabel = new System.Windows.Forms.Label();
            this.installStatelabel = new System.Windows.Forms.Label();
            this.errorMessageLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // apkNameLabel
            // 
            this.apkNameLabel.Location = new System.Drawing.Point(12, 4);
            this.apkNameLabel.Name = "apkNameLabel";
            this.apkNameLabel.Size = new System.Drawing.Size(207, 12);
            this.apkNameLabel.TabIndex = 0;
            this.apkNameLabel.Text = "label1";
            // 
            // installStatelabel
            // 
            this.installStatelabel.AutoSize = true;
            this.installStatelabel.Location = new System.Drawing.Point(257, 4);
            this.installStatelabel.Name = "installStatelabel";
            this.installStatelabel.Size = new System.Drawing.Size(77, 12);
            this.installStatelabel.TabIndex = 1;
            this.installStatelabel.Text = "正在准备安装";
            // 
            // errorMessageLabel
            // 
            this.errorMessageLabel.AutoSize = true;
            this.errorMessageLabel.Location = new System.Drawing.Point(14, 24);
            this.errorMessageLabel.Name = "errorMessageLabel";
            this.errorMessageLabel.Size = new System.Drawing.Size(0, 12);
            this.errorMessageLabel.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(236, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // InstallAPKControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.errorMessageLabel);
            this.Controls.Add(this.installStatelabel);
            this.Controls.Add(this.apkNameLabel);
            this.Name = "InstallAPKControl";
            this.Size = new System.Drawing.Size(352, 39);
            this.Load += new System.EventHandler(this.InstallAPKControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private void InstallAPKControl_Load(object sender, EventArgs e)
        {
            System.Drawing.Graphics g = installStatelabel.CreateGraphics();
            string textInstallState = installStatelabel.Text;
            if (String.IsNullOrWhiteSpace(textInstallState))
            {
                textInstallState = "六个大字是呀";
            }
            System.Drawing.SizeF s = g.MeasureString(textInstallState, installStatelabel.Font);
            g.Dispose();
            installStatelabel.Location = new Point((int)(this.Width - s.Width) - 5, installStatelabel.Location.Y);
            pictureBox1.Location = new Point(installStatelabel.Location.X - pictureBox1.Width - 3, pictureBox1.Location.Y);
            apkNameLabel.AutoEllipsis = true;
            errorMessageLabel.ForeColor = Color.Gray;
        }
    }
}
