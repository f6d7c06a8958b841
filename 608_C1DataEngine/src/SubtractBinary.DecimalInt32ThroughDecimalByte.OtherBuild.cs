/*
 * Subtracts an int, short, sbyte or byte column from a decimal column element by element, and
 * writes each difference into a result array of a chosen numeric or char type. Every overload
 * first converts the decimal operand to the right operand's integer type, so its fraction is cut
 * toward zero. The subtraction then runs in int arithmetic, and the result is narrowed or widened
 * to the result type afterwards. When akj is true, an element equal to the NullValue of f[0] or
 * f[1] produces the NullValue of g instead of a difference; when akj is false, no null checks run.
 * Every loop reads akk before each element and stops as soon as it is true.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// The compile-time types of the three arrays pick the overload. The caller must pass col1,
	/// col2 and res, each holding at least count elements; a count of zero or less writes nothing.
	/// The wrap examples below assume the C# default of unchecked integer casts.
	/// </summary>
	internal class SubtractBinary : BinaryArrayOperation
	{
		/// <summary>
		/// (int)col1[index] drops the fraction, so 7.9m and 3 give 7 - 3 = 4, and it throws
		/// OverflowException for a decimal outside the int range. The difference is computed as int
		/// and only then widened to long, so int.MinValue - 1 wraps before the widening instead of
		/// reaching the long range.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, long[] res, int count)
		{
			if (akj)
			{
				// The null values are read once, before the loop. When a side does not allow null,
				// its zero placeholder is never compared, because the && short-circuits first.
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				int rightNull = allowNullRight ? f[1].NullValue.b : 0;
				long resultNull = g.NullValue.a;
				int index = 0;
				// akk is re-read before each element, so once it becomes true the loop stops and
				// the remaining res entries keep whatever they held.
				while (index < count && !akk)
				{
					// Decimal equality compares by value, so a stored 5.00m matches a null value
					// of 5m. A null on either side wins over the subtraction.
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (int)col1[index] - col2[index];
					}
					index++;
				}
				// Returning here stops the plain loop below from running a second pass that would
				// overwrite the null placeholders with differences.
				return;
			}
			// This path has no null checks: every element is subtracted, including elements that
			// happen to equal a null value.
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (int)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// This follows the same flow as the long overload. The int difference is stored as it is,
		/// so the only narrowing is the (int) conversion of the decimal operand.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				int rightNull = allowNullRight ? f[1].NullValue.b : 0;
				int resultNull = g.NullValue.b;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (int)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (int)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The int difference is cut to 16 bits, so 70000m minus 0 becomes 70000 - 65536 = 4464. A
		/// decimal beyond the int range still throws before the cut.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				int rightNull = allowNullRight ? f[1].NullValue.b : 0;
				short resultNull = g.NullValue.c;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (short)((int)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)((int)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits of the difference are kept as a signed value, so -3m - 126 = -129 is
		/// stored as 127.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				int rightNull = allowNullRight ? f[1].NullValue.b : 0;
				sbyte resultNull = g.NullValue.d;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (sbyte)((int)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)((int)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// A negative difference wraps into the byte range, so 3m - 5 = -2 is stored as 254.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				int rightNull = allowNullRight ? f[1].NullValue.b : 0;
				byte resultNull = g.NullValue.e;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (byte)((int)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)((int)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The int difference is taken as a UTF-16 code unit, so 70m - 5 = 65 stores 'A', and -1
		/// would be stored as the code unit 0xFFFF.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				int rightNull = allowNullRight ? f[1].NullValue.b : 0;
				char resultNull = g.NullValue.f;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (char)((int)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)((int)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Every int difference is exact in double, but the fraction of col1 is already gone: 2.5m
		/// - 1 stores 1.0, not 1.5.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				int rightNull = allowNullRight ? f[1].NullValue.b : 0;
				double resultNull = this.g.NullValue.g;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (int)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (int)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// An int difference larger than 16777216 in magnitude can round to the nearest float, so
		/// 16777217 is stored as 16777216.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				int rightNull = allowNullRight ? f[1].NullValue.b : 0;
				float resultNull = g.NullValue.h;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (int)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (int)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// Although col1 and res are both decimal, col1 is truncated to int first, so 7.9m - 3
		/// stores 4m rather than 4.9m.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				int rightNull = allowNullRight ? f[1].NullValue.b : 0;
				decimal resultNull = g.NullValue.i;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (int)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int j = 0; j < count && !akk; j++)
			{
				res[j] = (int)col1[j] - col2[j];
			}
		}

		/// <summary>
		/// (short)col1 throws OverflowException outside -32768..32767, so 40000m fails even though
		/// a long could hold the result. The promoted short operands cannot overflow int.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				// The (short)0 cast gives both branches of the conditional the short type. The
				// value is never compared when nulls are not allowed.
				short rightNull = allowNullRight ? f[1].NullValue.c : (short)0;
				long resultNull = g.NullValue.a;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						// Both operands are promoted to int here, so the difference is exact
						// before it is widened to long.
						res[index] = (short)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// A difference of two shorts lies in -65535..65535 and always fits int, so this result is
		/// exact apart from the truncated fraction.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				short rightNull = allowNullRight ? f[1].NullValue.c : (short)0;
				int resultNull = g.NullValue.b;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (short)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// Narrowing back to short can wrap here: 30000m - (-10000) = 40000 is stored as -25536.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				short rightNull = allowNullRight ? f[1].NullValue.c : (short)0;
				short resultNull = g.NullValue.c;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (short)((short)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)((short)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// (short)col1 checks only the short range. The final sbyte cast keeps the low 8 bits, so
		/// 300m - 0 stores 44.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				short rightNull = allowNullRight ? f[1].NullValue.c : (short)0;
				sbyte resultNull = g.NullValue.d;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (sbyte)((short)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)((short)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// -1m - 0 stores 255 after the byte cast, while 100000m throws already at the short
		/// conversion.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				short rightNull = allowNullRight ? f[1].NullValue.c : (short)0;
				byte resultNull = g.NullValue.e;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (byte)((short)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)((short)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Negative differences map to high code units, so -1 becomes 0xFFFF. Differences from 0 to
		/// 65535 are kept unchanged.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				short rightNull = allowNullRight ? f[1].NullValue.c : (short)0;
				char resultNull = g.NullValue.f;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (char)((short)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)((short)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The short conversion drops the fraction of col1, so 10.75m - 4 stores 6.0.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				short rightNull = allowNullRight ? f[1].NullValue.c : (short)0;
				double resultNull = this.g.NullValue.g;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (short)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The int range -65535..65535 is exact in float, so the only losses are the fraction of
		/// col1 and a throw for values outside short.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				short rightNull = allowNullRight ? f[1].NullValue.c : (short)0;
				float resultNull = g.NullValue.h;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (short)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The result is always an integral decimal. Truncation goes toward zero, so -2.5m becomes
		/// -2 and -2.5m - 1 stores -3m.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				short rightNull = allowNullRight ? f[1].NullValue.c : (short)0;
				decimal resultNull = g.NullValue.i;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (short)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int j = 0; j < count && !akk; j++)
			{
				res[j] = (short)col1[j] - col2[j];
			}
		}

		/// <summary>
		/// (sbyte)col1 throws OverflowException outside -128..127, for example for 200m.
		/// Differences of two sbytes lie in -255..255.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				// The (sbyte)0 placeholder only gives the conditional a single type; the && guard
				// keeps it from being compared.
				sbyte rightNull = allowNullRight ? f[1].NullValue.d : (sbyte)0;
				long resultNull = g.NullValue.a;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (sbyte)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The sbyte operands are promoted to int, so -128 - 127 = -255 is stored without wrapping.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				sbyte rightNull = allowNullRight ? f[1].NullValue.d : (sbyte)0;
				int resultNull = g.NullValue.b;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (sbyte)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The cast to short never changes the value, since the whole -255..255 range fits.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				sbyte rightNull = allowNullRight ? f[1].NullValue.d : (sbyte)0;
				short resultNull = g.NullValue.c;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (short)((sbyte)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)((sbyte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Narrowing to sbyte can wrap: -100m - 100 = -200 is stored as 56.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				sbyte rightNull = allowNullRight ? f[1].NullValue.d : (sbyte)0;
				sbyte resultNull = g.NullValue.d;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (sbyte)((sbyte)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)((sbyte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// A negative difference wraps into the byte range, so 5m - 10 = -5 is stored as 251.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				sbyte rightNull = allowNullRight ? f[1].NullValue.d : (sbyte)0;
				byte resultNull = g.NullValue.e;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (byte)((sbyte)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)((sbyte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Differences from 0 to 255 map to the same code units, and negative ones become high code
		/// units.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				sbyte rightNull = allowNullRight ? f[1].NullValue.d : (sbyte)0;
				char resultNull = g.NullValue.f;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (char)((sbyte)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)((sbyte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The subtraction and null rules match the overloads above. For example, 127.9m truncates
		/// to 127, so 127.9m - (-128) stores 255.0.
		/// </summary>
		internal override void Apply(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				sbyte rightNull = allowNullRight ? f[1].NullValue.d : (sbyte)0;
				double resultNull = this.g.NullValue.g;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (sbyte)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// Every value in -255..255 is exact in float, so the stored result equals the int
		/// difference.
		/// </summary>
		internal override void Apply(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				sbyte rightNull = allowNullRight ? f[1].NullValue.d : (sbyte)0;
				float resultNull = g.NullValue.h;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (sbyte)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// 0.99m truncates to 0, so 0.99m - 1 stores -1m.
		/// </summary>
		internal override void Apply(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				sbyte rightNull = allowNullRight ? f[1].NullValue.d : (sbyte)0;
				decimal resultNull = g.NullValue.i;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (sbyte)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int j = 0; j < count && !akk; j++)
			{
				res[j] = (sbyte)col1[j] - col2[j];
			}
		}

		/// <summary>
		/// (byte)col1 throws OverflowException for decimals above 255 or at or below -1. -0.5m
		/// truncates to 0 and succeeds. Differences lie in -255..255.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				byte rightNull = allowNullRight ? f[1].NullValue.e : (byte)0;
				long resultNull = g.NullValue.a;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						// Both bytes are promoted to int, so 0m - 255 gives -255 exactly before
						// widening to long.
						res[index] = (byte)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// Because the bytes are promoted to int, 1m - 2 stores -1 rather than a wrapped byte
		/// value.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				byte rightNull = allowNullRight ? f[1].NullValue.e : (byte)0;
				int resultNull = g.NullValue.b;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (byte)col1[index] - col2[index];
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The range -255..255 fits short, so this cast never alters the difference.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				byte rightNull = allowNullRight ? f[1].NullValue.e : (byte)0;
				short resultNull = g.NullValue.c;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (short)((byte)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)((byte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Differences above 127 wrap when narrowed, so 200m - 0 is stored as -56.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				byte rightNull = allowNullRight ? f[1].NullValue.e : (byte)0;
				sbyte resultNull = g.NullValue.d;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (sbyte)((byte)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)((byte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// A negative difference wraps, so 10m - 20 = -10 is stored as 246, and equal operands give
		/// 0.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNullLeft = f[0].AllowNull;
				bool allowNullRight = f[1].AllowNull;
				decimal leftNull = allowNullLeft ? f[0].NullValue.i : decimal.Zero;
				byte rightNull = allowNullRight ? f[1].NullValue.e : (byte)0;
				byte resultNull = g.NullValue.e;
				int index = 0;
				while (index < count && !akk)
				{
					if ((allowNullLeft && leftNull == col1[index]) || (allowNullRight && rightNull == col2[index]))
					{
						res[index] = resultNull;
					}
					else
					{
						res[index] = (byte)((byte)col1[index] - col2[index]);
					}
					index++;
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)((byte)col1[i] - col2[i]);
			}
		}
	}
}
