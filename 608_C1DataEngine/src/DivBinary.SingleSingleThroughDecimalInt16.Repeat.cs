/*
 * Element-wise division kernels: each Op overload divides the first count entries of col1 by col2
 * and writes the quotient, converted to the element type of res, into res. There is one overload
 * for each combination of operand and result types. When _allowNull is set, each input column's
 * NullValue acts as a sentinel, and a row where either operand equals its column's sentinel gets
 * the result column's NullValue instead of a quotient. Both branches of each overload check
 * _cancelled before every row. Float-dividend overloads divide in float, while decimal-dividend
 * overloads first truncate col1 to the divisor's integer type and divide as integers.
 */
using SmartAssembly.Attributes;
using System.Reflection;


namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    class DivBinary : BinaryOperation
    {
        #region Div - no target

		/// <summary>
		/// Divides float by float and converts the quotient to decimal, so the result carries only
		/// float precision (about 7 significant digits). A zero divisor gives infinity or NaN in
		/// float, and converting either of those to decimal throws OverflowException.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{
			// The null-aware branch costs two comparisons per row; when _allowNull is false, the
			// plain loop below divides every row with no sentinel checks.
			if (_allowNull)
			{
				// Nullability is read per input column, so a row is tested only against the
				// sentinel of a column that itself allows nulls.
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				// The 0 fallback is never compared: when n1 is false, the && short-circuits before
				// f1 == col1[i] is evaluated.
				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float f2 = n2 ? _columns[1].NullValue.floatValue : 0;
				// Read once before the loop; every null row receives this same value.
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				// _cancelled is re-read before each row, so a cancellation stops the loop and
				// leaves res from that index onward as it was. count must not exceed the length of
				// any of the three arrays.
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					// && binds tighter than ||, so this reads (n1 && f1 == col1[i]) || (n2 && f2
					// == col2[i]). Example: with col2's sentinel set to 0 and col2[i] = 0, the row
					// becomes null and the division below is skipped for it.
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					// Only the quotient is converted: 7f / 2f = 3.5f is stored as 3.5m.
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The decimal divisor is narrowed to float, so the division runs in float and the cast to long
/// truncates toward zero. For example, 7f / 2m gives 3.5f, stored as 3, and -7f / 2m gives -3.
/// </summary>
internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				// The sentinel is compared with decimal equality before any narrowing, so 2.0m and
				// 2.00m both match a sentinel of 2m.
				decimal f2 = n2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				long nullResult = _resultColumn.NullValue.longValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					// A zero divisor yields infinity or NaN. Casting those, or any quotient beyond
					// long's range, to long gives an unspecified value in an unchecked context
					// rather than throwing.
					res[i] = (long)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] / (float)col2[i]);
				}
			}
		}

/// <summary>
/// Same float path with an int result: 10f / 4m = 2.5f is stored as 2.
/// </summary>
internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal f2 = n2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				int nullResult = _resultColumn.NullValue.intValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (int)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] / (float)col2[i]);
				}
			}
		}

/// <summary>
/// Same float path with a short result. 100000f / 2m = 50000f lies above short's 32767 limit, so
/// the stored value is not the quotient.
/// </summary>
internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal f2 = n2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				short nullResult = _resultColumn.NullValue.shortValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (short)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] / (float)col2[i]);
				}
			}
		}

/// <summary>
/// Same float path with an sbyte result (range -128 to 127): 9f / 2m = 4.5f is stored as 4.
/// </summary>
internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal f2 = n2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (sbyte)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] / (float)col2[i]);
				}
			}
		}

/// <summary>
/// Same float path with a byte result (range 0 to 255). -1f / 2m = -0.5f truncates to 0, which
/// fits, but -3f / 2m = -1.5f truncates to -1, which does not.
/// </summary>
internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal f2 = n2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (byte)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] / (float)col2[i]);
				}
			}
		}

/// <summary>
/// The float quotient becomes a UTF-16 code unit value: 130f / 2m = 65f stores code unit 65.
/// </summary>
internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal f2 = n2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				char nullResult = _resultColumn.NullValue.charValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (char)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] / (float)col2[i]);
				}
			}
		}

/// <summary>
/// The float quotient widens to double exactly, so 1f / 3m keeps float's rounding. A zero divisor
/// stores infinity or NaN with no exception.
/// </summary>
internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal f2 = n2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (double)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (double)(col1[i] / (float)col2[i]);
				}
			}
		}

/// <summary>
/// The final cast is an identity conversion, so only the sentinel checks differ from a plain float
/// division.
/// </summary>
internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal f2 = n2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				float nullResult = _resultColumn.NullValue.floatValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (float)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] / (float)col2[i]);
				}
			}
		}

/// <summary>
/// Converting the float quotient to decimal throws OverflowException for the infinity or NaN
/// produced by a zero divisor, and for magnitudes above decimal's range of about 7.9e28.
/// </summary>
internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float f1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal f2 = n2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (decimal)(col1[i] / (float)col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] / (float)col2[i]);
				}
			}
		}

/// <summary>
/// col1 is truncated toward zero to long before an integer division that also truncates. For
/// example, 7.9m / 2 becomes 7 / 2 = 3, and -7.9m / 2 becomes -7 / 2 = -3. A col1 value outside
/// long's range makes the decimal-to-long conversion throw OverflowException.
/// </summary>
internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				// The sentinel test uses the untruncated value, so 5.5m matches only a sentinel of
				// exactly 5.5m, not 5m.
				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long f2 = n2 ? _columns[1].NullValue.longValue : 0;
				long nullResult = _resultColumn.NullValue.longValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					// A 0 in col2 throws DivideByZeroException and ends the whole call. A col2
					// sentinel of 0 keeps such a row out of the division only while _allowNull and
					// that column's AllowNull are both set.
					res[i] = (long)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					// With no sentinel checks, any 0 in col2 reaches the integer division and
					// throws DivideByZeroException.
					res[i] = (long)((long)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The long quotient is narrowed to int as the build's checked setting dictates; 5000000000m / 1
/// gives a quotient outside int's range.
/// </summary>
internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long f2 = n2 ? _columns[1].NullValue.longValue : 0;
				int nullResult = _resultColumn.NullValue.intValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (int)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (int)((long)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The long quotient is narrowed to short: 70000m / 2 = 35000 exceeds short's 32767.
/// </summary>
internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long f2 = n2 ? _columns[1].NullValue.longValue : 0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (short)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (short)((long)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The long quotient is narrowed to sbyte: 300m / 2 = 150 exceeds sbyte's 127.
/// </summary>
internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long f2 = n2 ? _columns[1].NullValue.longValue : 0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (sbyte)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((long)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The long quotient is narrowed to byte: -10m / 2 = -5 falls below byte's range of 0 to 255.
/// </summary>
internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long f2 = n2 ? _columns[1].NullValue.longValue : 0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (byte)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((long)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// Both truncations drop the fraction before the quotient becomes a UTF-16 code unit value: 131.9m
/// / 2 becomes 131 / 2 = 65.
/// </summary>
internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long f2 = n2 ? _columns[1].NullValue.longValue : 0;
				char nullResult = _resultColumn.NullValue.charValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (char)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (char)((long)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The division is integral, so 7m / 2 stores 3.0, not 3.5.
/// </summary>
internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long f2 = n2 ? _columns[1].NullValue.longValue : 0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (double)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (double)((long)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// Quotients above 2^24 may not be exact in float: 16777217 is stored as 16777216.
/// </summary>
internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long f2 = n2 ? _columns[1].NullValue.longValue : 0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (float)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (float)((long)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// Both the fraction of col1 and the remainder are lost even though res is decimal: 10.75m / 4
/// becomes 10 / 4 = 2, stored as 2m.
/// </summary>
internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long f2 = n2 ? _columns[1].NullValue.longValue : 0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (decimal)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)((long)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// col1 is truncated to int, not long, so a value such as 3000000000m throws OverflowException even
/// though res is long. For example, 9.99m / 4 becomes 9 / 4 = 2, which is then widened to long.
/// </summary>
internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				// The int sentinel is compared with the int col2 value directly, with no
				// conversion.
				int f2 = n2 ? _columns[1].NullValue.intValue : 0;
				long nullResult = _resultColumn.NullValue.longValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					// An int zero divisor throws DivideByZeroException before the widening cast is
					// reached.
					res[i] = (long)((int)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (long)((int)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// Integer division truncates toward zero on negatives as well: -9.5m / 2 becomes -9 / 2 = -4.
/// </summary>
internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int f2 = n2 ? _columns[1].NullValue.intValue : 0;
				int nullResult = _resultColumn.NullValue.intValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (int)((int)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (int)((int)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient is narrowed to short: 100000m / 2 = 50000 exceeds short's range.
/// </summary>
internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int f2 = n2 ? _columns[1].NullValue.intValue : 0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (short)((int)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (short)((int)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient is narrowed to sbyte, so only quotients from -128 to 127 are kept as computed.
/// </summary>
internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int f2 = n2 ? _columns[1].NullValue.intValue : 0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (sbyte)((int)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((int)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient is narrowed to byte, so only quotients from 0 to 255 are kept as computed.
/// </summary>
internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int f2 = n2 ? _columns[1].NullValue.intValue : 0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (byte)((int)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((int)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient becomes a UTF-16 code unit value: 195.5m / 3 becomes 195 / 3 = 65.
/// </summary>
internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int f2 = n2 ? _columns[1].NullValue.intValue : 0;
				char nullResult = _resultColumn.NullValue.charValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (char)((int)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (char)((int)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient converts to double exactly, but the division itself has already dropped the
/// remainder: 7m / 2 stores 3.0.
/// </summary>
internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int f2 = n2 ? _columns[1].NullValue.intValue : 0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (double)((int)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (double)((int)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient converts to float; magnitudes above 2^24 may round to a neighbouring float.
/// </summary>
internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int f2 = n2 ? _columns[1].NullValue.intValue : 0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (float)((int)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (float)((int)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient converts to decimal exactly, so 9.99m / 4 stores 2m.
/// </summary>
internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int f2 = n2 ? _columns[1].NullValue.intValue : 0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (decimal)((int)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)((int)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// col1 is truncated to short, so values outside -32768 to 32767, such as 40000m, throw
/// OverflowException. Both short operands are promoted to int for the division, and the int
/// quotient is then widened to long: 12.7m / 5 becomes 12 / 5 = 2.
/// </summary>
internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				// The short sentinel is compared with the short col2 value directly.
				short f2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					// A 0 in col2 throws DivideByZeroException, because the division is done in
					// int.
					res[i] = (long)((short)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (long)((short)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient of the two shorts fits int without loss, so the cast only restates the type.
/// </summary>
internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short f2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (int)((short)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (int)((short)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// Although both operands are short, the int quotient can exceed short's range: -32768m / -1 gives
/// 32768, which is one above short's maximum.
/// </summary>
internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short f2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (short)((short)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (short)((short)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient is narrowed to sbyte: 1000m / 2 = 500 is outside -128 to 127.
/// </summary>
internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short f2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (sbyte)((short)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((short)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient is narrowed to byte: a negative quotient such as -20m / 4 = -5 is outside
/// byte's range.
/// </summary>
internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short f2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (byte)((short)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((short)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient becomes a UTF-16 code unit value; negative quotients such as -130m / 2 = -65
/// have no matching code unit.
/// </summary>
internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short f2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (char)((short)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					res[i] = (char)((short)col1[i] / col2[i]);
				}
			}
		}

/// <summary>
/// The int quotient of the two shorts converts to double exactly, so 5m / 2 stores 2.0.
/// </summary>
internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				decimal f1 = n1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short f2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					if ( n1 && f1 == col1[i] || n2 && f2 == col2[i])
					{
						res[i] = nullResult;
						continue;
					}

					res[i] = (double)((short)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < count && !_cancelled; i++)
				{
					// A zero divisor throws DivideByZeroException here, because the division is
					// done in int before the conversion to double.
					res[i] = (double)((short)col1[i] / col2[i]);
				}
			}
		}
        #endregion
    }
}
