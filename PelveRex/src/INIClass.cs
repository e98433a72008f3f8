using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace PelveRex
{
    /// <summary>
    /// Reads and writes key values in one INI file through the Win32 private-profile functions;
    /// Dispose does nothing.
    /// </summary>
    public class INIClass : IDisposable
    {
        //声明INI文件的写操作函数 WritePrivateProfileString()
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key,
        string val, string filePath);

        //声明INI文件的读操作函数 GetPrivateProfileString()
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key,
        string def, StringBuilder retVal, int size, string filePath);

        public string inipath;

        //类的构造函数，传递INI文件名
        public INIClass(string INIPath)
        {
            inipath = INIPath;

        }

        public void Dispose()
        {
        }

        //写INI文件
        public void IniWriteValue(string Section, string Key, string Value)
        {
            // Win32 creates the file and section when they are missing; the returned result is not
            // checked.
            WritePrivateProfileString(Section, Key, Value, inipath);
        }

        //读取INI文件
        public string IniReadValue(string Section, string Key)
        {
            // The buffer holds 500 characters, so longer values come back truncated; a missing key
            // or file yields the empty default.
            StringBuilder temp = new StringBuilder(500);
            int i = GetPrivateProfileString(Section, Key, "", temp, 500, inipath);
            return temp.ToString();
        }

        //检查INI文件是否存在
        public bool ExistINIFile()
        {
            // Only checks existence; the read and write methods do not call it.
            return File.Exists(inipath);
        }


    }
}
