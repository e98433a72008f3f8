/*
 * Fields of the 1031 head-image reply: the user it belongs to, the phone number, the head type
 * (0 custom image, 1 system head) and the image bytes.
 */
namespace PelveRex
{
    public enum GETUSERINFORPACKET : byte
    {
        SOURSEUSERID = 1,
        DIR = 2,
        TYPE = 3,
        DATA = 4
    }
}
