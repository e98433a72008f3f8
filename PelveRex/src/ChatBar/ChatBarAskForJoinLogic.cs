/*
 * Sends a join-group request for a user through an assigned SendPacketToChatServer, and returns a
 * new ChatBarInfo for a valid group id.
 */
namespace PelveRex.ChatBar
{
    class ChatBarAskForJoinLogic
    {
        private SendPacketToChatServer sendPacketToChatServer = null;
        /// <summary>
        /// Must be assigned before SendPacket_AskForJoin, which calls it directly.
        /// </summary>
        public SendPacketToChatServer SendPacketToChatServer
        {
            get { return sendPacketToChatServer; }
            set { sendPacketToChatServer = value; }
        }

        public ChatBarAskForJoinLogic()
        {
        }

        /// <summary>
        /// 申请入吧
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool SendPacket_AskForJoin(int barId, int userId, string content)
        {
            // Non-positive ids return false without sending; true only means the packet was handed
            // to the sender.
            if (barId <= 0 || userId <= 0)
                return false;

            sendPacketToChatServer.SendPacket_MemberChangeHandler(barId, userId, 3, content, 0);
            return true;
        }

        /// <summary>
        /// 通过聊天吧的ID获取聊天吧基本信息
        /// </summary>
        /// <param name="barId"></param>
        /// <returns></returns>
        public ChatBarInfo GetBarInfoById(int barId)
        {
            if (barId <= 0)
                return null;

            // Only the id is checked; the returned object is freshly constructed.
            ChatBarInfo barInfo = new ChatBarInfo();

            return barInfo;
        }
    }
}
