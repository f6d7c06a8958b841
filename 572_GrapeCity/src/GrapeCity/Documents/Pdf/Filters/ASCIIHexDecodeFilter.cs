/*
 * Decodes an ASCII hexadecimal PDF stream. It reads at most `length` bytes, stops at '>' or end of
 * input, skips whitespace, throws on any other non-hex byte, and writes one byte per pair of hex
 * digits.
 */
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using System.IO;

namespace GrapeCity.Documents.Pdf.Filters
{
	internal class ASCIIHexDecodeFilter : DecodeFilterBase
	{
		public static ASCIIHexDecodeFilter Instance = new ASCIIHexDecodeFilter();

		protected override void DecodeStream(Stream src, Stream dst, int length, IPdfDictHolder pdh)
		{
			dst.SetLength(0);
			int i = 0;
			int c = 0;
			// True when the next digit starts a new byte; the first digit of each pair is held in
			// c until its partner arrives.
			bool second = true;
			while (i < length)
			{
				int ch = src.ReadByte();
				++i;

				if (ch < 0 || ch == '>')
				{
					break;
				}

				if (ch <= '\u0020')
				{
					continue;
				}

				if (!ch.IsHex())
				{
					throw new PdfException(string.Format(Strings.Parser_InvalidCharInASCIIHexStream, (char)ch));
				}

				if (second)
				{
					c = ch;
				}
				else
				{
					dst.WriteByte(PdfUtil.GetHex(c, ch));
				}

				second = !second;
			}

			// An odd trailing digit is written with 0 passed as the second digit, so "A>" still
			// produces one byte.
			if (!second)
			{
				dst.WriteByte(PdfUtil.GetHex(c, 0));
			}
		}
	}
}
