/*
 * Builds a message-list tree node for one address. The label is the contact name, unless the name
 * is "未知" or "null", in which case the raw number is shown instead. The node also carries the
 * number's home region from Common.getLocationRegion and a message count. A region that repeats a
 * municipality name is reduced to a single name.
 */
using System;
using CRTV;
using PelbeRia;

namespace PelveRex
{
    public class MessageControlTreeNode : CloudRealTreeNode
    {
        private string _addressNumber;

        public string AddressNumber
        {
            get { return _addressNumber; }
            set { _addressNumber = value; }
        }

        public MessageControlTreeNode(string name, string addressNumber, int count)
        {
            this.IsChecked = false;

            this.BCHeck = true;
            this.BIMage = true;
            

            _addressNumber = addressNumber;
            string text = addressNumber;
            // name must not be null, because Equals is called on it.
            if (name.Equals("未知") || name.Equals("null"))
            {
                text = addressNumber;
            }
            else
            {
                text = name;
            }
            string location = "";
            try
            {
                // Any exception, such as one from a null number, is swallowed and the location
                // stays "".
                location = PelbeRia.Common.getLocationRegion(_addressNumber);
            }
            catch
            {
            }
            // A lookup result that repeats the municipality name, such as "北京北京", is reduced to a
            // single "北京". The next three checks do the same for the other three names.
            if (location == "北京北京")
            {
                location = "北京";
            }
            if (location == "上海上海")
            {
                location = "上海";
            }
            if (location == "天津天津")
            {
                location = "天津";
            }
            if (location == "重庆重庆")
            {
                location = "重庆";
            }
            // getLocationRegion returns null in many cases; this turns it into an empty string for
            // StrLocation.
            if (location == null || location == "")
            {
                location = "";
            }

            this.StrLocation = location;
            this.Text = text;
            // The count is shown in parentheses; for example, 5 gives "(5)".
            this.TipText = "(" + count + ")";
        }
    }
}
