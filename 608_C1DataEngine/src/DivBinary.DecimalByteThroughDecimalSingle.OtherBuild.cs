/*
 * Divides a decimal column by a byte, char, double or float column, element by element, and stores
 * each quotient converted to the type of the result array. Every method follows one pattern. When
 * CheckNulls is set, it reads the null sentinels of Opd[0], Opd[1] and Res once, then writes Res's
 * sentinel wherever either input equals its own sentinel; otherwise it divides every element. The
 * loops stop as soon as Cancelled turns true, leaving later slots of res as they were. The left
 * decimal is first converted to the right operand's type, so byte and char divisors give integer
 * division and float divisors give single precision arithmetic.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Holds the division kernels for a decimal left operand; each override handles one pairing of
	/// right operand type and result type, and all share the same null and cancellation handling.
	/// </summary>
	internal class DivBinary : BinaryArrayOperation
	{
		/// <summary>
		/// Converts each decimal to byte, which truncates toward zero and throws OverflowException
		/// if the truncated value is outside 0 to 255, then divides as int: 7.9m / 2 gives 7 / 2 =
		/// 3. A quotient of two bytes never exceeds 255, so the narrowing cast loses nothing. A
		/// zero divisor throws DivideByZeroException unless the null test catches it first as the
		/// right sentinel.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			if (CheckNulls)
			{
				// Sentinels are read once, before the loop. A side that is not nullable gets zero
				// as a placeholder, and the nullable guard in the test keeps that placeholder from
				// ever being compared.
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.ByteValue : (byte)0;
				var resultNull = Res.NullValue.ByteValue;
				// Cancelled is tested before each element, so a cancelled run returns with res
				// filled only up to the point where it stopped.
				for (var i = 0; i < count && !Cancelled; i++)
				{
					// && binds tighter than ||, so a row is null when a nullable left matches its
					// sentinel or a nullable right matches its own. With a right sentinel of 0,
					// zero divisors become null here instead of throwing.
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (byte)((byte)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				// Without null checks, sentinel values are divided like any other value, and a
				// zero divisor throws DivideByZeroException.
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (byte)((byte)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Uses the same byte division as the byte overload. The int quotient, at most 255, becomes
		/// the char with that code, so 200m / 2 stores char code 100.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, char[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.ByteValue : (byte)0;
				var resultNull = Res.NullValue.CharValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (char)((byte)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (char)((byte)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// This is still integer division; only its int result is widened, so 7m / 2 stores 3.0,
		/// not 3.5.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, double[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.ByteValue : (byte)0;
				var resultNull = Res.NullValue.DoubleValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (byte)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (byte)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// As in the double overload, the byte division truncates before widening, so 9m / 2 stores
		/// 4f.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, float[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.ByteValue : (byte)0;
				var resultNull = Res.NullValue.FloatValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (byte)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (byte)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The int quotient widens to decimal, so 9.99m / 4 becomes 9 / 4 = 2; the fraction of the
		/// left value and the remainder of the quotient are both lost.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.ByteValue : (byte)0;
				var resultNull = Res.NullValue.DecimalValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (byte)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (byte)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// Converts each decimal to char, which truncates toward zero and throws OverflowException
		/// if the result is outside 0 to 65535, then divides the two char codes as int: 100.7m / 3
		/// gives 100 / 3 = 33, widened to long. A zero char divisor throws DivideByZeroException
		/// unless caught as the right sentinel.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, long[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				// '\0' is only a placeholder when the right side is not nullable; the guard in the
				// test keeps it out of the comparison.
				var rightNull = rightNullable ? Opd[1].NullValue.CharValue : '\0';
				var resultNull = Res.NullValue.LongValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (char)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (char)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The int quotient is stored as is; it always lies between 0 and 65535.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, int[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.CharValue : '\0';
				var resultNull = Res.NullValue.IntValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (char)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (char)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// A quotient above 32767 does not fit short. In an unchecked context the cast keeps the
		/// low 16 bits, so 40000m / 1 stores -25536.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, short[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.CharValue : '\0';
				var resultNull = Res.NullValue.ShortValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (short)((char)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (short)((char)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Quotients above 127 keep only their low 8 bits in an unchecked context, so 200m / 1
		/// stores -56.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, sbyte[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.CharValue : '\0';
				var resultNull = Res.NullValue.SByteValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (sbyte)((char)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (sbyte)((char)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Quotients above 255 keep only their low 8 bits in an unchecked context, so 300m / 1
		/// stores 44.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, byte[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.CharValue : '\0';
				var resultNull = Res.NullValue.ByteValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (byte)((char)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (byte)((char)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// A quotient of char codes never exceeds the dividend's code, so the cast back to char
		/// loses no bits.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, char[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.CharValue : '\0';
				var resultNull = Res.NullValue.CharValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (char)((char)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (char)((char)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The char codes are divided as integers before widening, so 7m / 2 stores 3.0.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, double[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.CharValue : '\0';
				var resultNull = Res.NullValue.DoubleValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (char)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (char)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The integer quotient is widened to float, so 10m / 4 stores 2f.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, float[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.CharValue : '\0';
				var resultNull = Res.NullValue.FloatValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (char)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (char)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// Both the left value's fraction and the remainder are dropped: 10.5m / 4 gives 10 / 4 =
		/// 2.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.CharValue : '\0';
				var resultNull = Res.NullValue.DecimalValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (char)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (char)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// Converts each decimal to double, which can round a value with more significant digits
		/// than a double holds. It then divides in floating point and truncates toward zero, so 7m
		/// / 2.0 gives 3.5 and stores 3. A zero divisor does not throw; it yields an infinity or
		/// NaN, and converting those to an integer type has an unspecified result in an unchecked
		/// context.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, long[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.DoubleValue : 0d;
				var resultNull = Res.NullValue.LongValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					// If the right sentinel is NaN, this == test never matches, because NaN
					// compares unequal to everything, itself included.
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (long)((double)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (long)((double)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Uses the same floating division as the long overload. Quotients outside the int range,
		/// such as those from very small divisors, have no defined result when cast in an unchecked
		/// context.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, int[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.DoubleValue : 0d;
				var resultNull = Res.NullValue.IntValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (int)((double)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (int)((double)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates toward zero, so -9m / 2.0 gives -4.5 and stores -4; quotients beyond the short
		/// range have no defined result in an unchecked context.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, short[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.DoubleValue : 0d;
				var resultNull = Res.NullValue.ShortValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (short)((double)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (short)((double)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// -7.5m / 1.0 truncates to -7; quotients below -128 or above 127 lie outside the sbyte
		/// range.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, sbyte[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.DoubleValue : 0d;
				var resultNull = Res.NullValue.SByteValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (sbyte)((double)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (sbyte)((double)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// 1.5m / 0.5 gives 3.0 and stores 3; negative quotients and those above 255 lie outside
		/// the byte range.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, byte[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.DoubleValue : 0d;
				var resultNull = Res.NullValue.ByteValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (byte)((double)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (byte)((double)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates the quotient to ushort and takes that number as a char code, so 130m / 2.0
		/// stores code 65.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, char[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.DoubleValue : 0d;
				var resultNull = Res.NullValue.CharValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (char)(ushort)((double)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (char)(ushort)((double)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Rounding comes only from the conversion of the decimal to double and from the division
		/// itself: 1m / 3.0 stores about 0.3333333333333333. Zero divisors store an infinity or
		/// NaN.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, double[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.DoubleValue : 0d;
				var resultNull = Res.NullValue.DoubleValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (double)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (double)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The quotient is computed in double and rounded once to float, so 1m / 3.0 stores
		/// 0.333333343f.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, float[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.DoubleValue : 0d;
				var resultNull = Res.NullValue.FloatValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (float)((double)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (float)((double)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The double quotient converts back to decimal, which throws OverflowException for NaN,
		/// infinities and magnitudes beyond the decimal range. A zero divisor that the null test
		/// does not catch therefore throws here. 1m / 4.0 returns 0.25m.
		/// </summary>
		internal override void ComputeDecimalDoubleToDecimal(decimal[] col1, double[] col2, decimal[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.DoubleValue : 0d;
				var resultNull = Res.NullValue.DecimalValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (decimal)((double)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (decimal)((double)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Converts each decimal to float, which keeps only about seven significant digits, so
		/// 123456789m becomes 123456792f before the division. The float quotient is then truncated
		/// toward zero. Dividing by 0f gives an infinity or NaN, and converting those to long has
		/// an unspecified result in an unchecked context.
		/// </summary>
		internal override void ComputeDecimalFloatToLong(decimal[] col1, float[] col2, long[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.FloatValue : 0f;
				var resultNull = Res.NullValue.LongValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					// A NaN float sentinel never satisfies this == test, so such values flow into
					// the division.
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (long)((float)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (long)((float)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// 7m / 2f gives 3.5f and stores 3; the float rounding of the left value happens before the
		/// division.
		/// </summary>
		internal override void ComputeDecimalFloatToInt(decimal[] col1, float[] col2, int[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.FloatValue : 0f;
				var resultNull = Res.NullValue.IntValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (int)((float)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (int)((float)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates the float quotient toward zero; quotients beyond the short range have no
		/// defined result in an unchecked context.
		/// </summary>
		internal override void ComputeDecimalFloatToShort(decimal[] col1, float[] col2, short[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.FloatValue : 0f;
				var resultNull = Res.NullValue.ShortValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (short)((float)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (short)((float)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// -7.9m / 1f stores -7; only quotients from -128 to 127 convert exactly after truncation.
		/// </summary>
		internal override void ComputeDecimalFloatToSByte(decimal[] col1, float[] col2, sbyte[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.FloatValue : 0f;
				var resultNull = Res.NullValue.SByteValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (sbyte)((float)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (sbyte)((float)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates toward zero, so 5m / 2f stores 2; negative quotients and those above 255 lie
		/// outside the byte range.
		/// </summary>
		internal override void ComputeDecimalFloatToByte(decimal[] col1, float[] col2, byte[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.FloatValue : 0f;
				var resultNull = Res.NullValue.ByteValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (byte)((float)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (byte)((float)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// As with the double divisor, the truncated quotient passes through ushort and is then
		/// taken as a char code, so 130m / 2f stores code 65.
		/// </summary>
		internal override void ComputeDecimalFloatToChar(decimal[] col1, float[] col2, char[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.FloatValue : 0f;
				var resultNull = Res.NullValue.CharValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (char)(ushort)((float)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (char)(ushort)((float)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The division runs in float and only its result is widened, so 1m / 3f stores
		/// 0.3333333432674408 rather than the closer double quotient.
		/// </summary>
		internal override void ComputeDecimalFloatToDouble(decimal[] col1, float[] col2, double[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.FloatValue : 0f;
				var resultNull = Res.NullValue.DoubleValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (float)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (float)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// 1m / 3f stores 0.333333343f; zero divisors store an infinity or NaN without throwing.
		/// </summary>
		internal override void ComputeDecimalFloatToFloat(decimal[] col1, float[] col2, float[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.FloatValue : 0f;
				var resultNull = Res.NullValue.FloatValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (float)col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (float)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The float quotient converts to decimal, which throws OverflowException for NaN,
		/// infinities and magnitudes outside the decimal range, so a zero divisor not caught as a
		/// null throws here. The float precision carries over: 1m / 3f yields 0.3333333m.
		/// </summary>
		internal override void ComputeDecimalFloatToDecimal(decimal[] col1, float[] col2, decimal[] res, int count)
		{
			if (CheckNulls)
			{
				bool leftNullable = Opd[0].AllowNull;
				bool rightNullable = Opd[1].AllowNull;
				var leftNull = (leftNullable ? Opd[0].NullValue.DecimalValue : decimal.Zero);
				var rightNull = rightNullable ? Opd[1].NullValue.FloatValue : 0f;
				var resultNull = Res.NullValue.DecimalValue;
				for (var i = 0; i < count && !Cancelled; i++)
				{
					if (leftNullable && leftNull == col1[i] || rightNullable && rightNull == col2[i])
						res[i] = resultNull;
					else
					{
						res[i] = (decimal)((float)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !Cancelled; i++)
				{
					res[i] = (decimal)((float)col1[i] / col2[i]);
				}
			}
		}
	}
}
