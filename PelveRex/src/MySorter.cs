/*
 * Orders RealComCheckBox objects by their Texts using string.Compare, which is case-sensitive and
 * culture-aware; a pair where either object is not a RealComCheckBox counts as equal.
 */
using MelsaRia.RealComControl.RealComCheckBox;
using System.Collections;

namespace PelveRex
{
    /// <summary>
    /// TreeView排序类
    /// </summary>
    public class MySorter : IComparer
    {
        public int Compare(object x, object y)
        {
            if (x is RealComCheckBox && y is RealComCheckBox)
            {
                RealComCheckBox tx = (RealComCheckBox)x;
                RealComCheckBox ty = (RealComCheckBox)y;
                return string.Compare(tx.Texts, ty.Texts);
            }
            return 0;
        }
    }
}
