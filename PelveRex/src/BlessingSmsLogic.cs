/*
 * Loads greeting texts from a GB2312 text file into categories, each split into numbered pages,
 * and serves them by category and page. readAllSms must run first, because it fills the category
 * table and the category-order list that getSms and getPagesByCategory read. A line containing
 * "category" starts a new category, named by the text after its first eight characters. The lines
 * that follow are grouped EveryPageNum at a time into pages keyed 0, 1, 2…, with any leading
 * number stripped from each line.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;

// bless短信内容处理类
namespace PelveRex
{
    public class BlessingSmsLogic
    {
        /// <summary>
        /// 每页多少行
        /// </summary>
        public int EveryPageNum { get { if (_everyPageNum < 0) _everyPageNum = 0; return _everyPageNum; } set { _everyPageNum = value; } }

        /// <summary>
        /// readAllSms reads this field directly, so the getter's clamp to zero does not apply
        /// there.
        /// </summary>
        private int _everyPageNum;

        public Hashtable HtCategorySms { get { return _htCategorySms; } set { _htCategorySms = value; } }

        /// <summary>
        /// Maps each category name to a Hashtable from page index to an ArrayList of texts.
        /// </summary>
        private Hashtable _htCategorySms;

        public ArrayList ListSorted { get { return _listSorted; } set { _listSorted = value; } }

        /// <summary>
        /// Category names in the order they are stored. The list is created on first use and
        /// appended to on every load.
        /// </summary>
        private ArrayList _listSorted = null;

        /// <summary>
        /// 读取默认bless短信文件
        /// </summary>
        /// <param name="fileName"></param>
        public Hashtable readAllSms(string fileName)
        {
            // Returns null for a blank name, a missing file or any read error; otherwise it
            // returns the loaded table, which is also kept in HtCategorySms.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return null;
            }
            else
            {
                if (!System.IO.File.Exists(fileName))
                {
                    return null;
                }

                FileStream smsFile = new FileStream(fileName, FileMode.Open);
                StreamReader smsSR = new StreamReader(smsFile, Encoding.GetEncoding("GB2312"));
                try
                {
                    // strLine always holds the next line not yet handled, which is why the page
                    // branch ends with continue instead of reading another line.
                    string strLine = smsSR.ReadLine();
                    string markStr = "category";
                    Hashtable htCategory = new Hashtable();    //所有以category开头的数据(含有该category下的数据)
                    Hashtable htPage = new Hashtable();
                    string category = "";  //以category开头的数据

                    while (strLine != null)
                    {
                        if (strLine.Contains(markStr))
                        {
                            // Skips a category that the page branch already stored when it reached
                            // this header, so each category is added only once. Example with
                            // EveryPageNum 2 and lines "categoryA", "1.a", "2.b", "3.c",
                            // "categoryB": pages 0=[a,b] and 1=[c] are stored when the page branch
                            // reaches "categoryB", and this check then passes over A.
                            if (htPage.Count > 0 && !htCategory.Contains(category))
                            {
                                // Copied because htPage is cleared and reused for the next
                                // category.
                                Hashtable htCopy = new Hashtable(htPage);
                                htCategory.Add(category, htCopy);
                                if (_listSorted == null)
                                {
                                    _listSorted = new ArrayList();
                                }
                                _listSorted.Add(category);
                            }
                            // Takes everything after the first eight characters, which are the
                            // marker only when the line starts with it.
                            category = strLine.Substring(markStr.Length, strLine.Length - markStr.Length);
                            htPage.Clear();
                        }
                        else
                        {
                            ArrayList listSMS = new ArrayList();
                            bool isEnd = false;
                            // Collects up to _everyPageNum lines for one page. It stops early at
                            // the next category header, which stays in strLine for the outer loop.
                            for (int i = 0; i < _everyPageNum; i++)  //一页
                            {
                                if (strLine == null || strLine.Contains(markStr))
                                {
                                    isEnd = true;
                                    break;
                                }
                                strLine = removePrefix(strLine);
                                listSMS.Add(strLine);
                                strLine = smsSR.ReadLine();
                            }

                            //每页数据到达最大则加入
                            htPage.Add(htPage.Count, listSMS);
                            if (isEnd || strLine == null)
                            {
                                // Add throws on a category name seen before, and the catch turns
                                // that into a null result.
                                htCategory.Add(category, new Hashtable(htPage));
                                if (_listSorted == null)
                                {
                                    _listSorted = new ArrayList();
                                }
                                _listSorted.Add(category);
                            }
                            continue;
                        }

                        strLine = smsSR.ReadLine();
                    }

                    smsSR.Close();
                    smsFile.Close();
                    smsFile.Dispose();
                    _htCategorySms = htCategory;
                    return htCategory;
                }
                catch
                {
                    smsSR.Close();
                    smsFile.Close();
                    smsFile.Dispose();
                    return null;
                }
            }
        }
        /// <summary>
        /// 根据分类及页数获取相应短信
        /// </summary>
        /// <param name="category"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public ArrayList getSms(string category, int page)
        {
            // Pages are numbered from 0 up to getPagesByCategory minus 1. A negative page, a blank
            // or unknown category, or an empty table gives null.
            if (string.IsNullOrWhiteSpace(category) || page < 0)
            {
                return null;
            }
            else if (_htCategorySms == null || _htCategorySms.Count == 0)
            {
                return null;
            }
            else
            {
                if (_htCategorySms.ContainsKey(category))
                {
                    Hashtable htPage = new Hashtable();
                    htPage = _htCategorySms[category] as Hashtable;
                    if (htPage == null || !htPage.ContainsKey(page))
                    {
                        return null;
                    }
                    else
                    {
                        ArrayList listSMS = new ArrayList();
                        listSMS = htPage[page] as ArrayList;

                        return listSMS;
                    }
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// 取得某类祝福语的页数
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public int getPagesByCategory(string category)
        {
            if (string.IsNullOrWhiteSpace(category) || _htCategorySms == null || _htCategorySms.Count == 0)
            {
                return 0;
            }
            else
            {
                if (_htCategorySms.ContainsKey(category))
                {
                    Hashtable htPage = new Hashtable();
                    htPage = _htCategorySms[category] as Hashtable;
                    if (htPage == null || htPage.Count == 0)
                    {
                        return 0;
                    }
                    else
                        return htPage.Count;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// 去掉编号
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string removePrefix(string str)
        {
            // Blank lines become null entries in the page.
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            string newContent = str;
            // Strips one digit plus one separator, or two digits plus one separator. "3.c" gives
            // "c" because "3." does not parse as a number, and "12、x" gives "x". A line without a
            // leading digit is returned unchanged.
            string sub = str.Substring(0, 1);
            int order;
            if (int.TryParse(sub, out order)) //个位
            {
                sub = str.Substring(0, 2);
                if (int.TryParse(sub, out order))//十位
                {
                    newContent = str.Substring(3, str.Length - 3);
                }
                else
                {
                    newContent = str.Substring(2, str.Length - 2);
                }
            }
            return newContent;
        }
    }
}
