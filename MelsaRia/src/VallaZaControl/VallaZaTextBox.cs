/*
 * A skinned text box. text, font and lines are its Text, Font and Lines; IsPass with PassChar
 * hides the input behind that character. IfNumOnly lets only digits be typed, IfContainsEnter set
 * to false keeps Enter out of the text, and IfForbiddenSysKeys turns off the copy, cut and paste
 * keys and the edit menu. TextBoxKeyEventEx and TextBoxKeyUp are delegate fields called on key
 * down and key up. Ico, IcoPadding and Isico keep the icon the skin may show in the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelsaRia.VallaZaControl.VallaZaTextBox
{
    public class VallaZaTextBox : TextBox
    {
        public KeyEventHandler TextBoxKeyEventEx;
        public KeyEventHandler TextBoxKeyUp;
        private bool isPass = false;
        private char passChar = '\0';
        private bool ifNumOnly = false;
        private bool ifContainsEnter = true;

        public Image Ico { get; set; }
        public Padding IcoPadding { get; set; }
        public bool Isico { get; set; }

        public string text
        {
            get { return Text; }
            set { Text = value; }
        }

        public Font font
        {
            get { return Font; }
            set { Font = value; }
        }

        public string[] lines
        {
            get { return Lines; }
            set { Lines = value; }
        }

        public bool IsPass
        {
            get { return isPass; }
            set { isPass = value; PasswordChar = isPass ? passChar : '\0'; }
        }

        public char PassChar
        {
            get { return passChar; }
            set { passChar = value; PasswordChar = isPass ? passChar : '\0'; }
        }

        public bool IfNumOnly
        {
            get { return ifNumOnly; }
            set { ifNumOnly = value; }
        }

        public bool IfContainsEnter
        {
            get { return ifContainsEnter; }
            set { ifContainsEnter = value; }
        }

        public bool IfForbiddenSysKeys
        {
            get { return !ShortcutsEnabled; }
            set { ShortcutsEnabled = !value; }
        }

        public void SetReadOnly(bool readOnly)
        {
            ReadOnly = readOnly;
        }

        public void SetContextMenuUnEnabled()
        {
            ContextMenu = new ContextMenu();
        }

        public void SetTextChangedEventHandler(EventHandler handler)
        {
            TextChanged += handler;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if ((ifNumOnly && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                || (!ifContainsEnter && (e.KeyChar == '\r' || e.KeyChar == '\n')))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (TextBoxKeyEventEx != null)
            {
                TextBoxKeyEventEx(this, e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (TextBoxKeyUp != null)
            {
                TextBoxKeyUp(this, e);
            }
        }
    }
}
