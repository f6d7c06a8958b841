/*
 * Fills a result array row by row with the sum of a decimal column and an integral column (int,
 * short, sbyte or byte), with one overload for each pairing of second-operand type and result
 * type. Each overload truncates the decimal toward zero into the second operand's type, adds the
 * two in int arithmetic, and then widens or narrows the sum to the result type. When HandleNulls
 * is set, operand 0 maps to col1, operand 1 to col2 and Result to res. A row where either operand
 * equals its column's null sentinel gets the result sentinel instead of a sum. Canceled is checked
 * before each row, so a cancel leaves the rest of res untouched.
 */
namespace C1.DataEngine
{
	internal partial class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Decimal plus int into a long array. The sum is formed as int and only then widened, so
		/// the stored values stay within the int range and, in the default unchecked context, wrap
		/// there first. For example, (int)2147483647.5m + 1 becomes int.MinValue before widening.
		/// All three arrays need at least count elements; a count of zero or less writes nothing.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, int[] col2, long[] res, int count)
		{
			// With HandleNulls false, the sentinel test is skipped entirely, and sentinel values
			// are summed like ordinary numbers.
			if (HandleNulls)
			{
				// The flags and sentinels are read once before the loop, not once per row.
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				// When the column does not allow nulls, this zero is never compared, because the
				// && in the row test short-circuits. A real zero in the column is therefore not
				// taken for null.
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				int nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int32Value : (int)0;
				// This value is written for any row where either operand holds its null sentinel.
				long resultNull = ((OperandColumns)this).Result.NullValue.Int64Value;
				int i;
				// Canceled is re-read before every row; stopping early leaves res[i] onward
				// holding whatever it held before the call.
				for (i = 0; i < count && !Canceled; i++)
				{
					// Decimal equality compares by value, so 5.00m matches a sentinel of 5m. A
					// match on either operand alone is enough to produce a null row.
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// (int)col1[i] truncates toward zero: 7.9m with 3 gives 7 + 3 = 10, and -7.9m
					// with 3 gives -7 + 3 = -4. A decimal outside the int range throws
					// OverflowException.
					res[i] = (int)col1[i] + col2[i];
				}
			}
			else
			{
				// This path has no per-row sentinel test, only the cancel check.
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (int)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus int into an int array; the int sum is stored directly, with no widening
		/// step.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				int nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int32Value : (int)0;
				// The result sentinel is read as Int32 to match the int array.
				int resultNull = ((OperandColumns)this).Result.NullValue.Int32Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// An int sum that overflows wraps when unchecked: 1000000000.2m + 1500000000
					// gives 2500000000, which is stored as -1794967296.
					res[i] = (int)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (int)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus int narrowed into a short array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				int nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int32Value : (int)0;
				// The result sentinel is read as Int16 so it can be stored without conversion.
				short resultNull = ((OperandColumns)this).Result.NullValue.Int16Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// (short) keeps the low 16 bits of the int sum: 30000.4m + 5000 gives 35000,
					// which is stored as -30536.
					res[i] = (short)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (short)((int)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus int narrowed into an sbyte array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				int nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int32Value : (int)0;
				sbyte resultNull = ((OperandColumns)this).Result.NullValue.SByteValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// (sbyte) keeps the low 8 bits as a signed value: 200.9m + (-50) gives 150,
					// which is stored as -106.
					res[i] = (sbyte)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (sbyte)((int)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus int narrowed into a byte array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				int nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int32Value : (int)0;
				byte resultNull = ((OperandColumns)this).Result.NullValue.ByteValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Narrowing to byte keeps the sum modulo 256: -3.5m + 1 gives -3 + 1 = -2,
					// which is stored as 254.
					res[i] = (byte)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (byte)((int)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus int stored as char code units.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				int nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int32Value : (int)0;
				char resultNull = ((OperandColumns)this).Result.NullValue.CharValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// The int sum becomes a UTF-16 code unit through its low 16 bits: 65.7m + 1
					// gives code unit 66, and a sum of -1 gives 65535.
					res[i] = (char)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (char)((int)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus int into a double array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				int nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int32Value : (int)0;
				double resultNull = ((OperandColumns)this).Result.NullValue.DoubleValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// The int sum converts to double exactly, so the fraction dropped from col1 is
					// not recovered: 2.9m + 3 stores 5.0.
					res[i] = (int)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (int)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus int into a float array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				int nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int32Value : (int)0;
				float resultNull = ((OperandColumns)this).Result.NullValue.SingleValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// An int converts to float with rounding once it passes 2^24. For example,
					// 16777216.6m + 1 truncates to 16777216, sums to 16777217, and is stored as
					// 16777216f.
					res[i] = (int)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (int)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus int into a decimal array; the addition is still done in int.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				int nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int32Value : (int)0;
				decimal resultNull = ((OperandColumns)this).Result.NullValue.DecimalValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Even though the column and the result are both decimal, col1 loses its
					// fraction before the add: 2.75m + 4 stores 6m, not 6.75m.
					res[i] = (decimal)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (decimal)((int)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus short into a long array; col1 is truncated into a short rather than an int.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				// Operand 1's sentinel is read as Int16 to match col2's element type.
				short nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int16Value : (short)0;
				long resultNull = ((OperandColumns)this).Result.NullValue.Int64Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// (short)col1[i] truncates, then range-checks against short: 40000m throws
					// OverflowException, while 1234.9m gives 1234. Two shorts are promoted to int
					// before adding, so 1234 + 32767 = 34001 is kept intact.
					res[i] = (short)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (short)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus short into an int array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				short nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int16Value : (short)0;
				int resultNull = ((OperandColumns)this).Result.NullValue.Int32Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Two shorts summed in int fall between -65536 and 65534, so this store never
					// wraps.
					res[i] = (short)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (short)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus short back into a short array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				short nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int16Value : (short)0;
				// The result sentinel is read as Int16 for the short array.
				short resultNull = ((OperandColumns)this).Result.NullValue.Int16Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// The int sum is narrowed back to short: 20000.5m + 20000 gives 40000, which
					// is stored as -25536.
					res[i] = (short)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (short)((short)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus short narrowed into an sbyte array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				short nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int16Value : (short)0;
				sbyte resultNull = ((OperandColumns)this).Result.NullValue.SByteValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// (short)col1 accepts values up to 32767, so 300.2m + 10 gives 310, and
					// (sbyte)310 stores 54.
					res[i] = (sbyte)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (sbyte)((short)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus short narrowed into a byte array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				short nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int16Value : (short)0;
				byte resultNull = ((OperandColumns)this).Result.NullValue.ByteValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// The sum wraps modulo 256: -10.8m + 266 gives -10 + 266 = 256, which is
					// stored as 0.
					res[i] = (byte)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (byte)((short)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus short stored as char code units.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				short nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int16Value : (short)0;
				char resultNull = ((OperandColumns)this).Result.NullValue.CharValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// 100.2m + (-1) gives code unit 99. Negative sums wrap into the upper code
					// units, so -1 becomes 65535.
					res[i] = (char)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (char)((short)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus short into a double array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				short nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int16Value : (short)0;
				double resultNull = ((OperandColumns)this).Result.NullValue.DoubleValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Every possible sum, from -65536 to 65534, is represented exactly in double.
					res[i] = (short)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (short)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus short into a float array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, short[] col2, float[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				short nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int16Value : (short)0;
				float resultNull = ((OperandColumns)this).Result.NullValue.SingleValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// The sum range, from -65536 to 65534, is well under 2^24, so the float holds
					// it exactly.
					res[i] = (short)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (short)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus short into a decimal array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				short nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.Int16Value : (short)0;
				decimal resultNull = ((OperandColumns)this).Result.NullValue.DecimalValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Truncation toward zero turns -0.9m into 0, so -0.9m + 5 stores 5m.
					res[i] = (decimal)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (decimal)((short)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus sbyte into a long array; col1 must truncate into the sbyte range.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				// Operand 1's sentinel is read as SByte to match col2.
				sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.SByteValue : (sbyte)0;
				long resultNull = ((OperandColumns)this).Result.NullValue.Int64Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// (sbyte)col1[i] throws OverflowException for values that truncate outside
					// -128..127, such as 128.0m, while 127.99m gives 127.
					res[i] = (sbyte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (sbyte)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus sbyte into an int array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.SByteValue : (sbyte)0;
				// The result sentinel is read as Int32 for the int array.
				int resultNull = ((OperandColumns)this).Result.NullValue.Int32Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Two sbytes are promoted to int and sum to between -256 and 254, so nothing
					// wraps here.
					res[i] = (sbyte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (sbyte)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus sbyte into a short array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.SByteValue : (sbyte)0;
				short resultNull = ((OperandColumns)this).Result.NullValue.Int16Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// The sum of two sbytes always fits in short, so this cast never changes the
					// value.
					res[i] = (short)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (short)((sbyte)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus sbyte back into an sbyte array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.SByteValue : (sbyte)0;
				// The result sentinel is read as SByte for the sbyte array.
				sbyte resultNull = ((OperandColumns)this).Result.NullValue.SByteValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// 100.5m + 100 gives 200, and narrowing it to sbyte stores -56.
					res[i] = (sbyte)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (sbyte)((sbyte)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus sbyte narrowed into a byte array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.SByteValue : (sbyte)0;
				byte resultNull = ((OperandColumns)this).Result.NullValue.ByteValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Negative sums wrap modulo 256: -5.2m + 2 gives -3, which is stored as 253.
					res[i] = (byte)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (byte)((sbyte)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus sbyte stored as char code units.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.SByteValue : (sbyte)0;
				char resultNull = ((OperandColumns)this).Result.NullValue.CharValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Sums from 0 to 254 map directly to code units; -2m + 1 gives -1, which is
					// stored as 65535.
					res[i] = (char)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (char)((sbyte)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus sbyte into a double array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.SByteValue : (sbyte)0;
				double resultNull = ((OperandColumns)this).Result.NullValue.DoubleValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// The int sum, between -256 and 254, converts to double exactly.
					res[i] = (sbyte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (sbyte)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus sbyte into a float array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.SByteValue : (sbyte)0;
				float resultNull = ((OperandColumns)this).Result.NullValue.SingleValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Any sum in this range is represented exactly in float.
					res[i] = (sbyte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (sbyte)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus sbyte into a decimal array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.SByteValue : (sbyte)0;
				decimal resultNull = ((OperandColumns)this).Result.NullValue.DecimalValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// 12.6m + (-3) gives 12 - 3 = 9, which is stored as 9m.
					res[i] = (decimal)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (decimal)((sbyte)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus byte into a long array; col1 must truncate into the byte range.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				// Operand 1's sentinel is read as Byte to match col2.
				byte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.ByteValue : (byte)0;
				long resultNull = ((OperandColumns)this).Result.NullValue.Int64Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// (byte)col1[i] accepts values that truncate to 0..255: -0.7m truncates to 0
					// and is accepted, while -1m throws OverflowException.
					res[i] = (byte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (byte)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus byte into an int array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				byte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.ByteValue : (byte)0;
				int resultNull = ((OperandColumns)this).Result.NullValue.Int32Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Two bytes are promoted to int and sum to between 0 and 510, so nothing
					// wraps.
					res[i] = (byte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (byte)col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal plus byte into a short array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				byte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.ByteValue : (byte)0;
				short resultNull = ((OperandColumns)this).Result.NullValue.Int16Value;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// A sum of 0..510 always fits in short, so the cast keeps the value.
					res[i] = (short)((byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (short)((byte)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus byte narrowed into an sbyte array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				byte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.ByteValue : (byte)0;
				sbyte resultNull = ((OperandColumns)this).Result.NullValue.SByteValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Sums above 127 turn negative: 128m + 0 gives 128, which is stored as -128.
					res[i] = (sbyte)((byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (sbyte)((byte)col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Decimal plus byte back into a byte array.
		/// </summary>
		internal override void AddWithNulls(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			if (HandleNulls)
			{
				bool allowNull1 = ((OperandColumns)this).Operands[0].AllowNull;
				bool allowNull2 = ((OperandColumns)this).Operands[1].AllowNull;
				decimal nullValue1 = allowNull1 ? ((OperandColumns)this).Operands[0].NullValue.DecimalValue : decimal.Zero;
				byte nullValue2 = allowNull2 ? ((OperandColumns)this).Operands[1].NullValue.ByteValue : (byte)0;
				// The result sentinel is read as Byte for the byte array.
				byte resultNull = ((OperandColumns)this).Result.NullValue.ByteValue;
				int i;
				for (i = 0; i < count && !Canceled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
						continue;
					}
					// Sums above 255 wrap: 250.9m + 10 gives 260, which is stored as 4.
					res[i] = (byte)((byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Canceled; i++)
				{
					res[i] = (byte)((byte)col1[i] + col2[i]);
				}
			}
		}
	}
}
