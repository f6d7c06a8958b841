/*
 * Computes element-wise differences col1[k] - col2[k] into a result array, with an Op override for
 * every combination of long, int, short, byte, char, double, float and decimal as minuend,
 * subtrahend and result type. The constructors pass the two operand columns and the result column
 * to the BinaryOperation base, either as Column objects or as names. Each Op receives raw arrays
 * and a count, reads the first count elements of both inputs and writes res[0..count-1]. The three
 * array types decide which C# type the subtraction runs in, and so whether a value is truncated,
 * wrapped, rounded or rejected.
 */
namespace C1.DataEngine
{
	/// Subtract one column from other column and place result into another column.
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// / Constructs SubtractBinary operation.
		/// </summary>
		/// <param name="column1">COlumn containing minuends.</param>
		/// <param name="column2">Column containing subtrahends.</param>
		/// <param name="resultColumn">Column to put result in.</param>
		public SubtractBinary(Column column1, Column column2, Column resultColumn) :
			base(column1, column2, resultColumn)
		{
			// Both constructors store the same _name, so whatever reads it sees one operation
			// identity whether the columns were given as Column objects or as names.
			_name = "SubtractBinary";
		}

		/// <summary>
		/// / Constructs SubtractBinary operation.
		/// </summary>
		/// <param name="column1">Column containing minuends.</param>
		/// <param name="column2">Column containing subtrahends.</param>
		/// <param name="resultColumn">Column to put result in.</param>
		public SubtractBinary(string column1, string column2, string resultColumn) :
			base(column1, column2, resultColumn)
		{
			// Name-based overload; resolving the three strings to columns is left entirely to the
			// base constructor, and this body only fixes the operation name.
			_name = "SubtractBinary";
		}
		#region implementation

		/// <summary>
		/// Both operands are long, so the subtraction runs in long and is stored unchanged. When
		/// arithmetic is unchecked (the C# default), a difference outside the long range wraps. For
		/// example, long.MinValue - 1 becomes long.MaxValue instead of throwing.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// The loop pattern shared by every overload: a count of zero or less writes nothing,
			// and res slots at or beyond count are never touched. If count exceeds the length of
			// any of the three arrays, the bounds check throws IndexOutOfRangeException only after
			// the earlier slots have already been written, so res is left partly updated.
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The difference is computed in long, then the cast keeps its low 32 bits when unchecked.
		/// For example, 5000000000 - 0 stores 705032704, because 5000000000 - 4294967296 =
		/// 705032704.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The long difference is cut to its low 16 bits when unchecked. For example, 70000 - 0
		/// stores 4464 (70000 - 65536), and 0 - 1 stores -1.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The long difference is cut to its low 8 bits when unchecked. For example, 3 - 5 = -2 is
		/// stored as 254.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The subtraction finishes in long before the implicit widening to double, so a wrap
		/// happens first. Magnitudes above 2^53 round. For example, 9007199254740993 is stored as
		/// 9007199254740992.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The implicit long-to-float conversion is exact only up to 2^24 in magnitude. For
		/// example, a difference of 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The long difference converts to decimal exactly, but only after any wrap in the long
		/// subtraction has already happened.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The int subtrahend is promoted to long before subtracting, so no int-range overflow can
		/// occur, only long-range overflow.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The arithmetic is in long, and the result then keeps its low 32 bits. For example,
		/// 4294967296 - 1 stores -1.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The arithmetic is in long, then widened exactly to decimal.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The short subtrahend is promoted to long, so the same rules hold as for the long-long
		/// overloads.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The byte subtrahend (0..255) is promoted to long, so subtracting it can only move the
		/// value down by at most 255.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, byte[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The long arithmetic is cut to 8 bits. For example, 10 - 20 = -10 is stored as 246.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, byte[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The char subtrahend takes part as its code unit value, 0..65535, promoted to long. For
		/// example, 100 - 'A' (65) stores 35.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, char[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, char[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, char[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The long difference is cut to 16 bits. For example, 'B' + 1000 - 'A' style values that
		/// differ by 1000 store the code unit 1000, and negative differences wrap from 65535
		/// downward.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, char[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, char[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The long minuend is converted to double (rounding above 2^53) and the subtraction runs
		/// in double. The cast to long then truncates toward zero. For example, 10 - 0.5 = 9.5
		/// stores 9, and 10 - 10.5 = -0.5 stores 0. When unchecked, NaN or a value outside the long
		/// range gives an unspecified result.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference is truncated toward zero into int. Unlike the integer-to-int
		/// cases, a value outside the int range does not wrap by rule: when unchecked, the outcome
		/// is unspecified.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, double[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference is truncated and cast straight to byte. A truncated value outside
		/// 0..255, such as 300.0 or -1.5, gives an unspecified result when unchecked, not the 8-bit
		/// wrap seen in the integer cases. A value of -0.5 truncates to 0 and is kept.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, double[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double arithmetic already yields double, so the cast changes nothing. NaN and
		/// infinities pass through as they are.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference is rounded to the nearest float. Magnitudes beyond float's range
		/// become infinity rather than throwing.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The conversion from double to decimal throws OverflowException for NaN, infinity, or a
		/// magnitude beyond decimal's range. Otherwise the value is kept as closely as decimal can
		/// hold it.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Mixing long with float makes C# convert the long to float, so the subtraction runs in
		/// float. For example, 16777217 - 0f becomes 16777216 - 0 = 16777216 before the truncating
		/// cast back to long.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, float[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, float[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(long[] col1, float[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float difference is truncated, then cast to char. When unchecked, values below 0 or
		/// at 65536 and above after truncation give unspecified results.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The subtraction happens in float and is only then widened to double, so the double
		/// result keeps float precision. For example, 16777217 - 0f stores 16777216.0, not
		/// 16777217.0.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The cast is an identity on the float arithmetic result.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float difference converts to decimal and throws OverflowException for NaN or
		/// infinity.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The cast from decimal to long truncates toward zero, and it throws OverflowException
		/// when the decimal lies outside the long range, checked context or not. The fraction is
		/// dropped before subtracting. For example, 10 - 2.9m becomes 10 - 2 = 8.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (long)col2[k];
		}

		/// <summary>
		/// The decimal is truncated to long first, so a fractional subtrahend never affects the
		/// result. The long difference then keeps its low 32 bits.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - (long)col2[k]);
		}

		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - (long)col2[k]);
		}

		/// <summary>
		/// The decimal is truncated to long and subtracted in long, then cut to 8 bits. For
		/// example, 10 - 12.5m becomes 10 - 12 = -2, stored as 254.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - (long)col2[k]);
		}

		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - (long)col2[k]);
		}

		/// <summary>
		/// The stored double is always integral, because the decimal subtrahend is truncated before
		/// subtracting. For example, 10 - 2.9m stores 8.0, not 7.1.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (long)col2[k];
		}

		/// <summary>
		/// This path matches the double one: long arithmetic after truncating the decimal, then the
		/// implicit long-to-float conversion, which rounds above 2^24.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (long)col2[k];
		}

		/// <summary>
		/// The result is a decimal but computed with truncation. For example, 10 - 2.9m stores 8m.
		/// The decimal subtrahend must fit in long or the cast throws.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - (long)col2[k]);
		}

		/// <summary>
		/// The int minuend is promoted to long, so the subtraction runs in long and cannot overflow
		/// for any int minus long pair except at the long extremes.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The long difference keeps its low 32 bits in the int slot. For example, 0 - 2147483648
		/// stores int.MinValue exactly, while 0 - 2147483649 wraps to 2147483647.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The difference is computed in long, then widened exactly to decimal.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Both operands are int, so the subtraction happens in int before the implicit widening to
		/// long. When unchecked, int.MinValue - 1 wraps to 2147483647 and that is what gets stored,
		/// not -2147483649.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The subtraction runs directly in int. It wraps on overflow when unchecked, for example
		/// int.MaxValue - (-1) gives int.MinValue.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The int difference is cut to 16 bits. For example, 0 - 32769 = -32769 stores 32767.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int difference is cut to 8 bits. For example, 0 - 1 stores 255, and 256 - 0 stores
		/// 0.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The difference is formed in int, then converted exactly to double, since every int is
		/// representable in double.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The int difference converts implicitly to float and rounds when its magnitude exceeds
		/// 2^24.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The int difference, already wrapped if it overflowed, converts exactly to decimal.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The short subtrahend is promoted to int, so arithmetic is in int and the widening to
		/// long comes afterwards.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The subtraction runs in int. A short subtrahend can overflow it only when the minuend is
		/// near an int extreme.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The byte subtrahend is promoted to int. Because it lies in 0..255, the difference can
		/// leave the int range only for minuends within 255 of int.MinValue.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, byte[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, byte[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, byte[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, byte[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, byte[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The char subtrahend enters as its code unit value, 0..65535, promoted to int, and the
		/// subtraction runs in int.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, char[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, char[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, char[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, char[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, char[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, char[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int minuend converts exactly to double, so only the subtraction itself can round.
		/// The cast to long then truncates toward zero.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, double[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, double[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference is truncated before the byte cast. Truncated values outside 0..255
		/// are unspecified when unchecked rather than wrapped.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, double[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, double[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, double[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference converts to decimal and throws OverflowException if it is NaN or
		/// infinite.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int minuend is converted to float before subtracting, so ints beyond 2^24 in
		/// magnitude round first. For example, 16777217 - 0f gives 16777216 before the cast to
		/// long.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float arithmetic result is widened to double, so the stored value keeps only float
		/// precision.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The cast is an identity on the float result of int minus float.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend is truncated to int, throwing OverflowException outside the int
		/// range (3000000000m, for example). The subtraction then runs in int and is widened to
		/// long afterwards, so an int wrap is carried into the long slot.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (int)col2[k];
		}

		/// <summary>
		/// The decimal subtrahend is truncated to int before subtracting. For example, 7 - 2.9m
		/// gives 7 - 2 = 5.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (int)col2[k];
		}

		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - (int)col2[k]);
		}

		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - (int)col2[k]);
		}

		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - (int)col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend is truncated to int, so the double result is always a whole
		/// number.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (int)col2[k];
		}

		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (int)col2[k];
		}

		/// <summary>
		/// The decimal subtrahend is truncated to int, so 7 - 2.9m stores 5m, not 4.1m.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - (int)col2[k]);
		}

		/// <summary>
		/// The short minuend is promoted to long, and the subtraction runs in long.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, long[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, long[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, long[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, long[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The short minuend is promoted to int to match the int subtrahend.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, int[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Both shorts are promoted to int, so the difference always fits. short.MinValue -
		/// short.MaxValue = -65535 is the extreme, and it widens to long unchanged.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// Short minus short computed in int never overflows, since all results lie in
		/// -65535..65535.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The int difference is cut back to 16 bits. For example, -32768 - 1 = -32769 stores
		/// 32767.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int difference keeps its low 8 bits. For example, 1 - 2 stores 255.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, short[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int difference lies in -65535..65535, so the conversion to double is exact.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The int difference lies in -65535..65535, well under 2^24, so the conversion to float is
		/// exact.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The short and byte operands are both promoted to int, and the result lies in
		/// -33023..32767.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, byte[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, byte[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, byte[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, byte[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, byte[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The short and char operands are both promoted to int, and the result lies in
		/// -98303..32767.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, char[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		/// <summary>
		/// The int difference is cut to 16 bits. For example, 0 - 40000 (as a char) = -40000 stores
		/// 25536.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, char[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, char[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, char[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, char[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The short minuend converts exactly to double, and the subtraction runs in double before
		/// truncating toward zero into long.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, double[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference is truncated, then cast to byte. Truncated values outside 0..255
		/// are unspecified when unchecked.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, double[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, double[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, double[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The short converts exactly to float, so rounding can come only from the float
		/// subtraction itself.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, float[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, float[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, float[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, float[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float arithmetic result is widened to double and keeps float precision.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(short[] col1, float[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend is cast to short, so any decimal outside -32768..32767 (40000m,
		/// for example) throws OverflowException even though the long slot could hold the result.
		/// Fractions are dropped: 5 - 1.9m gives 5 - 1 = 4.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (short)col2[k];
		}

		internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (short)col2[k];
		}

		/// <summary>
		/// After truncating the decimal, the int difference is cut back to 16 bits. For example,
		/// -32768 - 1m stores 32767.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - (short)col2[k]);
		}

		internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - (short)col2[k]);
		}

		internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - (short)col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend is truncated to short, so the stored double is a whole number in
		/// -65535..65535.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (short)col2[k];
		}

		internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (short)col2[k];
		}

		internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - (short)col2[k]);
		}

		/// <summary>
		/// The byte minuend (0..255) is promoted to long before subtracting.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, long[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, long[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The byte minuend is promoted to int, and the difference is formed in int.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, int[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, int[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, int[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, short[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, short[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, short[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Both bytes are promoted to int, so results range over -255..255. For example, 0 - 255
		/// stores -255 exactly.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int difference is cut to 8 bits. For example, 3 - 5 = -2 stores 254.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int difference keeps its low 16 bits. For example, 3 - 5 = -2 stores 65534.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The byte and char are both promoted to int, giving results in -65535..255.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The byte converts exactly to double, and the double difference is truncated toward zero
		/// into long.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference is truncated, then cast to byte. When unchecked, a truncated value
		/// outside 0..255 gives an unspecified result.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The byte converts exactly to float, and the float difference is truncated toward zero.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float difference is widened to double, keeping float precision.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(byte[] col1, float[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend must lie in 0..255 after truncation, or the cast throws
		/// OverflowException. For example, -1m throws, while 2.5m becomes 2. The subtraction then
		/// runs in int.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (byte)col2[k];
		}

		internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (byte)col2[k];
		}

		internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - (byte)col2[k]);
		}

		/// <summary>
		/// The int difference of two bytes is cut to 8 bits. For example, 3 - 5.7m becomes 3 - 5 =
		/// -2, stored as 254.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - (byte)col2[k]);
		}

		internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - (byte)col2[k]);
		}

		internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (byte)col2[k];
		}

		internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (byte)col2[k];
		}

		internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - (byte)col2[k]);
		}

		/// <summary>
		/// The char minuend enters as its code unit value and is promoted to long.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, long[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, long[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, long[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, long[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, long[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, long[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The char minuend is promoted to int, and the subtraction runs in int.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, int[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, int[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, int[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, int[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, int[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, int[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, short[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, short[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, short[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, short[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, short[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, short[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Both chars are promoted to int, so character subtraction yields a signed distance. For
		/// example, 'a' - 'b' stores -1.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int difference lies in -65535..65535 and converts exactly to double.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The char converts exactly to double, and the difference is truncated toward zero into
		/// long.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Every char value fits in float exactly, so rounding comes only from the float
		/// subtraction.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}

		internal override void Op(char[] col1, float[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend is cast to char and throws OverflowException outside 0..65535
		/// after truncation. The subtraction then runs in int.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (char)col2[k];
		}

		internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (char)col2[k];
		}

		internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - (char)col2[k]);
		}

		internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - (char)col2[k]);
		}

		internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - (char)col2[k]);
		}

		internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (char)col2[k];
		}

		internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - (char)col2[k];
		}

		internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - (char)col2[k]);
		}

		/// <summary>
		/// The long subtrahend converts to double, rounding above 2^53. The double difference is
		/// truncated toward zero into long.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, long[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, long[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference is truncated and cast to byte. When unchecked, values outside
		/// 0..255 after truncation give an unspecified result.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, long[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The long is promoted to double and the arithmetic yields double, so the cast is an
		/// identity.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, long[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference converts to decimal and throws OverflowException for NaN,
		/// infinity, or magnitudes beyond decimal's range.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int subtrahend converts exactly to double before subtracting.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, int[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, int[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, int[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, int[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, int[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, int[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, short[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, short[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, short[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, short[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, short[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, short[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, short[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, byte[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, byte[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, byte[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The subtraction runs in double, and the cast truncates toward zero. For example, 5.75 -
		/// 0.25 = 5.5 stores 5, and 0.25 - 5.75 = -5.5 stores -5.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// This follows plain IEEE double arithmetic. NaN in either input gives NaN, and infinity
		/// minus infinity also gives NaN.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference rounds to the nearest float. Magnitudes above float's range become
		/// infinity.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		/// <summary>
		/// A NaN or infinite difference, or one beyond decimal's range, makes the conversion throw
		/// OverflowException.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float subtrahend is widened exactly to double, so the subtraction runs in double.
		/// That differs from the float-minuend overloads, which subtract in float.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend is converted to double (the inner decimal cast changes nothing),
		/// which never throws but can round. The subtraction then runs in double.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - (double)(decimal)col2[k]);
		}

		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - (double)(decimal)col2[k]);
		}

		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - (double)(decimal)col2[k]);
		}

		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - (double)(decimal)col2[k]);
		}

		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - (double)(decimal)col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend passes through double, so digits beyond double precision are lost
		/// before subtracting.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - (double)(decimal)col2[k]);
		}

		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - (double)(decimal)col2[k]);
		}

		/// <summary>
		/// The result passes through double on its way back to decimal, so decimal precision is not
		/// kept. The final conversion throws only if the double difference is NaN, infinite or out
		/// of decimal range.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - (double)(decimal)col2[k]);
		}

		/// <summary>
		/// The long subtrahend is converted to float, rounding above 2^24, and the subtraction runs
		/// in float before truncating into long.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, long[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, long[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, long[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, long[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float result of float minus long is widened to double, so the stored value has float
		/// precision.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, long[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float difference converts to decimal and throws OverflowException for NaN or
		/// infinity.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The int subtrahend is converted to float, rounding above 2^24 in magnitude, and the
		/// subtraction runs in float.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, int[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, int[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, int[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, int[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, int[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, int[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Every short fits in float exactly, so only the float subtraction can round.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, short[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, short[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, short[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, short[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, short[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, byte[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, byte[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, byte[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, byte[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, byte[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, byte[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, char[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, char[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, char[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, char[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, char[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, char[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, char[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float minuend widens exactly to double, so the subtraction runs in double. That
		/// matches the double-float overloads with the operands swapped.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, double[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, double[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, double[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, double[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The arithmetic already yields double, so the cast is an identity.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, double[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float difference is truncated toward zero into long. When unchecked, NaN or
		/// out-of-range values give unspecified results.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, float[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, float[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, float[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		internal override void Op(float[] col1, float[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Both operands are float, so the difference rounds to float before being widened to
		/// double. 0.1f - 0.2f is therefore the float result, not the double one.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Float minus float already yields float, so the cast is an identity.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The float difference converts to decimal and throws OverflowException if it is NaN or
		/// infinite.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend is converted to float (the inner decimal cast changes nothing).
		/// This never throws but keeps only about seven significant digits, and the subtraction
		/// runs in float.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - (float)(decimal)col2[k]);
		}

		internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - (float)(decimal)col2[k]);
		}

		internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - (float)(decimal)col2[k]);
		}

		internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - (float)(decimal)col2[k]);
		}

		internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - (float)(decimal)col2[k]);
		}

		/// <summary>
		/// The decimal subtrahend goes through float, and so does the difference, so the double
		/// slot holds a value of float precision.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - (float)(decimal)col2[k]);
		}

		internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - (float)(decimal)col2[k]);
		}

		/// <summary>
		/// The value passes through float, so decimal digits are lost, and the final conversion
		/// throws only for a NaN or infinite float difference.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)(col1[k] - (float)(decimal)col2[k]);
		}

		/// <summary>
		/// The decimal minuend is truncated to long, throwing OverflowException outside the long
		/// range. The subtraction then runs in long. For example, 7.9m - 2 becomes 7 - 2 = 5.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)((long)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)((long)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)((long)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)((long)col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal minuend is truncated before subtracting, so the stored double is a whole
		/// number. For example, 7.9m - 2 stores 5.0.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)col1[k] - col2[k];
		}

		/// <summary>
		/// The result is decimal but computed in long after truncation, so 7.9m - 2 stores 5m, not
		/// 5.9m.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)((long)col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal minuend is truncated to int, throwing outside the int range. The subtraction
		/// runs in int and wraps there before the widening to long.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)((int)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)((int)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)((int)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)((int)col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal minuend is truncated to short, throwing outside -32768..32767. Both shorts
		/// are then promoted to int, so the subtraction cannot overflow.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)col1[k] - col2[k];
		}

		/// <summary>
		/// The decimal is truncated to short, and the int difference is cut to 16 bits. For
		/// example, -32768.4m - 1 stores 32767.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)((short)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)((short)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)((short)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)((short)col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal minuend is cast to byte, so any negative value below -0.99… or any value of
		/// 256 and above throws OverflowException. Fractions are truncated: 3.7m becomes 3.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)((byte)col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal minuend becomes a byte and the difference is cut to 8 bits. For example,
		/// 3.7m - 5 becomes 3 - 5 = -2, stored as 254.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)((byte)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)((byte)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)((byte)col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal minuend is cast to char, throwing outside 0..65535 after truncation. The
		/// subtraction then runs in int.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)((char)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)((char)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)((char)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)((char)col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal minuend is converted to double, which never throws, and the subtraction runs
		/// in double before truncating into long.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)((double)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)((double)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)((double)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)((double)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)((double)col1[k] - col2[k]);
		}

		/// <summary>
		/// Decimal converted to double minus double is already double, so no outer cast is needed.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)((double)col1[k] - col2[k]);
		}

		/// <summary>
		/// The double difference converts back to decimal and throws OverflowException for NaN or
		/// infinity. Decimal precision beyond double is lost on the way.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)((double)col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal minuend is converted to float, and the subtraction runs in float before
		/// truncating into long.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)((float)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)((float)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)((float)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)((float)col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)((float)col1[k] - col2[k]);
		}

		/// <summary>
		/// The float difference is widened to double, so the result keeps float precision only.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)col1[k] - col2[k];
		}

		internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (decimal)((float)col1[k] - col2[k]);
		}

		/// <summary>
		/// The subtraction is exact in decimal, throwing OverflowException if it exceeds decimal's
		/// range. The cast to long then truncates toward zero and throws outside the long range.
		/// For example, 10.75m - 0.5m = 10.25m stores 10.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (long)(col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (int)(col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (short)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal-to-byte cast throws rather than wraps. For example, 1m - 2m = -1m raises
		/// OverflowException, whereas the integer byte overloads would store 255.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (byte)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal difference must lie in 0..65535 after truncation, or the cast to char throws
		/// OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (char)(col1[k] - col2[k]);
		}

		/// <summary>
		/// The decimal difference is exact and is rounded only once, when converted to double. That
		/// conversion never throws.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (double)(col1[k] - col2[k]);
		}

		internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = (float)(col1[k] - col2[k]);
		}

		/// <summary>
		/// Among the overloads with a decimal result, this is the only one that also performs the
		/// subtraction in decimal, so fractional digits of both operands are kept. The subtraction
		/// throws OverflowException if the result exceeds decimal's range.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int k = 0; k < count; k++)
				res[k] = col1[k] - col2[k];
		}
		#endregion
	}
}
