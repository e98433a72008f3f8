/*
 * Extends the Windows Forms ListView with owner drawing. Column headers are painted over a bitmap,
 * with optional centred text and separator lines. Each cell is painted with a selection colour
 * and, in the first column, an optional small image; the fifth column can show two underlined link
 * texts instead of its own text. While painting, the cell handler records the link rectangles in
 * two public lists, and the mouse-release handler hit-tests them to raise one of two
 * caller-supplied handlers. Column resizing is cancelled while it is switched off, and widths
 * saved by InitHashtable are put back if they change anyway.
 */
namespace MelsaRia.VallaZaControl.VallaZaListView
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using MelsaRia.VallaZaClass;
    using System.Collections;

    /// <summary>
    /// OwnerDraw is switched on in the constructor, so header and cell appearance comes entirely
    /// from the DrawColumnHeader and DrawSubItem handlers below.
    /// </summary>
    public class VallaZaListView : System.Windows.Forms.ListView
    {
        #region Private Members 列表框列头背景色

        private System.Drawing.Color _columnHeadBkClr = System.Drawing.Color.FromArgb(207, 236, 210); //列表框列头背景色

        //选中行的背景色
        private System.Drawing.Color _selectedItemBkClr = System.Drawing.Color.FromArgb(225, 240, 247); //选中行的背景色

        //列表框分隔线颜色
        private System.Drawing.Color _separatorLineClr = System.Drawing.Color.FromArgb(77, 164, 180);//列表框分隔线颜色
        //默认字体
        private System.Drawing.Font _defaultFont; //默认字体

        //默认列头高度
        private int _defaultColHeaderHeight = 20; //默认列头高度
        /// <summary>
        /// Starts at 20 until the constructor measures one character with the control's Font.
        /// ColumnWidthChanging cancels any width at or below this value and adds it once to its
        /// total-width check.
        /// </summary>
        private float defaultOneLetterWidth = 20f;//默认一个字母宽度
        #endregion

        #region Public Member

        //存储所有的列表宽度的哈希表
        private System.Collections.Hashtable htColumnsWidth = null; //存储所有的列表宽度的哈希表
        //链接lablel的显示文本内容
        public string linklabelStrOne = "link1"; //链接lablel的显示文本内容
        public string linklabelStrTwo = "link2";
        //链接lablel的显示区域
        public System.Collections.ArrayList listRtLinkLabel1 = null; //链接lablel的显示区域
        /// <summary>
        /// Each entry is a boxed RectangleF in client coordinates, added by DrawSubItem when not
        /// already present. No shown code removes entries, so the list grows whenever link cells
        /// are repainted at new positions.
        /// </summary>
        public System.Collections.ArrayList listRtLinkLabel2 = null; //链接lablel的显示区域
        /// <summary>
        /// Called with the control as sender and the MouseEventArgs when a left-button release
        /// lands inside a rectangle of listRtLinkLabel1. No row index is passed, so the handler has
        /// to work the row out from the mouse position.
        /// </summary>
        private System.EventHandler eventHandlerLinkClk; //链接lablel点击事件
        /// <summary>
        /// Called the same way for rectangles in listRtLinkLabel2, but only when no rectangle of
        /// the first list contained the point.
        /// </summary>
        private System.EventHandler eventHandlerLinkClk_Two; //链接lablel点击事件

        #endregion

        #region Win32 API Function 隐藏列表框水平滚动条

        /*
         * Import ShowScrollBar function from User32.dll
         */
        [DllImport("user32.dll", EntryPoint = "ShowScrollBar")] //隐藏列表框水平滚动条
        private static extern int ShowScrollBar(IntPtr hWnd, int iBar, int bShow);

        /// <summary>
        /// Called with index -16 to read the window style, which HideScrollBar tests for the
        /// horizontal scroll bar style bit.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]//读取窗口样式
        private static extern int GetWindowLong(IntPtr hwnd, int nIndex);
        #endregion




        /// <summary>
        /// 列头文字的颜色
        /// </summary>
        private System.Drawing.Color headerTextForeClr = System.Drawing.Color.Black;//列头文字的颜色


        /// <summary>
        /// 列表框列头文字颜色
        /// </summary>
        public System.Drawing.Color HeaderTextForeClr//列表框列头文字颜色
        {
            get { return headerTextForeClr; }
            set { headerTextForeClr = value; }
        }
        /// <summary>
        /// 是否含有链接lable（位置是第五列）如果为true，表明含有并且第五列含有链接lable
        /// </summary>
        private bool isWithLinkLabel = false;//是否显示链接lable 

        /// <summary>
        /// When true, column index 4 draws the two link texts in place of its sub-item text and
        /// records their rectangles for click testing.
        /// </summary>
        public bool IsWithLinkLabel//是否显示链接lable 
        {
            get { return isWithLinkLabel; }
            set { isWithLinkLabel = value; }
        }
        /// <summary>
        /// 是否画分隔线
        /// </summary>
        private bool ifCutLine = true;//是否画分隔线


        /// <summary>
        /// Only read by the header painter. When true, every header except the last gets a
        /// separator drawn at its right edge.
        /// </summary>
        public bool IfCutLine//是否画分隔线
        {
            get { return ifCutLine; }
            set { ifCutLine = value; }
        }
        /// <summary>
        /// 列头文字的对齐方式
        /// </summary>
        private byte headerTextAlign = 0;//列头文字的对齐方式

        /// <summary>
        /// Only the value 1 has meaning, and it centres text in both headers and cells; every other
        /// value draws text from the left.
        /// </summary>
        public byte HeaderTextAlign//列头文字的对齐方式
        {
            get { return headerTextAlign; }
            set { headerTextAlign = value; }
        }
        /// <summary>
        /// 列头控件的正常背景图
        /// </summary>
        private System.Drawing.Bitmap headerBkgNormal =//列头控件的正常背景图
            MelsaRia.VallaZaClass.ImageObject.GetResBitmap("MelsaRia.MelsaRiaImg.ListViewImg.headBk_click.png");
        /// <summary>
        /// 列表框列头控件的正常背景图
        /// </summary>
        public System.Drawing.Bitmap HeaderBkgNormal
        {
            // The header painter always draws with this bitmap, whatever the column's click state.
            get { return headerBkgNormal; }
            set { headerBkgNormal = value; }
        }
        /// <summary>
        ///  列头控件的点击过后背景图
        /// </summary>
        private System.Drawing.Bitmap headerBkgClick =
            MelsaRia.VallaZaClass.ImageObject.GetResBitmap("MelsaRia.MelsaRiaImg.ListViewImg.headBk_normal.png");//列头控件的点击过后背景图

        /// <summary>
        /// 列表框列头控件的点击过后背景图
        /// </summary>
        public System.Drawing.Bitmap HeaderBkgClick
        {
            get { return headerBkgClick; }
            set { headerBkgClick = value; }
        }
        /// <summary>
        /// 列表框是否允许动态改变列头大小
        /// </summary>
        private bool ifChangeColumnWidth = true;//列表框是否允许动态改变列头大小
        /// <summary>
        /// When false, ColumnWidthChanging cancels every user resize, and ColumnWidthChanged
        /// restores the widths saved by InitHashtable.
        /// </summary>
        public bool IfChangeColumnWidth//列表框是否允许动态改变列头大小
        {
            get { return ifChangeColumnWidth; }
            set { ifChangeColumnWidth = value; }
        }

        public EventHandler EventHandlerLinkClk//链接lablel点击事件
        {
            get { return eventHandlerLinkClk; }
            set { eventHandlerLinkClk = value; }
        }
        public EventHandler EventHandlerLinkClk_Two//链接lablel点击事件
        {
            get { return eventHandlerLinkClk_Two; }
            set { eventHandlerLinkClk_Two = value; }
        }
        /// <summary>
        /// InitializeComponent runs first so that the name and size it sets are in place before the
        /// drawing and event setup.
        /// </summary>
        public VallaZaListView()
        {

            /*
             * Must Call the InitializeComponent Method
             */
            InitializeComponent();

            // 默认宋体9号
            _defaultFont = new System.Drawing.Font("宋体", 9);

            //Set OwnerDraw property to true
            OwnerDraw = true;

            //Register a Delegate function to draw column header
            DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(VallaZaListView_DrawColumnHeader);

            //Register a Delegate function to draw item row
            DrawSubItem += new DrawListViewSubItemEventHandler(VallaZaListView_DrawSubItem);

            //Prevent user resize the width of any column (if resized - draw anomaly)
            ColumnWidthChanging += new ColumnWidthChangingEventHandler(VallaZaListView_ColumnWidthChanging);

            //Prevent user resize the width of any column (if resized - draw anomaly)
            ColumnWidthChanged += new ColumnWidthChangedEventHandler(VallaZaListView_ColumnWidthChanged);

            // The handler body is empty, so header clicks change nothing here.
            ColumnClick += new ColumnClickEventHandler(VallaZaListView_ColumnClick);


            // Link clicks are detected on button release: the MouseUp event is routed to the
            // handler that hit-tests the link rectangles.
            this.MouseUp += new MouseEventHandler(VallaZaListView_MouseDown);
            //Enable double buffer property and also set yo true for OptimizedDoubleBuffer (maybe it will remove flicker)
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                          System.Windows.Forms.ControlStyles.DoubleBuffer |
                          System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer,
                          true);

            //Update the styles above
            this.UpdateStyles();

            // No border is drawn, so the owner-drawn headers and cells reach the control's edges.
            BorderStyle = BorderStyle.None;


            Graphics g = CreateGraphics();

            //测量一个文字的宽度(默认宋体9)
            SizeF oneLetterSize = g.MeasureString("你", this.Font);
            // The minimum column width is one such character measured in the control's current
            // Font, not in _defaultFont.
            defaultOneLetterWidth = oneLetterSize.Width;
            g.Dispose();

            htColumnsWidth = new Hashtable();

            // Both lists start empty and are filled only while fifth-column cells are painted, so
            // no link can be clicked before the first paint.
            listRtLinkLabel1 = new ArrayList();
            listRtLinkLabel2 = new ArrayList();
        }

        /// <summary>
        /// Must be called after the columns are added; widths are only locked for the columns saved
        /// here. The argument is only checked for null, and the widths are read from this control's
        /// own Columns.
        /// </summary>
        public void InitHashtable(VallaZaListView listView)
        {
            if (listView == null)
            {
                return;
            }

            if (htColumnsWidth == null)
            {
                htColumnsWidth = new Hashtable();
            }
            // Keys are boxed column indexes. Existing keys are kept, so a second call records only
            // the new columns and never updates a width saved earlier.
            for (int i = 0; i < Columns.Count; i++)
            {
                if (!htColumnsWidth.Contains(i))
                {
                    htColumnsWidth.Add(i, Columns[i].Width);
                }
            }
        }
        /// <summary>
        /// Acts only after a width has changed while resizing is off, and puts back the saved
        /// width. Columns without a saved entry keep whatever width they received.
        /// </summary>
        private void VallaZaListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            if (!ifChangeColumnWidth)
            {
                if (htColumnsWidth.Contains(e.ColumnIndex))
                {
                    Columns[e.ColumnIndex].Width = (int)htColumnsWidth[e.ColumnIndex];
                }
            }
        }

        /**
         * Prevent user resize the width of any column (if resized - draw anomaly)
         */
        private void VallaZaListView_ColumnWidthChanging(object sender,
                ColumnWidthChangingEventArgs e)
        {

            // Cancelling returns before the size checks, so locked columns never reach them.
            if (!ifChangeColumnWidth)
            {
                /* cancel the resize of any column in the ListView */
                e.Cancel = true;
                return;
            }
            //文字宽度太小
            if (e.NewWidth <= defaultOneLetterWidth)
            {

                e.Cancel = true;
                e.NewWidth = Columns[e.ColumnIndex].Width;
            }
            // Sums the current widths of every column except the last, then adds one character
            // width; the dragged column counts at its old width. For example, with widths 100,
            // 120, 80, a last column of any width and a 12-pixel character, the total is 232, so
            // widening is allowed while the control is wider than 232; narrowing always is.
            int allColumnWidth = 0;
            for (int i = 0; i < Columns.Count - 1; i++)
            {
                allColumnWidth += Columns[i].Width;
            }
            allColumnWidth = allColumnWidth + (int)defaultOneLetterWidth;
            //所有列的文字宽度大于listvie 宽度
            if (allColumnWidth >= this.Width && e.NewWidth > Columns[e.ColumnIndex].Width)
            {
                e.Cancel = true;
            }


        }

        private void VallaZaListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {

        }

        #region 画行的背景色
        /// <summary>
        /// Works out the hovered row from the pointer's Y position and colours that row and all its
        /// sub-items red. The rows are assumed to be equal in height and to start directly below a
        /// 20-pixel header.
        /// </summary>
        private void VallaZaListView_MouseMove(object sender, MouseEventArgs e)
        {
            int xPos = e.X;
            int yPos = e.Y;

            // Reads Items[0] to measure the row text, so at least one item must exist or this
            // throws.
            ListViewItem firstItem = this.Items[0];
            int defaultRowHeight = 20;
            Graphics g = this.CreateGraphics();
            SizeF itemSize = g.MeasureString(firstItem.Text, this._defaultFont);

            ImageList imgList = this.SmallImageList;
            if (imgList == null)
            {
                imgList = this.LargeImageList;
            }
            // With an image list present, the row height is the larger of the image height and the
            // first item's text height. Without one, the height stays at 20.
            if (imgList != null)
            {
                int imgHeight = imgList.ImageSize.Height;
                if (imgHeight >= itemSize.Height)
                {
                    defaultRowHeight = imgHeight;
                }
                else
                {
                    defaultRowHeight = (int)itemSize.Height;
                }
            }
            int rowsNum = this.Items.Count;
            int totalHeight = this.Height - _defaultColHeaderHeight;
            yPos = yPos - _defaultColHeaderHeight;
            // For example, Y = 65 with a 20-pixel header and 20-pixel rows gives (65 - 20) / 20 =
            // 2, the third row. Points above the first row give a negative row and are ignored.
            int row = yPos / defaultRowHeight;

            if (row < this.Items.Count && row >= 0)
            {
                ListViewItem item = this.Items[row];
                item.BackColor = Color.Red;
                for (int i = 0; i < item.SubItems.Count; i++)
                {
                    ListViewItem.ListViewSubItem subItem = item.SubItems[i];
                    subItem.BackColor = Color.Red;
                }
            }



        }

        private void VallaZaListView_MouseLeave(object sender, EventArgs e)
        {

        }
        #endregion
        /// <summary>
        /// Handles mouse release and ignores every button other than the left one. It checks the
        /// first link's rectangles before the second's and stops at the first hit, so one release
        /// raises at most one handler.
        /// </summary>
        private void VallaZaListView_MouseDown(object sender, MouseEventArgs e)
        {
            // A release where no row is now, such as below the last row after the list shrank,
            // raises nothing.
            if (e.Button != MouseButtons.Left || GetItemAt(e.X, e.Y) == null)
            {
                return;
            }
            RectangleF rt1;
            //判断是否点击当前链接lable
            for (int i = 0; i < listRtLinkLabel1.Count; i++)
            {
                rt1 = (RectangleF)this.listRtLinkLabel1[i];
                if (rt1.Contains(e.Location))//点击了链接lable
                {
                    if (eventHandlerLinkClk != null)
                    {
                        eventHandlerLinkClk(sender, e);
                    }
                    return;
                }
            }
            //判断是否点击当前链接lable
            for (int i = 0; i < listRtLinkLabel2.Count; i++)
            {
                rt1 = (RectangleF)this.listRtLinkLabel2[i];
                if (rt1.Contains(e.Location))//点击了链接lable
                {
                    if (eventHandlerLinkClk_Two != null)
                    {
                        eventHandlerLinkClk_Two(sender, e);
                    }
                    return;
                }
            }
        }

        private void VallaZaListView_MouseUp(object sender, MouseEventArgs e)
        {

        }
        private void VallaZaListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        #region 画选中行的背景色
        /// <summary>
        /// 画子项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>


        private void VallaZaListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Paints one cell, with its background, its optional image and its text or links. It
            // relies on SmallImageList, headerTextAlign and isWithLinkLabel, and on the link lists
            // for later hit testing.
            Rectangle bound = e.Bounds;
            Font font = _defaultFont;

            System.Windows.Forms.ListViewItem item = Items[e.ItemIndex];

            // Selected rows are filled with _selectedItemBkClr in every column; other rows keep
            // the default background.
            if ((e.ItemState & ListViewItemStates.Selected) != 0)
            {
                // Draw Background
                e.Graphics.FillRectangle(new SolidBrush(_selectedItemBkClr), bound);
            }
            else
            {
                // Draw Background
                e.DrawBackground();

            }
            Graphics g = e.Graphics;
            string strText = Items[e.ItemIndex].SubItems[e.ColumnIndex].Text;
            SizeF stringSize = g.MeasureString(strText, font);

            Rectangle imgRt = new System.Drawing.Rectangle();
            if (this.SmallImageList != null && item.ImageIndex >= 0)
            {
                // Runs for every cell of an item with an image; its ImageIndex must be a valid
                // index into SmallImageList.
                Image image = this.SmallImageList.Images[item.ImageIndex];
                Bitmap bitmap = new Bitmap(image);
                imgRt = new Rectangle(bound.Left + 1, bound.Top + 1, image.Width - 2, image.Height - 1);

                if (e.ColumnIndex == 0)
                {
                    if (this.headerTextAlign == 1)
                    {
                        // Centring sets X relative to the control, not to the cell. For example, a
                        // 100-pixel cell, 40-pixel text and a 16-pixel image give X = (100 - 40 -
                        // 16) / 2 = 22.
                        imgRt.Location = new Point((int)(bound.Width - stringSize.Width - image.Width) / 2, imgRt.Location.Y);
                        g.DrawImage(image, imgRt, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        g.DrawImage(image, imgRt, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                    }


                }
            }

            if (e.ColumnIndex == 0)
            {


                Rectangle rtText = bound;
                if (this.SmallImageList != null)
                {
                    // The text starts one pixel to the right of the image area.
                    rtText = new Rectangle(bound.Left + imgRt.Width + 1, bound.Top,
                                    bound.Right + imgRt.Width + 1, bound.Bottom);
                }
                else
                {
                    // Without images, the first column's text rectangle starts at x = 2 from the
                    // control's left edge.
                    rtText = new Rectangle(2, bound.Top,
                                bound.Right - 2, bound.Bottom);
                }

                // Centres the text vertically: a 20-pixel row with 12-pixel text gives a top
                // offset of 4.
                float strTop = rtText.Top + (float)((bound.Height - stringSize.Height) / 2);
                float strleft = rtText.Left;
                StringFormat strFormat = new StringFormat();
                if (this.headerTextAlign == 1)//表示居中
                {
                    if (stringSize.Width < bound.Width)
                    {

                        // Centres the text and image together within the cell width. For example,
                        // a 100-pixel cell, 40-pixel text and a 16-pixel image start the text 22
                        // pixels after rtText.Left.
                        strleft = rtText.Left + (float)((bound.Width - stringSize.Width - imgRt.Width) / 2);
                        strFormat.Trimming = StringTrimming.EllipsisCharacter;
                    }
                    else  //文字的宽度超过列的宽度默认从左起画
                    {
                        // When the text is at least as wide as the cell, it starts 10 pixels in
                        // from the left.
                        strleft = strleft + 10;
                    }
                }
                g.DrawString(strText, //Draw String Method
                                       font,
                                       new SolidBrush(Color.Black),
                         new RectangleF(strleft,
                                         strTop, bound.Width - 20, stringSize.Height), strFormat);


            }
            else
            {
                // Takes every column except index 4 when links are on, and every column when they
                // are off.
                if (!isWithLinkLabel || (isWithLinkLabel && e.ColumnIndex != 4))
                {
                    float strTop = bound.Top + (float)((bound.Height - stringSize.Height) / 2);
                    float strleft = bound.Left;
                    StringFormat strFormat = new StringFormat();
                    strFormat.Trimming = StringTrimming.EllipsisCharacter;
                    if (this.headerTextAlign == 1)//表示居中
                    {
                        if (stringSize.Width < bound.Width)
                        {
                            strleft = bound.Left + (float)((bound.Width - stringSize.Width) / 2);


                            strFormat.Trimming = StringTrimming.EllipsisCharacter;
                        }
                        else  //文字的宽度超过列的宽度默认从左起画
                        {
                            strleft = strleft + 10;
                        }
                    }
                    g.DrawString(strText, //Draw String Method
                                           font,
                                           new SolidBrush(Color.Black),
                             new RectangleF(strleft,
                                             strTop, bound.Width - 20, stringSize.Height), strFormat);
                }
                else if (isWithLinkLabel && e.ColumnIndex == 4)//(将lable区域画到第五列)
                {
                    // Both links share one row and are centred as a pair with a 10-pixel gap. For
                    // example, a cell at left 400, 120 wide, with two 30-pixel texts, puts the
                    // first link at 400 + (120 - 60 - 10) / 2 = 425 and the second at 425 + 30 +
                    // 10 = 465.
                    Font linkFonnt = new Font("宋体", 9, FontStyle.Underline);
                    float width = g.MeasureString(linklabelStrOne, linkFonnt).Width + g.MeasureString(linklabelStrTwo, linkFonnt).Width;
                    float strLeft = bound.Left + (bound.Width - width - 10) / 2;
                    // The vertical position uses the height of the cell's own text, not the height
                    // of the link text.
                    float strTop = bound.Top + (float)((bound.Height - stringSize.Height) / 2);
                    SizeF strF = g.MeasureString(linklabelStrOne, linkFonnt);
                    //画第一个link
                    g.DrawString(linklabelStrOne, linkFonnt,
                           new SolidBrush(Color.FromArgb(44, 77, 120)),
                                                  new PointF(strLeft, strTop)
                                                  );
                    //记录绑定区域
                    RectangleF rtOne = new RectangleF(new PointF(strLeft, strTop), strF);
                    strLeft += strF.Width + 10;
                    //画第二个link
                    g.DrawString(linklabelStrTwo, linkFonnt,
                           new SolidBrush(Color.FromArgb(44, 77, 120)),
                                                  new PointF(strLeft, strTop)
                                                  );
                    RectangleF rtTwo = new RectangleF(new PointF(strLeft, strTop), g.MeasureString(linklabelStrTwo, linkFonnt));
                    //记录绑定区域

                    if (!listRtLinkLabel1.Contains(rtOne))
                    {
                        listRtLinkLabel1.Add(rtOne);
                    }
                    if (!listRtLinkLabel2.Contains(rtTwo))
                    {
                        listRtLinkLabel2.Add(rtTwo);
                    }
                }
            }

        }
        #endregion

        #region 列表框列头绘画
        /// <summary>
        /// 绘画列表框的列头容器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VallaZaListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Paints one header: the background bitmap, then the column text, then an optional
            // separator.
            Rectangle bound = e.Bounds;
            Graphics g = e.Graphics;

            Font font = _defaultFont;
            Pen pen = new Pen(new SolidBrush(Color.Black));

            // Passes the normal header bitmap, the header bounds and a fixed rectangle of 10 on
            // every side to the library helper.
            VallaZaClass.ImageDrawRect.DrawRect(g, headerBkgNormal, e.Bounds, Rectangle.FromLTRB(10, 10, 10, 10));

            ColumnHeader column = Columns[e.ColumnIndex];

            string strText = column.Text;
            SizeF stringSize = g.MeasureString(strText, font);

            float strTop = bound.Top + (float)((bound.Height - stringSize.Height) / 2);
            float strleft = bound.Left + 2;
            if (this.headerTextAlign == 1)//表示居中
            {
                // Centring uses the full header width. Otherwise the text sits 2 pixels in from
                // the left edge.
                strleft = bound.Left + (float)((bound.Width - stringSize.Width) / 2);//表示居中
            }
            g.DrawString(strText, //Draw String Method
                                   font,
                                   new SolidBrush(this.headerTextForeClr),
                     new PointF(strleft,
                                     strTop));
            if (ifCutLine)//是否画分隔线
            {
                // The last column gets no separator.
                if (e.ColumnIndex < Columns.Count - 1)
                {
                    // The rectangle starts one pixel left of the column's right edge and is
                    // outlined in _separatorLineClr.
                    Rectangle cutRect = new Rectangle(bound.Right - 1, bound.Top, bound.Right, bound.Bottom);
                    g.DrawRectangle(new Pen(new SolidBrush(this._separatorLineClr)), cutRect);
                }
            }
        }
        #endregion


        /*
         * 隐藏水平滚动条
         */
        protected override void WndProc(ref Message m)
        {
            // The scroll bar is hidden before the base handler runs, on every message the control
            // receives.
            HideScrollBar(ref m);
            base.WndProc(ref m);
        }

        private void HideScrollBar(ref Message m)
        {
            int getStyle = GetWindowLong(this.Handle, -16);

            // 0x100000 is the horizontal scroll bar style bit. When it is set, ShowScrollBar hides
            // bar 0, the horizontal bar.
            if ((getStyle & 0x100000) == 0x100000)
            {
                ShowScrollBar(this.Handle, 0, 0);
            }

        }
        /// <summary>
        /// Disposes the components container when disposing from code, then lets the base ListView
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 自动生成属性
        private System.ComponentModel.IContainer components = null;




        /// <summary>
        /// Sets the design-time name and the starting size of 379 by 132 pixels, inside a suspended
        /// layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VallaZaListView
            // 
            this.Name = "VallaZaListView";
            this.Size = new System.Drawing.Size(379, 132);
            this.ResumeLayout(false);

        }

        #endregion

    }


}
