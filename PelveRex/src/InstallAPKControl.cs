/*
 * Shows one package's install status in a row: setting InstallState to INIT, FINISH or ERROR
 * switches the busy icon and rewrites the status label, and ERROR also turns that label red and
 * copies ErrorMessage into the error label. Each state method checks InvokeRequired and re-invokes
 * itself on the UI thread, so a worker thread can set the property directly. ErrorMessage must be
 * set before InstallState becomes ERROR, because the message is read at that moment.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex
{
    public partial class InstallAPKControl : UserControl
    {
        #region [安装状态]
        public enum INSTALLSTATE
        {
            INIT,
            FINISH,
            ERROR
        }
        #endregion
        //线程代理
        private delegate void threadDelegate();

        private INSTALLSTATE _installState;
        #region [属性:安装状态]
        public INSTALLSTATE InstallState
        {
            get { return _installState; }
            set
            {
                _installState = value;
                if (_installState == INSTALLSTATE.INIT)
                {
                    ThreadControlInit();
                }
                else if (_installState == INSTALLSTATE.FINISH)
                {
                    ThreadControlFinish();
                }
                else if (_installState == INSTALLSTATE.ERROR)
                {
                    ThreadControlError();
                }
            }
        }
        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        public void ThreadControlInit()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run this method, so the
                // setter returns only after the controls are updated.
                this.Invoke(new threadDelegate(ThreadControlInit));
            }
            else
            {
                pictureBox1.Visible = true;
                installStatelabel.Text = "正在安装";
            }
        }
        /// <summary>
        /// 安装结束
        /// </summary>
        public void ThreadControlFinish()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new threadDelegate(ThreadControlFinish));
            }
            else
            {
                pictureBox1.Visible = false;
                installStatelabel.Text = "安装完成";
            }
        }
        /// <summary>
        /// 安装出错
        /// </summary>
        public void ThreadControlError()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new threadDelegate(ThreadControlError));
            }
            else
            {
                // Neither INIT nor FINISH resets the red foreground, so once an error is shown the
                // status label stays red.
                installStatelabel.ForeColor = System.Drawing.Color.Red;
                installStatelabel.Text = "安装失败";
                pictureBox1.Visible = false;
                errorMessageLabel.Text = _errorMessage;
            }
        }
    }
}
