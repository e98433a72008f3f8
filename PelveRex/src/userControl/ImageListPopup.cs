/*
 * The face picker of the chat windows: a borderless window that shows the images of an image list
 * in a grid. Init takes the list, the margins and the number of columns and rows, and sizes the
 * window to the grid. Show(x, y) opens it at that screen point. The cell under the pointer is
 * framed; a click on a face raises ItemClick with its index and closes the picker, as does a click
 * elsewhere (the window losing focus) or Esc.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl
{
    public class ImageListPopup : Form
    {
        private ImageList _imageList;
        private int _hSpace = 8;
        private int _vSpace = 8;
        private int _columns = 10;
        private int _rows = 8;
        private int _hover = -1;

        /// <summary>
        /// A cell is the image size plus this much on every side.
        /// </summary>
        private const int CELL_PAD = 2;

        public event ImageListPopupEventHandler ItemClick;

        public ImageListPopup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ImageListPopup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "ImageListPopup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.DoubleBuffered = true;
            this.Deactivate += new System.EventHandler(this.ImageListPopup_Deactivate);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImageListPopup_KeyDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageListPopup_MouseMove);
            this.MouseLeave += new System.EventHandler(this.ImageListPopup_MouseLeave);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ImageListPopup_MouseClick);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ImageListPopup_Paint);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Takes the faces and lays them out in columns x rows cells, hSpace and vSpace pixels from
        /// the window's edges.
        /// </summary>
        public void Init(ImageList imageList, int hSpace, int vSpace, int columns, int rows)
        {
            _imageList = imageList;
            _hSpace = hSpace;
            _vSpace = vSpace;
            _columns = Math.Max(columns, 1);
            _rows = Math.Max(rows, 1);
            Size cell = CellSize;
            this.ClientSize = new Size(_hSpace * 2 + cell.Width * _columns, _vSpace * 2 + cell.Height * _rows);
        }

        /// <summary>
        /// Opens the picker with its top left corner at this screen point.
        /// </summary>
        public void Show(int x, int y)
        {
            this.Location = new Point(x, y);
            _hover = -1;
            this.Show();
            this.Activate();
        }

        private Size CellSize
        {
            get
            {
                Size image = _imageList != null ? _imageList.ImageSize : new Size(30, 30);
                return new Size(image.Width + CELL_PAD * 2, image.Height + CELL_PAD * 2);
            }
        }

        private int Count
        {
            get { return _imageList == null ? 0 : Math.Min(_imageList.Images.Count, _columns * _rows); }
        }

        /// <summary>
        /// Index of the face at a point of the window, or -1 off the faces.
        /// </summary>
        private int IndexAt(Point p)
        {
            Size cell = CellSize;
            if (p.X < _hSpace || p.Y < _vSpace)
            {
                return -1;
            }
            int column = (p.X - _hSpace) / cell.Width;
            int row = (p.Y - _vSpace) / cell.Height;
            if (column >= _columns || row >= _rows)
            {
                return -1;
            }
            int index = row * _columns + column;
            return index < Count ? index : -1;
        }

        private Rectangle CellBounds(int index)
        {
            Size cell = CellSize;
            return new Rectangle(_hSpace + (index % _columns) * cell.Width, _vSpace + (index / _columns) * cell.Height, cell.Width, cell.Height);
        }

        private void ImageListPopup_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.DrawRectangle(Pens.SteelBlue, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
            for (int i = 0; i < Count; i++)
            {
                Rectangle r = CellBounds(i);
                g.DrawRectangle(Pens.Gainsboro, r.X, r.Y, r.Width - 1, r.Height - 1);
                g.DrawImage(_imageList.Images[i], r.X + CELL_PAD, r.Y + CELL_PAD, _imageList.ImageSize.Width, _imageList.ImageSize.Height);
            }
            if (_hover >= 0)
            {
                Rectangle r = CellBounds(_hover);
                g.DrawRectangle(Pens.RoyalBlue, r.X, r.Y, r.Width - 1, r.Height - 1);
            }
        }

        private void ImageListPopup_MouseMove(object sender, MouseEventArgs e)
        {
            int index = IndexAt(e.Location);
            if (index != _hover)
            {
                _hover = index;
                this.Invalidate();
            }
        }

        private void ImageListPopup_MouseLeave(object sender, EventArgs e)
        {
            _hover = -1;
            this.Invalidate();
        }

        private void ImageListPopup_MouseClick(object sender, MouseEventArgs e)
        {
            int index = IndexAt(e.Location);
            if (e.Button != MouseButtons.Left || index < 0)
            {
                return;
            }
            this.Hide();
            if (ItemClick != null)
            {
                ItemClick(this, new ImageListPopupEventArgs(index));
            }
        }

        private void ImageListPopup_Deactivate(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void ImageListPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
            }
        }
    }
}
