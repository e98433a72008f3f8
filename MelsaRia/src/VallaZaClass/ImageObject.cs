/*
 * Reads a bitmap that the skin library embeds in its assembly under a manifest resource name such
 * as "MelsaRia.MelsaRiaImg.ListViewImg.headBk_normal.png". A name the assembly does not hold gives
 * null, so the control that asked draws that picture blank.
 */
using System.Drawing;
using System.IO;
using System.Reflection;

namespace MelsaRia.VallaZaClass
{
    public static class ImageObject
    {
        public static Bitmap GetResBitmap(string name)
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
            if (stream == null)
            {
                return null;
            }
            return new Bitmap(stream);
        }
    }
}
