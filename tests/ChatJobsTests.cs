using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PelveRex;
using Xunit;

namespace Tests
{
    // Chat-window jobs through the client's own code.
    public class ChatJobsTests
    {
        // A file in a received message is written where the open/save question looks for it,
        // Users\<id>\ReceivedFile\<name> (the name without any path the sender gave).
        [Fact]
        public void ReceivedFileLandsWhereOpenAndSaveLookForIt()
        {
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "image", "faces"));
            byte[] data = Encoding.UTF8.GetBytes("发票内容");
            byte[] name = Encoding.UTF8.GetBytes(@"C:\docs\报告.txt");
            byte[] body = BitConverter.GetBytes(1).Concat(BitConverter.GetBytes(3)).Concat(BitConverter.GetBytes(data.Length))
                .Concat(data).Concat(BitConverter.GetBytes(name.Length)).Concat(name).ToArray();

            Hashtable got = new ChatBytesConvert(90045).getHtfromBytes(body, false);

            string dir = Path.Combine(Application.StartupPath, "Users", "90045", "ReceivedFile");
            Assert.Equal("报告.txt", ((S_inputMsg)got[0]).filename);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "报告.txt")));
            Directory.Delete(Path.Combine(Application.StartupPath, "Users", "90045"), true);
        }

        // The chat history keeps a received message whose sender has no name, as a chat-bar member
        // without a nickname sends it, and finds it again by its id when it is deleted.
        [Fact]
        public void AMessageFromASenderWithNoNameIsListedAndFoundByItsId()
        {
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "image", "faces"));
            string file = Path.GetTempFileName();
            DBOperate db = new DBOperate(file, "90046", new ChatBytesConvert(90046));
            db.SaveChatRecord(90045, new ChatRecordStruct { MsgType = 0, Content = "你好", SenderName = null, Isreceived = 1,
                SenderPhonenumber = "13800000002", ReceiverPhonenumber = "13800000001", SendTime = 1 });

            ArrayList history = db.GetChatRecord(90045, 0, null);
            ArrayList found = history.Count == 1 ? db.QueryDatesById(90045, ((ChatRecordStruct)history[0]).Id) : null;
            bool dropped = db.DropTable(90045);
            File.Delete(file);
            Directory.Delete(Path.Combine(Application.StartupPath, "Users", "90046"), true);

            Assert.Equal("你好", ((ChatRecordStruct)Assert.Single(history)).Content);
            Assert.Single(found);
            Assert.True(dropped);
        }
    }
}
