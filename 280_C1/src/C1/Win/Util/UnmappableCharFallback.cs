/*
 * An encoder fallback that supplies the replacement for characters a code page cannot represent.
 * CreateEncoding clones the requested encoding because the shared instance is read-only, then
 * attaches this fallback to the clone. The replacement itself comes from the aliased buffer type.
 */
using System.Text;
using System.Security.Permissions;
using PersianEncodingFallbackBuffer = C1.Win.Xhtml.NumberEntityEncoderFallbackBuffer;

namespace C1.Win.Util
{
    internal class UnmappableCharFallback : EncoderFallback
    {
        internal static Encoding CreateEncoding(int codepage)
        {            
            Encoding originalEncoding = (Encoding)System.Text.Encoding.GetEncoding(codepage).Clone();
            originalEncoding.EncoderFallback = new UnmappableCharFallback();
            return originalEncoding;
        }

        public override EncoderFallbackBuffer CreateFallbackBuffer()
        {
            return new PersianEncodingFallbackBuffer();
        }

        /// <summary>
        /// Tells the encoder that one unmappable character may expand to at most 8 replacement
        /// characters.
        /// </summary>
        public override int MaxCharCount
        {
            get { return 8; }
        }
    }
}
