/*
 * Starts the client only when no other copy already holds a mutex and a lock on a file (in the temp
 * folder) named after the product. A
 * second copy shows a notice and exits; if its first argument is "99", it exits silently instead.
 * The first copy installs a UI-thread exception logger and runs Form1 with its first argument.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace PelveRex
{
    internal static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool bRet = false;
            // bRet is true only if this process created the mutex and locked the file; the using
            // blocks keep both held until Run returns. Mono's named mutex is seen by this process
            // only, a byte-range lock on the file by the others too.
            using (new System.Threading.Mutex(true, Application.ProductName, out bRet))
            using (FileStream instanceLock = new FileStream(Path.Combine(Path.GetTempPath(), Application.ProductName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try { instanceLock.Lock(0, 1); } catch (IOException) { bRet = false; }

                if (bRet)
                {
                    Run(args);
                }
                else
                {
                    if (!(args.Length > 0 && !string.IsNullOrWhiteSpace(args[0]) && args[0] == "99"))
                    {
                        VallaZaExceptionTipForm form = new VallaZaExceptionTipForm("您已经有一个客户端在运行，不能重复运行。");
                        form.ShowDialog();
                    }
                }

            }
        }

        /// <summary>
        /// 运行程序
        /// </summary>
        private static void Run(string[] args)
        {
            // Logs exceptions raised on the UI thread instead of letting them end the program.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                // Stays empty when no argument was passed.
                string args0 = "";
                if (args != null && args.Length > 0)
                {
                    args0 = args[0];
                }
                Application.Run(new Form1(args0));
            }
            catch (Exception ex)
            {
                TextLog.GetInstance().WriteLog("启动异常-----" + ex.ToString());

            }
        }

        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            TextLog.GetInstance().WriteLog("全局异常-----" + e.Exception.ToString());
        }


        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }
    }
}
