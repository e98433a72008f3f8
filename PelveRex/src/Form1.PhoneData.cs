/*
 * Turns phone data into the main form's shared hashtables and list controls. Contacts arrive as
 * one string of concatenated vCards. Each card is split out and indexed by id, by phone number, by
 * initial-letter group and by region. Messages and call logs arrive as JSON strings or as restored
 * objects. Each one gets a display name, is routed by its TYPE value to the chat, message and call
 * panels, and is kept in tables sorted by date and grouped by address. A message gets a contact
 * name only if its address is already in _htPhoneNumVcards when it is added, so contacts should be
 * loaded first.
 */
using System;
using System.Collections;
using System.Windows.Forms;


using System.Collections.Generic;
using System.IO;
using VallaZaVcard;
using LitJson;
using PelbeRia;
using PelveRex.userControl;

namespace PelveRex
{
    /// <summary>
    /// mainForm 的摘要说明。
    /// </summary>
    public partial class Form1 : MelsaRia.VallaZaForm.VallaZaMainBaseForm
    {

        /// <summary>
        /// Receives contact-loading progress from addContactToListPanel, but only while _formState
        /// is 1.
        /// </summary>
        public InitControl initControl;
        /// <summary>
        /// Used by AddContactToCacheSuccHandle to query the chat server about a new contact's
        /// number when IsConnect is true.
        /// </summary>
        public SendPacketToChatServer sendPacketToChatServer;

        #region UI控件申明

        /// <summary>
        /// 通讯录电话号码分组列表控件
        /// </summary>
        private ContactPinyinModeControl contactlistPanel;

        /// <summary>
        /// 通讯录地域分组列表控件
        /// </summary>
        private ContactLocationModeControl localContactlistPanel;

        /// <summary>
        /// 联系人名分组列表窗体
        /// </summary>
        /// 
        public MessagePanelControl messagePanelControl;

        /// <summary>
        /// 消息面板控件
        /// </summary>
        public MessageChatModeControl messageChatModeControl;

        /// <summary>
        /// 通话记录面板全部
        /// </summary>
        private CallCallModeControl callAllModeControl;

        /// <summary>
        /// 通话记录面板已拨电话
        /// </summary>
        private CallCallModeControl callCallModeControl;

        /// <summary>
        /// 通话记录面板已接电话
        /// </summary>
        private CallCallModeControl callReceivedModeControl;

        /// <summary>
        /// 通话记录面板未接电话
        /// </summary>
        private CallCallModeControl callUnReceivedModeControl;

        #endregion

        /// <summary>
        /// Only the value 1 is tested here. It turns on progress reporting during contact loading.
        /// </summary>
        public int _formState = 0;

        /// <summary>
        /// Contacts keyed by vCard.UniqueId. Its Count is the numerator of the loading progress.
        /// </summary>
        private Hashtable htVcards;

        /// <summary>
        /// 手机名片字符串集合{id,card}
        /// </summary>
        public Hashtable HtVCardString { get; set; }

        /// <summary>
        /// Looked up by a message's ADR to replace the message's FN with the contact's
        /// FormattedName.
        /// </summary>
        private Hashtable _htPhoneNumVcards;

        /// <summary>
        /// 地区集合
        /// </summary>
        private Hashtable htLocalityList;

        /// <summary>
        /// 短信集合
        /// </summary>
        public Hashtable htMessages;

        /// <summary>
        /// 首写字母集合
        /// </summary>
        public Hashtable htFirstLetterVcards;
        /// <summary>
        /// Holds group headers and contact keys in the order they were first added. Headers are a
        /// letter or the char-0 string. Every key here is also a key in htFirstLetterVcards.
        /// </summary>
        public ArrayList firstLetterArrayList;

        /// <summary>
        /// 联系人cc索引，避免出现相同首写字母时出现key重复错误
        /// </summary>
        private int intCC = 0;

        // 以下消息存储个人片
        private Hashtable htDateMessages;
        /// <summary>
        /// Only cleared in this file, by ClearSmsSuccHandle.
        /// </summary>
        private ArrayList dateMessageArrayList;

        /// <summary>
        /// 消息排序集合，只存储key
        /// </summary>
        private ArrayList messageSort;

        /// <summary>
        /// 消息排序集合
        /// </summary>
        private Hashtable htMessageSort;

        /// <summary>
        /// htMessageSort的第二个key
        /// </summary>
        private int intMM = 0;

        /// <summary>
        /// 短信集合，为方便分析查找而设
        /// </summary>
        public Hashtable htSMSbyID;

        /// <summary>
        /// 初始化联系人进度条最大值
        /// </summary>
        private int initContactCount;

        /// <summary>
        /// 通话记录集合
        /// </summary>
        public Hashtable htCallLogs;

        /// <summary>
        /// 通话记录集合，全部
        /// </summary>
        public Hashtable htCallLogsAll;

        /// <summary>
        /// 短信集合，全部
        /// </summary>
        public Hashtable htSmsAll;

        // 21-12-11版本新增
        /// <summary>
        /// 是否连接聊天服务器
        /// </summary>
        public bool IsConnect { get; set; }

        #region 添加联系人操作方法

        /// <summary>
        /// 添加联系人到列表（热拨号当前用户使用）
        /// </summary>
        /// <param name="strCard">个人家庭手机名片集字符串</param>
        /// <param name="isNeedFreshInitPanel">是否记录名片字符串并刷新进度</param>
        public void addContactToListPanel(string strCard, bool isNeedFreshInitPanel)
        {
            vCard card = null;

            // A null string adds nothing. An empty or whitespace string finds no marker, so the
            // loop never runs.
            if (strCard != null)
            {
                //Trim去掉字符串首尾的空格（半角与全角）
                //Get off the blank for the begining and ending places of the characters as below (halfwidth and fullwidth)
                strCard = strCard.Trim();

                // The loop continues only while the marker is at an index above 0. A string that
                // starts with "END:VCARD" stops at once.
                int end = strCard.IndexOf("END:VCARD");
                while (end > 0)
                {

                    // end + 9 keeps the 9-character "END:VCARD" marker. For example, with the
                    // marker at 40, characters 0 to 48 form this card.
                    string strTemp = strCard.Substring(0, end + 9);
                    using (TextReader textReader = new StringReader(strTemp))
                    {
                        card = new vCard(textReader);

                        if (isNeedFreshInitPanel)
                        {
                            // Hashtable.Add throws on a repeated key, and nothing here catches it.
                            // When recording, each UniqueId must be new to HtVCardString.
                            HtVCardString.Add(card.UniqueId, strTemp);
                        }
                    }


                    int length = strCard.Length;
                    // The rest of the string starts one character after the marker, skipping a
                    // single separator. With length 100 and end 40, the rest is characters 50 to
                    // 99, which is 50 characters. When fewer than end + 10 characters exist, this
                    // card was the last.
                    if (length >= (end + 10))
                    {
                        //strCard为字符串中片字符串
                        strCard = strCard.Substring(end + 10, length - 10 - end);
                        //end为代码中标志每条联系人结束的标志
                        end = strCard.IndexOf("END:VCARD");
                    }
                    else
                    {//当联系人为最后一个时
                        end = -1;
                    }

                    string phone = "";
                    phone = PelbeRia.Common.getPhoneNumberFromVcard(card);

                    // Setting the placeholder name here means updateFirstLetterAL sees a non-empty
                    // name for cards from this path.
                    if (card.FormattedName == "")
                    {
                        card.FormattedName = "未命名";
                    }

                    //keys
                    updateFirstLetterAL(card);

                    //_htPhoneNumVcards
                    updateHtPhoneNumVcards(card, true);

                    // A null or empty region from the lookup goes into a shared "未知" region group,
                    // so every card lands in some region list.
                    string locality = PelbeRia.Common.getLocationRegion(phone);
                    if (locality == null || locality == "")
                    {
                        locality = "未知";
                    }

                    //htLocalityList
                    AddUserToLocalityHashtable(locality, card);

                    //进度条，用于判断getcontact是否完成
                    if (_formState == 1)
                    {
                        // Progress is htVcards.Count out of initContactCount. It only reaches the
                        // maximum if the handset sends as many distinct UniqueIds as
                        // initContactCount expects.
                        if (isNeedFreshInitPanel)
                        {
                            this.initControl.freshGetContactFromMobileProgress(htVcards.Count, initContactCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加联系人到列表(从cache初始化时使用）
        /// </summary>
        /// <param name="locality">联系人地区</param>
        public void AddUserToLocalityHashtable(string locality, vCard card)
        {
            // Each region key maps to one List<vCard>. The first card for a region creates the
            // list, and later cards are appended in arrival order.
            List<vCard> localCards;
            if (!htLocalityList.ContainsKey(locality))
            {
                localCards = new List<vCard>();
                localCards.Add(card);
                htLocalityList.Add(locality, localCards);
            }
            else
            {
                localCards = htLocalityList[locality] as List<vCard>;
                localCards.Add(card);
            }
        }

        /// <summary>
        /// 更新联系人首字母列表(从cache初始化时使用）
        /// </summary>
        /// <param name="card"></param>
        public void updateFirstLetterAL(vCard card)
        {
            //1，获取card的名称合集
            string strName = "";
            // Every character of the name goes through Spell.MakeSpellCodeAndChinese one at a
            // time. The results are joined into strName, which becomes the contact's sort key.
            int i = 0;
            for (i = 0; i < card.FormattedName.Length; i++)
            {
                strName += Spell.MakeSpellCodeAndChinese((card.FormattedName).Substring(i, 1), SpellOptions.EnableUnicodeLetter);
            }

            //2，联系人hashtable
            if (htVcards[card.UniqueId] == null)
            {
                // Unlike AddContactToCacheSuccHandle, this path replaces an existing entry with
                // the same UniqueId instead of keeping the old one.
                htVcards.Add(card.UniqueId, card);
            }
            else
            {
                htVcards[card.UniqueId] = card;
            }

            //3，联系人按首字母分组，包含了#分组
            //添加首字母所在的arrayList
            string strLetter;
            if (card.FormattedName == null || card.FormattedName == "")
            {
                // The char-0 string is the key for the "#" group. Its header is added to both
                // collections only the first time.
                if (htFirstLetterVcards[((char)0).ToString()] == null)
                {
                    htFirstLetterVcards.Add(((char)0).ToString(), ("0").ToString());
                    firstLetterArrayList.Add(((char)0).ToString());
                }
                // For an empty name, the key is char 0 plus the running intCC, so unnamed contacts
                // never share a key. Because char 0 is part of the key, the list order of these
                // keys is still tied to the "#" header.
                strName = "" + ((char)0) + intCC;
                intCC++;
            }
            else
            {
                strLetter = "";
                try
                {
                    // If strName is empty, Substring throws. The catch leaves strLetter empty, and
                    // the contact falls into the "#" group.
                    strLetter = strName.Substring(0, 1).ToUpper();
                }
                catch { }
                // Only an unaccented A–Z first character gets its own letter group. Digits,
                // symbols and any other character go to the char-0 group.
                if (strLetter.Equals("A") || strLetter.Equals("B") || strLetter.Equals("C") || strLetter.Equals("D") || strLetter.Equals("E") || strLetter.Equals("F") || strLetter.Equals("G") || strLetter.Equals("H") || strLetter.Equals("I") || strLetter.Equals("J") || strLetter.Equals("K") || strLetter.Equals("L") || strLetter.Equals("M") || strLetter.Equals("N") || strLetter.Equals("O") || strLetter.Equals("P") || strLetter.Equals("Q") || strLetter.Equals("R") || strLetter.Equals("S") || strLetter.Equals("T") || strLetter.Equals("U") || strLetter.Equals("V") || strLetter.Equals("W") || strLetter.Equals("X") || strLetter.Equals("Y") || strLetter.Equals("Z"))
                {
                    if (htFirstLetterVcards[strLetter] == null)
                    {
                        // The letter is stored as both key and value, so a header can be told from
                        // a contact entry, whose value is a vCard.
                        htFirstLetterVcards.Add(strLetter, strLetter);//添加html
                        firstLetterArrayList.Add(strLetter);//添加title
                    }
                }
                else
                {
                    if (htFirstLetterVcards[((char)0).ToString()] == null)
                    {
                        htFirstLetterVcards.Add(((char)0).ToString(), ("0").ToString());
                        firstLetterArrayList.Add(((char)0).ToString());
                    }
                }
            }
            //添加联系人所在集合
            string strKey1 = strName;
            // A key can already exist for two reasons: two contacts share a spelled name, or a
            // spelled name equals a header such as "A". Then char 0 plus intCC is appended. For
            // example, a second "LI" with intCC at 3 becomes "LI", char 0, "3", and intCC moves to
            // 4.
            if (htFirstLetterVcards[strKey1] != null)
            {
                strKey1 = strKey1 + ((char)0) + intCC.ToString();
                intCC++;
            }
            htFirstLetterVcards.Add(strKey1, card);
            firstLetterArrayList.Add(strKey1);
        }

        /// <summary>
        /// 添加短信消息到列表
        /// </summary>
        /// <param name="strMsg"></param>
        public void addMsgToMessagePanelControl(string strMsg)
        {
            // Each message has its own try. A missing field or a failed cast in a message
            // silently drops only that message; the rest of the batch is still added.
            try
            {
                JsonData j = JsonMapper.ToObject(strMsg);
                JsonData js = j["MSGS"];//获取jsonArray
                int jsSize = js.Count;
                
                foreach (JsonData jsonData in js)
                {
                    try
                    {
                    SMSMessage mes = new SMSMessage();
                    mes.ADR = (string)jsonData["ADR"];
                    mes.BODY = (string)jsonData["BODY"];
                    mes.DATE = (string)jsonData["DATE"];
                    mes.ID = (int)jsonData["ID"];
                    mes.MP = (int)jsonData["MP"];
                    mes.TYPE = (int)jsonData["TYPE"];
                    mes.FN = (string)jsonData["FN"];

                    // The FN read from the JSON is always overwritten. It becomes the matching
                    // contact's FormattedName, or else the raw address.
                    if (_htPhoneNumVcards[mes.ADR] != null)
                    {
                        mes.FN = (_htPhoneNumVcards[mes.ADR] as vCard).FormattedName;
                    }
                    else
                    {
                        mes.FN = mes.ADR;
                    }

                    // TYPE 23 is stored as 21 before routing, so it is treated the same as 21 both
                    // here and in the chat control.
                    if (mes.TYPE == 23)
                    {
                        mes.TYPE = 21;
                    }

                    // Only these six TYPE values reach the chat view. Unlike the restore path,
                    // this method does not fill messagePanelControl, htSmsAll or htSMSbyID.
                    if (mes.TYPE == 11 || mes.TYPE == 12 || mes.TYPE == 21 || mes.TYPE == 22 || mes.TYPE == 40 || mes.TYPE == 30)
                    {
                        messageChatModeControl.threadAddMessage(mes);
                    }

                    //将消息按时间保存
                    if (htMessageSort[mes.DATE] != null)
                    {
                        string strMM = mes.DATE + intMM;
                        htMessageSort.Add(strMM, mes);
                        messageSort.Add(strMM);
                        intMM++;
                    }
                    else
                    {
                        htMessageSort.Add(mes.DATE, mes);
                        messageSort.Add(mes.DATE);
                    }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 添加通话记录到列表
        /// </summary>
        /// <param name="strCall"></param>
        public void addCallLogToCallPanel(string strCall)
        {
            // As with messages, a failing record is skipped and the error is swallowed; the
            // rest of the batch is still added.
            try
            {
                JsonData j = JsonMapper.ToObject(strCall);
                JsonData js = j["CALLLOGS"];//获取jsonArray
                int jsSize = js.Count;
                for (int i = 0; i < jsSize; i++)
                {
                    try
                    {
                    CallLog call = new CallLog();

                    call.ADR = (string)js[i]["ADR"];
                    call.TIME_LENGTH = (int)js[i]["TIME_LENGTH"];

                    // A negative duration from the handset is stored as 0.
                    if (call.TIME_LENGTH < 0)
                    {
                        call.TIME_LENGTH = 0;
                    }

                    call.DATE = (string)js[i]["DATE"];
                    call.ID = (int)js[i]["ID"];
                    call.TYPE = (int)js[i]["TYPE"];
                    call.FN = (string)js[i]["FN"];

                    // The handset sends the literal text "null" for a missing number or name.
                    // These are replaced so every entry shows some text.
                    if (call.ADR.Equals("null"))
                    {
                        call.ADR = "无号码";
                    }
                    if (call.FN.Equals("null"))
                    {
                        call.FN = call.ADR;
                    }

                    // Every record goes to the "all" list first, whatever its TYPE. Values other
                    // than 1, 2 and 3 appear only there.
                    callAllModeControl.threadAddCallLog(call);

                    //Type  1.拨出 2.接入 3.拒接   0,系统初始化添加
                    //旧版中1代表接入，2代表拨出
                    if (call.TYPE == 1)
                    {
                        // On this path, TYPE 1 feeds the received list and TYPE 2 the dialled
                        // list. addCallLogToCallPanelByRestoring routes them the other way round.
                        callReceivedModeControl.threadAddCallLog(call);
                    }
                    if (call.TYPE == 2)
                    {
                        callCallModeControl.threadAddCallLog(call);
                    }
                    if (call.TYPE == 3)
                    {
                        callUnReceivedModeControl.threadAddCallLog(call);
                    }

                    //放入通话集合中
                    if (!htCallLogs.Contains(call.ID))
                    {
                        htCallLogs.Add(call.ID, call);
                    }

                    //analyse使用
                    if (!this.htCallLogsAll.Contains(htCallLogsAll.Count + 1))
                    {
                        htCallLogsAll.Add(htCallLogsAll.Count + 1, call);
                    }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// 添加联系人到本地联系人
        /// </summary>
        /// <param name="card"></param>
        public void AddContactToCacheSuccHandle(vCard card)
        {
            //防止名片为空时候报错
            if (card == null)
            {
                // A null card returns before any table or panel is touched.
                return;
            }

            //For analyse using
            if (!htVcards.Contains(card.UniqueId))
            {
                htVcards.Add(card.UniqueId, card);
            }

            //phone-vcard
            updateHtPhoneNumVcards(card, true);

            //同步名片到TreeView集合
            contactlistPanel.threadAddContact(card);

            //同步名片到TreeView集合
            localContactlistPanel.threadAddContact(card);

            //Query the chat server about the number
            //21-12-11版本新增
            if (IsConnect)
            {
                // Only an 11-character number is sent, as a one-element array. Other lengths skip
                // the query.
                string strPhone = Common.getPhoneNumberFromVcard(card);
                if (strPhone.Length == 11)
                {
                    string[] strPhones = { strPhone };
                    sendPacketToChatServer.sendPacketQueryIsReal(strPhones, false);
                }
            }
        }

        #endregion 添加联系人操作方法

        #region 添加消息操作方法

        /// <summary>
        /// 从cache还原消息
        /// </summary>
        /// <param name="mes"></param>
        public void addMsgToMessagePanelControlByRestoring(SMSMessage mes)
        {
            try
            {
                // Uses the same naming and TYPE 23 to 21 rules as addMsgToMessagePanelControl, so
                // restored and live messages look the same.
                if (_htPhoneNumVcards[mes.ADR] != null)
                {
                    mes.FN = (_htPhoneNumVcards[mes.ADR] as vCard).FormattedName;
                }
                else
                {
                    mes.FN = mes.ADR;
                }

                if (mes.TYPE == 23)
                {
                    mes.TYPE = 21;
                }

                //For analyse using
                htSmsAll.Add(htSmsAll.Count, mes);

                if (mes.TYPE == 11 || mes.TYPE == 12 || mes.TYPE == 21 || mes.TYPE == 22 || mes.TYPE == 40 || mes.TYPE == 30)
                {
                    messageChatModeControl.threadAddMessage(mes);
                }

                // Every restored message reaches messagePanelControl, while only the six listed
                // TYPE values reach the chat view.
                messagePanelControl.threadAddMessage(mes);

                if (mes.TYPE == 11 || mes.TYPE == 12 || mes.TYPE == 21 || mes.TYPE == 22 || mes.TYPE == 40 || mes.TYPE == 30)
                {
                    // Each address owns one Stack, so the most recently restored message for that
                    // address is on top.
                    Stack stack = new Stack();
                    if (htSMSbyID[mes.ADR] != null)
                    {
                        stack = htSMSbyID[mes.ADR] as Stack;
                        stack.Push(mes);
                        htSMSbyID[mes.ADR] = stack;
                    }
                    else
                    {
                        stack.Push(mes);
                        htSMSbyID.Add(mes.ADR, stack);
                    }
                }

                // Uses the same duplicate-date suffixing as the live path, with the same shared
                // intMM counter.
                if (htMessageSort[mes.DATE] != null)
                {
                    string strMM = mes.DATE + intMM;
                    htMessageSort.Add(strMM, mes);
                    messageSort.Add(strMM);
                    intMM++;
                }
                else
                {
                    htMessageSort.Add(mes.DATE, mes);
                    messageSort.Add(mes.DATE);
                }
            }
            catch { }
        }

        /// <summary>
        /// 从cache还原通话记录
        /// </summary>
        /// <param name="call"></param>
        public void addCallLogToCallPanelByRestoring(CallLog call)
        {
            try
            {
                // Same "null" replacement as the live path. Unlike the live path, no
                // negative-duration clamp is applied here.
                if (call.ADR.Equals("null"))
                {
                    call.ADR = "无号码";
                }
                if (call.FN.Equals("null"))
                {
                    call.FN = call.ADR;
                }

                callAllModeControl.threadAddCallLog(call);

                //Type  1.拨出 2.接入 3.拒接   0,系统初始化添加
                if (call.TYPE == 1)
                {
                    callCallModeControl.threadAddCallLog(call);
                }
                if (call.TYPE == 2)
                {
                    callReceivedModeControl.threadAddCallLog(call);
                }
                if (call.TYPE == 3)
                {
                    callUnReceivedModeControl.threadAddCallLog(call);
                }

                //放入通话集合中
                if (!htCallLogs.Contains(call.ID))
                {
                    htCallLogs.Add(call.ID, call);
                }

                //analyse使用
                if (!this.htCallLogsAll.Contains(htCallLogsAll.Count + 1))
                {
                    htCallLogsAll.Add(htCallLogsAll.Count + 1, call);
                }
            }
            catch { }
        }

        #endregion 添加消息操作方法

        #region 删除短信操作方法

        /// <summary>
        /// 清楚短信成功后，处理的数据操作
        /// </summary>
        public void ClearSmsSuccHandle()
        {
            // Besides the message tables, this also empties HtVCardString. intMM and the contact
            // tables are left unchanged.
            HtVCardString.Clear();
            htMessageSort.Clear();
            messageSort.Clear();
            htMessages.Clear();
            htSmsAll.Clear();
            dateMessageArrayList.Clear();
            htDateMessages.Clear();
            htSMSbyID.Clear();

            // The views are rebuilt only after the tables are empty, so they show no messages.
            messageChatModeControl.threadFreshInitTreeView();
            messagePanelControl.threadFreshInitTreeView();
        }



        /// <summary>
        /// 从集合中删除短信信息
        /// </summary>
        /// <param name="ht"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="flag">key,1; value,2</param>
        public void DeleteMsgFromHashtable(Hashtable ht, string key, SMSMessage value, int flag = 2)
        {
            // A null or empty table, a blank key with flag 1, or a null value otherwise, all
            // return without change.
            if (ht == null || ht.Count <= 0)
            {
                return;
            }
            else
            {
                // Any flag other than 1 uses the value search, matching the default of 2.
                if (flag == 1)
                {
                    if (String.IsNullOrWhiteSpace(key))
                    {
                        return;
                    }

                    foreach (var item in ht)
                    {
                        DictionaryEntry itemOne = (DictionaryEntry)item;
                        // Keys are cast to string for comparison, so this mode expects a table
                        // with string keys.
                        if ((string)itemOne.Key == key)
                        {
                            // Returning right after Remove means the enumeration never continues
                            // over the changed table. Only the first match is removed.
                            ht.Remove(itemOne.Key);
                            return;
                        }
                    } 
                }
                else
                {

                    if (value == null)
                    {
                        return;
                    }

                    foreach (var item in ht)
                    {
                        DictionaryEntry itemOne = (DictionaryEntry)item;
                        // The value search compares SMSMessage values with == and removes only the
                        // first matching entry.
                        if ((SMSMessage)itemOne.Value == value)
                        {
                            ht.Remove(itemOne.Key);
                            return;
                        }
                    } 
                }


            }
        }
        #endregion 删除短信操作方法
    }
}
