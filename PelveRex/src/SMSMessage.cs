/*
 * Holds one text message as seven values that can each be set on their own, every property passing
 * straight to its private field with no checks.
 */
namespace PelveRex
{
    public partial class SMSMessage
    {
        private int _id;
        private int _messagePro;
        private int _type;
        private string _address;
        private string _name;
        /// <summary>
        /// The date is kept as a string, so its format is whatever the caller supplies, and nothing
        /// here parses it.
        /// </summary>
        private string _date;
        private string _body;

        /// <summary>
        /// Leaves the ints at 0 and the strings at null until they are set.
        /// </summary>
        public SMSMessage()
        {
        }
         

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int MP
        {
            get { return _messagePro; }
            set { _messagePro = value; }
        }

        public int TYPE
        {
            get { return _type; }
            set { _type = value; }
        }

        public string ADR
        {
            get { return _address; }
            set { _address = value; }
        }

        public string FN
        {
            get { return _name; }
            set { _name = value; }
        }

        public string DATE
        {
            get { return _date; }
            set { _date = value; }
        }

        public string BODY
        {
            get { return _body; }
            set { _body = value; }
        }
    }
}
