/*
 * Holds one token from RtfParser: its kind, the keyword name or text, and an optional number whose
 * presence HasParameter records.
 */
namespace C1.Xaml.RichTextBox.Documents {

    class RtfToken {

        public RtfTokenType Type;
        public string       Value;
        public bool         HasParameter;
        public int          Parameter;

        public RtfToken(RtfTokenType type, string value) {
            this.Type = type;
            this.Value = value;
        }

        public RtfToken(RtfTokenType type)
            : this(type, null) {
        }

        public RtfToken()
            : this(RtfTokenType.Eof, null) {
        }
    }
}
