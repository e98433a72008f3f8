/*
 * Keeps a per-user SQLite cache of contact cards in ContactCache.db under the application folder,
 * with one table row per UniqueID holding the card text and a new-contact flag. The constructor
 * builds the path, creates the folder, file and table as needed, and opens one connection that
 * every method then shares through _dbConn. IsDbConnect reopens that connection through DBManager
 * when it is missing. Each public method checks the connection and the table first, then runs
 * parameterised SQL, and it reports failure as -1, false or null instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data.Common;
using System.IO;
namespace PelveRex.NSDBOperate
{
    class ContactCacheDBOperator
    {
        /// <summary>
        /// Batch size for SaveCacheService. A commit runs whenever the loop index is a multiple of
        /// this value, so 2500 new items commit at index 0, 1000 and 2000, and once more after the
        /// loop.
        /// </summary>
        private const int transCommitFrequency = 1000;

        #region SQL

        /// <summary>
        /// Starts as a bare file name. The constructor replaces it with the full path once the
        /// folder exists, which is the path ConnectDB later reopens.
        /// </summary>
        private string CONTACTCACHE_DB_NAME = "ContactCache.db";
        private string CONTACTCACHE_DB_TABLE_NAME = "CONTACTCACHE";

        // 创建表　
        private readonly string SQL_CREATETABLE = "create table CONTACTCACHE (Id INTEGER PRIMARY KEY AUTOINCREMENT,UniqueID varchar(255),VCardContacts varchar(1000),IsNewContact bit)";

        // Query
        private readonly string SQL_QUERY = "select * from CONTACTCACHE";

        // Query IsNewContact
        private readonly string SQL_QUERY_BYISNEW = "select * from CONTACTCACHE where IsNewContact = @IsNewContact";

        // Query By UniqueID
        private readonly string SQL_QUERY_BYUNIQUEID = "select * from CONTACTCACHE where UniqueID = @UniqueID;";

        // Insert
        private readonly string SQL_INSERT = "insert into CONTACTCACHE (UniqueID,VCardContacts,IsNewContact) values(@UniqueID,@VCardContacts,@IsNewContact);";

        // Update By UniqueID
        private readonly string SQL_UPDATE_BYUNIQUEID = "update CONTACTCACHE set VCardContacts = @VCardContacts where UniqueID = @UniqueID;";

        // Rename By UniqueID
        private readonly string SQL_UPDATE_UNIQUEID = "update CONTACTCACHE set UniqueID = @NewUniqueID where UniqueID = @UniqueID;";

        // Delete By UniqueID
        private readonly string SQL_DELETE_BYUNIQUEID = "delete from CONTACTCACHE where UniqueID = @UniqueID";

        // Delete New
        private readonly string SQL_DELETE_BYISNEW = "delete from CONTACTCACHE where IsNewContact = @IsNewContact";

        // DROP
        private readonly string SQL_DROPTABLE = "drop table CONTACTCACHE;";

        #endregion

        /// <summary>
        /// Shared by all methods. It is set in the constructor and filled again by ConnectDB
        /// whenever it is null.
        /// </summary>
        private DBManager _dbMgr = null;
        private SQLiteConnection _dbConn = null;

        private readonly string CONST_BASE = "C0AF8E22-5B20-41DA-8EB7-881CDF49D99B";

        public ContactCacheDBOperator(string userId,string directory = @"Users")
        {
            Console.WriteLine("++++++++++++++++++++new ContactCacheDBOperator");
            if (String.IsNullOrWhiteSpace(userId))
            {
                return;
            }
            string userDir = Application.StartupPath;
            userDir += @"\" + directory + @"\" + userId;

            string dbFileName;
            dbFileName = String.Empty;
            dbFileName = userDir + @"\" + CONTACTCACHE_DB_NAME;
            if (!Directory.Exists(userDir))
            {
                Directory.CreateDirectory(userDir);
            }
            CONTACTCACHE_DB_NAME = dbFileName;

            try
            {
                // SQLiteConnection.CreateFile writes a new empty database file, so it is skipped
                // when the file already exists to keep the cached rows.
                if (!File.Exists(dbFileName))
                {
                    SQLiteConnection.CreateFile(dbFileName);
                }
                _dbMgr = new DBManager(dbFileName);
                if (_dbMgr != null)
                {
                    _dbConn = _dbMgr.DBConnect();
                }
            }
            catch (Exception)
            {
                // A failure here skips the table check.
                return;
            }

            // TableIsExist goes through IsDbConnect, so a null connection gets one more connect
            // attempt here. If that also fails, neither the check nor CreateCacheTable touches the
            // file.
            if (!TableIsExist())
            {
                CreateCacheTable();
            }
        }

        #region 数据库基础操作

        /// <summary>
        /// 数据库连接
        /// </summary>
        /// <returns></returns>
        private void ConnectDB()
        {
            // A manager is created only when none exists, so after the constructor it keeps the
            // full path chosen there.
            if (_dbMgr == null)
            {
                _dbMgr = new DBManager(CONTACTCACHE_DB_NAME);
            }
            
            if (_dbConn == null)
            {
                Console.WriteLine("---------------new ConnectDB");
                _dbConn = _dbMgr.DBConnect();
            }
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        /// <returns></returns>
        public void CloseDbConn()
        {
            // Writes a log line when a connection is held. _dbConn stays assigned and open, so the
            // next call reuses it instead of reconnecting.
            if (_dbConn != null)
            {
                Console.WriteLine("---------------CloseDbConn");
            }
        }

        /// <summary>
        /// 是否已经连接数据库
        /// </summary>
        /// <returns></returns>
        private bool IsDbConnect()
        {
            // A failed reconnect leaves _dbConn null, and every public method then returns its
            // failure value.
            if (_dbConn == null)
            {
                ConnectDB();
                if ((_dbConn == null) || (_dbMgr == null))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 表是否存在
        /// </summary>
        /// <returns></returns>
        private bool TableIsExist()
        {
            if (!IsDbConnect())
            {
                return false;
            }
            int rowCount = 0;
            SQLiteCommand cmd = _dbConn.CreateCommand();
            string sql = "SELECT COUNT(*) FROM sqlite_master where type='table' and name='" + CONTACTCACHE_DB_TABLE_NAME + "';";
            cmd.CommandText = sql;
            SQLiteDataReader reader = cmd.ExecuteReader();
            // COUNT(*) yields exactly one row, so this loop runs once and rowCount ends as 0 or 1.
            while (reader.Read())
            {
                rowCount = reader.GetInt32(0);
            }
            if (rowCount < 1)
            {
                reader.Close();
                return false;
            }
            reader.Close();
            return true;
        }

        /// <summary>
        /// 创建缓存表
        /// </summary>
        /// <returns></returns>
        private bool CreateCacheTable()
        {
            if (!IsDbConnect())
            {
                return false;
            }
            try
            {
                _dbMgr.ExecuteNonQuery(_dbConn, SQL_CREATETABLE);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 数据库对外操作

        /// <summary>
        /// Inserts each ContactCacheObj in the list whose UniqueID is not stored yet and returns
        /// how many rows were inserted. A null or empty list, or no connection, returns -1. Any
        /// exception also returns -1, but batches already committed stay in the table.
        /// </summary>
        public int SaveCacheService(ArrayList contactList)
        {
            if (contactList == null || (contactList.Count <= 0) || (!IsDbConnect()))
            {
                return -1;
            }
            // 不存在表则创建
            if (!TableIsExist())
            {
                CreateCacheTable();
            }
            int num = 0;
            DbTransaction trans = null;
            try
            {
                // One command object is reused for every insert in the loop.
                SQLiteCommand cmd = _dbConn.CreateCommand();

                trans = _dbConn.BeginTransaction();
                for (int i = 0; i < contactList.Count; i++)
                {
                    // An element that is not a ContactCacheObj becomes null here. Reading UniqueId
                    // on it then throws, and the method ends with -1.
                    ContactCacheObj obj = contactList[i] as ContactCacheObj;
                    // The duplicate check runs on the same connection inside the open transaction,
                    // so it also sees rows inserted earlier in this loop. A skipped item also
                    // skips the commit test below.
                    if (RecordIsExist_ByUniqueId(obj.UniqueId))
                    {
                        continue;
                    }
                    cmd.CommandText = SQL_INSERT;
                    cmd.Parameters.Add(new SQLiteParameter("UniqueID", obj.UniqueId));
                    cmd.Parameters.Add(new SQLiteParameter("VCardContacts", obj.VCardContact));
                    cmd.Parameters.Add(new SQLiteParameter("IsNewContact", obj.IsNewContact));
                    cmd.ExecuteNonQuery();

                    // Trace: index 0 commits right away and opens a new transaction. Later commits
                    // happen at 1000, 2000 and so on, and the remainder is committed after the
                    // loop.
                    if (i % transCommitFrequency == 0)
                    {
                        trans.Commit();
                        // Inside the loop i is always below Count, so a fresh transaction is
                        // always opened after each batch commit.
                        if (i < (contactList.Count))
                        {
                            trans = _dbConn.BeginTransaction();
                        }
                    }
                    // Counts only rows actually inserted, so duplicates are not included in the
                    // returned number.
                    num++;
                }
                trans.Commit();
                trans.Dispose();
                CloseDbConn();
            }
            catch(Exception)
            {
                if (trans != null)
                {
                    trans.Dispose();
                }
                CloseDbConn();
                return -1;
            }

            return num;
        }

        /// <summary>
        /// 查询全部缓存
        /// </summary>
        /// <returns></returns>
        public ArrayList QueryCacheService_ArrayList()
        {
            ArrayList list = new ArrayList();

            // Returns null, not an empty list, when there is no connection or no table, so callers
            // must tell null apart from an empty cache.
            if (!IsDbConnect())
            {
                return null;
            }
            if (!TableIsExist())
            {
                return null;
            }
            try
            {
                // The using block disposes the reader. Columns are read by position in the table's
                // declared order.
                using (SQLiteDataReader reader = _dbMgr.ExecuteQuery(_dbConn, SQL_QUERY))
                {
                    while (reader.Read())
                    {
                        ContactCacheObj item = new ContactCacheObj();
                        item.Id = reader.GetInt32(0);
                        item.UniqueId = reader.GetString(1);
                        item.VCardContact = reader.GetString(2);
                        // Reads the bit column as a bool. Rows that were given the column by
                        // AlterTable's default hold 0 and read as false.
                        bool isNewContact = reader.GetBoolean(3);
                        item.IsNewContact = isNewContact;
                        list.Add(item);
                    }
                }
                CloseDbConn();
            }
            catch(Exception)
            {
                CloseDbConn();
                return null;
            }

            return list;
        }

        /// <summary>
        /// 查询缓存 Hashtable (以uniqueID为Key，以Obj为Value)
        /// </summary>
        /// <returns></returns>
        public Hashtable QueryCacheService_Hashtable()
        {
            Hashtable hash = new Hashtable();

            if (!IsDbConnect())
            {
                return null;
            }
            if (!TableIsExist())
            {
                return null;
            }
            try
            {
                using (SQLiteDataReader reader = _dbMgr.ExecuteQuery(_dbConn, SQL_QUERY))
                {
                    while (reader.Read())
                    {
                        ContactCacheObj item = new ContactCacheObj();
                        item.Id = reader.GetInt32(0);
                        item.UniqueId = reader.GetString(1);
                        item.VCardContact = reader.GetString(2);
                        bool isNewContact = reader.GetBoolean(3);
                        item.IsNewContact = isNewContact;
                        // Hashtable.Add throws on a repeated key, and the catch below then makes
                        // the whole method return null. Rows written through this class never
                        // repeat a non-blank UniqueID, because inserts skip existing ones.
                        hash.Add(item.UniqueId, item);
                    }
                }
                CloseDbConn();
            }
            catch (Exception)
            {
                CloseDbConn();
                return null;
            }

            return hash;
        }

        /// <summary>
        /// 查询新联系人缓存
        /// </summary>
        /// <returns></returns>
        public ArrayList QueryNewContact_ArrayList()
        {
            ArrayList list = new ArrayList();

            if (!IsDbConnect())
            {
                return null;
            }
            if (!TableIsExist())
            {
                return null;
            }
            try
            {
                SQLiteCommand cmd = _dbConn.CreateCommand();
                cmd.CommandText = SQL_QUERY_BYISNEW;
                // Binding true selects only the rows flagged as new contacts.
                cmd.Parameters.Add(new SQLiteParameter("IsNewContact", true));
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ContactCacheObj item = new ContactCacheObj();
                        item.Id = reader.GetInt32(0);
                        item.UniqueId = reader.GetString(1);
                        item.VCardContact = reader.GetString(2);
                        bool isNewContact = reader.GetBoolean(3);
                        item.IsNewContact = isNewContact;
                        list.Add(item);
                    }
                }
                CloseDbConn();
            }
            catch (Exception)
            {
                CloseDbConn();
                return null;
            }

            return list;
        }

        /// <summary>
        /// 更新缓存 (通过uniqueid)
        /// </summary>
        /// <returns></returns>
        public bool UpdateCache_ByUniqueIDService(string uniqueId, ContactCacheObj obj)
        {
            // Rewrites the card text of an existing row, gives the row the object's UniqueId and
            // returns true. A blank id, a null
            // object, a missing connection or table, or an id that is not found returns false
            // without writing anything.
            if (String.IsNullOrWhiteSpace(uniqueId) || (obj == null) || (!IsDbConnect()))
            {
                return false;
            }
            if (!TableIsExist())
            {
                return false;
            }
            try
            {
                // The existence check uses the uniqueId argument.
                if (!RecordIsExist_ByUniqueId(uniqueId))
                {
                    return false;
                }
                SQLiteCommand cmd = _dbConn.CreateCommand();
                cmd.CommandText = SQL_UPDATE_BYUNIQUEID;
                // The WHERE clause is matched against the uniqueId argument, so the row that
                // changes is the one that was checked above.
                cmd.Parameters.Add(new SQLiteParameter("UniqueID", uniqueId));
                cmd.Parameters.Add(new SQLiteParameter("VCardContacts", obj.VCardContact));
                cmd.Parameters.Add(new SQLiteParameter("IsNewContact",obj.IsNewContact));
                cmd.ExecuteNonQuery();
                cmd.CommandText = SQL_UPDATE_UNIQUEID;
                cmd.Parameters.Add(new SQLiteParameter("NewUniqueID", obj.UniqueId));
                cmd.ExecuteNonQuery();
                CloseDbConn();
            }
            catch(Exception)
            {
                CloseDbConn();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 通过UniqueId删除缓存
        /// </summary>
        /// <returns></returns>
        public bool DeleteCache_ByUniqueIDService(string uniqueId)
        {
            // Returns true only when at least one row was removed. When nothing matches, the code
            // falls through to false.
            if (String.IsNullOrWhiteSpace(uniqueId) || (!IsDbConnect()))
            {
                return false;
            }
            if (!TableIsExist())
            {
                return false;
            }
            try
            {
                SQLiteCommand cmd = _dbConn.CreateCommand();
                cmd.CommandText = SQL_DELETE_BYUNIQUEID;
                cmd.Parameters.Add(new SQLiteParameter("UniqueID", uniqueId));
                if (cmd.ExecuteNonQuery() > 0)
                {
                    CloseDbConn();
                    return true;
                }
            }
            catch(Exception)
            {
                CloseDbConn();
                return false;
            }
            return false;
        }

        /// <summary>
        /// 增加缓存
        /// </summary>
        /// <returns></returns>
        public bool AddCacheService(ContactCacheObj obj)
        {
            // Creates the table if it is missing, then inserts one row. If the UniqueID is already
            // stored, it returns false and inserts nothing.
            if ((obj == null) || (!IsDbConnect()))
            {
                return false;
            }
            // 不存在表则创建
            if (!TableIsExist())
            {
                CreateCacheTable();
            }
            try
            {
                if (RecordIsExist_ByUniqueId(obj.UniqueId))
                {
                    return false;
                }
                SQLiteCommand cmd = _dbConn.CreateCommand();
                cmd.CommandText = SQL_INSERT;
                cmd.Parameters.Add(new SQLiteParameter("UniqueID", obj.UniqueId));
                cmd.Parameters.Add(new SQLiteParameter("VCardContacts", obj.VCardContact));
                cmd.Parameters.Add(new SQLiteParameter("IsNewContact",obj.IsNewContact));
                cmd.ExecuteNonQuery();
                CloseDbConn();
            }
            catch(Exception)
            {
                CloseDbConn();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 查询缓存 By UniqueID
        /// </summary>
        /// <returns></returns>
        public ContactCacheObj QueryCache_ByUniqueIDService(string uniqueId)
        {
            // Returns the first matching row, or null when nothing matches or the query fails.
            if (String.IsNullOrWhiteSpace(uniqueId) || (!IsDbConnect()))
            {
                return null;
            }
            if (!TableIsExist())
            {
                return null;
            }

            ContactCacheObj item = null;

            try
            {
                SQLiteCommand cmd = _dbConn.CreateCommand();
                cmd.CommandText = SQL_QUERY_BYUNIQUEID;
                cmd.Parameters.Add(new SQLiteParameter("UniqueID", uniqueId));
                SQLiteDataReader reader = cmd.ExecuteReader();
                
                using (reader)
                {
                    while (reader.Read())
                    {
                        item = new ContactCacheObj();
                        item.Id = reader.GetInt32(0);
                        item.UniqueId = reader.GetString(1);
                        item.VCardContact = reader.GetString(2);
                        bool isNewContact = reader.GetBoolean(3);
                        item.IsNewContact = isNewContact;
                        // Stopping after the first row keeps only one object if several rows share the
                        // id.
                        break;
                    }
                }
                CloseDbConn();
            }
            catch(Exception)
            {
                CloseDbConn();
                return null;
            }

            return item;
        }

        /// <summary>
        /// 清空缓存（删除表）
        /// </summary>
        /// <returns></returns>
        public bool DeleteAllCacheService()
        {
            // Drops the whole table instead of deleting rows. Until a later save or add recreates
            // it, the query methods return null.
            if (!IsDbConnect())
            {
                return false;
            }
            if (!TableIsExist())
            {
                return false;
            }
            // DBManager absorbs statement errors, so this method returns true whenever the table
            // existed before the drop.
            _dbMgr.ExecuteNonQuery(_dbConn, SQL_DROPTABLE);
            CloseDbConn();
            return true;
        }

        /// <summary>
        /// 检查某条记录是否已经存在（根据uniqueId）
        /// </summary>
        /// <returns></returns>
        public bool RecordIsExist_ByUniqueId(string uniqueId)
        {
            // The checks short-circuit from left to right. A blank id returns false, so
            // SaveCacheService inserts such items without any duplicate check.
            if (String.IsNullOrWhiteSpace(uniqueId) || (!IsDbConnect()) || (!TableIsExist()))
            {
                return false;
            }
            try
            {
                SQLiteCommand cmd = _dbConn.CreateCommand();
                cmd.CommandText = SQL_QUERY_BYUNIQUEID;
                cmd.Parameters.Add(new SQLiteParameter("UniqueID", uniqueId));
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    // The loop returns on the first row, so any match at all gives true.
                    while (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch(Exception)
            {
                // A failed query counts as "not present".
                return false;
            }
            return false;
        }

        /// <summary>
        /// Deletes every row whose IsNewContact flag is true and keeps all others. True means the
        /// statement ran, not that any rows were removed.
        /// </summary>
        public bool DeleteAllNewConatct()
        {
            if (!IsDbConnect())
            {
                return false;
            }
            if (!TableIsExist())
            {
                return false;
            }
            try
            {
                SQLiteCommand cmd = _dbConn.CreateCommand();
                cmd.CommandText = SQL_DELETE_BYISNEW;
                cmd.Parameters.Add(new SQLiteParameter("IsNewContact", true));
                cmd.ExecuteNonQuery();
                CloseDbConn();
            }
            catch (Exception)
            {
                CloseDbConn();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the IsNewContact column, with default 0, to a table that lacks it. CheckTableColumn
        /// decides whether it is needed, and a table that already has the column returns true
        /// unchanged.
        /// </summary>
        public bool AlterTable()
        {
            if (!IsDbConnect())
            {
                return false;
            }
            if (!TableIsExist())
            {
                return false;
            }
            try
            {
                if (CheckTableColumn())
                {
                    return true;
                }
                SQLiteCommand cmd = _dbConn.CreateCommand();
                cmd.CommandText = "ALTER TABLE CONTACTCACHE ADD COLUMN IsNewContact bit default 0;";
                cmd.ExecuteNonQuery();
                // Existing rows get the default 0, so they read as not new afterwards.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Probes for the IsNewContact column by reading the fourth column of the first row, and a
        /// table without that column makes the read throw and return false. An empty table is
        /// checked by the column name and returns false when the column is missing.
        /// </summary>
        public bool CheckTableColumn()
        {
            if (!IsDbConnect())
            {
                return false;
            }
            if (!TableIsExist())
            {
                return false;
            }
            try
            {
                using (SQLiteDataReader reader = _dbMgr.ExecuteQuery(_dbConn, SQL_QUERY))
                {
                    if (reader.GetOrdinal("IsNewContact") < 0)
                    {
                        return false;
                    }
                    while (reader.Read())
                    {
                        ContactCacheObj item = new ContactCacheObj();
                        item.Id = reader.GetInt32(0);
                        item.UniqueId = reader.GetString(1);
                        item.VCardContact = reader.GetString(2);
                        bool isNewContact = reader.GetBoolean(3);
                        item.IsNewContact = isNewContact;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
