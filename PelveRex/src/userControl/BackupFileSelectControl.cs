/*
 * One row of a backup-file list: a radio button and a label that turn light blue while the pointer
 * moves over them and white when it leaves. The row keeps a file path for its owner, which sets
 * and reads it through BackupFilePath. Radio button clicks are passed to the handler the owner
 * assigns. Each row is its own container, so Windows Forms does not group radio buttons across
 * rows. Checked state across rows must therefore be managed through SetRadioButtonChecked and
 * GetIsChecked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia;
using PelveRex;
namespace PelveRex.userControl
{
    public class BackupFileSelectControl : UserControl
    {
        /// <summary>
        /// Null until the owner assigns it; clicks are then dropped silently.
        /// </summary>
        private EventHandler radioButtonChangeCheckHandler;
        private RadioButton radioButton1;
        private Label label1;
        public EventHandler RadioButtonChangeCheckHandler
        {
            get { return radioButtonChangeCheckHandler; }
            set { radioButtonChangeCheckHandler = value; }
        }
        /// <summary>
        /// Not displayed anywhere in the row; it only carries the path for the caller.
        /// </summary>
        private string backupFilePath = null;
        public string BackupFilePath
        {
            get { return backupFilePath; }
            set { backupFilePath = value; }
        }
        public BackupFileSelectControl(string radioButtonText, string labelText)
        {
            InitializeComponent();
            // Widens the button from the designer's 200 px to 210 px. With AutoEllipsis on, long
            // text is cut off with "..." and ends at x 214, before the label at x 231.
            radioButton1.Size = new System.Drawing.Size(210, 16);
            radioButton1.AutoEllipsis = true;
            label1.AutoEllipsis = true;
            radioButton1.Text = radioButtonText;
            label1.Text = labelText;
        }
        /// <summary>
        /// Hooked to MouseMove of the row, the radio button and the label. A child's MouseLeave can
        /// turn the row white while the pointer is still on the row, and the next move turns it
        /// blue again.
        /// </summary>
        private void BackupFileSelectControl_MouseMove(object sender, MouseEventArgs e)
        {
            this.BackColor = Color.FromArgb(210, 236, 249);
        }

        private void BackupFileSelectControl_MouseLeave(object sender, EventArgs e)
        {
            this.BackColor = Color.White;
        }
        public void SetRadioButtonChecked(bool isChecked)
        {
            radioButton1.Checked = isChecked;
        }

        public bool GetIsChecked()
        {
            return radioButton1.Checked;
        }

        /// <summary>
        /// The sender passed on is the inner RadioButton, not this control.
        /// </summary>
        private void radioButton1_Click(object sender, EventArgs e)
        {
            if (null != radioButtonChangeCheckHandler)
            {
                radioButtonChangeCheckHandler(sender, e);
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // radioButton1
            // 
            this.radioButton1.Location = new System.Drawing.Point(4, 6);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(200, 16);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "radioButton1";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Click += new System.EventHandler(this.radioButton1_Click);
            this.radioButton1.MouseLeave += new System.EventHandler(this.BackupFileSelectControl_MouseLeave);
            this.radioButton1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BackupFileSelectControl_MouseMove);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(231, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "label1";
            this.label1.MouseLeave += new System.EventHandler(this.BackupFileSelectControl_MouseLeave);
            this.label1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BackupFileSelectControl_MouseMove);
            // 
            // BackupFileSelectControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioButton1);
            this.Name = "BackupFileSelectControl";
            this.Size = new System.Drawing.Size(347, 29);
            this.MouseLeave += new System.EventHandler(this.BackupFileSelectControl_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BackupFileSelectControl_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }//end class

}//end ns
