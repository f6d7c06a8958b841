/*
 * Adds an sbyte column element by element to a second column of short, sbyte, byte, char or double
 * values, and writes each sum, converted to the chosen result type, into a result array. Each
 * overload has the same shape. When the shared _allowNull flag is off, it only adds. When it is
 * on, it first reads the null sentinels of _columns[0], _columns[1] and _resultColumn, then writes
 * the result sentinel for any row where a null-allowing input holds its own sentinel. Every loop
 * checks _cancelled before each row, so a cancel stops the work part-way through.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents an AdditionBinary operation.
	/// </summary>
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	[DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		#region sbyte

		/// <summary>
		/// The sbyte and short operands are promoted to int and added there, then the sum is
		/// widened to long. Every result is exact, because the sum can only range from -32896 to
		/// 32894.
		/// </summary>
		internal override void Op(sbyte[] col1,
			short[] col2, long[] res, int count)
		{
			// _allowNull is tested once per call rather than once per row, so the plain loop below
			// never pays for any sentinel comparisons.
			if (_allowNull)
			{
				// The flags and sentinel for col1 come from _columns[0], and those for col2 come
				// from _columns[1]. Swapping the indexes would test each array against the other
				// column's sentinel.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// When a column does not allow nulls, its sentinel stays at the type default. It
				// is never compared, because the && in the row test short-circuits on the false
				// flag.
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				short value2 = (allowNull2) ? _columns[1].NullValue.shortValue : default(short);
				// The result column's sentinel is read once here, so every null row in this call
				// receives the same long value.
				long nullValue = _resultColumn.NullValue.longValue;

				// The loop ends at count or as soon as _cancelled becomes true. Rows it does not
				// reach keep whatever res held before. A count of zero or less writes nothing.
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// A row is null if either input allows nulls and holds its sentinel. For
					// example, if _columns[0] has sentinel -128, then col1[i] = -128 yields
					// nullValue whatever col2[i] holds.
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				// Without null support, every row below count is added. res, col1 and col2 must
				// each hold at least count elements, or indexing throws IndexOutOfRangeException.
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// This follows the same pattern as the long overload but with an int result. Since sbyte
		/// plus short is already int after promotion, the cast changes nothing, and even -128 +
		/// -32768 = -32896 is stored as is.
		/// </summary>
		internal override void Op(sbyte[] col1,
			short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				short value2 = (allowNull2) ? _columns[1].NullValue.shortValue : default(short);
				// Unlike the input sentinels, the result sentinel is read without a flag check,
				// because this branch runs only when _allowNull is set.
				int nullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The int sum is narrowed to short, which keeps the low 16 bits when unchecked. For
		/// example, 127 + 32767 = 32894 is stored as 32894 - 65536 = -32642.
		/// </summary>
		internal override void Op(sbyte[] col1,
			short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				short value2 = (allowNull2) ? _columns[1].NullValue.shortValue : default(short);
				short nullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// Null rows skip the addition and the narrowing, so the value written is
					// exactly the short held by the result column's sentinel.
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				// On the plain path no sentinel is consulted, so an input that holds a column's
				// sentinel value is added like any other number.
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sum is narrowed to sbyte by keeping its low 8 bits when unchecked. So 100 + 200 =
		/// 300 is stored as 300 - 256 = 44, and -100 + -100 = -200 is stored as 56.
		/// </summary>
		internal override void Op(sbyte[] col1,
			short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				short value2 = (allowNull2) ? _columns[1].NullValue.shortValue : default(short);
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// Either input alone triggers the null result, and the sum is not computed for
					// that row.
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sum is narrowed to byte, so a negative sum wraps to the top of the range when
		/// unchecked. For example, -1 + 0 = -1 becomes 255, and 100 + 200 = 300 becomes 44.
		/// </summary>
		internal override void Op(sbyte[] col1,
			short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				short value2 = (allowNull2) ? _columns[1].NullValue.shortValue : default(short);
				byte nullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Each sum is stored as a UTF-16 code unit. With unchecked narrowing, 1 + 64 = 65 gives
		/// 'A', while a negative sum such as -1 + 0 wraps to code unit 65535.
		/// </summary>
		internal override void Op(sbyte[] col1,
			short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				short value2 = (allowNull2) ? _columns[1].NullValue.shortValue : default(short);
				char nullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The int sum converts to double exactly for every possible input here, from -32896 to
		/// 32894, so no rounding occurs.
		/// </summary>
		internal override void Op(sbyte[] col1,
			short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				short value2 = (allowNull2) ? _columns[1].NullValue.shortValue : default(short);
				// The double sentinel of the result column is written unchanged to each row that
				// is null in either input.
				double nullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// float represents every integer up to 2^24 = 16777216 exactly, so every sum in the -32896
		/// to 32894 range converts without rounding.
		/// </summary>
		internal override void Op(sbyte[] col1,
			short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				short value2 = (allowNull2) ? _columns[1].NullValue.shortValue : default(short);
				float nullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// int converts to decimal exactly, so each stored value equals the true sum. For example,
		/// -5 + 12 stores 7m.
		/// </summary>
		internal override void Op(sbyte[] col1,
			short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				short value2 = (allowNull2) ? _columns[1].NullValue.shortValue : default(short);
				decimal nullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Both inputs are sbyte here, so both sentinels come from sbyteValue. The int sum lies
		/// from -256 to 254 and widens to long exactly.
		/// </summary>
		internal override void Op(sbyte[] col1,
			sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				// The sentinel type follows the element type of col2, not the result type, which
				// is why sbyteValue is read from _columns[1] here.
				sbyte value2 = (allowNull2) ? _columns[1].NullValue.sbyteValue : default(sbyte);
				long nullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// Both sbyte comparisons run in int after promotion, so a sentinel of -128
					// matches only an element equal to -128.
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// sbyte + sbyte is computed as int by C# promotion, so this cast has no effect, and 127 +
		/// 127 = 254 is stored as is.
		/// </summary>
		internal override void Op(sbyte[] col1,
			sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				sbyte value2 = (allowNull2) ? _columns[1].NullValue.sbyteValue : default(sbyte);
				int nullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Every sum from -256 to 254 fits in short, so narrowing never changes a value for this
		/// pair of input types.
		/// </summary>
		internal override void Op(sbyte[] col1,
			sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				sbyte value2 = (allowNull2) ? _columns[1].NullValue.sbyteValue : default(sbyte);
				short nullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Narrowing to sbyte wraps any sum outside -128 to 127 when unchecked. For example, 127 +
		/// 1 = 128 is stored as -128, and -128 + -1 = -129 is stored as 127.
		/// </summary>
		internal override void Op(sbyte[] col1,
			sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				sbyte value2 = (allowNull2) ? _columns[1].NullValue.sbyteValue : default(sbyte);
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Negative sums wrap when unchecked, so -1 + -1 = -2 becomes 254. Non-negative sums up to
		/// 254 are stored unchanged.
		/// </summary>
		internal override void Op(sbyte[] col1,
			sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				sbyte value2 = (allowNull2) ? _columns[1].NullValue.sbyteValue : default(sbyte);
				byte nullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Non-negative sums map straight to code units, so 40 + 25 = 65 gives 'A'. A negative sum
		/// such as -3 + 0 wraps to code unit 65533 when unchecked.
		/// </summary>
		internal override void Op(sbyte[] col1,
			sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				sbyte value2 = (allowNull2) ? _columns[1].NullValue.sbyteValue : default(sbyte);
				char nullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Every sum from -256 to 254 converts to double exactly, so -7 + 3 stores -4.0.
		/// </summary>
		internal override void Op(sbyte[] col1,
			sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				sbyte value2 = (allowNull2) ? _columns[1].NullValue.sbyteValue : default(sbyte);
				double nullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Every sum here is a small integer well inside float's exact range, so 100 + -3 stores
		/// exactly 97f.
		/// </summary>
		internal override void Op(sbyte[] col1,
			sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				sbyte value2 = (allowNull2) ? _columns[1].NullValue.sbyteValue : default(sbyte);
				float nullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The int sum converts to decimal exactly, so 127 + 127 stores 254m.
		/// </summary>
		internal override void Op(sbyte[] col1,
			sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				sbyte value2 = (allowNull2) ? _columns[1].NullValue.sbyteValue : default(sbyte);
				decimal nullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The second input is byte, so its sentinel is read from byteValue. The int sum lies
		/// between -128 and 382 and widens to long exactly.
		/// </summary>
		internal override void Op(sbyte[] col1,
			byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				// The byte sentinel is compared with col2[i] as a byte value from 0 to 255, while
				// col1 is checked only against the sbyte sentinel.
				byte value2 = (allowNull2) ? _columns[1].NullValue.byteValue : default(byte);
				long nullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// sbyte + byte is int by promotion, so -128 + 255 = 127 is stored unchanged.
		/// </summary>
		internal override void Op(sbyte[] col1,
			byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				byte value2 = (allowNull2) ? _columns[1].NullValue.byteValue : default(byte);
				int nullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sums from -128 to 382 always fit in short, so the narrowing cast never alters a value
		/// here.
		/// </summary>
		internal override void Op(sbyte[] col1,
			byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				byte value2 = (allowNull2) ? _columns[1].NullValue.byteValue : default(byte);
				short nullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sums above 127 wrap when unchecked. For example, 100 + 100 = 200 becomes 200 - 256 =
		/// -56.
		/// </summary>
		internal override void Op(sbyte[] col1,
			byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				byte value2 = (allowNull2) ? _columns[1].NullValue.byteValue : default(byte);
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sums wrap modulo 256 when unchecked. For example, 127 + 255 = 382 becomes 126, and -5 +
		/// 0 becomes 251.
		/// </summary>
		internal override void Op(sbyte[] col1,
			byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				byte value2 = (allowNull2) ? _columns[1].NullValue.byteValue : default(byte);
				byte nullValue = _resultColumn.NullValue.byteValue;

				// _cancelled is read before each row, so a cancel raised during the call leaves
				// the remaining tail of res as it was.
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The byte and sbyte inputs are combined in int before the char cast. So 0 + 200 = 200 is
		/// code unit 200, and -128 + 0 wraps to 65408 when unchecked.
		/// </summary>
		internal override void Op(sbyte[] col1,
			byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				byte value2 = (allowNull2) ? _columns[1].NullValue.byteValue : default(byte);
				char nullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Every sum from -128 to 382 converts to double exactly. For example, -2 + 10 stores 8.0.
		/// </summary>
		internal override void Op(sbyte[] col1,
			byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				byte value2 = (allowNull2) ? _columns[1].NullValue.byteValue : default(byte);
				double nullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Every sum in this range is exact in float, so -128 + 255 stores 127f.
		/// </summary>
		internal override void Op(sbyte[] col1,
			byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				byte value2 = (allowNull2) ? _columns[1].NullValue.byteValue : default(byte);
				float nullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The int sum converts to decimal exactly, so 10 + 250 stores 260m.
		/// </summary>
		internal override void Op(sbyte[] col1,
			byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				byte value2 = (allowNull2) ? _columns[1].NullValue.byteValue : default(byte);
				decimal nullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// char promotes to int, so each sum is the code unit plus the sbyte: 'A' (65) + -1 = 64,
		/// widened to long. The second sentinel is read from charValue.
		/// </summary>
		internal override void Op(sbyte[] col1,
			char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				// The char sentinel is compared by code unit, so a row is null only when col2[i]
				// holds exactly that unit.
				char value2 = (allowNull2) ? _columns[1].NullValue.charValue : default(char);
				long nullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sums range from -128 to 65662, and all of them fit in int. For example, 'z' (122) + 5 =
		/// 127.
		/// </summary>
		internal override void Op(sbyte[] col1,
			char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				char value2 = (allowNull2) ? _columns[1].NullValue.charValue : default(char);
				int nullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sums above 32767 wrap when unchecked. For example, a code unit of 40000 plus 0 gives
		/// 40000 - 65536 = -25536.
		/// </summary>
		internal override void Op(sbyte[] col1,
			char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				char value2 = (allowNull2) ? _columns[1].NullValue.charValue : default(char);
				short nullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits survive unchecked narrowing, so 'A' (65) + 100 = 165 is stored as
		/// 165 - 256 = -91.
		/// </summary>
		internal override void Op(sbyte[] col1,
			char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				char value2 = (allowNull2) ? _columns[1].NullValue.charValue : default(char);
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Unchecked narrowing keeps the low 8 bits. So 'A' (65) + 1 = 66 stays 66, while a code
		/// unit of 300 plus 0 becomes 44.
		/// </summary>
		internal override void Op(sbyte[] col1,
			char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				char value2 = (allowNull2) ? _columns[1].NullValue.charValue : default(char);
				byte nullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sbyte shifts each code unit: 'a' (97) + -32 = 65 gives 'A'. Sums below zero or at
		/// 65536 and above wrap when unchecked, so code unit 65535 + 1 becomes 0.
		/// </summary>
		internal override void Op(sbyte[] col1,
			char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				char value2 = (allowNull2) ? _columns[1].NullValue.charValue : default(char);
				char nullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Every sum from -128 to 65662 converts to double exactly. For example, 'A' (65) + 2
		/// stores 67.0.
		/// </summary>
		internal override void Op(sbyte[] col1,
			char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				char value2 = (allowNull2) ? _columns[1].NullValue.charValue : default(char);
				double nullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sums stay far below 2^24, so float stores them exactly. For example, 65535 + 127 gives
		/// 65662f.
		/// </summary>
		internal override void Op(sbyte[] col1,
			char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				char value2 = (allowNull2) ? _columns[1].NullValue.charValue : default(char);
				float nullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The int sum converts to decimal exactly, so 'A' (65) + -65 stores 0m.
		/// </summary>
		internal override void Op(sbyte[] col1,
			char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				char value2 = (allowNull2) ? _columns[1].NullValue.charValue : default(char);
				decimal nullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sbyte is promoted to double and the addition happens in double. The cast to long
		/// then truncates toward zero, so 3 + 2.7 = 5.7 stores 5, and -3 + 0.5 = -2.5 stores -2.
		/// </summary>
		internal override void Op(sbyte[] col1,
			double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				// The double sentinel is matched with ==, so only an exactly equal value in col2
				// marks a row null. A value that differs only in the last bit is added normally.
				double value2 = (allowNull2) ? _columns[1].NullValue.doubleValue : default(double);
				long nullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// The double comparison for col2 runs only when allowNull2 is true. When it is
					// false, the check rests on col1 alone.
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The double sum is truncated toward zero. For example, 10 + 0.99 = 10.99 stores 10, and
		/// -10 + -0.99 stores -10.
		/// </summary>
		internal override void Op(sbyte[] col1,
			double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				double value2 = (allowNull2) ? _columns[1].NullValue.doubleValue : default(double);
				int nullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The double sum is truncated toward zero before it is stored, so 1 + 1000.6 = 1001.6
		/// stores 1001.
		/// </summary>
		internal override void Op(sbyte[] col1,
			double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				double value2 = (allowNull2) ? _columns[1].NullValue.doubleValue : default(double);
				short nullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Truncation goes toward zero, not down, so -1 + -6.5 = -7.5 stores -7 rather than -8.
		/// </summary>
		internal override void Op(sbyte[] col1,
			double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				double value2 = (allowNull2) ? _columns[1].NullValue.doubleValue : default(double);
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sum is truncated toward zero, so 2 + 250.9 = 252.9 stores 252. A small negative sum
		/// such as -1 + 0.6 = -0.4 truncates to 0.
		/// </summary>
		internal override void Op(sbyte[] col1,
			double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				double value2 = (allowNull2) ? _columns[1].NullValue.doubleValue : default(double);
				byte nullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The double sum is truncated to a code unit, so 64 + 1.9 = 65.9 becomes 65, which is 'A'.
		/// </summary>
		internal override void Op(sbyte[] col1,
			double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte value1 = (allowNull1) ? _columns[0].NullValue.sbyteValue : default(sbyte);
				double value2 = (allowNull2) ? _columns[1].NullValue.doubleValue : default(double);
				char nullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((allowNull1 && (value1 == col1[i])) ||
						(allowNull2 && (value2 == col2[i])))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				// As in every overload, the plain loop overwrites res[i] for each row it reaches,
				// whatever that slot held before.
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		#endregion
	}
}
