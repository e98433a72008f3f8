/*
 * Shows contacts cached from earlier add-stranger actions as ticked checkboxes and reports the
 * user's choice back to the caller. The caller passes a list of ContactCacheObj to the
 * constructor, shows the form, then reads HandleType and GetSelectedContacts. On load, each cached
 * vCard is parsed into a name and number and laid out two per row inside plContacts. The
 * select-all box and the item boxes keep each other in step, and confirming maps the chosen radio
 * button to a code before closing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using MelsaRia.VallaZaForm;
using PelveRex.userControl;
using VallaZaVcard;
using MelsaRia.VallaZaControl.VallaZaCheckBox;
using System.Collections;

namespace PelveRex
{
    public partial class ShowNewContactFromCacheForm : VallaZaBaseForm
    {
        /// <summary>
        /// 1. 添加
        /// 2. 忽略并删除
        /// 3. 下次提醒
        /// </summary>
        public byte HandleType { get { return handleType; } set { handleType = value; } }
        /// <summary>
        /// Stays 0 when the form is closed without pressing confirm, because only btnConfirm_Click
        /// sets it.
        /// </summary>
        private byte handleType = 0;
        /// <summary>
        /// Items are read as ContactCacheObj, and their positions become checkbox Tags that
        /// GetSelectedContacts uses later.
        /// </summary>
        private ArrayList listContacts = null;
        int space = 3;

        /// <summary>
        /// Drag handlers let the borderless form be moved by grabbing its panels and labels.
        /// </summary>
        public ShowNewContactFromCacheForm(ArrayList list)
        {
            InitializeComponent();
            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.Closebox;
            SetUnableMaxForm();
            SetCenterScreen();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            Common_s.SetControlDrag(plContacts, this);
            Common_s.SetControlDrag(label1, this);
            Common_s.SetControlDrag(label2, this);
            Common_s.SetControlDrag(panel1, this);
            listContacts = list;
        }

        private void ShowNewContactFromCacheForm_Load(object sender, EventArgs e)
        {
            DrawContacts();
        }

        /// <summary>
        /// With no radio button checked, handleType keeps its earlier value.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (rbAdd.Checked)
            {
                handleType = 1;
            }
            else if (rbDel.Checked)
            {
                handleType = 2;
            }
            else if (rbRemindAgain.Checked)
            {
                handleType = 3;
            }
            this.Close();
        }

        /// <summary>
        /// An empty or null list leaves only the select-all box on the panel.
        /// </summary>
        private void DrawContacts()
        {
            if (listContacts == null || listContacts.Count <= 0)
            {
                return;
            }
            // count is raised before each test, so odd items go in the left column and even items
            // go in the right. With cbSelectAll at (4,4) and height 15, item 1 lands at (4,29) and
            // item 2 at (164,29), and item 3 starts a new row lower by its height plus 10.
            int count = 1;
            int UnitWidth = 150;
            int unitX = cbSelectAll.Location.X;
            int unitY = cbSelectAll.Location.Y + cbSelectAll.Height + 10;
            for (int i = 0; i < listContacts.Count; i++)
            {
                ContactCacheObj obj = (ContactCacheObj)listContacts[i];
                StringReader reader = new StringReader(obj.VCardContact);
                vCard vcard = new vCard(reader);
                string index = Common_s.GetNumFromVCard(vcard);
                string ge = vcard.FormattedName;
                count++;
                VallaZaCheckBox checkBox = new VallaZaCheckBox();
                checkBox.Texts = ge + "(" + index + ")";
                checkBox.Checked = true;
                checkBox.Tag = i;
                checkBox.Location = new Point(unitX, unitY);
                checkBox.Width = UnitWidth;
                checkBox.IsEllipsisCharacter = true;
                checkBox.CheckedChanged += new VallaZaCheckBox.CheckedChangedEventHandler(cb_CheckedChanged);
                plContacts.Controls.Add(checkBox);
                if (count % 2 == 0)
                {
                    unitX += UnitWidth + 10;
                }
                else
                {
                    unitX = cbSelectAll.Location.X;
                    unitY += checkBox.Height + 10;
                }
            }
        }

        /// <summary>
        /// Draws a one-pixel blue frame just outside plContacts. With it at (24,62) and 338x127,
        /// the rectangle is (23,61,340,129).
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(84, 164, 213)))
            using (Pen pen = new Pen(brush))
            {
                g.DrawRectangle(pen, new Rectangle(plContacts.Location.X - 1, plContacts.Location.Y - 1, plContacts.Width + 2, plContacts.Height + 2));
            }
        }

        /// <summary>
        /// Copies the select-all state to every other checkbox in the panel; double clicks take the
        /// same path.
        /// </summary>
        private void cbSelectAll_MouseClick(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < plContacts.Controls.Count; i++)
            {
                Control ctrl = plContacts.Controls[i];
                if (ctrl is VallaZaCheckBox)
                {
                    VallaZaCheckBox cb = ctrl as VallaZaCheckBox;
                    if (cb == cbSelectAll)
                    {
                        continue;
                    }
                    cb.Checked = cbSelectAll.Checked;
                }
            }
        }

        /// <summary>
        /// Unticking any single contact unticks select-all; ticking them all again does not re-tick
        /// it.
        /// </summary>
        private void cb_CheckedChanged(object sender, bool Checked)
        {
            if (!Checked)
            {
                if (cbSelectAll.Checked)
                {
                    cbSelectAll.Checked = false;
                }
            }
        }

        /// <summary>
        /// When select-all is ticked, the caller receives the list given to the constructor itself,
        /// not a copy. Otherwise a new list is built from the ticked boxes in panel order, each
        /// mapped back through its Tag index.
        /// </summary>
        public ArrayList GetSelectedContacts()
        {
            if (cbSelectAll.Checked)
            {
                return listContacts;
            }
            ArrayList list = new ArrayList();
            for (int i = 0; i < plContacts.Controls.Count; i++)
            {
                VallaZaCheckBox cb = plContacts.Controls[i] as VallaZaCheckBox;
                if (cb == cbSelectAll)
                {
                    continue;
                }
                if (cb.Checked)
                {
                    list.Add(listContacts[(int)cb.Tag] as ContactCacheObj);
                }
            }
            return list;
        }
    }
}
