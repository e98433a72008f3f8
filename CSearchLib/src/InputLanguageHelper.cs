/*
 * Declares imm32.dll calls that get and release a window's input-method context, test whether it
 * is open and read the key it processed; VK_PROCESSKEY, 229, is the key code Windows reports for
 * keystrokes handled by the IME.
 */
using System;
using System.Runtime.InteropServices;

namespace CSearchLib
{
    class InputLanguageHelper
    {
        public const uint VK_PROCESSKEY = 229;

        [DllImport("imm32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ImmGetContext(IntPtr hWnd);
        [DllImport("imm32.dll", CharSet = CharSet.Auto)]
        public static extern bool ImmGetOpenStatus(IntPtr hIMC);
        [DllImport("imm32.dll", CharSet = CharSet.Auto)]
        public static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);
        [DllImport("imm32.dll", CharSet = CharSet.Auto)]
        public static extern uint ImmGetVirtualKey(IntPtr hWnd);
    }
}
