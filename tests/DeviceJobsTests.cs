// Tests of the device jobs: a phone renamed in the device list is kept in the Devices file under
// its serial; a lock countdown closed by Cancel is passed over when the same phone comes back.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using PelveRex;
using PelveRex.RealTipForm;
using PelveRex.userControl;
using USBCommon;
using Xunit;

namespace Tests
{
    public class DeviceJobsTests
    {
        private static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void RenamedPhoneIsSavedUnderItsSerial()
        {
            string file = Path.GetTempFileName();
            Helper.DevicesModelConfigFilePath = file;
            DeviceObject device = new DeviceObject("SERIAL9", "三星 GT-I9300", DeviceObject.DEVICE_STATE.DEVICE);
            DevicesUserControl row = new DevicesUserControl(device, null, 0);
            Call(row, "btnRename_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            MelsaRia.RealComControl.RealComTextBox.RealComTextBox box = (MelsaRia.RealComControl.RealComTextBox.RealComTextBox)
                typeof(DevicesUserControl).GetField("tbRename", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(row);
            box.text = "MyPhone";
            row.HideTbAndSave();
            Assert.Equal("MyPhone", Helper.ReadDeviceDiyName("SERIAL9"));
            Assert.Equal("MyPhone", device.DeviceCompany);
            File.Delete(file);
        }

        [Fact]
        public async Task LockTipClosedByCancelIsPassedOverOnReconnect()
        {
            LockTipForm tip = new LockTipForm();
            tip.Show();
            Call(tip, "btnCancel_Click", null, EventArgs.Empty);
            await Task.Run(() => tip.ThreadCheckLock());
            Assert.True(tip.IsDisposed);
        }
    }
}
