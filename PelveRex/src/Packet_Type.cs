/*
 * Packet types of the address dispatcher: the client asks with 30 which registration and business
 * servers to use, the answer is 31, and 0 is the result code a failed request gets back.
 */
namespace PelveRex
{
    public enum Packet_Type : short
    {
        PT_ResultCode = 0,
        PT_producetService_request = 30,
        PT_producetService_response = 31
    }
}
