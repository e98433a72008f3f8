/*
 * Builds a vertical tab strip. AddItems creates one full-width PictureBox row per string, each
 * holding a centred Label, and both carry the item's index in Tag. Because rows are added in order
 * to an otherwise empty control, Controls[index] is the row for that index, and every handler
 * relies on this. Label events are forwarded to their row: hover tints the text, and a left click
 * records the index, repaints the selection and calls EventHandlerClickTag.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace PelveRex.ChatBar.Controls
{
    /// <summary>
    /// 聊天吧设置界面的Tab控件
    /// </summary>
    public partial class Setting_SelectionLabel : UserControl
    {
        private Font _defaultFont = new Font("宋体", 9f);
        private int _defaultItemHeight = 25;
        /// <summary>
        /// Set by AddItems to the item count and used as the upper bound when selecting.
        /// </summary>
        public int _itemsSum = 1;//总共的项目数

        private Color _selectedForeColor = Color.White;
        private Color _defaultForeColor = Color.Black;
        private Color _mouseMoveForeColor = Color.Blue;

        private int _currSelectedTagIndex = 0;
        /// <summary>
        /// Setting this only stores the index; the highlight changes only through SetSelectedItem
        /// or a click.
        /// </summary>
        public int CurrSelectedTag
        {
            get { return _currSelectedTagIndex; }
            set { _currSelectedTagIndex = value; }
        }

        private EventHandler _eventHandlerClickTag;
        /// <summary>
        /// Invoked on every left click with the clicked PictureBox as sender, so it has to be
        /// assigned before the first click.
        /// </summary>
        public EventHandler EventHandlerClickTag
        {
            get { return _eventHandlerClickTag; }
            set { _eventHandlerClickTag = value; }
        }

        public Setting_SelectionLabel()
        {
            InitializeComponent();
            BackColor = Color.White;
        }

        /// <summary>
        /// 添加标签
        /// 按照从上而下的顺序添加
        /// </summary>
        /// <param name="items"></param>
        public void AddItems(ArrayList items)
        {
            if (items == null || items.Count <= 0)
                return;
            this._itemsSum = items.Count;
            int locX = 0;
            int locY = 0;
            for (int index = 0; index < items.Count; index++)
            {
                string item = (string)items[index];
                // A blank entry stops adding rows and skips the SetSelectedItem(0) call at the
                // end, while _itemsSum still holds the full count.
                if (String.IsNullOrWhiteSpace(item))
                    return;

                Label lb = new Label();
                lb.Text = item;
                lb.BackColor = Color.Transparent;
                lb.Tag = index;
                lb.MouseClick += new MouseEventHandler(lb_MouseClick);
                lb.MouseMove += new MouseEventHandler(lb_MouseMove);
                lb.MouseLeave += new EventHandler(lb_MouseLeave);

                PictureBox pb = new PictureBox();
                // Rows take the control's current width, so it needs its final width before
                // AddItems. With the 25-pixel height, the third row starts at y 50.
                pb.Size = new Size(this.Width, _defaultItemHeight);
                pb.Location = new Point(locX, locY);
                pb.Tag = index;
                pb.MouseClick += new MouseEventHandler(pb_MouseClick);
                pb.MouseMove += new MouseEventHandler(pb_MouseMove);
                pb.MouseLeave += new EventHandler(pb_MouseLeave);

                locY += pb.Height;

                // The text is measured with _defaultFont and then centred in its row; e.g. a 40x12
                // text in a 125x25 row lands at (42, 6).
                Graphics g = lb.CreateGraphics();
                SizeF size = g.MeasureString(item, _defaultFont);
                g.Dispose();

                lb.Size = new Size((int)size.Width, (int)size.Height);
                lb.Location = new Point((pb.Width - lb.Width) / 2, (pb.Height - lb.Height) / 2);

                pb.Controls.Add(lb);
                this.Controls.Add(pb);
            }

            // 初始化：选中第一个元素
            SetSelectedItem(0);
        }

        private void lb_MouseMove(object sender, MouseEventArgs e)
        {
            Label lb = (Label)sender;
            int index = (int)lb.Tag;
            // Maps the label back to its row through Controls[index], which works because rows are
            // the only children and were added in index order.
            PictureBox pb = (PictureBox)this.Controls[index];
            pb_MouseMove(pb, e);
        }

        private void lb_MouseLeave(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            int index = (int)lb.Tag;
            PictureBox pb = (PictureBox)this.Controls[index];
            pb_MouseLeave(pb, e);
        }

        private void pb_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            int index = (int)pb.Tag;
            // The selected row keeps its selected colour; only the other rows react to hover.
            if (_currSelectedTagIndex == index)
                return;
            Label lb = (Label)pb.Controls[0];
            lb.ForeColor = _defaultForeColor;
        }

        private void pb_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            int index = (int)pb.Tag;

            if (_currSelectedTagIndex == index)
                return;

            Label lb = (Label)pb.Controls[0];
            lb.ForeColor = _mouseMoveForeColor;
        }

        private void pb_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks change the selection.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                PictureBox pb = (PictureBox)sender;
                int index = (int)pb.Tag;
                _currSelectedTagIndex = index;

                ItemsSelectedHandle(index);

                //直接嵌入处理事件
                _eventHandlerClickTag(sender, e);
            }
        }

        private void lb_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Label lb = (Label)sender;
                int index = (int)lb.Tag;
                PictureBox pb = (PictureBox)this.Controls[index];
                pb_MouseClick(pb, e);
            }
        }

        // Itemss 单项点击事件处理函数;
        //@index	单项的索引对应于标签的Tag
        private void ItemsSelectedHandle(int index)
        {
            if (index < 0 || index > this._itemsSum)
                return;

            // Highlights the chosen row with a fixed colour, then resets every other row to
            // Common_s.FormClientBackColor and the default text colour, so only one row looks
            // selected.
            PictureBox pb = (PictureBox)this.Controls[index];
            int indexPb = (int)pb.Tag;
            Label lb = (Label)pb.Controls[0];
            lb.ForeColor = _selectedForeColor;
            pb.BackColor = Color.FromArgb(131, 204, 236);

            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (i == indexPb)
                    continue;
                PictureBox pbBak = (PictureBox)this.Controls[i];
                pbBak.BackColor = Common_s.FormClientBackColor;
                Label lbBak = (Label)pbBak.Controls[0];
                lbBak.ForeColor = _defaultForeColor;
            }
        }

        /// <summary>
        /// 外部API接口：设置某一条Tag处于选中状态
        /// </summary>
        /// <param name="index"></param>
        public void SetSelectedItem(int index)
        {
            // Ignores indexes outside 0 to _itemsSum-1; e.g. with 3 items, index 3 is ignored.
            if (index < 0 || index >= _itemsSum)
                return;

            ItemsSelectedHandle(index);
        }

        /// <summary>
        /// 隐藏某个Tag的显示
        /// </summary>
        /// <param name="index"></param>
        public void HideTag(int index)
        {
            if (index < 0)
                return;
        }
    }
}
