/*
 * Stores one user's chat-room messages in a SQLite file under the program's startup folder, with
 * each room in its own table named from a prefix plus the room id. The constructor builds the
 * path, creates the folder and file if they are missing, and opens a connection that every public
 * method reuses. IsDbConnect reopens that connection through ConnectDB whenever it has been set to
 * null. Each public method checks its arguments, confirms the room table exists with TableIsExist,
 * then runs one parameterized statement. Saving creates the room table on first use, while
 * successful deletes, clears and full reads close the connection so the next call reconnects.
 */
namespace PelveRex.ChatBar
{
   /// <summary>
   /// [名称]：ChatBarChatLogDBOperator
   /// [描述]：聊天吧聊天记录DBOperator，设计为用户独自的聊天记录，
   ///         文件在Users\userId下，若要从外部访问聊天记录，请实例化
   ///         ChatBarChatLogDBOperator对象。构造函数参数为：用户ID
   ///         默认根目录是Users，对于User权限必须以如下方式构造：
   ///         1)对于预压包运行，由于执行文件存放在program files下是受
   ///         保护的目录，需使用如下构造方式，使用public父目录
   ///         TalleToProtectFolder目录。
   ///         org = new ChatBarChatLogDBOperator(
   ///				 CurUserId, "ProtectFolder\\Users");
   ///         2)另外由于vista和win7文件系统的变化，其不使用XP的public
   ///         父目录，而使用public\documentsy义的，因此会遇到访问文件
   ///         不存在的情况。如下是修改后的构造方式。
   ///         org = new ChatBarChatLogDBOperator(
   ///				 CurUserId, "..\\..\\Users");
   /// </summary>
   internal class ChatBarChatLogDBOperator
   {
      #region Data fields
      private string userId;
      /// <summary>
      /// Starts as the bare file name and is replaced by the full path once the constructor opens
      /// the file. ConnectDB reconnects with whatever value it holds at that moment.
      /// </summary>
      private string CHATBARCHATLOG_DB_NAME = "ChatBarChatLog.db";
      /// <summary>
      /// Room tables are named from this prefix and the room id text, so room 12 is stored in table
      /// msgs_12.
      /// </summary>
      private string tableNamePrefix = "msgs_";
      /// <summary>
      /// The column order here fixes the ordinals every reader uses: 0 id, 1 barId, 2 msgType, 3
      /// content, 4 senderUserId, 5 senderName, 6 sendTime, 7 isSelfSend. CreateTable appends this
      /// text directly after the table name.
      /// </summary>
      private string tableField_sql = "(id INTEGER PRIMARY KEY " +
      //聊天记录ID                
      "AUTOINCREMENT," +           
      //社区barId
      "barId int," +              
      //消息类型
      "msgType int," +             
      //消息内容
      "content varchar(2048)," +   
      //发送者ID
      "senderUserId int," +        
      //发送者昵称
      "senderName varchar(15)," + 
      //发送时间
      "sendTime int," +
      //是否自己发送
      "isSelfSend bit(1))";
      private DBManager dbMgr = null;
      /// <summary>
      /// Held open across calls and set to null by CloseDbConn. IsDbConnect treats null as
      /// disconnected and reopens the connection.
      /// </summary>
      private System.Data.SQLite.SQLiteConnection dbConn = null;
      //公共数据访问Key，目前是聊天吧列表查询
      private readonly string CONST_BASE = 
         "00000000-0000-0000-0000-000000000000";
      #endregion Data fields

      #region Constructor of ChatBarChatLogDBOperator
      /// <summary>
      /// 构造聊天吧聊天记录DBOperator，userId是用户ID，directory是用户的所有
      /// 数据目录（有文件写入权限）。一般用以下方式调用：
      /// 1)默认方法：由于VISTA/WIN7以上的操作系统是User权限，因此Users目录是不
      /// 可写的。
      /// org = new ChatBarChatLogDBOperator(CurUserId);
      /// 2)对于预压包运行，由于执行文件存放在program files下是受保护的目录，
      /// 需使用如下构造方式，使用public父目录TalleToProtectFolder目录。
      /// org = new ChatBarChatLogDBOperator(
      /// CurUserId, ".\\TalleToProtectFolder\\Users");
      /// 3)另外由于vista和win7文件系统的变化，其不使用XP的public父目录，
      /// 而使用public.documents所定义的，因此会遇到访问文件不存在的情况。如下是
      /// 修改后的构造方式。
      /// org = new ChatBarChatLogDBOperator(
      /// CurUserId, "..\\..\\Users");
      /// </summary>
      public ChatBarChatLogDBOperator(string uid,
         //默认保存在Users目录，在程序目录（.）下
         string directory = "Users")
      {
         // A blank user id leaves every field unset, so no folder or file is made, and later calls
         // reach ConnectDB with the bare file name.
         if (string.IsNullOrWhiteSpace(uid))
         { }
         else
         {
            userId = uid;
            string userPath = System.Windows.Forms.Application.StartupPath;
            string db_name;
            // With the default directory and user id 42, this gives StartupPath\Users\42, and the
            // database file becomes StartupPath\Users\42\ChatBarChatLog.db.
            userPath = userPath + "\\" + directory + "\\" + userId;
            db_name = string.Empty;
            db_name = userPath + "\\" + CHATBARCHATLOG_DB_NAME;
            CHATBARCHATLOG_DB_NAME = db_name;
            // CreateDirectory also builds any missing parent folders, so a nested directory
            // argument works on the first run.
            if (!System.IO.Directory.Exists(userPath))
            {
               System.IO.Directory.CreateDirectory(userPath);
            }
            try
            {
               if (!System.IO.File.Exists(db_name))
               {
                  // CreateFile makes an empty database. Tables are added later, one per room, when
                  // that room's first message is saved.
                  System.Data.SQLite.SQLiteConnection.CreateFile(db_name);
               }
               dbMgr = new DBManager(db_name);
               if (dbMgr != null)
               {
                  dbConn = dbMgr.DBConnect();
               }
            }
            catch (System.Exception)
            {
               // The file-name field already holds the full path, so a later ConnectDB call
               // opens the same file.
               return;
            }//创建数据库文件以及连接
         }
      }
      #endregion Constructor of ChatBarChatLogDBOperator

      #region Methods
      #region ChatBarChatLogDBOperator implementation
      /// <summary>
      /// 连接到本地聊天记录数据库，如已连接直接返回，没有连接则连接
      /// </summary>
      private void ConnectDB()
      {
         // A manager that already exists is reused, and only a missing connection is reopened.
         if (dbMgr == null)
         {
            dbMgr = new DBManager(CHATBARCHATLOG_DB_NAME);
         }
         if (dbConn == null)
         {
            dbConn = dbMgr.DBConnect();
         }
      }

      /// <summary>
      /// 关闭保存聊天记录的sqlite连接
      /// </summary>
      public void CloseDbConn()
      {
         if (dbConn != null)
         {
            // 加入此句代码，否则无法更新到文件（必须关闭当前进行技能关闭）
            dbConn.Close();
            // Setting the field to null is what lets IsDbConnect see the closed state and
            // reconnect on the next call.
            dbConn = null;
         }
      }

      /// <summary>
      /// 检测保存聊天记录的sqlite连接是否可用
      /// </summary>
      /// <returns></returns>
      private bool IsDbConnect()
      {
         // Only a null field counts as disconnected; the connection's own state is not checked.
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
      /// 判断数据库中是否存在某个聊天吧的聊天记录表
      /// </summary>
      /// <returns>bool</returns>
      private bool TableIsExist(string barId)
      {
         if (!IsDbConnect() || string.IsNullOrWhiteSpace(barId))
         {
            return false;
         }
         int numericBarId;
         // The id must parse as an integer, but the table name uses the original text. "007"
         // passes this check and is looked up as msgs_007, while saving room 7 writes to msgs_7.
         if (!int.TryParse(barId, out numericBarId))
         {
            return false;
         }
         string table_name = tableNamePrefix + barId;
         int rCount = 0;
         using (System.Data.SQLite.SQLiteCommand cmd = dbConn.CreateCommand())
         {
            // sqlite_master lists every schema object. Filtering by type and exact name gives 1 when
            // the room table is present and 0 when it is not.
            string select_count_sql = "SELECT COUNT(*) FROM sqlite_master where type='table' and name=@name;";
            cmd.CommandText = select_count_sql;
            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("name", table_name));
            using (System.Data.SQLite.SQLiteDataReader sdr = cmd.ExecuteReader())
            {
               // COUNT(*) always returns one row, so this loop runs once.
               while (sdr.Read())
               {
                  rCount = sdr.GetInt32(0);
               }
            }
         }
         if (rCount >= 1)
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// 创建聊天吧保存聊天记录的表
      /// </summary>
      /// <returns>bool</returns>
      private bool CreateTable(string barId)
      {
         if (!IsDbConnect() || string.IsNullOrWhiteSpace(barId))
         {
            return false; ;
         }
         try
         {
            // Table names cannot be bound as parameters, so the room id text is joined straight
            // into the statement.
            string create_table_sql = "create table " + tableNamePrefix + barId + tableField_sql;
            dbMgr.ExecuteNonQuery(dbConn, create_table_sql);
            string create_index_sql = "create index barLogId_index on " +
                                      tableNamePrefix + barId + "(id)";
            dbMgr.ExecuteNonQuery(dbConn, create_index_sql);
         }
         catch (System.Exception)
         {
            return false;
         }
         return true;
      }
      #endregion ChatBarChatLogDBOperator implementation

      #region Database IO operation
      /// <summary>
      /// Save chatbar's chat log
      /// 保存聊天吧的聊天记录，滚动成条保存到聊天吧聊天记录表中
      /// </summary>
      /// <returns>bool</returns>
      public bool SaveLogService(ChatBarChatLog log)
      {
         if (log == null || !IsDbConnect())
         {
            return false;
         }
         // The room table is created on that room's first save. If creation fails, the insert
         // below fails too, and the method returns false.
         if (!TableIsExist(log.BarId.ToString()))
         {
            CreateTable(log.BarId.ToString());
         }
         try
         {
            // id is left out so that AUTOINCREMENT assigns it. The other seven columns are bound
            // as parameters in table order.
            string insert_sql = "insert into" + " " + tableNamePrefix +
               log.BarId.ToString() + " " +
               "(barId,msgType,content,senderUserId,senderName,sendTime,isSelfSend)" +
               " values(@barId,@msgType,@content,@senderUserId,@senderName,@sendTime,@isSelfSend);";
            System.Data.SQLite.SQLiteCommand cmd = dbConn.CreateCommand();
            cmd.CommandText = insert_sql;
            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("barId", log.BarId));
            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("msgType",
               System.Convert.ToInt32(log.MsgType)));
            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("content", log.Content));
            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("senderUserId", log.SenderId));
            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("senderName", log.SenderNickname));
            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("sendTime", log.SendTime));
            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("isSelfSend", log.IsSelfSend));
            cmd.ExecuteNonQuery();
         }
         catch (System.Exception)
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Get chatbar's chat log by logId
      /// 根据日志ID获取聊天吧的聊天记录
      /// </summary>
      /// <returns>ChatBarChatLog</returns>
      public ChatBarChatLog GetLogByLogIdService(string barId,
         int logId)
      {
         // Negative ids are rejected up front. Id 0 passes this check but matches nothing, because
         // AUTOINCREMENT starts at 1, so the result is null.
         if (string.IsNullOrWhiteSpace(barId) || logId < 0)
         {
            return null;
         }
         if (!IsDbConnect() || !TableIsExist(barId))
         {
            return null;
         }
         try
         {
            ChatBarChatLog log = null;
            string sql = "select * from " + tableNamePrefix + barId +
               " where id = @id;";
            using (System.Data.SQLite.SQLiteCommand cmd = dbConn.CreateCommand())
            {
               cmd.CommandText = sql;
               cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("id", logId));
               using (System.Data.SQLite.SQLiteDataReader sdr = cmd.ExecuteReader())
               {
                  // id is the primary key, so at most one row comes back; when none does, log stays
                  // null.
                  while (sdr.Read())
                  {
                     log = new ChatBarChatLog();
                     log.ChatLogId = sdr.GetInt32(0);
                     log.BarId = sdr.GetInt32(1);
                     log.MsgType = sdr.GetByte(2);
                     log.Content = sdr.GetString(3);
                     log.SenderId = sdr.GetInt32(4);
                     log.SenderNickname = sdr.GetString(5);
                     log.SendTime = sdr.GetInt64(6);
                     log.IsSelfSend = sdr.GetBoolean(7);
                  }
               }
            }
            return log;
         }
         catch (System.Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Delete chatbar's chat log
      /// 删除聊天吧的聊天记录
      /// </summary>
      /// <returns>bool</returns>
      public bool DeleteLogByLogIdService(string barId,
         int logId)
      {
         // The order of these checks matters: IsDbConnect opens the connection before TableIsExist
         // queries it.
         if (string.IsNullOrWhiteSpace(barId) || logId < 0 || !IsDbConnect() || !TableIsExist(barId))
         {
            return false;
         }
         try
         {
            string sql = "delete from " + tableNamePrefix + barId +
               " where id = @id;";
            System.Data.SQLite.SQLiteCommand cmd = dbConn.CreateCommand();
            cmd.CommandText = sql;
            cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("id", logId));
            // ExecuteNonQuery reports how many rows were removed. When no row has that id, the
            // count is 0, the connection stays open and the method returns false.
            if (cmd.ExecuteNonQuery() > 0)
            {
               CloseDbConn(); 
               return true;
            }
         }
         catch (System.Exception)
         {
            return false;
         }
         return false;
      }

      /// <summary>
      /// Clear chatbar's chat log
      /// 清除聊天吧的聊天记录
      /// </summary>
      /// <returns>bool</returns>
      public bool ClearLogService(string barId)
      {
         if (string.IsNullOrWhiteSpace(barId) || !IsDbConnect() || !TableIsExist(barId))
         {
            return false;
         }
         try
         {
            // Dropping the table removes the room's rows and its schema together. The next save
            // for that room creates the table again.
            string sql = "drop table " + tableNamePrefix + barId;
            System.Data.SQLite.SQLiteCommand cmd = dbConn.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
            CloseDbConn();
            return true;
         }
         catch (System.Exception)
         {
            return false;
         }
      }

      /// <summary>
      /// Get chatbar's chat log by time period
      /// 根据时间段获取聊天吧的聊天记录，这个时间段需要指明是CLR DateTime格式
      /// </summary>
      /// <returns>ArrayList</returns>
      public System.Collections.ArrayList GetLogByTimePeriodService(string barId,
         long startTime, long endTime)
      {
         // Both bounds must be positive, but they are not compared with each other, so a start
         // after the end yields an empty list.
         if (string.IsNullOrWhiteSpace(barId) || startTime <= 0 ||
            endTime <= 0 || !IsDbConnect() || !TableIsExist(barId))
         {
            return null;
         }
         // A null result means bad input, a missing table or a failed query. An empty list means
         // the range held no messages.
         System.Collections.ArrayList list =
            new System.Collections.ArrayList();
         try
         {
            string sql = "select * from " + tableNamePrefix + barId +
               " where sendTime >= @startTime and sendTime <= @endTime;";
            using (System.Data.SQLite.SQLiteCommand cmd = dbConn.CreateCommand())
            {
               cmd.CommandText = sql;
               cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("startTime", startTime));
               cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("endTime", endTime));
               using (System.Data.SQLite.SQLiteDataReader sdr = cmd.ExecuteReader())
               {
                  while (sdr.Read())
                  {
                     ChatBarChatLog log = new ChatBarChatLog();
                     log.ChatLogId = sdr.GetInt32(0);
                     log.BarId = sdr.GetInt32(1);
                     log.MsgType = sdr.GetByte(2);
                     log.Content = sdr.GetString(3);
                     log.SenderId = sdr.GetInt32(4);
                     log.SenderNickname = sdr.GetString(5);
                     log.SendTime = sdr.GetInt64(6);
                     log.IsSelfSend = sdr.GetBoolean(7);
                     list.Add(log);
                  }
               }
            }
            return list;
         }
         catch (System.Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Get chatbar's chat log's logs sum
      /// 获取聊天吧聊天记录的总和
      /// </summary>
      /// <returns>int</returns>
      public int GetLogSumService(string barId)
      {
         // -1 separates a failure or a missing room table from an existing but empty table, which
         // returns 0.
         if (string.IsNullOrWhiteSpace(barId) || !IsDbConnect() || !TableIsExist(barId))
         {
            return -1;
         }
         try
         {
            string sql = "select count(*) from " + tableNamePrefix +
               barId + ";";
            using (System.Data.SQLite.SQLiteCommand cmd = dbConn.CreateCommand())
            {
               cmd.CommandText = sql;
               int cnt = 0;
               using (System.Data.SQLite.SQLiteDataReader sdr = cmd.ExecuteReader())
               {
                  while (sdr.Read())
                  {
                     cnt = sdr.GetInt32(0);
                  }
               }
               return cnt;
            }
         }
         catch (System.Exception)
         {
            return -1;
         }
      }

      /// <summary>
      /// 获取所有本机当前聊天吧的聊天记录
      /// </summary>
      /// <param name="barId">聊天吧ID</param>
      /// <returns>聊天记录集合</returns>
      public System.Collections.ArrayList GetAllChatLogService(string barId)
      {
         // A null result means bad input, a missing table or an error. An existing table with no
         // rows gives an empty list.
         if (string.IsNullOrWhiteSpace(barId) || !IsDbConnect() || !TableIsExist(barId))
         {
            return null;
         }
         try
         {
            System.Collections.ArrayList list =
               new System.Collections.ArrayList();
            string sql = "select * from " + tableNamePrefix + barId + ";";
            using (System.Data.SQLite.SQLiteCommand cmd = dbConn.CreateCommand())
            {
               cmd.CommandText = sql;
               using (System.Data.SQLite.SQLiteDataReader sdr = cmd.ExecuteReader())
               {
                  while (sdr.Read())
                  {
                     ChatBarChatLog log = new ChatBarChatLog();
                     log.ChatLogId = sdr.GetInt32(0);
                     log.BarId = sdr.GetInt32(1);
                     log.MsgType = sdr.GetByte(2);
                     log.Content = sdr.GetString(3);
                     log.SenderId = sdr.GetInt32(4);
                     log.SenderNickname = sdr.GetString(5);
                     log.SendTime = sdr.GetInt64(6);
                     log.IsSelfSend = sdr.GetBoolean(7);
                     list.Add(log);
                  }
               }
            }
            // The connection is closed after every full read, so the next call reopens it through
            // IsDbConnect.
            CloseDbConn();
            // 获取后倒序（聊天记录保存按照最近的数据在最后，因此顺序分之）
            list.Reverse();
            // After the reversal, rows read as ids 1, 2, 3 are returned as 3, 2, 1, so the message
            // inserted last comes first.
            return list;
         }
         catch (System.Exception)
         {
            return null;
         }
      }
      #endregion Database IO operation
      #endregion Methods
   }
}
