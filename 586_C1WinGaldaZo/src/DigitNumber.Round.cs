namespace C1.Win.GaldaZo
{
	// Written from its callers in DigitNumber.cs (the fixed and exponent layouts of Format): the rounding
	// half of DigitNumber, which no part holds. It does what 096's UniversalNumber.Round does (the later
	// version of this class), over DigitNumber's names: DecimalPoint is the place of the point, Scale shifts it.
	internal partial class DigitNumber
	{
		/// <summary>
		/// Keeps the digits down to the place whose exponent is position (DecimalPoint plus Scale counts the
		/// integer digits), rounding half up on the first dropped digit; a carry out of the first digit moves
		/// the digits one place right and adds a leading 1.
		/// </summary>
		private void Round(int position)
		{
			if (DecimalPoint + Scale < position)
			{
				DigitCount = 0;
				DecimalPoint = position - Scale + 1;
			}
			else
			{
				DigitCount = DecimalPoint + Scale - position;
				if (Digits[DigitCount] < 5)
					return;
				for (int i = DigitCount - 1; i >= 0; i--)
				{
					Digits[i]++;
					if (Digits[i] == 10)
						Digits[i] = 0;
					else
						return;
				}
				for (int i = DigitCount - 1; i >= 0; i--)
					Digits[i + 1] = Digits[i];
				Digits[0] = 1;
				DigitCount++;
				DecimalPoint++;
			}
			if (DigitCount == 0)
			{
				IsZero = true;
				IsNegative = false;
			}
		}
	}
}
