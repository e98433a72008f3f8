/*
 * Shows a phone's text messages in four folder trees (inbox, sent, drafts, trash), which take
 * turns filling one host panel as the four radio buttons switch. Each tree is built as date rows,
 * then one row per address, then one row per message. drawDatePanel fills a whole date at once,
 * while threadAddMessage and threadRemoveMessage change single messages and find their tree
 * through the shared _htMsgTreeView table that drawDatePanel fills. Each folder keeps its own Ctrl
 * flag, list of marked message rows and select-guard flag, and the mouse, key and BeforeSelect
 * handlers update these together to give multi-selection. Context menus are rebuilt on every right
 * click and act on the folder that GetCurrFloader reports, either sending requests through the
 * phone link or opening chat, invite and SMS forms.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CRTV;
using CSearchLib;
using PelbeRia;
using MelsaRia.RealComControl.RealComContextMenu;
using RealComVcard;
using MelsaRia.RealComControl;
using System.Collections;
using NetWorkProxy;

namespace PelveRex.userControl
{
    /// <summary>
    /// Folder numbers 1 to 4 mean the inbox, sent, draft and trash trees everywhere, both in
    /// GetCurrFloader and in drawDatePanel's type argument. Most handlers below come in four
    /// near-identical copies, one per folder, so a change made to one usually has to be repeated in
    /// the other three.
    /// </summary>
    public class MessagePanelControl : UserControl
    {
        #region 定义变量
        /// <summary>
        /// InitializeComponent never assigns this, so Dispose normally reaches only base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The four trees are created once with the control and kept for its whole life. Switching
        /// folders only moves them in and out of panel1, so their rows, selection and marks survive
        /// a folder switch.
        /// </summary>
        private CloudRealTreeView resMessageTreeView = new CloudRealTreeView();
        private CloudRealTreeView sendMessageTreeView = new CloudRealTreeView();
        private CloudRealTreeView draftMessageTreeView = new CloudRealTreeView();
        private CloudRealTreeView recMessageTreeView = new CloudRealTreeView();
        private System.Collections.ArrayList alSaveDatePanel = new System.Collections.ArrayList();
        /// <summary>
        /// 当前获取到手机外放处理的编辑电话号码
        /// </summary>
        private string _currGetNum = string.Empty;
        /// <summary>
        /// 电话本号码
        /// </summary>
        private System.Collections.Hashtable _htPhoneNums = null;

        /// <summary>
        /// Exactly one of the four radio buttons is checked after construction, because they share
        /// a container. GetCurrFloader reads them to tell every handler which folder is active.
        /// </summary>
        private RadioButton resMessageRadioButton;
        /// <summary>
        /// 短信发送RadioButton
        /// </summary>
        private RadioButton sendMessageRadioButton;
        private RadioButton draftMessageRadioButton;
        private RadioButton recMessageRadioButton;
        /// <summary>
        /// Holds the message rows under the date or contact row that was last right-clicked. It is
        /// refilled on every such click, and delByGroup_Click reads it and then clears it.
        /// </summary>
        System.Collections.ArrayList groupNodesList = new System.Collections.ArrayList();
        /// <summary>
        /// Per-folder multi-selection state. isCtrlKeyPress_* is set by KeyDown and cleared by
        /// KeyUp or by a click on a date or contact row. checkedNodeList_* holds the marked message
        /// rows. notCancelThisSelectHandlle_* is raised only around code that sets SelectedNode
        /// itself, so BeforeSelect lets that change through while Ctrl is held.
        /// </summary>
        bool isCtrlKeyPress_res = false;
        System.Collections.ArrayList checkedNodeList_res = new System.Collections.ArrayList();
        bool notCancelThisSelectHandlle_res = false;
        bool isCtrlKeyPress_send = false;
        System.Collections.ArrayList checkedNodeList_send = new System.Collections.ArrayList();
        bool notCancelThisSelectHandlle_send = false;
        bool isCtrlKeyPress_draft = false;
        System.Collections.ArrayList checkedNodeList_draft = new System.Collections.ArrayList();
        bool notCancelThisSelectHandlle_draft = false;
        bool isCtrlKeyPress_rec = false;
        System.Collections.ArrayList checkedNodeList_rec = new System.Collections.ArrayList();
        bool notCancelThisSelectHandlle_rec = false;
        private Panel panel1;
        /// <summary>
        /// 发送数据包到手机服务端类
        /// </summary>
        private SendPacketToMobileServer _sendPacketToMobileServer;
        /// <summary>
        /// 发送数据到聊天服务端类
        /// </summary>
        private SendPacketToChatServer _sendPacketToChatServer;
        /// <summary>
        /// Shared with the caller; it maps a message type number to the tree that shows that type.
        /// drawDatePanel adds a tree the first time it draws that type. threadAddMessage,
        /// threadRemoveMessage and removeCheckedMessageItem_Click find their tree only through this
        /// table, so a folder gets no live updates until it has been drawn once.
        /// </summary>
        private System.Collections.Hashtable _htMsgTreeView;
        /// <summary>
        /// Only its size is read, in the constructor, to size this control.
        /// </summary>
        private Panel _listPanel;
        /// <summary>
        /// Passed unchanged to every SendSMSForm opened from this control.
        /// </summary>
        private System.Collections.Hashtable _htvcard;
        /// <summary>
        /// Shared table keyed by message ID as a string. threadRemoveMessage looks a message up
        /// here to learn its date, type and address, and removes the entry once the row is gone.
        /// </summary>
        private System.Collections.Hashtable _htMessages;

        /// <summary>
        /// 主窗口指向
        /// </summary>
        private Form1 _form1;

        //在Designer里面盖住系统默认的EventHanler，用自定义的
        private System.EventHandler _eventHandlerAddCon;

        //右键菜单
        private RealComContextMenu _resFloaderMenu;
        /// <summary>
        /// Menus are rebuilt on every right click. They are kept in these fields only so
        /// ContextMenuHandle can find the current folder's menu and disable items; the res, send,
        /// draft and rec fields belong to folders 1 to 4.
        /// </summary>
        private RealComContextMenu _sendFloaderMenu;
        private RealComContextMenu _draftFloaderMenu;
        private RealComContextMenu _recFloaderMenu;
        private RealComContextMenu _resFloaderMenuOfManyItems;
        private RealComContextMenu _sendFloaderMenuOfManyItems;
        private RealComContextMenu _draftFloaderMenuOfManyItems;
        private RealComContextMenu _recFloaderMenuOfManyItems;
        /// <summary>
        /// The menu shown for a date or contact row; its single item deletes everything in
        /// groupNodesList.
        /// </summary>
        private RealComContextMenu conMenuOfPareNode;

        //文件夹右侧关于短信解释
        private System.Collections.ArrayList _explanList_res = new System.Collections.ArrayList();
        /// <summary>
        /// Indices of the top-level date rows that were expanded when freshExplan last found any
        /// expanded. A later call uses them to expand those rows again.
        /// </summary>
        private System.Collections.ArrayList _explanList_send = new System.Collections.ArrayList();
        private System.Collections.ArrayList _explanList_draft = new System.Collections.ArrayList();
        private System.Collections.ArrayList _explanList_rec = new System.Collections.ArrayList();
        /// <summary>
        /// True until freshExplan has run once for the folder. That first run expands the whole
        /// tree instead of toggling it.
        /// </summary>
        bool _isFirstExplan_res = true;
        bool _isFirstExplan_send = true;
        bool _isFirstExplan_draft = true;
        bool _isFirstExplan_rec = true;

        //鼠标右键点击位置
        private Point _mouseRightButtonClickLoc = new Point(0, 0);
        #endregion

        #region 组件设计器生成的代码
        /// <summary>
        /// Only components is disposed directly, and it is normally null, so in practice only
        /// base.Dispose does any work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the four radio buttons and the white host panel. The constructor
        /// then overrides positions and sizes, so the values set here are only starting points.
        /// Each radio button's CheckedChanged is wired here, which is why checking one in the
        /// constructor already shows a tree.
        /// </summary>
        private void InitializeComponent()
        {
            this.resMessageRadioButton = new System.Windows.Forms.RadioButton();
            this.sendMessageRadioButton = new System.Windows.Forms.RadioButton();
            this.draftMessageRadioButton = new System.Windows.Forms.RadioButton();
            this.recMessageRadioButton = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            this.resMessageRadioButton.AutoSize = true;
            this.resMessageRadioButton.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.resMessageRadioButton.Location = new System.Drawing.Point(4, 4);
            this.resMessageRadioButton.Name = "resMessageRadioButton";
            this.resMessageRadioButton.Size = new System.Drawing.Size(62, 21);
            this.resMessageRadioButton.TabIndex = 0;
            this.resMessageRadioButton.Text = "收件箱";
            this.resMessageRadioButton.UseVisualStyleBackColor = true;
            this.resMessageRadioButton.CheckedChanged += new System.EventHandler(this.resMessageRadioButton_CheckedChanged);

            this.sendMessageRadioButton.AutoSize = true;
            this.sendMessageRadioButton.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sendMessageRadioButton.Location = new System.Drawing.Point(83, 4);
            this.sendMessageRadioButton.Name = "sendMessageRadioButton";
            this.sendMessageRadioButton.Size = new System.Drawing.Size(62, 21);
            this.sendMessageRadioButton.TabIndex = 1;
            this.sendMessageRadioButton.Text = "发件箱";
            this.sendMessageRadioButton.UseVisualStyleBackColor = true;
            this.sendMessageRadioButton.CheckedChanged += new System.EventHandler(this.sendMessageRadioButton_CheckedChanged);

            this.draftMessageRadioButton.AutoSize = true;
            this.draftMessageRadioButton.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.draftMessageRadioButton.Location = new System.Drawing.Point(167, 4);
            this.draftMessageRadioButton.Name = "draftMessageRadioButton";
            this.draftMessageRadioButton.Size = new System.Drawing.Size(62, 21);
            this.draftMessageRadioButton.TabIndex = 2;
            this.draftMessageRadioButton.Text = "草稿箱";
            this.draftMessageRadioButton.UseVisualStyleBackColor = true;
            this.draftMessageRadioButton.CheckedChanged += new System.EventHandler(this.draftMessageRadioButton_CheckedChanged);

            this.recMessageRadioButton.AutoSize = true;
            this.recMessageRadioButton.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.recMessageRadioButton.Location = new System.Drawing.Point(250, 4);
            this.recMessageRadioButton.Name = "recMessageRadioButton";
            this.recMessageRadioButton.Size = new System.Drawing.Size(62, 21);
            this.recMessageRadioButton.TabIndex = 3;
            this.recMessageRadioButton.Text = "废件箱";
            this.recMessageRadioButton.UseVisualStyleBackColor = true;
            this.recMessageRadioButton.CheckedChanged += new System.EventHandler(this.recMessageRadioButton_CheckedChanged);

            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(0, 21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(389, 377);
            this.panel1.TabIndex = 4;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.recMessageRadioButton);
            this.Controls.Add(this.draftMessageRadioButton);
            this.Controls.Add(this.sendMessageRadioButton);
            this.Controls.Add(this.resMessageRadioButton);
            this.Name = "MessagePanelControl";
            this.Size = new System.Drawing.Size(392, 412);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region 属性
        /// <summary>
        /// The phone-link object through which every delete, read-mark, call and send request in
        /// this control goes. Replacing it redirects later requests, but forms already opened keep
        /// the object they were given.
        /// </summary>
        public SendPacketToMobileServer SendPacketToMobileServer
        {
            get { return _sendPacketToMobileServer; }
            set { _sendPacketToMobileServer = value; }
        }

        /// <summary>
        /// Phone-book numbers used as keys. IsExistInContactBook tests a number against them; while
        /// this is null every number counts as absent and the save-as-contact item stays enabled.
        /// </summary>
        public System.Collections.Hashtable HtPhoneNums
        {
            get { return _htPhoneNums; }
            set { _htPhoneNums = value; }
        }

        /// <summary>
        /// The handler run when the save-as-contact item of an extracted number is clicked, after
        /// Common_s.CurrConCard has been loaded with that number. It has to be set before that item
        /// is used.
        /// </summary>
        public System.EventHandler EventHandlerAddCon
        {
            get { return _eventHandlerAddCon; }
            set { _eventHandlerAddCon = value; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// MessagePanelControl构造函数
        /// </summary>
        /// <param name="sendPacketToMobileServer">发送消息到手机端</param>
        /// <param name="sendPacketToChatServer">发送包到聊天服务端</param>
        /// <param name="listPanel">联系人列表主Panel</param>
        /// <param name="htMsgTreeView">树型菜单</param>
        /// <param name="htvcard">名片Hash</param>
        /// <param name="htMessages">消息Hash</param>
        /// <param name="form1">主窗口指向</param>
        public MessagePanelControl(ref SendPacketToMobileServer sendPacketToMobileServer, SendPacketToChatServer sendPacketToChatServer, Panel listPanel, Hashtable htMsgTreeView, Hashtable htvcard, Hashtable htMessages, Form1 form1)
        {
            // Collaborators are stored before InitializeComponent and before checking the inbox
            // button, because that check runs CheckedChanged at once.
            _form1 = form1;
            _htMessages = htMessages;
            _sendPacketToChatServer = sendPacketToChatServer;
            _htvcard = htvcard;
            _sendPacketToMobileServer = sendPacketToMobileServer;
            _listPanel = listPanel;
            _htMsgTreeView = htMsgTreeView;

            InitializeComponent();

            // Checking the inbox button runs resMessageRadioButton_CheckedChanged immediately, so
            // resMessageTreeView is already in panel1 before its size and handlers are set below.
            // Those later settings still apply because it is the same object.
            this.resMessageRadioButton.Checked = true;

            this.resMessageRadioButton.AutoSize = true;
            this.resMessageRadioButton.Location = new Point(2, 0);
            this.resMessageRadioButton.Size = new Size(95, 20);
            this.resMessageRadioButton.TabStop = false;
            this.resMessageRadioButton.UseVisualStyleBackColor = true;

            this.sendMessageRadioButton.AutoSize = true;
            // Each button starts a quarter of the usable width further right, and the division
            // happens before the multiplication. With the designer width of 392, (392 - 5) / 4 is
            // 96 in integer division, so the buttons land at x = 2, 98, 194 and 290.
            this.sendMessageRadioButton.Location = new Point(2 + (this.ClientSize.Width - 5) / 4, 0);
            this.sendMessageRadioButton.Size = new Size(95, 20);
            this.sendMessageRadioButton.TabStop = false;
            this.sendMessageRadioButton.UseVisualStyleBackColor = true;

            this.draftMessageRadioButton.AutoSize = true;
            this.draftMessageRadioButton.Location = new Point(2 + (this.ClientSize.Width - 5) / 4 * 2, 0);
            this.draftMessageRadioButton.Size = new Size(95, 20);
            this.draftMessageRadioButton.TabStop = false;
            this.draftMessageRadioButton.UseVisualStyleBackColor = true;

            this.recMessageRadioButton.AutoSize = true;
            this.recMessageRadioButton.Location = new Point(2 + (this.ClientSize.Width - 5) / 4 * 3, 0);
            this.recMessageRadioButton.Size = new Size(95, 20);
            this.recMessageRadioButton.TabStop = false;
            this.recMessageRadioButton.UseVisualStyleBackColor = true;

            // The control takes the size of the contact list panel, and panel1 fills it less 7
            // pixels of height. freshSize later takes 21 pixels off instead.
            this.Size = _listPanel.Size;
            panel1.Size = new Size(this.Size.Width, this.Size.Height - 7);

            resMessageTreeView.Location = new Point(0, 0);
            // Rows are 30 pixels high. getCheckBoxP's vertical offset of 8 centres its 14-pixel
            // box in such a row, since (30 - 14) / 2 is 8; changing ItemHeight moves the clickable
            // box off the drawn one.
            resMessageTreeView.ItemHeight = 30;
            resMessageTreeView.Size = panel1.Size;
            // Each tree gets the same five handlers in its own folder's version. BeforeSelect is
            // the handler that turns a Ctrl-held click into marking instead of moving the
            // selection.
            this.resMessageTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.resMessageTreeView_MouseClick);
            this.resMessageTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.resMessageTreeView_MouseDoubleClick);
            this.resMessageTreeView.KeyDown += new KeyEventHandler(this.resMessageTreeView_KeyDown);
            this.resMessageTreeView.KeyUp += new KeyEventHandler(this.resMessageTreeView_KeyUp);
            this.resMessageTreeView.BeforeSelect += new TreeViewCancelEventHandler(this.resMessageTreeView_BeforeSelect);

            sendMessageTreeView.Location = new Point(0, 0);
            sendMessageTreeView.ItemHeight = 30;
            sendMessageTreeView.Size = panel1.Size;
            this.sendMessageTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.sendMessageTreeView_MouseClick);
            this.sendMessageTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.sendMessageTreeView_MouseDoubleClick);
            this.sendMessageTreeView.KeyDown += new KeyEventHandler(this.sendMessageTreeView_KeyDown);
            this.sendMessageTreeView.KeyUp += new KeyEventHandler(this.sendMessageTreeView_KeyUp);
            this.sendMessageTreeView.BeforeSelect += new TreeViewCancelEventHandler(this.sendMessageTreeView_BeforeSelect);

            draftMessageTreeView.Location = new Point(0, 0);
            draftMessageTreeView.ItemHeight = 30;
            draftMessageTreeView.Size = panel1.Size;
            this.draftMessageTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.draftMessageTreeView_MouseClick);
            this.draftMessageTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.draftMessageTreeView_MouseDoubleClick);
            this.draftMessageTreeView.KeyDown += new KeyEventHandler(this.draftMessageTreeView_KeyDown);
            this.draftMessageTreeView.KeyUp += new KeyEventHandler(this.draftMessageTreeView_KeyUp);
            this.draftMessageTreeView.BeforeSelect += new TreeViewCancelEventHandler(this.draftMessageTreeView_BeforeSelect);

            recMessageTreeView.Location = new Point(0, 0);
            recMessageTreeView.ItemHeight = 30;
            recMessageTreeView.Size = panel1.Size;
            this.recMessageTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.recMessageTreeView_MouseClick);
            this.recMessageTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.recMessageTreeView_MouseDoubleClick);
            this.recMessageTreeView.KeyDown += new KeyEventHandler(this.recMessageTreeView_KeyDown);
            this.recMessageTreeView.KeyUp += new KeyEventHandler(this.recMessageTreeView_KeyUp);
            this.recMessageTreeView.BeforeSelect += new TreeViewCancelEventHandler(this.recMessageTreeView_BeforeSelect);
        }

        #region BeforeSelectHandle
        /// <summary>
        /// While Ctrl is held, every selection change is cancelled, so a Ctrl-click only marks
        /// rows. The notCancel flag is tested second so that it overrides the cancel for the
        /// selections the click handler sets on purpose.
        /// </summary>
        void recMessageTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (isCtrlKeyPress_rec)
            {
                e.Cancel = true;
            }
            if (notCancelThisSelectHandlle_rec)
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// The same two-step rule as the trash version, applied to the draft folder's own flags.
        /// </summary>
        void draftMessageTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (isCtrlKeyPress_draft)
            {
                e.Cancel = true;
            }
            if (notCancelThisSelectHandlle_draft)
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// The same rule for the sent folder: Ctrl cancels, and the guard flag set by
        /// sendMessageTreeView_MouseClick lets its own selection through.
        /// </summary>
        void sendMessageTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (isCtrlKeyPress_send)
            {
                e.Cancel = true;
            }
            if (notCancelThisSelectHandlle_send)
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// The same rule for the inbox. Because the cancel also hits the right-click selection in
        /// resMessageTreeView_MouseClick, a right click made while Ctrl is held leaves the earlier
        /// selection in place for the menu handlers.
        /// </summary>
        void resMessageTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (isCtrlKeyPress_res)
            {
                e.Cancel = true;
            }
            if (notCancelThisSelectHandlle_res)
            {
                e.Cancel = false;
            }
        }
        #endregion

        /// <summary>
        /// Releasing Ctrl ends marking mode for this folder. KeyUp arrives only while the tree has
        /// focus, so if Ctrl is released elsewhere the flag stays set until the next click on a
        /// date or contact row clears it.
        /// </summary>
        private void recMessageTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress_rec = false;
            }
        }

        /// <summary>
        /// Draft version of the Ctrl release; it only clears the draft flag.
        /// </summary>
        private void draftMessageTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress_draft = false;
            }
        }

        /// <summary>
        /// Sent version of the Ctrl release; it only clears the sent flag.
        /// </summary>
        private void sendMessageTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress_send = false;
            }
        }

        /// <summary>
        /// Inbox version of the Ctrl release; it only clears the inbox flag.
        /// </summary>
        private void resMessageTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress_res = false;
            }
        }

        /// <summary>
        /// 收件按钮选中状态改变处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void resMessageRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button being checked and for the one being
            // unchecked. The Checked test makes sure only the newly chosen folder's tree is
            // swapped in.
            if ((sender as RadioButton).Checked)
            {
                showResMessageTreeView();
            }
        }

        /// <summary>
        /// 发件按钮选中状态改变处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sendMessageRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Runs only for the newly checked state, like the inbox handler.
            if ((sender as RadioButton).Checked)
            {
                showSendMessageTreeView();
            }
        }

        /// <summary>
        /// 草稿按钮选中状态改变处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void draftMessageRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Runs only for the newly checked state, like the inbox handler.
            if ((sender as RadioButton).Checked)
            {
                showDraftMessageTreeView();
            }
        }

        /// <summary>
        /// 废件按钮选中状态改变处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void recMessageRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Runs only for the newly checked state, like the inbox handler.
            if ((sender as RadioButton).Checked)
            {
                showRecMessageTreeView();
            }
        }
        #endregion
        #region 添加界面元素

        /// <summary>
        /// Delegate shape used to re-enter threadDrawDatePanel on the UI thread.
        /// </summary>
        delegate void callDrawDatePanel(int type, long date, int width, ArrayList msgList);
        /// <summary>
        /// Can be called from a worker thread. Invoke blocks the caller until drawDatePanel has
        /// finished on the UI thread, so the caller sees the date row already added when this
        /// returns.
        /// </summary>
        public void threadDrawDatePanel(int type, long date, int width, ArrayList msgList)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callDrawDatePanel(threadDrawDatePanel), new object[] { type, date, width, msgList });
            }
            else
            {
                drawDatePanel(type, date, width, msgList);
            }
        }

        /// <summary>
        /// Appends one whole date group to the tree of folder type. msgList is a list of
        /// ArrayLists, one per address, each holding that address's SMSMessage objects. Groups go
        /// to the end of the tree, so callers feed dates in display order, newest first, to match
        /// the ordering that threadAddMessage keeps.
        /// </summary>
        public void drawDatePanel(int type, long date, int width, ArrayList msgList)
        {
            CloudRealTreeView cloudRealTreeView = null;
            // messageType follows type for 1 to 4 and is the key under which the tree is
            // registered in _htMsgTreeView. Callers pass type 1 to 4.
            int messageType = 1;

            if (type == 1)
            {
                cloudRealTreeView = resMessageTreeView;
                messageType = 1;
            }

            if (type == 2)
            {
                cloudRealTreeView = sendMessageTreeView;
                messageType = 2;
            }

            if (type == 3)
            {
                cloudRealTreeView = draftMessageTreeView;
                messageType = 3;
            }

            if (type == 4)
            {
                cloudRealTreeView = recMessageTreeView;
                messageType = 4;
            }

            // date counts whole days since 1970-01-01, so date 31 gives 1 February and strDate
            // becomes 2月1日.
            string strDate = GetDate(GetDateLong(date));

            // The date row shows the total across all addresses: inner lists of 3 and 2 messages
            // give a count of 5.
            int count = 0;
            //计算日期标题下的短信总数
            for (int i = 0; i < msgList.Count; i++)
            {
                ArrayList al = msgList[i] as ArrayList;
                count += al.Count;
            }

            //添加日期标题
            DateMessageTreeNode dateMessageTreeNode = new DateMessageTreeNode(date, count);
            for (int i = 0; i < msgList.Count; i++)
            {
                ArrayList msgLists = msgList[i] as ArrayList;
                // Only the first message of each inner list is read for the address, so every
                // message in that list is expected to share it.
                SMSMessage msgs = msgLists[0] as SMSMessage;

                // The phone can report the literal string "null" or a blank address; either one
                // shows the anonymous label. A matching phone-book card then replaces whatever was
                // chosen with the contact's formatted name.
                string strMsgName = msgs.ADR;
                    if (msgs.ADR.Equals("null") || string.IsNullOrWhiteSpace(msgs.ADR))
                    {
                        strMsgName = "匿名";
                    }

                if (_form1.HtPhoneNumVcards[msgs.ADR] != null)
                    strMsgName = ((vCard)_form1.HtPhoneNumVcards[msgs.ADR]).FormattedName;

                //添加对方的联系人的控制Node
                MessageControlTreeNode messageControlTreeNode = new MessageControlTreeNode(strMsgName, msgs.ADR, msgLists.Count);

                // Messages are added in list order, so the inner list's order is the order shown
                // under the contact.
                for (int j = 0; j < msgLists.Count; j++)
                {
                    SMSMessage msg = msgLists[j] as SMSMessage;
                    //添加对方的联系人消息
                    MessageBodyTreeNode messageBodyTreeNode = new MessageBodyTreeNode(msg);
                    messageControlTreeNode.Nodes.Add(messageBodyTreeNode);
                }

                dateMessageTreeNode.Nodes.Add(messageControlTreeNode);
            }

            // With ShowPlusMinus off, rows open and close only through the click handlers' Toggle
            // and the checkbox logic.
            cloudRealTreeView.Nodes.Add(dateMessageTreeNode);
            dateMessageTreeNode.Checked = false;
            cloudRealTreeView.ShowPlusMinus = false;

            // Only the first tree drawn for a type is registered, and each type always maps to the
            // same tree object, so later calls find it already present.
            if (_htMsgTreeView[messageType] == null)
                _htMsgTreeView.Add(messageType, cloudRealTreeView);
        }

        /// <summary>
        /// 时间戳转为C#格式时间
        /// </summary>
        /// <param name="timeStamp">Unix时间戳格式</param>
        /// <returns>C#格式时间</returns>
        public static DateTime GetDateTimeILong(long timeStamp)
        {
            // Converts Unix seconds: 86400 gives 1970-01-02 00:00. The result carries no time-zone
            // kind, so the value reads as UTC wall-clock time.
            return DateTime.Parse("1970-01-01 00:00:00").AddSeconds(timeStamp);
        }

        delegate void callThreadListPanel(Panel listPanel, Control value);
        /// <summary>
        /// Adds value to listPanel on the UI thread and focuses it, so the shown tree receives
        /// Enter, Delete and Ctrl straight away.
        /// </summary>
        public void addThreadMessagePanel(Panel listPanel, Control value)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callThreadListPanel(addThreadMessagePanel), new object[] { listPanel, value });
            }
            else
            {
                listPanel.Controls.Add(value);
                value.Focus();
            }
        }
        delegate void callThreadRemove(Panel listPanel, Control value);
        /// <summary>
        /// UI-thread removal counterpart of addThreadMessagePanel.
        /// </summary>
        public void ThreadRemoveControl(Panel listPanel, Control value)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callThreadRemove(ThreadRemoveControl), new object[] { listPanel, value });
            }
            else
            {
                listPanel.Controls.Remove(value);
            }
        }

        #endregion
        #region 切换界面显示
        /// <summary>
        /// 显示收件树形菜单
        /// </summary>
        public void showResMessageTreeView()
        {
            // Clearing panel1 detaches whichever tree was shown without disposing it, so switching
            // back shows that tree unchanged.
            panel1.Controls.Clear();
            addThreadMessagePanel(panel1, resMessageTreeView);
        }

        /// <summary>
        /// 显示发件树形菜单
        /// </summary>
        public void showSendMessageTreeView()
        {
            // Same swap as showResMessageTreeView, for the sent tree.
            panel1.Controls.Clear();
            addThreadMessagePanel(panel1, sendMessageTreeView);
        }

        /// <summary>
        /// 显示草稿树形菜单
        /// </summary>
        public void showDraftMessageTreeView()
        {
            // Same swap, for the draft tree.
            panel1.Controls.Clear();
            addThreadMessagePanel(panel1, draftMessageTreeView);
        }

        /// <summary>
        /// 显示废件树形菜单
        /// </summary>
        public void showRecMessageTreeView()
        {
            // Same swap, for the trash tree.
            panel1.Controls.Clear();
            addThreadMessagePanel(panel1, recMessageTreeView);
        }
        #endregion
        /// <summary>
        /// //调整控件大小
        /// </summary>
        /// <param name="size"></param>
        public void freshSize(Size size)
        {
            //按钮位置设置
            resMessageRadioButton.Location = new Point(2, 0);
            // Buttons step by a quarter of the new width; for width 400 they sit at x = 2, 102,
            // 202 and 302. Unlike the constructor, no 5 pixels are taken off first.
            sendMessageRadioButton.Location = new Point(2 + size.Width / 4, 0);
            draftMessageRadioButton.Location = new Point(2 + (size.Width / 4) * 2, 0);
            recMessageRadioButton.Location = new Point(2 + (size.Width / 4) * 3, 0);

            //列表的大小设置
            this.Size = new Size(size.Width, size.Height);
            // The host panel and all four trees, shown or not, take the new size less 21 pixels of
            // height, so a hidden tree already fits when its folder is chosen.
            panel1.Size = new Size(size.Width, size.Height - 21);
            resMessageTreeView.Size = panel1.Size;
            draftMessageTreeView.Size = panel1.Size;
            sendMessageTreeView.Size = panel1.Size;
            recMessageTreeView.Size = panel1.Size;
        }
        #region 函数串

        /// <summary>
        /// Reads timeStamp as whole days since 1970-01-01, unlike GetDateTimeILong, which reads
        /// seconds. 0 gives 1 January 1970 and 365 gives 1 January 1971.
        /// </summary>
        public static DateTime GetDateLong(long timeStamp)
        {
            return DateTime.Parse("1970-01-01 00:00:00").AddDays(timeStamp);
        }

        /// <summary>
        /// Formats month and day with no padding and no year; 3 March becomes 3月3日, so the same day
        /// in different years gives the same text.
        /// </summary>
        public static string GetDate(DateTime dt)
        {
            int month = dt.Month;
            int day = dt.Day;
            return month + "月" + day + "日";
        }
        #endregion

        #region 右键菜单处理
        /// <summary>
        /// Enter opens a chat for the selected message and marks it read. Delete asks for
        /// confirmation and then requests removal of the selected message from the phone. Ctrl
        /// starts marking mode. Of the four trees, only the inbox handles Delete.
        /// </summary>
        private void resMessageTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)      //打开聊天窗口
            {
                if (resMessageTreeView.SelectedNode != null)
                {
                    if (resMessageTreeView.SelectedNode is MessageBodyTreeNode)
                    {
                        MessageBodyTreeNode mp = resMessageTreeView.SelectedNode as MessageBodyTreeNode;
                        openChatFormAction(mp, true);
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete)      //删除短信
            {
                RealComConfirmForm delForm = new RealComConfirmForm("确定删除短信?");
                delForm.ShowDialog();
                if (delForm.isSelectedOK)
                {
                    // GetCurrClickedNode reads the folder of the checked radio button, which is
                    // the inbox while this tree is shown. Only a request is sent here; no row is
                    // removed.
                    MessageBodyTreeNode body = GetCurrClickedNode();
                    if (body != null)
                        _sendPacketToMobileServer.sendRemoveMsgPacket(body.Msg.ID);
                }
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress_res = true;
            }
        }

        /// <summary>
        /// Same as the inbox handler, without the Delete key.
        /// </summary>
        private void sendMessageTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)      //打开聊天窗口
            {
                if (sendMessageTreeView.SelectedNode != null)
                {
                    if (sendMessageTreeView.SelectedNode is MessageBodyTreeNode)
                    {
                        MessageBodyTreeNode mp = sendMessageTreeView.SelectedNode as MessageBodyTreeNode;
                        openChatFormAction(mp, true);
                    }
                }
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress_send = true;
            }
        }
        /// <summary>
        /// Enter on a draft uses the shorter addChatform overload, so no contact photo is looked up
        /// and an unread message is not marked read.
        /// </summary>
        private void draftMessageTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)      //打开聊天窗口
            {
                if (draftMessageTreeView.SelectedNode != null)
                {
                    if (draftMessageTreeView.SelectedNode is MessageBodyTreeNode)
                    {
                        MessageBodyTreeNode mp = draftMessageTreeView.SelectedNode as MessageBodyTreeNode;
                        ContactChatObj contactChatObj = new ContactChatObj();
                        // An address with no chat state falls back to a fresh ContactChatObj, so
                        // userID is that type's default.
                        if (_form1.HtPhoneChatStateR[mp.Msg.ADR] != null)
                        {
                            contactChatObj = _form1.HtPhoneChatStateR[mp.Msg.ADR] as ContactChatObj;
                        }
                        string strName = mp.Msg.ADR;
                        if (_form1.HtPhoneNumVcards[mp.Msg.ADR] != null)
                        {
                            strName = ((vCard)_form1.HtPhoneNumVcards[mp.Msg.ADR]).FormattedName;
                        }

                        _form1.addChatform(contactChatObj.userID, strName, mp.Msg.ADR, mp.Msg, true);
                    }
                }
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress_draft = true;
            }
        }
        /// <summary>
        /// Trash version of Enter: same short overload as drafts, so no photo lookup and no read
        /// marking.
        /// </summary>
        private void recMessageTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)      //打开聊天窗口
            {
                if (recMessageTreeView.SelectedNode != null)
                {
                    if (recMessageTreeView.SelectedNode is MessageBodyTreeNode)
                    {
                        MessageBodyTreeNode mp = recMessageTreeView.SelectedNode as MessageBodyTreeNode;
                        ContactChatObj contactChatObj = new ContactChatObj();
                        if (_form1.HtPhoneChatStateR[mp.Msg.ADR] != null)
                        {
                            contactChatObj = _form1.HtPhoneChatStateR[mp.Msg.ADR] as ContactChatObj;
                        }
                        string strName = mp.Msg.ADR;
                        if (_form1.HtPhoneNumVcards[mp.Msg.ADR] != null)
                        {
                            strName = ((vCard)_form1.HtPhoneNumVcards[mp.Msg.ADR]).FormattedName;
                        }

                        _form1.addChatform(contactChatObj.userID, strName, mp.Msg.ADR, mp.Msg, true);
                    }
                }
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                isCtrlKeyPress_rec = true;
            }
        }



        /// <summary>
        /// 打开聊天窗体处理函数
        /// </summary>
        /// <param name="body"></param>
        private void openChatFormAction(MessageBodyTreeNode body, bool isTakingThisMessage)
        {
            // Builds what the chat form needs from the message address: the chat state from
            // HtPhoneChatStateR (a fresh ContactChatObj if the address is unknown), and a display
            // name and photo from the matching phone-book card. If the card gives no photo, one is
            // looked up by phone number.
            ContactChatObj contactChatObj = new ContactChatObj();
            if (_form1.HtPhoneChatStateR[body.Msg.ADR] != null)
            {
                contactChatObj = _form1.HtPhoneChatStateR[body.Msg.ADR] as ContactChatObj;
            }
            string strName = body.Msg.ADR;
            Image image = null;
            if (_form1.HtPhoneNumVcards[body.Msg.ADR] != null)
            {
                strName = ((vCard)_form1.HtPhoneNumVcards[body.Msg.ADR]).FormattedName;
                string userID = ((vCard)_form1.HtPhoneNumVcards[body.Msg.ADR]).UniqueId;
                image = _form1.getImageByUniqueID(userID);
            }

            //如果图片为空,则重新添加
            if (image == null)
            {
                image = _form1.getImageByPhoneNumber(body.Msg.ADR);
            }

            // Opening an unread message (TYPE 12) marks it read in four places at once: on the
            // phone through sendSetMessageType, in the row's drawn state, in the message object,
            // and in the chat-mode control. Leaving any of them out would make those views
            // disagree.
            if (body.Msg.TYPE == 12)    //未读短信
            {
                _sendPacketToMobileServer.sendSetMessageType(body.Msg.ID.ToString());
                body.resetMsgState(11);
                body.Msg.TYPE = 11;
                _form1.messageChatModeControl.setMessageRead(body.Msg.ID);
            }

            // Enter and double-click pass true, so the chat opens holding this message. The menu
            // chat items pass false, which opens the conversation without one.
            if (isTakingThisMessage)
            {
                _form1.addChatform(contactChatObj.userID, strName, body.Msg.ADR, body.Msg, image, true, false, 0);
            }
            else
            {
                _form1.addChatform(contactChatObj.userID, strName, body.Msg.ADR, null, image, true, false, 0);
            }
        }

        /// <summary>
        /// Double-clicking a message row opens its chat. Date and contact rows are skipped because
        /// MouseClick already toggles them.
        /// </summary>
        private void resMessageTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            TreeNode node = resMessageTreeView.GetNodeAt(p);
            if (node != null)
            {
                if (node is MessageBodyTreeNode)
                {
                    MessageBodyTreeNode mp = node as MessageBodyTreeNode;
                    openChatFormAction(mp, true);
                }
            }
        }

        /// <summary>
        /// Same as the inbox double-click, including the read marking done in openChatFormAction.
        /// </summary>
        private void sendMessageTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            TreeNode node = sendMessageTreeView.GetNodeAt(p);
            if (node != null)
            {
                if (node is MessageBodyTreeNode)
                {
                    MessageBodyTreeNode mp = node as MessageBodyTreeNode;
                    openChatFormAction(mp, true);
                }
            }
        }

        private void draftMessageTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Trash messages open a chat without a photo lookup and without being marked read.
        /// </summary>
        private void recMessageTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            TreeNode node = recMessageTreeView.GetNodeAt(p);
            if (node != null)
            {
                if (node is MessageBodyTreeNode)
                {
                    MessageBodyTreeNode mp = node as MessageBodyTreeNode;
                    ContactChatObj contactChatObj = new ContactChatObj();
                    if (_form1.HtPhoneChatStateR[mp.Msg.ADR] != null)
                    {
                        contactChatObj = _form1.HtPhoneChatStateR[mp.Msg.ADR] as ContactChatObj;
                    }
                    string strName = mp.Msg.ADR;
                    if (_form1.HtPhoneNumVcards[mp.Msg.ADR] != null)
                    {
                        strName = ((vCard)_form1.HtPhoneNumVcards[mp.Msg.ADR]).FormattedName;
                    }

                    _form1.addChatform(contactChatObj.userID, strName, mp.Msg.ADR, mp.Msg, true);
                }
            }
        }


        /// <summary>
        /// Right click on a date row (level 0) or contact row (level 1) shows the group-delete menu
        /// and collects every message below it into groupNodesList. Right click on a message
        /// selects it. If that message is one of two or more marked messages, the many-items menu
        /// opens; otherwise all marks are dropped and the single-message menu opens. Left click
        /// toggles a row's checkbox or expansion, or updates the marked set for a message.
        /// </summary>
        private void resMessageTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                var pt = new Point(e.X, e.Y);
                var node = resMessageTreeView.GetNodeAt(pt);
                if (node != null)
                {
                    if (node.Level == 0 || node.Level == 1)
                    {
                        if (node.Level == 0 && node is DateMessageTreeNode)
                        {
                            conMenuOfPareNode = CreateRightBtnMenu_ParentNode();
                            conMenuOfPareNode.Show(sender as Control, e.Location);

                            // Level 0 collects messages two levels down, through every contact row
                            // of the date.
                            groupNodesList.Clear();
                            for (int i = 0; i < node.Nodes.Count; i++)
                            {
                                CloudRealTreeNode ctreenode = (CloudRealTreeNode)node.Nodes[i];
                                for (int j = 0; j < ctreenode.Nodes.Count; j++)
                                {
                                    CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)ctreenode.Nodes[j];
                                    groupNodesList.Add(cloudRealTreeNode);
                                }
                            }
                        }
                        else if (node.Level == 1)
                        {
                            conMenuOfPareNode = CreateRightBtnMenu_ParentNode();
                            conMenuOfPareNode.Show(sender as Control, e.Location);

                            // Level 1 collects only this contact's messages.
                            groupNodesList.Clear();
                            for (int j = 0; j < node.Nodes.Count; j++)
                            {
                                CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)node.Nodes[j];
                                groupNodesList.Add(cloudRealTreeNode);
                            }
                        }
                    }
                    else if (node is CloudRealTreeNode)
                    {
                        // Selecting first means GetCurrClickedNode, which every menu handler uses,
                        // returns this message. While Ctrl is held BeforeSelect cancels this, and
                        // the handlers see the earlier selection.
                        resMessageTreeView.SelectedNode = node;
                        CloudRealTreeNode cloudRealTreeNode = resMessageTreeView.SelectedNode as CloudRealTreeNode;
                        MessageBodyTreeNode currClickedNode = resMessageTreeView.SelectedNode as MessageBodyTreeNode;
                        // For example, with A and B marked, right-clicking A opens the many-items
                        // menu; right-clicking an unmarked C drops both marks and opens C's own
                        // menu.
                        if (checkedNodeList_res.Contains(cloudRealTreeNode) && checkedNodeList_res.Count > 1)//如果名片节点在taggedNodesList中则调用多条目菜单
                        {
                            _resFloaderMenuOfManyItems = CreateRightBtnMenu_ManyItems();
                            ContextMenuHandle();
                            _resFloaderMenuOfManyItems.Show(sender as Control, e.Location);
                        }
                        else//如果名片节点不在taggedNodesList中则调用单条目菜单
                        {
                            if (cloudRealTreeNode != null)
                            {
                                //单节点选择前先取消其他名片夹里的节点CTRLCHECK
                                for (int i = 0; i < checkedNodeList_res.Count; i++)
                                {
                                    (checkedNodeList_res[i] as CloudRealTreeNode).IsCTRLChrcked = false;
                                    ((checkedNodeList_res[i] as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked = false;
                                    (((checkedNodeList_res[i] as CloudRealTreeNode).Parent as CloudRealTreeNode).Parent as DateMessageTreeNode).IsChecked = false;
                                }
                                checkedNodeList_res.Clear();
                                this.resMessageTreeView.Invalidate();

                                // The new menu is stored before ContextMenuHandle runs, because
                                // that method finds the menu only through this field.
                                _resFloaderMenu = creatResContextMenu();
                                RealComToolStripMenuItem extractNumItem = Common_s.GetCorrespondingMenuItem(_resFloaderMenu, "extractNum");
                                // Fills the extract-number submenu from this message's body and
                                // address.
                                addExtractNumItemSubMenu(extractNumItem, currClickedNode.Msg);

                                ContextMenuHandle();
                                RealComToolStripMenuItem inviteItem = Common_s.GetCorrespondingMenuItem(_resFloaderMenu, "inviteItem");
                                // ContextMenuHandle has already run, so this can only disable the
                                // invite item further. An address with a chat state other than
                                // unRegist loses the item; addresses missing from
                                // HtPhoneChatStateR keep it.
                                if (inviteItem != null)
                                {
                                    string phoneNum = currClickedNode.Msg.ADR;
                                    if (_form1.HtPhoneChatStateR.Contains(phoneNum))//如果是群组换人聊天
                                    {
                                        var ccObj = (ContactChatObj) _form1.HtPhoneChatStateR[phoneNum];
                                        if (!ccObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                        {
                                            inviteItem.Enabled = false;
                                        }
                                    }
                                }
                                _resFloaderMenu.Show(sender as Control, e.Location);
                            }
                        }
                    }
                }
            }
            else //左键单击
            {
                // Left click.
                var pt = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = pt;
                var node = resMessageTreeView.GetNodeAt(pt);
                if (node == null) return;
                if (node.Level == 0 || node.Level == 1)
                {
                    // Any click on a date or contact row ends Ctrl marking mode.
                    isCtrlKeyPress_res = false;
                    // A click inside the 14-pixel box from getCheckBoxP toggles the check;
                    // anywhere else on the row opens or closes it.
                    if (getCheckBoxP(node.Bounds, node.Level).Contains(e.X, e.Y))
                    {
                        // Checking a date row checks every contact row under it, marks every
                        // message and adds each one to the marked list. Unchecking reverses this.
                        // Checking also expands the group so the marks can be seen.
                        if (node is DateMessageTreeNode)
                        {
                            (node as DateMessageTreeNode).IsChecked = !(node as DateMessageTreeNode).IsChecked;
                            for (int i = 0; i < node.Nodes.Count; i++)
                            {
                                CloudRealTreeNode ctreenode = (CloudRealTreeNode)node.Nodes[i];
                                ctreenode.IsChecked = (node as DateMessageTreeNode).IsChecked;
                                for (int j = 0; j < ctreenode.Nodes.Count; j++)
                                {
                                    CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)ctreenode.Nodes[j];
                                    cloudRealTreeNode.IsCTRLChrcked = ctreenode.IsChecked;

                                    if ((node as DateMessageTreeNode).IsChecked)
                                    {
                                        if (!checkedNodeList_res.Contains(cloudRealTreeNode))
                                        {
                                            checkedNodeList_res.Add(cloudRealTreeNode);
                                        }
                                    }
                                    else if (!(node as DateMessageTreeNode).IsChecked && checkedNodeList_res.Contains(cloudRealTreeNode))
                                    {
                                        checkedNodeList_res.Remove(cloudRealTreeNode);
                                    }
                                }
                            }
                            if ((node as DateMessageTreeNode).IsChecked)
                            {
                                (node as DateMessageTreeNode).ExpandAll();
                            }
                        }


                        else if (node is MessageControlTreeNode)
                        {
                            (node as MessageControlTreeNode).IsChecked = !(node as MessageControlTreeNode).IsChecked;
                            // Any toggle of a contact row clears the check on its date row; in
                            // this folder only, the date row never stays checked over a mixed
                            // group.
                            if (node is MessageControlTreeNode && (((node as MessageControlTreeNode).Parent as CloudRealTreeNode) as DateMessageTreeNode) != null)
                            {
                                (((node as MessageControlTreeNode).Parent as CloudRealTreeNode) as DateMessageTreeNode).IsChecked = false;
                            }

                            // Each message copies the contact row's new state and joins or leaves
                            // the marked list to match.
                            for (int j = 0; j < node.Nodes.Count; j++)
                            {
                                CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)node.Nodes[j];
                                cloudRealTreeNode.IsCTRLChrcked = (node as MessageControlTreeNode).IsChecked;
                                if ((node as MessageControlTreeNode).IsChecked)
                                {
                                    if (!checkedNodeList_res.Contains(cloudRealTreeNode))
                                    {
                                        checkedNodeList_res.Add(cloudRealTreeNode);
                                    }
                                }
                                else if (!(node as MessageControlTreeNode).IsChecked && checkedNodeList_res.Contains(cloudRealTreeNode))
                                {
                                    checkedNodeList_res.Remove(cloudRealTreeNode);
                                }
                            }
                            if ((node as MessageControlTreeNode).IsChecked)
                            {
                                (node as MessageControlTreeNode).ExpandAll();
                            }
                        }

                        this.resMessageTreeView.Invalidate();
                    }
                    else
                    {
                        // Outside the box the row only opens or closes; checks and marks are left
                        // alone.
                        node.Toggle();
                    }
                }
                else
                {
                    if (node is MessageBodyTreeNode)
                    {
                        //如果父节点被选中则清除
                        if ((node as CloudRealTreeNode).Parent as CloudRealTreeNode != null)
                        {
                            if (((node as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked)
                            {
                                ((node as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked = false;
                                (((node as CloudRealTreeNode).Parent as CloudRealTreeNode).Parent as DateMessageTreeNode).IsChecked = false;
                            }
                        }

                        // With Ctrl held, the plain selection made before Ctrl was pressed is
                        // pulled into the marked set first, and then the clicked message is
                        // toggled. Example: click A, hold Ctrl, click B, and the list becomes A, B
                        // with B selected. Ctrl-click A again, and A is unmarked and the selection
                        // moves to B, the first remaining entry.
                        if (isCtrlKeyPress_res)
                        {
                            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode)
                            {
                                if ((resMessageTreeView.SelectedNode as CloudRealTreeNode) != (node as CloudRealTreeNode))
                                {
                                    (resMessageTreeView.SelectedNode as CloudRealTreeNode).IsCTRLChrcked = true;
                                    if (!checkedNodeList_res.Contains(resMessageTreeView.SelectedNode as CloudRealTreeNode))
                                    {
                                        checkedNodeList_res.Add(resMessageTreeView.SelectedNode as CloudRealTreeNode);
                                    }
                                }
                            }
                            (node as CloudRealTreeNode).IsCTRLChrcked = !(node as CloudRealTreeNode).IsCTRLChrcked;
                            if ((node as CloudRealTreeNode).IsCTRLChrcked)
                            {
                                if (!checkedNodeList_res.Contains(node as CloudRealTreeNode))
                                {
                                    checkedNodeList_res.Add(node as CloudRealTreeNode);
                                }
                                // The flag is raised only for this assignment so BeforeSelect does
                                // not cancel it while Ctrl is held.
                                notCancelThisSelectHandlle_res = true;
                                resMessageTreeView.SelectedNode = node as CloudRealTreeNode;
                                notCancelThisSelectHandlle_res = false;
                            }
                            else
                            {
                                checkedNodeList_res.Remove(node);
                                // If nothing stays marked, the selection remains on the row that
                                // was just unmarked.
                                if (checkedNodeList_res.Count != 0)
                                {
                                    notCancelThisSelectHandlle_res = true;
                                    resMessageTreeView.SelectedNode = checkedNodeList_res[0] as CloudRealTreeNode;
                                    notCancelThisSelectHandlle_res = false;
                                }
                            }
                        }
                        else
                        {
                            // A plain click on a message drops every mark and clears the group
                            // checks above each marked message. The clicked message becomes the
                            // selection through the tree's own handling.
                            CloudRealTreeNode ctr = (CloudRealTreeNode)node.Parent;
                            for (int i = 0; i < checkedNodeList_res.Count; i++)
                            {
                                var ctr_ = checkedNodeList_res[i] as CloudRealTreeNode;
                                var ctr__ = ctr_.Parent as CloudRealTreeNode;
                                if (ctr__ != null)
                                {
                                    var ctr___ = ctr__.Parent as DateMessageTreeNode;
                                    if (ctr___ != null)
                                    {
                                        ctr___.IsChecked = false;
                                    }
                                    if (ctr__.IsChecked)
                                    {
                                        ctr__.IsChecked = false;
                                    }
                                }
                                ctr_.IsCTRLChrcked = false;
                            }
                            checkedNodeList_res.Clear();
                        }
                        // Marks and checks are drawn by the tree, so it is repainted to show the
                        // changed flags.
                        this.resMessageTreeView.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the 14 by 14 checkbox area of a row: x is 25 for date rows and 45 for deeper
        /// rows, and y is the row's top plus 8. Example: a contact row whose bounds start at y = 60
        /// gets a box from (45, 68) to (59, 82), so a click at (50, 70) toggles its check. Only
        /// bounds.Y is read, so the row's indent and horizontal scrolling do not move the box.
        /// </summary>
        public Rectangle getCheckBoxP(Rectangle bounds1, int level)//本列表项选择框的坐标点
        {
            Rectangle rect = new Rectangle(0, 0, 0, 0);
            rect.X = rect.X + (level == 0 ? 25 : 45); rect.Y += bounds1.Y + 5 + (3); rect.Width = 14; rect.Height = 14;
            return rect;
        }

        /// <summary>
        /// Same flow as resMessageTreeView_MouseClick, using the sent tree and its own flags and
        /// list. It differs in two ways: toggling a contact row leaves its date row's check alone,
        /// and the invite item is used without a null test because the sent menu always has an item
        /// named inviteItem.
        /// </summary>
        private void sendMessageTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                var pt = new Point(e.X, e.Y);
                var node = sendMessageTreeView.GetNodeAt(pt);
                if (node != null)
                {
                    if (node.Level == 0 || node.Level == 1)
                    {
                        // Group rows open the same group-delete menu as in the inbox.
                        if (node.Level == 0 && node is DateMessageTreeNode)
                        {
                            conMenuOfPareNode = CreateRightBtnMenu_ParentNode();
                            conMenuOfPareNode.Show(sender as Control, e.Location);

                            groupNodesList.Clear();
                            for (int i = 0; i < node.Nodes.Count; i++)
                            {
                                CloudRealTreeNode ctreenode = (CloudRealTreeNode)node.Nodes[i];
                                for (int j = 0; j < ctreenode.Nodes.Count; j++)
                                {
                                    CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)ctreenode.Nodes[j];
                                    groupNodesList.Add(cloudRealTreeNode);
                                }
                            }
                        }
                        else if (node.Level == 1)
                        {
                            conMenuOfPareNode = CreateRightBtnMenu_ParentNode();
                            conMenuOfPareNode.Show(sender as Control, e.Location);

                            groupNodesList.Clear();
                            for (int j = 0; j < node.Nodes.Count; j++)
                            {
                                CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)node.Nodes[j];
                                groupNodesList.Add(cloudRealTreeNode);
                            }
                        }
                    }
                    else if (node is CloudRealTreeNode)
                    {
                        sendMessageTreeView.SelectedNode = node;
                        CloudRealTreeNode cloudRealTreeNode = sendMessageTreeView.SelectedNode as CloudRealTreeNode;
                        MessageBodyTreeNode currClickedNode = sendMessageTreeView.SelectedNode as MessageBodyTreeNode;

                        // Two or more marked messages, including this one, open the many-items
                        // menu.
                        if (checkedNodeList_send.Contains(cloudRealTreeNode) && checkedNodeList_send.Count > 1)//如果名片节点在taggedNodesList中则调用多条目菜单
                        {
                            _sendFloaderMenuOfManyItems = CreateRightBtnMenu_ManyItems();
                            ContextMenuHandle();
                            _sendFloaderMenuOfManyItems.Show(sender as Control, e.Location);
                        }
                        else//如果名片节点不在taggedNodesList中则调用单条目菜单
                        {
                            if (cloudRealTreeNode != null)
                            {
                                //单节点选择前先取消其他名片夹里的节点CTRLCHECK
                                for (int i = 0; i < checkedNodeList_send.Count; i++)
                                {
                                    (checkedNodeList_send[i] as CloudRealTreeNode).IsCTRLChrcked = false;
                                    ((checkedNodeList_send[i] as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked = false;
                                    (((checkedNodeList_send[i] as CloudRealTreeNode).Parent as CloudRealTreeNode).Parent as DateMessageTreeNode).IsChecked = false;
                                }
                                checkedNodeList_send.Clear();
                                this.sendMessageTreeView.Invalidate();

                                // Stored before ContextMenuHandle, which reads this field.
                                _sendFloaderMenu = creatSendContextMenu();
                                RealComToolStripMenuItem extractNumItem = Common_s.GetCorrespondingMenuItem(_sendFloaderMenu, "extractNum");
                                addExtractNumItemSubMenu(extractNumItem, currClickedNode.Msg);

                                ContextMenuHandle();
                                RealComToolStripMenuItem inviteItem = Common_s.GetCorrespondingMenuItem(_sendFloaderMenu, "inviteItem");
                                string phoneNum = currClickedNode.Msg.ADR;
                                // An address whose chat state is anything but unRegist cannot be
                                // invited again.
                                if (_form1.HtPhoneChatStateR.Contains(phoneNum))//如果是群组
                                {
                                    var ccObj = (ContactChatObj)_form1.HtPhoneChatStateR[phoneNum];
                                    if (!ccObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                    {
                                        inviteItem.Enabled = false;
                                    }
                                }

                                _sendFloaderMenu.Show(sender as Control, e.Location);
                            }
                        }


                    }
                }
            }


            else //左键单击
            {
                var pt = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = pt;
                var node = sendMessageTreeView.GetNodeAt(pt);
                if (node == null) return;
                if (node.Level == 0 || node.Level == 1)
                {
                    // Clicking any date or contact row ends marking mode for the sent folder.
                    isCtrlKeyPress_send = false;
                    if (getCheckBoxP(node.Bounds, node.Level).Contains(e.X, e.Y))
                    {
                        // Date-row check logic as in the inbox: every message below follows the
                        // new state.
                        if (node is DateMessageTreeNode)
                        {
                            (node as DateMessageTreeNode).IsChecked = !(node as DateMessageTreeNode).IsChecked;
                            for (int i = 0; i < node.Nodes.Count; i++)
                            {
                                CloudRealTreeNode ctreenode = (CloudRealTreeNode)node.Nodes[i];
                                ctreenode.IsChecked = (node as DateMessageTreeNode).IsChecked;
                                for (int j = 0; j < ctreenode.Nodes.Count; j++)
                                {
                                    CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)ctreenode.Nodes[j];
                                    cloudRealTreeNode.IsCTRLChrcked = ctreenode.IsChecked;
                                    if ((node as DateMessageTreeNode).IsChecked)
                                    {
                                        if (!checkedNodeList_send.Contains(cloudRealTreeNode))
                                        {
                                            checkedNodeList_send.Add(cloudRealTreeNode);
                                        }
                                    }
                                    else if (checkedNodeList_send.Contains(cloudRealTreeNode))
                                    {
                                        checkedNodeList_send.Remove(cloudRealTreeNode);
                                    }
                                }
                            }
                            if ((node as DateMessageTreeNode).IsChecked)
                            {
                                (node as DateMessageTreeNode).ExpandAll();
                            }
                        }


                        else if (node is MessageControlTreeNode)
                        {
                            (node as MessageControlTreeNode).IsChecked = !(node as MessageControlTreeNode).IsChecked;
                            for (int j = 0; j < node.Nodes.Count; j++)
                            {
                                CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)node.Nodes[j];
                                cloudRealTreeNode.IsCTRLChrcked = (node as MessageControlTreeNode).IsChecked;
                                if ((node as MessageControlTreeNode).IsChecked)
                                {
                                    if (!checkedNodeList_send.Contains(cloudRealTreeNode))
                                    {
                                        checkedNodeList_send.Add(cloudRealTreeNode);
                                    }
                                }
                                else if (!(node as MessageControlTreeNode).IsChecked && checkedNodeList_send.Contains(cloudRealTreeNode))
                                {
                                    checkedNodeList_send.Remove(cloudRealTreeNode);
                                }
                            }
                            if ((node as MessageControlTreeNode).IsChecked)
                            {
                                (node as MessageControlTreeNode).ExpandAll();
                            }
                        }
                        this.sendMessageTreeView.Invalidate();
                    }
                    else
                    {
                        node.Toggle();
                    }
                }
                else
                {
                    if (node is MessageBodyTreeNode)
                    {
                        //如果父节点被选中则清除
                        if ((node as CloudRealTreeNode).Parent as CloudRealTreeNode != null)
                        {
                            if (((node as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked)
                            {
                                ((node as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked = false;
                                (((node as CloudRealTreeNode).Parent as CloudRealTreeNode).Parent as DateMessageTreeNode).IsChecked = false;
                            }
                        }

                        // Ctrl-click marking, as traced in the inbox handler.
                        if (isCtrlKeyPress_send)
                        {
                            if (sendMessageTreeView.SelectedNode is MessageBodyTreeNode)
                            {
                                if ((sendMessageTreeView.SelectedNode as CloudRealTreeNode) != (node as CloudRealTreeNode))
                                {
                                    (sendMessageTreeView.SelectedNode as CloudRealTreeNode).IsCTRLChrcked = true;
                                    if (!checkedNodeList_send.Contains(sendMessageTreeView.SelectedNode as CloudRealTreeNode))
                                    {
                                        checkedNodeList_send.Add(sendMessageTreeView.SelectedNode as CloudRealTreeNode);
                                    }
                                }
                            }
                            (node as CloudRealTreeNode).IsCTRLChrcked = !(node as CloudRealTreeNode).IsCTRLChrcked;
                            if ((node as CloudRealTreeNode).IsCTRLChrcked)
                            {
                                if (!checkedNodeList_send.Contains(node as CloudRealTreeNode))
                                {
                                    checkedNodeList_send.Add(node as CloudRealTreeNode);
                                }
                                // Raised only so BeforeSelect lets this selection through while
                                // Ctrl is down.
                                notCancelThisSelectHandlle_send = true;
                                sendMessageTreeView.SelectedNode = node as CloudRealTreeNode;
                                notCancelThisSelectHandlle_send = false;
                            }
                            else
                            {
                                checkedNodeList_send.Remove(node);
                                if (checkedNodeList_send.Count != 0)
                                {
                                    notCancelThisSelectHandlle_send = true;
                                    sendMessageTreeView.SelectedNode = checkedNodeList_send[0] as CloudRealTreeNode;
                                    notCancelThisSelectHandlle_send = false;
                                }
                            }
                        }
                        else
                        {
                            // A plain click drops all sent marks and their group checks.
                            CloudRealTreeNode ctr = (CloudRealTreeNode)node.Parent;
                            for (int i = 0; i < checkedNodeList_send.Count; i++)
                            {
                                var ctr_ = checkedNodeList_send[i] as CloudRealTreeNode;
                                var ctr__ = ctr_.Parent as CloudRealTreeNode;
                                if (ctr__ != null)
                                {
                                    var ctr___ = ctr__.Parent as DateMessageTreeNode;
                                    if (ctr___ != null)
                                    {
                                        ctr___.IsChecked = false;
                                    }
                                    if (ctr__.IsChecked)
                                    {
                                        ctr__.IsChecked = false;
                                    }
                                }
                                ctr_.IsCTRLChrcked = false;
                            }
                            checkedNodeList_send.Clear();
                        }
                        this.sendMessageTreeView.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Drafts use the draft menu, which has no extract-number or invite items. So nothing is
        /// filled under extractNum, and the invite lookup is checked for null before use.
        /// </summary>
        private void draftMessageTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                var pt = new Point(e.X, e.Y);
                var node = draftMessageTreeView.GetNodeAt(pt);
                if (node != null)
                {
                    if (node.Level == 0 || node.Level == 1)
                    {
                        if (node.Level == 0 && node is DateMessageTreeNode)
                        {
                            // Group rows offer the group-delete menu in drafts too.
                            conMenuOfPareNode = CreateRightBtnMenu_ParentNode();
                            conMenuOfPareNode.Show(sender as Control, e.Location);

                            groupNodesList.Clear();
                            for (int i = 0; i < node.Nodes.Count; i++)
                            {
                                CloudRealTreeNode ctreenode = (CloudRealTreeNode)node.Nodes[i];
                                for (int j = 0; j < ctreenode.Nodes.Count; j++)
                                {
                                    CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)ctreenode.Nodes[j];
                                    groupNodesList.Add(cloudRealTreeNode);
                                }
                            }
                        }
                        else if (node.Level == 1)
                        {
                            conMenuOfPareNode = CreateRightBtnMenu_ParentNode();
                            conMenuOfPareNode.Show(sender as Control, e.Location);

                            groupNodesList.Clear();
                            for (int j = 0; j < node.Nodes.Count; j++)
                            {
                                CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)node.Nodes[j];
                                groupNodesList.Add(cloudRealTreeNode);
                            }
                        }
                    }
                    else if (node is CloudRealTreeNode)
                    {
                        draftMessageTreeView.SelectedNode = node;
                        CloudRealTreeNode cloudRealTreeNode = draftMessageTreeView.SelectedNode as CloudRealTreeNode;
                        MessageBodyTreeNode currClickedNode = draftMessageTreeView.SelectedNode as MessageBodyTreeNode;

                        // The many-items menu for two or more marked drafts.
                        if (checkedNodeList_draft.Contains(cloudRealTreeNode) && checkedNodeList_draft.Count > 1)//如果名片节点在taggedNodesList中则调用多条目菜单
                        {
                            _draftFloaderMenuOfManyItems = CreateRightBtnMenu_ManyItems();
                            ContextMenuHandle();
                            _draftFloaderMenuOfManyItems.Show(sender as Control, e.Location);
                        }
                        else//如果名片节点不在taggedNodesList中则调用单条目菜单
                        {
                            if (cloudRealTreeNode != null)
                            {
                                //单节点选择前先取消其他名片夹里的节点CTRLCHECK
                                for (int i = 0; i < checkedNodeList_draft.Count; i++)
                                {
                                    (checkedNodeList_draft[i] as CloudRealTreeNode).IsCTRLChrcked = false;
                                    ((checkedNodeList_draft[i] as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked = false;
                                    (((checkedNodeList_draft[i] as CloudRealTreeNode).Parent as CloudRealTreeNode).Parent as DateMessageTreeNode).IsChecked = false;
                                }
                                checkedNodeList_draft.Clear();
                                this.draftMessageTreeView.Invalidate();

                                // Stored before ContextMenuHandle, which reads this field.
                                _draftFloaderMenu = creatDraftContextMenu();
                                RealComToolStripMenuItem extractNumItem = Common_s.GetCorrespondingMenuItem(_draftFloaderMenu, "extractNum");
                                addExtractNumItemSubMenu(extractNumItem, currClickedNode.Msg);

                                ContextMenuHandle();
                                RealComToolStripMenuItem inviteItem = Common_s.GetCorrespondingMenuItem(_draftFloaderMenu, "inviteItem");
                                string phoneNum = currClickedNode.Msg.ADR;
                                if (inviteItem != null && _form1.HtPhoneChatStateR.Contains(phoneNum))//如果是群组
                                {
                                    var ccObj = (ContactChatObj)_form1.HtPhoneChatStateR[phoneNum];
                                    if (!ccObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                    {
                                        inviteItem.Enabled = false;
                                    }
                                }

                                _draftFloaderMenu.Show(sender as Control, e.Location);
                            }
                        }
                    }
                }
            }


            else //左键单击
            {
                var pt = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = pt;
                var node = draftMessageTreeView.GetNodeAt(pt);
                if (node == null) return;
                if (node.Level == 0 || node.Level == 1)
                {
                    // Clicking any date or contact row ends marking mode for drafts.
                    isCtrlKeyPress_draft = false;
                    if (getCheckBoxP(node.Bounds, node.Level).Contains(e.X, e.Y))
                    {

                        // Checking a date row marks every draft under it.
                        if (node is DateMessageTreeNode)
                        {
                            (node as DateMessageTreeNode).IsChecked = !(node as DateMessageTreeNode).IsChecked;
                            for (int i = 0; i < node.Nodes.Count; i++)
                            {
                                CloudRealTreeNode ctreenode = (CloudRealTreeNode)node.Nodes[i];
                                ctreenode.IsChecked = (node as DateMessageTreeNode).IsChecked;
                                for (int j = 0; j < ctreenode.Nodes.Count; j++)
                                {
                                    CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)ctreenode.Nodes[j];
                                    cloudRealTreeNode.IsCTRLChrcked = ctreenode.IsChecked;
                                    if ((node as DateMessageTreeNode).IsChecked)
                                    {
                                        if (!checkedNodeList_draft.Contains(cloudRealTreeNode))
                                        {
                                            checkedNodeList_draft.Add(cloudRealTreeNode);
                                        }
                                    }
                                    else if (checkedNodeList_draft.Contains(cloudRealTreeNode))
                                    {
                                        checkedNodeList_draft.Remove(cloudRealTreeNode);
                                    }
                                }
                            }
                            if ((node as DateMessageTreeNode).IsChecked)
                            {
                                (node as DateMessageTreeNode).ExpandAll();
                            }
                        }


                        else if (node is MessageControlTreeNode)
                        {
                            (node as MessageControlTreeNode).IsChecked = !(node as MessageControlTreeNode).IsChecked;
                            for (int j = 0; j < node.Nodes.Count; j++)
                            {
                                CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)node.Nodes[j];
                                cloudRealTreeNode.IsCTRLChrcked = (node as MessageControlTreeNode).IsChecked;
                                if ((node as MessageControlTreeNode).IsChecked)
                                {
                                    if (!checkedNodeList_draft.Contains(cloudRealTreeNode))
                                    {
                                        checkedNodeList_draft.Add(cloudRealTreeNode);
                                    }
                                }
                                else if (!(node as MessageControlTreeNode).IsChecked && checkedNodeList_draft.Contains(cloudRealTreeNode))
                                {
                                    checkedNodeList_draft.Remove(cloudRealTreeNode);
                                }
                            }
                            if ((node as MessageControlTreeNode).IsChecked)
                            {
                                (node as MessageControlTreeNode).ExpandAll();
                            }
                        }
                        this.draftMessageTreeView.Invalidate();
                    }
                    else
                    {
                        node.Toggle();
                    }
                }
                else
                {
                    if (node is MessageBodyTreeNode)
                    {
                        //如果父节点被选中则清除
                        if ((node as CloudRealTreeNode).Parent as CloudRealTreeNode != null)
                        {
                            if (((node as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked)
                            {
                                ((node as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked = false;
                                (((node as CloudRealTreeNode).Parent as CloudRealTreeNode).Parent as DateMessageTreeNode).IsChecked = false;
                            }
                        }

                        // Ctrl-click marking for drafts, same steps as the inbox.
                        if (isCtrlKeyPress_draft)
                        {
                            if (draftMessageTreeView.SelectedNode is MessageBodyTreeNode)
                            {
                                if ((draftMessageTreeView.SelectedNode as CloudRealTreeNode) != (node as CloudRealTreeNode))
                                {
                                    (draftMessageTreeView.SelectedNode as CloudRealTreeNode).IsCTRLChrcked = true;
                                    if (!checkedNodeList_draft.Contains(draftMessageTreeView.SelectedNode as CloudRealTreeNode))
                                    {
                                        checkedNodeList_draft.Add(draftMessageTreeView.SelectedNode as CloudRealTreeNode);
                                    }
                                }
                            }
                            (node as CloudRealTreeNode).IsCTRLChrcked = !(node as CloudRealTreeNode).IsCTRLChrcked;
                            if ((node as CloudRealTreeNode).IsCTRLChrcked)
                            {
                                if (!checkedNodeList_draft.Contains(node as CloudRealTreeNode))
                                {
                                    checkedNodeList_draft.Add(node as CloudRealTreeNode);
                                }
                                // Raised so BeforeSelect lets this selection through while Ctrl is
                                // down.
                                notCancelThisSelectHandlle_draft = true;
                                draftMessageTreeView.SelectedNode = node as CloudRealTreeNode;
                                notCancelThisSelectHandlle_draft = false;
                            }
                            else
                            {
                                checkedNodeList_draft.Remove(node);
                                if (checkedNodeList_draft.Count != 0)
                                {
                                    notCancelThisSelectHandlle_draft = true;
                                    draftMessageTreeView.SelectedNode = checkedNodeList_draft[0] as CloudRealTreeNode;
                                    notCancelThisSelectHandlle_draft = false;
                                }
                            }
                        }
                        else
                        {
                            // A plain click drops every draft mark and group check.
                            CloudRealTreeNode ctr = (CloudRealTreeNode)node.Parent;
                            for (int i = 0; i < checkedNodeList_draft.Count; i++)
                            {
                                var ctr_ = checkedNodeList_draft[i] as CloudRealTreeNode;
                                var ctr__ = ctr_.Parent as CloudRealTreeNode;
                                if (ctr__ != null)
                                {
                                    var ctr___ = ctr__.Parent as DateMessageTreeNode;
                                    if (ctr___ != null)
                                    {
                                        ctr___.IsChecked = false;
                                    }
                                    if (ctr__.IsChecked)
                                    {
                                        ctr__.IsChecked = false;
                                    }
                                }
                                ctr_.IsCTRLChrcked = false;
                            }
                            checkedNodeList_draft.Clear();
                        }
                        this.draftMessageTreeView.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// In trash, right-clicking a date or contact row does nothing, so no group-delete menu is
        /// offered there. Left-click marking works as in the other folders.
        /// </summary>
        private void recMessageTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                var pt = new Point(e.X, e.Y);
                var node = recMessageTreeView.GetNodeAt(pt);
                if (node != null)
                {
                    if (node.Level == 0 || node.Level == 1)
                    {
                        return;
                    }
                    else if (node is CloudRealTreeNode)
                    {
                        recMessageTreeView.SelectedNode = node;
                        CloudRealTreeNode cloudRealTreeNode = recMessageTreeView.SelectedNode as CloudRealTreeNode;
                        MessageBodyTreeNode currClickedNode = recMessageTreeView.SelectedNode as MessageBodyTreeNode;

                        // The many-items menu for two or more marked trash messages.
                        if (checkedNodeList_rec.Contains(cloudRealTreeNode) && checkedNodeList_rec.Count > 1)//如果名片节点在taggedNodesList中则调用多条目菜单
                        {
                            _recFloaderMenuOfManyItems = CreateRightBtnMenu_ManyItems();
                            ContextMenuHandle();
                            _recFloaderMenuOfManyItems.Show(sender as Control, e.Location);
                        }
                        else//如果名片节点不在taggedNodesList中则调用单条目菜单
                        {
                            if (cloudRealTreeNode != null)
                            {
                                //单节点选择前先取消其他名片夹里的节点CTRLCHECK
                                for (int i = 0; i < checkedNodeList_rec.Count; i++)
                                {
                                    (checkedNodeList_rec[i] as CloudRealTreeNode).IsCTRLChrcked = false;
                                    ((checkedNodeList_rec[i] as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked = false;
                                    (((checkedNodeList_rec[i] as CloudRealTreeNode).Parent as CloudRealTreeNode).Parent as DateMessageTreeNode).IsChecked = false;
                                }
                                checkedNodeList_rec.Clear();
                                this.recMessageTreeView.Invalidate();

                                // Stored before ContextMenuHandle, which reads this field.
                                _recFloaderMenu = creatRecContextMenu();
                                RealComToolStripMenuItem extractNumItem = Common_s.GetCorrespondingMenuItem(_recFloaderMenu, "extractNum");
                                addExtractNumItemSubMenu(extractNumItem, currClickedNode.Msg);

                                ContextMenuHandle();
                                RealComToolStripMenuItem inviteItem = Common_s.GetCorrespondingMenuItem(_recFloaderMenu, "inviteItem");
                                string phoneNum = currClickedNode.Msg.ADR;
                                // The invite item can only be disabled further here, for addresses
                                // not in the unRegist state.
                                if (_form1.HtPhoneChatStateR.Contains(phoneNum))//如果是群组
                                {
                                    var ccObj = (ContactChatObj)_form1.HtPhoneChatStateR[phoneNum];
                                    if (!ccObj.onlineState.Equals(ContactChatObj.OnlineState.unRegist))
                                    {
                                        inviteItem.Enabled = false;
                                    }
                                }

                                _recFloaderMenu.Show(sender as Control, e.Location);
                            }
                        }
                    }
                }
            }


            else //左键单击
            {
                var pt = new Point(e.X, e.Y);
                _mouseRightButtonClickLoc = pt;
                var node = recMessageTreeView.GetNodeAt(pt);
                if (node == null) return;
                if (node.Level == 0 || node.Level == 1)
                {
                    // Clicking any date or contact row ends marking mode for trash.
                    isCtrlKeyPress_rec = false;
                    if (getCheckBoxP(node.Bounds, node.Level).Contains(e.X, e.Y))
                    {
                        // Checking a date row marks every message under it.
                        if (node is DateMessageTreeNode)
                        {
                            (node as DateMessageTreeNode).IsChecked = !(node as DateMessageTreeNode).IsChecked;
                            for (int i = 0; i < node.Nodes.Count; i++)
                            {
                                CloudRealTreeNode ctreenode = (CloudRealTreeNode)node.Nodes[i];
                                ctreenode.IsChecked = (node as DateMessageTreeNode).IsChecked;
                                for (int j = 0; j < ctreenode.Nodes.Count; j++)
                                {
                                    CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)ctreenode.Nodes[j];
                                    cloudRealTreeNode.IsCTRLChrcked = ctreenode.IsChecked;
                                    if ((node as DateMessageTreeNode).IsChecked)
                                    {
                                        if (!checkedNodeList_rec.Contains(cloudRealTreeNode))
                                        {
                                            checkedNodeList_rec.Add(cloudRealTreeNode);
                                        }
                                    }
                                    else if (checkedNodeList_rec.Contains(cloudRealTreeNode))
                                    {
                                        checkedNodeList_rec.Remove(cloudRealTreeNode);
                                    }
                                }
                            }
                            if ((node as DateMessageTreeNode).IsChecked)
                            {
                                (node as DateMessageTreeNode).ExpandAll();
                            }
                        }


                        else if (node is MessageControlTreeNode)
                        {
                            (node as MessageControlTreeNode).IsChecked = !(node as MessageControlTreeNode).IsChecked;
                            for (int j = 0; j < node.Nodes.Count; j++)
                            {
                                CloudRealTreeNode cloudRealTreeNode = (CloudRealTreeNode)node.Nodes[j];
                                cloudRealTreeNode.IsCTRLChrcked = (node as MessageControlTreeNode).IsChecked;
                                if ((node as MessageControlTreeNode).IsChecked)
                                {
                                    if (!checkedNodeList_rec.Contains(cloudRealTreeNode))
                                    {
                                        checkedNodeList_rec.Add(cloudRealTreeNode);
                                    }
                                }
                                else if (!(node as MessageControlTreeNode).IsChecked && checkedNodeList_rec.Contains(cloudRealTreeNode))
                                {
                                    checkedNodeList_rec.Remove(cloudRealTreeNode);
                                }
                            }
                            if ((node as MessageControlTreeNode).IsChecked)
                            {
                                (node as MessageControlTreeNode).ExpandAll();
                            }
                        }
                        this.recMessageTreeView.Invalidate();
                    }
                    else
                    {
                        node.Toggle();
                    }
                }
                else
                {
                    if (node is MessageBodyTreeNode)
                    {
                        //如果父节点被选中则清除
                        if ((node as CloudRealTreeNode).Parent as CloudRealTreeNode != null)
                        {
                            if (((node as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked)
                            {
                                ((node as CloudRealTreeNode).Parent as CloudRealTreeNode).IsChecked = false;
                                (((node as CloudRealTreeNode).Parent as CloudRealTreeNode).Parent as DateMessageTreeNode).IsChecked = false;
                            }
                        }

                        // Ctrl-click marking for trash, same steps as the inbox.
                        if (isCtrlKeyPress_rec)
                        {
                            if (recMessageTreeView.SelectedNode is MessageBodyTreeNode)
                            {
                                if ((recMessageTreeView.SelectedNode as CloudRealTreeNode) != (node as CloudRealTreeNode))
                                {
                                    (recMessageTreeView.SelectedNode as CloudRealTreeNode).IsCTRLChrcked = true;
                                    if (!checkedNodeList_rec.Contains(recMessageTreeView.SelectedNode as CloudRealTreeNode))
                                    {
                                        checkedNodeList_rec.Add(recMessageTreeView.SelectedNode as CloudRealTreeNode);
                                    }
                                }
                            }
                            (node as CloudRealTreeNode).IsCTRLChrcked = !(node as CloudRealTreeNode).IsCTRLChrcked;
                            if ((node as CloudRealTreeNode).IsCTRLChrcked)
                            {
                                if (!checkedNodeList_rec.Contains(node as CloudRealTreeNode))
                                {
                                    checkedNodeList_rec.Add(node as CloudRealTreeNode);
                                }
                                // Raised so BeforeSelect lets this selection through while Ctrl is
                                // down.
                                notCancelThisSelectHandlle_rec = true;
                                recMessageTreeView.SelectedNode = node as CloudRealTreeNode;
                                notCancelThisSelectHandlle_rec = false;
                            }
                            else
                            {
                                checkedNodeList_rec.Remove(node);
                                if (checkedNodeList_rec.Count != 0)
                                {
                                    notCancelThisSelectHandlle_rec = true;
                                    recMessageTreeView.SelectedNode = checkedNodeList_rec[0] as CloudRealTreeNode;
                                    notCancelThisSelectHandlle_rec = false;
                                }
                            }
                        }
                        else
                        {
                            // A plain click drops every trash mark and group check.
                            CloudRealTreeNode ctr = (CloudRealTreeNode)node.Parent;
                            for (int i = 0; i < checkedNodeList_rec.Count; i++)
                            {
                                var ctr_ = checkedNodeList_rec[i] as CloudRealTreeNode;
                                var ctr__ = ctr_.Parent as CloudRealTreeNode;
                                if (ctr__ != null)
                                {
                                    var ctr___ = ctr__.Parent as DateMessageTreeNode;
                                    if (ctr___ != null)
                                    {
                                        ctr___.IsChecked = false;
                                    }
                                    if (ctr__.IsChecked)
                                    {
                                        ctr__.IsChecked = false;
                                    }
                                }
                                ctr_.IsCTRLChrcked = false;
                            }
                            checkedNodeList_rec.Clear();
                        }
                        this.recMessageTreeView.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// 创建右键菜单
        /// </summary>
        /// <returns></returns>
        public RealComContextMenu creatResContextMenu()
        {
            // Builds a new inbox menu on each call, so item states set on an earlier right click
            // never carry over. The Name strings are the keys that later lookups use (extractNum,
            // inviteItem and the names in ContextMenuHandle); renaming one detaches that item from
            // the logic.
            RealComContextMenu caMenu = new RealComContextMenu();
            RealComToolStripMenuItem chatItem = new RealComToolStripMenuItem();
            chatItem.Name = "chatItem";
            RealComToolStripMenuItem inviteItem = new RealComToolStripMenuItem();
            inviteItem.Name = "inviteItem";
            RealComToolStripMenuItem modiToReadItem = new RealComToolStripMenuItem();
            modiToReadItem.Name = "modiToReadItem";
            RealComToolStripMenuItem replySmsItem = new RealComToolStripMenuItem();
            replySmsItem.Name = "replySmsItem";
            RealComToolStripMenuItem forwardingSmsItem = new RealComToolStripMenuItem();
            forwardingSmsItem.Name = "forwardingSmsItem";
            var extractNumItem = new RealComToolStripMenuItem();
            extractNumItem.Name = "extractNum";
            RealComToolStripMenuItem delSmsItem = new RealComToolStripMenuItem();
            delSmsItem.Name = "delSmsItem";

            RealComToolStripMenuItem createSmsItem = new RealComToolStripMenuItem();
            createSmsItem.Name = "createSmsItem";
            RealComToolStripMenuItem sendSmsGroupItem = new RealComToolStripMenuItem();
            sendSmsGroupItem.Name = "sendSmsGroupItem";

            RealComToolStripSeparator separator3 = new RealComToolStripSeparator();
            RealComToolStripSeparator separator4 = new RealComToolStripSeparator();
            RealComToolStripSeparator separator5 = new RealComToolStripSeparator();

            chatItem.Text = "瑞聊会话";
            inviteItem.Text = "邀请加入瑞聊";
            // Only the inbox menu has this item; it marks every unread inbox message read.
            modiToReadItem.Text = "全部标记为已读";
            replySmsItem.Text = "回复短信";
            forwardingSmsItem.Text = "转发短信";
            extractNumItem.Text = "提取号码";
            delSmsItem.Text = "删除该条短信";

            createSmsItem.Text = "新建短信";
            sendSmsGroupItem.Text = "群发短信";

            chatItem.Image = CloudRealImage.getImage("image//contact/chat.png");
            inviteItem.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");
            replySmsItem.Image = CloudRealImage.getImage("image//contact/replySms.png");
            forwardingSmsItem.Image = CloudRealImage.getImage("image//contact/forwardingSms.png");
            extractNumItem.Image = CloudRealImage.getImage("image//contact/extractNum.png");
            delSmsItem.Image = CloudRealImage.getImage("image//contact/delSms.png");
            createSmsItem.Image = CloudRealImage.getImage("image//contact/createSms.png");
            sendSmsGroupItem.Image = CloudRealImage.getImage("image//contact/sendSmsGroup.png");

            chatItem.Click += new EventHandler(chatItem_Click);
            inviteItem.Click += new EventHandler(inviteItem_Click);
            modiToReadItem.Click += new EventHandler(modiToReadItem_Click);
            replySmsItem.Click += new EventHandler(replySmsItem_Click);
            forwardingSmsItem.Click += new EventHandler(forwardingSmsItem_Click);
            extractNumItem.Click += new EventHandler(extractNumItem_Click);
            delSmsItem.Click += new EventHandler(delSmsItem_Click);
            createSmsItem.Click += new EventHandler(createSmsItem_Click);
            sendSmsGroupItem.Click += new EventHandler(sendSmsGroupItem_Click);

            // Separators only group the items visually; handlers find items by Name, not by
            // position.
            caMenu.Items.AddRange(new ToolStripItem[]{
                chatItem, 
                separator3, 
                inviteItem,
                modiToReadItem,
                separator4,
                replySmsItem,
                forwardingSmsItem,
                extractNumItem,
                separator5,
                delSmsItem,

                createSmsItem,
                sendSmsGroupItem});
            return caMenu;
        }

        /// <summary>
        /// Same items and handlers as the inbox menu, minus the mark-all-read item.
        /// </summary>
        public RealComContextMenu creatSendContextMenu()
        {
            RealComContextMenu caMenu = new RealComContextMenu();

            RealComToolStripMenuItem chatItem = new RealComToolStripMenuItem();
            chatItem.Name = "chatItem";
            RealComToolStripMenuItem inviteItem = new RealComToolStripMenuItem();
            inviteItem.Name = "inviteItem";
            RealComToolStripMenuItem replySmsItem = new RealComToolStripMenuItem();
            replySmsItem.Name = "replySmsItem";
            RealComToolStripMenuItem forwardingSmsItem = new RealComToolStripMenuItem();
            forwardingSmsItem.Name = "forwardingSmsItem";
            var extractNumItem = new RealComToolStripMenuItem();
            extractNumItem.Name = "extractNum";
            RealComToolStripMenuItem delSmsItem = new RealComToolStripMenuItem();
            delSmsItem.Name = "delSmsItem";

            RealComToolStripMenuItem createSmsItem = new RealComToolStripMenuItem();
            createSmsItem.Name = "createSmsItem";
            RealComToolStripMenuItem sendSmsGroupItem = new RealComToolStripMenuItem();
            sendSmsGroupItem.Name = "sendSmsGroupItem";

            RealComToolStripSeparator separator3 = new RealComToolStripSeparator();
            RealComToolStripSeparator separator4 = new RealComToolStripSeparator();
            RealComToolStripSeparator separator5 = new RealComToolStripSeparator();

            chatItem.Text = "瑞聊会话";
            inviteItem.Text = "邀请加入瑞聊";
            replySmsItem.Text = "回复短信";
            forwardingSmsItem.Text = "转发短信";
            extractNumItem.Text = "提取号码";
            delSmsItem.Text = "删除该条短信";

            createSmsItem.Text = "新建短信";
            sendSmsGroupItem.Text = "群发短信";

            chatItem.Image = CloudRealImage.getImage("image//contact/chat.png");
            inviteItem.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");
            replySmsItem.Image = CloudRealImage.getImage("image//contact/replySms.png");
            forwardingSmsItem.Image = CloudRealImage.getImage("image//contact/forwardingSms.png");
            extractNumItem.Image = CloudRealImage.getImage("image//contact/extractNum.png");
            delSmsItem.Image = CloudRealImage.getImage("image//contact/delSms.png");
            createSmsItem.Image = CloudRealImage.getImage("image//contact/createSms.png");
            sendSmsGroupItem.Image = CloudRealImage.getImage("image//contact/sendSmsGroup.png");

            chatItem.Click += new EventHandler(chatItem_Click);
            inviteItem.Click += new EventHandler(inviteItem_Click);
            replySmsItem.Click += new EventHandler(replySmsItem_Click);
            forwardingSmsItem.Click += new EventHandler(forwardingSmsItem_Click);
            extractNumItem.Click += new EventHandler(extractNumItem_Click);
            delSmsItem.Click += new EventHandler(delSmsItem_Click);
            createSmsItem.Click += new EventHandler(createSmsItem_Click);
            sendSmsGroupItem.Click += new EventHandler(sendSmsGroupItem_Click);

            caMenu.Items.AddRange(new ToolStripItem[]{
                chatItem, 
                separator3, 
                inviteItem,
                separator4,
                replySmsItem,
                forwardingSmsItem,
                extractNumItem,
                separator5,
                delSmsItem,

                createSmsItem,
                sendSmsGroupItem
            });

            return caMenu;
        }

        /// <summary>
        /// Only forward, group send and delete. The delete text speaks of a draft, but it runs the
        /// same delSmsItem_Click and sends the same removal request.
        /// </summary>
        public RealComContextMenu creatDraftContextMenu()
        {
            RealComContextMenu caMenu = new RealComContextMenu();
            RealComToolStripMenuItem forwardingSmsItem = new RealComToolStripMenuItem();
            forwardingSmsItem.Name = "forwardingSmsItem";
            RealComToolStripMenuItem delSmsItem = new RealComToolStripMenuItem();
            delSmsItem.Name = "delSmsItem";

            RealComToolStripMenuItem sendSmsGroupItem = new RealComToolStripMenuItem();
            sendSmsGroupItem.Name = "sendSmsGroupItem";

            forwardingSmsItem.Text = "转发短信";
            delSmsItem.Text = "删除该条草稿";

            sendSmsGroupItem.Text = "群发短信";

            forwardingSmsItem.Image = CloudRealImage.getImage("image//contact/forwardingSms.png");
            delSmsItem.Image = CloudRealImage.getImage("image//contact/delSms.png");

            sendSmsGroupItem.Image = CloudRealImage.getImage("image//contact/sendSmsGroup.png");

            forwardingSmsItem.Click += new EventHandler(forwardingSmsItem_Click);
            delSmsItem.Click += new EventHandler(delSmsItem_Click);

            sendSmsGroupItem.Click += new EventHandler(sendSmsGroupItem_Click);

            caMenu.Items.AddRange(new ToolStripItem[]{
                forwardingSmsItem,
                sendSmsGroupItem,
                delSmsItem});
            return caMenu;
        }

        /// <summary>
        /// Only inviteItem and extractNum get names here. Of the items ContextMenuHandle looks up
        /// by name, this menu therefore offers only inviteItem.
        /// </summary>
        public RealComContextMenu creatRecContextMenu()
        {
            RealComContextMenu caMenu = new RealComContextMenu();

            RealComToolStripMenuItem chatItem = new RealComToolStripMenuItem();
            RealComToolStripMenuItem inviteItem = new RealComToolStripMenuItem();
            inviteItem.Name = "inviteItem";
            RealComToolStripMenuItem replySmsItem = new RealComToolStripMenuItem();
            RealComToolStripMenuItem forwardingSmsItem = new RealComToolStripMenuItem();
            RealComToolStripMenuItem extractNumItem = new RealComToolStripMenuItem();
            extractNumItem.Name = "extractNum";
            RealComToolStripMenuItem delSmsItem = new RealComToolStripMenuItem();

            RealComToolStripMenuItem createSmsItem = new RealComToolStripMenuItem();
            RealComToolStripMenuItem sendSmsGroupItem = new RealComToolStripMenuItem();

            RealComToolStripSeparator separator3 = new RealComToolStripSeparator();
            RealComToolStripSeparator separator4 = new RealComToolStripSeparator();
            RealComToolStripSeparator separator5 = new RealComToolStripSeparator();

            chatItem.Text = "瑞聊会话";
            inviteItem.Text = "邀请加入瑞聊";
            replySmsItem.Text = "回复短信";
            forwardingSmsItem.Text = "转发短信";
            extractNumItem.Text = "提取号码";
            delSmsItem.Text = "删除该条短信";

            createSmsItem.Text = "新建短信";
            sendSmsGroupItem.Text = "群发短信";

            chatItem.Image = CloudRealImage.getImage("image//contact/chat.png");
            inviteItem.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");
            replySmsItem.Image = CloudRealImage.getImage("image//contact/replySms.png");
            forwardingSmsItem.Image = CloudRealImage.getImage("image//contact/forwardingSms.png");
            extractNumItem.Image = CloudRealImage.getImage("image//contact/extractNum.png");
            delSmsItem.Image = CloudRealImage.getImage("image//contact/delSms.png");
            createSmsItem.Image = CloudRealImage.getImage("image//contact/createSms.png");
            sendSmsGroupItem.Image = CloudRealImage.getImage("image//contact/sendSmsGroup.png");

            chatItem.Click += new EventHandler(chatItem_Click);
            inviteItem.Click += new EventHandler(inviteItem_Click);
            replySmsItem.Click += new EventHandler(replySmsItem_Click);
            forwardingSmsItem.Click += new EventHandler(forwardingSmsItem_Click);
            extractNumItem.Click += new EventHandler(extractNumItem_Click);
            delSmsItem.Click += new EventHandler(delSmsItem_Click);

            createSmsItem.Click += new EventHandler(createSmsItem_Click);
            sendSmsGroupItem.Click += new EventHandler(sendSmsGroupItem_Click);

            caMenu.Items.AddRange(new ToolStripItem[]{
                chatItem, 
                separator3, 
                inviteItem,
                separator4,
                replySmsItem,
                forwardingSmsItem,
                extractNumItem,
                separator5,
                delSmsItem,

                createSmsItem,
                sendSmsGroupItem});
            return caMenu;
        }

        /// <summary>
        /// 创建多条目右键菜单
        /// </summary>
        /// <returns></returns>
        public RealComContextMenu CreateRightBtnMenu_ManyItems()
        {
            // Two actions on the marked set. Delete goes to delCheckedItem_Click. Invite reuses
            // inviteItem_Click, which switches to the multi-contact InviteForm when more than one
            // message is marked. ContextMenuHandle looks for the names delCheckedItem and
            // InviteCheckedItem.
            RealComContextMenu caMenu = new RealComContextMenu();
            RealComToolStripMenuItem itemDel = new RealComToolStripMenuItem();
            itemDel.Text = "删除选中的短信";
            itemDel.Image = CloudRealImage.getImage("image//contact/delSms.png");
            itemDel.Click += new EventHandler(delCheckedItem_Click);
            itemDel.Name = "delCheckedItem";

            RealComToolStripMenuItem item1 = new RealComToolStripMenuItem();
            item1.Text = "邀请加入瑞聊";
            item1.Name = "InviteCheckedItem";
            item1.Image = CloudRealImage.getImage("image//contact/openInviteImage.png");
            item1.Click += new EventHandler(inviteItem_Click);

            caMenu.Items.AddRange(new ToolStripItem[] { itemDel, item1 });

            return caMenu;
        }

        /// <summary>
        /// Group menu for a date or contact row; its one item acts on groupNodesList, which the
        /// right click has just filled.
        /// </summary>
        RealComContextMenu CreateRightBtnMenu_ParentNode()
        {
            RealComContextMenu caMenu = new RealComContextMenu();
            RealComToolStripMenuItem itemDel = new RealComToolStripMenuItem();
            itemDel.Text = "删除该组记录";
            itemDel.Name = "delCheckedItem";
            itemDel.Image = CloudRealImage.getImage("image//contact/removeThisContactImage.png");
            itemDel.Click += new EventHandler(delByGroup_Click);

            caMenu.Items.Add(itemDel);
            return caMenu;
        }

        /// <summary>
        /// Requests removal of every message collected by the last right click on a date or contact
        /// row. Nothing happens if the list is empty or the user cancels. Only requests are sent;
        /// no row is removed here.
        /// </summary>
        private void delByGroup_Click(object sender, EventArgs e)
        {
            if (groupNodesList == null || groupNodesList.Count == 0)
                return;

            RealComConfirmForm messsageForm = new RealComConfirmForm("确定删除该组记录?");
            messsageForm.ShowDialog();
            if (messsageForm.isSelectedOK)
            {
                for (int i = 0; i < groupNodesList.Count; i++)
                {
                    MessageBodyTreeNode body = groupNodesList[i] as MessageBodyTreeNode;
                    _sendPacketToMobileServer.sendRemoveMsgPacket(body.Msg.ID);
                }
                // Cleared so a later click cannot reuse the old group.
                groupNodesList.Clear();
            }

        }

        /// <summary>
        /// 获取鼠标当前选择节点
        /// </summary>
        /// <returns></returns>
        MessageBodyTreeNode GetCurrClickedNode()
        {
            // Returns the shown folder's selection only if it is a message row. A selected date or
            // contact row, no selection, or no checked button all give null.
            int currFloaderFlag = this.GetCurrFloader();
            MessageBodyTreeNode currClickedNode = null;
            if (currFloaderFlag == -1) return null;
            switch (currFloaderFlag)
            {
                case 1:
                    currClickedNode = resMessageTreeView.SelectedNode as MessageBodyTreeNode;
                    break;
                case 2:
                    currClickedNode = sendMessageTreeView.SelectedNode as MessageBodyTreeNode;
                    break;
                case 3:
                    currClickedNode = draftMessageTreeView.SelectedNode as MessageBodyTreeNode;
                    break;
                case 4:
                    currClickedNode = recMessageTreeView.SelectedNode as MessageBodyTreeNode;
                    break;
            }
            return currClickedNode;
        }

        /// <summary>
        /// Returns 1 for inbox, 2 for sent, 3 for drafts and 4 for trash, according to the checked
        /// radio button, and -1 when none is checked.
        /// </summary>
        private int GetCurrFloader()
        {
            if (resMessageRadioButton.Checked)
            {
                return 1;
            }
            else if (sendMessageRadioButton.Checked)
            {
                return 2;
            }
            else if (draftMessageRadioButton.Checked)
            {
                return 3;
            }
            else if (recMessageRadioButton.Checked)
            {
                return 4;
            }
            return -1;
        }

        /// <summary>
        /// 获取鼠标当前选择节点 - 坐标点
        /// </summary>
        /// <returns></returns>
        private TreeNode GetCurrClickedNode_ByPoint(Point pt)
        {
            // Hit-tests pt in the shown folder's tree; pt has to be in that tree's client
            // coordinates.
            int currFloaderFlag = this.GetCurrFloader();
            if (currFloaderFlag == -1) return null;
            TreeNode currClickedNode = null;
            switch (currFloaderFlag)
            {
                case 1:
                    currClickedNode = resMessageTreeView.GetNodeAt(pt);
                    break;
                case 2:
                    currClickedNode = sendMessageTreeView.GetNodeAt(pt);
                    break;
                case 3:
                    currClickedNode = draftMessageTreeView.GetNodeAt(pt);
                    break;
                case 4:
                    currClickedNode = recMessageTreeView.GetNodeAt(pt);
                    break;
            }
            return currClickedNode;
        }

        /// <summary>
        /// After confirmation, requests removal of every message in the shown folder's marked list.
        /// Only message rows ever enter those lists, which the direct cast relies on. An unmatched
        /// folder number keeps the empty new list, so nothing is sent.
        /// </summary>
        private void delCheckedItem_Click(object sender, EventArgs e)
        {
            RealComConfirmForm messsageForm = new RealComConfirmForm("确认删除所有选中的短信?");
            messsageForm.ShowDialog();
            if (messsageForm.isSelectedOK)
            {
                int currFloaderFlag = this.GetCurrFloader();
                ArrayList checkedNodeList = new ArrayList();
                switch (currFloaderFlag)
                {
                    case 1:
                        checkedNodeList = checkedNodeList_res;
                        break;
                    case 2:
                        checkedNodeList = checkedNodeList_send;
                        break;
                    case 3:
                        checkedNodeList = checkedNodeList_draft;
                        break;
                    case 4:
                        checkedNodeList = checkedNodeList_rec;
                        break;
                }
                for (int i = 0; i < checkedNodeList.Count; i++)
                {
                    MessageBodyTreeNode body = (MessageBodyTreeNode)checkedNodeList[i];
                    _sendPacketToMobileServer.sendRemoveMsgPacket(body.Msg.ID.ToString());
                }
            }
        }

        /// <summary>
        /// 打开会话窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chatItem_Click(object sender, EventArgs e)
        {
            // The guard passes if any tree has a message selected, but GetCurrClickedNode then
            // reads only the shown folder. The null test stops the call when that folder's
            // selection is not a message.
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
                || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
                || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
                || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode currClickedNode = GetCurrClickedNode();
                if (currClickedNode == null) return;

                // false opens the conversation without attaching the message.
                openChatFormAction(currClickedNode, false);
            }
        }

        /// <summary>
        /// 打开邀请界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inviteItem_Click(object sender, EventArgs e)
        {
            // Allows one invite window per address. Its Name is InviteForm_ followed by the
            // address, and if such a window is open it is brought forward with Activate and
            // Common_s.ShowWindow_InStyle instead of a second one opening.
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
               || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
               || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
               || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode currClickedNode = GetCurrClickedNode();
                String formName = "InviteForm_" + currClickedNode.Msg.ADR;
                var form_ = Common_s.IsFormExistByFormName(formName);
                if (form_ != null)
                {
                    var iForm_ = (InviteForm)form_;
                    iForm_.Activate();
                    Common_s.ShowWindow_InStyle(iForm_.Handle, 1);
                }
                else
                {
                    ArrayList checkedNodeList = new ArrayList();
                    int currFloaderFlag = this.GetCurrFloader();
                    switch (currFloaderFlag)
                    {
                        case 1:
                            checkedNodeList = checkedNodeList_res;
                            break;
                        case 2:
                            checkedNodeList = checkedNodeList_send;
                            break;
                        case 3:
                            checkedNodeList = checkedNodeList_draft;
                            break;
                        case 4:
                            checkedNodeList = checkedNodeList_rec;
                            break;
                    }
                    // With zero or one marked message, only the selected message's address is
                    // invited. With two or more, the contact and status tables are built from the
                    // whole marked list. Either way the window is named after the right-clicked
                    // address, so a later invite from that address finds this window.
                    if (checkedNodeList.Count <= 1)
                    {
                        var iForm = new InviteForm(_sendPacketToMobileServer,
                            currClickedNode.Msg);
                        iForm.Show();
                        // The name is set after Show; only later calls of IsFormExistByFormName
                        // need it.
                        iForm.Name = formName;
                    }
                    else
                    {
                        var iForm = new InviteForm(_sendPacketToMobileServer,
                            GetCheckedContactsCard(),
                            GetCheckedContactsStatus());
                        iForm.Show();
                        iForm.Name = formName;
                    }
                }

            }
        }

        /// <summary>
        /// Turns the marked messages into a table of vCards keyed by UniqueId. A known number uses
        /// its phone-book card, so several messages from one contact give one entry. An unknown
        /// number gets a new card with the message's FN as name, the address as phone and "tel:"
        /// plus the address as id, so several messages from one number give one entry and no
        /// contact's numeric id is taken. Returns null when nothing is marked.
        /// </summary>
        private Hashtable GetCheckedContactsCard()
        {
            int currFloaderFlag = this.GetCurrFloader();
            var checkedNodeList = new ArrayList();
            switch (currFloaderFlag)
            {
                case 1:
                    checkedNodeList = checkedNodeList_res;
                    break;
                case 2:
                    checkedNodeList = checkedNodeList_send;
                    break;
                case 3:
                    checkedNodeList = checkedNodeList_draft;
                    break;
                case 4:
                    checkedNodeList = checkedNodeList_rec;
                    break;
            }
            if (checkedNodeList == null || checkedNodeList.Count <= 0) return null;
            var hcs = new Hashtable();
            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                var cnLevel2 = checkedNodeList[i] as CloudRealTreeNode;
                var nm = cnLevel2 as MessageBodyTreeNode;
                if (nm != null)
                {
                    var phoneNum = nm.Msg.ADR;
                    vCard vCard;
                    if (_form1.HtPhoneNumVcards.Contains(phoneNum))
                    {
                        vCard = (vCard)_form1.HtPhoneNumVcards[phoneNum];
                        if (!hcs.Contains(vCard.UniqueId))
                        {
                            hcs.Add(vCard.UniqueId, vCard);
                        }
                    }
                    else
                    {
                        vCard = new vCard { FormattedName = nm.Msg.FN };
                        vCard.Phones.Add(new vCardPhone(nm.Msg.ADR));
                        vCard.UniqueId = "tel:" + phoneNum;
                        if (!hcs.Contains(vCard.UniqueId))
                        {
                            hcs.Add(vCard.UniqueId, vCard);
                        }
                    }
                }
            }

            return hcs;
        }

        /// <summary>
        /// Builds the matching chat-state table keyed by address. Known addresses reuse their
        /// ContactChatObj; unknown ones get a new one in the unRegist state, with the message's FN
        /// as phone-book name. A repeated address keeps its first entry.
        /// </summary>
        private Hashtable GetCheckedContactsStatus()
        {
            int currFloaderFlag = this.GetCurrFloader();
            var checkedNodeList = new ArrayList();
            switch (currFloaderFlag)
            {
                case 1:
                    checkedNodeList = checkedNodeList_res;
                    break;
                case 2:
                    checkedNodeList = checkedNodeList_send;
                    break;
                case 3:
                    checkedNodeList = checkedNodeList_draft;
                    break;
                case 4:
                    checkedNodeList = checkedNodeList_rec;
                    break;
            }
            if (checkedNodeList == null || checkedNodeList.Count <= 0) return null;
            var hcs = new Hashtable();
            for (int i = 0; i < checkedNodeList.Count; i++)
            {
                var cnLevel2 = checkedNodeList[i] as CloudRealTreeNode;
                var nm = cnLevel2 as MessageBodyTreeNode;
                if (nm != null)
                {
                    if (_form1.HtPhoneChatStateR.Contains(nm.Msg.ADR))
                    {
                        if (!hcs.Contains(nm.Msg.ADR))
                        {
                            hcs.Add(nm.Msg.ADR, _form1.HtPhoneChatStateR[nm.Msg.ADR] as ContactChatObj);
                        }
                    }
                    else
                    {
                        var ccObj = new ContactChatObj {NameInPhone = nm.Msg.FN,onlineState = ContactChatObj.OnlineState.unRegist, phoneNumber = nm.Msg.ADR};
                        if (!hcs.Contains(ccObj.phoneNumber))
                        {
                            hcs.Add(ccObj.phoneNumber, ccObj);
                        }
                    }

                }
            }
            return hcs;
        }

        /// <summary>
        /// Marks every unread inbox message read. Only the inbox menu carries this item.
        /// </summary>
        private void modiToReadItem_Click(object sender, EventArgs e)
        {
            ModifyUnReadSmsToRead(resMessageTreeView);
        }

        /// <summary>
        /// Opens a non-modal SMS form addressed to the message's sender, named from the phone book
        /// when a card exists, with 4 as its third argument.
        /// </summary>
        private void replySmsItem_Click(object sender, EventArgs e)
        {
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
                || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
                || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
                || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode currClickedNode = GetCurrClickedNode();

                string strName = currClickedNode.Msg.ADR;
                if (_form1.HtPhoneNumVcards[currClickedNode.Msg.ADR] != null)
                {
                    strName = ((vCard)_form1.HtPhoneNumVcards[currClickedNode.Msg.ADR]).FormattedName;
                }
                SendSMSForm sendForm = new SendSMSForm(_htvcard, currClickedNode.Msg.ADR, 4, strName, _sendPacketToMobileServer);
                sendForm.Show();
            }
        }

        /// <summary>
        /// Opens a non-modal SMS form with no recipient, the message body filled in, and 2 as its
        /// third argument.
        /// </summary>
        private void forwardingSmsItem_Click(object sender, EventArgs e)
        {
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
                || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
                || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
                || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode currClickedNode = GetCurrClickedNode();

                var fn = currClickedNode.Msg.FN;
                if (fn.Equals("未知") || fn.Equals("null"))
                {
                    fn = currClickedNode.Msg.ADR;
                }
                SendSMSForm sendForm = new SendSMSForm(_htvcard, null, 2, null, currClickedNode.Msg.BODY, _sendPacketToMobileServer);
                sendForm.Show();
            }
        }

        /// <summary>
        /// 号码提取菜单项点击处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void extractNumItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Asks for confirmation, then sends the removal request for the shown folder's selected
        /// message.
        /// </summary>
        private void delSmsItem_Click(object sender, EventArgs e)
        {
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
                || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
                || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
                || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                RealComConfirmForm messsageForm = new RealComConfirmForm("确定删除短信?");
                messsageForm.ShowDialog();
                if (messsageForm.isSelectedOK)
                {
                    MessageBodyTreeNode currClickedNode = GetCurrClickedNode();
                    _sendPacketToMobileServer.sendRemoveMsgPacket(currClickedNode.Msg.ID);
                }
            }
        }

        /// <summary>
        /// Opens an empty SMS form modally, with 1 as its third argument; the selected message only
        /// decides whether the item does anything.
        /// </summary>
        private void createSmsItem_Click(object sender, EventArgs e)
        {
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
                || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
                || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
                || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode currClickedNode = GetCurrClickedNode();
                SendSMSForm sendForm = new SendSMSForm(_htvcard, null, 1, null, null, _sendPacketToMobileServer);
                sendForm.ShowDialog();
            }
        }

        /// <summary>
        /// Opens a non-modal SMS form with no recipient and 3 as its third argument.
        /// </summary>
        private void sendSmsGroupItem_Click(object sender, EventArgs e)
        {
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
                || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
                || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
                || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode currClickedNode = GetCurrClickedNode();
                SendSMSForm sendForm = new SendSMSForm(_htvcard, null, 3, null, null, _sendPacketToMobileServer);
                sendForm.Show();
            }
        }

        /// <summary>
        /// Asks the phone, through sendCall_androidPacket, to call the address of the selected
        /// inbox message.
        /// </summary>
        private void resCallMessageItem_Click(object sender, EventArgs e)
        {
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode mp = resMessageTreeView.SelectedNode as MessageBodyTreeNode;
                _sendPacketToMobileServer.sendCall_androidPacket(mp.Msg.ADR);
            }
        }

        /// <summary>
        /// 全部选中项的删除功能
        /// </summary>
        private void removeCheckedMessageItem_Click(object sender, EventArgs e)
        {
            // Picks the tree through _htMsgTreeView by the selected message's type. It then
            // requests removal of every message under each checked date row, and, in date rows
            // that are not checked, under each checked contact row. No row is removed here.
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
                || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
                || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
                || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode mp = GetCurrClickedNode();

                int num = 0;
                num = PelbeRia.Common.getMessageTypeByMsg(mp.Msg);
                if (_htMsgTreeView[num] != null)
                {
                    CloudRealTreeView _cloudRealTreeView = _htMsgTreeView[num] as CloudRealTreeView;
                    for (int i = 0; i < _cloudRealTreeView.Nodes.Count; i++)
                    {
                        if (_cloudRealTreeView.Nodes[i] is DateMessageTreeNode)
                        {
                            DateMessageTreeNode cloudRealTreeNode = _cloudRealTreeView.Nodes[i] as DateMessageTreeNode;
                            if (cloudRealTreeNode.IsChecked)
                            {
                                foreach (MessageControlTreeNode msgControlTreeNode in cloudRealTreeNode.Nodes)
                                {
                                    if (msgControlTreeNode != null)
                                    {
                                        foreach (MessageBodyTreeNode body in msgControlTreeNode.Nodes)
                                        {
                                            _sendPacketToMobileServer.sendRemoveMsgPacket(body.Msg.ID);

                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (MessageControlTreeNode msgControlTreeNode in cloudRealTreeNode.Nodes)
                                {
                                    if (msgControlTreeNode != null)
                                    {
                                        if (msgControlTreeNode.IsChecked)
                                        {
                                            foreach (MessageBodyTreeNode body in msgControlTreeNode.Nodes)
                                            {
                                                _sendPacketToMobileServer.sendRemoveMsgPacket(body.Msg.ID);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void addExtractNumItemSubMenu(RealComToolStripMenuItem itemSender, SMSMessage _msg)
        {
            // Returns at once for a missing item, such as the draft menu's absent extractNum, or a
            // missing message.
            if (itemSender == null || _msg == null) return;

            var conMenu = new RealComContextMenu();
            // The body and the address are joined with '#' and searched as one string, so numbers
            // from both end up in one list.
            var numbs = Common_s.getNumbersInStr(_msg.BODY + "#" + _msg.ADR);
            if (!(numbs.Count > 0))//若短信无提取号码则禁用菜单项
            {
                // With no numbers found, the item is disabled instead of getting a submenu.
                itemSender.Enabled = false;
            }
            else
            {
                if (numbs.Count >= 1)
                {
                    // Each number gets its own entry, whose text is the number itself;
                    // menuItemMouseEnter later reads that text.
                    for (int i = 0; i < numbs.Count; i++)
                    {
                        var extractNumItem = new RealComToolStripMenuItem();
                        extractNumItem.Text = numbs[i];
                        addSunConMenu_GetNum(extractNumItem, extractNumItem.Text);
                        conMenu.Items.Add(extractNumItem);
                    }
                    itemSender.DropDown = conMenu;
                    // Entering the item opens its dropdown through menuItemMouseEnter, which also
                    // stores the item's text in _currGetNum. The number entries overwrite that
                    // with their own text when entered.
                    itemSender.EventHandlerMouseEnter += menuItemMouseEnter;
                }
            }
        }

        /// <summary>
        /// Gives one extracted number its own action submenu (chat, send SMS, call, save as
        /// contact). Send, call and save are disabled when num fails Common_s.CheckIsTelephoneNum
        /// or the phone is not linked locally. Save alone is disabled when the number is already in
        /// HtPhoneNums.
        /// </summary>
        public void addSunConMenu_GetNum(RealComToolStripMenuItem itemSender, string num)
        {
            if (itemSender == null || num == string.Empty) return;

            // _currGetNum is cleared while the menus are built, so no action runs on a number from
            // an earlier menu until the pointer enters a number entry.
            _currGetNum = string.Empty;

            var subconMenu = new RealComContextMenu();

            subconMenu = CreateConMenu_GetNum();
            itemSender.DropDown = subconMenu;

            // Entering a number entry stores its text as the current number and opens its action
            // submenu.
            itemSender.EventHandlerMouseEnter += new EventHandler(menuItemMouseEnter);

            #region 处理菜单项是否可用
            if (!(Common_s.CheckIsTelephoneNum(num)) || !_form1.IsLocalConnect_)
            {
                var item1 = Common_s.GetCorrespondingMenuItem(subconMenu, "sendSmsItem");
                item1.Enabled = false;
                var item2 = Common_s.GetCorrespondingMenuItem(subconMenu, "makeCallItem");
                item2.Enabled = false;
                var item3 = Common_s.GetCorrespondingMenuItem(subconMenu, "addContactItem");
                item3.Enabled = false;
            }
            else
            {
                bool isExistInContactBook = IsExistInContactBook(num);
                if (isExistInContactBook)
                {
                    var item3 = Common_s.GetCorrespondingMenuItem(subconMenu, "addContactItem");
                    item3.Enabled = false;
                }
            }
            #endregion
        }

        /// <summary>
        /// Action submenu for one number. Only the three items that may be disabled get names, so
        /// the chat item is always enabled.
        /// </summary>
        public RealComContextMenu CreateConMenu_GetNum()
        {
            RealComContextMenu caMenu = new RealComContextMenu();

            RealComToolStripMenuItem chatItem = new RealComToolStripMenuItem();
            RealComToolStripMenuItem sendSmsItem = new RealComToolStripMenuItem();
            sendSmsItem.Name = "sendSmsItem";
            RealComToolStripMenuItem makeCallItem = new RealComToolStripMenuItem();
            makeCallItem.Name = "makeCallItem";
            RealComToolStripMenuItem addContactItem = new RealComToolStripMenuItem();
            addContactItem.Name = "addContactItem";

            RealComToolStripSeparator separator3 = new RealComToolStripSeparator();

            chatItem.Text = "瑞聊会话";
            sendSmsItem.Text = "发送短信";
            makeCallItem.Text = "呼叫";
            addContactItem.Text = "存为联系人";

            chatItem.Click += new EventHandler(chatItem_GetNum_Click);
            sendSmsItem.Click += new EventHandler(sendSmsItem_GetNum_Click);
            makeCallItem.Click += new EventHandler(makeCallItem_GetNum_Click);
            addContactItem.Click += new EventHandler(addContactItem_GetNum_Click);

            chatItem.Image = CloudRealImage.getImage("image//contact/chat.png");
            sendSmsItem.Image = CloudRealImage.getImage("image//contact/openSendMessageImage.png");
            makeCallItem.Image = CloudRealImage.getImage("image//contact/makeCall.PNG");
            addContactItem.Image = CloudRealImage.getImage("image//contact/addCon.png");

            caMenu.Items.AddRange(new ToolStripItem[]{
                chatItem, 
                sendSmsItem, 
                makeCallItem,
                separator3,
                addContactItem});
            return caMenu;
        }

        /// <summary>
        /// Runs only after a number entry has been entered, and opens the chat of that number while a
        /// message is selected.
        /// </summary>
        private void chatItem_GetNum_Click(object sender, EventArgs e)
        {
            if (_currGetNum == string.Empty) return;
            string strName = string.Empty;
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
                || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
                || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
                || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode currClickedNode = GetCurrClickedNode();
                if (currClickedNode == null) return;

                _form1.openChatFormAction(_currGetNum);
            }
        }

        /// <summary>
        /// Opens a modal SMS form to the hovered number, titled with its phone-book name when one
        /// exists. When no tree has a message selected, strName stays empty but the form still
        /// opens.
        /// </summary>
        private void sendSmsItem_GetNum_Click(object sender, EventArgs e)
        {
            if (_currGetNum == string.Empty) return;
            string strName = string.Empty;
            if (resMessageTreeView.SelectedNode is MessageBodyTreeNode
                || sendMessageTreeView.SelectedNode is MessageBodyTreeNode
                || draftMessageTreeView.SelectedNode is MessageBodyTreeNode
                || recMessageTreeView.SelectedNode is MessageBodyTreeNode)
            {
                MessageBodyTreeNode currClickedNode = GetCurrClickedNode();
                string fn = _currGetNum;
                if (_form1.HtPhoneNumVcards[_currGetNum] != null)
                    fn = ((vCard)_form1.HtPhoneNumVcards[_currGetNum]).FormattedName;

                strName = fn;
            }

            SendSMSForm sendForm = new SendSMSForm(_htvcard, _currGetNum, 1, strName, _sendPacketToMobileServer);
            sendForm.ShowDialog();
        }

        /// <summary>
        /// Opens the modal dialling form for the hovered number.
        /// </summary>
        private void makeCallItem_GetNum_Click(object sender, EventArgs e)
        {
            if (_currGetNum == string.Empty) return;
            PNumberForm pnform = new PNumberForm(_currGetNum, _sendPacketToMobileServer);
            pnform.ShowDialog();
        }

        private void addToExistContactItem_GetNum_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads Common_s.CurrConCard with the hovered number as its only phone, typed as cellular,
        /// then hands over to the handler supplied through EventHandlerAddCon.
        /// </summary>
        private void addContactItem_GetNum_Click(object sender, EventArgs e)
        {
            if (_form1 == null) return;
            vCardPhone phone = new vCardPhone(_currGetNum, vCardPhoneTypes.Cellular);
            Common_s.CurrConCard.Phones.Clear();
            Common_s.CurrConCard.Phones.Add(phone);

            _eventHandlerAddCon(sender, e);
        }
        #endregion

        /// <summary>
        /// Opens the dialling form for the number shown as the clicked item's text and links it to
        /// the main window.
        /// </summary>
        private void getNumber_Click(object sender, EventArgs e)
        {
            PNumberForm pnform = new PNumberForm(((sender as RealComToolStripMenuItem).Text), _sendPacketToMobileServer);
            pnform.MainForm = _form1;
            pnform.ShowDialog();
        }

        /// <summary>
        /// Records the hovered item's text as the current number and opens its submenu. Every
        /// number action reads _currGetNum, so the last entry hovered decides which number they act
        /// on.
        /// </summary>
        private void menuItemMouseEnter(object sender, EventArgs e)
        {
            var tssenderItems = sender as RealComToolStripMenuItem;
            if (tssenderItems == null) return;
            _currGetNum = tssenderItems.Text;
            tssenderItems.ShowDropDown();
        }

        /// <summary>
        /// Delegate shape used to re-enter threadRemoveMessage on the UI thread.
        /// </summary>
        delegate void callMeRemoveMessage(string strMsgId);
        /// <summary>
        /// 多线程任性删除短信
        /// </summary>
        /// <param name="strMsgId"></param>
        public void threadRemoveMessage(string strMsgId)
        {
            // Removes one message's row from its folder tree on the UI thread. The message has to
            // still be in _htMessages, because its date, type and address locate the date row,
            // contact row and message row; an unknown ID changes nothing.
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeRemoveMessage(threadRemoveMessage), new object[] { strMsgId });
            }
            else
            {
                string ADR = "";
                if (_htMessages[strMsgId] != null)
                {
                    SMSMessage delMsg = _htMessages[strMsgId] as SMSMessage;

                    long date = 0;
                    date = PelbeRia.Common.getMessageDateByMsg(delMsg);

                    int num = 0;
                    num = PelbeRia.Common.getMessageTypeByMsg(delMsg);

                    ADR = delMsg.ADR;

                    if (_htMsgTreeView[num] != null)
                    {
                        CloudRealTreeView _cloudRealTreeView = _htMsgTreeView[num] as CloudRealTreeView;
                        for (int i = 0; i < _cloudRealTreeView.Nodes.Count; i++)
                        {
                            if (_cloudRealTreeView.Nodes[i] is DateMessageTreeNode)
                            {
                                DateMessageTreeNode cloudRealTreeNode = _cloudRealTreeView.Nodes[i] as DateMessageTreeNode;
                                // Date rows are matched on the same day count that
                                // getMessageDateByMsg gives for the message.
                                if (cloudRealTreeNode.LongDate == date)
                                {
                                    foreach (MessageControlTreeNode msgControlTreeNode in cloudRealTreeNode.Nodes)
                                    {
                                        if (msgControlTreeNode != null)
                                        {
                                            if (msgControlTreeNode.AddressNumber.Equals(delMsg.ADR))
                                            {
                                                foreach (MessageBodyTreeNode body in msgControlTreeNode.Nodes)
                                                {
                                                    if (body.Msg.ID == delMsg.ID)
                                                    {
                                                        // When the message is its contact's only one, the
                                                        // contact row goes; when that contact is also the
                                                        // date's only one, the whole date row goes. Example:
                                                        // a date holds contact A with 1 message and B with
                                                        // 3, count 4. Deleting A's message removes row A,
                                                        // and the date shows 3.
                                                        if (msgControlTreeNode.Nodes.Count == 1)
                                                        {
                                                            // The row leaves the marked list here too, as in the branch below.
                                                            RemoveNodeFromCheckedList(body);
                                                            if (cloudRealTreeNode.Nodes.Count == 1)
                                                            {
                                                                _cloudRealTreeView.Nodes.Remove(cloudRealTreeNode);
                                                            }
                                                            else
                                                            {
                                                                cloudRealTreeNode.Nodes.Remove(msgControlTreeNode);
                                                                cloudRealTreeNode.MessCount--;
                                                                int count = cloudRealTreeNode.MessCount;
                                                                cloudRealTreeNode.updateCount(count);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Otherwise only the message row goes, and both the
                                                            // contact's and the date's counts drop by one. The
                                                            // row is also dropped from the marked list of the
                                                            // folder shown now.
                                                            msgControlTreeNode.Nodes.Remove(body);
                                                            msgControlTreeNode.updateCount(msgControlTreeNode.Nodes.Count);
                                                            cloudRealTreeNode.MessCount--;
                                                            int count = cloudRealTreeNode.MessCount;
                                                            cloudRealTreeNode.updateCount(count);

                                                            CloudRealTreeNode cloudRealTreeNodeTemp = body as CloudRealTreeNode;
                                                            RemoveNodeFromCheckedList(cloudRealTreeNodeTemp);
                                                        }
                                                        // The table entry goes only after a row was found
                                                        // and removed, so a message that is in no tree stays
                                                        // in _htMessages.
                                                        _htMessages.Remove(delMsg.ID.ToString());
                                                        // break leaves only the message loop; the outer
                                                        // loops keep scanning the remaining contact and date
                                                        // rows.
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegate shape used to re-enter threadAddMessage on the UI thread.
        /// </summary>
        delegate void callMeAddMessage(SMSMessage mes);
        /// <summary>
        /// 多线程任性添加短信
        /// </summary>
        /// <param name="mes"></param>
        public void threadAddMessage(SMSMessage mes)
        {
            // Inserts one message on the UI thread into the tree registered for its type. Date
            // rows stay newest first, and the new message and any new contact row go to the top of
            // their groups. Example: with date rows 20, 18 and 15, a message dated 19 stops at 18,
            // the first older row, and a new date row is inserted there, giving 20, 19, 18, 15.
            // Dated 18 it joins that row; dated 10 it finds no older row and is appended at the
            // end.
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeAddMessage(threadAddMessage), new object[] { mes });
            }
            else
            {
                long date = 0;
                date = PelbeRia.Common.getMessageDateByMsg(mes);

                int num = 0;
                num = PelbeRia.Common.getMessageTypeByMsg(mes);

                int item = 0;
                //收件
                CloudRealTreeView _cloudRealTreeView = _htMsgTreeView[num] as CloudRealTreeView;

                // Same name rule as drawDatePanel: anonymous label for "null" or blank, phone-book
                // name when a card matches.
                string strMsgName = mes.ADR;
                    if (mes.ADR.Equals("null") || string.IsNullOrWhiteSpace(mes.ADR))
                    {
                        strMsgName = "匿名";
                    }

                if (_form1.HtPhoneNumVcards[mes.ADR] != null)
                    strMsgName = ((vCard)_form1.HtPhoneNumVcards[mes.ADR]).FormattedName;

                if (_cloudRealTreeView != null)
                {
                    for (int i = 0; i < _cloudRealTreeView.Nodes.Count; i++)
                    {
                        if (_cloudRealTreeView.Nodes[i] is DateMessageTreeNode)
                        {
                            DateMessageTreeNode cloudRealTreeNode = _cloudRealTreeView.Nodes[i] as DateMessageTreeNode;
                            // A date row for the same day already exists, so the message joins it.
                            if (cloudRealTreeNode.LongDate == date)
                            {
                                foreach (MessageControlTreeNode msgControlTreeNode in cloudRealTreeNode.Nodes)
                                {
                                    // An existing contact row for this address gets the message at
                                    // its top, and both counts grow by one.
                                    if (msgControlTreeNode.AddressNumber.Equals(mes.ADR))
                                    {
                                        MessageBodyTreeNode messageBodyTreeNode = new MessageBodyTreeNode(mes);
                                        msgControlTreeNode.Nodes.Insert(0, messageBodyTreeNode);
                                        msgControlTreeNode.updateCount(msgControlTreeNode.Nodes.Count);
                                        msgControlTreeNode.updateCount(msgControlTreeNode.Nodes.Count);
                                        cloudRealTreeNode.MessCount++;
                                        int count = cloudRealTreeNode.MessCount;
                                        cloudRealTreeNode.updateCount(count);
                                        item = 1;
                                        break;
                                    }
                                }
                                // No contact row for this address yet, so a new one with a count
                                // of 1 goes to the top of the date group.
                                if (item == 0)
                                {
                                    MessageControlTreeNode messageControlTreeNode = new MessageControlTreeNode(strMsgName, mes.ADR, 1);
                                    MessageBodyTreeNode messageBodyTreeNode = new MessageBodyTreeNode(mes);
                                    messageControlTreeNode.Nodes.Insert(0, messageBodyTreeNode);
                                    messageControlTreeNode.updateCount(messageControlTreeNode.Nodes.Count);
                                    cloudRealTreeNode.Nodes.Insert(0, messageControlTreeNode);
                                    cloudRealTreeNode.updateCount(cloudRealTreeNode.Nodes.Count);
                                    cloudRealTreeNode.MessCount++;
                                    int count = cloudRealTreeNode.MessCount;
                                    cloudRealTreeNode.updateCount(count);
                                    item = 1;
                                    break;
                                }
                                else
                                {
                                    // The matching date row was handled, so the search ends.
                                    break;
                                }
                            }
                            else if (cloudRealTreeNode.LongDate < date)
                            {
                                DateMessageTreeNode dateMessageTreeNode = new DateMessageTreeNode(date, 1);
                                MessageControlTreeNode messageControlTreeNode = new MessageControlTreeNode(strMsgName, mes.ADR, 1);
                                MessageBodyTreeNode messageBodyTreeNode = new MessageBodyTreeNode(mes);
                                messageControlTreeNode.Nodes.Insert(0, messageBodyTreeNode);
                                messageControlTreeNode.updateCount(messageControlTreeNode.Nodes.Count);
                                dateMessageTreeNode.Nodes.Insert(0, messageControlTreeNode);
                                dateMessageTreeNode.updateCount(dateMessageTreeNode.Nodes.Count);
                                _cloudRealTreeView.Nodes.Insert(i, dateMessageTreeNode);
                                item = 1;
                                break;
                            }
                        }
                    }
                    // No same or older date was found, so the message is the oldest and its new
                    // date row goes to the end.
                    if (item == 0)
                    {
                        DateMessageTreeNode dateMessageTreeNode = new DateMessageTreeNode(date, 1);
                        MessageControlTreeNode messageControlTreeNode = new MessageControlTreeNode(strMsgName, mes.ADR, 1);
                        MessageBodyTreeNode messageBodyTreeNode = new MessageBodyTreeNode(mes);
                        messageControlTreeNode.Nodes.Insert(0, messageBodyTreeNode);
                        messageControlTreeNode.updateCount(messageControlTreeNode.Nodes.Count);
                        dateMessageTreeNode.Nodes.Insert(0, messageControlTreeNode);
                        dateMessageTreeNode.updateCount(dateMessageTreeNode.Nodes.Count);
                        int count = _cloudRealTreeView.Nodes.Count;
                        _cloudRealTreeView.Nodes.Insert(count, dateMessageTreeNode);
                    }
                }
            }
        }

        /// <summary>
        /// 将某节点从选中的节点集合中删除
        /// </summary>
        /// <param name="node"></param>
        private void RemoveNodeFromCheckedList(CloudRealTreeNode node)
        {
            // Uses the marked list of the folder shown now, not of the tree the row came from. A
            // row that is not in that list is left alone.
            int curFladerFlag = GetCurrFloader();
            ArrayList checkedNodeList = null;
            switch (curFladerFlag)
            {
                case 1:
                    checkedNodeList = checkedNodeList_res;
                    break;
                case 2:
                    checkedNodeList = checkedNodeList_send;
                    break;
                case 3:
                    checkedNodeList = checkedNodeList_draft;
                    break;
                case 4:
                    checkedNodeList = checkedNodeList_rec;
                    break;
            }
            if (checkedNodeList == null || checkedNodeList.Count == 0 || node == null || !checkedNodeList.Contains(node)) return;
            checkedNodeList.Remove(node);
        }

        /// <summary>
        /// 集合类型文件夹的解释信息
        /// </summary>
        public void freshExplan()
        {
            // Toggles the shown folder between collapsed and expanded views. The first call for a
            // folder expands everything and selects the first date row. Later calls, when any date
            // row is open, record which ones are open and collapse all; when every row is closed,
            // they expand from the recorded list. Example: rows 0 and 2 are open, so a call
            // records 0 and 2 and collapses; the next call expands rows 0 and 2 and selects row 0.
            CloudRealTreeView crvTemp = null;
            ArrayList explanList = null;
            bool blnIsFirstExplan = false;
            int curFloaderFlag = GetCurrFloader();
            switch (curFloaderFlag)
            {
                case 1:
                    crvTemp = resMessageTreeView;
                    explanList = _explanList_res;
                    blnIsFirstExplan = _isFirstExplan_res;
                    break;
                case 2:
                    crvTemp = sendMessageTreeView;
                    explanList = _explanList_send;
                    blnIsFirstExplan = _isFirstExplan_send;
                    break;
                case 3:
                    crvTemp = draftMessageTreeView;
                    explanList = _explanList_draft;
                    blnIsFirstExplan = _isFirstExplan_draft;
                    break;
                case 4:
                    crvTemp = recMessageTreeView;
                    explanList = _explanList_rec;
                    blnIsFirstExplan = _isFirstExplan_rec;
                    break;
            }


            // An empty tree returns before anything is recorded or changed, so the first-run flag
            // stays set until the folder has rows.
            if (crvTemp.Nodes.Count == 0) return;
            var blnIsFindExpanedNode = false;
            for (int i = 0; i < crvTemp.Nodes.Count; i++)
            {
                if (crvTemp.Nodes[i] is DateMessageTreeNode)
                {
                    var currDmNode = crvTemp.Nodes[i] as DateMessageTreeNode;
                    if (currDmNode.IsExpanded)
                    {
                        blnIsFindExpanedNode = true;
                        break;
                    }
                }
            }
            // The saved list is replaced only when something is open, so a collapsed tree keeps
            // the list from the previous collapse.
            if (blnIsFindExpanedNode)//存储看到第几个节点了
            {
                explanList.Clear();
                for (int i = 0; i < crvTemp.Nodes.Count; i++)
                {
                    if (crvTemp.Nodes[i] is DateMessageTreeNode)
                    {
                        var currDmNode = crvTemp.Nodes[i] as DateMessageTreeNode;
                        if (currDmNode.IsExpanded)
                        {
                            explanList.Add(i);
                        }
                    }
                }
            }

            // blnIsFirstExplan is a local copy, so SetIsFirstExplan has to write the cleared value
            // back to the folder's own field.
            if (blnIsFirstExplan)//强制展开第一个节点
            {
                blnIsFirstExplan = false;
                SetIsFirstExplan(curFloaderFlag, blnIsFirstExplan);
                crvTemp.ExpandAll();
                var dmNodeTemp = crvTemp.Nodes[0] as DateMessageTreeNode;
                crvTemp.SelectedNode = dmNodeTemp;
                crvTemp.Nodes[0].EnsureVisible();
            }
            else
            {
                if (blnIsFindExpanedNode)
                {
                    crvTemp.CollapseAll();
                    crvTemp.SelectedNode = crvTemp.Nodes[0];
                }
                else
                {
                    // Layout is suspended while many rows expand, then resumed once at the end.
                    crvTemp.SuspendLayout();
                    int firstNode = 0;
                    for (int i = 0; i < explanList.Count; i++)
                    {
                        // With an empty list, or no saved row that still exists, firstNode stays
                        // 0, so the first row is selected; the inner loop also calls ExpandAll on
                        // every top-level CloudRealTreeNode.
                        int currNode = (int)explanList[i];
                        if (currNode >= crvTemp.Nodes.Count)
                        {
                            continue;
                        }
                        firstNode = (int)explanList[0];
                        (crvTemp.Nodes[currNode] as DateMessageTreeNode).Expand();
                        for (int k = 0; k < crvTemp.Nodes.Count; k++)
                        {
                            if (crvTemp.Nodes[k] is CloudRealTreeNode)
                            {
                                CloudRealTreeNode messNode = (CloudRealTreeNode)crvTemp.Nodes[k];
                                messNode.ExpandAll();
                            }
                        }
                    }
                    crvTemp.SelectedNode = crvTemp.Nodes[firstNode];
                    crvTemp.Nodes[firstNode].EnsureVisible();
                    crvTemp.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// 设置强制展开
        /// </summary>
        /// <param name="floaderFlag"></param>
        /// <param name="value"></param>
        private void SetIsFirstExplan(int floaderFlag, bool value)
        {
            // Folder numbers outside 1 to 4 are ignored.
            if (floaderFlag <= 0 || floaderFlag > 4) return;
            switch (floaderFlag)
            {
                case 1:
                    _isFirstExplan_res = value;
                    break;
                case 2:
                    _isFirstExplan_send = value;
                    break;
                case 3:
                    _isFirstExplan_draft = value;
                    break;
                case 4:
                    _isFirstExplan_rec = value;
                    break;
            }
        }

        delegate void callMeFresh();
        /// <summary>
        /// Empties all four trees on the UI thread. The same tree objects stay registered in
        /// _htMsgTreeView, so later drawDatePanel and threadAddMessage calls refill them.
        /// </summary>
        public void threadFreshInitTreeView()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMeFresh(threadFreshInitTreeView));
            }
            else
            {
                resMessageTreeView.Nodes.Clear();
                sendMessageTreeView.Nodes.Clear();
                draftMessageTreeView.Nodes.Clear();
                recMessageTreeView.Nodes.Clear();
            }
        }

        /// <summary>
        /// 判断那个短信列表有焦点
        /// </summary>
        public void setFouce()
        {
            // Contains is true for any nested child, and only the shown tree sits in panel1, so
            // this focuses the shown folder's tree.
            if (this.Contains(resMessageTreeView))
                resMessageTreeView.Focus();
            else if (this.Contains(sendMessageTreeView))
                sendMessageTreeView.Focus();
            else if (this.Contains(draftMessageTreeView))
                draftMessageTreeView.Focus();
            else if (this.Contains(recMessageTreeView))
                recMessageTreeView.Focus();
        }

        /// <summary>
        /// 本地号码簿out - 是否根据号码m在手机号码簿中查找指定的名称
        /// </summary>
        public bool IsExistInContactBook(string num)
        {
            // Exact key match only. An empty number, or a null or empty HtPhoneNums, gives false,
            // and the same number written in another format does not match.
            if (num == string.Empty) return false;
            if (HtPhoneNums == null || HtPhoneNums.Count == 0) return false;
            if (HtPhoneNums.Contains(num))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 将收件箱中指定短信显示为已读
        /// </summary>
        /// <param name="messageId"></param>
        public void setMessageRead(int messageId)
        {
            // Searches the inbox rows for the given ID, updates that message's row and returns at
            // the first match; an ID found nowhere changes nothing.
            for (int treeMainNodesCounter = 0; treeMainNodesCounter < resMessageTreeView.Nodes.Count; treeMainNodesCounter++)
            {
                if (resMessageTreeView.Nodes[treeMainNodesCounter] is DateMessageTreeNode)
                {
                    DateMessageTreeNode cloudRealTreeNode = resMessageTreeView.Nodes[treeMainNodesCounter] as DateMessageTreeNode;
                    foreach (MessageControlTreeNode msgControlTreeNode in cloudRealTreeNode.Nodes)
                    {
                        foreach (MessageBodyTreeNode body in msgControlTreeNode.Nodes)
                        {
                            if (body.Msg.ID == messageId)
                            {
                                body.Msg.TYPE = 11;
                                body.resetMsgState(11);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 把未读类型为12的数据包的类型修改为已读状态11 - 收件箱
        /// </summary>
        /// <param name="treeView"></param>
        private void ModifyUnReadSmsToRead(CloudRealTreeView treeView)
        {
            // Every TYPE 12 message becomes 11, is redrawn, and is reported read both to the phone
            // and to the chat-mode control, one request per message. Example: three unread
            // messages send three sendSetMessageType requests.
            for (int treeMainNodesCounter = 0; treeMainNodesCounter < treeView.Nodes.Count; treeMainNodesCounter++)
            {
                if (treeView.Nodes[treeMainNodesCounter] is DateMessageTreeNode)
                {
                    DateMessageTreeNode cloudRealTreeNode = resMessageTreeView.Nodes[treeMainNodesCounter] as DateMessageTreeNode;
                    foreach (MessageControlTreeNode msgControlTreeNode in cloudRealTreeNode.Nodes)
                    {
                        foreach (MessageBodyTreeNode body in msgControlTreeNode.Nodes)
                        {
                            if (body.Msg.TYPE == 12)
                            {
                                body.Msg.TYPE = 11;
                                body.resetMsgState(11);
                                _sendPacketToMobileServer.sendSetMessageType(body.Msg.ID.ToString());
                                this._form1.messageChatModeControl.setMessageRead(body.Msg.ID);
                            }
                        }
                    }
                }
                // The inbox is repainted once for each top-level row.
                resMessageTreeView.Invalidate();
            }
        }

        /// <summary>
        /// 当未连接到主机的时候禁用某些右键菜单项
        /// </summary>
        private void ContextMenuHandle()
        {
            // Disables items in the current folder's menus according to the connection. With no
            // local link, every action that needs the phone is disabled; when linked but
            // onlineState equals 99, only the invite items are. Call it after storing the new menu
            // in its field, because it finds the menu only through that field.
            int curFloaderFlag = GetCurrFloader();
            RealComContextMenu curFloaderContextMenu = new RealComContextMenu();
            RealComContextMenu curFloaderContextMenuOfManyItems = new RealComContextMenu();
            if (curFloaderFlag == 1)
            {
                curFloaderContextMenu = _resFloaderMenu;
                curFloaderContextMenuOfManyItems = _resFloaderMenuOfManyItems;
            }

            else if (curFloaderFlag == 2)
            {
                curFloaderContextMenu = _sendFloaderMenu;
                curFloaderContextMenuOfManyItems = _sendFloaderMenuOfManyItems;
            }

            else if (curFloaderFlag == 3)
            {
                curFloaderContextMenu = _draftFloaderMenu;
                curFloaderContextMenuOfManyItems = _draftFloaderMenuOfManyItems;
            }

            else if (curFloaderFlag == 4)
            {
                curFloaderContextMenu = _recFloaderMenu;
                curFloaderContextMenuOfManyItems = _recFloaderMenuOfManyItems;
            }
            // Items are found by Name; a menu without a given name yields nothing, and the null
            // tests skip it. Both the single and the many-items menus are checked, although only
            // one was just built; the other is the one stored from an earlier right click.
            var inviteItem = Common_s.GetCorrespondingMenuItem(curFloaderContextMenu, "inviteItem");
            var replySmsItem = Common_s.GetCorrespondingMenuItem(curFloaderContextMenu, "replySmsItem");
            var forwardingSmsItem = Common_s.GetCorrespondingMenuItem(curFloaderContextMenu, "forwardingSmsItem");
            var createSmsItem = Common_s.GetCorrespondingMenuItem(curFloaderContextMenu, "createSmsItem");
            var sendSmsGroupItem = Common_s.GetCorrespondingMenuItem(curFloaderContextMenu, "sendSmsGroupItem");
            var modiToReadItem = Common_s.GetCorrespondingMenuItem(curFloaderContextMenu, "modiToReadItem");
            var delSmsItem = Common_s.GetCorrespondingMenuItem(curFloaderContextMenu, "delSmsItem");

            var delCheckedItem = Common_s.GetCorrespondingMenuItem(curFloaderContextMenuOfManyItems, "delCheckedItem");
            var invateCheckedItem = Common_s.GetCorrespondingMenuItem(curFloaderContextMenuOfManyItems, "InviteCheckedItem");

            // extractNum and chatItem are never disabled here; the actions for extracted numbers
            // are disabled separately in addSunConMenu_GetNum.
            if (!_form1.IsLocalConnect_)
            {
                if (inviteItem != null) inviteItem.Enabled = false;
                if (replySmsItem != null) replySmsItem.Enabled = false;
                if (delSmsItem != null) delSmsItem.Enabled = false;

                if (delCheckedItem != null) delCheckedItem.Enabled = false;
                if (invateCheckedItem != null) invateCheckedItem.Enabled = false;

                if (forwardingSmsItem != null) forwardingSmsItem.Enabled = false;
                if (createSmsItem != null) createSmsItem.Enabled = false;
                if (sendSmsGroupItem != null) sendSmsGroupItem.Enabled = false;

                if (modiToReadItem != null) modiToReadItem.Enabled = false;
            }
            else
            {
                // Even with a local link, invites are turned off in both menus while onlineState
                // equals 99.
                if (_form1.onlineState == (int)Common_s.OnlineState.Offline)
                {
                    if (inviteItem != null) inviteItem.Enabled = false;
                    if (invateCheckedItem != null) invateCheckedItem.Enabled = false;
                }
            }
        }

    }
}
