/*
 * Adds two columns element by element into a result array, with one Op overload for each
 * combination of operand types and result type shown here. Each overload reads col1 and col2 from
 * index 0 to count-1 and writes the same slot of res, so all three arrays must hold at least count
 * elements. When the inherited _allowNull flag is set, a row whose operand equals the null marker
 * of its own column in _columns[0] or _columns[1] gets the marker of _resultColumn instead of a
 * sum. Other rows are summed with C#'s usual numeric promotion and then converted to the result
 * type, which can round, truncate, wrap or throw depending on the types.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// An instance of this class used to execute the add "+" arithmetic operation between two columns.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		

		#region *********LongArithmeticOperation************

		/// <summary>
		/// Sums a long column and a byte column into floats. The byte is widened to long, and the
		/// long sum is then rounded to float, so sums above 2^24 (16,777,216) can lose low digits:
		/// 16,777,217 + 0 stores 16,777,216.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, float[] res, int count)
		{
			// The null path is chosen once for the whole call, so with _allowNull false no marker
			// is looked at and every row gets a plain sum, including rows whose values happen to
			// equal a marker.
			if (_allowNull)
			{
				// Whether each operand column allows null is read once, before the loop. A column
				// that does not allow null gets 0 as a placeholder marker, and the && in the row
				// test means that 0 is never compared.
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				byte c2nv = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
				// The marker written for null rows comes from the result column and has the
				// result's type, not the type of either operand.
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					// A row counts as null if either operand exactly equals its own column's
					// marker. With a col1 marker of -1, the pair (-1, 7) stores the result marker,
					// while (0, 7) stores 7.
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				// This branch does no per-row checks. A count of 0 or less writes nothing.
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Same pattern with a decimal result. The long sum converts to decimal exactly, so
		/// 9,000,000,000,000,000,000 + 200 is stored without rounding.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				byte c2nv = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

        /// <summary>
        /// The char is widened to its UTF-16 code unit before the long add, so 10 + 'A' stores 75.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
                long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
                char c2nv = c2Null ? _columns[1].NullValue.charValue : (char)0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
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

		/// <summary>
		/// The sum is formed in long and then narrowed to int. In an unchecked build only the low
		/// 32 bits are kept, so 2,147,483,647 + 'A' (65) stores -2,147,483,584.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				char c2nv = c2Null ? _columns[1].NullValue.charValue : (char)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The long sum is narrowed to short, so in an unchecked build 32,767 + (char)1 wraps to
		/// -32,768.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				char c2nv = c2Null ? _columns[1].NullValue.charValue : (char)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The long sum is narrowed to sbyte: 120 + (char)10 is 130, which an unchecked build
		/// stores as -126.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				char c2nv = c2Null ? _columns[1].NullValue.charValue : (char)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The long sum is narrowed to byte: 250 + (char)10 is 260, which an unchecked build stores
		/// as 4.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				char c2nv = c2Null ? _columns[1].NullValue.charValue : (char)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The sum is stored as a UTF-16 code unit, so 1 + 'A' stores 'B'. Sums beyond 65,535 keep
		/// only their low 16 bits in an unchecked build.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				char c2nv = c2Null ? _columns[1].NullValue.charValue : (char)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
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

		/// <summary>
		/// The long sum converts implicitly to double, which is exact up to 2^53. For example, 10 +
		/// 'A' stores 75.0.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				char c2nv = c2Null ? _columns[1].NullValue.charValue : (char)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The long sum converts implicitly to float, which is exact for whole numbers only up to
		/// 2^24.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				char c2nv = c2Null ? _columns[1].NullValue.charValue : (char)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The long sum converts to decimal exactly, so no digits are lost for any long sum.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				char c2nv = c2Null ? _columns[1].NullValue.charValue : (char)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// C# promotes long + double to double, so col1 values beyond 2^53 may round before the
		/// add. The cast then truncates toward zero: 5 + 2.9 stores 7, and 5 + (-2.9) stores 2.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				double c2nv = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// The col2 marker is compared as a double by exact equality, so only values
					// stored as the very same double match it.
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The double sum is truncated toward zero to int, so 5 + 2.9 stores 7. In an unchecked
		/// build, a sum outside int's range gives an unspecified int.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				double c2nv = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The double sum is truncated toward zero to short, so -3 + 0.5 = -2.5 stores -2.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				double c2nv = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The double sum is truncated toward zero to sbyte, so 100 + 27.9 = 127.9 stores 127.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				double c2nv = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The double sum is truncated toward zero to byte, so 3 + 0.99 = 3.99 stores 3.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				double c2nv = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The double sum is truncated to a code unit: 60 + 5.5 = 65.5 becomes 65, which is 'A'.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				double c2nv = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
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

		/// <summary>
		/// The sum is already a double, so the cast has no effect. A col1 value of
		/// 9,007,199,254,740,993 becomes 9,007,199,254,740,992 when it converts, before the add.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				double c2nv = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The double sum is rounded to float, which holds about 7 significant digits: 123,456,789
		/// + 0.5 stores 123,456,792.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				double c2nv = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// Converting the double sum to decimal throws OverflowException when the sum is NaN,
		/// infinite or beyond decimal's range (about 7.9e28). One such row ends the call, and rows
		/// before it are already written.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				double c2nv = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// C# promotes long + float to float, so col1 is rounded to float before the add.
		/// 16,777,217 + 0f stores 16,777,216, and 5 + 2.5f stores 7 after truncation toward zero.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				float c2nv = c2Null ? _columns[1].NullValue.floatValue : (float)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						// The (long) cast truncates the float sum toward zero; it does not round
						// to nearest.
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

		/// <summary>
		/// The float sum is truncated toward zero to int. 7 + 0.75f stores 7, and 100,000,001 + 0f
		/// rounds to 100,000,000 in float before the cast.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				float c2nv = c2Null ? _columns[1].NullValue.floatValue : (float)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The float sum is truncated toward zero to short, so -7 + 0.5f = -6.5 stores -6.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				float c2nv = c2Null ? _columns[1].NullValue.floatValue : (float)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The float sum is truncated toward zero to sbyte, so -128 + 0.9f = -127.1 stores -127.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				float c2nv = c2Null ? _columns[1].NullValue.floatValue : (float)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The float sum is truncated toward zero to byte, so 254 + 1.5f = 255.5 stores 255.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				float c2nv = c2Null ? _columns[1].NullValue.floatValue : (float)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The float sum is truncated to a code unit, so 65 + 0.9f stores 'A'.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				float c2nv = c2Null ? _columns[1].NullValue.floatValue : (float)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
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

		/// <summary>
		/// The add is done in float and only then widened, so the double result has only float
		/// precision. 16,777,217 + 0f stores 16,777,216.0, although a double could hold the exact
		/// value.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				float c2nv = c2Null ? _columns[1].NullValue.floatValue : (float)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						// The implicit widening from float to double happens after the float add,
						// not before it.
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

		/// <summary>
		/// The sum is already a float, so the cast has no effect. Results carry about 7 significant
		/// digits.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				float c2nv = c2Null ? _columns[1].NullValue.floatValue : (float)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// Converting the float sum to decimal throws OverflowException for NaN, infinity, or
		/// values beyond decimal's range. A value such as 1e30f is already out of that range.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				float c2nv = c2Null ? _columns[1].NullValue.floatValue : (float)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// Each col2 value is first cast to long, which drops its fraction toward zero and throws
		/// OverflowException outside long's range. Then two longs are added: 5 + 2.9m stores 7, and
		/// 5 + (-2.9m) stores 3.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				decimal c2nv = c2Null ? _columns[1].NullValue.decimalValue : (decimal)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// Decimal equality ignores scale, so a col2 marker of 2m also matches a stored
					// 2.00m.
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						// Because the fraction is dropped before the add, fractions never add up:
						// 1 + 0.6m stores 1.
						res[i] = col1[i] + (long)col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] + (long)col2[i];
				}
			}
		}

		/// <summary>
		/// col2's fraction is dropped before the add, and the long sum is then narrowed to int: 1 +
		/// 0.9m stores 1, not 1.9 or 2.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				decimal c2nv = c2Null ? _columns[1].NullValue.decimalValue : (decimal)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						res[i] = (int)(col1[i] + (long)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] + (long)col2[i]);
				}
			}
		}

		/// <summary>
		/// col2 is truncated before the add, so -1 + (-0.5m) is -1 + 0 and stores -1.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				decimal c2nv = c2Null ? _columns[1].NullValue.decimalValue : (decimal)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						res[i] = (short)(col1[i] + (long)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] + (long)col2[i]);
				}
			}
		}

		/// <summary>
		/// col2 is truncated first, then the sum is narrowed: 100 + 28.7m is 100 + 28 = 128, which
		/// an unchecked build stores as -128.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				decimal c2nv = c2Null ? _columns[1].NullValue.decimalValue : (decimal)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + (long)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] + (long)col2[i]);
				}
			}
		}

		/// <summary>
		/// col2 is truncated first, then the sum is narrowed: 200 + 55.99m is 200 + 55 and stores
		/// 255.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				decimal c2nv = c2Null ? _columns[1].NullValue.decimalValue : (decimal)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						res[i] = (byte)(col1[i] + (long)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] + (long)col2[i]);
				}
			}
		}

		/// <summary>
		/// col2 is truncated first, then the sum becomes a code unit: 64 + 1.5m is 64 + 1 and
		/// stores 'A'.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				decimal c2nv = c2Null ? _columns[1].NullValue.decimalValue : (decimal)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						res[i] = (char)(col1[i] + (long)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] + (long)col2[i]);
				}
			}
		}

		/// <summary>
		/// Unlike the integer-result overloads for a decimal col2, this one keeps col2's fraction.
		/// Decimal addition throws OverflowException if the sum leaves decimal's range, which stops
		/// the call with earlier rows already written.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				decimal c2nv = c2Null ? _columns[1].NullValue.decimalValue : (decimal)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						// The sum is formed in decimal and then converted to double: 5 + 2.9m
						// stores 7.9, and sums beyond 2^53 lose low digits.
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				// The sum is converted the same way as in the null-aware branch, just without
				// marker checks.
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The col2 fraction is kept in the decimal add. Only the final conversion to float rounds.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				decimal c2nv = c2Null ? _columns[1].NullValue.decimalValue : (decimal)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						// The sum is formed in decimal and then rounded to float, which is
						// exact for whole numbers only up to 2^24 (16,777,216).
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

		/// <summary>
		/// Decimal addition keeps the larger scale of its operands, so 2 + 1.50m stores 3.50m.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				long c1nv = c1Null ? _columns[0].NullValue.longValue : 0;
				decimal c2nv = c2Null ? _columns[1].NullValue.decimalValue : (decimal)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						// The long is widened to decimal and the fraction of col2 is kept:
						// 5 + 2.9m stores 7.9m.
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
		#endregion

		#region *********IntArithmeticOperation***********

		/// <summary>
		/// The int is widened to long, so the sum is exact unless it passes long's range, and the
		/// (long) cast has no effect. int.MaxValue + 1L stores 2,147,483,648.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				// Column 0's marker is read as an int, which matches the int[] operand it is
				// compared with.
				int c1nv = c1Null ? _columns[0].NullValue.intValue : 0;
				long c2nv = c2Null ? _columns[1].NullValue.longValue : (long)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
						// In an unchecked build, a long sum past long.MaxValue wraps to a negative
						// value.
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

		/// <summary>
		/// The sum is formed in long and narrowed to int: 2,000,000,000 + 1,000,000,000L is
		/// 3,000,000,000, which an unchecked build stores as -1,294,967,296.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				int c1nv = c1Null ? _columns[0].NullValue.intValue : 0;
				long c2nv = c2Null ? _columns[1].NullValue.longValue : (long)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The long sum is narrowed to short, so in an unchecked build 40,000 + 0L stores -25,536.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				int c1nv = c1Null ? _columns[0].NullValue.intValue : 0;
				long c2nv = c2Null ? _columns[1].NullValue.longValue : (long)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The long sum is narrowed to sbyte, so in an unchecked build 200 + 0L stores -56.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				int c1nv = c1Null ? _columns[0].NullValue.intValue : 0;
				long c2nv = c2Null ? _columns[1].NullValue.longValue : (long)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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

		/// <summary>
		/// The long sum is narrowed to byte, keeping only its low 8 bits in an unchecked build: -1
		/// + 0L stores 255.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1Null = _columns[0].AllowNull, c2Null = _columns[1].AllowNull;
				int c1nv = c1Null ? _columns[0].NullValue.intValue : 0;
				long c2nv = c2Null ? _columns[1].NullValue.longValue : (long)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((c1Null && c1nv == col1[i]) || (c2Null && c2nv == col2[i])) // Null value case
					{
						res[i] = nullValue;
					}
					else
					{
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
		#endregion
	}
}
