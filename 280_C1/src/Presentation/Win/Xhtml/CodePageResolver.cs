/*
 * Produces code-page encodings whose unencodable characters go to an entity-writing fallback
 * buffer, so the text can still be written in a narrow code page.
 */
using System.Text;
using EntityFallbackBuffer = C1.Win.Xhtml.NumberEntityEncoderFallbackBuffer;

namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// Encoder fallback that writes characters the encoding cannot represent as entities.
	/// </summary>
	internal class CodePageResolver : EncoderFallback
	{
		internal static Encoding GetEncodingWithFallback(int codepage)
		{
			// The clone is needed because encodings from GetEncoding are read-only, and assigning
			// EncoderFallback to them would throw.
			Encoding enc = (Encoding)Encoding.GetEncoding(codepage).Clone();
			enc.EncoderFallback = new CodePageResolver();
			return enc;
		}

		public CodePageResolver()
		{
		}

		public override EncoderFallbackBuffer CreateFallbackBuffer ()
		{
			return new EntityFallbackBuffer();
		}

		public override int MaxCharCount
		{
			get { return 8; }
		}

	}
}
