/*
 * One suggested tag in ChatBarTagsControl: a small bordered chip showing TagName, sized to its
 * text, that shows a hand cursor and a light fill under the mouse. The tags control places the
 * chips and handles their clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.ChatBar.Controls
{
    public class ChatBarTagPanel : Panel
    {
        private string tagName = "";
        private bool isHover = false;

        public string TagName
        {
            get { return tagName; }
        }

        public ChatBarTagPanel(string name)
        {
            tagName = name;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.Font = new Font("宋体", 9F);
            this.Cursor = Cursors.Hand;
            Size textSize = TextRenderer.MeasureText(tagName, this.Font);
            this.Size = new Size(textSize.Width + 10, textSize.Height + 6);
            this.MouseEnter += new EventHandler(delegate { isHover = true; Invalidate(); });
            this.MouseLeave += new EventHandler(delegate { isHover = false; Invalidate(); });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(isHover ? Color.FromArgb(221, 238, 255) : Color.White);
            e.Graphics.DrawRectangle(Pens.LightSteelBlue, 0, 0, Width - 1, Height - 1);
            TextRenderer.DrawText(e.Graphics, tagName, this.Font, ClientRectangle, Color.FromArgb(44, 77, 120),
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}

// The chat-bar controls name this namespace in a using; nothing lives in it.
namespace VallaZa.VallaZaResource.ContactMsgManage { }
