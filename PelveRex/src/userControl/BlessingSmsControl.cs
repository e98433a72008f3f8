/*
 * Shows a tabbed picker of greeting messages. Init builds one picture-box tab per category across
 * plTabs and four fixed message slots in plBody. Selecting a tab asks Logic for that category's
 * page count, rebuilds the page buttons in plPages and fills the slots with page 0. Clicking a
 * page button refills the same four slots with that page, and clicking a slot raises
 * ConfirmSelected with its text. HtTabs and Logic must be assigned before Init, because Init
 * already selects the starting tab and loads its content. _selectedTabIndex and _currPage carry
 * the current position between the tab, page and paint handlers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.RealComControl.RealComLabel;
using System.Drawing.Drawing2D;

namespace PelveRex.userControl
{
    public partial class BlessingSmsControl : UserControl
    {
        /// <summary>
        /// 选择发送的短信内容代理
        /// </summary>
        /// <param name="smsContent">短信内容</param>
        public delegate void ConfirmSelectedDelegate(string smsContent);
        /// <summary>
        /// 选择发送的短信内容事件
        /// </summary>
        public event ConfirmSelectedDelegate ConfirmSelected;

        #region 属性定义
        /// <summary>
        /// Number of tabs; Init forces it to at least 1, so the tab width division never divides by
        /// zero.
        /// </summary>
        private int _tabSum = 0;
        /// <summary>
        /// Recomputed in Init as plTabs.Width / _tabSum, so 79 is kept only if Init never runs.
        /// </summary>
        private int _tabWidth = 79;
        /// <summary>
        /// Matches the 33-pixel height of plTabs, so a tab fills the strip vertically.
        /// </summary>
        private int _tabHeight = 33;

        /// <summary>
        /// Number of message slots created in plBody; setCurrPageContent reads one list entry per
        /// slot, and a page returned by Logic with fewer entries leaves the last slots empty.
        /// </summary>
        private int _contentSumEveryPage = 4;
        /// <summary>
        /// 选定tab的index from 0 to n
        /// </summary>
        private int _selectedTabIndex = 0;
        /// <summary>
        /// 当前页
        /// </summary>
        private int _currPage = 0;
        /// <summary>
        /// 是否绘制切割线
        /// </summary>
        private bool _isDrawCutLine = true;

        private int _cutLineY = 0;
        #endregion

        #region 素材集合

        /// <summary>
        /// 短信逻辑
        /// </summary>
        private BlessingSmsLogic logic = null;
        /// <summary>
        /// Source of page counts and page contents; it must be non-null whenever HtTabs has
        /// entries, since tabSelectedHandle calls it without a null check.
        /// </summary>
        public BlessingSmsLogic Logic
        {
            get { return logic; }
            set { logic = value; }
        }

        /// <summary>
        /// 索引分类短信类列
        /// </summary>
        private Hashtable _htTabs = null;
        /// <summary>
        /// Maps a tab index, stored as an int key, to its category string; keys must be ints
        /// because lookups use the int Tag of the tab boxes, and a tab with no entry or a blank
        /// category shows no content.
        /// </summary>
        public Hashtable HtTabs
        {
            get { return _htTabs; }
            set { _htTabs = value; }
        }

        /// <summary>
        /// 索引默认tab图片
        /// </summary>
        private Hashtable _htTabImgNormal = null;

        /// <summary>
        /// 索引选定tab图片（经过图片加工浅蓝色）
        /// </summary>
        private Hashtable _htTabImgSel = null;

        #endregion

        /// <summary>
        /// C# picks this overload for new BlessingSmsControl(), so that path skips the style flags
        /// below and leaves _tabSum at 0 until Init sets it.
        /// </summary>
        public BlessingSmsControl()
        {
            InitializeComponent();
        }
        /// <param name="tabSum">tab总数</param>
        /// <param name="selectedIndex">开始选中index</param>
        public BlessingSmsControl(int tabSum = 0,int selectedIndex = 0)
        {
            InitializeComponent();
            // User painting with double buffering keeps the control from flickering when the
            // transparent tab and page boxes repaint; transparent back colour support is required
            // before BackColor is set to Transparent below.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);  

            _tabSum = tabSum;
            _selectedTabIndex = selectedIndex;
            // A negative start index, or one larger than tabSum, falls back to the first tab.
            if (_selectedTabIndex < 0 || _selectedTabIndex > _tabSum)
            {
                _selectedTabIndex = 0;
            }
            BackColor = Color.Transparent; //半透明，使tab子控件半透明
        }

        /// <summary>
        /// 初始化uc
        /// </summary>
        /// <param name="tabSum">uc总共tab数（不要超过15个）</param>
        public void Init(int tabSum = 0)
        {
            // A positive argument overrides the count given to the constructor; otherwise the
            // earlier value stays, and a count still at zero becomes one.
            if (tabSum > 0)
            {
                _tabSum = tabSum;
            }
           
            if (!(_tabSum > 0))
            {
                _tabSum = 1;
            }

            #region 初始化资源集
            //设置tab大小和图片
            if (_htTabImgNormal == null)
            {
                _htTabImgNormal = new Hashtable();
            }
            if (_htTabImgSel == null)
            {
                _htTabImgSel = new Hashtable();
            }
           
            //必须有imgPath参数
            string imgPath = "\\image\\blessingSms\\tabText_imgs\\";
            string fullPath;//绝对路径
            // Only tab indices 0 to 5 can get artwork, read from 1.png to 6.png and their _sel
            // variants; later tabs, or tabs whose file is missing, show no image. Because
            // Hashtable.Add throws on an existing key, Init must run only once per instance.
            for (int i = 0; i < 6; i++)
            {
                fullPath = Application.StartupPath + imgPath + (i + 1) + ".png";
                // The existence check uses the full path under the startup folder, while getImage
                // is given the path relative to that folder.
                if (System.IO.File.Exists(fullPath))
                {
                    _htTabImgNormal.Add(i, CloudRealImage.getImage(imgPath + (i + 1) + ".png"));
                }
                fullPath = Application.StartupPath + imgPath + (i + 1) + "_sel.png";
                if (System.IO.File.Exists(fullPath))
                {
                    _htTabImgSel.Add(i, CloudRealImage.getImage(imgPath + (i + 1) + "_sel.png"));
                }
            }
           
            #endregion

            #region 外观方面
            int x0 = 0;
            //整个界面居中显示
            x0 = 11;
            // Slots are stacked from (11, 8); each next top is the previous bottom plus 3 pixels,
            // which leaves room for the dotted separator drawn in plBody_Paint.
            int y0 = 8;

            //动态组建每页的ucButton(独立)
            for (int i = 0; i < _contentSumEveryPage; i++)
            {
                BlessingSmsSingleControl ucButton = new BlessingSmsSingleControl();
                ucButton.Location = new Point(x0, y0);
                // Every slot reports clicks to selectedSms, which forwards that slot's text.
                ucButton.EventHandlerConfirm += new EventHandler(selectedSms);

                plBody.Controls.Add(ucButton);

                y0 += ucButton.Height + 3;//上次button bottom作为下次top，预留出分割线

            }

            // Tabs split the strip width evenly by integer division. With plTabs 438 pixels wide,
            // 6 tabs are 73 pixels each; 4 tabs are 109 pixels each and leave 2 pixels empty on
            // the right.
            x0 = 0;
            //平分tab长度（宽度）
            _tabWidth = plTabs.Width / _tabSum;
            //动态组建p
            for (int i = 0; i < _tabSum; i++)
            {
                PictureBox pb = new PictureBox();
                pb.Location = new Point(x0, 0);
                pb.Size = new Size(_tabWidth, _tabHeight);
                pb.SizeMode = PictureBoxSizeMode.CenterImage;
                pb.BackColor = Color.Transparent;
                pb.BackgroundImageLayout = ImageLayout.Stretch;
                pb.MouseClick += new MouseEventHandler(pb_MouseClick);
                // The tab index in Tag is the key for both image tables and for HtTabs.
                pb.Tag = i;
                pb.Cursor = Cursors.Hand;


                if (_htTabImgNormal != null && _htTabImgNormal.Contains(i))
                {
                    pb.Image = _htTabImgNormal[i] as Image;
                }
                plTabs.Controls.Add(pb);
                x0 += pb.Width;

                //设置，选中tab样式
                if (_selectedTabIndex == i)
                {
                    // This runs before the later tabs are added, which is harmless because those
                    // tabs are created with their normal image anyway. The call also loads the
                    // first page of the starting category.
                    this.tabSelectedHandle(pb);
                }
            }
            #endregion
        }

        /// <summary>
        /// 选中当前内容框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectedSms(object sender, EventArgs e)
        {
            // Only slot clicks are forwarded; with no subscriber a click does nothing.
            if (sender is BlessingSmsSingleControl)
            {
                if (ConfirmSelected != null)
                {
                    ConfirmSelected((sender as BlessingSmsSingleControl).Content);
                }
            }
           
        }


        private void pb_MouseClick(object sender, MouseEventArgs e)
        {
            PictureBox pb = sender as PictureBox;
            tabSelectedHandle(pb);
        }


        /// <summary>
        /// 选定某个控件
        /// </summary>
        /// <param name="pb">选定的控件</param>
        public void tabSelectedHandle(PictureBox pb)
        {
            if (pb == null)
            {
                return;
            }

            //选定状态图片背景
            pb.BackgroundImage = CloudRealImage.getImage("\\image\\blessingSms\\tabBkg.png");

            //选定状态图片
            if (_htTabImgSel != null && _htTabImgSel.Contains((int)pb.Tag)) //Image类型
            {
                // The selected artwork replaces the image only when one exists; the background
                // image is set in every case.
                pb.Image = _htTabImgSel[(int)pb.Tag] as Image;
            }
            // Recorded so that page clicks know which category to reload.
            _selectedTabIndex = (int)pb.Tag;

            //设置其它pb为默认状态
            for (int i = 0; i < plTabs.Controls.Count; i++)
            {
                Control c = plTabs.Controls[i];
                if (c is PictureBox)
                {
                    PictureBox pb1 = c as PictureBox;
                    // Tags are boxed ints, so == compares references. Each box holds its own boxed
                    // Tag, so this matches only the clicked box itself, and every other tab is
                    // reset to normal.
                    if (pb1.Tag == pb.Tag)//当前选中pb
                    {
                        continue;   
                    }

                    //正常状态
                    pb1.BackgroundImage = null;

                    //正常状态图片
                    if (_htTabImgNormal != null && _htTabImgNormal.Contains((int)pb1.Tag)) //Image类型
                    {
                        pb1.Image = _htTabImgNormal[(int)pb1.Tag] as Image;
                    }
                }
            }

            if (_htTabs != null && _htTabs.Count > 0)
            {
                // Hashtable lookup by the boxed Tag uses value equality, so an int key 2 matches
                // tab index 2.
                string category = _htTabs[pb.Tag] as string; 
                if (!string.IsNullOrWhiteSpace(category))
                {
                    //判断此类短信是否有多页
                    int pages = logic.getPagesByCategory(category);
                    // The page buttons are rebuilt before the content is loaded, so _currPage is
                    // back at 0 when page 0 is shown.
                    setPagesUI(pages);

                    //默认显示第一页内容
                    setCurrPageContent(category, 0);
                }
            }
        }

        /// <summary>
        /// 设置多页
        /// </summary>
        /// <param name="pages"></param>
        public void setPagesUI(int pages)
        {
            // A zero or negative count leaves the previous page buttons in place.
            if (!(pages > 0))
            {
                return;
            }

            // Old buttons are removed from the panel here and then disposed.
            Control[] oldPages = new Control[plPages.Controls.Count];
            plPages.Controls.CopyTo(oldPages, 0);
            plPages.Controls.Clear();
            foreach (Control oldPage in oldPages)
            {
                oldPage.Dispose();
            }

            Image img_normal = CloudRealImage.getImage("\\image\\blessingSms\\pageBkg_normal.png");
            Image img_clk = CloudRealImage.getImage("\\image\\blessingSms\\pageBkg_clk.png");
            // If either image cannot be loaded, no buttons are created.
            if (img_normal != null && img_clk != null)
            {
                // Buttons keep the image width, sit 8 pixels apart and are centred as a row. In
                // the 200-pixel panel with 20-pixel images and 3 pages, x starts at (200 - 60 -
                // 16) / 2 = 62, giving buttons at 62, 90 and 118.
                int w = img_normal.Width;
                int h = img_normal.Height; 
                // Images taller than the 28-pixel panel are shrunk to 24 pixels, which centres
                // them 2 pixels from the top.
                if (h > plPages.Height)
                {
                    h = plPages.Height - 4;
                }
               
                //两两之间距离
                int distance = 8;
                //开始x位置
                int x0 = (plPages.Width - (pages * w) - (distance * (pages - 1))) / 2;
                //居中y
                int y0 = (plPages.Height - h) / 2;

                for (int i = 0; i < pages; i++)
                {
                    PictureBox pb = new PictureBox();
                    pb.Location = new Point(x0, y0);
                    pb.Size = new Size(w, h);

                    // The first button starts highlighted and resets _currPage, matching the page
                    // 0 content that tabSelectedHandle loads right after.
                    if (i == 0)
                    {
                        pb.Image = img_clk;
                        _currPage = 0;
                    }
                    else
                    {
                        pb.Image = img_normal;
                    }

                    pb.MouseClick += new MouseEventHandler(pbPages_MouseClick);
                    pb.Paint += new PaintEventHandler(pb_Paint);

                    // Tag holds the 1-based page number; it is painted as the label and, minus
                    // one, used as the page index.
                    pb.Tag = i + 1;//传入参数为1，2，3
                    pb.Cursor = Cursors.Hand;//手掌

                    plPages.Controls.Add(pb);
                    x0 += w + distance;
                }
                   

            }
        }
     
        /// <summary>
        /// Draws the page number centred on each button, blue for the current page and grey
        /// otherwise, by comparing Tag - 1 with _currPage.
        /// </summary>
        private void pb_Paint(object sender, PaintEventArgs e)
        {
            PictureBox pb = sender as PictureBox;
            if (pb == null)
            {
                return;
            }

            Graphics g = e.Graphics;
            string text = pb.Tag.ToString();
            // Boxes whose Tag reads 0 or blank get no text.
            if (string.IsNullOrWhiteSpace(text) || text == "0")
            {
                return;
            }
            using (Font ft = new Font("宋体", 9))
            {
                SizeF textSize = g.MeasureString(text, ft);
                float textLeft = (float)((pb.Width - textSize.Width) / 2.0);
                float textTop = (float)((pb.Height - textSize.Height) / 2.0);
                if (_currPage == (int)pb.Tag - 1)
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(0, 123, 210)))
                    {
                        g.DrawString(text, ft, brush, new PointF(textLeft, textTop));
                    }
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(122, 122, 122)))
                    {
                        g.DrawString(text, ft, brush, new PointF(textLeft, textTop));
                    }
                }
            }
            
        }

        /// <summary>
        /// 页码按钮响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbPages_MouseClick(object sender, MouseEventArgs e)
        {
            PictureBox pb = sender as PictureBox;
            if (pb == null)
            {
                return;
            }

            //选中当前页的图片
            pb.Image = CloudRealImage.getImage("\\image\\blessingSms\\pageBkg_clk.png");//偷换概念，实际只是背景色改变

            // Converts the 1-based Tag back to the 0-based page index used by Logic.
            _currPage = (int)pb.Tag - 1;

            //其它页图片换成normal
            Image img_normal = CloudRealImage.getImage("\\image\\blessingSms\\pageBkg_normal.png");
            for (int i = 0; i < plPages.Controls.Count; i++)
            {
                Control c = plPages.Controls[i];
                if (c is PictureBox)
                {
                    PictureBox pb1 = c as PictureBox;
                    // Page button Tags are 1 or more, so in practice this skips only the clicked
                    // box.
                    if (pb1 == pb || (int)pb1.Tag <= 0)
                    {
                        continue;
                    }

                    (c as PictureBox).Image = img_normal;
                }
            }

            //加载内容
            if (_htTabs != null && _htTabs.Count > 0)
            {
                // A negative index falls back to the first tab before its category is read.
                if (_selectedTabIndex < 0)
                {
                    _selectedTabIndex = 0;
                }
                string category = _htTabs[_selectedTabIndex] as string;
                setCurrPageContent(category, _currPage);
            }
        }

        /// <summary>
        /// 设置当前页内容
        /// </summary>
        /// <param name="category">类别</param>
        /// <param name="page">第几页,from 0 to n</param>
        public void setCurrPageContent(string category,int page)
        {
            // Without a category or Logic there is nothing to load, and the slots keep their
            // current text.
            if (string.IsNullOrWhiteSpace(category) || logic == null)
            {
                return;
            }

            if (page < 0)
            {
                page = 0;
            }

            //从数据库中获取指定页数据
            ArrayList arr = logic.getSms(category, page);
            // A null page list leaves the slots unchanged.
            if (arr == null)
            {
                return;
            }

            //循环赋值
            for (int i = 0; i < plBody.Controls.Count; i++)
            {
                Control c = plBody.Controls[i];
                if (c is BlessingSmsSingleControl)
                {
                    BlessingSmsSingleControl singleControl = c as BlessingSmsSingleControl;
                    // The list is indexed by child position in plBody, which holds only the four
                    // slots. A slot past the end of a short last page, or a null or non-string
                    // entry, gets null content and shows empty.
                    singleControl.Content = i < arr.Count ? arr[i] as string : null;
                }
            }
        }

        private void plBody_Paint(object sender, PaintEventArgs e)
        {
            if (_isDrawCutLine)
            {
                Graphics g = e.Graphics;
                // Draws one dotted grey line per slot except the last, 48 pixels below the slot
                // top; for the first slot at y 8 the line lies at y 56.
                for (int i = 0; i < plBody.Controls.Count - 1; i++)
                {
                    Control c = plBody.Controls[i];
                    if (c is BlessingSmsSingleControl)
                    {
                        BlessingSmsSingleControl singleControl = c as BlessingSmsSingleControl;
                        using (SolidBrush brush = new SolidBrush(Color.Gray))
                        using (Pen pen = new Pen(brush))
                        {
                            pen.DashStyle = DashStyle.Dot;//虚线
                            g.DrawLine(pen, new Point(singleControl.Location.X, singleControl.Location.Y + 48), new Point(singleControl.Location.X + singleControl.Width, singleControl.Location.Y + 48));
                        }
                    }
                }
            }
        }

    }
}
