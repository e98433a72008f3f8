/*
 * Shows a modal choice between removing an account only from the list and deleting all of its
 * record files. After the dialog closes, the caller reads IsConfirm and then Type. Confirm sets
 * Type to 1 for all files or 0 for list only, and sets IsConfirm to true.
 */
using System;
using System.Windows.Forms;
using MelsaRia.RealComForm;

namespace PelveRex
{
    public partial class DeleteUserInfoTipForm : RealComBaseForm
    {
        /// <summary>
        /// This stays false when the dialog is dismissed with cancel or the close button, so Type
        /// should only be read when it is true.
        /// </summary>
        private bool isConfirm = false;
        private byte type = 0;
        public DeleteUserInfoTipForm()
        {
            InitializeComponent();
            //样式
            this.IsResize = false;
            this.FormSystemBtnSet = RealComBaseForm.FormSystemBtn.OnlyClose;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            //drag
            Common_s.SetControlDrag(this.pictureBox1, this);
            Common_s.SetControlDrag(this.label1, this);
        }

        public bool IsConfirm
        {
            set
            {
                isConfirm = value;
            }
            get
            {
                return isConfirm;
            }
        }
        public byte Type
        {
            set
            {
                type = value;
            }
            get
            {
                return type;
            }
        }

        private void confirmBtn_Click(object sender, EventArgs e)
        {
            // If neither option is checked, type keeps its previous value; rbDelId starts checked,
            // so normally one of the two options is selected.
            if (this.rbDelAllInfo.Checked)
            {
                this.type = 1;
            }
            else if (this.rbDelId.Checked)
            {
                this.type = 0;
            }
            // This is set before Close so the flag is already true when the caller regains
            // control.
            this.isConfirm = true;
            this.Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
