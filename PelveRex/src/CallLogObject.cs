/*
 * Holds one call-log entry: id, call type code, number, contact name, time value and call length,
 * each a plain get/set property with no checks.
 */
using System;

namespace PelveRex
{
    /// <summary>
    /// 通话记录信息
    /// </summary>
    class CallLogObject
    {
        private int id;
        /// <summary>
        /// id
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private byte type;

        /// <summary>
        /// 类型            
        ///     通话：1
        ///     已接：2
        ///     未接：3
        ///     已拨：4
        /// </summary>
        public byte Type
        {
            get { return type; }
            set { type = value; }
        }

        private string phoneNum;

        /// <summary>
        /// 号码
        /// </summary>
        public string PhoneNum
        {
            get { return phoneNum; }
            set { phoneNum = value; }
        }

        private string name;

        /// <summary>
        /// 姓名：如果存在通讯录中.在该字段有值，如果不在通讯录中，则为空
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Date and TalkTimeLength are stored as given; this class applies no unit or conversion to
        /// either.
        /// </summary>
        private long date;

        /// <summary>
        /// 通话时间 (long型)
        /// </summary>
        public long Date
        {
            get { return date; }
            set { date = value; }
        }

        private int talkTimeLength;

        /// <summary>
        /// 通话时长
        /// </summary>
        public int TalkTimeLength
        {
            get { return talkTimeLength; }
            set { talkTimeLength = value; }
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CallLogObject()
        {
            // The default constructor sets type 1 and empty strings rather than null, so PhoneNum
            // and Name can be used without null checks until they are set.
            this.id = 0;
            this.type = 1;
            this.phoneNum = string.Empty;
            this.name = string.Empty;
            this.date = 0;
            this.talkTimeLength = 0;
        }
        /// <summary>
        /// 有参数的构造函数
        /// </summary>
        public CallLogObject(int idValue, byte typeValue, string phoneNumValue, string nameValue,long dateValue,int talkTimeLengthValue)
        {
            // Values are stored exactly as passed; typeValue is not checked against the 1 to 4
            // codes, and the strings may be null.
            this.id = idValue;
            this.type = typeValue;
            this.phoneNum = phoneNumValue;
            this.name = nameValue;
            this.date = dateValue;
            this.talkTimeLength = talkTimeLengthValue;
        }
       
    }
}
