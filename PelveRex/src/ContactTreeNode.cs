/*
 * One contact row of the contact and recent-contact trees: the contact's card, shown by its
 * formatted name, the phone number the row stands for (at first the card's main number), the
 * spelling code the list sorts it by, its head image, its check mark, and its chat-server record.
 * A new node has an empty, unregistered chat record, so the tree can draw its mood at once.
 */
using System.Drawing;
using System.Windows.Forms;
using PelbeRia;

namespace PelveRex
{
    public class ContactTreeNode : TreeNode
    {
        public vCard Card { get; private set; }

        public string ContactPingYin { get; private set; }

        public string PhoneNumber { get; set; }

        public Image HeadImage { get; set; }

        public bool IsChecked { get; set; }

        public ContactChatObj ContactChatObj { get; set; } = new ContactChatObj();

        public ContactTreeNode(vCard card, string contactPingYin = "")
        {
            Card = card;
            ContactPingYin = contactPingYin;
            PhoneNumber = Common.getPhoneNumberFromVcard(card);
            Text = card == null ? "" : card.FormattedName;
        }
    }
}
