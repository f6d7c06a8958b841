/*
 * Computes, row by row, the remainder of an int left column divided by a right column of type
 * long, int, short, sbyte, byte or char, and stores it in a result array whose element type is
 * chosen by the overload. Every overload has the same shape: it reads the shared _allowNull flag,
 * the two operand columns in _columns and _resultColumn, then runs either a plain loop or a loop
 * that writes the result column's null sentinel whenever an operand equals its own column's null
 * sentinel. The remainder is always computed in integer arithmetic first and converted afterwards,
 * so the result type decides whether a value is truncated, wrapped or rounded. Only rows 0 to
 * count-1 are read or written.
 */
namespace C1.DataEngine
{
	using System.Reflection;
	using SmartAssembly.Attributes;

	/// <summary>
	/// Modulus operator over typed column arrays. Each Op overload fills one (left, right, result)
	/// type slot of the base operation, so the element types of the arrays passed in select the
	/// implementation. Every overload below takes int[] as its left operand, and _columns[0] and
	/// _columns[1] describe the left and right operands in that order.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Int by long into byte. The remainder is taken in 64-bit arithmetic and then cut to its
		/// low 8 bits.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			// _allowNull gates all sentinel handling. When it is false no value counts as null,
			// and a value equal to a column's NullValue is divided like any other.
			if (_allowNull)
			{
				// The per-column flags and sentinels are read once, before the loop, so rows are
				// compared against fixed values.
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				// When a column does not allow null, the fallback 0 is never compared, because the
				// && below short-circuits before the sentinel is read.
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : 0L;
				// Every row with a null operand receives this sentinel, whatever the other operand
				// holds.
				byte resultNull = _resultColumn.NullValue.byteValue;
				for (int row = 0; row < count; row++)
				{
					// A row is null if either side matches its sentinel. Because the remainder is
					// skipped for such rows, a right sentinel of 0 yields the null result instead
					// of a DivideByZeroException.
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						// int % long is computed as long, with the sign of the dividend. For
						// example, 1000 % 5000 = 1000, which becomes (byte)232, and -7 % 3 = -1,
						// which becomes 255. A zero divisor in a non-null row throws
						// DivideByZeroException.
						res[row] = (byte)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				// Without null handling every row is divided, so a zero anywhere in the first
				// count divisors throws.
				for (int row = 0; row < count; row++)
				{
					res[row] = (byte)(col1[row] % col2[row]);
				}
			}
		}

		internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : 0L;
				// The result sentinel is read as a char to match the result array.
				char resultNull = _resultColumn.NullValue.charValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (char)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (char)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by long into double. The remainder's magnitude never exceeds the dividend's, so it
		/// stays within int range and converts to double exactly.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : 0L;
				double resultNull = _resultColumn.NullValue.doubleValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						// The implicit long-to-double conversion needs no cast. The division is
						// still done on integers, so a zero divisor throws rather than giving NaN.
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by long into float. float holds integers exactly only up to 2^24, so large
		/// remainders round. For example, 16777217 % 100000000 = 16777217 is stored as 16777216f.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : 0L;
				float resultNull = _resultColumn.NullValue.floatValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						// The long remainder converts implicitly to float, and this is where the
						// rounding happens.
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by long into decimal. The long remainder converts exactly.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : 0L;
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (decimal)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (decimal)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by int into long. The remainder is computed in 32 bits and then widened, so the
		/// stored value is exact.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : 0;
				long resultNull = _resultColumn.NullValue.longValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						// The cast applies after the int remainder, so no 64-bit division takes
						// place.
						res[row] = (long)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (long)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by int into int, with no conversion at all. The result takes the sign of the
		/// dividend: -7 % 3 = -1, and 7 % -3 = 1.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : 0;
				int resultNull = _resultColumn.NullValue.intValue;
				for (int row = 0; row < count; row++)
				{
					// Both sentinels are ints here, so the comparisons need no promotion.
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by int into short. The remainder can reach about 2^31 in magnitude, so the cast
		/// keeps only its low 16 bits. For example, 70000 % 100000 = 70000 becomes 4464, which is
		/// 70000 - 65536.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : 0;
				short resultNull = _resultColumn.NullValue.shortValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (short)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (short)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by int into sbyte. The low 8 bits are read as signed: 200 % 1000 = 200 becomes -56.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : 0;
				sbyte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (sbyte)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (sbyte)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by int into byte. The low 8 bits are read as unsigned: -1 becomes 255, and 300 %
		/// 1000 = 300 becomes 44.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : 0;
				byte resultNull = _resultColumn.NullValue.byteValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (byte)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (byte)(col1[row] % col2[row]);
				}
			}
		}

		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : 0;
				char resultNull = _resultColumn.NullValue.charValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (char)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (char)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by int into double. Every int value is representable in double, so the stored
		/// remainder is exact.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : 0;
				double resultNull = _resultColumn.NullValue.doubleValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by int into float. Remainders above 2^24 in magnitude round to the nearest float, as
		/// in the int-by-long float case.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : 0;
				float resultNull = _resultColumn.NullValue.floatValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by int into decimal. The remainder converts exactly.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : 0;
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (decimal)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (decimal)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by short into long. The short divisor is promoted to int, and the int remainder
		/// widens to long implicitly, so the code needs no cast.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				// The sentinel keeps the column's short type. Comparing it with a short element
				// promotes both sides to int, so a row matches only on an equal value.
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				long resultNull = _resultColumn.NullValue.longValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by short into int. The result's magnitude is below |divisor|, which is at most
		/// 32768, so it always lies between -32767 and 32767.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				int resultNull = _resultColumn.NullValue.intValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by short into short. Because |remainder| &lt; |divisor| ≤ 32768, the short cast
		/// never changes the value. For example, 100000 % -32768 = 1696.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				short resultNull = _resultColumn.NullValue.shortValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (short)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (short)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by short into sbyte. The remainder can exceed sbyte range and wraps: 200 % 300 = 200
		/// becomes -56.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				sbyte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (sbyte)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (sbyte)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by short into byte. Negative remainders wrap: -5 % 10 = -5 becomes 251.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				byte resultNull = _resultColumn.NullValue.byteValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (byte)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (byte)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by short into char. Negative remainders wrap: -5 % 10 becomes 65531.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				char resultNull = _resultColumn.NullValue.charValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (char)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (char)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by short into double. The remainder is at most 32767 in magnitude and converts
		/// exactly.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				double resultNull = _resultColumn.NullValue.doubleValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by short into float. The remainder stays far below 2^24, so float stores it exactly
		/// here, unlike in the int-divisor overloads.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				float resultNull = _resultColumn.NullValue.floatValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by short into decimal. The conversion is exact.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (decimal)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (decimal)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by sbyte into long. The sbyte divisor is promoted to int, and the remainder lies
		/// between -127 and 127.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				// The fallback is cast to sbyte so that both branches of the conditional share the
				// column's type.
				sbyte rightNull = rightAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long resultNull = _resultColumn.NullValue.longValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (long)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (long)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by sbyte into int. A divisor of -128 still gives a remainder no larger than 127 in
		/// magnitude, for example 1000 % -128 = 104.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte rightNull = rightAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int resultNull = _resultColumn.NullValue.intValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by sbyte into short. The remainder always fits in a short, so the cast only changes
		/// the type.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte rightNull = rightAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short resultNull = _resultColumn.NullValue.shortValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (short)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (short)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by sbyte into sbyte. Since |remainder| ≤ 127, the cast never wraps, even for a
		/// divisor of -128.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte rightNull = rightAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (sbyte)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (sbyte)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by sbyte into byte. Only negative remainders are affected by the cast, and they
		/// wrap: -5 % 7 = -5 becomes 251.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte rightNull = rightAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte resultNull = _resultColumn.NullValue.byteValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (byte)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (byte)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by sbyte into char. A negative remainder wraps into the high range: -1 becomes
		/// 65535.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte rightNull = rightAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char resultNull = _resultColumn.NullValue.charValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (char)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (char)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by sbyte into double. The conversion is exact, and a zero divisor still throws
		/// because the division is integral.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte rightNull = rightAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double resultNull = _resultColumn.NullValue.doubleValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by sbyte into float. Values up to 127 in magnitude convert exactly.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte rightNull = rightAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float resultNull = _resultColumn.NullValue.floatValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by sbyte into decimal. The conversion is exact.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte rightNull = rightAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (decimal)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (decimal)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by byte into long. The byte divisor (0 to 255) is promoted to int, so the remainder
		/// lies between -254 and 254.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				// The byte sentinel is compared with byte elements after both are promoted to int.
				byte rightNull = rightAllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				long resultNull = _resultColumn.NullValue.longValue;
				for (int row = 0; row < count; row++)
				{
					// If the right column allows null and its sentinel is 0, rows whose divisor is
					// 0 produce resultNull instead of throwing.
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (long)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (long)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by byte into int. The sign comes from the dividend only, because a byte divisor is
		/// never negative: -300 % 7 = -6.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				byte rightNull = rightAllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				int resultNull = _resultColumn.NullValue.intValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by byte into short. The remainder always fits, so the cast never wraps.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				byte rightNull = rightAllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				short resultNull = _resultColumn.NullValue.shortValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (short)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (short)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by byte into sbyte. Remainders from 128 to 254 wrap: 200 % 255 = 200 becomes -56.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				byte rightNull = rightAllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (sbyte)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (sbyte)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by byte into byte. Positive remainders, at most 254, fit, while negative ones wrap:
		/// -6 becomes 250.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				byte rightNull = rightAllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				byte resultNull = _resultColumn.NullValue.byteValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (byte)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (byte)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by byte into char. Negative remainders wrap into the high range: -6 becomes 65530.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				byte rightNull = rightAllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				char resultNull = _resultColumn.NullValue.charValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (char)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (char)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by byte into double. The conversion is exact.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				byte rightNull = rightAllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				double resultNull = _resultColumn.NullValue.doubleValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by byte into float. The conversion is exact for every possible remainder.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				byte rightNull = rightAllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				float resultNull = _resultColumn.NullValue.floatValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by byte into decimal. The conversion is exact.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				byte rightNull = rightAllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (decimal)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (decimal)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by char into long. The char divisor is promoted to its code value (0 to 65535), so
		/// the remainder lies between -65534 and 65534.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				// The fallback '\0' matches the char type of the sentinel. It is never compared
				// when the right column does not allow null.
				char rightNull = rightAllowNull ? _columns[1].NullValue.charValue : '\0';
				long resultNull = _resultColumn.NullValue.longValue;
				for (int row = 0; row < count; row++)
				{
					// A right sentinel of '\0' makes rows with a zero divisor null rather than
					// throwing.
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (long)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (long)(col1[row] % col2[row]);
				}
			}
		}

		/// <summary>
		/// Int by char into int. The remainder needs no conversion: 100000 % 'A' (65) = 30.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				char rightNull = rightAllowNull ? _columns[1].NullValue.charValue : '\0';
				int resultNull = _resultColumn.NullValue.intValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = col1[row] % col2[row];
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = col1[row] % col2[row];
				}
			}
		}

		/// <summary>
		/// Int by char into short. Remainders above 32767 wrap: 40000 % 50000 = 40000 becomes
		/// -25536.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull;
				bool rightAllowNull = _columns[1].AllowNull;
				int leftNull = leftAllowNull ? _columns[0].NullValue.intValue : 0;
				char rightNull = rightAllowNull ? _columns[1].NullValue.charValue : '\0';
				short resultNull = _resultColumn.NullValue.shortValue;
				for (int row = 0; row < count; row++)
				{
					if (leftAllowNull && leftNull == col1[row] || rightAllowNull && rightNull == col2[row])
					{
						res[row] = resultNull;
					}
					else
					{
						res[row] = (short)(col1[row] % col2[row]);
					}
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					res[row] = (short)(col1[row] % col2[row]);
				}
			}
		}
	}
}
