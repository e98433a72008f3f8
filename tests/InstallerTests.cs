extern alias installer;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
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

        [Fact]
        public void AnApkThePhoneIsTooOldForGetsTheTooOldReason()
        {
            // the stand-in phone (adb.exe, beside the runner) at API level 7, below the sample's minSdkVersion 8
            string phone = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(phone);
            File.WriteAllText(Path.Combine(phone, "device.json"), "{\"serial\": \"STANDIN0001\", \"apiLevel\": 7}");
            Environment.SetEnvironmentVariable("PHONE_DATA", phone);
            string shown = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                timer.Stop();
                shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                box.Close();
            };
            try
            {
                using (Form1 form = new Form1())
                {
                    typeof(Form1).GetField("_apkFilePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, Path.Combine(Root, "tests", "data", "sample.apk"));
                    timer.Start();
                    typeof(Form1).GetMethod("InstallAPKs", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { "STANDIN0001", (byte)1 });
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PHONE_DATA", null);
                Directory.Delete(phone, true);
            }
            Assert.Equal("安装失败：您的手机系统版本过低，不支持此APK", shown);
        }

        // The device box lists two phones and the second is picked; the first is unplugged before 安装
        // is clicked, so the refreshed list holds only the phone shown (the stand-in, at API level 7).
        [Fact]
        public void InstallGoesToThePickedPhoneAfterAnotherWasUnplugged()
        {
            string phone = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(phone);
            File.WriteAllText(Path.Combine(phone, "device.json"), "{\"serial\": \"STANDIN0001\", \"apiLevel\": 7}");
            Environment.SetEnvironmentVariable("PHONE_DATA", phone);
            string shown = null;
            try
            {
                using (Form1 form = new Form1())
                {
                    BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
                    typeof(Form1).GetField("_apkFilePath", own).SetValue(form, Path.Combine(Root, "tests", "data", "sample.apk"));
                    typeof(Form1).GetField("_deviceList", own).SetValue(form, new ArrayList {
                        new installer::USBCommon.DeviceObject("GONE0001", "", installer::USBCommon.DeviceObject.DEVICE_STATE.DEVICE),
                        new installer::USBCommon.DeviceObject("STANDIN0001", "", installer::USBCommon.DeviceObject.DEVICE_STATE.DEVICE) });
                    typeof(Form1).GetMethod("checkDeviceHandle", own).Invoke(form, null);
                    object box = typeof(Form1).GetField("cbDevices", own).GetValue(form);
                    box.GetType().GetProperty("SelectIndex").SetValue(box, 1);
                    typeof(Form1).GetMethod("btnInstall_Click", own).Invoke(form, new object[] { null, null });
                    Control state = form.Controls.Find("lbDevice", true)[0];
                    // until the install thread has shown its message and handed the result back to the window
                    for (DateTime end = DateTime.Now.AddSeconds(30); state.Text != "安装失败!" && DateTime.Now < end; System.Threading.Thread.Sleep(50))
                    {
                        Application.DoEvents();
                        Form tip = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                        if (tip != null && shown == null)
                        {
                            shown = (string)tip.GetType().GetField("msgbox_text", own).GetValue(tip);
                            tip.BeginInvoke((MethodInvoker)tip.Close);   // shown by the install thread
                        }
                    }
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PHONE_DATA", null);
                Directory.Delete(phone, true);
            }
            Assert.Equal("安装失败：您的手机系统版本过低，不支持此APK", shown);
        }
    }
}
