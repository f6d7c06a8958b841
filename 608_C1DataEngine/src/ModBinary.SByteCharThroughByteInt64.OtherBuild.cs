/*
 * Computes the remainder col1[r] % col2[r] for each row r from 0 to count-1 and writes it,
 * converted to the result array's element type, into col3[r]. The left column is sbyte, or byte in
 * the last three overloads, and the right column is char, double, float, decimal or long. Each
 * overload runs one of two loops. When akj is true, a row whose left or right value equals the
 * sentinel from f[0].NullValue or f[1].NullValue gets the value from g.NullValue instead of a
 * remainder; a side is checked only if its AllowNull is set. When akj is false, every row is
 * computed directly. Both loops test akk before each row. ModBinary declares no fields of its own.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Every override here follows the same two-branch shape, so a change to the null rule or the
	/// stop condition has to be repeated in each one.
	/// </summary>
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Divides an sbyte by a char and stores a float. The int remainder is at most 127 in
		/// magnitude, so the float holds it exactly.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, char[] col2, float[] col3, int count)
		{
			// akj chooses the null-aware loop. The false branch below runs no sentinel tests at
			// all.
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				// A sentinel is compared only when its side's AllowNull is true. Otherwise the &&
				// short-circuits, so the 0 placeholder never marks a row as null.
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.CharValue : (char)0;
				// nullResult is read once, before the loop, so every null row gets the same value.
				var nullResult = g.NullValue.SingleValue;

				// akk is tested before every row. Once it is true the loop exits and the rest of
				// col3 keeps its previous contents. A count of zero or less writes nothing.
				for (var r = 0; r < count && !akk; r++)
				{
					// A match on either side makes the whole row null, and no division is done for
					// that row.
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						// Both operands promote to int and the result takes the dividend's sign:
						// -7 % 3 gives -1, stored as -1f. A zero divisor throws
						// DivideByZeroException, leaving the rows after it unwritten.
						col3[r] = col1[r] % col2[r];
					}
				}
			}
			else
			{
				// Without akj no sentinel test is made, so a sentinel value is divided like any
				// other value.
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = col1[r] % col2[r];
				}
			}
		}

		/// <summary>
		/// Works like the float overload, but the int remainder converts implicitly and exactly to
		/// decimal: 100 % 7 gives 2m.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, char[] col2, decimal[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.CharValue : (char)0;
				var nullResult = g.NullValue.DecimalValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = col1[r] % col2[r];
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = col1[r] % col2[r];
				}
			}
		}

		/// <summary>
		/// The sbyte widens to double and % takes the floating remainder, which the long cast
		/// truncates toward zero: -7 % 2.5 is -2.0, giving -2.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, double[] col2, long[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				// The right-side test is exact double equality, so a value that differs from the
				// sentinel by any fraction is computed as data.
				var rightNull = rightNullable ? f[1].NullValue.DoubleValue : 0;
				var nullResult = g.NullValue.Int64Value;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						// A zero divisor does not throw here, because the floating % by 0.0 yields
						// NaN before the cast.
						col3[r] = (long)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (long)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// Like the long overload but cast to int. The remainder's magnitude is below 128, so the
		/// int holds its truncated value: 10 % 3.5 is 3.0, giving 3.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, double[] col2, int[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DoubleValue : 0;
				var nullResult = g.NullValue.b;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (int)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (int)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// Truncated into short, so a fraction below one collapses to zero: 5 % 1.5 is 0.5, stored
		/// as 0.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, double[] col2, short[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DoubleValue : 0;
				var nullResult = g.NullValue.c;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (short)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (short)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The remainder keeps the dividend's sign and is no larger in magnitude than the dividend,
		/// so the sbyte cast keeps it: -128 % 200.0 stays -128.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, double[] col2, sbyte[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DoubleValue : 0;
				var nullResult = g.NullValue.SByteValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (sbyte)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (sbyte)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// For a non-negative dividend the truncated remainder fits a byte: 100 % 30.0 gives 10.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, double[] col2, byte[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DoubleValue : 0;
				var nullResult = g.NullValue.ByteValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (byte)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (byte)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The truncated remainder is stored as a UTF-16 code unit: 65 % 100.0 stores code 65.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, double[] col2, char[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DoubleValue : 0;
				var nullResult = g.NullValue.CharValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (char)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (char)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// No cast is needed, and fractions survive: 7 % 2.25 stores 0.25.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, double[] col2, double[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DoubleValue : 0;
				var nullResult = g.NullValue.DoubleValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						// Division by zero stores NaN here instead of throwing.
						col3[r] = col1[r] % col2[r];
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = col1[r] % col2[r];
				}
			}
		}

		/// <summary>
		/// The double remainder is narrowed to float. 7 % 2.25 stores 0.25f exactly, while
		/// fractions that float cannot represent are rounded.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, double[] col2, float[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DoubleValue : 0;
				var nullResult = g.NullValue.SingleValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (float)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (float)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The double remainder is converted to decimal, so 7 % 2.25 gives 0.25m. This explicit
		/// conversion throws OverflowException when the remainder is NaN, as it is for a zero
		/// divisor.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, double[] col2, decimal[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DoubleValue : 0;
				var nullResult = g.NullValue.DecimalValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (decimal)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (decimal)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// Both operands are float here, so the remainder is computed in single precision before
		/// truncation: -9 % 4f is -1, stored as -1L.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, float[] col2, long[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.SingleValue : 0;
				var nullResult = g.NullValue.Int64Value;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (long)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (long)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The fraction is dropped by the int cast: 7 % 2.5f gives 2.0, then 2.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, float[] col2, int[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.SingleValue : 0;
				var nullResult = g.NullValue.b;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (int)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (int)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The dividend's sign is kept through the short cast: -7 % 2.5f is -2.0, giving -2.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, float[] col2, short[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.SingleValue : 0;
				var nullResult = g.NullValue.c;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (short)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (short)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The result stays within the dividend's range, so the sbyte cast keeps it: 127 % 50f
		/// gives 27.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, float[] col2, sbyte[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.SingleValue : 0;
				var nullResult = g.NullValue.SByteValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (sbyte)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (sbyte)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// For a non-negative dividend the truncated remainder fits a byte: 100 % 7.5f is 2.5,
		/// stored as 2.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, float[] col2, byte[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.SingleValue : 0;
				var nullResult = g.NullValue.ByteValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (byte)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (byte)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The truncated float remainder becomes a char code unit: 90 % 100f stores code 90.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, float[] col2, char[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.SingleValue : 0;
				var nullResult = g.NullValue.CharValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (char)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (char)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The remainder is computed in float and then widened, so it carries float precision, not
		/// double precision. A zero float divisor gives NaN.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, float[] col2, double[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.SingleValue : 0;
				var nullResult = g.NullValue.DoubleValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = col1[r] % col2[r];
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = col1[r] % col2[r];
				}
			}
		}

		/// <summary>
		/// The remainder is already a float: 7 % 0.5f gives 0f, and a zero divisor gives NaN.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, float[] col2, float[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.SingleValue : 0;
				var nullResult = g.NullValue.SingleValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (float)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (float)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The float remainder converts to decimal, so 7 % 2.5f gives 2m. A NaN remainder makes the
		/// conversion throw OverflowException.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, float[] col2, decimal[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.SingleValue : 0;
				var nullResult = g.NullValue.DecimalValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (decimal)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (decimal)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The decimal divisor is first truncated to sbyte, so the remainder is an integer: -7 %
		/// 2.9m uses 2 and gives -1. A divisor outside -128..127 throws OverflowException on that
		/// cast. One whose integer part is 0, such as 0.5m, throws DivideByZeroException.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, decimal[] col2, long[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				// The sentinel test uses the untruncated decimal, so 2.5m does not match a
				// sentinel of 2m even though both divide as 2.
				var rightNull = rightNullable ? f[1].NullValue.DecimalValue : 0;
				var nullResult = g.NullValue.Int64Value;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						// The operands promote to int, so -128 % -1 gives 0 without overflow, then
						// widens to long.
						col3[r] = col1[r] % (sbyte)col2[r];
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = col1[r] % (sbyte)col2[r];
				}
			}
		}

		/// <summary>
		/// The same truncated-divisor remainder, stored as an int with no cast.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, decimal[] col2, int[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DecimalValue : 0;
				var nullResult = g.NullValue.b;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = col1[r] % (sbyte)col2[r];
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = col1[r] % (sbyte)col2[r];
				}
			}
		}

		/// <summary>
		/// The remainder's magnitude is below 128, so the short cast changes nothing: 100 % 30.7m
		/// uses 30 and gives 10.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, decimal[] col2, short[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DecimalValue : 0;
				var nullResult = g.NullValue.c;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (short)(col1[r] % (sbyte)col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (short)(col1[r] % (sbyte)col2[r]);
				}
			}
		}

		/// <summary>
		/// The int remainder always lies in -127..127, so the sbyte cast keeps it: -100 % 7.2m uses
		/// 7 and gives -2.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, decimal[] col2, sbyte[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DecimalValue : 0;
				var nullResult = g.NullValue.SByteValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (sbyte)(col1[r] % (sbyte)col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (sbyte)(col1[r] % (sbyte)col2[r]);
				}
			}
		}

		/// <summary>
		/// A non-negative remainder converts unchanged: 50 % 8m gives 2. In an unchecked context a
		/// negative one wraps, so -1 becomes 255.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, decimal[] col2, byte[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DecimalValue : 0;
				var nullResult = g.NullValue.ByteValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (byte)(col1[r] % (sbyte)col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (byte)(col1[r] % (sbyte)col2[r]);
				}
			}
		}

		/// <summary>
		/// The int remainder becomes a char code unit: 70 % 8m stores code 6.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, decimal[] col2, char[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DecimalValue : 0;
				var nullResult = g.NullValue.CharValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (char)(col1[r] % (sbyte)col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (char)(col1[r] % (sbyte)col2[r]);
				}
			}
		}

		/// <summary>
		/// The stored double is always a whole number, because the divisor was truncated: 7 % 2.5m
		/// uses 2 and stores 1.0.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, decimal[] col2, double[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DecimalValue : 0;
				var nullResult = g.NullValue.DoubleValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = col1[r] % (sbyte)col2[r];
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = col1[r] % (sbyte)col2[r];
				}
			}
		}

		/// <summary>
		/// Integer remainders in -127..127 convert to float exactly.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, decimal[] col2, float[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DecimalValue : 0;
				var nullResult = g.NullValue.SingleValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (float)(col1[r] % (sbyte)col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (float)(col1[r] % (sbyte)col2[r]);
				}
			}
		}

		/// <summary>
		/// The cast is exact, but the divisor was truncated first, so 7 % 2.5m yields 1m, not the
		/// 2m a decimal remainder would give.
		/// </summary>
		internal override void ComputeRemainder(sbyte[] col1, decimal[] col2, decimal[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.SByteValue : (sbyte)0;
				var rightNull = rightNullable ? f[1].NullValue.DecimalValue : 0;
				var nullResult = g.NullValue.DecimalValue;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (decimal)(col1[r] % (sbyte)col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (decimal)(col1[r] % (sbyte)col2[r]);
				}
			}
		}

		/// <summary>
		/// The byte widens to long. Because the dividend is in 0..255, the remainder also lies in
		/// 0..255: 200 % 7L gives 4. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void ComputeRemainder(byte[] col1, long[] col2, long[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.ByteValue : (byte)0;
				var rightNull = rightNullable ? f[1].NullValue.Int64Value : 0;
				var nullResult = g.NullValue.Int64Value;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = col1[r] % col2[r];
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = col1[r] % col2[r];
				}
			}
		}

		/// <summary>
		/// The remainder stays in 0..255, so the int cast never changes it. A divisor of
		/// long.MinValue returns the dividend unchanged.
		/// </summary>
		internal override void ComputeRemainder(byte[] col1, long[] col2, int[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.ByteValue : (byte)0;
				var rightNull = rightNullable ? f[1].NullValue.Int64Value : 0;
				var nullResult = g.NullValue.b;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (int)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (int)(col1[r] % col2[r]);
				}
			}
		}

		/// <summary>
		/// The same 0..255 range makes the short cast lossless. The sign follows the dividend, so
		/// 255 % -10L gives 5.
		/// </summary>
		internal override void ComputeRemainder(byte[] col1, long[] col2, short[] col3, int count)
		{
			if (akj)
			{
				var leftNullable = f[0].AllowNull;
				var rightNullable = f[1].AllowNull;
				var leftNull = leftNullable ? f[0].NullValue.ByteValue : (byte)0;
				var rightNull = rightNullable ? f[1].NullValue.Int64Value : 0;
				var nullResult = g.NullValue.c;

				for (var r = 0; r < count && !akk; r++)
				{
					if ((leftNullable && leftNull == col1[r]) || (rightNullable && rightNull == col2[r]))
					{
						col3[r] = nullResult;
					}
					else
					{
						col3[r] = (short)(col1[r] % col2[r]);
					}
				}
			}
			else
			{
				for (var r = 0; r < count && !akk; r++)
				{
					col3[r] = (short)(col1[r] % col2[r]);
				}
			}
		}
	}
}
