/*
 * One member of a chat bar: user id, nickname, the name this user's phone book gives them, phone
 * number, sex, birthday, system head id and image, mood, and whether they are a stranger (neither
 * a contact nor the user). ContactChatObj holds the member's presence, which the member lists
 * update from the server's state replies.
 */
using System.Drawing;
using VallaZaVcard;

namespace PelveRex.ChatBar
{
    public class ChatBarMemberInfo
    {
        public int BarId { get; set; }
        public int UserId { get; set; }
        public string NickName { get; set; } = "";
        public string NameInPhone { get; set; }
        public string PhoneNum { get; set; } = "";
        /// <summary>
        /// 1 female, anything else male.
        /// </summary>
        public byte Sex { get; set; }
        public long Birthday { get; set; }
        public int HeadId { get; set; }
        public Image Head { get; set; }
        public string Mood { get; set; } = "";
        public bool IsStranger { get; set; } = true;
        public ContactChatObj ContactChatObj { get; set; } = new ContactChatObj();
    }
}
