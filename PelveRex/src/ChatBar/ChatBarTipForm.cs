/*
 * The skinned tip the chat-bar screens show: a run of text pieces (MIXLABELINFO, some drawn as
 * links) beside an optional warning picture, and by ChatBarTip_Type either one OK button
 * (WARNING_COMMON, TIP_WITHLINK), OK and Cancel (WARNING_CONFIRM), OK and Cancel under a check
 * box (TIP_WITHCHECKBOX) or OK and Cancel under a row of radio buttons (TIP_WITHRADIOBUTTON).
 * After ShowDialog the caller reads IsConfirm (OK chosen), GetCheckBoxIsChecked, and
 * GetRadioButtonCheckedIndex, which counts the radio buttons from 1.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;
using PelveRex.ChatBar.Controls;

namespace PelveRex.ChatBar
{
    public class ChatBarTipForm : VallaZaBaseForm
    {
        public enum ChatBarTip_Type
        {
            WARNING_COMMON,
            WARNING_CONFIRM,
            TIP_WITHCHECKBOX,
            TIP_WITHLINK,
            TIP_WITHRADIOBUTTON
        }

        /// <summary>
        /// One piece of the tip's text; link pieces are drawn blue and underlined.
        /// </summary>
        public class MIXLABELINFO
        {
            public int id;
            public bool isLinkType;
            public string text = "";
        }

        private System.ComponentModel.IContainer components = null;
        private PictureBox imagePb;
        private MixLabel contentLabel;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox optionCheckBox;
        private Panel radioPanel;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton okBtn;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton cancelBtn;
        private ChatBarTip_Type tipType;

        /// <summary>
        /// True once OK (the first button) was clicked.
        /// </summary>
        public bool IsConfirm = false;

        public string buttonText1
        {
            set { okBtn.Text = value; }
        }

        public string buttonText2
        {
            set { cancelBtn.Text = value; }
        }

        public ChatBarTipForm(ChatBarTip_Type type, ArrayList content, bool isTopMost)
        {
            tipType = type;
            this.contentLabel = new MixLabel(new Font("宋体", 9F), content == null ? new ArrayList() : content);
            InitializeComponent();

            this.IsResize = false;
            this.FormSystemBtnSet = VallaZaBaseForm.FormSystemBtn.Close;
            SetUnableMaxForm();
            SetCenterScreen();
            this.TopMost = isTopMost;
            this.contentLabel.EventHandlerLinkClk = new EventHandler(delegate { });
            // The label fits its height to the text while it paints; paint it again at that height.
            this.contentLabel.Resize += new EventHandler(delegate { this.contentLabel.Invalidate(); });

            bool oneButton = type == ChatBarTip_Type.WARNING_COMMON || type == ChatBarTip_Type.TIP_WITHLINK;
            this.cancelBtn.Visible = !oneButton;
            if (oneButton)
                this.okBtn.Location = this.cancelBtn.Location;
            this.optionCheckBox.Visible = type == ChatBarTip_Type.TIP_WITHCHECKBOX;
            this.radioPanel.Visible = type == ChatBarTip_Type.TIP_WITHRADIOBUTTON;
            SetIsShowImage(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the warning picture left of the text, or lets the text take its place.
        /// </summary>
        public void SetIsShowImage(bool isShow)
        {
            this.imagePb.Visible = isShow;
            int left = isShow ? this.imagePb.Right + 10 : this.imagePb.Left;
            this.contentLabel.Bounds = new Rectangle(left, this.contentLabel.Top, this.ClientSize.Width - left - 12 + 75, this.contentLabel.Height);
        }

        public void SetCheckBoxText(string text)
        {
            this.optionCheckBox.Texts = text;
            this.optionCheckBox.Text = text;
        }

        public bool GetCheckBoxIsChecked()
        {
            return this.optionCheckBox.Checked;
        }

        /// <summary>
        /// One radio button a text, left to right; the one at checkedIndex (from 1) starts checked,
        /// the first when checkedIndex names none.
        /// </summary>
        public void SetRadioButtonsText(ArrayList texts, int checkedIndex)
        {
            this.radioPanel.Controls.Clear();
            if (texts == null)
                return;
            int x = 0;
            for (int i = 0; i < texts.Count; i++)
            {
                RadioButton rb = new RadioButton();
                rb.Text = (string)texts[i];
                rb.Bounds = new Rectangle(x, 4, TextRenderer.MeasureText(rb.Text, rb.Font).Width + 24, 20);
                rb.Checked = (i + 1 == checkedIndex) || (i == 0 && (checkedIndex < 1 || checkedIndex > texts.Count));
                this.radioPanel.Controls.Add(rb);
                x += rb.Width + 12;
            }
        }

        public int GetRadioButtonsSum()
        {
            return this.radioPanel.Controls.Count;
        }

        /// <summary>
        /// The checked radio button counted from 1, or 0 when none is checked.
        /// </summary>
        public int GetRadioButtonCheckedIndex()
        {
            for (int i = 0; i < this.radioPanel.Controls.Count; i++)
            {
                if (((RadioButton)this.radioPanel.Controls[i]).Checked)
                    return i + 1;
            }
            return 0;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            IsConfirm = true;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            IsConfirm = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.imagePb = new System.Windows.Forms.PictureBox();
            this.optionCheckBox = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            this.radioPanel = new System.Windows.Forms.Panel();
            this.okBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.cancelBtn = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            ((System.ComponentModel.ISupportInitialize)(this.imagePb)).BeginInit();
            this.SuspendLayout();
            // 
            // imagePb
            // 
            this.imagePb.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.imagePb.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
            this.imagePb.Location = new System.Drawing.Point(16, 44);
            this.imagePb.Name = "imagePb";
            this.imagePb.Size = new System.Drawing.Size(32, 32);
            this.imagePb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imagePb.TabStop = false;
            // 
            // contentLabel
            // 
            this.contentLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.contentLabel.Location = new System.Drawing.Point(16, 46);
            this.contentLabel.Name = "contentLabel";
            this.contentLabel.Size = new System.Drawing.Size(340, 60);
            // 
            // optionCheckBox
            // 
            this.optionCheckBox.AutoSize = true;
            this.optionCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.optionCheckBox.Location = new System.Drawing.Point(16, 120);
            this.optionCheckBox.Name = "optionCheckBox";
            this.optionCheckBox.Size = new System.Drawing.Size(200, 20);
            this.optionCheckBox.TabIndex = 1;
            // 
            // radioPanel
            // 
            this.radioPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.radioPanel.Location = new System.Drawing.Point(16, 114);
            this.radioPanel.Name = "radioPanel";
            this.radioPanel.Size = new System.Drawing.Size(340, 28);
            this.radioPanel.TabIndex = 2;
            // 
            // okBtn
            // 
            this.okBtn.BackColor = System.Drawing.Color.Transparent;
            this.okBtn.Location = new System.Drawing.Point(200, 152);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 3;
            this.okBtn.Text = "确定";
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.Location = new System.Drawing.Point(285, 152);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // ChatBarTipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.ClientSize = new System.Drawing.Size(372, 188);
            this.Controls.Add(this.imagePb);
            this.Controls.Add(this.contentLabel);
            this.Controls.Add(this.optionCheckBox);
            this.Controls.Add(this.radioPanel);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Name = "ChatBarTipForm";
            this.ShowICON = true;
            this.ShowInTaskbar = false;
            this.ShowText = true;
            this.Text = "提示";
            ((System.ComponentModel.ISupportInitialize)(this.imagePb)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
