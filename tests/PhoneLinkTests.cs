using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using LitJson;
using PelbeRia;
using PelveRex;
using Xunit;

namespace Tests
{
    /// <summary>The phone stand-in (stubs/phone.py) on a free port with a fresh copy of its sample data.</summary>
    public class PhoneStandIn : IDisposable
    {
        public readonly int Port;
        private readonly Process process;
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PhoneStandIn()
        {
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
            ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "phone.py") + "\" --port 0 --data \"" + dataDir + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            process = Process.Start(start);
            Port = int.Parse(process.StandardOutput.ReadLine().Split(' ')[1]);   // "phone PORT serial S"
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            Directory.Delete(dataDir, true);
        }
    }

    public class PhoneLinkTests : IClassFixture<PhoneStandIn>, IDisposable
    {
        private readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        private readonly Hashtable sendPacketList = new Hashtable();
        private readonly SendPacketToMobileServer mobile;

        /// <summary>Connects as Form1.connectSocket does: the version header, then the phone's 0x06.</summary>
        public PhoneLinkTests(PhoneStandIn phone)
        {
            socket.Connect("127.0.0.1", phone.Port);
            socket.Send(new byte[] { 2, 0, 2, 0, 0, 0, 0, 0, 0 });
            byte[] answer = new byte[1];
            socket.Receive(answer);
            Assert.Equal(6, answer[0]);
            mobile = new SendPacketToMobileServer(null, sendPacketList, false) { MoblieServerSocket = socket, IsConnectMobile = true };
        }

        public void Dispose()
        {
            socket.Close();
        }

        /// <summary>One frame, read as Form1.WaitForResponse does and decoded by CFusionPacket.</summary>
        private CFusionPacket Receive()
        {
            byte[] head = ReceiveExactly(9);
            int size = BitConverter.ToInt32(head.Skip(5).Reverse().ToArray(), 0);
            CFusionPacket packet = new CFusionPacket();
            Assert.True(packet.ReadFromBuffer(head.Concat(ReceiveExactly(size)).ToArray()));
            return packet;
        }

        private byte[] ReceiveExactly(int count)
        {
            byte[] buffer = new byte[count];
            for (int got = 0; got < count;)
            {
                int n = socket.Receive(buffer, got, count - got, SocketFlags.None);
                Assert.True(n > 0, "the phone closed the link");
                got += n;
            }
            return buffer;
        }

        /// <summary>Field 1 of every frame of type itemType up to the frame of type endType.</summary>
        private string[] ReceiveList(short itemType, short endType)
        {
            var items = new System.Collections.Generic.List<string>();
            for (CFusionPacket p = Receive(); p.PacketType != endType; p = Receive())
            {
                if (p.PacketType == itemType)
                {
                    items.Add(p.GetField(1).GetStringVal());
                }
            }
            return items.ToArray();
        }

        /// <summary>A reply answers the tracked request of its TranId, as convertPacketToDo finds it.</summary>
        private CFusionPacket RequestOf(CFusionPacket reply)
        {
            return (CFusionPacket)sendPacketList[reply.TranId];
        }

        private static JsonData[] Items(string[] frames, string key)
        {
            return frames.SelectMany(f => JsonMapper.ToObject(f)[key].Cast<JsonData>()).ToArray();
        }

        [Fact]
        public void AContactCreatedOnThePhoneIsInTheNextContactLoad()
        {
            string card = "BEGIN:VCARD\r\nVERSION:2.1\r\nN:测;试;;;\r\nFN:测试\r\nTEL;CELL:13700000009\r\nEND:VCARD\r\n";
            mobile.sendCreateContactPacket(card);
            CFusionPacket reply = Receive();
            Assert.Equal(1011, reply.PacketType);
            Assert.Equal(card, RequestOf(reply).GetField(1).GetStringVal());
            string uniqueId = reply.GetField(1).GetStringVal();

            mobile.sendContactListPacket();
            string created = ReceiveList(1001, 1002).Single(c => c.Contains("13700000009"));
            Assert.Contains("UID:" + uniqueId + "\r\n", created);
            Assert.Contains("FN:测试", created);
        }

        [Fact]
        public void AnSmsSentThroughThePhoneIsInTheNextMessageLoadAsSent()
        {
            SMSMessage sms = new SMSMessage { ADR = "13800000003", BODY = "今晚八点开会" };   // as InviteForm fills it
            Assert.True(mobile.sendNewSMSPacketAndReturn(sms));
            CFusionPacket echo = Receive();
            Assert.Equal(2005, echo.PacketType);
            int id = (int)JsonMapper.ToObject(echo.GetField(1).GetStringVal())["MSGS"][0]["ID"];

            mobile.sendGetMessageListPacket();
            JsonData stored = Items(ReceiveList(2001, 2002), "MSGS").Single(m => (int)m["ID"] == id);
            Assert.Equal("今晚八点开会", (string)stored["BODY"]);
            Assert.Equal("13800000003", (string)stored["ADR"]);
            Assert.Equal(21, (int)stored["TYPE"]);
            Assert.Equal(1, (int)stored["MP"]);
        }

        [Fact]
        public void ADeletedCallLogIsGoneFromTheNextCallLogLoad()
        {
            mobile.sendRemoveCallLogPacket("2");
            CFusionPacket reply = Receive();
            Assert.Equal(1, reply.PacketType);
            Assert.Equal(3004, RequestOf(reply).PacketType);

            mobile.sendCallListPacket();
            JsonData[] logs = Items(ReceiveList(3001, 3002), "CALLLOGS");
            Assert.NotEmpty(logs);
            Assert.DoesNotContain(logs, l => (int)l["ID"] == 2);
        }

        [Fact]
        public void NothingIsSentOrTrackedWhileThePhoneIsNotConnected()
        {
            mobile.IsConnectMobile = false;
            Assert.False(mobile.sendNewSMSPacketAndReturn(new SMSMessage { ADR = "13800000002", BODY = "x" }));
            mobile.sendRemoveContactPacket("1");
            Assert.Empty(sendPacketList);

            mobile.IsConnectMobile = true;
            mobile.sendGetIMSIPacket();
            Assert.Equal(21, Receive().PacketType);   // the first frame on the link answers this one
        }
    }
}
