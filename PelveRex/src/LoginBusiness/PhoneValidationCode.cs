/*
 * Blocks the caller until one timer tick decides whether the time since ValidateCode started is
 * still inside the window, then reports the result through ValidationCodeResultEvent. ValidateCode
 * records start_ and starts the timer. TimerProc reads start_ and the shared failure count, raises
 * the event and signals the handle that ValidateCode waits on.
 */
using System;
using System.Threading;

namespace LoginBusiness
{
	public class PhoneValidationCode
	{
        public delegate void ValidationCodeEventHandler(bool isSuccessed, bool isMax, string strCode);

        public event ValidationCodeEventHandler ValidationCodeResultEvent;

        public string Phone
        {
            get
            {
                return phone_;
            }
            set
            {
                // A null value is ignored, so the previous number is kept.
                if (value != null)
                {
                   phone_=value;
                }
            }

        }

        int TIMER_DUE_TIME = 0;

        int TIMER_PERIOD = 5000;

        public PhoneValidationCode(string strPhone)
        {
            phone_ = strPhone;
        }

        public PhoneValidationCode()
        {
            phone_ = string.Empty;
        }


      

        /// <summary>
        /// 获取验证码
        /// </summary>
        public void ValidateCode()
        {
            // An empty number starts no timer and raises no event.
            if (phone_ == string.Empty)
            {
                return;
            }
            AutoResetEvent autoEvent = new AutoResetEvent(false);
            //创建验证码时间
            start_ = DateTime.Now;

            // With a due time of 0, the first callback runs at once on a thread-pool thread, so
            // handlers run away from the caller's thread.
            Timer timer = new Timer(this.TimerProc, autoEvent, TIMER_DUE_TIME, TIMER_PERIOD);

            // Returns after the first callback sets the event; later ticks are not awaited.
            autoEvent.WaitOne();
            autoEvent.Dispose();
            timer.Dispose();
        }

        #region Privite

     

        private void TimerProc(object state)
        {
            String strResult = string.Empty;

            AutoResetEvent eventX = (AutoResetEvent)state;

            DateTime current = DateTime.Now;

            // Minutes is only the minutes part of the span, so 4 to 59 minutes count as past the
            // window, while 61 minutes reads as 1.
            if ((current - start_).Minutes > 3)
            {
                // Counts consecutive expiries. Counts 0 to 5 are incremented, and on the seventh
                // expiry in a row the count is 6, so isMax is reported and the count resets to 0.
                if (times_ > 5)
                {
                    times_ = 0;
                    OnValidationCodeResult(false, true, strResult);
                    eventX.Set();
                    
                }
                else
                {
                    times_++;
                    OnValidationCodeResult(false, false, strResult);
                    eventX.Set();
                }
            }
            else
            {
                times_ = 0;
                OnValidationCodeResult(true, false, strResult);
                eventX.Set();

            }
        }

        private void OnValidationCodeResult(bool isSuccessed, bool isMax, string strCode)
        {
            if (ValidationCodeResultEvent != null)
            {
                ValidationCodeResultEvent(isSuccessed, isMax, strCode);
            }

        }

        #endregion

        #region Private member

        string phone_;

        //定时开始时间

        DateTime start_;

        //定时次数
        int times_;



        #endregion

    }

}
