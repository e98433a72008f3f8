/*
 * Asks, over the chat window that opens it, whether a message for a contact who is not on line
 * should go out as an SMS. returnIssend tells whether "发送" was chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelsaRia.VallaZaForm
{
    public class OffLineNoticeForm : VallaZaBaseForm
    {
        private bool isSend = false;

        public OffLineNoticeForm(Form owner)
        {
            this.Owner = owner;
            this.Text = "提示";
            this.ClientSize = new Size(320, 160);
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.IsResize = false;
            this.SetUnableMaxForm();
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;

            Label lbContent = new Label();
            lbContent.BackColor = Color.Transparent;
            lbContent.Bounds = new Rectangle(20, 40, 280, 70);
            lbContent.TextAlign = ContentAlignment.MiddleCenter;
            lbContent.Text = "对方不在线，消息将以短信发送。是否发送？";
            this.Controls.Add(lbContent);

            Button btnSend = new Button();
            btnSend.Text = "发送";
            btnSend.Bounds = new Rectangle(140, 122, 75, 25);
            btnSend.Click += delegate { isSend = true; this.Close(); };
            this.Controls.Add(btnSend);

            Button btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.Bounds = new Rectangle(225, 122, 75, 25);
            btnCancel.Click += delegate { this.Close(); };
            this.Controls.Add(btnCancel);
            this.CancelButton = btnCancel;
        }

        public bool returnIssend()
        {
            return isSend;
        }
    }
}
