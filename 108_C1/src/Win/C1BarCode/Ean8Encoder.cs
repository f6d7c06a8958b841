/*
 * Lays out the printed digits of an EAN-8 symbol: seven digits split into a left group of four and
 * a right group of three plus a computed check digit, each centered in a band measured in 77 width
 * units.
 */
using System.Drawing;


namespace C1.Win.C1BarCode
{
	/// <summary>
	/// EAN-8 encoding.
	/// </summary>
	internal partial class Ean8Encoder : EanEncoderBase
	{
		#region ctor

		internal Ean8Encoder(BarCodeControl ctl) : base(ctl) { }

		#endregion

		#region protected

		protected override void DrawText(Graphics g, string text, Font font, Brush fontBrush, Rectangle rc)
		{
			if (IsInvalid(text))
			{
				base.DrawText(g, text, font, fontBrush, rc);
				return;
			}
			// Print the left group and the right group with the check digit.

			string s1 = text.Substring(0, 4);
			Rectangle rc1 = rc;
			// Integer fractions of rc.Width: a width of 154 gives left x 24, band width 48 and
			// right x 82.
			rc1.X = rc.Width * (12) / 77;
			rc1.Width = rc.Width * (4 * 6) / 77; 
			DrawCenteredText(g, s1, font, fontBrush, rc1);

			// Left-padding to 12 digits lines the weights up with the 12-digit check: "1234567"
			// gets check digit 0 and prints "5670".
			string s2 = text.Substring(4) + CalculateCheckDigit(text.PadLeft(12, '0'));
			rc1.X = rc.Width * 41 / 77;
			DrawCenteredText(g, s2, font, fontBrush, rc1);
		}

		bool IsInvalid(string s)
		{
			if (s.Length != 7)
				return true;

			foreach (char c in s)
			{
				if (!char.IsDigit(c))
					return true;
			}
			return false;
		}

		#endregion
	}
}
