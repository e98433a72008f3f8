using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CSearchLib;
using MelsaRia.RealComControl.RealComContextMenu;
using MelsaRia.RealComControl.RealComLabel;
using PelbeRia;
using PelveRex;
using PelveRex.MyRichTextBox;
using PelveRex.userControl;
using VallaZaVcard;
using Xunit;

namespace Tests
{
    public class ChatAndMessageWindowsTests
    {
        internal static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        private static void Raise(Control c, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
        }

        private static SMSMessage Sms(int id, string body, long date)
        {
            SMSMessage sms = new SMSMessage();
            sms.ID = id; sms.ADR = "1380000000" + id; sms.FN = "张三"; sms.BODY = body; sms.DATE = date.ToString(); sms.TYPE = 11;
            return sms;
        }

        internal static List<CSingleMessageResult> SearchRows(CMessageSearch box, string text)
        {
            // the user clicks the hint to get the text box, types and clicks the search picture
            Raise((Control)Field(box, "_searchTipLabel"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
            ((TextBox)Field(box, "txtSearch")).Text = text;
            typeof(CMessageSearch).GetMethod("picSearch_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { null, EventArgs.Empty });
            List<CSingleMessageResult> rows = new List<CSingleMessageResult>();
            foreach (Control c in ((Control)Field(box, "cSearchGroup")).Controls)
                if (c is CSingleMessageResult) rows.Add((CSingleMessageResult)c);
            return rows;
        }

        [Fact]
        public void FacePickerReportsTheIndexOfTheClickedFace()
        {
            ImageList faces = new ImageList();
            faces.ImageSize = new Size(30, 30);
            for (int i = 0; i < 80; i++) faces.Images.Add(new Bitmap(30, 30));
            ImageListPopup popup = new ImageListPopup();
            popup.Init(faces, 8, 8, 10, 8);   // as ChatForm and ChatBarForm call it
            List<int> picked = new List<int>();
            popup.ItemClick += new ImageListPopupEventHandler((s, e) => picked.Add(e.SelectedItem));

            // Cells are 34 pixels (face + 2 each side) from an 8-pixel margin: row 2, column 3.
            Raise(popup, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 8 + 3 * 34 + 10, 8 + 2 * 34 + 10, 0));
            Raise(popup, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 3, 3, 0));
            Assert.Equal(new[] { 23 }, picked.ToArray());
        }

        [Fact]
        public void GreetingPickerHandsTheClickedTextToTheChatWindow()
        {
            BlessingSmsPopup popup = new BlessingSmsPopup();
            BlessingSmsControl ctrl = (BlessingSmsControl)popup.Controls[0];
            BlessingSmsLogic logic = new BlessingSmsLogic();
            Hashtable pages = new Hashtable();
            pages.Add(0, new ArrayList { "新年快乐", "万事如意", "身体健康", "恭喜发财" });
            logic.HtCategorySms = new Hashtable { { "新年", pages } };
            ctrl.Logic = logic;
            ctrl.setCurrPageContent("新年", 0);
            string picked = null;
            popup.ConfirmSelectEvent += new BlessingSmsPopup.confirmSelectDelegate(s => picked = s);

            List<BlessingSmsSingleControl> slots = new List<BlessingSmsSingleControl>();
            foreach (Control panel in ctrl.Controls)
                foreach (Control c in panel.Controls)
                    if (c is BlessingSmsSingleControl) slots.Add((BlessingSmsSingleControl)c);
            Assert.Equal(4, slots.Count);
            Raise(slots[1].Controls[0], "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal("万事如意", picked);
        }

        // The shipped blessingSms.txt holds 春节 (5 texts: pages of 4 and 1), 生日 (3) and 中秋 (2).
        [Fact]
        public void GreetingWindowShowsEveryCategoryAndItsShortLastPage()
        {
            BlessingSMSForm form = new BlessingSMSForm(new Hashtable(), null);
            BlessingSmsControl ctrl = (BlessingSmsControl)Field(form, "_blessingSmsCtrl");
            Control tabs = (Control)Field(ctrl, "plTabs"), pages = (Control)Field(ctrl, "plPages"), body = (Control)Field(ctrl, "plBody");
            Func<string[]> shown = () => body.Controls.OfType<BlessingSmsSingleControl>().Select(s => s.Content).ToArray();
            Assert.True(tabs.Controls.Cast<PictureBox>().All(p => p.Image != null), "a category tab has no label");

            Raise(tabs.Controls[2], "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(new[] { "月圆人团圆，中秋快乐！", "花好月圆夜，祝你阖家安康。", "", "" }, shown());
            Raise(tabs.Controls[0], "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(2, pages.Controls.Count);
            Raise(pages.Controls[1], "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(new[] { "春节快乐，年年有余！", "", "", "" }, shown());
            form.Dispose();
        }

        [Fact]
        public void RichTextBoxPutsPicturesAndControlsWhereTheCaretIs()
        {
            Form form = new Form();
            MyExtRichTextBox box = new MyExtRichTextBox();
            box.Size = new Size(300, 300);
            box.Spacing = 12;
            form.Controls.Add(box);
            form.Show();
            try
            {
                box.AppendText("abc");
                box.Select(box.TextLength, 0);
                box.InsertImage(new Bitmap(20, 20));
                PictureBox picture = null;
                foreach (Control c in box.Controls) if (c is PictureBox) picture = (PictureBox)c;
                Assert.True(picture.Top >= box.GetPositionFromCharIndex(0).Y + box.Font.Height, "the picture covers the text before the caret");

                Panel preview = new Panel();
                preview.Size = new Size(60, 40);
                box.Select(box.TextLength, 0);
                box.InsertControl(preview);
                box.AppendText("after");
                Assert.Same(box, preview.Parent);
                Assert.True(preview.Top >= picture.Bottom);
                Assert.True(box.GetPositionFromCharIndex(box.TextLength - 1).Y >= preview.Bottom);
                Assert.Equal(2, box.getLXBObjects().Count);

                box.Clear();
                Assert.Null(preview.Parent);
                Assert.Null(picture.Parent);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void UnreadMessageRowLosesItsMarkWhenRead()
        {
            SMSMessage sms = Sms(1, "你好", 0);
            sms.TYPE = 12;
            MessageBodyTreeNode row = new MessageBodyTreeNode(sms);
            Assert.Equal("[未读] 你好", row.Text);
            row.resetMsgState(11);
            Assert.Equal("你好", row.Text);

            // the inbox, told by the conversation view that a message was read, marks the message itself read
            SkinFormsTests.OnUiThread(() =>
            {
                SMSMessage inbox = Sms(2, "在吗", 0);
                inbox.TYPE = 12;
                Form1 main = (Form1)FormatterServices.GetUninitializedObject(typeof(Form1));
                typeof(Form1).GetField("_htPhoneNumVcards", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, new Hashtable());
                SendPacketToMobileServer mobile = null;
                MessagePanelControl panel = new MessagePanelControl(ref mobile, null, new Panel { Size = new Size(392, 500) }, new Hashtable(), new Hashtable(), new Hashtable { { "2", inbox } }, main);
                panel.threadDrawDatePanel(1, 0, 392, new ArrayList { new ArrayList { inbox } });
                panel.setMessageRead(2);
                Assert.Equal(11, inbox.TYPE);
            });
        }

        [Fact]
        public void ConversationGroupShowsTheHourForTodayAndTheDayBefore()
        {
            MessageChatModeRootNode root = new MessageChatModeRootNode("", "13800000001", 1);
            Assert.Equal("13800000001", root.Text);
            Assert.Equal("(1)", root.TipText);
            long today = (long)(DateTime.Today.AddHours(9).AddMinutes(5).ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
            root.LongLatestTiem = today;
            Assert.Equal("09:05", root.StrLatestTiem);
            root.LongLatestTiem = (long)(new DateTime(2012, 3, 5, 8, 0, 0).ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
            Assert.Equal("3月5日", root.StrLatestTiem);
        }

        // The phone stamps calls and texts in milliseconds since 1970 UTC; their rows show the machine's time.
        [Fact]
        public void CallAndMessageRowsShowThePhoneTimeInTheMachinesZone()
        {
            string tz = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // 2012-03-04 23:30 UTC is 3月5日 07:30 in Beijing
                CallLog call = new CallLog();
                call.ADR = "13800000002"; call.DATE = "1330903800000"; call.TIME_LENGTH = 35;
                CallBodyNode callRow = new CallBodyNode("李四", call);
                Assert.Equal("07:30", callRow.TipText);
                Assert.Equal("3月5日", callRow.StrDate);
                MessageChatModeBodyNode smsRow = new MessageChatModeBodyNode("张三", Sms(1, "你好", 1330903800000));
                Assert.Equal("07:30", smsRow.TipText);
                Assert.Equal("3月5日", smsRow.StrDate);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void ToolBarButtonKeepsItsPressedPictureWhileLatchedOn()
        {
            Image normal = new Bitmap(4, 4), over = new Bitmap(4, 4), down = new Bitmap(4, 4);
            crPicBoxControl button = new crPicBoxControl();
            button.construct(normal, over, down, "在线瑞聊");
            PictureBox box = (PictureBox)button.Controls[0];
            button.setOn();
            Raise(box, "OnMouseEnter", EventArgs.Empty);
            Raise(box, "OnMouseLeave", EventArgs.Empty);
            Assert.Same(down, box.Image);
            button.setInit();
            Raise(box, "OnMouseEnter", EventArgs.Empty);
            Assert.Same(over, box.Image);
            int clicks = 0;
            button.image_Clicked += (s, e) => clicks++;
            Raise(box, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
            Assert.Equal(1, clicks);
        }

        private static vCard Card(string name, string phone)
        {
            string tel = phone == null ? "" : "TEL;CELL:" + phone + "\r\n";
            return new vCard(new StringReader("BEGIN:VCARD\r\nVERSION:2.1\r\nUID:" + name + "\r\nFN:" + name + "\r\n" + tel + "END:VCARD\r\n"));
        }

        [Fact]
        public void ContactsAreGroupedByTheHomeRegionOfTheirNumberWithUnknownLast()
        {
            ContactLocationModeControl panel = new ContactLocationModeControl(null, null, null, new Size(200, 300), new Hashtable());
            vCard zhang = Card("张三", "13800000001"), li = Card("李四", "13800000002");
            panel.threadAddContact(Card("无号码", null));
            panel.threadAddContact(li);
            panel.threadAddContact(Card("王五", "13500000003"));
            panel.threadAddContact(zhang);

            // LOCATION.DATA: 1380000 is 广东广州, 1350000 上海
            List<ContactRootNode> roots = panel.contactTreeView.Nodes.Cast<ContactRootNode>().ToList();
            Assert.Equal(3, roots.Count);
            Assert.Equal("未知", roots[2].FirsterLetterString);
            ContactRootNode guangzhou = roots.Single(r => r.FirsterLetterString == "广东广州");
            Assert.Equal(new[] { "张三", "李四" }, guangzhou.Nodes.Cast<ContactTreeNode>().Select(n => n.Card.FormattedName).ToArray());
            Assert.Equal("(0/2)", guangzhou.TipText);
            Assert.Contains(roots, r => r.FirsterLetterString == "上海");

            // a region whose last contact goes is gone too
            panel.threadRemoveContact(roots.Single(r => r.FirsterLetterString == "上海").Nodes.Cast<ContactTreeNode>().Single().Card.UniqueId);
            Assert.Equal(2, panel.contactTreeView.Nodes.Count);
            Assert.Equal("(0/2)", guangzhou.TipText);
        }

        /// <summary>Imports 新人, 张三, 李四 into a phone book holding 张三 and 李四, answering every duplicate prompt with the choice.</summary>
        private static void Import(int choice, out int prompts, out string[] sent, out bool closed)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "BEGIN:VCARD\r\nVERSION:2.1\r\nFN:新人\r\nTEL;CELL:13900000001\r\nEND:VCARD\r\n" +
                "BEGIN:VCARD\r\nVERSION:2.1\r\nFN:张三\r\nTEL;CELL:13900000002\r\nEND:VCARD\r\n" +
                "BEGIN:VCARD\r\nVERSION:2.1\r\nFN:李四\r\nTEL;CELL:13900000003\r\nEND:VCARD\r\n");
            Hashtable book = new Hashtable { { "1", Card("张三", "13800000001") }, { "2", Card("李四", "13800000002") }, { 0, null } };
            using (ListeningPhone phone = new ListeningPhone())
            {
                ImportAndExportForm form = new ImportAndExportForm(1, book, phone.Mobile);
                bool formClosed = false;
                form.FormClosed += (s, e) => formClosed = true;
                form.Show();
                ((MelsaRia.RealComControl.RealComTextBox.RealComTextBox)Field(form, "importPathTb")).text = file;
                HashSet<ImportCheckForm> asked = new HashSet<ImportCheckForm>();
                Timer answer = new Timer { Interval = 50 };
                answer.Tick += (s, e) =>
                {
                    ImportCheckForm ask = Application.OpenForms.OfType<ImportCheckForm>().FirstOrDefault(f => f.Visible);
                    if (ask == null || !asked.Add(ask)) return;
                    ((CheckBox)Field(ask, "cbForAll")).Checked = choice == 2 || choice == 4;
                    string button = choice == -1 ? "stopBtn" : choice >= 3 ? "importBtn" : "skipBtn";
                    ((Button)Field(ask, button)).PerformClick();
                };
                answer.Start();
                typeof(ImportAndExportForm).GetMethod("realComButtonImport_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                answer.Stop();
                prompts = asked.Count;
                closed = formClosed;
                sent = phone.Frames().Where(f => f.PacketType == 1003).Select(f => new vCard(new StringReader(f.GetField(1).GetStringVal())).FormattedName).ToArray();
                form.Dispose();
            }
            File.Delete(file);
        }

        [Theory]
        [InlineData(1, 2, new[] { "新人" }, false)]                 // skip: asked again at the next duplicate
        [InlineData(2, 1, new[] { "新人" }, false)]                 // skip all later duplicates
        [InlineData(3, 2, new[] { "新人", "张三", "李四" }, false)]  // import anyway
        [InlineData(4, 1, new[] { "新人", "张三", "李四" }, false)]  // import all later duplicates
        [InlineData(-1, 1, new[] { "新人" }, true)]                 // stop: the window closes
        public void EachDuplicateChoiceDecidesWhatTheImportSendsAndWhetherItAsksAgain(int choice, int expectedPrompts, string[] expectedSent, bool expectedClosed)
        {
            Import(choice, out int prompts, out string[] sent, out bool closed);
            Assert.Equal(expectedPrompts, prompts);
            Assert.Equal(expectedSent, sent);
            Assert.Equal(expectedClosed, closed);
        }

        private static RealComToolStripMenuItem Item(ToolStripItem entry, string name)
        {
            return ((ToolStripMenuItem)entry).DropDown.Items.OfType<RealComToolStripMenuItem>().Single(i => i.Name == name);
        }

        [Fact]
        public void TheNumbersOfAnSmsAreOfferedAndTheChosenOneIsDialledThroughThePhoneLink()
        {
            using (ListeningPhone phone = new ListeningPhone())
            {
                SkinFormsTests.OnUiThread(() =>
                {
                    // the message panel as the main window holds it, the phone linked locally, one number in the phone book
                    Form1 main = (Form1)FormatterServices.GetUninitializedObject(typeof(Form1));
                    typeof(Form1).GetField("isLocalConnect_", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, true);
                    SendPacketToMobileServer mobile = phone.Mobile;
                    MessagePanelControl panel = new MessagePanelControl(ref mobile, null, new Panel { Size = new Size(392, 500) }, new Hashtable(), new Hashtable(), new Hashtable(), main);
                    panel.HtPhoneNums = new Hashtable { { "13800138000", "张三" } };
                    MethodInfo extract = typeof(MessagePanelControl).GetMethod("addExtractNumItemSubMenu", BindingFlags.Instance | BindingFlags.NonPublic);

                    // "提取号码": each number of the body and the sender once, the ones in the phone book not to be saved again
                    RealComToolStripMenuItem numbers = new RealComToolStripMenuItem();
                    extract.Invoke(panel, new object[] { numbers, new SMSMessage { BODY = "回复1确认，call 13800138000 or 010-62345678, again 13800138000", ADR = "10086" } });
                    List<ToolStripItem> entries = numbers.DropDown.Items.Cast<ToolStripItem>().ToList();
                    Assert.Equal(new[] { "13800138000", "01062345678", "10086" }, entries.Select(i => i.Text).ToArray());
                    Assert.False(Item(entries[0], "addContactItem").Enabled);
                    Assert.True(Item(entries[1], "addContactItem").Enabled && Item(entries[1], "makeCallItem").Enabled);
                    RealComToolStripMenuItem none = new RealComToolStripMenuItem();
                    extract.Invoke(panel, new object[] { none, new SMSMessage { BODY = "你好", ADR = "" } });
                    Assert.False(none.Enabled);

                    // pointing at a number, then "呼叫", opens the dialling window on it; its call button dials
                    string shown = null;
                    SkinFormsTests.WhenShown<PNumberForm>(f => { shown = ((TextBox)Field(f, "tbNumber")).Text; ((Button)Field(f, "callBtn")).PerformClick(); });
                    ((RealComToolStripMenuItem)entries[1]).EventHandlerMouseEnter(entries[1], EventArgs.Empty);
                    Item(entries[1], "makeCallItem").PerformClick();
                    Assert.Equal("01062345678", shown);
                });
                CFusionPacket call = phone.Frames().Single();
                Assert.Equal(4000, call.PacketType);
                Assert.Equal("01062345678", call.GetField(1).GetStringVal());
            }
        }
    }
}
