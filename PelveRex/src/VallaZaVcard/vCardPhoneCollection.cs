/*
 * The phone numbers of a contact card, in the order they were read or added.
 */
using System.Collections.Generic;

namespace VallaZaVcard
{
    public class vCardPhoneCollection : List<vCardPhone>
    {
    }
}
