/*
 * Computes element-wise integer remainders, with a short dividend column and a divisor column of
 * another integral type, and writes each result into an array of the requested element type. The
 * runtime types of the three arrays choose the Op overload. The caller supplies aligned arrays and
 * a row count. When _allowNull is set, sentinel values stand in for nulls: one from _columns[0],
 * one from _columns[1] and one from _resultColumn. A row whose operand matches its column's
 * sentinel gets the result sentinel instead of a remainder. Without that flag every row is divided
 * directly, so the inherited column fields must be set up before Op runs.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// ModBinary applies the % operator over typed column arrays. Each Op override handles one
	/// combination of divisor and result element types, and every one here takes a short[]
	/// dividend.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// int divisor, int result: the short is promoted to int, so the remainder needs no cast.
		/// Its sign follows the dividend: -7 % 3 = -1 and 7 % -3 = 1. A zero divisor on a computed
		/// row throws DivideByZeroException. Arrays shorter than count throw
		/// IndexOutOfRangeException, and a count of zero or less writes nothing.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, int[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				// The column flags are read once before the loop, so each row costs only array
				// comparisons.
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				// When a column does not allow nulls, its sentinel falls back to 0. The flag guard
				// in the loop keeps a genuine 0 from being treated as null.
				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
				// The result sentinel is read from the NullValue field that matches the result
				// array type, int here.
				var nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					// && binds tighter than ||, so this reads (allowNull1 && match1) ||
					// (allowNull2 && match2). A null in either operand makes the whole row null.
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						// The check comes before the division, so a divisor equal to its sentinel
						// is never divided by, even when that sentinel is 0.
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				// Without null handling, each of the first count rows is computed, including rows
				// that hold values other code may use as sentinels.
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// int divisor, short result: the remainder's magnitude never exceeds the dividend's, so
		/// the int result always fits in short and the cast cannot change it. For example, -32768 %
		/// 40000 = -32768.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
				// This nullRes is a short because res is short[].
				var nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// int divisor, sbyte result: in an unchecked context the cast keeps only the low 8 bits,
		/// so remainders outside -128..127 wrap. 300 % 1000 = 300 is stored as 44, and 200 % 1000 =
		/// 200 as -56.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
				var nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// int divisor, byte result: negative remainders wrap into 0..255, so -7 % 3 = -1 is stored
		/// as 255. Large positive ones wrap too: 300 % 1000 stores 44.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
				var nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
				var nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// int divisor, double result: the remainder is computed in integers and only then widened,
		/// so 7 % 2 stores 1.0. A zero divisor still throws, because the % runs on ints and never
		/// yields NaN.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
				var nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// int divisor, float result: the integer remainder is widened implicitly. Its magnitude is
		/// at most 32768, so float holds it exactly.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
				var nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// int divisor, decimal result: converting int to decimal is exact, so -7 % 3 stores -1m.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
				var nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// short divisor, long result: both shorts are promoted to int before %, so -32768 % -1
		/// evaluates to 0 in int without overflow. The int result is then widened to long.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, long[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				// The divisor sentinel is read as shortValue to match col2's element type.
				var null2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
				var nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// short divisor, int result: the remainder comes straight from int arithmetic on the
		/// promoted operands, so 1000 % -7 = 6 with the dividend's sign.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, int[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
				var nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// short divisor, short result: the remainder is smaller in magnitude than both operands,
		/// so the cast back to short preserves every value, including the 0 from -32768 % -1.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, short[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
				var nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// short divisor, sbyte result: 1000 % 300 = 100 fits, but 1000 % 700 = 300 wraps to 44
		/// under the 8-bit cast.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
				var nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// short divisor, byte result: -1000 % 300 = -100 is stored as 156 after the cast to byte.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, byte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
				var nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, short[] col2, char[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
				var nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// short divisor, double result: the division is integral, so 7 % 4 stores 3.0, never a
		/// fractional remainder.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, double[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
				var nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// short divisor, float result: any remainder of two shorts is exactly representable as
		/// float.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, float[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
				var nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// short divisor, decimal result: the int remainder is converted exactly. 32767 % 10 stores
		/// 7m.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
				var nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// sbyte divisor, long result: the divisor ranges over -128..127, so the remainder's
		/// magnitude stays at most 127. For example, 1000 % 127 = 111 and -1000 % -7 = -6.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				// The sbyte sentinel is compared with each sbyte divisor value directly.
				var null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				var nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// sbyte divisor, int result: both operands widen to int. 1000 % -128 = 104, with the sign
		/// taken from the dividend.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				var nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// sbyte divisor, short result: the remainder is bounded by the dividend, so the short cast
		/// never alters it.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				var nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// sbyte divisor, sbyte result: the remainder's magnitude is below the divisor's, which is
		/// at most 128, so the value always fits. For example, -1000 % -128 = -104.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				var nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// sbyte divisor, byte result: negative dividends still wrap after the cast, so -5 % 3 = -2
		/// becomes 254.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				var nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				var nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// sbyte divisor, double result: integer remainder first, then widening, so -9 % 4 stores
		/// -1.0.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				var nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// sbyte divisor, float result: the remainder is at most 127 in magnitude, so float stores
		/// it exactly.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				var nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// sbyte divisor, decimal result: the explicit cast converts the int remainder exactly, so
		/// 10 % -3 stores 1m.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				var nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// byte divisor, long result: the divisor ranges over 0..255, so a zero byte on a non-null
		/// row throws DivideByZeroException. Otherwise the remainder lies within -254..254. For
		/// example, 1000 % 255 = 235.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, long[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				// The byte sentinel is compared against the raw byte divisor values.
				var null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				var nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// byte divisor, int result: the byte is promoted to int, so -1000 % 255 = -235, with the
		/// sign taken from the dividend.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, int[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				var nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// byte divisor, short result: the remainder is within -254..254, so the short cast keeps
		/// it unchanged.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, short[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				var nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// byte divisor, sbyte result: 1000 % 255 = 235 exceeds 127 and wraps to -21.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				var nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// byte divisor, byte result: a non-negative remainder is below the divisor and always
		/// fits. A negative one wraps: -1000 % 255 = -235 is stored as 21.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				var nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// byte divisor, char result: non-negative remainders map to code units 0..254, and
		/// negative ones wrap near 65535.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, char[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				var nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// byte divisor, double result: remainders are whole numbers within -254..254, widened
		/// exactly.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, double[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				var nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// byte divisor, float result: every possible remainder here is exactly representable as
		/// float.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, float[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				var nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// byte divisor, decimal result: 255 % 16 = 15 stores 15m. The int-to-decimal conversion
		/// loses nothing.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				var nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// char divisor, long result: the char is promoted to an int in 0..65535. A dividend's
		/// magnitude is at most 32768, so any divisor above 32768 leaves it unchanged: -5 % 40000 =
		/// -5. A '\0' divisor on a non-null row throws DivideByZeroException.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, long[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				// The char sentinel is compared by code unit against each divisor.
				var null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				var nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// char divisor, int result: 100 % 'A' uses 65 as the divisor and gives 35.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, int[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				var nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// char divisor, short result: the remainder never exceeds the dividend in magnitude, so
		/// the short cast preserves it.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, short[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				var nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// char divisor, sbyte result: 1000 % 'A' = 25 fits, but 200 % 1000 = 200 wraps to -56.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				var nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// char divisor, byte result: -100 % 'A' = -35 is stored as 221 after wrapping.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, byte[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				var nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, char[] col2, char[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				var nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// char divisor, double result: the remainder is integral before widening, so 100 % 'A'
		/// stores 35.0.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, double[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				var nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// char divisor, float result: the int remainder converts to float exactly, since its
		/// magnitude never exceeds 32768.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, float[] res, int count)
		{
			// Optimization
			if (_allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;

				var null1 = allowNull1 ? _columns[0].NullValue.shortValue : default(short);
				var null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				var nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
					{
						res[i] = nullRes;
						continue;
					}

					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	}
}
