/*
 * One postal address of a contact card: street, city and country, and whether it is home or work.
 */
namespace VallaZaVcard
{
    public class vCardDeliveryAddress
    {
        public vCardDeliveryAddressTypes AddressType { get; set; }

        public string Street { get; set; } = "";

        public string City { get; set; } = "";

        public string Country { get; set; } = "";
    }
}
