/*
 * Adds two typed column buffers element by element into a result buffer. There is one overload for
 * each pairing of operand element types and result element type, and the compiler picks it from
 * the argument array types. Every overload follows one pattern. When nulls are enabled, it reads
 * the sentinel null values of both operand columns and the result column once. It then writes the
 * result sentinel for any row where an operand that permits nulls holds its sentinel, and writes
 * the sum everywhere else; when nulls are disabled, it adds every row without checks. The sum is
 * computed in the wider operand type under C# numeric promotion and then converted to the result
 * type, and the null flag and the three columns come from the base operation and must be set
 * before any call.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	#region additon

	/// <summary>
	/// Addition operation on binary columns.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		#region Unboxed operations

		// Byte Double
		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			// _allowNull chooses between the checking loop and the plain loop below. When it is
			// false, sentinel values in the inputs are added like any other number instead of
			// being carried through as null.
			if (_allowNull)
			{
				// Each operand's own AllowNull flag is read separately, so a column that does not
				// permit nulls is never tested for its sentinel, even when the other column is.
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				// For a column that does not permit nulls the sentinel falls back to zero. The
				// allow flag in the row test short-circuits first, so a real zero in such a column
				// is still added and not treated as null.
				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double null2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				// The result column's sentinel is read once, outside the loop, and is written for
				// a null row whichever operand caused it.
				double resultNullValue = _resultColumn.NullValue.doubleValue;

				// Only the first count elements are processed, and all three arrays must hold at
				// least count elements or indexing throws IndexOutOfRangeException. A count of
				// zero or less leaves res unchanged.
				for (int i = 0; i < count; i++)
				{
					// && binds tighter than ||, so a row is null when column 1 permits nulls and
					// holds its sentinel, or when column 2 does. For example, with allow1 true and
					// null1 = 0, a row with col1 = 0 and col2 = 4.5 gets the result sentinel.
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The byte is promoted to double before adding, so 200 + 0.5 gives 200.5
						// with no narrowing.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				// The arithmetic matches the checking branch, without the per-row sentinel tests.
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Double
		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double null2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				float resultNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The sum is computed in double and rounded to float, so digits beyond
						// float's precision are lost; 1 + 0.123456789 becomes roughly 1.1234568f.
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Double
		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double null2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The inner double cast leaves the double sum unchanged. Converting that
						// double to decimal throws OverflowException when the sum is NaN, infinite
						// or beyond decimal's range, for example when col2 holds double.MaxValue.
						res[i] = (decimal)(double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					// An OverflowException here ends the loop at that row, so earlier rows keep
					// their new values and later rows are left as they were.
					res[i] = (decimal)(double)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Single
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				// The float sentinel is matched by exact float equality against each col2 value.
				float null2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				long resultNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// A byte plus a float is evaluated in float, and the cast to long
						// truncates toward zero. For example, 3 + 2.7f gives 5.7f, stored as 5,
						// and 3 + -2.7f gives 0.3f, stored as 0.
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Single
		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				float null2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				int resultNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The float sum truncates toward zero as in the long overload; 250 + 0.99f
						// gives 250.99f, stored as 250.
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Single
		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				float null2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				short resultNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The float sum is truncated to short, so 100 + 27.5f gives 127.5f, stored
						// as 127.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Single
		internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				float null2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// sbyte holds -128 to 127, and 100 + 27.9f truncates to 127. The language
						// leaves unspecified the result of converting a float outside that range
						// in an unchecked context.
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Single
		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				float null2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The float sum truncates into byte's 0 to 255 range; 254 + 1.5f gives
						// 255.5f, stored as 255.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Single
		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				float null2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				char resultNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The float sum is truncated to a UTF-16 code unit, so 60 + 5.2f gives
						// 65.2f, stored as 'A' (65).
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Single
		internal override void Op(byte[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				float null2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The addition happens in float and only the float sum is widened, so
						// float rounding carries through: 1 + 0.1f widens to about 1.10000002384,
						// not 1.1.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		// Byte Single
		internal override void Op(byte[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				float null2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				float resultNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The cast has no effect, since a byte plus a float is already a float.
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Single
		internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				float null2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Converting float to decimal throws OverflowException on NaN or infinity,
						// or on a magnitude above decimal's maximum of about 7.9e28, which float
						// values can reach. For example, it throws when col2 holds
						// float.PositiveInfinity.
						res[i] = (decimal)(float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(float)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Decimal
		internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				// A decimal sentinel matches by decimal equality, which ignores scale, so 1.0m and
				// 1.00m compare equal.
				decimal null2 = allow2 ? _columns[1].NullValue.decimalValue : 0;
				long resultNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The byte is promoted to decimal, and the decimal sum converts to long by
						// truncating toward zero; 3 + 2.9m gives 5.9m, stored as 5. This
						// conversion throws OverflowException when the truncated value lies
						// outside long's range, whatever the checked context.
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Decimal
		internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal null2 = allow2 ? _columns[1].NullValue.decimalValue : 0;
				int resultNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The sum truncates toward zero, so 10 + -0.5m gives 9.5m, stored as 9. A
						// sum outside int's range throws OverflowException and stops the loop at
						// that row.
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Decimal
		internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal null2 = allow2 ? _columns[1].NullValue.decimalValue : 0;
				short resultNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The same decimal-to-integer rule applies with short's range of -32768 to
						// 32767, so 255 + 32600m = 32855m throws.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Decimal
		internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal null2 = allow2 ? _columns[1].NullValue.decimalValue : 0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// 255 + -200m = 55m fits and becomes 55, while 100 + 28m = 128m exceeds
						// sbyte's maximum of 127 and throws OverflowException.
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Decimal
		internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal null2 = allow2 ? _columns[1].NullValue.decimalValue : 0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Only sums from 0 through 255 after truncation succeed. 255 + 0.7m =
						// 255.7m truncates to 255, while 255 + 1m throws.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Decimal
		internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal null2 = allow2 ? _columns[1].NullValue.decimalValue : 0;
				char resultNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// A decimal converts to char through the same range-checked truncation,
						// giving a code unit from 0 to 65535; 65 + 0.4m becomes 'A'.
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Decimal
		internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal null2 = allow2 ? _columns[1].NullValue.decimalValue : 0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Converting decimal to double rounds to the nearest double and never
						// throws, since every decimal lies inside double's range. For example, 1 +
						// 0.1m is exact in decimal but becomes the nearest double to 1.1.
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Decimal
		internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal null2 = allow2 ? _columns[1].NullValue.decimalValue : 0;
				float resultNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Converting decimal to float also rounds without throwing, and digits
						// beyond float's precision are lost.
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}

		// Byte Decimal
		internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				byte null1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal null2 = allow2 ? _columns[1].NullValue.decimalValue : 0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The sum is already decimal, and decimal addition throws
						// OverflowException only when the result exceeds decimal's range, as when
						// col2 is near decimal.MaxValue.
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int64
		internal override void Op(char[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				long null2 = allow2 ? _columns[1].NullValue.longValue : 0;
				long resultNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The char is widened to its UTF-16 code value as a long, so 'A' (65) + 10
						// gives 75. Long addition wraps at long's limits unless the build enables
						// overflow checking.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		// Char Int64
		internal override void Op(char[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				long null2 = allow2 ? _columns[1].NullValue.longValue : 0;
				int resultNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The long sum is narrowed to int, which keeps the low 32 bits when
						// unchecked, so 'A' (65) + 4294967296 (2^32) gives 65.
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int64
		internal override void Op(char[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				long null2 = allow2 ? _columns[1].NullValue.longValue : 0;
				short resultNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Narrowing keeps the low 16 bits when unchecked: 'A' (65) + 65536 gives
						// 65601, stored as 65.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int64
		internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				long null2 = allow2 ? _columns[1].NullValue.longValue : 0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Narrowing keeps the low 8 bits as a signed value when unchecked: 'A'
						// (65) + 63 gives 128, stored as -128.
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int64
		internal override void Op(char[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				long null2 = allow2 ? _columns[1].NullValue.longValue : 0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Narrowing keeps the low 8 bits as an unsigned value when unchecked: 'A'
						// (65) + 200 gives 265, stored as 9.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int64
		internal override void Op(char[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				long null2 = allow2 ? _columns[1].NullValue.longValue : 0;
				char resultNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int64
		internal override void Op(char[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				long null2 = allow2 ? _columns[1].NullValue.longValue : 0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The explicit long cast on the char matches the implicit promotion. The
						// long sum then converts to double, which is exact only up to 2^53 in
						// magnitude, so 'A' + 2^53 rounds to a neighbouring representable double.
						res[i] = (long)col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)col1[i] + col2[i];
				}
			}
		}

		// Char Int64
		internal override void Op(char[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				long null2 = allow2 ? _columns[1].NullValue.longValue : 0;
				float resultNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Converting long to float keeps about 24 bits of precision: 'A' (65) +
						// 16777152 gives 16777217 (2^24 + 1), stored as 16777216f.
						res[i] = (long)col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)col1[i] + col2[i];
				}
			}
		}

		// Char Int64
		internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				long null2 = allow2 ? _columns[1].NullValue.longValue : 0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Converting long to decimal is exact and cannot overflow, since every
						// long fits within decimal's range.
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					// The addition is done in long before converting, so when unchecked it can
					// wrap before the exact decimal conversion sees the result.
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int32
		internal override void Op(char[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				int null2 = allow2 ? _columns[1].NullValue.intValue : 0;
				long resultNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// A char and an int add as int, and only the int result widens to long, so
						// the addition can wrap before widening. 'A' (65) + int.MaxValue becomes a
						// negative int when unchecked before it reaches res.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		// Char Int32
		internal override void Op(char[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				int null2 = allow2 ? _columns[1].NullValue.intValue : 0;
				int resultNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// A char plus an int is already an int, so no conversion is needed; 'A' +
						// 1 stores 66.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		// Char Int32
		internal override void Op(char[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				int null2 = allow2 ? _columns[1].NullValue.intValue : 0;
				short resultNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Narrowing keeps the low 16 bits when unchecked: 65 + 32703 gives 32768,
						// stored as -32768.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int32
		internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				int null2 = allow2 ? _columns[1].NullValue.intValue : 0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// 'A' (65) + -193 gives -128, which fits exactly. Sums outside -128 to 127
						// keep only their low 8 bits when unchecked.
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int32
		internal override void Op(char[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				int null2 = allow2 ? _columns[1].NullValue.intValue : 0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// 'A' (65) + 190 gives 255, the largest value that fits. Higher sums wrap
						// modulo 256 when unchecked, so a sum of 256 stores 0.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int32
		internal override void Op(char[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				int null2 = allow2 ? _columns[1].NullValue.intValue : 0;
				char resultNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// An int sum from 0 to 65535 maps directly to a code unit: 'a' (97) + -32
						// gives 'A'.
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int32
		internal override void Op(char[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				int null2 = allow2 ? _columns[1].NullValue.intValue : 0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The int sum converts to double exactly, since every int is
						// representable, but any int overflow from the addition has already
						// happened.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		// Char Int32
		internal override void Op(char[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				int null2 = allow2 ? _columns[1].NullValue.intValue : 0;
				float resultNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Converting int to float rounds beyond 24 bits of precision: 'A' (65) +
						// 33554368 gives 33554433, stored as 33554432f.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		// Char Int32
		internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				int null2 = allow2 ? _columns[1].NullValue.intValue : 0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The int sum converts to decimal exactly.
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int16
		internal override void Op(char[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				short null2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				long resultNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Both operands promote to int, so the sum ranges from -32768 to 98302 and
						// cannot overflow before widening to long.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		// Char Int16
		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				short null2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				int resultNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// The int sum is stored unchanged; 'A' (65) + -100 gives -35.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		// Char Int16
		internal override void Op(char[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				short null2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				short resultNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// Sums above 32767 keep their low 16 bits when unchecked, so 65535 + 1
						// gives 65536, stored as 0.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		// Char Int16
		internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;

				char null1 = allow1 ? _columns[0].NullValue.charValue : (char)0;
				short null2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (allow1 && null1 == col1[i] || allow2 && null2 == col2[i])
					{
						res[i] = resultNullValue;
					}
					else
					{
						// A space (32) + -200 gives -168, which lies outside sbyte's range and is
						// stored as 88 when unchecked. 'A' (65) + 62 gives 127 and fits.
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					// The same narrowing applies row by row with no sentinel checks, so every one
					// of the first count rows of res is overwritten.
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		#endregion
	}

	#endregion
}
