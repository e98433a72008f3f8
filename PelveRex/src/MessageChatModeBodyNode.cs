/*
 * Builds a conversation list entry from one SMS message. The display text is the sender name or a
 * fixed first-person label, followed by the body, with the choice made by message type. The
 * message's DATE is read as epoch milliseconds and turned into an HH:mm tip text, a day label for
 * messages not from today, and a seconds timestamp kept in LongTime. getImageByState maps a
 * message state to a status icon path.
 */
using System;
using System.Drawing;
using PelveRex.userControl;

namespace PelveRex
{
	public class MessageChatModeBodyNode : CRTV.TorraTixTreeNode
	{
        private Image _stateImage = null;
        private String strBody = "";
        private SMSMessage _msg;
        private int messageState;
        private string strDate;
        private long longTime;
        private bool _isCTRLChecked = false;
        public SMSMessage Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        public int MessageState
        {
            get { return messageState; }
            set { messageState = value; }
        }

        public string StrDate
        {
            get{return strDate;}
            set{strDate = value;}
        }
        public long LongTime
        {
            get{return longTime;}
            set{longTime = value;}
        }
        public string StrBody
        {
            get{return strBody;}
            set{strBody = value;}
        }
        public bool IsCTRLChecked
        {
            get { return _isCTRLChecked; }
            set { _isCTRLChecked = value; }
        }

        public MessageChatModeBodyNode(string fn, SMSMessage msg) 
		{
            base.BCHeck = true;
            base.BIMage = true;
            _msg = msg;
            string infoText = "";
            // Types 11 and 12 are shown with the name passed in, and types 21, 22 and 40 with a
            // fixed label. Any other type leaves the body text empty.
            if (msg.TYPE == 11 || msg.TYPE == 12)
            {
                infoText = fn + ":" + msg.BODY;
            }
            if (msg.TYPE == 21 || msg.TYPE == 22 || msg.TYPE == 40)
            {
                infoText = "我:" + msg.BODY;
            }
            messageState = msg.TYPE;
            base.Text = "";
            strBody = infoText;
            
            long timeStamp = 0;
            // This local shadows the strDate field: it holds the HH:mm text that becomes the
            // tooltip, while the StrDate property gets the day label.
            string strDate;
            try
            {
                // Dividing by 1000 turns milliseconds into seconds, so a DATE of 3600000 gives
                // 3600, shown as 01:00 on a UTC machine. If DATE does not parse, timeStamp stays 0, the tip is
                // empty and StrDate keeps its previous value.
                timeStamp = long.Parse(msg.DATE)/1000;
                System.DateTime dt = new System.DateTime();
                dt = GetDateTimeILong(timeStamp);
                strDate = dt.ToString("HH:mm");
                // Only messages from the current day get an empty day label; older ones get their
                // month and day.
                if (dt.Date == DateTime.Today)
                {
                    this.StrDate = "";
                }
                else
                {
                    this.StrDate = GetDate(dt);
                }
            }
            catch (Exception e)
            {
                strDate = "";
            }
            this.longTime = timeStamp;
            base.TipText = strDate;
		}

        public static DateTime GetDateTimeILong(long timeStamp)
        {
            return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(timeStamp).ToLocalTime();
        }
        public static String GetDate(DateTime dt)
        {
            int month = dt.Month;
            int day = dt.Day;
            // Month and day are not zero-padded, so month 3, day 5 gives 3月5日.
            return month + "月" + day + "日";
        }

        public string getImageByState(int msgState)
        {
            //11收到,12未读收到,21发出,22未读发出
            string image = "";
            // States 11 and 21 return null, meaning no icon, and 12 returns the unread path. State
            // 22 and every other state, 40 included, return the unsend path.
            switch (msgState)
            {
                 case 11:
                     image = null;
                     break;
                 case 12:
                     image = "image/messageControl/unread.png"; 
                     break;
                 case 21:
                     image = null; 
                     break;
                 case 22:
                     image = "image/messageControl/unsend.png"; 
                     break;
                 default:
                     image = "image/messageControl/unsend.png";
                     break;
            }
            return image;
        }
	}
}
