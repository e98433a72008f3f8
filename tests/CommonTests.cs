using System.Collections.Generic;
using PelbeRia;
using PelveRex;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void PacketWithEveryFieldKindOfTheSendersReadsBackFieldByField()
        {
            // the kinds sendPacketWebchartMsg and sendPacketLoginInit put in: byte, int, byte[], long, string, short
            CFusionPacket sent = new CFusionPacket(500);
            sent.SetField(new CFusionField(1, (byte)7));
            sent.SetField(new CFusionField(2, -123456));
            sent.SetField(new CFusionField(3, new byte[] { 1, 2, 3, 250 }, 4));
            sent.SetField(new CFusionField(4, 1234567890123L));
            sent.SetField(new CFusionField(5, "13800138000 你好"));
            sent.SetField(new CFusionField(6, (short)-2));
            byte[] buf = sent.WriteToBuffer(1024);

            CFusionPacket read = new CFusionPacket();
            Assert.True(read.ReadFromBuffer(buf));
            Assert.Equal(500, read.PacketType);
            Assert.Equal(sent.TranId, read.TranId);
            Assert.Equal(7, read.GetField(1).GetByteVal());
            Assert.Equal(-123456, read.GetField(2).GetIntVal());
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, read.GetField(3).GetByteArray());
            Assert.Equal(1234567890123L, read.GetField(4).GetLongLongVal());
            Assert.Equal("13800138000 你好", read.GetField(5).GetStringVal());
            Assert.Equal(-2, read.GetField(6).GetShortVal());
            Assert.Null(read.GetField(7));

            // the dispatcher request on the wire: 02, type 30, tranId, body length 7; field 1, length 1, data 3
            CFusionPacket request = new CFusionPacket(30);
            request.SetField(new CFusionField(1, (byte)3));
            byte[] wire = request.WriteToBuffer(1024);
            Assert.Equal(new byte[] { 2, 0, 30, (byte)(request.TranId >> 8), (byte)request.TranId, 0, 0, 0, 7, 0, 1, 0, 0, 0, 1, 3 }, wire);
        }

        [Fact]
        public void PhoneNumberChecksTellMobileFromDialableNumbers()
        {
            Assert.True(Common_s.CheckIsPhoneNum("13800138000"));
            Assert.True(Common_s.CheckIsPhoneNum("+86 138-0013-8000"));
            Assert.False(Common_s.CheckIsPhoneNum("10086"));
            Assert.False(Common_s.CheckIsPhoneNum("23800138000"));
            Assert.True(Common_s.CheckIsTelephoneNum("10086"));
            Assert.False(Common_s.CheckIsTelephoneNum("12a45"));
            Assert.Equal("13800138000", Common_s.parsePhoneNumFromString("13800138000(北京)"));
            Assert.Equal(string.Empty, Common_s.parsePhoneNumFromString("张三"));
        }

        [Fact]
        public void NumbersAreExtractedFromTextAndFromTheReceiverBox()
        {
            Assert.Equal(new List<string> { "13800138000", "01062345678" },
                Common_s.getNumbersInStr("回复1确认，call 13800138000 or 010-62345678, again 13800138000"));
            Assert.Equal(new List<string> { "13800138000", "10086" },
                Common_s.getNumbersInStrForSendSMS("张三<13800138000>;移动<10086>;bad<x>;"));
        }

        [Fact]
        public void VCardTextIsPackedWithCrlfLinesAndParsesBackUnchanged()
        {
            string packed = Common_s.PackVCardString("BEGIN:VCARD\nVERSION:2.1\n\nFN:张三\nEND:VCARD");
            Assert.Equal("BEGIN:VCARD\r\nVERSION:2.1\r\nFN:张三\r\nEND:VCARD\r\n", packed);
            Assert.Equal(packed, Common_s.ParseVCardString(packed));
            Assert.Equal(packed, Common_s.ParseVCardString("\uFEFFBEGIN:VCARD\rVERSION:2.1\r\nFN:张三\r\n\r\nEND:VCARD\r\n"));
        }

        [Fact]
        public void ReturnCodesGetTheirText()
        {
            Assert.Equal("密码错误", Common_s.HandleErrorReturnString((int)Common_s.RetunCode.PASSWORD_ERROR));
            Assert.Equal("手机号码已经存在", Common_s.HandleErrorReturnString(2));
            Assert.Equal("未知错误(77)", Common_s.HandleErrorReturnString(77));
        }
    }
}
