/*
 * Device list opened from the phone status in the top bar. It asks adb for the attached devices
 * and shows one DevicesUserControl row per device in a ConnectMobilePanel, named by the user's
 * nickname for it, else its stored model, else its serial. The phone in use is marked as the
 * current connection unless the caller says the link is down or still being made. Connecting
 * another phone, or saving a rename with Enter, closes the list; starting a rename in one row
 * ends the edit in the others. With no device the panel shows a hint instead.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.VallaZaForm;
using PelveRex.userControl;
using USBCommon.ADBHelper;

namespace PelveRex
{
    public class DevicesShowForm : VallaZaBaseForm
    {
        private ConnectMobilePanel connectMobilePanel;

        private Form1 _mainForm = null;
        private ArrayList _rows = new ArrayList();

        /// <param name="connectState">true while the phone is not connected or still connecting</param>
        public DevicesShowForm(Form1 mainForm, bool connectState)
        {
            InitializeComponent();
            this.SetCenterScreen();
            this.SetUnableMaxForm();
            this.IsResize = false;
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.BackColor = Common_s.formBackColor;
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            _mainForm = mainForm;
            ShowDevices(connectState);
        }

        private void InitializeComponent()
        {
            this.connectMobilePanel = new PelveRex.userControl.ConnectMobilePanel();
            this.SuspendLayout();
            // 
            // connectMobilePanel
            // 
            this.connectMobilePanel.Location = new System.Drawing.Point(1, 31);
            this.connectMobilePanel.Name = "connectMobilePanel";
            this.connectMobilePanel.Size = new System.Drawing.Size(370, 229);
            this.connectMobilePanel.TabIndex = 0;
            // 
            // DevicesShowForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(372, 262);
            this.Controls.Add(this.connectMobilePanel);
            this.Name = "DevicesShowForm";
            this.ShowInTaskbar = false;
            this.Text = "设备列表";
            this.ResumeLayout(false);
        }

        private void ShowDevices(bool connectState)
        {
            connectMobilePanel.ClearDevicesList();
            _rows.Clear();
            ArrayList serials = GetDevices();
            if (serials.Count == 0)
            {
                Label lbTip = new Label();
                lbTip.BackColor = Color.Transparent;
                lbTip.Text = "未检测到手机，请连接手机并打开USB调试。";
                connectMobilePanel.AddDevices(lbTip);
                return;
            }
            for (int i = 0; i < serials.Count; i++)
            {
                string serial = (string)serials[i];
                string name = Helper.ReadDeviceDiyName(serial);
                if (string.IsNullOrWhiteSpace(name))
                {
                    name = Helper.ReadDeviceModel(serial);
                }
                DeviceObject device = new DeviceObject(serial, name, DeviceObject.DEVICE_STATE.DEVICE);

                DevicesUserControl row = new DevicesUserControl(device, _mainForm, i);
                if (!connectState && _mainForm != null && _mainForm.IsLocalConnect_ && serial == _mainForm.currentDeviceToConnectStr)
                {
                    row.SetUnEnabled();
                }
                row.DeviceSelectedEventHandler = new EventHandler(row_DeviceSelected);
                row.RenameDeviceEventHandler = new EventHandler(row_RenameDevice);
                row.SaveAndCloseEventHandler += new DevicesUserControl._saveAndCloseDelegate(this.Close);
                connectMobilePanel.AddDevices(row);
                _rows.Add(row);
            }
        }

        /// <summary>
        /// Serials of the devices adb lists as attached and not offline.
        /// </summary>
        private ArrayList GetDevices()
        {
            ArrayList serials = new ArrayList();
            RunProcess adb = new RunProcess();
            adb.Run(Application.StartupPath + "\\adb.exe", "devices");
            string[] lines = (adb.Output ?? string.Empty).Replace("\r", "").Split('\n');
            foreach (string line in lines)
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 2 && parts[0].Trim() != string.Empty && parts[1].Trim() != "offline")
                {
                    serials.Add(parts[0].Trim());
                }
            }
            return serials;
        }

        private void row_DeviceSelected(object sender, EventArgs e)
        {
            this.Close();
        }

        private void row_RenameDevice(object sender, EventArgs e)
        {
            foreach (DevicesUserControl row in _rows)
            {
                if (row != sender)
                {
                    row.HideTbAndSave();
                }
            }
        }
    }
}

// DevicesUserControl imports this namespace; its DeviceObject is 001's USBCommon.DeviceObject.
namespace PelveRex.USBCommon { }
