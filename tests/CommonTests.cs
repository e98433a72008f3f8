// The checks, number extraction, vCard packing and reply texts of Common_s, through the windows
// that use them: the invite list, the SMS receiver box, the contact editor's send and the
// registration reply.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LoginBusiness;
using MelsaRia.VallaZaControl.VallaZaCheckBox;
using PelbeRia;
using PelveRex;
using VallaZaVcard;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void PacketFieldsOfEveryKindReadBackAndGoOnTheWireAsTheServerReadsThem()
        {
            // the phone's storage sizes come as longs; the link and chat tests cover the other kinds
            CFusionPacket sent = new CFusionPacket(500);
            sent.SetField(new CFusionField(4, 1234567890123L));
            sent.SetField(new CFusionField(6, (short)-2));
            CFusionPacket read = new CFusionPacket();
            Assert.True(read.ReadFromBuffer(sent.WriteToBuffer(1024)));
            Assert.Equal(1234567890123L, read.GetField(4).GetLongLongVal());
            Assert.Equal(-2, read.GetField(6).GetShortVal());
            Assert.Null(read.GetField(7));

            // the dispatcher request on the wire: 02, type 30, tranId, body length 7; field 1, length 1, data 3
            CFusionPacket request = new CFusionPacket(30);
            request.SetField(new CFusionField(1, (byte)3));
            byte[] wire = request.WriteToBuffer(1024);
            Assert.Equal(new byte[] { 2, 0, 30, (byte)(request.TranId >> 8), (byte)request.TranId, 0, 0, 0, 7, 0, 1, 0, 0, 0, 1, 3 }, wire);
        }

        private static vCard Card(string id, string name, params string[] phones)
        {
            return new vCard(new StringReader("BEGIN:VCARD\r\nVERSION:2.1\r\nUID:" + id + "\r\nFN:" + name + "\r\n"
                + string.Concat(phones.Select(p => "TEL;CELL:" + p + "\r\n")) + "END:VCARD\r\n"));
        }

        [Fact]
        public void TheInviteListOffersOnlyMobileNumbersNotYetRegistered()
        {
            Hashtable cards = new Hashtable
            {
                { "1", Card("1", "张三", "13800138000", "+86 138-0013-8002", "10086", "23800138000") },
                { "2", Card("2", "李四", "13800138001") },
            };
            Hashtable states = new Hashtable { { "13800138001", new ContactChatObj { onlineState = ContactChatObj.OnlineState.online } } };
            InviteForm form = new InviteForm(null, cards, states);
            Control panel = (Control)typeof(InviteForm).GetField("selectPanel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            // after the select-all box
            Assert.Equal(new[] { "13800138000", "+86 138-0013-8002" }, panel.Controls.OfType<VallaZaCheckBox>().Skip(1).Select(c => c.Name).ToArray());
            form.Dispose();
        }

        [Fact]
        public void TheSmsReceiverBoxGivesTheNumbersOfItsEntries()
        {
            // as the contact picker reads it back: one entry from the window's receiver, more typed after
            SendSMSForm form = new SendSMSForm(new Hashtable(), "13800138000", 1, "张三", null);
            RichTextBox box = (RichTextBox)typeof(SendSMSForm).GetField("textBoxSMSReceiver", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            box.AppendText("移动<10086>;bad<x>;");
            Assert.Equal(new object[] { "13800138000", "10086" }, form.SetSelectedUserList().ToArray());
            form.Dispose();
        }

        [Fact]
        public void TheSmsWindowSetsUpItsSendButtonWhenTheIniHasNoSendMode()
        {
            INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string old = ini.IniReadValue("HotKeySet", "SendMode");
            ini.IniWriteValue("HotKeySet", "SendMode", "");
            try
            {
                SendSMSForm form = new SendSMSForm(new Hashtable(), "13800138000", 1, "张三", null);
                form.Show();
                Assert.NotNull(typeof(SendSMSForm).GetField("_sendBtnOptionConMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                form.Dispose();
            }
            finally
            {
                ini.IniWriteValue("HotKeySet", "SendMode", old);
            }
        }

        [Fact]
        public void AnEditedContactGoesToThePhoneAsOneCardOfCrlfLines()
        {
            using (ListeningPhone phone = new ListeningPhone())
            {
                // saved as the message and call panels open it to add a number to a contact (forced modify);
                // the editor has no company, address or web rows, so the card's own ones go out again
                vCard edited = new vCard(new StringReader("BEGIN:VCARD\r\nVERSION:2.1\r\nUID:7\r\nFN:张三\r\nTEL;CELL:13800138000\r\n"
                    + "ORG:瑞聊;研发部\r\nADR;HOME:;;天河路1号;广州;;;中国\r\nURL:http://www.example.com\r\nEND:VCARD\r\n"));
                ModifyConForm_PermitRepeat form = new ModifyConForm_PermitRepeat(phone.Mobile, edited, 1, null, null, true, true);
                form.Show();
                typeof(ModifyConForm_PermitRepeat).GetMethod("btnConfirm_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
                string card = phone.Frames().Single().GetField(1).GetStringVal();
                form.Dispose();
                Assert.StartsWith("BEGIN:VCARD\r\n", card);
                Assert.EndsWith("END:VCARD\r\n", card);
                Assert.DoesNotContain("\r\n\r\n", card);
                Assert.DoesNotContain("\n", card.Replace("\r\n", ""));
                Assert.Contains("UID:7\r\n", card);
                Assert.Contains("13800138000", card);
                Assert.Contains("瑞聊;研发部", card);
                Assert.Contains("天河路1号", card);
                Assert.Contains("www.example.com", card);
            }
        }

        [Fact]
        public void ARefusedRegistrationTellsTheUserWhyAndTheFormToAskAgain()
        {
            SkinFormsTests.OnUiThread(() =>
            {
                // the registration (100) answered with failure 2
                CFusionPacket request = new CFusionPacket(100);
                Hashtable sent = new Hashtable { { request.TranId, request } };
                CFusionPacket reply = new CFusionPacket(0) { TranId = request.TranId };
                reply.SetField(new CFusionField(1, 2));
                CLoginHelper helper = new CLoginHelper(null);
                bool? registered = null;
                helper.SetRegForm_AfterGetReaultDe += ok => registered = ok;
                string text = null;
                SkinFormsTests.WhenShown<VallaZaConfirmForm>(f =>
                {
                    text = string.Concat(f.Controls.Cast<Control>().Select(c => c.Text));
                    ((Button)f.Controls.Find("btnOK", false).Single()).PerformClick();
                });
                helper.OperatePacket(null, reply, sent, false);
                Assert.Contains("手机号码已经存在。请重新获取验证码。", text);
                Assert.False(registered);
            });
        }
    }
}
