/*
 * Computes an element-wise remainder. For each row index i below count, col1[i] % col2[i] is
 * evaluated with ordinary C# numeric promotion, and the result is converted to the element type of
 * res and stored at res[i]. The two constructors pass the operand and result columns to the
 * BinaryOperation base and then set _name. The class supplies 512 Op overrides, one for each
 * choice among eight element types (long, int, short, byte, char, double, float, decimal) for each
 * of the three arrays. Overload resolution on the static array types picks the override. The Op
 * methods read only their arguments, write only res and keep no state between calls, so they can
 * be called in any order.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Every override has the same loop shape and differs only in how operands and result are
	/// converted. When both operands are integral, % is integer remainder and a zero divisor throws
	/// DivideByZeroException. When either operand is float or double, % is floating-point, and a
	/// zero divisor yields NaN instead of throwing. A change to the remainder rules therefore has
	/// to be repeated in every type triple that should follow it.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType, System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Takes the operands as Column objects. The base constructor runs first and _name is
		/// assigned afterwards, so the value set here replaces anything the base put there.
		/// </summary>
		public ModBinary(Column column1, Column column2, Column resultColumn)
			: base(column1, column2, resultColumn)
		{
			_name = "ModBinary";
		}

		/// <summary>
		/// Same as the Column overload, but the three columns are given as strings. Both overloads
		/// end with the same _name value, so the choice of overload does not affect it.
		/// </summary>
		public ModBinary(string column1, string column2, string resultColumn)
			: base(column1, column2, resultColumn)
		{
			_name = "ModBinary";
		}

		#region Mod

		/// <summary>
		/// Both operands are long, so % is 64-bit integer remainder whose sign follows the
		/// dividend: -7 % 3 is -1 and 7 % -3 is 1. A zero in col2 throws DivideByZeroException at
		/// that row, and rows already written stay in res.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// Only indices 0 to count-1 are touched. A count of zero or less writes nothing, and
			// slots at count and beyond keep their old values. If any array is shorter than count,
			// IndexOutOfRangeException stops the loop after the earlier rows are written. Each row
			// reads col1[i] and col2[i] before writing res[i], so passing the same array as col1
			// and res works in place.
			for (int i = 0; i < count; i++ )
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// The 64-bit remainder is narrowed with (int). Unless the build enables checked
		/// arithmetic, only the low 32 bits survive, so 5000000000 % 7000000000 = 5000000000 is
		/// stored as 705032704.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Narrowing to short keeps the low 16 bits in an unchecked context: 70000 % 100000 = 70000
		/// becomes 70000 - 65536 = 4464.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Negative remainders wrap when cast to byte in an unchecked context: -7 % 10 = -7 is
		/// stored as 249.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The remainder is stored as a UTF-16 code unit holding its low 16 bits, so 65 becomes 'A'
		/// and -1 becomes 65535 in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The exact long remainder is converted to double afterwards, so rounding only shows for
		/// remainders whose magnitude exceeds 2^53.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The cast to float rounds remainders above 2^24: 16777217 % 20000000 = 16777217 is stored
		/// as 16777216.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// No cast is written because long converts implicitly and exactly to decimal.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// The int divisor is promoted to long, so the remainder is computed in 64 bits: 10 % 4 = 2
		/// and -10 % 4 = -2. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// The remainder is strictly smaller in magnitude than the int divisor, so this (int) cast
		/// never loses bits.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The remainder is below 2^31 in magnitude here, so the conversion to double is exact.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Remainders between 2^24 and 2^31 in magnitude can round when converted to float.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The long remainder converts implicitly and exactly to decimal.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// The short divisor is promoted to long: -20 % (short)6 = -2, and a zero divisor throws
		/// DivideByZeroException. The remainder is below 32768 in magnitude, so the (short)
		/// overload in this group keeps it exactly.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// In an unchecked byte cast, negative remainders wrap, and so do remainders of 256 or
		/// more: 300 % 1000 = 300 is stored as 44.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// A byte divisor is 0 to 255, so the remainder lies between -254 and 254 with the sign of
		/// col1, and a divisor of 0 throws DivideByZeroException. The byte overload in this group
		/// stores -5 % 7 = -5 as 251, while 12 % 7 = 5 is exact in every result type.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		internal override void Op(long[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// Each char divisor takes part as its code unit number: 100 % 'A' uses 65 and gives 35. A
		/// '\0' divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		internal override void Op(long[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The remainder is below 65535 in magnitude, so positive results fit a char exactly.
		/// Negative results wrap in an unchecked cast, with -1 becoming 65535.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// col1 is converted to double before %, so the operation is floating-point: 7 % 2.5 = 2.0
		/// and -7 % 2.5 = -2.0. Longs above 2^53 lose precision first, so 9007199254740993 becomes
		/// 9007199254740992. A zero divisor gives NaN rather than an exception, and (long)NaN is an
		/// unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Casting the double remainder to byte truncates toward zero for values in 0..255. Values
		/// outside that range, NaN included, give an unspecified byte in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The remainder is already double. The (decimal) conversion throws OverflowException when
		/// it is NaN, so a zero in col2 fails at this row instead of producing a value.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(double)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Binary promotion turns col1 into float, which has 24 significant bits: 16777217 % 10f
		/// computes 16777216 % 10 and gives 6, not 7. A zero divisor yields NaN.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(long[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (decimal) of a NaN float throws OverflowException, so a zero divisor in col2 fails at
		/// this row.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The decimal divisor is cut to long, truncating toward zero, before %. So 7 % 2.9m uses 2
		/// and gives 1, not 1.2. A divisor strictly between -1 and 1 becomes 0 and throws
		/// DivideByZeroException. A divisor beyond the long range throws OverflowException during
		/// the conversion.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (long)col2[i];
		}

		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % (long)col2[i]);
		}

		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % (long)col2[i]);
		}

		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % (long)col2[i]);
		}

		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % (long)col2[i]);
		}

		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % (long)col2[i]);
		}

		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % (long)col2[i]);
		}

		/// <summary>
		/// Even with a decimal result the remainder is integral, because the division ran on the
		/// truncated long divisor.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (long)col2[i];
		}

		/// <summary>
		/// col1 is promoted to long, so % already yields a long and the (long) cast leaves it as
		/// is: -9 % 4L = -1. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The remainder is never larger in magnitude than the int dividend, so narrowing back to
		/// int keeps it exactly.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The (char) cast keeps the low 16 bits, so a remainder of -1 becomes 65535 in an
		/// unchecked context.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The long remainder converts implicitly and exactly to decimal.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// Both operands are int, so % runs in 32 bits and the int result widens implicitly for the
		/// long target: 17 % 5 = 2 and -17 % 5 = -2.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Results outside -32768..32767 keep only their low 16 bits in an unchecked cast: 40000 %
		/// 50000 = 40000 is stored as -25536.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The int remainder converts implicitly and exactly to decimal.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// The short divisor is promoted to int, and a zero divisor throws DivideByZeroException.
		/// The remainder is below 32768 in magnitude, so the (short) overload in this group stores
		/// it exactly.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// The byte divisor is promoted to int. Remainders lie in -254..254 and take the sign of
		/// col1. So -3 % 5 = -3 becomes 253 in the byte overload and 65533 in the char overload.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// The char divisor acts as its code unit: 200 % 'd' uses 100 and gives 0. A '\0' divisor
		/// throws DivideByZeroException.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// col1 becomes double, which holds every int exactly, and the remainder is floating-point:
		/// 7 % 2.5 = 2.0, truncated by (long) to 2. A zero divisor produces NaN, which the integral
		/// casts turn into an unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A NaN remainder, from a zero or NaN divisor, makes the (decimal) conversion throw
		/// OverflowException.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(double)(col1[i] % col2[i]);
		}

		/// <summary>
		/// col1 is converted to float, so ints above 2^24 are rounded first: 16777217 % 2f computes
		/// 16777216 % 2 and gives 0 instead of 1. A zero divisor gives NaN.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (decimal) of a NaN float throws OverflowException.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (int) truncates each decimal divisor toward zero and throws OverflowException outside
		/// the int range. The remainder is then int and widens implicitly: 10 % 3.7m uses 3 and
		/// gives 1. A divisor between -1 and 1 exclusive becomes 0 and throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (int)col2[i];
		}

		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (int)col2[i];
		}

		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % (int)col2[i]);
		}

		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % (int)col2[i]);
		}

		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % (int)col2[i]);
		}

		/// <summary>
		/// The int remainder converts implicitly to double with no rounding.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (int)col2[i];
		}

		/// <summary>
		/// The int remainder converts implicitly to float. Values above 2^24 in magnitude can
		/// round, so 16777217 % 20000000 is stored as 16777216.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (int)col2[i];
		}

		/// <summary>
		/// The result is integral even though the target is decimal, since the divisor was
		/// truncated to int first.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % (int)col2[i]);
		}

		/// <summary>
		/// col1 is promoted to long: -5 % 3L = -2. The remainder is never larger in magnitude than
		/// the short dividend, so the long, int and short overloads in this group keep it exactly.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Negative remainders wrap in an unchecked byte cast: -5 % 3L = -2 is stored as 254.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// col1 is promoted to int: -32768 % 1000 = -768. A zero divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Both operands are promoted to int before %, so even -32768 % -1 is evaluated in int and
		/// gives 0. A zero divisor throws DivideByZeroException. The remainder never exceeds the
		/// dividend in magnitude, so the (short) overload in this group is lossless.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The byte divisor is promoted to int. 1000 % 7 = 6, because 142 * 7 = 994, and -1000 % 7
		/// = -6, which wraps to 250 in the byte overload.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The char divisor is its code unit 0..65535, and a negative dividend keeps its sign. So
		/// -5 % 'A' is -5, which becomes 65531 in the char overload.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// col1 converts to double exactly and the remainder is floating-point: 10 % 0.75 = 0.25. A
		/// zero divisor gives NaN, which the integral overloads turn into an unspecified value in
		/// an unchecked context.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (decimal) throws OverflowException on a NaN remainder.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Every short is exact in float, so only the divisor's own precision matters: 10 % 0.75f =
		/// 0.25.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(short[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A NaN remainder makes (decimal) throw OverflowException.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (short) truncates the decimal divisor and throws OverflowException outside
		/// -32768..32767, so 40000m fails even when col1 is small. Both operands are then promoted
		/// to int, and the int result assigns to long and int without a cast: 100 % 3.99m uses 3
		/// and gives 1.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (short)col2[i];
		}

		internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (short)col2[i];
		}

		internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % (short)col2[i]);
		}

		internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % (short)col2[i]);
		}

		internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % (short)col2[i]);
		}

		/// <summary>
		/// The int remainder converts implicitly to double with no rounding.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (short)col2[i];
		}

		/// <summary>
		/// The remainder is at most 32768 in magnitude, so the implicit conversion to float is
		/// exact.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (short)col2[i];
		}

		/// <summary>
		/// The decimal result holds an integral value because the divisor was truncated to short.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % (short)col2[i]);
		}

		/// <summary>
		/// col1 is 0..255, promoted to long, and the remainder takes its non-negative sign: 200 %
		/// -7L = 4. The remainder never exceeds 255, so every narrowing overload in this group
		/// stores it exactly. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The sign of the int divisor has no effect on the result, which follows the non-negative
		/// dividend: 250 % -100 = 50.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Both operands are promoted to int: 255 % (short)-16 = 15.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Both bytes are promoted to int, and the result is below the divisor, so 255 % 16 = 15
		/// fits every target type exactly. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The char divisor counts as its code unit: 200 % 'A' uses 65 and gives 5.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// col1 becomes double: 200 % 7.5 = 5.0. The result keeps col1's non-negative sign. A zero
		/// divisor gives NaN, and narrowing NaN to an integral type yields an unspecified value in
		/// an unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A NaN remainder makes the (decimal) conversion throw OverflowException.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Byte values are exact in float: 200 % 7.5f = 5.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(byte[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (decimal) of a NaN remainder throws OverflowException.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (byte) truncates the divisor and throws OverflowException for anything outside 0..255,
		/// negatives included. So -3m fails here, whereas the int-dividend overloads accept it. The
		/// operands then run through int %: 200 % 7.9m uses 7 and gives 4.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (byte)col2[i];
		}

		internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (byte)col2[i];
		}

		internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % (byte)col2[i]);
		}

		internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % (byte)col2[i]);
		}

		internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % (byte)col2[i]);
		}

		/// <summary>
		/// The int remainder, in 0..254, converts implicitly and exactly to double.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (byte)col2[i];
		}

		/// <summary>
		/// The implicit conversion to float is exact for remainders in 0..254.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (byte)col2[i];
		}

		/// <summary>
		/// The decimal result is integral because the divisor was truncated to byte.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % (byte)col2[i]);
		}

		/// <summary>
		/// col1's code unit 0..65535 is promoted to long: 'z' (122) % 10 = 2. The result is
		/// non-negative and at most 65535. The long, int, char, double, float and decimal overloads
		/// store it exactly, while short and byte can wrap.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The char dividend is promoted to int, so a negative divisor changes nothing: 'z' % -5 =
		/// 2.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Both operands become int, and a zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The remainder is below the byte divisor, so it fits every target: 'z' % 100 = 22.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Both code units are promoted to int: 'z' % 'a' is 122 % 97 = 25. A '\0' divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// col1 converts to double exactly: 'z' % 2.5 = 2.0, since 122 = 48 * 2.5 + 2. A zero
		/// divisor gives NaN, whose integral casts are unspecified in an unchecked context.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (decimal) throws OverflowException on a NaN remainder.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Every code unit is exact in float: 'z' % 2.5f = 2.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(char[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A NaN remainder makes (decimal) throw OverflowException.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (char) truncates the decimal divisor and throws OverflowException outside 0..65535. The
		/// int remainder then needs no cast for long and int: 'z' % 9.7m uses 9 and gives 5.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (char)col2[i];
		}

		internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (char)col2[i];
		}

		/// <summary>
		/// The remainder can reach 65534, and values above 32767 wrap in an unchecked short cast.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % (char)col2[i]);
		}

		internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % (char)col2[i]);
		}

		internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % (char)col2[i]);
		}

		/// <summary>
		/// The int remainder converts implicitly and exactly to double.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (char)col2[i];
		}

		internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % (char)col2[i];
		}

		/// <summary>
		/// The decimal result is integral because the divisor was truncated to char.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % (char)col2[i]);
		}

		/// <summary>
		/// The long divisor converts to double and the remainder is floating-point. 7.5 % 2L = 1.5,
		/// which (long) truncates to 1, and -7.5 % 2L = -1.5 becomes -1. A zero divisor, a NaN
		/// dividend or an infinite dividend gives NaN, which becomes an unspecified value in an
		/// unchecked context.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Values in 0..255 truncate toward zero, so 255.9 % 1000L stores 255. Results outside that
		/// range give an unspecified value, or OverflowException if the build enables checked
		/// arithmetic.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (decimal) throws OverflowException on NaN. A finite remainder is smaller in magnitude
		/// than the long divisor and so fits decimal.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The int divisor converts exactly to double: 10.25 % 4 = 2.25.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The result keeps col1's sign: -10.25 % (short)4 = -2.25.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A byte divisor of 0 gives NaN rather than an exception, unlike the rows with an integral
		/// dividend.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The char divisor acts as its code unit: 130.5 % 'A' uses 65 and gives 0.5.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// This is IEEE remainder with the dividend's sign: 5.5 % 2 = 1.5, x % infinity = x,
		/// infinity % x = NaN, and x % 0 = NaN.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Remainders beyond float range become infinity: 1e300 % 3e300 = 1e300 is stored as float
		/// infinity.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (decimal) throws OverflowException on NaN and on remainders beyond the decimal range,
		/// for example 1e30 % 3e30 = 1e30.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The float divisor widens exactly to double. So 1.0 % 0.1f divides by
		/// 0.100000001490116... and gives a result slightly below 0.1 rather than 0.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (double) rounds each decimal divisor to the nearest double and never throws: 7.5 % 2m =
		/// 1.5. A zero decimal becomes 0.0 and yields NaN.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % (double)col2[i]);
		}

		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % (double)col2[i]);
		}

		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % (double)col2[i]);
		}

		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % (double)col2[i]);
		}

		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % (double)col2[i]);
		}

		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % (double)col2[i]);
		}

		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % (double)col2[i]);
		}

		/// <summary>
		/// (decimal) throws OverflowException on a NaN remainder.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % (double)col2[i]);
		}

		/// <summary>
		/// Binary promotion converts the long divisor to float, rounding values above 2^24. So
		/// 20000000f % 16777217L divides by 16777216 and gives 3222784.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Converting a NaN float remainder to decimal throws OverflowException.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The int divisor converts to float: 7.5f % 2 = 1.5.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Short divisors are exact in float, and a zero divisor gives NaN.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A byte divisor of 0 yields NaN here, and the integral overloads then store an
		/// unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// 'A' divides as 65f: 130.5f % 'A' = 0.5.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// col1 widens to double and the work is done in double precision. Because 0.1f widens to
		/// 0.100000001490116..., 0.1f % 0.1 is about 1.49e-9 rather than 0.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
		{
			// (decimal) throws OverflowException on a NaN remainder.
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Single-precision remainder: 5.5f % 2f = 1.5f. A zero divisor or an infinite dividend
		/// gives NaN.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(float[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A NaN remainder makes (decimal) throw OverflowException.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (float) rounds each decimal divisor to the nearest float and never throws. A decimal 0
		/// becomes 0f and gives NaN.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % (float)col2[i]);
		}

		internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % (float)col2[i]);
		}

		internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % (float)col2[i]);
		}

		internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % (float)col2[i]);
		}

		internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % (float)col2[i]);
		}

		internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % (float)col2[i]);
		}

		internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % (float)col2[i]);
		}

		/// <summary>
		/// (decimal) throws OverflowException on a NaN remainder.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)(col1[i] % (float)col2[i]);
		}

		/// <summary>
		/// (long) truncates the decimal dividend toward zero and throws OverflowException outside
		/// the long range. The rest is 64-bit integer %: 7.9m % 3 uses 7 and gives 1. A zero
		/// divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)col1[i] % col2[i];
		}

		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)((long)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)((long)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)((long)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)((long)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)((long)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)((long)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)((long)col1[i] % col2[i]);
		}

		/// <summary>
		/// (int) truncates col1 and throws OverflowException outside the int range, so 3000000000m
		/// fails here though the long-divisor overloads accept it. -7.9m % 3 uses -7 and gives -1.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)((int)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)((int)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)((int)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)((int)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)((int)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)((int)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)((int)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)((int)col1[i] % col2[i]);
		}

		/// <summary>
		/// (short) throws OverflowException for dividends outside -32768..32767, for example
		/// 40000m. After that both operands are promoted to int.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)((short)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)((short)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)((short)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)((short)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)((short)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)((short)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)((short)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)((short)col1[i] % col2[i]);
		}

		/// <summary>
		/// (byte) truncates col1 and throws OverflowException outside 0..255, so any dividend of -1
		/// or below fails. -0.5m truncates to 0 and gives 0.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)((byte)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)((byte)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)((byte)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)((byte)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)((byte)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)((byte)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)((byte)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)((byte)col1[i] % col2[i]);
		}

		/// <summary>
		/// (char) truncates col1 to a code unit and throws OverflowException outside 0..65535:
		/// 122.9m % 'a' uses 122 % 97 = 25.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)((char)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)((char)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)((char)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)((char)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)((char)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)((char)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)((char)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)((char)col1[i] % col2[i]);
		}

		/// <summary>
		/// (double) rounds col1 to the nearest double and never throws: 7.5m % 2.0 = 1.5. A zero
		/// divisor gives NaN.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)((double)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)((double)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)((double)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)((double)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)((double)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)((double)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)((double)col1[i] % col2[i]);
		}

		/// <summary>
		/// (decimal) throws OverflowException when the double remainder is NaN.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)((double)col1[i] % col2[i]);
		}

		/// <summary>
		/// (float) rounds col1 to the nearest float, so 16777217m % 2f computes 16777216 % 2 and
		/// gives 0.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)((float)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)((float)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)((float)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)((float)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)((float)col1[i] % col2[i]);
		}

		/// <summary>
		/// The expression is float, and assigning it to double widens it implicitly, so the stored
		/// value has only float precision.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)((float)col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)((float)col1[i] % col2[i]);
		}

		/// <summary>
		/// A NaN remainder makes (decimal) throw OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (decimal)((float)col1[i] % col2[i]);
		}

		/// <summary>
		/// Decimal remainder is exact and keeps col1's sign: 7.5m % 2m = 1.5m and -7.5m % 2m =
		/// -1.5m. A zero divisor throws DivideByZeroException. Each narrowing cast truncates toward
		/// zero, so (long)1.5m stores 1. The cast throws OverflowException when the truncated value
		/// is out of range, so 1e20m % 3e20m = 1e20m fails for this long target.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (int)(col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A remainder of -1 or below throws OverflowException in the byte conversion, while -0.5m
		/// truncates to 0.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (byte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// The char conversion follows the same truncate-then-range-check rule, for the range
		/// 0..65535.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (char)(col1[i] % col2[i]);
		}

		/// <summary>
		/// (double) rounds the exact remainder to the nearest double and never throws.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (double)(col1[i] % col2[i]);
		}

		internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// No conversion is applied, so the full exact remainder is kept: 10m % 0.3m = 0.1m.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
				res[i] = col1[i] % col2[i];
		}

		#endregion


	}

}
