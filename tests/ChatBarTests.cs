using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Net.Sockets;
using PelbeRia;
using PelveRex;
using PelveRex.ChatBar;
using PelveRex.ChatBar.Controls;
using MelsaRia.VallaZaControl.VallaZaListView;
using Xunit;

namespace Tests
{
    // Chat bars: what the invite logic and the settings window (after its field checks) put on the wire.
    public class ChatBarTests
    {
        // A chat-server connection whose far end the test reads.
        static SendPacketToChatServer Connect(out Socket far)
        {
            return new SendPacketToChatServer(TestNet.Pair(out far), new Hashtable(), true);
        }

        static CFusionPacket Receive(Socket far)
        {
            CFusionPacket packet = TestNet.ReadFrame(far);
            Assert.NotNull(packet);
            return packet;
        }

        static ChatBarInfo Bar()
        {
            ChatBarInfo bar = new ChatBarInfo();
            bar.BarId = 1005;
            bar.CreatorId = 42;
            bar.BarName = "周末登山";
            bar.FaceId = 3;
            bar.Tags = new[] { "登山", "80后" };
            bar.About = "每周六出发";
            bar.VerityMode = 1;
            return bar;
        }

        [Fact]
        public void InviteCarriesBarInviterAndJoinList()
        {
            Socket far;
            ChatBarInviteLogic logic = new ChatBarInviteLogic(Connect(out far));
            Assert.True(logic.SendPacket_InviteUsers(Bar().BarId, 42, "{\"JOINLIST\":[{\"ID\":7}]}"));
            CFusionPacket p = Receive(far);
            Assert.Equal(1602, p.PacketType);
            Assert.Equal(1005, p.GetField(1).GetIntVal());
            Assert.Equal(42, p.GetField(2).GetIntVal());
            Assert.Equal("{\"JOINLIST\":[{\"ID\":7}]}", p.GetField(3).GetStringVal());
        }

        [Fact]
        public void TheSettingsWindowSavesOnlyCheckedFieldsAsTheMemberAndTheOwnerChanges()
        {
            SkinFormsTests.OnUiThread(() =>
            {
                Socket far;
                int user = Common_s.CurrUserId;
                Common_s.CurrUserId = 7;   // signed in as member 7
                ChatBarSettingForm form = new ChatBarSettingForm(true, 0, Bar()) { ChatServer = Connect(out far) };
                form.Show();
                Assert.Equal(1629, Receive(far).PacketType);   // the member list it asks for on opening
                object info = typeof(ChatBarSettingForm).GetField("_infoSettingCtrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                TextBox name = (TextBox)info.GetType().GetField("nameTb", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info);
                TextBox remarks = (TextBox)info.GetType().GetField("remarksTb", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info);
                MethodInfo confirm = typeof(ChatBarSettingForm).GetMethod("confirmBtn_Click", BindingFlags.Instance | BindingFlags.NonPublic);

                // a blank name, then a remark over 20 characters: each gets a tip, nothing is sent and the window stays
                foreach (string[] values in new[] { new[] { "  ", "" }, new[] { "周日登山", new string('a', 21) } })
                {
                    name.Text = values[0];
                    remarks.Text = values[1];
                    string tip = null;
                    SkinFormsTests.WhenShown<VallaZaExceptionTipForm>(f => { tip = string.Concat(f.Controls.Cast<Control>().Select(c => c.Text)); f.Close(); });
                    confirm.Invoke(form, new object[] { null, EventArgs.Empty });
                    Assert.False(string.IsNullOrWhiteSpace(tip));
                    Assert.Equal(0, far.Available);
                    Assert.True(form.Visible);
                }

                // then the member's remark (1612) and the owner's edited bar, keeping its face (1613)
                remarks.Text = "登山群";
                confirm.Invoke(form, new object[] { null, EventArgs.Empty });
                Common_s.CurrUserId = user;
                Assert.True(form.IsDisposed);
                CFusionPacket p = Receive(far);
                Assert.Equal(1612, p.PacketType);
                Assert.Equal(1005, p.GetField(1).GetIntVal());
                Assert.Equal(7, p.GetField(2).GetIntVal());
                Assert.Equal("登山群", p.GetField(3).GetStringVal());
                Assert.Equal(1, p.GetField(4).GetByteVal());
                p = Receive(far);
                Assert.Equal(1613, p.PacketType);
                Assert.Equal(42, p.GetField(1).GetIntVal());
                Assert.Equal(1005, p.GetField(2).GetIntVal());
                Assert.Equal("周日登山", p.GetField(3).GetStringVal());
                Assert.Equal(3, p.GetField(5).GetByteVal());
                Assert.Equal("80后", (string)LitJson.JsonMapper.ToObject(p.GetField(6).GetStringVal())["BARTAGS"][1]["TAG"]);
                Assert.Equal("每周六出发", p.GetField(7).GetStringVal());
            });
        }

        [Fact]
        public void AnOwnerCancellingChangedSettingsAndAgreeingSavesTheBarToo()
        {
            SkinFormsTests.OnUiThread(() =>
            {
                Socket far;
                int user = Common_s.CurrUserId;
                Common_s.CurrUserId = 7;
                ChatBarSettingForm form = new ChatBarSettingForm(true, 0, Bar()) { ChatServer = Connect(out far) };
                form.Show();
                Assert.Equal(1629, Receive(far).PacketType);
                object info = typeof(ChatBarSettingForm).GetField("_infoSettingCtrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                ((TextBox)info.GetType().GetField("nameTb", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info)).Text = "周日登山";
                ((TextBox)info.GetType().GetField("remarksTb", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info)).Text = "登山群";
                SkinFormsTests.WhenShown<VallaZaConfirmForm>(f => ((Button)f.Controls.Find("btnOK", false).Single()).PerformClick());
                typeof(ChatBarSettingForm).GetMethod("cacelBtn_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                Common_s.CurrUserId = user;
                Assert.True(form.IsDisposed);
                Assert.Equal("登山群", Receive(far).GetField(3).GetStringVal());
                CFusionPacket bar = Receive(far);
                Assert.Equal(1613, bar.PacketType);
                Assert.Equal("周日登山", bar.GetField(3).GetStringVal());
            });
        }

        // A listed bar is viewed after a search by name was started with no conditions, which drops the stored results.
        [Fact]
        public void ViewingAListedBarAfterAnEmptySearchOpensNothing()
        {
            SkinFormsTests.OnUiThread(() =>
            {
                Socket far;
                ChatBarSearchForm form = new ChatBarSearchForm(Connect(out far));
                form.Show();
                form.AddBarToListView(1, new ArrayList { Bar() }, 1);
                SkinFormsTests.WhenShown<VallaZaExceptionTipForm>(f => f.Close());
                typeof(ChatBarSearchForm).GetMethod("searchByNameButton_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                ListView list = (ListView)typeof(ChatBarSearchForm).GetField("resultShowListView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                list.Items[0].Selected = true;
                typeof(ChatBarSearchForm).GetMethod("ViewBarInfo_Clk", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Name == "ChatBarSettingForm1005");
                form.Dispose();
            });
        }

        // An open bar's member list: the online count as status tables and pushes come, and a member who left and was added again.
        [Fact]
        public void TheMemberListCountsWhoIsOnlineAndShowsAMemberAddedAgain()
        {
            SkinFormsTests.OnUiThread(() =>
            {
                ChatBarMembersControl members = new ChatBarMembersControl();
                Hashtable all = new Hashtable();
                foreach (int id in new[] { 7, 8, 9 })
                    all.Add(id, new ChatBarMemberInfo { UserId = id, NickName = "m" + id });
                members.InitChatBarMembers(all);
                Label count = members.Controls.OfType<Label>().Single();
                members.AdjustBarMemberStatus(0, 0, new Hashtable { { 7, (byte)1 }, { 8, (byte)1 } });
                members.AdjustBarMemberStatus(0, 0, new Hashtable { { 7, (byte)1 }, { 8, (byte)0 } });
                Assert.Equal("聊吧成员(1/3)", count.Text);
                // 9 is pushed online twice, then 7 goes offline
                members.AdjustBarMemberStatus(9, 1);
                members.AdjustBarMemberStatus(9, 1);
                members.AdjustBarMemberStatus(7, 0);
                Assert.Equal("聊吧成员(1/3)", count.Text);
                // 8 leaves and is added again, then comes online while 9 still is
                members.DeleteMemberNode(8);
                members.AddMemberNode((ChatBarMemberInfo)all[8]);
                members.AdjustBarMemberStatus(8, 1);
                Assert.Equal("聊吧成员(2/3)", count.Text);
                TreeView tree = members.Controls.OfType<TreeView>().Single();
                Assert.Contains(tree.Nodes.Cast<ChatBarMembersTreeNode>(), n => n.ChatBarMemberInfo.UserId == 8);
                members.Dispose();
            });
        }

        // The search list's links after a new search listed fewer bars than the one before.
        [Fact]
        public void ALinkClickWhereARowOfALongerEarlierResultStoodOpensNothing()
        {
            SkinFormsTests.OnUiThread(() =>
            {
                Socket far;
                ChatBarSearchForm form = new ChatBarSearchForm(Connect(out far));
                form.Show();
                ChatBarInfo other = Bar();
                other.BarId = 1006;
                form.AddBarToListView(1, new ArrayList { Bar(), other }, 2);
                VallaZaListView list = (VallaZaListView)typeof(ChatBarSearchForm).GetField("resultShowListView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                list.Refresh();
                Application.DoEvents();
                RectangleF second = list.listRtLinkLabel1.Cast<RectangleF>().OrderBy(r => r.Y).Last();
                form.AddBarToListView(1, new ArrayList { Bar() }, 1);
                list.Refresh();
                list.Items[0].Selected = true;
                MethodInfo release = typeof(VallaZaListView).GetMethod("VallaZaListView_MouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
                release.Invoke(list, new object[] { list, new MouseEventArgs(MouseButtons.Left, 1, (int)second.X + 2, (int)second.Y + 2, 0) });
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Name == "ChatBarSettingForm1005");
                // the link of the row that stands opens its bar
                RectangleF first = list.listRtLinkLabel1.Cast<RectangleF>().OrderBy(r => r.Y).First();
                release.Invoke(list, new object[] { list, new MouseEventArgs(MouseButtons.Left, 1, (int)first.X + 2, (int)first.Y + 2, 0) });
                Form opened = Application.OpenForms.Cast<Form>().Single(f => f.Name == "ChatBarSettingForm1005");
                opened.Dispose();
                form.Dispose();
            });
        }

        // A member column the owner widened until the columns fill the list is narrowed again.
        [Fact]
        public void AMemberColumnWidenedToFillTheListCanBeNarrowedAgain()
        {
            SkinFormsTests.OnUiThread(() =>
            {
                Socket far;
                ChatBarSettingForm form = new ChatBarSettingForm(true, 0, Bar()) { ChatServer = Connect(out far) };
                form.Show();
                form.SetShowTag(1);   // the members tab
                Control members = (Control)typeof(ChatBarSettingForm).GetField("_memSettingCtrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                VallaZaListView list = members.Controls.OfType<VallaZaListView>().Single();
                list.Columns[0].Width = list.Width;
                ColumnWidthChangingEventArgs drag = new ColumnWidthChangingEventArgs(0, list.Width / 2);
                typeof(VallaZaListView).GetMethod("VallaZaListView_ColumnWidthChanging", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { list, drag });
                Assert.False(drag.Cancel);
                form.Dispose();
            });
        }

        [Theory]
        [InlineData("btnOK", true)]
        [InlineData("btn_close", false)]
        public void CancellingChangedSettingsAsksAndSavesOnlyWhenTheUserAgrees(string answer, bool saved)
        {
            SkinFormsTests.OnUiThread(() =>
            {
                Socket far;
                int user = Common_s.CurrUserId;
                Common_s.CurrUserId = 7;
                ChatBarSettingForm form = new ChatBarSettingForm(false, 0, Bar()) { ChatServer = Connect(out far) };
                form.Show();
                Assert.Equal(1629, Receive(far).PacketType);
                object info = typeof(ChatBarSettingForm).GetField("_infoSettingCtrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                ((TextBox)info.GetType().GetField("remarksTb", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info)).Text = "登山群";
                string asked = null;
                SkinFormsTests.WhenShown<VallaZaConfirmForm>(f =>
                {
                    asked = string.Concat(f.Controls.Cast<Control>().Select(c => c.Text));
                    ((Button)f.Controls.Find(answer, false).Single()).PerformClick();
                });
                typeof(ChatBarSettingForm).GetMethod("cacelBtn_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                Common_s.CurrUserId = user;
                Assert.Contains("您已经做了修改，是否保存？", asked);
                Assert.True(form.IsDisposed);
                if (saved)
                    Assert.Equal("登山群", Receive(far).GetField(3).GetStringVal());
                else
                    Assert.Equal(0, far.Available);
            });
        }
    }
}
