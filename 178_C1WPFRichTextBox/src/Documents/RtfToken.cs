/*
 * Carries one token from RtfParser: its type, its text and an optional integer parameter flagged
 * by HasParameter; the shorter constructors leave Value null.
 */
namespace C1.WPF.RichTextBox.Documents
{
    internal class RtfToken
    {
        public RtfTokenType Type;
        public string Value;
        public bool HasParameter;
        public int Parameter;

        public RtfToken(RtfTokenType type, string value)
        {
            Type = type;
            Value = value;
        }

        public RtfToken(RtfTokenType type) : this(type, null)
        {
        }

        public RtfToken() : this(RtfTokenType.Eof, null)
        {
        }
    }
}
