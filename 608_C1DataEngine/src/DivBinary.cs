/*
 * Divides a long column row by row by a second column of long, int, short or sbyte values, and
 * writes each quotient into a result array of the requested element type. The overloads differ
 * only in their operand and result array types. Each overload has two paths. When NeedNullCheck is
 * set, null sentinels are read once from _opColumns and _resultColumn, and any row holding an
 * operand sentinel gets the result sentinel instead of a quotient. Otherwise every row is divided
 * directly. The quotient is always a C# integer division on long, truncated toward zero, and is
 * then cast to the result type.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Binary division operation: for each row, the result is col1 / col2. _opColumns,
	/// _resultColumn, _name, NeedNullCheck and IsCancelled are not declared here, so they come from
	/// BinaryOperation; every Op overload reads them.
	/// </summary>
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Passes the dividend column, the divisor column and the result column name to the base
		/// constructor, then sets _name. The overloads later read the null metadata through
		/// _opColumns[0] (dividend), _opColumns[1] (divisor) and _resultColumn.
		/// </summary>
		public DivBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
			: base(column1, column2, resultColumn)
		{
			_name = "DivBinary";
		}

		/// <summary>
		/// Sets only _name, so the column fields are left to the base class. The null-check path of
		/// every Op overload dereferences _opColumns and _resultColumn, so those must be populated
		/// before any call that takes that path.
		/// </summary>
		public DivBinary()
		{
			_name = "DivBinary";
		}

		#region long operands

		/// <summary>
		/// long / long into long, so no narrowing happens. Integer division truncates toward zero:
		/// 7 / 2 gives 3 and -7 / 2 gives -3. A zero divisor that is not filtered out as null
		/// throws DivideByZeroException, and long.MinValue / -1 throws OverflowException. Only the
		/// first count elements are processed, so every array must hold at least count entries.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// The null path is taken only when the base reports that some column can hold nulls;
			// otherwise the cheaper loop in the else branch runs.
			if (NeedNullCheck)
			{
				// The AllowNull flags and sentinels are read once before the loop, so each row
				// costs only comparisons. When a column disallows null, its sentinel stays 0 but
				// is never compared, because the && short-circuits on the false flag; a genuine 0
				// in that column is therefore never treated as null.
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				long null2 = chkNull2 ? _opColumns[1].NullValue.Int64Value : 0;
				// The result sentinel is read in the same width as res, so a null row is stored
				// without conversion.
				long tempNull = _resultColumn.NullValue.Int64Value;
				// IsCancelled is tested before every row. If it turns true, the loop exits and
				// res[index] through res[count - 1] keep whatever they held before the call.
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					// The sentinel test runs before the division. For example, if the divisor
					// column's sentinel were 0, a null divisor row would get tempNull here rather
					// than reaching the division and throwing.
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (long)(col1[index] / col2[index]);
				}
			}
			else
			{
				// Fast path with no comparisons. Every row is divided, so any zero divisor throws
				// at that row and leaves the later slots unwritten.
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (long)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// Divides in long, then narrows the quotient to int. In the default unchecked context, the
		/// cast keeps the low 32 bits: 5000000000 / 1 stores 705032704. Null handling and
		/// cancellation follow the long-result overload.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				long null2 = chkNull2 ? _opColumns[1].NullValue.Int64Value : 0;
				// The result sentinel is an Int32 here because res holds int.
				int tempNull = _resultColumn.NullValue.Int32Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (int)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (int)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// Narrows the long quotient to short, keeping its low 16 bits when unchecked. For example,
		/// 70000 / 1 stores 4464, and -70000 / 1 stores -4464.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				long null2 = chkNull2 ? _opColumns[1].NullValue.Int64Value : 0;
				// The result sentinel is an Int16 to match the short result array.
				short tempNull = _resultColumn.NullValue.Int16Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (short)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (short)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// Narrows the long quotient to sbyte, keeping its low 8 bits as a signed value when
		/// unchecked. For example, 200 / 1 stores -56 and 255 / 1 stores -1.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				long null2 = chkNull2 ? _opColumns[1].NullValue.Int64Value : 0;
				// The result sentinel is read as SByteValue so it fits the sbyte result array.
				sbyte tempNull = _resultColumn.NullValue.SByteValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (sbyte)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (sbyte)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// Narrows the long quotient to byte, keeping its low 8 bits when unchecked. For example,
		/// 300 / 1 stores 44 and -1 / 1 stores 255.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				long null2 = chkNull2 ? _opColumns[1].NullValue.Int64Value : 0;
				// The result sentinel is read through byteValue for the byte result array.
				byte tempNull = _resultColumn.NullValue.byteValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (byte)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (byte)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// Casts the long quotient to char, which keeps its low 16 bits as a UTF-16 code unit when
		/// unchecked. For example, 130 / 2 gives 65 and stores 'A'.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				long null2 = chkNull2 ? _opColumns[1].NullValue.Int64Value : 0;
				// The result sentinel is read through charValue so null rows get a char of the
				// same width as res.
				char tempNull = _resultColumn.NullValue.charValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (char)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (char)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// The division is still integer division on long; only the truncated quotient becomes a
		/// double. For example, 7 / 2 stores 3.0, not 3.5. Quotients whose magnitude exceeds 2^53
		/// are rounded to the nearest double.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				long null2 = chkNull2 ? _opColumns[1].NullValue.Int64Value : 0;
				double tempNull = _resultColumn.NullValue.doubleValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					// Null detection compares the raw long elements, not the converted double
					// results.
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (double)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (double)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// Integer division first, then conversion to float, whose 24-bit significand rounds larger
		/// quotients. For example, 16777217 / 1 stores 16777216f, and 7 / 2 stores 3f.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				long null2 = chkNull2 ? _opColumns[1].NullValue.Int64Value : 0;
				// The result sentinel is read through floatValue for the float result array.
				float tempNull = _resultColumn.NullValue.floatValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (float)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (float)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// Every long converts to decimal exactly, but the quotient is still the truncated integer
		/// one. For example, 1 / 3 stores 0m and 10 / 4 stores 2m.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				long null2 = chkNull2 ? _opColumns[1].NullValue.Int64Value : 0;
				// The result sentinel is read through decimalValue for the decimal result array.
				decimal tempNull = _resultColumn.NullValue.decimalValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (decimal)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (decimal)(col1[index] / col2[index]);
				}
			}
		}
		#endregion

		#region int operands

		/// <summary>
		/// The int divisor is widened to long before dividing, so the dividend keeps its full
		/// range: long.MaxValue / 2 gives 4611686018427387903. A zero int divisor still throws when
		/// not filtered as null.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				// The divisor sentinel is read as Int32, so it is compared int to int with col2's
				// elements.
				int null2 = chkNull2 ? _opColumns[1].NullValue.Int32Value : 0;
				long tempNull = _resultColumn.NullValue.Int64Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					// The dividend and divisor sentinels are each checked in their own width. A
					// row is null when either one matches.
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (long)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (long)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an int divisor, narrowed to int when unchecked. For example,
		/// 4294967300 / 2 gives 2147483650, which stores -2147483646.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				int null2 = chkNull2 ? _opColumns[1].NullValue.Int32Value : 0;
				// The result and divisor sentinels are both Int32 here, but they are read from
				// different columns and can differ.
				int tempNull = _resultColumn.NullValue.Int32Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (int)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (int)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an int divisor, and the quotient keeps its low 16 bits as short
		/// when unchecked. For example, 131072 / 2 gives 65536, which stores 0.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				int null2 = chkNull2 ? _opColumns[1].NullValue.Int32Value : 0;
				short tempNull = _resultColumn.NullValue.Int16Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (short)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (short)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an int divisor, narrowed to sbyte when unchecked. For example, 256
		/// / 2 gives 128, which stores -128.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				int null2 = chkNull2 ? _opColumns[1].NullValue.Int32Value : 0;
				sbyte tempNull = _resultColumn.NullValue.SByteValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (sbyte)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (sbyte)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an int divisor, narrowed to byte when unchecked. For example, 512 /
		/// 2 gives 256, which stores 0, and -6 / 3 gives -2, which stores 254.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				int null2 = chkNull2 ? _opColumns[1].NullValue.Int32Value : 0;
				byte tempNull = _resultColumn.NullValue.byteValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (byte)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (byte)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an int divisor; the quotient's low 16 bits become a char. For
		/// example, 196 / 2 gives 98, which stores 'b'.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				int null2 = chkNull2 ? _opColumns[1].NullValue.Int32Value : 0;
				char tempNull = _resultColumn.NullValue.charValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (char)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (char)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an int divisor; the truncated quotient becomes a double. For
		/// example, -9 / 4 gives -2, which stores -2.0.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				int null2 = chkNull2 ? _opColumns[1].NullValue.Int32Value : 0;
				// Null rows receive the result column's double sentinel, whatever the quotient
				// would have been.
				double tempNull = _resultColumn.NullValue.doubleValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (double)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (double)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an int divisor; the truncated quotient becomes a float, so integer
		/// quotients above 2^24 may be rounded.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				int null2 = chkNull2 ? _opColumns[1].NullValue.Int32Value : 0;
				float tempNull = _resultColumn.NullValue.floatValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (float)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (float)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an int divisor; the truncated quotient converts to decimal exactly.
		/// For example, 9 / 4 stores 2m.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				int null2 = chkNull2 ? _opColumns[1].NullValue.Int32Value : 0;
				decimal tempNull = _resultColumn.NullValue.decimalValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (decimal)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (decimal)(col1[index] / col2[index]);
				}
			}
		}
		#endregion

		#region short operands

		/// <summary>
		/// The short divisor is widened to long for the division. The divisor sentinel is read as
		/// Int16 and compared with col2's short elements, so the result types here match those in
		/// the long-divisor overloads.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				// The (short)0 literal gives the conditional the type short, so the unused
				// sentinel has the same width as the column it would be compared against.
				short null2 = chkNull2 ? _opColumns[1].NullValue.Int16Value : (short)0;
				long tempNull = _resultColumn.NullValue.Int64Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (long)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (long)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with a short divisor, narrowed to int when unchecked. Because the
		/// divisor's magnitude is at most 32768, large dividends still overflow int. For example,
		/// 8589934592 / 2 gives 4294967296, which stores 0.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				short null2 = chkNull2 ? _opColumns[1].NullValue.Int16Value : (short)0;
				int tempNull = _resultColumn.NullValue.Int32Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (int)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (int)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with a short divisor, narrowed to short. For example, 65538 / 2 gives
		/// 32769, which stores -32767 when unchecked.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				short null2 = chkNull2 ? _opColumns[1].NullValue.Int16Value : (short)0;
				// The result and divisor sentinels are both short here but come from different
				// columns.
				short tempNull = _resultColumn.NullValue.Int16Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (short)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (short)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with a short divisor, narrowed to sbyte when unchecked. For example, 300
		/// / 1 stores 44, and 384 / 3 gives 128, which stores -128.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				short null2 = chkNull2 ? _opColumns[1].NullValue.Int16Value : (short)0;
				sbyte tempNull = _resultColumn.NullValue.SByteValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (sbyte)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (sbyte)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with a short divisor, narrowed to byte when unchecked. For example, 1000
		/// / 2 gives 500, which stores 244.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				short null2 = chkNull2 ? _opColumns[1].NullValue.Int16Value : (short)0;
				byte tempNull = _resultColumn.NullValue.byteValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (byte)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (byte)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with a short divisor; the quotient's low 16 bits form a char. For
		/// example, 96 / 1 gives 96, which stores '`'.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				short null2 = chkNull2 ? _opColumns[1].NullValue.Int16Value : (short)0;
				char tempNull = _resultColumn.NullValue.charValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (char)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (char)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with a short divisor; the truncated quotient becomes a double. For
		/// example, 5 / 2 stores 2.0.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				short null2 = chkNull2 ? _opColumns[1].NullValue.Int16Value : (short)0;
				double tempNull = _resultColumn.NullValue.doubleValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					// Only rows with a non-sentinel dividend and divisor reach the division, so a
					// sentinel equal to 0 keeps those rows from throwing.
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (double)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (double)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with a short divisor; the truncated quotient becomes a float. For
		/// example, 11 / 4 stores 2f.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				short null2 = chkNull2 ? _opColumns[1].NullValue.Int16Value : (short)0;
				float tempNull = _resultColumn.NullValue.floatValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (float)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (float)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with a short divisor; the truncated quotient converts exactly to
		/// decimal. For example, -11 / 4 stores -2m.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				short null2 = chkNull2 ? _opColumns[1].NullValue.Int16Value : (short)0;
				decimal tempNull = _resultColumn.NullValue.decimalValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (decimal)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					// Without null checks, every row is divided, so a zero short divisor throws
					// DivideByZeroException at that row.
					res[index] = (decimal)(col1[index] / col2[index]);
				}
			}
		}
		#endregion

		#region sbyte operands

		/// <summary>
		/// An sbyte divisor, widened to long, with a long result, so no narrowing occurs. The
		/// divisor ranges over -128 to 127, and -1 still makes long.MinValue overflow.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				// The divisor sentinel is read as SByteValue to match col2's sbyte elements;
				// (sbyte)0 keeps the conditional's type sbyte.
				sbyte null2 = chkNull2 ? _opColumns[1].NullValue.SByteValue : (sbyte)0;
				long tempNull = _resultColumn.NullValue.Int64Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (long)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (long)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an sbyte divisor, narrowed to int when unchecked. For example,
		/// 4294967296 / 1 stores 0.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				sbyte null2 = chkNull2 ? _opColumns[1].NullValue.SByteValue : (sbyte)0;
				int tempNull = _resultColumn.NullValue.Int32Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (int)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (int)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an sbyte divisor, narrowed to short when unchecked. For example,
		/// 98304 / 3 gives 32768, which stores -32768.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				sbyte null2 = chkNull2 ? _opColumns[1].NullValue.SByteValue : (sbyte)0;
				short tempNull = _resultColumn.NullValue.Int16Value;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (short)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (short)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an sbyte divisor, narrowed to sbyte. In this overload, the divisor
		/// sentinel and the result sentinel share a type but come from different columns.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				sbyte null2 = chkNull2 ? _opColumns[1].NullValue.SByteValue : (sbyte)0;
				// The result sentinel is read from _resultColumn, not from the divisor column,
				// even though both are sbyte here.
				sbyte tempNull = _resultColumn.NullValue.SByteValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (sbyte)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (sbyte)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an sbyte divisor, narrowed to byte when unchecked. For example,
		/// -256 / -1 gives 256, which stores 0.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				sbyte null2 = chkNull2 ? _opColumns[1].NullValue.SByteValue : (sbyte)0;
				byte tempNull = _resultColumn.NullValue.byteValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (byte)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					res[index] = (byte)(col1[index] / col2[index]);
				}
			}
		}
		/// <summary>
		/// A long dividend with an sbyte divisor; the quotient's low 16 bits are stored as a char.
		/// For example, 65601 / 1 gives 65601, which stores 'A', because 65601 - 65536 = 65.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
		{
			if (NeedNullCheck)
			{
				bool chkNull1 = _opColumns[0].AllowNull;
				bool chkNull2 = _opColumns[1].AllowNull;
				long null1 = chkNull1 ? _opColumns[0].NullValue.Int64Value : 0;
				sbyte null2 = chkNull2 ? _opColumns[1].NullValue.SByteValue : (sbyte)0;
				char tempNull = _resultColumn.NullValue.charValue;
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					// As in every overload, a row is null when either operand matches its own
					// column's sentinel. The result sentinel is then written unchanged.
					if ((chkNull1 && null1 == col1[index]) || (chkNull2 && null2 == col2[index]))
						res[index] = tempNull;
					else
						res[index] = (char)(col1[index] / col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !IsCancelled; index++)
				{
					// Fast path for the char result: every row is divided and cast, and only
					// cancellation stops the loop early.
					res[index] = (char)(col1[index] / col2[index]);
				}
			}
		}
		#endregion
	}
}
