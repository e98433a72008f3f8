/*
 * Field numbers of chat-server packets by name: _N is field N, as the reply handlers read them.
 */
namespace PelveRex
{
    public static class ParamCommon
    {
        public enum FieldNumEnum
        {
            _1 = 1,
            _2 = 2,
            _3 = 3,
            _4 = 4,
            _5 = 5,
            _6 = 6,
            _7 = 7,
            _8 = 8,
            _9 = 9,
            _10 = 10,
            _11 = 11,
            _12 = 12,
            _15 = 15,
            _16 = 16
        }
    }
}
