/*
 * Lists the Plug and Play USB entries that Windows Management Instrumentation reports and maps each
 * device's serial number (the last part of its PNPDeviceID, which adb also prints) to the device
 * name. Where WMI cannot be queried (no such service, as under Mono) the table is empty and the
 * installer shows the serials or the names from the Devices file.
 */
using System;
using System.Collections;
using System.Management;

namespace USBCommon.USBHelper
{
    public static class USB
    {
        public static Hashtable GetDeviceInfo()
        {
            Hashtable table = new Hashtable();
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE PNPDeviceID LIKE 'USB\\\\VID%'");
                foreach (ManagementObject entity in searcher.Get())
                {
                    // PNPDeviceID reads USB\VID_18D1&PID_4EE2\<serial>.
                    PnPEntityInfo info = new PnPEntityInfo();
                    info.PNPDeviceID = entity["PNPDeviceID"] as string;
                    info.Name = entity["Name"] as string;
                    string[] parts = info.PNPDeviceID.Split('\\');
                    if (parts.Length == 3 && !string.IsNullOrWhiteSpace(info.Name))
                    {
                        table[parts[2]] = info.Name;
                    }
                }
            }
            catch (Exception)
            {
            }
            return table;
        }
    }
}
