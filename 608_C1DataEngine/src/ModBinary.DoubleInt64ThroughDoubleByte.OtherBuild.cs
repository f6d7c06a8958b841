/*
 * Computes element-wise remainders where the left operand is a column of doubles and the right
 * operand is an integer column (long, int, short, sbyte or byte), and writes each result into an
 * array of the requested result type. Every overload follows one pattern. When _hasNulls is set,
 * it reads the null sentinels of the two input descriptors in _descrCols and of ResultDescriptor
 * once, then writes the result sentinel for any row where either input matches its own sentinel.
 * Otherwise it computes the remainder directly, always in double arithmetic, then narrows it with
 * a cast to the result type. Each loop checks the shared _done flag before every row and stops as
 * soon as it is set, leaving later slots of res as they were.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// The caller picks an overload by the element types of col1, col2 and res. Each loop is
	/// bounded by count, not by the array lengths, so all three arrays must hold at least count
	/// elements or indexing throws IndexOutOfRangeException.
	/// </summary>
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Long divisor, double result. C# converts col2[i] to double before applying %, so the
		/// result follows double rules. The remainder takes the sign of col1[i] (for example, -7.5
		/// % 2 gives -1.5), and a zero divisor yields NaN rather than an exception. Longs larger in
		/// magnitude than 2^53 are rounded by that conversion.
		/// </summary>
		internal override void ComputeModulo(double[] col1, long[] col2, double[] res, int count)
		{
			// _hasNulls selects the path with sentinel checks. When it is false, no row is treated
			// as null, whatever its values are.
			if (_hasNulls)
			{
				// Index 0 of _descrCols describes col1 and index 1 describes col2. Each AllowNull
				// flag gates that column's sentinel test.
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				// The sentinels are read once, before the loop. When a column does not allow
				// nulls, its placeholder 0 is never compared, because the && in the row test
				// short-circuits on the false flag. A genuine 0 in that column is therefore still
				// computed normally.
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				long item2 = allowNull2 ? _descrCols[1].NullValue.Int64Value : 0L;
				// This is the value stored for a null row. It comes from the result descriptor,
				// not from either input column.
				double item3 = base.ResultDescriptor.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					// A stop request is honoured between rows. Rows from the stopping index up to
					// count keep whatever res held before the call.
					if (_done)
					{
						break;
					}
					// A row is null when either operand equals its column's sentinel, tested with
					// exact ==. For example, with a left sentinel of -1.0, col1[i] = -1.0 yields
					// item3 regardless of col2[i].
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						// Worked example: 10.5 % 4 gives 2.5, because 10.5 minus two whole 4s
						// leaves 2.5.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				// With no nulls, every row up to count (or up to a _done stop) is computed,
				// including rows whose values happen to equal a sentinel.
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = col1[j] % col2[j];
				}
			}
		}

		/// <summary>
		/// Same steps as the double-result overload above, but the double remainder is narrowed to
		/// float and may round. A NaN from a zero divisor stays NaN.
		/// </summary>
		internal override void ComputeModulo(double[] col1, long[] col2, float[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				long item2 = allowNull2 ? _descrCols[1].NullValue.Int64Value : 0L;
				float item3 = base.ResultDescriptor.NullValue.Single;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (float)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (float)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// Decimal result. The explicit cast from double to decimal throws OverflowException for
		/// NaN or infinity, so a zero divisor in a non-null row ends the batch with an exception.
		/// Rows written before that point stay written.
		/// </summary>
		internal override void ComputeModulo(double[] col1, long[] col2, decimal[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				long item2 = allowNull2 ? _descrCols[1].NullValue.Int64Value : 0L;
				// Null rows assign this decimal directly and never pass through the conversion, so
				// a null row cannot raise the overflow.
				decimal item3 = base.ResultDescriptor.NullValue.Decimal;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						// Worked example: 7.25 % 2 gives 1.25, which converts to 1.25m.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (decimal)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// Int divisor, long result. col2[i] is cast to double explicitly, the remainder is taken
		/// in double, and (long) truncates toward zero. For example, 9.75 % 4 = 1.75 becomes 1, and
		/// -9.75 % 4 = -1.75 becomes -1. A zero divisor yields NaN, and C# leaves an unchecked
		/// NaN-to-long conversion unspecified.
		/// </summary>
		internal override void ComputeModulo(double[] col1, int[] col2, long[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				// Int32Value matches the int column type, so the row test compares two ints with
				// no conversion.
				int item2 = allowNull2 ? _descrCols[1].NullValue.Int32Value : 0;
				long item3 = base.ResultDescriptor.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (long)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (long)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Int result, with the same truncation as the long overload. For finite col1 and a nonzero
		/// int divisor, the remainder's magnitude is below that of col2[i], so the truncated value
		/// always fits in an int.
		/// </summary>
		internal override void ComputeModulo(double[] col1, int[] col2, int[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				int item2 = allowNull2 ? _descrCols[1].NullValue.Int32Value : 0;
				int item3 = base.ResultDescriptor.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						// Example: 100000.5 % 300 is 100.5 (after 333 × 300 = 99900), which
						// truncates to 100.
						res[i] = (int)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (int)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Short result. The int divisor can exceed 32767, so the remainder can too: 40000.0 %
		/// 50000 is 40000. Only remainders within -32768..32767 convert to a defined short, because
		/// an unchecked out-of-range conversion from double is unspecified in C#.
		/// </summary>
		internal override void ComputeModulo(double[] col1, int[] col2, short[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				int item2 = allowNull2 ? _descrCols[1].NullValue.Int32Value : 0;
				short item3 = base.ResultDescriptor.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (short)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (short)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte result, truncating toward zero. For example, 100.9 % 7 is about 2.9, stored as 2.
		/// Defined results lie within -128..127.
		/// </summary>
		internal override void ComputeModulo(double[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				int item2 = allowNull2 ? _descrCols[1].NullValue.Int32Value : 0;
				sbyte item3 = base.ResultDescriptor.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (sbyte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Byte result. Example: 300.0 % 256 = 44, stored as 44. The remainder keeps the sign of
		/// col1[i], so a defined byte needs a remainder between 0 and 255.
		/// </summary>
		internal override void ComputeModulo(double[] col1, int[] col2, byte[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				int item2 = allowNull2 ? _descrCols[1].NullValue.Int32Value : 0;
				byte item3 = base.ResultDescriptor.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (byte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (byte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Char result. The cast goes through ushort, so the truncated remainder becomes a UTF-16
		/// code unit: 70.4 % 100 = 70.4, truncated to 70, is 'F'.
		/// </summary>
		internal override void ComputeModulo(double[] col1, int[] col2, char[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				int item2 = allowNull2 ? _descrCols[1].NullValue.Int32Value : 0;
				// For null rows, the char sentinel is read from NullValue.Char and assigned
				// directly, so it skips the ushort step.
				char item3 = base.ResultDescriptor.NullValue.Char;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (char)(ushort)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Int divisor, double result, with no narrowing. res holds the exact double remainder,
		/// which is NaN when the divisor is zero or col1[i] is infinite.
		/// </summary>
		internal override void ComputeModulo(double[] col1, int[] col2, double[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				int item2 = allowNull2 ? _descrCols[1].NullValue.Int32Value : 0;
				double item3 = base.ResultDescriptor.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = col1[i] % (double)col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = col1[j] % (double)col2[j];
				}
			}
		}

		/// <summary>
		/// Float result. The double remainder is rounded to the nearest float; NaN and infinities
		/// carry over unchanged.
		/// </summary>
		internal override void ComputeModulo(double[] col1, int[] col2, float[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				int item2 = allowNull2 ? _descrCols[1].NullValue.Int32Value : 0;
				float item3 = base.ResultDescriptor.NullValue.Single;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (float)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (float)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Decimal result with an int divisor. A zero divisor, or an infinite or NaN col1 value,
		/// gives a non-finite remainder, which makes the decimal cast throw OverflowException and
		/// abandons the remaining rows.
		/// </summary>
		internal override void ComputeModulo(double[] col1, int[] col2, decimal[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				int item2 = allowNull2 ? _descrCols[1].NullValue.Int32Value : 0;
				decimal item3 = base.ResultDescriptor.NullValue.Decimal;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (decimal)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (decimal)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Short divisor, long result, computed the same way as the int-divisor overloads once
		/// col2[i] is widened to double.
		/// </summary>
		internal override void ComputeModulo(double[] col1, short[] col2, long[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				// The ternary mixes a short with the int literal 0, so its type is int and the
				// result is cast back to short. In the row test, both item2 and col2[i] are
				// widened to int before ==, so the match stays exact.
				short item2 = (short)(allowNull2 ? _descrCols[1].NullValue.Int16Value : 0);
				long item3 = base.ResultDescriptor.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (long)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (long)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Short divisor, int result. Any finite remainder has magnitude below 32768, so truncation
		/// always yields a defined int.
		/// </summary>
		internal override void ComputeModulo(double[] col1, short[] col2, int[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				short item2 = (short)(allowNull2 ? _descrCols[1].NullValue.Int16Value : 0);
				int item3 = base.ResultDescriptor.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						// Example: 1000.9 % 7 is about 0.9, because 142 × 7 = 994 leaves 6.9…
						// correction: 1000.9 − 994 = 6.9, which truncates to 6.
						res[i] = (int)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (int)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Short divisor and short result. A finite remainder is smaller in magnitude than the
		/// short divisor, so it always fits the result type.
		/// </summary>
		internal override void ComputeModulo(double[] col1, short[] col2, short[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				short item2 = (short)(allowNull2 ? _descrCols[1].NullValue.Int16Value : 0);
				short item3 = base.ResultDescriptor.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (short)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (short)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte result from a short divisor. The remainder may reach 32766, beyond -128..127; only
		/// results in that range convert to a defined sbyte.
		/// </summary>
		internal override void ComputeModulo(double[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				short item2 = (short)(allowNull2 ? _descrCols[1].NullValue.Int16Value : 0);
				sbyte item3 = base.ResultDescriptor.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (sbyte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Byte result from a short divisor. A positive example: 515.0 % 260 = 255, stored as 255.
		/// </summary>
		internal override void ComputeModulo(double[] col1, short[] col2, byte[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				short item2 = (short)(allowNull2 ? _descrCols[1].NullValue.Int16Value : 0);
				byte item3 = base.ResultDescriptor.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (byte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (byte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Char result from a short divisor, converted through ushort. Example: 97.0 % 1000 = 97,
		/// stored as 'a'.
		/// </summary>
		internal override void ComputeModulo(double[] col1, short[] col2, char[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				short item2 = (short)(allowNull2 ? _descrCols[1].NullValue.Int16Value : 0);
				char item3 = base.ResultDescriptor.NullValue.Char;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (char)(ushort)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Short divisor, double result. The remainder is stored unrounded; a zero divisor stores
		/// NaN.
		/// </summary>
		internal override void ComputeModulo(double[] col1, short[] col2, double[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				short item2 = (short)(allowNull2 ? _descrCols[1].NullValue.Int16Value : 0);
				double item3 = base.ResultDescriptor.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = col1[i] % (double)col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = col1[j] % (double)col2[j];
				}
			}
		}

		/// <summary>
		/// Short divisor, float result. The remainder is rounded to float precision after the
		/// double computation.
		/// </summary>
		internal override void ComputeModulo(double[] col1, short[] col2, float[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				short item2 = (short)(allowNull2 ? _descrCols[1].NullValue.Int16Value : 0);
				float item3 = base.ResultDescriptor.NullValue.Single;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (float)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (float)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Short divisor, decimal result. A zero divisor or a non-finite col1 value makes the
		/// decimal cast throw.
		/// </summary>
		internal override void ComputeModulo(double[] col1, short[] col2, decimal[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				short item2 = (short)(allowNull2 ? _descrCols[1].NullValue.Int16Value : 0);
				decimal item3 = base.ResultDescriptor.NullValue.Decimal;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (decimal)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (decimal)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte divisor, long result. The sign of col2[i] has no effect: 13.0 % -5 and 13.0 % 5
		/// both give 3, while -13.0 % 5 gives -3.
		/// </summary>
		internal override void ComputeModulo(double[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				// As with the short divisor, the ternary yields an int that is cast back to sbyte.
				// The row test then widens both sides to int.
				sbyte item2 = (sbyte)(allowNull2 ? _descrCols[1].NullValue.SByteValue : 0);
				long item3 = base.ResultDescriptor.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (long)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (long)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte divisor, int result. A finite remainder is below 128 in magnitude, so the
		/// truncated value always fits.
		/// </summary>
		internal override void ComputeModulo(double[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				sbyte item2 = (sbyte)(allowNull2 ? _descrCols[1].NullValue.SByteValue : 0);
				int item3 = base.ResultDescriptor.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (int)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (int)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte divisor, short result. The remainder always fits because its magnitude stays below
		/// 128.
		/// </summary>
		internal override void ComputeModulo(double[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				sbyte item2 = (sbyte)(allowNull2 ? _descrCols[1].NullValue.SByteValue : 0);
				short item3 = base.ResultDescriptor.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (short)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (short)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte divisor and sbyte result. The remainder's magnitude is below that of the divisor,
		/// so every finite, non-null row gives a defined sbyte.
		/// </summary>
		internal override void ComputeModulo(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				sbyte item2 = (sbyte)(allowNull2 ? _descrCols[1].NullValue.SByteValue : 0);
				sbyte item3 = base.ResultDescriptor.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						// Example: -13.7 % 5 is -3.7, which truncates toward zero to -3.
						res[i] = (sbyte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (sbyte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte divisor, byte result. Remainders follow the sign of col1[i]; a non-negative
		/// col1[i] keeps them within 0..127, e.g. 130.0 % 100 = 30.
		/// </summary>
		internal override void ComputeModulo(double[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				sbyte item2 = (sbyte)(allowNull2 ? _descrCols[1].NullValue.SByteValue : 0);
				byte item3 = base.ResultDescriptor.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (byte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (byte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte divisor, char result via ushort. Example: 65.5 % 100 = 65.5, which truncates to
		/// 65, stored as 'A'.
		/// </summary>
		internal override void ComputeModulo(double[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				sbyte item2 = (sbyte)(allowNull2 ? _descrCols[1].NullValue.SByteValue : 0);
				char item3 = base.ResultDescriptor.NullValue.Char;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (char)(ushort)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte divisor, double result. The exact double remainder is stored, or NaN for a zero
		/// divisor.
		/// </summary>
		internal override void ComputeModulo(double[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				sbyte item2 = (sbyte)(allowNull2 ? _descrCols[1].NullValue.SByteValue : 0);
				double item3 = base.ResultDescriptor.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = col1[i] % (double)col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = col1[j] % (double)col2[j];
				}
			}
		}

		/// <summary>
		/// Sbyte divisor, float result. The double remainder is rounded to float.
		/// </summary>
		internal override void ComputeModulo(double[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				sbyte item2 = (sbyte)(allowNull2 ? _descrCols[1].NullValue.SByteValue : 0);
				float item3 = base.ResultDescriptor.NullValue.Single;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (float)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (float)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Sbyte divisor, decimal result. NaN or infinite remainders make the cast throw
		/// OverflowException.
		/// </summary>
		internal override void ComputeModulo(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				sbyte item2 = (sbyte)(allowNull2 ? _descrCols[1].NullValue.SByteValue : 0);
				decimal item3 = base.ResultDescriptor.NullValue.Decimal;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (decimal)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (decimal)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Byte divisor, long result. col2[i] is never negative, so the sign of the remainder
		/// depends only on col1[i].
		/// </summary>
		internal override void ComputeModulo(double[] col1, byte[] col2, long[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				// The byte sentinel is cast back from the int-typed ternary. In the row test, both
				// sides widen to int.
				byte item2 = (byte)(allowNull2 ? _descrCols[1].NullValue.ByteValue : 0);
				long item3 = base.ResultDescriptor.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						// Example: 513.5 % 255 is 3.5 (after 2 × 255 = 510), stored as 3.
						res[i] = (long)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (long)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Byte divisor, int result. A finite remainder is below 255 in magnitude, so the int cast
		/// is always defined.
		/// </summary>
		internal override void ComputeModulo(double[] col1, byte[] col2, int[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				byte item2 = (byte)(allowNull2 ? _descrCols[1].NullValue.ByteValue : 0);
				int item3 = base.ResultDescriptor.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						res[i] = (int)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (int)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Byte divisor, short result. The remainder stays within -254..254, so every finite,
		/// non-null row gives a defined short.
		/// </summary>
		internal override void ComputeModulo(double[] col1, byte[] col2, short[] res, int count)
		{
			if (_hasNulls)
			{
				bool allowNull = _descrCols[0].AllowNull;
				bool allowNull2 = _descrCols[1].AllowNull;
				double item = allowNull ? _descrCols[0].NullValue.DoubleValue : 0.0;
				byte item2 = (byte)(allowNull2 ? _descrCols[1].NullValue.ByteValue : 0);
				short item3 = base.ResultDescriptor.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_done)
					{
						break;
					}
					if ((allowNull && item == col1[i]) || (allowNull2 && item2 == col2[i]))
					{
						res[i] = item3;
					}
					else
					{
						// Example: -600.25 % 200 is -0.25, which truncates toward zero to 0.
						res[i] = (short)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (_done)
					{
						break;
					}
					res[j] = (short)(col1[j] % (double)col2[j]);
				}
			}
		}
	}
}
