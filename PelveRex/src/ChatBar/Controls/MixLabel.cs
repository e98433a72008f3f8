/*
 * Draws a run of text pieces, some plain and some links, as one flowing label and turns clicks on
 * links into an id. Each paint lays the ChatBarTipForm.MIXLABELINFO items out left to right and
 * wraps a piece that overruns the width once. It also records each link's rectangle in linkArea.
 * Mouse move and click hit-test those rectangles: hovering shows a hand cursor, and a click stores
 * the link id in CurrClickLinkId and then calls EventHandlerLinkClk. Painting also resets Height
 * to fit the lines used.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.ChatBar.Controls
{
    /// <summary>
    /// 混合型文字标签控件
    /// </summary>
    public partial class MixLabel : UserControl
    {
        private Font defaultFt = new Font("宋体", 9f);
        private ArrayList items = null;
        private int currClickLinkId = 0;
        public int CurrClickLinkId
        {
            get { return currClickLinkId; }
            set { currClickLinkId = value; }
        }
        
        private EventHandler eventHandlerLinkClk;
        /// <summary>
        /// Invoked when a click hits a link, after CurrClickLinkId is set, so it has to be assigned
        /// before links are clicked.
        /// </summary>
        public EventHandler EventHandlerLinkClk
        {
            get { return eventHandlerLinkClk; }
            set { eventHandlerLinkClk = value; }
        }

        /// <summary>
        /// A clickable rectangle tagged with its link id; a wrapped link gets two entries with the
        /// same id.
        /// </summary>
        public struct LINK_AREA
        {
            public int id;
            public RectangleF area;
        }
        private ArrayList linkArea = null;

        public MixLabel(Font ft, ArrayList list)
        {
            InitializeComponent();

            defaultFt = ft;
            items = new ArrayList();
            // The given list is used directly in place of the empty one just created, so later
            // changes to it show on the next paint.
            items = list;

            linkArea = new ArrayList();

            Paint += new PaintEventHandler(MixLabel_Paint);
            MouseClick += new MouseEventHandler(MixLabel_MouseClick);
            MouseMove += new MouseEventHandler(MixLabel_MouseMove);
            MouseLeave += new EventHandler(MixLabel_MouseLeave);

            // Double buffering keeps the full redraw on each paint from flickering.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);

            //设置样式
            UpdateStyles();
        }

        private void MixLabel_MouseLeave(object sender, EventArgs e)
        {

        }

        private void MixLabel_MouseMove(object sender, MouseEventArgs e)
        {
            PointF ptF = (PointF)e.Location;

            for (int i = 0; i < linkArea.Count; i++)
            {
                LINK_AREA la = (LINK_AREA)linkArea[i];
                // The first matching rectangle wins; outside all links the cursor goes back to the
                // arrow.
                if (la.area.Contains(ptF))
                {
                    //鼠标停在链接上
                    this.Cursor = Cursors.Hand;
                    return;
                }
            }
            this.Cursor = Cursors.Arrow;
        }

        private void MixLabel_MouseClick(object sender, MouseEventArgs e)
        {
            PointF ptF = (PointF)e.Location;
            for (int i = 0; i < linkArea.Count; i++)
            {
                LINK_AREA la = (LINK_AREA)linkArea[i];
                if (la.area.Contains(ptF))
                {
                    // Link ids count link pieces in list order from 0, so the second link in the
                    // list reports 1.
                    currClickLinkId = la.id;
                    //调用全局函数处理消息
                    eventHandlerLinkClk(sender, e);
                    return;
                }
            }
        }

        private void MixLabel_Paint(object sender, PaintEventArgs e)
        {
            DrawContent(e.Graphics);
        }

        //绘制内容
        private void DrawContent(Graphics g)
        {
            if (g == null)
                return;

            linkArea.Clear();

            // Counts lines for the final height; each newline piece and each wrapped piece adds
            // one.
            int h_index = 0;//绘入多个高度索引

            float width = 0;
            float height = 0;
            int linkId = 0;
            for (int i = 0; i < items.Count; i++)
            {
                ChatBarTipForm.MIXLABELINFO item_i = (ChatBarTipForm.MIXLABELINFO)items[i];
                SizeF item_i_size = g.MeasureString(item_i.text, defaultFt);

                //是否有换行符
                if (item_i.text.Contains("\n"))
                {
                    width = 0;
                    h_index++;//指示高度加1
                }

                PointF point = new PointF();
                point.X = width;
                point.Y = height;

                LINK_AREA la = new LINK_AREA();// 链接的区域对象
                Font ft = defaultFt;
                Color cr = Color.Black;
                if (item_i.isLinkType)
                {
                    ft = new Font("宋体", 9f, FontStyle.Underline);
                    cr = Color.Blue;
                    la.id = linkId;
                }
                SolidBrush brush = new SolidBrush(cr);

                //是否超出窗体
                if (point.X + item_i_size.Width > Width - 75/* 自适应框体边距留出的宽度 */)
                {
                    //计算如何裁剪字符串
                    string longWords = item_i.text; //需要换行处理的英文单词
                    float currAccuWidth = 1;//当前计算包含Words的次数
                    int currRange = 0;
                    // Grows the prefix one character at a time until its measured width reaches
                    // the space left from point.X, or the text runs out. For example, a
                    // 10-character piece stops at 10 at most, which leaves an empty remainder.
                    for (; currAccuWidth < this.Width - point.X; )
                    {
                        currRange++;
                        if (currRange >= longWords.Length)
                            break;

                        string tempWords = longWords.Substring(0, currRange);
                        currAccuWidth = g.MeasureString(tempWords, ft).Width;
                    }

                    string words = item_i.text.Substring(0, currRange);
                    string wordsLast = item_i.text.Substring(currRange, item_i.text.Length - currRange);

                    RectangleF drawRect_first = new RectangleF();
                    RectangleF drawRect_last = new RectangleF();

                    SizeF wordsSize = g.MeasureString(words, ft);
                    SizeF wordsLastSize = g.MeasureString(wordsLast, ft);

                    StringFormat ellipsis = new StringFormat
                    {
                        Trimming = StringTrimming.EllipsisCharacter
                    };
                    g.DrawString(words, ft, brush, point, ellipsis);
                    
                    //记录画的范围
                    drawRect_first.Location = point;
                    drawRect_first.Size = wordsSize;

                    //绘制剩余的英文单词，处理换行
                    width = 0;//和left和top都需要初始化
                    // The remainder starts at the left edge, one prefix-height lower.
                    height += wordsSize.Height;
                    point.X = width;
                    point.Y = height;

                    //剩余的英文单词需要省略（此处剩余的肯定绘制不完）
                    if (wordsLastSize.Width >= this.Width - point.X - 10/* 10是留出的边距 */)
                    {
                        string temp = wordsLast.Substring(0, wordsLast.Length - 3);
                        wordsLast = temp + "...";
                    }

                    g.DrawString(wordsLast, ft, brush, point, ellipsis);
                    ellipsis.Dispose();

                    drawRect_last.Location = point;
                    drawRect_last.Size = wordsLastSize;

                    width += wordsLastSize.Width;

                    // Both halves of a wrapped link are stored under one id, so a click on either
                    // line reports the same link.
                    if (item_i.isLinkType)
                    {
                        la.area = drawRect_first;

                        LINK_AREA la_last = new LINK_AREA();
                        la_last.area = drawRect_last;
                        la_last.id = la.id;

                        linkArea.Add(la);
                        linkArea.Add(la_last);
                        linkId++;
                    }
                    h_index++;//换行行数+1
                }
                else
                {
                    g.DrawString(item_i.text, ft, brush, point);
                 

                    if (item_i.isLinkType)
                    {
                        // The rectangle uses width and height before width is advanced, matching
                        // where the piece was drawn.
                        RectangleF r = new RectangleF(width, height,
                            item_i_size.Width, item_i_size.Height);
                        LINK_AREA la_local_temp = new LINK_AREA();
                        la_local_temp.id = linkId;
                        la_local_temp.area = r;
                        linkArea.Add(la_local_temp);
                        linkId++;
                    }

                    width += item_i_size.Width;
                }
                brush.Dispose();
                if (item_i.isLinkType)
                    ft.Dispose();
            }

            // 最终重设整个控件的高度
            SizeF size = g.MeasureString("你", defaultFt);
            // Height is one measured character's height times the line count; e.g. a 12-pixel line
            // with h_index 2 gives 36.
            Height = (int)(size.Height * (h_index + 1));
        }

        private void MixLabel_Load(object sender, EventArgs e)
        {

        }
    }
}
