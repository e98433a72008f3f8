/*
 * Looks up per-device entries in a Devices INI file in the application's startup folder, keyed by
 * a USB identifier. The model lookup reads the DevicesId section and the user-chosen name lookup
 * reads DevicesDiyName. Both return null when the file is missing. A blank identifier gives null
 * for the model but an empty string for the name.
 */
using System.Windows.Forms;
using System.IO;
using PelveRex;

namespace RealTalkApkInstaller
{
    public class Helper
    {
        #region 定义配置文件目录
        /// <summary>
        /// Built once when the type loads, from the startup folder plus a file name with no
        /// extension.
        /// </summary>
        public static string DevicesModelConfigFilePath = Application.StartupPath +"\\"+"Devices";
        #endregion


        public static string ReadDeviceModel(string usbId)
        {
            if (string.IsNullOrWhiteSpace(usbId))
            {
                return null;
            }
            #region 读Devices配置文件
			if (!File.Exists(DevicesModelConfigFilePath))
			{
				return null;
			}
			INIClass i = new INIClass(DevicesModelConfigFilePath);
			string model = i.IniReadValue("DevicesId", usbId);
			return model;
			#endregion
        }

        public static string ReadDeviceDiyName(string usbId)
        {
            if (string.IsNullOrWhiteSpace(usbId))
            {
                return string.Empty;
            }
            #region 读Devices配置文件
            if (!File.Exists(DevicesModelConfigFilePath))
            {
                return null;
            }
            INIClass i = new INIClass(DevicesModelConfigFilePath);
            string model = i.IniReadValue("DevicesDiyName", usbId);
            return model;
            #endregion
        }

        public static string getApkIconFileName(string srcString, string referentString)
        {
            if (string.IsNullOrWhiteSpace(srcString) || string.IsNullOrWhiteSpace(referentString))
            {
                return null;
            }
            return "";
        }
    }
}
