/*
 * Renders UPC-A by prefixing a zero to its 11 digits and drawing the result as EAN-13 through the
 * base class. Its text goes in four bands over 89 width units: system digit, two five-digit groups
 * and the check digit.
 */
using System;
using System.Drawing;


namespace C1.Win.C1BarCode
{
	/// <summary>
	/// UPC-A encoding.
	/// </summary>
	internal class UpcAEncoder : EanEncoderBase
	{
		internal UpcAEncoder(BarCodeControl ctl) : base(ctl) { }

		protected override int DrawEan13(Graphics g, Brush fontBrush, string text)
		{
			// Anything other than exactly 11 digits throws instead of drawing.
			if (IsInvalid(text))
				throw new ArgumentException("UpcA requires exactly 11 digits.");
			return base.DrawEan13(g, fontBrush, "0" + text);
		}

		protected override void DrawText(Graphics g, string text, Font font, Brush fontBrush, Rectangle rc)
		{
			if (IsInvalid(text))
			{
				base.DrawText(g, text, font, fontBrush, rc);
				return;
			}
			
			// Print the number system digit, both digit groups and the check digit.

			// source system digit
			string s1 = text.Substring(0, 1);
			Rectangle rc1 = rc;
			rc1.Width = rc.Width * (1 + 8) / 89; // 1 units at 0 pos
			DrawCenteredText(g, s1, font, fontBrush, rc1);

			// first 5 digits (1-5)
			s1 = text.Substring(1, 5);
			rc1.X = rc.Width * (4 + 8) / 89;
			rc1.Width = rc.Width * (5 * 6) / 89;
			DrawCenteredText(g, s1, font, fontBrush, rc1);

			// last 5 digits
			s1 = text.Substring(6, 5);
			rc1.X = rc.Width * (5 * 6 + 17) / 89;
			DrawCenteredText(g, s1, font, fontBrush, rc1);

			// check digit
			s1 = CalculateCheckDigit("0" + text).ToString();
			rc1.X = rc.Width * (10 * 6 + 25) / 89;
			rc1.Width = rc.Width * (1 + 8) / 89;
			DrawCenteredText(g, s1, font, fontBrush, rc1);
		}

		bool IsInvalid(string s)
		{
			if (s.Length != 11)
				return true;

			foreach (char c in s)
			{
				if (!char.IsDigit(c))
					return true;
			}
			return false;
		}
	}
}
