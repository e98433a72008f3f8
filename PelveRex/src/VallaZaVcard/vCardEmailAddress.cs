/*
 * One e-mail address of a contact card with its kind.
 */
namespace VallaZaVcard
{
    public class vCardEmailAddress
    {
        public string Address { get; set; }

        public vCardEmailAddressType EmailType { get; set; }

        public vCardEmailAddress(string address, vCardEmailAddressType emailType)
        {
            Address = address;
            EmailType = emailType;
        }
    }
}
