/*
 * Divides an int left column by a right column of long, int, short, sbyte, byte or char, row by
 * row, and stores each quotient in a result array of another numeric type, as overrides of Op from
 * BinaryOperation. Every overload reads the inherited _allowNull flag, the two source descriptors
 * in _columns and the target descriptor _resultColumn. When _allowNull is set, it loads both
 * columns' null sentinels and the result sentinel once before looping. A row whose left or right
 * value equals its column's sentinel gets the result sentinel instead of a quotient. The division
 * is integer division in the wider operand type and happens before the cast, so fractions are lost
 * even for double, float and decimal results.
 */
using System.Reflection;
using SmartAssembly.Attributes;
namespace C1.DataEngine
{
    /// <summary>
    /// In every overload below, _columns[0] supplies the sentinel compared against col1 and
    /// _columns[1] the one compared against col2, so the descriptor order must match the argument
    /// order. Only the first count elements of each array are read or written.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    class DivBinary : BinaryOperation
    {
		/// <summary>
		/// int / long promotes the int to long, so this is a 64-bit division truncated toward zero,
		/// then narrowed to byte. In an unchecked context only the low 8 bits remain: 600 / 2 = 300
		/// becomes 44, and -10 / 3 = -3 becomes 253.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			// When _allowNull is false the else branch runs, with no sentinel reads and no
			// comparisons. When it is true, each row pays up to two equality tests before it is
			// divided.
			if (_allowNull)
			{
				// Each side is tested only if its own column allows nulls, so one nullable column
				// is enough to take this branch while the other side's test is skipped.
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				// The 0 placeholder for a non-nullable column is never compared, because the && in
				// the loop tests allowNull1 first. It only gives the local a definite value.
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Read once from _resultColumn rather than per row, so every null row in this call
				// receives this same byte.
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					// The null test comes before the division. If the right column's sentinel is 0
					// and col2[i] is 0, the row gets nullResult and no DivideByZeroException is
					// raised.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (byte)nullResult;
					}
					else
					{
						// A 0 in col2 that is not the right column's sentinel throws
						// DivideByZeroException here. Rows before i keep their new values and rows
						// from i on keep their old ones.
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				// Without null handling every row is divided, so any 0 in col2 throws and stops
				// the loop partway through res.
				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					// nullValue1 is compared with the int element and nullValue2 with the long
					// element. Only exact equality marks a row null; a value next to the sentinel
					// is divided normally.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (char)nullResult;
					}
					else
					{
						// Rows where neither sentinel matches are divided even though _allowNull
						// is true, so non-null rows of a nullable right column still need a
						// non-zero divisor.
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				// A count of zero or less runs no iterations and leaves res untouched. Otherwise
				// all three arrays must hold at least count elements, or an
				// IndexOutOfRangeException is thrown at the first index past the end.
				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient is a long before the cast, so 7 / 2 stores 3.0, not 3.5. Its magnitude
		/// never exceeds |col1[i]|, which is at most 2^31, so the conversion to double is exact.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (double)nullResult;
					}
					else
					{
						// -7 / 2 truncates toward zero to -3 before conversion, giving -3.0 rather
						// than -3.5 or the floor -4.0.
						res[i] = (double)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// float has a 24-bit significand, so quotients above 16,777,216 in magnitude may round:
		/// 16777217 / 1L is stored as 16777216f.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (float)nullResult;
					}
					else
					{
						// The division is still integral; 5 / 4L stores 1f.
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The conversion from long to decimal is exact, but the fraction is already gone: 10 / 4L
		/// stores 2m, not 2.5m.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (decimal)nullResult;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Both operands are int, so the division runs in 32-bit arithmetic and only the quotient
		/// is widened. Widening to long keeps every value: -9 / 4 = -2 stores -2L.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				// If _allowNull is set but neither column allows nulls, both tests fail on every
				// row. This loop then yields the same results as the else branch, with extra
				// checks.
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				// Both sentinels are int here, so each is compared with its element directly, with
				// no promotion.
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (long)nullResult;
					}
					else
					{
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Same-type overload: the cast to int changes nothing, so each non-null row gets exactly
		/// col1[i] / col2[i], e.g. 17 / 5 = 3 and -17 / 5 = -3.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (int)nullResult;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrowing to short keeps the low 16 bits in an unchecked context: 70000 / 1 is stored as
		/// 4464, and 40000 / 1 becomes -25536.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (short)nullResult;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrowing to sbyte keeps 8 bits read as signed: 200 / 1 becomes -56, and 1000 / 4 = 250
		/// becomes -6.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (sbyte)nullResult;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Negative quotients wrap when narrowed to the unsigned byte in an unchecked context: -1 /
		/// 1 becomes 255, and 512 / 2 = 256 becomes 0.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (byte)nullResult;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient's low 16 bits become the stored code unit: 195 / 3 = 65 is stored as 'A',
		/// and 65601 / 1 also becomes 'A' because 65601 - 65536 = 65.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (char)nullResult;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Every int quotient converts exactly to double, so the only loss is the truncation of the
		/// division itself: 1 / 3 stores 0.0.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (double)nullResult;
					}
					else
					{
						res[i] = (double)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// An int quotient above 2^24 may not be exact in float: 2147483647 / 1 is stored as
		/// 2147483648f.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (float)nullResult;
					}
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal output receives an exact integer quotient, so 99 / 100 stores 0m.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (decimal)nullResult;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The short divisor is promoted to int, so the division is 32-bit: 100000 / (short)-3 =
		/// -33333, widened to -33333L.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					// nullValue2 and col2[i] are both short and both promote to int for ==, which
					// leaves equality unchanged, so -1 matches only -1.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (long)nullResult;
					}
					else
					{
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// An int divided by a promoted short yields an int, so no narrowing occurs: 32768 /
		/// (short)-1 = -32768.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (int)nullResult;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The int dividend can push the quotient past short's range even though the divisor is a
		/// short: 100000 / (short)2 = 50000 becomes -15536.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (short)nullResult;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 300 / (short)2 = 150 does not fit in sbyte and becomes -106 in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (sbyte)nullResult;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// A negative short divisor gives a negative quotient that wraps in byte: -300 / (short)10
		/// = -30 is stored as 226.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (byte)nullResult;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (char)nullResult;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 1000 / (short)300 = 3 stores 3.0; the remainder of 100 is discarded before conversion.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (double)nullResult;
					}
					else
					{
						res[i] = (double)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The short divisor does not limit the dividend, so 2147483647 / (short)1 still rounds to
		/// 2147483648f.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (float)nullResult;
					}
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// -1000 / (short)3 = -333 stores -333m, truncated toward zero.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (decimal)nullResult;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The sbyte divisor lies in -128..127 and is promoted to int: 1000 / (sbyte)-8 = -125,
		/// widened to -125L.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					// A left sentinel match alone is enough; col2[i] is then not examined, because
					// || stops at the first true test.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (long)nullResult;
					}
					else
					{
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// An int dividend over a promoted sbyte gives an int quotient that is stored as is, e.g.
		/// -50 / (sbyte)7 = -7.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (int)nullResult;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 100000 / (sbyte)1 = 100000 becomes -31072 as short in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (short)nullResult;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Both the sentinel type and the result type are sbyte, but the dividend is an int, so
		/// 1280 / (sbyte)5 = 256 still wraps to 0.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (sbyte)nullResult;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 10 / (sbyte)-1 = -10 is stored as 246 in byte.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (byte)nullResult;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 97 / (sbyte)1 stores 'a'; a negative divisor with a positive dividend wraps to a code
		/// unit near 65535.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (char)nullResult;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// A quotient is at most |col1[i]| in magnitude whenever the sbyte divisor is non-zero, and
		/// any int converts exactly to double: 9 / (sbyte)-2 stores -4.0.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (double)nullResult;
					}
					else
					{
						res[i] = (double)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 7 / (sbyte)2 stores 3f; large dividends with divisor 1 or -1 may still round in float.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (float)nullResult;
					}
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 127 / (sbyte)127 stores 1m; a divisor of (sbyte)0 that is not the sentinel throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (decimal)nullResult;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The byte divisor is 0..255 and never negative, so the sign of the quotient follows
		/// col1[i]: -1000 / (byte)200 = -5, stored as -5L.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					// nullValue2 is a byte, so the right column can mark a row null only with a
					// value in 0..255.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (long)nullResult;
					}
					else
					{
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// A divisor of (byte)1 returns the dividend unchanged; (byte)0 throws unless it equals the
		/// right column's sentinel.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (int)nullResult;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 65536 / (byte)2 = 32768 becomes -32768 as short.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (short)nullResult;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 255 / (byte)1 = 255 becomes -1 as sbyte in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (sbyte)nullResult;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Byte in and byte out do not guard the range, because the int dividend is unbounded: 1024
		/// / (byte)2 = 512 stores 0.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (byte)nullResult;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 200 / (byte)2 = 100 stores 'd', the code unit 100.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (char)nullResult;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 255 / (byte)256 cannot occur because a byte tops out at 255; 254 / (byte)255 stores 0.0.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (double)nullResult;
					}
					else
					{
						res[i] = (double)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 3 / (byte)4 stores 0f, since the division truncates first.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (float)nullResult;
					}
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 1000000 / (byte)3 = 333333 is stored exactly as 333333m.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (decimal)nullResult;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The char divisor is promoted to its code unit number and is never negative: 130 / 'A'
		/// divides by 65, giving 2L.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				// nullValue2 is compared with col2[i] as char values, so the right column's
				// sentinel is a single code unit; '\0' as a non-sentinel divisor throws
				// DivideByZeroException.
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (long)nullResult;
					}
					else
					{
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// An int over a promoted char yields an int stored unchanged: -200 / 'd' = -200 / 100 =
		/// -2.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (int)nullResult;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Op(int[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = (short)nullResult;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}


    }
}
