/*
 * The tab bar of the main window: contacts, recent contacts, messages, call logs and chat bars,
 * evenly across the given width. A click on a tab calls the owner's handler for it, which sets
 * SelectedState (1 to 5, in that order); the setter marks the tab and shows the tab's second row
 * under it, when it has one: the four call-log buttons (callMenuSubControlNew) for 4, the create
 * and search buttons of the chat bars for 5. The contacts and messages tabs carry a drop arrow with
 * their choices: the contact list by name (0), by home region (1) or refreshed (3, after a
 * separator at 2), kept in CurrSelectedContextMenuItemIndex with the list shown before in
 * prevSelectedIndex; the conversation or folder view of messages, kept in
 * messageMenuSubControl.SelectedSubState. A choice made on another tab switches to that tab; made
 * on the tab shown, it calls the handler of the item. A click on the contacts tab while it is shown
 * raises EventHandlerContextMenuItemClk, which refreshes the list shown.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.RealComControl.RealComContextMenu;

namespace PelveRex.userControl
{
    public class NewMenuControl : CloudRealUserControl
    {
        private const int TAB_HEIGHT = 33;
        private const int SUB_HEIGHT = 27;

        private Label[] tabs;
        private Label contactDrop;
        private Label messageDrop;
        private RealComContextMenu contactMenu;
        private RealComContextMenu messageMenu;

        /// <summary>
        /// Holds the message view chosen (1 conversations, 2 folders); it is not shown.
        /// </summary>
        public MessageMenuSubControl messageMenuSubControl;
        public MenuSubButtonNew callMenuSubControlNew;
        private chatBarMenuSubControl chatBarMenuSubControl;

        private int selectedState = 1;
        private int currSelectedContextMenuItemIndex = 0;
        public int prevSelectedIndex = 0;

        public EventHandler ContactPictureBox_Click;
        public EventHandler RecentlyContactPictureBox_Click;
        public EventHandler MessagePictureBox_Click;
        public EventHandler CallPictureBox_Click;
        public EventHandler ChatBarPictureBox_Click_EventHandler;
        public EventHandler Contact_1_Click;
        public EventHandler Contact_2_Click;
        public EventHandler Contact_3_Click;
        public EventHandler Message_1_Click;
        public EventHandler Message_2_Click;
        public EventHandler Call_1_Click;
        public EventHandler Call_2_Click;
        public EventHandler Call_3_Click;
        public EventHandler Call_4_Click;
        public EventHandler CreateBarBtnClick;
        public EventHandler SearchBarBtnClick;

        public event EventHandler EventHandlerContextMenuItemClk;

        public NewMenuControl(int width)
        {
            InitializeComponent(width);
            freshSizeChanged(width);
            SelectedState = 1;
        }

        private void InitializeComponent(int width)
        {
            string[] names = { "联系人", "最近联系人", "短信", "通话记录", "聊吧" };
            this.tabs = new Label[names.Length];
            this.contactDrop = new Label();
            this.messageDrop = new Label();
            this.contactMenu = new RealComContextMenu();
            this.messageMenu = new RealComContextMenu();
            this.messageMenuSubControl = new MessageMenuSubControl(width);
            ArrayList callImages = new ArrayList();
            ArrayList callTips = new ArrayList();
            string[] callNames = { "all", "received", "called", "unreceived" };
            string[] callTexts = { "全部", "已接", "已拨", "未接" };
            for (int i = 0; i < callNames.Length; i++)
            {
                callImages.Add(PlainIcon("image/menu/call_" + callNames[i] + ".png", callTexts[i]));
                callTips.Add(callTexts[i] + "通话");
            }
            this.callMenuSubControlNew = new MenuSubButtonNew(width, SUB_HEIGHT, callImages, 0, callTips);
            this.chatBarMenuSubControl = new chatBarMenuSubControl(width);
            this.SuspendLayout();
            // 
            // tabs
            // 
            for (int i = 0; i < names.Length; i++)
            {
                Label tab = new Label();
                tab.BackColor = System.Drawing.Color.Transparent;
                tab.Cursor = System.Windows.Forms.Cursors.Hand;
                tab.Name = "tab" + (i + 1);
                tab.Tag = i + 1;
                tab.Text = names[i];
                tab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                tab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tab_MouseClick);
                tab.Paint += new System.Windows.Forms.PaintEventHandler(this.tab_Paint);
                this.tabs[i] = tab;
            }
            // 
            // contactDrop, messageDrop
            // 
            foreach (Label drop in new Label[] { this.contactDrop, this.messageDrop })
            {
                drop.BackColor = System.Drawing.Color.Transparent;
                drop.Cursor = System.Windows.Forms.Cursors.Hand;
                drop.Font = new System.Drawing.Font("宋体", 7F);
                drop.Size = new System.Drawing.Size(12, TAB_HEIGHT);
                drop.Text = "▼";
                drop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                drop.MouseClick += new System.Windows.Forms.MouseEventHandler(this.drop_MouseClick);
            }
            this.contactDrop.Name = "contactDrop";
            this.messageDrop.Name = "messageDrop";
            // 
            // contactMenu
            // 
            string[] contactItems = { "按姓氏排序", "按归属地排序", null, "刷新联系人" };
            for (int i = 0; i < contactItems.Length; i++)
            {
                if (contactItems[i] == null)
                {
                    this.contactMenu.Items.Add(new RealComToolStripSeparator());
                    continue;
                }
                RealComToolStripMenuItem item = new RealComToolStripMenuItem();
                item.Text = contactItems[i];
                item.Tag = i;
                item.Click += new System.EventHandler(this.contactItem_Click);
                this.contactMenu.Items.Add(item);
            }
            // 
            // messageMenu
            // 
            string[] messageItems = { "会话模式", "传统模式" };
            for (int i = 0; i < messageItems.Length; i++)
            {
                RealComToolStripMenuItem item = new RealComToolStripMenuItem();
                item.Text = messageItems[i];
                item.Tag = i + 1;
                item.Click += new System.EventHandler(this.messageItem_Click);
                this.messageMenu.Items.Add(item);
            }
            // 
            // messageMenuSubControl, callMenuSubControlNew, chatBarMenuSubControl
            // 
            this.messageMenuSubControl.E1 = new System.EventHandler((s, e) => Raise(Message_1_Click, s, e));
            this.messageMenuSubControl.E2 = new System.EventHandler((s, e) => Raise(Message_2_Click, s, e));
            this.callMenuSubControlNew.Location = new System.Drawing.Point(0, TAB_HEIGHT);
            this.callMenuSubControlNew.setText("通话记录");
            this.callMenuSubControlNew.EventHandlerBtnClk = new System.EventHandler(this.callBtn_Click);
            this.chatBarMenuSubControl.Location = new System.Drawing.Point(0, TAB_HEIGHT);
            this.chatBarMenuSubControl.CreateChatBarEventHandler = new System.EventHandler((s, e) => Raise(CreateBarBtnClick, s, e));
            this.chatBarMenuSubControl.SearchChatBarEventHandler = new System.EventHandler((s, e) => Raise(SearchBarBtnClick, s, e));
            // 
            // NewMenuControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.contactDrop);
            this.Controls.Add(this.messageDrop);
            this.Controls.AddRange(this.tabs);
            this.Controls.Add(this.callMenuSubControlNew);
            this.Controls.Add(this.chatBarMenuSubControl);
            this.Name = "NewMenuControl";
            this.Size = new System.Drawing.Size(width, TAB_HEIGHT);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The tab shown: 1 contacts, 2 recent contacts, 3 messages, 4 call logs, 5 chat bars.
        /// </summary>
        public int SelectedState
        {
            get { return selectedState; }
            set
            {
                selectedState = value;
                callMenuSubControlNew.Visible = value == 4;
                chatBarMenuSubControl.Visible = value == 5;
                this.Height = value == 4 || value == 5 ? TAB_HEIGHT + SUB_HEIGHT : TAB_HEIGHT;
                foreach (Label tab in tabs)
                {
                    tab.Font = new Font(this.Font, (int)tab.Tag == value ? FontStyle.Bold : FontStyle.Regular);
                    tab.Invalidate();
                }
            }
        }

        /// <summary>
        /// The contact list chosen: 0 by name, 1 by home region, 3 refresh.
        /// </summary>
        public int CurrSelectedContextMenuItemIndex
        {
            get { return currSelectedContextMenuItemIndex; }
            set { currSelectedContextMenuItemIndex = value; }
        }

        /// <summary>
        /// Lays the tabs out evenly across the new width and stretches the second rows to it.
        /// </summary>
        public void freshSizeChanged(int width)
        {
            this.Width = width;
            int tabWidth = width / tabs.Length;
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].Bounds = new Rectangle(i * tabWidth, 0, tabWidth, TAB_HEIGHT);
            }
            contactDrop.Location = new Point(tabs[0].Right - contactDrop.Width, 0);
            messageDrop.Location = new Point(tabs[2].Right - messageDrop.Width, 0);
            messageMenuSubControl.freshSize(width);
            callMenuSubControlNew.freshSize(width);
            chatBarMenuSubControl.freshSize(width);
        }

        private static void Raise(EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// A picture of the skin, or a plain one with the text when the file is missing.
        /// </summary>
        private static Image PlainIcon(string path, string text)
        {
            Image image = CloudRealImage.getImage(path);
            if (image != null)
            {
                return image;
            }
            Bitmap bmp = new Bitmap(30, 18);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font("宋体", 9F))
            {
                g.DrawRectangle(Pens.SteelBlue, 0, 0, bmp.Width - 1, bmp.Height - 1);
                TextRenderer.DrawText(g, text, font, new Rectangle(0, 0, bmp.Width, bmp.Height), Color.SteelBlue, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
            return bmp;
        }

        private void tab_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            switch ((int)((Control)sender).Tag)
            {
                case 1:
                    if (selectedState == 1)
                    {
                        Raise(EventHandlerContextMenuItemClk, sender, e);
                    }
                    else
                    {
                        Raise(ContactPictureBox_Click, sender, e);
                    }
                    break;
                case 2:
                    Raise(RecentlyContactPictureBox_Click, sender, e);
                    break;
                case 3:
                    Raise(MessagePictureBox_Click, sender, e);
                    break;
                case 4:
                    Raise(CallPictureBox_Click, sender, e);
                    break;
                case 5:
                    Raise(ChatBarPictureBox_Click_EventHandler, sender, e);
                    break;
            }
        }

        private void drop_MouseClick(object sender, MouseEventArgs e)
        {
            Control drop = (Control)sender;
            (drop == contactDrop ? contactMenu : messageMenu).Show(drop, new Point(0, drop.Height));
        }

        private void contactItem_Click(object sender, EventArgs e)
        {
            int index = (int)((ToolStripItem)sender).Tag;
            if (currSelectedContextMenuItemIndex != 3)
            {
                prevSelectedIndex = currSelectedContextMenuItemIndex;
            }
            currSelectedContextMenuItemIndex = index;
            if (selectedState != 1)
            {
                Raise(ContactPictureBox_Click, sender, e);
            }
            else
            {
                Raise(index == 0 ? Contact_1_Click : index == 1 ? Contact_2_Click : Contact_3_Click, sender, e);
            }
        }

        private void messageItem_Click(object sender, EventArgs e)
        {
            int subState = (int)((ToolStripItem)sender).Tag;
            messageMenuSubControl.SelectedSubState = subState;
            if (selectedState != 3)
            {
                Raise(MessagePictureBox_Click, sender, e);
            }
            else
            {
                Raise(subState == 1 ? Message_1_Click : Message_2_Click, sender, e);
            }
        }

        private void callBtn_Click(object sender, EventArgs e)
        {
            EventHandler[] handlers = { Call_1_Click, Call_2_Click, Call_3_Click, Call_4_Click };
            int index = callMenuSubControlNew.CurrClkBtnIndex;
            if (index >= 0 && index < handlers.Length)
            {
                Raise(handlers[index], sender, e);
            }
        }

        /// <summary>
        /// Underlines the tab shown.
        /// </summary>
        private void tab_Paint(object sender, PaintEventArgs e)
        {
            Label tab = (Label)sender;
            if ((int)tab.Tag == selectedState)
            {
                e.Graphics.FillRectangle(Brushes.SteelBlue, 4, tab.Height - 3, tab.Width - 8, 3);
            }
        }
    }
}
