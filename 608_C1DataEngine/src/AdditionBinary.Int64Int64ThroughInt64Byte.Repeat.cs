/*
 * Adds two numeric columns element by element when the first column holds long values, and writes
 * the sums into a result array of the requested element type. Every Op overload follows one
 * pattern. When the operation allows nulls, it reads each column's AllowNull flag and sentinel
 * NullValue once, then writes the result column's sentinel wherever either operand equals its own
 * column's sentinel; otherwise it simply adds. The sum is computed in long and then converted to
 * the result type, so in an unchecked context (the C# default) narrow results keep only the
 * low-order bits. Each loop tests _cancelled before every element and stops early once it is set.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Hands both source columns and the result column name to the base class, then sets _name,
		/// as the parameterless constructor also does, so both construction paths report the same
		/// operation name.
		/// </summary>
		public AdditionBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
			:
			base(column1, column2, resultColumn)
		{
			_name = "AdditionBinary";
		}

		/// <summary>
		/// Assigns no columns, yet every Op dereferences _columns[0], _columns[1] and
		/// _resultColumn, so those must be in place before an Op runs on an instance built this
		/// way.
		/// </summary>
		public AdditionBinary()
		{
			_name = "AdditionBinary";
		}

		/// <summary>
		/// long plus long into long. The addition itself can wrap in an unchecked context:
		/// long.MaxValue + 1 yields long.MinValue. Only the first count elements are processed;
		/// with count of zero or less nothing is written, and each array must hold at least count
		/// elements or indexing throws.
		/// </summary>
		override internal void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// _allowNull picks the sentinel-aware loop or the plain loop; the plain loop treats
			// sentinel values in the inputs as ordinary numbers and adds them like any other
			// value.
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// A column that disallows nulls gets a placeholder 0 here; the allowNull1 guard in
				// the row test is what stops a genuine 0 in that column from being taken for null.
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// The result sentinel is read even when neither input column allows nulls, so
				// _resultColumn.NullValue must be available whenever _allowNull is true.
				long resNullValue = _resultColumn.NullValue.longValue;

				// The cancellation test runs before each element; once it is true the loop exits
				// and res from index i onward keeps whatever it held before the call.
				for (int i = 0; i < count && (!_cancelled); i++)
				{
					// Null wins over any value: if either operand matches its own column's
					// sentinel, the row becomes the result sentinel. Example: nullValue1 = -1,
					// col1[i] = -1, col2[i] = 5 gives resNullValue, not 4.
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				// Same addition with no per-row comparisons, used when the operation does not
				// handle nulls.
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus long into int: the 64-bit sum is cut to its low 32 bits by the cast. Example:
		/// 3000000000 + 0 becomes -1294967296.
		/// </summary>
		override internal void Op(long[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// The result sentinel is read as an int to match the result array's element type.
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					// Sentinel tests use the original long operands, so truncating the sum never
					// changes which rows count as null.
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus long into short keeps the low 16 bits of the sum. Example: 40000 + 0 becomes
		/// -25536.
		/// </summary>
		override internal void Op(long[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus long into sbyte keeps the low 8 bits as a signed value. Example: 150 + 50 =
		/// 200 becomes -56.
		/// </summary>
		override internal void Op(long[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus long into byte keeps the low 8 bits as an unsigned value. Example: 300 + 0
		/// becomes 44, and -1 + 0 becomes 255.
		/// </summary>
		override internal void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus long into char: the cast keeps the low 16 bits as a UTF-16 code unit. Example:
		/// 60 + 5 = 65 becomes 'A', and 65536 + 65 also becomes 'A'.
		/// </summary>
		override internal void Op(long[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// The result sentinel is a char, so a null row is written as that character.
				char resNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus long into double: the long sum converts implicitly. It is exact up to 2^53 in
		/// magnitude; beyond that it rounds, so 9007199254740993 becomes 9007199254740992.
		/// </summary>
		override internal void Op(long[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{

				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// The double sentinel is copied into null rows as is; the input sentinels stay
				// long.
				double resNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus long into float: the implicit conversion is exact only up to 2^24 in
		/// magnitude. Example: 16777216 + 1 = 16777217 becomes 16777216f.
		/// </summary>
		override internal void Op(long[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus long into decimal: the long-to-decimal cast is exact, but it applies to the
		/// already computed long sum, not to the operands.
		/// </summary>
		override internal void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus int into long: each int element is widened to long before adding, so the int
		/// range alone never limits the sum. Example: int.MaxValue + 1 from col1 gives 2147483648.
		/// </summary>
		override internal void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The second column's sentinel is kept as an int so it compares directly with
				// col2's int elements.
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus int into int: the sum is formed in long and then cut to 32 bits. Example: col1
		/// = 2147483647, col2 = 1 gives 2147483648, stored as -2147483648.
		/// </summary>
		override internal void Op(long[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					// A null in either operand takes precedence; the first operand's test runs
					// first, and || skips the second test when the first already matches.
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus int into short keeps the low 16 bits. Example: col1 = 32767, col2 = 1 gives
		/// 32768, stored as -32768.
		/// </summary>
		override internal void Op(long[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus int into sbyte keeps the low 8 bits as a signed value. Example: col1 = 127,
		/// col2 = 1 gives 128, stored as -128.
		/// </summary>
		override internal void Op(long[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus int into byte keeps the low 8 bits as an unsigned value. Example: col1 = 255,
		/// col2 = 1 gives 256, stored as 0.
		/// </summary>
		override internal void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus int into char: the sum becomes a UTF-16 code unit. Example: col1 = 97, col2 =
		/// 0 stores 'a'.
		/// </summary>
		override internal void Op(long[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char resNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus int into double: the sum is formed in long and then converted, so rounding
		/// appears only for magnitudes above 2^53.
		/// </summary>
		override internal void Op(long[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus int into float: sums above 2^24 in magnitude may round. Example: col1 =
		/// 16777216, col2 = 1 stores 16777216f.
		/// </summary>
		override internal void Op(long[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				// The float sentinel for the result column is fetched once and written unchanged
				// into every null row.
				float resNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus int into decimal: the exact cast is applied to the long sum.
		/// </summary>
		override internal void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus short into long: short elements are widened to long, so the sum is limited
		/// only by the long range.
		/// </summary>
		override internal void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The second column's sentinel is a short so it compares against col2's short
				// elements without conversion surprises.
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				long resNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus short into int keeps the low 32 bits. Example: col1 = 4294967296 (2^32), col2
		/// = 5 stores 5.
		/// </summary>
		override internal void Op(long[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus short into short keeps the low 16 bits even though col2 is already short.
		/// Example: col1 = 65536, col2 = -1 gives 65535, stored as -1.
		/// </summary>
		override internal void Op(long[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					// Null rows copy the short sentinel; only non-null rows go through the
					// truncating cast.
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus short into sbyte keeps the low 8 bits. Example: col1 = 256, col2 = 3 gives
		/// 259, stored as 3.
		/// </summary>
		override internal void Op(long[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus short into byte keeps the low 8 bits as an unsigned value. Example: col1 =
		/// 250, col2 = 10 gives 260, stored as 4.
		/// </summary>
		override internal void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		override internal void Op(long[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char resNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus short into double: the long sum converts implicitly, exact for magnitudes up
		/// to 2^53.
		/// </summary>
		override internal void Op(long[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double resNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus short into float: the long sum converts implicitly, exact only for magnitudes
		/// up to 2^24.
		/// </summary>
		override internal void Op(long[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float resNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus short into decimal: the exact cast is applied to the long sum.
		/// </summary>
		override internal void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus sbyte into long: sbyte elements are sign-extended, so col2 contributes values
		/// from -128 to 127.
		/// </summary>
		override internal void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The sbyte sentinel is compared with col2's sbyte elements; the (sbyte)0
				// placeholder only matters when that column disallows nulls, and the guard then
				// skips the test.
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long resNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus sbyte into int keeps the low 32 bits of the long sum. Example: col1 =
		/// 2147483648, col2 = -1 stores 2147483647.
		/// </summary>
		override internal void Op(long[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus sbyte into short keeps the low 16 bits. Example: col1 = 32768, col2 = -1
		/// stores 32767.
		/// </summary>
		override internal void Op(long[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus sbyte into sbyte keeps the low 8 bits. Example: col1 = 127, col2 = 127 gives
		/// 254, stored as -2.
		/// </summary>
		override internal void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus sbyte into byte keeps the low 8 bits as an unsigned value. Example: col1 = 0,
		/// col2 = -128 gives -128, stored as 128.
		/// </summary>
		override internal void Op(long[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus sbyte into char: the sum becomes a UTF-16 code unit. Example: col1 = 66, col2
		/// = -1 stores 'A'.
		/// </summary>
		override internal void Op(long[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char resNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus sbyte into double: the long sum converts implicitly, exact for magnitudes up
		/// to 2^53.
		/// </summary>
		override internal void Op(long[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double resNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus sbyte into float: the long sum converts implicitly, exact only for magnitudes
		/// up to 2^24.
		/// </summary>
		override internal void Op(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float resNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus sbyte into decimal: the exact cast is applied to the long sum.
		/// </summary>
		override internal void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus byte into long: byte elements are zero-extended, so col2 contributes values
		/// from 0 to 255.
		/// </summary>
		override internal void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The byte sentinel is compared with col2's byte elements; when that column
				// disallows nulls, the (byte)0 placeholder is never tested.
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				long resNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// long plus byte into int keeps the low 32 bits. Example: col1 = 2147483647, col2 = 1
		/// stores -2147483648.
		/// </summary>
		override internal void Op(long[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus byte into short keeps the low 16 bits. Example: col1 = 32767, col2 = 255 gives
		/// 33022, stored as -32514.
		/// </summary>
		override internal void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus byte into sbyte keeps the low 8 bits as a signed value. Example: col1 = 0,
		/// col2 = 255 stores -1.
		/// </summary>
		override internal void Op(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus byte into byte keeps the low 8 bits even though col2 is already byte. Example:
		/// col1 = 1, col2 = 255 gives 256, stored as 0.
		/// </summary>
		override internal void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					// Null rows take the byte sentinel directly; other rows pass through the
					// truncating cast.
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// long plus byte into char: the sum becomes a UTF-16 code unit. Example: col1 = 0, col2 =
		/// 32 stores a space.
		/// </summary>
		override internal void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				char resNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = (char)(col1[i] + col2[i]);
			}

		}

		/// <summary>
		/// long plus byte into double: the long sum converts implicitly, exact for magnitudes up to
		/// 2^53. As elsewhere, rows stop being written once _cancelled turns true.
		/// </summary>
		override internal void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				double resNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && (!_cancelled); i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i])) || (allowNull2 && (nullValue2 == col2[i])))
						res[i] = resNullValue;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && (!_cancelled); i++)
					res[i] = col1[i] + col2[i];
			}
		}
	}
}
