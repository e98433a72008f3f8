using System.Windows.Forms;
using CommonLib;
using Xunit;

namespace Tests
{
    public class TextBoxKeyUpTests
    {
        static bool Blocked(char c, System.Action<KeyPressEventArgs> filter)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(c);
            filter(e);
            return e.Handled;
        }

        [Fact]
        public void AccountBoxTakesDigitsAndBackspaceOnly()
        {
            Assert.False(Blocked('7', TextBoxKeyUp.AllowOnlyNum));
            Assert.False(Blocked('\b', TextBoxKeyUp.AllowOnlyNum));
            Assert.True(Blocked('a', TextBoxKeyUp.AllowOnlyNum));
            Assert.True(Blocked('.', TextBoxKeyUp.AllowOnlyNum));
            Assert.False(Blocked('.', TextBoxKeyUp.AllowOnlyNumAndPSymbol));
            Assert.True(Blocked('/', TextBoxKeyUp.AllowOnlyNumAndPSymbol));
        }
    }
}
