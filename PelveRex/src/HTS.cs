/*
 * Hit-test results a window returns for WM_NCHITTEST.
 */
namespace PelveRex
{
    public static class HTS
    {
        public const int HTCAPTION = 2;
    }
}
