/*
 * One contact card. The TextReader constructor reads the first card of a text (BEGIN:VCARD ...
 * END:VCARD, as the phone sends it and as .vcf files hold it); vCardStandardWriter writes it back
 * in the same form. The reader joins folded lines, decodes quoted-printable values in their
 * CHARSET (UTF-8 when none is named), and fills the properties from N, FN, NICKNAME, NAME, UID,
 * TEL, EMAIL, ADR, URL, ORG, ROLE, CATEGORIES, BDAY, TZ, MAILER, PRODID, X-GENDER and X-OFFICE;
 * other lines are skipped. Text properties are empty, never null, when the card lacks them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace VallaZaVcard
{
    public class vCard
    {
        /// <summary>
        /// Phone kinds as TEL parameters, index for index with PhoneTypeFlags. The writer emits a
        /// name for every bit set and the reader ORs the bits of the names it finds.
        /// </summary>
        internal static readonly string[] PhoneTypeNames = { "BBS", "CAR", "CELL", "FAX", "MAIN", "OTHER", "PAGER", "PREF", "WORK", "HOME" };
        internal static readonly vCardPhoneTypes[] PhoneTypeFlags = { vCardPhoneTypes.BBS, vCardPhoneTypes.Car, vCardPhoneTypes.Cellular,
            vCardPhoneTypes.Fax, vCardPhoneTypes.Main, vCardPhoneTypes.Other, vCardPhoneTypes.Pager, vCardPhoneTypes.Pref,
            vCardPhoneTypes.Work, vCardPhoneTypes.Home };

        /// <summary>
        /// E-mail kinds as EMAIL parameters, indexed by the vCardEmailAddressType value.
        /// </summary>
        internal static readonly string[] EmailTypeNames = { "INTERNET", "HOME", "WORK", "OTHER", "PREF" };

        public string UniqueId { get; set; } = "";
        public string FormattedName { get; set; } = "";
        public string FamilyName { get; set; } = "";
        public string GivenName { get; set; } = "";
        public string NamePrefix { get; set; } = "";
        public string NameSuffix { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public List<string> Nicknames { get; } = new List<string>();
        public string Organization { get; set; } = "";
        public string Department { get; set; } = "";
        public string Office { get; set; } = "";
        public string Role { get; set; } = "";
        public DateTime? BirthDate { get; set; }
        public string Gender { get; set; } = "";
        public string TimeZone { get; set; } = "";
        public string Mailer { get; set; } = "";
        public string ProductId { get; set; } = "";
        public List<string> Categories { get; } = new List<string>();
        public vCardPhoneCollection Phones { get; } = new vCardPhoneCollection();
        public List<vCardEmailAddress> EmailAddresses { get; } = new List<vCardEmailAddress>();
        public List<vCardDeliveryAddress> DeliveryAddresses { get; } = new List<vCardDeliveryAddress>();
        public List<vCardWebsite> Websites { get; } = new List<vCardWebsite>();

        public vCard()
        {
        }

        public vCard(TextReader input)
        {
            string line = input.ReadLine();
            while (line != null)
            {
                string next = input.ReadLine();
                int colon = line.IndexOf(':');
                bool qp = colon > 0 && line.Substring(0, colon).ToUpperInvariant().Contains("QUOTED-PRINTABLE");
                // A quoted-printable value ending in '=' goes on in the next line; any line that
                // starts with a space or tab continues the one before it.
                if (next != null && ((qp && line.EndsWith("=")) || (next.Length > 0 && (next[0] == ' ' || next[0] == '\t'))))
                {
                    line = qp && line.EndsWith("=") ? line.Substring(0, line.Length - 1) + next.TrimStart() : line + next.Substring(1);
                    continue;
                }
                if (colon > 0)
                {
                    if (line.Trim().Equals("END:VCARD", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                    ReadProperty(line.Substring(0, colon).Split(';'), line.Substring(colon + 1));
                }
                line = next;
            }
        }

        /// <summary>
        /// The card's text is its formatted name (FN), as the merge keys duplicates on it.
        /// </summary>
        public override string ToString()
        {
            return FormattedName;
        }

        private void ReadProperty(string[] head, string value)
        {
            // "item1.TEL" names TEL in group item1; the group is dropped.
            string name = head[0].Trim().ToUpperInvariant();
            name = name.Substring(name.LastIndexOf('.') + 1);
            List<string> types = new List<string>();
            bool qp = false;
            string charset = "UTF-8";
            for (int i = 1; i < head.Length; i++)
            {
                int eq = head[i].IndexOf('=');
                string key = eq < 0 ? "TYPE" : head[i].Substring(0, eq).Trim().ToUpperInvariant();
                string val = head[i].Substring(eq + 1).Trim();
                if (key == "CHARSET")
                {
                    charset = val;
                }
                else if (key == "ENCODING" || key == "TYPE")
                {
                    foreach (string t in val.Split(','))
                    {
                        string type = t.Trim('"').ToUpperInvariant();
                        if (type == "QUOTED-PRINTABLE") qp = true;
                        types.Add(type.StartsWith("X-") ? type.Substring(2) : type);
                    }
                }
            }
            if (qp)
            {
                value = DecodeQuotedPrintable(value, charset);
            }

            string[] parts;
            switch (name)
            {
                case "UID": UniqueId = Unescape(value); break;
                case "FN": FormattedName = Unescape(value); break;
                case "NAME": DisplayName = Unescape(value); break;
                case "ROLE": Role = Unescape(value); break;
                case "TZ": TimeZone = Unescape(value); break;
                case "MAILER": Mailer = Unescape(value); break;
                case "PRODID": ProductId = Unescape(value); break;
                case "X-GENDER": Gender = Unescape(value); break;
                case "X-OFFICE": Office = Unescape(value); break;
                case "NICKNAME": Nicknames.AddRange(Split(value, ',')); break;
                case "CATEGORIES": Categories.AddRange(Split(value, ',')); break;
                case "N":
                    parts = Split(value, ';');
                    FamilyName = Part(parts, 0);
                    GivenName = Part(parts, 1);
                    NamePrefix = Part(parts, 3);
                    NameSuffix = Part(parts, 4);
                    break;
                case "ORG":
                    parts = Split(value, ';');
                    Organization = Part(parts, 0);
                    Department = Part(parts, 1);
                    break;
                case "BDAY":
                    string date = value.Trim().Replace("-", "");
                    DateTime birthDate;
                    if (date.Length >= 8 && DateTime.TryParseExact(date.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthDate))
                    {
                        BirthDate = birthDate;
                    }
                    break;
                case "TEL":
                    vCardPhoneTypes phoneType = vCardPhoneTypes.Default;
                    for (int i = 0; i < PhoneTypeNames.Length; i++)
                    {
                        if (types.Contains(PhoneTypeNames[i])) phoneType |= PhoneTypeFlags[i];
                    }
                    Phones.Add(new vCardPhone(Unescape(value).Trim(), phoneType));
                    break;
                case "EMAIL":
                    // The first kind named among HOME, WORK, OTHER and PREF wins; none gives Default.
                    int emailType = Array.FindIndex(EmailTypeNames, 1, n => types.Contains(n));
                    EmailAddresses.Add(new vCardEmailAddress(Unescape(value).Trim(), (vCardEmailAddressType)Math.Max(emailType, 0)));
                    break;
                case "ADR":
                    parts = Split(value, ';');
                    vCardDeliveryAddress address = new vCardDeliveryAddress();
                    address.AddressType = (types.Contains("HOME") ? vCardDeliveryAddressTypes.Home : 0)
                        | (types.Contains("WORK") ? vCardDeliveryAddressTypes.Work : 0);
                    address.Street = Part(parts, 2);
                    address.City = Part(parts, 3);
                    address.Country = Part(parts, 6);
                    DeliveryAddresses.Add(address);
                    break;
                case "URL":
                    vCardWebsite website = new vCardWebsite();
                    website.Url = Unescape(value).Trim();
                    Websites.Add(website);
                    break;
            }
        }

        /// <summary>
        /// "=E5=BC=A0" in UTF-8 gives "张": each =XX is one byte, other characters stand for
        /// themselves, and the bytes are read in the named charset.
        /// </summary>
        private static string DecodeQuotedPrintable(string value, string charset)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < value.Length; i++)
            {
                int code;
                if (value[i] == '=' && i + 2 < value.Length && int.TryParse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                {
                    bytes.Add((byte)code);
                    i += 2;
                }
                else
                {
                    bytes.AddRange(Encoding.UTF8.GetBytes(value[i].ToString()));
                }
            }
            return Encoding.GetEncoding(charset).GetString(bytes.ToArray());
        }

        /// <summary>
        /// Cuts a value at each separator that no backslash escapes and unescapes the parts.
        /// </summary>
        private static string[] Split(string value, char separator)
        {
            List<string> parts = new List<string>();
            StringBuilder part = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    part.Append(value, i++, 2);
                }
                else if (value[i] == separator)
                {
                    parts.Add(Unescape(part.ToString()));
                    part.Length = 0;
                }
                else
                {
                    part.Append(value[i]);
                }
            }
            parts.Add(Unescape(part.ToString()));
            return parts.ToArray();
        }

        private static string Part(string[] parts, int index)
        {
            return index < parts.Length ? parts[index] : "";
        }

        /// <summary>
        /// "\n" becomes a line break and a backslash before any other character keeps only that
        /// character, so "\;" is ";" and "\\" is "\".
        /// </summary>
        private static string Unescape(string value)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                    text.Append(value[i] == 'n' || value[i] == 'N' ? "\r\n" : value[i].ToString());
                }
                else
                {
                    text.Append(value[i]);
                }
            }
            return text.ToString();
        }
    }
}
