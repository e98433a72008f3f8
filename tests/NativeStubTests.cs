using System.IO;
using System.Runtime.InteropServices;
using PelveRex;
using Xunit;

namespace Tests
{
    public class NativeStubTests
    {
        // CLoginHelper's declaration (that file is not in the build yet): Encry.dll's login hash.
        [DllImport("Encry.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetLinkEncryCode(string str);

        [Fact]
        public void SettingsWrittenThroughIniClassAreReadBackAndAMissingKeyGivesTheDefault()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "RealTalk.ini"), "; settings\r\n[Server]\r\nDomainName=127.0.0.1\r\n\r\n[CommonSet]\r\nIfAutoLogin=0\r\n");
            INIClass ini = new INIClass(dir + "\\RealTalk.ini");   // the code joins paths with '\'

            Assert.Equal("", ini.IniReadValue("CommonSet", "AutoStart"));
            ini.IniWriteValue("CommonSet", "IfAutoLogin", "1");
            ini.IniWriteValue("CommonSet", "NickName", "小明");
            ini.IniWriteValue("Login", "LastAccount", "13800000001");

            INIClass again = new INIClass(dir + "\\RealTalk.ini");
            Assert.Equal("1", again.IniReadValue("commonset", "IfAutoLogin"));
            Assert.Equal("小明", again.IniReadValue("CommonSet", "NickName"));
            Assert.Equal("13800000001", again.IniReadValue("Login", "LastAccount"));
            Assert.Equal("127.0.0.1", again.IniReadValue("Server", "DomainName"));
            Assert.Equal("", again.IniReadValue("CommonSet", "AutoStart"));
            Assert.StartsWith("; settings\r\n[Server]\r\nDomainName=127.0.0.1\r\n", File.ReadAllText(Path.Combine(dir, "RealTalk.ini")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TheLoginHashOfChallengeAndPasswordIsStableAndDependsOnThePassword()
        {
            // Form1 hashes the server's challenge followed by the stored password.
            int code = GetLinkEncryCode("8f3a21" + "secret");
            Assert.Equal(code, GetLinkEncryCode("8f3a21" + "secret"));
            Assert.NotEqual(code, GetLinkEncryCode("8f3a21" + "secreT"));
            Assert.NotEqual(code, GetLinkEncryCode("8f3a22" + "secret"));
        }
    }
}
