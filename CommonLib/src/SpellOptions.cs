/*
 * Each option owns one bit, so callers combine them with bitwise OR.
 */
using System;

namespace CommonLib
{
    [Flags]
    public enum SpellOptions
    {
        /// <summary>
        /// Values stay powers of two so combinations never overlap.
        /// </summary>
        FirstLetterOnly = 0x1,
        TranslateUnknowWordToInterrogation = 0x2,
        EnableUnicodeLetter = 0x4
    }
}
