/*
 * Sets a new password for a forgotten one: the phone number, a validation code sent to that phone
 * by SMS and the new password twice. It is RegistForm (same fields, checks, countdown and reply
 * handling) with the code request type 900 and the new-password request. The login panel's
 * CLoginHelper sends the requests through the registration server (RegistForm.ConnectRegServer
 * opens the link before each request) and reports the replies through its SetPwdGetForm_* events.
 * A successful change closes the form; the helper has then cleared the saved password of that
 * account.
 */
using System.Windows.Forms;
using LoginBusiness;
using PelveRex.userControl;

namespace PelveRex
{
    public class PwdChangeForm : RegistForm
    {
        public PwdChangeForm(LoginPanel parent) : base(null)
        {
            // the flag field is one byte, so it carries 900's low byte
            valCodeFlag = 900 % 256;
            this.lbPwd.Text = "新" + this.lbPwd.Text;
            this.btnRegist.Text = "确定";
            this.Name = "PwdChangeForm";
            this.Text = "找回密码";
            this.FormClosed += new FormClosedEventHandler(PwdChangeForm_FormClosed);

            parent_ = parent;
            helper_ = parent.GetLoginHelper();
            helper_.SetPwdGetForm_AfterGetVal += new CLoginHelper.SetPwdGetForm_AfterGetValDeleg(AfterGetValCode);
            helper_.SetPwdGetForm_AfterGetResult += new CLoginHelper.SetPwdGetForm_AfterGetResultDeleg(AfterGetResult);
            helper_.ValCodeEvent += new CLoginHelper.ValCodeDelegate(ValCodeTick);
            Common_s.CurrGetPwdForm = this;
        }

        protected override void Send(LoginParamer param)
        {
            helper_.ForgetPwd(param);
        }

        /// <summary>
        /// RegistForm's own closing handler lets go of the countdown and kills the timer.
        /// </summary>
        private void PwdChangeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            helper_.SetPwdGetForm_AfterGetVal -= new CLoginHelper.SetPwdGetForm_AfterGetValDeleg(AfterGetValCode);
            helper_.SetPwdGetForm_AfterGetResult -= new CLoginHelper.SetPwdGetForm_AfterGetResultDeleg(AfterGetResult);
            if (Common_s.CurrGetPwdForm == this)
            {
                Common_s.CurrGetPwdForm = null;
            }
        }
    }
}
