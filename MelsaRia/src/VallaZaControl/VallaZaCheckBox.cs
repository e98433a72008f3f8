/*
 * A skinned check box. Texts is its caption, Enabled_ whether it can be used, IsEllipsisCharacter
 * whether a caption too long for the box ends in "...". CheckState reads and sets the tick as one
 * of CheckStates (whose spellings of "unchecked" are one value, the default), and CheckedChanged
 * hands the new tick state to its handlers.
 */
using System;
using System.Windows.Forms;

namespace MelsaRia.VallaZaControl.VallaZaCheckBox
{
    public class VallaZaCheckBox : CheckBox
    {
        public enum CheckStates
        {
            UnChecked,
            Checked,
            Unchecked = UnChecked,
            unChecked = UnChecked
        }

        public delegate void CheckedChangedEventHandler(object sender, bool Checked);

        public new event CheckedChangedEventHandler CheckedChanged;

        public new CheckStates CheckState
        {
            get { return Checked ? CheckStates.Checked : CheckStates.UnChecked; }
            set { Checked = value == CheckStates.Checked; }
        }

        public string Texts
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool Enabled_
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public bool IsEllipsisCharacter
        {
            get { return AutoEllipsis; }
            set { AutoEllipsis = value; }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (CheckedChanged != null)
            {
                CheckedChanged(this, Checked);
            }
        }
    }
}
