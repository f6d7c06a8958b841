/*
 * Computes the element-wise remainder of a long column and a second integer column. The result
 * goes into an array of one of nine numeric or char types, through Op overloads that differ only
 * in the second operand's element type and the result's element type. Each overload writes res[i]
 * for indices 0 to count - 1 and stops early once _cancelled is true. When _allowNull is set, each
 * nullable input column's sentinel is read once before the loop. Any row matching a sentinel gets
 * the result column's null sentinel instead of a remainder. Otherwise the remainder is computed in
 * long arithmetic and then converted to the result type.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Modulus operation between two values.
	/// </summary>
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	[DoNotObfuscateType]
	class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Hands both operand columns and the result column name to the base constructor, then tags
		/// the instance with the name ModBinary in _name.
		/// </summary>
		public ModBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
			: base(column1, column2, resultColumn)
		{
			_name = "ModBinary";
		}

		/// <summary>
		/// An instance built this way needs _columns and _resultColumn set before an Op call with
		/// _allowNull true, because that path reads both.
		/// </summary>
		public ModBinary()
		{ _name = "ModBinary"; }

		/// <summary>
		/// Long by long into long. The remainder takes the sign of the dividend: col1 = -7, col2 =
		/// 3 gives -1, and col1 = 7, col2 = -3 gives 1. A zero divisor that is not caught as null
		/// throws DivideByZeroException, leaving rows before it written and the rest untouched.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// _allowNull selects the path that tests sentinels. The other branch divides every row
			// with no comparison, so a stored sentinel there is divided like an ordinary number.
			if (_allowNull)
			{
				// Per-column flags are read once, before the loop, so each column's sentinel is
				// tested only when that column itself allows nulls.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// The 0 for a non-nullable column is never compared, because the allowNull1 guard
				// in the loop short-circuits first; a real 0 in col1 is still divided normally.
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Rows where either operand is null receive this value, taken from the result
				// column so it uses that column's own encoding of null.
				long nullResult = _resultColumn.NullValue.longValue;

				// Cancellation is tested before each row, so when the loop stops early, res keeps
				// its previous contents from that index up to count - 1.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The null test runs before the remainder, so if col2's sentinel is 0, a zero
					// divisor yields nullResult instead of throwing: nullValue2 = 0 with col2[i] =
					// 0 writes nullResult.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				// Same row range and cancellation rule as the nullable loop, but with no sentinel
				// test.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by long narrowed to int. Because |col1 % col2| is below |col2| and no larger than
		/// |col1|, the value fits whenever either operand lies within int range; otherwise an
		/// unchecked cast keeps only the low 32 bits.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Sentinel read as intValue to match the int result array; the input sentinels
				// stay long because both operands are long.
				int nullResult = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Example: col1 = 10, col2 = 4 stores 2; col1 = -10, col2 = 4 stores -2.
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by long narrowed to short. With col1 = 50000 and col2 = 60000 the remainder is
		/// 50000, above short's maximum of 32767, and an unchecked cast stores 50000 - 65536 =
		/// -15536.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Null result read as shortValue so it has the result array's element type.
				short nullResult = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by long narrowed to sbyte, range -128 to 127. col1 = -7, col2 = 3 stores -1
		/// unchanged; col1 = 200, col2 = 300 gives 200, which an unchecked cast stores as 200 - 256
		/// = -56.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Sentinel read as sbyteValue for the sbyte result array.
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by long into byte, range 0 to 255. A negative dividend gives a negative remainder,
		/// so col1 = -7, col2 = 3 gives -1, which an unchecked cast stores as 255.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Sentinel read as byteValue for the byte result array.
				byte nullResult = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Sentinel read as charValue for the char result array.
				char nullResult = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by long into double. The remainder is computed as an integer first and then widened
		/// implicitly, so col1 = 7, col2 = 2 stores 1.0 with no fractional part; values are exact
		/// up to 2^53 in magnitude.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Sentinel read as doubleValue for the double result array.
				double nullResult = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by long into float. The implicit conversion is exact only up to 2^24 in magnitude:
		/// a remainder of 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Sentinel read as floatValue for the float result array.
				float nullResult = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by long into decimal; the explicit conversion is exact for every long remainder, so
		/// no rounding happens here.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// Sentinel read as decimalValue for the decimal result array.
				decimal nullResult = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by int into long: each col2 value is widened to long before the remainder, so col1
		/// = 5000000000, col2 = 7 gives 2.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// col2's sentinel is read as intValue and compared with int elements, matching
				// col2's storage type.
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long nullResult = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// One operand matching its sentinel is enough to make the row null; both need
					// not be null.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by int into int. Since |col1 % col2| is below |col2| and col2 is an int, every
		/// remainder fits in int and the cast loses nothing: col1 = 5000000000, col2 = 7 stores 2.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				// Sentinel read as intValue for the int result array.
				int nullResult = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by int into short. Only remainders within -32768 to 32767 survive unchanged; col1 =
		/// 40000, col2 = 50000 gives 40000, stored as -25536 by an unchecked cast.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short nullResult = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by int into sbyte. col1 = 130, col2 = 1000 gives 130, which an unchecked cast
		/// stores as -126.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by int into byte. col1 = 300, col2 = 1000 gives 300, stored as 44 by an unchecked
		/// cast; negative remainders wrap the same way.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 =allowNull2  ? _columns[1].NullValue.intValue : 0;
				// Sentinel read as byteValue for the byte result array.
				byte nullResult = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by int into char. Remainders from 0 to 65535 map to the code unit of the same
		/// number, so col1 = 97, col2 = 1000 stores 'a'.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char nullResult = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by int into double. The remainder is below 2^31 in magnitude, so double holds it
		/// exactly.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double nullResult = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by int into float. Remainders can reach beyond 2^24, where float rounds: 16777217
		/// becomes 16777216.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float nullResult = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by int into decimal, exact for every remainder.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by short into long: col2 is widened to long, and col1 = -100, col2 = 7 gives -2
		/// because the sign follows the dividend.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The short sentinel is compared against short elements; the (short)0 placeholder
				// is never compared when col2 disallows nulls.
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				long nullResult = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by short into int. |remainder| is below |col2|, which is at most 32768, so every
		/// value fits: col1 = 1000000, col2 = 300 stores 100.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int nullResult = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by short into short. The same bound keeps |remainder| at most 32767, so every
		/// remainder fits and the cast loses nothing.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short nullResult = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by short into sbyte. col1 = 1000, col2 = 300 gives 100, which fits; col1 = 200,
		/// col2 = 300 gives 200, stored as -56 by an unchecked cast.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by short into byte. col1 = -10, col2 = 300 gives -10, stored as 246 by an unchecked
		/// cast.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nullResult = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char nullResult = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by short into double, exact because the remainder is below 32768 in magnitude.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double nullResult = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by short into float, also exact, since 32768 is far below float's exact-integer
		/// limit of 2^24.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float nullResult = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by short into decimal, exact for every remainder.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by sbyte into long: col2 is widened, so col1 = 1000, col2 = -128 gives 104,
		/// positive like the dividend.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The sbyte sentinel is compared against sbyte elements, and the (sbyte)0
				// placeholder only fills the variable when col2 disallows nulls.
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullResult = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A row where col1 matches its sentinel becomes null even if col2 holds an
					// ordinary value.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by sbyte into int. |remainder| is at most 127, so every value fits.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullResult = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by sbyte into short; the same bound of 127 means no value is lost.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullResult = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by sbyte into sbyte. |remainder| is below |col2|, at most 128, so it lies within
		/// -127 to 127 and fits.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by sbyte into byte. Non-negative remainders fit directly, but col1 = -5, col2 = 7
		/// gives -5, stored as 251 by an unchecked cast.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nullResult = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by sbyte into char. col1 = 65, col2 = 100 stores 'A'; negative remainders wrap to
		/// code units near 65535 under an unchecked cast.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nullResult = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Long by sbyte into double, exact for every remainder.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nullResult = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by sbyte into float, exact because the remainder never exceeds 127 in magnitude.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nullResult = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Long by sbyte into decimal, exact for every remainder.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Rows reached before cancellation hold the converted remainder; a zero in
					// col2 on this path throws DivideByZeroException.
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
	}
}
