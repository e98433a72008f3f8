/*
 * Finds the registration and business server addresses by sending one request over TCP, either
 * through the first proxy stored in the network configuration or straight to the domain named in
 * the ini file. StartThread_GetServersIpPort opens the connection and sends the request, then
 * blocks on the calling thread inside WaitForChatResponse. That loop reads framed packets (a
 * 9-byte header, then a body) and hands each one to pickUpAnswer. pickUpAnswer copies the answer
 * into Common_s, sets the static Result flags and calls ClearUp, which stops the loop and closes
 * the socket.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NetWorkService;
using UdpNetWorkService;
using NetWorkProxy;
using System.Net.Sockets;
using PelbeRia;
using System.Collections;
using System.Net;
using System.IO;
using PelbeRia.Module;

namespace PelveRex
{
    class GetServersIpPort_FromProxy
    {
        #region 定义全局变量
        /// <summary>
        /// Both register fields stay empty and zero until a PT_producetService_response packet
        /// fills them from its fields 1 and 2.
        /// </summary>
        private string _registServerIp = String.Empty;
        private int _registServerPort = 0;
       
        private string _businessServerIp = String.Empty;
        private int _businessServerPort = 0;

        public string RegistServerIp
        {
            set { _registServerIp = value; }
            get { return _registServerIp; }
        }

        public int RegistServerPort
        {
            set { _registServerPort = value; }
            get { return _registServerPort; }
        }

        public string BusinessServerIp
        {
            set { _businessServerIp = value; }
            get { return _businessServerIp; }
        }

        public int BusinessServerPort
        {
            set { _businessServerPort = value; }
            get { return _businessServerPort; }
        }
        Hashtable _sendList = new Hashtable();

        SendPacketToChatServer _sendPacketToChatSever = null;
        /// <summary>
        /// Static, so every instance and caller sees the same value: -1 while waiting, 1 once
        /// addresses arrive, 0 when the server returns an error code for the request.
        /// </summary>
        public static Int16 _result = -1;
        public static Int16 Result
        {
            set
            {
                _result = value;
            }
            get
            {
                return _result;
            }
        }

        Socket _proxyServer = null;
        private IPEndPoint _ip_port;
        int _port = 0;

        private Thread _threadRecv = null;
        private bool _threadFlag = true;
        #endregion
        public GetServersIpPort_FromProxy()
        {
            // Only the port from this endpoint is used; the host to connect to comes from the
            // DomainName setting instead.
            _ip_port = Common_s.GetServerIpPort();

            _port = _ip_port.Port;
        }
     
        #region 更新数据区
        #region 得到服务器的IP地址和端口
        /// <summary>
        /// Runs on the caller's thread and does not return until ClearUp stops the receive loop, or
        /// until a direct connect fails and Common_s.Result_ is set to -2.
        /// </summary>
        public void StartThread_GetServersIpPort()//得到服务器的可以使用的IP地址和端口号
        {
            INIClass IniObj = new INIClass(Common_s.INICONFIG_FILE_PATH);//1.获取realcom.ini配置文件

            String domainName = IniObj.IniReadValue("Server", "DomainName");
           
            CNetWorkConfig.GetIntance().CreateDataBase();//创建数据库记录

            // Only the first stored proxy record is used; its Address is overwritten with the ini
            // domain so the proxy connects on to that host.
            ArrayList proxyarr = (ArrayList)CNetWorkConfig.GetIntance().ReadFile();
            if (proxyarr.Count > 0)//如果数据库当中存在记录
            {
                ProxyInfo proxyArray = ((ProxyInfo)proxyarr[0]);

                proxyArray.Address = domainName;
                proxyArray.AddressType = (Byte)AddressType.DOMAINNAME;
                // The stored numeric Type is converted to the ProxyType enum that GetProxySocket
                // expects.
                ProxyInfo.ProxyType proxyEumt = (ProxyInfo.ProxyType)Enum.ToObject(typeof(ProxyInfo.ProxyType), proxyArray.Type);//获取类型

                _proxyServer = Common_s.GetProxySocket(proxyEumt, proxyArray.ProxyAddress, proxyArray.ProxyPort, domainName, _port, null);
                Common_s.IsProxy = true;//是否有代理

            }
            else
            {
                Common_s.IsProxy = false;//没有代理传入realcom服务的域名
                try
                {
                    // Without a proxy record, a plain IPv4 TCP connection goes to the domain name
                    // itself, on the same port taken from Common_s.
                    _proxyServer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    _proxyServer.Connect(domainName, _port);
                }
                catch (Exception e)
                {
                    TextLog.GetInstance().WriteLog("\n代理服务器连接异常--- socket connect error!\n" + e.ToString());
                    if (_proxyServer != null)
                        _proxyServer.Close();
                    Common_s.Result_ = -2;
                    return;
                }
            }

            // _sendList is handed to the sender as well; pickUpAnswer later looks up outgoing
            // packets in this same table by TranId to match error replies.
            _sendPacketToChatSever = new SendPacketToChatServer(_proxyServer, _sendList, true);

            _sendPacketToChatSever.sendPacket_GetServersIpAndPort();

            WaitForChatResponse(_proxyServer);
        }
       
        private void WaitForChatResponse(Socket proxyServer)
        {
            // Keeps reading packets until ClearUp sets _threadFlag to false; a loop pass with a
            // short or unreadable header just starts over.
            while (_threadFlag)
            {
                try
                {

                    // Reset at the start of each pass, so Result reads -1 while a packet is in
                    // flight.
                    Result = -1;
                    //先读9字节包头
                    byte[] otherPacketBuffer = new byte[9];

                    // Receive may return fewer bytes than asked for, so the header is gathered
                    // across calls: readen is the write offset and toRead is what is still
                    // missing.
                    int toRead = 9;
                    int readen = 0;//从一开始读取

                    while (true)
                    {
                        int len = 0;
                        try
                        {
                            len = proxyServer.Receive(otherPacketBuffer, readen, toRead, SocketFlags.None);//从9个
                        }
                        catch (SocketException e)
                        {
                            ClearUp();
                            break;
                        }
                        if (len <= 0)
                        {
                            ClearUp();
                            break;
                        }
                        // A call that delivers exactly the remainder completes the header and sets
                        // toRead to 0, which is the signal checked below.
                        if (toRead == len) //读完值
                        {
                            toRead -= len;//现在的值为0
                            break;
                        }
                        readen += len;
                        toRead -= len;
                    }
                    if (toRead == 0)
                    {
                        byte[] packetLen = new byte[4];
                        // Header bytes 5 to 8 hold the body length in big-endian order and are
                        // reversed before BitConverter reads them. On a little-endian machine, 00
                        // 00 00 2A becomes 2A 00 00 00, giving 42.
                        Array.Copy(otherPacketBuffer, 5, packetLen, 0, 4);
                        int packetBodyLen = 0;
                        try
                        {
                            packetBodyLen = BitConverter.ToInt32(packetLen.Reverse().ToArray(), 0);//大小端转换
                        }
                        catch (Exception e)
                        {

                        }

                        // A negative length ends the session through ClearUp, and continue then
                        // leaves the loop because _threadFlag is now false.
                        if (packetBodyLen < 0)
                        {
                            ClearUp();
                            continue;
                        }

                        if (packetBodyLen != 0)
                        {
                            byte[] bodyBuffer;//包长
                            using (MemoryStream bodyStream = new MemoryStream())
                            {
                                // The body is read in chunks of at most 8192 bytes, so a
                                // 20000-byte body takes three or more Receive calls.
                                byte[] chunk = new byte[Math.Min(packetBodyLen, 8192)];
                                int recvLen = 0;
                                int lenTorecv = packetBodyLen;
                                while (lenTorecv > 0)
                                {
                                    try
                                    {
                                        recvLen = proxyServer.Receive(chunk, 0, Math.Min(chunk.Length, lenTorecv), SocketFlags.None);
                                    }
                                    catch (SocketException e)
                                    {
                                        break;
                                    }
                                    // On zero bytes or a socket error, reading stops early, and
                                    // a body short of its length ends the lookup below.
                                    if (recvLen <= 0)
                                        break;
                                    bodyStream.Write(chunk, 0, recvLen);
                                    lenTorecv -= recvLen;
                                }
                                bodyBuffer = bodyStream.ToArray();
                            }
                            if (bodyBuffer.Length != packetBodyLen)
                            {
                                ClearUp();
                                continue;
                            }
                            // The header is put back in front of the body because
                            // CFusionPacket.ReadFromBuffer parses the whole 9-plus-body frame.
                            byte[] packetByte = new byte[bodyBuffer.Length + 9];
                            int m = 0;
                            for (m = 0; m < 9; ++m)
                            {
                                packetByte[m] = otherPacketBuffer[m];
                            }
                            m = 9;
                            for (m = 9; m < bodyBuffer.Length + 9; ++m)
                            {
                                packetByte[m] = bodyBuffer[m - 9];
                            }

                            pickUpAnswer(packetByte, _sendList);
                        }
                    }
                }
                catch (SystemException e)
                {
                    Console.WriteLine(e.ToString());
                }
                catch (Exception e)
                {
                }
            }
        }
        #endregion
        /// <summary>
        /// Handles two packet types: a service response carrying the addresses, and a result code
        /// that is matched to the request that caused it by TranId.
        /// </summary>
        public void pickUpAnswer(byte[] packetByte, Hashtable sendPacketList) //处理服务器返回数据
        {
            CFusionPacket packet = new CFusionPacket();
            packet.ReadFromBuffer(packetByte);
            Int16 packetType = packet.PacketType;
            Int16 tranId = packet.TranId;
            // Fields 1 to 5 give the register IP and port, the business IP and port, and the
            // update URL, in that order, and are published to Common_s for the rest of the client.
            if (packet.PacketType == (short)Packet_Type.PT_producetService_response)//一下数据是获取服务器用的
            {

                //IP Port  
                _registServerIp = packet.GetField(1).GetStringVal();//注册服务器IP
                _registServerPort = packet.GetField(2).GetIntVal();//注册服务器端口
                _businessServerIp = packet.GetField(3).GetStringVal();//业务服务器IP
                _businessServerPort = packet.GetField(4).GetIntVal();//业务服务器端口
                string UpdateURL = packet.GetField(5).GetStringVal();//升级URL

                Common_s.serverip = _businessServerIp;
                Common_s.serverport = _businessServerPort;
                Common_s.regServerIp = _registServerIp;
                Common_s.regServerPort = _registServerPort;
                Common_s.UpdateURL = UpdateURL;
                // The connection is closed before Result becomes 1, so anyone polling Result sees
                // success only after the loop has been told to stop.
                ClearUp();
                Result = 1;

                Common_s.Result_ = 1;

            }

            if (packet.PacketType == (short)Packet_Type.PT_ResultCode)
            {
                int retCode = packet.GetField(1).GetIntVal();
                // The original request is removed from the table once matched, so each TranId is
                // answered at most once.
                CFusionPacket _sendPacket = (CFusionPacket)sendPacketList[(object)tranId];
                sendPacketList.Remove((object)tranId);

                Int16 senePacketType= _sendPacket.PacketType;


                // Only a failed server-address request ends the session; result codes for other
                // request types are removed from the table and otherwise ignored.
                if (senePacketType == (short)Packet_Type.PT_producetService_request)//得到服务器IP请求返回结果易错
                {

                    Result = 0;//服务器端口或服务器域名解析错误
                    Common_s.Result_ = 0;
                    ClearUp();
                }              
            }
        }

        public void ClearUp()
        {           
            try
            {
                // The flag is cleared before the socket is closed, so the receive loop ends on its
                // next check instead of going back to reading.
                _threadFlag = false;

                try
                {
                    _proxyServer.Close();
                    Console.WriteLine("proxyServer关掉!");
                }
                catch (Exception x)
                {
                    Console.WriteLine(x.ToString());
                }
            }
            catch (Exception x)
            {
                TextLog.GetInstance().WriteLog(x.ToString());
            }


        }
        #endregion
    }
}
