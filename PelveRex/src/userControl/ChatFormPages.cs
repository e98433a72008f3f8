/*
 * Page navigator for chat history, with first, previous, next and last image buttons around a text
 * box for the page number and a label showing the page total. The owner sets Totalpages and
 * assigns RefreshChatLogsCallBackHandler. Every navigation goes through gotoPage or
 * gotoPageForMessage. Each of these clamps the target into 1..Totalpages, writes Currentpage,
 * updates the text and button states, and invokes the callback, which can read Currentpage and
 * MessageId. MessageId is 0 after ordinary navigation and carries a message id only after
 * gotoPageForMessage.
 */
namespace PelveRex.userControl
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class ChatFormPages : UserControl
    {
        private TextBox textBoxPage;
        private Label label1;
        private Label label2;
        private int totalpages;
        private int currentpage;
        private ChatForm chatform;
        /// <summary>
        /// Each button gets four images, in general, clicked, hover and disabled order as passed to
        /// SmallButton. They are loaded again for every new instance.
        /// </summary>
        private Image image1General = CloudRealImage.getImage("image/chat/history/1/1.png");
        private Image image1OnClick = CloudRealImage.getImage("image/chat/history/1/2.png");
        private Image image1OnMove = CloudRealImage.getImage("image/chat/history/1/3.png");
        private Image image1UnEnable = CloudRealImage.getImage("image/chat/history/1/4.png");
        private Image image2General = CloudRealImage.getImage("image/chat/history/2/1.png");
        private Image image2OnClick = CloudRealImage.getImage("image/chat/history/2/2.png");
        private Image image2OnMove = CloudRealImage.getImage("image/chat/history/2/3.png");
        private Image image2UnEnable = CloudRealImage.getImage("image/chat/history/2/4.png");
        private Image image3General = CloudRealImage.getImage("image/chat/history/3/1.png");
        private Image image3OnClick = CloudRealImage.getImage("image/chat/history/3/2.png");
        private Image image3OnMove = CloudRealImage.getImage("image/chat/history/3/3.png");
        private Image image3UnEnable = CloudRealImage.getImage("image/chat/history/3/4.png");
        private Image image4General = CloudRealImage.getImage("image/chat/history/4/1.png");
        private Image image4OnClick = CloudRealImage.getImage("image/chat/history/4/2.png");
        private Image image4OnMove = CloudRealImage.getImage("image/chat/history/4/3.png");
        private Image image4UnEnable = CloudRealImage.getImage("image/chat/history/4/4.png");
        /// <summary>
        /// Reset to zero by gotoPage and set by gotoPageForMessage, so the refresh callback can
        /// tell a jump to a message from plain paging.
        /// </summary>
        private int messageId = 0;

        public int MessageId
        {
            get { return this.messageId; }
            set { this.messageId = value; }
        }

        public ChatForm SetChatform
        {
            get { return chatform; }
            set { chatform = value; }
        }
        private EventHandler _refreshChatLogsCallBackHandler = null;
        /// <summary>
        /// Invoked after every page change; if it is left null, the navigator only updates itself.
        /// </summary>
        public EventHandler RefreshChatLogsCallBackHandler
        {
            get { return _refreshChatLogsCallBackHandler; }
            set { _refreshChatLogsCallBackHandler = value; }

        }

        /// <summary>
        /// Setting Totalpages alone does not update the label or buttons; call gotoPage afterwards
        /// to apply it.
        /// </summary>
        public int Totalpages
        {
            get { return totalpages; }
            set { totalpages = value; }
        }
        /// <summary>
        /// Assigning Currentpage also skips the button update, yet next and previous step from this
        /// value.
        /// </summary>
        public int Currentpage
        {
            get { return currentpage; }
            set { currentpage = value; }
        }

        private System.ComponentModel.IContainer components = null;
        private SmallButton smallButton1 = null;
        private SmallButton smallButton2 = null;
        private SmallButton smallButton3 = null;
        private SmallButton smallButton4 = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBoxPage = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxPage
            // 
            this.textBoxPage.BackColor = System.Drawing.Color.White;
            this.textBoxPage.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxPage.ForeColor = System.Drawing.Color.Black;
            this.textBoxPage.Location = new System.Drawing.Point(64, 4);
            this.textBoxPage.Name = "textBoxPage";
            this.textBoxPage.Size = new System.Drawing.Size(30, 21);
            this.textBoxPage.TabIndex = 3;
            this.textBoxPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxPage_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(45, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "第";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(97, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "页/4页";
            // 
            // ChatFormPages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxPage);
            this.Name = "ChatFormPages";
            this.Size = new System.Drawing.Size(195, 23);
            this.Load += new System.EventHandler(this.ChatFormPages_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        /// <summary>
        /// The four buttons are created here rather than in the designer, at x = 0, 25, 150 and
        /// 170, around the page box at x = 64.
        /// </summary>
        public ChatFormPages()
        {
            InitializeComponent();

            //smallButton1 
            smallButton1 = new SmallButton(image1General, image1OnClick, image1OnMove, image1UnEnable);
            smallButton1.Location = new Point(0, 2);
            smallButton1.Size = new Size(20, 20);
            smallButton1.Click += new EventHandler(buttonTop_Click);
            this.Controls.Add(smallButton1);

            smallButton2 = new SmallButton(image2General, image2OnClick, image2OnMove, image2UnEnable);
            smallButton2.Location = new Point(25, 2);
            smallButton2.Size = new Size(20, 20);
            smallButton2.Click += new EventHandler(buttonPerPage_Click);
            this.Controls.Add(smallButton2);

            smallButton3 = new SmallButton(image3General, image3OnClick, image3OnMove, image3UnEnable);
            smallButton3.Location = new Point(150, 2);
            smallButton3.Size = new Size(20, 20);
            smallButton3.Click += new EventHandler(buttonNext_Click);
            this.Controls.Add(smallButton3);

            smallButton4 = new SmallButton(image4General, image4OnClick, image4OnMove, image4UnEnable);
            smallButton4.Location = new Point(170, 2);
            smallButton4.Size = new Size(20, 20);
            smallButton4.Click += new EventHandler(buttonEnd_Click);
            this.Controls.Add(smallButton4);

            // Double-buffered user painting with support for a transparent back colour lets the
            // control redraw without flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        private void ChatFormPages_Load(object sender, EventArgs e)
        {
            this.label2.Text = "页/" + totalpages + "页";
        }



        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void buttonTop_Click(object sender, EventArgs e)
        {
            gotoPage(1);
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // There is no range check here: gotoPage clamps currentpage + 1 to totalpages and
            // currentpage - 1 to 1.
            gotoPage(currentpage + 1);
        }

        private void buttonPerPage_Click(object sender, EventArgs e)
        {
            gotoPage(currentpage - 1);
        }

        private void buttonEnd_Click(object sender, EventArgs e)
        {
            gotoPage(totalpages);
        }

        /// <summary>
        /// Only Enter triggers a jump. Text that is not an integer, text that overflows Int32, and
        /// values of 0 or less all become page 1. Larger values are clamped by gotoPage, so "12"
        /// with 5 pages goes to page 5.
        /// </summary>
        private void textBoxPage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int gotopage = 1;
                try
                {
                    gotopage = (Convert.ToInt32(this.textBoxPage.Text));
                    if (gotopage <= 0)
                    {
                        gotopage = 1;
                    }
                }
                catch (Exception)
                {
                    gotopage = 1;
                }
                gotoPage(gotopage);
            }
        }

        /// <summary>
        /// Clamps the target, updates the display and buttons, fires the callback, and returns the
        /// page actually shown. With Totalpages 0, a target of 1 is first cut to 0, then raised to
        /// 1 with Totalpages forced to 1. An empty history therefore shows page 1 of 1 with every
        /// button disabled.
        /// </summary>
        public int gotoPage(int gotopage)
        {
            if (gotopage > totalpages)
                gotopage = totalpages;
            if (gotopage < 1)
            {
                gotopage = 1;
                if (totalpages < 1)
                    totalpages = 1;
            }
            // The text box is rewritten with the clamped page, so an out-of-range entry is
            // replaced by the page actually shown.
            label2.Text = ("页/" + totalpages + "页");
            textBoxPage.Text = gotopage.ToString();
            currentpage = gotopage;

            // First and previous are disabled on page 1, next and last on the final page, so a
            // single page disables all four.
            if (currentpage == 1)
            {
                this.smallButton1.ButtonState = SmallButton.SMALLBUTTON.UNENABLE;
                this.smallButton1.Enabled = false;
                this.smallButton2.ButtonState = SmallButton.SMALLBUTTON.UNENABLE;
                this.smallButton2.Enabled = false;
            }
            else
            {
                this.smallButton1.Enabled = true;
                this.smallButton1.ButtonState = SmallButton.SMALLBUTTON.GENERAL;
                this.smallButton2.Enabled = true;
                this.smallButton2.ButtonState = SmallButton.SMALLBUTTON.GENERAL;
            }
            if (currentpage == totalpages)
            {
                this.smallButton3.ButtonState = SmallButton.SMALLBUTTON.UNENABLE;
                this.smallButton3.Enabled = false;
                this.smallButton4.ButtonState = SmallButton.SMALLBUTTON.UNENABLE;
                this.smallButton4.Enabled = false;
            }
            else
            {
                this.smallButton3.Enabled = true;
                this.smallButton3.ButtonState = SmallButton.SMALLBUTTON.GENERAL;
                this.smallButton4.Enabled = true;
                this.smallButton4.ButtonState = SmallButton.SMALLBUTTON.GENERAL;
            }

            // Cleared before the callback so that ordinary paging never reuses the position of an
            // earlier message jump.
            this.messageId = 0;
            if (_refreshChatLogsCallBackHandler != null)
                _refreshChatLogsCallBackHandler(this, new EventArgs());
            return gotopage;
        }

        /// <summary>
        /// ~~当前日志区域跳转到 目标聊天记录区域
        /// </summary>
        /// <param name="gotopage">tagetPage</param>
        /// <param name="msgId">聊天记录topID</param>
        /// <returns></returns>
        public int gotoPageForMessage(int gotopage, int msgId)
        {
            this.messageId = msgId; //setvalue  用来产生聊天区的可视 position

            // Uses the same clamping and button rules as gotoPage. The only difference is that
            // messageId keeps msgId through the callback instead of being reset to 0.
            if (gotopage > totalpages)
                gotopage = totalpages;
            if (gotopage < 1)
            {
                gotopage = 1;
                totalpages = 1;
            }
            label2.Text = ("页/" + totalpages + "页");
            textBoxPage.Text = gotopage.ToString();
            currentpage = gotopage;

            if (currentpage == 1)
            {
                this.smallButton1.ButtonState = SmallButton.SMALLBUTTON.UNENABLE;
                this.smallButton1.Enabled = false;
                this.smallButton2.ButtonState = SmallButton.SMALLBUTTON.UNENABLE;
                this.smallButton2.Enabled = false;
            }
            else
            {
                this.smallButton1.Enabled = true;
                this.smallButton1.ButtonState = SmallButton.SMALLBUTTON.GENERAL;
                this.smallButton2.Enabled = true;
                this.smallButton2.ButtonState = SmallButton.SMALLBUTTON.GENERAL;
            }
            if (currentpage == totalpages)
            {
                this.smallButton3.ButtonState = SmallButton.SMALLBUTTON.UNENABLE;
                this.smallButton3.Enabled = false;
                this.smallButton4.ButtonState = SmallButton.SMALLBUTTON.UNENABLE;
                this.smallButton4.Enabled = false;
            }
            else
            {
                this.smallButton3.Enabled = true;
                this.smallButton3.ButtonState = SmallButton.SMALLBUTTON.GENERAL;
                this.smallButton4.Enabled = true;
                this.smallButton4.ButtonState = SmallButton.SMALLBUTTON.GENERAL;
            }
            // Fires with MessageId still set, so the handler can position the log area at that
            // message.
            if (_refreshChatLogsCallBackHandler != null)
                _refreshChatLogsCallBackHandler(this, new EventArgs());
            return gotopage;
        }
    }
}
