/*
 * The rich text box of the chat windows, which also holds pictures and controls in its text.
 * InsertControl makes a control (a file's preview panel) a child of the box at the caret, on a
 * line of its own, and leaves as many empty lines under it as the control is high, plus Spacing
 * pixels; these lines move with the edits of the text around them, the control is moved with its
 * place in the text whenever the box scrolls, changes or resizes, and is dropped when its lines are
 * removed or the box is emptied. InsertImage inserts a copy of a picture the same way, in a picture
 * box (Mono's rich text box cannot take RTF pictures at the caret). getLXBObjects lists the
 * pictures and controls inserted, in order; GetObjectAt tells which one stands at an index of the
 * text, in the place of the object character of a Windows rich text box; what is typed on its lines
 * goes after them.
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
        /// The picture this program last put on the clipboard (a screenshot): Mono's clipboard gives
        /// no picture back, so a paste of a picture inserts this one.
        /// </summary>
        public static Image ClipboardImage;

        /// <summary>
        /// Inserted controls with the text indexes of their lines: where they start (with the line
        /// break put before them), the line the control stands on, and the index after them.
        /// </summary>
        private ArrayList _controls = new ArrayList();
        private ArrayList _anchors = new ArrayList();

        /// <summary>
        /// Pictures and controls in the order they were inserted.
        /// </summary>
        private ArrayList _objects = new ArrayList();

        private string _text = string.Empty;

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
            this.TextChanged += new EventHandler(this.FollowText);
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
            picture.Image = new Bitmap(image);
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            int width = Math.Min(image.Width, Math.Max(this.ClientSize.Width - 30, 16));
            picture.Size = new Size(width, image.Height * width / Math.Max(image.Width, 1));
            InsertControl(picture);
            _objects[_objects.Count - 1] = picture.Image;
        }

        public void InsertControl(Control control)
        {
            if (control == null)
            {
                return;
            }
            int start = this.SelectionStart;
            StartOwnLine();
            int anchor = this.SelectionStart;
            int lineHeight = Math.Max(this.Font.Height, 1);
            int lines = (control.Height + _spacing + lineHeight - 1) / lineHeight;
            this.SelectedText = new string('\n', Math.Max(lines, 1));
            _controls.Add(control);
            _anchors.Add(new int[] { start, anchor, this.SelectionStart });
            _objects.Add(control);
            this.Controls.Add(control);
            PlaceControls(this, EventArgs.Empty);
        }

        public ArrayList getLXBObjects()
        {
            return new ArrayList(_objects);
        }

        /// <summary>
        /// The picture or control whose lines start at index, or null; end is then set to the index
        /// after its lines.
        /// </summary>
        public object GetObjectAt(int index, ref int end)
        {
            for (int i = 0; i < _anchors.Count; i++)
            {
                int[] anchor = (int[])_anchors[i];
                if (anchor[0] == index)
                {
                    end = anchor[2];
                    return _objects[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Types after a picture or control when the caret stands on its lines, as a Windows rich
        /// text box types beside the one character of an object.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            foreach (int[] anchor in _anchors)
            {
                if (this.SelectionLength == 0 && this.SelectionStart > anchor[0] && this.SelectionStart < anchor[2])
                {
                    this.Select(anchor[2], 0);
                }
            }
            base.OnKeyPress(e);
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

        /// <summary>
        /// Moves the indexes of the inserted controls with an edit of the text (the part between
        /// what it left the same at both ends), and drops a control whose lines are all removed.
        /// </summary>
        private void FollowText(object sender, EventArgs e)
        {
            string text = this.Text;
            int head = 0;
            int tail = 0;
            while (head < _text.Length && head < text.Length && _text[head] == text[head])
            {
                head++;
            }
            while (tail < _text.Length - head && tail < text.Length - head && _text[_text.Length - 1 - tail] == text[text.Length - 1 - tail])
            {
                tail++;
            }
            int edge = _text.Length - tail;
            for (int i = _anchors.Count - 1; i >= 0; i--)
            {
                int[] anchor = (int[])_anchors[i];
                for (int k = 0; k < anchor.Length; k++)
                {
                    // text put at the index after the lines is not theirs
                    bool after = k < anchor.Length - 1 ? anchor[k] >= edge : anchor[k] > edge;
                    anchor[k] = after ? anchor[k] + text.Length - _text.Length : Math.Min(anchor[k], head);
                }
                if (anchor[0] >= anchor[2])
                {
                    this.Controls.Remove((Control)_controls[i]);
                    _controls.RemoveAt(i);
                    _anchors.RemoveAt(i);
                    _objects.RemoveAt(i);
                }
            }
            _text = text;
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
                int anchor = Math.Min(((int[])_anchors[i])[1], this.TextLength);
                Point p = this.GetPositionFromCharIndex(anchor);
                ((Control)_controls[i]).Location = new Point(p.X + 2, p.Y);
            }
        }
    }
}
