/*
 * Multiplies two column arrays element by element into a result array, with one override for each
 * combination of first-operand, second-operand and result element types. Every override has the
 * same two paths. When the operation's _allowNull flag is set, it reads once, before the loop,
 * whether each input column accepts nulls and which sentinel marks null in each input and in the
 * result column. It then writes the result sentinel for any row where either operand equals its
 * own column's sentinel; otherwise it multiplies every row directly. The product's type follows C#
 * promotion rules for the operand pair, and an explicit cast converts it to the result type.
 */
using SmartAssembly.Attributes;

#region NameSpaces

using System;
using System.Reflection;

#endregion NameSpaces

namespace C1.DataEngine
{
    /// <summary>
    /// The fields these overrides read (_allowNull, _columns, _resultColumn, _cancelled) are
    /// declared outside this class body. In every override _columns[0] describes col1, _columns[1]
    /// describes col2 and _resultColumn describes res.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// The long is converted to float before multiplying, so the product is computed in single
        /// precision; for example 16777217 becomes 16777216f first. Converting that float product
        /// to decimal throws OverflowException when it is NaN, infinite or beyond decimal's range.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			// _allowNull gates the whole null check: when it is false no sentinel is compared,
			// even if a column's own AllowNull is true.
			if (_allowNull)
			{
				// Each operand is tested only if its own column accepts nulls, so one nullable
				// input and one non-nullable input are handled independently.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// The 0 is only a placeholder for a column without nulls; the && in the loop test
				// short-circuits on allowNull1, so a real 0 in col1 is never taken for null.
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				// The result sentinel is read regardless of the result column's own AllowNull,
				// because a null operand alone decides that the row is null.
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;

				// count, not the array length, bounds the loop, so every array must hold at least
				// count elements or indexing throws IndexOutOfRangeException; a count of 0 or less
				// writes nothing. _cancelled is re-read before each row, so a cancellation stops
				// between rows and leaves res from that row onward unchanged.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A row is null when either operand equals its column's sentinel. For example,
					// with a col1 sentinel of -1, the row (-1, 2.5f) gets nullValueRes, while (3,
					// 2.5f) gets 7.5.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				// Path with no per-row null test: sentinel values, if present, are multiplied like
				// any other number.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// The long converts exactly to decimal, and decimal multiplication throws
        /// OverflowException if the product exceeds decimal's range. The cast to long truncates
        /// toward zero and throws OverflowException when the truncated value does not fit. For
        /// example, 3 * 2.5m = 7.5m becomes 7, and -3 * 2.5m becomes -7.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// Decimal.Zero is a placeholder for a non-nullable column, kept from matching by
				// the short-circuit in the loop test.
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				long nullValueRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Decimal equality compares values, not scale, so a sentinel of 1m also
					// matches a stored 1.00m.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// This is the same decimal product, narrowed to int. The decimal-to-int cast truncates and
        /// throws OverflowException outside int's range; for example, 1000000 * 3000m = 3000000000m
        /// throws.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				int nullValueRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// A decimal-to-short cast checks range instead of wrapping: 200 * 200m = 40000m lies
        /// outside -32768..32767 and throws OverflowException.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				short nullValueRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Truncation toward zero comes before the range check, so 50 * 2.5m = 125m fits, while 50
        /// * 2.6m = 130m exceeds 127 and throws OverflowException.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// The cast accepts 0..255 after truncation, so a negative product such as -1 * 2m = -2m
        /// throws OverflowException.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				byte nullValueRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Decimal converts to char as a UTF-16 code unit in 0..65535 after truncation; 65 * 1m
        /// gives code unit 65, and a negative product throws OverflowException.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				char nullValueRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Every decimal fits in double's range, so this cast does not throw, but it can round the
        /// product to the nearest double.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				double nullValueRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// The decimal product is rounded to the nearest float, which keeps about seven significant
        /// digits; this conversion does not throw for any decimal.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				float nullValueRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// No conversion follows the multiply; the only failure is OverflowException from the
        /// decimal multiplication itself when the product's magnitude exceeds about 7.9e28.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// col1[i] is widened to long and the product is computed in 64-bit arithmetic. Past long's
        /// range it wraps unless the build enables checked arithmetic.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// The int sentinel is compared with col1[i] as int and the long sentinel with
				// col2[i] as long, each in its own column's type.
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				long nullValueRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// The 64-bit product is narrowed to int, which keeps only its low 32 bits in an unchecked
        /// context. For example, 65536 * 65536L = 4294967296 becomes 0.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				int nullValueRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Narrowing to short keeps the low 16 bits in an unchecked context, so 40000 * 1L = 40000
        /// becomes -25536.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				short nullValueRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits in an unchecked context, so a product of 200
        /// becomes -56.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Narrowing to byte keeps the low 8 bits in an unchecked context, so 300 becomes 44 and -1
        /// becomes 255.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				byte nullValueRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// The low 16 bits of the long product become a UTF-16 code unit in an unchecked context;
        /// for example, 65537 becomes code unit 1.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				char nullValueRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// No cast is written, because long converts implicitly to double; products whose magnitude
        /// is above 2^53 may round to the nearest double.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				double nullValueRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// The long product converts implicitly to float, so magnitudes above 2^24 may round; for
        /// example, 16777217 becomes 16777216.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				float nullValueRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// Long-to-decimal conversion is exact, so the result holds the 64-bit product exactly as
        /// computed in long arithmetic.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Both operands are int, so this is an int multiplication; its int result is widened to
        /// long on assignment.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long nullValueRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// The operand and result types match, so no cast is needed; in an unchecked context a
        /// product beyond int's range wraps, for example 65536 * 65536 gives 0.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				int nullValueRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// The int product is narrowed by keeping its low 16 bits in an unchecked context; for
        /// example, 200 * 200 = 40000 becomes -25536.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short nullValueRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Only the low 8 bits survive in an unchecked context, so 16 * 8 = 128 becomes -128.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Only the low 8 bits survive in an unchecked context, so 16 * 16 = 256 becomes 0.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte nullValueRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// The int product's low 16 bits become a UTF-16 code unit in an unchecked context; for
        /// example, 8 * 8 gives code unit 64.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char nullValueRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Every int converts exactly to double, so the double result equals the int product.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double nullValueRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// The int product converts implicitly to float, which rounds magnitudes above 2^24 to the
        /// nearest representable float.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float nullValueRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// The int product converts exactly to decimal, so this cast never throws.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// col2[i] is promoted to int, so the multiplication is done in int and the result is
        /// widened to long on assignment.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				// The result sentinel is read from the NullValue field that matches res's element
				// type, here longValue.
				long nullValueRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// A short operand is promoted to int, so the product is already an int and needs no cast.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int nullValueRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// The int product keeps its low 16 bits in an unchecked context; for example, 200 * 200 =
        /// 40000 becomes -25536.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short nullValueRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// The int product keeps its low 8 bits in an unchecked context; for example, 100 * 2 = 200
        /// becomes -56.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// The int product keeps its low 8 bits in an unchecked context; for example, 300 * 1
        /// becomes 44.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nullValueRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// The int product's low 16 bits are stored as a UTF-16 code unit in an unchecked context.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char nullValueRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// The int product converts exactly to double on assignment.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double nullValueRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
        /// <summary>
        /// The int product converts implicitly to float, rounding magnitudes above 2^24.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float nullValueRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
    }
}
