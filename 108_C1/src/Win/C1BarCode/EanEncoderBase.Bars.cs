using System;
using System.Drawing;

namespace C1.Win.C1BarCode
{
	/// <summary>
	/// The bar half of the EAN encoder, which no part holds: written from its callers (BarCodeRenderer's abstract
	/// DrawBarCode, UpcAEncoder's DrawEan13 override) over the part's own digit tables. Twelve digits and their check
	/// digit: the first digit picks the parity of digits 3 to 7 (the second is always odd), then the centre guard and
	/// the six right-hand digits; 95 modules of barNarrow each.
	/// </summary>
	internal partial class EanEncoderBase
	{
		protected override int DrawBarCode(Graphics g, Brush brush, string text)
		{
			offset = Point.Empty;
			textOffset = 0;
			return DrawEan13(g, brush, text);
		}

		protected virtual int DrawEan13(Graphics g, Brush brush, string text)
		{
			if (IsInvalid(text))
				throw new ArgumentException("Ean13 requires exactly 12 digits.");
			string digits = text + CalculateCheckDigit(text);
			string parity = "o" + _parityCodes[digits[0] - '0'];

			DrawBars(g, brush, "101");
			for (int n = 1; n <= 6; n++)
				DrawDigitWithParityCode(g, brush, digits[n], parity[n - 1]);
			DrawBars(g, brush, "01010");
			for (int n = 7; n <= 12; n++)
				DrawDigit(g, brush, digits[n], DigitSet.Right2);
			DrawBars(g, brush, "101");
			return offset.X;
		}
	}

	/// <summary>
	/// EAN-8's bars, which no part holds (written as its text half, Ean8Encoder.DrawText, lays them out): seven digits
	/// and their check digit, four odd-parity digits left of the centre guard and four right-hand digits after it.
	/// </summary>
	internal partial class Ean8Encoder
	{
		protected override int DrawEan13(Graphics g, Brush brush, string text)
		{
			if (IsInvalid(text))
				throw new ArgumentException("Ean8 requires exactly 7 digits.");
			string digits = text + CalculateCheckDigit(text.PadLeft(12, '0'));

			DrawBars(g, brush, "101");
			for (int n = 0; n < 4; n++)
				DrawDigit(g, brush, digits[n], DigitSet.Odd);
			DrawBars(g, brush, "01010");
			for (int n = 4; n < 8; n++)
				DrawDigit(g, brush, digits[n], DigitSet.Right2);
			DrawBars(g, brush, "101");
			return offset.X;
		}
	}

	/// <summary>
	/// PostNet's bars, which no part holds: written from its own helpers (AddCheckDigit, GetBarPattern,
	/// DrawBarPattern): a full frame bar, five bars for each digit and the check digit, and a closing frame bar.
	/// </summary>
	internal partial class PostNetBarCode
	{
		protected override int DrawBarCode(Graphics graphics, Brush brush, string text)
		{
			offset = Point.Empty;
			textOffset = 0;
			string digits = AddCheckDigit(text);
			if (digits.Length == 0)
				throw new ArgumentException("Invalid character for PostNet");

			DrawBarPattern(graphics, brush, "N");
			foreach (char c in digits)
				DrawBarPattern(graphics, brush, GetBarPattern(c));
			DrawBarPattern(graphics, brush, "N");
			return offset.X;
		}
	}
}
