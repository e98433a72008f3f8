/*
 * A single row of the drop-down list: a label holding the number and a close picture box, placed
 * inside a ComboxEx's DroppanelVector by AddItem. It finds its owner by walking Parent three
 * levels (DroppanelVector, Droppanel, ComboxEx), so it only responds while the list is open, when
 * Droppanel is attached. A click on the row calls ComboxEx.selectItem and then notifies the
 * control hosting the ComboxEx. A click on the close box only sends that host the number; the row
 * itself is not removed here.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ComboxEx
{
    public partial class ComboxItem : UserControl
    {
        private Color focusColor = Color.FromArgb(49, 151, 200);

        /// <summary>
        /// user32's SendMessage reaches no window of this program under Mono: the message goes to
        /// the host's window procedure here, as SendMessage hands it on, and lParam keeps the whole
        /// pointer in a 64-bit process.
        /// </summary>
        private static IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, IntPtr lParam)
        {
            object[] args = { Message.Create(hWnd, (int)Msg, (IntPtr)wParam, lParam) };
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Control.FromHandle(hWnd), args);
            return ((Message)args[0]).Result;
        }
        public const int USER = 0x400;
        /// <summary>
        /// Both messages are numbered above WM_USER (0x400), the range Windows leaves for
        /// application-defined messages.
        /// </summary>
        public const int WM_SELECTACCOUNT = USER + 101;
        public const int WM_DELACCOUNT = USER + 102;


        //构造函数
        public ComboxItem()
        {
            InitializeComponent();
            closeBtn.BackgroundImage = TorraTixComboxImage.getImage("Image\\ComboxEx\\XNormal.png");
        }

        //设置焦点色
        public void SetFocus()
        {
            this.BackColor = focusColor;
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            if (null != this.Parent)
            {
                if(null != this.Parent.Parent)
                {
                    if (null != this.Parent.Parent.Parent)
                    {
                        // The fourth parent is whatever control hosts the ComboxEx.
                        Control form = this.Parent.Parent.Parent.Parent;

                        if (null != form)
                        {
                            // The number is copied into unmanaged memory as an ANSI string and its
                            // address travels in lParam, so the host can read it
                            // during the call; SendMessage waits for the host's window procedure
                            // before returning.
                            IntPtr strName = Marshal.StringToHGlobalAnsi(this.text.Text);
                            SendMessage(form.Handle, WM_DELACCOUNT, 0, strName);

                        }
                    }
                }
            }

            
        }

        private void ComboxItem_MouseClick(object sender, MouseEventArgs e)
        {

            if (null != this.Parent)
            {
                if(null != this.Parent.Parent)
                {
                    if (null!=this.Parent.Parent.Parent)
                    {
                        Control form = this.Parent.Parent.Parent.Parent;
                        // A fixed layout is assumed: anything other than a ComboxEx three levels
                        // up throws InvalidCastException here.
                        ComboxEx comboxEx = (ComboxEx)this.Parent.Parent.Parent;
                        // Selection happens first, so the chosen number is already in the text box
                        // when the message reaches the host.
                        comboxEx.selectItem(this);
                        if (null != form)
                        {
                            // Both wParam and lParam are 0; the message carries no data.
                            SendMessage(form.Handle, WM_SELECTACCOUNT, 0, IntPtr.Zero);

                        }
                    }
                }
            }
            
        }

        private void ComboxItem_MouseEnter(object sender, EventArgs e)
        {
            if (null != this.Parent)
            {
                if (null != this.Parent.Parent)
                {
                    if (null != this.Parent.Parent.Parent)
                    {
                        ComboxEx comboxEx = (ComboxEx)this.Parent.Parent.Parent;
                        // Every row is cleared first so the hovered row is the only one
                        // highlighted.
                        comboxEx.RealseFocsedItem();
                        this.BackColor = focusColor;
                    }
                }
            }
        }

        private void ComboxItem_MouseLeave(object sender, EventArgs e)
        {
            if (null != this.Parent)
            {
                if (null != this.Parent.Parent)
                {
                    if (null != this.Parent.Parent.Parent)
                    {
                        ComboxEx comboxEx = (ComboxEx)this.Parent.Parent.Parent;
                        comboxEx.RealseFocsedItem();
                        this.BackColor = Color.White;
                    }
                }
            }
        }

        private void closeBtn_MouseEnter(object sender, EventArgs e)
        {
            if (null != this.Parent)
            {
                if (null != this.Parent.Parent)
                {
                    if (null != this.Parent.Parent.Parent)
                    {
                        ComboxEx comboxEx = (ComboxEx)this.Parent.Parent.Parent;
                        comboxEx.RealseFocsedItem();
                        this.BackColor = focusColor;
                        // Hovering the close box keeps its row highlighted and shows the pressed
                        // image.
                        this.closeBtn.BackgroundImage = TorraTixComboxImage.getImage("Image\\ComboxEx\\XPush.png");
                    }
                }
            }
        }

        private void closeBtn_MouseLeave(object sender, EventArgs e)
        {
            this.closeBtn.BackgroundImage = TorraTixComboxImage.getImage("Image\\ComboxEx\\XNormal.png");
        }

        private void ComboxItem_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the close box 20 pixels in from the right edge: a row 156 wide puts it at x
            // 136.
            this.closeBtn.Location = new Point(this.Width - 20, 6);
        }
        

    }
}
