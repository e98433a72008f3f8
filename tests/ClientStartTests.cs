using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using LoginBusiness;
using PelveRex;
using VallaZaVcard;
using Xunit;

namespace Tests
{
    /// <summary>The chat stand-in and the phone stand-in on free ports, each with a fresh copy of its sample data;
    /// RealTalk.ini points at the chat stand-in and PHONE_DATA lets adb.exe list the phone.</summary>
    public class ChatAndPhoneStandIns : IDisposable
    {
        private readonly Process chat, phone;
        private readonly string chatData = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string phoneData = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
        private readonly string oldPort;

        public ChatAndPhoneStandIns()
        {
            chat = Start("chatserver.py", chatData);   // "dispatcher PORT registration ..."
            phone = Start("phone.py", phoneData);      // "phone PORT serial S"
            oldPort = ini.IniReadValue("Server", "Port");
            ini.IniWriteValue("Server", "Port", chat.StandardOutput.ReadLine().Split(' ')[1]);
            phone.StandardOutput.ReadLine();
            Environment.SetEnvironmentVariable("PHONE_DATA", phoneData);
        }

        private static Process Start(string script, string data)
        {
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));
            return Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(stubs, script) + "\" --port 0 --data \"" + data + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PHONE_DATA", null);
            ini.IniWriteValue("Server", "Port", oldPort);
            foreach (Process p in new[] { chat, phone })
            {
                p.Kill();
                p.WaitForExit();
            }
            Directory.Delete(chatData, true);
            Directory.Delete(phoneData, true);
        }
    }

    public class ClientStartTests : IClassFixture<ChatAndPhoneStandIns>
    {
        /// <summary>Runs the client's main window as Program.Run does (Form1 with an empty argument, on an STA
        /// thread with a message loop) and hands it to body; the window is closed afterwards.</summary>
        static void RunClient(Action<Form1> body)
        {
            Exception error = null;
            Thread t = new Thread(() =>
            {
                Form1 form = null;
                try
                {
                    form = new Form1("");
                    form.androidConnectPort = TestNet.FreePort();   // the local end of adb's forward
                    form.Show();
                    body(form);
                }
                catch (Exception e)
                {
                    error = e;
                }
                form?.Close();
                // the receive loops see their sockets close and report it to the window: let that through
                PumpUntil(() => false, 1);
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(60000), "the client did not finish");
            if (error != null)
                throw error;
        }

        /// <summary>Pumps the message loop until done holds, for at most the given seconds.</summary>
        static bool PumpUntil(Func<bool> done, int seconds = 30)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(20))
            {
                Application.DoEvents();
                if (done())
                    return true;
            }
            return false;
        }

        [Fact]
        public void TheClientOpensOnTheLoginPanel()
        {
            RunClient(form =>
            {
                Assert.True(PumpUntil(() => form.loginPanel != null && form.loginPanel.Visible));
                Assert.Contains(form.loginPanel, form.Controls.Cast<Control>());
                Assert.False(form.isLoginSuccessed);
            });
        }

        [Fact]
        public void AMemberLoginOpensTheMainViewWithThePhonesContacts()
        {
            RunClient(form =>
            {
                Assert.True(PumpUntil(() => form.loginPanel != null && form.loginPanel.Visible));
                form.loginPanel.FillText(new LoginParamer { Phone = "13800000001", Password = "111111", BRember = true, Status = 1 });
                ((Button)form.loginPanel.Controls.Find("loginButton", true).Single()).PerformClick();

                Assert.True(PumpUntil(() => form.isLoginSuccessed && form.top != null && form.top.Visible && form.HtVcards.Count == 4),
                    "main view with the phone's 4 contacts; login " + form.isLoginSuccessed + ", contacts " + form.HtVcards.Count);
                Assert.DoesNotContain(form.loginPanel, form.Controls.Cast<Control>());
                Assert.Contains("张三", form.HtVcards.Values.Cast<vCard>().Select(c => c.FormattedName));
            });
        }
    }
}
