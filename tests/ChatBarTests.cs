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
        [Fact]
        public void BarNameIsRequiredAndShort()
        {
            string err = "";
            Assert.True(ChatBarCheckHelp.CheckChatBarName("周末登山", ref err));
            Assert.False(ChatBarCheckHelp.CheckChatBarName("  ", ref err));
            Assert.NotEqual("", err);
        }

        [Fact]
        public void BarAboutMayBeEmptyButNotLong()
        {
            string err = "";
            Assert.True(ChatBarCheckHelp.CheckChatBarAbout("", ref err));
            Assert.False(ChatBarCheckHelp.CheckChatBarAbout(new string('a', 101), ref err));
            Assert.NotEqual("", err);
        }

        [Fact]
        public void BarRemarkMayBeEmptyButNotLong()
        {
            string err = "";
            Assert.True(ChatBarCheckHelp.CheckChatBarRemark("", ref err));
            Assert.False(ChatBarCheckHelp.CheckChatBarRemark(new string('a', 21), ref err));
            Assert.NotEqual("", err);
        }

        [Fact]
        public void BarNeedsOneToFiveTags()
        {
            string err = "";
            Assert.True(ChatBarCheckHelp.CheckChatBarTags(new[] { "足球", "80后" }, ref err));
            Assert.False(ChatBarCheckHelp.CheckChatBarTags(new string[0], ref err));
            Assert.NotEqual("", err);
        }

        // A chat-server connection whose far end the test reads.
        static SendPacketToChatServer Connect(out Socket far)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Socket near = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            near.Connect((IPEndPoint)listener.LocalEndpoint);
            far = listener.AcceptSocket();
            listener.Stop();
            return new SendPacketToChatServer(near, new Hashtable(), true);
        }

        static CFusionPacket Receive(Socket far)
        {
            byte[] buf = new byte[10240];
            far.ReceiveTimeout = 5000;
            int n = far.Receive(buf);
            byte[] data = new byte[n];
            System.Array.Copy(buf, data, n);
            CFusionPacket packet = new CFusionPacket();
            Assert.True(packet.ReadFromBuffer(data));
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
