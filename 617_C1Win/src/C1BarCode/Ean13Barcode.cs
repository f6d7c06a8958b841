/*
 * Draws EAN-13 style bar codes. EncodeDigit turns a digit and a Parity into a seven-character bit
 * pattern from the static tables. DrawDigit and DrawDigitByParityCode pass that pattern to
 * DrawBarPattern, which paints one BarWidth-wide bar per '1' and moves the shared curPos.X and
 * paintWidth cursor for every bit. DrawText lays out the readable digits under the bars and
 * appends the digit from ComputeCheckDigit; if the text is not twelve digits, it falls back to
 * base.DrawString. Ean8Barcode and UpcABarcode reuse the encoding and check-digit methods.
 */
using System;
using System.Drawing;


namespace C1.Win.C1BarCode
{
	internal partial class Ean13Barcode : BarcodeBase
	{
		#region Properties

		#region LEFT_PARITY_TABLE
		/* Table that has binary representations of the "left" characters in a UPC bar
		 * code.  The "right" characters are obtained by flipping the bits of the
		 * "left" characters.
		 */	
		private static readonly string[] LEFT_PARITY_TABLE = new string[]
			{"0001101", "0011001", "0010011", "0111101", "0100011", "0110001",
			 "0101111", "0111011", "0110111", "0001011"};
		#endregion

		#region LEFT_ODD_PARITY_TABLE
		/// <summary>
		/// Indexed by digit value. EncodeDigit returns this table for Parity.Center, which
		/// DrawDigitByParityCode picks for the 'e' code used in PARITY_TABLE.
		/// </summary>
		private static readonly string[] LEFT_ODD_PARITY_TABLE = new string[]
			{"0100111", "0110011", "0011011", "0100001", "0011101",	"0111001",
			 "0000101", "0010001", "0001001", "0010111"};
		#endregion


		#region RIGHT_PARITY_TABLE
		/// <summary>
		/// Indexed by digit value. EncodeDigit returns this table for Parity.Right, which
		/// DrawDigitByParityCode picks for the 'r' parity code.
		/// </summary>
		private static readonly string[] RIGHT_PARITY_TABLE = new string[]
			{"1110010", "1100110", "1101100", "1000010", "1011100", "1001110",
			 "1010000", "1000100", "1001000", "1110100"};
		#endregion

		#region PARITY_TABLE
		/* Table that tells which table table to use for the lefthand digits, given
		 * the first digit (which isn't represented by a bar pattern).
		 */
		private static readonly string[] PARITY_TABLE = new string[]
			{"ooooo", "oeoee", "oeeoe", "oeeeo", "eooee", "eeooe", "eeeoo",
			 "eoeoe", "eoeeo", "eeoeo"};
		#endregion

		#endregion

		#region Contructors/Destructors
		internal Ean13Barcode (C1BarCode owner) : base(owner) 
		{
			
		}

		#endregion

		#region Base Override Methods

		protected override void DrawText (Graphics graphics, string theText, 
			Font theFont, Brush brush, Rectangle displayRect)
		{
			// Only a valid twelve-digit string gets the split layout, because the Substring calls
			// below need at least seven characters.
			if(IsIncorrectInput(theText)) 
			{
				base.DrawString (graphics, theText, theFont, brush, displayRect);
				return;
			}
			
			string text = theText.Substring(0, 1);
			Rectangle rect = displayRect;
			// Positions are 101sts of the width, using integer division. For a 202-pixel rect, the
			// first digit gets 18 pixels, the next six start at 24 with width 72, and the last six
			// start at 106 with the same width.
			rect.Width = displayRect.Width * (9)/ 101;
			DrawChar(graphics, text, theFont, brush, rect);
			
			text = theText.Substring(1, 6);
			rect.X = displayRect.Width * (12)/101;
			rect.Width = displayRect.Width * (6 * 6)/ 101;
			DrawChar(graphics, text, theFont, brush, rect);
			
			// Substring(7) gives the last five data digits, and adding the check digit makes this
			// group six characters like the one before it.
			text = theText.Substring(7) + ComputeCheckDigit(theText);
			rect.X = displayRect.Width * (53)/101;
			DrawChar(graphics, text, theFont, brush, rect);
		}

		#endregion
		#region Protected Methods
		protected internal string EncodeDigit (char basisChar, Parity parity)
		{
			if(!Char.IsDigit(basisChar))
			{
				throw new ArgumentException("Invalid character for current encoding");
			}
			
			// Maps '0'..'9' to indexes 0..9, matching the ten entries in each table.
			int index = basisChar - '0';
			switch(parity)
			{
				case Parity.Left:
					return LEFT_PARITY_TABLE[index];
				case Parity.Center:
					return LEFT_ODD_PARITY_TABLE[index];
				case Parity.Right:
					return RIGHT_PARITY_TABLE[index];
				default:
					throw new ArgumentException("Invalid parity for current encoding");
			}
		}

		protected void DrawBarPattern (Graphics graphics, Brush brush, string characterBits)
		{
			for(int i = 0; i < characterBits.Length; i++) 
			{
				// Each bit is one module of BarWidth. Only '1' bits are filled, but the cursor
				// also moves for '0'. With null graphics, the loop only measures by advancing
				// curPos.X and paintWidth.
				int width = BarWidth;
				if(characterBits[i] == '1')
				{
					if(graphics != null)
					{
						graphics.FillRectangle(brush, curPos.X, curPos.Y, width, dispHeight);
					}
				}
				curPos.X += width;
				paintWidth += width;
			}
		}
		protected void DrawDigitByParityCode (Graphics graphics, Brush brush, char basisChar, char parityCode)
		{
			switch(parityCode)
			{
				case 'o':
					DrawDigit(graphics, brush, basisChar, Parity.Left);
					break;
				case 'e':
					DrawDigit(graphics, brush, basisChar, Parity.Center);
					break;
				case 'r':
					DrawDigit(graphics, brush, basisChar, Parity.Right);
					break;
				default: 
					throw new ArgumentException("Invalid parity code.");
			}
		}
	
		protected void DrawDigit (Graphics graphics, Brush brush, char basisChar, Parity parity)
		{
			string encoding = EncodeDigit(basisChar, parity);
			DrawBarPattern (graphics, brush, encoding);
		}
	
		protected char ComputeCheckDigit (string text)
		{
			int sum=0;
			// The last data digit weighs 3: EAN-8's seven digits start at 3 (7351353 gives 7), twelve at 1.
			int multiplier = text.Length % 2 == 0 ? 1 : 3;
			
			// Weights then alternate, since 4 - 1 = 3 and 4 - 3 = 1. For "400638133393" the sum is 89,
			// so 10 - 9 gives a check digit of 1.
			for (int i=0;i<text.Length ; i++)
			{
				sum += multiplier*(text[i]-'0');
				multiplier = 4-multiplier;
			}
			// A sum that is already a multiple of ten gives 10 here (90 gives 10 - 0), which the
			// next line turns into 0.
			sum=(10 - sum % 10);
			if(sum==10) sum=0;

			return (char)(sum+ '0');
		} 

		#endregion
		
		#region Validation
		/// <summary>
		/// Because this method is private, the same-named checks in the subclasses do not replace
		/// it, so Ean13Barcode.DrawText always applies this twelve-digit rule.
		/// </summary>
		private bool IsIncorrectInput(string text)
		{
			//  The text must contain exactly 12 digits.
			if (text.Length != 12)
				return true;

			foreach (char c in text)
			{
				if (!Char.IsDigit(c))
					return true;
			}
			return false;
		}

		#endregion
	}
}
