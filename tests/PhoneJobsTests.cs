// Tests of phone-side jobs as a user runs them: the contact search lists its hits, handing on
// from the restore list to the restoring window leaves the other windows usable, and contacts
// added while no phone is linked wait in the cache.
using System.Collections;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CSearchLib;
using PelveRex;
using VallaZaVcard;
using Xunit;

namespace Tests
{
    public class PhoneJobsTests
    {
        private static object Field(object o, string name)
        {
            for (System.Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    return f.GetValue(o);
                }
            }
            return null;
        }

        [Fact]
        public void ContactSearchListsTheContactsWhoseNumberHoldsTheTypedDigits()
        {
            Hashtable cards = new Hashtable();
            foreach (string[] c in new[] { new[] { "1", "张三", "13800000001" }, new[] { "2", "李四", "13800000002" }, new[] { "3", "赵六", "13912345678" } })
            {
                cards.Add(c[0], new vCard(new StringReader("BEGIN:VCARD\r\nVERSION:2.1\r\nFN:" + c[1] + "\r\nTEL;CELL:" + c[2] + "\r\nEND:VCARD\r\n")));
            }
            using (CContactSearch search = new CContactSearch())
            {
                search.InitParam(cards);
                ((TextBox)Field(search, "txtSearch")).Text = "138000";
                Assert.Equal(2, ((CSearchGroup)Field(search, "cSearchGroup")).GetCount());
            }
        }

        // Two contacts added with no phone linked, each saved as the contact editor does it:
        // stored under a marker id, read back for its row id, then rewritten under "N" + that id.
        [Fact]
        public void EachContactAddedWithNoPhoneWaitsInTheCacheUnderItsOwnId()
        {
            foreach (string name in new[] { "张三", "李四" })
            {
                ContactCacheLogic cache = new ContactCacheLogic("90002");
                ContactCacheObj added = new ContactCacheObj { UniqueId = "&*(", VCardContact = "FN:" + name, IsNewContact = true };
                cache.AddContact(added);
                added.UniqueId = "N" + cache.GetContact_ByUniqueId("&*(").Id;
                added.VCardContact = "UID:" + added.UniqueId + ";FN:" + name;
                Assert.True(cache.ModifyContact_ByUniqueId("&*(", added));
            }
            ArrayList waiting = new ContactCacheLogic("90002").GetAllNewContactFromCache_ArrayList();
            Directory.Delete(Path.Combine(Application.StartupPath, "Users", "90002"), true);

            Assert.Equal(new[] { "UID:N1;FN:张三", "UID:N2;FN:李四" }, waiting.Cast<ContactCacheObj>().Select(c => c.VCardContact).OrderBy(c => c).ToArray());
        }

        [Fact]
        public void HandingOnFromTheRestoreListLeavesTheOtherWindowsUsable()
        {
            using (Form main = new Form())
            {
                main.Show();
                RestoreForm list = new RestoreForm();
                Timer timer = new Timer { Interval = 200 };
                timer.Tick += delegate
                {
                    timer.Stop();
                    typeof(RestoreForm).GetMethod("OpenRestoringForm", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(list, new object[] { Path.Combine(Path.GetTempPath(), "none.zip") });
                };
                timer.Start();
                list.ShowDialog(main);
                RestoringForm next = Form1.restoringForm;
                Assert.True(main.Enabled);
                Assert.True(next.Visible);
                next.Close();
            }
        }
    }
}
