/*
 * A skinned combo box whose entries are a plain string array: Items sets and reads that array,
 * SelectIndex the selected entry (-1 for none), Texts the shown text. Giving a new array keeps the
 * selected position, moved back to the last entry when the new array is shorter, so a box showing
 * day 31 shows day 28 once given a month of 28 days; a box with no selection shows its first entry,
 * unannounced. SelectIndexChange tells its handlers the new index whenever an entry gets selected.
 */
using System;
using System.Windows.Forms;

namespace MelsaRia.VallaZaControl.VallaZaComboBox
{
    public class VallaZaComboBox : ComboBox
    {
        public delegate void SelectIndexChangeEventHandler(object sender, int index);

        public event SelectIndexChangeEventHandler SelectIndexChange;

        private string[] items = null;
        private bool quiet = false;

        public new string[] Items
        {
            get { return items; }
            set
            {
                int index = SelectedIndex;
                items = value;
                base.Items.Clear();
                if (items != null && items.Length > 0)
                {
                    base.Items.AddRange(items);
                    quiet = index < 0;
                    SelectedIndex = Math.Max(0, Math.Min(index, items.Length - 1));
                    quiet = false;
                }
            }
        }

        public int SelectIndex
        {
            get { return SelectedIndex; }
            set
            {
                if (value < base.Items.Count)
                {
                    SelectedIndex = value;
                }
            }
        }

        public object SelectItem
        {
            get { return SelectedItem; }
            set { SelectedItem = value; }
        }

        /// <summary>
        /// Text of the selected entry; setting it selects the entry with that text, if any.
        /// </summary>
        public string SelectText
        {
            get { return SelectedItem as string; }
            set
            {
                if (value != null && base.Items.Contains(value))
                {
                    SelectedItem = value;
                }
            }
        }

        public string Texts
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!quiet && SelectedIndex >= 0 && SelectIndexChange != null)
            {
                SelectIndexChange(this, SelectedIndex);
            }
        }
    }
}
