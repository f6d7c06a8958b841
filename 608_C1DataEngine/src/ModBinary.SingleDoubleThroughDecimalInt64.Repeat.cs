/*
 * Computes the remainder of two columns row by row and writes it into a result column of the
 * requested element type. These overrides of BinaryOperation's Op cover float-by-double,
 * float-by-float, float-by-decimal and decimal-by-long inputs. Each override checks the inherited
 * nNullArg flag and runs either a null-aware loop or a plain loop. In the null-aware loop, a row
 * is null when its first or second value equals that argument's NullValue, and such a row gets the
 * result's NullValue instead of a remainder. Both loops test the inherited isCancelled flag before
 * each row.
 */
using System;

namespace C1.DataEngine
{
	// Arithmetic operations:

	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Float-by-double remainder narrowed to SByte. The float is widened to double before %,
		/// and the remainder takes the sign of col1: 7.5f % 2.0 is 1.5 and -7.5f % 2.0 is -1.5. The
		/// cast then truncates toward zero, giving 1 and -1.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, SByte[] res, int count)
		{
			// The null-aware branch reads both argument descriptors and the result descriptor. The
			// plain branch uses only the arrays and count, and each array must hold at least count
			// elements.
			if (nNullArg)
			{
				// When an argument does not allow nulls, its sentinel below is only a placeholder.
				// The && in the loop test short-circuits, so that placeholder is never compared
				// with data.
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				double param2 = arg2IsType ? m_Args[1].NullValue.DoubleValue : default(double);
				// Read once before the loop, so the per-row branch only stores a local.
				SByte nullRes = m_Result.NullValue.SByteValue;

				// Because isCancelled is checked before every row, a cancellation stops the loop
				// partway. res[i] and all later entries then keep whatever they held before.
				for (int i = 0; i < count && !isCancelled; ++i)
				{
					// A null on either side is enough. With a first-argument sentinel of -1 and a
					// row (-1, 3.0), the row gets nullRes and -1 % 3.0 is never computed.
					// Sentinels must match exactly; a value that differs by any rounding counts as
					// data.
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (SByte)(col1[i] % col2[i]);
				}
			}
			else
			{
				// Without null handling, every row up to cancellation is computed, including rows
				// that happen to hold sentinel values.
				for (int i = 0; i < count && !isCancelled; ++i)
				res[i] = (SByte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Same flow as the SByte overload; only the narrowing cast and the result null value
		/// differ. A zero in col2 makes the floating remainder NaN before the cast.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, Byte[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				double param2 = arg2IsType ? m_Args[1].NullValue.DoubleValue : default(double);
				Byte nullRes = m_Result.NullValue.ByteValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder becomes a UTF-16 code unit. For example, 65.5f % 100.0 is 65.5, which
		/// truncates to 65, the character 'A'.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, Char[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				double param2 = arg2IsType ? m_Args[1].NullValue.DoubleValue : default(double);
				Char nullRes = m_Result.NullValue.CharValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The double remainder is stored without narrowing, so fractions survive: 5.25f % 2.0 is
		/// 1.25. A zero divisor stores NaN rather than throwing.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, Double[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				double param2 = arg2IsType ? m_Args[1].NullValue.DoubleValue : default(double);
				Double nullRes = m_Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Double)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Double)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The double remainder is rounded to float on store, so digits beyond float precision are
		/// lost.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, Single[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				double param2 = arg2IsType ? m_Args[1].NullValue.DoubleValue : default(double);
				Single nullRes = m_Result.NullValue.FloatValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Single)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Single)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Converting the double remainder to decimal throws OverflowException when the remainder
		/// is NaN or infinite. For example, 5f % 0.0 is NaN, so a zero in col2 on a row not matched
		/// as null ends the loop with that exception.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				double param2 = arg2IsType ? m_Args[1].NullValue.DoubleValue : default(double);
				decimal nullRes = m_Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					// A row matched as null skips the remainder. If the second argument's sentinel
					// is 0.0, zero divisors get nullRes and never reach the decimal conversion.
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Both operands stay float, so the remainder is computed in single precision before
		/// truncation: 10.5f % 4f is 2.5f, which is stored as 2.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, long[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				// Here the second sentinel is read through FloatValue, matching the float type of
				// col2.
				float param2 = arg2IsType ? m_Args[1].NullValue.FloatValue : default(float);
				long nullRes = m_Result.NullValue.LongValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (long)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Same pattern as the long overload, with an int target: -9f % 4f is -1f and is stored as
		/// -1.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, int[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				float param2 = arg2IsType ? m_Args[1].NullValue.FloatValue : default(float);
				int nullRes = m_Result.NullValue.IntValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (int)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Same single-precision remainder, truncated toward zero and narrowed to short.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, short[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				float param2 = arg2IsType ? m_Args[1].NullValue.FloatValue : default(float);
				short nullRes = m_Result.NullValue.ShortValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Single-precision remainder, truncated and narrowed to SByte, with the same null and
		/// cancellation handling.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, SByte[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				float param2 = arg2IsType ? m_Args[1].NullValue.FloatValue : default(float);
				SByte nullRes = m_Result.NullValue.SByteValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (SByte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (SByte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Single-precision remainder narrowed to Byte. A zero in col2 yields NaN before the cast.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, Byte[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				float param2 = arg2IsType ? m_Args[1].NullValue.FloatValue : default(float);
				Byte nullRes = m_Result.NullValue.ByteValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Single-precision remainder turned into a UTF-16 code unit by truncation toward zero.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, Char[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				float param2 = arg2IsType ? m_Args[1].NullValue.FloatValue : default(float);
				Char nullRes = m_Result.NullValue.CharValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The float remainder widens to double implicitly, so no cast is written. The stored value
		/// still has only float precision: 0.1f % 1f stores about 0.100000001490116, not 0.1.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, Double[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				float param2 = arg2IsType ? m_Args[1].NullValue.FloatValue : default(float);
				Double nullRes = m_Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// float % float is already Single, so the cast leaves the value unchanged.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, Single[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				float param2 = arg2IsType ? m_Args[1].NullValue.FloatValue : default(float);
				Single nullRes = m_Result.NullValue.FloatValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Single)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Single)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Converting a NaN float remainder to decimal throws OverflowException, so a zero divisor
		/// on a row not matched as null ends the loop with that exception.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				float param2 = arg2IsType ? m_Args[1].NullValue.FloatValue : default(float);
				decimal nullRes = m_Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Null matching compares col2 as decimal, before any conversion. The remainder then
		/// converts the decimal divisor to float, so it runs in single precision: a divisor of 0.1m
		/// becomes the float nearest 0.1.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				// Decimal.Zero is the same kind of never-compared placeholder as default(float) is
				// for the first argument.
				decimal param2 = arg2IsType ? m_Args[1].NullValue.DecimalValue : Decimal.Zero;
				long nullRes = m_Result.NullValue.LongValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					// The decimal sentinel uses decimal equality, which ignores scale. A sentinel
					// of 1m therefore matches both 1.0m and 1.00m.
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)(col1[i] % (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (long)(col1[i] % (float)col2[i]);
			}
		}

		/// <summary>
		/// Decimal divisor converted to float, single-precision remainder, then truncated to int.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				decimal param2 = arg2IsType ? m_Args[1].NullValue.DecimalValue : Decimal.Zero;
				int nullRes = m_Result.NullValue.IntValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (int)(col1[i] % (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (int)(col1[i] % (float)col2[i]);
			}
		}

		/// <summary>
		/// Same conversion path as the int overload, narrowed to short.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				decimal param2 = arg2IsType ? m_Args[1].NullValue.DecimalValue : Decimal.Zero;
				short nullRes = m_Result.NullValue.ShortValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] % (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (short)(col1[i] % (float)col2[i]);
			}
		}

		/// <summary>
		/// Same conversion path, narrowed to SByte.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, SByte[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				decimal param2 = arg2IsType ? m_Args[1].NullValue.DecimalValue : Decimal.Zero;
				SByte nullRes = m_Result.NullValue.SByteValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (SByte)(col1[i] % (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (SByte)(col1[i] % (float)col2[i]);
			}
		}

		/// <summary>
		/// Same conversion path, narrowed to Byte.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, Byte[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				decimal param2 = arg2IsType ? m_Args[1].NullValue.DecimalValue : Decimal.Zero;
				Byte nullRes = m_Result.NullValue.ByteValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Byte)(col1[i] % (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Byte)(col1[i] % (float)col2[i]);
			}
		}

		/// <summary>
		/// Same conversion path, with the truncated remainder stored as a UTF-16 code unit.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, Char[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				decimal param2 = arg2IsType ? m_Args[1].NullValue.DecimalValue : Decimal.Zero;
				Char nullRes = m_Result.NullValue.CharValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Char)(col1[i] % (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Char)(col1[i] % (float)col2[i]);
			}
		}

		/// <summary>
		/// The float remainder widens implicitly to double, with float precision kept.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, Double[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				decimal param2 = arg2IsType ? m_Args[1].NullValue.DecimalValue : Decimal.Zero;
				Double nullRes = m_Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (col1[i] % (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (col1[i] % (float)col2[i]);
			}
		}

		/// <summary>
		/// The float remainder is stored as is; the Single cast leaves it unchanged.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, Single[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				decimal param2 = arg2IsType ? m_Args[1].NullValue.DecimalValue : Decimal.Zero;
				Single nullRes = m_Result.NullValue.FloatValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Single)(col1[i] % (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Single)(col1[i] % (float)col2[i]);
			}
		}

		/// <summary>
		/// A zero decimal divisor becomes 0f, so the remainder is NaN. Converting NaN to decimal
		/// throws OverflowException unless the row was matched as null first.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				float param1 = arg1IsType ? m_Args[0].NullValue.FloatValue : default(float);
				decimal param2 = arg2IsType ? m_Args[1].NullValue.DecimalValue : Decimal.Zero;
				decimal nullRes = m_Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (decimal)(col1[i] % (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (decimal)(col1[i] % (float)col2[i]);
			}
		}

		#region -- Int64 --
		/// <summary>
		/// col1 is truncated toward zero to long before the integer remainder. For example, 7.9m %
		/// 3 becomes 7 % 3 = 1, and -7.9m % 3 becomes -7 % 3 = -1. A decimal outside the long range
		/// makes that conversion throw OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				decimal param1 = arg1IsType ? m_Args[0].NullValue.DecimalValue : Decimal.Zero;
				// Placeholder only; when nulls are not allowed, the short-circuit in the loop test
				// means it is never compared.
				long param2 = arg2IsType ? m_Args[1].NullValue.LongValue : (long)0;
				long nullRes = m_Result.NullValue.LongValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					// Null matching compares the untruncated decimal. A sentinel of 5m matches
					// 5.0m but not 5.4m, even though both truncate to 5.
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)col1[i] % col2[i];
				}
			}
			else
			{
				// Integer remainder by zero throws DivideByZeroException, unlike the floating
				// overloads, which yield NaN. With no null screening in this loop, any zero in
				// col2 within count throws.
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (long)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The long remainder is smaller in magnitude than col2 and has the sign of col1. When col2
		/// fits in int the result fits too: 1e12m % 7 is 1000000000000 % 7 = 1.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				decimal param1 = arg1IsType ? m_Args[0].NullValue.DecimalValue : Decimal.Zero;
				long param2 = arg2IsType ? m_Args[1].NullValue.LongValue : (long)0;
				int nullRes = m_Result.NullValue.IntValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (int)((long)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (int)((long)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Same truncate-then-remainder path, narrowed to short.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				decimal param1 = arg1IsType ? m_Args[0].NullValue.DecimalValue : Decimal.Zero;
				long param2 = arg2IsType ? m_Args[1].NullValue.LongValue : (long)0;
				short nullRes = m_Result.NullValue.ShortValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (short)((long)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (short)((long)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Same truncate-then-remainder path, narrowed to SByte.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, SByte[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				decimal param1 = arg1IsType ? m_Args[0].NullValue.DecimalValue : Decimal.Zero;
				long param2 = arg2IsType ? m_Args[1].NullValue.LongValue : (long)0;
				SByte nullRes = m_Result.NullValue.SByteValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (SByte)((long)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (SByte)((long)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Same truncate-then-remainder path, narrowed to Byte.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, Byte[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				decimal param1 = arg1IsType ? m_Args[0].NullValue.DecimalValue : Decimal.Zero;
				long param2 = arg2IsType ? m_Args[1].NullValue.LongValue : (long)0;
				Byte nullRes = m_Result.NullValue.ByteValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Byte)((long)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Byte)((long)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Same truncate-then-remainder path, with the result stored as a UTF-16 code unit.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, Char[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				decimal param1 = arg1IsType ? m_Args[0].NullValue.DecimalValue : Decimal.Zero;
				long param2 = arg2IsType ? m_Args[1].NullValue.LongValue : (long)0;
				Char nullRes = m_Result.NullValue.CharValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (Char)((long)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (Char)((long)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The long remainder converts implicitly to double, which is exact for magnitudes up to
		/// 2^53.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, Double[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				decimal param1 = arg1IsType ? m_Args[0].NullValue.DecimalValue : Decimal.Zero;
				long param2 = arg2IsType ? m_Args[1].NullValue.LongValue : (long)0;
				Double nullRes = m_Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (long)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The long remainder converts implicitly to float, which has 24 bits of precision. For
		/// example, 16777217 (2^24 + 1) is stored as 16777216.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			if (nNullArg)
			{
				bool arg1IsType = m_Args[0].AllowNull;
				bool arg2IsType = m_Args[1].AllowNull;
				decimal param1 = arg1IsType ? m_Args[0].NullValue.DecimalValue : Decimal.Zero;
				long param2 = arg2IsType ? m_Args[1].NullValue.LongValue : (long)0;
				Single nullRes = m_Result.NullValue.FloatValue;

				for (int i = 0; i < count && !isCancelled; ++i)
				{
					if ((arg1IsType && param1 == col1[i]) || (arg2IsType && param2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !isCancelled; ++i)
					res[i] = (long)col1[i] % col2[i];
			}
		}
	}
	#endregion
}
