/*
 * The group row of the conversation view: one per contact (or unknown number), holding the
 * messages exchanged with it. It shows the name, or the number when there is no name, the message
 * count as the tip, and the time of the newest message: the hour for today, the day otherwise.
 * LongLatestTiem is that time in seconds since 1970, MessageChatRootID the contact's card id or
 * "#" and the number.
 */
using System;
using CRTV;

namespace PelveRex
{
    public class MessageChatModeRootNode : TorraTixTreeNode
    {
        private string _messageChatRootID = "";
        private long _longLatestTiem;

        public string MessageChatRootID
        {
            get { return _messageChatRootID; }
            set { _messageChatRootID = value; }
        }

        public long LongLatestTiem
        {
            get { return _longLatestTiem; }
            set { _longLatestTiem = value; }
        }

        /// <summary>
        /// The newest message's time: "HH:mm" when it is today, "M月d日" before; empty until a time
        /// is set.
        /// </summary>
        public string StrLatestTiem
        {
            get
            {
                if (_longLatestTiem <= 0)
                {
                    return "";
                }
                DateTime dt = MessageChatModeBodyNode.GetDateTimeILong(_longLatestTiem);
                return dt.Date == DateTime.Today ? dt.ToString("HH:mm") : MessageChatModeBodyNode.GetDate(dt);
            }
        }

        public MessageChatModeRootNode(string name, string addressNumber, int count)
        {
            this.IsChecked = false;
            this.BCHeck = true;
            this.BIMage = true;
            this.Text = string.IsNullOrWhiteSpace(name) || name == "未知" || name == "null" ? addressNumber : name;
            updateCount(count);
        }
    }
}
