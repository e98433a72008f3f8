/*
 * Decodes one packet from the phone and, by its numeric type, updates the form's shared contact,
 * message and call-log collections, its list panels and its status displays. The branches are
 * separate if-tests, so every packet passes every test and only the matching ones act. Some steps
 * chain requests: the end of a contact load (1002) runs login and asks for messages, and the end
 * of a message load (2002) asks for call logs, storage space and device information. Answers of
 * type 1 (success) and 0 (failure) find the request that caused them in sendPacketList, keyed by
 * transaction id. Refresh packets in the 27xx range share the isBeginFresh flag, so old data is
 * cleared once per refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Microsoft.Win32;
using System.Collections;
using System.IO;
using System.Management;
using System.Drawing.Imaging;



using MelsaRia.VallaZaForm;

using MelsaRia.VallaZaControl;

using VallaZaVcard;
using PelbeRia;


using CSearchLib;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;


using System.Net.Security;
using System.Security.Cryptography.X509Certificates;


using System.Data.SQLite;
using System.Xml;

using LitJson;

using PelveRex.RealTipForm;
using PelveRex.ChatBar;

namespace PelveRex
{
    public partial class Form1 : VallaZaMainBaseForm
    {
        public void convertPacketToDo(byte[] packetByte)
        {
            // The buffer is parsed into a packet whose PacketType picks the branch below; every
            // branch here reads its fields by position, starting at 1.
            CFusionPacket cFusionPacket = new CFusionPacket();
            cFusionPacket.ReadFromBuffer(packetByte);

            // Type 2601 marks the local link as closed and copies that flag to the sender's
            // IsConnectMobile, so the two agree.
            if (cFusionPacket.PacketType == 2601)
            {
                waitedCloseResponse = true;
                isLocalConnect_ = false;
                sendPacketToMobileServer.IsConnectMobile = isLocalConnect_;
            }

            #region 1000个人通讯录联系人数据包相关
            // currentIMSICode holds the code seen last, and the value "000000" counts as unset, so
            // the first packet only records the code. A repeat of the same code runs the lock
            // handling below. A different code replaces the stored one and calls
            // ChangeMobilePhoneConnectTodo(false).
            if (cFusionPacket.PacketType == Common.PACKET_RSP_GET_IMSI)//手机开始啦
            {
                string imsiCode_tmp = cFusionPacket.GetField(1).GetStringVal();
                if (currentIMSICode.Equals("000000"))
                {
                    currentIMSICode = imsiCode_tmp;
                }
                else if (imsiCode_tmp.Equals(currentIMSICode))
                {
                    currentIMSICode = imsiCode_tmp;

                    // htLockConfirmForm is read at key 0. When a lock tip form is stored there,
                    // ThreadCheckLock is called on it and the table is emptied, so the same form
                    // is not checked again by the next packet of this type.
                    if (htLockConfirmForm != null && htLockConfirmForm[0] != null)
                    {
                        (htLockConfirmForm[0] as LockTipForm).ThreadCheckLock();
                        htLockConfirmForm.Clear();
                    }

                    if (_formState == 2)
                    {
                        #region 顶部状态栏

                        #endregion
                    }
                    // In form state 3 the lock is lifted. With no-password login the lock panel is
                    // removed and no-password entry is set up; otherwise the login path removes
                    // the lock form.
                    if (_formState == 3)
                    {
                        if (isLoginNoPassword)
                        {
                            threadRemoveControl(lockPanel);
                            threadSetNoPasswordEnter();
                        }
                        else
                        {
                            ThreadRemoveLockFormWithLogin();
                        }
                    }
                }
                else
                {
                    currentIMSICode = imsiCode_tmp;
                    ChangeMobilePhoneConnectTodo(false);
                }
            }
            if (cFusionPacket.PacketType == Common.PACKET_RES_CONTACT_COUNT)
            {
                // A full contact load starts here. All five contact collections are emptied before
                // the 1001 packets refill them, and the count the phone announces is kept in
                // initContactCount.
                htFirstLetterVcards.Clear();
                firstLetterArrayList.Clear();
                htVcards.Clear();
                _htPhoneNumVcards.Clear();
                htLocalityList.Clear();

                string packetContactCou = cFusionPacket.GetField(1).GetStringVal();
                initContactCount = Int32.Parse(packetContactCou);
            }
            if (cFusionPacket.PacketType == Common.PACKET_RES_CONTACT_LIST)
            {
                // Each 1001 packet carries one contact as vCard text. It is normalised by
                // ParseVCardString and added with the second argument true. The 2701 refresh path
                // passes false and skips the normalisation. contactInfo is reset afterwards, so
                // the text is not held between packets.
                contactInfo = cFusionPacket.GetField(1).GetStringVal();
                contactInfo = Common_s.ParseVCardString(contactInfo);

                addContactToListPanel(contactInfo,true);
                contactInfo = null;
            }
            if (cFusionPacket.PacketType == Common.PACKET_RES_CONTACT_LIST_OVER)
            {
                // Type 1002 ends the load. The first-letter list is sorted so the grouped panel
                // draws its sections in order, and both contact panels are rebuilt. Only then does
                // login run and the message list get requested, so the message request follows a
                // complete contact set.
                firstLetterArrayList.Sort();

                int firstLetterCou = firstLetterArrayList.Count;

                contactlistPanel.threadInitContact();

                contactlistPanel.drawContacts(firstLetterArrayList);

                localContactlistPanel.threadInitContact();
                localContactlistPanel.drawContacts(htLocalityList);

                // recentlyControlPanel may be null at this point, so it is redrawn only when it
                // exists.
                if (recentlyControlPanel != null)
                {
                    recentlyControlPanel.drawContacts();
                }

                doLoginByMobileThread();

                sendPacketToMobileServer.sendGetMessageListPacket();
            }
            if (cFusionPacket.PacketType == Common.PACKET_RSV_FRESH_CONTACT_LIST)//新增联系人 
            {
                // Type 2701 adds one contact during a refresh. isBeginFresh is shared with the
                // 2702, 2703 and 2705 branches. Whichever of them runs first after the flag is set
                // clears its own collections and turns the flag off, so later packets in the batch
                // append instead of clearing.
                if (isBeginFresh)
                {
                    htFirstLetterVcards.Clear();
                    firstLetterArrayList.Clear();
                    htVcards.Clear();
                    _htPhoneNumVcards.Clear();
                    htLocalityList.Clear();
                }
                isBeginFresh = false;
                contactInfo = cFusionPacket.GetField(1).GetStringVal();

                addContactToListPanel(contactInfo,false);
            }
            if (cFusionPacket.PacketType == Common.PACKET_RSV_FRESH_CONTACT_LIST_OVER)//新增联系人 
            {
                if (isBeginFresh)
                {
                    htFirstLetterVcards.Clear();
                    firstLetterArrayList.Clear();
                    htVcards.Clear();
                    _htPhoneNumVcards.Clear();
                    htLocalityList.Clear();
                }
                isBeginFresh = false;

                // Type 2702 ends a contact refresh: the letters are sorted and both panels are
                // refreshed from the rebuilt collections.
                firstLetterArrayList.Sort();

                contactlistPanel.threadFreshContact(firstLetterArrayList);

                localContactlistPanel.threadFreshContact(htLocalityList);

                // top.freshOver(false) is called whichever menu state is selected.
                if (menuControl.SelectedState == 2 || menuControl.SelectedState == 5)
                {
                    top.freshOver(false);
                }
                else
                {
                    top.freshOver(false);
                }
                ResetLocalContactPanel();
                #region 查询手机是否真实用户------------------
                // When IsConnect is set, every cached contact whose number from
                // getPhoneNumberFromVcard is exactly 11 characters is collected, and the whole set
                // goes to the chat server in one query with the flag true. A 7-character number
                // such as 5551234 is left out. If no number qualifies, an empty array is sent.
                if (IsConnect)
                {
                    ArrayList alPhoneNum = new ArrayList();
                    foreach (DictionaryEntry dicEntry in htVcards)
                    {
                        vCard vcardTmp = (vCard)dicEntry.Value;
                        string strPhoneTmp = "";
                        strPhoneTmp = Common.getPhoneNumberFromVcard(vcardTmp);
                        if (strPhoneTmp.Length == 11)
                        {
                            alPhoneNum.Add(strPhoneTmp);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    string[] strPhArray = new string[alPhoneNum.Count];
                    for (int i = 0; i < alPhoneNum.Count; i++)
                    {
                        strPhArray[i] = (string)alPhoneNum[i];
                    }
                    sendPacketToChatServer.sendPacketQueryIsReal(strPhArray, true);
                }
                #endregion
                #region 向搜索窗口框添加聊吧数据
                // Joined chat bars are added to the search box as pseudo-contacts. Each one gets a
                // vCard whose only phone is the bar id, whose name ends in (聊吧) and whose Role is
                // ChatBar, stored under BarId. Hashtable.Add throws if two bars share an id.
                Hashtable hBars = chatBarControl.GetAllJoinedBar();
                Hashtable htVcards_bar = new Hashtable();
                
                foreach (DictionaryEntry item in hBars)
                {
                    ChatBarInfo itemVal = (ChatBarInfo)item.Value;

                    vCard vcardTmp = new vCard();
                    vcardTmp.Phones.Add(new vCardPhone(itemVal.BarId.ToString()));
                    vcardTmp.FormattedName = itemVal.BarName + "(聊吧)";
                    vcardTmp.Role = "ChatBar";
                    htVcards_bar.Add(itemVal.BarId, vcardTmp);
                }
                contactSearchTextBox.AddOrDeleteParam(htVcards_bar, true, 0);
                #endregion

                #region 初始化头像显示类型及同步偏好---请求服务器偏好时---20130103
                // 获取INI中缓存的偏好
                try
                {
                    // The cached head-image preference is read from the INI file. A value of 0
                    // turns server images on and 1 turns them off. Any other number leaves
                    // _isShowServerImage unchanged but is still passed to SwitchHeadShowType. A
                    // missing key or non-numeric text makes int.Parse throw, and the empty catch
                    // then skips the switch entirely.
                    INIClass iniClass = new INIClass(Common_s.INICONFIG_FILE_PATH);
                    string strValue = iniClass.IniReadValue("HeadShowAndSyncSet", "ShowType");
                    int iValue = int.Parse(strValue);
                    if (iValue == 0)
                    {
                        _isShowServerImage = true;
                    }
                    else if (iValue == 1)
                    {
                        _isShowServerImage = false;
                    }
                    #region 数据初始化时根据INI配置文件头像显示情况更改头像显示状态
                    SwitchHeadShowType(iValue);
                    #endregion
                }
                catch { }
                #endregion
            }
            if (cFusionPacket.PacketType == Common.PACKET_RES_MESSAGE_COUNT)
            {
                // Type 2010 only updates initContactCount. Unlike 1010, it does not clear the
                // contact collections.
                string packetContactCou = cFusionPacket.GetField(1).GetStringVal();
                initContactCount = Int32.Parse(packetContactCou);
            }
            #endregion

            #region 5000个聊天记录相关
            if (cFusionPacket.PacketType == Common.PACKET_RES_MESSAGE_LIST)
            {
                // Each 2001 packet carries one message for addMsgToMessagePanelControl. The 2002
                // branch below builds its views only from messageSort and htMessageSort.
                messageInfo = cFusionPacket.GetField(1).GetStringVal();
                addMsgToMessagePanelControl(messageInfo);
                messageInfo = "";
            }
            if (cFusionPacket.PacketType == Common.PACKET_RES_MESSAGE_LIST_OVER)
            {
                // Type 2002 ends the message load. messageSort is sorted and then walked from its
                // last entry to its first, and each key finds its SMSMessage in htMessageSort.
                messageSort.Sort();

                for (int i = messageSort.Count - 1; i >= 0; --i)//最终版的实现2012-11-23
                {
                    string strOneMsg = messageSort[i].ToString();

                    SMSMessage smTmp = (SMSMessage)htMessageSort[strOneMsg];
                    long lDateTmp = 0;
                    lDateTmp = Common.getMessageDateByMsg(smTmp);
                    int iTypeTmp = 0;
                    iTypeTmp = Common.getMessageTypeByMsg(smTmp);

                    // htMessages is keyed by message ID, and Add throws if that ID is already
                    // present, so these collections must be empty when a load starts. htSmsAll
                    // uses its own current Count as the key, which gives indexes 0, 1, 2 in
                    // insertion order.
                    htMessages.Add(smTmp.ID.ToString(), smTmp);
                    htSmsAll.Add(htSmsAll.Count, smTmp);
                    // A message whose getMessageTypeByMsg result is 0 stays in htMessages and
                    // htSmsAll but gets no date grouping.
                    if (iTypeTmp != 0)
                    {
                        #region 按时间组装数据
                        // Messages are grouped under a composite key of the form
                        // date$address#type. For example, date 12345, address 5551234 and type 3
                        // give "12345$5551234#3". The first message for a key creates its list and
                        // appends the key to dateMessageArrayList; later messages only join that
                        // list.
                        string strKey = lDateTmp.ToString() + "$" + smTmp.ADR + "#" + iTypeTmp;
                        ArrayList alTmpList = new ArrayList();
                        // The bare date string is also appended once per date. When the date has
                        // at most five characters, as the parsing below assumes, the length check
                        // in the next loop skips these short entries.
                        if (!dateMessageArrayList.Contains(lDateTmp.ToString()))
                        {
                            dateMessageArrayList.Add(lDateTmp.ToString());
                        }

                        if (htDateMessages[strKey] != null)
                        {
                            alTmpList = (ArrayList)htDateMessages[strKey];
                            alTmpList.Add(smTmp);
                            htDateMessages[strKey] = alTmpList;
                        }
                        else
                        {
                            alTmpList.Add(smTmp);
                            htDateMessages.Add(strKey, alTmpList);
                            dateMessageArrayList.Add(strKey);
                        }
                        #endregion
                    }
                }


                #region 最优处理方案
                // A second pass in ascending key order builds htSMSbyID. It holds one Stack per
                // address with types 11, 12, 21 and 22 only, so the message with the highest sort
                // key ends up on top.
                for (int i = 0; i <= messageSort.Count - 1; ++i)//最终版的实现2012-11-23
                {
                    string strOneMsg = messageSort[i].ToString();
                    SMSMessage smTmp = (SMSMessage)htMessageSort[strOneMsg];
                    if (smTmp.TYPE == 11 || smTmp.TYPE == 12 || smTmp.TYPE == 21 || smTmp.TYPE == 22)
                    {
                        Stack stkTmp = new Stack();
                        if (htSMSbyID[smTmp.ADR] != null)
                        {
                            stkTmp = (Stack)htSMSbyID[smTmp.ADR];
                            stkTmp.Push(smTmp);
                            htSMSbyID[smTmp.ADR] = stkTmp;
                        }
                        else
                        {
                            stkTmp.Push(smTmp);
                            htSMSbyID.Add(smTmp.ADR, stkTmp);
                        }
                    }
                }

                // Reversing the list and then walking it from the end visits the entries in the
                // order they were added.
                dateMessageArrayList.Reverse();

                Hashtable htMsgOne = new Hashtable();
                ArrayList alDate = new ArrayList();//的类似：“2012080110$0$3”
                Hashtable htDateOne = new Hashtable();

                // Each composite key is split: the date is the text before the first "$", and the
                // type is the single character after the last "#". With "12345$5551234#3" this
                // gives date 12345 and dateTypeStr "123453". The lists of all addresses that share
                // a date and type are gathered under that dateTypeStr in htMsgOne, and alDate
                // keeps each dateTypeStr once, in first-seen order.
                for (int i = dateMessageArrayList.Count - 1; i >= 0; --i)
                {
                    string strTmep = dateMessageArrayList[i].ToString();
                    if (strTmep.Length <= 5)
                    {
                        continue;
                    }
                    int iLastPoint = strTmep.IndexOf("$");
                    string strFirstDate = strTmep.Substring(0, iLastPoint);
                    long longDateStr = long.Parse(strFirstDate);
                    int strType = strTmep.LastIndexOf("#");

                    ArrayList alTmpList = new ArrayList();
                    alTmpList = (ArrayList)htDateMessages[strTmep];

                    ArrayList alTmpSum = new ArrayList();

                    string dateTypeStr = longDateStr.ToString() + strTmep.Substring(strType + 1, 1);

                    if (!alDate.Contains(dateTypeStr))
                    {
                        alDate.Add(dateTypeStr);
                    }

                    if (htMsgOne[dateTypeStr] != null)
                    {
                        alTmpSum = (ArrayList)htMsgOne[dateTypeStr];
                        alTmpSum.Add(alTmpList);
                        htMsgOne[dateTypeStr] = alTmpSum;
                    }
                    else
                    {
                        alTmpSum.Add(alTmpList);
                        htMsgOne.Add(dateTypeStr, alTmpSum);
                    }
                }

                // Each dateTypeStr is split again by position: its first five characters are the
                // date and the sixth is the type, so the date part must be exactly five digits.
                // "123453" draws a panel of type 3 for date 12345. A sixth character other than 1
                // to 4 leaves the type at 0.
                for (int i = 0; i < alDate.Count; i++)
                {
                    string strOnekey = alDate[i].ToString();

                    if (strOnekey.Length > 5)
                    {
                        string datedata = strOnekey.Substring(0, 5);
                        long longdatedata = long.Parse(datedata);

                        string typeText = strOnekey.Substring(5, 1);

                        ArrayList msgList = new ArrayList();
                        msgList = (ArrayList)htMsgOne[strOnekey];

                        int msgType = 0;
                        if (typeText.Equals("1"))
                        {
                            msgType = 1;
                        }
                        if (typeText.Equals("2"))
                        {
                            msgType = 2;
                        }
                        if (typeText.Equals("3"))
                        {
                            msgType = 3;
                        }
                        if (typeText.Equals("4"))
                        {
                            msgType = 4;
                        }
                        // One date panel is drawn for each date and type, holding one message list
                        // per address and sized to the list panel's width.
                        messagePanelControl.threadDrawDatePanel(msgType, longdatedata, listPanel.Size.Width, msgList);
                    }
                }
                #endregion 最优处理方案

                // Once the messages are drawn, the next requests in the load chain go out: the
                // call list, storage space and basic device information.
                sendPacketToMobileServer.sendCallListPacket();

                //把手机卡内存显示的value值传递给头像显示界面---2012-11-22---start
                sendPacketToMobileServer.SendPacket_GetMobileSpace();
                sendPacketToMobileServer.sendPacket_GetDeviceBaseInfo();
                //把手机卡内存显示的value值传递给头像显示界面---2012-11-22---end
            }
            // Type 2703 adds one message during a refresh. The first such packet after
            // isBeginFresh is set empties every message collection, including htSmsAll, and resets
            // both message views.
            if (cFusionPacket.PacketType == Common.PACKET_RSV_FRESH_MESSAGE_LIST)//增加短信
            {
                if (isBeginFresh)
                {
                    htMessageSort.Clear();
                    messageSort.Clear();
                    htMessages.Clear();
                    dateMessageArrayList.Clear();
                    htDateMessages.Clear();
                    htSMSbyID.Clear();

                    messageChatModeControl.threadFreshInitTreeView();
                    messagePanelControl.threadFreshInitTreeView();
                    htSmsAll.Clear();
                }
                isBeginFresh = false;
                messageInfo = cFusionPacket.GetField(1).GetStringVal();
                addMsgToMessagePanelControl(messageInfo);
            }           
            if (cFusionPacket.PacketType == Common.PACKET_RSV_FRESH_MESSAGE_LIST_OVER)
            {
                // Type 2704 ends a message refresh. It repeats the 2002 grouping on the refilled
                // collections, under the same rules on duplicate IDs and five-digit dates. It
                // sends no further requests and calls top.freshOver(false) at the end instead.
                messageSort.Sort();

                for (int i = messageSort.Count - 1; i >= 0; --i)//最终版的实现2012-11-23
                {
                    string strOneMsg = messageSort[i].ToString();
                    SMSMessage smTmp = (SMSMessage)htMessageSort[strOneMsg];

                    long lDateTmp = 0;
                    lDateTmp = Common.getMessageDateByMsg(smTmp);
                    int iTypeTmp = 0;
                    iTypeTmp = Common.getMessageTypeByMsg(smTmp);

                    htMessages.Add(smTmp.ID.ToString(), smTmp);
                    htSmsAll.Add(htSmsAll.Count, smTmp);
                    if (iTypeTmp != 0)
                    {
                        #region 按时间组装数据
                        string strKey = lDateTmp.ToString() + "$" + smTmp.ADR + "#" + iTypeTmp;
                        ArrayList alTmpList = new ArrayList();
                        if (!dateMessageArrayList.Contains(lDateTmp.ToString()))
                        {
                            dateMessageArrayList.Add(lDateTmp.ToString());
                        }

                        if (htDateMessages[strKey] != null)
                        {
                            alTmpList = (ArrayList)htDateMessages[strKey];
                            alTmpList.Add(smTmp);
                            htDateMessages[strKey] = alTmpList;
                        }
                        else
                        {
                            alTmpList.Add(smTmp);
                            htDateMessages.Add(strKey, alTmpList);
                            dateMessageArrayList.Add(strKey);
                        }
                        #endregion
                    }
                }


                #region 最优处理方案
                // These are the same per-address stacks as in the 2002 branch, holding types 11,
                // 12, 21 and 22 only.
                for (int i = 0; i <= messageSort.Count - 1; ++i)//最终版的实现2012-11-23
                {
                    string strOneMsg = messageSort[i].ToString();
                    SMSMessage smTmp = (SMSMessage)htMessageSort[strOneMsg];
                    if (smTmp.TYPE == 11 || smTmp.TYPE == 12 || smTmp.TYPE == 21 || smTmp.TYPE == 22)
                    {
                        Stack stkTmp = new Stack();
                        if (htSMSbyID[smTmp.ADR] != null)
                        {
                            stkTmp = (Stack)htSMSbyID[smTmp.ADR];
                            stkTmp.Push(smTmp);
                            htSMSbyID[smTmp.ADR] = stkTmp;
                        }
                        else
                        {
                            stkTmp.Push(smTmp);
                            htSMSbyID.Add(smTmp.ADR, stkTmp);
                        }
                    }
                }

                dateMessageArrayList.Reverse();

                Hashtable htMsgOne = new Hashtable();
                ArrayList alDate = new ArrayList();//的类似：“2012080110$0$3”
                Hashtable htDateOne = new Hashtable();

                for (int i = dateMessageArrayList.Count - 1; i >= 0; --i)
                {
                    string strTmep = dateMessageArrayList[i].ToString();
                    if (strTmep.Length <= 5)
                    {
                        continue;
                    }
                    int iLastPoint = strTmep.IndexOf("$");
                    string strFirstDate = strTmep.Substring(0, iLastPoint);
                    long longDateStr = long.Parse(strFirstDate);
                    int strType = strTmep.LastIndexOf("#");

                    ArrayList alTmpList = new ArrayList();
                    alTmpList = (ArrayList)htDateMessages[strTmep];

                    ArrayList alTmpSum = new ArrayList();

                    string dateTypeStr = longDateStr.ToString() + strTmep.Substring(strType + 1, 1);

                    if (!alDate.Contains(dateTypeStr))
                    {
                        alDate.Add(dateTypeStr);
                    }

                    if (htMsgOne[dateTypeStr] != null)
                    {
                        alTmpSum = (ArrayList)htMsgOne[dateTypeStr];
                        alTmpSum.Add(alTmpList);
                        htMsgOne[dateTypeStr] = alTmpSum;
                    }
                    else
                    {
                        alTmpSum.Add(alTmpList);
                        htMsgOne.Add(dateTypeStr, alTmpSum);
                    }
                }

                // The same position-based split applies: the first five characters are the date
                // and the sixth is the panel type.
                for (int i = 0; i < alDate.Count; i++)
                {
                    string strOnekey = alDate[i].ToString();

                    if (strOnekey.Length > 5)
                    {
                        string datedata = strOnekey.Substring(0, 5);
                        long longdatedata = long.Parse(datedata);

                        string typeText = strOnekey.Substring(5, 1);
                        ArrayList msgList = new ArrayList();
                        msgList = (ArrayList)htMsgOne[strOnekey];

                        int msgType = 0;
                        if (typeText.Equals("1"))
                        {
                            msgType = 1;
                        }
                        if (typeText.Equals("2"))
                        {
                            msgType = 2;
                        }
                        if (typeText.Equals("3"))
                        {
                            msgType = 3;
                        }
                        if (typeText.Equals("4"))
                        {
                            msgType = 4;
                        }
                        messagePanelControl.threadDrawDatePanel(msgType, longdatedata, listPanel.Size.Width, msgList);
                    }
                }

                if (menuControl.SelectedState == 2 || menuControl.SelectedState == 5)
                {
                    top.freshOver(false);
                }
                else
                {
                    top.freshOver(false);
                }
                #endregion 最优处理方案
            }
            if (cFusionPacket.PacketType == Common.PACKET_RSV_ADD_MSG)
            {
                // Type 2005 carries new messages as JSON: an object whose MSGS array holds items
                // with ADR, BODY, DATE, ID, MP, TYPE and FN. The casts expect ADR, BODY, DATE and
                // FN to be strings and ID, MP and TYPE to be integers. A value of another type
                // makes the cast throw, and the outer empty catch then drops the rest of the
                // batch.
                string messageJson = cFusionPacket.GetField(1).GetStringVal();
                try
                {
                    JsonData itemsMsg = JsonMapper.ToObject(messageJson);
                    JsonData items = itemsMsg["MSGS"];
                    int messageCou = items.Count;
                    foreach (JsonData item in items)
                    {
                        SMSMessage message = new SMSMessage();
                        message.ADR = (string)item["ADR"];
                        message.BODY = (string)item["BODY"];
                        message.DATE = (string)item["DATE"];
                        message.ID = (int)item["ID"];
                        message.MP = (int)item["MP"];
                        message.TYPE = (int)item["TYPE"];
                        message.FN = (string)item["FN"];


                        if (messagePanelControl != null || messageChatModeControl != null)
                        {
                            // Every message goes to the main message view. Types 11, 12, 21, 22,
                            // 40 and 30 also go to the chat-mode view and onto the per-address
                            // stack.
                            messagePanelControl.threadAddMessage(message);
                            if (message.TYPE == 11 || message.TYPE == 12 || message.TYPE == 21 || message.TYPE == 22 || message.TYPE == 40 || message.TYPE == 30)
                            {
                                messageChatModeControl.threadAddMessage(message);
                            }

                            // A new ID is added to htMessages and appended to htSmsAll. A known ID
                            // only replaces its entry in htMessages, so htSmsAll keeps the earlier
                            // object.
                            if (htMessages[message.ID.ToString()] == null)
                            {
                                htMessages.Add(message.ID.ToString(), message);
                                htSmsAll.Add(htSmsAll.Count, message);
                            }
                            else
                            {
                                htMessages[message.ID.ToString()] = message;
                            }


                            #region 暂且放在此处
                            if (message.TYPE == 11 || message.TYPE == 12 || message.TYPE == 21 || message.TYPE == 22 || message.TYPE == 40 || message.TYPE == 30)
                            {
                                // The new message is pushed onto its address stack and becomes the
                                // top entry for that address.
                                Stack stkTmp = new Stack();
                                if (htSMSbyID[message.ADR] != null)
                                {
                                    stkTmp = (Stack)htSMSbyID[message.ADR];
                                    stkTmp.Push(message);
                                    htSMSbyID[message.ADR] = stkTmp;
                                }
                                else
                                {
                                    stkTmp.Push(message);
                                    htSMSbyID.Add(message.ADR, stkTmp);
                                }
                            }

                            #endregion
                            #region 是否是发送
                            try
                            {
                                // Only in form state 2 are these messages passed to
                                // dispatchRecevidedMsg. An exception there is swallowed, so the
                                // rest of the batch is still stored.
                                if (_formState == 2)
                                {
                                    if (message.TYPE == 11 || message.TYPE == 12 || message.TYPE == 21 || message.TYPE == 22 || message.TYPE == 40 || message.TYPE == 30)
                                    {
                                        dispatchRecevidedMsg(message);
                                    }
                                }
                            }
                            catch {  }
                            #endregion
                        }
                    }
                }
                catch
                {
                }
            }
            #endregion

            #region 添加联系人/修改联系人结果包
            // 新建联系人发后返回
            if (cFusionPacket.PacketType == Common.PACKET_RSV_ADD_CONTACT_SUCCESS)
            {
                // Type 1011 answers an add or modify request. The transaction id finds the request
                // in sendPacketList, and the entry is removed so each answer is handled once.
                short tranid = cFusionPacket.TranId;

                CFusionPacket old_packet = (CFusionPacket)sendPacketList[tranid];
                sendPacketList.Remove(tranid);

                // For an add (request type 1003), the vCard text sent in the request is parsed
                // again and given the unique id the phone returned in field 1 of the answer.
                if (old_packet.PacketType == Common.PACKET_REQ_ADD_CONTACT)//1003:iPhoneAddAndModifyContact
                {
                    //如果联系人成功添加到android端，则将其一起添加到pc端(内存和本地文件)

                    string copyContactStr = old_packet.GetField(1).GetStringVal();
                    copyContactStr = Common_s.ParseVCardString(copyContactStr);
                    TextReader txt_reader = new StringReader(copyContactStr);
                    vCard conInfoVcard = new vCard(txt_reader);
                    string uniqueID = cFusionPacket.GetField(1).GetStringVal();
                    conInfoVcard.UniqueId = uniqueID;

                    // If htVcards already holds this id, Add throws and the handler returns. That
                    // skips the panels, search, import progress and cache update.
                    try
                    {
                        htVcards.Add(conInfoVcard.UniqueId, conInfoVcard);
                    }
                    catch { return; }
                    updateHtPhoneNumVcards(conInfoVcard, true);
                    contactlistPanel.threadAddContact(conInfoVcard);
                    localContactlistPanel.threadAddContact(conInfoVcard);
                    updateSearchData(conInfoVcard, 1, "");

                    #region add conInfo to pc and serserver bynow

                    // AddConFormHandle is told the add succeeded. During an import, each added
                    // contact also advances the import form and moves the restore form's first bar
                    // one step; currContactRestoringValue is passed first and then incremented.
                    AddConFormHandle(true, uniqueID);
                    if (isImPortContacts)
                    {
                        if (bottomControl.bcfImPort != null)
                        {
                            bottomControl.bcfImPort.imPortOK();
                        }
                        try
                        {
                            if (restoringForm != null)
                            {
                                restoringForm.SetProgressBar(0, currContactRestoringValue++);
                            }
                        }
                        catch { }
                    }

                    #region 查询手机是否真实用户
                    if (IsConnect)
                    {
                        string strPhone_tmp = Common.getPhoneNumberFromVcard(conInfoVcard);
                        if (strPhone_tmp.Length == 11)
                        {
                            string[] strPhone_tmpArr = { strPhone_tmp };
                            sendPacketToChatServer.sendPacketQueryIsReal(strPhone_tmpArr, false);
                        }
                    }
                    #endregion
                    #endregion

                    #region 把联系人通讯录内容存入本地缓存文件---20130123
                    if (_contactCacheLogic != null)
                    {
                        ContactCacheObj addNewContact = new ContactCacheObj();
                        addNewContact.IsNewContact = false;//新增联系人
                        addNewContact.UniqueId = uniqueID;
                        addNewContact.VCardContact = copyContactStr;

                        // The cache add polls every 500 ms until IsWriteNewCacheFinished is set,
                        // blocking this thread meanwhile, so the contact is not written while
                        // another cache write is still running.
                        while (!Common_s.IsWriteNewCacheFinished)
                        {
                            Thread.Sleep(500);
                        }
                        _contactCacheLogic.AddContact(addNewContact);
                    }
                    #endregion
                }

                // For a modify (request type 1005), the old vCard is found by the id inside the
                // request text and removed, and field 1 of the answer becomes the contact's new
                // id. Both panels and the search data move the entry from the old id to the new
                // one before the vCard is stored under the new id.
                if (old_packet.PacketType == 1005)//1005:iPhoneDelAndModifyContact(事情分两部，先删除改联系人，然后再添加改联系人)
                {
                    //如果联系人修改获得成功并收到返回则修改pc端通讯录

                    string modCopyContactStr = old_packet.GetField(1).GetStringVal();
                    modCopyContactStr = Common_s.ParseVCardString(modCopyContactStr);
                    TextReader txt_reader = new StringReader(modCopyContactStr);
                    vCard conInfoVcard = new vCard(txt_reader);
                    string uniqueID = conInfoVcard.UniqueId;

                    // The main number from before the change is kept. If it differs from the new
                    // main number, the chat form for the old number is closed at the end.
                    vCard vCardBeforeChange = (vCard)htVcards[conInfoVcard.UniqueId];
                    string phoneNumBeforeChange = Common.getPhoneNumberFromVcard(vCardBeforeChange);

                    htVcards.Remove(uniqueID);

                    string conIdStr = cFusionPacket.GetField(1).GetStringVal();
                    conInfoVcard.UniqueId = conIdStr;

                    #region modify conInfo to pc and serserver bynow

                    contactlistPanel.freshWhenModifyContacts(uniqueID, conInfoVcard);
                    localContactlistPanel.freshWhenModifyContacts(uniqueID, conInfoVcard);
                    updateSearchData(conInfoVcard, 3, uniqueID);

                    // A new main number of 11 characters is queried at once with the flag false,
                    // as in the add path.
                    string strPhone_tmp = Common.getPhoneNumberFromVcard(conInfoVcard);
                    if (strPhone_tmp.Length == 11)
                    {
                        string[] strPhone_tmpArr = { strPhone_tmp };
                        sendPacketToChatServer.sendPacketQueryIsReal(strPhone_tmpArr, false);
                    }

                    
                    htVcards.Add(conInfoVcard.UniqueId, conInfoVcard);
                    updateHtPhoneNumVcards(conInfoVcard, true);

                    CloseModifyConForm(uniqueID, conIdStr);

                    if (phoneNumBeforeChange != strPhone_tmp)
                    {
                        CloseChatFormByPhoneNum(phoneNumBeforeChange,true);
                    }
                    #endregion
                }
            }

            #endregion

            #region 通话记录相关
            if (cFusionPacket.PacketType == Common.PACKET_RES_CALL_COUNT)
            {
                string packetCallLogCount = cFusionPacket.GetField(1).GetStringVal();
                int callLogCount = Int32.Parse(packetCallLogCount);
            }
            if (cFusionPacket.PacketType == Common.PACKET_RES_CALL_LIST)
            {
                string callLogInfo = cFusionPacket.GetField(1).GetStringVal();
                // Type 3001 carries one call-log entry as text for addCallLogToCallPanel.
                addCallLogToCallPanel(callLogInfo);
            }
            if (cFusionPacket.PacketType == Common.PACKET_RES_CALL_LIST_OVER)//将服务器存储的手机头像重置到本地，然后进行一次图像显示
            {
                #region check if not useServerImage request  mobile image every day
                // Type 3002 requests the phone's head images when IsConnect is false or
                // _isShowServerImage is false. When both are true, nothing is requested.
                if (!IsConnect || !_isShowServerImage)
                {
                    sendPacketToMobileServer.sendGetMobileImagePacket();
                }
                #endregion
            }

            if (cFusionPacket.PacketType == Common.PACKET_RSV_FRESH_CALL_LIST)//聊天/通话记录相关的。增加通话记录
            {
                // Type 2705 adds a call log during a refresh. The first one after isBeginFresh is
                // set resets the four call views and empties htCallLogsAll.
                if (isBeginFresh)
                {
                    callAllModeControl.threadFreshInitTreeView();
                    callCallModeControl.threadFreshInitTreeView();
                    callReceivedModeControl.threadFreshInitTreeView();
                    callUnReceivedModeControl.threadFreshInitTreeView();
                    
                    htCallLogsAll.Clear();
                }
                isBeginFresh = false;
                string callLogInfo = cFusionPacket.GetField(1).GetStringVal();
                addCallLogToCallPanel(callLogInfo);
            }

            if (cFusionPacket.PacketType == Common.PACKET_RSV_FRESH_CALL_LIST_OVER)
            {
                // Type 2706 ends a call-log refresh and only calls top.freshOver(false).
                if (menuControl.SelectedState == 2 || menuControl.SelectedState == 5)
                {
                    top.freshOver(false);
                }
                else
                {
                    top.freshOver(false);
                }
            }
            #endregion

            #region 手机头像数据传递handles  
            if (cFusionPacket.PacketType == Common.PACKET_RSP_HEADIMAGE_MOBILE)//手机某个联系人客户端自定义头像对象
            {
                // Type 1038 carries a contact's unique id and its custom head image bytes. The id
                // is recorded in _alConHasHeadImgInMobile so that 1039 can tell which contacts
                // already have an image, and the image is set in all three panels.
                string uniqueId_tmp = cFusionPacket.GetField(1).GetStringVal();
                byte[] stanceHead = cFusionPacket.GetField(2).GetByteArray();
                _alConHasHeadImgInMobile.Add(uniqueId_tmp);

                contactlistPanel.ThreadSetHeadImage(uniqueId_tmp, ref stanceHead);

                localContactlistPanel.ThreadSetHeadImage(uniqueId_tmp, ref stanceHead);
                recentlyControlPanel.ThreadSetHeadImage(uniqueId_tmp, ref stanceHead);
            }
            if (cFusionPacket.PacketType == Common.PACKET_RSP_HEADIMAGE_MOBILE_OVER)//手机未设置自定义头像的联系人系统头像
            {
                // Type 1039 gives every contact not listed by an earlier 1038 packet the default
                // head image, so it must arrive after all 1038 packets. The same byte array is
                // passed by ref to every call.
                Image imageTmp = CloudRealImage.getImage("image\\sysHeads\\head-default-big.png");
                byte[] bSystem = Common.getImageDate(imageTmp);

                foreach (DictionaryEntry dicTmp in htVcards)
                {
                    DictionaryEntry contactEntry = (DictionaryEntry)dicTmp;
                    string keyStr = (string)contactEntry.Key;
                    vCard vcardStance = (vCard)contactEntry.Value;

                    if (!_alConHasHeadImgInMobile.Contains(keyStr))
                    {
                        contactlistPanel.ThreadSetHeadImage(keyStr, ref bSystem);

                        localContactlistPanel.ThreadSetHeadImage(keyStr, ref bSystem);
                        recentlyControlPanel.ThreadSetHeadImage(keyStr, ref bSystem);
                    }
                }
            }
            #endregion

            #region 统计DataHandlers
            if (cFusionPacket.PacketType == 301)//连接终端
            {
                // Type 301 runs the log-out process.
                logOutProcess();
            }
            if (cFusionPacket.PacketType == 26)
            {
                #region 获取远程更新手机数据包
                try
                {
                    // Type 26 reports device status by field position. Fields 1 and 2 name the
                    // device, 3 is the Android SDK version and 4 the battery value. Field 5 is the
                    // charging state, where 1 means charging; 6 and 7 are network status and
                    // level, 8 the IMEI and 9 the SIM network level. A read failure stops at that
                    // field, leaving later values unset and the top bar unchanged.
                    string deviceNameTypeA = cFusionPacket.GetField(1).GetStringVal();
                    string deviceNameTypeB = cFusionPacket.GetField(2).GetStringVal();
                    // When the second name already contains the first, the first is dropped to
                    // avoid repeating it. With "samsung" and "samsung X1" the model becomes
                    // "samsung X1", and the replacement below turns it into "三星 X1".
                    if (deviceNameTypeB.Contains(deviceNameTypeA))
                    {
                        deviceNameTypeA = String.Empty;
                    }

                    Helper.AndroidSDKVersion = cFusionPacket.GetField(3).GetStringVal();
                    Helper.BatteryNum = cFusionPacket.GetField(4).GetByteVal();
                    Byte chargStatus = cFusionPacket.GetField(5).GetByteVal();
                    Helper.IfCharging = (chargStatus == (Byte)1) ? true : false;
                    Helper.NetStatus = cFusionPacket.GetField(6).GetByteVal();
                    Helper.CurrNetStatusLevel = cFusionPacket.GetField(7).GetByteVal();
                    
                    Helper.CurrDeviceIMEI = cFusionPacket.GetField(8).GetStringVal();
                    Helper.CurrSimNetStatusLevel = cFusionPacket.GetField(9).GetByteVal();

                    Helper.CurrMobileModel = deviceNameTypeA + deviceNameTypeB;
                    // If both names are blank or whitespace, the model falls back to
                    // CurrMobileModel_UniqueDeviceId.
                    if (string.IsNullOrWhiteSpace(Helper.CurrMobileModel))
                    {
                        Helper.CurrMobileModel = Helper.CurrMobileModel_UniqueDeviceId;
                    }
                    if (Helper.CurrMobileModel.Contains("samsung"))
                    {
                        Helper.CurrMobileModel = Helper.CurrMobileModel.Replace("samsung", "三星");
                    }
                    if (top != null)
                    {
                        top.setNetAndChargeStatus(Helper.AndroidSDKVersion, Helper.BatteryNum, Helper.IfCharging, Helper.NetStatus, Helper.CurrMobileModel, Helper.CurrNetStatusLevel, Helper.CurrSimNetStatusLevel);
                    }
                }
                catch (System.Exception)
                { }
                #endregion
            }
            #endregion

            #region 操作响应 logicDealPacket
            if (cFusionPacket.PacketType == Common.PACKET_OK)//操作成功
            {
                // Type 1 is a success answer. The transaction id finds the request in
                // sendPacketList and the entry is removed before the request's own type picks the
                // follow-up.
                short tranid = cFusionPacket.TranId;

                CFusionPacket old_packet = (CFusionPacket)sendPacketList[tranid];
                sendPacketList.Remove(tranid);

                if (old_packet.PacketType == Common.PACKET_REQ_REMOVE_MSG)//删除聊天记录成功
                {
                    // For a deleted message (request 2004), its address and type are read from
                    // htMessages before removal, because the views and the per-address stack are
                    // updated afterwards. If the id is unknown, the address stays empty and the
                    // type stays 0, so only the main view is updated.
                    string toDelMessageId = old_packet.GetField(1).GetStringVal();

                    string toDelMessageadr = "";
                    int deletedMsgType = 0;
                    if (htMessages[toDelMessageId] != null)
                    {
                        SMSMessage stanceMessage = (SMSMessage)htMessages[toDelMessageId];
                        long longdata = 0;
                        longdata = Common.getMessageDateByMsg(stanceMessage);
                        int messagetype = 0;
                        messagetype = Common.getMessageTypeByMsg(stanceMessage);
                        toDelMessageadr = stanceMessage.ADR;
                        deletedMsgType = stanceMessage.TYPE;

                        // The message is removed from htSmsAll only when htMessageSort still holds
                        // that same object.
                        if (htMessageSort.ContainsValue(stanceMessage))
                        {
                            DeleteMsgFromHashtable(htSmsAll, "", stanceMessage,2);
                        }
                    }


                    messagePanelControl.threadRemoveMessage(toDelMessageId);

                    // Only types 11, 12, 21 and 22 are removed from the chat-mode view.
                    switch (deletedMsgType)
                    {
                        case 11:
                        case 12:
                        case 21:
                        case 22:
                            messageChatModeControl.threadRemoveMessage(toDelMessageId);
                            break;
                    }

                    #region 天气卡片
                    // The message is taken out of its address stack without disturbing the rest.
                    // Entries are popped into a second stack until the id matches, the match is
                    // dropped, and the others are pushed back in their old order. With C on top of
                    // B on top of A and B deleted, C is set aside, B is dropped and C is pushed
                    // back over A. An unknown id leaves the stack unchanged, and an emptied stack
                    // is removed from htSMSbyID.
                    Stack stkTmp = new Stack();
                    if (htSMSbyID[toDelMessageadr] != null)
                    {
                        stkTmp = (Stack)htSMSbyID[toDelMessageadr] as Stack;
                        Stack stkTmp2 = new Stack();
                        int stkTmpCou = stkTmp.Count;
                        for (int i = 0; i < stkTmpCou; ++i)
                        {
                            SMSMessage smTmp = stkTmp.Pop() as SMSMessage;
                            if (smTmp.ID.ToString().Equals(toDelMessageId))
                            {
                                break;
                            }
                            stkTmp2.Push(smTmp);
                        }

                        int stkTmp2Cou = stkTmp2.Count;
                        for (int i = 0; i < stkTmp2Cou; ++i)
                        {
                            SMSMessage smTmp = stkTmp2.Pop() as SMSMessage;
                            stkTmp.Push(smTmp);
                        }

                        if (stkTmp.Count > 0)
                        {
                            htSMSbyID[toDelMessageadr] = stkTmp;
                        }
                        else
                        {
                            htSMSbyID.Remove(toDelMessageadr);
                        }
                    }
                    #endregion
                }

                #region  删除联系人成功
                if (old_packet.PacketType == 1004)//删除联系人成功
                {
                    // For a deleted contact (request 1004), the id from the request is removed
                    // from both panels and from htVcards. Each non-blank number is dropped from
                    // HtPhoneChatStateR. The phone map, search data and local cache are updated,
                    // then the chat form for the main number is closed and the recent panel
                    // refreshed.
                    string convcardIDdel = old_packet.GetField(1).GetStringVal();
                    contactlistPanel.threadRemoveContact(convcardIDdel);
                    localContactlistPanel.threadRemoveContact(convcardIDdel);

                    // The vCard is read before removal because its numbers are still needed after
                    // it leaves htVcards.
                    vCard vcardDel = (vCard)htVcards[convcardIDdel];
                    if (htVcards.Contains(convcardIDdel))
                    {
                        htVcards.Remove(convcardIDdel);
                    }

                    string phoneDeled = Common.getPhoneNumberFromVcard(vcardDel);
                    if (vcardDel != null)
                    {
                        foreach (vCardPhone vps in vcardDel.Phones)
                        {
                            if (String.IsNullOrWhiteSpace(vps.FullNumber) == false)
                            {
                                if (this.HtPhoneChatStateR.Contains(vps.FullNumber))
                                {
                                    this.HtPhoneChatStateR.Remove(vps.FullNumber);
                                }
                            }
                        }

                        updateHtPhoneNumVcards(vcardDel, false);
                        updateSearchData(vcardDel, 2, "");
                    }

                    #region 把联系人通讯录内容做更新并存入本地缓存文件---20130123
                    if (this._contactCacheLogic != null)
                    {
                        _contactCacheLogic.DeleteContact_ByUniqueId(convcardIDdel);
                    }
                    #endregion

                    CloseChatFormByPhoneNum(phoneDeled,false);
                    recentlyControlPanel.updateNodeContent(phoneDeled);
                }
                #endregion

                #region 删除通话记录成功
                if (old_packet.PacketType == 3004)//删除通话记录成功
                {
                    // For a deleted call log (request 3004), the id is removed from all four call
                    // views first. The map update below is wrapped in a catch, so a non-numeric id
                    // only skips that part.
                    string toDelCallLogId = old_packet.GetField(1).GetStringVal();

                    #region 此为删除通话记录的方法

                    callAllModeControl.threadRemoveCallLog(toDelCallLogId);
                    callCallModeControl.threadRemoveCallLog(toDelCallLogId);
                    callReceivedModeControl.threadRemoveCallLog(toDelCallLogId);
                    callUnReceivedModeControl.threadRemoveCallLog(toDelCallLogId);

                    try
                    {
                        if (htCallLogs.Contains(int.Parse(toDelCallLogId)))
                        {
                            CallLog cllDel = (CallLog)htCallLogs[int.Parse(toDelCallLogId)];

                            htCallLogs.Remove(int.Parse(toDelCallLogId));
                            DeleteCallLogHtByValue(cllDel);
                        }
                    }
                    catch { }
                    #endregion
                }
                #endregion

                #region 删除全部联系人成功
                // Request 3506 cleared all contacts. Both panels are reset and the contact
                // collections emptied, then restoringForm gets its contact-cleared flag and
                // Restore is called.
                if (old_packet.PacketType == 3506)
                {
                    //删除联系人后通讯录上部处理
                    contactlistPanel.threadInitContact();
                    localContactlistPanel.threadInitContact();

                    htFirstLetterVcards.Clear();
                    firstLetterArrayList.Clear();
                    htVcards.Clear();
                    _htPhoneNumVcards.Clear();
                    htLocalityList.Clear();

                    if (restoringForm != null)
                    {
                        restoringForm.isClearContactFinished = true;
                        restoringForm.Restore();
                    }
                }
                #endregion

                #region 删除全部短信成功
                // Request 3507 cleared all messages. HtVCardString and every message collection
                // are emptied and both message views reset before restoringForm gets its
                // message-cleared flag and Restore is called.
                if (old_packet.PacketType == 3507)
                {
                    HtVCardString.Clear();

                    htMessageSort.Clear();
                    messageSort.Clear();
                    htMessages.Clear();
                    htSmsAll.Clear();
                    dateMessageArrayList.Clear();
                    htDateMessages.Clear();
                    htSMSbyID.Clear();

                    messageChatModeControl.threadFreshInitTreeView();
                    messagePanelControl.threadFreshInitTreeView();

                    if (restoringForm != null)
                    {
                        restoringForm.isClearSmsFinished = true;
                        restoringForm.Restore();
                    }
                }
                #endregion

                #region 删除全部通话记录成功
                // Request 3005 cleared all call logs. Both call-log maps and the four views are
                // reset, then restoringForm gets its call-log-cleared flag and Restore is called,
                // so the restore form learns of each clearing step separately.
                if (old_packet.PacketType == 3005)
                {
                    htCallLogs.Clear();
                    htCallLogsAll.Clear();

                    callAllModeControl.threadFreshInitTreeView();
                    callCallModeControl.threadFreshInitTreeView();
                    callReceivedModeControl.threadFreshInitTreeView();
                    callUnReceivedModeControl.threadFreshInitTreeView();

                    if (restoringForm != null)
                    {
                        restoringForm.isClearCallLogFinished = true;
                        restoringForm.Restore();
                    }
                }
                #endregion
            }
            if (cFusionPacket.PacketType == Common.PACKET_ERROR)
            {
                // Type 0 is a failure answer. The request is looked up and checked for null, and
                // its entry is removed only for request types 1003, 1005, 2004 and 1004. Add,
                // modify and delete failures show a dialog, and ShowDialog blocks this handler
                // until it is closed. An add failure also calls AddConFormHandle(false, ""), and a
                // modify failure passes the transaction id to ModifyFailHandle.
                short tranid = cFusionPacket.TranId;

                CFusionPacket old_packet = (CFusionPacket)sendPacketList[tranid];
                if (old_packet != null)
                {
                    if (old_packet.PacketType == Common.PACKET_REQ_ADD_CONTACT)//1003:iPhoneAddAndModifyContact
                    {
                        VallaZaExceptionTipForm rExcepForm = new VallaZaExceptionTipForm("新建联系人失败!");
                        rExcepForm.ShowDialog();

                        sendPacketList.Remove(tranid);

                        AddConFormHandle(false, "");
                    }

                    if (old_packet.PacketType == 1005)//1005:iPhoneDelAndModifyContact
                    {
                        VallaZaExceptionTipForm rExcepForm = new VallaZaExceptionTipForm("修改联系人失败!");
                        rExcepForm.ShowDialog();

                        sendPacketList.Remove(tranid);

                        contactlistPanel.ModifyFailHandle(tranid.ToString());
                    }

                    if (old_packet.PacketType == Common.PACKET_REQ_REMOVE_MSG)
                    {
                        sendPacketList.Remove(tranid);
                    }

                    if (old_packet.PacketType == 1004)//删除联系人失败
                    {
                        // The failure message takes the contact's name from htVcards, so the
                        // contact must still be stored there.
                        string convcardIDdel = old_packet.GetField(1).GetStringVal();

                        vCard vcardDel = (vCard)htVcards[convcardIDdel];
                        string conNameDel = vcardDel.FormattedName;

                        VallaZaExceptionTipForm rExcepForm = new VallaZaExceptionTipForm("删除联系人" + conNameDel + "失败!");
                        rExcepForm.ShowDialog();

                        sendPacketList.Remove(tranid);
                    }
                }
            }

            if (cFusionPacket.PacketType == 3501)
            {
                try
                {
                    if (restoringForm != null)
                    {
                        // Each 3501 packet moves restore bar 1 forward by 10. The counter is
                        // raised before it is passed, so the first packet shows 10.
                        restoringForm.SetProgressBar(1, currSmsRestoringValue += 10);
                    }
                }
                catch { }
            }

            if (cFusionPacket.PacketType == 3503)
            {
                try
                {
                    if (restoringForm != null)
                    {
                        // Each 3503 packet moves restore bar 2 forward by 10 in the same way.
                        restoringForm.SetProgressBar(2, currCallLogRestoringValue += 10);
                    }
                }
                catch { }
            }

            if (cFusionPacket.PacketType == 3505)
            {
                try
                {
                    // Type 3505 reports storage as four 64-bit values: total and used phone
                    // memory, then total and used card storage. Fields 5 and 6, for the external
                    // card, are read in their own try, so a packet without them still keeps the
                    // first four values.
                    mobileMemorySpaceSum = cFusionPacket.GetField(1).GetLongLongVal();
                    mobileMemorySapceUsed = cFusionPacket.GetField(2).GetLongLongVal();
                    cardStorageSpaceSum = cFusionPacket.GetField(3).GetLongLongVal();
                    cardStorageSpaceUsed = cFusionPacket.GetField(4).GetLongLongVal();
                    try
                    {
                        externCardStorageSpaceSum = cFusionPacket.GetField(5).GetLongLongVal();
                        externCardStorageSpaceUsed = cFusionPacket.GetField(6).GetLongLongVal();
                    }
                    catch { }
                }
                catch { }
                // isGetAllDataFinished is set and the data form handler runs even when reading the
                // sizes failed, in which case the previous values stay in place.
                this.isGetAllDataFinished = true;
                SetMobileDataManageFormDataHandler();
            }
            #endregion
        }
    }
}
