/*
 * Keeps one user's recent contacts (phone numbers) in an SQLite file of that user's folder,
 * opened through DBManager with the user's password. A chat or SMS moves the number to the top,
 * the list reads newest first and at most Common_s.RecentContactSum numbers, a number can be
 * removed. Failures are written to the console and reported as false or an empty list.
 */
using System;
using System.Collections;
using System.Data.SQLite;
using System.Windows.Forms;

namespace PelveRex
{
    public class RecentlyDBOperate
    {
        private readonly string CREATE_TABLE = "create table if not exists RecentlyContact(PhoneNumber varchar(30) primary key);";
        // REPLACE deletes the old row and inserts a new one, so the newest number has the highest rowid.
        private readonly string UPDATE_CONTACT = "insert or replace into RecentlyContact(PhoneNumber) values(@PhoneNumber);";
        private readonly string SELECT_CONTACTS = "select PhoneNumber from RecentlyContact order by rowid desc limit @Count;";
        private readonly string DELETE_CONTACT = "delete from RecentlyContact where PhoneNumber = @PhoneNumber;";

        private SQLiteConnection m_conn;

        public RecentlyDBOperate(string strDBName, string userid)
        {
            // The file lives in StartupPath\Users\<userid>, which is made when missing.
            string path = Application.StartupPath + "\\" + "Users" + "\\" + userid;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            m_conn = new DBManager(strDBName).DBConnect(userid);
            Execute(CREATE_TABLE, null);
        }

        public ArrayList QueryRecentlyListService()
        {
            ArrayList list = new ArrayList();
            if (m_conn == null)
            {
                return list;
            }
            try
            {
                SQLiteCommand command = m_conn.CreateCommand();
                command.CommandText = SELECT_CONTACTS;
                command.Parameters.Add(new SQLiteParameter("Count", Common_s.RecentContactSum));
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(reader.GetString(0));
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            return list;
        }

        public bool updateRecentlyContactSercive(string phoneNum)
        {
            return Execute(UPDATE_CONTACT, phoneNum);
        }

        public bool deleteRecentlyContactSercive(string phoneNum)
        {
            return Execute(DELETE_CONTACT, phoneNum);
        }

        private bool Execute(string sql, string phoneNum)
        {
            if (m_conn == null)
            {
                return false;
            }
            try
            {
                SQLiteCommand command = m_conn.CreateCommand();
                command.CommandText = sql;
                command.Parameters.Add(new SQLiteParameter("PhoneNumber", phoneNum));
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return false;
            }
        }
    }
}
