/*
 * Doubles or halves an int once per count step; a zero or negative count returns the value
 * unchanged.
 */
namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Shift routines for integral types.
	/// </summary>
	internal class ShiftHelpers
	{
		#region Untergeordnete Klassen ---------------------------------------------------------------------
		internal class BitShifter
		{
			/// <summary>
			/// Division truncates toward zero, so shifting -3 once gives -1, whereas -3 &gt;&gt; 1
			/// gives -2.
			/// </summary>
			public static int ShiftRight (int value, int count)
			{
				while (count > 0)
				{
					value /= 2;
					count--;
				}
				return value;
			}

			public static int ShiftLeft(int value, int count)
			{
				while (count > 0)
				{
					value *= 2;
					count--;
				}
				return value;
			}
		}
		#endregion
	}
}
