/*
 * Computes a remainder row by row: the value in the first input column is divided in turn by the
 * value in each later input column, and the result goes into an array whose element type may
 * differ from the inputs. The class derives from Operation and reads its fields. _columns and
 * _resultColumn supply the null sentinel of each column, _allowNull selects the null-aware path,
 * and _cancelled stops the row loop early. There is one Op overload for each pairing of nine input
 * element types (long, int, short, sbyte, byte, char, double, float, decimal) with the same nine
 * result types. Every overload has one shape: an optional null check, then a left fold of % across
 * the columns. Each operand is converted to the result type before the remainder is taken, so the
 * result type, not the input type, decides whether integer or floating-point remainder rules
 * apply.
 */
using System.Diagnostics.CodeAnalysis;
using SmartAssembly.Attributes;


namespace C1.DataEngine
{
	/// <summary>
	/// Calculates the remainder of a division operation. If the operands are floating-point types,
	/// the result is the floating-point remainder of the division.
	/// </summary>

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class Mod: Operation
	{
		/// <summary>
		/// Creates a Mod operator.
		/// </summary>
		/// <param name="columns">Column list.</param>
		/// <param name="resultColumn">Column name of the operation's result.</param>

		public Mod(ColumnImpl[] columns, string resultColumn)
			: base(columns, resultColumn)
		{
			// Stores the operation name in the base class's _name. Both constructors assign the
			// same value, so an instance built either way reports itself as Mod.
			_name = "Mod";
		}

		
		
		
		/// <summary>
		/// Passes no columns to the base. On the null-aware path every Op overload dereferences
		/// _resultColumn and indexes _columns, so those fields need values before such a call.
		/// </summary>
		public Mod(): base()
		{
			_name = "Mod";
		}
				
		/// <summary>
		/// Integer remainder over long columns. res[i] starts as the row's value in column 0 and is
		/// replaced by res[i] % values[j][i] for j = 1, 2 and so on, a left fold. Example with
		/// three columns holding 17, 5 and 3: 17 % 5 = 2, then 2 % 3 = 2. The sign follows the
		/// dividend, so -7 % 3 gives -1. A zero divisor in any later column throws
		/// DivideByZeroException. values needs at least one column, and every column and res need
		/// at least count elements.
		/// </summary>
		internal override void Op(long[][] values, long[] res, int count)
		{
			// _allowNull selects the null-aware loop. When it is false no sentinel comparison
			// happens, so a stored sentinel value takes part in the arithmetic like any other
			// number.
			if (_allowNull)
			{
				// The result column's sentinel is read once, before the loop, and is written for
				// every row that holds a null in any input column.
				long nullVal = _resultColumn.NullValue.longValue;
				// _cancelled is tested before each row. Once it is set the loop ends, and the rows
				// from that index up to count keep whatever res held before the call.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						// A column counts as null in this row only when it allows nulls and its
						// value equals that column's own sentinel. _columns[j] must line up by
						// index with values[j], and _columns needs at least values.Length entries.
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							// The first null found decides the row: the result sentinel is stored,
							// and the break skips the remaining columns, so no remainder is
							// attempted with a null operand.
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					// Only rows with no null operand reach the fold. The flag keeps the sentinel
					// written above from being overwritten.
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				// On the path without nulls, the fold is the same as in the branch above but has
				// no per-column checks, so neither _columns nor _resultColumn is read here.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Each long operand is cast to int before the remainder. In an unchecked context the cast
		/// keeps the low 32 bits, so the result can differ from a long remainder. Example:
		/// 4294967303 % 10 is 3 as a long, but (int)4294967303 is 7 and 7 % 10 = 7. A divisor of
		/// 4294967296 casts to 0 and throws DivideByZeroException.
		/// </summary>
		internal override void Op(long[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				// The sentinel is taken from the result column as an int, while each input column
				// is still compared through its long sentinel.
				int nullVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (int)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (int)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands are narrowed to short one at a time before each remainder. The short operands
		/// are promoted to int for %, and the compound assignment narrows the int result back to
		/// short. Example: 70000 % 7 is 0 as a long, but (short)70000 is 4464 in an unchecked
		/// context, and 4464 % 7 = 5.
		/// </summary>
		internal override void Op(long[][] values, short[] res, int count)
		{
			if (_allowNull)
			{
				short nullVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (short)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// The shape matches the short overload, with sbyte narrowing that keeps the low 8 bits as
		/// a signed value in an unchecked context. 200 becomes -56, and -56 % 10 = -6, because the
		/// remainder takes the dividend's sign.
		/// </summary>
		internal override void Op(long[][] values, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (sbyte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Narrowing to byte keeps the low 8 bits as an unsigned value, so negative longs become
		/// large dividends. (byte)(-1) is 255 in an unchecked context, and 255 % 10 = 5. Because
		/// byte operands are never negative, every remainder here is zero or positive.
		/// </summary>
		internal override void Op(long[][] values, byte[] res, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (byte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Each long becomes a char through its low 16 bits, and char % char is computed as int and
		/// narrowed back. Example: 65601 gives (char)65, and 65 % 60 = 5, stored as the char with
		/// code 5.
		/// </summary>
		internal override void Op(long[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (char)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// The long operands convert implicitly to double, so the remainder follows floating-point
		/// rules. A zero divisor gives NaN instead of throwing, and longs above 2^53 may be rounded
		/// before the division. Example: 17 and 5 give 2.0.
		/// </summary>
		internal override void Op(long[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Works like the double overload but through float, whose 24-bit significand rounds longs
		/// above 2^24 on conversion. 16777217 becomes 16777216, so 16777217 % 2 yields 0 rather
		/// than 1. A zero divisor gives NaN.
		/// </summary>
		internal override void Op(long[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Every long converts to decimal without loss, so the result equals the long remainder: 17
		/// and 5 give 2. A zero divisor throws DivideByZeroException, as decimal % does.
		/// </summary>
		internal override void Op(long[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				// The sentinel comes from the result column's decimalValue, while the input
				// columns are matched on longValue.
				decimal nullVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (decimal)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// The input columns are int and are compared against their intValue sentinels. Each
		/// operand widens to long without loss, so results match int remainders: 23 and 7 give 2. A
		/// zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(int[][] values, long[] res, int count)
		{
			if (_allowNull)
			{
				long nullVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A plain int fold with no conversion. For a row holding 100, 30 and 7 the result is 100 %
		/// 30 = 10, then 10 % 7 = 3.
		/// </summary>
		internal override void Op(int[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Each int is narrowed to short before the remainder. In an unchecked context 40000
		/// becomes -25536, so a row of 40000 and 1000 yields -536 instead of 0.
		/// </summary>
		internal override void Op(int[][] values, short[] res, int count)
		{
			if (_allowNull)
			{
				short nullVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (short)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// sbyte narrowing keeps the low 8 bits. A divisor of 256 therefore narrows to 0 and throws
		/// DivideByZeroException, even though it was non-zero as an int.
		/// </summary>
		internal override void Op(int[][] values, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (sbyte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Byte narrowing maps -3 to 253 in an unchecked context, so a row of -3 and 10 gives 3
		/// rather than the -3 that an int remainder would give.
		/// </summary>
		internal override void Op(int[][] values, byte[] res, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (byte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands become chars through their low 16 bits, and the remainder is computed as int.
		/// Negative ints wrap: (char)(-1) is code 65535, and 65535 % 1000 = 535.
		/// </summary>
		internal override void Op(int[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (char)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// int operands convert to double exactly, so results equal the integer remainder, except
		/// that a zero divisor gives NaN rather than an exception. 9 and 4 give 1.0.
		/// </summary>
		internal override void Op(int[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Ints beyond 2^24 in magnitude can be rounded on conversion to float. 16777219 becomes
		/// 16777220, so 16777219 % 10 gives 0 instead of 9.
		/// </summary>
		internal override void Op(int[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// The conversion to decimal is exact, so the stored value equals the int remainder, and a
		/// zero divisor throws DivideByZeroException. Example: -20 and 6 give -2, taking the
		/// dividend's sign.
		/// </summary>
		internal override void Op(int[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (decimal)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Short columns are matched against their shortValue sentinels and widen to long exactly.
		/// Results equal short remainders: 1000 and 300 give 100.
		/// </summary>
		internal override void Op(short[][] values, long[] res, int count)
		{
			if (_allowNull)
			{
				long nullVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Widening to int is exact, so a row of -1000 and 300 stores -100. The sign comes from the
		/// dividend.
		/// </summary>
		internal override void Op(short[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// No conversion happens on assignment. The compound %= computes in int and narrows back,
		/// and the result always fits in short because its magnitude is no larger than the short
		/// dividend. Example: 32767 and 100 give 67.
		/// </summary>
		internal override void Op(short[][] values, short[] res, int count)
		{
			if (_allowNull)
			{
				short nullVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Narrowing to sbyte keeps the low 8 bits. In an unchecked context 300 becomes 44 and 130
		/// becomes -126, so a row of 300 and 130 gives 44 % -126 = 44.
		/// </summary>
		internal override void Op(short[][] values, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (sbyte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Byte narrowing turns -200 into 56 in an unchecked context, so a row of -200 and 50 gives
		/// 6 rather than the short remainder 0.
		/// </summary>
		internal override void Op(short[][] values, byte[] res, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (byte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Negative shorts wrap to high char codes: (char)(-2) is 65534, and 65534 % 100 = 34.
		/// </summary>
		internal override void Op(short[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (char)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// The conversion to double is exact, so results match short remainders, while a zero
		/// divisor produces NaN. Example: 7 and -3 give 1.0, because the sign follows the dividend.
		/// </summary>
		internal override void Op(short[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Every short is exactly representable as a float, so only the zero-divisor case differs
		/// from integer behaviour: it yields NaN.
		/// </summary>
		internal override void Op(short[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Shorts convert to decimal exactly, and the fold uses decimal %, which throws
		/// DivideByZeroException on a zero divisor. 50 and 8 give 2.
		/// </summary>
		internal override void Op(short[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (decimal)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// sbyte columns are matched against their sbyteValue sentinels and widen to long without
		/// loss. -100 and 30 give -10.
		/// </summary>
		internal override void Op(sbyte[][] values, long[] res, int count)
		{
			if (_allowNull)
			{
				long nullVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Widening to int is exact. A row of 127, 50 and 20 gives 127 % 50 = 27, then 27 % 20 = 7.
		/// </summary>
		internal override void Op(sbyte[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Widening is exact. %= works in int and narrows to short, and the result fits because its
		/// magnitude never exceeds the sbyte dividend. Example: -128 and 100 give -28.
		/// </summary>
		internal override void Op(sbyte[][] values, short[] res, int count)
		{
			if (_allowNull)
			{
				short nullVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A same-type fold whose int remainder narrows back to sbyte unchanged. Because the
		/// operands are promoted to int, -128 and -1 give 0.
		/// </summary>
		internal override void Op(sbyte[][] values, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// In an unchecked context a negative sbyte wraps to 256 plus its value. -6 becomes 250, so
		/// a row of -6 and 7 stores 5 rather than -6.
		/// </summary>
		internal override void Op(sbyte[][] values, byte[] res, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (byte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Casting a negative sbyte to char sign-extends it and keeps 16 bits, so -1 becomes code
		/// 65535. With a divisor of 10 the result is code 5.
		/// </summary>
		internal override void Op(sbyte[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (char)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A floating remainder of exactly converted sbytes. 100 and 0 give NaN with no exception,
		/// and 100 and 33 give 1.0.
		/// </summary>
		internal override void Op(sbyte[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Works like the double overload at float precision, which holds every sbyte exactly. -50
		/// and 20 give -10.
		/// </summary>
		internal override void Op(sbyte[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A decimal fold over sbytes. Zero divisors throw DivideByZeroException, and -9 and 4 give
		/// -1.
		/// </summary>
		internal override void Op(sbyte[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (decimal)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Byte columns are matched against their byteValue sentinels. Bytes are never negative, so
		/// every remainder here is zero or positive: 255 and 16 give 15.
		/// </summary>
		internal override void Op(byte[][] values, long[] res, int count)
		{
			if (_allowNull)
			{
				long nullVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Widening is exact. A row of 200, 64 and 5 gives 200 % 64 = 8, then 8 % 5 = 3.
		/// </summary>
		internal override void Op(byte[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Widening to short is exact, and the int remainder fits back because it is at most 254.
		/// Zero divisors throw DivideByZeroException.
		/// </summary>
		internal override void Op(byte[][] values, short[] res, int count)
		{
			if (_allowNull)
			{
				short nullVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// In an unchecked context, bytes above 127 narrow to negative values. 130 becomes -126, so
		/// a row of 130 and 100 gives -26 instead of 30.
		/// </summary>
		internal override void Op(byte[][] values, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (sbyte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A same-type fold. The remainder is at most 254, so narrowing back never alters it.
		/// Example: 250 and 7 give 5.
		/// </summary>
		internal override void Op(byte[][] values, byte[] res, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Each byte becomes the char with the same code, so results equal byte remainders stored
		/// as char codes: 65 and 60 give code 5.
		/// </summary>
		internal override void Op(byte[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (char)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// The conversion to double is exact. The only departure from integer results is NaN for a
		/// zero divisor. 255 and 100 give 55.0.
		/// </summary>
		internal override void Op(byte[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Float holds every byte exactly. 9 and 2 give 1.0, and a zero divisor gives NaN.
		/// </summary>
		internal override void Op(byte[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A decimal fold. 13 and 5 give 3, and a zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(byte[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (decimal)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Char columns are compared against their charValue sentinels. Codes widen to long, so 'z'
		/// (122) and 10 give 2.
		/// </summary>
		internal override void Op(char[][] values, long[] res, int count)
		{
			if (_allowNull)
			{
				long nullVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Codes widen to int exactly. A row of 1000, 300 and 7 gives 100, then 2.
		/// </summary>
		internal override void Op(char[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Codes above 32767 narrow to negative shorts in an unchecked context. Code 65535 becomes
		/// -1, so with a divisor of 10 the result is -1 rather than 5.
		/// </summary>
		internal override void Op(char[][] values, short[] res, int count)
		{
			if (_allowNull)
			{
				short nullVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (short)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Only the low 8 bits survive. Code 321 becomes 65, so 321 and 60 give 5 rather than 21.
		/// </summary>
		internal override void Op(char[][] values, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (sbyte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// The low 8 bits are kept as an unsigned value. Code 300 becomes 44, so 300 and 40 give 4
		/// instead of 20.
		/// </summary>
		internal override void Op(char[][] values, byte[] res, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (byte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A same-type fold. char % char is computed as int and narrowed back, which never changes
		/// the value. 'A' (65) and 30 give code 5.
		/// </summary>
		internal override void Op(char[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Codes convert exactly to double. 500 and 7 give 3.0, and a zero divisor yields NaN.
		/// </summary>
		internal override void Op(char[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Every code up to 65535 is exact in float. 1000 and 999 give 1.0, and a zero divisor
		/// yields NaN.
		/// </summary>
		internal override void Op(char[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A decimal fold over codes. A zero code as divisor throws DivideByZeroException, and 90
		/// and 25 give 15.
		/// </summary>
		internal override void Op(char[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (decimal)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Double columns are matched against their doubleValue sentinels by exact ==. Each double
		/// is cast to long, truncating toward zero, before the remainder. 7.9 and 2.5 become 7 and
		/// 2, giving 1, while a double remainder would give about 0.4. Any divisor strictly between
		/// -1 and 1 truncates to 0 and throws DivideByZeroException.
		/// </summary>
		internal override void Op(double[][] values, long[] res, int count)
		{
			if (_allowNull)
			{
				long nullVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						// Exact == on doubles means a value that differs from the sentinel only in
						// its last bit is treated as an ordinary operand.
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (long)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (long)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (long)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Each operand is truncated to int before each remainder. -7.5 and 2.9 become -7 and 2, so
		/// the row stores -1.
		/// </summary>
		internal override void Op(double[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (int)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (int)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Double operands truncate to short. 100.99 and 30.5 become 100 and 30, giving 10.
		/// </summary>
		internal override void Op(double[][] values, short[] res, int count)
		{
			if (_allowNull)
			{
				short nullVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (short)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands truncate to sbyte: 99.9 and 10.1 become 99 and 10, giving 9. In an unchecked
		/// context, doubles outside the sbyte range convert to an unspecified value.
		/// </summary>
		internal override void Op(double[][] values, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (sbyte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands truncate to byte. 255.7 and 16.2 become 255 and 16, giving 15.
		/// </summary>
		internal override void Op(double[][] values, byte[] res, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (byte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Each double goes through ushort, truncating toward zero, and then to char. 65.9 and 60.0
		/// become codes 65 and 60, so the row stores code 5.
		/// </summary>
		internal override void Op(double[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						// The ushort step does the truncation, and the char conversion after it
						// only relabels the 16-bit value.
						res[i] = (char)(ushort)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (char)(ushort)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (char)(ushort)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A floating remainder with the dividend's sign. 7.5 and 2 give 1.5, -7.5 and 2 give -1.5,
		/// and a zero divisor gives NaN.
		/// </summary>
		internal override void Op(double[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (double)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (double)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (double)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Each double is rounded to float before the remainder, so 7.5 and 2.0 give 1.5f. Values
		/// beyond the float range become infinities, and an infinite dividend gives NaN.
		/// </summary>
		internal override void Op(double[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (float)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (float)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// The explicit double-to-decimal conversion rounds to decimal and throws OverflowException
		/// for NaN, infinity or values outside decimal's range. 10.25 and 3 give 1.25 as a decimal
		/// remainder.
		/// </summary>
		internal override void Op(double[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (decimal)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Float columns are matched against their floatValue sentinels with ==. Casts to long
		/// truncate, so 9.99 and 4.5 become 9 and 4, giving 1.
		/// </summary>
		internal override void Op(float[][] values, long[] res, int count)
		{
			if (_allowNull)
			{
				long nullVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (long)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (long)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (long)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands truncate to int. -3.7 and 2.2 become -3 and 2, giving -1.
		/// </summary>
		internal override void Op(float[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (int)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (int)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands truncate to short. 500.5 and 7.9 become 500 and 7, giving 3.
		/// </summary>
		internal override void Op(float[][] values, short[] res, int count)
		{
			if (_allowNull)
			{
				short nullVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (short)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands truncate to sbyte. 120.4 and 0.9 become 120 and 0, and the zero divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(float[][] values, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (sbyte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands truncate to byte. 200.8 and 33.3 become 200 and 33, giving 2.
		/// </summary>
		internal override void Op(float[][] values, byte[] res, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (byte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Floats pass through ushort, truncating, before becoming chars. 100.6 and 30.2 give codes
		/// 100 and 30, so the row stores code 10.
		/// </summary>
		internal override void Op(float[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (char)(ushort)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (char)(ushort)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (char)(ushort)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Each float widens exactly to double before the floating remainder. 5.5f and 2 give 1.5,
		/// and a zero divisor yields NaN.
		/// </summary>
		internal override void Op(float[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A pure float remainder with the dividend's sign. -5.5 and 2 give -1.5, and a zero
		/// divisor yields NaN.
		/// </summary>
		internal override void Op(float[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (float)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (float)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (float)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Floats convert to decimal with rounding and throw OverflowException for NaN, infinities
		/// or values beyond decimal's range. 6.5 and 4 give 2.5.
		/// </summary>
		internal override void Op(float[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (decimal)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Decimal columns are matched against their decimalValue sentinels. The explicit
		/// conversion to long truncates toward zero and throws OverflowException when the value
		/// lies outside long's range, even in an unchecked context. 12.9 and 5.1 become 12 and 5,
		/// giving 2.
		/// </summary>
		internal override void Op(decimal[][] values, long[] res, int count)
		{
			if (_allowNull)
			{
				long nullVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (long)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (long)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (long)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands truncate to int. -12.9 and 5.1 become -12 and 5, giving -2, and values beyond
		/// int's range throw OverflowException.
		/// </summary>
		internal override void Op(decimal[][] values, int[] res, int count)
		{
			if (_allowNull)
			{
				int nullVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (int)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (int)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (int)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Operands truncate to short, and values outside short's range throw OverflowException, so
		/// 40000 throws instead of wrapping. 300.7 and 7 give 6.
		/// </summary>
		internal override void Op(decimal[][] values, short[] res, int count)
		{
			if (_allowNull)
			{
				short nullVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (short)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (short)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (short)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// A decimal such as 200 lies outside sbyte's range and throws OverflowException rather
		/// than wrapping. 100.5 and 7 give 2.
		/// </summary>
		internal override void Op(decimal[][] values, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (sbyte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (sbyte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (sbyte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Negative decimals cannot convert to byte and throw OverflowException. 99.99 and 10
		/// become 99 and 10, giving 9.
		/// </summary>
		internal override void Op(decimal[][] values, byte[] res, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (byte)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (byte)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (byte)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// The conversion to char truncates and throws OverflowException outside 0 to 65535. 70.5
		/// and 65 give code 5.
		/// </summary>
		internal override void Op(decimal[][] values, char[] res, int count)
		{
			if (_allowNull)
			{
				char nullVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (char)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (char)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (char)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Each decimal is converted to the nearest double before the floating remainder. 10.5 and
		/// 4 give 2.5, and a zero divisor gives NaN instead of the exception that decimal % would
		/// throw.
		/// </summary>
		internal override void Op(decimal[][] values, double[] res, int count)
		{
			if (_allowNull)
			{
				double nullVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (double)(double)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (double)(double)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)(double)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (double)(double)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// Decimals round to float, which keeps about seven significant digits. 7.25 and 2 give
		/// 1.25, and a zero divisor yields NaN.
		/// </summary>
		internal override void Op(decimal[][] values, float[] res, int count)
		{
			if (_allowNull)
			{
				float nullVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (float)(float)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (float)(float)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(float)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (float)(float)values[j][i];
					}
				}
			}
		}
		/// <summary>
		/// An exact decimal remainder with the dividend's sign. 10.75 and -3 give 1.75, and a zero
		/// divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(decimal[][] values, decimal[] res, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					bool nullvalFound = false;
					for (int j = 0; j < values.Length; j++)
					{
						if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
						{
							res[i] = nullVal;
							nullvalFound = true;
							break;
						}
					}
					if (!nullvalFound)
					{
						res[i] = (decimal)values[0][i];
						for (int j = 1; j < values.Length; j++)
						{
							res[i] %= (decimal)values[j][i];
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)values[0][i];
					for (int j = 1; j < values.Length; j++)
					{
						res[i] %= (decimal)values[j][i];
					}
				}
			}
		}
	}
}
