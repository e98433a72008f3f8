/*
 * One receiver picked for an SMS or an invitation: contact id and card id, name, phone number and
 * whether it is ticked.
 */
namespace PelveRex
{
    public class S_userInfo
    {
        public int id;
        public string uid;
        public string name;
        public string number;
        public bool isselected;
    }
}
