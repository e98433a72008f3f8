/*
 * Warns that the phone has disconnected and counts down to locking. The constructor pins the
 * window topmost without taking focus and starts a one-second UI timer, and each tick updates the
 * label. When the count runs out or Confirm is clicked, EventHandlerOk is raised and the form
 * closes. Cancel closes without raising it, and ThreadCheckLock lets another thread close the
 * form.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MelsaRia.RealComForm;

namespace PelveRex.RealTipForm
{
    /// <summary>
    /// 手机连接断开后的锁屏提示框
    /// </summary>
    public partial class LockTipForm : RealComBaseForm
    {
        [DllImport("user32.dll")]
        extern static bool ShowWindow(IntPtr hWnd, int nCmdShow);


        [DllImport("user32.dll")]
        extern static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// 跨线程关闭窗口代理
        /// </summary>
        private delegate void CallCheckLock();

        //对应公开属性如下
        private EventHandler _eventHandlerOk;

        private delegate void TipFormChangeText(string text);

        /// <summary>
        /// The lock action set by the owner; it is raised on Confirm or when the countdown ends,
        /// never on Cancel or ThreadCheckLock.
        /// </summary>
        public EventHandler EventHandlerOk
        {
            get
            {
                return _eventHandlerOk;
            }
            set
            {
                _eventHandlerOk = value;
            }
        }

        /// <summary>
        /// 定时器，倒计时
        /// </summary>
        private Timer _timer = new Timer();

        /// <summary>
        /// 定时器计时
        /// </summary>
        private int _time = 10;

        public LockTipForm()
        {
            InitializeComponent();

            base.IsResize = false;
            base.FormSystemBtnSet = MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.MININAL | MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.CLOSE;      
            this.BackgroundImage = PelveRex.Common_s.FORM_BACKGROUDIMAGE;
            base.FormTitleForeClr = PelveRex.Common_s.FormTitleForeColor;
            base.SetUnableMaxForm();
            // Reading Handle below forces the window to be created inside the constructor.
            // SetWindowPos with -1 (HWND_TOPMOST) and 0x0010 (SWP_NOACTIVATE) also moves the
            // window to the screen origin, since no no-move flag is passed. ShowWindow 4
            // (SW_SHOWNOACTIVATE) shows it without taking focus.
            this.BackColor = PelveRex.Common_s.formBackColor;

            //把窗口设置为最顶层窗口，并且不激活
            SetWindowPos(this.Handle, (IntPtr)(-1), 0, 0, this.Width, this.Height, 0X0010);
            //显示窗口但不激活
            ShowWindow(this.Handle, 4);

            // The Windows Forms timer ticks on the UI thread. Starting from 10, the first ten
            // ticks show 10 down to 1, and the eleventh tick, about eleven seconds after
            // construction, triggers the lock.
            _timer.Interval = 1000;
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Start();

            this.HandleDestroyed += TipForm_HandleDestroyed;
            
        }

        /// <summary>
        /// 判断窗口销毁，是否定时器正在执行中，如有，是否需要关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TipForm_HandleDestroyed(object sender, EventArgs e)
        {
            // The timer is still enabled only when the window closes by another route, such as
            // ThreadCheckLock; the tick and button paths stop it first.
            if (_timer != null && _timer.Enabled)
            {
                _timer.Stop();
                _timer.Dispose();
            }
        }

        /// <summary>
        /// 倒计时定时器响应，计时结束自动锁屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _timer_Tick(object sender, EventArgs e)
        {
            // Zero is reached on the eleventh tick; the timer is stopped before the owner's
            // handler runs, so no further tick fires meanwhile.
            if (_time == 0)
            {
                _timer.Stop();
                if (_eventHandlerOk != null)
                {
                    _eventHandlerOk(sender, e);
                }

                base.Close();
                _timer.Dispose();
            }

            CallTipFormChangeText(_time + "秒后自动锁屏。");
            _time--;
        }

        /// <summary>
        /// 同步线程方式调用主界面的方法改变父亲界面样式(文字显示提示信息)
        /// </summary>
        /// <param name="text"></param>
        public void CallTipFormChangeText(string text)
        {
            // Calls from other threads are marshalled to the UI thread, and Invoke blocks the
            // caller until the label is set.
            if (InvokeRequired)
            {
                TipFormChangeText back = new TipFormChangeText(CallTipFormChangeText);
                base.Invoke(back, new object[] { text });
            }
            else
            {
                lbText.Text = text;
            }
        }

        /// <summary>
        /// 确定按钮，马上锁屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // Confirm skips the rest of the countdown and raises the same handler as the timeout,
            // with the button as sender.
            if (_eventHandlerOk != null)
            {
                _eventHandlerOk(sender, e);
            }

            _timer.Stop();

            base.Close();
            _timer.Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _timer.Stop();
            base.Close();
            _timer.Dispose();
        }

        /// <summary>
        /// Closes the form from any thread without raising EventHandlerOk; a running timer is then
        /// stopped in TipForm_HandleDestroyed.
        /// </summary>
        public void ThreadCheckLock()
        {
            if (IsDisposed) return;
            if (InvokeRequired)
            {
                //控件的同步线程调用方式，给出调用该方法名称，参数，代理类型
                CallCheckLock back = new CallCheckLock(ThreadCheckLock);
                base.Invoke(back);
            }
            else
            {
                base.Close();
            }
        }
    }
}
