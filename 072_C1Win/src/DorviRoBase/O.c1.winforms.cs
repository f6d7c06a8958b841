/*
 * Emulates bit shifts by halving or doubling f times; f of zero or less returns n unchanged.
 */
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRoBase
{
	class ScaleHelpers
	{
		internal class BitShiftMath
		{
			/// <summary>
			/// Division rounds toward zero: ShiftRight(-3, 1) gives -1, where -3 &gt;&gt; 1 gives
			/// -2.
			/// </summary>
			public static int ShiftRight(int n, int f)
			{
				for (; f > 0; f--)
				{
					n /= 2;
				}
				return n;
			}
			public static int ShiftLeft(int n, int f)
			{
				for (; f > 0; f--)
				{
					n *= 2;
				}
				return n;
			}
		}
	}
}
