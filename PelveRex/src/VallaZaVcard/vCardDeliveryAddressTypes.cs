/*
 * Whether a postal address is the home or the work address, one bit each.
 */
using System;

namespace VallaZaVcard
{
    [Flags]
    public enum vCardDeliveryAddressTypes
    {
        Default = 0,
        Home = 0x1,
        Work = 0x2
    }
}
