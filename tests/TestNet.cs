// Loopback sockets for the tests: a free port, a connected pair whose far end the test reads, and
// the frames (CFusionPacket) the client's senders put on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PelbeRia;
using PelveRex;
using Xunit;

namespace Tests
{
    public static class TestNet
    {
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>A connected pair: the near end for the client's sender, the far end for the test.</summary>
        public static Socket Pair(out Socket far)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Socket near = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            near.Connect((IPEndPoint)listener.LocalEndpoint);
            far = listener.AcceptSocket();
            listener.Stop();
            far.ReceiveTimeout = 5000;
            return near;
        }

        /// <summary>Exactly count bytes, or null once the peer closes or stays quiet past the timeout.</summary>
        static byte[] ReadExact(Socket sock, int count)
        {
            byte[] buffer = new byte[count];
            try
            {
                for (int got = 0, n; got < count; got += n)
                    if ((n = sock.Receive(buffer, got, count - got, SocketFlags.None)) == 0)
                        return null;
            }
            catch (SocketException)
            {
                return null;
            }
            return buffer;
        }

        /// <summary>The next frame (9-byte head, then the body length it gives), or null when none comes.</summary>
        public static CFusionPacket ReadFrame(Socket sock)
        {
            byte[] head = ReadExact(sock, 9);
            if (head == null)
                return null;
            int size = (head[5] << 24) | (head[6] << 16) | (head[7] << 8) | head[8];
            byte[] body = ReadExact(sock, size);
            Assert.NotNull(body);
            CFusionPacket packet = new CFusionPacket();
            Assert.True(packet.ReadFromBuffer(head.Concat(body).ToArray()));
            return packet;
        }
    }

    /// <summary>The phone's end of the link: a socket the test listens on, and the frames that reach it.</summary>
    public class ListeningPhone : IDisposable
    {
        private readonly Socket phone;
        public readonly SendPacketToMobileServer Mobile;

        public ListeningPhone()
        {
            Mobile = new SendPacketToMobileServer(TestNet.Pair(out phone), new Hashtable(), true);
            phone.ReceiveTimeout = 1500;
        }

        /// <summary>Every frame received until the link stays quiet or closes.</summary>
        public List<CFusionPacket> Frames()
        {
            List<CFusionPacket> frames = new List<CFusionPacket>();
            for (CFusionPacket p; (p = TestNet.ReadFrame(phone)) != null;)
                frames.Add(p);
            return frames;
        }

        public void Dispose()
        {
            Mobile.MoblieServerSocket.Close();
            phone.Close();
        }
    }
}
