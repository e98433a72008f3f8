/*
 * Appends timestamped lines to a daily text file in a ServiceLog folder under the application base
 * directory. The file name is fixed when an instance is built, and WriteLog swallows every error,
 * so logging never throws.
 */
using System;

using System.IO;

namespace PelveRex
{
    class TextLog
    {
        private static TextLog logInstance = null;

        private const string LOGFOLDER = "ServiceLog";

        /// <summary>
        /// GetInstance
        /// </summary>
        /// <returns></returns>
        public static TextLog GetInstance()
        {
            // Returns logInstance when set, otherwise a new TextLog whose file is dated to the
            // current day.
            if (logInstance == null)
                return new TextLog();
            else
                return logInstance;
        }

        /// <summary>
        /// 日志完整路径,文件名称
        /// </summary>
        private string logFileName = string.Empty;

        /// <summary>
        /// TextLog
        /// </summary>
        public TextLog()
        {
            string filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LOGFOLDER);

            if (!Directory.Exists(filePath))
            {
                try
                {
                    Directory.CreateDirectory(filePath);
                }
                catch (IOException)
                {
                    // If the folder cannot be created, logFileName keeps its initial value and
                    // later writes fail inside WriteLog's catch.
                    return;
                }
            }
            // Named yyyyMMdd.txt from construction time, so one instance keeps writing to that
            // file after midnight.
            logFileName = Path.Combine(filePath, DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        /// <summary>
        /// WriteLog 
        /// </summary>
        /// <param name="msg"></param>
        public void WriteLog(string msg)
        {
            string filePath = logFileName;
            StreamWriter sw = null;

            try
            {
                // AppendText creates the file when missing; each entry is a blank line, then the
                // bracketed local time, three spaces and the message.
                sw = File.AppendText(filePath);
                string config = "   ";
                if (File.Exists(filePath))
                {
                    sw.WriteLine("\r\n" + String.Format("[{0}]{1}{2}", DateTime.Now, config, msg));
                    sw.Close();
                }
                else
                {
                    StreamWriter sw1 = File.CreateText(filePath);
                    sw.WriteLine("\r\n" + String.Format("[{0}]{1}{2}", DateTime.Now, config, msg));
                    sw1.Close();
                    sw.Close();
                }
            }
            catch
            { }
            finally
            {
                if (sw != null)
                    sw.Dispose();
            }
        }

    }
}
