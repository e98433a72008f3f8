/*
 * Asked when the main window's close button is pressed while the settings want the question shown:
 * minimize to the tray or quit. The answer is saved as CloseSet/CloseStyle, "不再提示" saves
 * CloseSet/ISTipShow = notshow, and then the main window is minimized, or the logout is sent
 * through SendPacketToChatServer (when connected) and the main window closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelveRex;

namespace MelsaRia.VallaZaForm
{
    public class CloseTipForm : VallaZaBaseForm
    {
        private Form mainForm;
        private RadioButton rbMinimized;
        private RadioButton rbExit;
        private CheckBox cbNotShow;

        public SendPacketToChatServer SendPacketToChatServer { get; set; }

        public CloseTipForm(Form mainForm)
        {
            this.mainForm = mainForm;
            this.Text = "关闭提示";
            this.ClientSize = new Size(320, 180);
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.IsResize = false;
            this.SetUnableMaxForm();
            this.SetCenterScreen();
            this.ShowInTaskbar = false;

            Label lbContent = new Label();
            lbContent.BackColor = Color.Transparent;
            lbContent.Bounds = new Rectangle(20, 38, 280, 20);
            lbContent.Text = "您点击了关闭按钮，您是想：";
            rbMinimized = NewRadio("最小化到系统托盘，不退出程序", 62);
            rbExit = NewRadio("退出程序", 86);
            cbNotShow = new CheckBox();
            cbNotShow.BackColor = Color.Transparent;
            cbNotShow.Bounds = new Rectangle(20, 146, 100, 22);
            cbNotShow.Text = "不再提示";
            rbExit.Checked = new INIClass(Common_s.INICONFIG_FILE_PATH).IniReadValue("CloseSet", "CloseStyle") == "exit";
            rbMinimized.Checked = !rbExit.Checked;

            Button btnOK = new Button();
            btnOK.Text = "确定";
            btnOK.Bounds = new Rectangle(140, 144, 75, 25);
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.Bounds = new Rectangle(225, 144, 75, 25);
            btnCancel.Click += delegate { this.Close(); };
            this.Controls.AddRange(new Control[] { lbContent, rbMinimized, rbExit, cbNotShow, btnOK, btnCancel });
            this.CancelButton = btnCancel;
        }

        private RadioButton NewRadio(string text, int y)
        {
            RadioButton rb = new RadioButton();
            rb.BackColor = Color.Transparent;
            rb.Bounds = new Rectangle(36, y, 260, 22);
            rb.Text = text;
            return rb;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            ini.IniWriteValue("CloseSet", "CloseStyle", rbExit.Checked ? "exit" : "minimized");
            if (cbNotShow.Checked)
                ini.IniWriteValue("CloseSet", "ISTipShow", "notshow");
            this.Close();
            if (rbExit.Checked)
            {
                if (SendPacketToChatServer != null && SendPacketToChatServer.IsChatServerConnect)
                    SendPacketToChatServer.sendLogOutRequestPacket();
                // Closed once this dialog's own loop has ended: closed from inside it, the main
                // window went away under Mono but its message loop kept the program running.
                mainForm.BeginInvoke(new MethodInvoker(mainForm.Close));
            }
            else
            {
                mainForm.WindowState = FormWindowState.Minimized;
            }
        }
    }
}
