/*
 * A borderless test window that fills a panel with sample chat-room members and shows command
 * output in a rich text box. The first button streams ping output line by line, using asynchronous
 * reads that AppendText passes to the UI thread. The second button runs adb.exe devices over and
 * over and reads each result synchronously. InvokeExcute shows how to time out a delegate started
 * with BeginInvoke by using a registered wait. WndProc drops the non-client messages so no
 * standard frame is drawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using PelveRex.ChatBar;
using PelveRex.ChatBar.Controls;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Timers;

namespace PelveRex
{
    public partial class Form3 : Form
    {
        public Form3()
        {
            InitializeComponent();


            // The tree is placed 30 pixels from the top and sized to the panel minus margins; with
            // the 247 by 142 panel it ends up 243 by 107.
            ChatBarMembersTreeView chatBarMembers = new PelveRex.ChatBar.Controls.ChatBarMembersTreeView();
            chatBarMembers.BackColor = Color.FromArgb(236, 255, 255);//背景色
            chatBarMembers.Location = new Point(2, 30);
            chatBarMembers.ItemHeight = 30;
            chatBarMembers.Size = new System.Drawing.Size(this.panel1.Size.Width - 4, this.panel1.Size.Height - 35);
            chatBarMembers.ShowPlusMinus = false;
            this.panel1.Controls.Add(chatBarMembers);
            // Adds two nodes per pass, 200 in all. Every node has UserId 100001, so only the
            // numeric suffix on the nickname tells them apart.
            for (int i = 0; i < 100; i++)
            {
                //创建节点
                ChatBarMemberInfo info = new ChatBarMemberInfo(); //创建treeview成员节点
                info.NickName = "王小明"+i;
                info.UserId = 100001;
                PelveRex.ChatBar.Controls.ChatBarMembersTreeNode membersGroupingNode = new PelveRex.ChatBar.Controls.ChatBarMembersTreeNode(info);
                chatBarMembers.Nodes.Add(membersGroupingNode);


                //同样再创建成员一
                ChatBarMemberInfo info1 = new ChatBarMemberInfo(); //创建treeview成员节点
                info1.NickName ="陈大华" + i;
                info1.UserId = 100001;
                PelveRex.ChatBar.Controls.ChatBarMembersTreeNode membersGroupingNode1 = new PelveRex.ChatBar.Controls.ChatBarMembersTreeNode(info1);
                chatBarMembers.Nodes.Add(membersGroupingNode1);
            }
        }
        private static WaitOrTimerCallback dn;
        /// <summary>
        /// CreateRoundRectRgn builds a rounded-rectangle region, and SetWindowRgn can apply that
        /// region as the window's visible shape.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateRoundRectRgn
        (
        int nLeftRect, // x-coordinate of upper-left corner
        int nTopRect, // y-coordinate of upper-left corner
        int nRightRect, // x-coordinate of lower-right corner
        int nBottomRect, // y-coordinate of lower-right corner
        int nWidthEllipse, // width of ellipse
        int nHeightEllipse // height of ellipse
        );

        [DllImport("user32.dll")]
        public static extern int SetWindowRgn
        (
        IntPtr hWnd, // 要设定的窗体句柄
        IntPtr hRgn, // 设定的区域
        bool bRedraw // 重制参数
        );

        [System.Runtime.InteropServices.DllImport("User32.dll")]  //声明API函数
        public static extern bool ReleaseCapture();     //声明API函数
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);  //用到的api函数

        /// <summary>
        /// Fires every 1000 ms while started; button2 starts and stops it around each adb run.
        /// </summary>
        private System.Timers.Timer Timer1 = new System.Timers.Timer(1000);
        private Process cmd = new Process();
        private Process pingProcess;
        private bool AllowMove = true;
        private void button1_Click(object sender, EventArgs e)
        {
            StopPing();
            Process process = new Process();
            pingProcess = process;
            {
                // On Windows, -t makes ping repeat until it is stopped, so output keeps arriving
                // line by line through OutputDataReceived.
                process.StartInfo.FileName = "ping";  // 指定需要执行的文件目录
                process.StartInfo.Arguments = "www.163.com -t";  // 指定启动参数
                process.StartInfo.UseShellExecute = false;  // 不使用系统外壳程序启动
                process.StartInfo.RedirectStandardInput = false;  // 不重定向输入
                process.StartInfo.RedirectStandardOutput = true;  // 重定向输出
                process.StartInfo.CreateNoWindow = true;  // 不创建窗口
                //回调事件 不停的运行
                process.OutputDataReceived += new DataReceivedEventHandler(process_OutputDataReceived);
                process.Start();
                //获取cmd窗口的输出信息
                process.BeginOutputReadLine();
            }
        }

        private void StopPing()
        {
            if (pingProcess == null) return;
            try
            {
                if (!pingProcess.HasExited) pingProcess.Kill();
            }
            catch (InvalidOperationException) { }
            catch (System.ComponentModel.Win32Exception) { }
            pingProcess.Dispose();
            pingProcess = null;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            StopPing();
            base.OnFormClosed(e);
        }

        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Empty lines and the null sent at the end of the stream are skipped.
            if (string.IsNullOrEmpty(e.Data)) return;
                //显示输出数据 并加入换行
                this.AppendText(e.Data + Environment.NewLine);
        }
        public delegate void AppendTextCallback(string text);//定义委托
        /// <summary>
        /// Output events arrive on a worker thread, so the call is sent back through Invoke to the
        /// thread that owns richTextBox1 before the text is changed.
        /// </summary>
        public void AppendText(string text)
        {
            if (richTextBox1.InvokeRequired)
            {
                AppendTextCallback atc = new AppendTextCallback(AppendText);
                richTextBox1.Invoke(atc, new object[] { text });
            }
            else
            {
                this.richTextBox1.AppendText(text);
            }
        }

        /// <summary>
        /// Matches the Timer.Elapsed signature: it stops the timer and cancels asynchronous output
        /// reading on cmd.
        /// </summary>
        public void goToLockTimerOut(object source, ElapsedEventArgs e)
        {
            //超时,关闭
            Timer1.Stop();
            cmd.CancelOutputRead();
        }
        private void button2_Click(object sender, EventArgs e)
        {
            string apoppath = Application.StartupPath;//

            cmd.StartInfo.FileName = apoppath+"\\adb.exe";//调用adb
            cmd.StartInfo.UseShellExecute = false;    //是否使用操作系统shell启动
            cmd.StartInfo.RedirectStandardInput = true;//接受来自调用程序的输入信息 指定同步或异步读取数据
            cmd.StartInfo.RedirectStandardOutput = true; //由内到外输出 指定同步或异步读取数据
            cmd.StartInfo.RedirectStandardError = true;//重定向标准错误输出
            cmd.StartInfo.CreateNoWindow = true;//不显示程序窗口
            cmd.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            //--------------------------------------------------
            //下面是同步获取消息的方式
            for (int i = 0; i < 1000; i++)
            {
                // The same Process object is started again on each pass; output is read only after
                // the process exits.
                cmd.StartInfo.Arguments = "devices";//得到设备连接情况
                cmd.Start();

                Timer1.Start();             //注：如果UI界面应用，直接Timer1.Start()就可以了，可避免CPU占资源太多和假死。 
                cmd.WaitForExit();

                string strOutput = cmd.StandardOutput.ReadToEnd();


                Timer1.Stop();             //UI界面应用，直接Timer1.Stop()，可避免CPU占资源太多和假死 
                
                // The pass index goes in front of the output, so run 7's text begins with 7.
                AppendText(i + strOutput);

            }
            cmd.Close();
        }
        private static void InvokeExcute()
        {

            MyHelper mh = new MyHelper();

            MyHelper.ExecuteDelegate ed = new MyHelper.ExecuteDelegate(mh.Execute);

            // Execute(5) runs on a thread-pool thread and, if left alone, returns about 5 seconds
            // later; the callback collects its result through EndInvoke.
            IAsyncResult ar = ed.BeginInvoke(5, (result) =>
            {
                var r = ed.EndInvoke(result);
                Console.WriteLine("回调方法执行线程:{0}", Thread.CurrentThread.GetHashCode());
                Console.WriteLine("执行结果是:{0}", r);
            }, mh);


            // Waits on the delegate's handle for 3000 ms, once. Because Execute needs about 5
            // seconds, the wait times out and AbortExecute is called, and Execute then returns a
            // count of about 3.
            ThreadPool.RegisterWaitForSingleObject(ar.AsyncWaitHandle, (state, timedOut) =>
            {

                if (timedOut)
                {

                    try
                    {
                        ((MyHelper)state).AbortExecute();
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("终止操作出错:{0}", ex);
                    }

                    Console.WriteLine("超时处理线程:{0},已超时", Thread.CurrentThread.GetHashCode());
                }
                else
                {

                    Console.WriteLine("超时处理线程:{0},未超时", Thread.CurrentThread.GetHashCode());

                }


            }, mh, 3000, true);
        }


        class MyHelper
        {
            /// <summary>
            /// Volatile so that the write from the timeout thread is seen by the loop in Execute.
            /// </summary>
            private volatile bool _stopFlag = false;

            /// <summary>
            /// Sleeps one second per count and returns once the count reaches a, or earlier once
            /// the stop flag is set.
            /// </summary>
            public int Execute(int a)
            {
                Console.WriteLine("Execute方法执行线程:{0}", Thread.CurrentThread.GetHashCode());
                int count = 0;
                while (!_stopFlag)
                {
                    Thread.Sleep(1000);
                    if (++count >= a)
                        return count;
                }
                return count;
            }

            public void AbortExecute()
            {
                _stopFlag = true;
                Console.WriteLine("终止操作");
            }

            //定义委托
            public delegate int ExecuteDelegate(int a);
        }
        protected override void WndProc(ref Message m)
        {
            const int WM_NCCALCSIZE = 0x0083;
            const int WM_NCHITTEST = 0x0084;
            const int WM_NCPAINT = 0x0085;
            const int WM_NCACTIVATE = 0x0086;
            const int WA_INACTIVE = 0;      // 窗体钝化，这个参数就是判断是否被钝化的。


            // Non-paint and non-size messages are swallowed, so Windows neither computes nor draws
            // a frame for this borderless form.
            if (m.Msg == WM_NCPAINT)
                return;
            if (m.Msg == WM_NCCALCSIZE)
                return;
            if (m.Msg == WM_NCACTIVATE)
            {
                // When the window is being deactivated, a result of 1 lets the change go ahead; in
                // both cases default handling is skipped so no caption is repainted.
                if (m.WParam == new IntPtr(WA_INACTIVE))   //窗体非活动
                {
                    m.Result = new IntPtr(1);
                }
                return;
            }
            // Hit-test messages also stop here and never reach the base handler.
            if (m.Msg == WM_NCHITTEST)
                return;

            base.WndProc(ref m);
        }
    }
}
