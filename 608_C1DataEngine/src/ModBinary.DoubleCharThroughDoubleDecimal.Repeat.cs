/*
 * Computes element-wise remainders for a modulo operation whose left column holds doubles and
 * whose right column holds chars, doubles, floats or decimals, writing into a result array of the
 * requested numeric type. Every overload follows one pattern. When _allowNull is set, it reads the
 * null sentinels of both input columns and of _resultColumn once. It then writes the result
 * sentinel for each row where either input equals its column's sentinel, and the remainder for
 * every other row. When _allowNull is clear, every row is computed with no sentinel checks. The
 * remainder is always taken in double arithmetic and then cast to the result element type, and
 * each loop stops as soon as _cancelled becomes true.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Holds the double-left-operand Op overloads of the modulo operation. _columns[0] describes
	/// the left operand and _columns[1] the right one. _allowNull, _resultColumn and _cancelled are
	/// shared state read by every overload.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
    internal class ModBinary : BinaryOperation
	{
        /// <summary>
        /// Writes col1[i] % col2[i] as long into res for i from 0 up to count. col1, col2 and res
        /// must each hold at least count entries, or indexing throws IndexOutOfRangeException. The
        /// char is promoted to its numeric code, so 100.0 with 'A' (65) gives 35.0, stored as 35.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
 			// With nulls allowed, a row is null when an operand equals its column's stored
 			// sentinel. Nulls propagate, so a null in either operand yields the result column's
 			// sentinel.
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				// When the left column disallows nulls, the 0 placeholder is never compared,
				// because c1n short-circuits the test. A real 0.0 in col1 is therefore never taken
				// for null; the same holds for the right column.
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				char c2nv = c2n ? _columns[1].NullValue.charValue : (char)0;
				// The result sentinel is fetched once before the loop, so every null row receives
				// the same value.
				long rvn = (long)_resultColumn.NullValue.longValue;
				// _cancelled is checked before each row. After a cancellation, res[i] and every
				// later entry keep whatever they held before the call.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Equality here is exact. A NaN sentinel never matches, because NaN compares
					// unequal to everything, itself included.
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// C# double remainder truncates the quotient and keeps the dividend's
						// sign: -10.5 % 3 is -1.5, cast to long as -1. A zero char divisor yields
						// NaN. Converting NaN or an out-of-range value to long in an unchecked
						// context gives an unspecified value.
						res[i] = (long)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				// Without null support, rows that happen to hold a sentinel value are computed
				// like any other row.
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (long)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Follows the same path as the long overload, but truncates toward zero into int: 17.5 % 5
        /// is 2.5, stored as 2.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				char c2nv = c2n ? _columns[1].NullValue.charValue : (char)0;
				int rvn = (int)_resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// The remainder's magnitude is below the divisor's, so with a char divisor
						// it always fits in int.
						res[i] = (int)(col1[i] % col2[i]);
					}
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
        /// Short result. With a char divisor the remainder stays under 65536 in magnitude, which
        /// can still exceed short's range of -32768 to 32767. The cast performs no range check.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				char c2nv = c2n ? _columns[1].NullValue.charValue : (char)0;
				short rvn = (short)_resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// Example: 40000.0 % 'd' (100) is 0.0 and stores 0, while 40000.5 %
						// 50000-coded char is 40000.5, which lies outside short.
						res[i] = (short)(col1[i] % col2[i]);
					}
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
        /// Sbyte result: only remainders from -128 to 127 convert to the same integer. For example,
        /// 250.0 % 200 gives 50, stored as 50.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				char c2nv = c2n ? _columns[1].NullValue.charValue : (char)0;
				sbyte rvn = (sbyte)_resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// The fractional part is dropped toward zero, so -7.5 % 4 is -3.5 and
						// stores -3.
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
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
        /// Byte result. A negative col1[i] gives a negative remainder, which lies outside byte's
        /// range of 0 to 255.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				char c2nv = c2n ? _columns[1].NullValue.charValue : (char)0;
				byte rvn = (byte)_resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// Example: 300.0 % 'd' (100) is 0.0, stored as 0, and 355.0 % 'd' is 55.0,
						// stored as 55.
						res[i] = (byte)(col1[i] % col2[i]);
					}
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
        /// Char result. The remainder is converted to ushort and then to char, so each element
        /// holds the integer part of the remainder as a UTF-16 code unit.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				char c2nv = c2n ? _columns[1].NullValue.charValue : (char)0;
				char rvn = (char)_resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// Example: 172.0 % 'd' (100) is 72.0, which becomes ushort 72 and then
						// char code 72.
						res[i] = (char)(ushort)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Double result: the cast changes nothing, so NaN from a zero char and the dividend's sign
        /// pass straight into res.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				char c2nv = c2n ? _columns[1].NullValue.charValue : (char)0;
				double rvn = (double)_resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// Example: 9.25 % 'A' (65) is 9.25 unchanged, since the dividend is
						// smaller than the divisor.
						res[i] = (double)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (double)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Float result. Narrowing rounds to the nearest float, so a remainder needing more than
        /// about seven significant digits loses precision.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, float[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				char c2nv = c2n ? _columns[1].NullValue.charValue : (char)0;
				float rvn = (float)_resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// A remainder beyond float's range becomes infinity. Such a remainder can
						// only occur if col1[i] itself is that large, since the remainder is
						// smaller than the divisor.
						res[i] = (float)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (float)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Decimal result. Converting a double to decimal throws OverflowException for NaN,
        /// infinity or out-of-range values. A zero char outside a null row therefore aborts the
        /// loop midway, with earlier rows already written.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				char c2nv = c2n ? _columns[1].NullValue.charValue : (char)0;
				decimal rvn = (decimal)_resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// Example: 10.5 % 'A' (65) is 10.5, stored as 10.5m.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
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
        /// Both operands are doubles, so the remainder uses them directly: 7.5 % 2.0 is 1.5, stored
        /// as 1. A 0.0 divisor or an infinite dividend produces NaN; a finite dividend with an
        /// infinite divisor returns the dividend.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				// Each column's sentinel is read in that column's own type, so here the right
				// sentinel is its double value.
				double c2nv = c2n ? _columns[1].NullValue.doubleValue : 0;
				long rvn = (long)_resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// NaN arises from 0.0 divisors; converting it to long in an unchecked
						// context gives an unspecified value.
						res[i] = (long)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (long)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Same double-by-double remainder, truncated toward zero into int: -17.5 % 5.0 is -2.5,
        /// stored as -2.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				double c2nv = c2n ? _columns[1].NullValue.doubleValue : 0;
				int rvn = (int)_resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (int)(col1[i] % col2[i]);
					}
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
        /// Short result. With a double divisor the remainder can have any magnitude below the
        /// divisor's, so values outside -32768 to 32767 reach the unchecked cast.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				double c2nv = c2n ? _columns[1].NullValue.doubleValue : 0;
				short rvn = (short)_resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (short)(col1[i] % col2[i]);
					}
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
        /// Sbyte result: 130.0 % 200.0 is 130.0, which is already outside -128 to 127 before the
        /// cast.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				double c2nv = c2n ? _columns[1].NullValue.doubleValue : 0;
				sbyte rvn = (sbyte)_resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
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
        /// Byte result: only remainders from 0 up to just under 256 convert to their truncated
        /// integer; 515.0 % 256.0 gives 3.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				double c2nv = c2n ? _columns[1].NullValue.doubleValue : 0;
				byte rvn = (byte)_resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (byte)(col1[i] % col2[i]);
					}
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
        /// Char result, converted through ushort: 65.9 % 1000.0 is 65.9, truncated to code 65.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				double c2nv = c2n ? _columns[1].NullValue.doubleValue : 0;
				char rvn = (char)_resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Res has the operand type here, so each element is exactly the remainder C# % yields.
        /// Example: 5.0 % double.PositiveInfinity stores 5.0.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				double c2nv = c2n ? _columns[1].NullValue.doubleValue : 0;
				double rvn = (double)_resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// Null rows and computed rows share one array. A NaN remainder stored here
						// is indistinguishable from any other NaN already in res.
						res[i] = (double)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (double)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Float result: the double remainder is rounded to the nearest float, so 1.0 % 0.3 (about
        /// 0.1) is stored as the nearest float to that double.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, float[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				double c2nv = c2n ? _columns[1].NullValue.doubleValue : 0;
				float rvn = (float)_resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (float)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (float)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Decimal result. NaN from a 0.0 divisor, or a remainder beyond decimal's range, throws
        /// OverflowException during the conversion.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				double c2nv = c2n ? _columns[1].NullValue.doubleValue : 0;
				decimal rvn = (decimal)_resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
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
        /// The float divisor is widened to double before the remainder. 0.1f therefore contributes
        /// its exact binary value, about 0.10000000149, not 0.1.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, long[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				// The right sentinel stays a float and is compared against float cells, so
				// widening plays no part in null detection.
				float c2nv = c2n ? _columns[1].NullValue.floatValue : 0;
				long rvn = (long)_resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// Example: 1.0 % 0.1f fits the divisor nine times and leaves about
						// 0.0999999866, which truncates to 0.
						res[i] = (long)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (long)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Int result from a float divisor: 17.0 % 5.0f is 2.0, stored as 2.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, int[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				float c2nv = c2n ? _columns[1].NullValue.floatValue : 0;
				int rvn = (int)_resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (int)(col1[i] % col2[i]);
					}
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
        /// Short result. The remainder is truncated toward zero, and values outside -32768 to 32767
        /// reach the cast unchecked.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, short[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				float c2nv = c2n ? _columns[1].NullValue.floatValue : 0;
				short rvn = (short)_resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (short)(col1[i] % col2[i]);
					}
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
        /// Sbyte result: -9.5 % 4.0f is -1.5, stored as -1.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				float c2nv = c2n ? _columns[1].NullValue.floatValue : 0;
				sbyte rvn = (sbyte)_resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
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
        /// Byte result: 260.0 % 300.0f is 260.0, which lies outside byte's range of 0 to 255 before
        /// the cast.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				float c2nv = c2n ? _columns[1].NullValue.floatValue : 0;
				byte rvn = (byte)_resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (byte)(col1[i] % col2[i]);
					}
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
        /// Char result through ushort: 97.4 % 128.0f is 97.4, stored as code 97.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, char[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				float c2nv = c2n ? _columns[1].NullValue.floatValue : 0;
				char rvn = (char)_resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Double result keeps the full double remainder, including the widened float divisor's
        /// binary error, as in the 1.0 % 0.1f example.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, double[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				float c2nv = c2n ? _columns[1].NullValue.floatValue : 0;
				double rvn = (double)_resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (double)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (double)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Float result. The remainder is computed in double and only then rounded to float, so 1.0
        /// % 0.1f stores the float nearest 0.0999999866 rather than a value computed in float
        /// arithmetic.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, float[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				float c2nv = c2n ? _columns[1].NullValue.floatValue : 0;
				float rvn = (float)_resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (float)(col1[i] % col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (float)(col1[i] % col2[i]);
				}
			}
        }

        /// <summary>
        /// Decimal result. A 0.0f divisor outside a null row gives NaN, and its conversion throws
        /// OverflowException, leaving the rows before it written.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				float c2nv = c2n ? _columns[1].NullValue.floatValue : 0;
				decimal rvn = (decimal)_resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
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
        /// The decimal divisor is converted to double before %, which can round it; 0.1m becomes
        /// the nearest double to 0.1.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				// Null detection compares the decimal sentinel with the original decimal cell,
				// before any conversion to double, so rounding never affects which rows count as
				// null.
				decimal c2nv = c2n ? _columns[1].NullValue.decimalValue : 0;
				long rvn = (long)_resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						// Example: 10.0 % (double)3m is 1.0, stored as 1. A 0m divisor becomes 0.0
						// and yields NaN.
						res[i] = (long)(col1[i] % (double)col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (long)(col1[i] % (double)col2[i]);
				}
			}
        }

        /// <summary>
        /// Int result: 10.75 % 2.5m converts the divisor to 2.5, giving 0.75, stored as 0.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				decimal c2nv = c2n ? _columns[1].NullValue.decimalValue : 0;
				int rvn = (int)_resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (int)(col1[i] % (double)col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (int)(col1[i] % (double)col2[i]);
				}
			}
        }

        /// <summary>
        /// Short result, truncated toward zero. Remainders outside -32768 to 32767 are passed to
        /// the cast unchecked.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				decimal c2nv = c2n ? _columns[1].NullValue.decimalValue : 0;
				short rvn = (short)_resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (short)(col1[i] % (double)col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (short)(col1[i] % (double)col2[i]);
				}
			}
        }

        /// <summary>
        /// Sbyte result: -100.0 % 30m gives -10.0, stored as -10.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				decimal c2nv = c2n ? _columns[1].NullValue.decimalValue : 0;
				sbyte rvn = (sbyte)_resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % (double)col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (sbyte)(col1[i] % (double)col2[i]);
				}
			}
        }

        /// <summary>
        /// Byte result: 200.0 % 150m gives 50.0, stored as 50; negative dividends give negative
        /// remainders outside byte's range.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				decimal c2nv = c2n ? _columns[1].NullValue.decimalValue : 0;
				byte rvn = (byte)_resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (byte)(col1[i] % (double)col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (byte)(col1[i] % (double)col2[i]);
				}
			}
        }

        /// <summary>
        /// Char result, converted through ushort: 120.0 % 1000m gives 120.0, stored as code 120.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				decimal c2nv = c2n ? _columns[1].NullValue.decimalValue : 0;
				char rvn = (char)_resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
				}
			}
        }

        /// <summary>
        /// Double result keeps the remainder as computed after the divisor was rounded to double.
        /// For example, 1.0 % 0.1m uses the double nearest 0.1 and leaves just under 0.1, not 0.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				decimal c2nv = c2n ? _columns[1].NullValue.decimalValue : 0;
				double rvn = (double)_resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (double)(col1[i] % (double)col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (double)(col1[i] % (double)col2[i]);
				}
			}
        }

        /// <summary>
        /// Float result. The double remainder is rounded to the nearest float; NaN from a 0m
        /// divisor stays NaN, since float conversion does not throw.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
        {
 			if (_allowNull)
			{
				bool c1n = _columns[0].AllowNull;
				bool c2n = _columns[1].AllowNull;
				double c1nv = c1n ? _columns[0].NullValue.doubleValue : 0;
				decimal c2nv = c2n ? _columns[1].NullValue.decimalValue : 0;
				float rvn = (float)_resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1n && c1nv == col1[i]) || (c2n && c2nv == col2[i]))
					{
						res[i] = rvn;
					}
					else
					{
						res[i] = (float)(col1[i] % (double)col2[i]);
					}
				}
 			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
 					res[i] = (float)(col1[i] % (double)col2[i]);
				}
			}
        }
    }
}
