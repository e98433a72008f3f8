/*
 * A user control that only builds its fixed layout of a picture box, two labels and a button in
 * InitializeComponent and adds no behavior of its own.
 */
using System.Windows.Forms;

namespace ComboxEx
{
    public partial class ComboxFocusItem : UserControl
    {
        public ComboxFocusItem()
        {
            InitializeComponent();
        }
    }
}
