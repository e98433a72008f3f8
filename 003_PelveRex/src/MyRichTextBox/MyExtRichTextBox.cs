/*
 * The rich text box of the chat windows, which also holds pictures and controls in its text.
 * InsertImage puts a picture into the text at the caret as an RTF picture (PNG data), on a line of
 * its own. InsertControl makes a control (a file's preview panel) a child of the box at the caret
 * and leaves as many empty lines below the caret as the control is high, plus Spacing pixels; the
 * control is moved with its place in the text whenever the box scrolls, changes or resizes, and is
 * dropped when the box is emptied. getLXBObjects lists what was inserted, in order.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PelveRex.MyRichTextBox
{
    public class MyExtRichTextBox : RichTextBox
    {
        /// <summary>
        /// Inserted controls with the text index of the line each one stands on.
        /// </summary>
        private ArrayList _controls = new ArrayList();
        private ArrayList _anchors = new ArrayList();

        /// <summary>
        /// Pictures and controls in the order they were inserted.
        /// </summary>
        private ArrayList _objects = new ArrayList();

        private int _spacing = 0;

        /// <summary>
        /// Pixels kept free under an inserted control before the text goes on.
        /// </summary>
        public int Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        public MyExtRichTextBox()
        {
            this.VScroll += new EventHandler(this.PlaceControls);
            this.HScroll += new EventHandler(this.PlaceControls);
            this.TextChanged += new EventHandler(this.PlaceControls);
            this.Resize += new EventHandler(this.PlaceControls);
        }

        public void InsertImage(Image image)
        {
            if (image == null)
            {
                return;
            }
            StartOwnLine();
            StringBuilder hex = new StringBuilder();
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                foreach (byte b in ms.ToArray())
                {
                    hex.Append(b.ToString("x2"));
                }
            }
            this.SelectedRtf = @"{\rtf1{\pict\pngblip\picw" + image.Width + @"\pich" + image.Height
                + @"\picwgoal" + image.Width * 15 + @"\pichgoal" + image.Height * 15 + " " + hex + "}}";
            _objects.Add(image);
        }

        public void InsertControl(Control control)
        {
            if (control == null)
            {
                return;
            }
            StartOwnLine();
            int anchor = this.SelectionStart;
            int lineHeight = Math.Max(this.Font.Height, 1);
            int lines = (control.Height + _spacing + lineHeight - 1) / lineHeight;
            this.SelectedText = new string('\n', Math.Max(lines, 1));
            _controls.Add(control);
            _anchors.Add(anchor);
            _objects.Add(control);
            this.Controls.Add(control);
            PlaceControls(this, EventArgs.Empty);
        }

        public ArrayList getLXBObjects()
        {
            return new ArrayList(_objects);
        }

        /// <summary>
        /// Moves the caret to the start of a line, breaking the current one when it holds text
        /// before the caret.
        /// </summary>
        private void StartOwnLine()
        {
            int start = this.SelectionStart;
            if (start > 0 && this.Text[start - 1] != '\n')
            {
                this.SelectedText = "\n";
            }
        }

        private void PlaceControls(object sender, EventArgs e)
        {
            if (this.TextLength == 0)
            {
                foreach (Control control in _controls)
                {
                    this.Controls.Remove(control);
                }
                _controls.Clear();
                _anchors.Clear();
                _objects.Clear();
                return;
            }
            for (int i = 0; i < _controls.Count; i++)
            {
                int anchor = Math.Min((int)_anchors[i], this.TextLength);
                Point p = this.GetPositionFromCharIndex(anchor);
                ((Control)_controls[i]).Location = new Point(p.X + 2, p.Y);
            }
        }
    }
}
