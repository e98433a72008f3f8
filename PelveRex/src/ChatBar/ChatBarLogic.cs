/*
 * Declares ChatBarLogic with only a parameterless constructor.
 */
namespace PelveRex.ChatBar
{
    public class ChatBarLogic
    {
        public ChatBarLogic()
        {
        }
    }
}
