/*
 * Runs an external tool with the given arguments in a hidden window. It keeps what the tool
 * printed to standard output in Output, or the exception message in Error if starting or reading
 * fails. Before each run it tries to set DoReport and ShowUI under the local-machine
 * error-reporting key to 0 and ignores any failure. Each Run call resets both results, so they
 * reflect only the latest call.
 */
using System.Diagnostics;
using System;
namespace USBCommon.ADBHelper
{
    internal class RunProcess
    {
        public RunProcess()
        {
        }

        private string m_Error;
        public string Error
        {
            get { return m_Error; }
        }

        private string m_Output;
        public string Output
        {
            get { return m_Output; }
        }

        public bool HasError
        {
            // True only when the last Run caught an exception; nothing the tool prints ever sets
            // it.
            get { return (m_Error != "" && m_Error != null); }
        }

        /// <summary>
        /// 所有的ADB调试结果都会调用此函数，参数fileName指向的exe文件，通知ADB.exe执行调试命令，其结果取决于参数para中的路径，如参数para中指定完整的路径和执行参数，在fileName指向的ADB.exe进程会自动完成调试命令并返回结果
        /// </summary>
        /// <param name="fileName">ADB工具绝对路径</param>
        /// <param name="para">ADB调试的参数</param>
        public void Run(string fileName, string para)
        {
            System.Text.StringBuilder soutput = new System.Text.StringBuilder();
            Microsoft.Win32.RegistryKey Reg = null;
            try
            {
                //改变程序调试状态回复模式
                Reg = Microsoft.Win32.Registry.LocalMachine
                    .OpenSubKey(@"software\microsoft\PCHealth\ErrorReporting\", true);
                // The cast throws if the value is missing or not an int, and the empty catch then
                // skips the rest of this block, including ShowUI.
                int DoReport = (int)Reg.GetValue("DoReport");
                if (DoReport != 0)
                {
                    Reg.SetValue("DoReport", 0);
                }

                int ShowUI = (int)Reg.GetValue("ShowUI");
                if (ShowUI != 0)
                {
                    Reg.SetValue("ShowUI", 0);
                }
            }
            catch
            {
            }
            finally
            {
                if (Reg != null)
                {
                    Reg.Close();
                }
            }
            //设置调试信息，
            m_Error = "";
            m_Output = "";
            Process myProcess = null;
            try
            {
                //设置外部进程用的信息
                myProcess = new Process();

                //调用 ADB.exe 来完成ADB调试
                myProcess.StartInfo.FileName = fileName;
                //设置 ADB.exe 进程的调试参数（包括调试命令，如：ADB.exe  Root或ADB.exe  Unroot等）
                myProcess.StartInfo.Arguments = para;
                //不使用系统外壳启动进程，以达到后台进程调试的状态
                myProcess.StartInfo.UseShellExecute = false;
                myProcess.StartInfo.RedirectStandardInput = true;
                myProcess.StartInfo.RedirectStandardOutput = true;

                //进程调试过程中不使用错误信息流
                myProcess.StartInfo.RedirectStandardError = false;
                myProcess.StartInfo.CreateNoWindow = true;

                //启用ADB.exe进程并自动进行ADB调试进程中论述的调试操作
                myProcess.Start();

                //将 ADB 进程输出的结果放入数据流中作为ADB调试结果的判断依据
                while (!myProcess.HasExited)
                {
                    // Lines are read while the process runs; reading stops once ReadLine reports
                    // the end of the stream.
                    string line = myProcess.StandardOutput.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    soutput.Append(line + "\r\n");
                }

                // Collects whatever was still buffered after the process exited.
                soutput.Append(myProcess.StandardOutput.ReadToEnd());
                m_Output = soutput.ToString();
            }
            catch(Exception ex)
            {
                m_Error = ex.Message;
            }
            finally
            {
                if (myProcess != null)
                {
                    myProcess.Dispose();
                }
            }
        }

    }
}
