/*
 * Keeps the contact search box's integer-keyed Hashtable in step with contact inserts, deletes and
 * updates, and reacts to phone events by closing a chat window, resetting the data manager or
 * ending a restore. Each handler that may be called from a background thread re-invokes itself
 * through Invoke, so the real work always runs on the UI thread. The search index holds one
 * single-phone vCard per number, and those entries share the contact's UniqueId, which is how
 * deletes and updates find them. The file also builds a number-to-contact map from HtVcards and
 * pulls a docked or curtained main window back into view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelsaRia;
using MelsaRia.VallaZaForm;
using VallaZaVcard;
using PelveRex.userControl;


using System.Security;
using CSearchLib;
namespace PelveRex
{
    public partial class Form1 : VallaZaMainBaseForm
    {

        #region 搜索相关

        /// <summary>
        /// 更新搜索结果
        /// </summary>
        /// <param name="card"></param>
        /// <param name="type">1为插入 2为删除 3为更新</param>
        public void updateSearchData(vCard card, byte type, string oldUniqueId = "")
        {
            // Invoke runs this same method synchronously on the UI thread with the same arguments,
            // and that call takes the else branch.
            if (this.InvokeRequired)
            {
                this.Invoke(new updateSearchDataDelegate(updateSearchData), card, type, oldUniqueId);
            }
            else
            {
                // A null card, a type other than 1, 2 or 3, or a search box with no Hash makes
                // this a no-op.
                if (card == null || (type != 1 && type != 2 && type != 3))
                    return;
                if (contactSearchTextBox == null || contactSearchTextBox.Hash == null)
                    return;

                //插入  添加到hash末尾
                if (type == 1)
                {
                    // Each non-blank number becomes its own entry with the contact's UniqueId and
                    // name, so a contact with two numbers adds two entries.
                    foreach (vCardPhone item in card.Phones)
                    {
                        vCardPhone p = item as vCardPhone;
                        if (!String.IsNullOrWhiteSpace(p.FullNumber))
                        {
                            vCard newCard = new vCard();
                            newCard.Phones.Add(p);
                            newCard.UniqueId = card.UniqueId;
                            newCard.FormattedName = card.FormattedName;
                            // The key is the current entry count: with keys 0-4 present, the new
                            // entry gets 5, and the next phone gets 6. If that key is already
                            // taken, the next free key above it is used.
                            int newKey = contactSearchTextBox.Hash.Count;
                            while (contactSearchTextBox.Hash.Contains(newKey))
                                newKey++;
                            contactSearchTextBox.Hash.Add(newKey, newCard);
                        }
                    }
                }
                else
                {
                    if (type == 2)
                    {
                        // Matching keys are collected first and removed afterwards, because a
                        // Hashtable cannot be changed while it is being enumerated.
                        ArrayList indexList = new ArrayList();
                        foreach (DictionaryEntry d in contactSearchTextBox.Hash)
                        {
                            vCard oldCard = d.Value as vCard;
                            if (oldCard != null)
                            {
                                // This collects every entry for the contact, one per number.
                                if (oldCard.UniqueId == card.UniqueId)
                                    indexList.Add(d.Key);
                            }
                        }

                        for (int i = 0; i < indexList.Count; i++)
                        {
                            if (indexList[i] != null)
                                contactSearchTextBox.Hash.Remove(indexList[i]);
                        }

                    }
                    else if (type == 3)
                    {
                        // An update without the old id returns at once, so nothing is removed or
                        // re-added.
                        if(String.IsNullOrWhiteSpace(oldUniqueId))
                            return;
                        ArrayList indexList = new ArrayList();
                        foreach (DictionaryEntry d in contactSearchTextBox.Hash)
                        {
                            vCard oldCard = d.Value as vCard;
                            if (oldCard != null)
                            {
                                // Entries are matched on the previous id, so a contact whose id
                                // changed is still found here and is then re-added under
                                // card.UniqueId.
                                if (oldCard.UniqueId == oldUniqueId)
                                    indexList.Add(d.Key);
                            }
                        }

                        for (int i = 0; i < indexList.Count; i++)
                        {
                            if (indexList[i] != null)
                            {
                                if (contactSearchTextBox.Hash.Contains(indexList[i]))
                                    contactSearchTextBox.Hash.Remove(indexList[i]);
                            }
                        }

                        //再添加一次
                        int newHashIndex = 0;

                        // newHashIndex carries over from phone to phone, so each search for a free
                        // key starts at the last key handed out.
                        foreach (vCardPhone item in card.Phones)
                        {
                            vCardPhone p = item as vCardPhone;
                            if (!String.IsNullOrWhiteSpace(p.FullNumber))
                            {
                                vCard newCard = new vCard();
                                newCard.Phones.Add(p);
                                newCard.UniqueId = card.UniqueId;
                                newCard.FormattedName = card.FormattedName;

                                //搜索的Hash是会变动的 需要获取真实的可用key
                                newHashIndex = getContactSearchHashKey(newHashIndex);

                                contactSearchTextBox.Hash.Add(newHashIndex, newCard);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first integer key from startIndex up to Count-1 that is absent from the
        /// index. If no such key exists, it returns Count+1. For example, keys 0,1,3 (Count 3) with
        /// start 0 give 2, while keys 0,1,2 give 4. A negative start is treated as 0.
        /// </summary>
        private int getContactSearchHashKey(int startIndex)
        {
            if (startIndex < 0)
                startIndex = 0;
            for (int i = startIndex; i < contactSearchTextBox.Hash.Count; i++)
            {
                if (contactSearchTextBox.Hash.Contains(i) == false)
                {
                    startIndex = i;
                    return startIndex;
                }
            }
            return startIndex = contactSearchTextBox.Hash.Count + 1;
        }
        #endregion
        /// <summary>
        /// 关闭打开的窗口
        /// </summary>
        /// <param name="phoneNum"></param>
        private void CloseChatFormByPhoneNum(string phoneNum, bool flag = false)
        {
            // This uses the same UI-thread marshalling as updateSearchData.
            if (this.InvokeRequired)
            {
                this.Invoke(new CloseChatFormByPhoneNumDelegate(CloseChatFormByPhoneNum), phoneNum, flag);
            }
            else
            {
                if (string.IsNullOrWhiteSpace(phoneNum))
                    return;

                if (flag)
                {
                    // chatFormList is keyed by phone-number string. Only an exact string match is
                    // closed, and the loop stops right after the first match.
                    foreach (DictionaryEntry de in chatFormList)
                    {
                        string key = (string)de.Key;
                        if (phoneNum == key)
                        {
                            ((ChatForm)chatFormList[key]).Close();
                            break;
                        }
                    }
                }
                else
                {
                    foreach (DictionaryEntry de in chatFormList)
                    {
                        string key = (string)de.Key;
                        if (phoneNum == key)
                        {
                            ((ChatForm)chatFormList[key]).Close();
                            break;
                        }
                    }
                }
            }
        }

        private void SetMobileDataManageFormDataHandler()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetMobileDataManageFormDataDelegate(SetMobileDataManageFormDataHandler));
            }
            else
            {
                //初始化页面
                string mobileDataManageFormStr = "MobileDataManageForm";

                // The data manager is found by form name. If it isn't open, nothing happens.
                Form isOpenForm = Common_s.IsFormExistByFormName(mobileDataManageFormStr);

                if (isOpenForm != null)
                {
                    MobileDataManageForm formD = isOpenForm as MobileDataManageForm;
                    if (formD == null)
                        return;
                    // Init with all zeros and null resets the form's figures. setForm1 then gives
                    // it a reference back to this main window.
                    formD.Init(0, 0, 0, 0L, 0L, 0L, 0L, null, 0L, 0L);
                    formD.setForm1(this);
                }
            }
        }
        private void DisconnectedMobileHandler()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DisconnectedMobileDelegate(DisconnectedMobileHandler));
            }
            else
            {
                string restoringFormStr = "RestoringForm";

                // Only an open restore window is affected. If there is none, no message is shown
                // either.
                Form isOpenForm = Common_s.IsFormExistByFormName(restoringFormStr);

                if (isOpenForm != null)
                {
                    isOpenForm.Close();

                    VallaZaExceptionTipForm form = new VallaZaExceptionTipForm("手机连接断开，恢复数据终止。请连接手机重试。");
                    // ShowDialog blocks the UI thread until the user dismisses the message.
                    form.ShowDialog();
                    form.Dispose();

                }
            }
        }

        /// <summary>
        /// 获取号码和vCard的Hash
        /// 使用hash跟高效的匹配问题
        /// </summary>
        /// <returns></returns>
        private Hashtable GetPhoneNumVCard_AllCon()
        {
            // Each non-blank full number maps to its contact. The first contact seen for a number
            // keeps it, later duplicates are ignored, and the winner depends on Hashtable
            // enumeration order.
            Hashtable phoneCardsHash = new Hashtable();

            Hashtable ht_vcards = new Hashtable();
            ht_vcards = this.HtVcards;

            foreach (DictionaryEntry de in ht_vcards)
            {
                vCard card = de.Value as vCard;
                foreach (vCardPhone vp in card.Phones)
                {
                    if (!String.IsNullOrWhiteSpace(vp.FullNumber))
                    {
                        string str = vp.FullNumber;
                        if (!phoneCardsHash.Contains(str))
                        {
                            phoneCardsHash.Add(str, card);
                        }
                    }
                }

            }
            return phoneCardsHash;
        }

        public void showMainForm()
        {
            this.AllowAppressHide = false;
            Rectangle forms = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            // When docked to the right edge, only a 2-pixel strip shows. For a work area 1920 wide
            // and a window 300 wide, X moves from 1918 to 1620.
            if (this.Location.X == forms.Width - 2)//显示
            {
                this.Location = new System.Drawing.Point(forms.Width - this.Width, this.Location.Y);
                // If listPanel sits at X 2, it, the menu and both search boxes all shift 1 pixel
                // left.
                if (this.listPanel.Location.X == 2)
                {
                    this.listPanel.Location = new System.Drawing.Point(this.listPanel.Location.X - 1, this.listPanel.Location.Y);
                    this.menuControl.Location = new System.Drawing.Point(this.menuControl.Location.X - 1, this.menuControl.Location.Y);
                    this.contactSearchTextBox.Location = new System.Drawing.Point(this.contactSearchTextBox.Location.X - 1, this.contactSearchTextBox.Location.Y);
                    this.messageSearchTextBox.Location = new System.Drawing.Point(this.messageSearchTextBox.Location.X - 1, this.messageSearchTextBox.Location.Y);
                }
            }
            else
            {
                // When the window is pulled up so that at most 2 pixels remain visible, it drops
                // back to Y 0. For a height of 600, any Y of -598 or less qualifies.
                if (Location.Y <= -this.Height + 2)//curtain mode
                {
                    this.Location = new System.Drawing.Point(this.Location.X, 0);
                }
            }
        }
    }
}
