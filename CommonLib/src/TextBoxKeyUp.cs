/*
 * Static helpers called from a text box's key handlers; each checks the event args it is given and
 * sets Handled to true to block that key, so the caller must pass its own event args. A user32
 * import reads key state, and two functions split a 32-bit value into 16-bit halves.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CommonLib
{
    public class TextBoxKeyUp
    {
        /// <summary>
        /// In the returned short, the high bit means the key is down and the low bit means it is
        /// toggled on, as for Caps Lock.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetKeyState", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short GetKeyState(int keyCode);

        /// <summary>
        /// 只允许输入数字
        /// </summary>
        /// <param name="eventArgs">键盘事件</param>
        public static void AllowOnlyNum(KeyPressEventArgs eventArgs)
        {
            // 0x2f is '/' and 0x3a is ':', so every char outside '0'..'9' except backspace is
            // blocked; for example 'a' (0x61) is blocked and '7' (0x37) passes.
            if (((eventArgs.KeyChar <= 0x2f) || (eventArgs.KeyChar >= 0x3a)) && (eventArgs.KeyChar != '\b'))
            {
                eventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 只允许输入数字和小数点
        /// </summary>
        /// <param name="eventArgs">键盘事件</param>
        public static void AllowOnlyNumAndPSymbol(KeyPressEventArgs eventArgs)
        {
            if (((eventArgs.KeyChar <= 0x2f) || (eventArgs.KeyChar >= 0x3a)) && ((eventArgs.KeyChar != '\b') && (eventArgs.KeyChar != '.')))
            {
                eventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 不允许使用大写切换
        /// </summary>
        /// <param name="e">键盘事件</param>
        public static void NoAllowCapsLock(KeyEventArgs e)
        {
            // Keys.Capital is the Caps Lock key; every other key passes through unhandled.
            if (e.KeyCode == Keys.Capital)
            {
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// 提取高位
        /// </summary> 
        /// <param name="n">要提取的值</param> 
        /// <returns>高位</returns> 
        public static int HIWORD(int n)
        {
            // The mask drops the sign bits that the arithmetic shift brings in, so n = -1 gives
            // 65535, not -1.
            return (int)(n >> 16) & 0xFFff;
        }

        /// <summary> 
        /// 提取低位 
        /// </summary>
        /// <param name="n">要提取的值</param> 
        /// <returns>低位</returns> 
        public static int LOWORD(int n)
        {
            // The result is always in 0..65535; for example, 0x12345678 gives 0x5678.
            return n & 0xffff;
        }
    }
}
