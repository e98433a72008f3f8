/*
 * Keeps each contact's chat history in its own SQLite table and maps contact ids to those tables
 * through a shared AssistTable. The constructor takes one connection and makes sure AssistTable
 * exists. Every later call turns a contact id into a table name through GetTableName, checks that
 * table with TableIsExist, then runs a single statement on that shared connection. Saving goes
 * through Create, which makes the cr_<id> table and its mapping row on first use, and then through
 * InsertDatas. Readers build each ChatRecordStruct from column positions, so the column order
 * fixed in Create must stay in step with every reader. Most failures are written to the console
 * and reported as null, false, 0 or -1 instead of being thrown.
 */
using System;
using System.Text;
using System.Collections;
using System.Data.SQLite;
using System.Windows.Forms;

namespace PelveRex
{
    /// <summary>
    /// An instance serves one user id: the connection comes from DBManager for that id, and every
    /// contact table and the AssistTable sit behind that one connection.
    /// </summary>
    public class DBOperate
    {
        /// <summary>
        /// Set by the constructor, SetDBName and ConnectDB; changing it does not reopen m_conn.
        /// </summary>
        private string m_strDBName;
        /// <summary>
        /// Used only by QueryDatas and QueryDatesById to fill Contentht and Contentbytes from the
        /// stored content; the other readers leave those two fields unset.
        /// </summary>
        private ChatBytesConvert chatconvert;
        public DBOperate(string strDBName,string userid, ChatBytesConvert chat_convert)
        {
            m_strDBName = strDBName;

            //判断是否含有对应文件夹，没有建立:以及id的文件夹(建立在安装目录下的Users下)
            string path = Application.StartupPath;
            // Makes sure StartupPath\Users\<userid> exists before connecting; for example userid
            // "1001" gives ...\Users\1001, and CreateDirectory also creates the Users folder
            // itself when that is missing.
            path = path + "\\" + "Users" + "\\" + userid;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }


            // DBManager is built from the database name and asked for a connection for this user;
            // the result becomes m_conn, and if it is null every later method returns its failure
            // value.
            dbMgr = new DBManager(strDBName);
            m_conn = dbMgr.DBConnect(userid);

            chatconvert = chat_convert;
            // Must run after m_conn is set, because with no connection TableIsExist reports false
            // and CreateAssistTable returns at once. The check keeps the create statement from
            // running against an existing table each time an instance is built.
            if (!TableIsExist("AssistTable"))
            {
                CreateAssistTable();
            }
            
        }
         /// <summary>  
         /// 设置数据库名字 
         /// </summary>
         /// <remarks>  
         /// 详细说明.  
         /// </remarks>  
         /// <param name="name">数据库名字</param>  
        public void SetDBName(string name)
        {
            // Only the stored name changes; the open connection stays on the database it was
            // opened on.
            m_strDBName = name;
        }
         /// <summary>  
         /// 获取数据库名字 
         /// </summary>
         /// <remarks>  
         /// 详细说明.  
         /// </remarks>  
         /// <returns>数据库名字</returns> 
        public string GetDBName()
        {
            return m_strDBName;
        }
         /// <summary>  
         /// 创建关联表
         /// </summary>
         /// <remarks>  记录个人ID与表之间的关联
         /// 详细说明.  
         /// </remarks>
        public void CreateAssistTable()
        {
            if (m_conn == null)
                return;
            // An error here is only written to the console, for example when the table is already
            // there, so the constructor still finishes normally.
            try
            {
                SQLiteCommand command = m_conn.CreateCommand();
                // One row per contact: userId is the id GetTableName searches for, tblName is the
                // per-contact table Create makes, and key is filled in by SQLite on insert.
                string sql = "create table AssistTable (key INTEGER PRIMARY KEY AUTOINCREMENT,userId integer,phonenum varchar(15),tblName varchar(15))";
                command.CommandText = sql;
                int result = command.ExecuteNonQuery();

            }
            catch (System.Exception ex)
            {
                Console.WriteLine("create exception");
                Console.WriteLine(ex.ToString());
            }
        }
        /// <summary>  
        /// 获取数据表名字 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="userId">个体用户ID</param> 
        /// <returns>数据表名字</returns> 
        private string GetTableName(int userId)
        {
            if (m_conn == null)
                return null;
            string retTable = null;
            try
            {
                SQLiteCommand command = m_conn.CreateCommand();
                string sql = "select * from AssistTable where userId = "+userId.ToString()+";";
                command.CommandText = sql;
                // Every matching row is read and each one overwrites retTable, so with duplicate
                // mappings for one id the last row returned wins; with no row, null comes back.
                // Example: after Create runs for userId 42, the result is "cr_42".
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {

                         retTable = (string)reader["tblName"];
                         
                    }
                }

            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Get Table name failed!");
                Console.WriteLine(ex.ToString());
                // Null here has the same meaning as no mapping, so callers cannot tell a failed
                // lookup from a contact that has no history.
                return null;

            }

            return retTable;
            
        }
        /// <summary>  
        /// 连接数据库 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="dbName">数据库名</param> 
        /// <returns> SQLiteConnection </returns> 
        private SQLiteConnection ConnectDB(string dbName)
        {
            if (dbName == null)
                return null;
            try
            {
                // The name is recorded before opening, so it changes even when Open throws and
                // null is returned.
                SetDBName(dbName);
                // For dbName "chat.db" the connection string is "Data Source=chat.db".
                string connStr = "Data Source=" + dbName;
                SQLiteConnection conn = new SQLiteConnection(connStr);
                conn.Open();
                return conn;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("connect database exception!");
                Console.WriteLine(ex.ToString());
                return null;
            }
        }
        /// <summary>  
        /// 创建数据库和数据表
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="userId">个人用户ID</param> 
        /// <returns>成功与否</returns> 
        private bool Create(int userId)
        {
            try
            {
                if (m_conn == null)
                    return false;
                SQLiteCommand command = m_conn.CreateCommand();
                // The existing mapping is looked up first. A null name makes TableIsExist return
                // false, so a contact seen for the first time gets a new table.
                string table = GetTableName(userId);
                if (!TableIsExist(table))
                {

                    // Table names follow cr_<userId>, for example userId 42 gives cr_42.
                    // GetTableName only finds this name after the AssistTable row below is
                    // inserted.
                    string tableName = "cr_" + userId;
                    // Every reader relies on this column order and fetches columns by position 0
                    // to 13: key, _msgType, _content, _senderName, _receiverId,
                    // _receiverPhonenumber, _smsId, _smsType, _messagePro, _senderId,
                    // _senderPhonenumber, _webType, _sendTime, _isReceived. InsertDatas also gives
                    // its values in this order without column names, so adding or moving a column
                    // means changing all of them together.
                    string sqlTable = "create table " + tableName + "(key INTEGER PRIMARY KEY AUTOINCREMENT,_msgType integer,_content varchar(2048),_senderName varchar(15),_receiverId integer," +
                                             "_receiverPhonenumber varchar(15),_smsId integer,_smsType integer,_messagePro integer,_senderId integer,_senderPhonenumber varchar(15)," +
                                             "_webType integer,_sendTime long,_isReceived integer);";
                    command.CommandText = sqlTable;
                    int resultTable = command.ExecuteNonQuery();
                    // The same command object is reused. Its parameters are added only after the
                    // create statement has run, and the null first value lets SQLite assign the
                    // mapping key.
                    string assistTable = "insert into AssistTable values(null,@userId,@phonenum,@tblName);";
                    command.Parameters.Add(new SQLiteParameter("userId", userId.ToString()));
                    command.Parameters.Add(new SQLiteParameter("phonenum", "22"));
                    command.Parameters.Add(new SQLiteParameter("tblName", tableName));
                    command.CommandText = assistTable;
                    int resultAssistTable = command.ExecuteNonQuery();

                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Create Exception");
                Console.WriteLine(ex.ToString());
                return false;

            }


            // True is also returned when the table already existed, so true means the table is
            // ready, not that one was just made.
            return true;

        }
        /// <summary>  
        /// 更新数据 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <returns>成功与否</returns> 
        private bool UpdateDatas()
        {
            return true;
        }
        /// <summary>  
        /// 查找数据 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="tblname">表名</param> 
        /// <param name="queryCount">查询的数量上限</param> 
        /// <param name="queryDate">按时间上限查询</param> 
        /// <returns>ChatRecord</returns> 
        private ArrayList QueryDatas(string tblname,int queryCount,string queryDate)
        {
            if (m_conn == null)
                return null;
            try
            {
                ArrayList retRecords = new ArrayList();
                SQLiteCommand command = m_conn.CreateCommand();
                // There are three statement shapes. Count 0 returns every row, highest key first,
                // and ignores queryDate. A nonzero count adds LIMIT. A date as well adds a strict
                // _sendTime < date filter. SQLite treats a negative LIMIT as no limit.
                string sql = "select * from " + tblname + " order  by key desc;";
                if (queryCount!=0)
                {
                    sql = "select * from " + tblname + " order  by key desc LIMIT " + queryCount + ";";
                    if (queryDate != null)
                    {
                        // Example: count 20 with date "5000" returns at most 20 rows whose
                        // _sendTime is below 5000, highest key first; a row sent exactly at 5000
                        // is left out.
                        sql = "select * from " + tblname + " where _sendTime<@queryDate order  by key desc LIMIT " + queryCount + ";";
                        command.Parameters.Add(new SQLiteParameter("queryDate", queryDate));
                    }
                }
                command.CommandText = sql;

                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Each row has its own try, so a row that cannot be read is dropped and the
                    // rest are still returned. The list can therefore hold fewer than count rows
                    // even when the table has more.
                    try
                    {  
                        string ct = null;
                        string sender = null;
                        string receiver = null;
                        string sendertel = null;


                        // Columns are read by position in the layout Create defines; only
                        // _sendTime is fetched by name.
                        int id = reader.GetInt32(0);
                        byte msgtype = reader.GetByte(1);
                        if (!reader.IsDBNull(2))
                        {
                            ct = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            sender = reader.GetString(3);
                        }
                        int receiverid = reader.GetInt32(4);
                        if (!reader.IsDBNull(5))
                        {
                            receiver = reader.GetString(5);
                        }
                        int smsid = reader.GetInt32(6);
                        byte smstype = reader.GetByte(7);
                        int smsmessagepro = reader.GetInt32(8);
                        int senderID = reader.GetInt32(9);

                        if (!reader.IsDBNull(10))
                        {
                            sendertel = reader.GetString(10);
                        }

                        byte webTp = reader.GetByte(11);

                        // The unboxing cast succeeds only if the stored value comes back as a
                        // long; otherwise the per-row catch drops the record.
                        long time = (long)reader["_sendTime"];
                        int reced = reader.GetInt32(13);

                        ChatRecordStruct retOne = new ChatRecordStruct();
                        retOne.Id = id;
                        retOne.MsgType = msgtype;
                        retOne.Content = ct;
                        // Content goes through the converter in two steps: it yields Contentht,
                        // and Contentht in turn yields Contentbytes.
                        retOne.Contentht = chatconvert.getHtFromContent(ct);
                        retOne.Contentbytes = chatconvert.getBytesFromHt(retOne.Contentht);
                        retOne.SendTime = time;
                        retOne.SenderName = sender;
                        retOne.ReceiverId = receiverid;
                        retOne.ReceiverPhonenumber = receiver;
                        retOne.SmsId = smsid;
                        retOne.SmsType = smstype;
                        retOne.SMSMessagePro = smsmessagepro;
                        retOne.SenderId = senderID;
                        retOne.SenderPhonenumber = sendertel;
                        retOne.WebType = webTp;
                        retOne.Isreceived = reced;

                        retRecords.Add(retOne);
                    }
                    catch (Exception ex)
                    {
                        string s = ex.ToString();
                    }
                }
                // An empty list means the query ran but matched nothing; null, from the catch
                // below, means the query failed.
                return retRecords;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Query Exception");
                Console.WriteLine(ex.ToString());
                return null;

            }

        }
        /// <summary>  
        /// 根据ID查找聊天记录 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="tblid">表id</param> 
        /// <param name="id">查询的ID</param> 
        /// <returns>ChatRecordStruct</returns> 
        public ArrayList QueryDatesById(int tblid,int id)
        {
            if (m_conn == null)
                return null;
            try
            {
                string tablename = "";
                // tblid is a contact id resolved through AssistTable, the same lookup other
                // methods do with userId. With no mapping the table name is empty, the statement
                // cannot run, and the catch returns null.
                tablename = this.GetTableName(tblid);
                ArrayList retRecords = new ArrayList();
                SQLiteCommand command = m_conn.CreateCommand();
                // Key is the primary key, so the list holds one record or none. The id is the same
                // value readers return as Id.
                string sql = "select * from " + tablename + " where key = " + id + ";";
               
                command.CommandText = sql;

                SQLiteDataReader reader = command.ExecuteReader();
                // There is no per-row catch here: a row that fails to convert makes the whole call
                // return null, unlike QueryDatas.
                while (reader.Read())
                {
                    string ct = null;
                    string sender = null;
                    string receiver = null;
                    string sendertel = null;


                    int Id = reader.GetInt32(0);
                    byte msgtype = reader.GetByte(1);
                    if (!reader.IsDBNull(2))
                    {
                        ct = reader.GetString(2);
                    }
                    if (!reader.IsDBNull(3))
                    {
                        sender = reader.GetString(3);
                    }
                    int receiverid = reader.GetInt32(4);
                    if (!reader.IsDBNull(5))
                    {
                        receiver = reader.GetString(5);
                    }
                    int smsid = reader.GetInt32(6);
                    byte smstype = reader.GetByte(7);
                    int smsmessagepro = reader.GetInt32(8);
                    int senderID = reader.GetInt32(9);
                    if (!reader.IsDBNull(10))
                    {
                        sendertel = reader.GetString(10);
                    }
                    byte webtp = reader.GetByte(11);

                    long time = (long)reader["_sendTime"];

                    int reced = reader.GetInt32(13);


                    ChatRecordStruct retOne = new ChatRecordStruct();
                    retOne.Id = Id;
                    retOne.MsgType = msgtype;
                    retOne.Content = ct;
                    // Like QueryDatas, this fills the converter fields; the phone, time and index
                    // readers do not.
                    retOne.Contentht = chatconvert.getHtFromContent(ct);
                    retOne.Contentbytes = chatconvert.getBytesFromHt(retOne.Contentht);
                    retOne.SendTime = time;
                    retOne.SenderName = sender;
                    retOne.ReceiverId = receiverid;
                    retOne.ReceiverPhonenumber = receiver;
                    retOne.SmsId = smsid;
                    retOne.SmsType = smstype;
                    retOne.SMSMessagePro = smsmessagepro;
                    retOne.SenderId = senderID;
                    retOne.SenderPhonenumber = sendertel;
                    retOne.WebType = webtp;
                    retOne.Isreceived = reced;

                    retRecords.Add(retOne);
                }
                return retRecords;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Query Exception");
                Console.WriteLine(ex.ToString());
                return null;

            }

        }
        /// <summary>  
        /// 根据电话查找聊天 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="tblname">表名</param> 
        /// <param name="phonenumber">查询的手机号码</param> 
        /// <returns>ChatRecord</returns> 
        private ArrayList QueryDatesByPhoneNum(string tblname,string phonenumber)
        {
            // A null number returns null before any query, which is the same value a failed query
            // gives.
            if (m_conn == null || phonenumber == null)
                return null;
            try
            {
                ArrayList retRecords = new ArrayList();
                SQLiteCommand command = m_conn.CreateCommand();
                string sql = "select * from " + tblname + " where _senderPhonenumber = @phonenumber or _receiverPhonenumber = @phonenumber;";
                // The number is bound as a named parameter, not placed into the statement text.
                command.Parameters.Add(new SQLiteParameter("phonenumber", phonenumber));
                command.CommandText = sql;

                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    string ct = null;
                    string sender = null;
                    string receiver = null;
                    string sendertel = null;


                    int id = reader.GetInt32(0);
                    byte msgtype = reader.GetByte(1);
                    if (reader.GetString(2) != null)
                    {
                        ct = reader.GetString(2);
                    }
                    if (reader.GetString(3) != null)
                    {
                        sender = reader.GetString(3);
                    }
                    int receiverid = reader.GetInt32(4);
                    if (reader.GetString(5) != null)
                    {
                        receiver = reader.GetString(5);
                    }
                    int smsid = reader.GetInt32(6);
                    byte smstype = reader.GetByte(7);
                    int smsmessagepro = reader.GetInt32(8);
                    int senderID = reader.GetInt32(9);
                    if (reader.GetString(10) != null)
                    {
                        sendertel = reader.GetString(10);
                    }
                    byte webtp = reader.GetByte(11);

                    long time = (long)reader["_sendTime"];
                    int reced = reader.GetInt32(13);


                    // Contentht and Contentbytes stay unset here, unlike in QueryDatas and
                    // QueryDatesById.
                    ChatRecordStruct retOne = new ChatRecordStruct();
                    retOne.Id = id;
                    retOne.MsgType = msgtype;
                    retOne.Content = ct;
                    retOne.SendTime = time;
                    retOne.SenderName = sender;
                    retOne.ReceiverId = receiverid;
                    retOne.ReceiverPhonenumber = receiver;
                    retOne.SmsId = smsid;
                    retOne.SmsType = smstype;
                    retOne.SMSMessagePro = smsmessagepro;
                    retOne.SenderId = senderID;
                    retOne.SenderPhonenumber = sendertel;
                    retOne.WebType = webtp;
                    retOne.Isreceived = reced;

                    retRecords.Add(retOne);
                }
                return retRecords;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Query Exception");
                Console.WriteLine(ex.ToString());
                return null;

            }
            
        }
        /// <summary>  
        /// 根据时间查找聊天 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="tblname">表名</param> 
        /// <param name="timeMin">查询的最小时间</param> 
        /// <param name="timeMax">查询的最大时间</param> 
        /// <returns>ChatRecord</returns> 
        private ArrayList QueryDatesByTime(string tblname,long timeMin,long timeMax)
        {
            if (m_conn == null || tblname == null)
                return null;
            try
            {
                ArrayList retRecords = new ArrayList();
                SQLiteCommand command = m_conn.CreateCommand();
                // Both bounds are inclusive and are written into the statement as decimal text.
                // Example: timeMin 100 and timeMax 200 keep rows with _sendTime 100, 200 and
                // everything between, while timeMin above timeMax gives an empty list. SQLite
                // column names ignore case, so _sendtime names the _sendTime column. There is no
                // ORDER BY, so rows are not promised in time order.
                string sql = "select * from " + tblname + " where _sendtime >= " + timeMin.ToString() + 
                                                      " and _sendtime <= " + timeMax.ToString() +  ";";
                command.CommandText = sql;

                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    string ct = null;
                    string sender = null;
                    string receiver = null;
                    string sendertel = null;


                    int id = reader.GetInt32(0);
                    byte msgtype = reader.GetByte(1);
                    if (reader.GetString(2) != null)
                    {
                        ct = reader.GetString(2);
                    }
                    if (reader.GetString(3) != null)
                    {
                        sender = reader.GetString(3);
                    }
                    int receiverid = reader.GetInt32(4);
                    if (reader.GetString(5) != null)
                    {
                        receiver = reader.GetString(5);
                    }
                    int smsid = reader.GetInt32(6);
                    byte smstype = reader.GetByte(7);
                    int smsmessagepro = reader.GetInt32(8);
                    int senderid = reader.GetInt32(9);
                    if (reader.GetString(10) != null)
                    {
                        sendertel = reader.GetString(10);
                    }
                    byte webtp = reader.GetByte(11);

                    long time = (long)reader["_sendTime"];
                    int reced = reader.GetInt32(13);



                    // The converter fields are not filled for time-range results.
                    ChatRecordStruct retOne = new ChatRecordStruct();
                    retOne.Id = id;
                    retOne.MsgType = msgtype;
                    retOne.Content = ct;
                    retOne.SendTime = time;
                    retOne.SenderName = sender;
                    retOne.ReceiverId = receiverid;
                    retOne.ReceiverPhonenumber = receiver;
                    retOne.SmsId = smsid;
                    retOne.SmsType = smstype;
                    retOne.SMSMessagePro = smsmessagepro;
                    retOne.SenderId = senderid;
                    retOne.SenderPhonenumber = sendertel;
                    retOne.WebType = webtp;
                    retOne.Isreceived = reced;

                    retRecords.Add(retOne);
                }
                return retRecords;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Query Exception");
                Console.WriteLine(ex.ToString());
                return null;

            }
        }
        /// <summary>  
        /// 插入数据
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="tblname">表名</param> 
        /// <param name="chat">聊天信息</param> 
        /// <returns>成功与否</returns> 
        private bool InsertDatas(string tblname,ChatRecordStruct chat)
        {
            // A null table name or record returns false before any SQL runs.
            if (m_conn == null || tblname == null || chat == null)
                return false;
            try
            {
                SQLiteCommand command = m_conn.CreateCommand();
                // The values list names no columns, so it must follow the 14-column order from
                // Create. The leading null makes SQLite assign the next key, which readers later
                // return as the record's Id.
                string sql = "insert into " + tblname + " values(null,@_msgType,@_content,@_senderName,@_receiverId,@_receiverPhonenumber," +
                    "@_smsId,@_smsType,@_messagePro,@_senderId,@_senderPhonenumber,@_webType,@_sendTime,@_isReceived);";
                // Each name given to Add must match a placeholder in the text. Named parameters
                // are matched by name, so the order of the Add calls does not matter.
                command.Parameters.Add(new SQLiteParameter("_msgType", chat.MsgType));
                command.Parameters.Add(new SQLiteParameter("_content", chat.Content));
                command.Parameters.Add(new SQLiteParameter("_senderName", chat.SenderName));
                command.Parameters.Add(new SQLiteParameter("_receiverId", chat.ReceiverId));
                command.Parameters.Add(new SQLiteParameter("_receiverPhonenumber", chat.ReceiverPhonenumber));
                command.Parameters.Add(new SQLiteParameter("_smsId", chat.SmsId));
                command.Parameters.Add(new SQLiteParameter("_smsType", chat.SmsType));
                command.Parameters.Add(new SQLiteParameter("_messagePro", chat.SMSMessagePro));
                command.Parameters.Add(new SQLiteParameter("_senderId", chat.SenderId));
                command.Parameters.Add(new SQLiteParameter("_senderPhonenumber", chat.SenderPhonenumber));
                command.Parameters.Add(new SQLiteParameter("_webType", chat.WebType));
                command.Parameters.Add(new SQLiteParameter("_sendTime", chat.SendTime));
                command.Parameters.Add(new SQLiteParameter("_isReceived", chat.Isreceived));
           
                command.CommandText = sql;
                Console.WriteLine("SQL:" + sql);
                // The affected-row count is only logged; true is returned whenever no exception is
                // raised.
                int result = command.ExecuteNonQuery();

                Console.WriteLine("Affect Rows:" + result.ToString());
               
            }
            catch (System.Exception ex)
            {

                Console.WriteLine("Insert Exception");
                Console.WriteLine(ex.ToString());
                return false;
            }
            Console.WriteLine("数据插入成功!");
            return true;
        }

        /// <summary>  
        /// 删除指定记录 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="msgid">要删除的信息ID</param> 
        /// <param name="userid">删除发出的个人ID</param> 
        /// <returns>成功与否</returns> 
        public bool deleteRcdById(int msgid,int userid)
        {
            string Tabname = null;
            // The user id is turned into its table first, and an unknown contact returns false
            // without touching the database.
            Tabname = this.GetTableName(userid);
            if (Tabname != null)
            {
                // msgid is the row key, for example 7 removes the row readers report with Id 7.
                return this.DeleteDatas(Tabname, msgid);
            }
            else
            {
                return false;
            }
            
        }
        /// <summary>  
        /// 删除数据 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="tblname">表名</param> 
        /// <param name="id">删除的id</param> 
        /// <returns>成功与否</returns> 
        public bool DeleteDatas(string tblname, int id)
        {
            if (m_conn == null)
                return false;
            // Unlike most methods, there is no try/catch around this delete, so a database error
            // reaches the caller as an exception.
            if (!TableIsExist(tblname))
            {
                Console.WriteLine("删除表中数据出错! --> 表不存在");
                return false;
            }
            //根据ID删除聊天数据
            SQLiteCommand command = m_conn.CreateCommand();
            // Example: tblname "cr_42" and id 7 give "delete from cr_42 where key = 7;".
            string sql = "delete from " + tblname + " where key = " + id + ";";
            command.CommandText = sql;
            // True is returned even when no row had that key, because the affected count is not
            // checked.
            int result = command.ExecuteNonQuery();
            Console.WriteLine("数据删除成功!");
            return true;
        }

        /// <summary>  
        /// 删除数据表 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="userId">个人用户ID</param> 
        /// <returns>成功与否</returns> 
        public bool DropTable(int userId)
        {
            if (m_conn == null)
                return false;
            string tblname = GetTableName(userId);
            // A missing mapping and a mapping whose table is gone both return false; in the second
            // case the mapping row is left in place.
            if (tblname == null || !TableIsExist(tblname))
            {
                Console.WriteLine("删除表出错! --> 表不存在");
                return false;
            }
            try
            {
                SQLiteCommand command = m_conn.CreateCommand();
                // The table is dropped before its mapping row is removed. If the drop throws, the
                // catch returns false and the mapping stays.
                string sql = "drop table " + tblname + ";";
                command.CommandText = sql;
                int result = command.ExecuteNonQuery();
                
                string sqlAssist = "delete from AssistTable where tblName = @tblName;";
                // The parameter is added only now, after the drop has run on the same command.
                // Matching by tblName removes every mapping row that points at this table. A later
                // SaveChatRecord for the same id then makes a fresh, empty cr_<id> through Create.
                command.Parameters.Add(new SQLiteParameter("tblName", tblname));
                command.CommandText = sqlAssist;
                int resultAssist = command.ExecuteNonQuery();
            
                Console.WriteLine("表删除成功!");
                return true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
            
           
        }

        /// <summary>  
        /// 检查指定的表是否存在
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="tblname">表名</param> 
        /// <returns>是否存在</returns> 
        private bool TableIsExist(string tblname)
        {
            // A missing connection, a null name or an empty name all count as absent, which lets
            // callers pass GetTableName's null result straight in.
            if (m_conn == null || tblname == null || tblname == "")
            {
                return false;
            }
            if (tblname == null)
            {
                return false;
            }
            int iCount = 0;
            SQLiteCommand command = m_conn.CreateCommand();
            // Filtering sqlite_master on type='table' leaves out indexes and views that share the
            // name, and the name is bound as a parameter. Table names are unique, so the count is
            // 0 or 1. No try surrounds this query, so errors reach the caller.
            string countSql = "SELECT COUNT(*) FROM sqlite_master where type='table' and name=@name;";
            command.Parameters.Add(new SQLiteParameter("name", tblname));
            command.CommandText = countSql;
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    iCount = reader.GetInt32(0);
                }
            }
            if (iCount < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>  
        /// 返回聊天记录总数
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="userId">个人用户ID</param> 
        /// <returns>信息数量</returns> 
        private int GetRecCount(int userId)
        {
            // -1 marks no connection or no table, and an empty table gives 0.
            if (m_conn == null)
                return -1;
            string tblname = GetTableName(userId);
            if (tblname == null || !TableIsExist(tblname))
            {
                return -1;
            }
            SQLiteCommand command = m_conn.CreateCommand();
            // This counts the rows present now, not the highest key. After keys 1 to 5 are deleted
            // from ten rows, it returns 5 while keys still run up to 10.
            string countSql = "SELECT COUNT(*) FROM " + tblname + ";";
            command.CommandText = countSql;
            int ret = 0;
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    ret = reader.GetInt32(0);
                }
            }
            return ret;
        }
        /// <summary>
        /// 返回最大记录键值
        /// </summary>
        private int GetMaxKey(int userId)
        {
            // -1 marks no connection or no table, and an empty table gives 0; range callers treat
            // -1 as a bound that every end index exceeds.
            if (m_conn == null)
                return -1;
            string tblname = GetTableName(userId);
            if (tblname == null || !TableIsExist(tblname))
            {
                return -1;
            }
            SQLiteCommand command = m_conn.CreateCommand();
            command.CommandText = "SELECT IFNULL(MAX(key), 0) FROM " + tblname + ";";
            return Convert.ToInt32(command.ExecuteScalar());
        }
        //根据指定范围删除记录
        /// <summary>  
        /// 删除指定区域的聊天记录
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="start">起始位置</param> 
        /// <param name="end">结束位置</param> 
        /// <param name="userid">用户id</param> 
        /// <returns>删除数量</returns> 
        public int deleteRecrodByIndex(int start, int end, int userid)
        {
            // start and end are row keys, not positions, and both ends are inclusive. end may not
            // exceed GetMaxKey, the highest key present, which also rejects every call for a
            // contact with no table because it then returns -1. Example: with keys up to 50, start
            // 10 and end 20 delete keys 10 to 20; end 60 returns 0 without deleting.
            if (m_conn == null || start < 0 || end < 0 || end > GetMaxKey(userid))
                return 0;
            string tblname = GetTableName(userid);
            if (tblname == null || (!TableIsExist(tblname)))
            {
                return 0;
            }
            try
            {
                
                ArrayList retRecs = new ArrayList();
                SQLiteCommand command = m_conn.CreateCommand();
                // When start is greater than end, nothing matches and 0 is returned.
                string sql = "delete from " + tblname + " where key >= " + start + " and key <= " + end + ";";
                command.CommandText = sql;
                // This is the number of rows SQLite removed, so keys already gone lower it; for
                // example 10 to 20 with key 15 already deleted returns 10. Zero covers both
                // failure and no match.
                int reslt = command.ExecuteNonQuery();
                return reslt;
            }
            catch (System.Exception exp)
            {
                return 0;
            }
            
        }
        //根据指定范围取记录
        public ArrayList GetRecPeroid(int userId, int minIndex, int maxIndex)
        {
            // The bounds are the same as in deleteRecrodByIndex: values are keys, inclusive, and
            // capped by the highest key present. Any rejection gives null instead of an empty list.
            // Example: minIndex 1 and maxIndex 10 on a 30-row table return the rows keyed 1 to 10
            // that still exist.
            if (m_conn == null || minIndex < 0 || maxIndex < 0 || maxIndex > GetMaxKey(userId))
                return null;
            string tblname = GetTableName(userId);
            if (tblname == null || (!TableIsExist(tblname)))
            {
                return null;
            }
            try
            {
                
                ArrayList retRecs = new ArrayList();
                SQLiteCommand command = m_conn.CreateCommand();
                // There is no ORDER BY, so callers should not rely on the rows arriving in key
                // order.
                string sql = "select * from " + tblname + " where key >= " + minIndex.ToString() +
                                                         " and key <= " + maxIndex.ToString() + ";";
                command.CommandText = sql;
                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    string ct = null;
                    string sender = null;
                    string receiver = null;
                    string sendertel = null;


                    int id = reader.GetInt32(0);
                    byte msgtype = reader.GetByte(1);
                    if (reader.GetString(2) != null)
                    {
                        ct = reader.GetString(2);
                    }
                    if (reader.GetString(3) != null)
                    {
                        sender = reader.GetString(3);
                    }
                    int receiverid = reader.GetInt32(4);
                    if (reader.GetString(5) != null)
                    {
                        receiver = reader.GetString(5);
                    }
                    int smsid = reader.GetInt32(6);
                    byte smstype = reader.GetByte(7);
                    int smsmessagepro = reader.GetInt32(8);
                    int senderid = reader.GetInt32(9);
                    if (reader.GetString(10) != null)
                    {
                        sendertel = reader.GetString(10);
                    }
                    byte webtp = reader.GetByte(11);
                    int reced = reader.GetInt32(13);

                    long time = (long)reader["_sendTime"];


                    // Contentht and Contentbytes are not filled for index-range results.
                    ChatRecordStruct retOne = new ChatRecordStruct();
                    retOne.Id = id;
                    retOne.MsgType = msgtype;
                    retOne.Content = ct;
                    retOne.SendTime = time;
                    retOne.SenderName = sender;
                    retOne.ReceiverId = receiverid;
                    retOne.ReceiverPhonenumber = receiver;
                    retOne.SmsId = smsid;
                    retOne.SmsType = smstype;
                    retOne.SMSMessagePro = smsmessagepro;
                    retOne.SenderId = senderid;
                    retOne.SenderPhonenumber = sendertel;
                    retOne.WebType = webtp;
                    retOne.Isreceived = reced;

                    retRecs.Add(retOne);
                }
                return retRecs;


            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Query Exception");
                Console.WriteLine(ex.ToString());
                return null;
            }
        }

        //----------Interface------------------//
        #region 接口函数
        /// <summary>  
        /// 保存聊天记录 
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="userId">个人用户ID</param> 
        /// <param name="chat">具体的聊天记录结构</param> 
        /// <returns>成功与否</returns>
        public bool SaveChatRecord(int userId, ChatRecordStruct chat)
        {
            // Id 0 is refused, so this path never creates a cr_0 table or mapping.
            if (userId == 0)
                return false;
            try
            {
                // Create must succeed first, because it ensures both the cr_<id> table and its
                // AssistTable row exist, and the lookup below depends on them.
                if (!Create(userId))
                {
                    Console.WriteLine("Create database error!");
                    return false;
                }
                // The name is read back from AssistTable instead of being rebuilt, so the insert
                // goes to whatever table the mapping names.
                string tblname = GetTableName(userId);
                if (tblname == null)
                {
                    return false;
                }
                // The result comes straight from InsertDatas, so false can mean a null record as
                // well as a failed insert.
                return InsertDatas(tblname, chat);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Save Exception!");
                return false;
            }
            
        }

        /// <summary>  
        /// 根据联系人ID和数量、日期获取个人聊天记录
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="userId">个人ID</param> 
        /// <param name="count">最大数量</param> 
        /// <param name="date">查找的最大起始点</param> 
        /// <returns>聊天记录集</returns> 
        public ArrayList GetChatRecord(int userId, int count, string date)
        {
            // A contact with no mapping gives a null name, which TableIsExist rejects, so the
            // method returns null before any query.
            string tblname  = GetTableName(userId);
            if (m_conn == null ||(!TableIsExist(tblname)))
            {
                Console.WriteLine("获取聊天记录出错! --> 要查找的表不存在");
                return null;
            }
            ArrayList retRecs = new ArrayList();
            // count and date go to QueryDatas unchanged. Count 0 returns the whole history newest
            // first; otherwise at most count rows come back, limited to those older than date when
            // a date is given.
            retRecs = QueryDatas(tblname, count, date);
            return retRecs;
        }

        /// <summary>  
        /// 根据时间获取个人聊天记录
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="userId">个人ID</param> 
        /// <param name="timeMin">查询的最小起始时间</param> 
        /// <param name="timeMax">查询的最大起始时间</param> 
        /// <returns>聊天记录集</returns> 
        public ArrayList GetChatRecordByTime(int userId, long timeMin, long timeMax)
        {
            string tblname = GetTableName(userId);
            if (m_conn == null || (!TableIsExist(tblname)))
            {
                Console.WriteLine("获取聊天记录出错! --> 要查找的表不存在");
                return null;
            }
            ArrayList retRecs = new ArrayList();
            retRecs = QueryDatesByTime(tblname, timeMin, timeMax);
            if (retRecs == null)
                return null;
            // The list is copied to a typed array only to print each record's sender, number, time
            // and content to the console; the list itself is returned as it is.
            ChatRecordStruct[] recArray = (ChatRecordStruct[])retRecs.ToArray(typeof(ChatRecordStruct));
            for (int i = 0; i < recArray.Length; ++i)
            {
                Console.WriteLine(recArray[i].SenderName + "(" + recArray[i].SenderPhonenumber + ")  " + recArray[i].SendTime.ToString());
                Console.WriteLine(recArray[i].Content);
            }
            return retRecs;
        }

        /// <summary>  
        /// 根据电话获取个人聊天记录
        /// </summary>
        /// <remarks>  
        /// 详细说明.  
        /// </remarks>
        /// <param name="userId">个人ID</param> 
        /// <param name="num">电话号码</param> 
        /// <returns>聊天记录集</returns>
        public ArrayList GetChatRecordByPhoneNum(int userId, string num)
        {
            string tblname = GetTableName(userId);
            // The table name is checked here instead of m_conn, because TableIsExist already
            // reports false when there is no connection.
            if (tblname == null || (!TableIsExist(tblname)))
            {
                Console.WriteLine("获取聊天记录出错! --> 要查找的表不存在");
                return null;
            }
            ArrayList retRecs = new ArrayList();
            retRecs = QueryDatesByPhoneNum(tblname, num);
            if (retRecs == null)
                return null;
            // As in the time query, the array copy exists only for console output; callers receive
            // the original list.
            ChatRecordStruct[] recArray = (ChatRecordStruct[])retRecs.ToArray(typeof(ChatRecordStruct));
            for (int i = 0; i < recArray.Length; ++i)
            {
                Console.WriteLine(recArray[i].SenderName + "(" + recArray[i].SenderPhonenumber + ")  " + recArray[i].SendTime.ToString());
                Console.WriteLine(recArray[i].Content);
            }
            return retRecs;
        }
        #endregion

        //----------Fields----------//

        private DBManager dbMgr = null;
        /// <summary>
        /// One connection shared by every method. A null value makes each method return its failure
        /// value before any SQL runs, and no method in this class closes it.
        /// </summary>
        private SQLiteConnection m_conn = null;

        
    }
}
