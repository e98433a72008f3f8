/*
 * Writes a contact card as text. The form of the text is left to the class that derives from it.
 */
using System.IO;

namespace VallaZaVcard
{
    public abstract class vCardWriter
    {
        public abstract void Write(vCard card, TextWriter output);
    }
}
