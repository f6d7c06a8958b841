/*
 * Adds two columns element by element into a result column. There is one override of a
 * BinaryOperation member for each combination of operand and result element types: long with float
 * or decimal, and int with long, int or short. Every override walks the first count positions and
 * stops as soon as the shared _cancelled flag is set. When _allowNull is set, it writes the result
 * column's sentinel wherever a nullable operand holds its own column's sentinel. Each sum is
 * formed in decimal or Int64 and then cast to the result type, so overflow and rounding follow
 * that final conversion.
 */
using System;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Holds only the per-type addition kernels. The operand columns, the result column, the null
    /// switch and the cancellation flag all come from BinaryOperation, and these methods only read
    /// them.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)][SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{

		/// <summary>
		/// Converts both operands to decimal before adding. The long converts exactly. The float
		/// goes through decimal's explicit float conversion, which keeps at most seven significant
		/// digits and throws OverflowException for NaN, infinity or a magnitude beyond decimal's
		/// range. For example, 3 + 1.5f gives 4.5m.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			// _allowNull selects the sentinel-checking loop. When it is false, no value is treated
			// as null, even one equal to a column's NullValue.
			if (_allowNull)
			{
				// Only columns whose AllowNull is true are tested. A non-nullable column gets a
				// placeholder sentinel of 0 that the short-circuit test below never reads, so a
				// real 0 in it is not taken for null.
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0; 
				float val2 = isNull2 ? this._columns[1].NullValue.floatValue : 0;
				// All three sentinels are read once before the loop, so a change to any NullValue
				// while the loop runs is not seen.
				decimal null_val = this._resultColumn.NullValue.decimalValue;

				int i = 0;
				// _cancelled is checked before every element. Once it is true the loop exits, and
				// res keeps whatever it already held from index i onward, with nothing returned or
				// thrown to signal the early stop.
				while (i < count && !_cancelled)
				{
					// Either operand matching its own column's sentinel makes the result null. For
					// example, with col1's NullValue -1 and col1[i] == -1, res[i] gets null_val
					// whatever col2[i] holds. The float test is exact equality.
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = ((decimal)col1[i] + (decimal)col2[i]);
					i++;
				}

			}
			else
			{
				// Same arithmetic without null tests. res, col1 and col2 must each hold at least
				// count elements, or IndexOutOfRangeException is thrown partway, with earlier
				// positions already written.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((decimal)col1[i] + (decimal)col2[i]);
			}

		}
		/// <summary>
		/// Adds in decimal, then the explicit decimal-to-long conversion truncates toward zero. It
		/// throws OverflowException when the sum is outside long's range, whatever the checked
		/// context. For example, 5 + 2.7m = 7.7m gives 7, and -5 + 2.3m = -2.7m gives -2.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0;
				// Decimal == compares values, not scale, so 1.0m and 1.00m both match a sentinel
				// of 1m.
				decimal val2 = isNull2 ? this._columns[1].NullValue.decimalValue : 0;
				long null_val = this._resultColumn.NullValue.longValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					// Null positions skip the addition entirely, so a sentinel operand whose sum
					// would overflow the cast never throws.
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (long)((Decimal)col1[i] + (Decimal)col2[i]);

					i++;
				}

			}
			else
			{
				// Without null tests, the first out-of-range sum throws and leaves res filled only
				// up to the previous index.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((Decimal)col1[i] + (Decimal)col2[i]);
			}

		}
		/// <summary>
		/// The decimal sum is cast to int, truncating toward zero. 2147483647 + 0.9m stores
		/// 2147483647, but 2147483647 + 1m throws OverflowException.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0;
				decimal val2 = isNull2 ? this._columns[1].NullValue.decimalValue : 0; int null_val = this._resultColumn.NullValue.intValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (int)((Decimal)col1[i] + (Decimal)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((Decimal)col1[i] + (Decimal)col2[i]);
			}

		}


		/// <summary>
		/// The decimal sum is cast to short: 32767.5m truncates to 32767, while 32768m throws
		/// OverflowException. The Int64-based overrides further down wrap instead of throwing.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0;
				decimal val2 = isNull2 ? this._columns[1].NullValue.decimalValue : 0;
				short null_val = this._resultColumn.NullValue.shortValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (short)((Decimal)col1[i] + (Decimal)col2[i]);

					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((Decimal)col1[i] + (Decimal)col2[i]);
			}

		}
		/// <summary>
		/// Decimal-to-sbyte conversion throws OverflowException when the truncated sum falls
		/// outside -128 to 127. So -128.9m gives -128, and 128m throws.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0;
				decimal val2 = isNull2 ? this._columns[1].NullValue.decimalValue : 0;
				sbyte null_val = this._resultColumn.NullValue.sbyteValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (sbyte)((Decimal)col1[i] + (Decimal)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((Decimal)col1[i] + (Decimal)col2[i]);
			}

		}
		/// <summary>
		/// A negative sum above -1, such as -0.5m, truncates to 0 and is stored. A sum of -1m or
		/// below, or 256m or above, throws OverflowException.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0;
				decimal val2 = isNull2 ? this._columns[1].NullValue.decimalValue : 0;
				byte null_val = this._resultColumn.NullValue.byteValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (byte)((Decimal)col1[i] + (Decimal)col2[i]);
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((Decimal)col1[i] + (Decimal)col2[i]);
			}

		}
		/// <summary>
		/// The decimal sum is converted to a UTF-16 code unit. 65 + 0.4m gives 'A', and a truncated
		/// sum outside 0 to 65535 throws OverflowException.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0;
				decimal val2 = isNull2 ? this._columns[1].NullValue.decimalValue : 0;
				char null_val = this._resultColumn.NullValue.charValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (char)((Decimal)col1[i] + (Decimal)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((Decimal)col1[i] + (Decimal)col2[i]);
			}

		}
		/// <summary>
		/// Decimal-to-double conversion never throws but rounds to the nearest double, so sums with
		/// more significant digits than a double holds lose their low digits.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0;
				decimal val2 = isNull2 ? this._columns[1].NullValue.decimalValue : 0;
				double null_val = this._resultColumn.NullValue.doubleValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (double)((Decimal)col1[i] + (Decimal)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)((Decimal)col1[i] + (Decimal)col2[i]);
			}

		}
		/// <summary>
		/// Decimal-to-float conversion rounds to float precision: a sum of 16777217m is stored as
		/// 16777216f.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0;
				decimal val2 = isNull2 ? this._columns[1].NullValue.decimalValue : 0;
				float null_val = this._resultColumn.NullValue.floatValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (float)((Decimal)col1[i] + (Decimal)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((Decimal)col1[i] + (Decimal)col2[i]);
			}

		}
		/// <summary>
		/// Both conversions to decimal are exact. The addition throws OverflowException only when
		/// the sum exceeds decimal's range, which requires col2 itself to be near that limit.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				long val1 = isNull1 ? this._columns[0].NullValue.longValue : 0;
				decimal val2 = isNull2 ? this._columns[1].NullValue.decimalValue : 0;
				decimal null_val = this._resultColumn.NullValue.decimalValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = ((Decimal)col1[i] + (Decimal)col2[i]);
					i++;
                }

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((Decimal)col1[i] + (Decimal)col2[i]);
			}
		}
		/// <summary>
		/// Both operands are widened to Int64 and added. In the default unchecked context, a sum
		/// past long's range wraps rather than throwing; for example, 1 + long.MaxValue gives
		/// long.MinValue. The outer (long) cast has no effect.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				// val1 is an int sentinel compared with int elements, and val2 a long sentinel
				// compared with long elements, each read from its own column.
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				long val2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
				long null_val = this._resultColumn.NullValue.longValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (long)(((Int64)col1[i] + (Int64)col2[i]));
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((Int64)col1[i] + (Int64)col2[i]);
			}
		}
		/// <summary>
		/// The Int64 sum is cast to int, which in an unchecked context keeps the low 32 bits.
		/// 2147483647 + 1L = 2147483648 becomes -2147483648.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				long val2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
				int null_val = this._resultColumn.NullValue.intValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (int)(((Int64)col1[i] + (Int64)col2[i]));
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((Int64)col1[i] + (Int64)col2[i]);
			}
		}
		/// <summary>
		/// Keeps the low 16 bits of the Int64 sum: 30000 + 10000L = 40000 becomes -25536.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				long val2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
				short null_val = this._resultColumn.NullValue.shortValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (short)(((Int64)col1[i] + (Int64)col2[i]));
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((Int64)col1[i] + (Int64)col2[i]);
			}
		}
		/// <summary>
		/// Keeps the low 8 bits as a signed value: 100 + 50L = 150 becomes -106.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				long val2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
				sbyte null_val = this._resultColumn.NullValue.sbyteValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (sbyte)(((Int64)col1[i] + (Int64)col2[i]));
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((Int64)col1[i] + (Int64)col2[i]);
			}

		}
		/// <summary>
		/// Keeps the low 8 bits as an unsigned value: 200 + 100L = 300 becomes 44, and a sum of -1
		/// becomes 255.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				long val2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
				byte null_val = this._resultColumn.NullValue.byteValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (byte)(((Int64)col1[i] + (Int64)col2[i]));
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((Int64)col1[i] + (Int64)col2[i]);
			}
		}
		/// <summary>
		/// Keeps the low 16 bits as a code unit: 65 + 1L gives 'B', and a sum of -1 gives the code
		/// unit 65535.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				long val2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
				char null_val = this._resultColumn.NullValue.charValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (char)(((Int64)col1[i] + (Int64)col2[i]));
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((Int64)col1[i] + (Int64)col2[i]);
			}

		}
		/// <summary>
		/// Here the + itself promotes the int to long. The long sum is then converted implicitly to
		/// double, so magnitudes beyond 2^53 are rounded; 9007199254740993 becomes
		/// 9007199254740992.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				long val2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
				double null_val = this._resultColumn.NullValue.doubleValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					// This test is written out in each override and must stay identical across
					// them, so that every result type treats sentinels the same way.
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = col1[i] + (Int64)col2[i];
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] + (Int64)col2[i];
			}


		}
		/// <summary>
		/// The long sum is converted implicitly to float, which is exact only up to 2^24 in
		/// magnitude. 16777217 is stored as 16777216f.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				long val2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
				float null_val = this._resultColumn.NullValue.floatValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = col1[i] + (Int64)col2[i];
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] + (Int64)col2[i];
			}
		}
		/// <summary>
		/// Both operands convert to decimal exactly, and any int-plus-long sum fits in decimal, so
		/// this override neither wraps nor rounds.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				long val2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
				decimal null_val = this._resultColumn.NullValue.decimalValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = ((Decimal)col1[i] + (Decimal)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((Decimal)col1[i] + (Decimal)col2[i]);
			}
		}
		/// <summary>
		/// Widening before the add keeps the sum exact. int.MaxValue + int.MaxValue gives
		/// 4294967294, where plain int addition would wrap to -2.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				int val2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
				long null_val = this._resultColumn.NullValue.longValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = ((Int64)col1[i] + (Int64)col2[i]);
					i++;
                }

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((Int64)col1[i] + (Int64)col2[i]);

			}

		}
		/// <summary>
		/// The sum is exact in Int64 and then cut to 32 bits, so the stored value equals wrapping
		/// int addition: 2147483647 + 1 becomes -2147483648.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				int val2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
				int null_val = this._resultColumn.NullValue.intValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (int)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((Int64)col1[i] + (Int64)col2[i]);

			}
		}
		/// <summary>
		/// The low 16 bits of the exact sum are kept: 32767 + 1 becomes -32768.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				int val2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
				short null_val = this._resultColumn.NullValue.shortValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (short)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((Int64)col1[i] + (Int64)col2[i]);

			}
		}
		/// <summary>
		/// The low 8 bits are kept as a signed value: 127 + 1 becomes -128.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				int val2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
				sbyte null_val = this._resultColumn.NullValue.sbyteValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (sbyte)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((Int64)col1[i] + (Int64)col2[i]);
			}
		}
		/// <summary>
		/// The low 8 bits are kept as an unsigned value: 255 + 1 becomes 0, and 10 + -20 becomes
		/// 246.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				int val2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
				byte null_val = this._resultColumn.NullValue.byteValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (byte)(((Int64)col1[i] + (Int64)col2[i]));
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((Int64)col1[i] + (Int64)col2[i]);

			}
		}
		/// <summary>
		/// The low 16 bits are kept as a code unit: 65535 + 1 becomes code unit 0.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				int val2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
				char null_val = this._resultColumn.NullValue.charValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (char)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((Int64)col1[i] + (Int64)col2[i]);
			}

		}
		/// <summary>
		/// col1[i] is promoted to long by the addition with the cast col2 element. Every
		/// int-plus-int sum fits exactly in a double, so no rounding occurs.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				int val2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
				double null_val = this._resultColumn.NullValue.doubleValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = col1[i] + (Int64)col2[i];
					i++;
                }

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] + (Int64)col2[i];

			}


		}
		/// <summary>
		/// The long sum is rounded to float once it exceeds 2^24 in magnitude: 16777216 + 1 is
		/// stored as 16777216f.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				int val2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
				float null_val = this._resultColumn.NullValue.floatValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = col1[i] + (Int64)col2[i];
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] + (Int64)col2[i];
			}
		}
		/// <summary>
		/// Every int-plus-int sum is exact in decimal, so the result differs from the operands only
		/// by the addition itself.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				int val2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
				decimal null_val = this._resultColumn.NullValue.decimalValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = ((Decimal)col1[i] + (Decimal)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((Decimal)col1[i] + (Decimal)col2[i]);
			}
		}
		/// <summary>
		/// The short operand widens to Int64, and an int plus a short always fits in a long, so the
		/// result is exact. The (long) cast has no effect.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				short val2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				long null_val = this._resultColumn.NullValue.longValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (long)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((Int64)col1[i] + (Int64)col2[i]);
                   
			}
		}
		/// <summary>
		/// Wraps only when the int operand is near its limits: 2147483647 + 1 gives -2147483648.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				short val2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				int null_val = this._resultColumn.NullValue.intValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (int)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((Int64)col1[i] + (Int64)col2[i]);

			}
		}
		/// <summary>
		/// The int operand can lie far outside short's range, but only the low 16 bits of the sum
		/// are kept: 70000 + 0 becomes 4464.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				// Each sentinel has its own column's element type, int for col1 and short for
				// col2, so the equality tests compare like with like.
				short val2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				short null_val = this._resultColumn.NullValue.shortValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (short)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((Int64)col1[i] + (Int64)col2[i]);

			}
		}
		/// <summary>
		/// The low 8 bits are kept as a signed value: 100 + 28 = 128 becomes -128.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				short val2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				sbyte null_val = this._resultColumn.NullValue.sbyteValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (sbyte)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((Int64)col1[i] + (Int64)col2[i]);
			}
		}
		/// <summary>
		/// The low 8 bits are kept as an unsigned value: 250 + 10 = 260 becomes 4.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				short val2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				byte null_val = this._resultColumn.NullValue.byteValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (byte)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((Int64)col1[i] + (Int64)col2[i]);

			}
		}
		/// <summary>
		/// The low 16 bits are kept as a code unit: 97 + 0 gives 'a', and a sum of -2 gives code
		/// unit 65534.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				short val2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				char null_val = this._resultColumn.NullValue.charValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = (char)((Int64)col1[i] + (Int64)col2[i]);
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((Int64)col1[i] + (Int64)col2[i]);
			}
		}
		/// <summary>
		/// An int plus a short always fits within a double's 53-bit significand, so this result is
		/// exact.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				short val2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				double null_val = this._resultColumn.NullValue.doubleValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = col1[i] + (Int64)col2[i];
					i++;
				}

			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] + (Int64)col2[i];
			}

		}
		/// <summary>
		/// Sums beyond 2^24 in magnitude are rounded: 16777215 + 2 = 16777217 is stored as
		/// 16777216f.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool isNull1 = this._columns[0].AllowNull;
				bool isNull2 = this._columns[1].AllowNull;
				int val1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
				short val2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				float null_val = this._resultColumn.NullValue.floatValue;

				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((isNull1 && val1 == col1[i]) || (isNull2 && val2 == col2[i]))
						res[i] = null_val;
					else
						res[i] = col1[i] + (Int64)col2[i];
					i++;
				}

			}
			else
			{
				// As in every override here, a count of zero or less writes nothing and returns at
				// once.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] + (Int64)col2[i];
			}
		}
	}

}
