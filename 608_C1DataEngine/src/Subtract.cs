/*
 * Computes, row by row, the first input column minus every later input column and writes the
 * differences into a result array. Each Operate overload handles one pairing of input element type
 * and result element type, with nine types on each side, and converts operands as its own body
 * dictates. When the inherited _hasNulls flag is set, a row where any nullable input holds that
 * column's null sentinel gets the result column's sentinel instead of a difference. Every loop
 * re-reads _cancelRequested before each row, so a cancellation stops filling res part way through.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Supplies only the subtraction bodies. The column bookkeeping, the Info and ResultInfo
	/// descriptions and the _hasNulls and _cancelRequested flags come from ColumnOperation. Every
	/// overload indexes Info with the same j as values, so Info[j] must describe input column j,
	/// and the order of values decides which column is the minuend.
	/// </summary>
	internal class Subtract : ColumnOperation
	{
		#region ** ctor
		/// <summary>
		/// Hands the input columns and the result column name to the base constructor, then records
		/// the function name once base initialisation has run.
		/// </summary>
		public Subtract(ColumnImpl[] columns, string resultColumn)
			: base(columns, resultColumn)
		{
			_functionName = "Subtract";
		}

		/// <summary>
		/// Parameterless form: leaves columns and result to ColumnOperation's default constructor
		/// and only records the function name.
		/// </summary>
		public Subtract()
		{
			_functionName = "Subtract";
		}
		#endregion

		#region ** overridden operations

		#region ** long value type

		/// <summary>
		/// Long inputs into a long result, so no conversion happens. Unless overflow checking is
		/// enabled, a difference outside the long range wraps, e.g. long.MinValue minus 1 stores
		/// long.MaxValue. Only indexes below count are written, so res and every values[j] must
		/// hold at least count elements. values needs at least one column whenever count is above
		/// zero, because values[0][i] is read without a length check.
		/// </summary>
		internal override void Operate(long[][] values, long[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				// Read once before the loop, so every null row in this call receives the same long
				// value, taken from the result column's description rather than from any input.
				var nullValue = ResultInfo.NullValue.Int64Value;
				// The flag is tested before each row, not inside the column loop. After a cancel,
				// the row being computed still finishes, and res[i] and every later element keep
				// whatever they held before the call.
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					// Reset for each row, so a null found in one row never leaks into the next.
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// Column j counts as null only if its description allows nulls and the
						// cell equals that column's own sentinel. The first match wins and break
						// skips the remaining columns, so one null input is enough to null the
						// whole row.
						if (Info[j].AllowNull && Info[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					// A row with no null input is computed left to right. For inputs 10, 3 and 2
					// the result is 10 - 3 - 2 = 5, and a single input column just copies its
					// value.
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				// Without nulls the sentinel test is skipped entirely, so a cell that happens to
				// equal a sentinel is subtracted like any ordinary number.
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (long)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** int value type
		/// <summary>
		/// Each long operand is narrowed to int before the subtraction, which keeps only its low 32
		/// bits in an unchecked context. So 4294967301 enters as 5, and the int subtraction then
		/// wraps on overflow, e.g. int.MinValue - 1 stores int.MaxValue.
		/// </summary>
		internal override void Operate(long[][] values, int[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// The null test compares the raw long against the column's Int64Value
						// sentinel before any narrowing, so a long that only becomes the sentinel
						// after truncation is still treated as a number.
						if (Info[j].AllowNull && Info[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// The first operand is truncated the same way as the rest, so res[i]
						// starts from the narrowed value, not from the full long.
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (int)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (int)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** short value type
		/// <summary>
		/// Narrowing to short keeps the low 16 bits of each operand, e.g. 70000 enters as 4464
		/// (70000 - 65536). The subtraction then stays in short, so -32768 - 1 stores 32767 unless
		/// overflow checking is enabled. Null rows receive ResultInfo.NullValue.Int16Value.
		/// </summary>
		internal override void Operate(long[][] values, short[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							// On a short, res[i] -= x is computed in int and cast back to short,
							// and that cast is where a difference outside the short range wraps.
							res[i] -= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (short)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** sbyte value type
		/// <summary>
		/// Each long is truncated to its low 8 bits read as signed, e.g. 200 enters as -56 and 300
		/// as 44. The sbyte compound subtraction then wraps, so -128 - 1 stores 127.
		/// </summary>
		internal override void Operate(long[][] values, sbyte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// Starting from the truncated first operand means 300 - 100 yields 44 -
						// 100 = -56 rather than 200.
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (sbyte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** byte value type
		/// <summary>
		/// Each long is truncated to its low 8 bits read as unsigned, e.g. -1 enters as 255 and 300
		/// as 44. Byte subtraction wraps modulo 256, so 5 - 10 stores 251.
		/// </summary>
		internal override void Operate(long[][] values, byte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							// Like every narrow integral result here, the compound assignment
							// computes in int and casts back, which performs the modulo-256 wrap.
							res[i] -= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (byte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** char value type
		internal override void Operate(long[][] values, char[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.CharValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (char)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** double value type
		/// <summary>
		/// Each long converts implicitly to double, exactly up to 2^53. Above that it rounds, e.g.
		/// 9007199254740993 becomes 9007199254740992, and the subtraction is done in double, so it
		/// rounds rather than wraps.
		/// </summary>
		internal override void Operate(long[][] values, double[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// values[0][i] converts on assignment and each later operand converts when
						// res[i] -= runs, so every operand is rounded separately before
						// subtracting.
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** float value type
		/// <summary>
		/// Each long converts implicitly to float, whose 24-bit significand makes 16777217 become
		/// 16777216. So 16777217 - 1 yields 16777215, not 16777216, and larger inputs lose more
		/// digits.
		/// </summary>
		internal override void Operate(long[][] values, float[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** decimal value type
		/// <summary>
		/// Every long fits exactly in decimal, so the difference is exact even beyond the long
		/// range: 9223372036854775807 - (-1) gives 9223372036854775808.
		/// </summary>
		internal override void Operate(long[][] values, decimal[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// The explicit cast from long to decimal never loses digits, unlike the
						// double and float overloads above.
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (decimal)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** long value type
		/// <summary>
		/// Int inputs widen to long before each subtraction, so differences outside the int range
		/// are kept: int.MinValue - int.MaxValue gives -4294967295. The null test uses each
		/// column's Int32Value sentinel.
		/// </summary>
		internal override void Operate(int[][] values, long[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// The comparison is done in int against the input column's own sentinel;
						// the long sentinel of the result column plays no part in detecting nulls.
						if (Info[j].AllowNull && Info[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** int value type
		/// <summary>
		/// No conversion is needed. The int subtraction wraps on overflow unless checking is
		/// enabled, e.g. int.MinValue - 1 stores int.MaxValue, and null rows receive
		/// ResultInfo.NullValue.Int32Value.
		/// </summary>
		internal override void Operate(int[][] values, int[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** short value type
		/// <summary>
		/// Each int is cut to its low 16 bits, so 70000 enters as 4464 while -1 stays -1. The short
		/// subtraction then wraps, so 32767 - (-1) stores -32768.
		/// </summary>
		internal override void Operate(int[][] values, short[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (short)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** sbyte value type
		/// <summary>
		/// Each int is cut to its low 8 bits read as signed, so -129 enters as 127 and 255 as -1,
		/// before the sbyte subtraction wraps as usual.
		/// </summary>
		internal override void Operate(int[][] values, sbyte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (sbyte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** byte value type
		/// <summary>
		/// Each int is cut to its low 8 bits read as unsigned, so 256 enters as 0 and -1 as 255.
		/// Byte subtraction wraps, so 0 - 1 stores 255.
		/// </summary>
		internal override void Operate(int[][] values, byte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (byte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** char value type
		internal override void Operate(int[][] values, char[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.CharValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (char)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** double value type
		/// <summary>
		/// Every int converts exactly to double, and the subtraction is in double, so two-column
		/// results never wrap: int.MinValue - int.MaxValue gives -4294967295.0.
		/// </summary>
		internal override void Operate(int[][] values, double[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** float value type
		/// <summary>
		/// Ints above 2^24 in magnitude lose precision on conversion to float, e.g. 16777217 enters
		/// as 16777216. The float subtraction then rounds any inexact result.
		/// </summary>
		internal override void Operate(int[][] values, float[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** decimal value type
		/// <summary>
		/// Every int converts exactly to decimal, and decimal subtraction keeps the full
		/// difference, including values outside the int range.
		/// </summary>
		internal override void Operate(int[][] values, decimal[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (decimal)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** long value type
		/// <summary>
		/// Short inputs widen to long, and each column's null test uses its Int16Value sentinel.
		/// Differences are exact for any realistic number of columns.
		/// </summary>
		internal override void Operate(short[][] values, long[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// Compared in short width against the input column's own sentinel before
						// any widening.
						if (Info[j].AllowNull && Info[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** int value type
		/// <summary>
		/// Short operands widen to int, so short.MinValue - short.MaxValue gives -65535 without
		/// wrapping. The int result only wraps after tens of thousands of extreme columns.
		/// </summary>
		internal override void Operate(short[][] values, int[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** short value type
		/// <summary>
		/// No conversion is needed, but short compound subtraction wraps, so -32768 - 1 stores
		/// 32767 unless overflow checking is enabled.
		/// </summary>
		internal override void Operate(short[][] values, short[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// values[0][i] is already a short, so the first operand is copied
						// unchanged.
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** sbyte value type
		/// <summary>
		/// Each short is cut to its low 8 bits read as signed, so 300 enters as 44 and -200 as 56.
		/// The sbyte subtraction then wraps.
		/// </summary>
		internal override void Operate(short[][] values, sbyte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (sbyte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** byte value type
		/// <summary>
		/// Each short is cut to its low 8 bits read as unsigned, so -1 enters as 255 and 256 as 0.
		/// Byte subtraction wraps modulo 256.
		/// </summary>
		internal override void Operate(short[][] values, byte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (byte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** char value type
		internal override void Operate(short[][] values, char[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.CharValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (char)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** double value type
		/// <summary>
		/// Every short converts exactly to double, so the only rounding would come from the
		/// subtraction itself, which never happens with two short inputs.
		/// </summary>
		internal override void Operate(short[][] values, double[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** float value type
		/// <summary>
		/// Every short fits in float's 24-bit significand, so operands convert exactly. A
		/// two-column difference such as -32768 - 32767 = -65535 is also exact.
		/// </summary>
		internal override void Operate(short[][] values, float[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** decimal value type
		/// <summary>
		/// Every short converts exactly to decimal, so the result equals the true difference.
		/// </summary>
		internal override void Operate(short[][] values, decimal[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (decimal)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** long value type
		/// <summary>
		/// Sbyte inputs widen to long with sign extension, so -1 stays -1. Each column's null test
		/// uses its SByteValue sentinel.
		/// </summary>
		internal override void Operate(sbyte[][] values, long[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// The sentinel check runs in sbyte width, so the input column's sentinel
						// must be expressed as an sbyte.
						if (Info[j].AllowNull && Info[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** int value type
		/// <summary>
		/// Sbyte operands widen to int, so -128 - 127 gives -255 with no wrap.
		/// </summary>
		internal override void Operate(sbyte[][] values, int[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** short value type
		/// <summary>
		/// Operands widen to short on assignment. res[i] -= values[j][i] computes in int and casts
		/// back to short, so two-column results such as -128 - 127 = -255 fit, and wrapping needs
		/// hundreds of extreme columns.
		/// </summary>
		internal override void Operate(sbyte[][] values, short[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** sbyte value type
		/// <summary>
		/// No conversion is needed. The sbyte subtraction wraps, so 100 - (-100) stores -56 and
		/// -128 - 1 stores 127 unless overflow checking is enabled.
		/// </summary>
		internal override void Operate(sbyte[][] values, sbyte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// The first operand is copied as is; only the compound subtraction can
						// move the value out of range and wrap it.
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** byte value type
		/// <summary>
		/// Each sbyte is reinterpreted as unsigned before subtracting, so -1 enters as 255 and -128
		/// as 128. The byte subtraction then wraps modulo 256.
		/// </summary>
		internal override void Operate(sbyte[][] values, byte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (byte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** char value type
		internal override void Operate(sbyte[][] values, char[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.CharValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (char)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** double value type
		/// <summary>
		/// Every sbyte converts exactly to double, so the result is the exact difference.
		/// </summary>
		internal override void Operate(sbyte[][] values, double[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** float value type
		/// <summary>
		/// Every sbyte converts exactly to float, and differences of a few columns stay exact.
		/// </summary>
		internal override void Operate(sbyte[][] values, float[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** decimal value type
		/// <summary>
		/// Every sbyte converts exactly to decimal, so the result is the exact difference.
		/// </summary>
		internal override void Operate(sbyte[][] values, decimal[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (decimal)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** long value type
		/// <summary>
		/// Byte inputs widen to long with no sign, so 255 stays 255. Each column's null test uses
		/// its ByteValue sentinel.
		/// </summary>
		internal override void Operate(byte[][] values, long[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// Compared in byte width against the input column's own sentinel, before
						// any widening.
						if (Info[j].AllowNull && Info[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** int value type
		/// <summary>
		/// Bytes widen to int, so 0 - 255 gives -255 rather than wrapping as a byte result would.
		/// </summary>
		internal override void Operate(byte[][] values, int[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** short value type
		/// <summary>
		/// Bytes widen to short, so 0 - 255 stores -255. res[i] -= values[j][i] computes in int and
		/// narrows back to short.
		/// </summary>
		internal override void Operate(byte[][] values, short[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** sbyte value type
		/// <summary>
		/// Each byte is reinterpreted as signed, so 200 enters as -56 and 128 as -128. The sbyte
		/// subtraction then wraps.
		/// </summary>
		internal override void Operate(byte[][] values, sbyte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// The first operand is reinterpreted too, so 200 - 1 yields -56 - 1 = -57.
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (sbyte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** byte value type
		/// <summary>
		/// No conversion is needed. Byte subtraction wraps modulo 256, so 5 - 10 stores 251 and 0 -
		/// 1 stores 255.
		/// </summary>
		internal override void Operate(byte[][] values, byte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** char value type
		internal override void Operate(byte[][] values, char[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.CharValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (char)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** double value type
		/// <summary>
		/// Every byte converts exactly to double, so 0 - 255 gives -255.0.
		/// </summary>
		internal override void Operate(byte[][] values, double[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** float value type
		/// <summary>
		/// Every byte converts exactly to float, so two-column results are exact.
		/// </summary>
		internal override void Operate(byte[][] values, float[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** decimal value type
		/// <summary>
		/// Every byte converts exactly to decimal, and negative differences are kept, e.g. 3 - 200
		/// gives -197.
		/// </summary>
		internal override void Operate(byte[][] values, decimal[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (decimal)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** long value type
		/// <summary>
		/// Each char contributes its UTF-16 code unit, widened to long, so 'B' - 'A' gives 1 and
		/// 'A' - 'B' gives -1. Each column's null test uses its CharValue sentinel.
		/// </summary>
		internal override void Operate(char[][] values, long[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// The sentinel is compared as a char, so a null cell must hold exactly the
						// input column's sentinel code unit.
						if (Info[j].AllowNull && Info[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** int value type
		/// <summary>
		/// Code units widen to int, so 'A' - 'B' gives -1 rather than wrapping as a char result
		/// would.
		/// </summary>
		internal override void Operate(char[][] values, int[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** short value type
		internal override void Operate(char[][] values, short[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (short)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** sbyte value type
		internal override void Operate(char[][] values, sbyte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (sbyte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** byte value type
		internal override void Operate(char[][] values, byte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (byte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** char value type
		internal override void Operate(char[][] values, char[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.CharValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** double value type
		/// <summary>
		/// Code units convert exactly to double, so 'A' - 'B' gives -1.0.
		/// </summary>
		internal override void Operate(char[][] values, double[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** float value type
		/// <summary>
		/// Code units, at most 65535, convert exactly to float.
		/// </summary>
		internal override void Operate(char[][] values, float[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** decimal value type
		/// <summary>
		/// Code units convert exactly to decimal.
		/// </summary>
		internal override void Operate(char[][] values, decimal[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (decimal)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** long value type
		/// <summary>
		/// Each double is truncated toward zero before subtracting, not after: 3.2 - 1.9 yields 3 -
		/// 1 = 2, whereas the exact difference 1.3 would truncate to 1. Values outside the long
		/// range, and NaN, give an unspecified result in an unchecked context.
		/// </summary>
		internal override void Operate(double[][] values, long[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// Compared as a double against the input column's DoubleValue sentinel
						// before truncation, so a cell of 3.5 does not match a sentinel of 3.0.
						if (Info[j].AllowNull && Info[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// Truncation toward zero means -2.7 enters as -2, not -3.
						res[i] = (long)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (long)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (long)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (long)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** int value type
		/// <summary>
		/// Each double truncates toward zero to int before the int subtraction: 7.9 - 2.9 yields 7
		/// - 2 = 5. Out-of-range operands give an unspecified result in an unchecked context.
		/// </summary>
		internal override void Operate(double[][] values, int[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (int)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (int)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** short value type
		/// <summary>
		/// Each double truncates toward zero to short before subtracting: -1.5 enters as -1. Only
		/// operands within the short range convert with a defined result in an unchecked context.
		/// </summary>
		internal override void Operate(double[][] values, short[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (short)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** sbyte value type
		/// <summary>
		/// Each double truncates toward zero to sbyte: 127.9 enters as 127. Operands outside the
		/// sbyte range have no defined conversion result in an unchecked context.
		/// </summary>
		internal override void Operate(double[][] values, sbyte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (sbyte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** byte value type
		/// <summary>
		/// Each double truncates toward zero to byte: 255.9 enters as 255 and 0.5 as 0. Operands
		/// outside the byte range give an unspecified result in an unchecked context.
		/// </summary>
		internal override void Operate(double[][] values, byte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (byte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** char value type
		/// <summary>
		/// Each double goes through ushort before char, truncating toward zero, so 65.9 becomes
		/// 'A'. Char subtraction then wraps modulo 65536.
		/// </summary>
		internal override void Operate(double[][] values, char[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.CharValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// The intermediate ushort holds the same 16-bit range as char, so in-range
						// doubles map straight to code units.
						res[i] = (char)(ushort)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (char)(ushort)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (char)(ushort)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (char)(ushort)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** double value type
		/// <summary>
		/// The double casts change nothing, and all arithmetic is IEEE double, so 0.3 - 0.1 gives
		/// 0.19999999999999998. NaN and infinities in non-null cells pass into the result.
		/// </summary>
		internal override void Operate(double[][] values, double[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// Exact equality with the column's DoubleValue sentinel decides null, so a
						// value that differs only by rounding is subtracted as a number.
						if (Info[j].AllowNull && Info[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (double)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (double)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** float value type
		/// <summary>
		/// Each operand is rounded to float before the float subtraction, so rounding happens per
		/// input rather than once on the double difference.
		/// </summary>
		internal override void Operate(double[][] values, float[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (float)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (float)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** decimal value type
		/// <summary>
		/// Explicit double to decimal conversion throws OverflowException for NaN, infinities or
		/// magnitudes beyond decimal's range. Such a non-null cell aborts the call with res filled
		/// only up to that row.
		/// </summary>
		internal override void Operate(double[][] values, decimal[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// Once both operands are decimal, the subtraction itself adds no binary
						// rounding error.
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (decimal)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** long value type
		/// <summary>
		/// Each float truncates toward zero to long before subtracting: 3.2f - 1.9f yields 3 - 1 =
		/// 2. Each column's null test uses its SingleValue sentinel.
		/// </summary>
		internal override void Operate(float[][] values, long[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// Compared as a float against the input column's own sentinel, before
						// truncation.
						if (Info[j].AllowNull && Info[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (long)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (long)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (long)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (long)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** int value type
		/// <summary>
		/// Each float truncates toward zero to int before the int subtraction: -0.9f enters as 0.
		/// Out-of-range operands give an unspecified result in an unchecked context.
		/// </summary>
		internal override void Operate(float[][] values, int[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (int)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (int)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** short value type
		/// <summary>
		/// Each float truncates toward zero to short, so 1.99f enters as 1. Operands outside the
		/// short range have no defined conversion result in an unchecked context.
		/// </summary>
		internal override void Operate(float[][] values, short[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (short)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** sbyte value type
		/// <summary>
		/// Each float truncates toward zero to sbyte, so -127.5f enters as -127 before the wrapping
		/// sbyte subtraction.
		/// </summary>
		internal override void Operate(float[][] values, sbyte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (sbyte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** byte value type
		/// <summary>
		/// Each float truncates toward zero to byte, so 9.7f enters as 9 and 5 - 9.7f yields 5 - 9,
		/// stored as 252.
		/// </summary>
		internal override void Operate(float[][] values, byte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (byte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** char value type
		/// <summary>
		/// Each float goes through ushort before char, truncating toward zero, so 66.5f becomes
		/// 'B'. Char subtraction wraps modulo 65536.
		/// </summary>
		internal override void Operate(float[][] values, char[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.CharValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (char)(ushort)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (char)(ushort)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (char)(ushort)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (char)(ushort)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** double value type
		/// <summary>
		/// Every float widens exactly to double, which exposes float rounding: 0.1f enters as
		/// 0.10000000149011612. The subtraction is done in double.
		/// </summary>
		internal override void Operate(float[][] values, double[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						// The implicit widening preserves the float's value, so res holds exactly
						// what the float stored.
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** float value type
		/// <summary>
		/// All arithmetic is IEEE float, and NaN or infinities in non-null cells pass into the
		/// result. The null test uses exact equality with each column's SingleValue sentinel.
		/// </summary>
		internal override void Operate(float[][] values, float[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** decimal value type
		/// <summary>
		/// Explicit float to decimal conversion throws OverflowException for NaN, infinities or
		/// magnitudes beyond decimal's range, which aborts the call part way through res.
		/// </summary>
		internal override void Operate(float[][] values, decimal[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (decimal)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** long value type
		/// <summary>
		/// Decimal to long truncates toward zero and throws OverflowException for out-of-range
		/// values in any context. Truncation happens per operand: 3.7m - 1.2m yields 3 - 1 = 2, not
		/// 2.5 truncated. Each column's null test uses its DecimalValue sentinel.
		/// </summary>
		internal override void Operate(decimal[][] values, long[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// Decimal equality ignores trailing zeros, so 1.0m and 1.00m both match a
						// sentinel of 1m.
						if (Info[j].AllowNull && Info[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (long)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (long)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (long)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (long)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** int value type
		/// <summary>
		/// Each decimal truncates toward zero to int and throws OverflowException if out of range,
		/// e.g. 3000000000m. The int subtraction itself still wraps unless overflow checking is
		/// enabled.
		/// </summary>
		internal override void Operate(decimal[][] values, int[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (int)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (int)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** short value type
		/// <summary>
		/// Each decimal truncates toward zero to short, so 12.9m enters as 12, while 40000m throws
		/// OverflowException before any subtraction.
		/// </summary>
		internal override void Operate(decimal[][] values, short[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (short)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** sbyte value type
		/// <summary>
		/// Each decimal truncates toward zero to sbyte, so -3.5m enters as -3, while 200m throws
		/// OverflowException. The sbyte subtraction itself wraps.
		/// </summary>
		internal override void Operate(decimal[][] values, sbyte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (sbyte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** byte value type
		/// <summary>
		/// Each decimal truncates toward zero to byte, so 0.99m enters as 0, while -1m throws
		/// OverflowException rather than becoming 255.
		/// </summary>
		internal override void Operate(decimal[][] values, byte[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (byte)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** char value type
		/// <summary>
		/// Each decimal truncates toward zero to a code unit, so 65.4m becomes 'A', while values
		/// outside 0 to 65535 throw OverflowException. Char subtraction then wraps modulo 65536.
		/// </summary>
		internal override void Operate(decimal[][] values, char[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.CharValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (char)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** double value type
		/// <summary>
		/// Each decimal is rounded to double before subtracting, so digits beyond double precision
		/// are lost. A 28-digit value such as 1234567890123456789012345678m does not survive the
		/// conversion exactly.
		/// </summary>
		internal override void Operate(decimal[][] values, double[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (double)(double)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (double)(double)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (double)(double)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (double)(double)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** float value type
		/// <summary>
		/// Each decimal is rounded to float, about seven significant digits, before the float
		/// subtraction, so 1234567.89m enters as 1234567.875.
		/// </summary>
		internal override void Operate(decimal[][] values, float[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (Info[j].AllowNull && Info[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = (float)(float)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= (float)(float)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = (float)(float)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= (float)(float)values[j][i];
					}
				}
			}
		}
		#endregion

		#region ** decimal value type
		/// <summary>
		/// Decimal throughout, so the result is exact. A difference beyond decimal's range of about
		/// plus or minus 7.9e28 throws OverflowException instead of wrapping, e.g.
		/// 79228162514264337593543950335m minus -1m.
		/// </summary>
		internal override void Operate(decimal[][] values, decimal[] res, int count)
		{
			//res[i] = values[0][i] - values[1][i] - values[2][i] ...
			if (_hasNulls)
			{
				var nullValue = ResultInfo.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
					{
						// Decimal equality is by value, so a sentinel matches regardless of the
						// scale it was stored with.
						if (Info[j].AllowNull && Info[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					}

					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] -= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelRequested; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] -= values[j][i];
					}
				}
			}
		}
		#endregion

		#endregion

	}
}
