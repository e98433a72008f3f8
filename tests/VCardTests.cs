using System;
using System.IO;
using CommonLib;
using PelveRex;
using VallaZaVcard;
using Xunit;

namespace Tests
{
    public class VCardTests
    {
        [Fact]
        public void ReadsTheCardsThePhoneSendsOneAfterAnother()
        {
            string text = "BEGIN:VCARD\r\nVERSION:2.1\r\nUID:12\r\n"
                + "N;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:=E5=BC=A0;=E4=B8=89=E4=B8=B0;;;\r\n"
                + "FN;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:=E5=BC=A0=E4=B8=89=\r\n=E4=B8=B0\r\n"
                + "TEL;CELL:13800138000\r\nTEL;WORK;FAX:01088886666\r\nEMAIL;HOME:zsf@example.com\r\nEND:VCARD\n"
                + "BEGIN:VCARD\r\nVERSION:2.1\r\nUID:13\r\nFN:Li Si\r\nTEL;TYPE=HOME,VOICE:02066668888\r\nEND:VCARD";

            // Cut as Form1.addContactToListPanel cuts: through END:VCARD, then one character on.
            int end = text.IndexOf("END:VCARD");
            vCard first = new vCard(new StringReader(text.Substring(0, end + 9)));
            vCard second = new vCard(new StringReader(text.Substring(end + 10)));

            Assert.Equal("12", first.UniqueId);
            Assert.Equal("张三丰", first.FormattedName);
            Assert.Equal("张", first.FamilyName);
            Assert.Equal("三丰", first.GivenName);
            Assert.Equal(2, first.Phones.Count);
            Assert.Equal("13800138000", first.Phones[0].FullNumber);
            Assert.Equal(vCardPhoneTypes.Cell, first.Phones[0].PhoneType);
            Assert.Equal(vCardPhoneTypes.WorkFax, first.Phones[1].PhoneType);
            Assert.Equal("zsf@example.com", first.EmailAddresses[0].Address);
            Assert.Equal(vCardEmailAddressType.Home, first.EmailAddresses[0].EmailType);

            Assert.Equal("13", second.UniqueId);
            Assert.Equal("Li Si", second.FormattedName);
            Assert.Equal("02066668888", second.Phones[0].FullNumber);
            Assert.Equal(vCardPhoneTypes.Home, second.Phones[0].PhoneType);
            Assert.Empty(second.EmailAddresses);
        }

        [Fact]
        public void ACardWrittenAndReadBackKeepsItsValues()
        {
            vCard card = new vCard { UniqueId = "N7", FormattedName = "王五; 小五", FamilyName = "王", GivenName = "五",
                Organization = "公司", Department = "研发", Role = "经理", BirthDate = new DateTime(1990, 5, 17) };
            card.Nicknames.Add("老五");
            card.Categories.Add("朋友,同学");
            card.Phones.Add(new vCardPhone("13900001111", vCardPhoneTypes.Cellular));
            card.Phones.Add(new vCardPhone("075512345678", vCardPhoneTypes.Home | vCardPhoneTypes.Fax));
            card.EmailAddresses.Add(new vCardEmailAddress("w5@example.com", vCardEmailAddressType.Work));
            card.DeliveryAddresses.Add(new vCardDeliveryAddress { AddressType = vCardDeliveryAddressTypes.Home, Country = "中国", City = "深圳", Street = "深南大道1号" });
            card.Websites.Add(new vCardWebsite { Url = "http://example.com/w5" });

            StringWriter text = new StringWriter();
            new vCardStandardWriter().Write(card, text);
            vCard back = new vCard(new StringReader(text.ToString()));

            Assert.Equal(card.UniqueId, back.UniqueId);
            Assert.Equal(card.FormattedName, back.FormattedName);
            Assert.Equal(card.FamilyName, back.FamilyName);
            Assert.Equal(card.GivenName, back.GivenName);
            Assert.Equal(card.Organization, back.Organization);
            Assert.Equal(card.Department, back.Department);
            Assert.Equal(card.Role, back.Role);
            Assert.Equal(card.BirthDate, back.BirthDate);
            Assert.Equal(card.Nicknames, back.Nicknames);
            Assert.Equal(card.Categories, back.Categories);
            Assert.Equal(new[] { "13900001111", "075512345678" }, back.Phones.ConvertAll(p => p.FullNumber));
            Assert.Equal(vCardPhoneTypes.HomeFax, back.Phones[1].PhoneType);
            Assert.Equal(vCardEmailAddressType.Work, back.EmailAddresses[0].EmailType);
            Assert.Equal("中国深圳深南大道1号", back.DeliveryAddresses[0].Country + back.DeliveryAddresses[0].City + back.DeliveryAddresses[0].Street);
            Assert.Equal(vCardDeliveryAddressTypes.Home, back.DeliveryAddresses[0].AddressType);
            Assert.Equal(card.Websites[0].Url, back.Websites[0].Url);
        }

        [Fact]
        public void GivesTheInitialsTheContactListGroupsAChineseNameBy()
        {
            // ContactPinyinModeControl spells a name one character at a time and groups it by the
            // first letter; ChsSpell orders a group by the family name's initials.
            string spelling = "";
            foreach (char c in "张三丰")
            {
                spelling += Spell.MakeSpellCodeAndChinese(c.ToString(), SpellOptions.EnableUnicodeLetter);
            }
            Assert.Equal("ZSF", spelling);
            Assert.Equal("ZSF", new ChsSpell().GetChsSpell("张三丰"));
            Assert.Equal("XX", new ChsSpell().GetChsSpell("薛迅"));   // GB codes 53665-53688 read with X too
            Assert.Equal("zs", Spell.MakeSpellCode("张三", SpellOptions.EnableUnicodeLetter).ToLower());
            Assert.Equal("L鑫", Spell.MakeSpellCodeAndChinese("李鑫", SpellOptions.EnableUnicodeLetter));
        }
    }
}
