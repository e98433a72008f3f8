/*
 * Stores phone SMS and call-log records in a SQLite file and reads them back as ArrayLists of
 * SMSObject or CallLogObject. The constructor opens or creates the file and makes both tables.
 * Each public backup or read method then checks the connection through IsDbConnect, creates its
 * table if it is missing, does its work and closes the connection again, so the next call
 * reconnects. Batch writes run inside transactions, report progress through WriteDbEvent after
 * each row, and stop early when Helper.isStopBackup is set, keeping the rows already written.
 */
using System;
using System.Collections;
using System.Data.SQLite;
using System.Windows.Forms;

namespace PelveRex
{
    /// <summary>
    /// One text message as held in memory, with fields matching the SMSTable columns written by
    /// BackupSMSService and read back by GetAllSMSService.
    /// </summary>
    class SMSObject
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private byte smsProtocolType;

        public byte SmsProtocolType
        {
            get { return smsProtocolType; }
            set { smsProtocolType = value; }
        }

        private byte type;
        private string phoneNum;
        private string name;
        private long date;
        private string content;

        public byte Type
        {
            get { return type; }
            set { type = value; }
        }
        public string PhoneNum
        {
            get { return phoneNum; }
            set { phoneNum = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public long Date
        {
            get { return date; }
            set { date = value; }
        }
        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        /// <summary>
        /// The text fields start as empty strings rather than null, and the numeric fields start at
        /// zero apart from type, which is 11.
        /// </summary>
        public SMSObject()
        {
            id = 0;
            smsProtocolType = 0;
            type = 11;
            phoneNum = string.Empty;
            name = string.Empty;
            date = 0;
            content = string.Empty;
        }

        /// <summary>
        /// protocolType is optional and defaults to 0, so callers that pass only the six message
        /// values get the same protocol type as the parameterless constructor.
        /// </summary>
        public SMSObject(int idValue, byte typeValue, string phoneValue, string nameValue,
            long dateValue, string contentValue, byte protocolType = 0)
        {
            id = idValue;
            type = typeValue;
            phoneNum = phoneValue;
            name = nameValue;
            date = dateValue;
            content = contentValue;
            smsProtocolType = protocolType;
        }
    }

    /// <summary>
    /// Owns one DBManager and one SQLiteConnection for a single database file and serves every read
    /// and write against it.
    /// </summary>
    class BackupDBOperator
    {
        /// <summary>
        /// currValue is the number of records written so far and totalValue is the list size; the
        /// batch methods pass 1 for SMS and 2 for call logs as the type.
        /// </summary>
        public delegate void writeDbDelegate(int currValue, int totalValue, byte type);
        /// <summary>
        /// Subscribers are combined into the private dm delegate, which the batch methods invoke
        /// directly after each row.
        /// </summary>
        public event writeDbDelegate WriteDbEvent
        {
            add { dm += value; }
            remove { dm -= value; }
        }

        private const string SMS_TABLE_NAME = "SMSTable";
        private const string CALLLOG_TABLE_NAME = "CallLogTable";

        // 事务提交频率 每1000条数据提交一次事务
        private const int transCommitFrequency = 1000;

        /// <summary>
        /// Only the file name; the constructor joins it to the chosen directory to build the full
        /// path.
        /// </summary>
        private string m_strDBName;
        /// <summary>
        /// Full path built by the constructor, used when the manager has to be created again.
        /// </summary>
        private string m_strDBPath;
        /// <summary>
        /// Holds the WriteDbEvent subscribers. The batch methods invoke it without first checking
        /// it for null.
        /// </summary>
        private writeDbDelegate dm;

        private DBManager dbMgr = null;
        /// <summary>
        /// Closed and set to null at the end of every public operation, so non-null here means a
        /// live connection from the constructor or from the last IsDbConnect call.
        /// </summary>
        private SQLiteConnection dbConn = null;

        private BACKUPTYPE currBackupType = BACKUPTYPE.SMS;

        string BACKUPDATA_DB_NAME = "Backup.db";

        /// <summary>
        /// filePath chooses the directory; when it is null, empty or whitespace, the file goes next
        /// to the executable.
        /// </summary>
        public BackupDBOperator(string strDBName, string filePath)
        {
            m_strDBName = strDBName;

            // 数据库文件路径
            string fileDir = Application.StartupPath;
            // 如果路径非空, 将数据库文件放在filePath目录
            if (!String.IsNullOrWhiteSpace(filePath))
            {
                fileDir = filePath;
            }

            string fileStr = String.Empty;
            // For example, directory C:\Data and name Backup.db give C:\Data\Backup.db.
            fileStr = fileDir + "\\" + m_strDBName;
            m_strDBPath = fileStr;

            // 数据库文件放置目录不存在则新建
            if (!System.IO.Directory.Exists(fileDir))
            {
                System.IO.Directory.CreateDirectory(fileDir);
            }

            // 判断数据库文件是否存在，不存在则创建数据库文件，并建表
            try
            {
                // An existing file is reused untouched, so earlier backups stay in it and new rows
                // are added after them.
                if (!System.IO.File.Exists(fileStr))
                {
                    SQLiteConnection.CreateFile(fileStr);
                }
                dbMgr = new DBManager(fileStr);
                if (dbMgr != null)
                {
                    dbConn = dbMgr.DBConnect();
                }
            }
            catch
            {
                // A failure while creating the file or connecting leaves dbConn null and skips
                // table creation; later calls then try to reconnect through IsDbConnect.
                return;
            }

            // 创建短信表
            if (!TableIsExist(SMS_TABLE_NAME))
            {
                // Each table is created only when it is missing, so opening an existing backup
                // file never recreates or empties its tables.
                CreateTable(BACKUPTYPE.SMS);
            }
            // 创建通话记录表
            if (!TableIsExist(CALLLOG_TABLE_NAME))
            {
                CreateTable(BACKUPTYPE.CALLLOG);
            }
        }

        // 判断是否连接上数据库， 否则重新连接数据库
        private void ConnectDB()
        {
            // Reuses whichever of the manager and the connection is still present and rebuilds
            // only the one that is null.
            if (dbMgr == null)
            {
                dbMgr = new DBManager(m_strDBPath);
            }
            if (dbConn == null)
            {
                dbConn = dbMgr.DBConnect();
            }
        }

        /// <summary>
        /// 关闭SQLiteConnection连接
        /// </summary>
        public void CloseDbConn()
        {
            // Setting the field to null makes the next IsDbConnect call open a fresh connection
            // instead of reusing a closed one.
            if (dbConn != null)
            {
                if (dbConn.State == System.Data.ConnectionState.Open)
                {
                    dbConn.Close();
                }
                // 解决读写冲突问题
                dbConn = null;
            }
        }

        /// <summary>
        /// Returns true at once when a connection object exists; otherwise it tries ConnectDB once
        /// and reports whether both the manager and the connection are now set.
        /// </summary>
        private bool IsDbConnect()
        {
            if (dbConn == null)
            {
                ConnectDB();
                if (dbConn == null || dbMgr == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 判断SQLiteTable是否存在
        /// </summary>
        /// <param name="tblname">Table名称</param>
        /// <returns></returns>
        private bool TableIsExist(string tblname)
        {
            // Does not reconnect: with no connection it reports false, which makes callers try to
            // create the table.
            if (dbConn == null || String.IsNullOrWhiteSpace(tblname))
            {
                return false;
            }

            if (tblname == null)
            {
                return false;
            }

            int n = 0;
            SQLiteCommand cmd = dbConn.CreateCommand();
            // Counts sqlite_master rows of type table with the given name, so any count of 1 or
            // more means the table exists.
            string sql = "SELECT COUNT(*) FROM sqlite_master where type='table' and name=@name;";
            cmd.CommandText = sql;
            cmd.Parameters.Add(new SQLiteParameter("@name", tblname));
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    n = reader.GetInt32(0);
                }
            }
            cmd.Dispose();

            if (n < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 按备份类型 创建相应类型的Table
        /// </summary>
        /// <param name="type">备份类型</param>
        private void CreateTable(BACKUPTYPE type)
        {
            // Each branch runs two statements in order: the table first, then its index, because
            // the index refers to the table.
            if (!IsDbConnect())
            {
                return;
            }

            try
            {
                SQLiteCommand cmd = dbConn.CreateCommand();
                string smsTblStr, callLogTblStr;
                if (type == BACKUPTYPE.SMS)
                {
                    // 备份短信的数据
                    smsTblStr = "create table " + SMS_TABLE_NAME + " (key INTEGER PRIMARY KEY AUTOINCREMENT,id int,type bit,phoneNum varchar(15),"
                        + "name varchar(30),date long,content varchar(300),smsProtocolType bit)";
                    dbMgr.ExecuteNonQuery(dbConn, smsTblStr);

                    // 创建索引 (注意 索引名称不能有重复)
                    string smsIdxStr = "create index sms_index on " + SMS_TABLE_NAME + "(id)";
                    // Indexing id speeds lookups by the phone's own message id; the key column
                    // gives each stored row its own number.
                    dbMgr.ExecuteNonQuery(dbConn, smsIdxStr);
                }
                else if (type == BACKUPTYPE.CALLLOG)
                {
                    // 备份通话记录数据
                    callLogTblStr = "create table " + CALLLOG_TABLE_NAME + " (key INTEGER PRIMARY KEY AUTOINCREMENT,id int,type bit,phoneNum varchar(15),"
                        + "name varchar(30),date long,talkTimeLength int)";
                    dbMgr.ExecuteNonQuery(dbConn, callLogTblStr);

                    // 创建索引 (注意 索引名称不能有重复)
                    string callLogIdxStr = "create index callLog_index on " + CALLLOG_TABLE_NAME + "(id)";
                    dbMgr.ExecuteNonQuery(dbConn, callLogIdxStr);
                }
            }
            catch (Exception e)
            {
                // Errors are printed and swallowed, so callers go on as if the table had been
                // created.
                Console.WriteLine(e.ToString());
                return;
            }
        }

        /// <summary>
        ///  备份单条短信
        /// </summary>
        /// <param name="sms"></param>
        /// <returns></returns>
        public bool BackupSMSService(SMSObject sms)
        {
            // Returns false for a null message or when no connection can be made; true means the
            // insert ran without throwing.
            if (sms == null || !IsDbConnect())
            {
                return false;
            }

            //  插入数据之前先创建表格
            if (!TableIsExist(SMS_TABLE_NAME))
            {
                CreateTable(BACKUPTYPE.SMS);
            }

            try
            {
                // Values are bound as parameters, so quotes or other SQL characters in names and
                // message text are stored as plain text.
                string strInsert = "insert into SMSTable (id,type,phoneNum,name,date,content,smsProtocolType) values(@id,@type,@phoneNum,@name,@date,@content,@smsProtocolType);";
                SQLiteCommand cmd = dbConn.CreateCommand();
                cmd.CommandText = strInsert;

                cmd.Parameters.Add(new SQLiteParameter("id", sms.Id));
                cmd.Parameters.Add(new SQLiteParameter("type", sms.Type));
                cmd.Parameters.Add(new SQLiteParameter("phoneNum", sms.PhoneNum));
                cmd.Parameters.Add(new SQLiteParameter("name", sms.Name));
                cmd.Parameters.Add(new SQLiteParameter("date", sms.Date));
                cmd.Parameters.Add(new SQLiteParameter("content", sms.Content));
                cmd.Parameters.Add(new SQLiteParameter("smsProtocolType", sms.SmsProtocolType));
                cmd.ExecuteNonQuery();
                // Closing after every single insert means each call reconnects; a loop over many
                // records pays that cost every time.
                CloseDbConn();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 备份所有短信
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool BackupSMSService(ArrayList list)
        {
            // A null list returns false without reporting progress, while an empty list reports
            // (0, 0, 1) before returning false.
            if (list == null)
            {
                return false;
            }

            if (list.Count <= 0)
            {
                dm(0, 0, 1);
                return false;
            }

            if (!IsDbConnect())
            {
                return false;
            }

            // 创建插入短信表格
            if (!TableIsExist(SMS_TABLE_NAME))
            {
                CreateTable(BACKUPTYPE.SMS);
            }

            try
            {
                SQLiteCommand cmd = dbConn.CreateCommand();
                string strInsert;

                // 批量数据插入使用事务
                System.Data.Common.DbTransaction trans = dbConn.BeginTransaction();

                // One command object is reused for every row, with its text set again on each
                // pass.
                for (int i = 0; i < list.Count; i++)
                {
                    // Checked before each record; breaking out still reaches the final Commit
                    // below, so rows written before the stop are kept.
                    if (Helper.isStopBackup)
                    {
                        Console.WriteLine("终止备份短信...");
                        break;
                    }

                    SMSObject smsObj = (SMSObject)list[i];
                    // Null entries are skipped without an insert and without a progress report.
                    if (smsObj == null)
                    {
                        continue;
                    }

                    strInsert = "insert into " + SMS_TABLE_NAME + " (id,type,phoneNum,name,date,content,smsProtocolType) values(@id,@type,@phoneNum,@name,@date,@content,@smsProtocolType);";
                    cmd.CommandText = strInsert;

                    cmd.Parameters.Add(new SQLiteParameter("id", smsObj.Id));
                    cmd.Parameters.Add(new SQLiteParameter("type", smsObj.Type));
                    cmd.Parameters.Add(new SQLiteParameter("phoneNum", smsObj.PhoneNum));
                    cmd.Parameters.Add(new SQLiteParameter("name", smsObj.Name));
                    cmd.Parameters.Add(new SQLiteParameter("date", smsObj.Date));
                    cmd.Parameters.Add(new SQLiteParameter("content", smsObj.Content));
                    cmd.Parameters.Add(new SQLiteParameter("smsProtocolType", smsObj.SmsProtocolType));
                    cmd.ExecuteNonQuery();

                    // Reports a one-based count, so the third record of a 50-item list reports (3,
                    // 50, 1).
                    dm(i + 1, list.Count, 1);

                    // Commits when i is a multiple of 1000, that is after the records at i = 0,
                    // 1000, 2000 and so on, then opens a new transaction for the following rows.
                    if (i % transCommitFrequency == 0)
                    {
                        trans.Commit();
                        if (i < list.Count)
                        {
                            trans = dbConn.BeginTransaction();
                        }
                    }
                }
                // 提交SQLite事务
                trans.Commit();
                // A throw from any insert or commit skips this Dispose and goes to the handler,
                // which closes the connection and returns false.
                trans.Dispose();
                CloseDbConn();
            }
            catch
            {
                CloseDbConn();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 备份单条通话记录
        /// </summary>
        /// <param name="callLog"></param>
        /// <returns></returns>
        public bool BackupCallLogService(CallLogObject callLog)
        {
            // Same flow as the single SMS backup, writing to CallLogTable with talkTimeLength
            // instead of content and protocol type.
            if (callLog == null || !IsDbConnect())
            {
                return false;
            }

            //  插入数据之前先创建表格
            if (!TableIsExist(CALLLOG_TABLE_NAME))
            {
                CreateTable(BACKUPTYPE.CALLLOG);
            }

            try
            {
                // The column order matches the CallLogTable definition in CreateTable.
                string strInsert = "insert into CallLogTable (id,type,phoneNum,name,date,talkTimeLength) values(@id,@type,@phoneNum,@name,@date,@talkTimeLength);";
                SQLiteCommand cmd = dbConn.CreateCommand();
                cmd.CommandText = strInsert;

                cmd.Parameters.Add(new SQLiteParameter("id", callLog.Id));
                cmd.Parameters.Add(new SQLiteParameter("type", callLog.Type));
                cmd.Parameters.Add(new SQLiteParameter("phoneNum", callLog.PhoneNum));
                cmd.Parameters.Add(new SQLiteParameter("name", callLog.Name));
                cmd.Parameters.Add(new SQLiteParameter("date", callLog.Date));
                cmd.Parameters.Add(new SQLiteParameter("talkTimeLength", callLog.TalkTimeLength));
                cmd.ExecuteNonQuery();
                CloseDbConn();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 备份所有通话记录
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool BackupCallLogService(ArrayList list)
        {
            // Same batch flow as the SMS list method, reporting progress with type 2.
            if (list == null)
            {
                return false;
            }

            if (list.Count <= 0)
            {
                // An empty list reports (0, 0, 2) so a listener can see that the call-log step
                // finished with nothing to write.
                dm(0, 0, 2);
                return false;
            }

            if (!IsDbConnect())
            {
                return false;
            }

            //  插入数据之前先创建表格
            if (!TableIsExist(CALLLOG_TABLE_NAME))
            {
                CreateTable(BACKUPTYPE.CALLLOG);
            }

            try
            {
                // 批量数据插入使用事务
                System.Data.Common.DbTransaction trans = dbConn.BeginTransaction();
                SQLiteCommand cmd = dbConn.CreateCommand();

                for (int i = 0; i < list.Count; i++)
                {
                    if (Helper.isStopBackup)
                    {
                        Console.WriteLine("终止备份通话记录...");
                        break;
                    }

                    // Unlike the SMS loop, entries are not checked for null before their fields
                    // are read.
                    CallLogObject callLog = (CallLogObject)list[i];

                    string strInsert = "insert into " + CALLLOG_TABLE_NAME + " (id,type,phoneNum,name,date,talkTimeLength) values(@id,@type,@phoneNum,@name,@date,@talkTimeLength);";
                    cmd.CommandText = strInsert;

                    cmd.Parameters.Add(new SQLiteParameter("id", callLog.Id));
                    cmd.Parameters.Add(new SQLiteParameter("type", callLog.Type));
                    cmd.Parameters.Add(new SQLiteParameter("phoneNum", callLog.PhoneNum));
                    cmd.Parameters.Add(new SQLiteParameter("name", callLog.Name));
                    cmd.Parameters.Add(new SQLiteParameter("date", callLog.Date));
                    cmd.Parameters.Add(new SQLiteParameter("talkTimeLength", callLog.TalkTimeLength));
                    cmd.ExecuteNonQuery();

                    // For example, the 1000th record of 2500 reports (1000, 2500, 2).
                    dm(i + 1, list.Count, 2);

                    if (i % transCommitFrequency == 0)
                    {
                        trans.Commit();
                        if (i < list.Count)
                        {
                            trans = dbConn.BeginTransaction();
                        }
                    }
                }
                // 提交SQLite事务
                trans.Commit();
                trans.Dispose();
                CloseDbConn();
            }
            catch
            {
                CloseDbConn();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when there is no connection, no SMSTable or a read error, and an empty list
        /// when the table has no rows.
        /// </summary>
        public ArrayList GetAllSMSService()
        {
            if (!IsDbConnect())
            {
                return null;
            }

            // Here a missing table is not created: a file without SMS backups yields null rather
            // than an empty list.
            if (!TableIsExist(SMS_TABLE_NAME))
            {
                return null;
            }
            ArrayList tmpList = new ArrayList();
            SQLiteDataReader reader = null;
            try
            {
                string strQuery = "select * from " + SMS_TABLE_NAME + ";";
                SQLiteCommand cmd = dbConn.CreateCommand();
                cmd.CommandText = strQuery;
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    SMSObject tmpSms = new SMSObject();
                    // Columns are read by position, so this order must match the CREATE TABLE
                    // order: key, id, type, phoneNum, name, date, content, smsProtocolType.
                    int dbKey = reader.GetInt32(0);
                    tmpSms.Id = reader.GetInt32(1);
                    tmpSms.Type = reader.GetByte(2);
                    tmpSms.PhoneNum = reader.GetString(3);
                    tmpSms.Name = reader.GetString(4);
                    tmpSms.Date = reader.GetInt64(5);
                    tmpSms.Content = reader.GetString(6);
                    tmpSms.SmsProtocolType = reader.GetByte(7);
                    tmpList.Add(tmpSms);
                }
                reader.Close();
                CloseDbConn();
            }
            catch
            {
                if (reader != null)
                {
                    reader.Close();
                }
                CloseDbConn();
                return null;
            }
            return tmpList;
        }

        /// <summary>
        /// Mirrors GetAllSMSService for CallLogTable, returning CallLogObject entries in the order
        /// the rows are returned.
        /// </summary>
        public ArrayList GetAllCallLogService()
        {
            if (!IsDbConnect())
            {
                return null;
            }

            if (!TableIsExist(CALLLOG_TABLE_NAME))
            {
                return null;
            }
            ArrayList tmpList = new ArrayList();
            SQLiteDataReader reader = null;
            try
            {
                string strQuery = "select * from " + CALLLOG_TABLE_NAME + ";";
                SQLiteCommand cmd = dbConn.CreateCommand();
                cmd.CommandText = strQuery;
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Positions 0 to 6 are key, id, type, phoneNum, name, date and talkTimeLength,
                    // as defined in CreateTable.
                    CallLogObject tmpCallLog = new CallLogObject();
                    int dbKey = reader.GetInt32(0);
                    tmpCallLog.Id = reader.GetInt32(1);
                    tmpCallLog.Type = reader.GetByte(2);
                    tmpCallLog.PhoneNum = reader.GetString(3);
                    tmpCallLog.Name = reader.GetString(4);
                    tmpCallLog.Date = reader.GetInt64(5);
                    tmpCallLog.TalkTimeLength = reader.GetInt32(6);
                    tmpList.Add(tmpCallLog);
                }
                reader.Close();
                CloseDbConn();
            }
            catch
            {
                if (reader != null)
                {
                    reader.Close();
                }
                CloseDbConn();
                return null;
            }
            // On success the connection has already been closed by CloseDbConn above, so the next
            // call reconnects.
            return tmpList;
        }
    }
}
