/*
 * Loads images embedded in the executing assembly, finding each one by the end of its resource
 * name. It returns them at natural size or scaled to a requested size, and both methods return
 * null when no resource matches.
 */
namespace PelveRex
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.IO;

    public class ImageHelp
    {
        protected Stream FindStream(string str)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string[] names = assembly.GetManifestResourceNames();
            foreach (string name in names)
            {
                // The first name ending with str wins, so a suffix such as "a.png" would also
                // match "data.png".
                if (name.EndsWith(str))
                {
                    return assembly.GetManifestResourceStream(name);
                }
            }
            return null;
        }

        public Image GetResBitmap(string str, Size size)
        {
            Stream stream = FindStream(str);
            if (stream == null)
            {
                return null;
            }
            using (stream)
            using (Image myImg = new Bitmap(stream))
            {
                return new Bitmap(myImg, size.Width, size.Height);
            }
        }

        public Image GetResBitmap(string str)
        {
            Stream stream = FindStream(str);
            if (stream == null)
            {
                return null;
            }
            Image myImg = new Bitmap(stream);
            return myImg;
        }
    }
}
