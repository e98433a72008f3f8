/*
 * Decodes each raw server reply into a CFusionPacket and routes it by PacketType through a long
 * chain of independent if blocks, so one packet is tested against every type in turn. Replies to
 * the client's own requests are matched with the request that started them through sendPacketList,
 * which is keyed by TranId; the handler often reads values back from that stored request and then
 * removes the entry. Contact presence and profile data are kept in htPhoneChatStateR, keyed by
 * phone number, and pushed to the three contact panels, while chat-room data flows into
 * chatBarControl and chatBarFormList. Identity values written into Common_s by the login-accepted
 * branch are compared against by several later branches. Every packet ends at
 * packetTimer_.ParasePacket, except those that return early: incoming chat messages, and type 261
 * or type 1 replies with no matching request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Collections;
using System.Security.Cryptography;
using PelbeRia;
using RealComVcard;
using LoginBusiness;
using System.Runtime.InteropServices;
using MelsaRia.RealComForm;
using CommonLib;
using PelveRex.ChatBar;

namespace PelveRex
{
    public partial class Form1 : RealComMainBaseForm
    {
        #region 接受服务器响应事件处理====================为程序奠定基础
        /// <summary>
        /// 接受服务器响应
        /// 这个方法表示属于主业务交互--也是程序的基础阀门--
        /// </summary>
        /// <param name="packetByte"></param>
        public void pickUpAnswer(byte[] packetByte)
        {
            // 获取数据包
            CFusionPacket receviePacket = new CFusionPacket();
            // Fills in PacketType, TranId and the numbered fields from the buffer; every branch
            // below reads only from this decoded packet.
            receviePacket.ReadFromBuffer(packetByte);
            short packetType = receviePacket.PacketType;

            // 服务器发来聊天内容
            if (receviePacket.PacketType == 500)
            {
                // An incoming chat message is rebuilt as a TalkingMsg with the same shape that the
                // failure branch for code 500 builds from the client's own request, so the
                // dispatch methods get a single format.
                TalkingMsg SCAnswer = new TalkingMsg();
                // 用户类型
                CFusionField fielde = receviePacket.GetField((int)ParamCommon.FieldNumEnum._1);

                // Field 1 is read as a single byte that becomes the message type; fields 2 and 3
                // carry the sender id and the raw content bytes, which are passed on undecoded.
                SCAnswer.Msgtype = fielde.GetByteVal();
                // 封装通信数据包
                SCAnswer.Recevierid = receviePacket.GetField((int)ParamCommon.FieldNumEnum._2).GetIntVal();
                SCAnswer.Contentbytes = receviePacket.GetField((int)ParamCommon.FieldNumEnum._3).GetByteArray();
                // Sendtime is stamped with the local receive time through ConvertDateTimeILong,
                // not with the time carried in field 4.
                SCAnswer.Sendtime = ConvertDateTimeILong(DateTime.Now);

                long sendtime = receviePacket.GetField((int)ParamCommon.FieldNumEnum._4).GetLongLongVal();
                               
                // Field 5 is the sender's phone number, which is the key used for both
                // _htPhoneNumVcards and htPhoneChatStateR below.
                SCAnswer.PhoneNumber = receviePacket.GetField((int)ParamCommon.FieldNumEnum._5).GetStringVal();
                
                SCAnswer.Isreceviced = true;
                bool ifStranger = false;

                // A sender whose phone has no vCard is handled as a stranger, and the phone is
                // replaced by "000" plus the sender id. For example, id 12345 becomes the key
                // "00012345", and that key is what both the recent list and the stranger dispatch
                // receive.
                if (_htPhoneNumVcards[SCAnswer.PhoneNumber] == null)
                {
                    SCAnswer.PhoneNumber = "000" + SCAnswer.Recevierid;
                    ifStranger = true;
                }
            
                // Defaults to 0 when field 8 is absent, since GetField returns null for missing
                // fields here. Only the stranger path uses this value.
                int upperTalkstateType = 0;
                if (receviePacket.GetField((int)ParamCommon.FieldNumEnum._8) != null)
                {
                    upperTalkstateType = receviePacket.GetField((int)ParamCommon.FieldNumEnum._8).GetIntVal();
                }

                // Runs for both known senders and strangers, and it runs before dispatch, so a
                // stranger is saved to the recent list under the synthetic "000" key.
                SaveContactToRecent(SCAnswer.PhoneNumber);
                if (ifStranger == false)
                {
                    // A known contact with no state entry yet gets one, marked online and holding
                    // the sender id. Later mood updates for this phone can then modify it, because
                    // the mood branch changes only existing entries.
                    if (htPhoneChatStateR[SCAnswer.PhoneNumber] == null)
                    {
                        ContactChatObj chatObj = new ContactChatObj();
                        chatObj.phoneNumber = SCAnswer.PhoneNumber;
                        chatObj.userID = SCAnswer.Recevierid;
                        chatObj.onlineState = ContactChatObj.OnlineState.online;
                        htPhoneChatStateR.Add(SCAnswer.PhoneNumber, chatObj);  //创建一个对象元素
                    }
                    // 响应用户线程
                    dispatchRecevidedMsg(SCAnswer);
                }
                else if (ifStranger == true)
                {
                    // 响应用户线程
                    dispatchRecevidedMsgByStranger(SCAnswer, upperTalkstateType);
                }

                // The message sound plays only when the new-message notice is enabled and
                // _formState is exactly 2. Any other form state stays silent.
                if (sountSettingInfo.ifNotice_NewMsg)
                {
                    if (_formState == 2)
                    {
                        SoundManager.PlaySound_Msg(sountSettingInfo.soundFilePath);
                    }
                }
                // Returning here ends the whole method, so incoming chat packets never reach
                // packetTimer_.ParasePacket at the bottom.
                return;
            }

            if (receviePacket.PacketType == 261)
            {
                // A contact-state query reply has no meaning without the request that asked for
                // it. When no request is stored under this TranId, the method returns at once and
                // also skips packetTimer_.
                short tranId = receviePacket.TranId;
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                if (sendPacket == null)
                {
                    return;
                }

                // The act byte from the original request picks the refresh mode. A value of 1
                // passes true to the panels and loads server avatars for registered contacts; any
                // other value passes false and loads no avatars.
                byte act = sendPacket.GetField(2).GetByteVal();                
                // Field 1 holds JSON of the form
                // {"USERSTATELIST":[{"ID":n,"PN":"phone","STATE":n}, ...]}.
                string userStateStr = receviePacket.GetField(1).GetStringVal();
                

                #region json解析查询状态的联系人
                // Any exception from parsing, casting or the panel updates is swallowed, and the
                // remaining contacts in the list are not processed.
                try
                {
                    LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(userStateStr);
                    LitJson.JsonData userStateList = jsonDoc["USERSTATELIST"];
                    int userCount = userStateList.Count;

                    ArrayList conList = new ArrayList();
                    foreach (LitJson.JsonData jd in userStateList)
                    {
                        ContactChatObj cObj1 = new ContactChatObj();
                        cObj1.userID = (int)jd["ID"];
                        cObj1.phoneNumber = (string)jd["PN"];
                        // Maps STATE 0 to unRegist, 1 to online, and 99 or 2 to offline. Any other
                        // value leaves onlineState as ContactChatObj initialises it.
                        int state1 = (int)jd["STATE"];
                        if (state1 == 0)
                        {
                            cObj1.onlineState = ContactChatObj.OnlineState.unRegist;
                        }
                        else if (state1 == 1)
                        {
                            cObj1.onlineState = ContactChatObj.OnlineState.online;
                        }
                        else if (state1 == 99 || state1 == 2)
                        {
                            cObj1.onlineState = ContactChatObj.OnlineState.offline;
                        }
                        conList.Add(cObj1);
                    }
                    // The request entry is removed only after the whole JSON list has been parsed.
                    // If parsing throws first, the entry stays in sendPacketList.
                    sendPacketList.Remove(tranId);
                    for (int i = 0; i < conList.Count; i++)
	                {
                        ContactChatObj cObj = (ContactChatObj)conList[i];

                        // Converts the enum back into a byte code (online 1, offline 99, unRegist
                        // 0). A STATE of 2 from the server therefore continues here as 99.
                        byte state0 = 0;
                        int userId0 = cObj.userID;
                        if (cObj.onlineState == ContactChatObj.OnlineState.online)
                        {
                            state0 = 1;
                        }
                        else if(cObj.onlineState == ContactChatObj.OnlineState.offline)
                        {
                            state0 = 99;
                        }
                        else if (cObj.onlineState == ContactChatObj.OnlineState.unRegist)
                        {
                            state0 = 0;
                        }

                        // A fresh object replaces any stored one. Only the nickname, mood and sex
                        // are carried over from the old entry below, so all other fields take this
                        // reply's values.
                        ContactChatObj chatObj = new ContactChatObj();
                        chatObj.phoneNumber = cObj.phoneNumber;
                        string showStr0 = "";
                        if (state0 == 0)
                        {
                            chatObj.onlineState = ContactChatObj.OnlineState.unRegist;
                            showStr0 = "";
                        }
                        if (state0 == 1)
                        {
                            // userID is copied only for online and offline contacts. An
                            // unregistered contact keeps the default id of a new ContactChatObj.
                            chatObj.userID = userId0;
                            chatObj.onlineState = ContactChatObj.OnlineState.online;
                   
                        }
                        if (state0 == 99)
                        {
                            chatObj.userID = userId0;
                            chatObj.onlineState = ContactChatObj.OnlineState.offline;
                        }
                
                        // An existing entry is replaced. A phone with no entry is added only when
                        // it appears in the full contact vCard table, so states for other numbers
                        // are shown on the panels but not stored.
                        if (htPhoneChatStateR[chatObj.phoneNumber] != null)
                        {
                            var chatObj2 = htPhoneChatStateR[chatObj.phoneNumber] as ContactChatObj;
                            chatObj.SetUserInfo(chatObj2.NickName, chatObj2.Mood, chatObj2.Sex);
                            htPhoneChatStateR[chatObj.phoneNumber] = chatObj;  //创建一个对象元素或者重新设置
                        }
                        else
                        {
                            Hashtable htTmp = GetPhoneNumVCard_AllCon();
                            if (htTmp != null)
                            {
                                if (htTmp.Contains(chatObj.phoneNumber))
                                {
                                    htPhoneChatStateR.Add(chatObj.phoneNumber, chatObj);  //创建一个对象元素
                                }
                            }
                        }

                        if (act == 1)
                        {
                            contactlistPanel.updateContactLoginState(chatObj.phoneNumber, chatObj, true, true);
                            localContactlistPanel.updateContactLoginState(chatObj.phoneNumber, chatObj, true, true);
                            recentlyControlPanel.updateContactLoginState(chatObj.phoneNumber, chatObj);

                            // Server avatars are requested only for registered contacts, with the
                            // _isShowServerImage flag passed through to the thread method.
                            if (chatObj.onlineState != ContactChatObj.OnlineState.unRegist)
                            {
                                threadShowServerImage(chatObj.phoneNumber, chatObj, _isShowServerImage);
                            }
                        }
                        else
                        {
                            contactlistPanel.updateContactLoginState(chatObj.phoneNumber, chatObj, false, true);
                            localContactlistPanel.updateContactLoginState(chatObj.phoneNumber, chatObj, false, true);
                            recentlyControlPanel.updateContactLoginState(chatObj.phoneNumber, chatObj);
                            if (showStr0 == "")
                            {
                                string showStr = chatObj.phoneNumber;
                                if (_htPhoneNumVcards[chatObj.phoneNumber] != null)
                                {
                                    showStr = (_htPhoneNumVcards[chatObj.phoneNumber] as vCard).FormattedName;
                                }                         
                            }
                        }
	                }
                }
                catch
                {
                                        
                }
                #endregion
            }

            // 登录成功后，联系人状态推送处理
            if (receviePacket.PacketType == 404)
            {
                // A pushed presence change for one contact: field 1 is the user id, field 2 the
                // phone, and field 3 the state byte.
                int userId = receviePacket.GetField((int)ParamCommon.FieldNumEnum._1).GetIntVal();
                string singleLoginPhoneNumber = receviePacket.GetField((int)ParamCommon.FieldNumEnum._2).GetStringVal();
                byte singleLoginState = receviePacket.GetField((int)ParamCommon.FieldNumEnum._3).GetByteVal();
                // When an entry already exists, its phone, user id and profile are copied, so the
                // stored userID takes precedence over field 1. Otherwise the id and phone come
                // from the packet.
                ContactChatObj chatObj = new ContactChatObj();
                if (htPhoneChatStateR[singleLoginPhoneNumber] != null)
                {
                    var chatObj2 = htPhoneChatStateR[singleLoginPhoneNumber] as ContactChatObj;
                    chatObj.phoneNumber = chatObj2.phoneNumber;
                    chatObj.userID = chatObj2.userID;
                    chatObj.SetUserInfo(chatObj2.NickName, chatObj2.Mood, chatObj2.Sex);
                }
                else
                {
                    chatObj.userID = userId;
                    chatObj.phoneNumber = singleLoginPhoneNumber;
                }

                // showStr becomes "name went online" or "name went offline" only for state 1, 99
                // or 2. For state 0 or unknown values it stays empty, and the panels below are not
                // touched.
                string showStr = "";
                string showName = "";
                if (_htPhoneNumVcards[singleLoginPhoneNumber] != null)
                {
                    showName = (_htPhoneNumVcards[singleLoginPhoneNumber] as vCard).FormattedName;
                }
                if (singleLoginState == 0)
                {
                    chatObj.onlineState = ContactChatObj.OnlineState.unRegist;
                }
                if (singleLoginState == 1)
                {
                    chatObj.onlineState = ContactChatObj.OnlineState.online;
                    showStr = showName + "上线了";

                    // The contact's new state is passed to changeFormState for both online and
                    // offline transitions, but not for unRegist.
                    changeFormState(chatObj.onlineState);
                }
                if (singleLoginState == 99 || singleLoginState == 2)
                {
                    chatObj.onlineState = ContactChatObj.OnlineState.offline;
                    showStr = showName + "下线了";
                    changeFormState(chatObj.onlineState);
                }

                if (showStr == "")
                {
                }
                else
                {
                    // Panels are redrawn only for phone strings of exactly 11 characters. Other
                    // keys still update the state table below but change nothing on screen.
                    if (singleLoginPhoneNumber.Length == 11)
                    {
                        contactlistPanel.updateContactLoginState(singleLoginPhoneNumber, chatObj, false, true);
                        contactlistPanel.ThreadInvalidateTree();
                        localContactlistPanel.updateContactLoginState(singleLoginPhoneNumber, chatObj, false, true);
                        localContactlistPanel.ThreadInvalidateTree();

                        recentlyControlPanel.updateContactLoginState(singleLoginPhoneNumber, chatObj);
                        recentlyControlPanel.ThreadInvalidateTree();
                        recentlyControlPanel.recentlyTreeView.Invalidate();
                    }
                }

                // Uses the same storage rule as the state-query reply: replace an existing entry,
                // or add a new one only when the phone is in the full contact vCard table.
                if (htPhoneChatStateR[singleLoginPhoneNumber] != null)
                {
                    htPhoneChatStateR[singleLoginPhoneNumber] = chatObj;  //创建一个对象元素
                }
                else
                {
                    Hashtable htTmp = GetPhoneNumVCard_AllCon();
                    if (htTmp != null)
                    {
                        if (htTmp.Contains(singleLoginPhoneNumber))
                        {
                            htPhoneChatStateR.Add(singleLoginPhoneNumber, chatObj);  //创建一个对象元素
                        }
                    }
                }
                // The online sound needs the online notice setting and state 1. It is also skipped
                // when the pushed id equals Common_s.CurrUserId, so the user's own login push
                // makes no sound.
                if (sountSettingInfo.ifNotice_Online && singleLoginState == 1)
                {
                    if (userId != Common_s.CurrUserId)
                    {
                        SoundManager.PlaySound_DefaultOnline();
                    }
                }
            }

            if (receviePacket.PacketType == 405)
            {
                // A mood change arrives by user id only. GetPhoneNumByUserId converts the id into
                // the phone key that the state table and the panels use.
                int friendUId = receviePacket.GetField((int)ParamCommon.FieldNumEnum._1).GetIntVal();
                string moodInfo = receviePacket.GetField((int)ParamCommon.FieldNumEnum._2).GetStringVal();

                string singleLoginPhoneNumber = GetPhoneNumByUserId(friendUId);
                ContactChatObj chatObj = new ContactChatObj();
                // With an entry present, chatObj refers to the stored object itself, so setting
                // Mood changes the table directly. Without one, chatObj is a blank new object, and
                // the panels get its default nickname and sex together with the new mood.
                if (htPhoneChatStateR[singleLoginPhoneNumber] != null)
                {
                    var chatObj2 = htPhoneChatStateR[singleLoginPhoneNumber] as ContactChatObj;
                    chatObj = chatObj2;
                    chatObj.Mood = moodInfo;
                    htPhoneChatStateR[singleLoginPhoneNumber] = chatObj;
                }

                // Head id 0 with false is the same call the avatar reply uses when no avatar
                // should show. Here it only pushes nickname, mood and sex to each panel.
                contactlistPanel.ThreadSetSysHeadImageAndUserInfo(singleLoginPhoneNumber, 0, false, chatObj.NickName, moodInfo, chatObj.Sex);
                contactlistPanel.ThreadInvalidateTree();
                localContactlistPanel.ThreadSetSysHeadImageAndUserInfo(singleLoginPhoneNumber, 0, false, chatObj.NickName, moodInfo, chatObj.Sex);
                localContactlistPanel.ThreadInvalidateTree();

                recentlyControlPanel.ThreadSetSysHeadImageAndUserInfo(singleLoginPhoneNumber, 0, false, chatObj.NickName, moodInfo, chatObj.Sex);
                recentlyControlPanel.ThreadInvalidateTree();
            }

            #region 验证并获取个人头像
            if (receviePacket.PacketType == 1031)
            {
                // The profile and avatar reply is removed from sendPacketList before anything is
                // parsed, so a later exception cannot leave it pending.
                short tranId = receviePacket.TranId;
                sendPacketList.Remove(tranId);
                int userId = receviePacket.GetField((byte)GETUSERINFORPACKET.SOURSEUSERID).GetIntVal();
                string phoneNumber = receviePacket.GetField((byte)GETUSERINFORPACKET.DIR).GetStringVal();

                // thisUserid is refreshed from the login parameters for every such reply. If that
                // lookup throws, 0 is used, so the own-user check below fails and the header
                // avatar is not updated.
                try
                {
                    thisUserid = loginPanel.GetLoginHelper().LoginParam.Account;
                }
                catch
                {
                    thisUserid = 0;
                }

                // Only the reply about the logged-in user reaches ParsePacket_ShowCustHead. The
                // state-table and panel updates below still run for every user.
                if (thisUserid == userId)
                {
                    ParsePacket_ShowCustHead(receviePacket);
                }

                // Fields 6, 7 and 8 are optional. When they are missing, nickname and mood default
                // to empty and sex defaults to 0.
                string nickName = string.Empty;
                if (receviePacket.GetField(6) != null)
                {
                    nickName = receviePacket.GetField(6).GetStringVal();
                }
                byte sex = (byte)0;
                if (receviePacket.GetField(7) != null)
                {
                    sex = receviePacket.GetField(7).GetByteVal();
                }
                string mood = string.Empty;
                if (receviePacket.GetField(8) != null)
                {
                    mood = receviePacket.GetField(8).GetStringVal();
                }

                // The state table is updated before any panel call, so panel code that reads
                // htPhoneChatStateR already sees the new profile.
                UpdateHtPhoneChatStateR(phoneNumber, nickName, mood, sex);

                #region 频道、树节点相关
                if (_isShowServerImage == true)
                {
                    // When field 5 is absent, headImg stays 1 and the avatar is shown. Only an
                    // explicit value other than 1 falls through to the no-avatar branch.
                    byte headImg = 1;
                    if (receviePacket.GetField(5) != null)
                    {
                        headImg = receviePacket.GetField(5).GetByteVal();
                    }

                    if (headImg == 1)
                    {
                        // Field 3 selects how field 4 is read: 0 means custom image bytes and 1
                        // means a system head id. Any other value updates nothing.
                        byte headType = receviePacket.GetField(3).GetByteVal();
                        System.Console.Out.WriteLine("1111---" + headImg.ToString() + "===" + nickName + "===" + headType.ToString());
                        if (headType == 0) //自定义头像
                        {

                            byte[] imgdata = receviePacket.GetField(4).GetByteArray();

                            // The same imgdata reference is passed by ref to all three panels and
                            // then to GetCustHeadDatasAndShowImg, so each later call sees whatever
                            // array an earlier call left in the variable.
                            contactlistPanel.ThreadSetServerHeadImageAndUserInfo(phoneNumber, ref imgdata, true, nickName, mood, sex);
                            localContactlistPanel.ThreadSetServerHeadImageAndUserInfo(phoneNumber, ref imgdata, true, nickName, mood, sex);
                            recentlyControlPanel.ThreadSetServerHeadImageAndUserInfo(phoneNumber, ref imgdata, true, nickName, mood, sex);

                            // The decoded image is written as a png named after the user id under
                            // USER_HEADIMAGE_PATH. When decoding yields null, neither the file nor
                            // the ini entry is written.
                            System.Drawing.Image localImg = PelbeRia.Common.GetCustHeadDatasAndShowImg(ref imgdata);

                            if (localImg != null)
                            {
                                CreateImgFileToLocal(localImg, Common_s.USER_HEADIMAGE_PATH, userId.ToString(), "png");
                                try
                                {
                                    string strHeadCode = PelbeRia.Common.getImageBase64Code(imgdata);
                                    INIClass inicfgnew = new INIClass(Common_s.USER_HEADIMAGE_PATH + "\\ContactImgConfig.ini");
                                    // The ini cache stores a one-character kind prefix followed by
                                    // the data: "0" plus base64 for custom images, and "1" plus
                                    // the id for system heads. For example, user 42 with system
                                    // head 7 is written as 42=17. Write failures are ignored.
                                    inicfgnew.IniWriteValue("ImageInfo", userId.ToString(), "0" + strHeadCode);
                                }
                                catch (Exception)
                                {
                                }
                            }


                        }
                        else if (headType == 1) //系统头像
                        {
                            // GetByteVal limits system head ids to the range 0 to 255 before they
                            // are widened to int.
                            int sysHeadId = receviePacket.GetField(4).GetByteVal();

                            contactlistPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, sysHeadId, true, nickName, mood, sex);
                            localContactlistPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, sysHeadId, true, nickName, mood, sex);
                            recentlyControlPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, sysHeadId, true, nickName, mood, sex);

                            try
                            {
                                INIClass inicfgnew = new INIClass(Common_s.USER_HEADIMAGE_PATH + "\\ContactImgConfig.ini");
                                inicfgnew.IniWriteValue("ImageInfo", userId.ToString(), "1" + sysHeadId.ToString());
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    //游客不显示头像
                    else
                    {
                        contactlistPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, 0, false, nickName, mood, sex);
                        localContactlistPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, 0, false, nickName, mood, sex);
                        recentlyControlPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, 0, false, nickName, mood, sex);
                    }
                }
                else
                {
                    contactlistPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, 0, false, nickName, mood, sex);
                    localContactlistPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, 0, false, nickName, mood, sex);
                    recentlyControlPanel.ThreadSetSysHeadImageAndUserInfo(phoneNumber, 0, false, nickName, mood, sex);
                }
                #endregion

            }
            #endregion

            if (receviePacket.PacketType == 251)
            {
                // A forced-offline notice goes straight to BeForcedOfflineHandle, which needs no
                // request or field data.
                BeForcedOfflineHandle();
            }

            if (receviePacket.PacketType == Common.PACKET_OK)
            {
                // 操作返回
                short tranId = receviePacket.TranId;
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                if (sendPacket == null)
                {
                    return;
                }

                // 针对操作，请求类型，定义入口处理
                if (sendPacket.PacketType == Common.PACKET_REQ_MODIFY_ONLINESTATE)
                {
                    // A confirmed online-state change is applied locally only through
                    // modifyOnlineState, after the server has accepted it.
                    sendPacketList.Remove(tranId);
                    modifyOnlineState();
                }

                if (sendPacket.PacketType == 908)
                {
                    sendPacketList.Remove(tranId);
                    // ShowDialog is modal and blocks this handler until the user closes it. The
                    // password form is closed only after that, and handling of this packet waits
                    // meanwhile.
                    RealComExceptionTipForm exWin = new RealComExceptionTipForm("密码修改成功。");
                    exWin.ShowDialog();
                    CloseModifyPwdForm(); 
                }

                if (sendPacket.PacketType == 1035)
                {
                    sendPacketList.Remove(tranId);

                    // The avatar-change success dialog is followed by StopBlock(true); the failure
                    // branch calls StopBlock(false) instead.
                    RealComExceptionTipForm exWin = new RealComExceptionTipForm("头像更换成功。");
                    exWin.ShowDialog();
                    StopBlock(true);
                }

                if (sendPacket.PacketType == 302)
                {
                    // The success reply carries no profile data, so the new name and sex are read
                    // back from fields 3 and 4 of the client's own request before the header label
                    // is updated.
                    _myName = sendPacket.GetField(3).GetStringVal();
                    mySex = sendPacket.GetField(4).GetByteVal();
                    sendPacketList.Remove(tranId);
                    top.setNumberLabelText(_myName, Common_s.CurrUserPhoneNum);
                }

                // 私有方法操作处理
                loginPanel.GetLoginHelper().OperatePacket(this, receviePacket, sendPacketList, true);
                //  修改心情短语要特别处理
                if (sendPacket.PacketType == 423)
                {
                    // Mood-phrase success is handled after OperatePacket has seen the packet. The
                    // timeout timer is stopped, and the phrase from request field 1 is stored in
                    // the login parameters and shown in the header.
                    top.modifyHeartTimer.Stop();
                    sendPacketList.Remove(tranId);
                    string heart = sendPacket.GetField(1).GetStringVal();
                    loginPanel.GetLoginHelper().LoginParam.StrHeart_ = heart;
                    top.ThreadSetHeart(loginPanel.GetLoginHelper().LoginParam.StrHeart_);
                }

                //聊吧
                #region 保存聊吧联系人、修改聊吧、解散/退出聊吧、用户信息设置
                //保存聊吧联系人
                if (sendPacket.PacketType == 1612)
                {
                    // A saved chat-room member setting is rebuilt from the request. The
                    // receive-message and receive-picture flags are set to false only when their
                    // byte is 0; otherwise they keep the ChatBarInfo default. Mode 1 tells the
                    // result handler which kind of change this was.
                    ChatBarInfo chatBarInfo = new ChatBarInfo();
                    chatBarInfo.BarId = sendPacket.GetField(1).GetIntVal();
                    chatBarInfo.Remarks = sendPacket.GetField(3).GetStringVal();
                    if (sendPacket.GetField(4).GetByteVal() == 0)
                    {
                        chatBarInfo.IsReceiveMsg = false;
                    }
                    if (sendPacket.GetField(5).GetByteVal() == 0)
                    {
                        chatBarInfo.IsReceivePictures = false;
                    }
                    sendPacketList.Remove(tranId);
                    MemberModifyBarSettingResultHandle(chatBarInfo, true, 1);
                }

                //修改聊吧
                if (sendPacket.PacketType == 1613)
                {
                    // A chat-room edit is rebuilt from the request: id from field 2, name from
                    // field 3, and optional face, tags, description and verify mode from fields 5
                    // to 8. The result handler is called with mode 2.
                    ChatBarInfo chatBarInfo = new ChatBarInfo();
                    chatBarInfo.BarId = sendPacket.GetField(2).GetIntVal();
                    chatBarInfo.BarName = sendPacket.GetField(3).GetStringVal();
                    if (sendPacket.GetField(5) != null)
                    {
                        chatBarInfo.FaceId = sendPacket.GetField(5).GetByteVal();
                    }
                    try
                    {
                        string TagsJson = string.Empty;
                        if (sendPacket.GetField(6) != null)
                        {
                            TagsJson = sendPacket.GetField(6).GetStringVal();
                        }
                        // Tags arrive as JSON such as {"BARTAGS":[{"TAG":"x"}]}. If that parse
                        // fails, Tags stays unset. The outer catch means a failure on a later
                        // optional field skips the fields after it, but the result handler is
                        // still called.
                        if (!string.IsNullOrWhiteSpace(TagsJson))
                        {
                            try
                            {
                                LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(TagsJson);
                                LitJson.JsonData xmlMsg = jsonDoc["BARTAGS"];
                                string[] arrTags = new string[xmlMsg.Count];
                                int index = 0;
                                foreach (LitJson.JsonData jd in xmlMsg)
                                {
                                    arrTags[index] = (string)jd["TAG"];
                                    index++;
                                }
                                chatBarInfo.Tags = arrTags;
                            }
                            catch
                            {}
                        }

                        if (sendPacket.GetField(7) != null)
                        {
                            chatBarInfo.About = sendPacket.GetField(7).GetStringVal();
                        }
                        if (sendPacket.GetField(8) != null)
                        {
                            chatBarInfo.VerityMode = sendPacket.GetField(8).GetByteVal();
                        }
                    }
                    catch
                    {}
                    sendPacketList.Remove(tranId);
                    MemberModifyBarSettingResultHandle(chatBarInfo, true, 2);
                }
                #endregion
            }

            if (receviePacket.PacketType == Common.PACKET_ERROR)
            {
                // 获取操作结果
                short tranId = receviePacket.TranId;
                // Field 1 of a failure reply holds the result code. After the switch,
                // OperatePacket receives the packet with false in every case, even when no request
                // matched the TranId.
                int returnCode = receviePacket.GetField(1).GetIntVal();
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                if (sendPacket != null)
                {
                    switch (sendPacket.PacketType)
                    {
                        case 500:       //公聊和私聊发送请求
                            // For a failed send, the client's own message is rebuilt from the
                            // stored request and dispatched like an incoming message, with
                            // ErrorCode set, so the chat view can mark it. The phone comes from
                            // field 6 here, whereas incoming messages carry it in field 5.
                            sendPacketList.Remove(tranId);
                            TalkingMsg SCAnswer = new TalkingMsg();
                            CFusionField fielde = sendPacket.GetField((int)ParamCommon.FieldNumEnum._1);
                            SCAnswer.Msgtype = fielde.GetByteVal();
                            SCAnswer.Recevierid = sendPacket.GetField((int)ParamCommon.FieldNumEnum._2).GetIntVal();
                            SCAnswer.Contentbytes = sendPacket.GetField((int)ParamCommon.FieldNumEnum._3).GetByteArray();
                            // Unlike incoming messages, this rebuild keeps the original send time
                            // from request field 4.
                            SCAnswer.Sendtime = sendPacket.GetField((int)ParamCommon.FieldNumEnum._4).GetLongLongVal();
                            SCAnswer.PhoneNumber = sendPacket.GetField((int)ParamCommon.FieldNumEnum._6).GetStringVal();
                            SCAnswer.ErrorCode = returnCode;

                            // 响应用户线程
                            dispatchRecevidedMsg(SCAnswer);
                            break;

                        case 908:
                            sendPacketList.Remove(tranId);
                            int errorcode = receviePacket.GetField(1).GetIntVal();
                            // The password panel is cleared only when bottomControl exists. The
                            // request entry is removed in either case.
                            if (bottomControl != null)
                            {
                                //隐藏修改密码面板
                                ClearModifyPwdForm();
                            } 
                            break;

                        case 423:
                            // On mood-phrase failure the header is reset to the phrase held in the
                            // login parameters. That value changes only in the success branch, so
                            // it still holds the last accepted phrase.
                            top.modifyHeartTimer.Stop();
                            sendPacketList.Remove(tranId);
                            RealComExceptionTipForm exWin = new RealComExceptionTipForm("修改心情短语失败，请重试。");
                            exWin.ShowDialog();
                            top.ThreadSetHeart(loginPanel.GetLoginHelper().LoginParam.StrHeart_);
                            break;
                        case 1035:
                            RealComExceptionTipForm exWin2 = new RealComExceptionTipForm("头像修改失败，请重试。");
                            exWin2.ShowDialog();
                            // StopBlock(false) is paired with the failure dialog, and the success
                            // branch passes true.
                            StopBlock(false);
                            break;

                        case 600:
                            RealComExceptionTipForm exWin1 = new RealComExceptionTipForm("修改状态失败，请重试。");
                            exWin1.ShowDialog();
                            break;
                        case 302:
                            RealComExceptionTipForm eWin = new RealComExceptionTipForm("修改个人资料失败，请重试。");
                            eWin.ShowDialog();
                            break;
                        case 1600:
                            RealComExceptionTipForm eWin16 = new RealComExceptionTipForm("聊吧创建失败，请重试。");
                            eWin16.ShowDialog();
                            break;

                        //聊吧
                        #region 保存聊吧联系人、修改聊吧、解散/退出聊吧、用户信息设置

                        //保存聊吧联系人
                        case 1612:
                            {
                                // A failed chat-room setting save or edit passes only the bar id,
                                // taken from the request field that the matching success branch
                                // uses, together with false and the same mode number (1 or 2).
                                ChatBarInfo chatBarInfo = new ChatBarInfo();
                                chatBarInfo.BarId = sendPacket.GetField(1).GetIntVal();
                                MemberModifyBarSettingResultHandle(chatBarInfo, false, 1);

                            }
                            break;

                        //修改聊吧
                        case 1613:
                            {
                                ChatBarInfo chatBarInfo = new ChatBarInfo();
                                chatBarInfo.BarId = sendPacket.GetField(2).GetIntVal();

                                MemberModifyBarSettingResultHandle(chatBarInfo, false, 2);
                            }
                            break;
                        #endregion
                        #region 聊吧申请结果

                        //申请加入聊吧结果
                        case 1620:
                            int userId = 0;
                            if (sendPacket != null)
                            {
                                // The id shown in this failure message is taken from field 3 of
                                // the original request.
                                userId = sendPacket.GetField(3).GetIntVal();
                            }
                            RealComExceptionTipForm exWin1620 = new RealComExceptionTipForm("申请加" + userId.ToString() + "为联系人失败。");
                            exWin1620.ShowDialog();
                            break;

                        case 1602:
                            RealComExceptionTipForm exWin1602 = new RealComExceptionTipForm("邀请加入聊吧失败。");
                            exWin1602.ShowDialog();
                            break;

                        case 1604:
                            {
                                // A dialog appears for this request type only when the code is 28,
                                // naming the bar id from request field 1. All other codes for it
                                // are silent.
                                if (returnCode == 28)
                                {
                                    int barId = 0;
                                    if (sendPacket != null)
                                    {
                                        barId = sendPacket.GetField(1).GetIntVal();
                                    }
                                    RealComExceptionTipForm exWin1604 = new RealComExceptionTipForm("申请加入聊吧" + barId.ToString() + "失败。");
                                    exWin1604.ShowDialog();
                                }
                            }
                            break;

                        #endregion
                        default:
                            break;
                    }
                }
                // 私有方法操作处理
                loginPanel.GetLoginHelper().OperatePacket(this, receviePacket, sendPacketList, false);
            }

            // The login parameters are fetched for every packet and used by the login-accepted and
            // login-challenge branches below.
            LoginParamer loginParam = loginPanel.GetLoginHelper().LoginParam;

            // 服务器同意登录应答
            if (receviePacket.PacketType == 203)
            {
                // The state the user asked for becomes the actual state only once the server
                // accepts the login. The tray icon is then redrawn to match.
                onlineState = requestState;
                freshCurNotifyIcon();

                byte isStopUsingSingleService = receviePacket.GetField((int)ParamCommon.FieldNumEnum._5).GetByteVal();

                //签名特别处理
                try
                {
                    // The signature in field 6 replaces the stored one only when it is non-empty.
                    // A missing field throws and is ignored, which keeps the previous signature.
                    string heart = receviePacket.GetField((int)ParamCommon.FieldNumEnum._6).GetStringVal();
                    if (heart != null && heart != "")
                    {
                        loginParam.StrHeart_ = heart;
                    }
                }
                catch
                { }

                byte headType1 = receviePacket.GetField((int)ParamCommon.FieldNumEnum._9).GetByteVal();
                int account = receviePacket.GetField((int)ParamCommon.FieldNumEnum._11).GetIntVal();
                string phoneNumber = receviePacket.GetField((int)ParamCommon.FieldNumEnum._12).GetStringVal();
                // The counts of created and joined chat rooms are stored in Common_s. The
                // room-created branch later increments both of them.
                byte madeChatBarNum = receviePacket.GetField((int)ParamCommon.FieldNumEnum._15).GetByteVal();
                byte joinChatBackNum = receviePacket.GetField((int)ParamCommon.FieldNumEnum._16).GetByteVal();
                Common_s.CurrUser_JoinBarSum = joinChatBackNum;
                Common_s.CurrUser_CreateBarSum = madeChatBarNum;

                _myName = receviePacket.GetField((int)ParamCommon.FieldNumEnum._7).GetStringVal();
                mySex = receviePacket.GetField((int)ParamCommon.FieldNumEnum._8).GetByteVal();

                if (string.IsNullOrWhiteSpace(phoneNumber))
                {
                    // An empty phone is replaced by a fixed 11-character value, so the
                    // 11-character checks used elsewhere still pass for it.
                    phoneNumber = "11111111111";
                }

                loginParam.Account = account;
                loginParam.HeadType = headType1;     //系统头像
                loginParam.Phone = phoneNumber;

                loginParam.IMSI = loginPanel.GetLoginHelper().IMSI;
                loginParam.BLast = true;
                loginParam.Status = onlineState;

                loginParam.LoginTime = Common_s.ConvertDateTimeILong(System.DateTime.Now);

                myPhoneNumber = phoneNumber;
                // Common_s.CurrUserId and CurrUserPhoneNum are set only here. Later branches that
                // compare against them, such as the online sound, creator flags and member lists,
                // rely on this reply having arrived first.
                Common_s.CurrUserId = thisUserid = account;
                Common_s.CurrUserPhoneNum = phoneNumber;

                if (headType1 == 1)//系统头像
                {
                    try
                    {
                        // For system heads the head id comes from field 10. If that field is
                        // missing, the exception is caught and head id 1 is used.
                        loginParam.HeadId = receviePacket.GetField((int)ParamCommon.FieldNumEnum._10).GetByteVal();
                    }
                    catch
                    { loginParam.HeadId = 1; }
                }

                // The login record is updated when one already exists for these parameters and
                // written new otherwise. The ini config is then refreshed and the login result is
                // reported as normal.
                if (LoginBusiness.CLoginConfig.GetIntance().QueytFile(loginParam))
                {
                    LoginBusiness.CLoginConfig.GetIntance().UpdateFile(loginParam);
                }
                else
                {
                    LoginBusiness.CLoginConfig.GetIntance().WriteFile(loginParam);
                }

                LoginBusiness.CLoginConfig.GetIntance().UpdateIniCfg(loginParam);
                int nor = System.Convert.ToInt32(Common_s.RetunCode.NORMAL_ERROR);
                CallLoginResult(nor, true);
            }

            // 服务器请求验证用户登录密码
            if (receviePacket.PacketType == 201)
            {
                // The server's challenge string is concatenated with the stored password and
                // hashed by GetLinkEncryCode into an int. For example, challenge "abc" with
                // password "pw" hashes "abcpw". The login is then sent with that code and the
                // current status byte.
                string str = receviePacket.GetField(1).GetStringVal();

                if (str.Length < 0)
                {
                    RealComExceptionTipForm exWin = new RealComExceptionTipForm("登录挑战失败");
                    exWin.ShowDialog();
                }

                string strAddNumResult = str + loginParam.Password;

                int encryCode = LoginBusiness.CLoginHelper.GetLinkEncryCode(strAddNumResult);
                byte statusTmp = System.Convert.ToByte(loginParam.Status);

                ThreadSendLoginPacket(encryCode, statusTmp);
            }

            //处理聊吧消息
            #region 处理聊吧消息(创建、解散、修改、成员关系处理等）

            //聊吧消息
            if (receviePacket.PacketType == 1624)
            {
                DateTime sendTime = System.DateTime.Now;
                long sendTimeLong = ConvertDateTimeILong(sendTime);

                // A chat-room message carries the room id, sender id and raw content bytes in
                // fields 1 to 3.
                int barId = receviePacket.GetField(1).GetIntVal();
                int userId = receviePacket.GetField(2).GetIntVal();
                byte[] buffer = receviePacket.GetField(3).GetByteArray();
                // When no form is open for the room, the top-level tree nodes are searched for a
                // matching id and a form is created without showing it. A room that is absent from
                // the tree gets no form here.
                if (!chatBarFormList.Contains(barId))
                {
                    for (int i = 0; i < chatBarControl.ChatBarTreeView.Nodes.Count; i++)
                    {
                        if ((chatBarControl.ChatBarTreeView.Nodes[i] as ChatBarTreeNode).ChatBarInfo.BarId == barId)
                        {
                            AddChatBarForm(barId, (chatBarControl.ChatBarTreeView.Nodes[i] as ChatBarTreeNode).ChatBarInfo, false);
                            break;
                        }
                    }
                }
                // Falls back to an empty member record when the sender is not in the control's
                // member list, so the name lookup below always has an object to fill.
                ChatBarMemberInfo memberInfo = chatBarControl.GetMemberInfoByMemberId(barId, userId);
                if (memberInfo == null)
                {
                    memberInfo = new ChatBarMemberInfo();
                }

                // When the member has no name from the phone book, the registered-user table,
                // keyed by user id, supplies one if it holds this sender.
                if (string.IsNullOrWhiteSpace(memberInfo.NameInPhone))
                {
                    Hashtable registeredNamesById = new Hashtable();
                    registeredNamesById = GetAllRegistedUser(true);
                    if (registeredNamesById.ContainsKey(userId))
                    {
                        memberInfo.NameInPhone = (string)(registeredNamesById[userId]);
                    }
                }

                if (chatBarFormList.Contains(barId))
                {
                    (chatBarFormList[barId] as ChatBarForm).ThreadDispatchBarMeassage(userId, buffer, memberInfo, null);

                    // The room form is flashed for every message. The sound follows the same setting
                    // and _formState rule as private messages.
                    threadFlashChatBarForm(chatBarFormList[barId] as ChatBarForm);
                }

                if (sountSettingInfo.ifNotice_NewMsg && chatBarFormList.Contains(barId))
                {
                    if (_formState == 2)
                    {
                        SoundManager.PlaySound_Msg(sountSettingInfo.soundFilePath);
                    }
                }
            }

            //聊吧列表
            if (receviePacket.PacketType == 1628)
            {
                // The chat-room list reply removes its request entry before parsing, so the entry
                // is gone even when the JSON parse fails.
                short tranId = receviePacket.TranId;
                sendPacketList.Remove(tranId);

                string memberListJson = receviePacket.GetField(2).GetStringVal();
                try
                {
                    Hashtable intChatBarBarHt = new Hashtable();

                    LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(memberListJson);
                    // Field 2 is JSON with a "BarList" array. Each entry becomes a tree node and a
                    // vCard whose phone is the bar id and whose role is "ChatBar", so the search
                    // box can list rooms next to contacts.
                    LitJson.JsonData userStateList = jsonDoc["BarList"];
                    int userCount = userStateList.Count;
                    foreach (LitJson.JsonData jd in userStateList)
                    {
                        ChatBarInfo chatBarInfo = new ChatBarInfo();
                        chatBarInfo.BarId = (int)jd["BarID"];
                        chatBarInfo.CreatorId = (int)jd["CreateUserID"];
                        chatBarInfo.BarName = (string)jd["Name"];
                        chatBarInfo.Remarks = (string)jd["RemarkName"];
                        string TagsJson = (string)jd["Tags"];
                        // A tag parse failure is caught per room, so that room still gets a node
                        // with its tags unset.
                        try
                        {
                            LitJson.JsonData jsonDoc1 = LitJson.JsonMapper.ToObject(TagsJson);
                            LitJson.JsonData xmlMsg = jsonDoc1["BARTAGS"];
                            string[] arrTags = new string[xmlMsg.Count];
                            int index = 0;
                            foreach (LitJson.JsonData jd1 in xmlMsg)
                            {
                                arrTags[index] = (string)jd1["TAG"];
                                index++;
                            }

                            chatBarInfo.Tags = arrTags;
                        }
                        catch
                        {
                        }

                        chatBarInfo.About = (string)jd["Discription"];
                        chatBarInfo.FaceId = (byte)((int)jd["BarImageID"]);
                        chatBarInfo.Face = Common_s.DEFAULT_CHATBAR_HEAD_IMG;                       

                        chatBarInfo.Level = (int)jd["Level"];
                        chatBarInfo.VerityMode = (byte)((int)jd["IsNeedIdentify"]);

                        // Both receive flags become true only for a value of exactly 1; any other
                        // value means false.
                        if ((byte)((int)jd["IsReceiveMsg"]) == 1)
                        {
                            chatBarInfo.IsReceiveMsg = true;
                        }
                        else
                        {
                            chatBarInfo.IsReceiveMsg = false;
                        }
                        if ((byte)((int)jd["IsReceiveImage"]) == 1)
                        {
                            chatBarInfo.IsReceivePictures = true;
                        }
                        else
                        {
                            chatBarInfo.IsReceivePictures = false;
                        }
                        
                        // A room is marked as the user's own only when its creator id matches
                        // Common_s.CurrUserId, which the login-accepted branch sets.
                        if (chatBarInfo.CreatorId==Common_s.CurrUserId)
                        {
                            chatBarInfo.IsCreator = true;
                        }

                        chatBarControl.AddBarNodeDelegate(chatBarInfo, false);

                        vCard chatBarVCard = new vCard();
                        chatBarVCard.Phones.Add(new vCardPhone(chatBarInfo.BarId.ToString()));
                        chatBarVCard.FormattedName = chatBarInfo.BarName + "(聊吧)";
                        chatBarVCard.Role = "ChatBar";

                        // Hashtable.Add throws on a repeated BarId. That exception goes to the
                        // outer catch, which skips the remaining rooms, the search-box update and
                        // the offline-message request.
                        intChatBarBarHt.Add(chatBarInfo.BarId, chatBarVCard);
                    }
                    contactSearchTextBox.AddOrDeleteParam(intChatBarBarHt, true, 0);
                    // Offline chat-room messages are requested only after the room list has
                    // loaded, and their reply is handled by the offline-message branch below.
                    sendPacketToChatServer.SendPacket_GetOfflineMsgs();
                }
                catch
                {
                }
            }

            //与聊吧有关的联系人自建聊吧信息
            if (receviePacket.PacketType == 1601)
            {
                // A room-creation reply carries only the new id, name and description. The creator
                // id, face, tags, verify mode and level are read back from fields 1, 3, 4, 6 and 7
                // of the client's own request.
                short tranId = receviePacket.TranId;
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);

                ChatBarInfo chatBarInfo = new ChatBarInfo();

                chatBarInfo.BarId = receviePacket.GetField(1).GetIntVal();
                chatBarInfo.CreatorId = sendPacket.GetField(1).GetIntVal();
                chatBarInfo.BarName = receviePacket.GetField(2).GetStringVal();

                string TagsJson = sendPacket.GetField(4).GetStringVal();
                string[] arrTags = new string[0];

                try
                {
                    // When the tags JSON fails to parse, the room keeps tags filled up to that
                    // point, or the empty array it started with.
                    LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(TagsJson);
                    LitJson.JsonData xmlMsg = jsonDoc["BARTAGS"];
                    arrTags = new string[xmlMsg.Count];
                    int index = 0;
                    foreach (LitJson.JsonData jd in xmlMsg)
                    {
                        int tempVar = arrTags.Length;
                        arrTags[index++] = (string)jd["TAG"];
                    }
                }
                catch { }
                chatBarInfo.Tags = arrTags;
                chatBarInfo.About = receviePacket.GetField(3).GetStringVal();
                chatBarInfo.FaceId = sendPacket.GetField(3).GetByteVal();
                chatBarInfo.Level = sendPacket.GetField(7).GetIntVal();
                chatBarInfo.VerityMode = sendPacket.GetField(6).GetByteVal();

                // A new room starts with messages and pictures both enabled and with the user as
                // creator. Both the created and joined counters grow by one.
                chatBarInfo.IsReceiveMsg = true;
                chatBarInfo.IsReceivePictures = true;

                chatBarInfo.IsCreator = true;
                Common_s.CurrUser_CreateBarSum++;
                Common_s.CurrUser_JoinBarSum++;

                chatBarControl.AddBarNodeDelegate(chatBarInfo, true);

                AddOrDeleteChatBarInfoToSearchCtrl(chatBarInfo, true, 0);
            }

            //聊吧--邀请成功
            if (receviePacket.PacketType == 1633)
            {
                short tranId = receviePacket.TranId;
                sendPacketList.Remove(tranId);

                // After an invitation succeeds, field 2 lists the members who actually joined
                // under "JOINEDLIST". When parsing fails, only the ids read so far reach
                // InviteSuccDelegate.
                int barId = receviePacket.GetField(1).GetIntVal();
                string inForceMemJson = receviePacket.GetField(2).GetStringVal();
                int[] inforceMembers = new int[0];

                ArrayList conList = new ArrayList();
                try
                {
                    LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(inForceMemJson);
                    LitJson.JsonData userStateList = jsonDoc["JOINEDLIST"];
                    foreach (LitJson.JsonData jd in userStateList)
                    {
                        conList.Add((int)jd["ID"]);
                    }
                }
                catch
                {        
                }
                chatBarControl.InviteSuccDelegate(barId, conList);
            }

            //聊吧--聊吧申请加入结果 自己收到的
            if (receviePacket.PacketType == 1603)
            {
                short tranId = receviePacket.TranId;
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);

                int barId = receviePacket.GetField(1).GetIntVal();
                string barName = receviePacket.GetField(2).GetStringVal();
                byte sex = receviePacket.GetField(3).GetByteVal();
                int memberId = receviePacket.GetField(4).GetIntVal();
                string memberName = receviePacket.GetField(5).GetStringVal();
                // The result code of the user's own join attempt is in field 6. Only for code 6 is
                // the inviter id read back from request field 2; otherwise it stays 0.
                byte returnCode = receviePacket.GetField(6).GetByteVal();
                int inviteUserId = 0;
                if (returnCode == 6)
                {
                    try
                    {
                        inviteUserId = sendPacket.GetField(2).GetIntVal();
                    }
                    catch
                    { }
                }
                SuccTipHandle_ForOwn(returnCode, barId, barName, sex, memberId, memberName, inviteUserId);

                // This sound uses the system-message setting, not the new-message one.
                if (sountSettingInfo.ifNotice_SysMsg)
                {
                    SoundManager.PlaySound_OnLine(sountSettingInfo.soundFilePath);
                }
            }

            //聊吧--退出、解散聊吧广播  筛选之后自己收到的退出解散广播直接向服务器请求其他广播信息
            if (receviePacket.PacketType == 1605)
            {
                short tranId = receviePacket.TranId;
                sendPacketList.Remove(tranId);

                int barId = receviePacket.GetField(1).GetIntVal();
                // Field 4 selects the broadcast: 2 dismisses the room and also removes it from
                // search, 1 or 4 has a member leave or be removed, and 3 adds a member named in
                // field 5. Any other value is ignored.
                byte operate = receviePacket.GetField(4).GetByteVal();

                if (operate == 2)
                {
                    int memberId = receviePacket.GetField(2).GetIntVal();
                    string barName = receviePacket.GetField(3).GetStringVal();
                    chatBarControl.BarBeDismissedHandle(barId, memberId, barName);
                    AddOrDeleteChatBarInfoToSearchCtrl(null, false, barId);
                }
                else if (operate == 1 || operate == 4)
                {
                    int memberId = receviePacket.GetField(2).GetIntVal();
                    string barName = receviePacket.GetField(3).GetStringVal();
                    chatBarControl.SomeOneQuitBarOrKickHandle(barId, memberId, barName);
                }
                else if (operate == 3)
                {
                    string memberName = receviePacket.GetField(5).GetStringVal();
                    chatBarControl.SomeOneJoinBarHandle(barId, memberName);
                }
            }

            //聊吧--加入申请、
            if (receviePacket.PacketType == 1609)
            {
                // A join request addressed to a room owner carries the room, the requester id and
                // the requester name. It is handed on for the owner to answer.
                int barId = receviePacket.GetField(1).GetIntVal();
                int memberId = receviePacket.GetField(2).GetIntVal();
                string memberName = receviePacket.GetField(3).GetStringVal();

                AskForJoinTipHandle_ForMaster(barId, memberId, memberName);
            }

            //聊吧--聊吧想关标签
            if (receviePacket.PacketType == 1626)
            {
                short tranId = receviePacket.TranId;
                // The tags reply removes its request entry before any parsing, and errors in its
                // "TAGSLIST" JSON are swallowed.
                sendPacketList.Remove(tranId);
                string barTagsJson = receviePacket.GetField(2).GetStringVal();
                string[] arrtags = new string[0];
                try
                {
                    LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(barTagsJson);
                    LitJson.JsonData userStateList = jsonDoc["TAGSLIST"];
                    foreach (LitJson.JsonData jd in userStateList)
                    {
                        int tempVar = arrtags.Length;
                        arrtags[tempVar] = (string)jd["TAG"];
                    }
                }
                catch { }
            }
            //查询聊吧成员在线情况
            if (receviePacket.PacketType == 1632)
            {
                short tranId = receviePacket.TranId;
                string barMemberStatus = receviePacket.GetField(1).GetStringVal();
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);
                int barId = 0;
                // The room id comes from field 2 of the original request. When the request or that
                // field is missing, 0 is used.
                if (sendPacket != null && sendPacket.GetField(2) != null)
                {
                    barId = sendPacket.GetField(2).GetIntVal();
                }

                try
                {
                    Hashtable stateHT = new Hashtable();

                    LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(barMemberStatus);
                    LitJson.JsonData userStateList = jsonDoc["USERONLINELIST"];
                    // The "USERONLINELIST" entries become a map from user id to state byte, and a
                    // repeated id keeps its first state.
                    foreach (LitJson.JsonData jd in userStateList)
                    {
                        int userId0 = (int)jd["ID"];
                        byte state0 = (byte)((int)jd["STATE"]);

                        if (!stateHT.Contains(userId0))
                        {
                            stateHT.Add(userId0, state0);
                        }
                    }

                    // Table form of the status handler: id and state are 0 and the map is filled.
                    // The single-member status branch below uses the opposite form.
                    GetBarMemberStatusHandle(barId, 0, 0, stateHT);
                }
                catch
                {
                }
            }

            //聊吧--成员列表
            if (receviePacket.PacketType == 1630)
            {
                short tranId = receviePacket.TranId;
                int barId = receviePacket.GetField(1).GetIntVal();
                //聊吧成员数
                int memNumber = receviePacket.GetField(2).GetIntVal();
                string memListJson = receviePacket.GetField(3).GetStringVal();
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);

                // The room id read from field 1 of the reply is overwritten by field 1 of the
                // original request, so the request decides which room the list is stored under.
                barId = sendPacket.GetField(1).GetIntVal();
                #region //联系人电话
                Hashtable registeredNamesById = new Hashtable();
                // Registered users keyed by user id, used below to decide which members are known
                // contacts and to fill their phone-book names.
                registeredNamesById = GetAllRegistedUser(true);
                #endregion
                try
                {
                    Hashtable allMemHt = new Hashtable();

                    LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(memListJson);
                    LitJson.JsonData userStateList = jsonDoc["GROUPMEMBER"];
                    foreach (LitJson.JsonData jd in userStateList)
                    {
                        int userId0 = (int)jd["UserId"];
                        string phone = (string)jd["Phone"];
                        string nickName = (string)jd["NickName"];
                        string mood = (string)jd["Heart"];
                        string birthday = (string)jd["Birthday"];                 
                        byte sex = (byte)((int)jd["Sex"]);
                        int sysHeadId = (int)jd["SysHeadID"];

                        ChatBarMemberInfo memberInfo = new ChatBarMemberInfo();
                        memberInfo.BarId = barId;
                        memberInfo.NickName = nickName;
                        memberInfo.UserId = userId0;
                        memberInfo.Sex = sex;
                        memberInfo.PhoneNum = phone;
                        // The phone from the JSON is immediately replaced by the local lookup from
                        // user id, so only the local mapping ends up in PhoneNum.
                        memberInfo.PhoneNum = GetPhoneNumByUserId(userId0);
                        // A birthday that is not a numeric string is stored as 0.
                        long birthdayVal;
                        memberInfo.Birthday = long.TryParse(birthday, out birthdayVal) ? birthdayVal : 0;
                        memberInfo.HeadId = sysHeadId;
                        memberInfo.Head = Common_s.GetSysImageById(memberInfo.HeadId, 2);
                        memberInfo.Mood = mood;

                        // Known contacts and the user themselves are marked as not strangers. For
                        // the user, NameInPhone is null unless their own id is also in the
                        // registered table.
                        if (registeredNamesById.ContainsKey(userId0) || userId0 == Common_s.CurrUserId)
                        {
                            memberInfo.IsStranger = false;
                            memberInfo.NameInPhone = (string)(registeredNamesById[userId0]);
                        }

                        // A repeated member id keeps its first record.
                        if (!allMemHt.ContainsKey(userId0))
                        {
                            allMemHt.Add(userId0, memberInfo);
                        }
                    }

                    chatBarControl.SetMemberListByBarId(barId, allMemHt);

                }
                catch
                {
                }
            }

            //查询聊吧属性
            if (receviePacket.PacketType == 1616)
            {
                short tranId = receviePacket.TranId;
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);

                ChatBarInfo chatBarInfo = new ChatBarInfo();
                // A room-properties reply carries everything in fields 1 to 11, so unlike the
                // creation reply nothing is read back from the request.
                chatBarInfo.BarId = receviePacket.GetField(1).GetIntVal();
                chatBarInfo.CreatorId = receviePacket.GetField(2).GetIntVal();
                chatBarInfo.BarName = receviePacket.GetField(3).GetStringVal();
                chatBarInfo.Remarks = receviePacket.GetField(4).GetStringVal();
                string TagsJson = receviePacket.GetField(5).GetStringVal();
                string[] arrTags = new string[0];

                try
                {
                    LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(TagsJson);
                    LitJson.JsonData xmlMsg = jsonDoc["BARTAGS"];
                    arrTags = new string[xmlMsg.Count];
                    int index = 0;
                    foreach (LitJson.JsonData jd in xmlMsg)
                    {
                        int tempVar = arrTags.Length;
                        arrTags[index++] = (string)jd["TAG"];
                    }
               }
                catch 
                { }

                chatBarInfo.Tags = arrTags;
                chatBarInfo.About = receviePacket.GetField(6).GetStringVal();
                chatBarInfo.FaceId = receviePacket.GetField(7).GetByteVal();
                // Level is read as a byte here, whereas the list and search replies read it from
                // JSON as an int.
                chatBarInfo.Level = receviePacket.GetField(8).GetByteVal();
                chatBarInfo.VerityMode = receviePacket.GetField(9).GetByteVal();

                byte isReceiveMsg = receviePacket.GetField(10).GetByteVal();
                // Each receive flag is set to false only when its byte is 0; otherwise it keeps
                // the ChatBarInfo default.
                if(isReceiveMsg==0)
                {
                    chatBarInfo.IsReceiveMsg = false;
                }
                byte isReceivePictures = receviePacket.GetField(11).GetByteVal();
                if (isReceivePictures == 0)
                {
                    chatBarInfo.IsReceivePictures = false;
                }

                // The tree node is updated with mode 0.
                chatBarControl.ModifyBarNodeDelegate(chatBarInfo, 0);               
            }
            #endregion

            //聊吧--搜索结果
            if (receviePacket.PacketType == 1608)
            {
                short tranId = receviePacket.TranId;
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);
                int resultNum = receviePacket.GetField(1).GetIntVal();
                // Zero or negative results report an empty search, passed as page count 1, a null
                // list and total 0.
                if (resultNum <= 0)
                {
                    chatBarControl.SearchChatBarSuccHandle(1, null, 0);
                }
                else
                {
                    int pageSum1 = receviePacket.GetField(2).GetIntVal();
                    string resultJson = receviePacket.GetField(3).GetStringVal();
                    try
                    {
                        Hashtable allInfoHt = new Hashtable();
                        ArrayList list = new ArrayList();
                        LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(resultJson);
                        // Field 3 holds "RESULTLIST" JSON. The list keeps server order and any
                        // repeats, and a tag parse failure leaves only that room without tags.
                        LitJson.JsonData userStateList = jsonDoc["RESULTLIST"];
                        foreach (LitJson.JsonData jd in userStateList)
                        {
                            ChatBarInfo chatBarInfo = new ChatBarInfo();

                            chatBarInfo.BarId = (int)jd["BarId"];
                            chatBarInfo.BarName = (string)jd["BarName"];
                            string tags = (string)jd["Tags"];
                            try
                            {
                                LitJson.JsonData jsonDoc1 = LitJson.JsonMapper.ToObject(tags);
                                LitJson.JsonData tagDoc = jsonDoc1["BARTAGS"];
                                string[] arrTags = new string[tagDoc.Count];
                                int index = 0;
                                foreach (LitJson.JsonData jd1 in tagDoc)
                                {
                                    arrTags[index] = (string)jd1["TAG"];
                                    index++;
                                }
                                chatBarInfo.Tags = arrTags;
                            }
                            catch { }
                            chatBarInfo.FaceId = (byte)((int)jd["BarImageID"]);
                            chatBarInfo.Level = (int)jd["Level"];
                            chatBarInfo.VerityMode = (byte)((int)jd["IsNeedIdentify"]);
                            chatBarInfo.About = (string)jd["BarInstruction"];
                            chatBarInfo.MemberCurrSum = (int)jd["BarCurrentNumber"];
                            chatBarInfo.MaxNumber = (int)jd["BarMaxNumber"];

                            list.Add(chatBarInfo);
                            if (!allInfoHt.Contains(chatBarInfo.BarId))
                            {
                                allInfoHt.Add(chatBarInfo.BarId, chatBarInfo);
                            }
                        }

                        // The page count from field 2 and the total from field 1 are passed with
                        // the list. An exception anywhere in the loop drops the whole result.
                        chatBarControl.SearchChatBarSuccHandle(pageSum1, list, resultNum);
                    }
                    catch
                    { }


                }
            }
            //聊吧--结果处理--新成员加入聊吧广播
            if (receviePacket.PacketType == 1621)
            {
                int barId = receviePacket.GetField(1).GetIntVal();
                int memberId = receviePacket.GetField(2).GetIntVal();
                string memberName = receviePacket.GetField(3).GetStringVal();
                // A friend request raised inside a room carries the room, the member, the member's
                // name and the inviter. Field 5, the verification text, is optional and defaults
                // to empty.
                int inviterId = receviePacket.GetField(4).GetIntVal();
                string verity = "";
                try
                {
                    verity = receviePacket.GetField(5).GetStringVal();
                }
                catch
                { }

                BeAskedForMakeFriendsHandle(barId, memberId, memberName, inviterId, verity);
            }

            //聊吧--结果处理--(新成员)加入聊吧请求结果
            if (receviePacket.PacketType == 1634)
            {
                short tranId = receviePacket.TranId;
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);

                int barId = receviePacket.GetField(1).GetIntVal();
                int memberId = receviePacket.GetField(2).GetIntVal();
                byte result = receviePacket.GetField(5).GetByteVal();
                string addFriendReson = "";
                // The reason text in field 3 is read only when the result byte is 1; for any other
                // result it stays empty.
                if (result == 1)
                {
                    addFriendReson = receviePacket.GetField(3).GetStringVal();
                }
                int requesterId = receviePacket.GetField(4).GetIntVal();
                chatBarControl.MakeFriendsReponeseResultHandle(barId, result, requesterId, addFriendReson);

            }

            //聊吧--获取离线消息
            if (receviePacket.PacketType == 1641)
            {
                
                short tranId = receviePacket.TranId;
                CFusionPacket sendPacket = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);
                string offLinesMsgJson = receviePacket.GetField(1).GetStringVal();

                // The reply is skipped only when the text starts with "null". For example, "null"
                // is skipped, while "{\"OFFLINEMESSAGE\":[]}" is parsed.
                if (offLinesMsgJson.IndexOf("null") != 0)
                {
                    try
                    {
                        Hashtable idPhoneToVCardHt = new Hashtable();
                        idPhoneToVCardHt = GetAllRegistedUser(true);

                        Hashtable offlineMsgHt = new Hashtable();
                        ArrayList list = new ArrayList();
                        LitJson.JsonData jsonDoc = LitJson.JsonMapper.ToObject(offLinesMsgJson);
                        LitJson.JsonData userStateList = jsonDoc["OFFLINEMESSAGE"];
                        foreach (LitJson.JsonData jd in userStateList)
                        {
                            ChatBarInfo barInfo = new ChatBarInfo();
                            int barId = (int)jd["TalkBarId"];
                            int sendType = (int)jd["SendType"];
                            int contentId = -1;
                            string contentPhone = "";
                            string contentShareProductId = "";
                            // SendType decides what Content holds: an int id for types 1 and 2, a
                            // phone for type 3, and a shared product id for type 6. Any other type
                            // leaves all three empty, and the id then reaches the handler as the
                            // string "-1".
                            if (sendType == 1 || sendType == 2)
                            {
                                contentId = (int)jd["Content"];
                            }
                            else if (sendType == 3)
                            {
                                contentPhone = (string)jd["Content"];
                            }
                            else if (sendType == 6)//联系人分享商品id
                            {
                                contentShareProductId = (string)jd["Content"];
                            }
                            string barName = (string)jd["TalkBarName"];
                            int senderId = (int)jd["SenderId"];
                            string nameForMe = (string)jd["SenderName"];
                            string timeStr = (string)jd["SendTime"];
                            // The same offlineMsgHt instance is passed for every entry of this
                            // reply. An exception in any entry stops the remaining ones.
                            OfflineMsgsHandle(barId, barName, senderId, nameForMe, timeStr, contentId.ToString(), sendType, receviePacket, offlineMsgHt, contentPhone, contentShareProductId);
                        }
                    }
                    catch
                    { }
                }
            }



            if (receviePacket.PacketType == 1619)
            {
                // Stranger details are taken from fields 1, 2, 3 and 5; field 4 is not read.
                int userId = receviePacket.GetField(1).GetIntVal();
                string nickName = receviePacket.GetField(2).GetStringVal();
                string heart = receviePacket.GetField(3).GetStringVal();
                byte sex = receviePacket.GetField(5).GetByteVal();

                short tranId = receviePacket.TranId;
                CFusionPacket sendPacketHold = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);

                ShowStrangerInfoHandler(userId, sex, nickName, heart);
            }

            if (receviePacket.PacketType == 1635)
            {
                // A single member's status change uses the other form of GetBarMemberStatusHandle,
                // with the user id and state given and a null map. It is the last branch before
                // every remaining packet reaches packetTimer_.ParasePacket.
                int barId = receviePacket.GetField(1).GetIntVal();
                int userId = receviePacket.GetField(2).GetIntVal();
                byte state = receviePacket.GetField(3).GetByteVal();
                short tranId = receviePacket.TranId;
                CFusionPacket sendPacketHold = (CFusionPacket)sendPacketList[tranId];
                sendPacketList.Remove(tranId);

                GetBarMemberStatusHandle(barId, userId, state, null);

            }
            //聊吧--数据包处理
            packetTimer_.ParasePacket(receviePacket);
        }
        #endregion
    }
}
