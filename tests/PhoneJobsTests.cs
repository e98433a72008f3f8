// Tests of phone-side jobs as a user runs them: the contact search lists its hits, and handing on
// from the restore list to the restoring window leaves the other windows usable.
using System.Collections;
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
