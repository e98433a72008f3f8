/*
 * Writes a card as vCard 2.1 text with CRLF line ends, in the form the vCard TextReader
 * constructor reads back: N, FN, NICKNAME, NAME, UID, ORG, ROLE, X-OFFICE, BDAY (yyyyMMdd),
 * X-GENDER, TZ, MAILER, PRODID, CATEGORIES, then one TEL, EMAIL, ADR and URL line each. Empty
 * properties are left out. Values with characters outside ASCII are marked CHARSET=UTF-8 and
 * written as they are; a backslash, ';', a line break (and ',' in lists) are escaped.
 */
using System.Collections.Generic;
using System.IO;

namespace VallaZaVcard
{
    public class vCardStandardWriter : vCardWriter
    {
        public override void Write(vCard card, TextWriter output)
        {
            output.Write("BEGIN:VCARD\r\nVERSION:2.1\r\n");
            WriteProperty(output, "N", "", Escape(card.FamilyName) + ";" + Escape(card.GivenName) + ";;" + Escape(card.NamePrefix) + ";" + Escape(card.NameSuffix));
            WriteProperty(output, "FN", "", Escape(card.FormattedName));
            WriteProperty(output, "NICKNAME", "", EscapeList(card.Nicknames));
            WriteProperty(output, "NAME", "", Escape(card.DisplayName));
            WriteProperty(output, "UID", "", Escape(card.UniqueId));
            WriteProperty(output, "ORG", "", Escape(card.Organization) + ";" + Escape(card.Department));
            WriteProperty(output, "ROLE", "", Escape(card.Role));
            WriteProperty(output, "X-OFFICE", "", Escape(card.Office));
            WriteProperty(output, "BDAY", "", card.BirthDate.HasValue ? card.BirthDate.Value.ToString("yyyyMMdd") : "");
            WriteProperty(output, "X-GENDER", "", Escape(card.Gender));
            WriteProperty(output, "TZ", "", Escape(card.TimeZone));
            WriteProperty(output, "MAILER", "", Escape(card.Mailer));
            WriteProperty(output, "PRODID", "", Escape(card.ProductId));
            WriteProperty(output, "CATEGORIES", "", EscapeList(card.Categories));
            foreach (vCardPhone phone in card.Phones)
            {
                string types = "";
                for (int i = 0; i < vCard.PhoneTypeNames.Length; i++)
                {
                    if ((phone.PhoneType & vCard.PhoneTypeFlags[i]) != 0) types += ";" + vCard.PhoneTypeNames[i];
                }
                WriteProperty(output, "TEL", types, Escape(phone.FullNumber));
            }
            foreach (vCardEmailAddress email in card.EmailAddresses)
            {
                WriteProperty(output, "EMAIL", ";" + vCard.EmailTypeNames[(int)email.EmailType], Escape(email.Address));
            }
            foreach (vCardDeliveryAddress address in card.DeliveryAddresses)
            {
                string types = ((address.AddressType & vCardDeliveryAddressTypes.Home) != 0 ? ";HOME" : "")
                    + ((address.AddressType & vCardDeliveryAddressTypes.Work) != 0 ? ";WORK" : "");
                WriteProperty(output, "ADR", types, ";;" + Escape(address.Street) + ";" + Escape(address.City) + ";;;" + Escape(address.Country));
            }
            foreach (vCardWebsite website in card.Websites)
            {
                WriteProperty(output, "URL", "", Escape(website.Url));
            }
            output.Write("END:VCARD\r\n");
        }

        private static void WriteProperty(TextWriter output, string name, string parameters, string value)
        {
            if (value.Replace(";", "").Length == 0)
            {
                return;
            }
            foreach (char c in value)
            {
                if (c > 127)
                {
                    parameters += ";CHARSET=UTF-8";
                    break;
                }
            }
            output.Write(name + parameters + ":" + value + "\r\n");
        }

        private static string Escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        private static string EscapeList(List<string> values)
        {
            return string.Join(",", values.ConvertAll(v => Escape(v).Replace(",", "\\,")));
        }
    }
}
