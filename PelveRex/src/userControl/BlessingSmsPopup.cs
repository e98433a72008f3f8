/*
 * The greeting picker of the chat window: a borderless window holding the greeting control, filled
 * from blessingSms.txt in the program folder as the greeting SMS window fills it (four texts a
 * page, at most six category tabs). Show(x, y) opens it at that screen point; picking a text raises
 * ConfirmSelectEvent with it and closes the picker, as does a click elsewhere or Esc.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl
{
    public class BlessingSmsPopup : Form
    {
        public delegate void confirmSelectDelegate(string content);

        public event confirmSelectDelegate ConfirmSelectEvent;

        private BlessingSmsControl _blessingSmsCtrl;

        public BlessingSmsPopup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            BlessingSmsLogic logic = new BlessingSmsLogic();
            logic.EveryPageNum = 4;
            Hashtable ht = logic.readAllSms(Application.StartupPath + @"\blessingSms.txt");
            int tabSum = ht == null ? 0 : Math.Min(ht.Count, 6);
            this._blessingSmsCtrl = new BlessingSmsControl(tabSum, 0);
            this.SuspendLayout();
            // 
            // _blessingSmsCtrl
            // 
            if (ht != null && logic.ListSorted != null)
            {
                Hashtable htTypeName = new Hashtable();
                for (int i = 0; i < logic.ListSorted.Count; i++)
                {
                    htTypeName.Add(i, logic.ListSorted[i] as string);
                }
                this._blessingSmsCtrl.HtTabs = htTypeName;
            }
            this._blessingSmsCtrl.Logic = logic;
            this._blessingSmsCtrl.Location = new System.Drawing.Point(1, 1);
            this._blessingSmsCtrl.Name = "_blessingSmsCtrl";
            this._blessingSmsCtrl.ConfirmSelected += new BlessingSmsControl.ConfirmSelectedDelegate(this._blessingSmsCtrl_ConfirmSelected);
            // 
            // BlessingSmsPopup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(244)))), ((int)(((byte)(250)))));
            this.ClientSize = new System.Drawing.Size(this._blessingSmsCtrl.Width + 2, this._blessingSmsCtrl.Height + 2);
            this.Controls.Add(this._blessingSmsCtrl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "BlessingSmsPopup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.BlessingSmsPopup_Deactivate);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BlessingSmsPopup_KeyDown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BlessingSmsPopup_Paint);
            this.ResumeLayout(false);
            this._blessingSmsCtrl.Init(0);
        }

        /// <summary>
        /// Opens the picker with its top left corner at this screen point.
        /// </summary>
        public void Show(int x, int y)
        {
            this.Location = new Point(x, y);
            this.Show();
            this.Activate();
        }

        private void _blessingSmsCtrl_ConfirmSelected(string smsContent)
        {
            this.Hide();
            if (ConfirmSelectEvent != null && !string.IsNullOrEmpty(smsContent))
            {
                ConfirmSelectEvent(smsContent);
            }
        }

        private void BlessingSmsPopup_Deactivate(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void BlessingSmsPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
            }
        }

        private void BlessingSmsPopup_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(Pens.SteelBlue, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
        }
    }
}
