/*
 * Computes row-by-row remainders of two column buffers for a modulo expression. There is one Op
 * override for each combination of first-operand, second-operand and result element types. Each
 * override reads the first count entries of col1 and col2 and writes res at the same index. When
 * _allowNull is set, the null sentinels of _columns[0], _columns[1] and _resultColumn are read
 * once before the loop. A row whose operand equals its column's sentinel then gets the result
 * sentinel instead of a remainder. Pairs involving a float take a single-precision remainder,
 * while a decimal first operand paired with an integral column is truncated to that integral type
 * before an integer remainder.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Modulo form of BinaryOperation, where _columns[0] describes col1 and _columns[1] describes
	/// col2, as the sentinel reads below show. Every override repeats the same two-path shape, so
	/// any change to null matching or conversion has to be made in each override to keep all type
	/// combinations alike.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class ModBinary : BinaryOperation
	{
			
		/// <summary>
		/// The remainder is taken in float and carries the sign of col1, e.g. 5.5f % 2f = 1.5f and
		/// -5.5f % 2f = -1.5f, then it is converted to decimal. A zero col2 value gives NaN instead
		/// of throwing, but converting NaN or an infinity to decimal throws OverflowException. That
		/// stops the loop with only the earlier rows of res written.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{
			// The path is chosen once per call, so the else loop below runs with no sentinel
			// comparisons at all.
			if (_allowNull)
			{
				// Each operand's null test is enabled separately. When a column does not allow
				// null its sentinel stays 0, and it is never compared, because the &&
				// short-circuits before the equality.
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.floatValue : 0;
				// The result sentinel is written whenever either operand matches its own sentinel;
				// the remainder is then not computed for that row.
				var nullValueResult = _resultColumn.NullValue.decimalValue;
				// Example: with a first-column sentinel of -1f, the row (-1f, 3f) gets the result
				// sentinel, and -1f % 3f is never evaluated.
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						// Float equality is exact, so an operand that differs from the sentinel in
						// any bit is treated as data and divided.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					// Same arithmetic as the null-aware path. With count 0 or less, neither loop
					// runs and res is left as it was.
					res[i] = (decimal)(col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// col2 is narrowed to float before the remainder, so the division runs in single
		/// precision, and a value such as 0.1m becomes the nearest float. The float remainder is
		/// truncated toward zero to long, e.g. 7.5f % 2m gives 1.5f and then 1.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				// nullValueSecond is decimal, so col2 is matched by decimal equality before any
				// float conversion; 2.0m and 2.00m both match a sentinel of 2m.
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.decimalValue : 0;
				var nullValueResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						// A zero col2 value does not throw here, because the remainder is a float
						// operation and yields NaN.
						res[i] = (long)(col1[i] % (float)col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] % (float)col2[i]);
				}
		}
		/// <summary>
		/// Same as the long-result override, with the float remainder truncated toward zero to int,
		/// e.g. -7.5f % 2m is -1.5f, which becomes -1.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.decimalValue : 0;
				var nullValueResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (int)(col1[i] % (float)col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] % (float)col2[i]);
				}
		}
		/// <summary>
		/// The float remainder is truncated to short. Its magnitude is below that of col2, so a
		/// divisor of magnitude at most 32767 keeps the truncated value inside the short range.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.decimalValue : 0;
				var nullValueResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (short)(col1[i] % (float)col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] % (float)col2[i]);
				}
		}
		/// <summary>
		/// The float remainder is truncated to sbyte, e.g. 300.25f % 200m gives 100.25f and then
		/// 100, within -128..127.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.decimalValue : 0;
				var nullValueResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % (float)col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] % (float)col2[i]);
				}
		}
		/// <summary>
		/// The float remainder is truncated to byte, e.g. 260f % 257m gives 3f and then 3.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.decimalValue : 0;
				var nullValueResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (byte)(col1[i] % (float)col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] % (float)col2[i]);
				}
		}
		/// <summary>
		/// The truncated remainder becomes a UTF-16 code unit, e.g. 65.9f % 100m gives 65.9f and
		/// code unit 65.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.decimalValue : 0;
				var nullValueResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (char)(col1[i] % (float)col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] % (float)col2[i]);
				}
		}
		/// <summary>
		/// The remainder is still computed in float and only widened to double, so the result keeps
		/// float precision, not double.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.decimalValue : 0;
				var nullValueResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (double)(col1[i] % (float)col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)(col1[i] % (float)col2[i]);
				}
		}
		/// <summary>
		/// The (float) on the remainder has no effect, since float % float is already float; only
		/// col2 is actually converted.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.decimalValue : 0;
				var nullValueResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (float)(col1[i] % (float)col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] % (float)col2[i]);
				}
		}
		/// <summary>
		/// The float remainder is converted to decimal. A zero col2 value gives NaN, which throws
		/// OverflowException at that conversion, leaving only the rows before it written.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.floatValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.decimalValue : 0;
				var nullValueResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (decimal)(col1[i] % (float)col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] % (float)col2[i]);
				}
		}
		/// <summary>
		/// The cast binds tighter than %, so col1 is truncated toward zero to long before the
		/// remainder. For example, 7.9m with 3 gives 7 % 3 = 1, and -7.9m with 3 gives -7 % 3 = -1.
		/// A decimal outside the long range throws OverflowException on that cast. A zero col2
		/// value throws DivideByZeroException.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				// The first sentinel is compared as decimal against the untruncated col1 value, so
				// 5.5m does not match a sentinel of 5m even though both truncate to 5.
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.longValue : 0;
				var nullValueResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						// The fractional part of col1 is dropped before dividing, so 7.9m and 7m
						// give the same remainder for any divisor.
						res[i] = (long)col1[i] % col2[i];
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)col1[i] % col2[i];
				}
		}
		/// <summary>
		/// The remainder is computed in long and narrowed to int. Its magnitude is below that of
		/// col2, so for a divisor within the int range the narrowing keeps the value.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.longValue : 0;
				var nullValueResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (int)((long)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)((long)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The long remainder is narrowed to short, e.g. 100000m with 70000 gives 30000, which
		/// fits. A remainder of 40000 does not fit; in an unchecked context it wraps to -25536.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.longValue : 0;
				var nullValueResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (short)((long)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)((long)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The long remainder is narrowed to sbyte, e.g. 1000.9m with 300 gives 1000 % 300 = 100.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.longValue : 0;
				var nullValueResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (sbyte)((long)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)((long)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The long remainder is narrowed to byte. In an unchecked context a negative remainder
		/// wraps, e.g. -1 becomes 255.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.longValue : 0;
				var nullValueResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (byte)((long)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)((long)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The long remainder is narrowed to a UTF-16 code unit; the col1 truncation and the
		/// divisor rules are the same as for the long result.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.longValue : 0;
				var nullValueResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (char)((long)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)((long)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The integer remainder is widened to double, so the fraction of col1 never reaches the
		/// result: 7.9m with 3 gives 1.0, not 1.9.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.longValue : 0;
				var nullValueResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (double)((long)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)((long)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// As with the double result, an integral remainder widened to float; the col1 truncation
		/// happens first.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.longValue : 0;
				var nullValueResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (float)((long)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)((long)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// Even with a decimal result, the remainder is integral because col1 is truncated to long
		/// before the %.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.longValue : 0;
				var nullValueResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (decimal)((long)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)((long)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// col1 is truncated to int, not long, so a col1 value beyond the int range throws
		/// OverflowException even though the result is long. The int remainder is then widened.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.intValue : 0;
				var nullValueResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						// Both operands are int here, so the % is an int operation and a zero col2
						// value throws DivideByZeroException, ending the loop.
						res[i] = (int)col1[i] % col2[i];
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)col1[i] % col2[i];
				}
		}
		/// <summary>
		/// For example, 10.5m with 4 gives 10 % 4 = 2. The result needs no narrowing because the
		/// remainder is already int.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.intValue : 0;
				var nullValueResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (int)col1[i] % col2[i];
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)col1[i] % col2[i];
				}
		}
		/// <summary>
		/// The int remainder is narrowed to short; it fits whenever col2 has magnitude at most
		/// 32767.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.intValue : 0;
				var nullValueResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (short)((int)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)((int)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder is narrowed to sbyte, e.g. 1000m with 300 gives 100.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.intValue : 0;
				var nullValueResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)((int)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder is narrowed to byte; in an unchecked context a negative remainder
		/// wraps, e.g. -2 becomes 254.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.intValue : 0;
				var nullValueResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (byte)((int)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)((int)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder becomes a UTF-16 code unit after the same truncation of col1 to int.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.intValue : 0;
				var nullValueResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (char)((int)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)((int)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder is widened to double, so the result is always a whole number.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.intValue : 0;
				var nullValueResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (double)((int)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)((int)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder is widened to float.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.intValue : 0;
				var nullValueResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (float)((int)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)((int)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder is widened to decimal, so the result is a whole number even though
		/// both col1 and res are decimal.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.intValue : 0;
				var nullValueResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (decimal)((int)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)((int)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// col1 is truncated to short, so it must lie strictly between -32769 and 32768 or the cast
		/// throws OverflowException. Both shorts are then promoted to int for the %, and the int
		/// result is widened to long.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.shortValue : 0;
				var nullValueResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						// The promotion to int happens before the division, so the remainder
						// itself never overflows the int range.
						res[i] = (short)col1[i] % col2[i];
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)col1[i] % col2[i];
				}
		}
		/// <summary>
		/// Same truncation of col1 to short; the int remainder needs no conversion for an int
		/// result.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.shortValue : 0;
				var nullValueResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (short)col1[i] % col2[i];
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)col1[i] % col2[i];
				}
		}
		/// <summary>
		/// The int remainder of two shorts is narrowed back to short. Its magnitude is below that
		/// of col2, which is at most 32768, so it always fits.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.shortValue : 0;
				var nullValueResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (short)((short)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)((short)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder is narrowed to sbyte, e.g. 1000m with 300 gives 100.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.shortValue : 0;
				var nullValueResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (sbyte)((short)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)((short)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder is narrowed to byte; in an unchecked context a negative remainder
		/// wraps, e.g. -1 becomes 255.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.shortValue : 0;
				var nullValueResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (byte)((short)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)((short)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder becomes a UTF-16 code unit after truncating col1 to short.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.shortValue : 0;
				var nullValueResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (char)((short)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)((short)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// No explicit cast appears: the int remainder converts implicitly to double.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.shortValue : 0;
				var nullValueResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (short)col1[i] % col2[i];
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)col1[i] % col2[i];
				}
		}
		/// <summary>
		/// The int remainder converts implicitly to float. With short operands its magnitude stays
		/// below 32768, so the conversion is exact.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.shortValue : 0;
				var nullValueResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (short)col1[i] % col2[i];
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)col1[i] % col2[i];
				}
		}
		/// <summary>
		/// The int remainder is widened to decimal, so fractional digits of col1 are lost before
		/// the remainder.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.shortValue : 0;
				var nullValueResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (decimal)((short)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)((short)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// col1 is truncated to sbyte, so it must lie strictly between -129 and 128 or the cast
		/// throws OverflowException. Both sbytes are promoted to int for the %, and the result is
		/// widened to long.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.sbyteValue : 0;
				var nullValueResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (sbyte)col1[i] % col2[i];
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)col1[i] % col2[i];
				}
		}
		/// <summary>
		/// Same truncation of col1 to sbyte; the int remainder is stored directly.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.sbyteValue : 0;
				var nullValueResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (sbyte)col1[i] % col2[i];
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)col1[i] % col2[i];
				}
		}
		/// <summary>
		/// The int remainder is narrowed to short; with sbyte operands its magnitude is at most
		/// 127, so it always fits.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.sbyteValue : 0;
				var nullValueResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (short)((sbyte)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)((sbyte)col1[i] % col2[i]);
				}
		}
		/// <summary>
		/// The int remainder of two sbytes is narrowed back to sbyte. Its magnitude is below that
		/// of col2, which is at most 128, so it always fits; e.g. 100.7m with -30 gives 100 % -30 =
		/// 10.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var nullIsMayFirst = _columns[0].AllowNull;
				var nullIsMaySecond = _columns[1].AllowNull;
				// The col1 sentinel stays decimal, so matching happens before the sbyte truncation
				// and cannot throw even when col1 is out of range.
				var nullValueFirst = nullIsMayFirst ? _columns[0].NullValue.decimalValue : 0;
				var nullValueSecond = nullIsMaySecond ? _columns[1].NullValue.sbyteValue : 0;
				var nullValueResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
					if ((nullIsMayFirst && (nullValueFirst == col1[i])) || (nullIsMaySecond && (nullValueSecond == col2[i])))
					{
						res[i] = nullValueResult;
					}
					else
					{
						res[i] = (sbyte)((sbyte)col1[i] % col2[i]);
					}
			}
			else
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)((sbyte)col1[i] % col2[i]);
				}
		}
	}
}
