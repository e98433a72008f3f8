/*
 * A plain record for one cached contact: a numeric id, a unique id string, the contact's vCard
 * text, and a flag marking it as newly added. Both constructors set the flag to true.
 */
using System;
using System.Windows.Forms;
namespace PelveRex
{
    class ContactCacheObj
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private string _uniqueId;
        public string UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }

        private string _vCardContact;
        public string VCardContact
        {
            get { return _vCardContact; }
            set { _vCardContact = value; }
        }

        /// <summary>
        /// Set to true by the initializer and by both constructors; only the property setter clears
        /// it.
        /// </summary>
        private Boolean isNewContact = true;
        /// <summary>
        /// 是否是新加的联系人
        /// </summary>
        public Boolean IsNewContact
        {
            get { return isNewContact; }
            set { isNewContact = value; }
        }

        public ContactCacheObj()
        {
            // Uses empty strings so readers of a default-constructed object need not check for
            // null; id stays 0.
            _uniqueId = string.Empty;
            _vCardContact = string.Empty;
            isNewContact = true;
        }

        public ContactCacheObj(string uniqueId, string vCard)
        {
            // Stores the given values as passed, so a null argument leaves that field null.
            _uniqueId = uniqueId;
            _vCardContact = vCard;
            isNewContact = true;
        }
    }
}
