/*
 * Kinds of target address as a SOCKS5 request names them (the byte after the command).
 */
namespace NetWorkProxy
{
    public enum AddressType : byte
    {
        IP = 1,
        DOMAINNAME = 3,
        IPV6 = 4
    }
}
