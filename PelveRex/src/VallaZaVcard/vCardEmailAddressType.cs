/*
 * The kind of an e-mail address. An address with no kind is Default, which is also the plain
 * Internet address.
 */
namespace VallaZaVcard
{
    public enum vCardEmailAddressType
    {
        Default = 0,
        Internet = Default,
        Home,
        Work,
        Other,
        Preferred
    }
}
