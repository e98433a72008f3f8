/*
 * Keeps a letter group's header node showing "(registered/total)" as its tip text. Each update
 * method changes one count and then rebuilds that text, while the RegistCount setter changes the
 * count without refreshing it.
 */
using CRTV;

namespace PelveRex
{
    class ContactRootNode : CloudRealTreeNode
    {
        private int letterAscii;
        public int LetterAscii { get { return letterAscii; } set { letterAscii = value;} }


        private string _firsterLetterString;  //首字母

        public string FirsterLetterString { get { return _firsterLetterString; } set { _firsterLetterString = value; } }

        /// <summary>
        /// Negative values are stored as 0, but the value is not capped at the total.
        /// </summary>
        public int RegistCount { get {return registCount;} set { registCount = value; if (registCount < 0) { registCount = 0; } } }
        private int registCount = 0;
        /// <summary>
        /// Starts at 1 to match the "(0/1)" tip set in the constructor.
        /// </summary>
        private int allCount = 1;
        public ContactRootNode(string firstLetter)
        {
            _firsterLetterString = firstLetter;
            this.IsChecked = false;
            this.BCHeck = true;
            this.BIMage = true;
            this.Text = firstLetter;
            this.TipText = "(0/1)";
        }

        public void updateRemoveRigstCount()
        {
            if (registCount > 0) { registCount--; }
            // Decrementing stops at 0, so the stored count never goes negative.
            if (registCount >= 0)
            {
                this.TipText = "(" + registCount + "/" + allCount + ")";
            }
        }
        public void updateAllCount(int count)
        {
            allCount = count;
            this.TipText = "(" + registCount + "/" + allCount + ")";

        }
        public void updateRgistCount(int _registCount)
        {
            // With a total of 5, passing 7 stores 5 and shows "(5/5)".
            if (_registCount > allCount)
            {
                _registCount = allCount;
            }
            registCount = _registCount;
            this.TipText = "(" + registCount + "/" + allCount + ")";
        }

    }
}
