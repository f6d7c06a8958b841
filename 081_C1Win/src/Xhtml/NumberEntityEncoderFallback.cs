/*
 * Builds a copy of a code page's encoding whose unencodable characters go to
 * NumberEntityEncoderFallbackBuffer, which may emit up to 8 characters each.
 */
using System.Text;

namespace C1.Win.Xhtml
{
    internal class NumberEntityEncoderFallback : EncoderFallback
    {
        internal static Encoding GetEncoding(int codePage)
        {
            // Encodings from GetEncoding are read-only, so the clone is what lets the fallback be
            // set.
            Encoding e = (Encoding)Encoding.GetEncoding(codePage).Clone();
            e.EncoderFallback = new NumberEntityEncoderFallback();
            return e;
        }

        public override EncoderFallbackBuffer CreateFallbackBuffer()
        {
            return new NumberEntityEncoderFallbackBuffer();
        }

        public override int MaxCharCount
        {
            get { return 8; }
        }
    }
}
