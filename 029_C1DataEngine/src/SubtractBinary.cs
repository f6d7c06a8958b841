/*
 * Computes row-by-row differences col1[i] - col2[i] over the first count rows of column arrays.
 * The first operand is always long and the second is long, Int32, short, sbyte or byte, and the
 * element type of the result array decides which Op overload runs. Every overload has two paths,
 * chosen by _allowNull. One is a plain loop that subtracts and converts each row. The other first
 * reads the null sentinels of both input columns and of _resultColumn once, then writes the result
 * sentinel for any row whose input equals the sentinel of a column that allows nulls. The state
 * read here (_allowNull, _columns and _resultColumn) lives in BinaryOperation and must be in place
 * before Op is called, and each difference is computed in long before any conversion to the result
 * type.
 */
using System;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Subtraction kind of BinaryOperation: each Op below overrides one base kernel for a single
	/// combination of operand and result array types.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// Forwards the two operand columns and the result column name to the BinaryOperation
		/// constructor, then assigns _name after the base constructor has run.
		/// </summary>
		public SubtractBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
			: base(column1, column2, resultColumn)
		{
			_name = "SubtractBinary";
		}

		/// <summary>
		/// The parameterless form sets only _name; the columns and null settings that the Op
		/// overloads read are not supplied here, so they must be set some other way before Op is
		/// called.
		/// </summary>
		public SubtractBinary()
		{
			_name = "SubtractBinary";
		}

		/// <summary>
		/// long minus long into long. Rows 0 to count-1 are processed; col1, col2 and res need at
		/// least count elements each or the indexer throws IndexOutOfRangeException, and with count
		/// 0 nothing is written.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// _allowNull picks the path; when false, the else branch subtracts every row with no
			// sentinel test at all.
			if (_allowNull)
			{
				// Nullability flags are read once per call, not per row; they gate both sentinel
				// comparisons inside the loop.
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				// For a column that does not allow nulls the local sentinel is 0, but it is never
				// compared, because the && in the loop checks the flag first.
				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				// The result sentinel is fetched through the accessor that matches res's element
				// type, here longValue.
				long NullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					// One null input is enough: the || writes the result sentinel when either
					// column allows nulls and holds its own sentinel. A real value equal to the
					// sentinel counts as null, so with col1's sentinel -1, col1[i] = -1 and
					// col2[i] = 4 give the result sentinel rather than -5.
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The difference stays in long, so it is exact only while it fits the long
						// range; for example 10 - (-3) stores 13.
						res[i] = (col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus long into Int32. The sentinel tests still compare in long, against the long
		/// sentinels of the two inputs.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				// The result sentinel is read as intValue to match res.
				Int32 NullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The long difference is cast to Int32; in an unchecked context only the
						// low 32 bits survive, so 5000000000 - 0 stores 705032704.
						res[i] = (Int32)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus long into short, with the same two paths as the long-result kernel.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				short NullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The cast to short keeps the low 16 bits in an unchecked context: 70000 -
						// 0 stores 4464, and 40000 - 0 stores -25536.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus long into sbyte; the result sentinel comes from sbyteValue.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				sbyte NullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The cast to sbyte keeps the low 8 bits in an unchecked context, so 200 -
						// 0 stores -56 while 10 - 20 stores -10.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus long into byte.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				byte NullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Negative differences do not clamp at zero: in an unchecked context the
						// byte cast keeps the low 8 bits, so 3 - 4 stores 255 and 300 - 0 stores
						// 44.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus long into char; the result sentinel is read as charValue.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				char NullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus long into double.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				double NullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Subtraction happens in long and the result widens implicitly to double;
						// magnitudes above 2^53 may round, so 9007199254740993 - 0 stores
						// 9007199254740992.
						res[i] = (col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus long into float.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				float NullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The implicit long to float conversion keeps about 24 bits of precision:
						// 16777217 - 0 stores 16777216.
						res[i] = (col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus long into decimal.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				decimal NullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Every long converts to decimal exactly, so the only range limit is the
						// long subtraction itself.
						res[i] = (decimal)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
		}


		/// <summary>
		/// long minus Int32 into long.
		/// </summary>
		internal override void Op(long[] col1, Int32[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				// The second column's sentinel is read as intValue because col2 holds Int32, so
				// the test in the loop compares int to int.
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				long NullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// col2[i] is widened to long before subtracting, so 0 - int.MinValue gives
						// 2147483648 without any 32-bit wrap.
						res[i] = col1[i] - col2[i];
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// long minus Int32 into Int32.
		/// </summary>
		internal override void Op(long[] col1, Int32[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				int NullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Subtraction is in long, then narrowed: 2147483647 - (-1) is 2147483648
						// in long and becomes -2147483648 after the Int32 cast in an unchecked
						// context.
						res[i] = (Int32)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
		}
		
		/// <summary>
		/// long minus Int32 into short; nulls are detected with the long sentinel of col1 and the
		/// int sentinel of col2.
		/// </summary>
		internal override void Op(long[] col1, Int32[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				short NullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The long difference is narrowed to short, so 33000 - 0 stores -32536 in
						// an unchecked context.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus Int32 into sbyte.
		/// </summary>
		internal override void Op(long[] col1, Int32[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				sbyte NullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Narrowing to sbyte: 128 - 0 stores -128 in an unchecked context.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus Int32 into byte.
		/// </summary>
		internal override void Op(long[] col1, Int32[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				byte NullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Narrowing to byte: 1 - 2 is -1 in long and stores 255.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus Int32 into char; the char cast on the difference yields a UTF-16 code unit.
		/// </summary>
		internal override void Op(long[] col1, Int32[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				char NullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// 97 - 0 stores 'a'; differences outside 0 to 65535 keep only their low 16
						// bits in an unchecked context.
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus Int32 into double.
		/// </summary>
		internal override void Op(long[] col1, Int32[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				double NullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Both operands meet in long, and only the finished difference is
						// converted to double.
						res[i] = col1[i] - col2[i];
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// long minus Int32 into float.
		/// </summary>
		internal override void Op(long[] col1, Int32[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				float NullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The long difference converts implicitly to float, so large results round
						// to the nearest float, as 16777217 becomes 16777216.
						res[i] = col1[i] - col2[i];
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// long minus Int32 into decimal.
		/// </summary>
		internal override void Op(long[] col1, Int32[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				decimal NullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The explicit decimal cast of a long is exact; 7 - 10 stores -3m.
						res[i] = (decimal)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus short into long.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				// The (short)0 keeps both branches of the conditional short; with a bare 0 the
				// conditional would have type int and the assignment to a short local would not
				// compile.
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				long NullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					// For the second column both the sentinel and col2[i] are short, promoted to
					// int for the == comparison.
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// col2[i] widens to long, so 0 - short.MinValue stores 32768.
						res[i] = col1[i] - col2[i];
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// long minus short into Int32.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				Int32 NullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The Int32 cast narrows the long difference; results inside the Int32
						// range pass through unchanged.
						res[i] = (Int32)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus short into short; the second operand and the result both use shortValue
		/// sentinels, but from different columns.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				short NullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Even with a short operand, the difference is narrowed from long: 32767 -
						// (-1) stores -32768 in an unchecked context.
						res[i] = (short)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus short into sbyte.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				sbyte NullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Narrowing to sbyte: 100 - (-100) is 200 in long and stores -56.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus short into byte.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				byte NullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Narrowing to byte: 0 - 1 stores 255 in an unchecked context.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus short into char.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				char NullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Only the low 16 bits of the long difference reach res, so 65601 - 0
						// stores 'A'.
						res[i] = (char)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus short into double.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				double NullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The long difference widens implicitly to double with no cast; small
						// values such as 5 - 8 store -3.0 exactly.
						res[i] = (col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus short into float.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				float NullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The long difference widens implicitly to float; integers beyond 2^24 in
						// magnitude may round.
						res[i] = (col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus short into decimal.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				decimal NullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Exact conversion: every long difference is representable in decimal.
						res[i] = (decimal)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
		}


		/// <summary>
		/// long minus sbyte into long.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				// The (sbyte)0 keeps the conditional of type sbyte so it can be stored in an sbyte
				// local.
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long NullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// col2[i] ranges from -128 to 127 and widens to long, so 0 - (-128) stores
						// 128.
						res[i] = (col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus sbyte into Int32.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				Int32 NullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Cast to Int32 after subtracting in long: 2147483648 - 1 stores
						// 2147483647, while 2147483648 - 0 stores -2147483648 in an unchecked
						// context.
						res[i] = (Int32)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus sbyte into short.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short NullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Narrowing to short happens after the long subtraction: 32767 - (-1)
						// stores -32768.
						res[i] = (short)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus sbyte into sbyte; the sentinels for col2 and for the result are both sbyte
		/// values but are read from different columns.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte NullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The subtraction is not done in sbyte: 127 - (-1) is 128 in long, which
						// the cast turns into -128.
						res[i] = (sbyte)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus sbyte into byte.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte NullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// 255 - (-1) is 256 in long and stores 0 after the byte cast in an
						// unchecked context.
						res[i] = (byte)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus sbyte into char.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char NullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The char cast yields a code unit: 66 - 1 stores 'A'.
						res[i] = (char)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus sbyte into double.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double NullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The long result widens to double; no cast is written because the
						// conversion is implicit.
						res[i] = (col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus sbyte into float.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float NullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Same implicit widening as the double kernel, but to float, where
						// integers beyond 16777216 in magnitude may round.
						res[i] = (col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus sbyte into decimal.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal NullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The decimal cast of a long difference is exact: 1 - 127 stores -126m.
						res[i] = (decimal)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
		}


		/// <summary>
		/// long minus byte into long.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				// The byte sentinel is read through byteValue; (byte)0 gives the conditional the
				// type byte.
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				long NullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// col2[i] is unsigned and widens to long, so 0 - 255 stores -255.
						res[i] = (col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus byte into Int32.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				Int32 NullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The long difference is cast to Int32; values within the Int32 range,
						// such as 1000 - 255 = 745, pass through unchanged.
						res[i] = (Int32)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus byte into short.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				short NullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Narrowing to short: 40000 - 0 stores -25536 in an unchecked context.
						res[i] = (short)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus byte into sbyte.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte NullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Narrowing to sbyte: 0 - 200 is -200 in long and stores 56.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus byte into byte; the second operand's sentinel and the result's sentinel are
		/// both byte values, taken from different columns.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				byte NullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// Narrowing to byte: 10 - 20 is -10 in long and stores 246.
						res[i] = (byte)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus byte into char.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				char NullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The char cast keeps the low 16 bits: 100 - 3 stores 'a'.
						res[i] = (char)(col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
		}

		/// <summary>
		/// long minus byte into double; null handling follows the other kernels, with col2's
		/// sentinel compared as a byte.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;

				long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				double NullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (col1AllowNull && col1NullValue == col1[i] ||
						col2AllowNull && col2NullValue == col2[i])
						res[i] = NullValue;
					else
					{
						// The long difference widens implicitly to double and is exact while its
						// magnitude stays within 2^53.
						res[i] = (col1[i] - col2[i]);
					} 
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
		}
	}
}
