/*
 * The SMS search box of the message view, built on the CSearch strip. It holds the table of
 * messages given to InitParam. A click on the search picture on the left, or Enter in the text
 * box, lists every message whose body contains the typed text, newest first, as
 * CSingleMessageResult rows under the box, PAGE_SIZE rows a page with a CSinglePage pager below
 * them when there are more. Nothing found shows the CSearchNoResult row. Picking a row, by click or
 * Enter, folds the list away and raises OnMessageShowed with that message. A grey tip covers the
 * empty text box until it is clicked.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using PelveRex;

namespace CSearchLib
{
    public class CMessageSearch : CSearch
    {
        public delegate void MessageShowedEventHandler(SMSMessage sms);

        public event MessageShowedEventHandler OnMessageShowed;

        /// <summary>
        /// Rows on one page of hits.
        /// </summary>
        private const int PAGE_SIZE = 8;

        /// <summary>
        /// The messages searched, by any key; values that are not SMSMessage are passed over.
        /// </summary>
        private Hashtable hash_ = new Hashtable();

        /// <summary>
        /// Hits of the last search, newest first, and the text they were found with.
        /// </summary>
        private ArrayList found_ = new ArrayList();
        private string key_ = "";

        private CSinglePage page_ = new CSinglePage();
        private CSearchNoResult noResult_ = new CSearchNoResult();
        private Label _searchTipLabel;

        public CMessageSearch()
        {
            cSearchGroup = new CSearchGroup();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this._searchTipLabel = new System.Windows.Forms.Label();
            this.palTopMiddle.SuspendLayout();
            this.SuspendLayout();
            // 
            // _searchTipLabel
            // 
            this._searchTipLabel.BackColor = System.Drawing.Color.Transparent;
            this._searchTipLabel.Cursor = System.Windows.Forms.Cursors.IBeam;
            this._searchTipLabel.Font = new System.Drawing.Font("宋体", 9F);
            this._searchTipLabel.ForeColor = System.Drawing.Color.Gray;
            this._searchTipLabel.Location = new System.Drawing.Point(this.txtSearch.Location.X, this.txtSearch.Location.Y + 2);
            this._searchTipLabel.Name = "_searchTipLabel";
            this._searchTipLabel.Size = this.txtSearch.Size;
            this._searchTipLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._searchTipLabel_MouseDown);
            this.palTopMiddle.Controls.Add(this._searchTipLabel);
            this._searchTipLabel.BringToFront();
            // 
            // cSearchGroup
            // 
            this.cSearchGroup.BackColor = System.Drawing.Color.White;
            this.cSearchGroup.Location = new System.Drawing.Point(1, 0);
            this.cSearchGroup.Name = "cSearchGroup";
            // 
            // page_
            // 
            this.page_.Name = "page_";
            this.page_.OnPageIncreased += new CSinglePage.PageIncreaseEventHandler(this.ShowPage);
            this.page_.OnPageDecreased += new CSinglePage.PageDecreaseEventHandler(this.ShowPage);
            // 
            // txtSearch, picSearch, picClose
            // 
            this.txtSearch.Visible = false;
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.LostFocus += new System.EventHandler(this.txtSearch_LostFocus);
            this.picSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSearch.Click += new System.EventHandler(this.picSearch_Click);
            this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // CMessageSearch
            // 
            this.Name = "CMessageSearch";
            this.palTopMiddle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Takes the message table the box searches; null keeps the one it has.
        /// </summary>
        public void InitParam(Hashtable htMessages)
        {
            if (htMessages != null)
            {
                hash_ = htMessages;
            }
        }

        public void SetSearchTip(string str)
        {
            _searchTipLabel.Text = str;
        }

        /// <summary>
        /// Fits the text box and the rows shown to the width the owner gave the box.
        /// </summary>
        public void RedrawSetWidth()
        {
            this.SuspendLayout();
            txtSearch.Width = palTopMiddle.Width - 2;
            _searchTipLabel.Width = txtSearch.Width;
            cSearchGroup.Width = palTop.Width - 2;
            foreach (Control control in cSearchGroup.Controls)
            {
                control.Width = palTop.Width - 2;
            }
            page_.Width = palTop.Width - 2;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Lists the messages whose body holds the text, newest first, and shows the first page.
        /// </summary>
        private void SearchText(string text)
        {
            key_ = text;
            found_.Clear();
            foreach (DictionaryEntry de in hash_)
            {
                SMSMessage sms = de.Value as SMSMessage;
                if (sms != null && sms.BODY != null && sms.BODY.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    found_.Add(sms);
                }
            }
            found_.Sort(new NewestFirst());
            page_.InitParam((found_.Count + PAGE_SIZE - 1) / PAGE_SIZE);
            ShowPage(1);
        }

        /// <summary>
        /// Shows the hits of one page (from 1), with the pager under them when there are more
        /// pages, or the no-result row.
        /// </summary>
        private void ShowPage(int page)
        {
            this.SuspendLayout();
            cSearchGroup.ClearCompent();
            palFill.Controls.Remove(page_);
            int width = palTop.Width - 2;
            int rowHeight = noResult_.Height;
            if (found_.Count == 0)
            {
                noResult_.Width = width;
                cSearchGroup.AddCompent(noResult_);
            }
            for (int i = (page - 1) * PAGE_SIZE; i < found_.Count && i < page * PAGE_SIZE; i++)
            {
                SMSMessage sms = (SMSMessage)found_[i];
                CSingleMessageResult result = new CSingleMessageResult();
                string name = string.IsNullOrWhiteSpace(sms.FN) || sms.FN == "null" ? "未知" : sms.FN;
                result.InitParamer(name, sms.ADR, GetTimeText(sms.DATE), sms.BODY, key_);
                result.SmsMessage = sms;
                result.Width = width;
                result.OnMessageClick += new CSingleMessageResult.MessageClickEventHandler(PickMessage);
                cSearchGroup.AddCompent(result);
                rowHeight = result.Height;
            }
            cSearchGroup.Size = new Size(width, rowHeight * cSearchGroup.GetCount());
            palFill.Controls.Add(cSearchGroup);
            int height = cSearchGroup.Height + 1;
            if (page_.TotalPage > 1)
            {
                page_.Location = new Point(1, cSearchGroup.Bottom);
                page_.Width = width;
                palFill.Controls.Add(page_);
                height += page_.Height;
            }
            cSearchGroup.SetControlsLocation();
            palFill.Visible = true;
            palFill.Height = height;
            this.Height = palTop.Height + height;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// DATE holds milliseconds since 1970 (UTC); shown as local month, day and time.
        /// </summary>
        private static string GetTimeText(string date)
        {
            long ms;
            if (!long.TryParse(date, out ms))
            {
                return "";
            }
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(ms).ToLocalTime().ToString("MM-dd HH:mm");
        }

        private void PickMessage(SMSMessage sms)
        {
            SetControlHeight();
            cSearchGroup.ClearCompent();
            if (OnMessageShowed != null)
            {
                OnMessageShowed(sms);
            }
        }

        private void picSearch_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(txtSearch.Text) && txtSearch.Visible)
            {
                SearchText(txtSearch.Text.Trim());
            }
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            txtSearch.Text = string.Empty;
            txtSearch.Focus();
        }

        /// <summary>
        /// Enter searches; Down moves into the first row, where Enter picks it.
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                picSearch_Click(sender, e);
            }
            else if (e.KeyCode == Keys.Down && cSearchGroup.GetCount() > 0 && palFill.Visible)
            {
                cSearchGroup.Controls[0].Focus();
            }
        }

        /// <summary>
        /// Emptying the box folds the list away and hides the close picture.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            bool hasText = !string.IsNullOrWhiteSpace(txtSearch.Text);
            SetClosePanelVisable(hasText);
            if (!hasText)
            {
                SetControlHeight();
                cSearchGroup.ClearCompent();
            }
        }

        private void txtSearch_LostFocus(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtSearch.Text) && !palFill.Visible)
            {
                _searchTipLabel.Visible = true;
                txtSearch.Visible = false;
            }
        }

        private void _searchTipLabel_MouseDown(object sender, MouseEventArgs e)
        {
            _searchTipLabel.Visible = false;
            txtSearch.Visible = true;
            txtSearch.Focus();
        }

        /// <summary>
        /// Orders messages by DATE (milliseconds), the newest first; an unreadable date counts as
        /// the oldest.
        /// </summary>
        private class NewestFirst : IComparer
        {
            public int Compare(object x, object y)
            {
                return Millis((SMSMessage)y).CompareTo(Millis((SMSMessage)x));
            }

            private static long Millis(SMSMessage sms)
            {
                long ms;
                return long.TryParse(sms.DATE, out ms) ? ms : 0;
            }
        }
    }
}
