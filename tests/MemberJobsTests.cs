using System;
using System.Threading;
using System.Windows.Forms;
using PelveRex;
using Xunit;

namespace Tests
{
    // Member jobs run as the user reaches them (DISPLAY must name a running X server).
    public class MemberJobsTests
    {
        // The profile dialog opens with its birthday lists on their first entries, so what
        // Confirm sends is read back: the nickname and mood as edited, the birthday as shown.
        [Fact]
        public void ProfileDialogReadsBackWhatConfirmSends()
        {
            Exception error = null;
            Thread t = new Thread(() =>
            {
                try
                {
                    ModifyMyInfoForm form = new ModifyMyInfoForm(null, null);
                    form.Show();
                    ModifyMyInfoForm.MYINFO m = new ModifyMyInfoForm.MYINFO();
                    m.nickName = "张三";
                    m.mood = "good day";
                    m.sex = 1;
                    form.SetMyInfoData(m);
                    ModifyMyInfoForm.MYINFO read = form.GetMyInfoData();
                    form.Close();
                    Assert.Equal("张三", read.nickName);
                    Assert.Equal("good day", read.mood);
                    Assert.Equal((byte)1, read.sex);
                    Assert.Equal(new DateTime(2011, 1, 1), Common_s.GetDateTimeILong(read.birthday).Date);
                }
                catch (Exception e) { error = e; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(20000), "the dialog was left open");
            if (error != null)
                throw error;
        }
    }
}
