/*
 * Asks whether a restore should clear the old data or keep both sets, and leaves the answer in
 * public fields for the caller to read after the form closes. isConfirm becomes true only through
 * the confirm button.
 */
using System;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;

namespace PelveRex
{
    public partial class RestoreTipForm : VallaZaBaseForm
    {
        public Boolean isConfirm = false;
        /// <summary>
        /// 0，清空旧数据
        /// 1，新旧数据并存
        /// 
        /// </summary>
        public byte clearType = 0x00;

        public RestoreTipForm()
        {
            InitializeComponent();

            #region form skin

            base.SetCenterScreen();
            base.SetUnableMaxForm();
            base.IsResize = false;
            base.FormSystemBtnSet = FormSystemBtn.UnableMinAndMax;
            //form background image
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            //form title font color
            base.FormTitleForeClr = Common_s.FormTitleForeColor;

            #endregion
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void confirmBtn_Click(object sender, EventArgs e)
        {
            this.isConfirm = true;
            // radioButton1 starts checked, so clearType becomes 0 (clear) unless radioButton2 was
            // chosen, which gives 1 (keep both).
            if (radioButton1.Checked)
            {
                this.clearType = 0x00;
            }
            else if (radioButton2.Checked)
            {
                this.clearType = 0x01;
            }
            this.Close();
        }
    }
}
