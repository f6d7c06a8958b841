/*
 * Handles eleven-digit input by adding a leading '0' and drawing it with the inherited
 * twelve-digit bar encoder. The leading zero adds nothing to the check-digit sum, so the check
 * digit depends only on the eleven digits. DrawText splits the text into a single first digit, two
 * groups of five and the check digit, each in its own rectangle. Invalid input throws when bars
 * are drawn but is still passed on when text is drawn.
 */
using System;
using System.Drawing;

namespace C1.Win.C1BarCode
{
	internal class UpcABarcode : Ean13Barcode
	{
		#region Contructor/Destructor
		internal UpcABarcode (C1BarCode owner) : base(owner)
		{
		}
		#endregion

		#region Protected Methods

		protected override int DrawEncodedBars (Graphics graphics, Brush brush, string theText)
		{
			if(IsIncorrectInput(theText)) 
			{
				throw new ArgumentException("UpcA requires exactly 11 digits.");
			}
			return base.DrawEncodedBars (graphics, brush, "0" + theText);
		}
		protected override void DrawText (Graphics graphics, string theText, 
			Font theFont, Brush brush, Rectangle displayRect)
		{
			if(IsIncorrectInput(theText)) 
			{
				// Invalid text goes to Ean13Barcode.DrawText, which runs its own twelve-digit
				// check before falling back to DrawString.
				base.DrawText (graphics, theText, theFont, brush, displayRect);
				return;
			}
			
			string text = theText.Substring(0, 1);
			Rectangle rect = displayRect;
			// Offsets are 89ths of the width. The first digit is 9 units wide, the groups of five
			// start at 12 and 47 with width 30, and the check digit starts at 85 with width 9.
			rect.Width = displayRect.Width * (9)/ 89;
			DrawChar(graphics, text, theFont, brush, rect);
			
			text = theText.Substring(1, 5);
			rect.X = displayRect.Width * (9 + 3)/89;
			rect.Width = displayRect.Width * (5 * 6)/ 89;
			
			DrawChar(graphics, text, theFont, brush, rect);
			
			text = theText.Substring(6, 5);
			rect.X = displayRect.Width * (47)/89;
			DrawChar(graphics, text, theFont, brush, rect);
			
			// The '0' prefix matches the string DrawEncodedBars passes to the base encoder.
			text = ComputeCheckDigit(("0" + theText)).ToString();
			rect.X = displayRect.Width * (9 + 3 + 70 + 3)/89;
			rect.Width = displayRect.Width * (9)/ 89;
			DrawChar(graphics, text, theFont , brush, rect);
		}

		#endregion
		#region Validation methods
		private bool IsIncorrectInput (string text)
		{
			// The text must contain exactly 11 digits.
			if(text.Length != 11)
				return true;
			foreach(char c in text)
			{
				if(!char.IsDigit(c))
					return true;
			}
			return false;
		}

		#endregion
	}
}
