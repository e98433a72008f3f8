/*
 * Builds the spelling code of a name, by which the contact list groups and sorts contacts and the
 * search box matches them: each Chinese character becomes its uppercase pinyin initial (through
 * ChsSpell, and GetOtherSpell where the system code page is not GB), ASCII characters are kept in
 * upper case, so "张三丰" gives "ZSF" and "Tom李" gives "TOML". Other characters are kept when they
 * are letters and SpellOptions.EnableUnicodeLetter is set, turned into '?' with
 * TranslateUnknowWordToInterrogation, and dropped otherwise. MakeSpellCodeAndChinese keeps a
 * Chinese character that has no initial; MakeSpellCode treats it as any other character.
 */
using System.Text;
using CommonLib;
using PelveRex;

namespace VallaZaVcard
{
    public static class Spell
    {
        public static string MakeSpellCode(string text, SpellOptions options)
        {
            return MakeCode(text, options, false);
        }

        public static string MakeSpellCodeAndChinese(string text, SpellOptions options)
        {
            return MakeCode(text, options, true);
        }

        private static string MakeCode(string text, SpellOptions options, bool keepChinese)
        {
            ChsSpell chs = new ChsSpell();
            StringBuilder code = new StringBuilder();
            foreach (char c in text)
            {
                bool chinese = c >= 0x4E00 && c <= 0x9FFF;
                string initial = chinese ? chs.GetChsSpell(c.ToString()) : "";
                if (c < 128)
                {
                    code.Append(char.ToUpperInvariant(c));
                }
                else if (initial.Length == 1 && initial[0] >= 'A' && initial[0] <= 'Z')
                {
                    code.Append(initial);
                }
                else if ((chinese && keepChinese) || ((options & SpellOptions.EnableUnicodeLetter) != 0 && char.IsLetter(c)))
                {
                    code.Append(c);
                }
                else if ((options & SpellOptions.TranslateUnknowWordToInterrogation) != 0)
                {
                    code.Append('?');
                }
            }
            return code.ToString();
        }
    }
}
