/*
 * A panel that keeps the image given to its constructor in a field and paints only through the
 * base Panel's painting.
 */
using System.Windows.Forms;
using System.Drawing;

namespace PelveRex.userControl
{
    public class ChatEditFileImageControl:System.Windows.Forms.Panel
    {
        private Image _thisImage;
        public ChatEditFileImageControl(Image image)
        {
            _thisImage = image;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
    }
}
