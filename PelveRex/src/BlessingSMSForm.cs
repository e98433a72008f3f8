/*
 * Shows a window of greeting SMS texts loaded from blessingSms.txt in the application folder,
 * grouped into tabs by the sorted type names the loader returns. When the user confirms a text,
 * the form either brings an already open SendSMSForm to the front, or opens a new one for bulk
 * sending to the contacts in _htVcards with that text and then closes itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using MelsaRia.VallaZaForm;
using PelveRex;
using PelveRex.userControl;

namespace PelveRex
{
    /// <summary>
    /// 祝福短信
    /// 支持自定义祝福短信
    /// </summary>
    public partial class BlessingSMSForm : VallaZaBaseForm
    {
        private BlessingSmsControl _blessingSmsCtrl = null;
        private Hashtable _htVcards = null;
        private SendPacketToMobileServer _mobileServer = null;

        public BlessingSMSForm(Hashtable htVcards, SendPacketToMobileServer mobileServer)
        {
            InitializeComponent();
            this.IsResize = false;
            base.FormSystemBtnSet = FormSystemBtn.MINI | FormSystemBtn.CLOSE;
            SetUnableMaxForm();
            SetCenterScreen();

            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            FormTitleForeClr = Common_s.FormTitleForeColor;

            this._htVcards = htVcards;
            this._mobileServer = mobileServer;

            //读取短信
            BlessingSmsLogic logic = new BlessingSmsLogic();
            logic.EveryPageNum =  4;// 每页加载的文字数
            // Read from the startup folder, so the file has to sit next to the executable.
            string path = Application.StartupPath + @"\blessingSms.txt";
            Hashtable ht = logic.readAllSms(path);//全部的祝福短信

            // At most six entries are passed to the control; e.g. 10 loaded messages still give 6.
            int numShow = ht == null ? 0 : ht.Count;
            if (numShow > 6)
                numShow = 6;
            _blessingSmsCtrl = new BlessingSmsControl(numShow, 0);
            _blessingSmsCtrl.Location = new Point(1, 31);
            _blessingSmsCtrl.Size = new Size(_blessingSmsCtrl.Width,
                this.Height - 33);

            if (ht != null && ht.Count > 0 && logic.ListSorted != null && logic.ListSorted.Count > 0)
            {
                ArrayList typeNames = new ArrayList();
                typeNames = logic.ListSorted;

                Hashtable htTypeName = new Hashtable();
                // Tab keys are the positions 0, 1, 2 and so on, in ListSorted order.
                for (int i = 0; i < typeNames.Count; i++)
                {
                    htTypeName.Add(i, typeNames[i] as string);
                }

                _blessingSmsCtrl.HtTabs = htTypeName;
            }

            _blessingSmsCtrl.Logic = logic;
            _blessingSmsCtrl.ConfirmSelected += new BlessingSmsControl.ConfirmSelectedDelegate(_blessingSmsCtrl_ConfirmSelected);
            this.Controls.Add(_blessingSmsCtrl);
            _blessingSmsCtrl.Init(0);
        }

        private void _blessingSmsCtrl_ConfirmSelected(string smsContent)
        {
            // Does nothing for a blank text, or when the form was given no contacts or mobile
            // server.
            if (String.IsNullOrWhiteSpace(smsContent) || _htVcards == null || _mobileServer == null)
            {
                return;
            }

            // 获取短信窗体
            string formName = "SendSMSForm";
            Form form = Common_s.IsFormExistByFormName(formName);

            // An existing SendSMSForm is only restored and activated: it does not receive the
            // chosen text, and this form stays open.
            if (form != null)
            {
                Common_s.ShowWindow_InStyle(form.Handle, 1);
                form.Activate();
            }
            else
            {
                // 短信群发
                SendSMSForm sendSMSForm = new SendSMSForm(_htVcards,null, 2, null, smsContent, this._mobileServer);
                sendSMSForm.Show();
                this.Close();
            }
        }
    }
}
