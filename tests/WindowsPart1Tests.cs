// Tests of the windows of part 1 (issue 10) that are in the build: the settings pages keep the
// INI values in the form their readers (ChatForm, Form1) parse.
using System.IO;
using PelveRex;
using PelveRex.userControl.setting;
using Xunit;

namespace Tests
{
    public class WindowsPart1Tests
    {
        private static INIClass NewIni(string content, out string dir)
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "RealTalk.ini"), content);
            return new INIClass(dir + "\\RealTalk.ini");
        }

        [Fact]
        public void NoticeSettingWritesWhatChatFormParses()
        {
            // A missing key means "ask before sending as SMS"; ChatForm int.Parses the saved value.
            INIClass ini = NewIni("[NoticeSet]\r\n", out string dir);
            new NoticSetControl(ini).SaveChange();
            Assert.Equal(1, int.Parse(new INIClass(dir + "\\RealTalk.ini").IniReadValue("NoticeSet", "SendSMS_Notice")));

            ini.IniWriteValue("NoticeSet", "SendSMS_Notice", "0");
            new NoticSetControl(ini).SaveChange();
            Assert.Equal(0, int.Parse(new INIClass(dir + "\\RealTalk.ini").IniReadValue("NoticeSet", "SendSMS_Notice")));
            Directory.Delete(dir, true);
        }
    }
}
