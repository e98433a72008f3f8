/*
 * The chat-server side of the bar settings window: saves this member's own settings for a bar
 * (remark name, receive messages, receive pictures), saves the owner's edits of the bar itself,
 * asks for a bar's member list, and takes a bar's members out of a table of contacts (keyed by
 * user id) so that only outsiders are offered for invitation.
 */
using System.Collections;

namespace PelveRex.ChatBar
{
    public class ChatBarSettingLogic
    {
        private SendPacketToChatServer chatServer = null;
        private ChatBarInfo barInfo = null;

        public ChatBarSettingLogic(SendPacketToChatServer server, ChatBarInfo info)
        {
            chatServer = server;
            barInfo = info;
        }

        /// <summary>
        /// 删除已是成员的联系人
        /// </summary>
        public void DelExistMemberId(Hashtable contacts, ChatBarInfo info)
        {
            if (contacts == null || info == null || info.Members == null)
                return;
            foreach (object memberId in info.Members.Keys)
            {
                contacts.Remove(memberId);
            }
        }

        /// <summary>
        /// 获取聊吧成员列表
        /// </summary>
        public void GetMemberListByBarId(int barId)
        {
            if (chatServer == null || barId <= 0)
                return;
            chatServer.SendPacket_GetBarMembersList(barId);
        }

        /// <summary>
        /// 成员保存自己的聊吧设置
        /// </summary>
        public void SendPacket_SaveBarInfo(int barId, int userId, string remarks, byte isReceiveMsg, byte isReceivePictures)
        {
            if (chatServer == null)
                return;
            chatServer.SendPacket_UpdateBar_Member(barId, userId, remarks, isReceiveMsg, isReceivePictures);
        }

        /// <summary>
        /// 吧主保存聊吧资料；头像不在设置窗口里改，沿用原来的
        /// </summary>
        public void SendPacket_SaveBarInfo_Master(ChatBarInfo info)
        {
            if (chatServer == null || info == null)
                return;
            if (barInfo != null)
                info.FaceId = barInfo.FaceId;
            chatServer.SendPacket_UpdateBar_Master(info);
        }
    }
}

// ChatBarSettingForm names these namespaces in usings; nothing lives in them.
namespace Pinyin { }
namespace VallaZaandCommon { }
