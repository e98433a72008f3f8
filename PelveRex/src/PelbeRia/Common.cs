/*
 * Gathers the shared constants and small helpers used by the sync client: packet codes and
 * field-type tags for the phone protocol, picking one number from a contact card, finding a
 * number's home region, encoding and decoding head images, and reading files. getLocationRegion is
 * the entry point for region lookup. It cleans up the number and passes it to
 * searchDateBaseLocationGuHua if it starts with 0, or to searchDateBaseLocation for mobile
 * prefixes. Each of those opens its own SQLite connection to LOCATION.DATA in the startup folder
 * for every query. All members are static and keep no state between calls.
 */
using System.Drawing;
using System.IO;
using VallaZaVcard;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace PelbeRia
{
    public class Common
    {
        #region 常量
        /// <summary>
        /// This path is relative, so it resolves against the process's current working directory.
        /// LOCATION.DATA below is found through Application.StartupPath instead, so the two folders
        /// match only when the program is started from its own folder.
        /// </summary>
        public const string INI_PATH = "." + "\\" + "RealTalk.ini";
        public const string IMAGE_PATH = "image/";

        public enum LOGIN_MODE { LOGIN_NO_PASSWORD = 0, LOGIN_PASSWORD = 1 };

        public enum TERMINAL_TYPE : int
        {
            TERMINAL_TYPE_NONE			    = 0,
	        /// <summary>
	        /// Android终端
	        /// </summary>
            TERMINAL_TYPE_ANDROID			= 1,
	        /// <summary>
	        /// APP	2.X WindowsMobile终端
	        /// </summary>
            TERMINAL_TYPE_WINDOWSMOBILE		= 2,
	        /// <summary>
	        /// WinPhone终端
	        /// </summary>
            TERMINAL_TYPE_WINDOWSPHONE		= 3,
	        /// <summary>
	        /// IPhone终端
	        /// </summary>
            TERMINAL_TYPE_IPHONE			= 4,
	        /// <summary>
	        /// 塞班终端
	        /// </summary>
            TERMINAL_TYPE_SYMBIAN			= 5,  			
        } ;
        /// <summary>
        /// 头像类型
        /// </summary>
        public enum HEAD_IMAGE_TYPE
        {

            /// <summary>
            /// These values match the leading character of the stored head image string read by
            /// getIniImageData: "0" gives DIY and "1" gives SYS.
            /// </summary>
            DIY = 0,
            SYS = 1,
        }

        #region 绘制协议
        /// <summary>
        /// One-byte tags that name the type of a field in a packet body; two tags, 0x01 and 0x0A,
        /// both stand for a byte array.
        /// </summary>
        public const byte DATATYPE_BYTEARRAY = 0x01;
        public const byte DATATYPE_BYTEARRAY1 = 0x0A;
        
        public const byte DATATYPE_BYTE = 0x02;
        public const byte DATATYPE_INT = 0x03;
       
        public const byte DATATYPE_SHORT = 0x04;
        public const byte DATATYPE_LONGLONG = 0x05;
        
        public const byte DATATYPE_STRING = 0x07;
        public const byte DATATYPE_DOUBLE = 0x08;
       
        public const byte DATATYPE_INTGROUP = 0x09;

       
        /// <summary>
        /// This one is declared int while the other packet codes are short, and 0x0FFF (4095) lies
        /// outside every code block used below.
        /// </summary>
        public const int PACKET_NULL = 0x0FFF;        
        // 通用响应报文
        public const short PACKET_ERROR = 0x0000;			//	错误报文
        public const short PACKET_OK = 0x0001;				//	成功响应报文
        public const short PACKET_PING = 0x0002;	    		//	Ping	 
        public const short PACKET_PING_REPLY = 0x0003;		//	Ping的回应
        public const short PACKET_ALERT = 0x0005;			//	提示信息报文
        // 帮助中心文字报文
        public const short PACKET_HELP_TEXT = 0x0006;		//  获取帮助内容请求报文
        public const short PACKET_GET_HELP_TEXT = 0x0007;	//  获取帮助内容应答报文
        // 包头长度域偏移
        public const byte PACKET_ID = 0x2;				//	包头id域偏移量
 
        // 联系人相关报文
        public const short PACKET_GET_CONTACT_LIST = 0x03E8;	//	获取联系人列表请求报文
        /// <summary>
        /// The contact codes sit around 0x03E8 (1000), which is PACKET_GET_CONTACT_LIST. The
        /// responses count up from that base, except the count packet, which sits at 0x03F2 (1010).
        /// </summary>
        public const short PACKET_RES_CONTACT_COUNT = 0x03F2;	//	发送联系人个数报文
        public const short PACKET_RES_CONTACT_LIST = 0x03E9;	//	发送联系人信息报文
        public const short PACKET_RES_CONTACT_LIST_OVER = 0x03EA;	//	发送联系人结束报文	 
    	/// <summary>
    	/// The fresh codes run from 0x0A8C to 0x0A92 (2700 to 2706) and pair a list packet with an
    	/// over packet for contacts, messages and call logs in turn.
    	/// </summary>
    	public const short PACKET_REQ_FRESH = 0x0A8C;	            //客户端请求更新报文 用于标记终端刚刚登录进来
	    public const short PACKET_RSV_FRESH_CONTACT_LIST = 0x0A8D;	//刷新联系人信息报文 用于更新客户端联系人信息
	    public const short PACKET_RSV_FRESH_CONTACT_LIST_OVER = 0x0A8E;//刷新联系人信息结束报文 用于更新客户端联系人信息结束
	    public const short PACKET_RSV_FRESH_MESSAGE_LIST = 0x0A8F;	//刷新短信信息报文 用于更新客户端短信信息
	    public const short PACKET_RSV_FRESH_MESSAGE_LIST_OVER = 0x0A90;//刷新短信信息结束报文 用于更新客户端短信信息
	    public const short PACKET_RSV_FRESH_CALL_LIST = 0x0A91;	    //刷新通话记录信息报文 用于更新客户端通话记录信息
	    public const short PACKET_RSV_FRESH_CALL_LIST_OVER = 0x0A92;//刷新通话记录信息结束报文 用于更新客户端通话记录信息
	 

        public const short PACKET_REQ_ADD_CONTACT = 0x3EB;	//	添加联系人报文
        public const short PACKET_RSV_ADD_CONTACT_SUCCESS = 0x3F3;	//	添加联系人成功报文

        // 短信相关报文
        public const short PACKET_GET_MESSAGE_LIST = 0x07D0;	//	获取短信列表请求报文
        /// <summary>
        /// Message codes use the 0x07D0 (2000) block, again with the count packet ten above the
        /// base, at 0x07DA (2010).
        /// </summary>
        public const short PACKET_RES_MESSAGE_COUNT = 0x07DA;	// 	发送短信个数报文
        public const short PACKET_RES_MESSAGE_LIST = 0x07D1;	//	发送短信信息报文
        public const short PACKET_RES_MESSAGE_LIST_OVER = 0x07D2;	//	发送短信结束报文
        public const short PACKET_REQ_ADD_MSG = 0x07D3;			//  添加短信
        public const short PACKET_REQ_REMOVE_MSG = 0x07D4;			//  删除短信
        public const short PACKET_RSV_ADD_MSG = 0x07D5;	//	添加短信成功报文
        public const short PACKET_REQ_MODIFY_MSG_TYPE = 0x07DB;//	更新短信种类(收件箱、发件箱、草稿箱)报文

		// 通话记录相关报文
        public const short PACKET_GET_CALL_LIST = 0x0BB8;	//	获取通话记录列表请求报文
        /// <summary>
        /// Call log codes use the 0x0BB8 (3000) block, with the count packet at 0x0BC2 (3010).
        /// </summary>
        public const short PACKET_RES_CALL_COUNT = 0x0BC2;	//	发送通话记录个数报文
        public const short PACKET_RES_CALL_LIST = 0x0BB9;	//	发送通话记录信息报文
        public const short PACKET_RES_CALL_LIST_OVER = 0x0BBA;	//	发送通话记录结束报文
        public const short PACKET_RES_CALL_REMOVE = 0x0BBC;	//	删除单条通话记录
        public const short PACKET_RES_CALL_CLEAR = 0x0BBD;	//	清除全部通话记录


        //	服务器管理相关报文
        public const short PACKET_REQ_CLOSE_SERVER = 0x0A28;	//	请求关闭服务器报文
        public const short PACKET_RES_CLOSE_SERVER = 0x0A29;	//	应答请求关闭服务器成功报文
        public const short PACKET_RSV_REMOVE_CONTACT = 0x03EC;	//删除联系人

        public const short PACKET_RES_MODIFY_CONTACT = 0x3ED;		// 修改联系人资料

        public const short PACKET_RES_FORGET_PWD = 0x0388;			//忘记密码
        public const short PACKET_RES_MODIFY_PWD = 0x038C;			//修改密码

        /// <summary>
        /// Send buffer sizes in bytes: 1024 for normal packets and 10240 for the long buffer.
        /// </summary>
        public const int TCP_SEND_BUF_SIZE = 1024;  			//缓冲区大小
        public const int TCP_SEND_BUF_MORE_SIZE = 1024 * 10;  			//长的缓冲区大小

        #region 新
        public const short PACKET_REQ_LOGOUT = 0x012C;				//  注销登录报文
        public const short PACKET_RES_TERMINATE_SESSION = 0x012D;   //  终结会话报文

        /// <summary>
        /// Declared int, like the head image and IMSI codes below, so storing it in a short needs
        /// an explicit cast.
        /// </summary>
        public const int PACKET_REQ_MODIFY_ONLINESTATE = 0x0258;    //  修改在线状态
        #endregion

        #region 头像相关
        public const int PACKET_REQ_HEADIMAGE_MOBILE = 0x040D;    //请求移动终端联系人头像
        public const int PACKET_RSP_HEADIMAGE_MOBILE = 0x040E;    //响应移动终端联系人生成的头像
        public const int PACKET_RSP_HEADIMAGE_MOBILE_OVER = 0x040F;    //响应移动终端联系人生成的头像结束
        #endregion

        #region 获取imsi相关
        public const int PACKET_REQ_GET_IMSI = 0x0014;    //请求补充IMSI数据
        public const int PACKET_RSP_GET_IMSI = 0x0015;    //结果返回
        public const string ERROR_IMSI_CODE = "000000";   //错误IMSI返回值
        /// <summary>
        /// 头像头信息结构体
        /// </summary>
        public struct HEAD_IMAGE_DATA
        {
            public HEAD_IMAGE_TYPE type;
            /// <summary>
            /// Holds the head image text that follows its leading type character. getIniImageData
            /// leaves it as "0" when the input string is empty.
            /// </summary>
            public string base64Date;
        };

        #endregion
        #endregion

        #endregion


        // <summary>
        // 获取联系人vard实体的第一个电话类型
        // </summary>
        // <param name="vcard"></param>
        // <returns></returns>
        public static string getPhoneNumberFromVcard(vCard vcard)
        {
            // A null card gives null, but a card with no usable number gives an empty string, so
            // callers must handle both results.
            if (vcard == null)
            {
                return null;
            }
            string name = string.Empty;
            vCardPhone contactPhone = null;

            // 从vepk返回的联系人信息 可信度最高
            string fullNumber = string.Empty;
            // With two or more numbers, the type passes run in this order: Cell, Work, Fax, then a
            // type whose raw value is 4096. Each pass takes the first phone of its type. If that
            // phone's number is blank, fullNumber stays blank and the next pass runs.
            if (vcard.Phones.Count > 1)
            {
                // 优先匹配 手机
                foreach (vCardPhone item in vcard.Phones)
                {
                    vCardPhone cp = item;
                    cp.FullNumber = cp.FullNumber.Replace("-", "");
                    if (cp.PhoneType == vCardPhoneTypes.Cell)
                    {
                        fullNumber = cp.FullNumber;
                        break;
                    }
                }
                //匹配不到  搜索工作
                if (string.IsNullOrWhiteSpace(fullNumber))
                {
                    foreach (vCardPhone item in vcard.Phones)
                    {
                        // 工作电话
                        vCardPhone cp = item;
                        if (cp.PhoneType == vCardPhoneTypes.Work)
                        {
                            fullNumber = cp.FullNumber;
                            break;
                        }
                    }
                }

                //匹配不到 搜索传真
                if (string.IsNullOrWhiteSpace(fullNumber))
                {
                    foreach (vCardPhone item in vcard.Phones)
                    {
                        vCardPhone cp = item;
                        if (cp.PhoneType == vCardPhoneTypes.Fax)
                        {
                            fullNumber = cp.FullNumber;
                            break;
                        }
                    }
                }

                //匹配不到 用Home
                if (string.IsNullOrWhiteSpace(fullNumber))
                {
                    foreach (vCardPhone item in vcard.Phones)
                    {
                        vCardPhone cp = item;
                        if ((long)cp.PhoneType == 4096)
                        {
                            fullNumber = cp.FullNumber;
                            break;
                        }
                    }
                }

                //尝试以上规则都匹配不到 开始遍历
                //其ID、邮箱、电话现在的顺序 是用电话簿编号顺序排着，遍历默认找第一个，先把vepk的先遍历出来
                if (string.IsNullOrWhiteSpace(fullNumber))
                {
                    // Reached only when no earlier pass found a non-blank number.
                    fullNumber = "";
                    Stack<vCardPhone> cpStack = new Stack<vCardPhone>();
                    //遍历，所有要匹配的值放入栈中
                    vCardPhone currentcp;
                    // Collects every number that is exactly 11 characters long. fullNumber is
                    // overwritten on each step, so if no number qualifies it holds the last
                    // phone's number when this loop ends.
                    foreach (vCardPhone item in vcard.Phones)
                    {
                        currentcp = item;
                        fullNumber = currentcp.FullNumber;
                        if (fullNumber.Length == 11)
                        {
                            cpStack.Push(currentcp);
                        }
                    }
                    // When no number has 11 characters, this walks the list again and stops at the
                    // first Cell, Work or Fax phone; otherwise it ends on the last phone's number.
                    if (cpStack.Count == 0)
                    {
                        foreach (vCardPhone item in vcard.Phones)
                        {
                            fullNumber = item.FullNumber;
                            //手机号优先
                            if (item.PhoneType == vCardPhoneTypes.Cell)
                            {
                                break;
                            }
                            else if (item.PhoneType == vCardPhoneTypes.Work)
                            {
                                break;
                            }
                            else if (item.PhoneType == vCardPhoneTypes.Fax)
                            {
                                break;
                            }
                        }
                    }
                    // Popping reverses list order. Example: phones with numbers of length 8, 11
                    // and 11 push the second and then the third. The third pops first, and if
                    // neither phone breaks the loop, it ends on the second, which is the first
                    // 11-character number in list order.
                    while (cpStack.Count > 0)
                    {
                        contactPhone = cpStack.Pop();
                        fullNumber = contactPhone.FullNumber;
                        if (contactPhone.PhoneType == vCardPhoneTypes.Cell)
                        {
                            break;
                        }
                        else if (contactPhone.PhoneType == vCardPhoneTypes.Work)
                        {
                            break;
                        }
                        else if (contactPhone.PhoneType == vCardPhoneTypes.Fax)
                        {
                            break;
                        }
                    }
                }
            }
            else //只有一条 vepk默认这条
            {
                // Zero or one phone: the number is returned if it is not blank. An empty list or a
                // blank number gives an empty string.
                foreach (vCardPhone item in vcard.Phones)
                {
                    vCardPhone cp = item;
                    if (!string.IsNullOrWhiteSpace(cp.FullNumber))
                    {
                        fullNumber = cp.FullNumber;
                        break;
                    }
                }

            }

            return fullNumber;
        }

        /// <summary>
        /// 鉴定信息的时间类型 时间数量
        /// </summary>
        /// <returns></returns>
        public static long getMessageDateByMsg(PelveRex.SMSMessage mes)
        {
            // DATE is parsed as a count of milliseconds since 1970 UTC and cut down to whole local
            // days. On a UTC machine "172800000" gives 2, and "100000000" gives 1 because the
            // remainder is dropped. A null message, or a null or non-numeric DATE, lands in the
            // catch and gives 0.
            long queryDay = 0;
            try
            {
                System.DateTime local = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(long.Parse(mes.DATE)).ToLocalTime();
                queryDay = (long)(local.Date - new System.DateTime(1970, 1, 1)).TotalDays;
            }
            catch (System.Exception)
            {
                queryDay = 0;
            }

            return queryDay;
        }

        /// <summary>
        /// 鉴定信息树的类型
        /// </summary>
        /// <returns></returns>
        public static int getMessageTypeByMsg(PelveRex.SMSMessage mes)
        {
            // Maps a raw TYPE to a tree category: 11 or 12 give 1; 21 (PACKET_RSP_GET_IMSI is
            // 0x0015), 22 or 40 give 2; 30 gives 3; 31 gives 4; any other value gives 0. The
            // conditions don't overlap, so their order doesn't change the result.
            int type = 0;
            if (mes.TYPE == 11 || mes.TYPE == 12)
            {
                type = 1;
            }
            if (mes.TYPE == Common.PACKET_RSP_GET_IMSI || mes.TYPE == 22|| mes.TYPE == 40)
            {
                type = 2;
            }
            if (mes.TYPE == 30)
            {
                type = 3;
            }
            if (mes.TYPE == 31)
            {
                type = 4;
            }
            return type;
        }
        /// <summary>
        /// 通过本地数据库查询号码归属地
        /// </summary>
        /// <param name="phoneNum">号码</param>
        /// <returns>归属地</returns>
        public static string getLocationRegion(string phoneNum)
        {
            // If the database file is missing, no lookup is tried and null is returned.
            string path = Application.StartupPath;
            if (!File.Exists(path + "\\LOCATION.DATA"))
            {
                return null;
            }
            // phoneNum must not be null, because this length check runs outside the try and a null
            // number throws to the caller. An empty string returns null.
            if (phoneNum.Length > 0)
            {
                phoneNum = phoneNum.Replace("-", "");
                try
                {
                    
                    string substr = phoneNum.Substring(0, 1);
                    // 固话
                    if (substr.Equals("0"))
                    {
                        // Numbers starting with 0 need at least 5 characters and are cut to their
                        // first 4. For example, "0755-1234567" becomes "07551234567" and then
                        // "0755". The landline search may retry with 3 characters.
                        if (phoneNum.Length < 5)
                            return null;
                        phoneNum = phoneNum.Substring(0, 4);
                        return searchDateBaseLocationGuHua(phoneNum);
                    }
                    else
                    {
                        // Other numbers need at least 7 characters. The 400/800 check comes before
                        // checkTel, so those prefixes return the fixed label without a database
                        // query.
                        if (phoneNum.Length < 7)
                            return null;
                        // 400和800电话
                        string sub3 = phoneNum.Substring(0, 3);
                        if (sub3.Equals("400") || sub3.Equals("800"))
                        {
                            return "客服电话";
                        }
                        // 手机
                        if (checkTel(phoneNum, sub3))
                        {
                            // Keeps the first 7 characters as the lookup key; for example,
                            // "13812345678" becomes 1381234. A non-digit among them makes
                            // long.Parse throw, and the catch turns that into null.
                            phoneNum = phoneNum.Substring(0, 7);
                            // 转为long
                            long longPhoneNumber = long.Parse(phoneNum);
                            return searchDateBaseLocation(longPhoneNumber);
                        }
                    }
                }
                catch (System.Exception)
                {
                    return null;
                } 
            }
            // Also reached when checkTel rejects a number that doesn't start with 0.
            return null;
        }

        /// <summary>
        /// 固话归属地
        /// </summary>
        /// <param name="phoneNum"></param>
        /// <returns></returns>
        public static string searchDateBaseLocationGuHua(string phoneNum)
        {
            // Tries at most two keys: the code as given, then its first 3 characters if no row
            // matched. For example, if "0101" finds no row, the second round queries "010". Each
            // round opens its own connection and disposes it in finally.
            for (int i = 0; i < 2; i++)
            {
                string sql = "select name from city_detail where code=@code ";
                SQLiteConnection conn = null;
                SQLiteCommand cmd = null;
                SQLiteDataReader dr = null;
                try
                {
                    conn = new SQLiteConnection("Data Source=" + Application.StartupPath + "\\" + "LOCATION.DATA");
                    cmd = new SQLiteCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@code", phoneNum);
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    if (dr.Read())
                    {
                        string location = dr.GetValue(0).ToString();

                        int index;
                        // Removes the first "省" when it isn't the first character, then removes a
                        // trailing "市". For example, "广东省深圳市" becomes "广东深圳".
                        if (location.IndexOf("省") > 0)
                        {
                            index = location.IndexOf("省");
                            location = location.Substring(0, index) + location.Substring(index + 1, location.Length - index - 1);
                        }
                        if (location.LastIndexOf("市") == location.Length - 1)
                        {
                            index = location.LastIndexOf("市");
                            location = location.Substring(0, index);
                        }

                        return location;
                    }
                    else
                    {
                        // A key shorter than 3 characters makes Substring throw here, and the
                        // catch returns null.
                        phoneNum = phoneNum.Substring(0, 3);
                    }
                }
                catch (System.Exception)
                {
                    return null;
                }
                finally
                {
                    if (dr != null)
                    {
                        dr.Close();
                        dr.Dispose();
                    }
                    conn.Close();
                    conn.Dispose();
                }
            }
            // Reached when neither key matched.
            return null;
        }

        /// <summary>
        /// 根据长号码查询数据库中的归属地
        /// </summary>
        /// <param name="longPhoneNumber"></param>
        /// <returns></returns>
        public static string searchDateBaseLocation(long longPhoneNumber)
        {
            // Only 7-digit keys in 1300000–1599999 or 1800000–1899999 are looked up. Any other key
            // returns null without opening the database.
            if ((longPhoneNumber >= 1300000 && longPhoneNumber < 1600000) || (longPhoneNumber >= 1800000 && longPhoneNumber < 1900000))
            {
                // Picks the row with the largest fromnum that is not above the key, so the nearest
                // start value at or below 1381234, for example, supplies the city name for that
                // key.
                string sql = "select city_detail.name from mainTable INNER JOIN city_detail ON mainTable.id = city_detail.id where fromnum<=" + longPhoneNumber + " order by fromnum desc limit 1";
                SQLiteConnection conn = null;
                SQLiteCommand cmd = null;
                SQLiteDataReader dr = null;
                try
                {
                    conn = new SQLiteConnection("Data Source=" + Application.StartupPath + "\\" + "LOCATION.DATA");
                    cmd = new SQLiteCommand(sql, conn);
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    // No row means no fromnum is at or below the key; null is returned after the
                    // connection is closed.
                    if (dr.Read())
                    {
                        string location = dr.GetValue(0).ToString();
                        return location;
                    }
                    longPhoneNumber--;
                }
                catch (System.Exception)
                {
                    if (dr != null)
                    {
                        dr.Close();
                        dr.Dispose();
                    }
                    conn.Close();
                    conn.Dispose();
                    return null;
                }
                finally
                {
                    if (dr != null)
                    {
                        dr.Close();
                        dr.Dispose();
                    }
                    conn.Close();
                    conn.Dispose();
                }
            }
            return null;
        }

        /// <summary>
        /// 验证手机号码是不是合法号码
        /// </summary>
        /// <param name="phoneNum"></param>
        /// <param name="tel"></param>
        /// <returns></returns>
        public static bool checkTel(string phoneNum, string tel)
        {
            // The Match is unanchored, so one digit anywhere is enough; for example, "12ab345"
            // passes. The length must be 7 to 11 characters inclusive. A caller that parses the
            // result as a number must therefore expect a parse exception.
            if (phoneNum == null)
            {
                return false;
            }
            Match m = Regex.Match(phoneNum, "[0-9]+");
            if (!m.Success)
            {
                return false;
            }
            if (phoneNum.Length < 7)
            {
                return false;
            }
            if (phoneNum.Length > 11)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取头像数据和类型
        /// </summary>
        /// <param name="iniString"></param>
        /// <returns></returns>
        public static HEAD_IMAGE_DATA getIniImageData(string iniString)
        {
            // These defaults cover an empty string: type SYS and data "0". A null input throws
            // when Length is read.
            HEAD_IMAGE_DATA headImageData;
            headImageData.type = HEAD_IMAGE_TYPE.SYS;
            headImageData.base64Date = "0";

            int stringLen = iniString.Length;
            if (stringLen > 0)
            {
                // The first character picks the type and the rest becomes the data; for example,
                // "0abc" gives DIY and "abc". A first character other than "0" or "1" keeps SYS
                // but is still dropped from the data.
                string substr = iniString.Substring(0, 1);
                string headStr = iniString.Substring(1, stringLen - 1);

                if (substr.Equals("0"))
                {
                    headImageData.type = HEAD_IMAGE_TYPE.DIY;
                }
                else if (substr.Equals("1"))
                {
                    headImageData.type = HEAD_IMAGE_TYPE.SYS;
                }
                headImageData.base64Date = headStr;
            }
             return headImageData;
        }

        /// <summary>
        /// 获取图像的BASE64编码
        /// </summary>
        /// <param name="imgDatas"></param>
        /// <returns></returns>
        public static string getImageBase64Code(byte[] imgDatas)
        {
            try
            {
                // Takes the 10 bytes that sit 23rd to 14th from the end (for a 100-byte array,
                // indices 77 through 86) and encodes them as 16 Base64 characters. A null array or
                // one shorter than 23 bytes ends in the catch and gives an empty string.
                byte[] imgByteCode = new byte[10];
                for (int i = imgDatas.Length - 23; i < imgDatas.Length - 13; ++i)
                {
                    imgByteCode[i - imgDatas.Length + 23] = (byte)imgDatas[i];
                }
                string str = System.Convert.ToBase64String(imgByteCode);
                return str;
            }
            catch
            {
                return "";
            }

        }

         /// <summary>
        ///  自定义获取联系人头像
        /// </summary>
        /// <returns></returns>
        public static Image GetCustHeadDatasAndShowImg(ref byte[] datas)
        {
            try
            {
                // The stream is left open because Image.FromStream needs its source stream for as
                // long as the image lives. Any decoding failure returns null.
                Stream retStream = PelveRex.ModifyHeadImg.BytesToStream(datas);
                if (retStream == null)
                {
                    return null;
                }
                Image image = Image.FromStream(retStream);
                return image;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 从数组获取图片
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        public static Image GetImgFromBytes(byte[] datas)
        {
            try
            {
                // Same steps as GetCustHeadDatasAndShowImg, with the array passed by value here.
                Stream retStream = PelveRex.ModifyHeadImg.BytesToStream(datas);
                if (retStream == null)
                {
                    return null;
                }
                Image image = Image.FromStream(retStream);
                return image;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 将图片保存到内存流中，通过内存流获取byte[]值。
        /// </summary>
        /// <returns></returns>
        public static byte[] getImageDate(Image image)
        {

            MemoryStream stream = new MemoryStream();

            // Always re-encodes as JPEG, whatever the source format. Failures in Save are not
            // caught and reach the caller.
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            stream.Seek(0, SeekOrigin.Begin);
            if (stream != null)
            {
                byte[] bs = PelveRex.ModifyHeadImg.StreamToBytes(stream);
                stream.Close();
                return bs;
            }
            return null;
        }

        /// <summary>
        /// 通过文件流返回文件的byte[]
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static byte[] getFileDate(string path)
        {
            // The stream is opened outside the try, so a missing or locked file throws to the
            // caller instead of returning null. Only failures while reading return null, and
            // finally closes the stream in both cases.
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            try
            {
                byte[] bs = new byte[stream.Length];
                stream.Read(bs, 0, (int)stream.Length);
                return bs;
            }
            catch (System.Exception)
            {

                return null;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }
    }
}
