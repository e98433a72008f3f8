extern alias installer;
using System;
using System.IO;
using System.Windows.Forms;
using installer::RealTalkApkInstaller;
using Xunit;

namespace Tests
{
    public class InstallerTests
    {
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));

        [Fact]
        public void AaptOutputOfTheSampleApkFillsTheInfoTheSizeLabelAndTheIcon()
        {
            // The installer runs aapt.exe from its startup folder, which under the test runner is
            // the runner's folder: the aapt stand-in goes there.
            string stub = Path.Combine(Root, "stubs", "aapt.exe");
            string aapt = Path.Combine(Application.StartupPath, "aapt.exe");
            if (!File.Exists(aapt) || File.ReadAllText(aapt) != File.ReadAllText(stub))
            {
                File.Copy(stub, aapt, true);
            }
            string apk = Path.Combine(Root, "tests", "data", "sample.apk");

            using (Form1 form = new Form1())
            {
                ApkFileInfo info = form.getApkFileInfoWithAAPT(apk);
                bool iconFound = form.UnZipFiles(apk);

                Assert.Equal("样例", info.ProductName);                 // application-label-zh_CN
                Assert.Equal("Sample", info.ProductNameEnglish);
                Assert.Equal("1.2", info.Version);
                Assert.Equal("Android 2.2", info.SdkLowestVersion);     // sdkVersion:'8'
                Assert.Equal(new FileInfo(apk).Length / 1024, info.FileLength);
                Assert.Equal(info.FileLength + "KB", form.Controls.Find("lbSize", true)[0].Text);
                Assert.True(iconFound);
                Assert.Equal(48, ((PictureBox)form.Controls.Find("pictureBox1", true)[0]).Image.Width);   // the 160 dpi icon
            }
        }
    }
}
