/*
 * Holds one call-history record as plain get/set properties over private fields, with placeholder
 * values until a caller fills them in.
 */
namespace PelveRex
{
    /// <summary>
    /// 通话记录实体
    /// </summary>
    public class CallLog
    {
        /// <summary>
        /// vcard（也包括实体assocai格式）的id,id为索引位置
        /// </summary>
        private int _id;

        /// <summary>
        /// 通话记录的类型：呼入，呼出
        /// </summary>
        private int _type;

        /// <summary>
        /// 电话号码
        /// </summary>
        private string _address;

        /// <summary>
        /// 名称
        /// </summary>
        private string _name;

        /// <summary>
        /// 日期
        /// </summary>
        private string _date;

        /// <summary>
        /// 通话时长
        /// </summary>
        private int _callLength;

        /// <summary>
        /// 构造器
        /// </summary>
        public CallLog()
        {
            // Defaults are ID 0, type 2, placeholder number and name strings, the literal text
            // "2012" as the date, and zero length; DATE stays plain text and is never parsed here.
            _id = 0;
            _type = 2;
            _address = "[无号码]";
            _name = "[未命名]";
            _date = "2012";
            _callLength = 0;
        }

        public int ID
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// The type is a bare int code; the setter stores any value without checking it.
        /// </summary>
        public int TYPE
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        /// <summary>
        /// ADR holds the phone number and FN the name; both accept any string, including null,
        /// which replaces the placeholder.
        /// </summary>
        public string ADR
        {
            get
            {
                return this._address;
            }
            set
            {
                this._address = value;
            }
        }

        public string FN
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public string DATE
        {
            get
            {
                return this._date;
            }
            set
            {
                this._date = value;
            }
        }

        /// <summary>
        /// TIME_LENGTH reads and writes _callLength directly.
        /// </summary>
        public int TIME_LENGTH
        {
            get
            {
                return _callLength;
            }
            set
            {
                _callLength = value;
            }
        }
    }
}
