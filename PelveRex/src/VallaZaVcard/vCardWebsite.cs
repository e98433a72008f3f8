/*
 * One web address of a contact card with its kind.
 */
namespace VallaZaVcard
{
    public class vCardWebsite
    {
        public string Url { get; set; }

        public vCardWebsiteTypes WebsiteType { get; set; }
    }
}
