/*
 * The state of an SMS in the message list, which is its TYPE number (11 read, 12 unread, 22 failed
 * to send); a node's int state converts to it and back.
 */
namespace PelveRex
{
    public struct MessageState
    {
        public static readonly MessageState m_Unread = 12;
        public static readonly MessageState m_SendFailed = 22;

        private int value_;

        public static implicit operator MessageState(int value)
        {
            return new MessageState { value_ = value };
        }

        public static implicit operator int(MessageState state)
        {
            return state.value_;
        }
    }
}
