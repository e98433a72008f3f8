/*
 * A history tree node that stands for one day of messages. The constructor stores a day number and
 * a message count, shows the day as month-and-day text and puts the count in parentheses as tip
 * text. The two static helpers first turn the stored number into a DateTime and then turn that
 * DateTime into the label.
 */
using System;

using CRTV;

namespace PelveRex
{
    /// <summary>DateMessageTreeNode类
    /// 按日期分组的消息节点，以“X月X日”显示日期，提示文字为该日的消息数．
    /// </summary>
    public class DateMessageTreeNode : CloudRealTreeNode
    {
        #region Properties

        private Int64 _longDate;
        public Int64 LongDate
        {
            get
            {
                return _longDate;
            }
            set
            {
                _longDate = value;
            }
        }

        private int _messCount;
        public int MessCount
        {
            get
            {
                return _messCount;
            }
            set
            {
                _messCount = value;
            }
        }

        #endregion

        #region Constructor

        public DateMessageTreeNode(long date, int count)
            : base()
        {
            IsChecked = false;
            _messCount = count;
            BCHeck = true;
            BIMage = true;
            _longDate = date;
            // Example: a date of 31 lands on month 2, day 1, which is shown as "2月1日", and a count
            // of 12 gives the tip "(12)".
            Text = GetDate(GetDateLong(date));
            TipText = "(" + count + ")";
        }
        #endregion

        #region Method

        /// <summary>
        /// The value counts whole days from 1970-01-01, not seconds or milliseconds.
        /// </summary>
        public static DateTime GetDateLong(long timeStamp)
        {
            return DateTime.Parse("1970-01-01 00:00:00").AddDays(timeStamp);
        }

        public static String GetDate(DateTime dt)
        {
            int month = dt.Month;
            int day = dt.Day;

            // Only month and day are used, so the same calendar day in different years gets the
            // same label.
            return month + "月" + day + "日";
        }
        #endregion 
    }
}
