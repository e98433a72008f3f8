/*
 * Defines the exception LitJson throws for malformed JSON. Its messages are built from a bad
 * parser token, a bad input character, or a given text.
 */
using System;


namespace LitJson
{
    public class JsonException : ApplicationException
    {
        public JsonException()
            : base() { }

        internal JsonException(ParserToken token)
            : base(String.Format("Invalid token '{0}' in input string",
                token))
        { }

        internal JsonException(ParserToken token,
                               Exception inner_exception)
            : base(String.Format("Invalid token '{0}' in input string", token),
                   inner_exception)
        { }

        /// <summary>
        /// The int is the character code that was read; the message shows it as a char.
        /// </summary>
        internal JsonException(int c)
            : base(String.Format("Invalid character '{0}' in input string", (char)c))
        { }

        internal JsonException(int c,
                               Exception inner_exception)
            : base(String.Format("Invalid character '{0}' in input string", (char)c),
                   inner_exception)
        { }

        public JsonException(String message)
            : base(message)
        { }

        public JsonException(String message, Exception inner_exception)
            : base(message, inner_exception)
        { }
    }
}
