/*
 * Divides a decimal column by an integer column element by element, writing each quotient into a
 * result array of some numeric or char type. Every overload first truncates the decimal value to
 * the divisor's own integer type and divides as integers, then converts the integer quotient to
 * the result element type, so fractions are dropped even when the result is floating point. When
 * akj is true, each element is first tested against the sentinel values read from f[0] and f[1],
 * and a match on either side writes the sentinel read from g instead of dividing. akk is tested
 * before every element and ends the loop early. The arrays must hold at least count elements, or
 * indexing throws IndexOutOfRangeException; a count of zero or less writes nothing.
 */
namespace C1.DataEngine
{
	class DivBinary : BinaryArrayOperation
	{
		/// <summary>
		/// The left value is truncated to long rather than to a narrower type, so the division runs
		/// in 64 bits. For 10.75M and 4L, (long)10.75M is 10, 10 / 4 is 2, and res gets 2M. A
		/// decimal outside the long range throws OverflowException from the conversion.
		/// </summary>
		internal override void Combine(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				// The sentinels are read once per call. When a side does not allow nulls, its
				// local stays zero, but the && guard skips that comparison, so a genuine zero in
				// col2 is not treated as null and goes on to the division.
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				long nullValue2 = allowNull2 ? f[1].NullValue.a : 0L;
				decimal nullResult = g.NullValue.i;
				for (int i = 0; i < count; i++)
				{
					// Once akk is true the loop stops, and result slots from i onward keep
					// whatever res already held.
					if (akk)
					{
						break;
					}
					// The sentinel test uses the raw decimal before truncation, so 5.5M matches
					// only a null value of 5.5M, not 5. Because the test runs before dividing, a
					// zero divisor that is the null sentinel never reaches the division and cannot
					// throw.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						// A zero in col2 that is not the null sentinel throws
						// DivideByZeroException here, and the elements after it are not written.
						res[i] = (decimal)((long)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				// Without akj no sentinel is checked: every element is divided, including values
				// that would otherwise mark null.
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (decimal)((long)col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The decimal is truncated to int and divided as int, then widened to long. A left value
		/// outside the int range throws OverflowException even though the result column is long.
		/// For example, -9.99M / 4 gives (int)-9.99M = -9, then -9 / 4 = -2, because both steps
		/// round toward zero.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				// The right column's sentinel is an int and is compared directly with col2[i] when
				// AllowNull is set on f[1].
				int nullValue2 = allowNull2 ? f[1].NullValue.b : 0;
				long nullResult = g.NullValue.a;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						// The int quotient widens implicitly to long, so the assignment needs no
						// cast.
						res[i] = (int)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (int)col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same int division, stored without conversion: 100.9M and 7 give 100 / 7 = 14.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				int nullValue2 = allowNull2 ? f[1].NullValue.b : 0;
				int nullResult = g.NullValue.b;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (int)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (int)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The explicit cast narrows the int quotient to short. Values beyond the short range keep
		/// only their low 16 bits when unchecked, and throw OverflowException in a checked context.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				int nullValue2 = allowNull2 ? f[1].NullValue.b : 0;
				short nullResult = g.NullValue.c;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)((int)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (short)((int)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrowing to sbyte: 300M / 1 gives the int 300, which does not fit; in an unchecked
		/// context the cast keeps the low 8 bits, giving 44.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				int nullValue2 = allowNull2 ? f[1].NullValue.b : 0;
				sbyte nullResult = g.NullValue.d;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (sbyte)((int)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// A negative quotient does not clamp to zero in a byte result: -10M / 2 gives -5, which
		/// the cast turns into 251 when unchecked.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				int nullValue2 = allowNull2 ? f[1].NullValue.b : 0;
				byte nullResult = g.NullValue.e;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (byte)((int)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (byte)((int)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is stored as a char code, so 130M / 2 stores the character whose code is
		/// 65.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				int nullValue2 = allowNull2 ? f[1].NullValue.b : 0;
				char nullResult = g.NullValue.f;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (char)((int)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (char)((int)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Although the result is double, the division is integer: 10M / 4 stores 2.0, not 2.5.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				int nullValue2 = allowNull2 ? f[1].NullValue.b : 0;
				double nullResult = g.NullValue.g;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (int)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (int)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The int quotient converts implicitly to float; quotients above 2^24 in magnitude may be
		/// rounded to the nearest representable float.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				int nullValue2 = allowNull2 ? f[1].NullValue.b : 0;
				float nullResult = g.NullValue.h;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (int)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (int)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// Converting the int quotient to decimal is exact, but the fraction lost in the integer
		/// division stays lost: 9.6M / 2 gives 4M.
		/// </summary>
		internal override void Combine(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				int nullValue2 = allowNull2 ? f[1].NullValue.b : 0;
				decimal nullResult = g.NullValue.i;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (decimal)((int)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (decimal)((int)col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// From here col2 is short. The decimal is truncated to short, so any left value outside
		/// -32768..32767 throws OverflowException, however large the divisor. Both operands are
		/// promoted to int for the division, and the int quotient widens to long.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				short nullValue2 = allowNull2 ? f[1].NullValue.c : (short)0;
				long nullResult = g.NullValue.a;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						// After promotion this is an int division, e.g. 32767.5M / -1 gives 32767
						// / -1 = -32767.
						res[i] = (short)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (short)col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The short operands divide as int, so the quotient is stored without a cast.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				short nullValue2 = allowNull2 ? f[1].NullValue.c : (short)0;
				int nullResult = g.NullValue.b;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (short)col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The outer cast back to short is needed because short division yields int. (short)-32768M
		/// / -1 is 32768 as an int, which does not fit in short and wraps to -32768 when unchecked.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				// The short sentinel is compared directly with col2[i], before any division.
				short nullValue2 = allowNull2 ? f[1].NullValue.c : (short)0;
				short nullResult = g.NullValue.c;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)((short)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (short)((short)col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The value is truncated to short, divided as int, then narrowed to sbyte, so 1000M / 2
		/// gives 500, which lies outside the sbyte range.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				short nullValue2 = allowNull2 ? f[1].NullValue.c : (short)0;
				sbyte nullResult = g.NullValue.d;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)((short)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (sbyte)((short)col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// A byte result keeps in-range non-negative quotients unchanged: 255.9M / 1 gives 255.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				short nullValue2 = allowNull2 ? f[1].NullValue.c : (short)0;
				byte nullResult = g.NullValue.e;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (byte)((short)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (byte)((short)col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// A negative quotient cast to char becomes a large code when unchecked: -1 maps to 65535.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				short nullValue2 = allowNull2 ? f[1].NullValue.c : (short)0;
				char nullResult = g.NullValue.f;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (char)((short)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (char)((short)col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Double receives the int quotient exactly; the fractions of col1[i] and of the division
		/// are already gone.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				short nullValue2 = allowNull2 ? f[1].NullValue.c : (short)0;
				double nullResult = g.NullValue.g;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (short)col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Short operands give a quotient of magnitude at most 32768, so its conversion to float is
		/// exact.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				short nullValue2 = allowNull2 ? f[1].NullValue.c : (short)0;
				float nullResult = g.NullValue.h;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (short)col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal result from short division: 15.5M / 4 gives 15 / 4 = 3, stored as 3M.
		/// </summary>
		internal override void Combine(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				short nullValue2 = allowNull2 ? f[1].NullValue.c : (short)0;
				decimal nullResult = g.NullValue.i;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (decimal)((short)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (decimal)((short)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// From here col2 is sbyte, so the left value must truncate into -128..127; 128M already
		/// throws OverflowException at the cast. The sbyte operands are promoted to int before
		/// dividing.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				sbyte nullValue2 = allowNull2 ? f[1].NullValue.d : (sbyte)0;
				long nullResult = g.NullValue.a;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (sbyte)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The int quotient of the two sbyte operands is stored directly.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				sbyte nullValue2 = allowNull2 ? f[1].NullValue.d : (sbyte)0;
				int nullResult = g.NullValue.b;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (sbyte)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// A quotient of two sbyte values is at most 128 in magnitude, so it always fits the short
		/// result.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				sbyte nullValue2 = allowNull2 ? f[1].NullValue.d : (sbyte)0;
				short nullResult = g.NullValue.c;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)((sbyte)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (short)((sbyte)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// -128M / -1 gives the int 128, which the outer sbyte cast turns into -128 when unchecked;
		/// every other quotient fits.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				sbyte nullValue2 = allowNull2 ? f[1].NullValue.d : (sbyte)0;
				sbyte nullResult = g.NullValue.d;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)((sbyte)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (sbyte)((sbyte)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte result from sbyte division: negative quotients such as -100M / 3 = -33 become 223
		/// when unchecked.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				sbyte nullValue2 = allowNull2 ? f[1].NullValue.d : (sbyte)0;
				byte nullResult = g.NullValue.e;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (byte)((sbyte)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (byte)((sbyte)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is stored as a char code; negative quotients wrap to codes near 65535 when
		/// unchecked.
		/// </summary>
		internal override void Combine(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				sbyte nullValue2 = allowNull2 ? f[1].NullValue.d : (sbyte)0;
				char nullResult = g.NullValue.f;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (char)((sbyte)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (char)((sbyte)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// These overloads are named Apply but follow the same loop. The int quotient converts to
		/// double, so 50M / 3 stores 16.0.
		/// </summary>
		internal override void Apply(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				sbyte nullValue2 = allowNull2 ? f[1].NullValue.d : (sbyte)0;
				double nullResult = g.NullValue.g;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (sbyte)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The sbyte quotient lies within -128..128 and converts to float exactly.
		/// </summary>
		internal override void Apply(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				sbyte nullValue2 = allowNull2 ? f[1].NullValue.d : (sbyte)0;
				float nullResult = g.NullValue.h;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (sbyte)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// Decimal result: 99.9M / -7 gives 99 / -7 = -14, stored as -14M.
		/// </summary>
		internal override void Apply(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				sbyte nullValue2 = allowNull2 ? f[1].NullValue.d : (sbyte)0;
				decimal nullResult = g.NullValue.i;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (decimal)((sbyte)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (decimal)((sbyte)col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// From here col2 is byte. The left value must truncate into 0..255, so -1M or 256M throws
		/// OverflowException, while -0.9M truncates to 0 and passes. Both operands promote to int,
		/// so the quotient is never negative.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				// The byte sentinel is compared with col2[i] only when f[1] allows nulls.
				byte nullValue2 = allowNull2 ? f[1].NullValue.e : (byte)0;
				long nullResult = g.NullValue.a;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (byte)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (byte)col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Stored directly as int: 200M / 3 gives 66.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				byte nullValue2 = allowNull2 ? f[1].NullValue.e : (byte)0;
				int nullResult = g.NullValue.b;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (byte)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (byte)col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The quotient lies within 0..255, so the short cast never changes its value.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				byte nullValue2 = allowNull2 ? f[1].NullValue.e : (byte)0;
				short nullResult = g.NullValue.c;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)((byte)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (short)((byte)col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Quotients above 127 do not fit sbyte: 255M / 1 gives 255, which the cast wraps to -1
		/// when unchecked.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				decimal nullValue1 = allowNull1 ? f[0].NullValue.i : 0.0M;
				byte nullValue2 = allowNull2 ? f[1].NullValue.e : (byte)0;
				sbyte nullResult = g.NullValue.d;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						// A null on either side writes g's sentinel, and the truncating cast of
						// col1[i] is skipped for that element.
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)((byte)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						break;
					}
					res[i] = (sbyte)((byte)col1[i] / col2[i]);
				}
			}
		}
	}
}
