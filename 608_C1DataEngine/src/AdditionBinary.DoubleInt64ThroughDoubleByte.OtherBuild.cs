/*
 * Adds a column of doubles to a column of integers row by row, and writes each sum into a result
 * array whose element type depends on the overload called. Every overload follows one pattern.
 * When the inherited handleNulls flag is set, a row where either operand equals its column's null
 * sentinel gets the result column's null sentinel instead of a sum; otherwise every row is simply
 * added. The integer operand is widened to double, and the double sum is cast to the result type.
 * The inherited cancelled flag is polled before each row, so a long run can stop early and leave
 * the remaining rows unwritten.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Element-wise addition over typed column buffers. The fields columns, result, handleNulls and
	/// cancelled come from BinaryOperation. In every overload, columns[0] supplies the null
	/// settings for the first array and columns[1] those for the second. The first operand is
	/// always a double array; the second is long, int, short, sbyte or byte.
	/// </summary>
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Double plus long, stored as float. The long is converted to double before the add, so
		/// magnitudes above 2^53 lose low bits even before the float rounding: 9007199254740993
		/// becomes 9007199254740992.0.
		/// </summary>
		internal override void Apply(double[] col1, long[] col2, float[] res, int count)
		{
			// Null-aware path. Nullability flags and sentinels are read once here, not per row, so
			// changes to the column settings during the loop are not seen.
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				// A column that disallows nulls gets a placeholder of 0. It is never compared,
				// because the nullable flag short-circuits the test first, so a real 0 in that
				// column is still added normally.
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int64Value : 0L;
				// The value written for every null row comes from the result column, not from
				// either input, so it need not equal either input's sentinel.
				var nullResult = base.result.NullValue.SingleValue;
				for (var i = 0; i < count; i++)
				{
					// Checked before each row. Returning leaves res[i] and all later entries
					// holding whatever they held before the call.
					if (cancelled)
					{
						return;
					}
					// && binds tighter than ||, so this reads as (first nullable and equal to its
					// sentinel) or (second nullable and equal to its sentinel). A null in either
					// operand makes the row null: with a second sentinel of -1, col2[i] = -1
					// yields nullResult whatever col1[i] holds.
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					// Worked case: 1.25 + 3L promotes to 1.25 + 3.0 = 4.25, which a float holds
					// exactly.
					res[i] = (float)(col1[i] + col2[i]);
				}
				return;
			}
			// Plain path with no null checks. Any sentinel values present in the data are added
			// like ordinary numbers.
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					// break ends the method just as return does in the null-aware path, since
					// nothing follows this loop.
					break;
				}
				res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus long, stored as decimal. The sum is computed in double and then converted.
		/// Converting a NaN, infinite or larger-than-decimal double throws OverflowException, which
		/// leaves the loop with the earlier rows already written.
		/// </summary>
		internal override void Apply(double[] col1, long[] col2, decimal[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int64Value : 0L;
				var nullResult = base.result.NullValue.DecimalValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (decimal)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus int, stored as long. The cast truncates toward zero: 2.9 + 4 = 6.9 stores 6,
		/// and -2.9 + 0 stores -2.
		/// </summary>
		internal override void Apply(double[] col1, int[] col2, long[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int32Value : 0;
				var nullResult = base.result.NullValue.Int64Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					// The add happens in double, so the fraction from col1[i] is dropped only
					// once, after summing: 1.6 + 1.6 cannot occur here, but 1.6 + 1 = 2.6 gives 2,
					// not 1 + 1.
					res[i] = (long)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus int, stored as int. Every int converts to double exactly, so only the double
		/// operand's precision and the final truncation shape the result: 10.99 + 5 stores 15.
		/// </summary>
		internal override void Apply(double[] col1, int[] col2, int[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int32Value : 0;
				var nullResult = base.result.NullValue.Int32Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (int)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus int, stored as short. The double sum is narrowed straight to 16 bits after
		/// truncation: 100.5 + 200 = 300.5 stores 300.
		/// </summary>
		internal override void Apply(double[] col1, int[] col2, short[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int32Value : 0;
				var nullResult = base.result.NullValue.Int16Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus int, stored as sbyte. Only truncated sums from -128 to 127 fit the target:
		/// -0.5 + -3 = -3.5 stores -3, because truncation goes toward zero.
		/// </summary>
		internal override void Apply(double[] col1, int[] col2, sbyte[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int32Value : 0;
				var nullResult = base.result.NullValue.SByteValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus int, stored as byte. Truncated sums from 0 to 255 fit the target: 0.75 + 41
		/// = 41.75 stores 41.
		/// </summary>
		internal override void Apply(double[] col1, int[] col2, byte[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int32Value : 0;
				var nullResult = base.result.NullValue.ByteValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (byte)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus int, stored as char. The sum is first cast to ushort, which yields a 16-bit
		/// code unit, and then relabelled as char: 60.5 + 5 = 65.5 becomes 65, which is 'A'.
		/// </summary>
		internal override void Apply(double[] col1, int[] col2, char[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int32Value : 0;
				var nullResult = base.result.NullValue.CharValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					// The intermediate ushort cast is needed because C# has no arithmetic result
					// type of char. The double goes through an integral type before it can become
					// a char.
					res[i] = (char)(ushort)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (char)(ushort)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus int, stored as double. The cast changes nothing, so the sum is kept exactly
		/// as computed: 0.1 + 2 = 2.1, subject to ordinary double rounding.
		/// </summary>
		internal override void Apply(double[] col1, int[] col2, double[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int32Value : 0;
				var nullResult = base.result.NullValue.DoubleValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (double)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus int, stored as float. The double sum is rounded to single precision: 0.1 + 1
		/// = 1.1 is stored as the nearest float, 1.10000002.
		/// </summary>
		internal override void Apply(double[] col1, int[] col2, float[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int32Value : 0;
				var nullResult = base.result.NullValue.SingleValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (float)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus int, stored as decimal. The conversion happens after the double add, so the
		/// usual double rounding is already in the value. A NaN or out-of-range sum throws
		/// OverflowException partway through the rows.
		/// </summary>
		internal override void Apply(double[] col1, int[] col2, decimal[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int32Value : 0;
				var nullResult = base.result.NullValue.DecimalValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (decimal)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus short, stored as long. The short widens exactly to double, and the sum
		/// truncates toward zero: 7.5 + (-2) = 5.5 stores 5.
		/// </summary>
		internal override void Apply(double[] col1, short[] col2, long[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				// The cast makes both branches short, so secondNull has the same type as the
				// column's elements.
				var secondNull = secondNullable ? base.columns[1].NullValue.Int16Value : (short)0;
				var nullResult = base.result.NullValue.Int64Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (long)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus short, stored as int. This follows the same truncation rule: 0.999 + 0
		/// stores 0, so a fraction alone never reaches the next integer.
		/// </summary>
		internal override void Apply(double[] col1, short[] col2, int[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int16Value : (short)0;
				var nullResult = base.result.NullValue.Int32Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (int)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus short, stored as short. Here the target is no wider than the operand:
		/// 32000.0 + 700 = 32700 still fits, while larger sums do not.
		/// </summary>
		internal override void Apply(double[] col1, short[] col2, short[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int16Value : (short)0;
				var nullResult = base.result.NullValue.Int16Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus short, stored as sbyte. This is a narrow target for a 16-bit operand: 20.25
		/// + 100 = 120.25 stores 120, but 20.25 + 110 falls outside the sbyte range.
		/// </summary>
		internal override void Apply(double[] col1, short[] col2, sbyte[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int16Value : (short)0;
				var nullResult = base.result.NullValue.SByteValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus short, stored as byte. Negative sums fall outside the target range. In
		/// range, 3.5 + 250 = 253.5 stores 253.
		/// </summary>
		internal override void Apply(double[] col1, short[] col2, byte[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int16Value : (short)0;
				var nullResult = base.result.NullValue.ByteValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (byte)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus short, stored as char, through ushort. For example, 0.9 + 97 = 97.9 becomes
		/// 97, which is 'a'.
		/// </summary>
		internal override void Apply(double[] col1, short[] col2, char[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int16Value : (short)0;
				var nullResult = base.result.NullValue.CharValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (char)(ushort)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus short, stored as double. The short is widened exactly, so the only rounding
		/// is the double addition itself.
		/// </summary>
		internal override void Apply(double[] col1, short[] col2, double[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int16Value : (short)0;
				var nullResult = base.result.NullValue.DoubleValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (double)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus short, stored as float. The double sum rounds to single precision; sums
		/// needing more than about 24 significant bits change, for example 16777217.0 + 0 becomes
		/// 16777216.
		/// </summary>
		internal override void Apply(double[] col1, short[] col2, float[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int16Value : (short)0;
				var nullResult = base.result.NullValue.SingleValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (float)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus short, stored as decimal. The throwing behaviour matches the other decimal
		/// overloads: a NaN or out-of-range sum throws OverflowException after earlier rows have
		/// been written.
		/// </summary>
		internal override void Apply(double[] col1, short[] col2, decimal[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.Int16Value : (short)0;
				var nullResult = base.result.NullValue.DecimalValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (decimal)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus sbyte, stored as long. The sbyte widens exactly: 1000.75 + (-128) = 872.75
		/// stores 872.
		/// </summary>
		internal override void Apply(double[] col1, sbyte[] col2, long[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				// The placeholder of 0 is typed as sbyte so that both branches agree. Like the
				// other placeholders, it is only used when the column is nullable.
				var secondNull = secondNullable ? base.columns[1].NullValue.SByteValue : (sbyte)0;
				var nullResult = base.result.NullValue.Int64Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (long)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus sbyte, stored as int. Truncation toward zero means -0.4 + 0 stores 0, not
		/// -1.
		/// </summary>
		internal override void Apply(double[] col1, sbyte[] col2, int[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.SByteValue : (sbyte)0;
				var nullResult = base.result.NullValue.Int32Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (int)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus sbyte, stored as short. Every sbyte fits, so only the double operand can
		/// push a sum out of the 16-bit range.
		/// </summary>
		internal override void Apply(double[] col1, sbyte[] col2, short[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.SByteValue : (sbyte)0;
				var nullResult = base.result.NullValue.Int16Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus sbyte, stored as sbyte. The target matches the second operand's type, but
		/// the double can still move the sum out of range: 100.0 + 100 = 200 does not fit.
		/// </summary>
		internal override void Apply(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.SByteValue : (sbyte)0;
				var nullResult = base.result.NullValue.SByteValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus sbyte, stored as byte. A negative sbyte needs a large enough double to keep
		/// the sum at or above 0: 10.2 + (-5) = 5.2 stores 5.
		/// </summary>
		internal override void Apply(double[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.SByteValue : (sbyte)0;
				var nullResult = base.result.NullValue.ByteValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (byte)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus sbyte, stored as char, through ushort. For example, 40.0 + 8 = 48 becomes
		/// 48, which is '0'.
		/// </summary>
		internal override void Apply(double[] col1, sbyte[] col2, char[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.SByteValue : (sbyte)0;
				var nullResult = base.result.NullValue.CharValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (char)(ushort)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus sbyte, stored as double. The sum is kept exactly as computed: 2.5 + (-1) =
		/// 1.5.
		/// </summary>
		internal override void Apply(double[] col1, sbyte[] col2, double[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.SByteValue : (sbyte)0;
				var nullResult = base.result.NullValue.DoubleValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (double)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus sbyte, stored as float. The sum 0.5 + 3 = 3.5 is exact in float, while
		/// values such as 0.1 + 0 round to the nearest float.
		/// </summary>
		internal override void Apply(double[] col1, sbyte[] col2, float[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.SByteValue : (sbyte)0;
				var nullResult = base.result.NullValue.SingleValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (float)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus sbyte, stored as decimal. The sum is computed in double first, so 0.1 + 1
		/// reaches the conversion already carrying the double's rounding.
		/// </summary>
		internal override void Apply(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.SByteValue : (sbyte)0;
				var nullResult = base.result.NullValue.DecimalValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (decimal)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus byte, stored as long. The byte is never negative, so the second operand only
		/// ever adds 0 to 255: 5.5 + 255 = 260.5 stores 260.
		/// </summary>
		internal override void Apply(double[] col1, byte[] col2, long[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				// A byte column's sentinel is compared to col2[i] after both are promoted, so only
				// an exact byte match marks a row as null.
				var secondNull = secondNullable ? base.columns[1].NullValue.ByteValue : (byte)0;
				var nullResult = base.result.NullValue.Int64Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (long)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus byte, stored as int. For example, -3.7 + 2 = -1.7 stores -1, because
		/// truncation goes toward zero.
		/// </summary>
		internal override void Apply(double[] col1, byte[] col2, int[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.ByteValue : (byte)0;
				var nullResult = base.result.NullValue.Int32Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (int)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus byte, stored as short. Any byte fits in the target, so only the double
		/// operand can push a sum out of range.
		/// </summary>
		internal override void Apply(double[] col1, byte[] col2, short[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.ByteValue : (byte)0;
				var nullResult = base.result.NullValue.Int16Value;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
				return;
			}
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Double plus byte, stored as sbyte. A byte above 127 needs a negative double to bring the
		/// sum back into range: -100.0 + 200 = 100 fits.
		/// </summary>
		internal override void Apply(double[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (handleNulls)
			{
				bool firstNullable = base.columns[0].AllowNull;
				bool secondNullable = base.columns[1].AllowNull;
				var firstNull = firstNullable ? base.columns[0].NullValue.DoubleValue : 0.0;
				var secondNull = secondNullable ? base.columns[1].NullValue.ByteValue : (byte)0;
				var nullResult = base.result.NullValue.SByteValue;
				for (var i = 0; i < count; i++)
				{
					if (cancelled)
					{
						return;
					}
					// As in every overload, a null in either operand wins over the sum, and the
					// row receives the sbyte sentinel read from the result column before the loop.
					if (firstNullable && (firstNull == col1[i]) || secondNullable && (secondNull == col2[i]))
					{
						res[i] = nullResult;
						continue;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
				return;
			}
			// Without null handling, every row from 0 to count - 1 is added unless cancellation
			// stops the loop first; a count of zero or less writes nothing.
			for (var i = 0; i < count; i++)
			{
				if (cancelled)
				{
					break;
				}
				res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}
	}
}
