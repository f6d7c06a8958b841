/*
 * Shared EAN and UPC code: digits map to seven-module bar patterns from three static tables chosen
 * by DigitSet, and DrawBars paints each '1' module as a barNarrow-wide bar while advancing the
 * drawing offsets. CalculateCheckDigit derives the check digit. DrawText prints a valid 12-digit
 * string as the first digit, a six-digit left group, and the right group plus check digit; any
 * other text goes to the base renderer.
 */
using System;
using System.Drawing;

namespace C1.Win.C1BarCode
{
	/// <summary>
	/// Base BarCode encoding class for the EAN and UPC encodings.
	/// </summary>
	internal partial class EanEncoderBase : BarCodeRenderer
	{
		#region fields

		internal enum DigitSet
		{
			Odd,
			Even,
			Right2
		}

		/// <summary>
		/// Each code string holds seven '0'/'1' characters and is indexed by digit value; each
		/// _parityCodes entry holds five 'o'/'e' letters, the letters DrawDigitWithParityCode
		/// accepts.
		/// </summary>
		protected static readonly string[] _oddCodes;
		protected static readonly string[] _evenCodes;
		protected static readonly string[] _rightCodes;
		protected static readonly string[] _parityCodes;

		#endregion

		#region constructor

		internal EanEncoderBase(BarCodeControl ctl) : base(ctl)
		{
		}

		#endregion

		#region internal

		protected override void DrawText(Graphics g, string text, Font font, Brush fontBrush, Rectangle rc)
		{
			if (IsInvalid(text))
			{
				base.DrawText(g, text, font, fontBrush, rc);
				return;
			}

			//
			// Print the first digit, the left group and the right group with the check digit.

			// first digit
			string s1 = text.Substring(0, 1);
			Rectangle rc1 = rc;
			// Bands are fractions of rc.Width over 101 units: the first digit spans 9 units from
			// 0, the left group starts at 12 and spans 36, and the right group starts at 53.
			rc1.Width = rc.Width * (1 +  8) / 101; // 1 units at 0 pos
			DrawCenteredText(g, s1, font, fontBrush, rc1);

			// left group (1-6)
			s1 = text.Substring(1, 6);
			rc1.X = rc.Width * (4 + 8) / 101;
			rc1.Width = rc.Width * (6 * 6) / 101;
			DrawCenteredText(g, s1, font, fontBrush, rc1);

			string s2 = text.Substring(7) + CalculateCheckDigit(text);
			rc1.X = rc.Width * 53 / 101;
			DrawCenteredText(g, s2, font, fontBrush, rc1);
		}

		protected internal string EncodeDigit(char c, DigitSet code)
		{
			if (char.IsDigit(c) == false)
				throw new ArgumentException("Invalid character for current encoding");
			int n1 = c - '0';

			switch (code)
			{
				case DigitSet.Odd:
					return _oddCodes[n1];
				case DigitSet.Even:
					return _evenCodes[n1];
				case DigitSet.Right2:
					return _rightCodes[n1];
				default:
					throw new ArgumentException("Invalid parity for current encoding");
			}

		}

		protected void DrawBars(Graphics g, Brush brush, string data)
		{
			for (int n = 0; n < data.Length; n++)
			{
				int w = barNarrow;
				// A null Graphics skips painting but still advances offset.X and textOffset, so
				// the layout moves on as if the bars were drawn.
				if (data[n] == '1' && g != null)
				{
					g.FillRectangle(brush, offset.X, offset.Y, w, barHeight);
				}
				offset.X += w;
				textOffset += w;
			}
		}

		protected void DrawDigitWithParityCode(Graphics g, Brush brush, char c, char pc)
		{
			switch (pc)
			{
				case 'o':
					DrawDigit(g, brush, c, DigitSet.Odd);
					return;
				case 'e':
					DrawDigit(g, brush, c, DigitSet.Even);
					return;
				case 'r':
					DrawDigit(g, brush, c, DigitSet.Right2);
					return;
				default:
					throw new ArgumentException("Invalid parity code.");
			}
		}

		protected void DrawDigit(Graphics g, Brush brush, char c, DigitSet parity)
		{
			string data = EncodeDigit(c, parity);
			DrawBars(g, brush, data);
		}

		protected char CalculateCheckDigit(string text)
		{
			// Weights alternate 1,3,1,3 from the first character (mult = 4 - mult), and the check
			// digit brings the sum up to a multiple of 10. Example: "123456789012" sums to 92,
			// which gives 8.
			int sum = 0, mult = 1;

			for (int n = 0; n < text.Length; n++)
			{
				sum += mult * (text[n] - '0');
				mult = 4 - mult;
			}

			sum = 10 - sum % 10;
			if (sum == 10)
				sum = 0;
			return (char)(sum + '0');
		}

		#endregion

		#region private

		bool IsInvalid(string s)
		{
			if (s.Length != 12)
				return true;

			foreach(char c in s)
			{
				if (!char.IsDigit(c))
					return true;
			}
			return false;
		}

		static EanEncoderBase()
		{
			_oddCodes = new string[]
			{
				"0001101", "0011001", "0010011", "0111101", "0100011",
				"0110001", "0101111", "0111011", "0110111", "0001011"
			};

			_evenCodes = new string[]
			{
				"0100111", "0110011", "0011011", "0100001", "0011101",
				"0111001", "0000101", "0010001", "0001001", "0010111"
			};

			_rightCodes = new string[]
			{
				"1110010", "1100110", "1101100", "1000010", "1011100",
				"1001110", "1010000", "1000100", "1001000", "1110100"
			};

			_parityCodes = new string[]
			{
				"ooooo", "oeoee", "oeeoe", "oeeeo", "eooee",
				"eeooe", "eeeoo", "eoeoe", "eoeeo", "eeoeo"
			};
		}
		#endregion
	}
}
