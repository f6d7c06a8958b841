/*
 * Adds several input columns row by row and writes each row's total into one result column. There
 * are 81 Op overloads, one for each pairing of nine input element types with nine result element
 * types. Every overload has the same shape: for each of the first count rows, values[j][i] from
 * every column j is converted to the result type and summed, starting from column 0. When
 * _allowNull is set, a row where any nullable input holds its column's null marker gets the result
 * column's marker instead of a sum. The shared _cancelled flag can stop a call between rows.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Addition supplies only the per-type arithmetic for a row-wise sum. The column metadata, the
	/// null switch and the cancel flag it reads are inherited rather than declared here, and the
	/// caller passes the value arrays and the result array to each Op call.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class Addition : Operation
	{
		#region Construction
		/// <summary>
		/// Passes the input columns and the result column name to the base constructor. The null
		/// check in every Op pairs _columns[j] with values[j], so the column order kept by the base
		/// must match the order of the value arrays given to Op.
		/// </summary>
		public Addition(ColumnImpl[] columns, string resultColumn) : base(columns, resultColumn)
		{
			// _name marks the operation as an addition. Both constructors set the same text, so an
			// instance carries the same name however it was built.
			_name = "Addition";
		}

		/// <summary>
		/// Builds an instance from the base defaults without supplying columns. In the null branch
		/// Op reads both _resultColumn and _columns, so those must be set before any such call.
		/// </summary>
		public Addition() : base()
		{
			_name = "Addition";
		}
		#endregion Construction

		#region Operation selector
		/// <summary>
		/// Sums long columns into a long result. values[j] holds column j's data, and res receives
		/// row results. count must not exceed the length of res or of any values[j], or indexing
		/// throws IndexOutOfRangeException. With count 0 nothing is read or written.
		/// </summary>
		internal override void Op(Int64[][] values, Int64[] res, int count)
		{
			// _allowNull chooses between a marker-aware loop and a plain loop. The plain loop adds
			// whatever is stored, so a null marker in an input is summed like any other number.
			if (_allowNull)
			{
				// The result's marker is read once, in the result's own type. Each input is
				// compared against its own column's marker instead, so input markers and the
				// result marker need not match.
				Int64 nullValue = _resultColumn.NullValue.longValue;
				// The cancel flag is tested before each row, not inside the column loop. Once it
				// is set, rows from i onward keep whatever res already held, and the method
				// returns normally without signalling.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// For columns {3, 5} and {4, -1}, where the second column uses -1 as its null
					// marker, row 0 gives 3 + 4 = 7. Row 1 matches the marker and receives the
					// result column's marker.
					bool hasNull = false;
					// Columns whose AllowNull is false skip the comparison, so a value that
					// happens to equal some other column's marker is still summed. The break stops
					// at the first match, and later columns in that row are not examined.
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					// Only a row with no marker reaches the sum. The total is seeded from column 0
					// rather than zero, so values must hold at least one column, or values[0]
					// throws IndexOutOfRangeException once count is above zero.
					if (!hasNull)
					{
						// Terms are added in column order: 0, then 1, and so on. In an unchecked
						// context a long total wraps past its range, so long.MaxValue + 1 gives
						// long.MinValue. A checked build throws OverflowException instead.
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				// Plain branch: the same summation with no marker lookups, so neither _columns nor
				// _resultColumn is touched here.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Each long term is cast to int before adding, which keeps its low 32 bits in an unchecked
		/// context, so 4294967301 (2^32 + 5) becomes 5. Narrowing therefore applies to each term
		/// separately, and the int total can wrap again afterwards.
		/// </summary>
		internal override void Op(Int64[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (int)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (int)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each term is narrowed to Int16, keeping its low 16 bits, so 65537 becomes 1. The
		/// compound += adds in int and narrows the result back to short, so 30000 + 10000 stores
		/// -25536.
		/// </summary>
		internal override void Op(Int64[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Int16)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Int16)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each long keeps its low 8 bits as a signed byte, so 130 becomes -126. The += adds in int
		/// and narrows again, so 100 + 100 stores -56.
		/// </summary>
		internal override void Op(Int64[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (SByte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (SByte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Terms keep their low 8 bits unsigned, so 257 becomes 1 and -1 becomes 255. The narrowing
		/// += makes totals wrap modulo 256, so 200 + 100 stores 44.
		/// </summary>
		internal override void Op(Int64[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Byte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Byte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each long becomes the UTF-16 code unit of its low 16 bits, so 65601 becomes 65 ('A').
		/// Totals of code units wrap modulo 65536, and a null row receives the result column's
		/// charValue.
		/// </summary>
		internal override void Op(Int64[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (char)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (char)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each long is converted to double before adding, so magnitudes past 2^53 lose low bits:
		/// 9007199254740993 converts to 9007199254740992. The marker test still compares exact long
		/// values.
		/// </summary>
		internal override void Op(Int64[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (double)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (double)values[j][i];
				}
			}
		}
		/// <summary>
		/// Terms are rounded to float, with its 24-bit significand, before adding, so 16777217
		/// becomes 16777216. The running total is also float, so rounding can build up across many
		/// columns.
		/// </summary>
		internal override void Op(Int64[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (float)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (float)values[j][i];
				}
			}
		}
		/// <summary>
		/// Every long converts to decimal exactly, so the stored result is the exact total. Decimal
		/// addition throws OverflowException rather than wrapping if a total leaves decimal's
		/// range.
		/// </summary>
		internal override void Op(Int64[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (decimal)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (decimal)values[j][i];
				}
			}
		}
		/// <summary>
		/// int terms widen to long implicitly and exactly, so int.MaxValue + int.MaxValue gives
		/// 4294967294 with no wrap. Each input is tested against its column's intValue.
		/// </summary>
		internal override void Op(int[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Input and result share a type, so no conversion happens. In an unchecked context the
		/// total wraps, and int.MaxValue + 1 gives int.MinValue. Both marker reads use intValue.
		/// </summary>
		internal override void Op(int[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Each int is cut to its low 16 bits before adding, so 70000 becomes 4464. The += then
		/// narrows the int-width total back to short.
		/// </summary>
		internal override void Op(int[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Int16)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Int16)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each int keeps its low 8 bits as signed, so 255 becomes -1 and 128 becomes -128. Totals
		/// wrap within -128..127 through the narrowing +=.
		/// </summary>
		internal override void Op(int[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (SByte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (SByte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Terms keep their low 8 bits unsigned, so -1 becomes 255 and 256 becomes 0. Totals wrap
		/// modulo 256.
		/// </summary>
		internal override void Op(int[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Byte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Byte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each int becomes the code unit of its low 16 bits, so 65 is 'A' and 70000 becomes 4464.
		/// Additions wrap modulo 65536.
		/// </summary>
		internal override void Op(int[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (char)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (char)values[j][i];
				}
			}
		}
		/// <summary>
		/// Every int converts to double exactly, so totals stay exact until they pass 2^53 in
		/// magnitude.
		/// </summary>
		internal override void Op(int[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (double)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (double)values[j][i];
				}
			}
		}
		/// <summary>
		/// ints above 2^24 in magnitude round when converted to float, so 16777217 becomes
		/// 16777216. Totals accumulate in float, with its rounding at each step.
		/// </summary>
		internal override void Op(int[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (float)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (float)values[j][i];
				}
			}
		}
		/// <summary>
		/// ints convert to decimal exactly and decimal addition is exact, so each stored value is
		/// the true total of the row's terms.
		/// </summary>
		internal override void Op(int[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (decimal)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (decimal)values[j][i];
				}
			}
		}
		/// <summary>
		/// short terms widen implicitly to long. The marker test uses each column's shortValue, and
		/// == compares the numeric values after promoting both sides to int.
		/// </summary>
		internal override void Op(Int16[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Widening addition with no casts. Each row's total can wrap only past int's range, which
		/// short terms reach only over many columns.
		/// </summary>
		internal override void Op(Int16[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Input and result share a type, so no cast is written. The += still adds the two shorts
		/// in int and narrows back, so 20000 + 20000 stores -25536.
		/// </summary>
		internal override void Op(Int16[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Each short keeps its low 8 bits as signed before adding, so 300 becomes 44 and 200
		/// becomes -56.
		/// </summary>
		internal override void Op(Int16[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (SByte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (SByte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each short keeps its low 8 bits unsigned, so -1 becomes 255 and 300 becomes 44. Totals
		/// wrap modulo 256.
		/// </summary>
		internal override void Op(Int16[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Byte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Byte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Casting a short to char reinterprets its 16 bits, so -1 becomes code unit 65535 while 65
		/// stays 'A'. Code-unit totals wrap modulo 65536.
		/// </summary>
		internal override void Op(Int16[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (char)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (char)values[j][i];
				}
			}
		}
		/// <summary>
		/// Every short converts to double exactly, so the total is exact at any realistic column
		/// count.
		/// </summary>
		internal override void Op(Int16[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (double)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (double)values[j][i];
				}
			}
		}
		/// <summary>
		/// Every short fits exactly in float. Totals stay exact while they fit in float's 24-bit
		/// significand, that is up to 16777216 in magnitude.
		/// </summary>
		internal override void Op(Int16[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (float)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (float)values[j][i];
				}
			}
		}
		/// <summary>
		/// shorts convert to decimal exactly, and the decimal total is exact.
		/// </summary>
		internal override void Op(Int16[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (decimal)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (decimal)values[j][i];
				}
			}
		}
		/// <summary>
		/// sbyte terms widen with their sign kept, so -5 stays -5. The marker test uses each
		/// column's sbyteValue.
		/// </summary>
		internal override void Op(SByte[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Sign-preserving widening to int with no casts, so -128 + 127 gives -1.
		/// </summary>
		internal override void Op(SByte[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// sbyte terms widen implicitly to short, but the compound += still adds in int and narrows
		/// the total back to short.
		/// </summary>
		internal override void Op(SByte[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Input and result share a type. The += wraps the total within -128..127, so 100 + 100
		/// stores -56.
		/// </summary>
		internal override void Op(SByte[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Each sbyte is reinterpreted as an unsigned byte, so -1 becomes 255 and -128 becomes 128.
		/// Totals wrap modulo 256.
		/// </summary>
		internal override void Op(SByte[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Byte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Byte)values[j][i];
				}
			}
		}
		/// <summary>
		/// A negative sbyte cast to char is sign-extended and read as 16 bits, so -1 becomes 65535.
		/// Non-negative values keep their number, so 65 is 'A'.
		/// </summary>
		internal override void Op(SByte[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (char)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (char)values[j][i];
				}
			}
		}
		/// <summary>
		/// Every sbyte converts to double exactly.
		/// </summary>
		internal override void Op(SByte[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (double)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (double)values[j][i];
				}
			}
		}
		/// <summary>
		/// Every sbyte converts to float exactly, and small totals stay exact.
		/// </summary>
		internal override void Op(SByte[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (float)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (float)values[j][i];
				}
			}
		}
		/// <summary>
		/// sbytes convert to decimal exactly, and the total is exact.
		/// </summary>
		internal override void Op(SByte[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (decimal)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (decimal)values[j][i];
				}
			}
		}
		/// <summary>
		/// byte terms widen as unsigned values in 0..255. The marker test compares each element
		/// with its column's byteValue.
		/// </summary>
		internal override void Op(byte[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Unsigned bytes widen to int with no casts, so 200 + 100 gives 300 with no wrap.
		/// </summary>
		internal override void Op(byte[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// byte terms widen implicitly. The += adds in int and narrows the total back to short.
		/// </summary>
		internal override void Op(byte[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Each byte is reinterpreted as signed before adding, so 200 becomes -56 and 128 becomes
		/// -128. The narrowing += then wraps the total within -128..127.
		/// </summary>
		internal override void Op(byte[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (SByte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (SByte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Input and result share a type, and the total wraps modulo 256, so 200 + 100 stores 44.
		/// </summary>
		internal override void Op(byte[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Each byte becomes the code unit with the same number, so 65 is 'A'. Totals are code-unit
		/// numbers, for example 65 + 1 gives 'B'.
		/// </summary>
		internal override void Op(byte[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (char)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (char)values[j][i];
				}
			}
		}
		/// <summary>
		/// Every byte converts to double exactly.
		/// </summary>
		internal override void Op(byte[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (double)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (double)values[j][i];
				}
			}
		}
		/// <summary>
		/// Every byte converts to float exactly.
		/// </summary>
		internal override void Op(byte[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (float)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (float)values[j][i];
				}
			}
		}
		/// <summary>
		/// bytes convert to decimal exactly, and the total is exact.
		/// </summary>
		internal override void Op(byte[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (decimal)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (decimal)values[j][i];
				}
			}
		}
		/// <summary>
		/// char inputs contribute their UTF-16 code unit numbers, so 'A' adds 65. The marker test
		/// compares each element with its column's charValue.
		/// </summary>
		internal override void Op(char[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// The implicit char-to-int conversion adds code unit numbers, so 'A' + 'B' gives 131.
		/// </summary>
		internal override void Op(char[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Code units above 32767 turn negative when cast to Int16, so 40000 becomes -25536. The +=
		/// then narrows the total back to short.
		/// </summary>
		internal override void Op(char[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Int16)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Int16)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each code unit keeps its low 8 bits as signed, so 'A' stays 65 and 200 becomes -56.
		/// </summary>
		internal override void Op(char[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (SByte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (SByte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each code unit keeps its low 8 bits, so 256 becomes 0 and 'A' stays 65.
		/// </summary>
		internal override void Op(char[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Byte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Byte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Code units are added directly. The += works in int and narrows back to char, so 'A' +
		/// 'B' stores code unit 131, and totals wrap modulo 65536.
		/// </summary>
		internal override void Op(char[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Code units convert to double exactly, so the total is the sum of their numbers.
		/// </summary>
		internal override void Op(char[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (double)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (double)values[j][i];
				}
			}
		}
		/// <summary>
		/// Every code unit from 0 to 65535 is exact in float. Totals stay exact up to 16777216.
		/// </summary>
		internal override void Op(char[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (float)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (float)values[j][i];
				}
			}
		}
		/// <summary>
		/// Code units convert to decimal exactly, and the total is exact.
		/// </summary>
		internal override void Op(char[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (decimal)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (decimal)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each double is truncated toward zero before adding, so 1.6 + 1.6 gives 2, not 3. The
		/// marker test is an exact double equality against doubleValue, and == on doubles treats
		/// NaN as unequal to everything, itself included.
		/// </summary>
		internal override void Op(double[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Int64)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Int64)values[j][i];
				}
			}
		}
		/// <summary>
		/// Terms truncate toward zero before the int addition, so -2.7 becomes -2 and 2.7 becomes
		/// 2, giving 0 for those two terms.
		/// </summary>
		internal override void Op(double[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (int)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (int)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each double is truncated toward zero and converted to Int16. The += then narrows the
		/// int-width total back to short.
		/// </summary>
		internal override void Op(double[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Int16)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Int16)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each double is truncated toward zero into a signed byte, so 3.9 becomes 3. The narrowing
		/// += keeps totals within -128..127.
		/// </summary>
		internal override void Op(double[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (SByte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (SByte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each double is truncated toward zero into a byte, so 2.5 becomes 2. Totals wrap modulo
		/// 256 through the narrowing +=.
		/// </summary>
		internal override void Op(double[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Byte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Byte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each double is truncated toward zero into a ushort and then read as that code unit, so
		/// 65.9 becomes 65 ('A'). Code-unit totals wrap modulo 65536.
		/// </summary>
		internal override void Op(double[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						// The same ushort-then-char route is used for column 0 and for every later
						// term, and in the plain branch below, so all terms convert alike.
						res[i] = (char)(ushort)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (char)(ushort)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (char)(ushort)values[j][i];
				}
			}
		}
		/// <summary>
		/// Input and result share a type, so the (double) casts change nothing. Totals follow IEEE
		/// rules: a NaN term or opposite infinities yield NaN rather than an exception.
		/// </summary>
		internal override void Op(double[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (double)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (double)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each double is rounded to float before adding, so 0.1 loses precision, and magnitudes
		/// beyond float's range become infinity.
		/// </summary>
		internal override void Op(double[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (float)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (float)values[j][i];
				}
			}
		}
		/// <summary>
		/// The double-to-decimal conversion throws OverflowException for NaN, infinities or
		/// magnitudes beyond decimal's range. Such a throw ends the call partway, and rows before
		/// it have already been written.
		/// </summary>
		internal override void Op(double[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (decimal)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (decimal)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each float is truncated toward zero before adding, so 1.5f + 1.5f gives 2. The marker
		/// test compares each element with its column's floatValue by exact equality.
		/// </summary>
		internal override void Op(float[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Int64)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Int64)values[j][i];
				}
			}
		}
		/// <summary>
		/// Float terms truncate toward zero into int, so -0.9f becomes 0, before the int addition.
		/// </summary>
		internal override void Op(float[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (int)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (int)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each float is truncated and converted to Int16. The += then narrows the int-width total
		/// back to short.
		/// </summary>
		internal override void Op(float[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Int16)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Int16)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each float is truncated toward zero into a signed byte. The narrowing += keeps totals
		/// within -128..127.
		/// </summary>
		internal override void Op(float[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (SByte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (SByte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each float is truncated toward zero into a byte, and totals wrap modulo 256.
		/// </summary>
		internal override void Op(float[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Byte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Byte)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each float passes through ushort before char, just as the double-input char overload
		/// does, so 66.2f becomes 66 ('B').
		/// </summary>
		internal override void Op(float[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (char)(ushort)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (char)(ushort)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (char)(ushort)values[j][i];
				}
			}
		}
		/// <summary>
		/// float widens to double implicitly and exactly, so 0.1f contributes 0.100000001490116...,
		/// not 0.1. Totals are formed in double.
		/// </summary>
		internal override void Op(float[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += values[j][i];
				}
			}
		}
		/// <summary>
		/// Input and result share a type, and the additions are float additions. NaN and infinity
		/// terms follow IEEE rules without throwing.
		/// </summary>
		internal override void Op(float[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (float)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (float)values[j][i];
				}
			}
		}
		/// <summary>
		/// The float-to-decimal conversion throws OverflowException for NaN, infinities or
		/// magnitudes beyond decimal's range. Rows already written stay written.
		/// </summary>
		internal override void Op(float[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (decimal)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (decimal)values[j][i];
				}
			}
		}
		/// <summary>
		/// Decimal-to-integer casts truncate toward zero, so 2.9m becomes 2. They throw
		/// OverflowException when the truncated term lies outside long's range, in a checked
		/// context or not.
		/// </summary>
		internal override void Op(decimal[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Int64)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Int64)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each term is truncated and must fit int, or the cast throws OverflowException. The int
		/// total of in-range terms can still wrap in an unchecked context.
		/// </summary>
		internal override void Op(decimal[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (int)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (int)values[j][i];
				}
			}
		}
		/// <summary>
		/// A term outside Int16's range throws OverflowException. The narrowing += on in-range
		/// terms wraps instead, so 20000m + 20000m stores -25536.
		/// </summary>
		internal override void Op(decimal[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Int16)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Int16)values[j][i];
				}
			}
		}
		/// <summary>
		/// A truncated term outside -128..127 throws OverflowException. In-range terms are added
		/// through the narrowing +=, so 100m + 100m stores -56.
		/// </summary>
		internal override void Op(decimal[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (SByte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (SByte)values[j][i];
				}
			}
		}
		/// <summary>
		/// -1m throws OverflowException here rather than becoming 255 as it does in the
		/// integer-input overloads. In-range totals still wrap modulo 256.
		/// </summary>
		internal override void Op(decimal[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (Byte)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (Byte)values[j][i];
				}
			}
		}
		/// <summary>
		/// A term outside 0..65535 after truncation throws OverflowException, while 65.5m becomes
		/// 65 ('A').
		/// </summary>
		internal override void Op(decimal[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (char)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (char)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each decimal rounds to the nearest double, so 0.1m becomes the double closest to 0.1.
		/// Totals are formed in double.
		/// </summary>
		internal override void Op(decimal[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (double)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (double)values[j][i];
				}
			}
		}
		/// <summary>
		/// Each decimal rounds to the nearest float before float addition, so terms with more than
		/// about seven significant digits lose precision.
		/// </summary>
		internal override void Op(decimal[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (float)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (float)values[j][i];
				}
			}
		}
		/// <summary>
		/// Exact decimal addition. The marker is compared by decimal equality, so 1.0m and 1.00m
		/// match the same marker, and a total beyond decimal's range throws OverflowException.
		/// </summary>
		internal override void Op(decimal[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool hasNull = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullValue;
							hasNull = true;
							break;
						}
					if (!hasNull)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] += (decimal)values[j][i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] += (decimal)values[j][i];
				}
			}
		}
		#endregion Operation selector
	}
}
