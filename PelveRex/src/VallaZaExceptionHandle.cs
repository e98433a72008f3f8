/*
 * Shows a modal tip window with the message given at construction, then shuts the application down
 * once the window is closed, so calling showTipForm ends the program.
 */
using System;
using System.Windows.Forms;

namespace PelveRex
{
    public class VallaZaExceptionHandle
    {
        private string _tipMessage = null;
        private Exception _innerEx = null;

        public enum LOGLEVEL
        {
            LOW,
            MID,
            HIGH
        }

        private LOGLEVEL _logLevel;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tipMessage"></param>
        public VallaZaExceptionHandle(string tipMessage)
        {
            this._tipMessage = tipMessage;
        }

        public void showTipForm()
        {
            VallaZaExceptionTipForm reh = new VallaZaExceptionTipForm(_tipMessage);
            reh.ShowDialog();
            // Exit runs only after ShowDialog returns, so the user sees the message before the
            // message loops close.
            Application.Exit();
        }
    }
}
