/*
 * Holds one conversation record and fills it either from an instant chat message (TalkingMsg) or
 * from a phone text (SMSMessage). MsgType marks which source was used: the chat
 * constructor sets 0 and the text constructor sets 1. For texts, the numeric TYPE code decides the
 * direction, which end gets the ADR number, and the Isreceived flag. S_chatformInfo carries the
 * start-up settings that a conversation window is opened with.
 */
using System;
using System.Collections;
using System.Data.SQLite;
using ICSharpCode.SharpZipLib.GZip;

namespace PelveRex
{
    /// <summary>
    /// Every field is reachable through a plain get/set property with no checks, so callers may
    /// overwrite anything the constructors derived.
    /// </summary>
    public class ChatRecordStruct
    {

        private int _id;
        private int _msgType;//0为即时聊天消息,1为短信消息
        /// <summary>
        /// Filled from TalkingMsg.Msgtype by the chat constructor; the other two constructors leave
        /// it at 0.
        /// </summary>
        private int _webType;
        private string _content;
        /// <summary>
        /// Content, Contentbytes and Contentht are copied only from a TalkingMsg; the default and
        /// text constructors leave both of these null.
        /// </summary>
        private Byte[] _contentbytes;
        private Hashtable _contentht;
        /// <summary>
        /// For texts this is sms.DATE converted to Int64; for chat it is copied unchanged from
        /// Sendtime.
        /// </summary>
        private long _sendTime;
        private string _senderName;
        private string _receiverPhonenumber;
        private int _receiverId;
        private int _smsId;//短信表id
        private int _smsType;//短信类型
        private int _smsMPro;
        private int _senderId;
        private string _senderPhonenumber;
        private string _errorInfo;
        /// <summary>
        /// Stored as 1 or 0 rather than bool; the chat constructor maps Isreceviced true to 1, and
        /// the text constructor sets it from the TYPE code.
        /// </summary>
        private int _isreceived;
        /// <summary>
        /// 消息二进制数据
        /// </summary>
        public Byte[] Contentbytes
        {
            get
            {
                return _contentbytes;
            }
            set
            {
                _contentbytes = value;
            }
        }
        /// <summary>
        /// 消息数据
        /// </summary>
        public Hashtable Contentht
        {
            get
            {
                return _contentht;
            }
            set
            {
                _contentht = value;
            }
        }
        /// <summary>
        /// 是否为接收消息
        /// </summary>
        public int Isreceived
        {
            get
            {
                return _isreceived;
            }
            set
            {
                _isreceived = value;
            }
        }
        /// <summary>
        /// 消息传输错误信息
        /// </summary>
        public string ErrorInfo
        {
            get
            {
                return _errorInfo;
            }
            set
            {
                _errorInfo = value;
            }
        }
        /// <summary>
        /// 0为即时聊天消息,1为短信消息
        /// </summary>
        public int MsgType
        {
            get
            {
                return _msgType;
            }
            set
            {
                _msgType = value;
            }
        }
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }
        public long SendTime
        {
            get
            {
                return _sendTime;
            }
            set
            {
                _sendTime = value;
            }
        }
        public string SenderName
        {
            get
            {
                return _senderName;
            }
            set
            {
                _senderName = value;
            }
        }
        public int ReceiverId
        {
            get
            {
                return _receiverId;
            }
            set
            {
                _receiverId = value;
            }
        }
        public string ReceiverPhonenumber
        {
            get
            {
                return _receiverPhonenumber;
            }
            set
            {
                _receiverPhonenumber = value;
            }
        }
        public int SmsId
        {
            get
            {
                return _smsId;
            }
            set
            {
                _smsId = value;
            }
        }
        public int SmsType
        {
            get
            {
                return _smsType;
            }
            set
            {
                _smsType = value;
            }
        }
        public int SMSMessagePro
        {
            get
            {
                return _smsMPro;
            }
            set
            {
                _smsMPro = value;
            }
        }
        public int SenderId
        {
            get
            {
                return _senderId;
            }
            set
            {
                _senderId = value;
            }
        }
        public string SenderPhonenumber
        {
            get
            {
                return _senderPhonenumber;
            }
            set
            {
                _senderPhonenumber = value;
            }
        }
        public int WebType
        {
            get
            {
                return _webType;
            }
            set
            {
                _webType = value;
            }
        }
        /// <summary>
        /// Produces an empty record with empty strings and zero ids, but _errorInfo is not assigned
        /// and stays null.
        /// </summary>
        public ChatRecordStruct()
        {
            this._id = 0;
            this._msgType = 0;
            this._webType = 0;
            this._content = "";
            this._contentbytes = null;
            this._contentht = null;
            this._sendTime = 0;
            this._senderName = "";
            this._receiverPhonenumber = "";
            this._receiverId = 0;
            this._smsId = 0;
            this._smsType = 0;
            // Defaults to 1 here and in the chat constructor; only a text supplies its own value
            // through sms.MP.
            this._smsMPro = 1;
            this._senderId = 0;
            this._senderPhonenumber = "";
            this._isreceived = 0;
        }
        /// <summary>
        /// MsgType is fixed at 0 while the message's own Msgtype goes into WebType, so the two type
        /// fields hold different things.
        /// </summary>
        public ChatRecordStruct(TalkingMsg tmsg)
        {
            this._id = 0;
            this._msgType = 0;
            this._webType = tmsg.Msgtype;
            this._content = tmsg.Content;
            this._contentbytes = tmsg.Contentbytes;
            this._contentht = tmsg.Contentht;
            this._sendTime = tmsg.Sendtime;
            this._senderName = "";
            this._receiverPhonenumber = tmsg.RecevicerNumber;
            this._receiverId = tmsg.Recevierid;
            this._smsId = 0;
            this._smsType = 0;
            this._smsMPro = 1;
            this._senderId = 0;
            this._senderPhonenumber = tmsg.PhoneNumber;
            // Turns the numeric ErrorCode into readable text once, at construction; a later change
            // to the code is not reflected.
            this._errorInfo = SMSMessage.PUB_ErrorInfo.get_PUB_ErrorInfo(tmsg.ErrorCode);
            // Converts the message's received flag into the 1/0 form used by Isreceived.
            if (tmsg.Isreceviced)
                this._isreceived = 1;
            else
                this._isreceived = 0;
        }
        /// <summary>
        /// Leaves _errorInfo null and both ids 0; direction is resolved below from TYPE, which is
        /// stored first.
        /// </summary>
        public ChatRecordStruct(SMSMessage sms)
        {
            this._id = 0;
            this._msgType = 1;
            this._webType = 0;
            this._contentbytes = null;
            this._contentht = null;
            this._content = sms.BODY;
            // Throws if DATE cannot be converted to a 64-bit integer, so a malformed text fails
            // the whole construction.
            this._sendTime = Convert.ToInt64(sms.DATE);
            this._smsId = sms.ID;
            this._smsMPro = sms.MP;
            this._smsType = sms.TYPE;
            // TYPE 11 or 12 is treated as incoming: the text's FN and ADR describe the sender and
            // there is no recipient number. Example: a TYPE 12 text from ADR X gives
            // SenderPhonenumber X, ReceiverPhonenumber "" and Isreceived 1.
            if (_smsType == 11 ||
                _smsType == 12)
            {
                this._senderName = sms.FN;
                this._senderPhonenumber = sms.ADR;
                this._receiverPhonenumber = "";
                this._isreceived = 1;
            }
            else if (_smsType == 21 ||
                _smsType == 22 ||
                _smsType == 23)
            {
                // TYPE 21, 22 or 23 is treated as outgoing: the sender gets the fixed label "我"
                // ("me"), and ADR becomes the recipient number.
                this._senderName = "我";
                this._senderPhonenumber = "";
                this._receiverPhonenumber = sms.ADR;
                this._isreceived = 0;
            }
            else
            {
                // Any other TYPE code, including 0, gets the same outgoing treatment as 21 to 23.
                // Example: TYPE 5 with ADR X gives ReceiverPhonenumber X and Isreceived 0.
                this._senderName = "我";
                this._senderPhonenumber = "";
                this._receiverPhonenumber = sms.ADR;
                this._isreceived = 0;
            }
            // A text carries only phone numbers, so the contact ids are always 0 on this path.
            this._senderId = 0;
            this._receiverId = 0;
        }

    }
    /// <summary>
    /// Chartform初始化表单
    /// </summary>
    public struct S_chatformInfo
    {
        /// <summary>
        /// 自己当前状态
        /// </summary>
        public int onlinestate;
        /// <summary>
        /// 会话为事件提醒、系统通知等
        /// </summary>
        public int noticetype;
        /// <summary>
        /// 是否显示聊天记录
        /// </summary>
        public bool isshowLog;
        /// <summary>
        /// Page size for the shown chat history.
        /// </summary>
        public int itemsPerPage;

        /// <summary>
        /// Only this constructor sets itemsPerPage to 30; new S_chatformInfo() without arguments
        /// leaves every member at its default, so itemsPerPage would be 0.
        /// </summary>
        public S_chatformInfo(int notice)
        {
            onlinestate = 0;
            noticetype = notice;
            isshowLog = false;
            itemsPerPage = 30;
        }
    }
}
