/*
 * One chat message between two users, as it is sent, received or reported failed: its type, the
 * content as raw bytes, as text and as the parsed item table, the sender and receiver, the time
 * and the server's error code (0 when it went through).
 */
using System.Collections;

namespace PelveRex
{
    public class TalkingMsg
    {
        public int Msgtype { get; set; }
        public string Content { get; set; }
        public byte[] Contentbytes { get; set; }
        public Hashtable Contentht { get; set; }
        public string TalkerName { get; set; }
        public string PhoneNumber { get; set; }
        public int Recevierid { get; set; }
        public string RecevicerNumber { get; set; }
        public long Sendtime { get; set; }
        public bool Isreceviced { get; set; }
        public int ErrorCode { get; set; }
    }
}
