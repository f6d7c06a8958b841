/*
 * Multiplies two input columns element by element into a result array. There is one Op overload
 * per combination of element types; the first input is always char and the overload decides the
 * result type. Each overload has two paths. When the operation's _allowNull flag is set, it reads
 * each column's AllowNull flag and NullValue sentinel once, then writes the result column's
 * sentinel wherever either input holds its own sentinel; otherwise it multiplies every position
 * with no sentinel test. Both paths poll _cancelled before each element, so results are written
 * strictly in index order from zero, and narrow result types keep only the low bits of an int
 * product.
 */
using System.Reflection;

namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// char by short into int: char promotes to 0..65535 and short to -32768..32767. The
		/// extreme products 65535 * 32767 = 2147385345 and 65535 * -32768 = -2147450880 both fit in
		/// int, so this product never wraps.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			// The flag is tested once per call rather than per element, so the plain loop further
			// down carries no cost for sentinel checks.
			if (_allowNull)
			{
				// Column flags are cached in locals before the loop. A column whose AllowNull is
				// false gets a zero placeholder sentinel that is never compared, because the &&
				// short-circuits before the equality test.
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				// The result sentinel is read through the member that matches the element type of
				// res, here intValue; each overload reads the member for its own result type.
				int resultNull = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					// When _cancelled becomes true after element i-1 is written, res[i] through
					// res[count-1] keep whatever they held before the call, and the method still
					// returns normally without any signal.
					if (this._cancelled)
					{
						break;
					}
					// A sentinel in either input makes the output the sentinel. With nullValue1 =
					// 'x' and col1[i] = 'x', res[i] gets resultNull even if col2[i] is an ordinary
					// number. The char and short operands are compared after both promote to int.
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 'A' (65) times 1000 stores 65000.
						res[i] = (int)col1[i] * (int)col2[i];
					}
				}
				// Returning here keeps the sentinel path from falling through into the plain loop,
				// which would recompute every element and overwrite the sentinels just written.
				return;
			}
			// Plain path, taken when _allowNull is false. Every element is multiplied, so a value
			// that happens to equal a column's NullValue is treated as an ordinary number.
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				// A count of zero or less runs no iterations. A count larger than any array's
				// length throws IndexOutOfRangeException at the first bad index, after the earlier
				// elements are already written.
				res[j] = (int)col1[j] * (int)col2[j];
			}
		}

		/// <summary>
		/// char by short into short: the product is formed in int, where it always fits, and is
		/// then narrowed to 16 bits.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				// Read from shortValue, so the sentinel has the same width as the elements written
				// into res.
				short resultNull = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// The cast keeps the low 16 bits of the int product when compiled
						// unchecked, which is the C# default. 65 * 1000 = 65000 is stored as 65000
						// - 65536 = -536.
						res[i] = (short)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				// Same narrowing as the sentinel path, so both paths give identical values for
				// non-sentinel elements.
				res[j] = (short)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by short into sbyte: the int product is cut down to its low 8 bits, read as signed.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				sbyte resultNull = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 65 * 2 = 130 does not fit in -128..127 and is stored as 130 -
						// 256 = -126.
						res[i] = (sbyte)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (sbyte)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by short into byte: the int product is cut down to its low 8 bits, read as
		/// unsigned.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				byte resultNull = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 65 * 4 = 260 is stored as 260 - 256 = 4. A negative product
						// such as 1 * -1 = -1 is stored as 255.
						res[i] = (byte)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (byte)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by short into char: the result is the low 16 bits of the int product, read as an
		/// unsigned code unit.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				char resultNull = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 300 * 300 = 90000 is stored as 90000 - 65536 = 24464, and 2 *
						// -1 = -2 becomes 65534.
						res[i] = (char)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (char)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by short into double: both operands widen to double before the multiply.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				double resultNull = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Each char times short product has magnitude below 2^31, far under the
						// 2^53 limit for exact integers in double, so the stored value equals the
						// true product.
						res[i] = (double)col1[i] * (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (double)col1[j] * (double)col2[j];
			}
		}

		/// <summary>
		/// char by short into float: both operands widen to float before the multiply.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				float resultNull = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// float holds integers exactly only up to 2^24 = 16777216, so larger
						// products round. For example, 65535 * 32767 = 2147385345 is stored as the
						// nearest float, not the exact value.
						res[i] = (float)col1[i] * (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (float)col1[j] * (float)col2[j];
			}
		}

		/// <summary>
		/// char by short into decimal: both operands convert to decimal before the multiply.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				decimal resultNull = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Decimal multiplication of two integral values in this range is exact,
						// for example 65535 * -32768 = -2147450880.
						res[i] = (decimal)col1[i] * (decimal)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (decimal)col1[j] * (decimal)col2[j];
			}
		}

		/// <summary>
		/// char by sbyte into long: sbyte covers -128..127, so products run from 65535 * -128 =
		/// -8388480 to 65535 * 127 = 8322945.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				// If column 2 disallows null, the placeholder (sbyte)0 is skipped by the
				// short-circuit. A legitimate zero in col2 is therefore multiplied and not treated
				// as a sentinel.
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				long resultNull = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Widening both operands to long before multiplying stores the exact
						// product, for example 'A' (65) * -3 = -195.
						res[i] = (long)col1[i] * (long)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (long)col1[j] * (long)col2[j];
			}
		}

		/// <summary>
		/// char by sbyte into int: the products stay between -8388480 and 8322945, so the int
		/// multiply never wraps.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				int resultNull = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 1000 * -100 = -100000 is stored unchanged.
						res[i] = (int)col1[i] * (int)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (int)col1[j] * (int)col2[j];
			}
		}

		/// <summary>
		/// char by sbyte into short: the exact int product is narrowed to 16 bits.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				short resultNull = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Products within -32768..32767 survive unchanged, such as 97 * -100 =
						// -9700. 300 * 127 = 38100 wraps to 38100 - 65536 = -27436.
						res[i] = (short)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (short)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by sbyte into sbyte: only the low 8 bits of the product are kept.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte resultNull = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 10 * -13 = -130 wraps to -130 + 256 = 126.
						res[i] = (sbyte)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (sbyte)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by sbyte into byte: a negative product from a negative col2 lands in the upper byte
		/// range.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				byte resultNull = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 1 * -1 = -1 is stored as 255, and 3 * 100 = 300 is stored as
						// 44.
						res[i] = (byte)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (byte)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by sbyte into char: the low 16 bits are read as unsigned.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				char resultNull = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 1 * -1 = -1 becomes char 65535.
						res[i] = (char)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (char)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by sbyte into double: both operands widen to double first.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				double resultNull = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Magnitudes stay at or below 8388480, so the double result is exact.
						res[i] = (double)col1[i] * (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (double)col1[j] * (double)col2[j];
			}
		}

		/// <summary>
		/// char by sbyte into float: both operands widen to float first.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				float resultNull = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Every product here has magnitude at most 8388480, below 2^24 = 16777216,
						// so float stores it exactly.
						res[i] = (float)col1[i] * (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (float)col1[j] * (float)col2[j];
			}
		}

		/// <summary>
		/// char by sbyte into decimal: both operands convert to decimal, and the multiply is exact.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal resultNull = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 'A' (65) * -2 gives -130m.
						res[i] = (decimal)col1[i] * (decimal)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (decimal)col1[j] * (decimal)col2[j];
			}
		}

		/// <summary>
		/// char by byte into long: byte covers 0..255, so products run from 0 to 65535 * 255 =
		/// 16711425 and are never negative.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				// If column 2 disallows null, the placeholder (byte)0 goes unused thanks to the
				// short-circuit.
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				long resultNull = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Widening both operands to long stores the exact product.
						res[i] = (long)col1[i] * (long)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (long)col1[j] * (long)col2[j];
			}
		}

		/// <summary>
		/// char by byte into int: the largest product, 16711425, fits easily, so the int multiply
		/// never wraps.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				int resultNull = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 'A' (65) * 200 = 13000.
						res[i] = (int)col1[i] * (int)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (int)col1[j] * (int)col2[j];
			}
		}

		/// <summary>
		/// char by byte into short: the non-negative int product is narrowed to 16 bits.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				short resultNull = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Products above 32767 turn negative: 300 * 200 = 60000 becomes 60000 -
						// 65536 = -5536.
						res[i] = (short)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (short)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by byte into sbyte: only the low 8 bits are kept, read as signed.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				sbyte resultNull = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 2 * 100 = 200 is stored as 200 - 256 = -56.
						res[i] = (sbyte)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (sbyte)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by byte into byte: the result is the product modulo 256.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				byte resultNull = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 16 * 16 = 256 is stored as 0, and 3 * 100 = 300 as 44.
						res[i] = (byte)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (byte)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by byte into char: the result is the product modulo 65536.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				char resultNull = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 300 * 255 = 76500 is stored as 76500 - 65536 = 10964. Products
						// up to 65535 are stored unchanged.
						res[i] = (char)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (char)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by byte into double: both operands widen first, and the result is exact.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				double resultNull = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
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
				if (this._cancelled)
				{
					break;
				}
				res[j] = (double)col1[j] * (double)col2[j];
			}
		}

		/// <summary>
		/// char by byte into float: the maximum product 16711425 is below 2^24 = 16777216, so each
		/// result is exact in float.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				float resultNull = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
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
				if (this._cancelled)
				{
					break;
				}
				res[j] = (float)col1[j] * (float)col2[j];
			}
		}

		/// <summary>
		/// char by byte into decimal: both operands convert first, and the product is exact.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				decimal resultNull = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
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
				if (this._cancelled)
				{
					break;
				}
				res[j] = (decimal)col1[j] * (decimal)col2[j];
			}
		}

		/// <summary>
		/// char by char into long: both inputs use char sentinels.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				// Both sentinels are char, so each column is checked against its own
				// NullValue.charValue.
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				long resultNull = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Widening to long holds the full range: 65535 * 65535 = 4294836225, which
						// is above int.MaxValue, is stored exactly.
						res[i] = (long)col1[i] * (long)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (long)col1[j] * (long)col2[j];
			}
		}

		/// <summary>
		/// char by char into int: both chars promote to int and are multiplied there.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				int resultNull = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 1000 * 1000 = 1000000.
						res[i] = (int)col1[i] * (int)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (int)col1[j] * (int)col2[j];
			}
		}

		/// <summary>
		/// char by char into short: the int product is narrowed to 16 bits.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				short resultNull = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 256 * 256 = 65536 has zero low bits and is stored as 0.
						res[i] = (short)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (short)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by char into sbyte: only the low 8 bits of the product are kept, read as signed.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				sbyte resultNull = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 16 * 8 = 128 is stored as -128.
						res[i] = (sbyte)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (sbyte)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by char into byte: the result is the product modulo 256.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				byte resultNull = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 'A' * 'A' = 65 * 65 = 4225 is stored as 4225 - 4096 = 129.
						res[i] = (byte)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (byte)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by char into char: the result is the product modulo 65536.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				char resultNull = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Example: 256 * 257 = 65792 is stored as 65792 - 65536 = 256.
						res[i] = (char)((int)col1[i] * (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (char)((int)col1[j] * (int)col2[j]);
			}
		}

		/// <summary>
		/// char by char into double: both operands widen to double first.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				double resultNull = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Even the largest product, 65535 * 65535 = 4294836225, is below 2^53, so
						// it is exact in double.
						res[i] = (double)col1[i] * (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[j] = (double)col1[j] * (double)col2[j];
			}
		}

		/// <summary>
		/// char by char into float: unlike the other float overloads, this one has no cast on the
		/// operands.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				float resultNull = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// Both chars promote to int, so the product is formed in int and then
						// converted to float. For example, 300 * 300 = 90000 becomes 90000f.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				// Same int multiply and conversion to float as the sentinel path.
				res[j] = col1[j] * col2[j];
			}
		}

		/// <summary>
		/// char by char into decimal: the operands are not cast individually.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				decimal resultNull = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// The int product is converted to decimal after the multiply, so 'A' * 'B'
						// = 65 * 66 = 4290 becomes 4290m.
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				// Same int multiply followed by conversion as the sentinel path.
				res[j] = (decimal)(col1[j] * col2[j]);
			}
		}

		/// <summary>
		/// char by double into long: the multiply runs in double, and the result is then converted
		/// to an integer.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\0';
				// The double sentinel is matched with exact ==. Under that comparison -0.0 equals
				// 0.0, and a NaN sentinel matches no element because NaN is unequal to itself.
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				long resultNull = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// The conversion to long truncates toward zero: 65 * 1.5 = 97.5 becomes
						// 97, and 65 * -1.5 = -97.5 becomes -97.
						res[i] = (long)((double)col1[i] * (double)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					break;
				}
				// Same double multiply and truncating conversion as the sentinel path.
				res[j] = (long)((double)col1[j] * (double)col2[j]);
			}
		}
	}
}
