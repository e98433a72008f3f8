/*
 * Caches group-chat search results page by page in a Hashtable keyed by page number, each value an
 * ArrayList of ChatBarInfo. Callers add pages as they arrive, read them back per page, look up one
 * bar by id and count pages and bars; ClearBarData empties the cache before a new search. MySorter
 * orders RealComCheckBox items by their Texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using MelsaRia.RealComControl.RealComCheckBox;
using System.Windows.Forms;
using LoginBusiness;
using PelveRex.ChatBar;

namespace PelveRex.ChatBar
{
    public class MySorter : IComparer
    {
        /// <summary>
        /// Uses culture-sensitive string.Compare on Texts; any pair that is not two RealComCheckBox
        /// items counts as equal.
        /// </summary>
        public int Compare(object x, object y)
        {

            if (x is RealComCheckBox && y is RealComCheckBox)
            {
                RealComCheckBox first = (RealComCheckBox)x;
                RealComCheckBox second = (RealComCheckBox)y;

                return string.Compare(first.Texts, second.Texts);
            }

            return 0;
        }
    }

    /// <summary>
    /// 聊吧查询逻辑类
    /// </summary>
    public class ChatBarSearchLogic
    {
        /// <summary>
        ///  所有查询到的聊吧列表，由于可翻页，key代表是第几页
        /// </summary>
        public Hashtable htAllBar = null;

        /// <summary>
        /// The constructor does not create this table, so it stays null until a caller assigns it.
        /// </summary>
        private Hashtable htAllJoinedBar = null;
        public Hashtable HtAllJoinedBar
        {
            get { return htAllJoinedBar; }
            set { htAllJoinedBar = value; }
        }

        public ChatBarSearchLogic()
        {
            htAllBar = new Hashtable();
        }

        /// <summary>
        /// 添加某页的聊吧
        /// </summary>
        public void AddBar(int page, ArrayList list)
        {
            // Negative pages and null or empty lists are dropped, and a page already stored keeps
            // its first list, so fetching that page again cannot overwrite it.
            if (page < 0 || list == null || list.Count <= 0)
            {
                return;
            }

            if (!htAllBar.Contains(page))
            {
                htAllBar.Add(page, list);
            }
        }

        /// <summary>
        /// 清除所有的聊吧
        /// </summary>
        public void ClearBarData()
        {
            htAllBar.Clear();
        }

        /// <summary>
        /// 根据页获取聊吧列表
        /// </summary>
        public ArrayList GetBarListByPage(int page)
        {
            if (page < 0)
            {
                return null;
            }

            if (htAllBar.Contains(page))
            {
                return (ArrayList)htAllBar[page];
            }

            return null;
        }

        /// <summary>
        /// 获取总页数
        /// </summary>
        public int GetBarPageCount()
        {
            // Counts stored pages, not the highest page number: with pages 0 and 2 stored it
            // returns 2.
            return htAllBar.Count;
        }

        /// <summary>
        /// 获取barID对应的聊吧信息
        /// </summary>
        /// <param name="barId"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public ChatBarInfo GetBarInfoByBarId(int barId, int page = -1)
        {
            if (barId <= 0)
            {
                return null;
            }
            // A non-negative page searches only that page; the default -1 searches every page, and
            // since Hashtable order is unspecified, a barId present on two pages may match either
            // one.
            if (page >= 0)
            {
                if (htAllBar.Contains(page))
                {
                    ArrayList list = new ArrayList();
                    list = (ArrayList)htAllBar[page];
                    for (int index = 0; index < list.Count; index++)
                    {
                        // Items are cast to ChatBarInfo, so a list holding any other type throws
                        // InvalidCastException.
                        ChatBarInfo info = (ChatBarInfo)list[index];
                        if (info.BarId == barId)
                        {
                            return info;
                        }
                    }
                }
            }
            else
            {
                foreach (DictionaryEntry de in htAllBar)
                {
                    ArrayList list = (ArrayList)de.Value;
                    for (int index = 0; index < list.Count; index++)
                    {
                        ChatBarInfo info = (ChatBarInfo)list[index];
                        if (info.BarId == barId)
                        {
                            return info;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 获取所有的查到的聊吧数量
        /// </summary>
        public int GetBarSum()
        {
            int sum = 0;
            foreach (DictionaryEntry de in htAllBar)
            {
                ArrayList list = (ArrayList)de.Value;
                // Pages holding 10 and 7 bars give a sum of 17.
                sum = sum + list.Count;
            }
            return sum;
        }

    }
}
