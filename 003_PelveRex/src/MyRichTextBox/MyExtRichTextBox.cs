/*
 * The rich text box of the chat windows, which also holds pictures and controls in its text.
 * InsertControl makes a control (a file's preview panel) a child of the box at the caret, on a
 * line of its own, and leaves as many empty lines under it as the control is high, plus Spacing
 * pixels; the control is moved with its place in the text whenever the box scrolls, changes or
 * resizes, and is dropped when the box is emptied. InsertImage inserts a picture the same way, in
 * a picture box (Mono's rich text box cannot take RTF pictures at the caret). getLXBObjects lists
 * the pictures and controls inserted, in order.
 */
using System;
using System.Collections;
using System.Drawing;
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

        /// <summary>
        /// Shows the picture in the text at the caret, at its own size up to the box's width.
        /// </summary>
        public void InsertImage(Image image)
        {
            if (image == null)
            {
                return;
            }
            PictureBox picture = new PictureBox();
            picture.BackColor = Color.Transparent;
            picture.Image = image;
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            int width = Math.Min(image.Width, Math.Max(this.ClientSize.Width - 30, 16));
            picture.Size = new Size(width, image.Height * width / Math.Max(image.Width, 1));
            InsertControl(picture);
            _objects[_objects.Count - 1] = image;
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
