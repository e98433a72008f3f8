/*
 * Appends contact cards as text lines to a file whose path is fixed at construction. GetInstance
 * returns logInstance when it is set, and otherwise a new instance for the given path.
 */
using System.Data.SQLite;
using System.IO;

namespace PelveRex
{
    class ExportVcards
    {
        private string logFileName = string.Empty;
        private const string LOGFOLDER = "contacts";

        private static ExportVcards logInstance = null;

        public static ExportVcards GetInstance(string fileName)
        {
            if (logInstance == null)
                return new ExportVcards(fileName);
            return logInstance;
        }

        public ExportVcards(string fileName)
        {
            string path = fileName;
            logFileName = fileName;
        }

        public void WriteVcard(string vcard)
        {
            string path = logFileName;
            StreamWriter writer = null;
            try
            {

                // Each call opens the file for appending, writes the card followed by a line break
                // and closes it; any exception is caught and the call returns silently.
                writer = File.AppendText(path);
                if (File.Exists(path))
                {
                    writer.WriteLine(vcard);
                    writer.Close();
                }
                else
                {
                    StreamWriter sw = File.CreateText(path);
                    writer.WriteLine(vcard);
                    sw.Close();
                    writer.Close();
                }
            }
            catch
            {
                return;
            }
            finally
            {
                if (writer != null)
                    writer.Dispose();
            }

        }
    }
}
