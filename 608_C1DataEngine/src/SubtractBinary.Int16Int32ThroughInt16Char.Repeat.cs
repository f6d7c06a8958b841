/*
 * Subtracts one column array from another row by row, always with a short first operand (col1) and
 * a second operand (col2) of type int, short, sbyte, byte or char, and writes the difference into
 * a result array of a chosen numeric or char type. Each Op overload is picked by its three array
 * types, and every one follows the same shape. When _allowNull is set, it reads each input
 * column's AllowNull flag and null value, plus the result column's null value, once before the
 * loop. Then, per row, it writes the result null value if either operand equals its column's null
 * value, and the difference otherwise. Without _allowNull it subtracts every row directly, and all
 * loops stop as soon as _cancelled is true.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// In every method the null checks pair _columns[0] with col1 and _columns[1] with col2, and
    /// _resultColumn supplies the null value written to res. C# promotes both operands to int
    /// before subtracting, so the res type only decides the final widening or narrowing conversion
    /// of that int.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class SubtractBinary : BinaryOperation
    {
        #region Decimal Promotion

        /// <summary>
        /// Subtracts an int column from a short column and stores decimals. The subtraction itself
        /// is done in int and only the int difference is converted, e.g. col1[i] = -200 and col2[i]
        /// = 1000000 give -1000200, stored as -1000200m with no fractional digits.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
        {
            // _allowNull chooses between the null-checking loop and the plain loop. On the plain
            // path no element is compared with any null value, so a null value stored in an input
            // is subtracted like an ordinary number.
            if (_allowNull)
            {
                // The per-column flags are read once, before the loop. A column can still opt out
                // while _allowNull is true, and then its values are never compared.
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                // For a column that does not allow nulls, the 0 placeholder is never compared
                // because the AllowNull test short-circuits first, so a real 0 in that column is
                // not treated as null.
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // The result null value is read through the NullValue view that matches the res
                // element type, here decimalValue; each overload reads the view for its own res
                // type.
                var resNullValue = _resultColumn.NullValue.decimalValue;
                // _cancelled is checked before each row, so a cancellation leaves res[i] and all
                // later slots as they were. count must not exceed the length of col1, col2 or res,
                // or indexing throws IndexOutOfRangeException.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A row is null when either operand matches its own column's null value. With
                    // a col1 null value of -1, the row col1 = -1, col2 = 50 yields resNullValue,
                    // while col1 = 4, col2 = 50 yields -46m.
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
               // Same per-row subtraction without null checks, still stopping once _cancelled
               // turns true.
               for (int i = 0; i < count && !_cancelled; i++)
                  res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        #endregion
        #region Long Promotion
        /// <summary>
        /// Two short columns into long: the int difference is widened implicitly. The extreme
        /// -32768 - 32767 = -65535 already fits in int, so every stored long is the exact
        /// difference.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                // The long view of the result null value is used, so the null marker written to
                // res is whatever long the result column defines.
                var resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The res type equals the int that short - short already produces, so no conversion
        /// happens; the differences range from -65535 to 65535.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Narrows the int difference back to short. In an unchecked context (the C# default) only
        /// the low 16 bits are kept, e.g. 30000 - (-10000) = 40000 is stored as -25536, while any
        /// difference within -32768..32767 is stored unchanged.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Keeps only the low 8 bits of the int difference in an unchecked context, e.g. 100 -
        /// (-100) = 200 is stored as -56, while 20 - 30 = -10 is kept as -10.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Converts the int difference to byte, keeping its low 8 bits in an unchecked context. For
        /// example, 3 - 5 = -2 is stored as 254, and 300 - 10 = 290 is stored as 34.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The int difference becomes a UTF-16 code unit, e.g. 65 - 0 = 65 gives 'A'. A negative
        /// difference such as 3 - 5 = -2 becomes code 65534 in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        #endregion
        #region Double Promotion
        /// <summary>
        /// The int difference is converted implicitly to double. Every short - short difference is
        /// an integer within ±65535 and so is represented exactly, e.g. 1 - 32767 = -32766 gives
        /// -32766.0.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// float represents every integer up to 2^24 = 16777216 in magnitude exactly. short - short
        /// stays within ±65535, so the implicit int-to-float conversion loses nothing, e.g. -7 - 8
        /// = -15 gives -15f.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        #endregion
        #region AutoDecimal Promotion

        /// <summary>
        /// Same approach as the short/int decimal overload, but with a short second operand: 12 -
        /// 20 = -8 becomes -8m. decimal holds every int exactly, so no rounding occurs.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        #endregion
        #region Long Promotion
        /// <summary>
        /// The sbyte subtrahend is promoted to int together with col1, so 100 - (-128) = 228 is
        /// computed in int and then widened to long.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                // The sbyte null value is compared with sbyte elements directly, so a col2 row is
                // null only on an exact match, e.g. a null value of -128 matches only -128.
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Differences run from -32895 (-32768 - 127) to 32895 (32767 - (-128)), all within int, so
        /// the stored value is always the exact difference.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Narrowing to short changes a value only at the edges of the short range. For example,
        /// 32767 - (-1) = 32768 is stored as -32768 in an unchecked context, while 32000 - 100 =
        /// 31900 is kept.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Only the low 8 bits of the int difference are stored, e.g. 130 - 2 = 128 becomes -128 in
        /// an unchecked context, while 50 - 60 = -10 stays -10.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// A difference below 0 or above 255 keeps only its low 8 bits in an unchecked context,
        /// e.g. 0 - 1 = -1 is stored as 255, while 10 - (-5) = 15 is stored as 15.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The int difference is stored as a char code, e.g. 97 - 0 = 97 gives 'a', and -1 - 0 = -1
        /// gives code 65535 in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        #endregion
        #region Double Promotion

        /// <summary>
        /// Each int difference converts exactly to double, e.g. -5 - (-7) = 2 gives 2.0. The
        /// largest magnitude possible here is 32895.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The largest magnitude of a short - sbyte difference, 32895, is far below 2^24, so the
        /// implicit float conversion is exact for every row.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        #endregion
        #region AutoDecimal Promotion

        /// <summary>
        /// decimal result of a short minus an sbyte, e.g. 0 - (-128) = 128 becomes 128m. On null
        /// rows the result column's decimal null value is copied unchanged.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        #endregion
        #region Long Promotion
        /// <summary>
        /// A byte subtrahend is unsigned, 0..255, so it can only lower col1. Differences span
        /// -33023 (-32768 - 255) to 32767, and each is widened from int to long exactly.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                // The byte null value is compared with unsigned byte elements, so a null value of
                // 255 marks only rows whose byte is exactly 255.
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The int result holds every short - byte difference exactly, e.g. 100 - 200 = -100.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Because col2 is at most 255, any col1 of -32513 or more gives a difference that fits in
        /// short. Below that, wrapping can occur in an unchecked context, e.g. -32768 - 1 = -32769
        /// is stored as 32767.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Only the low 8 bits survive, e.g. 0 - 200 = -200 is stored as 56 in an unchecked
        /// context, while 20 - 30 = -10 is kept.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The int difference is reduced to its low 8 bits: 255 - 0 = 255 is kept, while 5 - 10 =
        /// -5 is stored as 251 in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference becomes a char code, e.g. 200 - 100 = 100 gives 'd'.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        #endregion
        #region Double Promotion
        /// <summary>
        /// All short - byte differences are integers of magnitude at most 33023 and convert exactly
        /// to double, e.g. -32768 - 255 = -33023 gives -33023.0.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// 33023 is far below 2^24, so every float result is exact, e.g. 0 - 255 = -255 gives
        /// -255f.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        #endregion
        #region AutoDecimal Promotion

        /// <summary>
        /// decimal result of a short minus a byte, e.g. 10 - 255 = -245 becomes -245m.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        #endregion
        #region Long Promotion
        /// <summary>
        /// A char operand is promoted to int as its unsigned code 0..65535, so differences range
        /// from -98303 (-32768 - 65535) to 32767. For example, 0 - 'A' = -65 is widened to long as
        /// -65.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                // The col2 null value is read as a char and compared by code unit, so a row is
                // null only when its code equals the null value's code exactly.
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                var resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// int holds the whole short - char range exactly, e.g. 1000 - 60000 = -59000.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                var resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Large char codes easily push the difference below -32768, and then only the low 16 bits
        /// are kept in an unchecked context, e.g. 0 - 40000 = -40000 is stored as 25536.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                var resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Only the low 8 bits are kept: 100 - 'A' (65) = 35 is stored as 35, and 0 - 200 = -200 is
        /// stored as 56 in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                var resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Converts to byte by keeping the low 8 bits, e.g. 200 - '0' (48) = 152 stays 152, while
        /// -1 - 0 = -1 becomes 255 in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                var resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Converts the difference back to a char code, e.g. col1 = 97 and col2 = ' ' (32) give 65,
        /// which is 'A'. 0 - 1 = -1 gives code 65535 in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                var resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        #endregion
        #region Double Promotion
        /// <summary>
        /// Every short - char difference, from -98303 to 32767, converts exactly to double, e.g.
        /// 32767 - 'a' (97) = 32670 gives 32670.0.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                var resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// 98303 is below 2^24 = 16777216, so float still represents each difference exactly, e.g.
        /// 5 - 'a' (97) = -92 gives -92f.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;

                var col1NullValue = col1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                var resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        #endregion
    }
}
