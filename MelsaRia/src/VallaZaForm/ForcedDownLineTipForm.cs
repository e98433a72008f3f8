/*
 * Notice shown when the server has put the account off line because it logged in elsewhere. It
 * offers "重新登录" and "确定"; IfLogin tells whether the user chose to log in again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelsaRia.VallaZaForm
{
    public class ForcedDownLineTipForm : VallaZaBaseForm
    {
        private bool isLogin = false;

        public ForcedDownLineTipForm()
        {
            this.Text = "下线通知";
            this.ClientSize = new Size(260, 140);
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.IsResize = false;
            this.SetUnableMaxForm();
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            this.TopMost = true;

            Label lbContent = new Label();
            lbContent.BackColor = Color.Transparent;
            lbContent.Bounds = new Rectangle(16, 38, 228, 56);
            lbContent.Text = "您的账号已在其他地方登录，您已被迫下线。";
            this.Controls.Add(lbContent);

            Button btnLogin = new Button();
            btnLogin.Text = "重新登录";
            btnLogin.Bounds = new Rectangle(84, 104, 80, 25);
            btnLogin.Click += delegate { isLogin = true; this.Close(); };
            this.Controls.Add(btnLogin);

            Button btnOK = new Button();
            btnOK.Text = "确定";
            btnOK.Bounds = new Rectangle(172, 104, 72, 25);
            btnOK.Click += delegate { this.Close(); };
            this.Controls.Add(btnOK);
        }

        /// <summary>
        /// 用户是否选择了重新登录
        /// </summary>
        public bool IfLogin()
        {
            return isLogin;
        }
    }
}
