/*
 * Lets the user find chat bars by exact bar number or by name and tags, and open a bar's profile
 * or ask to join it. Two picture-box tabs switch between an ID panel and a name panel that share
 * one position. Searches only send a request through chatServer and display nothing themselves.
 * The public AddBarToListView fills the list with one page of ChatBarInfo and stores that page in
 * chatBarSearchLogic. The paging buttons read stored pages back and ask the server again only for
 * a page that is not stored yet. The two row links read the selected row's bar number and look the
 * bar up in the same store.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MelsaRia.RealComForm;
using MelsaRia.RealComControl;
using PelveRex.userControl;

namespace PelveRex.ChatBar
{
    /// <summary>
    /// 搜索聊吧页面
    /// </summary>
    public partial class ChatBarSearchForm : RealComBaseForm
    {
        /// <summary>
        /// Caption colours for the two tabs, read by the Paint handlers. btnSearchByID_MouseDown
        /// swaps them so the active tab draws dark text on the pressed image and the other tab
        /// draws white text.
        /// </summary>
        private Color tabTextForeColorById = Color.FromArgb(44, 77, 120);           //按ID搜索字体颜色
        private Color tabTextForeColorByName = Color.White;                         //模糊搜索字体颜色
        private Image tabImg = CloudRealImage.getImage(@"\image\chatBar\search_normal.png");    //正常按钮
        private Image tabImgClk = CloudRealImage.getImage(@"\image\chatBar\search_clk.png");    //按下的按钮
        /// <summary>
        /// Stays null unless the constructor receives a server, and both search handlers then
        /// return without doing anything.
        /// </summary>
        private SendPacketToChatServer chatServer = null;                           //聊吧服务器代理
        /// <summary>
        /// Holds the result pages by page number, plus the bar total and the stored page count that
        /// paging relies on. It is emptied on every new search and on every tab click.
        /// </summary>
        private ChatBarSearchLogic chatBarSearchLogic = null;                       //聊吧搜索逻辑
        /// <summary>
        /// The page size sent with a fuzzy search, also used to decide whether a next page exists.
        /// With a total of 15, page 2 covers 14 bars, so next stays enabled; page 3 covers 21, so
        /// next is disabled.
        /// </summary>
        private int barCountEveryPage = 7;                                          //每页显示7个等级查找到的聊吧
        /// <summary>
        /// Counts from 1. searchByNameButton_Click resets it to 1, and the paging buttons move it
        /// up or down.
        /// </summary>
        private int currPage = 1;                                                   //当前页
        /// <summary>
        /// Set only through SetChatBarControl, and GetAllJoinedBar returns null until then.
        /// </summary>
        private ChatBarControl chatBarControl = null;                               //聊吧统领控件

        public ChatBarSearchForm(SendPacketToChatServer server)
        {
            // Must run first because every later line touches designer-created controls.
            InitializeComponent();

            this.IsResize = false;
            this.FormSystemBtnSet = RealComBaseForm.FormSystemBtn.Close;
            this.SetUnableMaxForm();
            this.SetCenterScreen();

            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            // Shorter than the designer client height of 615, which puts the name panel's designer
            // position at y 503 out of view until it is moved below.
            this.Height = 500;

            // Enter in the ID box runs the exact search. Enter in the name or tag box runs a fresh
            // fuzzy search that restarts at page 1.
            this.idTextBox.TextBoxKeyEventEx += new KeyEventHandler(idTextBox_KeyDown);
            this.nameTb.TextBoxKeyEventEx += new KeyEventHandler(nameTextBox_KeyDown);
            this.tagsTb.TextBoxKeyEventEx += new KeyEventHandler(nameTextBox_KeyDown);

            // Both panels sit at the same spot and only one is visible at a time, starting with
            // the ID panel.
            pnlSearchByName.Visible = false;
            pnlSearchByName.Location = pnlSearchByID.Location;
            this.panel1.BackColor = Common_s.TREENODE_SELECTED_BKGCLR;
            // Sizes the list from the form width and adds columns to the designer list, so it has
            // to follow InitializeComponent.
            InitListView();

            this.chatServer = server;
            chatBarSearchLogic = new ChatBarSearchLogic();
        }

        private void ChatBarSearchForm_Load(object sender, EventArgs e)
        {
            // The ID tab starts out pressed, which matches the field defaults for the caption
            // colours.
            this.btnSearchByID.Cursor = Cursors.Hand;
            this.btnSearchByName.Cursor = Cursors.Hand;

            this.btnSearchByID.Image = tabImgClk;
            this.btnSearchByName.Image = tabImg;

            // The captions are drawn by these Paint handlers over the tab images, not taken from a
            // Text property.
            this.btnSearchByID.Paint += new PaintEventHandler(btnSearchByID_Paint);
            this.btnSearchByName.Paint += new PaintEventHandler(btnSearchByName_Paint);

            // Both tabs share one MouseDown handler, which tells them apart by sender. That
            // handler only changes visuals; the MouseClick handlers wired in the designer switch
            // panels and clear results.
            this.btnSearchByID.MouseDown += new MouseEventHandler(btnSearchByID_MouseDown);
            this.btnSearchByName.MouseDown += new MouseEventHandler(btnSearchByID_MouseDown);

            // Lets the user drag the skinned window by these panels and labels as well as by its
            // title area.
            Common_s.SetControlDrag(this.panel1, this);
            Common_s.SetControlDrag(this.pnlSearchByID, this);
            Common_s.SetControlDrag(this.label4, this);
            Common_s.SetControlDrag(this.pnlSearchByName, this);
            Common_s.SetControlDrag(this.label1, this);
            Common_s.SetControlDrag(this.label2, this);
            Common_s.SetControlDrag(this.label3, this);

            // Each row shows two links. The first raises EventHandlerLinkClk (view profile) and
            // the second raises EventHandlerLinkClk_Two (join), both wired in InitListView.
            this.resultShowListView.IsWithLinkLabel = true;
            this.resultShowListView.linklabelStrOne = "查看资料";
            this.resultShowListView.linklabelStrTwo = "申请加入";

            // With the designer MaxLength of 9, an all-digit entry is at most 999,999,999, which
            // fits in Int32.
            this.idTextBox.IfNumOnly = true;

            // The paging buttons belong to the fuzzy tab only, and the ID tab starts active.
            this.prePageBtn.Visible = false;
            this.nextPageBtn.Visible = false;
        }

        private void btnSearchByID_MouseDown(object sender, MouseEventArgs e)
        {
            // Right and middle clicks are ignored here and in the tab Click handlers, so the
            // visuals and the visible panel change together.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            PictureBox btn = (PictureBox)sender;

            if (btn.Equals(btnSearchByID))
            {
                tabTextForeColorById = Color.FromArgb(44, 77, 120);
                tabTextForeColorByName = Color.White;
                btn.Image = tabImgClk;
                btnSearchByName.Image = tabImg;
                prePageBtn.Visible = false;
                nextPageBtn.Visible = false;
            }
            else
            {
                tabTextForeColorByName = Color.FromArgb(44, 77, 120);
                tabTextForeColorById = Color.White;
                btn.Image = tabImgClk;
                btnSearchByID.Image = tabImg;
                prePageBtn.Visible = true;
                nextPageBtn.Visible = true;
            }

            // Both tabs are repainted so their captions pick up the swapped colours.
            btnSearchByName.Invalidate();
            btnSearchByID.Invalidate();
        }

        private void btnSearchByName_Paint(object sender, PaintEventArgs e)
        {
            PictureBox btn = (PictureBox)sender;
            Graphics g = e.Graphics;
            using (Font f = new Font("黑体", 10))
            using (SolidBrush brush = new SolidBrush(tabTextForeColorByName))
            {
                SizeF sf = g.MeasureString("模糊查找", f);
                // Centres the caption in the tab. For a 100x33 tab and text measuring 64x14, drawing
                // starts at (18, 9.5).
                PointF pf = new PointF((btn.Width - sf.Width) / 2, (btn.Height - sf.Height) / 2);
                g.DrawString("模糊查找", f, brush, pf);
            }
        }

        private void btnSearchByID_Paint(object sender, PaintEventArgs e)
        {
            PictureBox btn = (PictureBox)sender;
            Graphics g = e.Graphics;
            using (Font f = new Font("黑体", 10))
            using (SolidBrush brush = new SolidBrush(tabTextForeColorById))
            {
                SizeF sf = g.MeasureString("精确查找", f);
                PointF pf = new PointF((btn.Width - sf.Width) / 2, (btn.Height - sf.Height) / 2);
                g.DrawString("精确查找", f, brush, pf);
            }
        }

        private void idTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The exact search reads idTextBox directly, so the sender passed along here does
                // not matter.
                this.searchByIDButton_Click(sender, e);
            }
        }

        private void nameTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.searchByNameButton_Click(sender, e);
            }
        }

        /// <summary>
        /// 初始化搜索显示ListView
        /// </summary>
        public void InitListView()
        {
            // The list is the form width minus 5. For a 600-wide form that is 595, leaving 155 for
            // the last column after 110+100+80+150.
            this.resultShowListView.Size = new Size(this.Width - 5, this.resultShowListView.Height);
            this.resultShowListView.FullRowSelect = true;
            this.resultShowListView.View = System.Windows.Forms.View.Details;
            this.resultShowListView.Scrollable = true;
            this.resultShowListView.MultiSelect = false;
            this.resultShowListView.IfCutLine = false;
            this.resultShowListView.HeaderTextAlign = 1;
            this.resultShowListView.IfChangeColumnWidth = false;
            this.resultShowListView.Columns.Add("聊吧名称", 110);
            this.resultShowListView.Columns.Add("聊吧号", 100);
            this.resultShowListView.Columns.Add("成员数", 80);
            this.resultShowListView.Columns.Add("标签", 150);
            this.resultShowListView.Columns.Add("操作", (this.resultShowListView.Width - 110 - 80 - 100 - 150));
            ImageList iconImgList = new ImageList();
            // The 1-pixel-wide icon is practically invisible; its 30-pixel height sets the row
            // height in Details view.
            iconImgList.ImageSize = new Size(1, 30);
            iconImgList.Images.Add(CloudRealImage.getImage(@"\image\sysHeads\106px\1.png"));
            this.resultShowListView.SmallImageList = iconImgList;

            this.resultShowListView.InitHashtable(resultShowListView);
            // Both link handlers read SelectedIndices[0], so they rely on the link click having
            // selected its row.
            this.resultShowListView.EventHandlerLinkClk += new EventHandler(ViewBarInfo_Clk);
            this.resultShowListView.EventHandlerLinkClk_Two += new EventHandler(AskForJoin_Clk);
        }

        /// <summary>
        /// 增加搜索得到聊吧到ListView
        /// </summary>
        /// <param name="list"></param>
        public void AddBarToListView(int page, ArrayList list, int barSum = 0)
        {
            // On null or empty input the rows are cleared and a modal tip is shown. Nothing is
            // stored and the paging buttons keep their state.
            if (list == null || list.Count <= 0)
            {
                ClearAllItemsCurrPage();
                RealComExceptionTipForm form = new RealComExceptionTipForm("未搜索到聊吧，请修改查询条件。");
                form.ShowDialog();
                return;
            }

            this.ClearAllItemsCurrPage();

            for (int i = 0; i < list.Count; i++)
            {
                // Every element must be a ChatBarInfo, otherwise the cast throws.
                ChatBarInfo info = (ChatBarInfo)list[i];
                ListViewItem item = new ListViewItem(info.BarName, 0);
                // Column 1 holds the bar number as text. Both link handlers parse it back from
                // SubItems[1], so the column order must not change.
                item.SubItems.Add(info.BarId.ToString());
                // Shows members as current over maximum, for example "12/50".
                item.SubItems.Add(info.MemberCurrSum.ToString() + "/" + info.MaxNumber.ToString());
                System.String[] tags = info.Tags;

                string strTag = "";
                if (tags != null)
                {
                    for (int j = 0; j < tags.Length; j++)
                    {
                        // Each tag is followed by a space, so ["game","music"] becomes "game music
                        // ".
                        strTag += (tags[j] + " ");
                    }
                }
                item.SubItems.Add(strTag);
                // A blank placeholder for the operation column, where the two links appear.
                item.SubItems.Add(" ");
                this.resultShowListView.Items.Add(item);
            }
            // Stores the page so the paging buttons can redisplay it without asking the server
            // again.
            chatBarSearchLogic.AddBar(page, list);
            if (chatBarSearchLogic.GetBarPageCount() == 1)
            {
                prePageBtn.Enabled = false;
            }
            // Next is enabled only while the total exceeds the bars shown up to this page.
            if (barSum > page * barCountEveryPage)
            {
                nextPageBtn.Enabled = true;
            }
            else
            {
                nextPageBtn.Enabled = false;
            }
        }

        private void ViewBarInfo_Clk(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection indexs = resultShowListView.SelectedIndices;
            // MultiSelect is off, so at most one index is selected.
            int index = indexs[0];
            string id = resultShowListView.Items[index].SubItems[1].Text;

            ChatBarInfo info = new ChatBarInfo();    //两种方法取聊吧信息 
            // Looks the bar up among the stored search results, not on the server.
            info = chatBarSearchLogic.GetBarInfoByBarId(Convert.ToInt32(id), -1); ;
            if (info == null)
            {
                return;
            }

            // Keeps one settings window per bar, found by name; if one is already open, it is
            // restored and focused instead.
            string strFormName = "ChatBarSettingForm" + info.BarId.ToString();
            if (Common_s.IsFormExistByFormName(strFormName) != null)
            {
                Common_s.ShowWindow_InStyle(Common_s.IsFormExistByFormName(strFormName).Handle, 1);
                Common_s.IsFormExistByFormName(strFormName).Focus();
                return;
            }
            ChatBarSettingForm fromBarChatSetting = new ChatBarSettingForm(false, 0, info, true);
            fromBarChatSetting.SetUnEnabled();
            fromBarChatSetting.Show();
        }

        private void AskForJoin_Clk(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection indexs = resultShowListView.SelectedIndices;
            int index = indexs[0];
            string id = resultShowListView.Items[index].SubItems[1].Text;

            // When no chatBarControl has been set, the table is null and the already-joined check
            // is skipped. Keys are compared as ints parsed from column 1.
            if (this.GetAllJoinedBar() != null)
            {
                if (this.GetAllJoinedBar().ContainsKey(Int32.Parse(id)))
                {
                    RealComExceptionTipForm form = new RealComExceptionTipForm("您已加入该聊吧，不可重复加入。");
                    form.ShowDialog();
                    return;
                }
            }

            // With, say, a limit of 5 and 5 bars already joined, the request stops here before any
            // lookup.
            if (Common_s.CurrUser_JoinBarSum >= Common_s.JoinChatBarMax)
            {
                RealComExceptionTipForm form = new RealComExceptionTipForm("目前每个用户可加入" + Common_s.JoinChatBarMax + "个聊吧，您已超出上限，无法加入。");
                form.ShowDialog();
                return;
            }

            ChatBarInfo info = new ChatBarInfo();    //两种方法取聊吧信息 
            info = chatBarSearchLogic.GetBarInfoByBarId(Convert.ToInt32(id), -1);
            if (info != null)
            {
                // VerityMode picks the path: 1 opens a modal request form and tips only if it was
                // confirmed; 2 shows a refusal; 0 sends a member-change packet at once. Any other
                // value does nothing.
                if (info.VerityMode == 1)                       //验证
                {
                    ChatBarAskForJoinForm form = new ChatBarAskForJoinForm();
                    form.ChatServer = this.chatServer;
                    form.InitInfo(info);

                    form.ShowDialog();

                    if (form.isConfirm)
                    {
                        RealComExceptionTipForm form_tip = new RealComExceptionTipForm("您的请求已发出，请等待验证。");
                        form_tip.Show();
                    }
                }
                else if (info.VerityMode == 2)                   //拒绝
                {
                    RealComExceptionTipForm form = new RealComExceptionTipForm("对不起，该聊吧拒绝加入。");
                    form.ShowDialog();
                }
                else if (info.VerityMode == 0)                   //不需要验证
                {
                    chatServer.SendPacket_MemberChangeHandler(info.BarId, Common_s.CurrUserId, 3, "");
                    RealComExceptionTipForm form_tip = new RealComExceptionTipForm("您的请求已发出。");
                    form_tip.Show();
                }
            }
        }

        #region 处理按钮： 按ID和按名称搜索,搜索

        /// <summary>
        /// Clears the entry, the rows and the stored pages. Paging needs no reset here because
        /// MouseDown already hid the buttons.
        /// </summary>
        private void btnSearchByID_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            pnlSearchByName.Visible = false;
            pnlSearchByID.Visible = true;

            idTextBox.Text = "";

            this.ClearAllItemsCurrPage();
            this.chatBarSearchLogic.ClearBarData();
        }
        private void btnSearchByName_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            pnlSearchByID.Visible = false;
            pnlSearchByName.Visible = true;

            nameTb.Text = "";
            tagsTb.Text = "";

            this.ClearAllItemsCurrPage();
            this.chatBarSearchLogic.ClearBarData();
            // Nothing is stored after the reset, so both paging directions are disabled.
            this.prePageBtn.Enabled = false;
            this.nextPageBtn.Enabled = false;
        }

        /// <summary>
        /// Returns -1 after showing a tip for empty input or for 4 or fewer characters. "1234" is
        /// rejected and "12345" returns 12345.
        /// </summary>
        public int GetBarIdByInput()
        {
            string id = this.idTextBox.text.Trim();
            if (string.IsNullOrWhiteSpace(id))
            {
                RealComExceptionTipForm form = new RealComExceptionTipForm("请输入要查找的聊吧号。");
                form.ShowDialog();
                return -1;
            }
            else if (id.Length <= 4)
            {
                RealComExceptionTipForm form = new RealComExceptionTipForm("聊吧号格式输入不合法，请重新输入。");
                form.ShowDialog();
                return -1;
            }
            else
            {
                return Convert.ToInt32(id);
            }
        }

        /// <summary>
        /// 获取聊吧名称输入
        /// </summary>
        /// <returns></returns>
        public string GetBarNameByInput()
        {
            // Trimmed, so input made only of spaces counts as empty in SearchByName.
            return nameTb.text.Trim();
        }

        /// <summary>
        /// 获取聊吧标签输入
        /// </summary>
        /// <returns></returns>
        public string GetBarTagsByInput()
        {
            return tagsTb.text.Trim();
        }

        private void searchByIDButton_Click(object sender, EventArgs e)
        {
            if (this.chatServer == null)
            {
                return;
            }

            // Checks the raw text. Any exception from the conversion or the send lands in the
            // catch and shows the wrong-number tip, and the stored pages are cleared only when
            // both succeed.
            if (string.IsNullOrWhiteSpace(idTextBox.text))
            {
                RealComExceptionTipForm form = new RealComExceptionTipForm("请输入要搜索的聊吧号码。");
                form.ShowDialog();
                return;
            }

            try
            {
                this.chatServer.SendPacket_ExactSearch(Convert.ToInt32(idTextBox.text));
                this.chatBarSearchLogic.ClearBarData();  //搜索查找类型后，清空已存储的聊吧信息
            }
            catch
            {
                RealComExceptionTipForm form = new RealComExceptionTipForm("您输入的聊吧号码有误，请重新输入");
                form.ShowDialog();
            }
        }

        private void searchByNameButton_Click(object sender, EventArgs e)
        {
            // Stored pages from the previous query are dropped and the page resets, so the new
            // query starts cleanly at page 1.
            this.chatBarSearchLogic.ClearBarData();  //搜索查找类型后，清空已存储的聊吧信息
            this.currPage = 1;

            this.SearchByName();
        }

        private void SearchByName()
        {
            if (this.chatServer == null)
            {
                return;
            }

            // At least one of name or tags is required; either one alone is sent as it is.
            if ((string.IsNullOrWhiteSpace(GetBarNameByInput()) && string.IsNullOrWhiteSpace(GetBarTagsByInput())))
            {
                RealComExceptionTipForm form = new RealComExceptionTipForm("请输入至少一个搜索条件。");
                form.ShowDialog();
                return;
            }

            // Asks for page currPage with 7 bars per page and shows nothing itself.
            this.chatServer.SendPacket_VagueSearch(GetBarNameByInput(), GetBarTagsByInput(),
                                                   this.currPage, this.barCountEveryPage);
        }

        #endregion

        #region  上一页 下一页按钮

        private void prePageBtn_Click(object sender, EventArgs e)
        {
            int pages = this.chatBarSearchLogic.GetBarPageCount();
            // Moves back first, then disables previous on reaching page 1. If the page is not
            // stored, the rows stay as they were.
            this.currPage--;

            this.nextPageBtn.Enabled = true;
            if (this.currPage <= 1)
            {
                this.prePageBtn.Enabled = false;
            }

            ArrayList list = this.chatBarSearchLogic.GetBarListByPage(this.currPage);
            if (list != null)
            {
                this.ClearAllItemsCurrPage();
                // Redisplaying goes through AddBarToListView, which stores the page again and
                // recomputes next from the stored total.
                this.AddBarToListView(this.currPage, list, this.chatBarSearchLogic.GetBarSum());
            }
        }

        private void nextPageBtn_Click(object sender, EventArgs e)
        {
            //下一页包含两部分情况 1.添加的换页； 2.搜索后到下一页 
            this.currPage++;
            this.prePageBtn.Enabled = true;
            // With pages 1 and 2 stored and page 2 just reached, next is disabled here. If page 2
            // is shown from the store and the total exceeds 14, AddBarToListView enables it again.
            if (this.currPage >= this.chatBarSearchLogic.GetBarPageCount())
            {
                this.nextPageBtn.Enabled = false;
                if (!this.prePageBtn.Enabled)
                    this.prePageBtn.Enabled = true;
            }
            
            ArrayList list = this.chatBarSearchLogic.GetBarListByPage(this.currPage);
            // A page that is not stored yet is requested from the server with the same name and
            // tags, using the already-advanced currPage.
            if (list == null)
            {
                SearchByName();
            }
            else if (list != null)
            {
                this.ClearAllItemsCurrPage();
                this.AddBarToListView(this.currPage, list, this.chatBarSearchLogic.GetBarSum());
            }
        }

        #endregion

        /// <summary>
        /// 清空当前页面所有聊吧列表项
        /// </summary>
        private void ClearAllItemsCurrPage()
        {
            // Removes only the rows; the stored pages are kept.
            this.resultShowListView.Items.Clear();
        }

        /// <summary>
        /// 设置自己已加聊吧
        /// </summary>
        /// <param name="ht"></param>
        public void SetAllJoinedBar(Hashtable ht)
        {
            // A null or empty table is ignored, so any table stored earlier stays in place.
            if (ht == null || ht.Count == 0)
            {
                return;
            }

            if (this.chatBarSearchLogic != null)
            {
                this.chatBarSearchLogic.HtAllJoinedBar = ht;
            }
        }

        /// <summary>
        /// 获取统领控件
        /// </summary>
        /// <param name="ctrl"></param>
        public void SetChatBarControl(ChatBarControl ctrl)
        {
            this.chatBarControl = ctrl;
        }

        /// <summary>
        /// 获取自己已加聊吧
        /// </summary>
        /// <returns></returns>
        public Hashtable GetAllJoinedBar()
        {
            // Returns null until SetChatBarControl has run, and AskForJoin_Clk then skips its
            // duplicate check.
            if (this.chatBarControl != null)
            {
                return this.chatBarControl.GetAllJoinedBar();
            }
            return null;
        }
    }
}
