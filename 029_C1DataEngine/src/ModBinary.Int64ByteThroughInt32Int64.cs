/*
 * Computes the element-wise remainder (col1 % col2) of two column arrays into a result array, with
 * one Op override per combination of dividend, divisor and result element type. The combinations
 * are a long dividend with byte, char, double, float or decimal divisors, and an int dividend with
 * a long divisor. Every override has the same two-loop shape. When the inherited _allowNull flag
 * is set, it reads each input column's AllowNull flag and NullValue sentinel from _columns[0] and
 * _columns[1], and the result sentinel from _resultColumn. It then writes that result sentinel for
 * any row where either operand equals its column's sentinel. Otherwise it runs a plain loop with
 * no sentinel tests. Only the first count elements are touched, so each array must hold at least
 * count elements.
 */
using System.Reflection;
using SmartAssembly.Attributes;
using System.Runtime.CompilerServices;
using C1.Util.Licensing;

namespace C1.DataEngine
{
	/// <summary>
	/// Every member overrides an Op from BinaryOperation. The element types of the three arrays
	/// choose the override, so adding a type combination means adding one more override with the
	/// same two-loop shape. Both loops index col1, col2 and res up to count, and any shorter array
	/// raises IndexOutOfRangeException.
	/// </summary>
	[DoNotObfuscateType, Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// The byte divisor is widened to long, so this is an integer remainder whose sign follows
		/// col1 and whose magnitude is below 256. That keeps the float conversion exact: for
		/// example, -300 % 7 = -6 gives -6f. A zero byte throws DivideByZeroException unless the
		/// row was already routed to the null sentinel.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, float[] res, int count)
		{
			// _allowNull picks the checked loop or the plain loop. When it is false, no row is
			// compared with a sentinel, and every row is divided.
			if (_allowNull)
			{
				// The flags are read once before the loop rather than per row. Each operand is
				// tested only when its own column allows nulls.
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// For a column that disallows nulls, 0 is only a placeholder. The AllowNull flag
				// short-circuits the comparison, so a real 0 in that column is still computed and
				// never mistaken for null.
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				// This result sentinel is the value written for every null row. It must come from
				// the result column, not an input column, because the result has its own type and
				// sentinel.
				float value = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					// The sentinel test runs before the remainder, so a null row never reaches the
					// % operator. Even a divisor sentinel of 0 therefore produces the result
					// sentinel instead of an exception.
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (float)(col1[i] % (long)col2[i]);
				}
				// Returning here keeps the plain loop below from overwriting the sentinel rows
				// just written.
				return;
			}
			// This is the path with no null handling: every row is divided, including rows whose
			// values happen to equal a sentinel.
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// This is the byte-divisor remainder again, converted to decimal. A long converts to
		/// decimal exactly, so for example 1000 % 7 = 6 gives 6m.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal value = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (decimal)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (decimal)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The char divisor is widened through int to long, so it acts as its UTF-16 code unit. For
		/// example, 200 % 'A' (65) = 5. The character '\0' as a divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				// The sentinel is held as an int. Comparing it with (int)col2[i] gives the same
				// outcome as comparing the two chars directly.
				int nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : 0;
				long value = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == (int)col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = col1[i] % (long)(int)col2[i];
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = col1[i] % (long)(int)col2[i];
			}
		}

		/// <summary>
		/// With a char divisor the remainder's magnitude is below 65536, so the narrowing to int
		/// never loses digits.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : 0;
				int value = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == (int)col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (int)(col1[i] % (long)(int)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)(col1[i] % (long)(int)col2[i]);
			}
		}

		/// <summary>
		/// The remainder can reach 65534 in magnitude, which is beyond short's range. In an
		/// unchecked context the cast wraps: 40000 % (char)50000 = 40000 becomes -25536.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
				short value = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (short)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// An unchecked narrowing to sbyte wraps values beyond -128..127. For example, 200 %
		/// (char)300 = 200 becomes -56, while 200 % 'A' = 5 stays 5.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
				sbyte value = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (sbyte)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				// Here col2[i] is promoted to long implicitly. This computes the same value as the
				// explicit (long) cast used in the checked loop.
				res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// An unchecked narrowing to byte keeps the low 8 bits. For example, 300 % (char)1000 = 300
		/// becomes 44.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
				byte value = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (byte)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)(col1[i] % (long)col2[i]);
			}
		}

		internal override void Op(long[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
				char value = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (char)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The long remainder converts implicitly to double. Its magnitude is below 65536 here, so
		/// the value is exact.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : 0;
				double value = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == (int)col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = col1[i] % (long)(int)col2[i];
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = col1[i] % (long)(int)col2[i];
			}
		}

		/// <summary>
		/// The long remainder converts implicitly to float. Values below 65536 are exactly
		/// representable in float, so nothing is rounded.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : 0;
				float value = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == (int)col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = col1[i] % (long)(int)col2[i];
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = col1[i] % (long)(int)col2[i];
			}
		}

		/// <summary>
		/// The long remainder converts to decimal without any rounding.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : 0;
				decimal value = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == (int)col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (decimal)(col1[i] % (long)(int)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (decimal)(col1[i] % (long)(int)col2[i]);
			}
		}

		/// <summary>
		/// col1 is converted to double before the %, and the floating remainder keeps col1's sign.
		/// The cast to long then truncates toward zero: 7 % 2.5 = 2.0 gives 2, and 7 % 2.25 = 0.25
		/// gives 0. A zero divisor produces NaN rather than an exception. Converting NaN to long
		/// gives an unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				// The double sentinel is matched with exact == equality. Only a bit-for-bit equal
				// value counts as null.
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				long value = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (long)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (long)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder is truncated toward zero into an int, for example 10 % 3.5 = 3.0 gives 3.
		/// A remainder outside int range, possible when both operands are large, gives an
		/// unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				int value = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (int)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The fractional part is dropped before narrowing: 100000 % 70000.5 = 29999.5 gives 29999.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				short value = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder is truncated toward zero and then narrowed to sbyte, for example 10 % 3.5
		/// = 3.0 gives 3.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				sbyte value = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder is truncated into a byte, for example 255 % 256.0 = 255.0 gives 255.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				byte value = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The double is truncated into a 16-bit unsigned value and then used as a char code. For
		/// example, 70 % 100.0 = 70.0 gives 70, which is 'F'.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				char value = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)(ushort)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// No narrowing happens, so the result is the IEEE remainder computed in double. A zero
		/// divisor gives NaN, and an infinite divisor returns col1 unchanged as a double, so 7 % ∞
		/// = 7.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				double value = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The remainder is computed in double and only then rounded to float.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				float value = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (float)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Converting double to decimal throws OverflowException when the remainder is NaN, as with
		/// a zero divisor, or when it lies outside decimal's range.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				decimal value = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (decimal)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Because the divisor is float, col1 is converted to float rather than double. Dividends
		/// above 2^24 can therefore round first: 16777217 becomes 16777216f. After that the
		/// remainder is taken and truncated toward zero, for example 7 % 2.5f = 2f gives 2.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				// The float sentinel is matched with exact == equality against each col2 element.
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				long value = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (long)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (long)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The float remainder is truncated toward zero into an int, for example 9 % 4f = 1f gives
		/// 1.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				int value = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (int)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The float remainder is truncated and narrowed to short, for example 100 % 30.5f = 8.5f
		/// gives 8.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				short value = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The float remainder is truncated and narrowed to sbyte. Values outside -128..127 do not
		/// fit.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				sbyte value = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The float remainder is truncated and narrowed to byte, for example 300 % 256f = 44f
		/// gives 44.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				byte value = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The float remainder is truncated into a 16-bit unsigned value that becomes the char
		/// code, for example 65 % 100f gives 'A'.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				char value = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)(ushort)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder is computed in float and only then widened, so it carries float precision.
		/// For example, 16777217 % 10f is taken as 16777216 % 10, which gives 6.0 rather than 7.0.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				double value = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Both the arithmetic and the result are float, so a zero divisor stores NaN without
		/// throwing.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				float value = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (float)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Converting float to decimal throws OverflowException when the remainder is NaN or
		/// infinite.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				decimal value = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (decimal)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The decimal divisor is truncated toward zero into a long before the integer remainder: 7
		/// % 2.7m becomes 7 % 2 = 1. Any divisor strictly between -1 and 1 truncates to 0 and
		/// throws DivideByZeroException. A divisor beyond long's range throws OverflowException
		/// during the cast.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				// default(decimal) is 0m. It serves only as a placeholder when the column
				// disallows nulls, because allowNull2 short-circuits the comparison.
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
				long value = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// The long col1 sentinel is compared with ==, and the decimal sentinel is
					// compared as a decimal value. The comparison is by value, so 2.0m equals 2m.
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = col1[i] % (long)col2[i];
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = col1[i] % (long)col2[i];
			}
		}

		/// <summary>
		/// The long remainder can exceed int range when col1 is large. An unchecked narrowing
		/// wraps: 5000000000 % 6000000000m = 5000000000 becomes 705032704.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
				int value = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (int)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The divisor is truncated to a long, and the long remainder is then narrowed to short,
		/// for example 10 % 4.9m becomes 10 % 4 = 2.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
				short value = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (short)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// This follows the truncate-then-remainder path above, with the long result narrowed to
		/// sbyte.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
				sbyte value = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (sbyte)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (sbyte)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// This follows the truncate-then-remainder path, with the long result narrowed to byte,
		/// for example 300 % 1000m = 300 gives 44.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
				byte value = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (byte)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The long remainder becomes a char code, for example 65 % 100m = 65 gives 'A'.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
				char value = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (char)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The integer remainder converts implicitly to double, so the fractional part of the
		/// divisor has already been dropped: 7 % 2.7m gives 1.0, not 1.6.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
				double value = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = col1[i] % (long)col2[i];
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = col1[i] % (long)col2[i];
			}
		}

		/// <summary>
		/// This is the same integer remainder converted implicitly to float. Remainders above 2^24
		/// in magnitude may round.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
				float value = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = col1[i] % (long)col2[i];
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = col1[i] % (long)col2[i];
			}
		}

		/// <summary>
		/// The integer remainder converts back to decimal exactly. The divisor's fraction is still
		/// discarded first, so 7 % 2.7m gives 1m.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0L;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
				decimal value = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (decimal)(col1[i] % (long)col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (decimal)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The int dividend is promoted to long, so the arithmetic never overflows: for example, 7
		/// % 10000000000 = 7. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// The sentinel for the int column is read as an int, matching col1's element type.
				int nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				long value = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The remainder's magnitude never exceeds |col1|, which fits in an int, so this narrowing
		/// is always exact. For example, -7 % 3 = -1 gives -1.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				int value = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (int)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// A remainder up to int range can exceed short range. In an unchecked context, 40000 %
		/// 50000 = 40000 wraps to -25536.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				short value = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// In an unchecked context the narrowing to sbyte wraps: 200 % 1000 = 200 becomes -56,
		/// while 10 % 3 = 1 stays 1.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				sbyte value = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = value;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}
	}
}
