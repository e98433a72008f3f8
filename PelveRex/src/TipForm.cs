/*
 * Small notice that shows itself at the place its creator gives it (bottom right of the screen)
 * once the creator's code has run: a success or failure mark and the text of label2. With
 * isAutoClose it closes after five seconds. Clicking the text raises ContentClkEventHandler and
 * closes the notice; closing empties label2, so an owner that keeps the notice can tell it is gone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;

namespace PelveRex
{
    public class TipForm : VallaZaBaseForm
    {
        public Label label1;
        public Label label2;
        public event EventHandler ContentClkEventHandler;
        private Timer timer = new Timer();
        private bool isAutoClose;

        public TipForm(bool isAutoClose, bool isSucc)
        {
            this.isAutoClose = isAutoClose;
            this.Text = "提示";
            this.ClientSize = new Size(260, 110);
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.IsResize = false;
            this.SetUnableMaxForm();
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            this.TopMost = true;

            label1 = new Label();
            label1.BackColor = Color.Transparent;
            label1.Bounds = new Rectangle(14, 44, 32, 32);
            label1.Font = new Font(this.Font.FontFamily, 16F);
            label1.ForeColor = isSucc ? Color.ForestGreen : Color.Firebrick;
            label1.Text = isSucc ? "✔" : "✖";
            this.Controls.Add(label1);

            label2 = new Label();
            label2.BackColor = Color.Transparent;
            label2.Bounds = new Rectangle(50, 36, 196, 60);
            label2.TextAlign = ContentAlignment.MiddleLeft;
            label2.Cursor = Cursors.Hand;
            label2.Click += new EventHandler(label2_Click);
            this.Controls.Add(label2);

            // 创建者设好位置和内容后再显示
            timer.Interval = 1;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                this.Show();
                timer.Interval = 5000;
                if (!isAutoClose)
                    timer.Stop();
            }
            else
            {
                timer.Stop();
                this.Close();
            }
        }

        /// <summary>
        /// 更换提示内容
        /// </summary>
        public void CallTipFormChangeText(string text)
        {
            if (this.InvokeRequired)
                this.Invoke(new Action<string>(CallTipFormChangeText), text);
            else
                label2.Text = text;
        }

        private void label2_Click(object sender, EventArgs e)
        {
            if (ContentClkEventHandler != null)
                ContentClkEventHandler(this, e);
            this.Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            timer.Stop();
            label2.Text = "";
            base.OnFormClosed(e);
        }
    }
}
