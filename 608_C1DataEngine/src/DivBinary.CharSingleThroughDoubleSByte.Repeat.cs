/*
 * Divides a left column by a right column row by row and writes each quotient, cast to the result
 * element type, into res. The overloads here take a char left column with a float or decimal right
 * column, or a double left column with a long, int, short or sbyte right column. Every overload
 * works the same way: when _allowNull is set, it reads each input column's AllowNull flag and
 * NullValue sentinel once, then writes the result column's NullValue to any row where an enabled
 * input holds its sentinel, and the quotient elsewhere; otherwise it divides every row. The loops
 * cover at most count rows and stop early once _cancelled is true, leaving the rest of res as it
 * was. The arithmetic type follows C# promotion: char with float divides in float, char with
 * decimal in decimal, and double with any integer in double, before the cast to the result type.
 */
using System.Reflection;
using SmartAssembly.Attributes;
namespace C1.DataEngine
{
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	[DoNotObfuscateType]
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// The char converts implicitly to float, so the division runs in float: 'A' (65) / 2f
		/// gives 32.5f. A zero divisor gives infinity or NaN rather than an exception, so no row in
		/// this overload throws.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				// Both column flags and sentinels are read once before the loop, not per row.
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				// When a column does not allow nulls, its value here is never compared, because
				// the row test checks the flag first; default(char) and 0 only fill the variable.
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				var res2 = inpAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				// The value written to every null row, taken from the result column rather than
				// from either input.
				var nullResult = _resultColumn.NullValue.floatValue;
				// _cancelled is checked before each row; once it is true the loop ends, and rows
				// from i up to count keep whatever res already held.
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					// A row is null when either enabled input equals its column's sentinel by
					// exact equality; such rows skip the division entirely.
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (col1[i] / col2[i]);
				}
			}
			else
			{
				// With null handling off, every row is divided, including rows whose values match
				// a column's NullValue.
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides in float, then converts the float quotient to decimal, which keeps at most seven
		/// significant digits. That conversion throws OverflowException for infinity, NaN or a
		/// magnitude beyond decimal's range, so a 0f divisor on a non-null row throws here even
		/// though the float division does not.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				// res2 is a float, so the right sentinel is compared with float values by exact
				// equality.
				var res2 = inpAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				var nullResult = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					// If the right column allows nulls and its sentinel is 0f, a zero divisor is
					// caught here and yields the null result before reaching the decimal cast.
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				// With no null test, a 0f divisor in any row reaches the cast and throws, and the
				// rows after it are not written.
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The char is widened to decimal before dividing, so the divisor keeps its fraction and
		/// may be negative. The cast truncates the quotient toward zero, so 'A' (65) / 2.9m, about
		/// 22.4, becomes 22. Only a divisor of 0m throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				// res2 is a decimal, and decimal equality compares by value, so a sentinel of 0m
				// also matches 0.00m.
				var res2 = inpAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				var nullResult = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					// A decimal divisor of zero avoids DivideByZeroException only when the right
					// column allows nulls and its sentinel equals zero, since that row then skips
					// the division.
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				// An exception in one row ends the loop, leaving earlier rows written and later
				// ones unchanged.
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides in decimal and truncates toward zero into int. The char dividend is at most
		/// 65535, so only a divisor below one in magnitude can leave int's range: 65535 / 0.00001m
		/// is 6,553,500,000, above int.MaxValue, and throws OverflowException.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				var res2 = inpAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				var nullResult = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The decimal quotient is truncated toward zero into short. A quotient outside short's
		/// range, such as 65535 / 1m, throws OverflowException.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				var res2 = inpAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				var nullResult = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					// A negative divisor is fine while the quotient stays in short's range: 'A'
					// (65) / -2m is -32.5, which truncates to -32.
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The decimal quotient is truncated toward zero into sbyte. A quotient outside sbyte's
		/// range, such as 200 / 1m, throws OverflowException.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				var res2 = inpAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				var nullResult = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					// 'A' (65) / 0.5m is 130, above 127, and throws, while 65 / 0.6m, about 108.3,
					// truncates to 108.
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The decimal quotient is truncated toward zero into byte. A quotient outside byte's
		/// range, such as 300 / 1m, throws OverflowException.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				var res2 = inpAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				var nullResult = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					// byte has no negative values, so a quotient of -1 or less throws: 'A' (65) /
					// -1m gives -65.
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// A negative divisor, or one below one, can give a quotient outside 0 to 65535, which
		/// does not fit a char.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				var res2 = inpAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				var nullResult = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					// 'A' (65) / 0.5m gives 130 and becomes char 130, while 'A' / -1m gives -65
					// and throws OverflowException.
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides in decimal, which carries 28 to 29 significant digits, then converts to double:
		/// 'A' (65) / 3m is 21.666666666666666666666666667 and becomes about 21.666666666666668. A
		/// 0m divisor throws DivideByZeroException before the conversion.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				var res2 = inpAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				var nullResult = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (double)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Same decimal division, then the quotient is converted to float, which keeps about seven
		/// significant digits, so 65 / 3m becomes about 21.666666f.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				var res2 = inpAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				var nullResult = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient is already decimal, so the cast changes nothing; decimal division rounds to
		/// the nearest representable value, so 1 / 3m is 0.3333333333333333333333333333.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.charValue : default(char);
				var res2 = inpAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				var nullResult = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The long divisor converts to double, so the division runs in double and the cast
		/// truncates toward zero: 7.9 / 2 is 3.95 and becomes 3, and -7.9 / 2 becomes -3. A long
		/// beyond 2^53 in magnitude is rounded to the nearest double before dividing.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				// res2 is a long, so the right sentinel is matched exactly against the original
				// long values, before any conversion to double.
				var res2 = inpAllowNull2 ? _columns[1].NullValue.longValue : 0;
				var nullResult = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					// Both tests are exact, so a left value that differs from the sentinel only by
					// rounding, such as 0.1 + 0.2 against 0.3, is divided rather than treated as
					// null.
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Same double division with truncation toward zero into int: 10.0 / 4 is 2.5 and becomes
		/// 2. A zero divisor yields infinity or NaN in double rather than DivideByZeroException.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.longValue : 0;
				var nullResult = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Truncation goes toward zero, not downward: -9.0 / 2 is -4.5 and becomes -4, not -5.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.longValue : 0;
				var nullResult = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient is truncated as it is narrowed: 255.0 / 2 is 127.5 and becomes 127, the
		/// largest sbyte.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.longValue : 0;
				var nullResult = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Division happens in double, so 0.0 / 0 gives NaN rather than an exception; 511.0 / 2 is
		/// 255.5 and truncates to 255, the largest byte.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.longValue : 0;
				var nullResult = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The truncated quotient becomes a UTF-16 code unit: 131.0 / 2 is 65.5 and becomes 65,
		/// 'A'.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.longValue : 0;
				var nullResult = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Both operands end up double, so the cast is an identity; 1.0 / 0 gives positive infinity
		/// and -1.0 / 0 negative infinity, and these are stored as they are.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.longValue : 0;
				var nullResult = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (double)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The double quotient is rounded to float: 1.0 / 3 becomes about 0.33333334f, and a
		/// quotient beyond float's range becomes infinity.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.longValue : 0;
				var nullResult = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The double quotient converts to decimal with at most 15 significant digits. Infinity or
		/// NaN from a zero divisor, or a magnitude above decimal's range, throws OverflowException
		/// at the cast.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.longValue : 0;
				var nullResult = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Each int converts to double exactly, so the only rounding is in the division: 9.0 / 2 is
		/// 4.5 and becomes 4.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				// res2 is an int, and the right sentinel is compared with the int values before
				// they are widened.
				var res2 = inpAllowNull2 ? _columns[1].NullValue.intValue : 0;
				var nullResult = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// -7.5 / 2 is -3.75 and truncates toward zero to -3.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.intValue : 0;
				var nullResult = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// short holds -32768 to 32767; 65534.0 / 2 is 32767, the top of that range.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.intValue : 0;
				var nullResult = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// -257.0 / 2 is -128.5 and truncates to -128, the smallest sbyte.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.intValue : 0;
				var nullResult = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// byte holds 0 to 255, so only quotients from 0 up to just under 256 truncate into range;
		/// 7.0 / -2 is -3.5, which is negative.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.intValue : 0;
				var nullResult = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The truncated quotient becomes a char code: 194.0 / 2 is 97, 'a'.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.intValue : 0;
				var nullResult = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// A negative int divisor flips the sign as usual: 5.0 / -2 is -2.5, stored unchanged.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.intValue : 0;
				var nullResult = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (double)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Rounding to float can drop digits the double held: 1.0 / 3 is about 0.3333333333333333
		/// in double and 0.33333334f in float.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.intValue : 0;
				var nullResult = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// A zero divisor gives infinity or NaN in double, and the decimal cast then throws
		/// OverflowException, unless the right column allows nulls with a sentinel of 0 and that
		/// row takes the null result first.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.intValue : 0;
				var nullResult = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Each short converts exactly to double; 1e10 / 3 is about 3333333333.33 and becomes
		/// 3333333333, which fits in long.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.shortValue : 0;
				var nullResult = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 200.0 / -3 is about -66.67 and truncates toward zero to -66.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.shortValue : 0;
				var nullResult = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 500.5 / 7 is 71.5 and truncates to 71.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.shortValue : 0;
				var nullResult = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// -100.0 / 3 is about -33.33 and truncates to -33.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.shortValue : 0;
				var nullResult = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 256.0 / 2 is 128 and fits a byte, while 0.9 / 1 is 0.9 and truncates to 0.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.shortValue : 0;
				var nullResult = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// With a short divisor of -1, any positive dividend gives a negative quotient, which lies
		/// below char's 0 to 65535 range.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.shortValue : 0;
				var nullResult = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// When the right column allows nulls with a sentinel of 0, zero-divisor rows take the null
		/// result instead of producing infinity or NaN.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.shortValue : 0;
				var nullResult = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (double)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 3.0 / 7 is about 0.42857142857142855 in double and rounds to about 0.42857143f.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.shortValue : 0;
				var nullResult = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 2.5 / 4 is 0.625 and converts exactly to 0.625m; a zero short divisor on a non-null row
		/// reaches the cast as infinity or NaN and throws OverflowException.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.shortValue : 0;
				var nullResult = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// sbyte divisors range over -128 to 127, each exact in double; 1000.0 / -128 is -7.8125
		/// and truncates to -7.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				// The right sentinel is an sbyte, compared exactly with each sbyte value in col2.
				var res2 = inpAllowNull2 ? _columns[1].NullValue.sbyteValue : 0;
				var nullResult = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 50.0 / 7 is about 7.14 and becomes 7.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.sbyteValue : 0;
				var nullResult = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 3000.0 / 127 is about 23.62 and becomes 23.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.sbyteValue : 0;
				var nullResult = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// -12.6 / 3 is about -4.2 and truncates toward zero to -4.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.sbyteValue : 0;
				var nullResult = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 254.0 / 2 is 127 and fits a byte, while 255.0 / -1 is -255, which is negative and
		/// outside byte's range.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var inpAllowNull1 = _columns[0].AllowNull;
				var inpAllowNull2 = _columns[1].AllowNull;
				var res1 = inpAllowNull1 ? _columns[0].NullValue.doubleValue : 0;
				var res2 = inpAllowNull2 ? _columns[1].NullValue.sbyteValue : 0;
				// The byte the result column holds for null rows, written in place of any
				// quotient.
				var nullResult = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; ++i)
				{
					if ((inpAllowNull1 && res1 == col1[i]) || (inpAllowNull2 && res2 == col2[i])) res[i] = nullResult;
					else res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; ++i) res[i] = (byte)(col1[i] / col2[i]);
			}
		}
	}
}
