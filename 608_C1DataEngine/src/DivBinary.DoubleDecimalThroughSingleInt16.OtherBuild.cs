/*
 * Element-wise division over parallel column arrays: each Divide overload divides col1[j] by
 * col2[j] for every j below count and stores the quotient, converted to the element type of res,
 * in res[j]. The overloads differ only in operand and result types: a double left operand with a
 * decimal right operand, or a float left operand with a long, int or short right operand. When
 * NeedsToHandleNulls is set, each operand is compared with its argument's NullValue sentinel, and
 * a match writes the result column's sentinel instead of a quotient. Every row first polls
 * IsCancelled, so a cancelled call returns with only the rows before it written.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Each overload reads the null flags and sentinels from Args[0], Args[1] and Result once,
	/// before its loop, so a change to them during a call is not seen by that call.
	/// </summary>
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// The decimal divisor is converted to double and the division runs in double, so a zero
		/// divisor gives infinity or NaN rather than a DivideByZeroException. The long cast then
		/// truncates toward zero: 7.0 / 2M is 3.5 and stores 3, and -7.0 / 2M stores -3.
		/// </summary>
		internal override void Divide(double[] col1, decimal[] col2, long[] res, int count)
		{
			// This null-aware path runs only when NeedsToHandleNulls is true; the else branch
			// below does no sentinel comparisons at all.
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				// The 0.0 and 0.0M fallbacks are placeholders. When AllowNull is false, the && in
				// the row test short-circuits before the sentinel is compared, so a genuine zero
				// is never taken for null.
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.DoubleValue : 0.0;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.DecimalValue : 0.0M;
				// The sentinel written for a null row comes from the result column, not from
				// either input.
				var nullv = Result.NullValue.Int64Value;
				int j = 0;
				while (j < count)
				{
					// Cancellation is checked before each row, so res[0..j-1] holds results and
					// the entries from j onward are left as they were.
					if (IsCancelled) return;

					// Either operand matching its own sentinel makes the row null. For example,
					// with Args[1] nullable and a sentinel of -1M, a divisor of -1M yields nullv
					// and no division is done.
					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						// This is the same conversion and truncation as the no-null path, so
						// non-null rows get identical values on both paths.
						res[j] = (long)(col1[j] / (double)col2[j]);
					}
					j++;
				}
			}
			else
			{
				// In the no-null path every row is divided, including values that happen to equal
				// a sentinel.
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (long)(col1[j] / (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// This uses the same double arithmetic as the long overload, truncated to int. The cast
		/// does not clamp: C# leaves an out-of-range double-to-int conversion unspecified in an
		/// unchecked context.
		/// </summary>
		internal override void Divide(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.DoubleValue : 0.0;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.DecimalValue : 0.0M;
				var nullv = Result.NullValue.Int32Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					// Each side is tested only when its argument allows nulls, so a non-nullable
					// column never sends a row to the null branch.
					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (int)(col1[j] / (double)col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (int)(col1[j] / (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The quotient is computed in double and truncated toward zero to short; for example,
		/// 100.9 / 4M is 25.225 and stores 25.
		/// </summary>
		internal override void Divide(double[] col1, decimal[] col2, short[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.DoubleValue : 0.0;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.DecimalValue : 0.0M;
				var nullv = Result.NullValue.Int16Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (short)(col1[j] / (double)col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (short)(col1[j] / (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The double quotient is truncated toward zero into sbyte; for example, -9.0 / 2M is -4.5
		/// and stores -4.
		/// </summary>
		internal override void Divide(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.DoubleValue : 0.0;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.DecimalValue : 0.0M;
				var nullv = Result.NullValue.SByteValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (sbyte)(col1[j] / (double)col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (sbyte)(col1[j] / (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The fraction of the double quotient is dropped for the byte result; for example, 255.9 /
		/// 1M stores 255.
		/// </summary>
		internal override void Divide(double[] col1, decimal[] col2, byte[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.DoubleValue : 0.0;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.DecimalValue : 0.0M;
				var nullv = Result.NullValue.ByteValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (byte)(col1[j] / (double)col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (byte)(col1[j] / (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The truncated double quotient is stored as a UTF-16 code unit; for example, 130.0 / 2M
		/// is 65.0, which becomes 'A'.
		/// </summary>
		internal override void Divide(double[] col1, decimal[] col2, char[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.DoubleValue : 0.0;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.DecimalValue : 0.0M;
				var nullv = Result.NullValue.CharValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					// The null test is the same as in the numeric overloads; only the sentinel
					// type, CharValue, differs.
					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (char)(col1[j] / (double)col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (char)(col1[j] / (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The result keeps full double precision, and the outer cast changes nothing. A zero
		/// divisor stores positive or negative infinity, or NaN for 0.0 / 0M.
		/// </summary>
		internal override void Divide(double[] col1, decimal[] col2, double[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.DoubleValue : 0.0;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.DecimalValue : 0.0M;
				// The double sentinel from Result is stored unchanged for null rows.
				var nullv = Result.NullValue.DoubleValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (double)(col1[j] / (double)col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (double)(col1[j] / (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The division runs in double and then narrows to float, rounding to about seven
		/// significant digits; a quotient beyond float's range becomes infinity.
		/// </summary>
		internal override void Divide(double[] col1, decimal[] col2, float[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.DoubleValue : 0.0;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.DecimalValue : 0.0M;
				var nullv = Result.NullValue.SingleValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (float)(col1[j] / (double)col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (float)(col1[j] / (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The division runs in double and the result is converted to decimal. That conversion
		/// throws OverflowException for NaN, infinity or a magnitude beyond decimal's range, so a
		/// zero divisor in a non-null row ends the call with an exception and res only partly
		/// filled.
		/// </summary>
		internal override void Divide(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.DoubleValue : 0.0;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.DecimalValue : 0.0M;
				// Null rows receive the decimal sentinel directly, without any conversion.
				var nullv = Result.NullValue.DecimalValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (decimal)(col1[j] / (double)col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (decimal)(col1[j] / (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// C# converts the long divisor to float, so the division runs in single precision, and
		/// divisors above 2^24 in magnitude may be rounded first (16777217 becomes 16777216f). The
		/// float quotient is truncated toward zero: 7.5f / 2 gives 3.75f and stores 3.
		/// </summary>
		internal override void Divide(float[] col1, long[] col2, long[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				// The float sentinel is compared with ==, so only an exactly equal col1 value
				// marks the row null.
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int64Value : 0L;
				var nullv = Result.NullValue.Int64Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						// A zero divisor gives a float infinity or NaN here, with no exception,
						// before the long cast.
						res[j] = (long)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (long)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The single-precision quotient is truncated to int; for example, 10f / 3 is about
		/// 3.3333333f and stores 3.
		/// </summary>
		internal override void Divide(float[] col1, long[] col2, int[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int64Value : 0L;
				var nullv = Result.NullValue.Int32Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (int)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (int)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated toward zero to short; for example, -1.5f / 1 stores -1.
		/// </summary>
		internal override void Divide(float[] col1, long[] col2, short[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int64Value : 0L;
				var nullv = Result.NullValue.Int16Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (short)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (short)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to sbyte; for example, 127.9f / 1 stores 127.
		/// </summary>
		internal override void Divide(float[] col1, long[] col2, sbyte[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int64Value : 0L;
				var nullv = Result.NullValue.SByteValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (sbyte)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (sbyte)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to byte; for example, 9f / 2 is 4.5f and stores 4.
		/// </summary>
		internal override void Divide(float[] col1, long[] col2, byte[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int64Value : 0L;
				var nullv = Result.NullValue.ByteValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (byte)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (byte)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The truncated float quotient becomes a char code; for example, 194f / 2 is 97f and
		/// stores 'a'.
		/// </summary>
		internal override void Divide(float[] col1, long[] col2, char[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int64Value : 0L;
				var nullv = Result.NullValue.CharValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (char)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (char)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The division happens in float and the quotient is widened to double only afterwards, so
		/// the stored value carries float precision: 1f / 3 stores 0.3333333432674408, not
		/// 0.3333333333333333.
		/// </summary>
		internal override void Divide(float[] col1, long[] col2, double[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int64Value : 0L;
				var nullv = Result.NullValue.DoubleValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						// No cast is written because float widens to double implicitly.
						res[j] = col1[j] / col2[j];
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = col1[j] / col2[j];
				}
			}
		}

		/// <summary>
		/// With float in and float out, the (float) cast on a float quotient changes nothing.
		/// </summary>
		internal override void Divide(float[] col1, long[] col2, float[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int64Value : 0L;
				var nullv = Result.NullValue.SingleValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (float)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (float)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is converted to decimal; infinity or NaN from a zero divisor makes
		/// that conversion throw OverflowException.
		/// </summary>
		internal override void Divide(float[] col1, long[] col2, decimal[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int64Value : 0L;
				var nullv = Result.NullValue.DecimalValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (decimal)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (decimal)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The int divisor is converted to float, which is exact only up to 2^24 in magnitude; the
		/// quotient is then truncated toward zero to long.
		/// </summary>
		internal override void Divide(float[] col1, int[] col2, long[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				// The int sentinel is compared with each col2 value as an int, so no float
				// rounding affects the null test on the divisor.
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int32Value : 0;
				var nullv = Result.NullValue.Int64Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (long)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (long)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated toward zero to int; for example, 7f / -2 is -3.5f and
		/// stores -3.
		/// </summary>
		internal override void Divide(float[] col1, int[] col2, int[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int32Value : 0;
				var nullv = Result.NullValue.Int32Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (int)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (int)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to short; for example, 50.5f / 5 is 10.1f and stores 10.
		/// </summary>
		internal override void Divide(float[] col1, int[] col2, short[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int32Value : 0;
				var nullv = Result.NullValue.Int16Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (short)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (short)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to sbyte; for example, -100f / 3 is about -33.333332f
		/// and stores -33.
		/// </summary>
		internal override void Divide(float[] col1, int[] col2, sbyte[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int32Value : 0;
				var nullv = Result.NullValue.SByteValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (sbyte)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (sbyte)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to byte; for example, 200f / 8 is exactly 25f and stores
		/// 25.
		/// </summary>
		internal override void Divide(float[] col1, int[] col2, byte[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int32Value : 0;
				var nullv = Result.NullValue.ByteValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (byte)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (byte)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The truncated float quotient becomes a char code; for example, 98f / 2 is 49f and stores
		/// '1'.
		/// </summary>
		internal override void Divide(float[] col1, int[] col2, char[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int32Value : 0;
				var nullv = Result.NullValue.CharValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (char)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (char)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is widened implicitly; for example, 0.1f / 1 stores
		/// 0.10000000149011612 in the double column.
		/// </summary>
		internal override void Divide(float[] col1, int[] col2, double[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int32Value : 0;
				var nullv = Result.NullValue.DoubleValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = col1[j] / col2[j];
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = col1[j] / col2[j];
				}
			}
		}

		/// <summary>
		/// The quotient is already float, so the result cast is a no-op and infinity from a zero
		/// divisor is stored as is.
		/// </summary>
		internal override void Divide(float[] col1, int[] col2, float[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int32Value : 0;
				var nullv = Result.NullValue.SingleValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (float)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (float)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is converted to decimal, which throws OverflowException for infinity
		/// or NaN.
		/// </summary>
		internal override void Divide(float[] col1, int[] col2, decimal[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int32Value : 0;
				var nullv = Result.NullValue.DecimalValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (decimal)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (decimal)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The short divisor converts to float exactly, since every short fits in float's
		/// significand, so only col1's precision limits the quotient before it is truncated to
		/// long.
		/// </summary>
		internal override void Divide(float[] col1, short[] col2, long[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				// The (short) cast keeps both branches of the conditional short, so nullVal2 has
				// the same type as the column values.
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int16Value : (short)0;
				var nullv = Result.NullValue.Int64Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (long)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (long)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated toward zero to int; for example, 5f / 2 is 2.5f and
		/// stores 2.
		/// </summary>
		internal override void Divide(float[] col1, short[] col2, int[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int16Value : (short)0;
				var nullv = Result.NullValue.Int32Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					// A null on either side wins even when the other operand is valid, so the null
					// row never divides.
					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						res[j] = (int)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (int)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to short; for example, -20f / 6 is about -3.3333333f and
		/// stores -3.
		/// </summary>
		internal override void Divide(float[] col1, short[] col2, short[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int16Value : (short)0;
				var nullv = Result.NullValue.Int16Value;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						// The Int16 sentinel from Result goes into null rows unchanged.
						res[j] = nullv;
					}
					else
					{
						res[j] = (short)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (short)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to sbyte; for example, 63f / 2 is 31.5f and stores 31.
		/// </summary>
		internal override void Divide(float[] col1, short[] col2, sbyte[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int16Value : (short)0;
				var nullv = Result.NullValue.SByteValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						// The sbyte cast drops the fraction; it does not round to nearest.
						res[j] = (sbyte)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (sbyte)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated to byte; for example, 1f / 4 is 0.25f and stores 0.
		/// </summary>
		internal override void Divide(float[] col1, short[] col2, byte[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int16Value : (short)0;
				var nullv = Result.NullValue.ByteValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						// Quotients below 1 in magnitude truncate to 0, the same value a true zero
						// quotient gives.
						res[j] = (byte)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (byte)(col1[j] / col2[j]);
				}
			}
		}

		/// <summary>
		/// The truncated float quotient becomes a char code; for example, 144f / 2 is 72f and
		/// stores 'H'.
		/// </summary>
		internal override void Divide(float[] col1, short[] col2, char[] res, int count)
		{
			if (NeedsToHandleNulls)
			{
				var nullAllowed1 = Args[0].AllowNull;
				var nullAllowed2 = Args[1].AllowNull;
				var nullVal1 = nullAllowed1 ? Args[0].NullValue.SingleValue : 0.0f;
				var nullVal2 = nullAllowed2 ? Args[1].NullValue.Int16Value : (short)0;
				var nullv = Result.NullValue.CharValue;
				int j = 0;
				while (j < count)
				{
					if (IsCancelled) return;

					if ((nullAllowed1 && nullVal1 == col1[j]) || (nullAllowed2 && nullVal2 == col2[j]))
					{
						res[j] = nullv;
					}
					else
					{
						// As in the other char overloads, the cast goes directly from float to
						// char with no intermediate integer type.
						res[j] = (char)(col1[j] / col2[j]);
					}
					j++;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (IsCancelled) return;

					res[j] = (char)(col1[j] / col2[j]);
				}
			}
		}

	}

}
