using MelsaRia.RealComControl;

namespace PelveRex.userControl
{
    partial class BottomControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BottomControl));
            this.btnSysMenu = new System.Windows.Forms.PictureBox();
            this.btnRestore = new RealComButtonWithFloat();
            this.btnBackup = new RealComButtonWithFloat();
            this.btnApkInstall = new RealComButtonWithFloat();
            this.btnDataManage = new RealComButtonWithFloat();
            this.btnBlessingSms = new RealComButtonWithFloat();
            this.btnRing = new RealComButtonWithFloat();
            this.btnAddCon = new RealComButtonWithFloat();
            this.btnInvite = new RealComButtonWithFloat();
            this.btnSysSetting = new RealComButtonWithFloat();
            ((System.ComponentModel.ISupportInitialize)(this.btnSysMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSysMenu
            // 
            this.btnSysMenu.Image = ((System.Drawing.Image)(resources.GetObject("btnSysMenu.Image")));
            this.btnSysMenu.Location = new System.Drawing.Point(10, 29);
            this.btnSysMenu.Name = "btnSysMenu";
            this.btnSysMenu.Size = new System.Drawing.Size(34, 27);
            this.btnSysMenu.TabIndex = 2;
            this.btnSysMenu.TabStop = false;
            this.btnSysMenu.MouseClick += new System.Windows.Forms.MouseEventHandler(this.setPanel_MouseClick);
            // 
            // btnRestore
            // 
            this.btnRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnRestore.Location = new System.Drawing.Point(220, 3);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(50, 17);
            this.btnRestore.TabIndex = 11;
            this.btnRestore.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnRestore_MouseClick);
            // 
            // btnBackup
            // 
            this.btnBackup.BackColor = System.Drawing.Color.Transparent;
            this.btnBackup.Location = new System.Drawing.Point(166, 3);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(50, 17);
            this.btnBackup.TabIndex = 10;
            this.btnBackup.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnBackup_MouseClick);
            // 
            // btnApkInstall
            // 
            this.btnApkInstall.BackColor = System.Drawing.Color.Transparent;
            this.btnApkInstall.Location = new System.Drawing.Point(88, 3);
            this.btnApkInstall.Name = "btnApkInstall";
            this.btnApkInstall.Size = new System.Drawing.Size(68, 17);
            this.btnApkInstall.TabIndex = 9;
            this.btnApkInstall.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnInstallApk_MouseClick);
            // 
            // btnDataManage
            // 
            this.btnDataManage.BackColor = System.Drawing.Color.Transparent;
            this.btnDataManage.Location = new System.Drawing.Point(8, 3);
            this.btnDataManage.Name = "btnDataManage";
            this.btnDataManage.Size = new System.Drawing.Size(68, 17);
            this.btnDataManage.TabIndex = 8;
            this.btnDataManage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnDataManage_MouseClick);
            // 
            // btnBlessingSms
            // 
            this.btnBlessingSms.BackColor = System.Drawing.Color.Transparent;
            this.btnBlessingSms.Location = new System.Drawing.Point(176, 30);
            this.btnBlessingSms.Name = "btnBlessingSms";
            this.btnBlessingSms.Size = new System.Drawing.Size(18, 18);
            this.btnBlessingSms.TabIndex = 7;
            this.btnBlessingSms.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnBlessingSms_MouseClick);
            this.btnBlessingSms.MouseLeave += new System.EventHandler(this.btnSysSetting_MouseLeave);
            this.btnBlessingSms.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnSysSetting_MouseMove);
            // 
            // btnRing
            // 
            this.btnRing.BackColor = System.Drawing.Color.Transparent;
            this.btnRing.Location = new System.Drawing.Point(146, 30);
            this.btnRing.Name = "btnRing";
            this.btnRing.Size = new System.Drawing.Size(18, 18);
            this.btnRing.TabIndex = 6;
            this.btnRing.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnRing_MouseClick);
            this.btnRing.MouseLeave += new System.EventHandler(this.btnSysSetting_MouseLeave);
            this.btnRing.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnSysSetting_MouseMove);
            // 
            // btnAddCon
            // 
            this.btnAddCon.BackColor = System.Drawing.Color.Transparent;
            this.btnAddCon.Location = new System.Drawing.Point(117, 30);
            this.btnAddCon.Name = "btnAddCon";
            this.btnAddCon.Size = new System.Drawing.Size(18, 18);
            this.btnAddCon.TabIndex = 5;
            this.btnAddCon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnAddCon_MouseClick);
            this.btnAddCon.MouseLeave += new System.EventHandler(this.btnSysSetting_MouseLeave);
            this.btnAddCon.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnSysSetting_MouseMove);
            // 
            // btnInvite
            // 
            this.btnInvite.BackColor = System.Drawing.Color.Transparent;
            this.btnInvite.Location = new System.Drawing.Point(85, 30);
            this.btnInvite.Name = "btnInvite";
            this.btnInvite.Size = new System.Drawing.Size(18, 18);
            this.btnInvite.TabIndex = 4;
            this.btnInvite.MouseClick += new System.Windows.Forms.MouseEventHandler(this.InvitePanel_Click);
            this.btnInvite.MouseLeave += new System.EventHandler(this.btnSysSetting_MouseLeave);
            this.btnInvite.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnSysSetting_MouseMove);
            // 
            // btnSysSetting
            // 
            this.btnSysSetting.BackColor = System.Drawing.Color.Transparent;
            this.btnSysSetting.Location = new System.Drawing.Point(54, 30);
            this.btnSysSetting.Name = "btnSysSetting";
            this.btnSysSetting.Size = new System.Drawing.Size(18, 18);
            this.btnSysSetting.TabIndex = 3;
            // 
            // BottomControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.btnApkInstall);
            this.Controls.Add(this.btnDataManage);
            this.Controls.Add(this.btnBlessingSms);
            this.Controls.Add(this.btnRing);
            this.Controls.Add(this.btnAddCon);
            this.Controls.Add(this.btnInvite);
            this.Controls.Add(this.btnSysSetting);
            this.Controls.Add(this.btnSysMenu);
            this.Name = "BottomControl";
            this.Size = new System.Drawing.Size(294, 57);
            ((System.ComponentModel.ISupportInitialize)(this.btnSysMenu)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox btnSysMenu;
        private RealComButtonWithFloat btnSysSetting;
        private RealComButtonWithFloat btnInvite;
        private RealComButtonWithFloat btnAddCon;
        private RealComButtonWithFloat btnRing;
        private RealComButtonWithFloat btnBlessingSms;
        private RealComButtonWithFloat btnDataManage;
        private RealComButtonWithFloat btnApkInstall;
        private RealComButtonWithFloat btnBackup;
        private RealComButtonWithFloat btnRestore;
    }
}
