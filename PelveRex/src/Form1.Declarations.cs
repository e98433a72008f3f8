/*
 * Declares part of the main window class: private nested delegate types, a private modifier-key
 * enum, one static lock object and public static fields. Because the fields are static, each holds
 * one value for the whole process, shared by every Form1 instance and reachable from any thread or
 * class without an instance. The nested delegates and the enum have default private accessibility,
 * so only code inside Form1 can name them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Management;
using ICSharpCode.SharpZipLib.Zip;
using PelbeRia;
using VallaZaVcard;
using MelsaRia;
using PelveRex.userControl;
using PelveRex.ChatBar;
using CommonLib;
using PelveRex;

namespace PelveRex
{
    public partial class Form1 : MelsaRia.VallaZaForm.VallaZaMainBaseForm
    {
        #region 全局变量

        /// <summary>
        /// Public and static, so any class can read or set it and one value holds for the whole
        /// process; it starts false.
        /// </summary>
        public static bool isImPortContacts = false;

        /// <summary>
        /// Carries a success flag together with a string id, so the receiver can tell which entry
        /// the result belongs to.
        /// </summary>
        private delegate void AddConFormHandleDelegate(bool isSucc, string uniqueId);

        

        /// <summary>
        /// Each panel delegate takes the target Panel as its first argument, so one signature
        /// serves any list panel instead of one per panel.
        /// </summary>
        private delegate void callThreadListPanel(Panel listPanel, Control value);

        private delegate void callThreadRemove(Panel listPanel, Control value);
        /// <summary>
        /// Removes by position rather than by control reference; the index must lie within the
        /// panel's current control count.
        /// </summary>
        private delegate void callThreadRemoveAtIndex(Panel listPanel, int index);

        private delegate void callThreadAddToIndex(Panel p, Control value, int index);
        
        private delegate void callThreadAddToFirst(Panel listPanel, Control value);

        private delegate void callChangeControl(LoginPanel value);
        private delegate void callAddControl(Control value);
        private delegate void callRemoveControl(Control value);

        private delegate void callRemoveChatForm(string pnum);
        private delegate void callRemoveChatBarForm(int barID);

        //通过申请的提示信息
        private delegate void PopupTip_BeJoinedDelegate(int barId, string barName, int creatorId, string creatorNickName);
        private delegate void PopupTip_BeCullDelegate(int barId, string barName, int creatorId, string creatorNickName);

        /// <summary>
        /// Optional parameters on a delegate take their defaults only when the delegate is called
        /// directly in C#. Calling it through a method that takes an object array of arguments,
        /// such as Control.Invoke, needs all eight values supplied, or the call fails with a
        /// parameter count error. Here display defaults to true, isStranger to false and barid to
        /// 0.
        /// </summary>
        private delegate void callChatForm(int conid, string fn, string pNumber, SMSMessage sms, Image image, bool display = true, bool isStranger = false, int barid = 0);

        /// <summary>
        /// 不同意单聊添加好友修改备注标识的好友
        /// </summary>
        /// <param name="conid"></param>
        /// <param name="fn"></param>
        /// <param name="pNumber"></param>
        /// <param name="sms"></param>
        /// <param name="display"></param>
        private delegate void callChatForm1(int conid, string fn, string pNumber, SMSMessage sms, bool display = true);

        private delegate void callFlashChatForm(ChatForm cf);

        private delegate void callChatBarForm(int barID, ChatBar.ChatBarInfo chatBarInfo, bool isDisplay = true);
        private delegate void callFlashChatBarForm(ChatBarForm cf);
        

        /// <summary>
        /// A single static object, so a lock on it excludes every thread across all Form1
        /// instances; being private, no code outside this class can take the same lock.
        /// </summary>
        private static object lockObj = new object();

        /// <summary>
        /// The message server endpoint; static, so one value serves the whole process, starting as
        /// an empty string and port 0 until assigned.
        /// </summary>
        public static string _serverIP = "";
        public static int _serverPort = 0;

        /// <summary>
        /// A second endpoint kept apart from the one above, so the registration server may sit on a
        /// different host and port; it also starts empty and at 0.
        /// </summary>
        public static string _regServerIP = "";
        public static int _regServerPort = 0;

        private delegate void DeleteChatBarFormByBarIdDelegate(int barId);

        private delegate void callResetLocalContactPanel();
        private delegate void callReadCacheByThreadToMianForm();
        
        /// <summary>
        /// The list argument defaults to null, so a target must cope with being called without a
        /// list.
        /// </summary>
        private delegate void ReadCacheOver_WithMobileConnDelegate(ArrayList list = null);


        private delegate void callDoCacheLogin(bool isNeedLogin);
        private delegate void callDoLogin();

        #region 附加
        private delegate void StopBlockDelegate(bool isSucc);
        private delegate void StartGoToLockTimerHandle();
        private delegate void ThreadGotoLockHandler();
        private delegate void QueryreturnToLockForm(bool isLogin);
        private delegate void QueryGoToInitControl(bool isShowInitControl, bool isChangeMobileBySelf);
        private delegate void LoginResult(int iRtn, bool isSuccessed);
        private delegate void UnEnabledMainFormDelegate();
        private delegate void ShowStrangerInfoHandlerDelegate(int userid, byte sex, string nickName, string mood);
        private delegate void RegistResultHandleDelegate(int id);
        private delegate void GetBarMemberStatusHandleDelegate(int barId, int userId, byte status, Hashtable ht = null);
        #endregion


        //企业版
        private delegate void AddContact_BarDelegate(Form frm);

        #region 提示
        /// <summary>
        /// 弹出群申请加入成功的提示Delegate
        /// </summary>
        /// <param name="barName"></param>
        /// <param name="barId"></param>
        private delegate void PopupTip_AskForJoinSucc_ToApplicant_Delegate(string barName, int barId);
        #endregion

        private delegate void AskForJoinTipHandle_ForMasterDelegate(int barId, int userId, string content);
        #region 离线信息
        /// <summary>
        /// 处理好友申请
        /// </summary>
        /// <param name="applicantUserId"></param>
        /// <param name="applicantPhoneNum"></param>
        /// <param name="beApplicantUserId"></param>
        /// <param name="content"></param>
        private delegate void BeAskedForMakeFriendsDelegate(int barId, int applicantUserId, string applicantPhoneNum, int beApplicantUserId, string content);
        #endregion


        private delegate void updateHtPhoneChatStateRDelegate(string phoneNumber, string nickName, string Mode, byte sex);
       



        private delegate void SaveContactToRecentDelegate(string phoneNum);
   
        #region 对话框关闭
        /// <summary>
        /// flag defaults to false when a direct call leaves it out.
        /// </summary>
        private delegate void CloseChatFormByPhoneNumDelegate(string phoneNum, bool flag = false);
        private delegate void CloseAllOpenWindowsHandler();
        #endregion

        #region ===修改头像上传和更新头像UI==

        private delegate void SetMobileDataManageFormDataDelegate();
        /// <summary>
        /// Takes the byte array by ref, so the target may replace the array reference and the
        /// caller sees the new one after the call.
        /// </summary>
        private delegate void SetMyHeadDelegate(ref byte[] datas);

        #endregion

        /// <summary>
        /// 多设备同步解锁以后的处理
        /// </summary>
        private delegate void QueryRemoveLockFormWithLogin();
        /// <summary>
        /// 关闭多设备锁定界面
        /// </summary>
        private delegate void QueryreturnToLonginForm();
        /// <summary>
        /// 修补BUG：锁定界面一闪而过
        /// </summary>
        private delegate void CallSetNoPasswordEnter();
        /// <summary>
        /// 修改密码，关闭界面
        /// </summary>
        private delegate void CloseModifyPwdFormDelegate();
        /// <summary>
        /// 当修改手机号的时候，处理相关业务
        /// </summary>
        /// <param name="isChangeMobileBySelf"></param>
        private delegate void LogOutUserWhenChangePhoneHandler(bool isChangeMobileBySelf);


        /// <summary>
        /// oldUniqueId is optional and defaults to the empty string when a direct call omits it;
        /// the vCard and the byte type are always required.
        /// </summary>
        private delegate void updateSearchDataDelegate(VallaZaVcard.vCard card,byte type,string oldUniqueId="");

        private delegate void ClearModifyPwdFormDelegate();
        /// <summary>
        /// 聊天窗口修改备注名
        /// </summary>
        /// <param name="oldConId"></param>
        /// <param name="newConId"></param>
        delegate void CloseModifyConFormDelegate(string oldConId, string newConId=null);

        /// <summary>
        /// mode defaults to 1 when omitted in a direct call; isSucc carries the outcome together
        /// with the ChatBarInfo it applies to.
        /// </summary>
        delegate void MemberModifyBarSettingReaultHandle_Dele(ChatBarInfo info, bool isSucc,byte mode=1);
        #region 被踢或者被强制下线
        /// <summary>
        /// 被强制下线
        /// </summary>
        private delegate void BeForcedOfflineDelegate();
         /// <summary>
        /// 被T
        /// </summary>
        private delegate void DisconnectedMobileDelegate();



         #endregion


      

        #region 群提示
        /// <summary>
        /// beUserId defaults to 0, so calls that involve no second user can leave it out; the byte
        /// type lets one signature carry several kinds of group tip.
        /// </summary>
        private delegate void SuccTipHandleDelegate(byte type, int barId, string barName, byte barFaceId, int creatorId, string creatorNickName, int beUserId = 0);
        #endregion

        /// <summary>
        /// 显示群聊头像
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <param name="cco"></param>
        /// <param name="isNeedToGetHeadImage"></param>
        private delegate void ThreadShowServerImageDelegate(string phoneNumber, ContactChatObj cco, bool isNeedToGetHeadImage);



        /// <summary>
        /// 离线消息处理
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="barName"></param>
        /// <param name="senderId"></param>
        /// <param name="senderName"></param>
        /// <param name="sendTime"></param>
        /// <param name="content"></param>
        /// <param name="type"></param>
        /// <param name="packetRecv"></param>
        /// <param name="ht"></param>
        /// <param name="phoneNum"></param>
        /// <param name="askForJoinContent"></param>
        private delegate void OfflineMsgsHandleDelegate(int barId, string barName, int senderId, string senderName, string sendTime, string content,
               int type, CFusionPacket packetRecv, Hashtable ht = null, string phoneNum = "", string askForJoinContent = "");

        /// <summary>
        /// 申请加入群的结果提示
        /// </summary>
        /// <param name="isSucc"></param>
        private delegate void AddConRetHandle_ChatBarDelegate(bool isSucc);

        private delegate void TipFormShow();
        private delegate void TipFormConnectMobileShow(string text);
                
        #region 附加

        private delegate void ThreadSendLoginPacketCall(Int32 hashCode,byte type);

        #endregion

        #endregion




        #region====快捷键====
        /// <summary>    
        /// 键盘标记    
        /// </summary>    
        enum MyKeys: int
        {
            /// <summary>
            /// The values are distinct powers of two, so modifiers combine with bitwise OR and are
            /// tested with AND: Ctrl | Shift is 2 + 4 = 6, and 6 &amp; 4 is nonzero, showing Shift
            /// is set. They equal the modifier flags of the Win32 RegisterHotKey API (MOD_ALT 1,
            /// MOD_CONTROL 2, MOD_SHIFT 4, MOD_WIN 8).
            /// </summary>
            None = 0,
            Alt = 1,
            Ctrl = 2,
            Shift = 4,
            Win = 8
        } 

        #endregion

        
        /// <summary>
        /// 数据恢复是否完成
        /// </summary>
        static public int currContactRestoringValue = 0;
        /// <summary>
        /// Public static counters that start at 0 and are shared by the whole process, one per kind
        /// of restored data, so any thread or class can update or read restore progress without a
        /// Form1 instance.
        /// </summary>
        static public int currSmsRestoringValue = 0;
        static public int currCallLogRestoringValue = 0;
        /// <summary>
        /// A single static reference, null until assigned, so at most one restore window is
        /// reachable through it for the whole process; readers must check for null before use.
        /// </summary>
        static public RestoringForm restoringForm = null;

      
    }
}
