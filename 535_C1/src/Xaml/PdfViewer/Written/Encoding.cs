// Written from its callers (PdfParser, PdfPage, PdfPageElement, PdfEncoding: Encoding.Default for the binary readers
// over a document's bytes and for tokens read from them; Encoding.BigEndianUnicode and UTF8 through the base class):
// the viewer's text encoding of PDF bytes, one character a byte (ISO-8859-1), so that a document's bytes pass through
// a BinaryReader and a token's text unchanged. The viewer names it in its own namespace because the Windows Store
// profile it was written for has no Encoding.Default (on .NET, Encoding.Default is UTF-8, which would join bytes).
// The Windows Forms reader's counterpart is 424_C1's C1.TorveRex.Reader.Encoding (Windows-1252).
namespace C1.Xaml.PdfViewer
{
    internal sealed class Encoding : System.Text.Encoding
    {
        static readonly Encoding s_default = new Encoding();

        /// <summary>Bytes as characters 0-255 and back (a character above 255 is written as '?').</summary>
        public static new Encoding Default { get { return s_default; } }

        public override int GetByteCount(char[] chars, int index, int count) { return count; }

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            for (int i = 0; i < charCount; i++)
            {
                char c = chars[charIndex + i];
                bytes[byteIndex + i] = c <= '\u00FF' ? (byte)c : (byte)'?';
            }
            return charCount;
        }

        public override int GetCharCount(byte[] bytes, int index, int count) { return count; }

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            for (int i = 0; i < byteCount; i++)
                chars[charIndex + i] = (char)bytes[byteIndex + i];
            return byteCount;
        }

        public override int GetMaxByteCount(int charCount) { return charCount; }

        public override int GetMaxCharCount(int byteCount) { return byteCount; }
    }
}
