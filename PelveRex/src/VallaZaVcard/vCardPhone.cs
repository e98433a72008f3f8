/*
 * One phone number of a contact card: the number as text and its kinds (cell, home, work...).
 */
namespace VallaZaVcard
{
    public class vCardPhone
    {
        public string FullNumber { get; set; } = "";

        public vCardPhoneTypes PhoneType { get; set; }

        public vCardPhone()
        {
        }

        public vCardPhone(string fullNumber)
        {
            FullNumber = fullNumber;
        }

        public vCardPhone(string fullNumber, vCardPhoneTypes phoneType)
        {
            FullNumber = fullNumber;
            PhoneType = phoneType;
        }
    }
}
