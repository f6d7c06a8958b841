/*
 * Computes element-wise remainders of two column arrays, with one overload for each combination of
 * left element type, divisor type and result type. Here the left operand is int (divided by char,
 * double, float or decimal) or short (divided by long or int). Each overload walks indexes 0 to
 * count-1 and checks _cancelled before every element, so a cancel stops the pass and leaves later
 * result slots as they were. When _allowNull is set, the sentinels of _columns[0], _columns[1] and
 * _resultColumn are read once. Any row whose operand equals its column's sentinel gets the result
 * sentinel instead of a remainder.
 */
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class ModBinary : BinaryOperation
	{
		/// <summary>
		/// The char divisor is promoted to int, so this is integer arithmetic whose sign follows
		/// the dividend. For example, -7 % 3 gives -1, which becomes 255 as a byte in an unchecked
		/// context. A zero divisor in a non-null row throws DivideByZeroException, and the slots
		/// before it are already written.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				// Sentinels are read once before the loop, not per element. The 0 fallbacks for a
				// column without nulls are never compared, because the AllowNull flag
				// short-circuits the test first.
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				char nv1 = o1IsNull ? _columns[1].NullValue.charValue : (char)0;
				byte rnv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A null in either operand makes the row null and skips the division. So with
					// nv1 = 0, a row with col1[i] = 5 and col2[i] = 0 writes rnv instead of
					// throwing.
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (byte)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				// Without nulls every row below count is computed. A count of 0 or less writes
				// nothing, and an array shorter than count throws IndexOutOfRangeException when
				// the loop reaches its end.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The cast to char wraps a negative remainder in an unchecked context: -5 % 3 is -2,
		/// stored as code 0xFFFE.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				// The null test matches int and char values by plain ==, so only an exact sentinel
				// value counts as null.
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				char nv1 = o1IsNull ? _columns[1].NullValue.charValue : (char)0;
				char rnv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (char)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The int remainder widens to double exactly. For example, 200 % 65 gives 5.0.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				char nv1 = o1IsNull ? _columns[1].NullValue.charValue : (char)0;
				double rnv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (double)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// A char divisor is at most 65535, so every remainder is smaller than that in magnitude
		/// and converts to float exactly.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				char nv1 = o1IsNull ? _columns[1].NullValue.charValue : (char)0;
				float rnv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (float)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The int remainder converts implicitly and exactly to decimal, so no explicit cast is
		/// needed.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				char nv1 = o1IsNull ? _columns[1].NullValue.charValue : (char)0;
				decimal rnv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = ((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// col1 is converted to double, so 7 % 2.5 is 2.0 and -7 % 2.5 is -2.0, truncated to long 2
		/// and -2. A zero divisor does not throw but yields NaN, and converting NaN to long in an
		/// unchecked context gives an unspecified value.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				// The double sentinel is matched by == equality, so a sentinel of 0 also matches a
				// divisor of -0.0.
				double nv1 = o1IsNull ? _columns[1].NullValue.doubleValue : 0;
				long rnv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (long)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The conversion truncates toward zero: 10 % 3.75 is 2.5, stored as 2.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				double nv1 = o1IsNull ? _columns[1].NullValue.doubleValue : 0;
				int rnv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (int)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The remainder's magnitude is at most that of col1[i], so it can exceed short's range.
		/// For example, 70000 % 100000.0 is 70000, and such a conversion gives an unspecified value
		/// in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				double nv1 = o1IsNull ? _columns[1].NullValue.doubleValue : 0;
				short rnv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Only remainders from -128 to 127 pass through the sbyte cast unchanged; 300 % 1000.0 =
		/// 300 falls outside that range.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				double nv1 = o1IsNull ? _columns[1].NullValue.doubleValue : 0;
				sbyte rnv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (sbyte)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Negative remainders such as -3 % 2.0 = -1.0 are outside byte's range.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				double nv1 = o1IsNull ? _columns[1].NullValue.doubleValue : 0;
				byte rnv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (byte)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Fractional parts are dropped before the char cast: 65 % 100.5 is 65.0, which becomes the
		/// char with code 65.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				double nv1 = o1IsNull ? _columns[1].NullValue.doubleValue : 0;
				char rnv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (char)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// No narrowing happens here. An infinite divisor returns the dividend (5 %
		/// double.PositiveInfinity is 5), and a zero divisor stores NaN.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				double nv1 = o1IsNull ? _columns[1].NullValue.doubleValue : 0;
				double rnv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (double)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The double remainder is rounded to float. For example, 16777217 % 1e9 is exactly
		/// 16777217.0 as a double but becomes 16777216 as a float.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				double nv1 = o1IsNull ? _columns[1].NullValue.doubleValue : 0;
				float rnv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (float)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException for NaN. So a zero
		/// divisor in a non-null row throws here, even though the double arithmetic itself does
		/// not.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				double nv1 = o1IsNull ? _columns[1].NullValue.doubleValue : 0;
				decimal rnv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (decimal)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// col1 is converted to float, which is exact only up to 2^24 in magnitude. So 16777217 %
		/// 10f is computed as 16777216 % 10 = 6, not 7.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				// The float sentinel is compared with == after the divisor element is read as
				// float, so it must equal that float value exactly.
				float nv1 = o1IsNull ? _columns[1].NullValue.floatValue : 0;
				long rnv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (long)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Truncation toward zero: 7 % 2.5f = 2.0f is stored as 2, and -7 % 2.5f = -2.0f is stored
		/// as -2.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				float nv1 = o1IsNull ? _columns[1].NullValue.floatValue : 0;
				int rnv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (int)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The float remainder is at most |col1[i]| in magnitude, after col1 was rounded to float,
		/// so it can land outside short's range before the cast.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				float nv1 = o1IsNull ? _columns[1].NullValue.floatValue : 0;
				short rnv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// As with the other float divisors, a zero divisor produces NaN rather than an exception,
		/// and the sbyte cast of NaN gives an unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				float nv1 = o1IsNull ? _columns[1].NullValue.floatValue : 0;
				sbyte rnv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (sbyte)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Negative float remainders, such as -1 % 4f = -1f, are outside byte's range when cast.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				float nv1 = o1IsNull ? _columns[1].NullValue.floatValue : 0;
				byte rnv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (byte)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The float remainder is truncated to an integer value and then stored as a char code, so
		/// 66.9f would store code 66.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				float nv1 = o1IsNull ? _columns[1].NullValue.floatValue : 0;
				char rnv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (char)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Widening the float remainder to double adds no precision back. Any rounding from
		/// converting col1 to float has already happened.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				float nv1 = o1IsNull ? _columns[1].NullValue.floatValue : 0;
				double rnv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = ((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The float remainder is stored without further conversion, so a zero divisor stores NaN
		/// in the row.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				float nv1 = o1IsNull ? _columns[1].NullValue.floatValue : 0;
				float rnv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (float)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The float-to-decimal conversion throws OverflowException for NaN, so a zero divisor in a
		/// non-null row throws here.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				float nv1 = o1IsNull ? _columns[1].NullValue.floatValue : 0;
				decimal rnv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (decimal)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// col1 converts to decimal exactly, and decimal % takes the dividend's sign: -7 % 2.5m =
		/// -2.0m, truncated to long -2. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				// Decimal equality is numeric, so a sentinel of 1.0m also matches a divisor stored
				// as 1m.
				decimal nv1 = o1IsNull ? _columns[1].NullValue.decimalValue : 0;
				long rnv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (long)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The remainder is no larger in magnitude than col1[i], so the decimal-to-int conversion
		/// never overflows.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				decimal nv1 = o1IsNull ? _columns[1].NullValue.decimalValue : 0;
				int rnv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (int)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The decimal is first converted to int, which cannot overflow, and then narrowed to short
		/// as an integer. A direct decimal-to-short conversion would throw OverflowException for a
		/// remainder such as 70000. Through int, 70000 % 100000m becomes 4464 in an unchecked
		/// context.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				decimal nv1 = o1IsNull ? _columns[1].NullValue.decimalValue : 0;
				short rnv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)(int)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(int)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The int step again keeps out-of-range remainders from throwing: 300 % 1000m is 300,
		/// narrowed through int to sbyte 44 in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				decimal nv1 = o1IsNull ? _columns[1].NullValue.decimalValue : 0;
				sbyte rnv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (sbyte)(int)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(int)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// A negative remainder such as -1 % 3m becomes int -1, then byte 255 in an unchecked
		/// context.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				decimal nv1 = o1IsNull ? _columns[1].NullValue.decimalValue : 0;
				byte rnv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (byte)(int)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(int)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The int step lets negative remainders wrap into char codes: -2 becomes 0xFFFE instead of
		/// raising OverflowException.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				decimal nv1 = o1IsNull ? _columns[1].NullValue.decimalValue : 0;
				char rnv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (char)(int)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(int)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The explicit decimal-to-double conversion may round, but every remainder here fits
		/// within the range of an int.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				decimal nv1 = o1IsNull ? _columns[1].NullValue.decimalValue : 0;
				double rnv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (double)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The decimal-to-float conversion keeps about seven significant digits, so remainders with
		/// more digits are rounded.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				decimal nv1 = o1IsNull ? _columns[1].NullValue.decimalValue : 0;
				float rnv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (float)((int)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((int)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The result stays decimal with no conversion: 10 % 3.5m is 3. A zero divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				int nv0 = o0IsNull ? _columns[0].NullValue.intValue : 0;
				decimal nv1 = o1IsNull ? _columns[1].NullValue.decimalValue : 0;
				decimal rnv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (int)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)col1[i] % col2[i];
			}
		}
		/// <summary>
		/// col1 is promoted to long, and the remainder lies between -32768 and 32767 because its
		/// magnitude never exceeds that of the short dividend. A zero divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				// The long sentinel is compared with the long divisor element as is, with no
				// conversion.
				long nv1 = o1IsNull ? _columns[1].NullValue.longValue : 0;
				long rnv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)col1[i] % col2[i];
			}
		}
		/// <summary>
		/// The remainder always fits in short's range, so the int cast never loses a value.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				long nv1 = o1IsNull ? _columns[1].NullValue.longValue : 0;
				int rnv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (int)((short)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((short)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// For the same reason, narrowing to short is exact here: -32768 % 100000L gives -32768.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				long nv1 = o1IsNull ? _columns[1].NullValue.longValue : 0;
				short rnv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)((short)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((short)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Remainders outside -128 to 127 wrap in an unchecked context: -200 % 1000L is -200,
		/// stored as 56.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				long nv1 = o1IsNull ? _columns[1].NullValue.longValue : 0;
				sbyte rnv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (sbyte)((short)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((short)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// A negative remainder wraps in the byte cast; for example, -1 % 5L stores 255 in an
		/// unchecked context.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				long nv1 = o1IsNull ? _columns[1].NullValue.longValue : 0;
				byte rnv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (byte)((short)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((short)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// A negative long remainder such as -1 becomes char code 0xFFFF in an unchecked context.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				long nv1 = o1IsNull ? _columns[1].NullValue.longValue : 0;
				char rnv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (char)((short)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((short)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The long remainder lies within short's range, so it converts implicitly and exactly to
		/// double.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				long nv1 = o1IsNull ? _columns[1].NullValue.longValue : 0;
				double rnv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)col1[i] % col2[i];
			}
		}
		/// <summary>
		/// For the same reason, the implicit long-to-float conversion here is always exact.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				long nv1 = o1IsNull ? _columns[1].NullValue.longValue : 0;
				float rnv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)col1[i] % col2[i];
			}
		}
		/// <summary>
		/// The long remainder converts implicitly and exactly to decimal.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				long nv1 = o1IsNull ? _columns[1].NullValue.longValue : 0;
				decimal rnv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = ((short)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((short)col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// col1 is promoted to int, so the remainder is computed as an int and widened implicitly
		/// to long. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				// The int sentinel is compared with the int divisor element directly.
				int nv1 = o1IsNull ? _columns[1].NullValue.intValue : 0;
				long rnv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)col1[i] % col2[i];
			}
		}
		/// <summary>
		/// The result already has the type of the int arithmetic, so it is stored without a cast.
		/// Its magnitude never exceeds that of col1[i].
		/// </summary>
		internal override void Op(short[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				int nv1 = o1IsNull ? _columns[1].NullValue.intValue : 0;
				int rnv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)col1[i] % col2[i];
			}
		}
		/// <summary>
		/// The remainder's magnitude never exceeds that of the short dividend, so narrowing back to
		/// short is exact: 1000 % 7 stores 6.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool o0IsNull = _columns[0].AllowNull;
				bool o1IsNull = _columns[1].AllowNull;
				short nv0 = o0IsNull ? _columns[0].NullValue.shortValue : (short)0;
				int nv1 = o1IsNull ? _columns[1].NullValue.intValue : 0;
				short rnv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((o0IsNull && nv0 == col1[i]) || (o1IsNull && nv1 == col2[i]))
						res[i] = rnv;
					else
						res[i] = (short)((short)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((short)col1[i] % col2[i]);
			}
		}
	}
}
