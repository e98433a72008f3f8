/*
 * The kinds of a phone number, one bit each, so one number can be of several kinds (Home | Fax).
 * Several names mean the same bit: Cell, Cellular and Mobile; Work, work and Business. Home has
 * the value 4096, which PelbeRia.Common reads as the home number.
 */
using System;

namespace VallaZaVcard
{
    [Flags]
    public enum vCardPhoneTypes
    {
        Default = 0,
        BBS = 0x1,
        Car = 0x2,
        Cellular = 0x4,
        Fax = 0x8,
        Main = 0x10,
        Other = 0x20,
        Pager = 0x40,
        Pref = 0x80,
        Work = 0x100,
        Home = 0x1000,
        Cell = Cellular,
        Mobile = Cellular,
        work = Work,
        Business = Work,
        WorkCellular = Work | Cellular,
        WorkFax = Work | Fax,
        BusinessFax = Work | Fax,
        HomeFax = Home | Fax
    }
}
