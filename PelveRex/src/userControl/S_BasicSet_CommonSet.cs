/*
 * The general settings page's values as the INI [CommonSet] section keeps them: start on boot,
 * auto login and its status (1 online, 2 invisible), exit or minimise on close, hide at the screen
 * edge, always on top.
 */
namespace PelveRex.userControl
{
    public struct S_BasicSet_CommonSet
    {
        public bool ifStartOnboot;
        public bool ifAutoLogin;
        public int loginState;
        public bool onCloseAct;
        public bool isCloseMinimized;
        public bool ifAutoHide;
        public bool ifOntop;
    }
}
