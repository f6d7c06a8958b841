/*
 * Reuses the inherited encoding for seven-digit input and changes only the text layout. A valid
 * string is shown as two four-character groups: the first four data digits, then the last three
 * plus the check digit. Any other text goes to base.DrawString.
 */
using System.Drawing;

namespace C1.Win.C1BarCode
{
	internal class Ean8Barcode : Ean13Barcode
	{
		#region Contructors/Destructors

		internal Ean8Barcode (C1BarCode owner) : base(owner) 
		{
		}
		#endregion

		#region Protected Methods
		protected override void DrawText (Graphics graphics, string theText, 
			Font theFont, Brush brush, Rectangle displayRect)
		{
			if(IsIncorrectInput(theText)) 
			{
				base.DrawString (graphics, theText, theFont, brush, displayRect);
				return;
			}
			
			string text = theText.Substring(0, 4);
			Rectangle rect = displayRect;
			// Offsets are 77ths of the width. Both groups are 24 units wide and start at 12 and
			// 41.
			rect.X = displayRect.Width * (12)/77;
			rect.Width = displayRect.Width * (24)/ 77;
			DrawChar(graphics, text, theFont, brush, rect);
			
			text = theText.Substring(4) + ComputeCheckDigit(theText);
			rect.X = displayRect.Width * (41)/77;
			DrawChar(graphics, text, theFont, brush, rect);
		}
		#endregion

		#region Validation
		private bool IsIncorrectInput (string text)
		{
			// Text value must be 7 digits
			if(text.Length != 7)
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
