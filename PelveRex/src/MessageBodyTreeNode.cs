/*
 * One message row of a message folder tree (under its day and number rows). The row shows the
 * message body with its time as the tip; an unread message (state 12) is marked "[未读]" in
 * front. resetMsgState changes only what the row shows; the message itself keeps its TYPE.
 */
using System;
using CRTV;

namespace PelveRex
{
    public class MessageBodyTreeNode : CloudRealTreeNode
    {
        private SMSMessage _msg;
        private int _msgState;

        public SMSMessage Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        public MessageBodyTreeNode(SMSMessage msg)
        {
            this.IsChecked = false;
            this.BCHeck = false;
            this.BIMage = false;
            _msg = msg;
            long timeStamp;
            // DATE is milliseconds since 1970; a DATE that does not parse leaves the tip empty.
            if (long.TryParse(msg.DATE, out timeStamp))
            {
                this.TipText = MessageChatModeBodyNode.GetDateTimeILong(timeStamp / 1000).ToString("HH:mm");
            }
            resetMsgState(msg.TYPE);
        }

        /// <summary>
        /// 11 received, 12 unread, 21 sent, 22 not sent: 12 shows the unread mark, every other
        /// state the plain body.
        /// </summary>
        public void resetMsgState(int msgState)
        {
            _msgState = msgState;
            this.Text = (_msgState == 12 ? "[未读] " : "") + _msg.BODY;
        }
    }
}
