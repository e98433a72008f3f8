/*
 * Window helper values: the ShowWindow commands passed to Common_s.ShowWindow_InStyle.
 */
namespace PelveRex.userControl
{
    public static class RealComHelper
    {
        public static class ShowWindowInStyle
        {
            public const int SW_RESTORE = 9;
        }
    }
}
