/*
 * Collects SMSMessage objects in the order they are added and returns them as an array; the
 * backing list is created only by the first AddMSG call.
 */
using System.Collections.Generic; 
namespace PelveRex
{
    public class MessageList
    {
        private List<SMSMessage> _messageList;//消息列表集合

        public MessageList()
        {

        }

       
        /// <summary>
        /// 获取全部消息的数组
        /// </summary>
        public SMSMessage[] MSGS
        {
            get
            {
                // Before any add, this returns an empty array rather than null; otherwise ToArray
                // returns a new array that callers can change without touching the list.
                if (_messageList == null)
                    return new SMSMessage[0];
                return _messageList.ToArray();
            }
        }

        /// <summary>
        /// 向消息列表中添加消息
        /// </summary>
        /// <param name="message">要向消息列表中添加的消息</param>
        public void AddMSG(SMSMessage message)
        {
            if (_messageList == null)
            {
                // The first call both creates the list and stores its message.
                _messageList = new List<SMSMessage>();
                _messageList.Add(message);
            }
            else
            {
                _messageList.Add(message);
            }
        }
    }
}
