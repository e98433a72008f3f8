/*
 * Skinned message box: shows the text it is given under the title "提示" with one OK button and
 * the close button; either one closes it. Callers build it with the text and call ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;

namespace PelveRex
{
    public class VallaZaExceptionTipForm : VallaZaBaseForm
    {
        protected Label lbContent;
        protected Button btnOK;

        public VallaZaExceptionTipForm(string content)
        {
            this.Text = "提示";
            this.ClientSize = new Size(320, 160);
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.IsResize = false;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
            this.ShowInTaskbar = false;
            this.TopMost = true;

            lbContent = new Label();
            lbContent.Name = "lbContent";
            lbContent.BackColor = Color.Transparent;
            lbContent.Bounds = new Rectangle(20, 40, 280, 70);
            lbContent.TextAlign = ContentAlignment.MiddleCenter;
            lbContent.Text = content;
            this.Controls.Add(lbContent);

            btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = "确定";
            btnOK.Bounds = new Rectangle(225, 122, 75, 25);
            btnOK.Click += new EventHandler(btnOK_Click);
            this.Controls.Add(btnOK);
            this.AcceptButton = btnOK;
        }

        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
