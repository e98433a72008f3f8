/*
 * Skinned question box: shows the question it is given with OK and Cancel buttons. After
 * ShowDialog returns, isSelectedOK tells whether OK was chosen; Cancel or the close button leave
 * it false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex
{
    public class VallaZaConfirmForm : VallaZaExceptionTipForm
    {
        public bool isSelectedOK = false;
        protected Button btnCancel;

        public VallaZaConfirmForm(string content)
            : base(content)
        {
            btnOK.Left = 140;
            btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消";
            btnCancel.Bounds = new Rectangle(225, 122, 75, 25);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            this.Controls.Add(btnCancel);
            this.CancelButton = btnCancel;
        }

        protected override void btnOK_Click(object sender, EventArgs e)
        {
            isSelectedOK = true;
            base.btnOK_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            isSelectedOK = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
