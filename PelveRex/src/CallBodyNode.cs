/*
 * Builds a tree node for one call-history entry from a CallLog. The constructor sets the node text
 * to the call's ADR and turns the millisecond DATE into an HH:mm tip text. For calls from another
 * day it also sets a month/day label, and it formats TIME_LENGTH into minutes and seconds. The
 * static helpers do these conversions and need no node instance. getImageByState maps a message
 * state code to an image path.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PelveRex
{
    /// <summary>
    /// 通话记录 子节点
    /// </summary>
    public class CallBodyNode : CRTV.CloudRealTreeNode
    {
        Image _stateImage = null;

        /// <summary>
        /// 呼叫记录对象
        /// </summary>
        private CallLog _call;
        public CallLog CallLogObj
        {
            get
            {
                return _call;
            }
            set
            {
                _call = value;
            }
        }

        /// <summary>
        /// 通话状态
        /// </summary>
        private int callState;
        /// <summary>
        /// 通话状态
        /// </summary>
        public int CalleState
        {
            get
            {
                return callState;
            }
            set
            {
                callState = value;
            }
        }

        /// <summary>
        /// 日期标签 格式化后
        /// </summary>
        private string strDate;
        /// <summary>
        /// 日期标签 格式化后
        /// </summary>
        public string StrDate
        {
            get
            {
                return strDate;
            }
            set
            {
                strDate = value;
            }
        }

        /// <summary>
        /// 时间戳
        /// </summary>
        private long longTime;
        /// <summary>
        /// 时间戳
        /// </summary>
        public long LongTime
        {
            get
            {
                return longTime;
            }
            set
            {
                longTime = value;
            }
        }

        /// <summary>
        /// 通话时长 格式化后
        /// </summary>
        private string callLength;
        /// <summary>
        /// 通话时长 格式化后
        /// </summary>
        public string CallLength
        {
            get
            {
                return callLength;
            }
            set
            {
                callLength = value;
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool _isCTRLChrcked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsCTRLChrcked
        {
            get { return _isCTRLChrcked; }
            set { _isCTRLChrcked = value; }
        }

        ContactChatObj _contactChatObj = new ContactChatObj();
        /// <summary>
        /// 联系人对象
        /// </summary>
        public ContactChatObj ContactChatObj
        {
            get { return _contactChatObj; }
            set { _contactChatObj = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fn">节点文字</param>
        /// <param name="call">电话记录对象</param>
        public CallBodyNode(string fn,CallLog call)
        {
            BCHeck = true;
            BIMage = true;

            _call = call;
            // A null call throws a NullReferenceException here, after _call has already been
            // assigned.
            this.Text = call.ADR;

            // Stays 0 when DATE does not parse as a long, so LongTime ends up 0 for such entries.
            long timedata = 0;
            string formattedDate;
            // DATE is taken as milliseconds and integer-divided by 1000. For example,
            // "1500000000123" becomes 1500000000 seconds, and the trailing milliseconds are
            // dropped.
            try
            {
                //毫秒 换 秒
                timedata = long.Parse(call.DATE) / 1000;
                //时间戳转时间 得到日期
                DateTime prasedDataTime = new DateTime();
                prasedDataTime = GetDateTimeILong(timedata);
                formattedDate = prasedDataTime.ToString("HH:mm");

                // Only calls from another day get a date label; a call from today leaves StrDate
                // empty and shows just the time.
                if (prasedDataTime.Date == DateTime.Today)
                {
                    StrDate = "";
                }
                else
                {
                    StrDate = GetDate(prasedDataTime);
                }
            }
            catch (Exception)
            {
                // On any parse or range failure the tip text is empty and StrDate keeps its
                // default null. LongTime still receives whatever timedata held before the failure.
                formattedDate = "";
            }
            LongTime = timedata;
            this.TipText = formattedDate;

            // Sits outside the try, so the duration is formatted even when the date could not be
            // parsed.
            CallLength = getCallLength(call.TIME_LENGTH);
        }

        /// <summary>
        /// 通话时长格式化 秒数转为 分/秒
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string getCallLength(int length)
        {
            string clength = "";

            // A length of 60 seconds or more is split into whole minutes and the remainder: 125
            // gives 2分5秒, while 59 gives 59秒. Negative values take the seconds branch unchanged.
            if (!(length < 60))
            {
                clength = length / 60 + "分" + length % 60 + "秒";
            }
            else
            {
                clength = length + "秒";
            }

            return clength;
        }

        /// <summary>
        /// 10位的时间戳转时间  秒数
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime GetDateTimeILong(long timeStamp)
        {
            // Adds the seconds to midnight UTC of 1970-01-01 and converts to local time. AddSeconds
            // throws ArgumentOutOfRangeException when the result leaves DateTime's range, and the
            // constructor's catch absorbs that.
            DateTime dateTimeStart = DateTime.Parse("1970-01-01 00:00:00");
            return DateTime.SpecifyKind(dateTimeStart, DateTimeKind.Utc).AddSeconds(timeStamp).ToLocalTime();
        }

        /// <summary>
        /// 日期格式化
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string GetDate(DateTime dt)
        {
            // Gives month and day with no padding and no year, so 5 March becomes 3月5日.
            int m = dt.Month;
            int d = dt.Day;

            return m + "月" + d + "日";
        }

        /// <summary>
        /// Codes 11, 12, 21 and 22 each map to their own path, and every other code returns the
        /// same path as 22.
        /// </summary>
        public String getImageByState(int msgState)
        {
            if (msgState == 11)
            {
                return "image/messageControl/readed.png";

            }
            else if (msgState == 12)
            {
                return "image/messageControl/unread.png";

            }
            else if (msgState == 21)
            {
                return "image/messageControl/sendsuccess.png";

            }
            else if (msgState == 22)
            {
                return "image/messageControl/unsend.png";

            }
            else
            {
                return "image/messageControl/unsend.png";
            }
        }
    }
}
