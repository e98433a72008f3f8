/*
 * Builds outgoing requests for the phone helper app: each method creates a CFusionPacket of a
 * fixed type, fills its numbered fields, serializes it and writes it to the phone socket. Requests
 * whose answer is a type 1/0 or 1011 are first added to the shared send list under their TranId,
 * where the reply handler (Form1.convertPacketToDo) finds them again. Nothing is sent while
 * IsConnectMobile is false; a failed write leaves no entry behind.
 */
using PelbeRia;
using LitJson;
using System;
using System.Collections;
using System.Net.Sockets;

namespace PelveRex
{
    /// <summary>发送消息包给手机端类</summary>
    public class SendPacketToMobileServer
    {
        #region 包类型
        private const short PACKET_GET_IMSI = 20;
        private const short PACKET_GET_DEVICE_INFO = 25;
        private const short PACKET_GET_CONTACT_LIST = 1000;
        private const short PACKET_ADD_CONTACT = 1003;
        private const short PACKET_REMOVE_CONTACT = 1004;
        private const short PACKET_MODIFY_CONTACT = 1005;
        private const short PACKET_MODIFY_CONTACT_HEAD = 1036;
        private const short PACKET_GET_MOBILE_IMAGE = 1037;
        private const short PACKET_GET_MESSAGE_LIST = 2000;
        private const short PACKET_ADD_MSG = 2003;
        private const short PACKET_REMOVE_MSG = 2004;
        private const short PACKET_MODIFY_MSG_TYPE = 2011;
        private const short PACKET_FRESH = 2700;
        private const short PACKET_GET_CALL_LIST = 3000;
        private const short PACKET_REMOVE_CALL = 3004;
        private const short PACKET_CLEAR_CALL = 3005;
        private const short PACKET_RESTORE_MSG = 3500;
        private const short PACKET_RESTORE_CALL = 3502;
        private const short PACKET_GET_SPACE = 3504;
        private const short PACKET_CLEAR_CONTACT = 3506;
        private const short PACKET_CLEAR_MSG = 3507;
        private const short PACKET_CALL = 4000;
        #endregion

        #region 成员变量和属性
        //手机端Socket对象
        private Socket _moblieServerSocket;
        public Socket MoblieServerSocket
        {
            get { return _moblieServerSocket; }
            set { _moblieServerSocket = value; }
        }

        //发送的包列表(与聊天服务器共用)
        private Hashtable _sendPacketList;

        //是否已连接手机
        private bool _isConnectMobile;
        public bool IsConnectMobile
        {
            get { return _isConnectMobile; }
            set { _isConnectMobile = value; }
        }

        //最近一次修改联系人请求的事务id
        private short _modiConTranId;
        public short ModiConTranId
        {
            get { return _modiConTranId; }
        }
        #endregion

        private object sync = new object();

        public SendPacketToMobileServer(Socket moblieServerSocket, Hashtable sendPacketList, bool isConnectMobile)
        {
            this._moblieServerSocket = moblieServerSocket;
            this._sendPacketList = sendPacketList;
            this._isConnectMobile = isConnectMobile;
        }

        /// <summary>
        /// Writes the packet; a tracked one stands in the send list before its bytes leave, so a
        /// fast reply finds it. False when the phone is not connected or the write fails.
        /// </summary>
        private bool Send(CFusionPacket packet, bool isTracked)
        {
            if (!_isConnectMobile || _moblieServerSocket == null)
            {
                return false;
            }
            lock (sync)
            {
                try
                {
                    if (isTracked)
                    {
                        lock (_sendPacketList.SyncRoot)
                        {
                            _sendPacketList[packet.TranId] = packet;
                        }
                    }
                    _moblieServerSocket.Send(packet.WriteToBuffer(packet.TotalLength));
                    return true;
                }
                catch (Exception ex)
                {
                    if (isTracked)
                    {
                        lock (_sendPacketList.SyncRoot)
                        {
                            _sendPacketList.Remove(packet.TranId);
                        }
                    }
                    TextLog.GetInstance().WriteLog("发送手机端数据包失败:" + ex.ToString());
                    return false;
                }
            }
        }

        private bool Send(short type, bool isTracked, params CFusionField[] fields)
        {
            CFusionPacket packet = new CFusionPacket(type);
            foreach (CFusionField field in fields)
            {
                packet.SetField(field);
            }
            return Send(packet, isTracked);
        }

        /// <summary>手机未连接时的提示</summary>
        public void ShowMobileConnectTip()
        {
            VallaZaExceptionTipForm tipForm = new VallaZaExceptionTipForm("您的手机未连接，请连接手机后重新操作。");
            tipForm.ShowDialog();
        }

        #region 读取手机数据
        public void sendGetIMSIPacket()
        {
            Send(PACKET_GET_IMSI, false);
        }

        public void sendContactListPacket()
        {
            Send(PACKET_GET_CONTACT_LIST, false);
        }

        public void sendGetMessageListPacket()
        {
            Send(PACKET_GET_MESSAGE_LIST, false);
        }

        public void sendCallListPacket()
        {
            Send(PACKET_GET_CALL_LIST, false);
        }

        public void sendGetMobileImagePacket()
        {
            Send(PACKET_GET_MOBILE_IMAGE, false);
        }

        public void SendPacket_GetMobileSpace()
        {
            Send(PACKET_GET_SPACE, false);
        }

        public void sendPacket_GetDeviceBaseInfo()
        {
            Send(PACKET_GET_DEVICE_INFO, false);
        }

        /// <summary>刷新: 1 联系人, 2 短信, 3 通话记录</summary>
        public void sendFreshPacket(int freshType)
        {
            Send(PACKET_FRESH, false, new CFusionField(1, (byte)freshType));
        }
        #endregion

        #region 联系人
        public void sendCreateContactPacket(string vCardStr)
        {
            Send(PACKET_ADD_CONTACT, true, new CFusionField(1, vCardStr));
        }

        /// <summary>The vCard carries the contact's UID; ModiConTranId names this request.</summary>
        public void sendModifyContactPacket(string vCardStr)
        {
            CFusionPacket packet = new CFusionPacket(PACKET_MODIFY_CONTACT);
            packet.SetField(new CFusionField(1, vCardStr));
            _modiConTranId = packet.TranId;
            Send(packet, true);
        }

        public void sendRemoveContactPacket(string uniqueId)
        {
            Send(PACKET_REMOVE_CONTACT, true, new CFusionField(1, uniqueId));
        }

        public void sendModifyConHeadPacket(string uniqueId, byte[] image, int length)
        {
            Send(PACKET_MODIFY_CONTACT_HEAD, false, new CFusionField(1, uniqueId), new CFusionField(2, image, length));
        }

        public void SendPacket_ClearData_Contact()
        {
            Send(PACKET_CLEAR_CONTACT, true);
        }
        #endregion

        #region 短信
        /// <summary>The message goes as {"MSGS":[...]}; the phone answers 2005 with what it stored.</summary>
        public bool sendNewSMSPacketAndReturn(SMSMessage sms)
        {
            return Send(PACKET_ADD_MSG, false, new CFusionField(1, "{\"MSGS\":[" + JsonMapper.ToJson(sms) + "]}"));
        }

        public void sendRemoveMsgPacket(string msgId)
        {
            Send(PACKET_REMOVE_MSG, true, new CFusionField(1, msgId));
        }

        public void sendRemoveMsgPacket(int msgId)
        {
            sendRemoveMsgPacket(msgId.ToString());
        }

        /// <summary>未读短信标记为已读</summary>
        public void sendSetMessageType(string msgId)
        {
            Send(PACKET_MODIFY_MSG_TYPE, false, new CFusionField(1, msgId));
        }

        public void SendPacket_ClearData_Sms()
        {
            Send(PACKET_CLEAR_MSG, true);
        }

        /// <summary>恢复短信: {"MSGS":[...]}; the phone answers 3501 for every 10 stored.</summary>
        public void SendPacket_RestoreSms(string msgsJson)
        {
            Send(PACKET_RESTORE_MSG, false, new CFusionField(1, msgsJson));
        }
        #endregion

        #region 通话
        /// <summary>Shows the connect tip when no phone is linked.</summary>
        public bool sendCall_androidPacket(string number)
        {
            if (!_isConnectMobile)
            {
                ShowMobileConnectTip();
                return false;
            }
            return Send(PACKET_CALL, false, new CFusionField(1, number));
        }

        public void sendRemoveCallLogPacket(string callLogId)
        {
            Send(PACKET_REMOVE_CALL, true, new CFusionField(1, callLogId));
        }

        public void SendPacket_ClearData_CallLog()
        {
            Send(PACKET_CLEAR_CALL, true);
        }

        /// <summary>恢复通话记录: {"CALLLOGS":[...]}; the phone answers 3503 for every 10 stored.</summary>
        public void SendPacket_RestoreCallLog(string callLogsJson)
        {
            Send(PACKET_RESTORE_CALL, false, new CFusionField(1, callLogsJson));
        }
        #endregion
    }
}
