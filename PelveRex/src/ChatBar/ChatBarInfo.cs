/*
 * One chat bar as the client knows it: the values the chat server sends for a bar (id, name,
 * about, notice, tags, creator, level, member counts, face id, verify mode) and this user's own
 * settings for it (remark name, whether to receive its messages and pictures). Members maps each
 * member's user id to its ChatBarMemberInfo; it starts empty, which the screens read as "member
 * list not loaded yet".
 */
using System.Collections;
using System.Drawing;

namespace PelveRex.ChatBar
{
    public class ChatBarInfo
    {
        public int BarId { get; set; }
        public string BarName { get; set; } = "";
        public string About { get; set; } = "";
        public string Notice { get; set; } = "";
        public string[] Tags { get; set; }
        public int CreatorId { get; set; }
        public string CreatorName { get; set; } = "";
        /// <summary>
        /// True when the current user created the bar.
        /// </summary>
        public bool IsCreator { get; set; }
        public int Level { get; set; }
        public int MaxNumber { get; set; }
        public int MemberCurrSum { get; set; }
        public byte FaceId { get; set; }
        public Image Face { get; set; }
        /// <summary>
        /// 0 anyone may join, 1 the owner approves each request, 2 the bar takes no one.
        /// </summary>
        public byte VerityMode { get; set; }
        /// <summary>
        /// This user's remark name for the bar; the bar list shows it in place of BarName when set.
        /// </summary>
        public string Remarks { get; set; } = "";
        public bool IsReceiveMsg { get; set; } = true;
        public bool IsReceivePictures { get; set; } = true;
        public Hashtable Members { get; set; } = new Hashtable();
    }
}
