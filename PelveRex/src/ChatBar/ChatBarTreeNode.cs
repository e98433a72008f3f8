/*
 * One bar in the bar list (ChatBarTreeView). The node shows the bar's remark name when the user
 * gave one, else its name, and the bar's face as its head image, drawn grey while the user has
 * the bar's messages blocked. ChangeChatBarName and ChangeChatBarImage redo both from ChatBarInfo
 * after it changed; IsChecked marks the row the way a selection does.
 */
using System.Drawing;
using System.Windows.Forms;
using GreyScaleImage;
using PelveRex.ChatBar;

namespace PelveRex
{
    public class ChatBarTreeNode : TreeNode
    {
        public ChatBarInfo ChatBarInfo { get; set; }

        public Image HeadImage { get; set; }

        public bool IsChecked { get; set; }

        public ChatBarTreeNode(ChatBarInfo info)
        {
            ChatBarInfo = info;
            ChangeChatBarName();
            ChangeChatBarImage();
        }

        public void ChangeChatBarName()
        {
            if (!string.IsNullOrWhiteSpace(ChatBarInfo.Remarks))
                this.Text = ChatBarInfo.Remarks;
            else
                this.Text = ChatBarInfo.BarName;
        }

        public void ChangeChatBarImage()
        {
            HeadImage = ChatBarInfo.Face;
            if (HeadImage != null && !ChatBarInfo.IsReceiveMsg)
            {
                BitmapGrey grey = new BitmapGrey();
                grey.Bitmap1 = new Bitmap(HeadImage);
                grey.MakeGreyUnsafeFaster();
                HeadImage = grey.Bitmap1;
            }
        }
    }
}

// ChatBarTreeView names this namespace in a using; nothing lives in it.
namespace MelsaRia.RealCommonMenu { }
