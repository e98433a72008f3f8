using System.Collections;
using System.IO;
using System.Windows.Forms;
using PelveRex;
using Xunit;

namespace Tests
{
    public class RecentContactsTests
    {
        [Fact]
        public void RecentContactsAreKeptNewestFirstAndSurviveReopening()
        {
            string file = Path.GetTempFileName();
            RecentlyDBOperate store = new RecentlyDBOperate(file, "90001");
            store.updateRecentlyContactSercive("13800000001");
            store.updateRecentlyContactSercive("13800000002");
            store.updateRecentlyContactSercive("13800000003");
            store.updateRecentlyContactSercive("13800000001");
            ArrayList afterChat = store.QueryRecentlyListService();
            bool deleted = store.deleteRecentlyContactSercive("13800000003");

            ArrayList reopened = new RecentlyDBOperate(file, "90001").QueryRecentlyListService();
            File.Delete(file);
            Directory.Delete(Path.Combine(Application.StartupPath, "Users", "90001"));

            Assert.Equal(new object[] { "13800000001", "13800000003", "13800000002" }, afterChat.ToArray());
            Assert.True(deleted);
            Assert.Equal(new object[] { "13800000001", "13800000002" }, reopened.ToArray());
        }
    }
}
