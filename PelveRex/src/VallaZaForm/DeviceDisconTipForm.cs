/*
 * Notice that slides up at the bottom right when the phone's link is lost. It only informs: the
 * main window locks itself and unlocks when the phone comes back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelsaRia.VallaZaForm
{
    public class DeviceDisconTipForm : VallaZaBaseForm
    {
        public DeviceDisconTipForm()
        {
            this.Text = "手机连接提示";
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
            lbContent.Text = "手机连接已断开，请检查USB数据线并重新连接手机。";
            this.Controls.Add(lbContent);

            Button btnOK = new Button();
            btnOK.Text = "确定";
            btnOK.Bounds = new Rectangle(172, 104, 72, 25);
            btnOK.Click += delegate { this.Close(); };
            this.Controls.Add(btnOK);
        }
    }
}
