/*
 * The rules a chat bar's name, about text, remark name and tags must meet before the create and
 * settings windows send them. Each check returns true when the value is good; otherwise it puts
 * the text to show the user in strError and returns false. The name is required; the about text
 * and the remark may be empty; at least one tag is required, since the create reply is read back
 * through the tags the request carried.
 */
namespace PelveRex.ChatBar
{
    public static class ChatBarCheckHelp
    {
        public const int BAR_NAME_MAX = 20;
        public const int BAR_ABOUT_MAX = 100;
        public const int BAR_REMARK_MAX = 20;
        public const int BAR_TAGS_MAX = 5;
        public const int BAR_TAG_MAX = 10;

        public static bool CheckChatBarName(string name, ref string strError)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                strError = "聊吧名称不能为空。";
                return false;
            }
            if (name.Trim().Length > BAR_NAME_MAX)
            {
                strError = "聊吧名称不能超过" + BAR_NAME_MAX + "个字。";
                return false;
            }
            return true;
        }

        public static bool CheckChatBarAbout(string about, ref string strError)
        {
            if (about != null && about.Length > BAR_ABOUT_MAX)
            {
                strError = "聊吧简介不能超过" + BAR_ABOUT_MAX + "个字。";
                return false;
            }
            return true;
        }

        public static bool CheckChatBarRemark(string remark, ref string strError)
        {
            if (remark != null && remark.Trim().Length > BAR_REMARK_MAX)
            {
                strError = "聊吧备注不能超过" + BAR_REMARK_MAX + "个字。";
                return false;
            }
            return true;
        }

        public static bool CheckChatBarTags(string[] tags, ref string strError)
        {
            if (tags == null || tags.Length == 0)
            {
                strError = "请至少填写一个聊吧标签。";
                return false;
            }
            if (tags.Length > BAR_TAGS_MAX)
            {
                strError = "聊吧标签最多" + BAR_TAGS_MAX + "个。";
                return false;
            }
            foreach (string tag in tags)
            {
                if (string.IsNullOrWhiteSpace(tag) || tag.Trim().Length > BAR_TAG_MAX)
                {
                    strError = "每个聊吧标签为1到" + BAR_TAG_MAX + "个字。";
                    return false;
                }
            }
            return true;
        }
    }
}
