/*
 * What the face picker reports when a face is clicked: the index of that face in the picker's
 * image list, which the chat windows use to look up the face's name.
 */
using System;

namespace PelveRex.userControl
{
    public class ImageListPopupEventArgs : EventArgs
    {
        private int _selectedItem;

        public ImageListPopupEventArgs(int selectedItem)
        {
            _selectedItem = selectedItem;
        }

        public int SelectedItem
        {
            get { return _selectedItem; }
        }
    }
}
