/*
 * Holds one connected device's identifier string, a display company name and its online or offline
 * state. Both the constructor and the setter replace a blank or whitespace company with the
 * identifier, so the company is only blank when the identifier is.
 */
namespace USBCommon
{
	public class DeviceObject
    {
        /// <summary>
        /// The two states a tracked device can be in: online (DEVICE) or offline.
        /// </summary>
        public enum DEVICE_STATE{ DEVICE, OFFLINE};

        private string deviceString;
        public string DeviceString
        {
            get { return deviceString; }
            set{ deviceString = value; }
        }


        private string deviceCompany;
        public string DeviceCompany
        {
            get
            {
                return deviceCompany;
            }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    deviceCompany = value;
                }
                else
                {
                    // This uses the identifier held at the time of the call, so a later change to
                    // DeviceString leaves the company unchanged. Set DeviceString first when
                    // updating both.
                    deviceCompany = deviceString;
                }
            }
        }


        private DEVICE_STATE deviceState;
        public DEVICE_STATE DeviceState
        {
            get { return deviceState; }
            set { deviceState = value; }
        }


        public DeviceObject(string deviceStringTemp, string deviceCompanyTemp, DEVICE_STATE deviceStateTemp)
        {
            this.deviceString = deviceStringTemp;
            if (string.IsNullOrWhiteSpace(deviceCompanyTemp))
            {
                deviceCompany = deviceStringTemp;
            }
            else
            {
                deviceCompany = deviceCompanyTemp;
            }
            this.deviceState = deviceStateTemp;
        }

    }
}
