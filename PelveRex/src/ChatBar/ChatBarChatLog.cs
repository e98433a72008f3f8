/*
 * One stored chat-bar message, a row of the bar's table in ChatBarChatLogDBOperator: the row id,
 * the bar, the message type, the content, the sender's id and nickname, the send time and whether
 * this user sent it.
 */
namespace PelveRex.ChatBar
{
    public class ChatBarChatLog
    {
        public int ChatLogId { get; set; }
        public int BarId { get; set; }
        public byte MsgType { get; set; }
        public string Content { get; set; } = "";
        public int SenderId { get; set; }
        public string SenderNickname { get; set; } = "";
        public long SendTime { get; set; }
        public bool IsSelfSend { get; set; }
    }
}
