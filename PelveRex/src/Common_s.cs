/*
 * The name most of the client uses for Helper, the shared static helpers. Helper's members are
 * reached through it (Common_s.X and PelveRex.Common_s.X), so it adds nothing of its own.
 */
namespace PelveRex
{
    class Common_s : Helper
    {
    }
}
