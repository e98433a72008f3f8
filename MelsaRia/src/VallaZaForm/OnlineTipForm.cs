/*
 * Notice that a friend has come on line, shown at the place its creator gives it. SetContent puts
 * the friend's name in it; it closes after five seconds, and clicking the text brings the main
 * window forward.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelsaRia.VallaZaForm
{
    public class OnlineTipForm : VallaZaBaseForm
    {
        private Form mainForm;
        private Label lbContent;
        private Timer closeTimer = new Timer();

        public OnlineTipForm(Form mainForm, string userName, int userId, string phoneNumber)
        {
            this.mainForm = mainForm;
            this.Text = "好友上线";
            this.ClientSize = new Size(260, 110);
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.IsResize = false;
            this.SetUnableMaxForm();
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            this.TopMost = true;

            lbContent = new Label();
            lbContent.BackColor = Color.Transparent;
            lbContent.Bounds = new Rectangle(16, 36, 228, 60);
            lbContent.TextAlign = ContentAlignment.MiddleCenter;
            lbContent.Cursor = Cursors.Hand;
            lbContent.Click += new EventHandler(lbContent_Click);
            this.Controls.Add(lbContent);
            SetContent(userName);

            closeTimer.Interval = 5000;
            closeTimer.Tick += delegate { closeTimer.Stop(); this.Close(); };
        }

        public void SetContent(string userName)
        {
            lbContent.Text = userName + " 上线了";
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            closeTimer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            closeTimer.Stop();
            base.OnFormClosed(e);
        }

        private void lbContent_Click(object sender, EventArgs e)
        {
            if (mainForm != null && !mainForm.IsDisposed)
            {
                mainForm.Show();
                if (mainForm.WindowState == FormWindowState.Minimized)
                    mainForm.WindowState = FormWindowState.Normal;
                mainForm.Activate();
            }
            this.Close();
        }
    }
}
