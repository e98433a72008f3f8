/*
 * Opens a TCP socket as a ProxyInfo record asks: straight to the target (NONE), through an HTTP
 * proxy with CONNECT (HTTP, or IE when the system proxy names one for the target), or through a
 * SOCKS5 proxy (with user/password login when a user is set). With no target Address it only
 * reaches the proxy and, for SOCKS5, logs in: that is the settings page's connection test.
 * Any refusal by the proxy throws.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace NetWorkProxy
{
    public class ProxySocket
    {
        private ProxyInfo info_;

        public ProxySocket(ProxyInfo info)
        {
            info_ = info;
        }

        public Socket GetProxySocket()
        {
            ProxyInfo.ProxyType type = (ProxyInfo.ProxyType)info_.Type;
            string proxyHost = string.IsNullOrEmpty(info_.ProxyAddress) ? info_.DNS : info_.ProxyAddress;
            int proxyPort = info_.ProxyPort;
            bool hasTarget = !string.IsNullOrEmpty(info_.Address);

            if (type == ProxyInfo.ProxyType.IE)
            {
                // The system proxy for the target; a target it bypasses is reached directly.
                Uri target = new Uri("http://" + info_.Address + ":" + info_.Port);
                Uri proxy = WebRequest.GetSystemWebProxy().GetProxy(target);
                if (proxy == null || proxy == target)
                {
                    type = ProxyInfo.ProxyType.NONE;
                }
                else
                {
                    type = ProxyInfo.ProxyType.HTTP;
                    proxyHost = proxy.Host;
                    proxyPort = proxy.Port;
                }
            }

            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                if (type == ProxyInfo.ProxyType.NONE)
                {
                    socket.Connect(info_.Address, info_.Port);
                }
                else if (type == ProxyInfo.ProxyType.HTTP)
                {
                    socket.Connect(proxyHost, proxyPort);
                    if (hasTarget)
                    {
                        HttpConnect(socket);
                    }
                }
                else
                {
                    socket.Connect(proxyHost, proxyPort);
                    Socks5Login(socket);
                    if (hasTarget)
                    {
                        Socks5Connect(socket);
                    }
                }
            }
            catch
            {
                socket.Close();
                throw;
            }
            return socket;
        }

        public void Realse(ref Socket socket)
        {
            if (socket != null)
            {
                socket.Close();
                socket = null;
            }
        }

        private void HttpConnect(Socket socket)
        {
            string target = info_.Address + ":" + info_.Port;
            string request = "CONNECT " + target + " HTTP/1.1\r\nHost: " + target + "\r\n";
            if (!string.IsNullOrEmpty(info_.User))
            {
                string login = Convert.ToBase64String(Encoding.UTF8.GetBytes(info_.User + ":" + info_.Pwd));
                request += "Proxy-Authorization: Basic " + login + "\r\n";
            }
            socket.Send(Encoding.ASCII.GetBytes(request + "\r\n"));

            // The reply header ends with an empty line; nothing after it is read.
            StringBuilder reply = new StringBuilder();
            byte[] one = new byte[1];
            while (!reply.ToString().EndsWith("\r\n\r\n"))
            {
                if (socket.Receive(one) == 0)
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                reply.Append((char)one[0]);
            }
            string[] status = reply.ToString().Split(' ');
            if (status.Length < 2 || status[1] != "200")
            {
                throw new SocketException((int)SocketError.ConnectionRefused);
            }
        }

        private void Socks5Login(Socket socket)
        {
            bool withUser = !string.IsNullOrEmpty(info_.User);
            socket.Send(withUser ? new byte[] { 5, 2, 0, 2 } : new byte[] { 5, 1, 0 });
            byte[] method = Receive(socket, 2);
            if (method[0] != 5 || (method[1] != 0 && !(withUser && method[1] == 2)))
            {
                throw new SocketException((int)SocketError.ConnectionRefused);
            }
            if (method[1] == 2)
            {
                byte[] user = Encoding.UTF8.GetBytes(info_.User);
                byte[] pwd = Encoding.UTF8.GetBytes(info_.Pwd ?? "");
                byte[] login = new byte[3 + user.Length + pwd.Length];
                login[0] = 1;
                login[1] = (byte)user.Length;
                user.CopyTo(login, 2);
                login[2 + user.Length] = (byte)pwd.Length;
                pwd.CopyTo(login, 3 + user.Length);
                socket.Send(login);
                if (Receive(socket, 2)[1] != 0)
                {
                    throw new SocketException((int)SocketError.AccessDenied);
                }
            }
        }

        private void Socks5Connect(Socket socket)
        {
            // SOCKS5 address types: 1 IPv4, 3 domain name (length first), 4 IPv6.
            byte[] address;
            byte addressType;
            IPAddress ip;
            if (IPAddress.TryParse(info_.Address, out ip))
            {
                address = ip.GetAddressBytes();
                addressType = (byte)(address.Length == 4 ? 1 : 4);
            }
            else
            {
                byte[] name = Encoding.ASCII.GetBytes(info_.Address);
                address = new byte[name.Length + 1];
                address[0] = (byte)name.Length;
                name.CopyTo(address, 1);
                addressType = 3;
            }
            byte[] request = new byte[6 + address.Length];
            request[0] = 5;
            request[1] = 1;
            request[3] = addressType;
            address.CopyTo(request, 4);
            request[request.Length - 2] = (byte)(info_.Port >> 8);
            request[request.Length - 1] = (byte)info_.Port;
            socket.Send(request);

            byte[] reply = Receive(socket, 4);
            if (reply[1] != 0)
            {
                throw new SocketException((int)SocketError.ConnectionRefused);
            }
            // The bound address that follows is read and dropped.
            int rest = reply[3] == 1 ? 4 : reply[3] == 4 ? 16 : Receive(socket, 1)[0];
            Receive(socket, rest + 2);
        }

        private static byte[] Receive(Socket socket, int count)
        {
            byte[] buf = new byte[count];
            int got = 0;
            while (got < count)
            {
                int n = socket.Receive(buf, got, count - got, SocketFlags.None);
                if (n == 0)
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                got += n;
            }
            return buf;
        }
    }
}
