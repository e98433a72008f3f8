/*
 * Checks an invitation request and forwards it to the chat server through the
 * SendPacketToChatServer given at construction or through ChatServer.
 */
using LoginBusiness;

namespace PelveRex.ChatBar
{
    /// <summary>
    /// 聊吧邀请逻辑类
    /// </summary>
    class ChatBarInviteLogic
    {
        private SendPacketToChatServer chatServer = null;
        public SendPacketToChatServer ChatServer
        {
            get { return chatServer; }
            set { chatServer = value; }
        }

        public ChatBarInviteLogic(SendPacketToChatServer server)
        {
            chatServer = server;
        }

        /// <summary>
        /// 向聊吧服务端发送邀请
        /// </summary>
        public bool SendPacket_InviteUsers(
            int barId,      // 聊吧ID
            int userId,     // 创建者自己的ID
            string listJson     // 邀请成员的json列表
           )
        {
            // False means nothing was sent; true only means the checks passed and
            // SendPacket_Invite was called, not that the server accepted the invitation.
            if (chatServer == null || barId <= 0 || userId <= 0 || string.IsNullOrWhiteSpace(listJson))
            {
                return false;
            }

            chatServer.SendPacket_Invite(barId, userId, listJson);

            return true;
        }
    }
}
