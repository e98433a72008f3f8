/*
 * user32 calls that let a borderless window be dragged: release the mouse capture, then send the
 * window a system move command.
 */
using System;
using System.Runtime.InteropServices;

namespace PelveRex
{
    public static class Win32
    {
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
    }
}
