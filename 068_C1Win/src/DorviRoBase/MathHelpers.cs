namespace C1.Win.DorviRoBase
{
	#region MathHelpers
	/// <summary>
	///  Small arithmetic helpers.
	/// </summary>
	internal class MathHelpers
	{
		/// <summary>
		///  Repeated doubling and halving of integers.
		/// </summary>
		internal class BitShift
		{
			#region ShiftRight
			/// <summary>
			/// Halves the value the given number of times.
			/// </summary>
			/// <param name="result"></param>
			/// <param name="cnt"></param>
			/// <returns></returns>
			public static int ShiftRight(int result, int cnt)
			{
				// A count of zero or less returns the value unchanged. Division truncates toward
				// zero, so -3 gives -1, whereas -3 >> 1 gives -2.
				for(;cnt>0;cnt--)
				{
					result = result / 2;
				}
				return result;
			}
			#endregion

			#region ShiftLeft
			/// <summary>
			/// Doubles the value the given number of times.
			/// </summary>
			/// <param name="result"></param>
			/// <param name="cnt"></param>
			/// <returns></returns>
			public static int ShiftLeft(int result, int cnt)
			{
				for(;cnt>0;cnt--)
				{
					// Multiplication is unchecked by default, so large values wrap around. For
					// example, 2^30 doubled becomes int.MinValue.
					result = result * 2;
				}
				return result;
			}
			#endregion
		}
	}
	#endregion
}
