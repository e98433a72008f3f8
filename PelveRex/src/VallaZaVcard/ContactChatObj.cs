/*
 * The chat-server record of one phone contact: its user id and phone number, whether it is
 * registered and online, and the profile the server sends (nickname, mood, sex, system head id).
 * A new record is unregistered with empty texts.
 */
namespace VallaZaVcard
{
    public class ContactChatObj
    {
        /// <summary>
        /// Contact states use unRegist, online and offline; the user's own state, kept as an int,
        /// uses OnlineState, HideState and OfflineState. The values are the server's state codes
        /// (0 not registered, 1 online, 2 hidden, 99 offline).
        /// </summary>
        public enum OnlineState
        {
            unRegist = 0,
            online = 1,
            OnlineState = 1,
            HideState = 2,
            offline = 99,
            OfflineState = 99
        }

        public int userID { get; set; }

        public string phoneNumber { get; set; } = "";

        public OnlineState onlineState { get; set; } = OnlineState.unRegist;

        public string NameInPhone { get; set; } = "";

        public string NickName { get; set; } = "";

        public string Mood { get; set; } = "";

        public byte Sex { get; set; }

        public int HeadId { get; set; }

        public void SetUserInfo(string nickName, string mood, byte sex)
        {
            NickName = nickName;
            Mood = mood;
            Sex = sex;
        }
    }
}
