/*
 * Multiplies a column of char values element by element with a second column of short, sbyte,
 * byte, char, double or float values, and writes each product into a result array of another
 * numeric type. Each Op overload follows the same two-path pattern. When the operation's
 * _allowNull flag is set, it reads each input column's AllowNull flag and NullValue sentinel once,
 * plus the result column's sentinel. It then writes the result sentinel for any row where an input
 * equals its own sentinel. Otherwise it multiplies every row with no checks. The overloads differ
 * only in the type the product is formed in (int, float, double or decimal) and in the final
 * conversion, which decides how out-of-range products are stored.
 */
using System.Reflection;
using SmartAssembly.Attributes;
namespace C1.DataEngine
{
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	[DoNotObfuscateType]
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Both operands are promoted to int, and the int product always fits: 65535 × 32767 and
		/// 65535 × -32768 both stay inside int range. Only the cast to byte loses data, keeping the
		/// low 8 bits in an unchecked context. For example, 'A' (65) × 4 = 260 is stored as 4.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, byte[] res, int count)
		{
			// When _allowNull is false, execution falls to the loop at the end, where sentinel
			// values in the inputs are multiplied like ordinary numbers.
			if (this._allowNull)
			{
				// The per-column AllowNull flags are read once, before the loop. A column that
				// disallows nulls never has its placeholder compared, because the &&
				// short-circuits. So a genuine zero in that column is still multiplied.
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				short num = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				// The result sentinel is read even when count is zero, so both _columns entries
				// and _resultColumn are dereferenced whenever _allowNull is true.
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					// A row is null when either operand matches its own column's sentinel. Such a
					// row skips the multiplication and takes the result column's sentinel.
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
				// Returning here keeps the unguarded loop below from overwriting the sentinel
				// results.
				return;
			}
			// No sentinel checks are made here. Every index below count must exist in all three
			// arrays; otherwise IndexOutOfRangeException is thrown partway, with earlier rows
			// already written.
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// The product is formed in int and cast to char, keeping the low 16 bits. A negative short
		/// wraps: 'A' × -1 = -65 is stored as (char)65471.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				short num = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				char charValue = base._resultColumn.NullValue.charValue;
				// The loop body matches the byte overload above; only the sentinel field read and
				// the final cast change.
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// Both operands are widened to double. The largest magnitude, 65535 × 32768, is far below
		/// 2^53, so every product is exact.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				short num = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (double)col1[i] * (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (double)col1[j] * (double)col2[j];
			}
		}
		/// <summary>
		/// The multiplication is done in single precision, which holds integers exactly only up to
		/// 2^24 = 16777216. Larger products round: 65535 × 32767 = 2147385345 is stored as
		/// 2147385344.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				short num = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				float floatValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)col1[i] * (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (float)col1[j] * (float)col2[j];
			}
		}
		/// <summary>
		/// Both operands convert exactly to decimal and the product is computed in decimal. Every
		/// non-null result is therefore exact, and these ranges cannot overflow decimal.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				short num = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)col1[i] * (decimal)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)col1[j] * (decimal)col2[j];
			}
		}
		/// <summary>
		/// With an sbyte operand the int product lies between 65535 × -128 = -8388480 and 65535 ×
		/// 127 = 8322945. It is widened to long without loss.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				// The sbyte sentinel is compared with sbyte elements by value, so a negative
				// sentinel matches only that same negative value.
				sbyte b = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// This forms the same int product as the long overload and stores it without conversion,
		/// so every non-null result is exact.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				sbyte b = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// Products outside -32768..32767 wrap when cast to short. 'A' (65) × 127 = 8255 fits, but
		/// 1000 × 100 = 100000 is stored as -31072.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				sbyte b = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// Only products in -128..127 survive intact. 200 × 1 = 200 is stored as -56, and 65 × -2 =
		/// -130 as 126.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				sbyte b = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// Negative products wrap into byte's 0..255 range. 'A' (65) × -1 = -65 is stored as 191.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				sbyte b = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// A negative sbyte yields a negative int product, which the char cast wraps modulo 65536.
		/// 'A' × -2 = -130 becomes (char)65406.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				sbyte b = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// The double product of a char and an sbyte is exact, since its magnitude never exceeds
		/// 8388480.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				sbyte b = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (double)col1[i] * (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (double)col1[j] * (double)col2[j];
			}
		}
		/// <summary>
		/// The largest magnitude, 65535 × 128 = 8388480, is below 2^24. Unlike the char-by-short
		/// float overload, every product here is exact in float.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				sbyte b = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				float floatValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)col1[i] * (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (float)col1[j] * (float)col2[j];
			}
		}
		/// <summary>
		/// The product is computed in decimal from exact conversions, so negative sbyte values give
		/// exact negative results.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				sbyte b = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)col1[i] * (decimal)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)col1[j] * (decimal)col2[j];
			}
		}
		/// <summary>
		/// The byte operand is unsigned, so products range from 0 to 65535 × 255 = 16711425. They
		/// are computed in int and widened to long exactly.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				byte b = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// The int casts do not change the outcome; the test is a plain value match
					// against the byte sentinel.
					if ((allowNull && c == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// The int product, at most 16711425, is stored as is.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				byte b = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// Products above 32767 wrap negative: 300 × 200 = 60000 is stored as -5536.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				byte b = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// Products above 127 wrap negative: 'A' (65) × 2 = 130 is stored as -126.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				byte b = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// Only the low 8 bits are kept: 16 × 16 = 256 is stored as 0, and 'A' × 4 = 260 as 4.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				byte b = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// Products above 65535 keep only their low 16 bits. 300 × 255 = 76500 becomes (char)10964.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				byte b = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// Every char-by-byte product is exact in double.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				byte b = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (double)col1[i] * (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (double)col1[j] * (double)col2[j];
			}
		}
		/// <summary>
		/// The maximum product, 16711425, is below 2^24 = 16777216, so single precision represents
		/// every result exactly.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				byte b = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				float floatValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)col1[i] * (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (float)col1[j] * (float)col2[j];
			}
		}
		/// <summary>
		/// Decimal multiplication of two exactly converted values gives exact results up to
		/// 16711425.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				byte b = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)col1[i] * (decimal)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)col1[j] * (decimal)col2[j];
			}
		}
		/// <summary>
		/// Both chars are cast to int explicitly and multiplied in int. The int product is then
		/// widened to long. For example, 'A' × 'B' = 65 × 66 = 4290.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				// Each column has its own char sentinel, compared independently. A row is null if
				// either side matches, even when both columns share the same sentinel value.
				char c2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)((int)col1[j] * (int)col2[j]);
			}
		}
		/// <summary>
		/// The int product is stored directly. 'A' × 'A' = 65 × 65 = 4225.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				char c2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)col1[i] * (int)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)col1[j] * (int)col2[j];
			}
		}
		/// <summary>
		/// Products above 32767 wrap negative: 200 × 200 = 40000 is stored as -25536.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				char c2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// 'A' × 'A' = 4225 keeps its low byte, 129, which as sbyte reads -127.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				char c2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// 'A' × 'A' = 4225 keeps its low byte and is stored as 129.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				char c2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// The low 16 bits of the int product are kept. 4225 fits unchanged, while 300 × 300 =
		/// 90000 becomes (char)24464.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				char c2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] * col2[j]);
			}
		}
		/// <summary>
		/// The largest product, 65535 × 65535 = 4294836225, is below 2^53, so every result is exact
		/// in double.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				char c2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (double)col1[i] * (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (double)col1[j] * (double)col2[j];
			}
		}
		/// <summary>
		/// Products up to 2^24 are exact. 65535 × 65535 = 4294836225 is rounded to 4294836224,
		/// since floats near 2^32 are spaced 256 apart.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				char c2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				float floatValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)col1[i] * (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (float)col1[j] * (float)col2[j];
			}
		}
		/// <summary>
		/// Each char converts exactly to decimal, so the decimal product is exact for every pair of
		/// chars.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				char c2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)col1[i] * (decimal)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)col1[j] * (decimal)col2[j];
			}
		}
		/// <summary>
		/// The product is formed in double and truncated toward zero: 65 × 2.5 = 162.5 gives 162.
		/// For NaN, infinities or magnitudes beyond long, the language leaves the value unspecified
		/// unless the conversion is checked.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				// The sentinel test uses exact double equality. A NaN sentinel would match no
				// element, because NaN compares unequal to every value, including itself.
				double num = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// Truncation toward zero applies to negative products too: 65 × -1.5 = -97.5 gives -97.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				double num = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// The double product is truncated toward zero before narrowing: 65 × 0.5 = 32.5 gives 32.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				double num = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// Truncation happens first, so fractional negatives move toward zero: 3 × -0.9 gives -2.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				double num = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// The double product is truncated toward zero: 65 × 1.5 = 97.5 gives 97. Negative or
		/// over-255 products have no defined byte value unless the conversion is checked.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				double num = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// The product is truncated toward zero into a ushort and then reinterpreted as char: 'A' ×
		/// 1.5 = 97.5 gives 97, which is 'a'.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				double num = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(ushort)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(ushort)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// The outer double cast changes nothing; the product is rounded once, by the double
		/// multiplication itself.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				double num = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (double)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (double)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// The product is rounded twice: first by the double multiplication, then by the narrowing
		/// to float.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				double num = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				float floatValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (float)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// The double product is converted to decimal. That conversion throws OverflowException for
		/// NaN, infinities or magnitudes beyond decimal's range, which ends the loop with earlier
		/// rows already written.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				double num = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// The float operand is widened to double before multiplying. A 16-bit char times a 24-bit
		/// float significand fits in double's 53 bits, so the product is exact before truncation: 3
		/// × 2.5f = 7.5 gives 7.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				// The float sentinel is compared with float elements at float precision, before
				// any widening to double.
				float num = allowNull2 ? base._columns[1].NullValue.floatValue : 0f;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)((double)col1[j] * (double)col2[j]);
			}
		}
		/// <summary>
		/// As in the long overload, the exact double product is truncated toward zero: 65 × -0.5f =
		/// -32.5 gives -32.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				char c = allowNull ? base._columns[0].NullValue.charValue : '\0';
				float num = allowNull2 ? base._columns[1].NullValue.floatValue : 0f;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)((double)col1[j] * (double)col2[j]);
			}
		}
	}
}
