/*
 * Computes an element-wise remainder (modulo) of two typed column buffers into a third buffer,
 * with one override for each combination of first-operand, second-operand and result element type.
 * The overrides here cover a short first operand with a char, double, float or decimal second
 * operand, and an sbyte first operand with a long second operand. Every override has two loops.
 * When `_allowNull` is set, each row is first checked against the per-column `NullValue` sentinels
 * in `_columns[0]`, `_columns[1]` and `_resultColumn`. Otherwise the remainder is computed
 * directly. Both loops re-read `_cancelled` before each row, so a cancelled run leaves the rest of
 * `res` unwritten.
 */
using System;
using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// Each override writes only `res[0]` through `res[count - 1]`, and row i reads only `col1[i]`
	/// and `col2[i]`, so all three arrays must hold at least `count` elements.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Widens the char to its UTF-16 code as an int, so the divisor for 'A' is 65 and 100 % 65
		/// gives 35.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
		{
			// With nulls enabled, a row is null when either input equals its column's sentinel;
			// such rows get the result column's sentinel instead of a computed remainder.
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// When a column does not allow nulls its sentinel falls back to zero, but the
				// `allowNull` guard in the row test keeps a real zero from being taken as null.
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				char c = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				// The result sentinel is read once before the loop rather than on every row.
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int i = 0;
				// Cancellation is polled per row, so stopping at row k leaves `res[k..count)` as
				// they were.
				while (i < count && !this._cancelled)
				{
					// The null test runs before the arithmetic, so a null row whose divisor is the
					// zero char is written as null and does not reach the `%` below.
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The divisor is the char's code, so a zero char throws
						// DivideByZeroException. The short cast cannot lose data because the
						// remainder's magnitude never exceeds that of `col1[i]`. C# keeps the
						// dividend's sign, so -7 % 3 gives -1.
						res[i] = (decimal)(short)((int)col1[i] % (int)col2[i]);
					}
					i++;
				}
				// Returning here skips the plain loop below, which would otherwise overwrite the
				// null sentinels just written.
				return;
			}
			// Without nulls every row is computed, with no sentinel comparisons.
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (decimal)(short)((int)col1[j] % (int)col2[j]);
			}
		}

		/// <summary>
		/// The short is widened to double and the remainder is taken in floating point, so a
		/// fractional divisor gives a fractional remainder before the cast.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				double num2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				long longValue = this._resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// The cast to long truncates toward zero, so 7 % 2.5 = 2.0 gives 2, and 7
						// % 2.25 = 0.25 gives 0. A divisor of 0.0 yields NaN rather than an
						// exception.
						res[i] = (long)((double)col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (long)((double)col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Same double remainder as the long overload, narrowed to int.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				double num2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				int intValue = this._resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// Truncates toward zero, so -7 % 2.5 = -2.0 stores -2.
						res[i] = (int)((double)col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (int)((double)col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Same double remainder, narrowed to short.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				double num2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				short shortValue = this._resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// The remainder's magnitude is below that of the short operand, so a
						// finite divisor gives a result inside the short range.
						res[i] = (short)((double)col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (short)((double)col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Same double remainder, narrowed to sbyte, whose range is far smaller than short's.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				double num2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// A remainder such as 200 % 300.0 = 200 does not fit in sbyte, so the
						// stored value depends on the conversion rather than on the arithmetic.
						res[i] = (sbyte)((double)col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (sbyte)((double)col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Same double remainder, narrowed to byte.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				double num2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// Negative remainders, which arise from a negative `col1` value, fall
						// outside the byte range, as do remainders above 255.
						res[i] = (byte)((double)col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (byte)((double)col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Same double remainder, narrowed to a char code.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				double num2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				char charValue = this._resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// A remainder of 65.0 (for example 165 % 100.0) stores the char 'A'.
						// Fractional parts are dropped.
						res[i] = (char)((double)col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (char)((double)col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// The short operand is cast to float, but because the divisor is double the float is
		/// promoted again and the remainder is computed in double.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				double num2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// Every short value is exact in float, so 7 % 2.5 still gives 2.0 here.
						res[i] = (double)((float)col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (double)((float)col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Double remainder rounded to float for storage.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				double num2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				float floatValue = this._resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// 1 % 0.1 in double is about 0.0999999999999999, which rounds to the
						// nearest float.
						res[i] = (float)((double)col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (float)((double)col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Double remainder converted to decimal.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				double num2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The explicit double-to-decimal conversion throws OverflowException for
						// NaN, so a 0.0 divisor that is not the null sentinel throws here instead
						// of storing a value.
						res[i] = (decimal)((double)col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (decimal)((double)col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Both operands are widened to double, so the float divisor's binary value is used
		/// exactly. For example, 0.1f becomes 0.100000001490116…
		/// </summary>
		internal override void Op(short[] col1, float[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				float num2 = (allowNull2 ? this._columns[1].NullValue.floatValue : 0f);
				long longValue = this._resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Truncating cast to long, so 10 % 3.5f = 3.0 gives 3.
						res[i] = (long)((double)col1[i] % (double)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (long)((double)col1[j] % (double)col2[j]);
			}
		}

		/// <summary>
		/// Float divisor widened to double, remainder narrowed to int.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				float num2 = (allowNull2 ? this._columns[1].NullValue.floatValue : 0f);
				int intValue = this._resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// As in the long overload, a 0f divisor gives NaN before the cast.
						res[i] = (int)((double)col1[i] % (double)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (int)((double)col1[j] % (double)col2[j]);
			}
		}

		/// <summary>
		/// Float divisor widened to double, remainder narrowed to short.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				float num2 = (allowNull2 ? this._columns[1].NullValue.floatValue : 0f);
				short shortValue = this._resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)((double)col1[i] % (double)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (short)((double)col1[j] % (double)col2[j]);
			}
		}

		/// <summary>
		/// Float divisor widened to double, remainder narrowed to sbyte.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				float num2 = (allowNull2 ? this._columns[1].NullValue.floatValue : 0f);
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// A remainder outside -128..127, such as 300 % 1000f = 300, cannot be held
						// by sbyte.
						res[i] = (sbyte)((double)col1[i] % (double)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (sbyte)((double)col1[j] % (double)col2[j]);
			}
		}

		/// <summary>
		/// Float divisor widened to double, remainder narrowed to byte.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				float num2 = (allowNull2 ? this._columns[1].NullValue.floatValue : 0f);
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// Negative remainders come from negative `col1` values and cannot be held
						// by byte.
						res[i] = (byte)((double)col1[i] % (double)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (byte)((double)col1[j] % (double)col2[j]);
			}
		}

		/// <summary>
		/// Float divisor widened to double, remainder stored as a char code.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				float num2 = (allowNull2 ? this._columns[1].NullValue.floatValue : 0f);
				char charValue = this._resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)((double)col1[i] % (double)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (char)((double)col1[j] % (double)col2[j]);
			}
		}

		/// <summary>
		/// Stores the double remainder with no narrowing, so fractions survive; 7 % 2.5f gives 2.0
		/// and 1 % 0.25f gives 0.0.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				float num2 = (allowNull2 ? this._columns[1].NullValue.floatValue : 0f);
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// No cast is applied, so a zero divisor stores NaN.
						res[i] = (double)col1[i] % (double)col2[i];
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (double)col1[j] % (double)col2[j];
			}
		}

		/// <summary>
		/// Double remainder rounded back to float on storage.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				float num2 = (allowNull2 ? this._columns[1].NullValue.floatValue : 0f);
				float floatValue = this._resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)((double)col1[i] % (double)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (float)((double)col1[j] % (double)col2[j]);
			}
		}

		/// <summary>
		/// Double remainder converted to decimal.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				float num2 = (allowNull2 ? this._columns[1].NullValue.floatValue : 0f);
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// A 0f divisor makes the remainder NaN, and converting NaN to decimal
						// throws OverflowException.
						res[i] = (decimal)((double)col1[i] % (double)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (decimal)((double)col1[j] % (double)col2[j]);
			}
		}

		/// <summary>
		/// The decimal divisor is truncated to short and the remainder is taken in integer
		/// arithmetic, so its fractional part is ignored. For example, 7 % 2.9m uses 2 and gives 1.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				// The zero fallback is only used when the column does not allow nulls, and the
				// guard in the row test stops it from being compared.
				decimal num2 = (allowNull2 ? this._columns[1].NullValue.decimalValue : Convert.ToDecimal(0));
				long longValue = this._resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					// The sentinel is compared against the untruncated decimal, so 0.5m is not
					// null unless it equals the sentinel exactly.
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// The decimal-to-short conversion throws OverflowException for values
						// outside -32768..32767. A divisor between -1 and 1, such as 0.5m,
						// truncates to 0 and throws DivideByZeroException. The int remainder
						// widens to long implicitly.
						res[i] = col1[i] % (short)col2[i];
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = col1[j] % (short)col2[j];
			}
		}

		/// <summary>
		/// Same truncated-divisor remainder as the long overload, stored as int with no cast
		/// needed.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				decimal num2 = (allowNull2 ? this._columns[1].NullValue.decimalValue : Convert.ToDecimal(0));
				int intValue = this._resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// short % short is computed as int, so it is assigned directly.
						res[i] = col1[i] % (short)col2[i];
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = col1[j] % (short)col2[j];
			}
		}

		/// <summary>
		/// Same truncated-divisor remainder, cast back to short. The value always fits because its
		/// magnitude is below that of `col1[i]`.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				decimal num2 = (allowNull2 ? this._columns[1].NullValue.decimalValue : Convert.ToDecimal(0));
				short shortValue = this._resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// -7 % 2.9m uses divisor 2 and stores -1.
						res[i] = (short)(col1[i] % (short)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (short)(col1[j] % (short)col2[j]);
			}
		}

		/// <summary>
		/// Same truncated-divisor remainder, narrowed to sbyte.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				decimal num2 = (allowNull2 ? this._columns[1].NullValue.decimalValue : Convert.ToDecimal(0));
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// A remainder beyond -128..127, such as 300 % 1000m = 300, does not fit in
						// sbyte.
						res[i] = (sbyte)(col1[i] % (short)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (sbyte)(col1[j] % (short)col2[j]);
			}
		}

		/// <summary>
		/// Same truncated-divisor remainder, narrowed to byte.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				decimal num2 = (allowNull2 ? this._columns[1].NullValue.decimalValue : Convert.ToDecimal(0));
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// Negative remainders from negative `col1` values fall outside the byte
						// range.
						res[i] = (byte)(col1[i] % (short)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (byte)(col1[j] % (short)col2[j]);
			}
		}

		/// <summary>
		/// Same truncated-divisor remainder, stored as a char code.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				decimal num2 = (allowNull2 ? this._columns[1].NullValue.decimalValue : Convert.ToDecimal(0));
				char charValue = this._resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] % (short)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (char)(col1[j] % (short)col2[j]);
			}
		}

		/// <summary>
		/// The integer remainder of the truncated divisor is stored as a whole-number double. 7 %
		/// 2.9m gives 1.0, not 1.2.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				decimal num2 = (allowNull2 ? this._columns[1].NullValue.decimalValue : Convert.ToDecimal(0));
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// The int result converts to double implicitly, so no cast is written.
						res[i] = col1[i] % (short)col2[i];
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = col1[j] % (short)col2[j];
			}
		}

		/// <summary>
		/// Same whole-number remainder, stored as float.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				decimal num2 = (allowNull2 ? this._columns[1].NullValue.decimalValue : Convert.ToDecimal(0));
				float floatValue = this._resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] % (short)col2[i];
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = col1[j] % (short)col2[j];
			}
		}

		/// <summary>
		/// Same truncated-divisor remainder, stored as decimal. It is an integer, so 7 % 2.9m
		/// stores 1 rather than the exact decimal remainder 1.2.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				short num = (allowNull ? this._columns[0].NullValue.shortValue : 0);
				decimal num2 = (allowNull2 ? this._columns[1].NullValue.decimalValue : Convert.ToDecimal(0));
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// A divisor between -1 and 1 still truncates to 0 and throws
						// DivideByZeroException.
						res[i] = (decimal)(col1[i] % (short)col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (decimal)(col1[j] % (short)col2[j]);
			}
		}

		/// <summary>
		/// The sbyte operand is widened to long and the remainder is taken in 64-bit integer
		/// arithmetic.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte num = (allowNull ? this._columns[0].NullValue.sbyteValue : 0);
				// A long sentinel is compared exactly, so only that one value marks a null
				// divisor.
				long num2 = (allowNull2 ? this._columns[1].NullValue.longValue : 0L);
				long longValue = this._resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// A zero divisor throws DivideByZeroException. A divisor larger in
						// magnitude than the sbyte returns `col1[i]` unchanged, for example 5 %
						// 1000 = 5.
						res[i] = col1[i] % col2[i];
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}

		/// <summary>
		/// Long remainder narrowed to int. The value always fits, because its magnitude is at most
		/// 128.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte num = (allowNull ? this._columns[0].NullValue.sbyteValue : 0);
				long num2 = (allowNull2 ? this._columns[1].NullValue.longValue : 0L);
				int intValue = this._resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// -7 % 3 stores -1, because the result takes the dividend's sign.
						res[i] = (int)(col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (int)(col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Long remainder narrowed to short; the magnitude limit of 128 keeps it in range.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte num = (allowNull ? this._columns[0].NullValue.sbyteValue : 0);
				long num2 = (allowNull2 ? this._columns[1].NullValue.longValue : 0L);
				short shortValue = this._resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (short)(col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Long remainder narrowed back to sbyte, which always fits because its magnitude is below
		/// that of the sbyte dividend.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte num = (allowNull ? this._columns[0].NullValue.sbyteValue : 0);
				long num2 = (allowNull2 ? this._columns[1].NullValue.longValue : 0L);
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (sbyte)(col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Long remainder narrowed to byte.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte num = (allowNull ? this._columns[0].NullValue.sbyteValue : 0);
				long num2 = (allowNull2 ? this._columns[1].NullValue.longValue : 0L);
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// A negative dividend gives a negative remainder, which byte cannot hold.
						res[i] = (byte)(col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (byte)(col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Long remainder stored as a char code.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte num = (allowNull ? this._columns[0].NullValue.sbyteValue : 0);
				long num2 = (allowNull2 ? this._columns[1].NullValue.longValue : 0L);
				char charValue = this._resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// 65 % 100 stores the char 'A'.
						res[i] = (char)(col1[i] % col2[i]);
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = (char)(col1[j] % col2[j]);
			}
		}

		/// <summary>
		/// Long remainder stored as double. It is always a whole number, so no precision is lost.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte num = (allowNull ? this._columns[0].NullValue.sbyteValue : 0);
				long num2 = (allowNull2 ? this._columns[1].NullValue.longValue : 0L);
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count && !this._cancelled)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// The long result converts to double implicitly. A zero divisor still
						// throws DivideByZeroException, because the remainder is taken in integer
						// arithmetic before the conversion.
						res[i] = col1[i] % col2[i];
					}
					i++;
				}
				return;
			}
			for (int j = 0; j < count && !this._cancelled; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
	}
}
