/*
 * Opens the client's connection to the registration server and runs the thread that reads its
 * packets. StartRegistThread calls ClientConnect, which either gets a socket through the first
 * configured proxy or connects directly with a three-second wait. On success it wraps the socket
 * in a SendPacketToChatServer, publishes it as Common_s.SendPacketToRegServer and starts
 * WaitForChatResponse on a background thread. That loop reads a 9-byte header and the body it
 * announces, rebuilds a CFusionPacket and hands it to the login panel's helper.
 * Common_s.ConnRegServerSucc_ records the outcome as 1 or 0.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CommonLib;
using NetWorkProxy;
using PelbeRia;
using PelveRex.userControl;

namespace PelveRex
{
    class RegistProcess
    {
        
        /// <summary>
        /// Set by ClientConnect on success; GetChatServer returns the same object.
        /// </summary>
        public SendPacketToChatServer ChatServer
        {
            get { return _chatServer; }
            set { _chatServer = value; }
        }

        SendPacketToChatServer _chatServer = null;
        IPEndPoint _ip_port = null;
        LoginPanel _loginPanel = null;
        Form1 _mainForm = null;

        /// <summary>
        /// ip is the registration server endpoint. The panel and form receive every parsed packet.
        /// </summary>
        public RegistProcess(IPEndPoint ip, LoginPanel loginPanel, Form1 form)
        {
            _ip_port = ip;
            _loginPanel = loginPanel;
            _mainForm = form;
        }
        /// <summary>
        /// 连接到注册服务器
        /// </summary>
        public void StartRegistThread()    
        {
            // Without the form or the panel, the call returns without connecting and leaves
            // ConnRegServerSucc_ unchanged.
            if ((null == _mainForm) || (null == _loginPanel))
            {
                return;
            }
            
            bool bConnect = ClientConnect(_ip_port);

            if (bConnect)
            {
                Common_s.ConnRegServerSucc_ = 1;
            }
            else
            {
                Console.WriteLine("连接注册服务器异常!  socket connect err-----");
                Common_s.ConnRegServerSucc_ = 0;
            }
        }

        /// <summary>
        /// ConnectCallBack signals this whether the connect succeeded or failed. ClientConnect
        /// resets it before each attempt, so an earlier signal cannot end the wait early.
        /// </summary>
        private ManualResetEvent connectDoneEvent = new ManualResetEvent(false);
        /// <summary>
        /// 连接结果回调
        /// </summary>
        /// <param name="ar"></param>
        void ConnectCallBack(IAsyncResult ar)
        {
            // Errors from EndConnect are swallowed; the outcome is read afterwards from
            // Socket.Connected. Set runs in finally, so the waiting thread is always released.
            try
            {
                Socket clientSocket = (Socket)ar.AsyncState;
                clientSocket.EndConnect(ar);
            }
            catch (Exception) { }
            finally
            {
                connectDoneEvent.Set();
            }
        }
        public bool ClientConnect(IPEndPoint ipPort)
        {
            Socket pStreamSocket = null;
            try
            {
                // Proxy settings come from the first entry CNetWorkConfig returns. Its Address and
                // AddressType are overwritten with the server's IP before the socket is built.
                if (Common_s.IsProxy)
                {
                    //代理模式连接
                    CNetWorkConfig.GetIntance().CreateDataBase();

                    ArrayList proxyList = CNetWorkConfig.GetIntance().ReadFile();
                    if (proxyList.Count > 0)
                    {
                        ProxyInfo info = (ProxyInfo)proxyList[0];

                        info.Address = ipPort.Address.ToString();
                        info.AddressType = (byte)1;//IP

                        // The stored Type number is converted to ProxyInfo.ProxyType with
                        // Enum.ToObject.
                        ProxyInfo.ProxyType proxyType = (ProxyInfo.ProxyType)Enum.ToObject(typeof(ProxyInfo.ProxyType), info.Type);

                        pStreamSocket = Common_s.GetProxySocket(proxyType, info.ProxyAddress, info.ProxyPort, ipPort.Address.ToString(), ipPort.Port);
                    }
                }
                else
                {
                    pStreamSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    connectDoneEvent.Reset();
                    // 异步connect可以
                    pStreamSocket.BeginConnect(ipPort, new AsyncCallback(ConnectCallBack), pStreamSocket);
                    // 3秒超时则socket置null
                    connectDoneEvent.WaitOne(3*1000, false);
                }

                // Connected decides the outcome for both the proxy and the direct path.
                if (pStreamSocket.Connected)    
                {
                    Hashtable sendList = new Hashtable();
                    _chatServer = new SendPacketToChatServer(pStreamSocket, sendList, true);

                    // The receive thread reads the server object through
                    // Common_s.SendPacketToRegServer, so it must be assigned before the thread
                    // starts.
                    Common_s.SendPacketToRegServer = _chatServer;
                    ThreadStart ts = delegate { WaitForChatResponse(Common_s.SendPacketToRegServer); };
                    // IsBackground lets the process exit while this thread is blocked in Receive.
                    new Thread(ts) { IsBackground = true }.Start();

                    Common_s.ConnRegServerSucc_ = 1;
                    Console.WriteLine("已建立与注册服务器的连接!--- " + pStreamSocket.LocalEndPoint + "  " + DateTime.Now);

                    return true;
                }
                else
                {
                    Common_s.ConnRegServerSucc_ = 0;
                    pStreamSocket.Close();
                    pStreamSocket = null;
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception during proxy setup or connecting counts as a failed connection.
                pStreamSocket = null;
                Common_s.ConnRegServerSucc_ = 0;
                return false;
            }
        }
        public SendPacketToChatServer GetChatServer()
        {
            return _chatServer;
        }

        public void RegThread(SendPacketToChatServer server)
        {
            
        }

        /// <summary>
        /// 接受初始服务器的通知
        /// </summary>
        void WaitForChatResponse(SendPacketToChatServer server)
        {
            // Runs until one of the returns below. Any other exception is caught at the bottom,
            // and the loop starts over with a fresh header.
            while (true)
            {
                try
                {
                    // Each pass reads one packet: a 9-byte header, then a body whose length is
                    // stored in header bytes 5 to 8.
                    byte[] headLen = new byte[9];
                    int bufferLen = 9;
                    int pos = 0;
                    int dataLen = 0;
                    while (true)
                    {
                        try
                        {
                            if (null != server && null != server.ChatServerSocket)
                            {
                                // Receive may return fewer bytes than requested. pos and bufferLen
                                // track where the next read lands and how much of the header is
                                // still missing.
                                dataLen = server.ChatServerSocket.Receive(headLen, pos, bufferLen, SocketFlags.None);
                            }
                            else
                            {
                                // A null server or socket ends the thread.
                                Console.WriteLine("注册服务器收包线程退出---  " + DateTime.Now);

                                return;
                            }
                        }
                        catch (SocketException e)
                        {
                            TextLog.GetInstance().WriteLog("\r\n注册异常-- socket recv error!\r\n" + e.ToString());
                            return;
                        }
                        if (dataLen <= 0)
                        {
                            Console.WriteLine("注册服务器收包线程退出---  " + DateTime.Now);
                            return;
                        }
                        // When a read completes the header, bufferLen drops to 0, which the check
                        // below needs before it goes on.
                        if (bufferLen == dataLen)
                        {
                            bufferLen -= dataLen;
                            break;
                        }
                        else
                        {
                            pos += dataLen;
                            bufferLen -= dataLen;
                        }
                    }
                    //  读取包头
                    if (bufferLen == 0)
                    {
                        byte[] bodylen = new byte[4];
                        // The length bytes are reversed before BitConverter.ToInt32, so they are
                        // read as big-endian on a little-endian machine; bytes 00 00 01 2C give
                        // 300.
                        Array.Copy(headLen, 5, bodylen, 0, 4);
                        int bodyLen = 0; 
                        try
                        {
                            bodyLen = BitConverter.ToInt32(bodylen.Reverse().ToArray(), 0);
                        }
                        catch (Exception e)
                        {
                        }
                        // The upper bound keeps bodyLen + 9 within int range for the joined
                        // buffer. A bad length is logged and ends the thread.
                        if (bodyLen < 0 || bodyLen > int.MaxValue - 9)
                        {
                            TextLog.GetInstance().WriteLog("\r\n注册异常-- packet length error: " + bodyLen + "\r\n");
                            return;
                        }
                        if (bodyLen != 0)
                        {
                            //  读取p2ptask 内容
                            // 缓冲区随实际收到的数据增长
                            byte[] bodyBuf = new byte[Math.Min(bodyLen, 8192)];
                            int bodydataLen = 0;
                            int bodypos = 0;
                            while (bodypos < bodyLen)
                            {
                                if (bodypos == bodyBuf.Length)
                                {
                                    Array.Resize(ref bodyBuf, (int)Math.Min((long)bodyLen, (long)bodyBuf.Length * 2));
                                }
                                try
                                {
                                    bodydataLen = server.ChatServerSocket.Receive(bodyBuf, bodypos, bodyBuf.Length - bodypos, SocketFlags.None);
                                }
                                catch (SocketException e)
                                {
                                    break;
                                }
                                // A closed connection (0 bytes) or a socket error stops reading.
                                // The short body is then logged and the thread ends.
                                if (bodydataLen <= 0)
                                {
                                    break;
                                }
                                bodypos += bodydataLen;
                            }
                            if (bodypos < bodyLen)
                            {
                                TextLog.GetInstance().WriteLog("\r\n注册异常-- socket recv error!\r\n");
                                return;
                            }


                            // Header and body are joined, so ReadFromBuffer sees the header bytes
                            // followed by the body.
                            byte[] allBuf = new byte[bodyLen + 9];
                            for (int i = 0; i < 9; i++)
                            {
                                allBuf[i] = headLen[i];
                            }
                            for (int i = 9; i < bodyLen + 9; i++)
                            {
                                allBuf[i] = bodyBuf[i - 9];
                            }
                            //  组包
                            CFusionPacket p = new CFusionPacket();
                            p.ReadFromBuffer(allBuf);
                            //处理接收包
                            if (null != _loginPanel && null != _mainForm)
                            {
                                // ParasePacket runs on this background thread, receiving the form
                                // and the server's SendPacketList along with the packet.
                                _loginPanel.GetLoginHelper().ParasePacket(_mainForm, p, server.SendPacketList);
                            }
                        }
                        else
                        {
                            // 组包
                            CFusionPacket p = new CFusionPacket();
                            // A header-only packet is parsed from the 9 header bytes alone.
                            p.ReadFromBuffer(headLen);
                            _loginPanel.GetLoginHelper().ParasePacket(_mainForm, p, server.SendPacketList);
                        }
                        
                    }
                }
                catch (SystemException e)
                {

                }
                catch (Exception e)
                {
                }
            }
        }
    }
}
