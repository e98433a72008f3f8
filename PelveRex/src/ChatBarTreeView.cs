/*
 * Paints the top-level rows of a tree list by overriding the base class's node-drawing hook. Each
 * row gets a highlighted or white background, then a 20x20 picture with a frame image drawn over
 * it, then the node's text trimmed with an ellipsis. The method stores the row width in RowWidth
 * before using it to size the text. Nodes below level zero get nothing drawn here.
 */
using System.Drawing;
using System.Windows.Forms;
using CommonLib;
using System.Data.SQLite;
using MelsaRia.RealCommonMenu;
using MenuItemLib;
using PelveRex.ChatBar.Controls;

namespace PelveRex
{
    ///<summary>
    /// 客户端好友列表树视图
    ///</summary>
    public class ChatBarTreeView : CloudrealCommonTreeView
    {

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Picture used for rows whose node has no HeadImage of its own.
        /// </summary>
        private System.Drawing.Image _head_image = Common_s.DEFAULT_CHATBAR_HEAD_IMG;
        /// <summary>
        /// Frame image laid over every picture, including the default one.
        /// </summary>
        readonly System.Drawing.Image bloldImage_ = CloudRealImage.getImage("image/mainform/Rounded.png");
        private Size picSize = new Size(20, 20);


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public ChatBarTreeView()
        {

        }
        


        protected override void TreeViewDrawNode(DrawTreeNodeEventArgs e)
        {
            Rectangle r = e.Bounds;
            if (e.Node.Level == 0)
            {
                if (!e.Bounds.IsEmpty)
                {
                    RowWidth = e.Bounds.Size.Width;
                    if (e.Node != null)
                    {
                        // Every top-level node must be a ChatBarTreeNode, or this cast throws
                        // InvalidCastException.
                        ChatBarTreeNode node = (ChatBarTreeNode)e.Node;//Retrieve the node.
                        // Starts one pixel lower and is one pixel shorter than the row, which
                        // leaves a one-pixel strip at the top unpainted.
                        Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 1);
                        // Selected and checked rows share SelectedBackColor, so the two states
                        // look the same.
                        if (node.IsSelected)
                        {
                            e.Graphics.FillRectangle(SelectedBackColor, rect);
                        }
                        else if (node.IsChecked)
                        {
                            e.Graphics.FillRectangle(SelectedBackColor, rect);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(System.Drawing.Brushes.White, rect);
                        }
                        int xloc = e.Bounds.Location.X + 5 + 10;
                        int yloc = e.Bounds.Location.Y + 5 + 3;
                        // This line replaces the value set just above, so the picture sits 5 px
                        // below the row top. For a row at (0,40), the picture lands at (15,45).
                        yloc = e.Bounds.Location.Y + 5;

                        if (node.HeadImage != null)
                        {
                            //头像
                            e.Graphics.DrawImage(node.HeadImage, new Rectangle(xloc, yloc, picSize.Width, picSize.Height));
                        }
                        else
                        {
                            //默认头像。头像调整为圆形头像
                            e.Graphics.DrawImage(_head_image, new Rectangle(xloc, yloc, picSize.Width, picSize.Height));
                        }
                        //圆形头像
                        e.Graphics.DrawImage(bloldImage_, new Rectangle(xloc, yloc, 20, 20));

                        // In the same example, the text starts at x 40 and y 50, which is 5 px
                        // lower than the picture.
                        xloc = xloc + picSize.Width + 5;
                        yloc = e.Bounds.Location.Y + 5 + 5;
                        // The text box width is RowWidth minus 40, so a 200 px row gives a 160 px
                        // box 16 px high. Text longer than that is cut at a character and ends
                        // with "...".
                        RectangleF rectText = new RectangleF(xloc, yloc, RowWidth-40, 16f);
                        using (var StringFormat = new StringFormat())
                        using (var textBrush = new SolidBrush(this.ForeColor))
                        {
                            StringFormat.Trimming = StringTrimming.EllipsisCharacter;
                            e.Graphics.DrawString(node.Text, DefaultFont, textBrush, rectText, StringFormat);
                        }
                    }
                }
            }
        }
    }
}
