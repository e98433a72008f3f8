using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using LoginBusiness;
using PelbeRia;
using PelveRex;
using PelveRex.ChatBar;
using Xunit;

namespace Tests
{
    // The client's own senders against the chat-server stand-in (stubs/chatserver.py), started on
    // free loopback ports with a fresh copy of the sample accounts.
    public class ChatServerTests : IDisposable
    {
        readonly Process server;
        readonly int chatPort;
        readonly string data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ChatServerTests()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "chatserver.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            server = Process.Start(new ProcessStartInfo("python3", "stubs/chatserver.py --port 0 --data " + data)
            { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true });
            // "dispatcher N registration N chat N http N"
            chatPort = int.Parse(server.StandardOutput.ReadLine().Split(' ')[5]);
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            Directory.Delete(data, true);
        }

        // One client's connection: the sender the program uses and the socket it reads.
        class Client
        {
            public Socket Sock;
            public SendPacketToChatServer Sender;
            public int Id;
        }

        // The next frame of the given type, or the error reply (type 0) in its place.
        static CFusionPacket Read(Socket sock, short type)
        {
            for (CFusionPacket p; (p = TestNet.ReadFrame(sock)) != null;)
                if (p.PacketType == type || p.PacketType == 0)
                    return p;
            throw new TimeoutException("no frame " + type);
        }

        // As the program logs in: CLoginHelper sends the phone (200), Form1 hashes the challenge
        // with the password and sends the real login (202).
        Client Login(string phone, string password, out CFusionPacket answer)
        {
            Client c = new Client { Sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) };
            c.Sock.Connect("127.0.0.1", chatPort);
            c.Sock.ReceiveTimeout = 5000;
            c.Sender = new SendPacketToChatServer(c.Sock, new Hashtable(), true);
            new CLoginHelper(c.Sender).LoginServer(new LoginParamer { Phone = phone, Password = password });
            string challenge = Read(c.Sock, 201).GetField(1).GetStringVal();
            c.Sender.sendPacketLoginReally(CLoginHelper.GetLinkEncryCode(challenge + password), 1);
            answer = Read(c.Sock, 203);
            if (answer.PacketType == 203)
                c.Id = answer.GetField(11).GetIntVal();
            return c;
        }

        Client Login(string phone, string password)
        {
            CFusionPacket answer;
            Client c = Login(phone, password, out answer);
            Assert.Equal(203, answer.PacketType);
            return c;
        }

        [Fact]
        public void RightPasswordLogsInAndAWrongOneIsRefused()
        {
            CFusionPacket answer;
            Login("13800000001", "111111", out answer);
            Assert.Equal(203, answer.PacketType);
            Assert.Equal("13800000001", answer.GetField(12).GetStringVal());

            Login("13800000002", "111111", out answer);
            Assert.Equal(0, answer.PacketType);
            Assert.Equal((int)Common_s.RetunCode.PASSWORD_ERROR, answer.GetField(1).GetIntVal());
        }

        [Fact]
        public void MessageFromOneAccountReachesTheOther()
        {
            Client a = Login("13800000001", "111111");
            Client b = Login("13800000002", "222222");
            byte[] body = Encoding.UTF8.GetBytes("你好");
            a.Sender.sendPacketWebchatMsg(1, b.Id, body, "13800000001", "13800000002", 1700000000000, false, 0);
            CFusionPacket got = Read(b.Sock, 500);
            Assert.Equal(a.Id, got.GetField(2).GetIntVal());
            Assert.Equal(body, got.GetField(3).GetByteArray());
            Assert.Equal("13800000001", got.GetField(5).GetStringVal());
        }

        [Fact]
        public void BarCreatedByOneAccountIsFoundByTheOther()
        {
            Client a = Login("13800000001", "111111");
            Client b = Login("13800000002", "222222");
            a.Sender.SendPacket_CreateBar(new ChatBarInfo { CreatorId = a.Id, BarName = "周末登山", Tags = new[] { "登山" }, About = "每周六" });
            int barId = Read(a.Sock, 1601).GetField(1).GetIntVal();

            b.Sender.SendPacket_VagueSearch("登山", "", 1, 10);
            CFusionPacket found = Read(b.Sock, 1608);
            Assert.Equal(1, found.GetField(1).GetIntVal());
            LitJson.JsonData row = LitJson.JsonMapper.ToObject(found.GetField(3).GetStringVal())["RESULTLIST"][0];
            Assert.Equal(barId, (int)row["BarId"]);
            Assert.Equal("周末登山", (string)row["BarName"]);
        }

        [Fact]
        public void BarChatLogIsWrittenAndReadBack()
        {
            string uid = new Random().Next(100000, 999999).ToString();
            ChatBarChatLogDBOperator db = new ChatBarChatLogDBOperator(uid);
            Assert.True(db.SaveLogService(new ChatBarChatLog { BarId = 1001, MsgType = 1, Content = "周六见", SenderId = 10002, SenderNickname = "李四", SendTime = 1700000000, IsSelfSend = false }));
            ArrayList logs = new ChatBarChatLogDBOperator(uid).GetAllChatLogService("1001");
            Directory.Delete(Path.Combine(System.Windows.Forms.Application.StartupPath, "Users", uid), true);
            ChatBarChatLog log = Assert.IsType<ChatBarChatLog>(Assert.Single(logs));
            Assert.Equal("周六见", log.Content);
            Assert.Equal(10002, log.SenderId);
            Assert.Equal("李四", log.SenderNickname);
            Assert.Equal(1700000000, log.SendTime);
            Assert.False(log.IsSelfSend);
        }
    }
}
