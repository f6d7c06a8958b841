/*
 * Draws an 11-digit number as a six-digit UPC-E barcode, overriding the base UPC encoder's bar and
 * text drawing. Both overrides repeat the same steps: Fix and IsInvalid check the input, then the
 * text is split into a program digit, a five-digit manufacturer and a five-digit product. A check
 * digit is computed, and Compress folds manufacturer and product into six digits. DrawBars draws
 * guards and the six digits, growing Width, which it returns.
 */
namespace C1.Win.C1BarCode
{
	using System;
	using System.Drawing;

	internal class UpcEEncoder : UpcEncoder
	{
		internal UpcEEncoder(C1BarCode owner) : base(owner)
		{
		}

		protected override int DrawBars(Graphics graphics, Brush brush, string text)
		{
			// pre-validate string
			text = this.Fix(text);

			// make sure we have 11 digits
			if (this.IsInvalid(text))
			{
				throw new ArgumentException("UpcE requires exactly 11 digits.");
			}
			if (text[0] != '0' && text[0] != '1')
			{
				throw new ArgumentException("First digit in UpcE must be '0' or '1'.");
			}

			// get program char, manufacturer, product, and check char
			char programChar = text[0];
			string manufacturer = text.Substring(1, 5);
			string product = text.Substring(6, 5);
			// The check digit is not among the six compressed digits; it only chooses their parity
			// below.
			char chk = this.GetCheckDigit("0" + text);
			text = this.Compress(manufacturer, product, chk);
			if (text == null)
			{
				throw new ArgumentException("Cannot encode this text as UpcE (invalid manufacturer/product combination).");
			}

			// paint a blank barcode
			this.Position = new Point(0, 0);
			this.Width = 0;

			// draw guard bars
			this.DrawPattern(graphics, brush, "000000000");
			this.DrawPattern(graphics, brush, "101");

			// draw digits, parity given by the check digit
			int digit = chk - '0';
			// Example: check digit 7 with program char '0' picks "eoeoeo", so the first digit is
			// drawn even, the second odd, and so on.
			string data = programChar == '0' ? parityTable0[digit] : parityTable1[digit];
			{
				for (int i = 0; i < 6; i++)
				{
					this.DrawDigit(graphics, brush, text[i], data[i]);
				}
			}

			// draw guards and return width
			this.DrawPattern(graphics, brush, "01010");
			this.DrawPattern(graphics, brush, "1");
			this.DrawPattern(graphics, brush, "000000000");
			return this.Width;
		}

		protected override void DrawText(Graphics graphics, string text, Font font, Brush brush, Rectangle bounds)
		{
			// pre-validate string
			text = this.Fix(text);
			if (this.IsInvalid(text))
			{
				// Text that cannot be compressed falls back to the base class's plain rendering.
				base.DrawText(graphics, text, font, brush, bounds);
				return;
			}

			// get program char, manufacturer, product, and check char
			char programChar = text[0];
			string manufacturer = text.Substring(1, 5);
			string product = text.Substring(6, 5);
			char chk = this.GetCheckDigit("0" + text);
			text = this.Compress(manufacturer, product, chk);
			if (text == null)
			{
				base.DrawText(graphics, text, font, brush, bounds);
				return;
			}

			// write program char, check char, manufacturer/product
			Rectangle r = bounds;
			r.Y -= font.Height / 2;
			// Label widths are measured in 69ths of the bounds width: 9 for the program char
			// (raised half a font height), 9 for the check char, and 50 for the six digits.
			r.Width = bounds.Width * 9 / 69;
			this.DrawString(graphics, programChar.ToString(), font, brush, r);
			r.X = bounds.Width * 62 / 69;
			r.Width = bounds.Width * 9 / 69;
			this.DrawString(graphics, chk.ToString(), font, brush, r);
			r.Y = bounds.Y;
			r.X = bounds.Width * 11 / 69;
			r.Width = bounds.Width * 50 / 69;
			this.DrawString(graphics, text, font, brush, r);
		}

		private string Compress(string manufacturer, string product, char checkChar)
		{
			int tmp = int.MaxValue;
			int.TryParse(product, out tmp);
			// Example: "12000" with "00345" gives "12"+"345"+"0" = "123450"; the third
			// manufacturer digit becomes the last digit.
			if (manufacturer.EndsWith("000") || manufacturer.EndsWith("100") || manufacturer.EndsWith("200"))
			{
				if (tmp > 999)
				{
					return null;
				}
				return manufacturer.Substring(0, 2) + product.Substring(2, 3) + manufacturer[2];
			}
			else if (manufacturer.EndsWith("00"))
			{
				if (tmp > 99)
				{
					return null;
				}
				// Example: "12300" with "00045" gives "123453".
				return manufacturer.Substring(0, 3) + product.Substring(3, 2) + '3';
			}
			else if (manufacturer.EndsWith("0"))
			{
				if (tmp > 9)
				{
					return null;
				}
				return manufacturer.Substring(0, 4) + product.Substring(4, 1) + '4';
			}
			else
			{
				// Here the product must be 5 to 9: "12345" with "00007" gives "123457".
				if (tmp < 5 || tmp > 9)
				{
					return null;
				}
				return manufacturer + product.Substring(4, 1);
			}
		}

		/// <summary>
		/// There is one string per check digit 0–9; each letter sets the parity of one of the six
		/// digits.
		/// </summary>
		private static string[] parityTable0 = new string[] { "eeeooo", "eeoeoo", "eeooeo", "eeoooe", "eoeeoo", "eooeeo", "eoooee", "eoeoeo", "eoeooe", "eooeoe" };
		private static string[] parityTable1 = new string[] { "oooeee", "ooeoee", "ooeeoe", "ooeeeo", "oeooee", "oeeooe", "oeeeoo", "oeoeoe", "oeoeeo", "oeeoeo" };
	}
}
