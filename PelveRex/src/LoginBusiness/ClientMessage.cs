/*
 * Holds Win32 message and hit-test constants and the window-style calls; SetFormSystemMenu
 * rewrites a form's style through SetWindowLong.
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace LoginBusiness
{
    public class ClientMessage
    {
        public const int WM_NCHITTEST = 132;
        public const int HTCLIENT = 1;
        public const int HTCAPTION = 2;

        /// <summary>
        /// 窗体属性
        /// </summary>
        private const int WS_SYSMENU = 0x80000;

        /// <summary>
        /// 窗体属性
        /// </summary>
        private const int WS_MINIMIZEBOX = 0x20000;

        private const int GWL_STYLE = (-16);

        public const int WM_CHAR = 258;
        public const int CAPS_LOCK = 20;


        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = false)]
        public static extern int GetWindowLong(HandleRef hWnd, int nIndex);


        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SetWindowLong(HandleRef hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// 修改窗体属性
        /// </summary>
        /// <param name="noBorderForm"></param>
        public static void SetFormSystemMenu(Form noBorderForm)
        {
            // Reading Handle creates the window if it does not exist yet; the style is then
            // replaced outright rather than combined with the old value, so only the system menu
            // and minimize box bits remain, together 0xA0000.
            HandleRef hwndRef = new HandleRef(noBorderForm, noBorderForm.Handle);
            SetWindowLong(hwndRef, GWL_STYLE, WS_SYSMENU + WS_MINIMIZEBOX);
        }

    }
}
