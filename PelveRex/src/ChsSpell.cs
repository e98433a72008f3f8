/*
 * Turns a string into the uppercase pinyin initial of each character. GetChsSpell walks the string
 * one UTF-16 unit at a time and calls GetCharSpellCode. That method encodes the character with the
 * system default code page, builds a number from its first two bytes and maps it through fixed
 * ranges to a letter. Codes outside those ranges are handed to GetOtherSpell.ToChineseSpell.
 * Single-byte characters, such as Latin letters and digits, are only uppercased.
 */
using System;
using System.Text;

namespace PelveRex
{
/// <summary>
/// 汉字转拼音-扩展，弥补原代码只能处理GB2312的不足
/// </summary>
    public class ChsSpell
    {
        /// <summary>
        /// 取得汉字串拼音首字母
        /// </summary>
        /// <param name="CnStr"></param>
        /// <returns></returns>
        public string GetChsSpell(String CnStr)
        {
            // An empty input returns an empty string; a null input throws when Length is read.
            string strTemp = "";
            int iLen = CnStr.Length;
            int i=0;
            for (i = 0; i <= iLen - 1; i++)
                {
                    strTemp += GetCharSpellCode(CnStr.Substring(i, 1));
                }
                return strTemp;
            }
        
        /// <summary>
        /// 得到一个汉字的首字母
        /// </summary>
        /// <param name="CnChar"></param>
        /// <returns></returns>
        private static string GetCharSpellCode(string CnChar)
        {
            long iCnChar;

            // Encoding.Default is the machine's ANSI code page, so the ranges below match only
            // when that code page encodes Chinese characters as two bytes in the GB layout. On
            // other code pages the same character gives a different number.
            byte[] ZW = Encoding.Default.GetBytes(CnChar);

            //如果是字母，则直接返回
            if (ZW.Length == 1)
            {
                return CnChar.ToUpper();
            }
            else
            {
                // get the array of byte from the single char
                int i1 = (short)(ZW[0]);
                int i2 = (short)(ZW[1]);
                // The lead byte is the high part. For example, bytes 0xB0 and 0xA1 give 176 × 256
                // + 161 = 45217, which the first range turns into "A". Any bytes after the second
                // are ignored.
                iCnChar = i1 * 256 + i2;
            }

            #region 二维码限于GB码

            //expresstion
            //table of the constant list
            // 'A'; //45217..45252
            // 'B'; //45253..45760
            // 'C'; //45761..46317
            // 'D'; //46318..46825
            // 'E'; //46826..47009
            // 'F'; //47010..47296
            // 'G'; //47297..47613
            // 'H'; //47614..48118
            // 'J'; //48119..49061
            // 'K'; //49062..49323
            // 'L'; //49324..49895
            // 'M'; //49896..50370
            // 'N'; //50371..50613
            // 'O'; //50614..50621
            // 'P'; //50622..50905
            // 'Q'; //50906..51386
            // 'R'; //51387..51445
            // 'S'; //51446..52217
            // 'T'; //52218..52697
            // no uv: U,V 
            // 'W'; //52698..52979
            // 'X'; //52980..53688
            // 'Y'; //53689..54480
            // 'Z'; //54481..55289
            #endregion
            //table of the range of the latin alpha
            //in order ('A','B',...'Z')
            if (iCnChar >= 45217 && iCnChar <= 45252)
            {
                // The ranges rise in order with no overlap. There is no I, U or V range.
                return "A";
            }
            else if (iCnChar >= 45253 && iCnChar <= 45760)
            {
                return "B";
            }
            else if (iCnChar >= 45761 && iCnChar <= 46317)
            {
                return "C";
            }
            else if (iCnChar >= 46318 && iCnChar <= 46825)
            {
                return "D";
            }
            else if (iCnChar >= 46826 && iCnChar <= 47009)
            {
                return "E";
            }
            else if (iCnChar >= 47010 && iCnChar <= 47296)
            {
                return "F";
            }
            else if (iCnChar >= 47297 && iCnChar <= 47613)
            {
                return "G";
            }
            else if (iCnChar >= 47614 && iCnChar <= 48118) 
            {
                return "H";
            }       
            else if ( iCnChar >= 48119 && iCnChar <= 49061)
            {
                return "J";
            }
            else if (iCnChar >= 49062 && iCnChar <= 49323)
            {
                return "K";
            }
            else if (iCnChar >= 49324 && iCnChar <= 49895)
            {
                return "L";
            }
            else if (iCnChar >= 49896 && iCnChar <= 50370)
            {
                return "M";
            }
            else if (iCnChar >= 50371 && iCnChar <= 50613)
            {
                return "N";
            }
            else if (iCnChar >= 50614 && iCnChar <= 50621)
            {
                return "O";
            }
            else if (iCnChar >= 50622 && iCnChar <= 50905)
            {
                return "P";
            }
            else if (iCnChar >= 50906 && iCnChar <= 51386)
            {
                return "Q";
            }
            else if (iCnChar >= 51387 && iCnChar <= 51445)
            {
                return "R";
            }
            else if (iCnChar >= 51446 && iCnChar <= 52217)
            {
                return "S";
            }
            else if (iCnChar >= 52218 && iCnChar <= 52697)
            {
                return "T";
            }
            else if (iCnChar >= 52698 && iCnChar <= 52979)
            {
                return "W";
            }
            else if (iCnChar >= 52980 && iCnChar <= 53688)
            {
                return "X";
            }
            else if (iCnChar >= 53689 && iCnChar <= 54480)
            {
                return "Y";
            }
            else if (iCnChar >= 54481 && iCnChar <= 55289)
            {
                return "Z";
            }
            else
            {
                //扩展，使用不在GB码里的汉字的简繁体对照表获取

                return PelveRex.GetOtherSpell.ToChineseSpell(CnChar);
                
            }
        }
    }
}
