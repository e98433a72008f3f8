/*
 * Wraps a single SQLite database file path and opens connections to it, either with a password
 * derived from a user id or with none. It also runs raw SQL text on a connection the caller passes
 * in. The path set in the constructor or through SetDbName is the only state, and each DBConnect
 * call opens a new connection that the caller owns and must close. Nothing here throws to the
 * caller: the connect and query methods return null, and the non-query method returns -1, after
 * writing the exception to console or debug output.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;

namespace PelveRex
{
    /// <summary>消息缓存数据库管理类
    /// </summary>
    class DBManager
    {
        /// <summary>
        /// Used as the Data Source. When it is null, both connect overloads return null without
        /// trying to open anything.
        /// </summary>
        private String strDbName;

        public DBManager(String dbname)
        {
            strDbName = dbname;
        }

        public void SetDbName(String value)
        {
            strDbName = value;
        }

        public String GetDbName()
        {
            return strDbName;
        }

        /// <summary> 数据库连接
        /// （加密版本）
        /// </summary>
        /// <returns> SQLiteConnection 对象 </returns>
        public SQLiteConnection DBConnect(string userid)
        {
            if (null == this.strDbName)
            {
                return null;
            }
            try
            {
                SQLiteConnection conn;
                // The password comes from Common_s.PUB_MSGS_PASS for this user id, so the same id
                // must be passed every time a database created with it is reopened.
                string passwd = Common_s.PUB_MSGS_PASS(userid);
                String connectionString = "Data Source=" + strDbName + "; " + "password = " + passwd + ";";
                conn = new SQLiteConnection(connectionString);
                // Opening here makes a missing or unreadable file, or a rejected password, throw
                // at once, and the catch below turns that into a null return.
                conn.Open();
                return conn;
            }
            catch (Exception e)
            {
                Console.WriteLine("connect database exception!");
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary> 数据库连接
        /// （非加密版本）
        /// </summary>
        /// <returns></returns>
        public SQLiteConnection DBConnect()
        {
            if (null == this.strDbName)
            {
                return null;
            }
            try
            {
                SQLiteConnection conn;
                String connectionString = "Data Source=" + strDbName + ";";
                conn = new SQLiteConnection(connectionString);
                conn.Open();
                return conn;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary> Query操作
        /// </summary>
        /// <param name="conn"> 操作句柄 </param>
        /// <param name="sql"> SQL指令 </param>
        /// <returns></returns>
        public SQLiteDataReader ExecuteQuery(SQLiteConnection conn, String sql)
        {
            if (null == conn || null == sql)
            {
                return null;
            }
            try
            {
                // The returned reader stays bound to this open connection, so the caller must
                // finish with it and dispose it before closing the connection.
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = sql;
                SQLiteDataReader reader = command.ExecuteReader();
                return reader;
            }
            catch (Exception e)
            {
                Debug.WriteLine("Query failed!");
                Debug.WriteLine(e.ToString());
                return null;
            }

        }

        /// <summary>NonQuery操作
        /// insert update delete(create alter)
        /// </summary>
        /// <param name="conn"> 操作句柄 </param>
        /// <param name="sql"> SQL指令 </param>
        /// <returns> 返回影响表的行数 </returns>
        public int ExecuteNonQuery(SQLiteConnection conn, String sql)
        {
            // Null, empty or whitespace SQL returns -1 before any command is built, which is the
            // same value a failed statement gives.
            if (null == conn || String.IsNullOrWhiteSpace(sql))
            {
                return -1;
            }
            // Stays -1 unless the command completes, so -1 always means "not run" or "failed".
            int result = -1;
            try
            {
                using (SQLiteCommand command = conn.CreateCommand())
                {
                    command.CommandText = sql;
                    result = command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("NonQuery failed!");
                Debug.WriteLine(e.ToString());
                return -1;
            }
            return result;
        }
    }
}
