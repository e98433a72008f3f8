/*
 * How a proxy is told the target host: DOMAINNAME hands it the name to resolve (the SOCKS5 address
 * type 3).
 */
namespace PelveRex
{
    public enum AddressType : byte
    {
        DOMAINNAME = 3
    }
}
