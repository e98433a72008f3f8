/*
 * Shows a header image above a panel of device entries, which callers fill by clearing the list
 * and then adding entries one at a time. A Label entry is treated as a status message: it is sized
 * to its text and centred near the top. Any other control is stacked in 43-pixel rows in the order
 * it was added. Clicking the panel or the header image moves focus back to this control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MelsaRia;

namespace PelveRex.userControl
{
    public partial class ConnectMobilePanel : TorraTixUserControl
    {
        public ConnectMobilePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清除设备列表
        /// </summary>
        public void ClearDevicesList()
        {
            devicesPanel.Controls.Clear();
        }

        /// <summary>
        /// 设备列表添加一个Control控件
        /// </summary>
        /// <param name="control"></param>
        public void AddDevices(Control control)
        {
            if (control is Label)
            {
                control.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                control.ForeColor = SystemColors.ControlLightLight;
                Label lb = control as Label;
                // Measures the text with the font just set, so the label fits what it will show.
                Graphics g = lb.CreateGraphics();
                SizeF size = g.MeasureString(lb.Text, lb.Font);

                // Pads the measured text by 8 pixels of width and 4 of height; e.g. text measuring
                // 100x14 gives a 108x18 label.
                control.Size = new Size((int)(size.Width + 8), (int)(size.Height + 4));
                control.Location = new Point((devicesPanel.Width - control.Width) / 2, 16);

                g.Dispose();       
            }
            else
            {
                // The row comes from the current child count, so the first entry sits at y 0 and
                // the third at y 86. A message label already in the list also counts as a row.
                int num = devicesPanel.Controls.Count;
                control.Location = new Point(0, num * 43);
            }
            devicesPanel.Controls.Add(control);
        }

        /// <summary>
        /// 上线设备列表添加一个Control控件
        /// </summary>
        /// <param name="ctrl"></param>
        public void AddDevices(DevicesUserControl ctrl)
        {
            if (ctrl == null)
                return;

            int num = devicesPanel.Controls.Count;
            ctrl.Location = new Point(0, num * 43);
            devicesPanel.Controls.Add(ctrl);
        }

        #region 事件处理

        private void devicesPanel_Click(object sender, EventArgs e)
        {
            this.Focus();
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            this.Focus();
        }
        #endregion
    }
}
