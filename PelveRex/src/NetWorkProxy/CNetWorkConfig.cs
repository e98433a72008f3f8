/*
 * Keeps the proxy records of the network settings page in an SQLite file under the install
 * folder's Users folder: at most one record a proxy type, the last one written first. CreateDataBase
 * must run before the other calls (it names the file and makes the table); ReadFile's first record
 * is the proxy that the connections use.
 */
using System;
using System.Collections;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace NetWorkProxy
{
    public class CNetWorkConfig
    {
        private const string DB_FILE = "network.db";
        private const string DB_FILE_DIRECTORY = "Users";
        private const string DB_PASSWORD = "NetWorkProxy";
        private static CNetWorkConfig instance_;

        private readonly string CREATE_TABLE = "create table if not exists proxy(Type int,DNS varchar(100),ProxyAddress varchar(100),"
                                        + "ProxyPort int,User varchar(100),Pwd varchar(100));";
        private readonly string DELETE_BY_TYPE = "delete from proxy where Type = @Type;";
        private readonly string INSERT_TABLE = "insert into proxy values(@Type,@DNS,@ProxyAddress,@ProxyPort,@User,@Pwd);";
        private readonly string SELECT_TABLE = "select * from proxy order by rowid desc;";
        private readonly string DELETE_ALL = "delete from proxy;";

        private string constr_ = "";

        private CNetWorkConfig()
        {
        }

        public static CNetWorkConfig GetIntance()
        {
            if (instance_ == null)
            {
                instance_ = new CNetWorkConfig();
            }
            return instance_;
        }

        public void CreateDataBase()
        {
            string path = Path.Combine(Application.StartupPath, DB_FILE_DIRECTORY);
            Directory.CreateDirectory(path);
            constr_ = "Data Source=" + Path.Combine(path, DB_FILE) + ";password=" + DB_PASSWORD + ";";
            Execute(CREATE_TABLE);
        }

        /// <summary>
        /// Replaces the stored record of info's type and puts it first.
        /// </summary>
        public void WriteFile(ProxyInfo info)
        {
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                order.CommandText = DELETE_BY_TYPE;
                order.Parameters.Add(new SQLiteParameter("Type", info.Type));
                order.ExecuteNonQuery();
                order.CommandText = INSERT_TABLE;
                order.Parameters.Add(new SQLiteParameter("DNS", info.DNS ?? ""));
                order.Parameters.Add(new SQLiteParameter("ProxyAddress", info.ProxyAddress ?? ""));
                order.Parameters.Add(new SQLiteParameter("ProxyPort", info.ProxyPort));
                order.Parameters.Add(new SQLiteParameter("User", info.User ?? ""));
                order.Parameters.Add(new SQLiteParameter("Pwd", info.Pwd ?? ""));
                order.ExecuteNonQuery();
                order.Dispose();
            }
        }

        public ArrayList ReadFile()
        {
            ArrayList ret = new ArrayList();
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                order.CommandText = SELECT_TABLE;
                using (SQLiteDataReader reader = order.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ProxyInfo info = new ProxyInfo();
                        info.Type = Convert.ToInt16(reader.GetInt32(0));
                        info.DNS = reader.GetString(1);
                        info.ProxyAddress = reader.GetString(2);
                        info.ProxyPort = reader.GetInt32(3);
                        info.User = reader.GetString(4);
                        info.Pwd = reader.GetString(5);
                        ret.Add(info);
                    }
                }
                order.Dispose();
            }
            return ret;
        }

        public void DeleteDatas()
        {
            Execute(DELETE_ALL);
        }

        private void Execute(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                order.CommandText = sql;
                order.ExecuteNonQuery();
                order.Dispose();
            }
        }
    }
}
