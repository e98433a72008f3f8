/*
 * Handler of the face picker's ItemClick: the picker and the index of the face clicked.
 */
namespace PelveRex.userControl
{
    public delegate void ImageListPopupEventHandler(object sender, ImageListPopupEventArgs e);
}
