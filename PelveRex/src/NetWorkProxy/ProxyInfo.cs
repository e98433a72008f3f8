/*
 * One proxy record as the network settings page fills it and CNetWorkConfig stores it: the proxy's
 * type, address, port and credentials. Address, AddressType and Port name the host to reach
 * through the proxy; callers set them just before handing the record to ProxySocket.
 */
namespace NetWorkProxy
{
    public class ProxyInfo
    {
        /// <summary>
        /// Stored in Type as a number (Convert.ToInt16) and turned back with Enum.ToObject.
        /// </summary>
        public enum ProxyType
        {
            NONE = 0,
            IE = 1,
            HTTP = 2,
            SOCKS5 = 3
        }

        public short Type { get; set; }
        public string DNS { get; set; } = "";
        public string ProxyAddress { get; set; } = "";
        public int ProxyPort { get; set; }
        public string User { get; set; } = "";
        public string Pwd { get; set; } = "";

        /// <summary>
        /// The host behind the proxy; empty means only the proxy itself is reached.
        /// </summary>
        public string Address { get; set; } = "";
        public byte AddressType { get; set; }
        public int Port { get; set; }
    }
}
