/*
 * The client's user settings kept between runs: the number of screenshots saved so far, which
 * names the next screenshot file.
 */
using System.Configuration;

namespace PelveRex.Properties
{
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ImageCount
        {
            get { return (int)this["ImageCount"]; }
            set { this["ImageCount"] = value; }
        }
    }
}
