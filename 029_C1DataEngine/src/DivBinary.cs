/*
 * Divides a long first column by a second column of long, int, short, sbyte or byte, row by row,
 * and writes each quotient into a result array of an integral, char, double, float or decimal
 * type. Each Op overload divides in 64-bit integer arithmetic and only then converts the quotient
 * to the result element type. Fractions are therefore dropped before any floating or decimal
 * conversion. When the inherited _allowNull flag is set, the overloads read sentinel null values
 * from _columns[0], _columns[1] and _resultColumn. Any row whose input matches its column's
 * sentinel gets the result column's sentinel instead of a quotient. Those three column references
 * must be populated before an Op with _allowNull set runs, because that path dereferences all of
 * them before the loop starts.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Division operator within the BinaryOperation family. The base class holds the operand
	/// columns, the result column and the null flag, and this class supplies the Op bodies. The
	/// dividend is always a long array. Byte divisors have overloads only for long, int, short,
	/// sbyte, byte, char and double results, while the other four divisor types also cover float
	/// and decimal.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Hands both operand columns and the result column name to the BinaryOperation
		/// constructor, then records this operation's name in the inherited _name field.
		/// </summary>
		public DivBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
			: base(column1, column2, resultColumn)
		{
			// _name is the only field this class assigns itself; the column state read by the Op
			// methods comes from the base class.
			_name = "DivBinary";
		}

		/// <summary>
		/// Parameterless form sets only the name. On the null-aware path, every Op dereferences
		/// _columns and _resultColumn, so they must be filled in some other way before such a call.
		/// </summary>
		public DivBinary()
		{
			_name = "DivBinary";
		}

		/// <summary>
		/// Stores col1[i] / col2[i] in res[i] for i from 0 to count - 1. Entries at count and
		/// beyond stay untouched, and a count of 0 writes nothing. Every array needs at least count
		/// elements, or indexing throws. Each index is read before it is written and never read
		/// again, so the same long[] can be passed as both col1 and res.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// _allowNull picks the sentinel-checking loop; the else branch skips every comparison
			// and divides all rows.
			if (_allowNull)  {
				// The per-column flags and sentinels are copied into locals once, so the per-row
				// test touches only locals and array elements.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// A column that disallows nulls gets a placeholder of 0. The && in the row test
				// stops it from ever being compared, so a real 0 in that column is not mistaken
				// for null.
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// The sentinel written for null rows comes from the result column, not from either
				// input, so the output keeps the result column's own null encoding.
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) {
					// A row is null if either operand matches its sentinel. This test runs before
					// the division, so a divisor that equals its column's null value never reaches
					// the / operator, even when that sentinel is 0.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					// Integer division truncates toward zero: 7 / 2 gives 3 and -7 / 2 gives -3. A
					// zero divisor that is not a null sentinel throws DivideByZeroException.
					// long.MinValue / -1 overflows, and .NET reports that with an exception.
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else  {
				// Without null handling, every row is divided. A zero anywhere in col2 throws
				// partway through the batch, leaving res filled only up to the failing row.
				for (int i = 0; i < count; i++) {
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Same row logic as the long-result overload, but the 64-bit quotient is narrowed to int.
		/// In the default unchecked context only the low 32 bits are kept, so 3000000000 / 1
		/// becomes -1294967296.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// The result sentinel is read as an int to match res. The input sentinels stay
				// long because they are compared with long elements of col1 and col2.
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows the long quotient to short. In an unchecked context, 40000 / 1 keeps only the
		/// low 16 bits and becomes -25536, while 90 / 3 stays 30.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// The null marker comes from the result column's shortValue, so it is a 16-bit
				// value independent of the long sentinels used on the input side.
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows the long quotient to sbyte. In an unchecked context, 200 / 1 becomes -56 and
		/// -129 / 1 becomes 127, because only the low 8 bits survive.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows the long quotient to byte, so negative quotients wrap in an unchecked context:
		/// -2 / 2 gives -1, stored as 255. Likewise 600 / 2 gives 300, stored as 44.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Turns the low 16 bits of the quotient into a UTF-16 code unit. 130 / 2 gives 65, stored
		/// as 'A', and -1 / 1 gives -1, stored as U+FFFF in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// For a char result column, the null marker is a character taken from charValue,
				// compared by nothing here and only written out.
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The division happens in long before conversion, so 7 / 2 stores 3.0, not 3.5. Quotients
		/// larger in magnitude than 2^53 can be rounded to the nearest representable double.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The long quotient is converted to float, which has 24 significant bits. Quotients above
		/// 16777216 may round, so 16777217 / 1 is stored as 16777216.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Every long quotient fits exactly in decimal, so conversion adds no loss beyond the
		/// integer truncation: 10 / 4 stores 2, and -10 / 4 stores -2.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The int divisor is widened to long by the / operator, so the division is 64-bit as in
		/// the long-divisor overloads. Only the col2 sentinel is typed int, to match its array.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The int sentinel is compared with int elements, so the check is exact; the 0
				// placeholder is never compared when the second column disallows nulls.
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					// Example: col1 = 9000000000 and col2 = 3 give 3000000000, which fits in long
					// without loss.
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// An int divisor can still give a quotient outside int range, because the dividend is
		/// long. For example, 5000000000 / 1 is narrowed by the cast to its low 32 bits.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				// Both the second input's sentinel and the result sentinel are int here, but they
				// come from different columns and need not be equal.
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows to short after 64-bit division. For example, 140000 / 2 gives 70000, stored as
		/// 4464 in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows to sbyte after 64-bit division. For example, -300 / 2 gives -150, stored as 106
		/// in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows to byte after 64-bit division. 1000 / 4 gives 250, which fits, whereas 1000 / 2
		/// gives 500, stored as 244.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Writes the quotient's low 16 bits as a char. For example, -2 / 1 becomes U+FFFE in an
		/// unchecked context, and 195 / 3 becomes 'A'.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The quotient is truncated before it becomes double, so -7 / 2 stores -3.0, not -3.5.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Converts the truncated quotient to float. 100 / 3 stores 33, and very large quotients
		/// can lose low digits to float's 24-bit precision.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Stores the truncated quotient as decimal. 100 / 3 gives exactly 33m, since the fraction
		/// is gone before the conversion.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The short divisor is promoted to long for the division. Both the short sentinel and the
		/// short element promote to int in the null test, so the match is exact.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The placeholder is typed short to match the local. As in the other overloads, it
				// is only read when the second column allows nulls.
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) {
					// Example with a col2 sentinel of -32768: a row whose divisor is -32768
					// receives resNullValue, and no division is performed for it.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Divides by a short and narrows the 64-bit quotient to int. 4000000000 / 1 exceeds int
		/// range and keeps only its low 32 bits.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The divisor and result are both short, but the dividend is long. 100000 / 1 gives
		/// 100000, stored as -31072 in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows to sbyte after 64-bit division. For example, 256 / 2 gives 128, stored as -128.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows to byte after 64-bit division. A negative quotient such as -10 / 5 gives -2,
		/// stored as 254.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The char result takes the quotient's low 16 bits. 66 / 1 stores 'B', and 65536 / 1
		/// stores U+0000.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The quotient is truncated toward zero before widening to double, so 5 / -2 stores -2.0.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The truncated quotient becomes float. 9 / 4 stores 2, and quotients above 2^24 may be
		/// rounded.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Converts the truncated quotient to decimal without further loss. 9 / 4 stores 2m.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The sbyte divisor is promoted to long for the division, and its sentinel is kept as
		/// sbyte for an exact element comparison.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// A second column that disallows nulls gets the placeholder (sbyte)0, which the &&
				// in the row test skips.
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					// Example: col1 = -128 and col2 = -1 give 128, which fits in long. Only
					// long.MinValue with -1 overflows here.
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows the 64-bit quotient to int; quotients within int range, such as 1000 / -8 =
		/// -125, are stored unchanged.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows to short. 70000 / -1 gives -70000, stored as -4464 in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Divisor and result are both sbyte. 300 / 2 gives 150, stored as -106, since the dividend
		/// is long.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows to byte. 10 / -1 gives -10, stored as 246.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Writes the quotient's low 16 bits as a char. 67 / 1 stores 'C', and -3 / 1 stores
		/// U+FFFD.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Truncated quotient widened to double: 11 / 4 stores 2.0.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Truncated quotient converted to float: 11 / -4 stores -2.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Truncated quotient converted to decimal: -11 / 4 stores -2m.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// The byte divisor is routed through ulong and then long, so its 0 to 255 value reaches
		/// the division unchanged as a non-negative long divisor.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The byte sentinel is compared directly with byte elements, and its 0 placeholder
				// is unused when the second column disallows nulls.
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					// For example, col2 = 200 becomes 200UL and then 200L, and col1 = 1000 gives
					// 5. A divisor of 0 that is not the sentinel throws DivideByZeroException.
					res[i] = (long)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					// The same widening is repeated in the non-null loop, so both branches divide
					// by the identical 64-bit value.
					res[i] = (long)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Same 64-bit division by a widened byte, narrowed to int. 3000000000 / 1 exceeds int
		/// range and is stored as -1294967296.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (int)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (int)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows to short. 100000 / 2 gives 50000, stored as -15536 in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (short)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (short)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Narrows to sbyte. 255 / 1 gives 255, stored as -1, because only the low 8 bits are kept.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Byte divisor and byte result with a long dividend. 1024 / 2 gives 512, stored as 0, and
		/// -255 / 255 gives -1, stored as 255.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Writes the quotient's low 16 bits as a char. 130 / 2 stores 'A', and a quotient of 65601
		/// also stores 'A' after wrapping.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (char)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (char)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			return;
		}


		/// <summary>
		/// Last overload for byte divisors; it widens the truncated quotient to double, so 255 / 2
		/// stores 127.0, not 127.5.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)  {
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))  {
						res[i] = resNullValue;
						continue;
					}
					res[i] = (double)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			else  {
				for (int i = 0; i < count; i++) {
					res[i] = (double)(col1[i] / (long)(ulong)col2[i]);
				}
			}
			return;
		}


	}
}
