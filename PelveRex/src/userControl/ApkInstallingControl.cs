/*
 * One row of the APK install window: the package's icon, name, version and size, and a state
 * label that reads "正在安装..." until setFinished reports the outcome ("安装成功" in green, or
 * "安装失败" in red followed by adb's reason). The install window finds a row by the file path
 * in _apkInfo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl
{
    public class ApkInstallingControl : UserControl
    {
        public ApkInstallControl.APKINFO _apkInfo;

        private PictureBox pbApkIcon;
        private Label lbApkName;
        private Label lbApkVersion;
        private Label lbApkSize;
        private Label lbState;

        public ApkInstallingControl(ApkInstallControl.APKINFO apkInfo)
        {
            InitializeComponent();
            _apkInfo = apkInfo;
            pbApkIcon.Image = apkInfo.apkIcon;
            lbApkName.Text = apkInfo.apkName;
            lbApkVersion.Text = apkInfo.apkVersion;
            lbApkSize.Text = apkInfo.apkSize;
        }

        private void InitializeComponent()
        {
            this.pbApkIcon = new System.Windows.Forms.PictureBox();
            this.lbApkName = new System.Windows.Forms.Label();
            this.lbApkVersion = new System.Windows.Forms.Label();
            this.lbApkSize = new System.Windows.Forms.Label();
            this.lbState = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbApkIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // pbApkIcon
            // 
            this.pbApkIcon.Location = new System.Drawing.Point(6, 4);
            this.pbApkIcon.Name = "pbApkIcon";
            this.pbApkIcon.Size = new System.Drawing.Size(32, 32);
            this.pbApkIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbApkIcon.TabStop = false;
            // 
            // lbApkName
            // 
            this.lbApkName.AutoEllipsis = true;
            this.lbApkName.Location = new System.Drawing.Point(44, 4);
            this.lbApkName.Name = "lbApkName";
            this.lbApkName.Size = new System.Drawing.Size(150, 14);
            // 
            // lbApkVersion
            // 
            this.lbApkVersion.AutoEllipsis = true;
            this.lbApkVersion.ForeColor = System.Drawing.Color.Gray;
            this.lbApkVersion.Location = new System.Drawing.Point(44, 22);
            this.lbApkVersion.Name = "lbApkVersion";
            this.lbApkVersion.Size = new System.Drawing.Size(90, 14);
            // 
            // lbApkSize
            // 
            this.lbApkSize.ForeColor = System.Drawing.Color.Gray;
            this.lbApkSize.Location = new System.Drawing.Point(140, 22);
            this.lbApkSize.Name = "lbApkSize";
            this.lbApkSize.Size = new System.Drawing.Size(60, 14);
            // 
            // lbState
            // 
            this.lbState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbState.AutoEllipsis = true;
            this.lbState.Location = new System.Drawing.Point(200, 4);
            this.lbState.Name = "lbState";
            this.lbState.Size = new System.Drawing.Size(150, 32);
            this.lbState.Text = "正在安装...";
            this.lbState.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ApkInstallingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pbApkIcon);
            this.Controls.Add(this.lbApkName);
            this.Controls.Add(this.lbApkVersion);
            this.Controls.Add(this.lbApkSize);
            this.Controls.Add(this.lbState);
            this.Name = "ApkInstallingControl";
            this.Size = new System.Drawing.Size(356, 40);
            ((System.ComponentModel.ISupportInitialize)(this.pbApkIcon)).EndInit();
            this.ResumeLayout(false);
        }

        public void setFinished(bool isSucc, string err)
        {
            if (isSucc)
            {
                lbState.ForeColor = Color.Green;
                lbState.Text = "安装成功";
            }
            else
            {
                lbState.ForeColor = Color.Red;
                lbState.Text = string.IsNullOrWhiteSpace(err) ? "安装失败" : "安装失败：" + err;
            }
        }
    }
}
