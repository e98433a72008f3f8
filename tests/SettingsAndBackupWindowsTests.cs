// Tests of the settings and backup windows: the settings pages keep the INI values in the form
// their readers (ChatForm, Form1) parse; a backup is listed and restored as it was written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LitJson;
using MelsaRia.VallaZaControl.VallaZaCheckBox;
using PelbeRia;
using PelveRex;
using PelveRex.userControl;
using PelveRex.userControl.setting;
using VallaZaVcard;
using Xunit;

namespace Tests
{
    public class SettingsAndBackupWindowsTests
    {
        internal static INIClass NewIni(string content, out string dir)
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

        [Fact]
        public void TheHotkeyPageNeverShownKeepsTheSavedHotkey()
        {
            // the settings window saves every page, also the hotkey page the user never opened
            INIClass ini = NewIni("[HotKeySet]\r\nSendMode=1\r\nCaptureScreen=Control#Alt#A#\r\n", out string dir);
            Assert.True(new HotKeySetControl(ini).SaveChange());
            Assert.Equal("Control#Alt#A#", new INIClass(dir + "\\RealTalk.ini").IniReadValue("HotKeySet", "CaptureScreen"));
            Directory.Delete(dir, true);
        }

        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        private static vCard Card(string name, string phone)
        {
            return new vCard(new StringReader("BEGIN:VCARD\r\nVERSION:2.1\r\nFN:" + name + "\r\nTEL;CELL:" + phone + "\r\nEND:VCARD\r\n"));
        }

        [Fact]
        public void ABackupIsListedByTheRestoreWindowWithItsCountsAndRestoredToThePhone()
        {
            // backs up 2 contacts, 12 SMS and 1 call log as BackupForm does
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string config = Helper.ConfigFilePath;
            Helper.ConfigFilePath = Path.Combine(dir, "AssistantConfig.xml");
            File.Copy(Path.Combine(Application.StartupPath, "AssistantConfig.xml"), Helper.ConfigFilePath);
            Helper.isStopBackup = false;
            Hashtable contacts = new Hashtable { { "1", Card("张三", "13800000001") }, { "2", Card("李四", "13800000002") } };
            ArrayList sms = new ArrayList();
            for (int i = 1; i <= 12; i++) sms.Add(new SMSObject(i, 11, "1380000000" + (i % 3), "张三", 1000 + i, "短信" + i));
            ArrayList calls = new ArrayList { new CallLogObject(1, 4, "13800000002", "李四", 2000, 35) };

            BackupLogic backup = new BackupLogic();
            bool? finished = null;
            ManualResetEvent done = new ManualResetEvent(false);
            backup.BackupIfFinishEvent += ok => { finished = ok; done.Set(); };
            Assert.True(backup.Backup(true, true, true, "phone1.zip", dir + "\\phone1", "2013-01-01", sms, calls, contacts));
            Assert.True(done.WaitOne(30000));
            Assert.True(finished);
            Assert.Contains("phone1.zip", File.ReadAllText(Helper.ConfigFilePath));

            RestoringForm form = new RestoringForm(dir + "\\phone1.zip");
            form.Show();
            Helper.isStopRestore = false;
            List<string> items = ((Control)Field(form, "panel2")).Controls.OfType<VallaZaCheckBox>().Select(c => c.Texts).ToList();
            Assert.Equal(new[] { "联系人(2)", "短信(12)", "通话记录(1)" }, items);

            List<CFusionPacket> frames;
            using (ListeningPhone phone = new ListeningPhone())
            {
                ((BackupLogic)Field(form, "logic")).Restore(true, true, true, (string)Field(form, "vcfFilePath"), phone.Mobile);
                frames = phone.Frames();
            }
            form.Close();
            Helper.ConfigFilePath = config;
            Directory.Delete(dir, true);

            string[] cards = frames.Where(f => f.PacketType == 1003).Select(f => f.GetField(1).GetStringVal()).ToArray();
            Assert.Equal(2, cards.Length);
            Assert.Contains(cards, c => c.Contains("张三") && c.Contains("13800000001"));
            Assert.Contains(cards, c => c.Contains("李四"));

            // SMS go in batches of ten, in the phone's own list format
            JsonData[] smsBatches = frames.Where(f => f.PacketType == 3500).Select(f => JsonMapper.ToObject(f.GetField(1).GetStringVal())["MSGS"]).ToArray();
            Assert.Equal(new[] { 10, 2 }, smsBatches.Select(b => b.Count).ToArray());
            List<string> bodies = smsBatches.SelectMany(b => b.Cast<JsonData>()).Select(m => (string)m["BODY"]).ToList();
            bodies.Sort(StringComparer.Ordinal);
            List<string> expected = Enumerable.Range(1, 12).Select(i => "短信" + i).ToList();
            expected.Sort(StringComparer.Ordinal);
            Assert.Equal(expected, bodies);

            JsonData call = JsonMapper.ToObject(frames.Single(f => f.PacketType == 3502).GetField(1).GetStringVal())["CALLLOGS"][0];
            Assert.Equal("13800000002", (string)call["ADR"]);
            Assert.Equal(35, (int)call["TIME_LENGTH"]);
            Assert.Equal(4, (int)call["TYPE"]);
        }

        [Fact]
        public void SilentModeTurnsThePromptsOffInTheFormForm1Reads()
        {
            INIClass ini = NewIni("[SoundSet]\r\nIsSilent=0\r\nIfsound_Online=1\r\nIfsound_Newmsg=1\r\nIfsound_System=1\r\n", out string dir);
            SoundSetControl page = new SoundSetControl(ini);
            int changes = 0;
            page.EventHandlerControlsValueChanged = (s, e) => changes++;
            CheckBox silent = (CheckBox)Field(page, "cbSilent");
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(silent, new object[] { EventArgs.Empty });
            Assert.Equal(1, changes);
            page.SaveChange();

            // Form1 turns a prompt off only for the exact text "0"
            INIClass read = new INIClass(dir + "\\RealTalk.ini");
            Assert.Equal("1", read.IniReadValue("SoundSet", "IsSilent"));
            foreach (string key in new[] { "Ifsound_Online", "Ifsound_Newmsg", "Ifsound_System" })
                Assert.Equal("0", read.IniReadValue("SoundSet", key));

            // reopened, the page shows silent with the prompts off and locked
            SoundSetControl again = new SoundSetControl(read);
            Form1.SoundSettingInfo info = again.GetValue();
            Assert.True(info.ifSilent);
            Assert.False(info.ifNotice_Online || info.ifNotice_NewMsg || info.ifNotice_SysMsg);
            Assert.False(((CheckBox)Field(again, "cbOnline")).Enabled);
            Directory.Delete(dir, true);
        }
    }
}
