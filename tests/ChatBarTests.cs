using PelveRex.ChatBar;
using Xunit;

namespace Tests
{
    // Chat bars: the rules the create and settings windows check before sending.
    public class ChatBarTests
    {
        [Fact]
        public void BarNameIsRequiredAndShort()
        {
            string err = "";
            Assert.True(ChatBarCheckHelp.CheckChatBarName("周末登山", ref err));
            Assert.False(ChatBarCheckHelp.CheckChatBarName("  ", ref err));
            Assert.NotEqual("", err);
        }

        [Fact]
        public void BarAboutMayBeEmptyButNotLong()
        {
            string err = "";
            Assert.True(ChatBarCheckHelp.CheckChatBarAbout("", ref err));
            Assert.False(ChatBarCheckHelp.CheckChatBarAbout(new string('a', 101), ref err));
            Assert.NotEqual("", err);
        }

        [Fact]
        public void BarRemarkMayBeEmptyButNotLong()
        {
            string err = "";
            Assert.True(ChatBarCheckHelp.CheckChatBarRemark("", ref err));
            Assert.False(ChatBarCheckHelp.CheckChatBarRemark(new string('a', 21), ref err));
            Assert.NotEqual("", err);
        }

        [Fact]
        public void BarNeedsOneToFiveTags()
        {
            string err = "";
            Assert.True(ChatBarCheckHelp.CheckChatBarTags(new[] { "足球", "80后" }, ref err));
            Assert.False(ChatBarCheckHelp.CheckChatBarTags(new string[0], ref err));
            Assert.NotEqual("", err);
        }
    }
}
