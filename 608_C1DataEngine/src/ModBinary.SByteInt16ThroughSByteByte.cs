using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Row-wise remainder of two number columns. Each overload takes an sbyte first column, a
    /// second column of some integer type, and writes into a result array of the type named by its
    /// third parameter. Every overload follows the same rules: the remainder is computed in integer
    /// arithmetic and only then converted, rows holding a null marker in either input get the
    /// result column's null marker, and the loop stops as soon as _cancelled is set.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class ModBinary : BinaryOperation
    {
        #region sbyte
        /// <summary>
        /// The remainder is taken in long, because sbyte % long promotes both operands, and is
        /// converted to float afterwards. It takes the sign of the dividend and has magnitude below
        /// the divisor's, so -7 % 3 gives -1 and 7 % -3 gives 1. A zero remainder such as -6 % 3 is
        /// the integer 0, so it becomes 0f, never -0f. A zero divisor throws DivideByZeroException
        /// rather than producing NaN, because no floating-point division takes place.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
        {
            // Only this branch checks for null markers. When _allowNull is false, no row is
            // compared against a marker and every row goes through %.
            if (_allowNull)
            {
                // Both flags and markers are read once, before the loop, so the per-row test is
                // only comparisons. Changing a column's null setting while the loop runs has no
                // effect on this call.
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                // When a column does not allow null, its marker is set to the default, but that
                // value is never compared: the && in the row test short-circuits before nullValue1
                // or nullValue2 is read.
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                long nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.longValue:default(long);
                
                // && binds tighter than ||, so the test is (first allows null and matches) or
                // (second allows null and matches). Because the null test comes before %, a row
                // whose divisor equals the second column's null marker never reaches the division,
                // even if that marker is 0. When _cancelled becomes true, the loop stops before
                // the next row, and res keeps whatever it held from that row onward. col1, col2
                // and res must each hold at least count elements; a count of zero or less writes
                // nothing.
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (float)_resultColumn.NullValue.floatValue;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
            }
            else
            {
                // Every row is divided here. A zero in col2 throws DivideByZeroException at that
                // row; rows before it are already written and rows after it are not. Because col1
                // is sbyte, the dividend is never the smallest long, so % cannot overflow.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// Same rules as the float overload, with the long remainder converted to decimal. Since
        /// the remainder's magnitude is at most 128, the conversion is exact, for example -7 % 3
        /// gives -1m.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                long nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.longValue:default(long);
                
                // The null marker written for a null row comes from the result column, not from
                // either input, so a null row's output carries no trace of its input values.
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (decimal)_resultColumn.NullValue.decimalValue;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// sbyte % int is computed in int and then widened to long, so for example -100 % 7 gives
        /// -2 before widening. Since the dividend is an sbyte, it is never int.MinValue, and only a
        /// zero divisor can throw.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                int nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.intValue:default(int);
                
                // Null test first, then %, as in the other overloads; the result marker is read as
                // longValue on each null row.
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (long)_resultColumn.NullValue.longValue;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// Same rules with an int result. The cast is a no-op, because sbyte % int is already int.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                int nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.intValue:default(int);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (int)_resultColumn.NullValue.intValue;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// The remainder's magnitude never exceeds |col1[i]|, which is at most 128, and it has the
        /// sign of col1[i]. So it always lies in -128..127 and fits short without loss. For
        /// example, -128 % 1000 gives -128.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                int nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.intValue:default(int);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (short)_resultColumn.NullValue.shortValue;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// The same bound makes the sbyte result lossless. If |col2[i]| is larger than |col1[i]|,
        /// the remainder is col1[i] itself, which is already an sbyte. Otherwise its magnitude is
        /// below |col2[i]| and within |col1[i]|. For example, -128 % 3 gives -2.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                int nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.intValue:default(int);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (sbyte)_resultColumn.NullValue.sbyteValue;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// Same rules with a byte result. The remainder is computed in int and converted by the
        /// cast; the null marker is taken from the result column's byteValue.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                int nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.intValue:default(int);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (byte)_resultColumn.NullValue.byteValue;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// Same rules with a char result. The int remainder is converted to a char code by the
        /// cast, and a null row gets the result column's charValue.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                int nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.intValue:default(int);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (char)_resultColumn.NullValue.charValue;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// The int remainder converts to double exactly, so 100 % 7 gives 2.0. A zero divisor
        /// throws instead of producing NaN or infinity.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                int nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.intValue:default(int);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (double)_resultColumn.NullValue.doubleValue;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// Same as the double overload, with float. All possible remainders, -128..127, are exactly
        /// representable in float.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                int nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.intValue:default(int);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (float)_resultColumn.NullValue.floatValue;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// The int remainder converts to decimal exactly. Row and cancellation rules are unchanged.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                int nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.intValue:default(int);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (decimal)_resultColumn.NullValue.decimalValue;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
#endif
        /// <summary>
        /// sbyte % short promotes both operands to int, so the arithmetic and the divide-by-zero
        /// behaviour match the int-column overloads. Only the null marker is read as shortValue
        /// from the second column.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                short nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.shortValue:default(short);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (long)_resultColumn.NullValue.longValue;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// int result: the int remainder of the promoted operands is stored unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                short nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.shortValue:default(short);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (int)_resultColumn.NullValue.intValue;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder lies in -128..127, so storing it in short never truncates. For example,
        /// 127 % -200 gives 127.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                short nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.shortValue:default(short);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (short)_resultColumn.NullValue.shortValue;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Narrowing to sbyte is lossless, for the same reason as in the int-column overload: the
        /// remainder never leaves the dividend's range.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                short nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.shortValue:default(short);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (sbyte)_resultColumn.NullValue.sbyteValue;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// byte result from a short divisor; null rows take the result column's byteValue.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                short nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.shortValue:default(short);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (byte)_resultColumn.NullValue.byteValue;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// char result from a short divisor; null rows take the result column's charValue.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                short nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.shortValue:default(short);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (char)_resultColumn.NullValue.charValue;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Exact conversion of the int remainder to double, for example -50 % 7 gives -1.0.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                short nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.shortValue:default(short);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (double)_resultColumn.NullValue.doubleValue;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Exact conversion of the int remainder to float.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                short nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.shortValue:default(short);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (float)_resultColumn.NullValue.floatValue;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Exact conversion of the int remainder to decimal.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                short nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.shortValue:default(short);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (decimal)_resultColumn.NullValue.decimalValue;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Both sbytes are promoted to int before %, so -128 % -1 gives 0 in int arithmetic and
        /// cannot overflow. The result is then widened to long. A zero divisor still throws.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                sbyte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.sbyteValue:default(sbyte);
                
                // The two markers are compared as sbyte against sbyte, so a marker matches only
                // the identical stored value.
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (long)_resultColumn.NullValue.longValue;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Same rules with an int result, which is what sbyte % sbyte already yields.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                sbyte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.sbyteValue:default(sbyte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (int)_resultColumn.NullValue.intValue;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder fits short, because it lies within the dividend's range of -128..127.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                sbyte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.sbyteValue:default(sbyte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (short)_resultColumn.NullValue.shortValue;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Storing into sbyte is lossless; for example, -128 % 127 gives -1 and -128 % -128 gives
        /// 0.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                sbyte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.sbyteValue:default(sbyte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (sbyte)_resultColumn.NullValue.sbyteValue;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// byte result from two sbyte inputs; null rows take the result column's byteValue.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                sbyte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.sbyteValue:default(sbyte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (byte)_resultColumn.NullValue.byteValue;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// char result from two sbyte inputs; null rows take the result column's charValue.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                sbyte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.sbyteValue:default(sbyte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (char)_resultColumn.NullValue.charValue;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Exact conversion to double of a remainder in -128..127.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                sbyte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.sbyteValue:default(sbyte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (double)_resultColumn.NullValue.doubleValue;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Exact conversion to float of a remainder in -128..127.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                sbyte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.sbyteValue:default(sbyte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (float)_resultColumn.NullValue.floatValue;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Exact conversion to decimal of a remainder in -128..127.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                sbyte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.sbyteValue:default(sbyte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (decimal)_resultColumn.NullValue.decimalValue;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// A byte divisor is never negative, so the remainder's sign still follows col1[i]. For
        /// example, -7 % 3 gives -1. Both operands are promoted to int, and a zero divisor throws.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                byte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.byteValue:default(byte);
                
                // The second column's marker is compared as byte against the stored byte.
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (long)_resultColumn.NullValue.longValue;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// int result from an sbyte dividend and a byte divisor; the int remainder is stored
        /// unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                byte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.byteValue:default(byte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (int)_resultColumn.NullValue.intValue;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder lies in -128..127, so it fits short.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                byte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.byteValue:default(byte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (short)_resultColumn.NullValue.shortValue;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Lossless in sbyte: a byte divisor of 200 leaves any sbyte dividend unchanged, for
        /// example -100 % 200 gives -100.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                byte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.byteValue:default(byte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (sbyte)_resultColumn.NullValue.sbyteValue;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// byte result from a byte divisor; the remainder is computed in int and converted by the
        /// cast.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                byte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.byteValue:default(byte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (byte)_resultColumn.NullValue.byteValue;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// char result from a byte divisor; null rows take the result column's charValue.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColumnAllowsNull = _columns[0].AllowNull;
                bool secondColumnAllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = firstColumnAllowsNull?_columns[0].NullValue.sbyteValue:default(sbyte);
                byte nullValue2 = secondColumnAllowsNull?_columns[1].NullValue.byteValue:default(byte);
                
                for (int i = 0; i < count && !_cancelled; i++)
                    if (firstColumnAllowsNull && nullValue1 == col1[i] || secondColumnAllowsNull && nullValue2 == col2[i])
                        res[i] = (char)_resultColumn.NullValue.charValue;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
        #endregion //sbyte
    }
}
