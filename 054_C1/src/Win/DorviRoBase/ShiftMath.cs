namespace C1.Win.DorviRoBase
{
	internal class ShiftMath
	{
		internal class ShiftOps
		{
			/// <summary>
			/// Divides a number by two the given number of times.
			/// </summary>
			/// <param name="val">Initial value.</param>
			/// <param name="leftPos">Number of halvings. If 0 or less returns val unchanged.</param>
			/// <returns></returns>
			static public int DivideByPowerOfTwo
                (
                    int         val, 
                    int         leftPos
                )
			{
                // Uses integer division, so negative values round toward zero, e.g. -5 halved once
                // gives -2, not -3.
                for (; leftPos > 0; leftPos--)
					val /= 2;
				return val;
			}
			static public int MultiplyByPowerOfTwo
                (
                    int         val, 
                    int         rightPos
                )
			{
                // Shifts left each step, so overflowing bits are lost without error, e.g. 1
                // shifted 31 times becomes int.MinValue.
                for (; rightPos > 0; rightPos--)
					val <<= 1;
				return val;
			}
		}
	}
}
