using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CSearchLib;
using MelsaRia.RealComControl.RealComLabel;
using PelveRex;
using PelveRex.MyRichTextBox;
using PelveRex.userControl;
using Xunit;

namespace Tests
{
    public class WindowsPart2Tests
    {
        private static object Field(object o, string name)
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

        private static List<CSingleMessageResult> SearchRows(CMessageSearch box, string text)
        {
            TextBox txt = (TextBox)Field(box, "txtSearch");
            txt.Visible = true;
            txt.Text = text;
            typeof(CMessageSearch).GetMethod("picSearch_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { null, EventArgs.Empty });
            List<CSingleMessageResult> rows = new List<CSingleMessageResult>();
            foreach (Control c in ((Control)Field(box, "cSearchGroup")).Controls)
                if (c is CSingleMessageResult) rows.Add((CSingleMessageResult)c);
            return rows;
        }

        [Fact]
        public void MessageSearchListsTheTextsHoldingTheWordNewestFirstAndHandsOnThePick()
        {
            Hashtable htMessages = new Hashtable();
            htMessages.Add("1", Sms(1, "明天开会", 1000));
            htMessages.Add("2", Sms(2, "晚上吃饭", 3000));
            htMessages.Add("3", Sms(3, "开会改到后天", 2000));
            CMessageSearch box = new CMessageSearch();
            box.InitParam(htMessages);
            SMSMessage shown = null;
            box.OnMessageShowed += new CMessageSearch.MessageShowedEventHandler(s => shown = s);

            List<CSingleMessageResult> rows = SearchRows(box, "开会");
            Assert.Equal(new[] { 3, 1 }, rows.ConvertAll(r => r.SmsMessage.ID).ToArray());

            Raise(rows[1], "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Same(htMessages["1"], shown);
            Assert.False(((Control)Field(box, "palFill")).Visible);
        }

        [Fact]
        public void MessageSearchPagesLongListsAndSaysWhenNothingMatches()
        {
            Hashtable htMessages = new Hashtable();
            for (int i = 0; i < 10; i++) htMessages.Add(i, Sms(i, "验证码" + i, 1000 + i));
            CMessageSearch box = new CMessageSearch();
            box.InitParam(htMessages);

            Assert.Equal(8, SearchRows(box, "验证码").Count);
            CSinglePage pager = (CSinglePage)Field(box, "page_");
            Assert.Equal(2, pager.TotalPage);
            typeof(CSinglePage).GetMethod("picAfter_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pager, new object[] { null, EventArgs.Empty });
            List<CSingleMessageResult> rows = new List<CSingleMessageResult>();
            foreach (Control c in ((Control)Field(box, "cSearchGroup")).Controls) rows.Add((CSingleMessageResult)c);
            Assert.Equal(new[] { 1, 0 }, rows.ConvertAll(r => r.SmsMessage.ID).ToArray());

            Assert.Empty(SearchRows(box, "没有的字"));
            Assert.IsType<CSearchNoResult>(((Control)Field(box, "cSearchGroup")).Controls[0]);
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
        }

        [Fact]
        public void ConversationGroupShowsTheHourForTodayAndTheDayBefore()
        {
            MessageChatModeRootNode root = new MessageChatModeRootNode("", "13800000001", 1);
            Assert.Equal("13800000001", root.Text);
            Assert.Equal("(1)", root.TipText);
            long today = (long)(DateTime.Today.AddHours(9).AddMinutes(5) - new DateTime(1970, 1, 1)).TotalSeconds;
            root.LongLatestTiem = today;
            Assert.Equal("09:05", root.StrLatestTiem);
            root.LongLatestTiem = (long)(new DateTime(2012, 3, 5, 8, 0, 0) - new DateTime(1970, 1, 1)).TotalSeconds;
            Assert.Equal("3月5日", root.StrLatestTiem);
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
    }
}
