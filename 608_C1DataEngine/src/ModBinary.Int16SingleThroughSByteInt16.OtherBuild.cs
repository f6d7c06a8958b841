/*
 * Computes element-wise remainders, col1[i] % col2[i], for the first count rows of two typed input
 * columns, and writes them into a result array of a chosen type. Each Apply overload handles one
 * combination of dividend, divisor and result element types. Every overload reads state that this
 * class does not declare and so inherits from BinaryOperation: haveNv selects null-sentinel
 * handling, cols[0] and cols[1] describe the inputs, res describes the output column, and canceled
 * is polled before every row. Null rows are found by comparing raw values against each column's
 * NullValue, and the result column's own sentinel is written in their place.
 */
using System;

#pragma warning disable 1591

namespace C1.DataEngine
{
	/// <summary>
	/// Contains only remainder kernels. Every overload has the same two-branch shape: a
	/// sentinel-aware loop when haveNv is set, and a plain loop otherwise. Both branches use the
	/// identical remainder expression, so a change to the arithmetic must be made in both.
	/// </summary>
	internal class ModBinary : BinaryOperation
	{
		#region Int16 to

		// Char

		internal override void Apply(short[] col1, float[] col2, char[] res, int count)
		{
			// Short dividend, float divisor, char result. When haveNv is set, a row whose operand
			// holds its column's null sentinel receives the result column's sentinel instead of a
			// computed remainder.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				// The 0 fallbacks are never compared. When AllowNull is false, the && in the row
				// test short-circuits before nv1 or nv2 is read, so a real 0 in the data is not
				// taken as null.
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.FloatValue : 0f;
				var nv = this.res.NullValue.CharValue;
				// canceled is tested before each row. Once it is set, the loop exits, and res
				// entries from that index onward keep whatever they already held.
				for (int i = 0; (i < count) && !canceled; i++)
				{
					// A row is null if either operand matches its own column's sentinel. nv2 is a
					// float, so this is exact float equality, and a NaN sentinel would never match
					// because NaN compares unequal to everything.
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The short is promoted to float and the remainder is taken in float,
						// keeping the dividend's sign; the result is then truncated to a char
						// code. Example: 7 % 2.5f is 2.0f, which is stored as char 2.
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				// Without sentinels, every row up to count is computed unless cancellation stops
				// the loop first.
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		// Double

		internal override void Apply(short[] col1, float[] col2, double[] res, int count)
		{
			// Same shape as the char overload. The float remainder is widened to double, so the
			// result carries no more precision than the float arithmetic produced.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.FloatValue : 0f;
				var nv = this.res.NullValue.DoubleValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The % is evaluated in float, and the widening to double happens only
						// afterwards. For example, 7 % 2.5f stores exactly 2.0.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Float

		internal override void Apply(short[] col1, float[] col2, float[] res, int count)
		{
			// The result type matches the arithmetic type, so no cast is applied. A zero divisor
			// gives NaN, which is stored as is rather than raising an exception.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.FloatValue : 0f;
				var nv = this.res.NullValue.FloatValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Decimal

		internal override void Apply(short[] col1, float[] col2, decimal[] res, int count)
		{
			// The remainder is computed in float and then converted to decimal.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.FloatValue : 0f;
				var nv = this.res.NullValue.DecimalValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// An explicit float-to-decimal conversion throws OverflowException for
						// NaN. A zero divisor produces NaN here, so it aborts the batch, leaving
						// earlier rows already written.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		// Int64

		internal override void Apply(short[] col1, decimal[] col2, long[] res, int count)
		{
			// The divisor is decimal but the arithmetic is integer. Each col2 value is truncated
			// toward zero to short first, so 7 % 2.9m uses divisor 2 and gives 1.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				// The null test uses the untruncated decimal. With a sentinel of 2m, a value of
				// 2.5m is not null even though it truncates to the same divisor.
				var nv2 = allowNull2 ? this.cols[1].NullValue.DecimalValue : 0m;
				var nv = this.res.NullValue.LongValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// Decimal-to-short conversion throws OverflowException outside
						// -32768..32767. A divisor strictly between -1 and 1 truncates to 0, and
						// the int remainder then throws DivideByZeroException.
						res[i] = col1[i] % (short)col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % (short)col2[i];
				}
			}
		}

		// Int32

		internal override void Apply(short[] col1, decimal[] col2, int[] res, int count)
		{
			// Same truncation as the Int64 overload. The int remainder needs no cast, and its
			// magnitude never exceeds that of the short dividend.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.DecimalValue : 0m;
				var nv = this.res.NullValue.IntValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// Both operands are promoted to int, and the sign follows the dividend.
						// Example: -7 % (short)2.9m is -7 % 2, which is -1.
						res[i] = col1[i] % (short)col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % (short)col2[i];
				}
			}
		}

		// Int16

		internal override void Apply(short[] col1, decimal[] col2, short[] res, int count)
		{
			// The remainder's magnitude is at most |col1[i]|, so the value always fits in a short.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.DecimalValue : 0m;
				var nv = this.res.NullValue.ShortValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The cast is required because short % short is evaluated as int in C#.
						res[i] = (short)(col1[i] % (short)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (short)(col1[i] % (short)col2[i]);
				}
			}
		}

		// SByte

		internal override void Apply(short[] col1, decimal[] col2, sbyte[] res, int count)
		{
			// Here the result can exceed the sbyte range. Example: 300 % 1000m is 300, and the
			// sbyte cast keeps only the low 8 bits, giving 44, unless overflow checking is
			// enabled.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.DecimalValue : 0m;
				var nv = this.res.NullValue.SByteValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % (short)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (sbyte)(col1[i] % (short)col2[i]);
				}
			}
		}

		// Byte

		internal override void Apply(short[] col1, decimal[] col2, byte[] res, int count)
		{
			// Negative remainders wrap in the byte cast. Example: -7 % 3m is -1, which is stored
			// as 255 in an unchecked context.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.DecimalValue : 0m;
				var nv = this.res.NullValue.ByteValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = (byte)(col1[i] % (short)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (byte)(col1[i] % (short)col2[i]);
				}
			}
		}

		// Char

		internal override void Apply(short[] col1, decimal[] col2, char[] res, int count)
		{
			// The int remainder becomes a UTF-16 code unit. Negative results wrap, so -1 becomes
			// U+FFFF in an unchecked context.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.DecimalValue : 0m;
				var nv = this.res.NullValue.CharValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = (char)(col1[i] % (short)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (char)(col1[i] % (short)col2[i]);
				}
			}
		}

		// Double

		internal override void Apply(short[] col1, decimal[] col2, double[] res, int count)
		{
			// Unlike the decimal-result overload, this one computes an integer remainder. 7 % 2.9m
			// stores 1.0, not 1.2, because the divisor is truncated before the operation.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.DecimalValue : 0m;
				var nv = this.res.NullValue.DoubleValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The int remainder converts implicitly, and exactly, to double.
						res[i] = col1[i] % (short)col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % (short)col2[i];
				}
			}
		}

		// Float

		internal override void Apply(short[] col1, decimal[] col2, float[] res, int count)
		{
			// The conversion to float is exact, because the remainder's magnitude is at most
			// 32768, well inside float's exact integer range.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.DecimalValue : 0m;
				var nv = this.res.NullValue.FloatValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = col1[i] % (short)col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % (short)col2[i];
				}
			}
		}

		// Decimal

		internal override void Apply(short[] col1, decimal[] col2, decimal[] res, int count)
		{
			// Of the Int16-by-decimal overloads here, only this one keeps decimal arithmetic. It
			// therefore has no short truncation and no short-range overflow, but a zero divisor
			// still throws DivideByZeroException.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.ShortValue : (short)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.DecimalValue : 0m;
				var nv = this.res.NullValue.DecimalValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The arithmetic is decimal remainder on the full divisor. The fractional
						// part of col2 reaches the result: 9 % 4.5m gives 0, and 7 % 2.9m gives
						// 1.2.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					// The short dividend converts implicitly and exactly to decimal before the
					// remainder is taken.
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion

		#region SByte to

		/// <summary>
		/// The SByte-dividend overloads begin here. sbyte % long is computed in long, so the
		/// remainder fits res with no cast.
		/// </summary>
		internal override void Apply(sbyte[] col1, long[] col2, long[] res, int count)
		{
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				// The divisor sentinel is a full long, independent of the dividend's small range.
				var nv2 = allowNull2 ? this.cols[1].NullValue.LongValue : 0L;
				var nv = this.res.NullValue.LongValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The remainder's magnitude is bounded by the dividend, which is at most
						// 128, so this cannot overflow. A zero divisor throws
						// DivideByZeroException.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Int32

		internal override void Apply(sbyte[] col1, long[] col2, int[] res, int count)
		{
			// The long remainder always lies in -128..127, so the int, short and sbyte casts in
			// this group never change its value.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.LongValue : 0L;
				var nv = this.res.NullValue.IntValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// Example: -100 % 7L is -2, which stays -2 after the int cast.
						res[i] = (int)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}

		// Int16

		internal override void Apply(sbyte[] col1, long[] col2, short[] res, int count)
		{
			// Same bound as the Int32 overload; the short cast changes only the type, not the
			// value.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.LongValue : 0L;
				var nv = this.res.NullValue.ShortValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = (short)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		// SByte

		internal override void Apply(sbyte[] col1, long[] col2, sbyte[] res, int count)
		{
			// The sbyte cast round-trips the value. Example: -128 % 200L is -128, which is stored
			// unchanged.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.LongValue : 0L;
				var nv = this.res.NullValue.SByteValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		// Byte

		internal override void Apply(sbyte[] col1, long[] col2, byte[] res, int count)
		{
			// Non-negative remainders (0..127) are stored unchanged. Negative ones wrap: -5 % 3L
			// is -2, which is stored as 254 in an unchecked context.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.LongValue : 0L;
				var nv = this.res.NullValue.ByteValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		// Char

		internal override void Apply(sbyte[] col1, long[] col2, char[] res, int count)
		{
			// Non-negative remainders become code units 0..127. Negative ones wrap to the top of
			// the char range in an unchecked context.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.LongValue : 0L;
				var nv = this.res.NullValue.CharValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		// Double

		internal override void Apply(sbyte[] col1, long[] col2, double[] res, int count)
		{
			// The long remainder lies in -128..127, so it converts to double exactly.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.LongValue : 0L;
				var nv = this.res.NullValue.DoubleValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Float

		internal override void Apply(sbyte[] col1, long[] col2, float[] res, int count)
		{
			// Small integer remainders convert to float exactly.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.LongValue : 0L;
				var nv = this.res.NullValue.FloatValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Decimal

		internal override void Apply(sbyte[] col1, long[] col2, decimal[] res, int count)
		{
			// The long remainder converts to decimal implicitly. Because the arithmetic is
			// integer, the decimal result never has a fractional part.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.LongValue : 0L;
				var nv = this.res.NullValue.DecimalValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Int32 to

		internal override void Apply(sbyte[] col1, int[] col2, long[] res, int count)
		{
			// With an int divisor, the sbyte is promoted to int, the remainder is taken in int,
			// and it widens to long only when stored.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.IntValue : 0;
				var nv = this.res.NullValue.LongValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The dividend's magnitude is at most 128, so even an int.MinValue divisor
						// just returns the dividend unchanged.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Int32

		internal override void Apply(sbyte[] col1, int[] col2, int[] res, int count)
		{
			// The int arithmetic result is stored directly, with no cast.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.IntValue : 0;
				var nv = this.res.NullValue.IntValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Int16

		internal override void Apply(sbyte[] col1, int[] col2, short[] res, int count)
		{
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.IntValue : 0;
				var nv = this.res.NullValue.ShortValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The remainder lies in -128..127, so narrowing to short never changes it.
						res[i] = (short)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		// SByte

		internal override void Apply(sbyte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.IntValue : 0;
				var nv = this.res.NullValue.SByteValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// Within -128..127 the sbyte cast round-trips. Example: 100 % 30 is 10.
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		// Byte

		internal override void Apply(sbyte[] col1, int[] col2, byte[] res, int count)
		{
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.IntValue : 0;
				var nv = this.res.NullValue.ByteValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// Negative remainders wrap. Example: -7 % 4 is -3, which is stored as 253
						// in an unchecked context.
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		// Char

		internal override void Apply(sbyte[] col1, int[] col2, char[] res, int count)
		{
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.IntValue : 0;
				var nv = this.res.NullValue.CharValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// Negative remainders map to high code units in an unchecked context.
						// Example: -1 becomes U+FFFF.
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		// Double

		internal override void Apply(sbyte[] col1, int[] col2, double[] res, int count)
		{
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.IntValue : 0;
				var nv = this.res.NullValue.DoubleValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The int remainder converts to double exactly.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Float

		internal override void Apply(sbyte[] col1, int[] col2, float[] res, int count)
		{
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.IntValue : 0;
				var nv = this.res.NullValue.FloatValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// Remainders within -128..127 convert to float exactly.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Decimal

		internal override void Apply(sbyte[] col1, int[] col2, decimal[] res, int count)
		{
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.IntValue : 0;
				var nv = this.res.NullValue.DecimalValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// The int converts implicitly to decimal, and the stored decimal is always
						// a whole number.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Int16 to

		internal override void Apply(sbyte[] col1, short[] col2, long[] res, int count)
		{
			// Both operands promote to int, and the int remainder widens implicitly to long.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.ShortValue : (short)0;
				var nv = this.res.NullValue.LongValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// Example: -50 % (short)7 is -1, which is stored as -1L.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		// Int32

		internal override void Apply(sbyte[] col1, short[] col2, int[] res, int count)
		{
			// Sbyte dividend and short divisor with an int result, so no narrowing occurs.
			if (haveNv)
			{
				bool allowNull1 = this.cols[0].AllowNull;
				bool allowNull2 = this.cols[1].AllowNull;
				var nv1 = allowNull1 ? this.cols[0].NullValue.SByteValue : (sbyte)0;
				var nv2 = allowNull2 ? this.cols[1].NullValue.ShortValue : (short)0;
				var nv = this.res.NullValue.IntValue;
				for (int i = 0; (i < count) && !canceled; i++)
				{
					if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
					{
						res[i] = nv;
					}
					else
					{
						// A zero col2 value throws DivideByZeroException, ending the batch with
						// earlier rows already written.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; (i < count) && !canceled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion
	}
}
