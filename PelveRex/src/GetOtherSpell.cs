/*
 * The fallback of ChsSpell for characters whose bytes in the system code page match none of its
 * GB ranges (every Chinese character when that code page is not GB, as under Mono). The character
 * is encoded in GB2312 (code page 936), whose first level lists the common characters in pinyin
 * order, and its code is mapped through the same ranges to the uppercase initial. A character
 * outside the first level, or not Chinese, is returned unchanged.
 */
using System;
using System.Text;

namespace PelveRex
{
    public static class GetOtherSpell
    {
        /// <summary>
        /// First GB2312 code of each initial in Letters; the last range ends at 55289.
        /// </summary>
        private static readonly int[] RangeStarts = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062,
            49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481 };
        private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        public static string ToChineseSpell(string CnChar)
        {
            byte[] bytes = Encoding.GetEncoding(936).GetBytes(CnChar);
            if (bytes.Length < 2)
            {
                return CnChar;
            }
            int code = bytes[0] * 256 + bytes[1];
            if (code < RangeStarts[0] || code > 55289)
            {
                return CnChar;
            }
            int i = Array.BinarySearch(RangeStarts, code);
            return Letters[i >= 0 ? i : ~i - 1].ToString();
        }
    }
}
