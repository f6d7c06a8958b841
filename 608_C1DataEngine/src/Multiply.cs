/*
 * Multiplies operand columns together row by row and writes each product into a result array, with
 * one Apply overload for each of the 81 pairings of operand element type and result element type
 * among long, Int32, Int16, SByte, Byte, Char, Double, Single and Decimal. Each overload walks
 * rows 0 to count-1. It seeds the row with the first operand array, multiplies in the remaining
 * arrays in order, and casts the running product to the result type after every step. When
 * _allowNull is set, each operand is first compared with its own column's null value, and a match
 * writes the result column's null value instead of a product. Operand arrays in values line up by
 * index with _columns, and every loop stops once _cancel turns true.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// ColumnOperation subclass whose Apply overloads compute the row-wise product of several
	/// operand columns into one result buffer.
	/// </summary>
	class Multiply : ColumnOperation
	{
		/// <summary>
		/// Passes the operand columns and the result column name to the ColumnOperation
		/// constructor, then sets _name to identify the operation as multiplication.
		/// </summary>
		public Multiply(ColumnImpl[] columns, string resultColumn)
			: base(columns, resultColumn)
		{
			_name = "Multiply";
		}

		/// <summary>
		/// Sets only _name. The allowNull path of every Apply reads _columns and _resultColumn, so
		/// those must be populated before such a call.
		/// </summary>
		public Multiply()
		{
			_name = "Multiply";
		}


		/// <summary>
		/// Writes res[i] = values[0][i] × values[1][i] × … for rows 0..count-1, keeping the product
		/// in Int64. values holds one array per operand, and each array, like res, must have at
		/// least count slots. With a single operand the row is simply copied. Example: operands
		/// {2,5}, {3,4} and {10,1} give res {60,20}.
		/// </summary>
		internal override void Apply(long[][] values, Int64[] res, int count)
		{
			// _allowNull is tested once per call to pick one of two loops, so the non-null path
			// does no sentinel comparisons at all.
			if (_allowNull)
			{
				// The result column's null value is read once, in the result type, and reused for
				// every null row.
				Int64 nullResult = this._resultColumn.NullValue.Int64Value;
				// _cancel is checked only before each row, so a row that has begun is always
				// finished. Rows from the stopping point to count-1 keep whatever res already
				// held.
				for (int i = 0; i < count && !_cancel; i++)
				{
					// Reset per row; it decides whether the product below is computed or the null
					// result stands.
					bool hasNullOfOperand = false;
					// values and _columns share the index j, so operand arrays must be in _columns
					// order and _columns needs at least values.Length entries. A column whose
					// AllowNull is false is never compared, because && stops before NullValue is
					// read.
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int64Value == values[j][i])
						{
							// One operand equal to its column's null value makes the whole row
							// null, even if another operand is zero.
							res[i] = nullResult;
							hasNullOfOperand = true;
							// The first match settles the row, so the remaining operands are not
							// examined.
							break;
						}
					// values[0] is read on this path even when there were no operands to scan, so
					// values must hold at least one array whenever count > 0.
					if (!hasNullOfOperand)
					{
						// The first operand seeds the running product, and later operands multiply
						// in from left to right.
						res[i] = (Int64)values[0][i];
						// long × long stays in Int64. Past its range the product wraps in the
						// default unchecked context; for example, Int64.MaxValue × 2 gives -2.
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int64)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				// Same product with no sentinel checks, so a stored null value is multiplied like
				// any ordinary number.
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int64)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Here res[i] * values[j][i] is computed as a long and then cast to Int32 at each step.
		/// Truncation commutes with multiplication, so the result equals the low 32 bits of the
		/// full product. For example, 65536 × 65536 = 2^32 stores 0.
		/// </summary>
		internal override void Apply(long[][] values, Int32[] res, int count)
		{
			if (_allowNull)
			{
				// The null result is read as Int32 to match res, while operands are still compared
				// against their columns' Int64Value.
				Int32 nullResult = this._resultColumn.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						// Casting a long to Int32 keeps its low 32 bits, so a first operand of
						// 2^32 + 5 starts the product at 5.
						res[i] = (Int32)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int32)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int32)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int32)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Casts to Int16 after every multiply. For example, 300 × 300 = 90000 is computed as a
		/// long and stored as 90000 - 65536 = 24464.
		/// </summary>
		internal override void Apply(long[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullResult = this._resultColumn.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int16)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int16)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Keeps the low 8 bits as a signed value. Operands 100 and 3 give 300 as a long, stored as
		/// 300 - 256 = 44. Operands -1 and 128 give -128, which fits unchanged.
		/// </summary>
		internal override void Apply(long[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullResult = this._resultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (SByte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (SByte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Negative operands map into 0..255 on the first cast, so -1 starts the product at 255.
		/// Then 255 × 2 = 510 is stored as 254.
		/// </summary>
		internal override void Apply(long[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullResult = this._resultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Byte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Byte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// char × long yields a long, which is then cast to the unsigned 16-bit Char. The stored
		/// code is therefore the product modulo 65536; for example, 70000 × 1 stores code 4464.
		/// </summary>
		internal override void Apply(long[][] values, Char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullResult = this._resultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Char)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Char)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// The first operand becomes a double and each later long converts as it is multiplied.
		/// Products never wrap, but they lose exactness past 2^53; for example, 2^53 + 1 is stored
		/// as 2^53.
		/// </summary>
		internal override void Apply(long[][] values, Double[] res, int count)
		{
			if (_allowNull)
			{
				Double nullResult = this._resultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Double)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Double)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Same as the Double overload but in float precision, which is exact only up to 2^24. For
		/// example, 16777217 × 1 is stored as 16777216.
		/// </summary>
		internal override void Apply(long[][] values, Single[] res, int count)
		{
			if (_allowNull)
			{
				Single nullResult = this._resultColumn.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Single)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Single)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Single)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Single)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// decimal × long is exact while the product stays within decimal range, about ±7.9 ×
		/// 10^28. Beyond that the decimal multiply throws OverflowException instead of wrapping,
		/// and rows already written stay written.
		/// </summary>
		internal override void Apply(long[][] values, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				Decimal nullResult = this._resultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int64Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Decimal)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Decimal)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// long × int yields a long. Even (2^31 - 1)² ≈ 4.6 × 10^18 fits, so two Int32 factors
		/// never wrap.
		/// </summary>
		internal override void Apply(Int32[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullResult = this._resultColumn.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					// Int32 operands are compared against NullValue.Int32Value, matching the
					// operand type rather than the result type.
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int64)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int64)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Both factors are Int32, so the multiply is an int multiply that wraps. For example,
		/// 65536 × 65536 stores 0, and 50000 × 50000 stores -1794967296.
		/// </summary>
		internal override void Apply(Int32[][] values, Int32[] res, int count)
		{
			if (_allowNull)
			{
				Int32 nullResult = this._resultColumn.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int32)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int32)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int32)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int32)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// The int product is cast to Int16 at each step. For example, 200 × 200 = 40000 stores
		/// -25536.
		/// </summary>
		internal override void Apply(Int32[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullResult = this._resultColumn.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int16)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int16)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Keeps the low 8 bits as a signed value. For example, 16 × 16 = 256 stores 0, and 12 × 11
		/// = 132 stores -124.
		/// </summary>
		internal override void Apply(Int32[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullResult = this._resultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (SByte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (SByte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Casting to Byte keeps the low 8 bits, so a first operand of 256 starts the product at 0,
		/// and every later factor leaves it at 0.
		/// </summary>
		internal override void Apply(Int32[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullResult = this._resultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Byte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Byte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// char × int is an int multiply, and its low 16 bits become the stored code. For example,
		/// 300 × 300 = 90000 stores code 24464.
		/// </summary>
		internal override void Apply(Int32[][] values, Char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullResult = this._resultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Char)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Char)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each int converts to double exactly, so products stay exact until their magnitude
		/// exceeds 2^53. For example, three factors of 2^20 give exactly 2^60.
		/// </summary>
		internal override void Apply(Int32[][] values, Double[] res, int count)
		{
			if (_allowNull)
			{
				Double nullResult = this._resultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Double)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Double)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Uses a float multiply. An int above 2^24 may round on conversion alone; for example,
		/// 16777217 becomes 16777216.
		/// </summary>
		internal override void Apply(Int32[][] values, Single[] res, int count)
		{
			if (_allowNull)
			{
				Single nullResult = this._resultColumn.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Single)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Single)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Single)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Single)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// decimal × int is exact. Three Int32 factors reach at most about 9.9 × 10^27, which is
		/// below decimal's limit, but four or more can throw OverflowException.
		/// </summary>
		internal override void Apply(Int32[][] values, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				Decimal nullResult = this._resultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int32Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Decimal)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Decimal)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// long × short yields a long. Up to four Int16 factors (magnitude at most 2^60) cannot
		/// wrap Int64.
		/// </summary>
		internal override void Apply(Int16[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullResult = this._resultColumn.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					// Int16 operands are compared against NullValue.Int16Value.
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int64)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int64)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// int × short is an int multiply. Two Int16 factors always fit (at most 32768² = 2^30),
		/// but a third can wrap.
		/// </summary>
		internal override void Apply(Int16[][] values, Int32[] res, int count)
		{
			if (_allowNull)
			{
				Int32 nullResult = this._resultColumn.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int32)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int32)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int32)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int32)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// short × short is promoted to int and then cast back. For example, 300 × 300 = 90000
		/// stores 24464, and 256 × 256 stores 0.
		/// </summary>
		internal override void Apply(Int16[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullResult = this._resultColumn.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int16)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int16)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Casting a short to SByte keeps its low 8 bits, so a first operand of 300 starts the
		/// product at 44.
		/// </summary>
		internal override void Apply(Int16[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullResult = this._resultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (SByte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (SByte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Negative Int16 values map into 0..255 on the first cast, so -2 becomes 254. Then 254 × 3
		/// = 762 stores 250.
		/// </summary>
		internal override void Apply(Int16[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullResult = this._resultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Byte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Byte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Casting a negative Int16 to Char gives a high code: -1 becomes 65535. Then 65535 × 2 =
		/// 131070 stores 65534.
		/// </summary>
		internal override void Apply(Int16[][] values, Char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullResult = this._resultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Char)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Char)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Products of up to three Int16 factors (at most 2^45) are exact in double. For example,
		/// -300 × 200 stores -60000.
		/// </summary>
		internal override void Apply(Int16[][] values, Double[] res, int count)
		{
			if (_allowNull)
			{
				Double nullResult = this._resultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Double)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Double)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// float holds 24 significant bits, so even two Int16 factors can round. For example, 32767
		/// × 32767 = 1073676289 is stored as 1073676288.
		/// </summary>
		internal override void Apply(Int16[][] values, Single[] res, int count)
		{
			if (_allowNull)
			{
				Single nullResult = this._resultColumn.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Single)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Single)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Single)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Single)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// decimal × short is exact. Up to six Int16 factors (at most 2^90) always fit within
		/// decimal range.
		/// </summary>
		internal override void Apply(Int16[][] values, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				Decimal nullResult = this._resultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.Int16Value == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Decimal)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Decimal)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// SByte operands are compared against NullValue.SByteValue. Widening keeps the sign, so -3
		/// × 5 stores -15.
		/// </summary>
		internal override void Apply(SByte[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullResult = this._resultColumn.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int64)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int64)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// int × sbyte is an int multiply. Up to four SByte factors (magnitude at most 2^28) fit
		/// without wrapping.
		/// </summary>
		internal override void Apply(SByte[][] values, Int32[] res, int count)
		{
			if (_allowNull)
			{
				Int32 nullResult = this._resultColumn.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int32)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int32)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int32)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int32)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// short × sbyte runs in int and is cast to Int16 at each step. For example, -128 × -128 =
		/// 16384 fits, but a third factor of -128 gives -2097152, which is stored as 0.
		/// </summary>
		internal override void Apply(SByte[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullResult = this._resultColumn.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int16)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int16)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Operands and result share a type, and each product runs in int before narrowing. For
		/// example, -128 × -1 = 128 stores -128, and 10 × 13 = 130 stores -126.
		/// </summary>
		internal override void Apply(SByte[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullResult = this._resultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (SByte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (SByte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Casting a negative SByte to Byte adds 256, so -1 becomes 255. Then 255 × -1 = -255 in
		/// int stores 1.
		/// </summary>
		internal override void Apply(SByte[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullResult = this._resultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Byte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Byte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// A negative SByte becomes a high code when cast to Char, so -1 becomes 65535. Multiplying
		/// by 2 then stores 65534.
		/// </summary>
		internal override void Apply(SByte[][] values, Char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullResult = this._resultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Char)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Char)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Products of up to seven SByte factors (at most 2^49) are exact in double. For example,
		/// -128 × 127 stores -16256.
		/// </summary>
		internal override void Apply(SByte[][] values, Double[] res, int count)
		{
			if (_allowNull)
			{
				Double nullResult = this._resultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Double)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Double)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// float keeps SByte products exact for up to three factors (at most 2^21). For example,
		/// -128 × -128 × -128 stores -2097152.
		/// </summary>
		internal override void Apply(SByte[][] values, Single[] res, int count)
		{
			if (_allowNull)
			{
				Single nullResult = this._resultColumn.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Single)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Single)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Single)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Single)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// The decimal multiply keeps both sign and exact value. For example, -2 × 3 × -4 stores
		/// 24.
		/// </summary>
		internal override void Apply(SByte[][] values, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				Decimal nullResult = this._resultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Decimal)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Decimal)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Byte operands are compared against NullValue.ByteValue. Since they lie in 0..255, up to
		/// seven factors (below 2^56) cannot wrap Int64.
		/// </summary>
		internal override void Apply(Byte[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullResult = this._resultColumn.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int64)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int64)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// int × byte is an int multiply. Three factors (255³ = 16581375) always fit, but a fourth
		/// can exceed Int32 and wrap.
		/// </summary>
		internal override void Apply(Byte[][] values, Int32[] res, int count)
		{
			if (_allowNull)
			{
				Int32 nullResult = this._resultColumn.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int32)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int32)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int32)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int32)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Two factors can already exceed Int16. For example, 255 × 255 = 65025 stores -511.
		/// </summary>
		internal override void Apply(Byte[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullResult = this._resultColumn.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int16)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int16)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Casting a byte above 127 to SByte subtracts 256, so 200 starts the product at -56.
		/// Multiplying by 2 then gives -112.
		/// </summary>
		internal override void Apply(Byte[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullResult = this._resultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (SByte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (SByte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// The product wraps modulo 256 at each step. For example, 16 × 16 = 256 stores 0, and 20 ×
		/// 13 = 260 stores 4.
		/// </summary>
		internal override void Apply(Byte[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullResult = this._resultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Byte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Byte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// char × byte runs in int. Two factors always fit in 16 bits (at most 65025), so the
		/// stored code equals the true product until a third factor is multiplied in.
		/// </summary>
		internal override void Apply(Byte[][] values, Char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullResult = this._resultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Char)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Char)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Byte products stay exact in double for up to six factors. For example, 255 × 255 stores
		/// 65025.
		/// </summary>
		internal override void Apply(Byte[][] values, Double[] res, int count)
		{
			if (_allowNull)
			{
				Double nullResult = this._resultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Double)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Double)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Products of up to three bytes are exact in float, since 255³ = 16581375 is below 2^24.
		/// </summary>
		internal override void Apply(Byte[][] values, Single[] res, int count)
		{
			if (_allowNull)
			{
				Single nullResult = this._resultColumn.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Single)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Single)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Single)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Single)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Byte values are non-negative, so the decimal product is never negative. For example, 12
		/// × 12 stores 144.
		/// </summary>
		internal override void Apply(Byte[][] values, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				Decimal nullResult = this._resultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.ByteValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Decimal)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Decimal)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Char operands are compared against NullValue.CharValue and multiplied as their 16-bit
		/// codes. For example, 'A' (65) × 'B' (66) stores 4290.
		/// </summary>
		internal override void Apply(Char[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullResult = this._resultColumn.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int64)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int64)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// int × char is an int multiply, and two high codes can already wrap. For example, 65535 ×
		/// 65535 stores -131071.
		/// </summary>
		internal override void Apply(Char[][] values, Int32[] res, int count)
		{
			if (_allowNull)
			{
				Int32 nullResult = this._resultColumn.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int32)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int32)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int32)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int32)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Codes above 32767 turn negative on the first cast. For example, code 40000 starts the
		/// product at -25536.
		/// </summary>
		internal override void Apply(Char[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullResult = this._resultColumn.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int16)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int16)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Keeps the low 8 bits of each product as a signed value. For example, code 300 starts the
		/// product at 44, and 'A' (65) × 2 = 130 stores -126.
		/// </summary>
		internal override void Apply(Char[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullResult = this._resultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (SByte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (SByte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Keeps the low 8 bits as an unsigned value. For example, code 256 starts the product at
		/// 0, and 'A' × 4 = 260 stores 4.
		/// </summary>
		internal override void Apply(Char[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullResult = this._resultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Byte)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Byte)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// char × char runs in int and is cast back to Char, so the stored code is the product
		/// modulo 65536. For example, 256 × 256 stores code 0.
		/// </summary>
		internal override void Apply(Char[][] values, Char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullResult = this._resultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Char)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Char)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Codes are non-negative and convert to double exactly. A product of two codes is exact;
		/// for example, 65535 × 65535 stores 4294836225.
		/// </summary>
		internal override void Apply(Char[][] values, Double[] res, int count)
		{
			if (_allowNull)
			{
				Double nullResult = this._resultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Double)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Double)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// float can round a product of two codes. For example, 65535 × 65535 = 4294836225 has more
		/// than 24 significant bits and is stored as 4294836224.
		/// </summary>
		internal override void Apply(Char[][] values, Single[] res, int count)
		{
			if (_allowNull)
			{
				Single nullResult = this._resultColumn.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Single)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Single)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Single)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Single)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Gives the exact decimal product of the character codes, which is never negative because
		/// codes are unsigned.
		/// </summary>
		internal override void Apply(Char[][] values, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				Decimal nullResult = this._resultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.CharValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Decimal)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Decimal)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Double operands are compared against NullValue.DoubleValue with ==, so only an exact
		/// match counts as null. Each operand, not only the first, is cast to Int64 before
		/// multiplying, dropping its fraction toward zero. For example, 2.5 × 3.9 stores 2 × 3 = 6,
		/// not 9.
		/// </summary>
		internal override void Apply(Double[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullResult = this._resultColumn.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						// The first operand is truncated toward zero on its own, so -2.7 starts
						// the product at -2.
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int64)(res[i] * (Int64)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int64)(res[i] * (Int64)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each operand truncates to Int32, and the int × int product wraps as an Int32 multiply.
		/// For example, 1.9 × 7.99 stores 1 × 7 = 7.
		/// </summary>
		internal override void Apply(Double[][] values, Int32[] res, int count)
		{
			if (_allowNull)
			{
				Int32 nullResult = this._resultColumn.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int32)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int32)(res[i] * (Int32)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int32)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int32)(res[i] * (Int32)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Casting a double to Int16 drops its fraction, and the short × short product is formed in
		/// int before narrowing. For example, 300.5 × 300.5 stores 300 × 300 = 90000 as 24464.
		/// </summary>
		internal override void Apply(Double[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullResult = this._resultColumn.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int16)(res[i] * (Int16)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int16)(res[i] * (Int16)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Operands truncate to SByte before multiplying. For example, -0.9 becomes 0, so any row
		/// containing it stores 0.
		/// </summary>
		internal override void Apply(Double[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullResult = this._resultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (SByte)(res[i] * (SByte)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (SByte)(res[i] * (SByte)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each operand truncates to Byte before the int multiply. For example, 15.9 × 17.2 stores
		/// 15 × 17 = 255.
		/// </summary>
		internal override void Apply(Double[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullResult = this._resultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Byte)(res[i] * (Byte)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Byte)(res[i] * (Byte)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each operand is cast to UInt16, and the code multiply runs in int before narrowing to
		/// Char. For example, 3.7 × 2.2 stores code 6.
		/// </summary>
		internal override void Apply(Double[][] values, Char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullResult = this._resultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						// Casting through UInt16 turns the first operand into a 16-bit code with
						// its fraction dropped.
						res[i] = (Char)(UInt16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Char)(res[i] * (UInt16)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Char)(UInt16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Char)(res[i] * (UInt16)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Nothing is truncated, so fractions survive; for example, 2.5 × 1.5 stores 3.75. Products
		/// beyond double range become infinity rather than throwing.
		/// </summary>
		internal override void Apply(Double[][] values, Double[] res, int count)
		{
			if (_allowNull)
			{
				Double nullResult = this._resultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Double)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Double)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each operand is narrowed to Single before multiplying, so the product is formed in float
		/// precision. A double beyond float range becomes infinity.
		/// </summary>
		internal override void Apply(Double[][] values, Single[] res, int count)
		{
			if (_allowNull)
			{
				Single nullResult = this._resultColumn.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Single)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Single)(res[i] * (Single)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Single)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Single)(res[i] * (Single)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each operand converts to decimal first. That conversion throws OverflowException for
		/// NaN, infinity or magnitudes beyond decimal range, which stops the call part way. For
		/// example, 0.5 × 0.25 stores 0.125.
		/// </summary>
		internal override void Apply(Double[][] values, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				Decimal nullResult = this._resultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DoubleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Decimal)(res[i] * (Decimal)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Decimal)(res[i] * (Decimal)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Single operands are compared against NullValue.SingleValue. Each is truncated to Int64
		/// before multiplying, so 1.5 × 1.5 stores 1.
		/// </summary>
		internal override void Apply(Single[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullResult = this._resultColumn.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int64)(res[i] * (Int64)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int64)(res[i] * (Int64)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each float is truncated to Int32 first. For example, -3.5 × 2.9 stores -3 × 2 = -6.
		/// </summary>
		internal override void Apply(Single[][] values, Int32[] res, int count)
		{
			if (_allowNull)
			{
				Int32 nullResult = this._resultColumn.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int32)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int32)(res[i] * (Int32)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int32)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int32)(res[i] * (Int32)values[j][i]);
				}
			}
		}

		/// <summary>
		/// An operand such as 0.99 truncates to 0 in any position and zeroes the row. Otherwise the
		/// short × short product is formed in int and narrowed.
		/// </summary>
		internal override void Apply(Single[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullResult = this._resultColumn.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int16)(res[i] * (Int16)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int16)(res[i] * (Int16)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Truncated factors multiply in int and wrap into SByte. For example, 16.2 × 8.7 stores 16
		/// × 8 = 128 as -128.
		/// </summary>
		internal override void Apply(Single[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullResult = this._resultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (SByte)(res[i] * (SByte)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (SByte)(res[i] * (SByte)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each operand is truncated to Byte. For example, 10.6 × 30.1 stores 10 × 30 = 300 as 44.
		/// </summary>
		internal override void Apply(Single[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullResult = this._resultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Byte)(res[i] * (Byte)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Byte)(res[i] * (Byte)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each float becomes a UInt16 code with its fraction dropped, the codes multiply in int,
		/// and the result is narrowed to Char. For example, 65.9 × 1 stores code 65.
		/// </summary>
		internal override void Apply(Single[][] values, Char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullResult = this._resultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Char)(UInt16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Char)(res[i] * (UInt16)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Char)(UInt16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Char)(res[i] * (UInt16)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Float operands widen exactly into double and the product is computed in double. Two
		/// floats therefore multiply without rounding; for example, 0.5f × 0.25f stores 0.125.
		/// </summary>
		internal override void Apply(Single[][] values, Double[] res, int count)
		{
			if (_allowNull)
			{
				Double nullResult = this._resultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Double)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Double)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Uses a plain float multiply. For example, 3 × 0.5 stores 1.5, and products beyond float
		/// range become infinity.
		/// </summary>
		internal override void Apply(Single[][] values, Single[] res, int count)
		{
			if (_allowNull)
			{
				Single nullResult = this._resultColumn.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Single)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Single)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Single)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Single)(res[i] * values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each float converts to decimal before multiplying. NaN, infinity or values beyond
		/// decimal range make that conversion throw OverflowException.
		/// </summary>
		internal override void Apply(Single[][] values, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				Decimal nullResult = this._resultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.SingleValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Decimal)(res[i] * (Decimal)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Decimal)(res[i] * (Decimal)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Decimal operands are compared to NullValue.DecimalValue by value, so 1.0 and 1.00 both
		/// match a sentinel of 1. Each operand truncates toward zero into Int64 and throws
		/// OverflowException if it does not fit, while the long product itself wraps unchecked. For
		/// example, 2.9 × 3.9 stores 6.
		/// </summary>
		internal override void Apply(Decimal[][] values, Int64[] res, int count)
		{
			if (_allowNull)
			{
				Int64 nullResult = this._resultColumn.NullValue.Int64Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int64)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int64)(res[i] * (Int64)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int64)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int64)(res[i] * (Int64)values[j][i]);
				}
			}
		}

		/// <summary>
		/// An operand outside Int32 range throws on its cast. In-range factors whose product
		/// overflows still wrap; for example, 65536 × 65536 stores 0.
		/// </summary>
		internal override void Apply(Decimal[][] values, Int32[] res, int count)
		{
			if (_allowNull)
			{
				Int32 nullResult = this._resultColumn.NullValue.Int32Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int32)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int32)(res[i] * (Int32)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int32)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int32)(res[i] * (Int32)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each per-operand cast to Int16 throws for values outside -32768..32767, although the
		/// running product narrows freely. For example, -1.5 × 4 stores -1 × 4 = -4.
		/// </summary>
		internal override void Apply(Decimal[][] values, Int16[] res, int count)
		{
			if (_allowNull)
			{
				Int16 nullResult = this._resultColumn.NullValue.Int16Value;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Int16)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Int16)(res[i] * (Int16)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Int16)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Int16)(res[i] * (Int16)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each operand must truncate into -128..127 or its cast throws, and the int product then
		/// narrows. For example, 100 × 2 stores -56.
		/// </summary>
		internal override void Apply(Decimal[][] values, SByte[] res, int count)
		{
			if (_allowNull)
			{
				SByte nullResult = this._resultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (SByte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (SByte)(res[i] * (SByte)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (SByte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (SByte)(res[i] * (SByte)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Operands must truncate into 0..255, so a negative decimal such as -1 throws rather than
		/// wrapping to 255. For example, 200.7 × 2 stores 400 as 144.
		/// </summary>
		internal override void Apply(Decimal[][] values, Byte[] res, int count)
		{
			if (_allowNull)
			{
				Byte nullResult = this._resultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Byte)(res[i] * (Byte)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Byte)(res[i] * (Byte)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each decimal becomes a character code and throws outside 0..65535. For example, 97 × 2
		/// stores code 194.
		/// </summary>
		internal override void Apply(Decimal[][] values, Char[] res, int count)
		{
			if (_allowNull)
			{
				Char nullResult = this._resultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Char)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Char)(res[i] * (Char)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Char)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Char)(res[i] * (Char)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Each operand converts to double before the multiply, so digits beyond double precision
		/// are rounded. For example, 0.1 × 0.1 stores 0.010000000000000002 rather than exactly
		/// 0.01.
		/// </summary>
		internal override void Apply(Decimal[][] values, Double[] res, int count)
		{
			if (_allowNull)
			{
				Double nullResult = this._resultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Double)(Double)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Double)(res[i] * (Double)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Double)(Double)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Double)(res[i] * (Double)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Works like the Double overload but in float precision: each decimal becomes a float
		/// before the multiply, so only about seven significant digits survive.
		/// </summary>
		internal override void Apply(Decimal[][] values, Single[] res, int count)
		{
			if (_allowNull)
			{
				Single nullResult = this._resultColumn.NullValue.SingleValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Single)(Single)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Single)(res[i] * (Single)values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Single)(Single)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Single)(res[i] * (Single)values[j][i]);
				}
			}
		}

		/// <summary>
		/// Uses an exact decimal multiply; for example, 1.5 × 1.5 stores 2.25. A product past
		/// decimal's range throws OverflowException, and rows already written stay written.
		/// </summary>
		internal override void Apply(Decimal[][] values, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				Decimal nullResult = this._resultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_cancel; i++)
				{
					bool hasNullOfOperand = false;
					for (int j = 0; j < values.Length; j++)
						if (_columns[j].AllowNull && _columns[j].NullValue.DecimalValue == values[j][i])
						{
							res[i] = nullResult;
							hasNullOfOperand = true;
							break;
						}
					if (!hasNullOfOperand)
					{
						res[i] = (Decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
							res[i] = (Decimal)(res[i] * values[j][i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = (Decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
						res[i] = (Decimal)(res[i] * values[j][i]);
				}
			}
		}
	}
}
