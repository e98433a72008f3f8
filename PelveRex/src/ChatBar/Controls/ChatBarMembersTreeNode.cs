/*
 * Shows one chat-bar member as a tree node. The constructor copies the member's head image and
 * builds the node's Text from the member's names, phone number and user id. The two properties
 * expose the head image and the member record, and setting them later does not rebuild Text.
 */
using CRTV;
using System.Drawing;

namespace PelveRex.ChatBar.Controls
{
    public class ChatBarMembersTreeNode : TorraTixTreeNode
    {
        public Image HeadImage
        {
            set { headImage = value; }
            get { return headImage; }
        }

        public ChatBarMemberInfo ChatBarMemberInfo
        {
            get { return chatBarMemberInfo; }
            set { chatBarMemberInfo = value; }
        }

        ChatBarMemberInfo chatBarMemberInfo;

        Image headImage = null;

        /// <summary>
        /// Chooses the label in this order: NameInPhone, then NickName, else '-(' plus UserId.
        /// Inside a name branch, a non-blank PhoneNum takes the place of the id in the parentheses.
        /// For example, NickName 'A' with PhoneNum '123' and UserId 7 gives 'A(123)', and 'A(7)'
        /// without the phone. A null argument throws at the first member access.
        /// </summary>
        public ChatBarMembersTreeNode(ChatBarMemberInfo chatBarMemberInfoValue)
        {
            chatBarMemberInfo = chatBarMemberInfoValue;

            headImage = chatBarMemberInfo.Head;

            this.Text = "-(" + chatBarMemberInfo.UserId.ToString() + ")";
            if (!string.IsNullOrWhiteSpace(chatBarMemberInfo.NameInPhone))
            {
                this.Text = chatBarMemberInfo.NameInPhone + "(" + chatBarMemberInfo.UserId.ToString() + ")";

                if (!string.IsNullOrWhiteSpace(chatBarMemberInfo.PhoneNum))
                {
                    this.Text = chatBarMemberInfo.NameInPhone + "(" + chatBarMemberInfo.PhoneNum + ")";
                }
            }
            else if (!string.IsNullOrWhiteSpace(chatBarMemberInfo.NickName))
            {
                this.Text = chatBarMemberInfo.NickName + "(" + chatBarMemberInfo.UserId.ToString() + ")";

                if (!string.IsNullOrWhiteSpace(chatBarMemberInfo.PhoneNum))
                {
                    this.Text = chatBarMemberInfo.NickName + "(" + chatBarMemberInfo.PhoneNum + ")";
                }
            }
        }

        /// <summary>
        /// Leaves the member, the head image and Text unset.
        /// </summary>
        public ChatBarMembersTreeNode()
        { 
        
        }
    }
}
