/*
 * Element-wise division over parallel column arrays: each Op overload reads dividend col1[i] and
 * divisor col2[i] for every i below count and writes one converted quotient into res[i], with one
 * overload per pairing of operand and result types. Float dividends are divided in
 * single-precision floating point, and a decimal divisor is first converted to float. Decimal
 * dividends are truncated to the divisor's integer type and divided as integers, so fractions are
 * dropped before the result conversion. All overloads share one null scheme through inherited
 * state. When _allowNull is set, each column's AllowNull flag and NullValue sentinel are read
 * once, and a row whose operand equals its column's sentinel receives the result column's sentinel
 * instead of a quotient. _columns[0] and _columns[1] must describe col1 and col2 in that order,
 * and all three arrays need at least count elements.
 */
#pragma warning disable 1591 // ignore missing documentation warnings
namespace C1.DataEngine
{
	using System.Reflection;
	using SmartAssembly.Attributes;

	/// <summary>
	/// Row i of the inputs always maps to row i of res, and rows at or beyond count are left
	/// untouched, so a caller can reuse larger buffers across batches.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Divides float by float in float arithmetic and then converts the quotient to decimal,
		/// which keeps at most 7 significant digits: 1f / 3f gives 0.33333334f and stores
		/// 0.3333333.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{
			// The outer flag picks between the sentinel-checking loop and a plain loop; when it is
			// false, no row is compared and every row is divided.
			if (_allowNull)
			{
				// The per-column flags decide which operand is tested. A column that disallows
				// nulls is never compared, so the 0 placeholder assigned to its sentinel is never
				// read.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				// The result sentinel is read once before the loop, so each row costs at most two
				// comparisons before the division.
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i ++)
				{
					// A row that matches either operand's sentinel skips the division entirely. If
					// the divisor column's sentinel is 0f, zero divisors are written as null and
					// never reach the division.
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					// A zero divisor yields Infinity or NaN in float, and converting either to
					// decimal throws OverflowException, as does any quotient beyond the decimal
					// range.
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				// Without null checks, rows holding a sentinel value are divided like any other
				// row.
				for (int i = 0; i < count; i ++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Converts the decimal divisor to float before dividing, so the division and its rounding
		/// happen in single precision. For example, 7f / 2m becomes 7f / 2f = 3.5f, and the cast to
		/// long truncates toward zero to give 3.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				// The divisor's sentinel stays decimal, so the null test compares exact decimal
				// values before any conversion to float.
				decimal v2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					// A float-to-long conversion drops the fraction toward zero: a quotient of
					// -3.5f stores -3.
					res[i] = (long)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (long)(col1[i] / (float)col2[i]);
				}
			}
		}
		/// <summary>
		/// Uses the same float division as the long overload and truncates the quotient to int: 10f
		/// / 4m gives 2.5f and stores 2.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (int)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (int)(col1[i] / (float)col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates the float quotient to short: 100f / 3m gives 33.333332f and stores 33.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)(col1[i] / (float)col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates the float quotient to sbyte: -9f / 2m gives -4.5f and stores -4.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (sbyte)(col1[i] / (float)col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates the float quotient to byte: 255f / 2m gives 127.5f and stores 127.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (byte)(col1[i] / (float)col2[i]);
				}
			}
		}
		/// <summary>
		/// Stores the truncated quotient as a UTF-16 code unit: 130f / 2m gives 65f, which is
		/// stored as code unit 65.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (char)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (char)(col1[i] / (float)col2[i]);
				}
			}
		}
		/// <summary>
		/// Widening the float quotient to double adds no precision: 1f / 3m gives 0.33333334f,
		/// which is stored as 0.3333333432674408.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					// A zero divisor gives Infinity or NaN, and double stores either value
					// unchanged.
					res[i] = (double)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (double)(col1[i] / (float)col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is already a float, so the cast changes nothing; a zero divisor stores
		/// Infinity or NaN.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (float)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (float)(col1[i] / (float)col2[i]);
				}
			}
		}
		/// <summary>
		/// The division happens in float, so exact decimal inputs can lose digits: 1f / 3m stores
		/// 0.3333333. A zero divisor gives Infinity or NaN, and converting either to decimal throws
		/// OverflowException.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				float v1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (decimal)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (decimal)(col1[i] / (float)col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates the decimal dividend to long and then divides as integers, so no fraction
		/// survives. For example, 7.9m / 2 becomes 7 / 2 = 3, and -7.9m / 2 becomes -7 / 2 = -3.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				// Each sentinel keeps its column's type, so the dividend test compares exact
				// decimals before truncation: with a sentinel of -1m, a value of -1.5m is not null
				// even though it truncates to -1.
				long v2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					// Converting a decimal outside the long range throws OverflowException. A zero
					// divisor throws DivideByZeroException unless the divisor column's sentinel is
					// 0 and the row was caught by the test above.
					res[i] = (long)col1[i] / (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					// On this path a zero divisor always throws DivideByZeroException, which stops
					// the loop partway through res.
					res[i] = (long)col1[i] / (long)col2[i];
				}
			}
		}
		/// <summary>
		/// Divides in long and then narrows the quotient to int: 9m / 4 gives 2.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				long v2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					// The int cast applies to the long quotient, not to the operands, so the
					// dividend may use the full long range: 6000000000m / 3 gives 2000000000,
					// which fits int.
					res[i] = (int)((long)col1[i] / (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (int)((long)col1[i] / (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// Uses the same long division with the quotient narrowed to short: -70000m / 7 gives
		/// -10000.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				long v2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)((long)col1[i] / (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)((long)col1[i] / (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrows the long quotient to sbyte: 250m / 2 gives 125.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				long v2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)((long)col1[i] / (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (sbyte)((long)col1[i] / (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrows the long quotient to byte: 500m / 2 gives 250.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				long v2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (byte)((long)col1[i] / (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (byte)((long)col1[i] / (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// Stores the long quotient as a char code unit: 130m / 2 gives code unit 65.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				long v2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (char)((long)col1[i] / (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (char)((long)col1[i] / (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// The long quotient converts implicitly to double only after the integer division, so 7.5m
		/// / 2 stores 3.0, not 3.75.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				long v2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (long)col1[i] / (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (long)col1[i] / (long)col2[i];
				}
			}
		}
		/// <summary>
		/// The integer quotient converts implicitly to float, and quotients above 2^24 can round:
		/// 16777217m / 1 stores 16777216f.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				long v2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (long)col1[i] / (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (long)col1[i] / (long)col2[i];
				}
			}
		}
		/// <summary>
		/// Even with a decimal result, the quotient is an integer: 10m / 4 stores 2m, not 2.5m.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				long v2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (decimal)((long)col1[i] / (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (decimal)((long)col1[i] / (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates the decimal dividend to int rather than long, so a dividend outside the int
		/// range throws OverflowException even though the result is long; 7.9m / 2 gives 3.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				// The divisor's sentinel is compared as an int, and the dividend's sentinel as a
				// decimal.
				int v2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					// The int quotient widens implicitly to long. A zero divisor throws
					// DivideByZeroException.
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
		}
		/// <summary>
		/// Truncates both operands to int and divides as int, which rounds toward zero: -9.5m / 2
		/// becomes -9 / 2 = -4.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				int v2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
		}
		/// <summary>
		/// Narrows the int quotient to short: 1000m / 10 gives 100.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				int v2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrows the int quotient to sbyte: -200.7m / 2 becomes -200 / 2 = -100.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				int v2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (sbyte)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrows the int quotient to byte: 99.99m / 3 becomes 99 / 3 = 33.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				int v2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (byte)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (byte)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Stores the int quotient as a char code unit: 195m / 3 gives 65.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				int v2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (char)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (char)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// The int quotient widens to double after the division: 5m / 2 stores 2.0.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				int v2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
		}
		/// <summary>
		/// The int quotient widens implicitly to float, and quotients above 2^24 in magnitude can
		/// round.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				int v2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
		}
		/// <summary>
		/// Converts the int quotient back to decimal, so the fractions of both the dividend and the
		/// quotient are lost: 7.9m / 2 stores 3m.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				int v2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (decimal)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (decimal)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates the dividend to short, so only decimals whose integer part lies from -32768 to
		/// 32767 convert; 40000m throws OverflowException. The short operands are promoted to int
		/// for the division, so 300m / 7 gives 42.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				short v2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					// The int quotient of the two promoted shorts widens to long on assignment.
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
		}
		/// <summary>
		/// Because the short operands are promoted to int, -32768m / -1 gives 32768, which fits int
		/// although it exceeds short.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				short v2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
		}
		/// <summary>
		/// Narrows the int quotient back to short: -100m / 3 gives -33.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				short v2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)((short)col1[i] / (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)((short)col1[i] / (short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrows the int quotient of the short operands to sbyte: 255m / 3 gives 85.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				short v2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)((short)col1[i] / (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (sbyte)((short)col1[i] / (short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrows the int quotient to byte: 510m / 2 gives 255.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				short v2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (byte)((short)col1[i] / (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (byte)((short)col1[i] / (short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Stores the int quotient as a char code unit: 260m / 4 gives 65.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				short v2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (char)((short)col1[i] / (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (char)((short)col1[i] / (short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Converts the quotient to double only after the integer division, so 1m / 2 stores 0.0.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				short v2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
		}
		/// <summary>
		/// Every quotient of two shorts has a magnitude of at most 32768, so its conversion to
		/// float is exact.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				short v2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
		}
		/// <summary>
		/// Converts the int quotient implicitly to decimal: 5.5m / 2 becomes 5 / 2 and stores 2m.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				short v2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)col1[i] / (short)col2[i];
				}
			}
		}
		/// <summary>
		/// Truncates the dividend to sbyte, so only decimals whose integer part lies from -128 to
		/// 127 convert. For example, 127.9m / 2 becomes 127 / 2 = 63, while 128m throws
		/// OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte v2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)col1[i] / (sbyte)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (sbyte)col1[i] / (sbyte)col2[i];
				}
			}
		}
		/// <summary>
		/// The sbyte operands are promoted to int before dividing, so -128m / -1 gives 128.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte v2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)col1[i] / (sbyte)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (sbyte)col1[i] / (sbyte)col2[i];
				}
			}
		}
		/// <summary>
		/// Every int quotient of two sbytes lies from -128 to 128, so it fits short.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte v2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)((sbyte)col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (short)((sbyte)col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrows the int quotient back to sbyte: -100m / 3 gives -33.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal v1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte v2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i ++)
				{
					if ((allowNull1 && v1 == col1[i]) || (allowNull2 && v2 == col2[i]))
					{
						res[i] = nullValue;
						continue;
					}
					// Converting col1[i] and dividing both happen per row, so a zero divisor that
					// is not caught as null throws DivideByZeroException.
					res[i] = (sbyte)((sbyte)col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i ++)
				{
					res[i] = (sbyte)((sbyte)col1[i] / (sbyte)col2[i]);
				}
			}
		}
	}
}
#pragma warning restore 1591 // ignore missing documentation warnings
