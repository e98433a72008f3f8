/*
 * Builds outgoing requests for the chat server: each method creates a CFusionPacket of a fixed
 * type, fills numbered fields from its arguments, serializes it with WriteToBuffer and writes the
 * bytes to the shared socket. Most senders first add the packet to SendPacketList under its
 * TranId, so the caller's table holds every tracked request. The heartbeat, the type-500 message
 * and the three login builders that only return bytes or an id stay out of that table. The socket,
 * table and connection flag come from the constructor and can be swapped through the properties;
 * the class never updates the flag itself. Many methods return silently when the flag is false or
 * an id is not positive, while others send unconditionally and let socket exceptions reach the
 * caller.
 */
using PelbeRia;
using PelveRex.ChatBar;
using System;
using System.Net.Sockets;
using System.Collections;

namespace PelveRex
{
    /// <summary>发送消息包给聊天服务器类</summary>
    public class SendPacketToChatServer
    {
        #region 成员变量和属性

        //聊天服务器Socket对象
        private Socket _chatServerSocket;
        /// <summary>
        /// Every sender reads this at call time, so replacing it redirects all later requests. A
        /// null socket makes the senders throw NullReferenceException, except where the send sits
        /// inside a try with an empty catch.
        /// </summary>
        public Socket ChatServerSocket
        {
            get { return _chatServerSocket; }
            set { _chatServerSocket = value; }
        }

        //发送的包列表
        private Hashtable _sendPacketList;
        /// <summary>
        /// Keyed by each packet's short TranId. Hashtable.Add throws ArgumentException when the key
        /// is already present, so an entry must be removed before another packet with the same id
        /// is tracked. Because every tracked sender adds before sending, the entry already exists
        /// when the bytes leave.
        /// </summary>
        public Hashtable SendPacketList
        {
            get { return _sendPacketList; }
            set { _sendPacketList = value; }
        }

        //是否已连接聊天服务器
        private bool _isChatServerConnect;
        /// <summary>
        /// Only the constructor and this setter change the flag. If callers do not update it when
        /// the connection drops or comes back, the guarded methods keep sending or keep skipping.
        /// </summary>
        public bool IsChatServerConnect
        {
            get { return _isChatServerConnect; }
            set { _isChatServerConnect = value; }
        }

        #endregion

        /// <summary>
        /// Only sendPacketQueryIsReal takes this lock. It serializes concurrent calls of that
        /// method but not sends made by any other method on the same socket.
        /// </summary>
        private object sync = new object();

        /// <summary>
        /// The Hashtable is shared with the creator rather than copied, so every packet added here
        /// is visible to the code that passed it in.
        /// </summary>
        public SendPacketToChatServer(Socket chatServerSocket, Hashtable sendPacketList, bool isChatServerConnect)
        {
            this._isChatServerConnect = isChatServerConnect;
            this._chatServerSocket = chatServerSocket;
            this._sendPacketList = sendPacketList;
        }

        #region 通过服务器转发的接口

        /// <summary>
        /// No connection check and no entry in SendPacketList, so this packet cannot be looked up
        /// by TranId in the shared table.
        /// </summary>
        public void sendPacketWebchatMsg(byte msgtype, int receiverId, byte[] msg, string mynum, string contraryPnumber, long datetime,bool isStranger,int barid)
        {
            CFusionPacket packet = new CFusionPacket(500);
            packet.SetField(new CFusionField(1, msgtype));
            packet.SetField(new CFusionField(2, receiverId));
            // msg must not be null: its Length is read here, outside the try, so a null throws to
            // the caller.
            packet.SetField(new CFusionField(3, msg, msg.Length));
            packet.SetField(new CFusionField(4, datetime));
            packet.SetField(new CFusionField(5, mynum));
            packet.SetField(new CFusionField(6, contraryPnumber));
            // Only stranger messages carry the marker byte in field 7 and the group id in field 8;
            // otherwise barid does not reach the packet.
            if (isStranger)
            {
                packet.SetField(new CFusionField(7, (byte)0x01));
                packet.SetField(new CFusionField(8, barid));
            }
            // Any failure while serializing or sending is passed on to the caller, so it learns
            // that the message did not go out.
            try
            {
                // This passes 10000000 to WriteToBuffer, the largest value in the class.
                byte[] buf = packet.WriteToBuffer(10000000);
                _chatServerSocket.Send(buf);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Treats timeStamp as whole seconds since 1970 and returns local time. The epoch is
        /// converted with ToLocalTime, which treats its unspecified kind as UTC.
        /// </summary>
        public DateTime GetTime(string timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending seven zeros multiplies by 10,000,000, the number of 100-ns ticks in a
            // second: "60" becomes 600000000 ticks, one minute after the epoch. Non-digit text
            // throws FormatException, and more than twelve digits overflow long.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        /// <summary>时间戳转换为DateTime时间</summary>
        /// <param name="timeStamp">long</param>
        /// <returns>DateTime</returns>
        public static System.DateTime GetDateTimeILong(long timeStamp)
        {
            // Treats the value as milliseconds since 1970 and applies no time-zone conversion,
            // unlike GetTime. For example, 86400000 gives 1970-01-02 00:00:00.
            System.DateTime _d = DateTime.Parse("1970-01-01 00:00:00");
            long a = timeStamp;
            return _d.AddMilliseconds(a);
        }

        /// <summary>
        /// Counts milliseconds between time and an unconverted 1970 epoch, the inverse of
        /// GetDateTimeILong: 1970-01-02 00:00:00 yields 86400000. The cast to long truncates
        /// fractional milliseconds toward zero, and time's Kind is not taken into account.
        /// </summary>
        public static long ConvertDateTimeILong(DateTime time)
        {
            DateTime _d = TimeZone.CurrentTimeZone.ToLocalTime(DateTime.Parse("1970-01-01 00:00:00"));
            long d = (long)(time - DateTime.Parse("1970-01-01 00:00:00")).TotalMilliseconds;
            return d;
        }

        #endregion

        #region 发送用户登录请求包并处理后续业务

        /// <summary>组用户客户端登录请求消息包，并发送至聊天服务器</summary>
        public byte[] packetLoginChallenge(string challenge, string sessionid)
        {
            // Only builds and returns the serialized type-201 packet; sending and tracking are
            // left to the caller.
            CFusionPacket packet1 = new CFusionPacket(201);
            packet1.SetField(new CFusionField(1, challenge));
            packet1.SetField(new CFusionField(2, sessionid));
            byte[] buf = packet1.WriteToBuffer(0x2800);
            return buf;
        }

        /// <summary>
        /// Builds a type-1 packet carrying passwordHash and returns its transaction id. Nothing is
        /// sent or recorded in SendPacketList.
        /// </summary>
        public int packetOKmsg(string passwordHash)
        {
            CFusionPacket packet = new CFusionPacket(Common.PACKET_OK);
            packet.SetField(new CFusionField(1, passwordHash));
            byte[] buf = packet.WriteToBuffer(0x400);
            return packet.TranId;
        }

        /// <summary>
        /// Uses the same field layout as packetOKmsg but packet type 0, and returns the serialized
        /// bytes instead of the id.
        /// </summary>
        public byte[] packetERRORmsg(string passwordHash)
        {
            CFusionPacket packet = new CFusionPacket(Common.PACKET_ERROR);
            packet.SetField(new CFusionField(1, passwordHash));
            byte[] buf = packet.WriteToBuffer(0x400);
            return buf;
        }

        #endregion

        #region 用户登出请求消息包的组包及发送

        public void sendLogOutRequestPacket()
        {
            // While disconnected, nothing is built or sent. When connected, a field-less type-300
            // packet is tracked and then sent.
            if (_isChatServerConnect)
            {
                CFusionPacket packetV = new CFusionPacket(Common.PACKET_REQ_LOGOUT);
                _sendPacketList.Add(packetV.TranId, packetV);
                byte[] buf = packetV.WriteToBuffer(0x400);
                _chatServerSocket.Send(buf);
            }
        }

        #endregion

        #region 个性签名

        public void SendPacketChangePersonalityHeart(string personalityHeart)
        {
            // Skipped while disconnected; the signature text goes out unchanged as field 1.
            if (_isChatServerConnect)
            {
                CFusionPacket packet = new CFusionPacket(423);
                packet.SetField(new CFusionField(1, personalityHeart));
                _sendPacketList.Add(packet.TranId, packet);
                byte[] buf = packet.WriteToBuffer(0x2800);
                _chatServerSocket.Send(buf);
            }
        }

        #endregion

        #region 请求用户在线状态

        /// <summary>
        /// No connection check. stateId is narrowed to a byte, so only its low 8 bits reach the
        /// server: 256 is sent as 0, and 601 is sent as 89.
        /// </summary>
        public void sendOnlineStatePacket(int stateId)
        {
            CFusionPacket packet = new CFusionPacket((short)Common.PACKET_REQ_MODIFY_ONLINESTATE);
            packet.SetField(new CFusionField(1, (byte)stateId));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(1024);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 修改密码相关

        /// <summary>链接聊天服务器修改密码</summary>
        public void sendPacketPwdChange(string oldpwd, string newpwd)
        {
            // No connection check, so a closed or null socket surfaces as an exception from Send.
            // The old and new values go out as string fields 1 and 2.
            CFusionPacket packet = new CFusionPacket(908);
            packet.SetField(new CFusionField(1, oldpwd));
            packet.SetField(new CFusionField(2, newpwd));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(0x2800);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 批量验证号码处理

        /// <summary>
        /// An empty array sends nothing. The whole body sits in a try with an empty catch, so a
        /// JSON conversion error, a duplicate TranId in the table or a socket failure is dropped
        /// silently.
        /// </summary>
        public void sendPacketQueryIsReal(string[] pNumber, bool isFirst)
        {
            if (_isChatServerConnect)
            {
                try
                {
                    string jsonStr;
                    if (pNumber.Length > 0)
                    {
                        jsonStr = Common_s.PacketToJson_UserPhoneList(pNumber);
                        // The lock spans creation, table insert and send, so two concurrent calls
                        // of this method cannot race on the Hashtable add or interleave their
                        // bytes.
                        lock (sync)
                        {
                            CFusionPacket packet = new CFusionPacket(260);
                            short tranId = packet.TranId;
                            packet.SetField(new CFusionField(1, jsonStr));
                            byte ufindType;
                            // Field 2 is 1 when isFirst is true and 2 otherwise.
                            if (isFirst == true)
                            {
                                ufindType = 1;
                                packet.SetField(new CFusionField(2, ufindType));
                            }
                            else
                            {
                                ufindType = 2;
                                packet.SetField(new CFusionField(2, ufindType));
                            }
                            _sendPacketList.Add(tranId, packet);
                            // This passes 0x19000 (102,400) to WriteToBuffer, ten times the 0x2800
                            // that most requests use.
                            byte[] buf = packet.WriteToBuffer(0x19000);
                            _chatServerSocket.Send(buf);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

        #region 通过手机号获取验证码

        /// <summary>网络权限链接后将通过此包发送消息</summary>
        public void sendPacketGetValCode(string strPhone, byte flag)
        {
            // No connection check; flag is passed through as the byte in field 2 without
            // validation.
            CFusionPacket packet = new CFusionPacket(102);
            packet.SetField(new CFusionField(1, strPhone));
            packet.SetField(new CFusionField(2, flag));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(0x2800);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 发送注册请求包（注册与忘记密码的区别只在于请求包类型）暂时废弃注册

        /// <summary>链接聊天服务器进行注册</summary>
        public void sendPacketRegister(string strPhone,
            string pwd, string strCode, string imsi)
        {
            // Only pwd, strPhone and strCode are written, in fields 2, 8 and 9, and the packet has
            // no connection check.
            CFusionPacket packet = new CFusionPacket(100);
            packet.SetField(new CFusionField(2, pwd));
            packet.SetField(new CFusionField(8, strPhone));
            packet.SetField(new CFusionField(9, strCode));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(0x2800);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 忘记密码

        public void sendPacketForgetPwd(string strPhone, string pwd, string strCode)
        {
            // The field order differs from sendPacketRegister: phone in 1, code in 2 and password
            // in 3.
            CFusionPacket packet = new CFusionPacket(904);
            packet.SetField(new CFusionField(1, strPhone));
            packet.SetField(new CFusionField(2, strCode));
            packet.SetField(new CFusionField(3, pwd));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(0x2800);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 登录步骤一：发送请求登录包并处理返回的查找结果

        /// <summary>
        /// Does nothing while disconnected. Phone (field 9) and account (field 8) are each
        /// optional. A null, empty or whitespace phone is left out, and so is an account of zero or
        /// less. With both missing, the packet carries only fields 1 and 10.
        /// </summary>
        public void sendPacketLoginInit(string strPhone,int account)
        {
            if (_isChatServerConnect)
            {
                CFusionPacket packet = new CFusionPacket(200);

                //客户端任意指定的登录时间
                short logintime = 2;
                packet.SetField(new CFusionField(1, logintime));

                //无论TPHONE或TACCOUNT为何种字段类型，都会自行过滤，存入tuser表
                if (strPhone != null)
                {
                    if (!string.IsNullOrWhiteSpace(strPhone))
                    {
                        packet.SetField(new CFusionField(9, strPhone));
                    }
                }
                if (account > 0)
                {
                    packet.SetField(new CFusionField(8, account));
                }
                //客户端版本号
                byte version = 3;
                packet.SetField(new CFusionField(10, version));
                _sendPacketList.Add(packet.TranId, packet);
                byte[] buf = packet.WriteToBuffer(0x2800);
                _chatServerSocket.Send(buf);
            }
        }

        #endregion

        #region 登录步骤二：发送完全登录包并处理返回结果

        /// <summary>
        /// No connection check; hashCode goes out as an int in field 1 and logintype as a byte in
        /// field 2.
        /// </summary>
        public void sendPacketLoginReally(int hashCode, byte logintype)
        {
            CFusionPacket packet = new CFusionPacket(202);
            packet.SetField(new CFusionField(1, hashCode));
            packet.SetField(new CFusionField(2, logintype));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(0x2800);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 向聊天服务器发送心跳Ping包

        /// <summary>向聊天服务器发送心跳Ping包</summary>
        public void sendPacketPing()
        {
            // This is the only connection-checked sender that stays out of SendPacketList, so
            // repeated heartbeats never add entries or collide on TranId in the table.
            if (_isChatServerConnect)
            {
                CFusionPacket packet = new CFusionPacket(Common.PACKET_PING);
                byte[] buf = packet.WriteToBuffer(0x400);
                _chatServerSocket.Send(buf);
            }
        }

        #endregion

        #region 向聊天服务器发送IMSI注册包

        /// <summary>保证后台手机号存在，TPHONE</summary>
        public void sendIMSIRegist(string strIMSI)
        {
            // No connection check; the string goes out unchanged in field 1 and the packet is
            // tracked.
            CFusionPacket packet = new CFusionPacket(22);
            packet.SetField(new CFusionField(1, strIMSI));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(0x400);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 修改个人资料

        //性别（0女，1男）

        /// <summary>发送修改个人资料包</summary>
        public void SendPacket_ModifyMyInfo(int userId, string phoneNum, string nickName, byte sex, Int64 birthday)
        {
            // Skipped unless connected and userId is positive. All five fields are always set,
            // with sex as a byte and birthday as a 64-bit value.
            if (_isChatServerConnect && userId > 0)
            {
                CFusionPacket packet = new CFusionPacket(302);
                packet.SetField(new CFusionField(1, userId));
                packet.SetField(new CFusionField(2, phoneNum));
                packet.SetField(new CFusionField(3, nickName));
                packet.SetField(new CFusionField(4, sex));
                packet.SetField(new CFusionField(5, birthday));
                _sendPacketList.Add(packet.TranId, packet);
                byte[] buf = packet.WriteToBuffer(1024);
                _chatServerSocket.Send(buf);
            }
        }

        #endregion

        #region 修改头像

        /// <summary>发送头像修改包</summary>
        public void sendPacketModifyHead(byte headType, byte sysHeadId, byte[] headImgDatas = null, int dataLen = 0, string base64Code = null)
        {
            // headType 0 sends dataLen bytes of headImgDatas in field 2, plus base64Code in field
            // 3 when it has visible text. headType 1 sends sysHeadId in field 2 instead. Any other
            // value sends only field 1. No connection check.
            CFusionPacket packet = new CFusionPacket(1035);
            packet.SetField(new CFusionField(1, headType));
            if (headType.Equals((byte)0))
            {
                packet.SetField(new CFusionField(2, headImgDatas, dataLen));
                if (!string.IsNullOrWhiteSpace(base64Code))
                {
                    packet.SetField(new CFusionField(3, base64Code));
                }
            }
            else if (headType.Equals((byte)1))
            {
                packet.SetField(new CFusionField(2, sysHeadId));
            }
            _sendPacketList.Add(packet.TranId, packet);
            // This passes 90000 to WriteToBuffer, more than the 1024 or 10240 used by the other
            // profile requests.
            byte[] buf = packet.WriteToBuffer(90000);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 获取好友头像信息

        /// <summary>发送获取好友头像信息包</summary>
        /// <param name="type">0客户端自定义头像，1系统自带头像</param>
        public void sendPacketGetContactHeadById(int userId, string phoneNum, int type,
           int sysHeadId, string base64Code)
        {
            // Field 1 is fixed at 0, and sendPacketGetContactUserInfoById sets 1 in the same
            // type-1030 packet. type is narrowed to a byte in field 4. Only 0 and 1 add field 5:
            // type 0 attaches base64Code when it is not null, and type 1 attaches sysHeadId
            // truncated to a byte.
            CFusionPacket packet = new CFusionPacket(1030);
            packet.SetField(new CFusionField(1, (byte)0));
            packet.SetField(new CFusionField(2, userId));
            packet.SetField(new CFusionField(3, phoneNum));
            packet.SetField(new CFusionField(4, (byte)type));
            if (type == 0)
            {
                if (base64Code != null)
                {
                    packet.SetField(new CFusionField(5, base64Code));//发送获取头像请求时附带的数据
                }
            }
            else if (type == 1)
            {
                packet.SetField(new CFusionField(5, (byte)sysHeadId));
            }
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(1024 * 10);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 获取好友用户信息

        /// <summary>发送获取好友用户信息包</summary>
        public void sendPacketGetContactUserInfoById(int userId, string phoneNum)
        {
            // Shares packet type 1030 with the head request and differs from it only in field 1.
            // No connection check.
            CFusionPacket packet = new CFusionPacket(1030);
            packet.SetField(new CFusionField(1, (byte)1));//0获取头像信息，1获取用户基本信息包（昵称，性别，生日）
            packet.SetField(new CFusionField(2, userId));
            packet.SetField(new CFusionField(3, phoneNum));
            packet.SetField(new CFusionField(4, (byte)1));//服务端会解析该字段，但其值无意义
            packet.SetField(new CFusionField(5, (byte)1));//服务端会解析该字段，但其值无意义
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(1024 * 10);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 客户端发送获取IP和端口包并依服务器返回包确认当前客户端连接哪台服务器

        public void sendPacket_GetServersIpAndPort()
        {
            // The table insert sits before the try, so a duplicate TranId still throws to the
            // caller; only a failure of the send itself is swallowed. No connection check.
            CFusionPacket packet = new CFusionPacket((short)Packet_Type.PT_producetService_request);
            byte serverType = 3;//此次为3：聊天，4：存储
            packet.SetField(new CFusionField(1, serverType));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(1024);
            try
            {
                int c = _chatServerSocket.Send(buf);
            }
            catch (Exception)
            {
            }

        }

        #endregion

        #region 发送创建吧吧包

        /// <summary>发送创建吧吧包</summary>
        public void SendPacket_CreateBar(ChatBarInfo info)
        {
            // Returns silently when info is null or the client is disconnected. Fields 1 to 3 and
            // 6 to 7 are always sent. Tags become JSON in field 4 only when the array is
            // non-empty. About goes in field 5 only when it has visible text.
            if (info == null || !_isChatServerConnect)
            { return; }
            CFusionPacket packet = new CFusionPacket(1600);
            packet.SetField(new CFusionField(1, info.CreatorId));
            packet.SetField(new CFusionField(2, info.BarName));
            packet.SetField(new CFusionField(3, info.FaceId));
            if (info.Tags != null && info.Tags.Length > 0)
            {
                string tagsJson = Common_s.PacketToJson_Tags(info.Tags);
                packet.SetField(new CFusionField(4, tagsJson));
            }
            if (!string.IsNullOrWhiteSpace(info.About))
            {
                packet.SetField(new CFusionField(5, info.About));
            }
            packet.SetField(new CFusionField(6, info.VerityMode));
            packet.SetField(new CFusionField(7, info.Level));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 发送邀请包

        /// <summary>发送邀请包</summary>
        public void SendPacket_Invite(int barId, int userId, string joinList)
        {
            // A non-positive id, a blank joinList or no connection ends the call without sending.
            // joinList is sent as one string and is not parsed here.
            if (barId <= 0 || userId <= 0 || string.IsNullOrWhiteSpace(joinList) || !_isChatServerConnect)
            { return; }
            CFusionPacket packet = new CFusionPacket(1602);
            packet.SetField(new CFusionField(1, barId));
            packet.SetField(new CFusionField(2, userId));
            packet.SetField(new CFusionField(3, joinList));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 发送退出吧吧

        /// <summary>发送退出吧吧包（群主管理成员，包括踢出和解散公共接口）</summary>
        public void SendPacket_MemberChangeHandler(int barId, int userId, byte type, string content = "", int creatorId = 0)
        {
            // content (field 4) is attached only for type 3, and creatorId (field 5) only for type
            // 4. For types 0 to 2, the optional arguments are ignored. type itself is not
            // range-checked, so any other value is sent as given without fields 4 or 5.
            if (barId <= 0 || userId <= 0 || !_isChatServerConnect)
            { return; }
            CFusionPacket packet = new CFusionPacket(1604);
            packet.SetField(new CFusionField(1, barId));
            packet.SetField(new CFusionField(2, userId));
            //此字段：0普通成员操作自己退出 1管理员踢出 2解散 3（修改群名片）4管理员操作（添加过客户端验证）
            packet.SetField(new CFusionField(3, type));

            if (type == 3)
            {
                packet.SetField(new CFusionField(4, content));
            }
            else if (type == 4)
            {
                packet.SetField(new CFusionField(5, creatorId));
            }

            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 查询吧吧（批量返回多个吧吧信息）

        /// <summary>精确查询</summary>
        public void SendPacket_ExactSearch(int barId)
        {
            // Skipped for a non-positive barId or while disconnected; otherwise sends the id alone
            // in field 1.
            if (barId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1606);
            packet.SetField(new CFusionField(1, barId));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        /// <summary>模糊查询</summary>
        public void SendPacket_VagueSearch(string barName, string tags, int searchPage, int pagesCount)
        {
            // Needs a connection, at least one of barName or tags with visible text, and a
            // positive searchPage and pagesCount. For example, a blank barName, tags "music", page
            // 1 and count 20 send only fields 2, 3 and 4.
            if (!_isChatServerConnect ||
                (string.IsNullOrWhiteSpace(barName) && string.IsNullOrWhiteSpace(tags))
                || searchPage <= 0 || pagesCount <= 0)
            { return; }

            CFusionPacket packet = new CFusionPacket(1607);
            if (!string.IsNullOrWhiteSpace(barName))
            {
                packet.SetField(new CFusionField(1, barName));
            }
            if (!string.IsNullOrWhiteSpace(tags))
            {
                packet.SetField(new CFusionField(2, tags));
            }
            packet.SetField(new CFusionField(3, searchPage));
            packet.SetField(new CFusionField(4, pagesCount));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 会员修改对其吧吧的设置

        /// <summary>跟新吧吧成员状态 </summary>
        public void SendPacket_UpdateBar_Member(int barId, int userId, string remarks, byte isReceiveMsg, byte isReceivePic)
        {
            // Only barId, userId and the connection are checked. All five fields are always sent,
            // and the two byte flags are not restricted to 0 or 1 here.
            if (barId <= 0 || userId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1612);
            packet.SetField(new CFusionField(1, barId));
            packet.SetField(new CFusionField(2, userId));
            packet.SetField(new CFusionField(3, remarks));
            packet.SetField(new CFusionField(4, isReceiveMsg));
            packet.SetField(new CFusionField(5, isReceivePic));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 群主修改群资料

        /// <summary>群主修改群资料</summary>
        public void SendPacket_UpdateBar_Master(ChatBarInfo info)
        {
            // Field numbers differ from SendPacket_CreateBar: CreatorId 1, BarId 2, BarName 3,
            // FaceId 5, tags 6, About 7 and VerityMode 8. Field 4 is never set, and Level is not
            // sent. Tags and About follow the same skip-when-empty rules as at creation.
            if (info == null || info.BarId <= 0 || info.CreatorId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1613);
            packet.SetField(new CFusionField(1, info.CreatorId));
            packet.SetField(new CFusionField(2, info.BarId));
            packet.SetField(new CFusionField(3, info.BarName));
            packet.SetField(new CFusionField(5, info.FaceId));
            if (info.Tags != null && info.Tags.Length > 0)
            {
                string tagsJson = Common_s.PacketToJson_Tags(info.Tags);
                packet.SetField(new CFusionField(6, tagsJson));
            }
            if (!string.IsNullOrWhiteSpace(info.About))
            {
                packet.SetField(new CFusionField(7, info.About));
            }
            packet.SetField(new CFusionField(8, info.VerityMode));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 查询吧吧最近两周消息记录

        /// <summary>查询吧吧最近两周消息记录</summary>
        public void SendPacket_QueryBarInfo(int barId)
        {
            // Skipped for a non-positive barId or while disconnected; the id alone goes in field
            // 1.
            if (barId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1615);
            packet.SetField(new CFusionField(1, barId));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 请求加某人为好友

        /// <summary>请求加某人为好友</summary>
        public void SendPacket_AskForMakeFriends(int barId, int userId, string phoneNum, int addedUserId, string content)
        {
            // Only barId, userId and the connection are validated; phoneNum, addedUserId and
            // content go out as given.
            if (barId <= 0 || userId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1620);
            packet.SetField(new CFusionField(1, barId));
            packet.SetField(new CFusionField(2, userId));
            packet.SetField(new CFusionField(3, phoneNum));
            packet.SetField(new CFusionField(4, addedUserId));
            packet.SetField(new CFusionField(5, content));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 回复加好友请求

        /// <summary>回复加好友请求</summary>
        public void SendPacket_AskForMakeFriends_Respond(int barId, int userId, string phoneNum, int addedUserId, byte isAgree)
        {
            // Same layout as SendPacket_AskForMakeFriends, except field 5 holds the isAgree byte
            // instead of text, and its value is not checked.
            if (barId <= 0 || userId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1622);
            packet.SetField(new CFusionField(1, barId));
            packet.SetField(new CFusionField(2, userId));
            packet.SetField(new CFusionField(3, phoneNum));
            packet.SetField(new CFusionField(4, addedUserId));
            packet.SetField(new CFusionField(5, isAgree));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 发送吧吧消息

        /// <summary>发送吧吧消息，群主不具备发图权限的话消息类型只能是纯文本</summary>
        public void SendPacket_SendBarMessage(int barId, int senderId, byte isIncludeImg, byte[] content, long sendTime)
        {
            // content must not be null, because its Length is read when field 3 is built. This
            // passes 2000 * 1000 (2,000,000) to WriteToBuffer, far above the 10240 used by the
            // other group requests. isIncludeImg is sent without a range check.
            if (barId <= 0 || senderId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1623);
            packet.SetField(new CFusionField(1, barId));
            packet.SetField(new CFusionField(2, senderId));
            packet.SetField(new CFusionField(3, content, content.Length));
            packet.SetField(new CFusionField(4, sendTime));
            //0纯文本，1含表情或者图片
            packet.SetField(new CFusionField(5, isIncludeImg));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(2000 * 1000);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 发送获取吧吧列表请求

        /// <summary>发送获取吧吧列表请求</summary>
        public void SendPacket_GetBarList(int userId)
        {
            // Skipped for a non-positive userId or while disconnected; the id alone goes in field
            // 1.
            if (userId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1627);
            packet.SetField(new CFusionField(1, userId));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 发送获取吧吧成员列表请求

        /// <summary>发送获取吧吧成员列表请求</summary>
        public void SendPacket_GetBarMembersList(int barId)
        {
            // Skipped for a non-positive barId or while disconnected; the id alone goes in field
            // 1.
            if (barId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1629);
            packet.SetField(new CFusionField(1, barId));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 发送获取吧吧成员在线状态列表请求

        /// <summary>发送获取吧吧成员在线状态列表请求（说明：userIds的格式：24,32,15,26）</summary>
        public void SendPacket_GetBarMembersStatus(string userIdList, int barId = 0)
        {
            // userIdList is sent verbatim and is not parsed. barId is attached in field 2 only
            // when positive, so the default 0 leaves the field out.
            if (string.IsNullOrWhiteSpace(userIdList) || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1631);
            packet.SetField(new CFusionField(1, userIdList));
            if (barId > 0)
            {
                packet.SetField(new CFusionField(2, barId));
            }
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 群主响应验证包请求

        /// <summary>群主响应验证包请求</summary>
        public void SendPacket_MasterIsAgreeAskingJoin(int barId, int creatorId, int applicantUserId, byte isAgree)
        {
            // Returns without sending unless connected, all three ids are positive and isAgree is
            // exactly 0 or 1. For example, isAgree 2 is rejected.
            if (!_isChatServerConnect || barId <= 0
                || creatorId <= 0 || applicantUserId <= 0
                || (isAgree != 0 && isAgree != 1))
            { return; }

            CFusionPacket packet = new CFusionPacket(1610);
            packet.SetField(new CFusionField(1, barId));
            packet.SetField(new CFusionField(2, creatorId));
            packet.SetField(new CFusionField(3, applicantUserId));
            packet.SetField(new CFusionField(4, isAgree));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 查询吧吧离线消息

        /// <summary>发送查询吧吧离线消息请求包</summary>
        public void SendPacket_GetOfflineMsgs()
        {
            // Only the connection is checked; the packet carries no fields and is tracked like the
            // others.
            if (!_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1640);
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 发送获取吧吧群成员信息请求（群主查看群成员才用到该接口）

        /// <summary>发送获取吧吧群成员信息请求</summary>
        public void SendPacket_GetBarMemberInfo(int memId)
        {
            // Skipped for a non-positive memId or while disconnected; the id alone goes in field
            // 1.
            if (memId <= 0 || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1618);
            packet.SetField(new CFusionField(1, memId));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

        #region 吧吧消息免打扰

        public void SendPacket_GetOrCancelPushBarMemberStatus(int barId, byte type)
        {
            // Accepts type 0 or 1 only, with a positive barId and a live connection; any other
            // combination returns without sending.
            if (barId <= 0 || (type != 1 && type != 0) || !_isChatServerConnect)
            { return; }

            CFusionPacket packet = new CFusionPacket(1633);
            packet.SetField(new CFusionField(1, barId));
            packet.SetField(new CFusionField(2, type));
            _sendPacketList.Add(packet.TranId, packet);
            byte[] buf = packet.WriteToBuffer(10240);
            _chatServerSocket.Send(buf);
        }

        #endregion

    }
}
