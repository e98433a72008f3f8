/*
 * Orders contact rows by ContactName using string.CompareTo; objects of any other type fail the
 * cast.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace CSearchLib
{
    public class ResultCompare : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((CSingleContactResult)x).ContactName.CompareTo(((CSingleContactResult)y).ContactName);
        }
    }
}
