/*
 * Wraps a per-user contact cache store. Queries, updates, adds and deletes share one
 * ContactCacheDBOperator, and each of them recreates it when it is null, so they keep working
 * after CloseDBConnection has released it. Bulk saves instead open and close their own operator
 * per call. SaveContacts_Thread replaces the whole cache on a background thread: it waits for a
 * flag in Common_s, deletes all rows, writes the given list, raises a completion flag and
 * optionally appends the new contacts held in Common_s.
 */
using System;
using System.Collections;
using System.Linq;

namespace PelveRex
{
    /// <summary>
    /// 联系人缓存控制类
    /// </summary>
    internal class ContactCacheLogic
    {
        /// <summary>
        /// Shared operator. It is null when the user id was blank at construction or after
        /// CloseDBConnection, and is then created on the next read or write.
        /// </summary>
        private NSDBOperate.ContactCacheDBOperator _dbOperator = null;
        private string _userId = string.Empty;

        //异步线程对象
        public System.Threading.Thread thread = null;

        //异步保存联系人，参数者链表
        private ArrayList _contactsList = null;
        //异步获取联系人，返回者链表
        private ArrayList _contactsListOut = null;

        public ContactCacheLogic(string userId)
        {
            this._userId = userId;
            // A blank user id leaves the operator unopened here; the lazy paths later create it
            // with that same id.
            if (!String.IsNullOrWhiteSpace(_userId))
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");

            _contactsList = new ArrayList();
            _contactsListOut = new ArrayList();
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~ContactCacheLogic()
        {
            // Stops the worker thread and closes the shared connection when the object is
            // collected without an explicit close.
            CloseDBConnection();
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public void CloseDBConnection()
        {
            //退出异步线程
            if(thread != null)
            {
                thread.Abort();
                thread.Join();
            }

            // Nulling the field after closing lets the lazy checks in the other methods open a
            // fresh operator.
            if (_dbOperator != null)
            {
                _dbOperator.CloseDbConn();
                _dbOperator = null;
            }
        }

        /// <summary>
        /// 联系人缓存保存服务
        /// </summary>
        public void SaveContacts(ArrayList contactList)
        {
            // A null or empty list writes nothing and opens no connection.
            if (contactList == null || contactList.Count <= 0)
                return;
            // Uses its own operator, opened and closed within this call, so bulk saves never go
            // through _dbOperator.
            NSDBOperate.ContactCacheDBOperator dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            //保存数据
            dbOperator.SaveCacheService(contactList);
            dbOperator.CloseDbConn();
        }

        /// <summary>
        /// 获取联系人缓存服务以列表返回
        /// </summary>
        /// <returns></returns>
        public ArrayList GetContacts_ArrayList()
        {
            //未打开数据库则试图打开
            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            return _dbOperator.QueryCacheService_ArrayList();
        }

        /// <summary>
        /// 获取联系人缓存服务以Hashtable返回
        /// </summary>
        /// <returns></returns>
        public Hashtable GetContacts_Hashtable()
        {
            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            return _dbOperator.QueryCacheService_Hashtable();
        }

        /// <summary>
        /// 从联系人缓存中取得所有的新联系人信息
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAllNewContactFromCache_ArrayList()
        {
            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            return _dbOperator.QueryNewContact_ArrayList();
        }

        /// <summary>
        /// 通过标识ID查询联系人信息
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public ContactCacheObj GetContact_ByUniqueId(string uniqueId)
        {
            // A blank id returns null without touching the store.
            if (String.IsNullOrWhiteSpace(uniqueId))
                return null;

            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            return _dbOperator.QueryCache_ByUniqueIDService(uniqueId);
        }

        /// <summary>
        /// 通过标识ID修改联系人信息
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool ModifyContact_ByUniqueId(string uniqueId, ContactCacheObj obj)
        {
            // A blank id or a null object returns false before any store access.
            if (String.IsNullOrWhiteSpace(uniqueId) || obj == null)
                return false;

            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            return _dbOperator.UpdateCache_ByUniqueIDService(uniqueId, obj);
        }

        /// <summary>
        /// 添加联系人
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool AddContact(ContactCacheObj obj)
        {
            if (obj == null)
                return false;

            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            return _dbOperator.AddCacheService(obj);
        }

        /// <summary>
        /// 删除一个联系人
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public bool DeleteContact_ByUniqueId(string uniqueId)
        {
            if (String.IsNullOrWhiteSpace(uniqueId))
                return false;

            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            return _dbOperator.DeleteCache_ByUniqueIDService(uniqueId);
        }

        /// <summary>
        /// 删除所有联系人
        /// </summary>
        /// <returns></returns>
        public bool DeleteAllContact()
        {
            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            return _dbOperator.DeleteAllCacheService();
        }

        /// <summary>
        /// 异步保存联系人到缓存
        /// </summary>
        private void WriteCacheThread()
        {
            //资源控制，只有在当前处理完成后才提供下一次执行
            while (!Common_s.IsReadCacheToGetNewConFinished)
            {
                // Polls every 20 ms until Common_s.IsReadCacheToGetNewConFinished becomes true, so
                // the delete below waits on that flag; if it never turns true, this thread keeps
                // waiting.
                System.Threading.Thread.Sleep(20);
            }
            //先删除所有旧缓存
            DeleteAllContact();

            //保存当前在线的联系人数据到缓存
            SaveContacts(_contactsList);
            //当前联系人数据保存完成
            Common_s.IsWriteNewCacheFinished = true;

            // The order is delete, save, raise the flag, then append. The current list replaces
            // the cache first, and Common_s.ListNewConFromCache is added on top only when
            // IsNeedWriteNewConToNewCache is set; IsWriteNewCacheFinished is already true before
            // that append.
            if (Common_s.IsNeedWriteNewConToNewCache)
            {
                SaveContacts(Common_s.ListNewConFromCache);
            }
        }

        /// <summary>
        /// 异步模式保存数据
        /// </summary>
        /// <param name="list"></param>
        public void SaveContacts_Thread(ArrayList list)
        {
            if (list == null)
                return;
            // The list is kept by reference and read later by the worker, so changes the caller
            // makes to it before the worker reaches SaveContacts are written too.
            _contactsList = list;

            // A previous worker is stopped through CloseDBConnection, which also closes the shared
            // operator; the worker's DeleteAllContact call reopens it.
            if (thread != null)
                CloseDBConnection();

            thread = new System.Threading.Thread(new System.Threading.ThreadStart(WriteCacheThread));
            // Runs as a background thread, so it does not keep the process alive at exit.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 获取联系人列表，该函数配合异步使用
        /// </summary>
        /// <returns></returns>
        public ArrayList GetContactsList()
        {
            // Returns the same list instance that the constructor created.
            return _contactsListOut;
        }

        /// <summary>
        /// 清空所有新联系人信息
        /// </summary>
        public void DeleteAllNewContact()
        {
            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            _dbOperator.DeleteAllNewConatct();
        }

        /// <summary>
        /// 调整数据库结构
        /// </summary>
        /// <returns></returns>
        public bool AlterTable()
        {
            if (_dbOperator == null)
            {
                _dbOperator = new NSDBOperate.ContactCacheDBOperator(_userId, "Users");
            }

            return _dbOperator.AlterTable();
        }
    }
}
