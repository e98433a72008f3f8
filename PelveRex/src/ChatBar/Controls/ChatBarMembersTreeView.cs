/*
 * Owner-draws the member rows of a tree: each top-level node gets a background, an owner badge
 * when its member's UserId equals MasterId, a 20 by 20 avatar and the member's name. Avatars of
 * members who are not online are drawn from a cloned image passed through GetGrayImg, and nodes
 * without an avatar use a shared default image. SaveGrayHead is a separate per-pixel greyscale
 * conversion that returns a new bitmap.
 */
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Collections;
using System.Windows.Forms.VisualStyles;
using VallaZa.VallaZaResource;
using VallaZa.VallaZaResource.ContactMsgManage;
using GreyScaleImage;

namespace PelveRex.ChatBar.Controls
{
    public class ChatBarMembersTreeView : TorratixCommonTreeView
    {
        /// <summary>
        /// One instance is reused for every offline avatar drawn, so GetGrayImg replaces its
        /// Bitmap1 each time.
        /// </summary>
        private BitmapGrey bitmapGray = new BitmapGrey();
        private Image _head_image = TorraTixImage.getImage(@"\image\sysHeads\head-default-big.png");
        private Image masterLogoImg = TorraTixImage.getImage(@"\image\chatBar\master.png");
        
        /// <summary>
        /// 圈主id ，传入需指定
        /// </summary>
        private int masterId = -1;
        /// <summary>
        /// Compared with each node's member UserId while drawing; it stays -1 until a caller sets
        /// it.
        /// </summary>
        public int MasterId
        {
            get { return masterId; }
            set { masterId = value; }
        }

        /// <summary>
        /// 聊吧群所有成员信息，传入需指定
        /// </summary>
        private Hashtable htAllMembersInfo = new Hashtable();
        public Hashtable HtAllMembersInfo
        {
            get { return htAllMembersInfo; }
            set { htAllMembersInfo = value; }
        }
        /// <summary>
        /// 重绘上级节点，重绘用户节点
        /// </summary>
        /// <param name="e"></param>
        protected override void TreeViewDrawNode(DrawTreeNodeEventArgs e)
        {
            Rectangle rec = e.Bounds;
            // Only top-level nodes are painted by this override; deeper nodes get nothing drawn
            // here.
            if (e.Node.Level == 0)
            {
                #region 多人分组

                if (!e.Bounds.IsEmpty)
                {
                    //整行宽度
                    RowWidth = e.Bounds.Size.Width;
                    if (e.Node != null)
                    {
                        ChatBarMembersTreeNode cNode = (ChatBarMembersTreeNode)e.Node;
                        var rec_background = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 1);
                        // Selected and checked nodes share the selection brush, and all others get
                        // white; the fill starts one pixel below the row top, leaving that pixel
                        // line unpainted.
                        if (cNode.IsSelected)
                        {
                            //聊吧群节点选中
                            e.Graphics.FillRectangle(SelectedBackColor, rec_background);
                        }
                        else if (cNode.IsChecked)
                        {
                            //选中好友
                            e.Graphics.FillRectangle(SelectedBackColor, rec_background);
                        }
                        else
                        {
                            //聊吧群父节点没被选中,用户节点没被选中
                            e.Graphics.FillRectangle(Brushes.White, rec_background);
                        }

                        // The badge sits 5 pixels in and 8 down, while the avatar column starts at
                        // X + 28 for every row, so names line up whether or not a badge is drawn.
                        int imgX = e.Bounds.Location.X + 5;
                        int imgY = e.Bounds.Location.Y + 5 + 3;
                        if (cNode.ChatBarMemberInfo != null && masterId == cNode.ChatBarMemberInfo.UserId && masterLogoImg!=null)
                        {
                            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                            e.Graphics.DrawImage(masterLogoImg, new Rectangle(imgX, imgY, masterLogoImg.Width, masterLogoImg.Height));
                        }
                        //绘图用户头像
                        imgX = e.Bounds.Location.X + 5 + 18 + 5;
                        imgY = e.Bounds.Location.Y + 5;

                        if (cNode.HeadImage != null)
                        {
                            if (cNode.ChatBarMemberInfo.ContactChatObj.onlineState == ContactChatObj.OnlineState.online)
                            {
                                e.Graphics.DrawImage(cNode.HeadImage, new Rectangle(imgX, imgY, 20, 20));
                            }
                            else
                            {
                                // The clone, not the node's own image, is handed to GetGrayImg, so
                                // greying acts on a copy and the node keeps its original avatar.
                                Image img = (Image)cNode.HeadImage.Clone();
                                Image imgGray = GetGrayImg(img);
                                e.Graphics.DrawImage(imgGray, new Rectangle(imgX, imgY, 20, 20));
                                imgGray.Dispose();
                                img.Dispose();
                            }
                        }
                        else
                        {
                            e.Graphics.DrawImage(_head_image, new Rectangle(imgX, imgY, 20, 20));
                        }

                        //绘图用户节点名字
                        int textX = e.Bounds.Location.X + 5+10+5+30;
                        int textY = e.Bounds.Location.Y + 5 + 5;
                        // The name starts at X + 50, just past the avatar that ends at X + 48, and
                        // is clipped to one 16-pixel line RowWidth - 40 wide, with an ellipsis
                        // when longer.
                        RectangleF rectF = new RectangleF(textX, textY, RowWidth - 40, 16);
                        using (StringFormat format = new StringFormat())
                        using (SolidBrush brush = new SolidBrush(this.ForeColor))
                        {
                            format.Trimming = StringTrimming.EllipsisCharacter;
                            e.Graphics.DrawString(((ChatBarMembersTreeNode)e.Node).Text, this.DefaultFont, brush, rectF, format);
                        }

                    }
                }

                #endregion
            }
       
        }
        
        /// <summary>
        /// 获得图像灰度
        /// </summary>
        /// <param name="srcImg"></param>
        /// <returns></returns>
      private Image GetGrayImg(Image srcImg)
        {
            // Returns the input unchanged when either the converter or the image is null; the cast
            // requires a Bitmap and throws for other Image types.
            if (bitmapGray != null && srcImg != null)
            {
                bitmapGray.Bitmap1 = (Bitmap)srcImg;
                bitmapGray.MakeGreyUnsafeFaster();
                return bitmapGray.Bitmap1;
            }
            return srcImg;
        }
        /// <summary>
        /// 图片灰化处理
        /// </summary>
        /// <param name="srcImg"></param>
        /// <returns></returns>
        public Image SaveGrayHead(Image srcImg)
        {
            if (srcImg == null)
            {
                return null;
            }

            int iHeight = srcImg.Height;
            int iWidth = srcImg.Width;
            // Writes into a new bitmap of the same size, so the source image is read with GetPixel
            // and never modified.
            Bitmap img2 = new Bitmap(iWidth, iHeight);

            Bitmap image = (Bitmap)srcImg;
            Color pixel;
            for (int x = 0; x < iWidth; x++)
            {
                for (int y = 0; y < iHeight; y++)
                {
                    pixel = image.GetPixel(x, y);
                    int r, g, b, Result = 0;
                    r = pixel.R;
                    g = pixel.G;
                    b = pixel.B;
                    //颜色信息按照特定比例转换为灰度值
                    int iType = 2;
                    // iType is fixed at 2, so the weighted branch is the one that runs.
                    switch (iType)
                    {
                        //实例程序以加权平均值法产生黑白灰度图像
                        case 0://平均值法
                            Result = ((r + g + b) / 3);
                            break;
                        case 1://最大值法
                            Result = r > g ? r : g;
                            Result = Result > b ? Result : b;
                            break;
                        case 2://加权平均值法
                            // Each term is truncated separately: r 200, g 100, b 50 gives 140 + 20
                            // + 5 = 165, and white gives 178 + 51 + 25 = 254, so the value stays
                            // within 0 to 255.
                            Result = ((int)(0.7 * r) + (int)(0.2 * g) + (int)(0.1 * b));
                            break;
                    }
                    // The three-argument FromArgb makes every output pixel fully opaque, so the
                    // source's alpha is not carried over.
                    img2.SetPixel(x, y, Color.FromArgb(Result, Result, Result));
                }
            }
            return img2;
        }



    }
}
