/*
 * A tree node that stands for one contact's group of call records. It carries the group's count,
 * identifier and full name, plus the latest call time as both a string and a long. The constructor
 * sets the visible label and the count tip. The other properties keep their defaults (0, empty
 * string or null) until a caller assigns them.
 */
using System;

namespace PelveRex
{
    class CallRootNode:CRTV.CloudRealTreeNode
    {
        private long _longDate = 0;//时间
        private int _callCount = 0;//条数
        private string _callRootID;//序号
        private string _fullName;//全名
        private string strLatestTiem = "";
        private long longLatestTiem = 0;
        public long LongDate
        {
            get { return _longDate; }
            set { _longDate = value; }
        }

        public int CallCount
        {
            get { return _callCount; }
            set { _callCount = value; }
        }

        public string CallRootID
        {
            get { return _callRootID; }
            set { _callRootID = value; }
        }

        public string FullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }

        public string StrLatestTiem
        {
            get { return strLatestTiem; }
            set { strLatestTiem = value; }
        }

        public long LongLatestTiem
        {
            get { return longLatestTiem; }
            set { longLatestTiem = value; }
        }

        public CallRootNode(string name, string address, int count)
            : base()
        {
            string text = address;
            // The label falls back to the address when the name is 未知 or the literal text "null".
            // For example, name "未知", address "10086" and count 3 give the label "10086" and the
            // tip "(3)". A null name throws here.
            if ((name.Equals("未知")) || (name.Equals("null")))
            {
                text = address;
            }
            else
            {
                text = name;
            }
            this.Checked = false;
            this.IsChecked = false;
            this._callCount = count;
            BCHeck = true;
            this.BIMage = true;
            this.Text = text;
            this.TipText = "(" + count + ")";
        }
    }
}
