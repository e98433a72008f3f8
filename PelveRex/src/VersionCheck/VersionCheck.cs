/*
 * Fetches the latest version information from an update server as a raw response string, but only
 * when the INI setting UpdateSet/updateType is "1" or "2". GetVersionFromServer checks that
 * setting, then calls SendHttpRequest_GetVersionInfo. That method waits for Common_s.UpdateURL to
 * be filled, appends the installed version that GetCurrVersion reads from an XML mapping file,
 * posts a small body and stores the reply in VersionConfigOnServer. Any failure makes
 * GetVersionFromServer return an empty string.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using PelveRex;
using System.Xml;
using System.Net;
using System.Threading;

namespace PelveRex.VersionCheck
{
    class VersionCheck
    {
        /// <summary>
        /// Only PC changes anything beyond the stored value, and no other code in this class reads
        /// that value.
        /// </summary>
        public enum GETVERSION_TERMINALTYPE_CLIENT
        {//获取版本更新时参数传递
            ANDROID = 0,
            IPHONE = 1,
            PC = 2
        }
        private GETVERSION_TERMINALTYPE_CLIENT _type;
        private GETVERSION_TERMINALTYPE_CLIENT Type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// SendHttpRequest_GetVersionInfo replaces this with Common_s.UpdateURL before every
        /// request, so this default is never what gets requested there.
        /// </summary>
        private string _getVersion_Url = "http://203.0.113.10/RTSys/getLastVersion.action?terminalType=1";
        public string GetVersion_Url
        {
            get { return _getVersion_Url; }
            set
            {
                _getVersion_Url = value;
            }
        }

        /// <summary>
        /// Holds the raw body of the last successful response; a failed request leaves earlier
        /// content in place.
        /// </summary>
        private string _versionConfigOnServer = string.Empty;
        public string VersionConfigOnServer
        {
            get { return _versionConfigOnServer; }
            set
            {
                _versionConfigOnServer = value;
            }
        }

        public VersionCheck()
        {
        }

        private bool SendHttpRequest_GetVersionInfo(string url = null)
        {
            //获取版本号

            long getLastVersionUrlStartTime = Common_s.ConvertDateTimeILong(DateTime.Now);
            // Polls every 200 ms until Common_s.UpdateURL is non-blank, since nothing in this
            // class sets it; once the elapsed ConvertDateTimeILong difference reaches 11000 the
            // method returns false.
            while (string.IsNullOrWhiteSpace(Common_s.UpdateURL))
            {
                if (Common_s.ConvertDateTimeILong(DateTime.Now) - getLastVersionUrlStartTime >= 11000L)
                {
                    Console.WriteLine("\r\n获取升级服务器地址超时");
                    return false;
                }
                Thread.Sleep(200);
            }

            _getVersion_Url = Common_s.UpdateURL;
            string currVersion = GetCurrVersion();
            if (!string.IsNullOrWhiteSpace(currVersion))
            {
                // For example, an UpdateURL of "U" with local version "1.2" gives
                // "U&&currentVersion=1.2"; an empty local version leaves just "U".
                _getVersion_Url = Common_s.UpdateURL + "&&currentVersion=" + currVersion;
            }

            string __getVersion_Url = string.Empty;
            // An explicit url argument overrides the built URL for this call only; the field above
            // has been overwritten either way.
            if (string.IsNullOrWhiteSpace(url))
            {
                __getVersion_Url = _getVersion_Url;
            }
            else
            {
                __getVersion_Url = url;
            }
            if (string.IsNullOrWhiteSpace(__getVersion_Url))
            {
                return false;
            }
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(__getVersion_Url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-unlencoded";
                Encoding myEncoding = Encoding.GetEncoding("utf-8");
                Byte[] myByte = myEncoding.GetBytes("?a=哈哈");
                // ContentLength must match the encoded byte count and be set before the request
                // stream opens, because the whole body is written before GetResponse.
                request.ContentLength = myByte.Length;
                Stream myStream = request.GetRequestStream();
                myStream.Write(myByte, 0, myByte.Length);
                myStream.Close();
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader strReader = new StreamReader(response.GetResponseStream(), myEncoding))
                {
                    VersionConfigOnServer = strReader.ReadToEnd();
                    response.Close();
                    strReader.Close();
                }
            }
            catch (System.Exception)
            {
                // Any exception while connecting, writing or reading, including a WebException for
                // an error status, ends here as false.
                Console.WriteLine("请求版本失败!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only PC also resets the URL field.
        /// </summary>
        public void SetTerminalType(GETVERSION_TERMINALTYPE_CLIENT type)
        {
            _type = type;
            if (_type == GETVERSION_TERMINALTYPE_CLIENT.PC)
            {
                _getVersion_Url = "http://203.0.113.10/RTSys/getLastVersion.action?terminalType=1";
            }
        }

        public string GetVersionFromServer()
        {
            INIClass iniCfg = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string updateType = iniCfg.IniReadValue("UpdateSet", "updateType");

            // Any other value skips the network request and yields an empty string.
            if (updateType == "1" || updateType == "2")
            {//如果是强制更新 或者更新

                if (SendHttpRequest_GetVersionInfo())
                {
                    return _versionConfigOnServer;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public string GetCurrVersion()
        {
            string versionPath = Common_s.DEFAULT_VERSIONCHECK_FILEPATH_OLD;//升级程序检查的版本映射文件地址
            XmlDocument myXmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external entities or DTDs the file refers
            // to.
            myXmlDoc.XmlResolver = null;
            string currVerStr = string.Empty;
            try
            {
                myXmlDoc.Load(versionPath);
                XmlNode myNode = myXmlDoc.SelectSingleNode("/AutoUpdater/UpdateInfo");
                XmlNodeList MynodeList = myNode.ChildNodes;
                // Scans each child of UpdateInfo; if several Version nodes carry Num, the last one
                // wins.
                foreach (XmlNode node in MynodeList)
                {
                    if (node.Name.Equals("Version"))
                    {
                        if (node.Attributes["Num"] != null)
                        {
                            currVerStr = node.Attributes["Num"].Value;
                        }
                    }
                }
            }
            catch
            {

            }
            // Stays empty when loading or navigation throws, for example on a missing file or
            // absent UpdateInfo node, because the catch swallows it.
            return currVerStr;
        }
    }
}
