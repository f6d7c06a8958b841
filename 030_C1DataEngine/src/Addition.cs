/*
 * Sums several input columns row by row into one result column, for every pairing of source and
 * result type among long, int, short, byte, char, double, float and decimal. Each Op overload gets
 * one array per input column in values, all of one element type, and writes the sum for row c into
 * res[c] for c from 0 up to count - 1. A row starts from the first column and adds the rest in
 * order. Each operand is converted to the result type before it is added, so any narrowing or
 * truncation happens per operand and not on the final sum.
 */
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class Addition : Operation
	{
		/// <summary>
		/// Columns may be given as Column objects or by name. Both constructors pass their
		/// arguments unchanged to the Operation base and only set _name.
		/// </summary>
		public Addition(Column[] columns, Column resultColumn)
            : base(columns, resultColumn)
		{
            _name = "Addition";
		}

		public Addition(string[] columns, string resultColumn)
            : base(columns, resultColumn)
		{
            _name = "Addition";
		}

		#region IProcessor Members

		/// <summary>
		/// Whenever count &gt; 0, values must hold at least one array, because each row is seeded
		/// from values[0]. With count 0 nothing is read or written. Every column array and res must
		/// have at least count elements. Rows are the outer loop and columns the inner loop, and
		/// every overload below follows this pattern.
		/// </summary>
		internal override void Op(long[][] values, long[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Seeding from the first column means res needs no clearing beforehand. A call
                // with a single column simply copies and converts that column. The long sum wraps
                // on overflow unless the build checks arithmetic.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(long[][] values, int[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // The unchecked cast keeps only the low 32 bits of each long. For example,
                // 4294967297 (2^32 + 1) becomes 1, so the row gets the wrapped 32-bit sum of the
                // operands.
                res[c] = unchecked((int)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((int)values[j][c]);
            }
		}

		internal override void Op(long[][] values, short[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Only the low 16 bits of each operand are kept, so 40000 becomes 40000 - 65536 =
                // -25536.
                res[c] = unchecked((short)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((short)values[j][c]);
            }
		}

		internal override void Op(long[][] values, byte[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each operand is cut to its low 8 bits, so 300 becomes 44. The byte += step adds
                // in int and narrows back to byte, so in an unchecked context 200 + 100 also ends
                // as 44.
                res[c] = unchecked((byte)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((byte)values[j][c]);
            }
		}

		internal override void Op(long[][] values, char[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Char arithmetic here is unsigned 16-bit, so -1 becomes 65535 and sums wrap at
                // 65536.
                res[c] = unchecked((char)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((char)values[j][c]);
            }
		}

		internal override void Op(long[][] values, double[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each long is converted to double before the add. Magnitudes above 2^53 may
                // round; for example, 9007199254740993 becomes 9007199254740992.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(long[][] values, float[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Float has a 24-bit mantissa, so longs above 2^24 may round; for example,
                // 16777217 becomes 16777216.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(long[][] values, decimal[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Long converts to decimal exactly. Decimal addition is exact and throws
                // OverflowException instead of wrapping if its range is exceeded.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(int[][] values, long[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each int is widened to long first, so a row cannot overflow with fewer than 2^32
                // columns.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(int[][] values, int[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // The int sum wraps in an unchecked build: 2147483647 + 1 gives -2147483648.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(int[][] values, short[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each int keeps its low 16 bits before the add, and the short += step narrows the
                // int sum back to short.
                res[c] = unchecked((short)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((short) values[j][c]);
            }
		}

		internal override void Op(int[][] values, byte[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each int keeps only its low 8 bits, so 257 contributes 1.
                res[c] = unchecked((byte)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((byte)values[j][c]);
            }
		}

		internal override void Op(int[][] values, char[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each int keeps its low 16 bits as an unsigned code, so 65537 contributes 1.
                res[c] = unchecked((char)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((char)values[j][c]);
            }
		}

		internal override void Op(int[][] values, double[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Every int is exactly representable as a double, so the sum stays exact while it
                // is below 2^53.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(int[][] values, float[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // An int above 2^24 in magnitude may round when converted to float.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(int[][] values, decimal[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Int to decimal and the decimal sum are both exact here.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(short[][] values, long[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Shorts are widened to long, so no row can overflow.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(short[][] values, int[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Shorts widen to int. Overflow needs at least 65538 columns of extreme values.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(short[][] values, short[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // The short += step adds in int and narrows back, so 30000 + 30000 = 60000 is
                // stored as -5536 in an unchecked context.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(short[][] values, byte[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // A negative short keeps its low 8 bits, so -1 becomes 255.
                res[c] = unchecked((byte)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((byte) values[j][c]);
            }
		}

		internal override void Op(short[][] values, char[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // A negative short becomes its unsigned 16-bit code, so -1 becomes 65535.
                res[c] = unchecked((char)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((char)values[j][c]);
            }
		}

		internal override void Op(short[][] values, double[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Short values and their sums convert to double exactly.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(short[][] values, float[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Short values are exact in float. Large sums may still round once past 2^24.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(short[][] values, decimal[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Exact conversion and exact decimal sum.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(byte[][] values, long[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Bytes are 0 to 255 and widen to long, so no overflow is possible in practice.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(byte[][] values, int[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Bytes widen to int without change of value.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(byte[][] values, short[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each byte fits in short, but the short += step can wrap once a row's sum passes
                // 32767.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(byte[][] values, byte[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // The byte += step wraps at 256, so 200 + 100 is stored as 44.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(byte[][] values, char[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Every byte value is a valid char code, so the cast never changes the value. Only
                // the running sum can wrap at 65536.
                res[c] = unchecked((char)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((char)values[j][c]);
            }
		}

		internal override void Op(byte[][] values, double[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Byte values and their sums convert to double exactly.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(byte[][] values, float[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Byte values convert to float exactly.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(byte[][] values, decimal[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Exact conversion and exact decimal sum.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(char[][] values, long[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each char is used as its unsigned 16-bit code, from 0 to 65535.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(char[][] values, int[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Char codes widen to int without change of value.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(char[][] values, short[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Codes above 32767 turn negative, so 65535 becomes -1.
                res[c] = unchecked((short)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((short)values[j][c]);
            }
		}

		internal override void Op(char[][] values, byte[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Only the low 8 bits of each code are kept, so 256 contributes 0.
                res[c] = unchecked((byte)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((byte)values[j][c]);
            }
		}

		internal override void Op(char[][] values, char[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Char += char adds in int and narrows back, wrapping at 65536.
                res[c] = unchecked((char)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((char)values[j][c]);
            }
		}

		internal override void Op(char[][] values, double[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Char codes convert to double exactly.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(char[][] values, float[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Char codes convert to float exactly.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(char[][] values, decimal[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Char codes convert to decimal exactly.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}

		internal override void Op(double[][] values, long[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // An unchecked double-to-long conversion truncates toward zero, so 2.9 gives 2 and
                // -2.9 gives -2. NaN, infinity or out-of-range values give an unspecified result.
                res[c] = unchecked((long)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((long)values[j][c]);
            }
		}

		internal override void Op(double[][] values, int[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each operand is truncated separately, so 0.6 + 0.6 sums to 0, not 1.
                res[c] = unchecked((int)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((int)values[j][c]);
            }
		}

		internal override void Op(double[][] values, short[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // The truncated value is cut to 16 bits. Values outside the integral range give an
                // unspecified result.
                res[c] = unchecked((short)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((short)values[j][c]);
            }
		}

		internal override void Op(double[][] values, byte[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each double is truncated toward zero and then reduced to a byte, so 2.7
                // contributes 2.
                res[c] = unchecked((byte)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((byte)values[j][c]);
            }
		}

		internal override void Op(double[][] values, char[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // The conversion goes through ushort, so 65.9 contributes code 65.
                res[c] = unchecked((char)(ushort)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((char)(ushort)values[j][c]);
            }
		}

		internal override void Op(double[][] values, double[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // This is a plain double sum. A NaN in any column makes that row NaN.
                res[c] = unchecked((double)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((double)values[j][c]);
            }
		}

		internal override void Op(double[][] values, float[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each operand is rounded to float before it is added, so precision is lost per
                // operand and not once at the end.
                res[c] = unchecked((float)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((float)values[j][c]);
            }
		}

		internal override void Op(double[][] values, decimal[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Converting a double to decimal throws OverflowException for NaN, infinity, or a
                // magnitude beyond the decimal range, even inside unchecked. The inner (double)
                // cast does not change the value.
                res[c] = unchecked((decimal)(double)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((decimal)(double)values[j][c]);
            }
		}

		internal override void Op(float[][] values, long[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each float is truncated toward zero before the add. Out-of-range or NaN floats
                // give an unspecified long.
                res[c] = unchecked((long)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((long)values[j][c]);
            }
		}

		internal override void Op(float[][] values, int[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Per-operand truncation: 1.5f + 1.5f sums to 2, not 3.
                res[c] = unchecked((int)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((int)values[j][c]);
            }
		}

		internal override void Op(float[][] values, short[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each float is truncated, then the value is taken as a 16-bit short.
                res[c] = unchecked((short)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((short)values[j][c]);
            }
		}

		internal override void Op(float[][] values, byte[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each float is truncated toward zero, then reduced to a byte.
                res[c] = unchecked((byte)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((byte)values[j][c]);
            }
		}

		internal override void Op(float[][] values, char[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // The conversion goes through ushort, so fractions are dropped before a value
                // becomes a char code.
                res[c] = unchecked((char)(ushort)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((char)(ushort)values[j][c]);
            }
		}

		internal override void Op(float[][] values, double[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Float widens to double exactly. Only the running sum can round.
                res[c] = unchecked((double)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((double)values[j][c]);
            }
		}

		internal override void Op(float[][] values, float[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // This is a plain float sum, rounded after every addition.
                res[c] = unchecked((float)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((float)values[j][c]);
            }
		}

		internal override void Op(float[][] values, decimal[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Float to decimal throws OverflowException for NaN, infinity or out-of-range
                // values, even inside unchecked.
                res[c] = unchecked((decimal)(float)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((decimal)(float)values[j][c]);
            }
		}

		internal override void Op(decimal[][] values, long[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Decimal-to-integer conversions truncate toward zero and throw OverflowException
                // when the truncated value is out of range. Unchecked does not change that, so
                // 1e20m throws here.
                res[c] = unchecked((long)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((long)values[j][c]);
            }
		}

		internal override void Op(decimal[][] values, int[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Each operand is truncated separately, so 0.6m + 0.6m sums to 0. An operand
                // outside the int range throws OverflowException.
                res[c] = unchecked((int)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((int)values[j][c]);
            }
		}

		internal override void Op(decimal[][] values, short[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // An operand outside -32768..32767 after truncation throws instead of wrapping.
                // The short += step itself can still wrap.
                res[c] = unchecked((short)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((short)values[j][c]);
            }
		}

		internal override void Op(decimal[][] values, byte[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // 300.5m throws OverflowException rather than wrapping. The byte += step on
                // in-range operands can still wrap at 256.
                res[c] = unchecked((byte)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((byte)values[j][c]);
            }
		}

		internal override void Op(decimal[][] values, char[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Operands outside 0..65535 after truncation throw OverflowException.
                res[c] = unchecked((char)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((char)values[j][c]);
            }
		}

		internal override void Op(decimal[][] values, double[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Decimal to double rounds to the nearest double. The second cast does not change
                // the value.
                res[c] = unchecked((double)(double)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((double)(double)values[j][c]);
            }
		}

		internal override void Op(decimal[][] values, float[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // Decimal to float rounds to the nearest float. The sum then rounds again after
                // every addition.
                res[c] = unchecked((float)(float)values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += unchecked((float)(float)values[j][c]);
            }
		}

		internal override void Op(decimal[][] values, decimal[] res, int count)
		{
            for (int c = 0; c < count; c++)
            {
                // This is an exact decimal sum. It throws OverflowException past the decimal
                // range.
                res[c] = (values[0][c]);
                for (int j = 1; j < values.Length; j++)
                    res[c] += (values[j][c]);
            }
		}
		#endregion
	}
}
