using System.Collections;
using System.Net;
using System.Net.Sockets;
using PelbeRia;
using PelveRex;
using PelveRex.ChatBar;
using Xunit;

namespace Tests
{
    // Chat bars: the rules the create and settings windows check before sending, and what the
    // invite and settings logic put on the wire.
    public class ChatBarTests
    {
        delegate bool Check<T>(T value, ref string err);

        // A value passes quietly, or fails with a text for the user.
        static bool Passes<T>(Check<T> check, T value)
        {
            string err = "";
            bool ok = check(value, ref err);
            Assert.Equal(ok, err == "");
            return ok;
        }

        [Fact]
        public void BarFieldsAreCheckedBeforeSending()
        {
            // name required, about up to 100 and remark up to 20 characters (both may be empty), one to five tags
            Assert.True(Passes<string>(ChatBarCheckHelp.CheckChatBarName, "周末登山"));
            Assert.False(Passes<string>(ChatBarCheckHelp.CheckChatBarName, "  "));
            Assert.True(Passes<string>(ChatBarCheckHelp.CheckChatBarAbout, ""));
            Assert.False(Passes<string>(ChatBarCheckHelp.CheckChatBarAbout, new string('a', 101)));
            Assert.True(Passes<string>(ChatBarCheckHelp.CheckChatBarRemark, ""));
            Assert.False(Passes<string>(ChatBarCheckHelp.CheckChatBarRemark, new string('a', 21)));
            Assert.True(Passes<string[]>(ChatBarCheckHelp.CheckChatBarTags, new[] { "足球", "80后" }));
            Assert.False(Passes<string[]>(ChatBarCheckHelp.CheckChatBarTags, new string[0]));
        }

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
        public void MemberSaveCarriesRemarkAndReceiveFlags()
        {
            Socket far;
            ChatBarSettingLogic logic = new ChatBarSettingLogic(Connect(out far), Bar());
            logic.SendPacket_SaveBarInfo(1005, 7, "登山群", 1, 0);
            CFusionPacket p = Receive(far);
            Assert.Equal(1612, p.PacketType);
            Assert.Equal(1005, p.GetField(1).GetIntVal());
            Assert.Equal(7, p.GetField(2).GetIntVal());
            Assert.Equal("登山群", p.GetField(3).GetStringVal());
            Assert.Equal(1, p.GetField(4).GetByteVal());
            Assert.Equal(0, p.GetField(5).GetByteVal());
        }

        [Fact]
        public void OwnerSaveCarriesEditedBarAndKeepsItsFace()
        {
            Socket far;
            ChatBarSettingLogic logic = new ChatBarSettingLogic(Connect(out far), Bar());
            // the settings window builds the edited bar without a face id
            ChatBarInfo edited = Bar();
            edited.FaceId = 0;
            edited.BarName = "周日登山";
            edited.VerityMode = 2;
            logic.SendPacket_SaveBarInfo_Master(edited);
            CFusionPacket p = Receive(far);
            Assert.Equal(1613, p.PacketType);
            Assert.Equal(42, p.GetField(1).GetIntVal());
            Assert.Equal(1005, p.GetField(2).GetIntVal());
            Assert.Equal("周日登山", p.GetField(3).GetStringVal());
            Assert.Equal(3, p.GetField(5).GetByteVal());
            Assert.Equal("80后", (string)LitJson.JsonMapper.ToObject(p.GetField(6).GetStringVal())["BARTAGS"][1]["TAG"]);
            Assert.Equal("每周六出发", p.GetField(7).GetStringVal());
            Assert.Equal(2, p.GetField(8).GetByteVal());
        }
    }
}
