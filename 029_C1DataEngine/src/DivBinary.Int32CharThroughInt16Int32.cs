/*
 * Divides a column of ints or shorts, element by element, by a second column of chars, doubles,
 * floats, decimals, longs or ints, and writes each quotient into a result array of the requested
 * type. Each Op overload handles one pairing of operand and result types. When _allowNull is set,
 * an overload first checks whether either operand equals its column's null marker, taken from
 * _columns[0] or _columns[1]. In that case it writes _resultColumn's marker instead of dividing.
 * The arithmetic type comes from C# promotion of the two operands, and the quotient is then cast
 * to the result type, so rounding, wrapping and exceptions depend on the pairing.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Every overload reads col1 as the left operand and col2 as the right, and writes res at the
	/// same index. Only the first count elements are touched. Arrays shorter than count make
	/// indexing throw IndexOutOfRangeException, and a count of zero or less leaves res unchanged.
	/// </summary>
	[DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// The char divisor widens to int, so this is integer division that truncates toward zero,
		/// and a zero char throws DivideByZeroException. In the default unchecked context the cast
		/// keeps the low 8 bits: 1000 / (char)3 = 333, and (sbyte)333 = 77.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
		{
			// With _allowNull false, no marker checks run, so values equal to a marker are divided
			// like any other value.
			if (_allowNull)
			{
				// Flags and markers are read once, before the loop, rather than on every element.
				// A column without nulls gets a null marker, and its flag short-circuits the
				// comparison for it.
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				// The marker is compared with the lifted nullable equality, so a null marker never
				// matches any element.
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				char? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.charValue : (char?) null;
				// This is the value written for every row that either operand marks as null.
				var nullValRes = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					// A row counts as null when either operand equals its column's marker, so a
					// null on either side yields a null result. Such a row is never divided, which
					// also keeps a zero marker in col2 from reaching the division.
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Same integer division as the sbyte overload. The unchecked byte cast keeps the low 8
		/// bits, so a negative quotient wraps: -7 / (char)2 = -3, and (byte)-3 = 253.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				char? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.charValue : (char?) null;
				var nullValRes = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The int quotient is cast to char by keeping its low 16 bits, so negative quotients wrap
		/// to large code units: -7 / (char)1 = -7, which becomes (char)65529.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				char? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.charValue : (char?) null;
				var nullValRes = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Integer division finishes before the quotient widens to double. So 7 / (char)2 gives 3,
		/// which is stored as 3.0, not 3.5.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				char? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.charValue : (char?) null;
				var nullValRes = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The integer quotient is converted to float after the division. Quotients above 2^24 may
		/// round: 16777217 / (char)1 = 16777217, which is stored as 16777216f.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				char? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.charValue : (char?) null;
				var nullValRes = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The integer quotient converts to decimal exactly. As in the other char overloads, a zero
		/// divisor throws before the conversion.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				char? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.charValue : (char?) null;
				var nullValRes = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The int widens to double, so the division is floating-point: a 0.0 divisor gives
		/// infinity or NaN instead of throwing. The cast to long truncates toward zero: 7 / 2.0 =
		/// 3.5 becomes 3, and -7 / 2.0 becomes -3. C# leaves the result of converting infinity, NaN
		/// or an out-of-range double to an integer type unspecified in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				// The double marker is matched by exact equality, so a NaN marker never matches,
				// because NaN is not equal to itself.
				double? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.doubleValue : (double?) null;
				var nullValRes = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Floating-point division, then truncation toward zero into int: 10 / 4.0 = 2.5 is stored
		/// as 2.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				double? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.doubleValue : (double?) null;
				var nullValRes = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Truncates the double quotient toward zero into short: 9 / 2.0 = 4.5 is stored as 4.
		/// Quotients outside the short range give an unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				double? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.doubleValue : (double?) null;
				var nullValRes = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Truncation toward zero into sbyte: 255 / 2.0 = 127.5 is stored as 127, the largest
		/// sbyte.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				double? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.doubleValue : (double?) null;
				var nullValRes = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Truncation toward zero means small negative quotients land on zero: -1 / 2.0 = -0.5 is
		/// stored as (byte)0.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				double? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.doubleValue : (double?) null;
				var nullValRes = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The truncated double quotient becomes a char code unit: 130 / 2.0 = 65.0 is stored as
		/// (char)65.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				double? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.doubleValue : (double?) null;
				var nullValRes = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient is already double, so the cast leaves it unchanged. A 0.0 divisor stores
		/// positive or negative infinity, or NaN when the dividend is also zero.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				double? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.doubleValue : (double?) null;
				var nullValRes = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The double quotient is rounded to the nearest float, so results can lose precision that
		/// the double division kept.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				double? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.doubleValue : (double?) null;
				var nullValRes = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Converting a double to decimal throws OverflowException for NaN, infinity, or magnitudes
		/// beyond the decimal range. So a 0.0 divisor throws here even though the division itself
		/// does not.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				double? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.doubleValue : (double?) null;
				var nullValRes = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (decimal)(double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (decimal)(double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The int is converted to float before dividing, so dividends beyond 2^24 may lose
		/// precision first: 16777217 becomes 16777216f. A 0f divisor gives infinity or NaN, and the
		/// cast to long truncates toward zero.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				// The float marker is compared after the element's value is read as float, by
				// exact equality.
				float? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.floatValue : (float?) null;
				var nullValRes = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Float division, then truncation toward zero: 7 / 2f = 3.5f is stored as 3.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				float? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.floatValue : (float?) null;
				var nullValRes = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Same float division and truncation toward zero, into short: 9 / 2f = 4.5f becomes 4.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				float? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.floatValue : (float?) null;
				var nullValRes = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Float quotient truncated toward zero into sbyte: -9 / 2f = -4.5f becomes -4.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				float? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.floatValue : (float?) null;
				var nullValRes = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Float quotient truncated toward zero into byte: 255 / 1f stays 255, the byte maximum.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				float? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.floatValue : (float?) null;
				var nullValRes = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated toward zero and stored as a char code unit.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				float? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.floatValue : (float?) null;
				var nullValRes = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient is computed in float and only then widened. The stored double therefore
		/// carries float precision: 1 / 3f widened differs from 1 / 3.0.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				float? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.floatValue : (float?) null;
				var nullValRes = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The quotient is already float, so the cast leaves it unchanged. A 0f divisor stores
		/// infinity or NaN.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				float? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.floatValue : (float?) null;
				var nullValRes = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Converting a float to decimal throws OverflowException for NaN, infinity or out-of-range
		/// values. So a 0f divisor throws at this cast.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				float? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.floatValue : (float?) null;
				var nullValRes = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (decimal)(float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (decimal)(float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Each decimal divisor is truncated toward zero to int before an integer division: 7 /
		/// 2.9m becomes 7 / 2 = 3. A divisor strictly between -1 and 1, such as 0.5m, becomes 0 and
		/// throws DivideByZeroException. A divisor outside the int range throws OverflowException
		/// in the conversion. For int.MinValue divided by a divisor that truncates to -1, C# leaves
		/// it implementation-defined whether an unchecked context throws.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				// The decimal marker is matched against the full decimal before any truncation. A
				// marker of 2.5m therefore does not match 2.4m, even though both truncate to 2.
				decimal? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.decimalValue : (decimal?) null;
				var nullValRes = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (long)(col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] / (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// The integer quotient of two ints already fits an int, so the cast leaves it unchanged.
		/// The decimal divisor is truncated toward zero first, as in the long overload.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				decimal? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.decimalValue : (decimal?) null;
				var nullValRes = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (int)(col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] / (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// The divisor is truncated to int, and the quotient wraps to its low 16 bits: 70000 / 1.5m
		/// becomes 70000 / 1 = 70000, stored as (short)4464.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				decimal? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.decimalValue : (decimal?) null;
				var nullValRes = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (short)(col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] / (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient wraps to its low 8 bits: 200 / 1m = 200 is stored as (sbyte)-56.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				decimal? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.decimalValue : (decimal?) null;
				var nullValRes = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] / (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient wraps to its low 8 bits: -1 / 1m = -1 is stored as (byte)255.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				decimal? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.decimalValue : (decimal?) null;
				var nullValRes = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (byte)(col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] / (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// The divisor is truncated before dividing: 65 / 1.9m becomes 65 / 1 = 65, stored as
		/// (char)65.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				decimal? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.decimalValue : (decimal?) null;
				var nullValRes = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (char)(col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] / (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// The division is integer after truncating the divisor, and only then widened to double: 7
		/// / 2.5m becomes 7 / 2 = 3, stored as 3.0.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				decimal? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.decimalValue : (decimal?) null;
				var nullValRes = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = col1[i] / (int)col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] / (int)col2[i];
				}
			}
		}

		/// <summary>
		/// The integer quotient, computed with the truncated divisor, is converted to float.
		/// Quotients above 2^24 may round.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				decimal? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.decimalValue : (decimal?) null;
				var nullValRes = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = col1[i] / (int)col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] / (int)col2[i];
				}
			}
		}

		/// <summary>
		/// The integer quotient converts to decimal exactly. Any fractional part of the divisor has
		/// already been dropped by the int cast.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				int? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.intValue : (int?) null;
				decimal? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.decimalValue : (decimal?) null;
				var nullValRes = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (decimal)(col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] / (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// The short widens to long, and the long division truncates toward zero. A zero divisor
		/// throws DivideByZeroException. The quotient's magnitude is at most 32768, which -32768 /
		/// -1 gives.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				// The short marker is compared with col1 as short, and the long marker with col2
				// as long.
				long? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.longValue : (long?) null;
				var nullValRes = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Because the long quotient's magnitude never exceeds 32768, the cast to int is always
		/// exact.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				long? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.longValue : (long?) null;
				var nullValRes = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The only quotient that exceeds the short range is -32768 / -1 = 32768. The unchecked
		/// cast wraps it to -32768.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				long? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.longValue : (long?) null;
				var nullValRes = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The long quotient keeps its low 8 bits: 300 / 2 = 150 is stored as (sbyte)-106.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				long? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.longValue : (long?) null;
				var nullValRes = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Negative quotients wrap: -300 / 3 = -100 is stored as (byte)156.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				long? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.longValue : (long?) null;
				var nullValRes = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Negative quotients wrap to high code units: -1 / 1 = -1 is stored as (char)65535.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				long? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.longValue : (long?) null;
				var nullValRes = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Integer division happens first, so 7 / 2 gives 3 and is stored as 3.0. Every possible
		/// quotient here fits a double exactly.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				long? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.longValue : (long?) null;
				var nullValRes = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The long quotient converts to float after integer division. With a magnitude of at most
		/// 32768, the conversion is exact.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				long? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.longValue : (long?) null;
				var nullValRes = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The integer quotient converts to decimal exactly. A zero divisor throws before the
		/// conversion.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				long? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.longValue : (long?) null;
				var nullValRes = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The short promotes to int, and the int division truncates toward zero. The int quotient
		/// widens implicitly to long. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNullCol1 = _columns[0].AllowNull;
				var allowNullCol2 = _columns[1].AllowNull;
				short? nullColVal1 = allowNullCol1 ? _columns[0].NullValue.shortValue : (short?) null;
				// The int marker is matched against col2 with lifted int equality, while col1 is
				// matched against its short marker.
				int? nullColVal2 = (allowNullCol2) ? _columns[1].NullValue.intValue : (int?) null;
				var nullValRes = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNullCol1 && nullColVal1 == col1[i]) ||
					    (allowNullCol2 && nullColVal2 == col2[i]))
					{
						res[i] = nullValRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}
	}
}
