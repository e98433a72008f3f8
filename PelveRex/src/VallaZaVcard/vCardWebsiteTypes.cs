/*
 * The kind of a web address. The contact's own page is called both Personal and HomePage.
 */
namespace VallaZaVcard
{
    public enum vCardWebsiteTypes
    {
        Personal = 0,
        HomePage = Personal
    }
}
