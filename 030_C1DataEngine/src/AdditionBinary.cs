/*
 * Adds the first count elements of two column arrays pairwise and writes each sum, converted to
 * the result's element type, into a third array. The two constructors forward the input and result
 * columns, as objects or as names, to BinaryOperation and set the inherited _name. All the work is
 * in the 512 Op overrides: one for each combination of the eight element types long, int, short,
 * byte, char, double, float and decimal, for the first input, the second input and the result.
 * Each override loops i from 0 to count - 1, reads col1[i] and col2[i], adds them under C#'s usual
 * numeric promotion rules, and widens or narrows the sum into res[i]. Rounding, wrapping and
 * exceptions therefore depend on which three types meet, and the comments on each group trace
 * those cases.
 */
namespace C1.DataEngine
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]

	/// <summary>
	/// Represents addition of two columns.
	/// </summary>
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Builds the operation from Column objects. The three columns go to the BinaryOperation
		/// constructor first, and _name is assigned only after it returns, so code that runs inside
		/// the base constructor cannot see "AdditionBinary" yet.
		/// </summary>
		public AdditionBinary(Column column1, Column column2, Column resultColumn) : base(column1, column2, resultColumn) { _name = "AdditionBinary"; }
		/// <summary>
		/// Same as the Column-based constructor, but the columns are given as name strings.
		/// Resolving those names to columns is left to BinaryOperation, and _name is set the same
		/// way afterwards.
		/// </summary>
		public AdditionBinary(string column1, string column2, string resultColumn) : base(column1, column2, resultColumn) { _name = "AdditionBinary"; }

		/// <summary>
		/// Adds in 64-bit arithmetic. When compiled unchecked, which is the C# default, an overflow
		/// wraps instead of throwing: long.MaxValue + 1 stores long.MinValue. Only indexes 0 to
		/// count - 1 are touched, so a count of zero or less writes nothing. Every array must hold
		/// at least count elements; otherwise an IndexOutOfRangeException stops the loop, and the
		/// elements before that index have already been written. Each row is read before its own
		/// index is written, so passing the same array as an input and as res gives the same sums.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// (int) keeps only the low 32 bits of the 64-bit sum when unchecked, so an out-of-range
		/// sum changes sign or size rather than throwing. For example, 3000000000 + 0 is stored as
		/// 3000000000 - 4294967296 = -1294967296.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (short) keeps the low 16 bits of the long sum. For example, 30000 + 10000 = 40000 is
		/// stored as 40000 - 65536 = -25536.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (byte) keeps the low 8 bits, so sums wrap modulo 256. For example, 200 + 100 = 300 is
		/// stored as 44, and a sum of -1 is stored as 255.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (char) keeps the low 16 bits as an unsigned UTF-16 code unit. A sum of 65 stores 'A',
		/// while a sum of -1 stores 65535.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The long sum is widened implicitly to double, which is exact only up to 2^53 in
		/// magnitude. For example, a sum of 9007199254740993 is stored as 9007199254740992.
		/// Overflow in the 64-bit addition has already wrapped before this widening.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The implicit long-to-float conversion keeps 24 significant bits, so a sum of 16777217 is
		/// stored as 16777216. Any overflow in the long addition has already wrapped before the
		/// conversion.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// Every long value fits in a decimal, so this conversion is exact. A sum that overflowed
		/// has already wrapped in the 64-bit addition, and the decimal column receives the wrapped
		/// value.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// From here to the end of the long group, int, short, byte and char second inputs are
		/// promoted to long before adding. Those values always fit in a long, so the wrapping and
		/// narrowing rules of the long + long overloads apply unchanged.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The int operand is widened to long, and the 64-bit sum is then converted to double,
		/// rounding only when its magnitude exceeds 2^53.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// A byte operand is zero-extended, so it always adds a value from 0 to 255. For example,
		/// -5 + 255 stores 250.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// A char operand adds its UTF-16 code unit value as a number. For example, 10 + 'A' stores
		/// 75.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The long sum of a number and a code unit is wrapped to 16 bits by (char). For example, 1
		/// + 'A' stores 'B', and -66 + 'A' stores 65535.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// A double operand makes the whole addition double, so col1 is converted first and may
		/// lose low bits above 2^53. The (long) cast truncates toward zero: 5 + 2.7 = 7.7 stores 7,
		/// and 5 + -7.7 stores -2. When unchecked, a NaN, infinite or out-of-range sum gives an
		/// unspecified value rather than an exception.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The same double sum is truncated toward zero into int. A sum outside the int range, or
		/// NaN, gives an unspecified value when unchecked. This differs from the bit-wrapping of
		/// the integer-only overloads above.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (byte) truncates the double sum toward zero: 1 + 254.9 = 255.9 stores 255. For sums
		/// outside 0 to 255, the unchecked result is unspecified.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The sum is already a double, so the explicit (double) changes nothing, and the result
		/// carries double rounding only.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The double sum is rounded to the nearest float, and a magnitude beyond float's range
		/// becomes infinity.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Converting the double sum to decimal throws OverflowException for NaN, infinity or
		/// values beyond decimal's range, even in unchecked code. Rows before the failing one stay
		/// written.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Here the sum is a float, not a double. col1 is converted to float, which holds 24
		/// significant bits, so a long above 2^24 in magnitude can be rounded before adding;
		/// 16777217 becomes 16777216. The float sum is then truncated toward zero into long.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(long[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The addition is still done in float, and only the float result is widened. The double
		/// column therefore gets no more precision than a float sum has.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(long[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (decimal) of the float sum throws OverflowException when that sum is NaN, infinite or
		/// beyond decimal's range.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The decimal is first converted to long, which truncates toward zero and throws
		/// OverflowException outside the long range in both checked and unchecked code. The
		/// fraction is lost before adding, so 10 + 2.9m stores 12.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (long)col2[i];
		}
		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + (long)col2[i]);
		}
		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + (long)col2[i]);
		}
		/// <summary>
		/// After the decimal is truncated to long, the 64-bit sum is wrapped to 8 bits. For
		/// example, 250 + 10.5m gives 250 + 10 = 260, stored as 4.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + (long)col2[i]);
		}
		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + (long)col2[i]);
		}
		/// <summary>
		/// The decimal is truncated before the long addition, and the long result is then widened
		/// to double. For example, 10 + -2.9m gives 10 + -2 = 8.0, not 7.1.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (long)col2[i];
		}
		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (long)col2[i];
		}
		/// <summary>
		/// Even with a decimal result, the (long) conversion drops col2's fraction before adding.
		/// For example, 10 + 2.9m stores 12, not 12.9.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + (long)col2[i]);
		}

		/// <summary>
		/// int + long promotes col1 to long, so the eight long-input overloads of this group behave
		/// like the long + long ones.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// int + int is added in 32-bit arithmetic and only then widened. An overflow therefore
		/// wraps before it reaches the long column: int.MaxValue + 1 stores -2147483648, not
		/// 2147483648.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// int + int already produces an int, so no cast is needed. An overflowing sum wraps when
		/// unchecked.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The int sum is wrapped to its low 16 bits. For example, 70000 + 0 stores 70000 - 65536 =
		/// 4464.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The int sum, already wrapped if it overflowed, converts exactly to double.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The int sum is converted to float, which rounds values above 2^24 in magnitude. For
		/// example, 16777217 becomes 16777216.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// Converting the 32-bit sum to decimal is exact, but any overflow has already wrapped in
		/// the int addition.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// short, byte and char second operands are promoted to int, not long. These sums can still
		/// wrap at the int limits before they are widened into the long column.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// char adds its code unit value in int arithmetic. For example, 1 + 'A' = 66, and the int
		/// result wraps only when col1 is within 65535 of int.MaxValue.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The int converts exactly to double, and the double sum is truncated toward zero. NaN or
		/// out-of-range sums give unspecified values when unchecked.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The double sum is converted to decimal, which throws OverflowException for NaN, infinity
		/// or a magnitude beyond decimal's range.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// col1 is converted to float before adding, so an int above 2^24 in magnitude can lose low
		/// bits; 16777217 becomes 16777216. The float sum is then truncated toward zero.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum goes to decimal, and that conversion throws OverflowException for NaN or
		/// infinity coming from col2.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (int) on the decimal truncates toward zero and throws OverflowException outside the int
		/// range. The int + int addition can then still wrap before widening to long. For example,
		/// int.MaxValue + 1.5m becomes int.MaxValue + 1, stored as -2147483648.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (int)col2[i];
		}
		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (int)col2[i];
		}
		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + (int)col2[i]);
		}
		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + (int)col2[i]);
		}
		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + (int)col2[i]);
		}
		/// <summary>
		/// The decimal's fraction is discarded by (int) before adding. For example, 3 + 0.99m gives
		/// 3.0 in the double column.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (int)col2[i];
		}
		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (int)col2[i];
		}
		/// <summary>
		/// col2's fraction is dropped before the decimal result is formed. For example, 3 + 0.99m
		/// stores 3, not 3.99.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + (int)col2[i]);
		}

		/// <summary>
		/// short + long promotes col1 to long, so these eight overloads follow the long + long
		/// wrapping and narrowing rules.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// col1 is promoted to int. The int sum can wrap when col2 is within 32768 of either int
		/// limit.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Both shorts are promoted to int, so the sum lies between -65536 and 65534. It never
		/// overflows, and widening it to long is exact.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// (short) wraps the int sum to 16 bits. For example, 20000 + 20000 = 40000 stores -25536.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (byte) keeps the low 8 bits of the int sum, so negative sums wrap as well. For example,
		/// -3 + 1 = -2 stores 254.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (char) reinterprets the low 16 bits as unsigned. For example, -1 + 0 stores 65535.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The byte is zero-extended and the sum is taken in int, so the result lies between -32768
		/// and 33022 and fits the long column exactly.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// A signed short plus an unsigned code unit lies between -32768 and 98302. That always
		/// fits in int, but not always in short or char.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The short converts exactly to double, and the sum is truncated toward zero into long.
		/// For example, -3 + 0.5 = -2.5 stores -2.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Every short converts exactly to float, so rounding comes only from the float addition
		/// itself, and the (long) cast truncates toward zero.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(short[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (short) on the decimal truncates toward zero and throws OverflowException outside -32768
		/// to 32767. A value such as 40000m therefore fails, even though the long column could hold
		/// the sum.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (short)col2[i];
		}
		internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (short)col2[i];
		}
		internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + (short)col2[i]);
		}
		internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + (short)col2[i]);
		}
		internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + (short)col2[i]);
		}
		/// <summary>
		/// col2 is truncated to short before the int addition, so 1 + 2.5m stores 3.0, not 3.5.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (short)col2[i];
		}
		internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (short)col2[i];
		}
		/// <summary>
		/// col2's fraction is dropped before conversion to decimal. For example, 1 + 2.5m stores 3.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + (short)col2[i]);
		}

		/// <summary>
		/// Byte values from 0 to 255 are promoted to long, so these eight overloads follow the long
		/// + long rules.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The byte is promoted to int, so the sum wraps at the int range. For example, 1 +
		/// int.MaxValue stores -2147483648 even in the long column.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Two bytes promote to int and sum to at most 510, so no overflow is possible before
		/// widening.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The sum of two bytes is at most 510, so (short) never changes it.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (byte) wraps the sum modulo 256. For example, 200 + 100 stores 44.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Sums of two bytes, from 0 to 510, map to code units of the same value without wrapping.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// A byte plus a code unit lies between 0 and 65790, which always fits in int and long.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The sum can reach 255 + 65535 = 65790, which (char) wraps to 254.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The byte converts exactly to double, and the sum is truncated toward zero. NaN or
		/// out-of-range sums give unspecified values when unchecked.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			// The double sum goes to decimal and throws OverflowException for NaN, infinity or
			// magnitudes beyond decimal's range.
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Bytes convert exactly to float, and the float sum is truncated toward zero into long.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(byte[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (byte) on the decimal truncates toward zero and throws OverflowException outside 0 to
		/// 255. So -1m and 256m both fail, while -0.5m becomes 0.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (byte)col2[i];
		}
		internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (byte)col2[i];
		}
		internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + (byte)col2[i]);
		}
		internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			// Both operands are bytes after the conversion, and their int sum is wrapped modulo
			// 256. For example, 200 + 100m stores 44.
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + (byte)col2[i]);
		}
		internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + (byte)col2[i]);
		}
		internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (byte)col2[i];
		}
		internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (byte)col2[i];
		}
		/// <summary>
		/// col2's fraction is gone before the decimal result is built. For example, 1 + 2.75m
		/// stores 3.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + (byte)col2[i]);
		}

		/// <summary>
		/// Code units promote to long, so these eight overloads follow the long + long rules. For
		/// example, 'A' + 1L stores 66.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The char is promoted to int, and the sum wraps at the int limits when col2 is close to
		/// them.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Two chars promote to int and sum to at most 131070, so the int addition never overflows.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// (short) reinterprets the low 16 bits as signed. For example, 40000 + 0 stores -25536.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (byte) keeps only the low 8 bits of the code-unit sum. For example, 'A' + 'A' = 130
		/// stores 130, and 256 + 0 stores 0.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// 'A' + 'A' = 130 stores code unit 130. Sums above 65535 wrap; for example, 65535 + 1
		/// stores 0.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The char converts exactly to double, and the sum is truncated toward zero. NaN or
		/// out-of-range sums give unspecified values when unchecked.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Every char value up to 65535 converts exactly to float, and the float sum is truncated
		/// toward zero.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(char[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (char) on the decimal truncates toward zero and throws OverflowException outside 0 to
		/// 65535, so negative values below -0.99 fail here.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (char)col2[i];
		}
		internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (char)col2[i];
		}
		internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + (char)col2[i]);
		}
		internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + (char)col2[i]);
		}
		internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + (char)col2[i]);
		}
		internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (char)col2[i];
		}
		internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (char)col2[i];
		}
		/// <summary>
		/// col2's fraction is dropped before the decimal result. For example, 'A' + 0.5m stores 65.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + (char)col2[i]);
		}

		/// <summary>
		/// Any addition with a double operand is done in double, so col2 is converted first. A long
		/// above 2^53 in magnitude can lose low bits. The result is then truncated toward zero into
		/// long.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Truncation goes toward zero, not down. For example, -2.5 + 0 stores -2. Values outside
		/// the int range, or NaN, give unspecified results when unchecked.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The sum is already double, so the explicit (double) has no effect.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Converting the double sum to decimal throws OverflowException for NaN, infinity or
		/// magnitudes beyond decimal's range. Earlier rows stay written.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// An int converts exactly to double, so rounding here comes only from the double addition,
		/// followed by truncation toward zero.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The byte converts exactly to double. For example, 0.9 + 1 = 1.9 stores 1.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The sum is truncated toward zero: 1.9 + 1.9 = 3.8 stores 3. NaN or infinity gives an
		/// unspecified value when unchecked, while the decimal overload at the end of this block
		/// throws for the same input.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The double sum is rounded to the nearest float. Magnitudes beyond float's range become
		/// infinity.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float is widened exactly to double before adding, so it contributes its own float
		/// value. For example, 0.1f adds as 0.100000001490116119384765625.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (double) on the decimal rounds it to the nearest double but never throws. The sum is
		/// then truncated toward zero into long.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + (double)col2[i]);
		}
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + (double)col2[i]);
		}
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + (double)col2[i]);
		}
		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + (double)col2[i]);
		}
		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// Unlike the integer first inputs, a double col1 keeps the decimal's fraction. For
		/// example, 1.5 + 2.25m stores 3.75.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (double)col2[i];
		}
		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// The decimal takes a round trip through double, so digits beyond double precision are
		/// lost. A NaN or infinite col1 throws OverflowException.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + (double)col2[i]);
		}

		/// <summary>
		/// col2 is converted to float, so a long above 2^24 in magnitude can be rounded before
		/// adding. The sum is computed as float.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The sum is a float and is widened only afterwards, so the double column carries float
		/// precision. For example, 0.1f + 0 stores 0.100000001490116119384765625.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(float[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (decimal) of the float sum throws OverflowException for NaN, infinity or values beyond
		/// decimal's range.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// col2 is converted to float, so an int above 2^24 in magnitude can be rounded before
		/// adding. The sum is truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(float[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Every short converts exactly to float, so only the float addition rounds.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(float[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		internal override void Op(float[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// col1 is widened exactly to double and the addition is done in double. This group's
		/// double-input overloads therefore give the same results as the double + float ones with
		/// the operands swapped.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, double[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(double)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is truncated toward zero. For example, 1.75f + 1.75f = 3.5 stores 3.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		internal override void Op(float[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is widened after the addition, so the result has float precision even in
		/// the double column.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The float sum is stored as is. Sums beyond float's range become infinity.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is converted to decimal, which throws OverflowException for NaN, infinity
		/// or magnitudes beyond decimal's range.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (float) on the decimal rounds it to the nearest float without throwing. The float sum is
		/// then truncated toward zero. For example, 0.5f + 2.75m = 3.25 stores 3.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + (float)col2[i]);
		}
		internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + (float)col2[i]);
		}
		internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + (float)col2[i]);
		}
		internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + (float)col2[i]);
		}
		internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + (float)col2[i]);
		}
		/// <summary>
		/// The decimal is rounded to float and the float sum is then widened, so the result carries
		/// float precision rather than decimal or double precision.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (float)col2[i];
		}
		internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + (float)col2[i];
		}
		/// <summary>
		/// The float sum is converted to decimal, which throws OverflowException when col1 is NaN
		/// or infinite.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)(col1[i] + (float)col2[i]);
		}

		/// <summary>
		/// col1 is truncated toward zero to long before adding, and throws OverflowException
		/// outside the long range. The long addition then wraps when unchecked. For example, 2.9m +
		/// 10 stores 12.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)((long)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)((long)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)((long)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)((long)col1[i] + col2[i]);
		}
		/// <summary>
		/// The long sum of the truncated decimal and col2 is widened to double. For example, 2.9m +
		/// 10 stores 12.0.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)col1[i] + col2[i];
		}
		/// <summary>
		/// col1's fraction is lost before the decimal result is formed. For example, 2.9m + 10
		/// stores 12.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)((long)col1[i] + col2[i]);
		}
		/// <summary>
		/// (int) throws outside the int range, and the int + int sum wraps before widening. For
		/// example, 2147483647m + 1 stores -2147483648.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)((int)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)((int)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)((int)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)((int)col1[i] + col2[i]);
		}
		/// <summary>
		/// (short) throws OverflowException outside -32768 to 32767, so 40000m fails here even when
		/// the result column is long.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)((short)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)((short)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)((short)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)((short)col1[i] + col2[i]);
		}
		/// <summary>
		/// (byte) throws for values that truncate below 0 or above 255. For example, 255.9m + 1
		/// adds 255 + 1 = 256.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)((byte)col1[i] + col2[i]);
		}
		/// <summary>
		/// The truncated decimal and the byte add as int and are wrapped by (byte). For example,
		/// 255m + 1 stores 0.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)((byte)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)((byte)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)((byte)col1[i] + col2[i]);
		}
		/// <summary>
		/// (char) throws OverflowException outside 0 to 65535. Otherwise the decimal adds as a
		/// truncated code unit, so 65.7m + 1 stores 66.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)((char)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)((char)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)((char)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)((char)col1[i] + col2[i]);
		}
		/// <summary>
		/// (double) keeps the decimal's fraction, rounded to the nearest double, and never throws.
		/// Only the final conversion narrows, truncating toward zero.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)((double)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)((double)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)((double)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)((double)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)((double)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
		{
			// The sum is already double, so the outer (double) changes nothing.
			for (int i = 0; i < count; ++i)
				res[i] = (double)((double)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)((double)col1[i] + col2[i]);
		}
		/// <summary>
		/// The decimal goes through double and back. Digits beyond double precision are lost, and a
		/// NaN or infinite col2 throws OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)((double)col1[i] + col2[i]);
		}
		/// <summary>
		/// The decimal is rounded to float and the addition is done in float before truncation
		/// toward zero into long.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)((float)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)((float)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)((float)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)((float)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)((float)col1[i] + col2[i]);
		}
		/// <summary>
		/// The sum is formed in float and then widened, so it carries only float precision.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)col1[i] + col2[i];
		}
		internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)((float)col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (decimal)((float)col1[i] + col2[i]);
		}
		/// <summary>
		/// These eight overloads are the only ones that add in decimal. The addition throws
		/// OverflowException when the exact sum exceeds decimal's range. The (long) conversion
		/// truncates toward zero and throws outside the long range; for example, 1.5m + 2.25m =
		/// 3.75 stores 3.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (long)(col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (int)(col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Unlike the integer-input overloads, which wrap, (byte) on a decimal throws
		/// OverflowException for sums that truncate outside 0 to 255. So 200m + 100m fails instead
		/// of storing 44.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// (char) on the decimal sum throws OverflowException outside 0 to 65535, rather than
		/// wrapping like the integer-only char overloads.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The exact decimal sum is rounded to the nearest double. This conversion does not throw.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (double)(col1[i] + col2[i]);
		}
		internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Exact decimal addition with no conversion, so fractions from both inputs are kept: 1.5m
		/// + 2.25m stores 3.75m. A sum beyond decimal's range throws OverflowException, leaving the
		/// earlier rows written.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
		{
			for (int i = 0; i < count; ++i)
				res[i] = col1[i] + col2[i];
		}
	}
}
