/*
 * Divides one typed column buffer by another, row by row, and writes each quotient into a result
 * buffer of a chosen element type, with one overload per combination of operand and result types,
 * each overriding a hook of BinaryOperation. Every overload does the division in floating point:
 * in double when the left operand is double, in float when it is float. It then converts the
 * quotient to the result type. When the inherited _allowNull flag is set, a row whose left or
 * right value equals its column's NullValue sentinel gets the result column's sentinel instead of
 * a quotient; otherwise a loop with no sentinel checks runs. The overloads read _allowNull,
 * _columns[0] (left operand), _columns[1] (right operand) and _resultColumn from the base class,
 * and they write only to res.
 */
namespace C1.DataEngine
{
	[global::SmartAssembly.Attributes.DoNotObfuscateType, global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Rows 0 to count-1 are processed, so col1, col2 and res must each hold at least count
		/// elements; a count of zero or less writes nothing. The float divisor is widened to
		/// double, so 10.0 / 4f gives 2.5, which the byte cast truncates to 2. A quotient below 0
		/// or above 255, or a non-finite one from a zero divisor, has an unspecified byte value in
		/// an unchecked context and raises OverflowException in a checked one.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			// The sentinels are read once here, before the loop, rather than once per row; the
			// else branch is the same loop with the checks removed.
			if (base._allowNull)
			{
				// Each operand column decides separately whether its sentinel counts, so a
				// nullable left column paired with a non-nullable right column checks only the
				// left value.
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				// The float sentinel widens exactly to double, and col2[i] widens the same way in
				// the comparison, so a match means the same float value. The 0 placeholder for a
				// non-nullable column is never compared, because its allowNull entry
				// short-circuits the test first; a real zero in that column is therefore divided,
				// not treated as null.
				double[] values = new double[] { allowNull[0] ? base._columns[0].NullValue.doubleValue :0.0, allowNull[1] ? base._columns[1].NullValue.floatValue : 0f };
				byte nullVal = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					// A sentinel in either operand makes the whole row null; the right value is
					// tested only when the left one is not a sentinel.
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						// The cast truncates toward zero: 7.9 / 2f is 3.95 and stores 3.
						res[i] = (byte) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// A char result holds the truncated quotient as a UTF-16 code unit: 130.0 / 2f is 65.0,
		/// which stores 'A' (U+0041). Quotients outside 0 to 65535 follow the same unspecified or
		/// checked-overflow rule as the byte overload.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double[] values = new double[] { allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0, allowNull[1] ? base._columns[1].NullValue.floatValue : 0f };
				char nullVal = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (char) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// No narrowing takes place, so IEEE results are stored as they are: 1.0 / 0f stores
		/// positive infinity, 0.0 / 0f stores NaN, and no exception is raised unless the zero
		/// divisor is the right column's sentinel.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double[] values = new double[] { allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0, allowNull[1] ? base._columns[1].NullValue.floatValue : 0f };
				double nullVal = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = col1[i] / ((double) col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] / ((double) col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient is computed in double and then rounded once to float: 1.0 / 3f is 0.333… in
		/// double, which stores 0.33333334f.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double[] values = new double[] { allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0, allowNull[1] ? base._columns[1].NullValue.floatValue : 0f };
				float nullVal = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (float) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// Converting a double to decimal throws OverflowException when the value is NaN, infinite,
		/// or too large for decimal. A zero divisor that is not caught by the sentinel check
		/// therefore stops the loop, and rows already written stay in res.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double[] values = new double[] { allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0, allowNull[1] ? base._columns[1].NullValue.floatValue : 0f };
				decimal nullVal = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						// The quotient is formed in double before the conversion, so the result
						// carries double precision, not decimal precision.
						res[i] = (decimal) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// The two sentinels are kept as separate scalars of their own types because a double and a
		/// decimal cannot share one array without conversion. The decimal sentinel is compared
		/// exactly as a decimal, and decimal equality ignores scale, so a stored 1.10M matches a
		/// sentinel of 1.1M.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double nullValue1 = allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0;
				decimal nullValue2 = allowNull[1] ? base._columns[1].NullValue.decimalValue : 0.0M;
				long nullVal = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						// Before the division the decimal divisor is converted to double, which
						// keeps only about 15 to 17 significant digits; the long cast then
						// truncates toward zero.
						res[i] = (long) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// Truncation goes toward zero, not down: -7.5 / 2M is -3.75 and stores -3, not -4.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double nullValue1 = allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0;
				decimal nullValue2 = allowNull[1] ? base._columns[1].NullValue.decimalValue : 0.0M;
				int nullVal = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						// Quotients beyond the int range, and the infinity or NaN produced by a
						// zero divisor, have an unspecified value in an unchecked context.
						res[i] = (int) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// The short range is -32768 to 32767; for example, 70000.0 / 1M is outside it, and its
		/// stored value is then unspecified in an unchecked context.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double nullValue1 = allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0;
				decimal nullValue2 = allowNull[1] ? base._columns[1].NullValue.decimalValue : 0.0M;
				short nullVal = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (short) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// The sbyte range is -128 to 127: 255.0 / 2M is 127.5 and stores 127, while 257.0 / 2M
		/// (128.5) falls outside the range.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double nullValue1 = allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0;
				decimal nullValue2 = allowNull[1] ? base._columns[1].NullValue.decimalValue : 0.0M;
				sbyte nullVal = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (sbyte) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// Negative quotients are outside the byte range, so -6.0 / 3M (-2.0) has no defined byte
		/// result in an unchecked context.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double nullValue1 = allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0;
				decimal nullValue2 = allowNull[1] ? base._columns[1].NullValue.decimalValue : 0.0M;
				byte nullVal = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (byte) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// As with the other integral targets, the decimal divisor passes through double before the
		/// char cast truncates the quotient.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double nullValue1 = allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0;
				decimal nullValue2 = allowNull[1] ? base._columns[1].NullValue.decimalValue : 0.0M;
				char nullVal = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (char) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// Because the decimal divisor becomes 0.0 before dividing, 5.0 / 0M stores positive
		/// infinity instead of raising the DivideByZeroException that decimal division would throw.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double nullValue1 = allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0;
				decimal nullValue2 = allowNull[1] ? base._columns[1].NullValue.decimalValue : 0.0M;
				double nullVal = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = col1[i] / ((double) col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] / ((double) col2[i]);
				}
			}
		}

		/// <summary>
		/// The double quotient is rounded to float, so values above about 3.4e38 in magnitude
		/// become infinity.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double nullValue1 = allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0;
				decimal nullValue2 = allowNull[1] ? base._columns[1].NullValue.decimalValue : 0.0M;
				float nullVal = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (float) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// Even though the divisor and the result are both decimal, the quotient is computed in
		/// double: 1.0 / 3M stores the decimal form of the double 0.333…, not a 28-digit decimal. A
		/// non-finite quotient throws OverflowException on conversion, just as in the float-divisor
		/// decimal overload.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				double nullValue1 = allowNull[0] ? base._columns[0].NullValue.doubleValue : 0.0;
				decimal nullValue2 = allowNull[1] ? base._columns[1].NullValue.decimalValue : 0.0M;
				decimal nullVal = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (decimal) (col1[i] / ((double) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) (col1[i] / ((double) col2[i]));
				}
			}
		}

		/// <summary>
		/// From here on the left operand is float, so the long divisor is converted to float and
		/// the division is done in float. A float has a 24-bit significand, so 16777217L becomes
		/// 16777216f. The long sentinel is compared as a long before any conversion, so that
		/// comparison is exact.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, long[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				long nullValue2 = allowNull[1] ? base._columns[1].NullValue.longValue : 0L;
				long nullVal = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						// The result may differ from integer division of the rounded values: 100f
						// / 3L is 33.333332f, which stores 33.
						res[i] = (long) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to int; a zero divisor gives an infinity or NaN whose
		/// int value is unspecified in an unchecked context.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, int[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				long nullValue2 = allowNull[1] ? base._columns[1].NullValue.longValue : 0L;
				int nullVal = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						// The int result comes from a float quotient, so the stored integer can be
						// off for large operands: 16777217 cannot be held in a float, so it
						// already rounds before the division.
						res[i] = (int) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// A short result keeps only quotients from -32768 to 32767 after truncation; 40000f / 1L
		/// falls outside that range.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, short[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				long nullValue2 = allowNull[1] ? base._columns[1].NullValue.longValue : 0L;
				short nullVal = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (short) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// A float quotient of 127.9 stores 127, while 128.0 lies outside the sbyte range.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				long nullValue2 = allowNull[1] ? base._columns[1].NullValue.longValue : 0L;
				sbyte nullVal = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (sbyte) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// Quotients from 0 up to but not including 256 truncate to a byte value; 255.9f / 1L
		/// stores 255.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, byte[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				long nullValue2 = allowNull[1] ? base._columns[1].NullValue.longValue : 0L;
				byte nullVal = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (byte) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The truncated float quotient becomes a UTF-16 code unit, so 97f / 1L stores 'a'.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, char[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				long nullValue2 = allowNull[1] ? base._columns[1].NullValue.longValue : 0L;
				char nullVal = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (char) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The quotient is computed in float and only then widened, so 1f / 3L stores
		/// 0.3333333432674408, not the double 0.3333333333333333.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, double[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				long nullValue2 = allowNull[1] ? base._columns[1].NullValue.longValue : 0L;
				double nullVal = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						// The assignment widens implicitly from float to double; no precision is
						// gained.
						res[i] = col1[i] / ((float) col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] / ((float) col2[i]);
				}
			}
		}

		/// <summary>
		/// The float cast has no effect here, since the quotient is already float.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, float[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				long nullValue2 = allowNull[1] ? base._columns[1].NullValue.longValue : 0L;
				float nullVal = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (float) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// Converting a float to decimal throws OverflowException for NaN, infinity, or values
		/// beyond the decimal range, which a zero divisor not marked as null produces.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				long nullValue2 = allowNull[1] ? base._columns[1].NullValue.longValue : 0L;
				decimal nullVal = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (decimal) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The int divisor is converted to float, so divisors above 16777216 in magnitude may
		/// round, for example 16777217 to 16777216f. The int sentinel is compared as an int, so
		/// that comparison is exact.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, long[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				int nullValue2 = allowNull[1] ? base._columns[1].NullValue.intValue : 0;
				long nullVal = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						// The long cast truncates toward zero: -9f / 2 is -4.5 and stores -4.
						res[i] = (long) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The int result goes through a float quotient, so large quotients lose integer precision
		/// before truncation: 3e9f / 1 is already outside the int range.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, int[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				int nullValue2 = allowNull[1] ? base._columns[1].NullValue.intValue : 0;
				int nullVal = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						// A zero divisor that is not the right column's sentinel gives an infinite
						// or NaN float, whose int conversion has no defined value in an unchecked
						// context.
						res[i] = (int) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The short result truncates the float quotient; 5f / 2 is 2.5 and stores 2.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, short[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				int nullValue2 = allowNull[1] ? base._columns[1].NullValue.intValue : 0;
				short nullVal = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (short) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// sbyte keeps truncated quotients from -128 to 127; -128.9f / 1 stores -128.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				int nullValue2 = allowNull[1] ? base._columns[1].NullValue.intValue : 0;
				sbyte nullVal = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (sbyte) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The byte target keeps only truncated quotients in 0 to 255, and -0.5f truncates to 0,
		/// which fits.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, byte[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				int nullValue2 = allowNull[1] ? base._columns[1].NullValue.intValue : 0;
				byte nullVal = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (byte) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to a char code unit, so 66.7f / 1 stores 'B'.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, char[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				int nullValue2 = allowNull[1] ? base._columns[1].NullValue.intValue : 0;
				char nullVal = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (char) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// As in the long-divisor double overload, the division is done in float, so the double
		/// result carries float precision.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, double[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				int nullValue2 = allowNull[1] ? base._columns[1].NullValue.intValue : 0;
				double nullVal = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = col1[i] / ((float) col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] / ((float) col2[i]);
				}
			}
		}

		/// <summary>
		/// The float cast is a no-op; the division is already float.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, float[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				int nullValue2 = allowNull[1] ? base._columns[1].NullValue.intValue : 0;
				float nullVal = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (float) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// A finite float quotient converts to decimal, but a zero divisor not marked as null
		/// yields an infinity or NaN, and the conversion then throws OverflowException.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float nullValue1 = allowNull[0] ? base._columns[0].NullValue.floatValue : 0f;
				int nullValue2 = allowNull[1] ? base._columns[1].NullValue.intValue : 0;
				decimal nullVal = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (nullValue1 == col1[i])) || (allowNull[1] && (nullValue2 == col2[i])))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (decimal) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The short sentinel and col2[i] are both widened to float, and every short fits exactly
		/// in a float, so this comparison matches exactly when the short values are equal. The
		/// sentinels can therefore share one float array.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, long[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.shortValue : ((short) 0) };
				long nullVal = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						// The short divisor converts exactly to float, so only the division and
						// the long truncation affect the result: 7f / 2 stores 3.
						res[i] = (long) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The result is the truncated float quotient; 1000f / -3 is -333.33334 and stores -333.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, int[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.shortValue : ((short) 0) };
				int nullVal = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (int) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// A short divisor and a short result: 32767f / -1 stores -32767, while -32768f / -1 gives
		/// 32768, which is outside the range.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, short[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.shortValue : ((short) 0) };
				short nullVal = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (short) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// sbyte results come from the truncated quotient; 300f / 2 is 150, which is outside -128
		/// to 127.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.shortValue : ((short) 0) };
				sbyte nullVal = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (sbyte) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// A short divisor can be negative, and a negative quotient lies outside the byte range.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, byte[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.shortValue : ((short) 0) };
				byte nullVal = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (byte) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The char cast truncates; 98.99f / 1 stores 'b' (98).
		/// </summary>
		internal override void Op(float[] col1, short[] col2, char[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.shortValue : ((short) 0) };
				char nullVal = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (char) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The float quotient is widened to double after the division, so 2f / 3 stores
		/// 0.6666666865348816.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, double[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.shortValue : ((short) 0) };
				double nullVal = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = col1[i] / ((float) col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] / ((float) col2[i]);
				}
			}
		}

		/// <summary>
		/// No conversion happens after the division, since the quotient is already float.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.shortValue : ((short) 0) };
				float nullVal = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (float) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The float quotient becomes decimal; a zero short divisor outside the null check gives an
		/// infinity or NaN, and the conversion then throws OverflowException.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.shortValue : ((short) 0) };
				decimal nullVal = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (decimal) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) (col1[i] / ((float) col2[i]));
				}
			}
		}

		/// <summary>
		/// The sbyte sentinel and col2[i] both widen exactly to float, so the comparison matches
		/// exactly when the sbyte values are equal, just as for short.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
		{
			if (base._allowNull)
			{
				bool[] allowNull = new bool[] { base._columns[0].AllowNull, base._columns[1].AllowNull };
				float[] values = new float[] { allowNull[0] ? base._columns[0].NullValue.floatValue : 0f, allowNull[1] ? base._columns[1].NullValue.sbyteValue : ((sbyte) 0) };
				long nullVal = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull[0] && (values[0] == col1[i])) || (allowNull[1] && (values[1] == ((float) col2[i]))))
					{
						res[i] = nullVal;
					}
					else
					{
						// Each sbyte divisor from -128 to 127 converts exactly to float; the long
						// cast then truncates, so 10f / -4 (-2.5) stores -2.
						res[i] = (long) (col1[i] / ((float) col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long) (col1[i] / ((float) col2[i]));
				}
			}
		}
	}
}
