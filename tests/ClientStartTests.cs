using System;
using System.Collections.Generic;
using System.Reflection;
using CSearchLib;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LoginBusiness;
using PelbeRia;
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
        public void TheMainWindowHidesAtTheTopEdgeOnlyWhileTheSettingAllowsIt()
        {
            RunClient(form =>
            {
                Assert.True(PumpUntil(() => form.loginPanel != null && form.loginPanel.Visible));
                form.Location = new System.Drawing.Point(1000, 0);   // at the top edge, away from the pointer
                PumpUntil(() => false, 1);
                Assert.Equal(0, form.Top);
                form.AllowAppressHide = true;   // as the settings page's dock-hide option sets it
                Assert.True(PumpUntil(() => form.Top == 3 - form.Height, 5), "not hidden: top " + form.Top);
                form.AllowAppressHide = false;
                Assert.True(PumpUntil(() => form.Top == 0, 5), "not shown again: top " + form.Top);
            });
        }

        static void LogIn(Form1 form)
        {
            Assert.True(PumpUntil(() => form.loginPanel != null && form.loginPanel.Visible));
            form.loginPanel.FillText(new LoginParamer { Phone = "13800000001", Password = "111111", BRember = true, Status = 1 });
            ((Button)form.loginPanel.Controls.Find("loginButton", true).Single()).PerformClick();
        }

        [Fact]
        public void AMemberLoginOpensTheMainViewWithThePhonesContacts()
        {
            RunClient(form =>
            {
                LogIn(form);
                Assert.True(PumpUntil(() => form.isLoginSuccessed && form.top != null && form.top.Visible && form.HtVcards.Count == 4),
                    "main view with the phone's 4 contacts; login " + form.isLoginSuccessed + ", contacts " + form.HtVcards.Count);
                Assert.DoesNotContain(form.loginPanel, form.Controls.Cast<Control>());
                Assert.Contains("张三", form.HtVcards.Values.Cast<vCard>().Select(c => c.FormattedName));
            });
        }

        // A ten-digit account, past the largest account number, is refused with a notice and the panel stays
        // usable for the next try (the conversion threw after the panel had been disabled).
        [Fact]
        public void AnAccountPastTheLargestNumberIsRefusedAndThePanelStaysUsable()
        {
            RunClient(form =>
            {
                Assert.True(PumpUntil(() => form.loginPanel != null && form.loginPanel.Visible));
                form.loginPanel.FillText(new LoginParamer { Phone = "13800000001", Password = "111111", Status = 1 });
                ((ComboxEx.ComboxEx)form.loginPanel.Controls.Find("palAccount", true).Single()).SetText("9999999999");
                bool told = false;
                SkinFormsTests.WhenShown<VallaZaExceptionTipForm>(f => { told = f.Controls.Cast<Control>().Any(c => c.Text == "账号不正确,请重新输入。"); f.Close(); });
                Button login = (Button)form.loginPanel.Controls.Find("loginButton", true).Single();
                login.PerformClick();
                Assert.True(told);
                Assert.True(login.Enabled);
                Assert.False(form.isLoginSuccessed);
            });
        }

        // A number chatted with after login stays first among the recent contacts when the list is drawn again,
        // as a new load of the phone's contacts does (the redraw went back to the list read at login).
        [Fact]
        public void ANumberChattedWithAfterLoginStaysFirstWhenTheRecentContactsAreDrawnAgain()
        {
            RunClient(form =>
            {
                LogIn(form);
                Assert.True(PumpUntil(() => form.isLoginSuccessed && ChatAndMessageWindowsTests.Field(form.recentlyControlPanel, "_dbop") != null));
                form.recentlyControlPanel.UpdateRecentTree("13800000003");
                form.recentlyControlPanel.drawContacts();
                ((RecentlyDBOperate)ChatAndMessageWindowsTests.Field(form.recentlyControlPanel, "_dbop")).deleteRecentlyContactSercive("13800000003");
                Assert.Equal("13800000003", ((ContactTreeNode)form.recentlyControlPanel.recentlyTreeView.Nodes[0]).PhoneNumber);
            });
        }

        // The capture hotkey Ctrl + Alt + NumPad + is saved by the hotkey page (the plus key's "+" was split as a
        // separator, and the piece left, naming no key, made the save throw).
        [Fact]
        public void ACaptureHotkeyOnTheKeypadPlusIsSaved()
        {
            RunClient(form =>
            {
                INIClass ini = SettingsAndBackupWindowsTests.NewIni("[HotKeySet]\r\nSendMode=1\r\nCaptureScreen=None\r\n", out string dir);
                PelveRex.userControl.HotKeySetControl page = new PelveRex.userControl.HotKeySetControl(ini);
                ((TextBox)ChatAndMessageWindowsTests.Field(page, "tbHotKeys")).Text = "Ctrl + Alt + NumPad +";
                Assert.True(page.SaveChange());
                Assert.Equal("Control#Alt#Add#", ini.IniReadValue("HotKeySet", "CaptureScreen"));
                Directory.Delete(dir, true);
            });
        }

        // Logout (退出登录) after the chat server was lost and could not be reached again returns to the login panel.
        [Fact]
        public void ALogoutAfterTheChatConnectionWasLostReturnsToTheLoginPanel()
        {
            RunClient(form =>
            {
                LogIn(form);
                Assert.True(PumpUntil(() => form.isLoginSuccessed && form.top != null && form.top.Visible));
                form.closeChatServerSocket();   // as a lost server and a failed reconnect leave it
                typeof(Form1).GetMethod("logOutToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Contains(form.loginPanel, form.Controls.Cast<Control>());
            });
        }

        // The user's custom head, as the chat server's 1031 reply brings it after an avatar change, is kept
        // under Users\HeadImage, where TopControl reads it back at the next login's LoadHead (under Mono
        // the copy was not saved and the read threw, stopping the main view half-way).
        [Fact]
        public void AnOwnCustomHeadFromTheServerIsReadBackAtTheNextLogin()
        {
            RunClient(form =>
            {
                LogIn(form);
                Assert.True(PumpUntil(() => form.isLoginSuccessed && form.top != null && form.top.Visible));
                int id = form.loginPanel.GetLoginHelper().LoginParam.Account;
                Bitmap red = new Bitmap(60, 60);
                using (Graphics g = Graphics.FromImage(red))
                    g.Clear(Color.Red);
                MemoryStream png = new MemoryStream();
                red.Save(png, ImageFormat.Png);
                CFusionPacket reply = new CFusionPacket(1031);
                reply.SetField(new CFusionField(1, id));
                reply.SetField(new CFusionField(2, "13800000001"));
                reply.SetField(new CFusionField(3, (byte)0));
                reply.SetField(new CFusionField(4, png.ToArray(), (int)png.Length));
                form.pickUpAnswer(reply.WriteToBuffer(reply.TotalLength));

                form.top.LoadHead(0);
                Color shown = ((Bitmap)form.top.GetHeadImg()).GetPixel(30, 30);   // red, through a lossy copy
                Assert.True(shown.R > 200 && shown.G < 50 && shown.B < 50, shown.ToString());
                File.Delete(Path.Combine(Application.StartupPath, "Users", "HeadImage", id + ".png"));
            });
        }

        [Fact]
        public void AKeywordSearchListsThePhonesMessagesHoldingItNewestFirstAndOpensTheChatOfThePickedOne()
        {
            RunClient(form =>
            {
                LogIn(form);
                Assert.True(PumpUntil(() => form.messageSearchTextBox != null && form.htMessages.Count == 5), "the phone's 5 messages");
                // the message tab shows the search box
                typeof(Form1).GetMethod("messagePictureBox_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                // 5 "明天的会改到下午三点" is newer than 2 "好的，七点见"
                List<CSingleMessageResult> rows = ChatAndMessageWindowsTests.SearchRows(form.messageSearchTextBox, "点");
                Assert.Equal(new[] { 5, 2 }, rows.Select(r => r.SmsMessage.ID).ToArray());

                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rows[1], new object[] { new KeyEventArgs(Keys.Enter) });
                Assert.True(PumpUntil(() => Application.OpenForms.OfType<ChatForm>().Any(), 10), "no chat window");
                ChatForm chat = Application.OpenForms.OfType<ChatForm>().Single();
                Assert.Equal("13800000002", typeof(ChatForm).GetField("_contactPhoneNum", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chat));
                Assert.Equal(((Control)ChatAndMessageWindowsTests.Field(form.messageSearchTextBox, "palTop")).Height, form.messageSearchTextBox.Height);   // folded back to its strip
                chat.Close();

                // more hits than a page of 8 get a pager; a word in no message gets the no-result row
                for (int i = 0; i < 10; i++)
                    form.htMessages.Add("v" + i, new SMSMessage { ID = 100 + i, ADR = "10690000", BODY = "验证码" + i, DATE = (1797600000000 + i).ToString(), TYPE = 11 });
                Assert.Equal(8, ChatAndMessageWindowsTests.SearchRows(form.messageSearchTextBox, "验证码").Count);
                CSinglePage pager = (CSinglePage)ChatAndMessageWindowsTests.Field(form.messageSearchTextBox, "page_");
                Assert.Equal(2, pager.TotalPage);
                typeof(CSinglePage).GetMethod("picAfter_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pager, new object[] { null, EventArgs.Empty });
                Assert.Equal(new[] { 101, 100 }, ((Control)ChatAndMessageWindowsTests.Field(form.messageSearchTextBox, "cSearchGroup")).Controls.Cast<CSingleMessageResult>().Select(r => r.SmsMessage.ID).ToArray());
                Assert.Empty(ChatAndMessageWindowsTests.SearchRows(form.messageSearchTextBox, "没有的字"));
                Assert.IsType<CSearchNoResult>(((Control)ChatAndMessageWindowsTests.Field(form.messageSearchTextBox, "cSearchGroup")).Controls[0]);
            });
        }

        /// <summary>Logs in and hands the one-to-one chat window with 李四 and its input box to body; the window
        /// is closed afterwards.</summary>
        static void RunChat(Action<ChatForm, PelveRex.MyRichTextBox.MyExtRichTextBox> body)
        {
            RunClient(form =>
            {
                LogIn(form);
                Assert.True(PumpUntil(() => form.isLoginSuccessed && form.top != null && form.top.Visible));
                form.addChatform(2, "李四", "13800000002", null, null);
                ChatForm chat = Application.OpenForms.OfType<ChatForm>().Single();
                body(chat, (PelveRex.MyRichTextBox.MyExtRichTextBox)ChatAndMessageWindowsTests.Field(chat, "crRichTextBox_input"));
                chat.Close();
            });
        }

        // A picture inserted as a screenshot and a file dropped on the chat window's input box, which the box
        // holds as child controls on lines of their own, go out in their places between the text parts, without
        // those lines, also after an edit before them; the one-object check sees them too.
        [Fact]
        public void APictureAndAFileInTheInputBoxGoOutInTheirPlacesBetweenTheText()
        {
            RunChat((chat, input) =>
            {
                Func<string, object[], object> call = (name, args) => typeof(ChatForm).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chat, args);
                string file = Path.Combine(Path.GetTempPath(), "报告.txt");
                File.WriteAllText(file, "内容");

                call("crRichTextBox_input_DragDrop", new object[] { input, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link) });
                input.AppendText("和图");
                input.Select(input.TextLength, 0);
                call("InsertImageToRichTextBoxHandler", new object[] { new Bitmap(40, 30), EventArgs.Empty });
                input.AppendText("完");
                input.Select(0, 0);
                input.SelectedText = "先";
                Assert.True((bool)call("GetRichTextboxContainsObject", new object[] { input }));

                byte withObject = 0;
                var info = (ChatForm.SENDFILE_INFO)((System.Collections.Hashtable)ChatAndMessageWindowsTests.Field(chat, "_pasteFileHt"))[ChatForm.SENDFILE_TYPE.FILE];
                System.Collections.Hashtable ht = ((ChatBytesConvert)ChatAndMessageWindowsTests.Field(chat, "chatconvert")).getObjectHtFromRichTextBox(input, info, ref withObject);
                S_inputMsg[] parts = Enumerable.Range(0, ht.Count).Select(i => (S_inputMsg)ht[i]).ToArray();
                Assert.Equal(new[] { 1, 3, 1, 2, 1 }, parts.Select(p => p.type).ToArray());
                Assert.Equal(new object[] { "先", null, "和图", null, "完" }, parts.Select(p => p.type == 1 ? p.obj : null).ToArray());
                Assert.Equal("报告.txt", parts[1].filename);
                Assert.Equal(new Size(40, 30), ((Image)parts[3].obj).Size);
                string saved = Path.Combine(Application.StartupPath, "ChatImage", parts[3].filename);
                Assert.True(File.Exists(saved), saved);
                Assert.Equal(1, withObject);
                File.Delete(saved);
                File.Delete(file);
            });
        }

        // A file copied in the client's own process (Mono hands the list over as a StringCollection, where
        // Windows gives a string[]) is pasted with Ctrl+V as a dropped one is, under its plain name.
        [Fact]
        public void AFileCopiedAndPastedWithCtrlVStandsInTheInputBoxUnderItsPlainName()
        {
            RunChat((chat, input) =>
            {
                string file = Path.Combine(Path.GetTempPath(), "清单.txt");
                File.WriteAllText(file, "内容");
                Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { file });

                typeof(ChatForm).GetMethod("crRichTextBox_input_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chat, new object[] { input, new KeyEventArgs(Keys.Control | Keys.V) });

                object panel = input.getLXBObjects().Cast<object>().Single();
                Assert.Equal("清单.txt", panel.GetType().GetProperty("FileName").GetValue(panel));
                var info = (ChatForm.SENDFILE_INFO)((System.Collections.Hashtable)ChatAndMessageWindowsTests.Field(chat, "_pasteFileHt"))[ChatForm.SENDFILE_TYPE.FILE];
                Assert.Equal(new[] { "清单.txt", file }, new[] { info.fileName, info.filePath });
                Clipboard.Clear();
                File.Delete(file);
            });
        }
    }
}
