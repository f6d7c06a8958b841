/*
 * Subtracts a second column from a first, row by row, where the first column holds decimals and
 * the second holds doubles, floats or decimals, and writes each difference into a result array of
 * the requested type. Every Op overload has two loops: the nullable loop runs when _allowNull is
 * set and writes the result column's NullValue for any row where either operand equals its own
 * column's NullValue; the plain loop computes every row. The second operand's type sets the
 * arithmetic: double arithmetic for a double operand, float for a float operand, decimal for a
 * decimal operand, and the difference is then cast to the result type. Both loops check _cancelled
 * before each row and stop there, so later entries keep whatever they held before.
 */
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// Each overload overrides one BinaryOperation Op signature for a single (first operand, second
	/// operand, result) type combination, and the argument arrays' types decide which one runs.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true), DoNotObfuscateType]
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// Rows 0 to count-1 are processed, so col1, col2 and res must each hold at least count
		/// entries; a count of zero writes nothing.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
		{
			// The class-wide flag chooses between the null-aware loop and the plain loop below;
			// the two loops compute the same difference for non-null rows.
			if (this._allowNull)
			{
				// Each operand's AllowNull and NullValue sentinel are read once per call, not once
				// per row.
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// When a column does not allow nulls its sentinel is left at zero, but it is never
				// compared, because the allowNull flags short-circuit the test below.
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				// This is the value written for a row with a null operand; it comes from the
				// result column, not from either input column.
				char charValue = this._resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					// A match on either operand is enough to make the row null; the comparison is
					// exact equality with the sentinel, so a value that is only close to it is
					// still subtracted.
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// The decimal is widened to double before the subtraction; the double
						// difference is truncated toward zero to a ushort and stored as that char
						// code, e.g. 70.9 minus 5.2 gives 65.7, stored as code 65.
						res[i] = (char)(ushort)((double)col1[i] - col2[i]);
					}
					i++;
				}
				// Returning here keeps the plain loop below from running again over the same rows.
				return;
			}
			// Plain path: no sentinel checks, so every row up to count, or up to cancellation,
			// receives a computed value.
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)(ushort)((double)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Both operands are subtracted in double arithmetic, so the outer double cast changes
		/// nothing; only the decimal-to-double widening of col1 can round.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal  num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// A decimal with more significant digits than a double can hold is rounded
						// on widening, so the difference can differ slightly from an exact decimal
						// subtraction.
						res[i] = (double)((double)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (double)((double)col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// The difference is computed in double and then narrowed to float; a
						// magnitude beyond float range becomes an infinity and is not rejected.
						res[i] = (float)((double)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (float)((double)col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// Converting the double difference back to decimal throws
						// OverflowException if it is NaN, infinite or outside decimal's range,
						// which stops the loop with the remaining rows unwritten.
						res[i] = (decimal)((double)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (decimal)((double)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// From here on the second operand is a float, so col1 is converted to float and the
		/// subtraction runs in float precision.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// The first column's sentinel stays a decimal and is compared with the original
				// decimal row value, before any float conversion.
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				long longValue = this._resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Worked example: 7.9m becomes roughly 7.9f, and subtracting 2.5f gives
						// about 5.4, which truncates toward zero to 5; a difference of -5.4 gives
						// -5.
						res[i] = (long)((float)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (long)((float)col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				int intValue = this._resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// Same float subtraction as the long overload, truncated to int;
						// differences outside int range have no defined result in an unchecked
						// context under the C# rules.
						res[i] = (int)((float)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (int)((float)col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				short shortValue = this._resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// The float difference is truncated toward zero to short, so 300.75 minus
						// 0.5 stores 300.
						res[i] = (short)((float)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)((float)col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// sbyte keeps only -128 to 127; the C# rules leave a float outside that
						// range unspecified when narrowed in an unchecked context.
						res[i] = (sbyte)((float)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)((float)col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// Only differences from 0 to 255 map to a defined byte; a negative float
						// difference such as -3.2 falls outside that range.
						res[i] = (byte)((float)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)((float)col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				char charValue = this._resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// The float difference is truncated to ushort first and then stored as a
						// char code, as in the double-operand char overload.
						res[i] = (char)(ushort)((float)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)(ushort)((float)col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// The subtraction yields a float, which is then widened to double, so the
						// stored value carries only float precision.
						res[i] = (float)col1[i] - col2[i];
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (float)col1[i] - col2[i];
			}
		}

		internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				float floatValue = this._resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// Here the result and the arithmetic are both float, so the outer cast
						// changes nothing.
						res[i] = (float)((float)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (float)((float)col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The float difference is converted to decimal, which throws
						// OverflowException for NaN, infinity or a magnitude beyond decimal range.
						res[i] = (decimal)((float)col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (decimal)((float)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// With a decimal second operand, the subtraction is exact decimal arithmetic and both
		/// sentinels are compared as decimals.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				long longValue = this._resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// A decimal-to-integer cast truncates toward zero and throws
						// OverflowException when the result does not fit, whether or not the code
						// is in a checked context; 7.9m minus 2.5m gives 5.4m, stored as 5.
						res[i] = (long)(col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (long)(col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				int intValue = this._resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// A difference of 3000000000m does not fit in int, so the cast throws and
						// the loop ends at that row.
						res[i] = (int)(col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (int)(col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				short shortValue = this._resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// Truncation applies here as well: -12.9m minus 0.05m gives -12.95m,
						// stored as -12.
						res[i] = (short)(col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)(col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// Differences outside -128 to 127, such as -200m, throw OverflowException
						// rather than wrapping around.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// Any difference below 0 or at 256 and above throws; -1m throws, while
						// -0.5m truncates to 0 and is stored.
						res[i] = (byte)(col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				char charValue = this._resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// The decimal difference is cast directly to char, so it must truncate
						// into 0 to 65535 or an OverflowException is thrown.
						res[i] = (char)(col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)(col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// Converting the exact decimal difference to double can round it to the
						// nearest representable double.
						res[i] = (double)(col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (double)(col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				float floatValue = this._resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// The float result keeps about seven significant digits of the decimal
						// difference.
						res[i] = (float)(col1[i] - col2[i]);
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (float)(col1[i] - col2[i]);
			}
		}

		internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int i = 0;
				while (i < count)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// No conversion takes place, but the decimal subtraction itself throws
						// OverflowException if the difference exceeds decimal's range.
						res[i] = col1[i] - col2[i];
					}
					i++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				// The plain loop has the same exact subtraction and the same overflow behavior as
				// the null-aware loop, without the sentinel checks.
				res[i] = col1[i] - col2[i];
			}
		}
	}
}
