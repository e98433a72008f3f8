using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;
using PelveRex;
using Xunit;

namespace Tests
{
    // Skinned base form and its dialogs, opened for real (DISPLAY must name a running X server).
    public class SkinFormsTests
    {
        internal static void OnUiThread(Action body)
        {
            Exception error = null;
            Thread t = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(20000), "a window was left open");
            if (error != null)
                throw error;
        }

        // Runs act on the first visible form of type T once the message loop shows it.
        internal static void WhenShown<T>(Action<T> act) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        static void Click(Form form, string name)
        {
            ((Button)form.Controls.Find(name, false).Single()).PerformClick();
        }

        [Fact]
        public void ExceptionTipShowsTheMessageAndCloseButtonEndsTheProgram()
        {
            OnUiThread(() =>
            {
                string title = null;
                bool messageShown = false;
                WhenShown<VallaZaExceptionTipForm>(f =>
                {
                    title = f.Text;
                    messageShown = f.Controls.Cast<Control>().Any(c => c.Text == "配置文件错误!");
                    Click(f, "btn_close");
                });
                // Inside the program's message loop, as the program would call it: Application.Exit then ends this
                // loop (OnUiThread fails if it doesn't). Outside a loop, its quit message would stay queued for
                // whichever thread first opened a window, and end that thread's next modal dialog at once.
                Form program = new Form();
                program.Shown += (s, e) => new VallaZaExceptionHandle("配置文件错误!").showTipForm();
                Application.Run(program);
                Assert.Equal("提示", title);
                Assert.True(messageShown);
            });
        }

        [Fact]
        public void DeleteAccountDialogReportsConfirmOnlyThroughItsConfirmButton()
        {
            OnUiThread(() =>
            {
                // as the login panel opens it: modal, then IsConfirm and Type are read
                DeleteUserInfoTipForm closed = new DeleteUserInfoTipForm();
                string title = null;
                WhenShown<DeleteUserInfoTipForm>(f => { title = f.Text; Click(f, "btn_close"); });
                closed.ShowDialog();
                Assert.Equal("删除账号", title);
                Assert.False(closed.IsConfirm);

                DeleteUserInfoTipForm all = new DeleteUserInfoTipForm();
                WhenShown<DeleteUserInfoTipForm>(f =>
                {
                    ((RadioButton)f.Controls.Find("rbDelAllInfo", false).Single()).Checked = true;
                    Click(f, "confirmBtn");
                });
                all.ShowDialog();
                Assert.True(all.IsConfirm);
                Assert.Equal(1, all.Type);
            });
        }

        [Fact]
        public void CloseButtonHidesWhenAsked()
        {
            OnUiThread(() =>
            {
                // the APK install window keeps running hidden while its installs go on
                VallaZaBaseForm form = new VallaZaBaseForm { IsHideFormWithCloseBtn = true };
                form.Show();
                Application.DoEvents();
                Click(form, "btn_close");
                Assert.False(form.Visible);
                Assert.False(form.IsDisposed);
                form.Dispose();
            });
        }
    }
}
