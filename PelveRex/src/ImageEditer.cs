/*
 * Asks the user for a picture file (BMP, GIF, JPEG or PNG) and reads its bytes, for the head
 * picture editor. GetFileStream returns false and leaves the bytes alone when the user cancels.
 */
using System.IO;
using System.Windows.Forms;

namespace PelveRex
{
    public class ImageEditer
    {
        public bool GetFileStream(ref byte[] bt)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "图片文件|*.bmp;*.gif;*.jpg;*.jpeg;*.png";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                bt = File.ReadAllBytes(dialog.FileName);
                return true;
            }
        }
    }
}
