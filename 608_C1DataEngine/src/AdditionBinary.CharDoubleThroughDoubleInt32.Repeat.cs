/*
 * Adds two operand columns row by row and stores each sum in a result array, with one overload for
 * each pairing of operand element types with result element types. Every overload handles the
 * first count rows and converts each sum to the result type with an explicit cast, so the cast
 * decides truncation, wrapping, rounding or exceptions. When _allowNull is set, a row where either
 * operand equals its column's NullValue sentinel gets the result column's NullValue instead of a
 * sum. Every loop tests _cancelled before each row, so cancelling stops the work and leaves the
 * rest of res as it was.
 */
using C1.DataEngine;

namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Adds a char column to a double column into int results. The char is promoted to double,
		/// so the sum is a double and the cast truncates toward zero: 'A' (65) plus 2.7 is 67.7 and
		/// stores 67. A NaN sum or one outside the int range gives an unspecified value in an
		/// unchecked context.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			// When _allowNull is false, no row is compared with a sentinel and every row gets a
			// sum.
			if (_allowNull)
			{
				// Each operand's AllowNull flag is read once. A column that does not allow nulls
				// keeps a default sentinel, but its false flag short-circuits the test, so a real
				// zero in that column is never taken for null.
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.doubleValue : default;
				// The result sentinel comes from the NullValue field that matches res's element
				// type.
				var nr = _resultColumn.NullValue.intValue;
				// The loop exits as soon as _cancelled is set, and entries from that index on keep
				// their old contents. count must not exceed any array's length, or indexing throws
				// IndexOutOfRangeException. A count of zero or less writes nothing.
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// One null operand is enough to make the row null. The comparison uses exact
					// ==, so a NaN sentinel in the double column never matches any row.
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				// Computes the same sum and cast as the null path, without the sentinel test.
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Casts the double sum straight to short, truncating toward zero: 'A' plus 100.9 is 165.9
		/// and stores 165. Sums outside -32768..32767 give unspecified values in an unchecked
		/// context.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.doubleValue : default;
				var nr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// 'A' plus 2.0 stores 67. A sum such as 'A' plus 100.0 (165) lies outside -128..127 and
		/// gives an unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.doubleValue : default;
				var nr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// col2 can be negative, so sums below 0 are possible. Those, and sums above 255, give
		/// unspecified values in an unchecked context. Within range the fraction is dropped: 'A'
		/// plus 1.5 stores 66.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.doubleValue : default;
				var nr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The truncated sum is stored as a UTF-16 code unit: 'A' plus 1.0 is 66.0 and stores 'B'.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.doubleValue : default;
				var nr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// A char widens to double exactly, so the cast changes nothing and the sum keeps full
		/// double precision.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.doubleValue : default;
				var nr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The sum is computed as a double and then rounded to the nearest float, so 'A' plus 0.1
		/// stores the float closest to 65.1.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.doubleValue : default;
				var nr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The double-to-decimal conversion throws OverflowException for a NaN, an infinite sum or
		/// one beyond decimal's range, whatever the checked context. The exception leaves that row
		/// and all later rows unwritten.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.doubleValue : default;
				var nr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// With a float operand, the char is promoted to float and the addition has type float, not
		/// double. Every char value up to 65535 is exact in float. The cast truncates toward zero:
		/// 'A' plus 2.75f stores 67.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				// The second sentinel is read as floatValue and compared with the float rows
				// exactly.
				var nv2 = n2 ? _columns[1].NullValue.floatValue : default;
				var nr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Uses the same float sum as the long overload, truncated toward zero into int.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.floatValue : default;
				var nr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// A NaN sum or one outside -32768..32767 gives an unspecified value in an unchecked
		/// context. 'A' plus 0.5f stores 65.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.floatValue : default;
				var nr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}
		internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.floatValue : default;
				var nr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}
		internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.floatValue : default;
				var nr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// 'A' plus 1.5f is 66.5f, which truncates to 66 and stores 'B'.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.floatValue : default;
				var nr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The addition has type float, and the cast only widens its result to double.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.floatValue : default;
				var nr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Both operands are already float after promotion, so the cast changes nothing.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.floatValue : default;
				var nr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The float sum converts to decimal and throws OverflowException for NaN, an infinity or a
		/// value beyond decimal's range.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.floatValue : default;
				var nr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// For a decimal col2 with a non-decimal result, col2 is first cast to char, so the
		/// addition is char plus char and has type int. The decimal-to-char cast drops the
		/// fraction, and it throws OverflowException whatever the checked context if the truncated
		/// value is outside 0..65535. For example, -1.5m throws, while -0.5m becomes 0. 'A' plus
		/// 2.9m becomes 65 + 2 = 67, which then widens to long.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				// Null detection compares the original decimal with decimalValue before any cast.
				// Decimal equality ignores trailing zeros, so a row holding 1.0m matches a 1.00m
				// sentinel.
				var nv2 = n2 ? _columns[1].NullValue.decimalValue : default;
				var nr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (long)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] + (char)col2[i]);
			}
		}
		/// <summary>
		/// A char plus a char is already an int of at most 65535 + 65535 = 131070, so the cast to
		/// int changes nothing.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.decimalValue : default;
				var nr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (int)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] + (char)col2[i]);
			}
		}
		/// <summary>
		/// The int sum is narrowed to short and wraps in an unchecked context: 65535 plus 65535m
		/// gives 131070 and stores -2, while 'A' plus 2m stores 67.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.decimalValue : default;
				var nr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (short)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] + (char)col2[i]);
			}
		}
		/// <summary>
		/// Wraps modulo 256 in an unchecked context: 'A' (65) plus 100m is 165, stored as -91.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.decimalValue : default;
				var nr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (sbyte)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] + (char)col2[i]);
			}
		}
		/// <summary>
		/// Keeps the low eight bits in an unchecked context: 'A' plus 200m is 265, stored as 9.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.decimalValue : default;
				var nr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (byte)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] + (char)col2[i]);
			}
		}
		/// <summary>
		/// The int sum wraps at 65536 when cast back to char in an unchecked context: 'A' plus 1m
		/// stores 'B', while 65535 plus 2m stores 1.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.decimalValue : default;
				var nr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (char)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] + (char)col2[i]);
			}
		}
		/// <summary>
		/// The int sum converts to double exactly, but col2's fraction was already dropped by the
		/// char cast: 'A' plus 2.9m stores 67.0, not 67.9.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.decimalValue : default;
				var nr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (double)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] + (char)col2[i]);
			}
		}
		/// <summary>
		/// Every possible sum here is at most 131070, below 2^24, so float holds it exactly. As in
		/// the double overload, col2's fraction is already gone.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.decimalValue : default;
				var nr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (float)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] + (char)col2[i]);
			}
		}
		/// <summary>
		/// col1 converts to decimal implicitly, so the fraction and sign of col2 are kept: 'A' (65)
		/// plus 2.5m gives 67.5.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.charValue : default;
				var nv2 = n2 ? _columns[1].NullValue.decimalValue : default;
				var nr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// No char cast is applied in this overload, so negative or fractional col2
					// values do not throw. The decimal addition throws OverflowException only if
					// the sum passes decimal's range.
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The long is converted to double before the addition, so magnitudes above 2^53 lose
		/// precision: 9007199254740993 plus 0.0 becomes 9007199254740992.0 and is stored back as
		/// 9007199254740992. The cast truncates toward zero, and a NaN or out-of-range sum gives an
		/// unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				// The long sentinel is compared with the raw long rows before any conversion, so
				// it matches exactly even where the sum would be rounded.
				var nv2 = n2 ? _columns[1].NullValue.longValue : default;
				var nr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Truncates the double sum into int. A long operand far outside int's range makes the
		/// stored value unspecified in an unchecked context.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				var nv2 = n2 ? _columns[1].NullValue.longValue : default;
				var nr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Sums outside -32768..32767 give unspecified values in an unchecked context. 2.9 plus 3
		/// stores 5.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				var nv2 = n2 ? _columns[1].NullValue.longValue : default;
				var nr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Truncation is toward zero, so -1.5 plus 0 stores -1, which sbyte can hold.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				var nv2 = n2 ? _columns[1].NullValue.longValue : default;
				var nr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// A sum below 0 or above 255 gives an unspecified value in an unchecked context. 254.7
		/// plus 1 stores 255.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				var nv2 = n2 ? _columns[1].NullValue.longValue : default;
				var nr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// 64.0 plus 1 stores 'A'. Negative sums or sums above 65535 fall outside char and give
		/// unspecified values in an unchecked context.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				var nv2 = n2 ? _columns[1].NullValue.longValue : default;
				var nr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The sum is already a double, so the cast changes nothing beyond the long-to-double
		/// rounding of col2.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				var nv2 = n2 ? _columns[1].NullValue.longValue : default;
				var nr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Rounds the double sum to the nearest float, so sums above 2^24 may not be stored
		/// exactly: 16777217 becomes 16777216.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				var nv2 = n2 ? _columns[1].NullValue.longValue : default;
				var nr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Throws OverflowException for a NaN, infinite or out-of-range sum whatever the checked
		/// context. Rows before the failing one keep their results.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				var nv2 = n2 ? _columns[1].NullValue.longValue : default;
				var nr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// An int converts to double exactly, so unlike the long overloads, any rounding comes only
		/// from col1 and the addition. The cast truncates toward zero: 2.9 plus 1 stores 3, and
		/// -2.9 plus 1 stores -1.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var n1 = _columns[0].AllowNull;
				var n2 = _columns[1].AllowNull;
				var nv1 = n1 ? _columns[0].NullValue.doubleValue : default;
				var nv2 = n2 ? _columns[1].NullValue.intValue : default;
				var nr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i]))
						res[i] = nr;
					else
						res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}
	}
}
