/*
 * Loads an image from a path relative to the application's startup folder, accepting forward
 * slashes, and returns null for a blank path or for a file that is missing or that Image.FromFile
 * rejects with ArgumentException.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex
{
    /// <summary>imageクラス
    /// 画像ファイルを読み込むクラス
    /// </summary>
    public class CloudRealImage
    {
        /// <summary>画像
        /// アプリケーションフォルダからの相対パスで画像を読み込む
        /// </summary>
        public static Image getImage(String filepath)
        {
            //  空白かどうか
            if (String.IsNullOrWhiteSpace(filepath))
            {
                return null;
            }

            //  アプリケーションのパス
            String startFolder = System.Windows.Forms.Application.StartupPath;
            // ファイル名を記述
            //  '/'→'\'置換
            String fileName = filepath.Replace('/', '\\');
            Image img;
            try
            {
                // Example: "img/a.png" becomes StartupPath\img\a.png. Exceptions other than the
                // two caught below propagate to the caller.
                img = Image.FromFile((startFolder + "\\" + fileName).Replace('\\', System.IO.Path.DirectorySeparatorChar));
            }
            catch (ArgumentException)
            {
                img = null;
            }
            catch (System.IO.FileNotFoundException)
            {
                img = null;
            }
            return img;
        }

    }
}
