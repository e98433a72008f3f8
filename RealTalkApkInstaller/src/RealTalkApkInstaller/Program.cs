/*
 * Starts the installer window for the package whose path is the first command-line argument
 * (as a file association passes it). Without an argument the window opens with no package, and
 * install stays disabled.
 */
using System;
using System.Windows.Forms;

namespace RealTalkApkInstaller
{
    internal static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1(args.Length > 0 ? args[0] : null));
        }
    }
}
