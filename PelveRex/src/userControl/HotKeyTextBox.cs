/*
 * Text box that records a key combination as text such as "Ctrl + Shift + A" instead of accepting
 * typed characters. Key down builds the pending text in keys, and key up either commits it or
 * clears the box to "无". HotKeysResult and HostKey turn the displayed text back into Keys values,
 * using HotKeySetControl for the mapping between key names and strings.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace PelveRex.userControl
{
    public class HotKeyTextBox : TextBox
    {
        private Keys hotKeysResult = Keys.None;
        public Keys HotKeysResult
        {
            // Rebuilt from Text on every read. "Ctrl" becomes "Control", and "NumPad +" becomes
            // "Add" before splitting on "+", so the plus key is not taken as a separator. Each
            // piece is mapped through HotKeySetControl and OR-ed into the result, and the last
            // non-modifier becomes hostKey. Any parse failure is swallowed, and the keys combined
            // so far are returned.
            get
            {
                try
                {
                    hotKeysResult = Keys.None;
                    hostKey = Keys.None;
                    string str = Text;
                    str = str.Replace("Ctrl", "Control");
                    if (str.Contains("NumPad +"))
                    {
                        str = str.Replace("NumPad +", "Add");
                    }
                    string[] strs = { "+" };
                    string[] strEnd = str.Split(strs, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < strEnd.Length; i++)
                    {
                        string k = HotKeySetControl.GetKeyDataByString(strEnd[i]);
                        Keys kk = (Keys)Enum.Parse(typeof(Keys), k);
                        hotKeysResult = hotKeysResult | kk;
                        if (kk != Keys.Control && kk != Keys.Shift && kk != Keys.Alt)
                        {
                            hostKey = kk;
                        }
                    }
                }
                catch
                {
                }
                return hotKeysResult;
            }
            set
            {
                hotKeysResult = value;
            }
        }
        private Keys hostKey = Keys.None;
        public Keys HostKey
        {
            get
            {
                // Read only to refresh hostKey from the current Text.
                Keys k = HotKeysResult;
                return hostKey;
            }
            set
            {
                hostKey = value;
            }
        }

        private EventHandler textChangedEvent = null;
        public EventHandler TextChangedEvent
        {
            get { return textChangedEvent; }
            set { textChangedEvent = value; }
        }
        /// <summary>
        /// Set once a non-modifier key has been released after the last key down, so a later
        /// modifier release keeps the finished text.
        /// </summary>
        private bool isfinish = false;
        /// <summary>
        /// A modifier press shows the partial prefix, such as "Ctrl + Shift + ". A plain key
        /// without modifiers gets "Ctrl + Alt + " in front by default. Any "ProcessKey" text is
        /// removed from the result. Marking the event handled stops the TextBox from editing its
        /// own text, and TextChangedEvent is raised on every key down.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            isfinish = false;
            bool Control = e.Control;
            bool Shift = e.Shift;
            bool Alt = e.Alt;
            if (e.KeyCode == Keys.Control || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey
                || e.KeyCode == Keys.Shift || e.KeyCode == Keys.Alt || e.KeyCode == Keys.Menu)
            {
                keys = Control ? "Ctrl + " : "";
                keys = Shift ? keys + "Shift + " : keys;
                keys = Alt ? keys + "Alt + " : keys;
                this.Text = keys;
            }
            else
            {
                if (!Control && !Shift && !Alt)
                {
                    keys = "Ctrl + Alt + " + HotKeySetControl.GetKeyDataString(e.KeyCode);
                }
                else
                {
                    keys = Control ? "Ctrl + " : "";
                    keys = Shift ? keys + "Shift + " : keys;
                    keys = Alt ? keys + "Alt + " : keys;
                    keys = keys + HotKeySetControl.GetKeyDataString(e.KeyCode);
                }
                keys = keys.Replace("ProcessKey", "");
            }
            this.SelectionStart = this.Text.Length;
            e.Handled = true;

            //change HostKey edit
            if (textChangedEvent != null)
            {
                textChangedEvent(this, e);
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// Pending combination text, built on key down and shown as Text only on the matching key
        /// up.
        /// </summary>
        private string keys = "";
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Backspace, Delete, Space and Escape clear the box to "无".
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Space || e.KeyCode == Keys.Escape)
            {
                this.Text = "无";
                this.SelectionStart = this.Text.Length;
            }
            else
            {
                if (e.KeyCode == Keys.Control || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey
                    || e.KeyCode == Keys.Shift || e.KeyCode == Keys.Return || e.KeyCode == Keys.Alt || e.KeyCode == Keys.Menu)
                {
                    // Releasing a modifier or Return before any full combination clears the
                    // partial prefix. For example, Ctrl down, A down, A up commits "Ctrl + A" and
                    // sets isfinish, so the later Ctrl up keeps it.
                    if (!isfinish)
                    {
                        this.Text = "无";
                    }
                }
                else
                {
                    isfinish = true;
                    this.Text = keys;
                }
                this.SelectionStart = this.Text.Length;
                e.Handled = true;
                base.OnKeyUp(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Blocks every typed character, so Text changes only through the key handlers above.
            e.Handled = true;
            base.OnKeyPress(e);
        }
    }
}
