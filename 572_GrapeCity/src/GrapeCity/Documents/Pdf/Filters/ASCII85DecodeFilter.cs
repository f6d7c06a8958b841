/*
 * Decodes an ASCII base-85 PDF stream. It reads at most `length` bytes from src, skips whitespace
 * and control bytes, and writes the decoded bytes to dst, stopping at '~' or at the end of input.
 * Each five digits build one 32-bit group that becomes four bytes, and 'z' between groups stands
 * for four zero bytes. A trailing partial group is padded out and cut back to one byte fewer than
 * its digit count.
 */
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using System.IO;

namespace GrapeCity.Documents.Pdf.Filters
{
	internal class ASCII85DecodeFilter : DecodeFilterBase
	{
		public static ASCII85DecodeFilter Instance = new ASCII85DecodeFilter();

		protected override void DecodeStream(Stream src, Stream dst, int length, IPdfDictHolder pdh)
		{
			// Output starts empty, so dst must support SetLength; src is read from its current
			// position.
			dst.SetLength(0);
			int state = 0;
			int ch1 = 0;
			int i = 0;
			while (i < length)
			{
				int c = src.ReadByte();
				++i;

				if (c < 0 || c == '~')
				{
					break;
				}

				// Bytes up to and including space count as whitespace and add nothing to the
				// group.
				if (c <= '\u0020')
				{
					continue;
				}

				// 'z' is only special between groups; inside a group it fails the digit range
				// check below and throws, because 'z' (122) is above 'u' (117).
				if (c == 'z' && state == 0)
				{
					dst.WriteByte((byte)'\u0000');
					dst.WriteByte((byte)'\u0000');
					dst.WriteByte((byte)'\u0000');
					dst.WriteByte((byte)'\u0000');
				}
				else
				{
					if (c < 33 || c > 117)
						throw new PdfException(string.Format(Strings.Parser_InvalidCharInASCII85Stream, (char)c));

					// Each digit is '!' (value 0) to 'u' (value 84); the group value builds most
					// significant digit first, e.g. "!!!!!" gives 0 and four zero bytes. Large
					// groups wrap the int, but the four bytes taken by shifting are still the low
					// 32 bits.
					ch1 = (ch1 * 85) + c - 33;
					++state;

					if (state == 5)
					{
						dst.WriteByte((byte)(ch1 >> 24));
						dst.WriteByte((byte)(ch1 >> 16));
						dst.WriteByte((byte)(ch1 >> 8));
						dst.WriteByte((byte)ch1);

						ch1 = 0;
						state = 0;
					}
				}
			}

			// The state is the count of leftover digits. One digit yields nothing; two, three and
			// four digits yield one, two and three bytes. The partial value is scaled up to five
			// digits and given an upward offset before its high bytes are written.
			switch (state)
			{
				case 1:
					break;
				case 2:
					ch1 = ch1 * (85 * 85 * 85) + (85 * 85 * 85) + (85 * 85) + 85;
					dst.WriteByte((byte)(ch1 >> 24));
					break;
				case 3:
					ch1 = ch1 * (85 * 85) + (85 * 85) + 85;
					dst.WriteByte((byte)(ch1 >> 24));
					dst.WriteByte((byte)(ch1 >> 16));
					break;
				case 4:
					ch1 = ch1 * 85 + 85;
					dst.WriteByte((byte)(ch1 >> 24));
					dst.WriteByte((byte)(ch1 >> 16));
					dst.WriteByte((byte)(ch1 >> 8));
					break;
			}
		}
	}
}
