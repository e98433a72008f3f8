/*
 * Keeps a local SQLite record of logins in one user table, one row per phone or account, with
 * password, auto-login and remember flags, status, IMSI, a last-login flag and a login time. One
 * lazily created instance holds the connection string. CreateDataBase builds it, or ConnectStr
 * sets it, and that must happen before any query runs. Most public methods first check
 * sqlite_master and create the table if it is missing, then open a fresh connection. They run the
 * phone-keyed statement when Phone is non-empty, else the account-keyed one. Writes then flip the
 * Last flag on every other row, and UpdateIniCfg and UpdateLoginState also write auto-login and
 * login-state values to an INI file.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SQLite;
using PelveRex;

namespace LoginBusiness
{
    //用来操作本地数据库的
    public class CLoginConfig
    {
        //设置数据库文件存放的位置为安装文件夹下的Users文件夹
        private const string DB_FILE = "user.db";
        /// <summary>
        /// Folder under the application startup path that holds the database file; CreateDataBase
        /// joins it with "user.db".
        /// </summary>
        private const string DB_FILE_DIRECTORY = "Users";
        /// <summary>
        /// Shared instance returned by GetIntance; it carries constr_ for every later call.
        /// </summary>
        private static CLoginConfig instance_;

        /// <summary>
        /// Column order here fixes the reader ordinals 0 to 8 used in ReadFile and both QueryFile
        /// methods, so a reordered or added column must be matched there.
        /// </summary>
        private readonly string CREATE_TABLE = "create table user(Phone varchar(11),Account int,Password varchar(30),"
                                        + "Auto bit(1),Rember bit(1),Status int,IMSI varchar(30),Last bit(1),LoginTime long);";
        /// <summary>
        /// Positional insert, so the nine named parameters must cover every column in CREATE_TABLE
        /// order.
        /// </summary>
        private readonly string INSERT_TABLE = "insert into user values(@Phone,@Account,@Password,@Auto,@Rember,@Status,@IMSI,@Last,@LoginTime);";
        /// <summary>
        /// Count queries used by QueytFile; any result above zero means a record exists for that
        /// key.
        /// </summary>
        private readonly string QUERY_TABLE_BYPHONE = "select count(*) from user where Phone = @Phone;";
        private readonly string QUERY_TABLE_BYACCOUNT = "select count(*) from user where Account = @Account;";
        /// <summary>
        /// Returns at most the five rows with the largest LoginTime, newest first.
        /// </summary>
        private readonly string SELECT_TABLE = "select * from user order  by logintime desc LIMIT 5;";
        private readonly string SELECT_TABLE_BY_PHONE = "select * from user where Phone = @Phone;";
        private readonly string SELECT_TABLE_BY_ACCOUNT = "select * from user where Account = @Account;";
        private readonly string UPDATE_TABLE_BYPHONE = "update user set Auto = @Auto ,Rember = @Rember,"
                                            + "Status = @Status ,Last = @Last where Phone = @Phone";
        /// <summary>
        /// Phone-keyed full update used by UpdateFile; besides the flags it also writes Password
        /// and LoginTime.
        /// </summary>
        private readonly string UPDATE_TABLE_BYPHONE__ = "update user set Password = @Password,Auto = @Auto ,Rember = @Rember,"
                                              + "Status = @Status ,LoginTime=@LoginTime ,Last = @Last where Phone = @Phone";


        /// <summary>
        /// Account-keyed counterpart used by UpdateFile; unlike the phone statement it does not
        /// list Password, so the stored password stays as it was.
        /// </summary>
        private readonly string UPDATE_TABLE_BYACCOUNT = "update user set Auto = @Auto ,Rember = @Rember,"
                                            + "Status = @Status ,LoginTime=@LoginTime ,Last = @Last where Account = @Account";
        private readonly string UPDATE_PASSWORD_BYPHONE = "update user set Password = @Password where Phone = @Phone";
        private readonly string UPDATE_PASSWORD_BYACCOUNT = "update user set Password = @Password where Account = @Account";
        /// <summary>
        /// These match every row except the given one, so one call resets the Last flag on all
        /// other users.
        /// </summary>
        private readonly string UPDATE_LAST_LOGIN_BY_ACCOUNT = "update user set Last = @Last where Account != @Account";
        private readonly string UPDATE_LAST_LOGIN_BY_PHONE = "update user set Last = @Last where Phone != @Phone";
        /// <summary>
        /// Auto is bound to both columns, so turning auto-login on or off also sets the remember
        /// flag to the same value.
        /// </summary>
        private readonly string UPDATE_AUTOLOGIN_BYPHONE = "update user set Auto = @Auto,Rember = @Auto where Phone = @Phone";
        private readonly string UPDATE_AUTOLOGIN_BYACCOUNT = "update user set Auto = @Auto,Rember = @Auto where Account = @Account";
        private readonly string UPDATE_LOGINSTATE_BYPHONE = "update user set Status = @Status where Phone = @Phone";
        private readonly string UPDATE_LOGINSTATE_BYACCOUNT = "update user set Status = @Status where Account = @Account";
        /// <summary>
        /// One value is bound to both Phone and Account, so a single string can match a row by
        /// either column.
        /// </summary>
        private readonly string DELETE_USER = "delete from user where Phone = @Phone or Account = @Account";
        /// <summary>
        /// Counts sqlite_master entries for a table named user; the result is zero or one.
        /// </summary>
        private readonly string TABLE_EXIST = "select count(*) from sqlite_master where type = 'table' and name = 'user'";
        public string ConnectStr
        {
            set
            {
                // A null value is ignored, so the previous connection string stays in place.
                if (value != null)
                {
                    constr_ = value;
                }
            }
        }
        /// <summary>
        /// Starts empty and is filled by CreateDataBase or ConnectStr; every method opens its own
        /// connection from it.
        /// </summary>
        private string constr_ = "";
        /// <summary>
        /// Appended as the password part of the connection string built in CreateDataBase.
        /// </summary>
        private readonly string CONST_BASE = "<DB_PASSWORD>";
        private CLoginConfig()
        {
        }
        /// <summary>
        /// Creates the instance on first call and returns the same one afterwards, so a connection
        /// string set once is seen everywhere.
        /// </summary>
        public static CLoginConfig GetIntance()
        {
            if (instance_ == null)
            {
                instance_ = new CLoginConfig();
            }
            return instance_;
        }
        //创建用户登录的数据表
        private void CreateTable()
        {
            // Runs CREATE_TABLE; callers invoke this only after IsTableExist returns false,
            // because creating an existing table fails.
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                order.CommandText = CREATE_TABLE;
                order.ExecuteNonQuery();
                conn.Close();
            }
        }
        //判断数据表是否存在
        private bool IsTableExist()
        {
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                order.CommandText = TABLE_EXIST;
                object obj = order.ExecuteScalar();
                // ExecuteScalar returns the count as an object, so it is turned into text and
                // parsed. For example, a count of 1 parses to 1 and yields true.
                if (int.Parse(obj.ToString()) > 0)
                {
                    conn.Close();
                    return true;
                }
                conn.Close();
                return false;
            }
        }
        /// <summary>
        /// 写入配置文件
        /// </summary>
        /// <param name="loginParamer"></param>
        public void WriteFile(LoginParamer loginParamer)
        {
            // The table is created on demand, so inserting into a fresh database file works
            // without a separate setup step.
            if (!IsTableExist())
            {
                CreateTable();
            }
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                order.CommandText = INSERT_TABLE;
                order.Parameters.Add(new SQLiteParameter("Password", loginParamer.Password));
                order.Parameters.Add(new SQLiteParameter("Phone", loginParamer.Phone));
                order.Parameters.Add(new SQLiteParameter("Account", loginParamer.Account));
                order.Parameters.Add(new SQLiteParameter("Auto", loginParamer.Auto));
                order.Parameters.Add(new SQLiteParameter("Rember", loginParamer.BRember));
                order.Parameters.Add(new SQLiteParameter("Status", loginParamer.Status));
                order.Parameters.Add(new SQLiteParameter("IMSI", loginParamer.IMSI));
                order.Parameters.Add(new SQLiteParameter("Last", loginParamer.BLast));
                order.Parameters.Add(new SQLiteParameter("LoginTime", loginParamer.LoginTime));
                order.ExecuteNonQuery();
                // Reuses the open command to run the Last-flag update, so it has to run before the
                // connection closes. It clears or sets Last on all other rows.
                UpdateLastLogin(order, loginParamer);

                conn.Close();
            }
        }
        //查询登录记录是否存在
        public bool QueytFile(LoginParamer loginParamer)
        {
            if (!IsTableExist())
            {
                CreateTable();
            }
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                // Phone wins when both keys are present; Account is used only when Phone is empty
                // and Account is positive.
                if (loginParamer.Phone != String.Empty)
                {
                    order.CommandText = QUERY_TABLE_BYPHONE;
                    order.Parameters.Add(new SQLiteParameter("Phone", loginParamer.Phone));
                }
                else if (loginParamer.Account > 0)
                {
                    order.CommandText = QUERY_TABLE_BYACCOUNT;
                    order.Parameters.Add(new SQLiteParameter("Account", loginParamer.Account));
                }
                // The scalar is a count of matching rows. The connection is closed before it is
                // parsed, which is fine because the value is already in hand.
                object obj = order.ExecuteScalar();
                conn.Close();
                if (int.Parse(obj.ToString()) > 0)
                {
                    return true;
                }
                return false;
            }
        }
        //更新登录记录
        public void UpdateFile(LoginParamer loginParamer)
        {
            if (!IsTableExist())
            {
                CreateTable();
            }
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                // The key is chosen as in QueytFile: a non-empty Phone selects the phone
                // statement, otherwise an Account above zero selects the account one.
                if (loginParamer.Phone != String.Empty)
                {
                    order.CommandText = UPDATE_TABLE_BYPHONE__;
                    order.Parameters.Add(new SQLiteParameter("Phone", loginParamer.Phone));
                }
                else if (loginParamer.Account > 0)
                {
                    order.CommandText = UPDATE_TABLE_BYACCOUNT;
                    order.Parameters.Add(new SQLiteParameter("Account", loginParamer.Account));
                }
                // All value parameters are added after the key; the statement only reads the names
                // it contains.
                order.Parameters.Add(new SQLiteParameter("Password", loginParamer.Password));
                order.Parameters.Add(new SQLiteParameter("Auto", loginParamer.Auto));
                order.Parameters.Add(new SQLiteParameter("Rember", loginParamer.BRember));
                order.Parameters.Add(new SQLiteParameter("Status", loginParamer.Status));
                order.Parameters.Add(new SQLiteParameter("LoginTime", loginParamer.LoginTime));
                order.Parameters.Add(new SQLiteParameter("Last", loginParamer.BLast));
                order.ExecuteNonQuery();
                // After the row is updated, other rows get Last set to the opposite of this row's
                // flag.
                UpdateLastLogin(order, loginParamer);
                conn.Close();
            }
        }
        /// <summary>
        /// 删除用户登录记录
        /// </summary>
        /// <param name="account"></param>
        public void DeleteUser(string account)
        {
            // Does not check for the table first, so it expects the table to exist already.
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                order.CommandText = DELETE_USER;
                // The same string is bound to both keys, so a caller can pass either a phone
                // number or an account number as text.
                order.Parameters.Add(new SQLiteParameter("Phone", account));
                order.Parameters.Add(new SQLiteParameter("Account", account));
                order.ExecuteNonQuery();
                conn.Close();
            }
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="loginParamer"></param>
        public void UpdatePassword(LoginParamer loginParamer)
        {
            if (!IsTableExist())
            {
                CreateTable();
            }
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                // Only the Password column changes; the key is chosen by the same
                // Phone-then-Account rule as the other updates.
                if (loginParamer.Phone != String.Empty)
                {
                    order.CommandText = UPDATE_PASSWORD_BYPHONE;
                    order.Parameters.Add(new SQLiteParameter("Phone", loginParamer.Phone));
                }
                else if (loginParamer.Account > 0)
                {
                    order.CommandText = UPDATE_PASSWORD_BYACCOUNT;
                    order.Parameters.Add(new SQLiteParameter("Account", loginParamer.Account));
                }
                order.Parameters.Add(new SQLiteParameter("Password", loginParamer.Password));
                order.ExecuteNonQuery();
                conn.Close();
            }
        }
        /// <summary>
        /// 更新最后登录记录
        /// </summary>
        public void UpdateLastLogin(SQLiteCommand cmd, LoginParamer loginParamer)
        {
            // The command's text is replaced, but parameters already on it stay. The Phone or
            // Account key is added again so the new statement has its key.
            if (loginParamer.Phone != String.Empty)
            {
                cmd.CommandText = UPDATE_LAST_LOGIN_BY_PHONE;
                cmd.Parameters.Add(new SQLiteParameter("Phone", loginParamer.Phone));
            }
            else if (loginParamer.Account > 0)
            {
                cmd.CommandText = UPDATE_LAST_LOGIN_BY_ACCOUNT;
                cmd.Parameters.Add(new SQLiteParameter("Account", loginParamer.Account));
            }
            // Binds the negation of the caller's flag. For example, with BLast true, every other
            // row gets Last false, which leaves this row as the only one marked last.
            cmd.Parameters.Add(new SQLiteParameter("Last", !loginParamer.BLast));
            cmd.ExecuteNonQuery();

        }
        /// <summary>
        /// 读取登录记录
        /// </summary>
        /// <returns></returns>
        public ArrayList ReadFile()
        {
            //数据表不存在则创建 否则读取信息
            if (!IsTableExist())
            {
                CreateTable();
            }
            // An empty list is returned when the table has no rows, including right after it is
            // created.
            ArrayList ret = new ArrayList();
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                using (SQLiteCommand order = conn.CreateCommand())
                {
                    // Limited to the five most recent logins by LoginTime, newest first.
                    order.CommandText = SELECT_TABLE;
                    using (SQLiteDataReader reader = order.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            LoginParamer loginParamer = new LoginParamer();
                            // Ordinals follow CREATE_TABLE column order. A NULL in any column
                            // makes the typed getter throw, so each row needs all nine values.
                            loginParamer.Phone = reader.GetString(0);
                            loginParamer.Account = reader.GetInt32(1);
                            loginParamer.Password = reader.GetString(2);
                            loginParamer.Auto = reader.GetBoolean(3);
                            loginParamer.BRember = reader.GetBoolean(4);
                            loginParamer.Status = reader.GetInt32(5);
                            loginParamer.IMSI = reader.GetString(6);
                            loginParamer.BLast = reader.GetBoolean(7);
                            loginParamer.LoginTime = reader.GetInt64(8);
                            ret.Add(loginParamer);
                        }
                    }
                }
                conn.Close();
            }
            return ret;
        }

        /// <summary>
        /// Stores the auto-login choice for one user, matched by phone if it is given, otherwise by
        /// userId parsed as an integer account.
        /// </summary>
        public void UpdateAutoLogin(string phone, string userId, bool auto)
        {
            // With neither key given there is no row to match, so the method does nothing.
            if (string.IsNullOrWhiteSpace(phone) && string.IsNullOrWhiteSpace(userId))
            {
                return;
            }
            if (!IsTableExist())
            {
                CreateTable();
            }
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                try
                {
                    conn.Open();
                    SQLiteCommand order = conn.CreateCommand();
                    // Whitespace-only phone counts as absent here, unlike the String.Empty checks
                    // elsewhere.
                    if (!string.IsNullOrWhiteSpace(phone))
                    {
                        order.CommandText = UPDATE_AUTOLOGIN_BYPHONE;
                        order.Parameters.Add(new SQLiteParameter("Phone", phone));
                    }
                    else if (!string.IsNullOrWhiteSpace(userId))
                    {
                        order.CommandText = UPDATE_AUTOLOGIN_BYACCOUNT;
                        // A non-numeric userId makes int.Parse throw. The catch below prints the
                        // exception and the update is skipped.
                        order.Parameters.Add(new SQLiteParameter("Account", int.Parse(userId)));
                    }
                    order.Parameters.Add(new SQLiteParameter("Auto", auto));
                    order.ExecuteNonQuery();
                    conn.Close();
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.ToString());
                }
            }
        }

        /// <summary>
        /// Records a login state in two places: the INI file's CommonSet/LoginState key, and the
        /// Status column of the matching database row.
        /// </summary>
        public void UpdateLoginState(string phone, string userId, int loginState)
        {//更新登录状态
            if (string.IsNullOrWhiteSpace(phone) && string.IsNullOrWhiteSpace(userId))
            {
                return;
            }

            try
            {
                // Any INI write failure is swallowed, so the database update below still runs.
                INIClass iniCfg = new INIClass(Common_s.INICONFIG_FILE_PATH);
                iniCfg.IniWriteValue("CommonSet", "LoginState", loginState.ToString());
            }
            catch (System.Exception)
            {


            }



            // Reached even if the INI write failed; the database row is updated on its own.
            if (!IsTableExist())
            {
                CreateTable();
            }
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                try
                {
                    conn.Open();
                    SQLiteCommand order = conn.CreateCommand();
                    // Same key rule as UpdateAutoLogin: a non-blank phone first, then userId
                    // parsed as an integer account.
                    if (!string.IsNullOrWhiteSpace(phone))
                    {
                        order.CommandText = UPDATE_LOGINSTATE_BYPHONE;
                        order.Parameters.Add(new SQLiteParameter("Phone", phone));
                    }
                    else if (!string.IsNullOrWhiteSpace(userId))
                    {
                        order.CommandText = UPDATE_LOGINSTATE_BYACCOUNT;
                        order.Parameters.Add(new SQLiteParameter("Account", int.Parse(userId)));
                    }
                    order.Parameters.Add(new SQLiteParameter("Status", loginState));
                    order.ExecuteNonQuery();
                    conn.Close();
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.ToString());
                }
            }
        }

        /// <summary>
        /// 根据手机号查询用户登陆记录
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public ArrayList QueryFileByPhone(string phone)
        {
            // Returns every row with this phone; there is no limit or ordering, so the list may
            // hold zero, one or several entries.
            if (!IsTableExist())
            {
                CreateTable();
            }
            ArrayList ret = new ArrayList();
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                order.CommandText = SELECT_TABLE_BY_PHONE;
                order.Parameters.Add(new SQLiteParameter("Phone", phone));
                // Columns are mapped by ordinal in CREATE_TABLE order, the same mapping as
                // ReadFile.
                SQLiteDataReader reader = order.ExecuteReader();
                while (reader.Read())
                {
                    LoginParamer loginParamer = new LoginParamer();
                    loginParamer.Phone = reader.GetString(0);
                    loginParamer.Account = reader.GetInt32(1);
                    loginParamer.Password = reader.GetString(2);
                    loginParamer.Auto = reader.GetBoolean(3);
                    loginParamer.BRember = reader.GetBoolean(4);
                    loginParamer.Status = reader.GetInt32(5);
                    loginParamer.IMSI = reader.GetString(6);
                    loginParamer.BLast = reader.GetBoolean(7);
                    loginParamer.LoginTime = reader.GetInt64(8);
                    ret.Add(loginParamer);
                }
                conn.Close();
            }
            return ret;
        }
        /// <summary>
        /// 根据账号查询用户登陆记录
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public ArrayList QueryFileByAccount(int account)
        {
            // Account-keyed twin of QueryFileByPhone; the result is empty when no row has this
            // account.
            if (!IsTableExist())
            {
                CreateTable();
            }
            ArrayList ret = new ArrayList();
            using (SQLiteConnection conn = new SQLiteConnection(constr_))
            {
                conn.Open();
                SQLiteCommand order = conn.CreateCommand();
                order.CommandText = SELECT_TABLE_BY_ACCOUNT;
                order.Parameters.Add(new SQLiteParameter("Account", account));
                SQLiteDataReader reader = order.ExecuteReader();
                while (reader.Read())
                {
                    LoginParamer loginParamer = new LoginParamer();
                    loginParamer.Phone = reader.GetString(0);
                    loginParamer.Account = reader.GetInt32(1);
                    loginParamer.Password = reader.GetString(2);
                    loginParamer.Auto = reader.GetBoolean(3);
                    loginParamer.BRember = reader.GetBoolean(4);
                    loginParamer.Status = reader.GetInt32(5);
                    loginParamer.IMSI = reader.GetString(6);
                    loginParamer.BLast = reader.GetBoolean(7);
                    loginParamer.LoginTime = reader.GetInt64(8);
                    ret.Add(loginParamer);
                }
                conn.Close();
            }
            return ret;
        }
        /// <summary>
        /// 建立不分机型通用的配置文件 全局使用同一个配置
        /// 使用安装目录下的配置文件
        /// </summary>
        public void CreateDataBase()
        {
            string userPath = Application.StartupPath;
            userPath += "\\" + DB_FILE_DIRECTORY;
            // The folder and an empty database file are created only when the folder is missing.
            // When the folder already exists, only the connection string is set.
            if (!System.IO.Directory.Exists(userPath))
            {
                System.IO.Directory.CreateDirectory(userPath);
                // CreateFile makes an empty file; the user table itself is added later by the
                // first method that checks IsTableExist.
                userPath += "\\user.db";
                SQLiteConnection.CreateFile(userPath);
                this.constr_ = "Data Source = " + userPath + ";password = " + CONST_BASE + ";";
            }
            else
            {
                userPath += "\\user.db";
                this.constr_ = "Data Source = " + userPath + ";password = " + CONST_BASE + ";";
            }
        }

        /// <summary>
        /// 使用安装目录下的数据库文件
        /// </summary>
        /// <param name="phoneNum">用户账号</param>
        /// <returns></returns>
        public void CreateDataBase(string phoneNum)
        {
            // Builds the same path and connection string as the parameterless overload.
            string userPath = Application.StartupPath;
            userPath += "\\" + DB_FILE_DIRECTORY;
            if (!System.IO.Directory.Exists(userPath))
            {
                System.IO.Directory.CreateDirectory(userPath);
                userPath += "\\user.db";
                SQLiteConnection.CreateFile(userPath);
                this.constr_ = "Data Source = " + userPath + ";password = " + CONST_BASE + ";";
            }
            else
            {
                userPath += "\\user.db";
                this.constr_ = "Data Source = " + userPath + ";password = " + CONST_BASE + ";";
            }
        }
        /// <summary>
        /// 更新配置文件
        /// </summary>
        public void UpdateIniCfg(LoginParamer param)
        {
            // A null argument leaves both the INI file and the database untouched.
            if (param == null)
            {
                return;
            }
            // The flag is written as text: "1" when Auto is true, "0" otherwise.
            string autoLogin = "0";
            if (param.Auto == true)
            {
                autoLogin = "1";
            }
            // After writing IfAutoLogin, Account is passed as text. For example, Account 0 becomes
            // "0", which is not blank, so with an empty Phone the state update matches rows whose
            // Account is 0.
            INIClass iniCfg = new INIClass(Common_s.INICONFIG_FILE_PATH);
            iniCfg.IniWriteValue("CommonSet", "IfAutoLogin", autoLogin);

            //更新登录状态
            UpdateLoginState(param.Phone, param.Account.ToString(), param.Status);
        }
    }
}
