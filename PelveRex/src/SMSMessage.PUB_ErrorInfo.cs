/*
 * The text shown under a message that the server reports as not sent, by the result code it
 * returned; a code of 0 (sent) has none.
 */
namespace PelveRex
{
    public partial class SMSMessage
    {
        public static class PUB_ErrorInfo
        {
            public static string get_PUB_ErrorInfo(int errorCode)
            {
                if (errorCode == 0)
                {
                    return null;
                }
                return "消息发送失败（错误码：" + errorCode + "）。";
            }
        }
    }
}
