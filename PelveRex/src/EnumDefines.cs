/*
 * Shared enumerations: the user's online states as the main window's onlineState holds them.
 */
namespace PelveRex
{
    public static class EnumDefines
    {
        public enum OnlineState
        {
            Online = 1,
            Hide = 2,
            Disturb = 3,
            Offline = 99
        }
    }
}
