/*
 * Builds the contact dialog's controls. It places a scrolling plContacts panel, holding at first
 * only a ticked select-all box, above the add and delete choices and a confirm button; one checkbox
 * per contact is added to that panel at load.
 */
using System.ComponentModel;
using System.Windows.Forms;
using MelsaRia.VallaZaControl.VallaZaButton;
using MelsaRia.VallaZaForm;
using PelveRex.userControl;
using LoginBusiness;
using System;

namespace PelveRex
{
    partial class ShowNewContactFromCacheForm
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
            // Owned components are released only on an explicit dispose, not when finalizing; the
            // base form is always disposed afterwards.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowNewContactFromCacheForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnConfirm = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.rbAdd = new System.Windows.Forms.RadioButton();
            this.rbDel = new System.Windows.Forms.RadioButton();
            this.rbRemindAgain = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.plContacts = new PelveRex.userControl.CloudRealPanel();
            this.cbSelectAll = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.panel1.SuspendLayout();
            this.plContacts.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(24, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(341, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "检测到您曾执行过添加陌生人为联系人操作，确定将下列陌生人";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(25, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "添加为联系人吗？";
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = System.Drawing.Color.Transparent;
            this.btnConfirm.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnConfirm.BackImg")));
            this.btnConfirm.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnConfirm.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnConfirm.Location = new System.Drawing.Point(290, 224);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 6;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = false;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // rbAdd
            // 
            this.rbAdd.BackColor = System.Drawing.Color.Transparent;
            this.rbAdd.Checked = true;
            this.rbAdd.Location = new System.Drawing.Point(26, 209);
            this.rbAdd.MinimumSize = new System.Drawing.Size(15, 15);
            this.rbAdd.Name = "rbAdd";
            this.rbAdd.Size = new System.Drawing.Size(86, 15);
            this.rbAdd.TabIndex = 7;
            this.rbAdd.TabStop = true;
            this.rbAdd.Text = "添加进手机";
            this.rbAdd.UseVisualStyleBackColor = false;
            // 
            // rbDel
            // 
            this.rbDel.BackColor = System.Drawing.Color.Transparent;
            this.rbDel.Location = new System.Drawing.Point(26, 232);
            this.rbDel.MinimumSize = new System.Drawing.Size(15, 15);
            this.rbDel.Name = "rbDel";
            this.rbDel.Size = new System.Drawing.Size(131, 20);
            this.rbDel.TabIndex = 8;
            this.rbDel.Text = "不添加，并删除记录";
            this.rbDel.UseVisualStyleBackColor = false;
            // 
            // rbRemindAgain
            // 
            this.rbRemindAgain.BackColor = System.Drawing.Color.Transparent;
            this.rbRemindAgain.Location = new System.Drawing.Point(26, 255);
            this.rbRemindAgain.MinimumSize = new System.Drawing.Size(15, 15);
            this.rbRemindAgain.Name = "rbRemindAgain";
            this.rbRemindAgain.Size = new System.Drawing.Size(71, 15);
            this.rbRemindAgain.TabIndex = 9;
            this.rbRemindAgain.Text = "下次提醒";
            this.rbRemindAgain.UseVisualStyleBackColor = false;
            this.rbRemindAgain.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.rbRemindAgain);
            this.panel1.Controls.Add(this.btnConfirm);
            this.panel1.Controls.Add(this.rbDel);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.rbAdd);
            this.panel1.Controls.Add(this.plContacts);
            this.panel1.Location = new System.Drawing.Point(2, 31);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(389, 254);
            this.panel1.TabIndex = 10;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // plContacts
            // 
            this.plContacts.AutoScroll = true;
            this.plContacts.BackColor = System.Drawing.Color.Transparent;
            this.plContacts.Controls.Add(this.cbSelectAll);
            this.plContacts.Location = new System.Drawing.Point(24, 62);
            this.plContacts.Name = "plContacts";
            this.plContacts.Size = new System.Drawing.Size(338, 127);
            this.plContacts.TabIndex = 5;
            // 
            // cbSelectAll
            // 
            this.cbSelectAll.BackColor = System.Drawing.Color.Transparent;
            this.cbSelectAll.Checked = true;
            this.cbSelectAll.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.Checked;
            this.cbSelectAll.Enabled_ = true;
            this.cbSelectAll.IsEllipsisCharacter = false;
            this.cbSelectAll.Location = new System.Drawing.Point(4, 4);
            this.cbSelectAll.MinimumSize = new System.Drawing.Size(15, 15);
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.Size = new System.Drawing.Size(43, 15);
            this.cbSelectAll.TabIndex = 0;
            this.cbSelectAll.Texts = "全选";
            this.cbSelectAll.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cbSelectAll_MouseClick);
            this.cbSelectAll.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.cbSelectAll_MouseClick);
            // 
            // ShowNewContactFromCacheForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 286);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ShowNewContactFromCacheForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "提示";
            this.Load += new System.EventHandler(this.ShowNewContactFromCacheForm_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.plContacts.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Holds cbSelectAll plus one generated checkbox per contact; every other child's Tag is
        /// that contact's index in the list.
        /// </summary>
        private userControl.CloudRealPanel plContacts;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton btnConfirm;
        private System.Windows.Forms.RadioButton rbAdd;
        private System.Windows.Forms.RadioButton rbDel;
        /// <summary>
        /// Hidden, so the user can only choose adding or deleting.
        /// </summary>
        private System.Windows.Forms.RadioButton rbRemindAgain;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox cbSelectAll;
        private System.Windows.Forms.Panel panel1;
    }
}
