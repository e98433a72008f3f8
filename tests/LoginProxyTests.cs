using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using LoginBusiness;
using NetWorkProxy;
using PelveRex;
using Xunit;

namespace Tests
{
    public class LoginProxyTests
    {
        [Fact]
        public void LoginRecordsAreStoredAndReadBackMostRecentFirst()
        {
            string file = Path.GetTempFileName();
            CLoginConfig config = CLoginConfig.GetIntance();
            config.ConnectStr = "Data Source=" + file + ";password=test;";
            LoginParamer byPhone = new LoginParamer { Phone = "13800000001", Password = "pw1", BRember = true, Status = 1, IMSI = "460001", BLast = true, LoginTime = 100 };
            LoginParamer byAccount = new LoginParamer { Account = 12345, Password = "pw2", Status = 2, BLast = true, LoginTime = 200 };
            config.WriteFile(byPhone);
            config.WriteFile(byAccount);
            bool known = config.QueytFile(byPhone);
            bool unknown = config.QueytFile(new LoginParamer { Phone = "13800000009" });
            config.UpdateAutoLogin("", "12345", true);
            byPhone.LoginTime = 300;
            byPhone.Password = "pw3";
            config.UpdateFile(byPhone);

            ArrayList list = config.ReadFile();
            File.Delete(file);

            Assert.True(known);
            Assert.False(unknown);
            Assert.Equal(2, list.Count);
            LoginParamer first = (LoginParamer)list[0], second = (LoginParamer)list[1];
            Assert.Equal("13800000001", first.Phone);
            Assert.Equal("pw3", first.Password);
            Assert.True(first.BRember);
            Assert.False(first.Auto);
            Assert.True(first.BLast);
            Assert.Equal("460001", first.IMSI);
            Assert.Equal(300, first.LoginTime);
            Assert.Equal(12345, second.Account);
            Assert.True(second.Auto);
            Assert.True(second.BRember);
            Assert.False(second.BLast);
            Assert.Equal(2, second.Status);
        }

        // The server-address lookup that login runs ends when the dispatcher hangs up without an answer.
        [Fact]
        public void TheAddressLookupEndsWhenTheDispatcherHangsUp()
        {
            TcpListener dispatcher = new TcpListener(IPAddress.Loopback, 0);
            dispatcher.Start();
            Task.Run(() => dispatcher.AcceptSocket().Close());
            INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string port = ini.IniReadValue("Server", "Port");
            ini.IniWriteValue("Server", "Port", ((IPEndPoint)dispatcher.LocalEndpoint).Port.ToString());
            try
            {
                Task lookup = Task.Run(() => new GetServersIpPort_FromProxy().StartThread_GetServersIpPort());
                Assert.True(((IAsyncResult)lookup).AsyncWaitHandle.WaitOne(5000), "the lookup kept reading the closed connection");
            }
            finally
            {
                ini.IniWriteValue("Server", "Port", port);
                dispatcher.Stop();
            }
        }

        [Fact]
        public void SavedProxyRecordIsReadBackFirst()
        {
            CNetWorkConfig config = CNetWorkConfig.GetIntance();
            config.CreateDataBase();
            config.DeleteDatas();
            config.WriteFile(new ProxyInfo { Type = (short)ProxyInfo.ProxyType.HTTP, ProxyAddress = "127.0.0.1", ProxyPort = 8080 });
            config.WriteFile(new ProxyInfo { Type = (short)ProxyInfo.ProxyType.SOCKS5, ProxyAddress = "127.0.0.2", ProxyPort = 1080, User = "u", Pwd = "p" });
            config.WriteFile(new ProxyInfo { Type = (short)ProxyInfo.ProxyType.HTTP, ProxyAddress = "127.0.0.3", ProxyPort = 3128 });

            ArrayList list = config.ReadFile();
            config.DeleteDatas();
            ArrayList afterDelete = config.ReadFile();
            File.Delete(Path.Combine(Application.StartupPath, "Users", "network.db"));

            Assert.Equal(2, list.Count);
            ProxyInfo first = (ProxyInfo)list[0];
            Assert.Equal((short)ProxyInfo.ProxyType.HTTP, first.Type);
            Assert.Equal("127.0.0.3", first.ProxyAddress);
            Assert.Equal(3128, first.ProxyPort);
            ProxyInfo second = (ProxyInfo)list[1];
            Assert.Equal("u", second.User);
            Assert.Equal("p", second.Pwd);
            Assert.Empty(afterDelete);
        }

        [Fact]
        public void Socks5ProxyRelaysForTheRightLoginAndRefusesAWrongOne()
        {
            TcpListener target = new TcpListener(IPAddress.Loopback, 0);
            target.Start();
            Task.Run(() =>
            {
                using (Socket s = target.AcceptSocket())
                {
                    byte[] buf = new byte[4];
                    int n = s.Receive(buf);
                    s.Send(Encoding.ASCII.GetBytes("re:" + Encoding.ASCII.GetString(buf, 0, n)));
                }
            });
            int proxyPort = StartSocks5Proxy("user", "secret");

            ProxyInfo info = new ProxyInfo { Type = (short)ProxyInfo.ProxyType.SOCKS5, ProxyAddress = "127.0.0.1", ProxyPort = proxyPort,
                User = "user", Pwd = "secret", Address = "127.0.0.1", Port = ((IPEndPoint)target.LocalEndpoint).Port };
            Socket socket = new ProxySocket(info).GetProxySocket();
            socket.Send(Encoding.ASCII.GetBytes("ping"));
            byte[] reply = new byte[16];
            int got = 0;
            while (got < 7) got += socket.Receive(reply, got, reply.Length - got, SocketFlags.None);
            new ProxySocket(info).Realse(ref socket);
            target.Stop();

            Assert.Equal("re:ping", Encoding.ASCII.GetString(reply, 0, got));
            Assert.Null(socket);

            info.ProxyPort = StartSocks5Proxy("user", "secret");
            info.Pwd = "wrong";
            Assert.ThrowsAny<SocketException>(() => new ProxySocket(info).GetProxySocket());
        }

        /// <summary>
        /// A one-connection SOCKS5 proxy (RFC 1928/1929, IPv4 targets) that relays to the target asked for.
        /// </summary>
        private static int StartSocks5Proxy(string user, string pwd)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() =>
            {
                Socket client = listener.AcceptSocket();
                listener.Stop();
                byte[] b = new byte[512];
                client.Receive(b, 2, SocketFlags.None);
                client.Receive(b, b[1], SocketFlags.None);
                client.Send(new byte[] { 5, 2 });
                int n = client.Receive(b);
                string u = Encoding.UTF8.GetString(b, 2, b[1]);
                string p = Encoding.UTF8.GetString(b, 3 + b[1], b[2 + b[1]]);
                bool ok = u == user && p == pwd;
                client.Send(new byte[] { 1, (byte)(ok ? 0 : 1) });
                if (!ok) { client.Close(); return; }
                client.Receive(b, 10, SocketFlags.None);
                IPEndPoint ep = new IPEndPoint(new IPAddress(new[] { b[4], b[5], b[6], b[7] }), b[8] << 8 | b[9]);
                Socket upstream = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                upstream.Connect(ep);
                client.Send(new byte[] { 5, 0, 0, 1, 127, 0, 0, 1, 0, 0 });
                NetworkStream a = new NetworkStream(client, true), c = new NetworkStream(upstream, true);
                Task.WhenAny(a.CopyToAsync(c), c.CopyToAsync(a)).ContinueWith(t => { a.Close(); c.Close(); });
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }
}
