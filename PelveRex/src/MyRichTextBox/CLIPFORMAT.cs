/*
 * Standard clipboard formats, as the cfFormat of a FORMATETC names them.
 */
namespace PelveRex.MyRichTextBox
{
    public enum CLIPFORMAT : short
    {
        CF_TEXT = 1,
        CF_BITMAP = 2,
        CF_METAFILEPICT = 3,
        CF_DIB = 8,
        CF_UNICODETEXT = 13,
        CF_ENHMETAFILE = 14,
        CF_HDROP = 15
    }
}
