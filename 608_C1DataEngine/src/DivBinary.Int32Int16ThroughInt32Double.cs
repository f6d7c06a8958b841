using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Row-wise division of an int column by a short, sbyte, byte, char or double column, with one
    /// Op overload for each divisor and result type. Every overload has the same shape: a
    /// null-aware loop when _allowNull is set, and a plain loop otherwise. Both loops stop at the
    /// first row where _cancelled is seen. For the integer divisors the quotient is computed in int
    /// and truncated toward zero before any cast, so a floating or decimal result never carries a
    /// fraction. Only the double divisor yields fractional quotients.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    partial class DivBinary : BinaryOperation
    {
        #region Int columns processing

        /// <summary>
        /// Calculates type[] = int[] / short[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">short[] second argument</param>
        /// <param name="res">decimal[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
        {
            // The outer flag only chooses which loop runs. When it is false, no row is tested
            // against any marker, so marker values are divided like ordinary numbers and a zero
            // divisor throws. col1, col2 and res must each hold at least count elements. A count
            // of zero or less writes nothing.
            if (_allowNull)
            {
                // Each input's own AllowNull decides whether its marker is tested, so a nullable
                // column can be paired with a non-nullable one.
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                // The fallback 0 is never compared, because isNull1 short-circuits every test that
                // would use it. A real 0 in a non-nullable column is therefore never taken for
                // null.
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // The markers are read once before the loop rather than on every row.
                decimal nullValueres = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    // Cancellation is checked before each row. On return, rows below i are
                    // written, and rows from i up to count keep whatever res held before.
                    if (_cancelled)
                        return;
                    // The null test runs before the division. A row whose divisor equals a tested
                    // null marker of 0 therefore gets the result marker and never reaches a
                    // division by zero. The short divisor is widened to int and integer division
                    // applies, so 7 / 2 stores 3m and -7 / 2 stores -3m. A zero divisor that is
                    // not the tested marker throws DivideByZeroException, and the rows after it
                    // stay unwritten.
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                // This is the same division without marker tests. Cancellation sits in the loop
                // condition, so a partial result looks the same as in the null-aware loop.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / sbyte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">sbyte[] second argument</param>
        /// <param name="res">long[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
        {
            // The sbyte divisor is widened to int and the division is done in int, then widened to
            // long. int.MinValue / -1 throws OverflowException, and a zero divisor throws
            // DivideByZeroException. Every other quotient fits in int, so the widening is exact:
            // -7 / 2 stores -3L.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                // The sbyte marker is compared after both sides are widened to int, so -1 matches
                // only a stored -1.
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long nullValueres = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / sbyte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">sbyte[] second argument</param>
        /// <param name="res">int[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
        {
            // The int quotient is stored unchanged. A zero divisor throws DivideByZeroException,
            // and int.MinValue / -1 throws OverflowException.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int nullValueres = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / sbyte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">sbyte[] second argument</param>
        /// <param name="res">short[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
        {
            // The quotient is narrowed to short. In an unchecked context only the low 16 bits are
            // kept, so 70000 / 1 stores 4464. The same zero-divisor and int.MinValue / -1
            // exceptions apply.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short nullValueres = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / sbyte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">sbyte[] second argument</param>
        /// <param name="res">sbyte[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            // The quotient is narrowed to sbyte. In an unchecked context only the low 8 bits are
            // kept, so 200 / 1 stores -56 and 7 / 2 stores 3.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nullValueres = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / sbyte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">sbyte[] second argument</param>
        /// <param name="res">byte[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
        {
            // The quotient is narrowed to byte. In an unchecked context only the low 8 bits are
            // kept, so -7 / 7 stores 255 and 300 / 1 stores 44.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nullValueres = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / sbyte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">sbyte[] second argument</param>
        /// <param name="res">char[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char nullValueres = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / sbyte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">sbyte[] second argument</param>
        /// <param name="res">double[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
        {
            // The truncated int quotient is converted to double exactly, so 7 / 2 stores 3.0, not
            // 3.5.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double nullValueres = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / sbyte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">sbyte[] second argument</param>
        /// <param name="res">float[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
        {
            // The truncated int quotient is rounded to the nearest float. Quotients above 2^24 can
            // lose precision: 16777217 / 1 stores 16777216f.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nullValueres = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / sbyte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">sbyte[] second argument</param>
        /// <param name="res">decimal[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
        {
            // The truncated int quotient becomes an integral decimal. For example, 7 / -2 stores
            // -3m.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nullValueres = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / byte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">byte[] second argument</param>
        /// <param name="res">long[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, byte[] col2, long[] res, int count)
        {
            // The byte divisor is widened to int and is never negative, so the int.MinValue / -1
            // overflow cannot arise here. Only a zero divisor that is not the tested marker
            // throws. The quotient always fits in int, so the widening to long is exact.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                // The byte marker is compared after widening to int, which gives a range of 0 to
                // 255.
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                long nullValueres = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / byte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">byte[] second argument</param>
        /// <param name="res">int[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, byte[] col2, int[] res, int count)
        {
            // The quotient's magnitude never exceeds that of col1, so it is stored unchanged. For
            // example, 7 / 2 stores 3.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nullValueres = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / byte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">byte[] second argument</param>
        /// <param name="res">short[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, byte[] col2, short[] res, int count)
        {
            // The quotient is narrowed to short. In an unchecked context only the low 16 bits are
            // kept, so 70000 / 1 stores 4464.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nullValueres = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / byte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">byte[] second argument</param>
        /// <param name="res">sbyte[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
        {
            // The quotient is narrowed to sbyte. In an unchecked context only the low 8 bits are
            // kept, so 200 / 1 stores -56.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nullValueres = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / byte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">byte[] second argument</param>
        /// <param name="res">byte[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
        {
            // The quotient is narrowed to byte. In an unchecked context only the low 8 bits are
            // kept, so 300 / 1 stores 44 and -7 / 7 stores 255.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullValueres = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / byte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">byte[] second argument</param>
        /// <param name="res">char[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nullValueres = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / byte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">byte[] second argument</param>
        /// <param name="res">double[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, byte[] col2, double[] res, int count)
        {
            // The truncated int quotient is converted to double exactly, so 7 / 2 stores 3.0.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nullValueres = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / byte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">byte[] second argument</param>
        /// <param name="res">float[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, byte[] col2, float[] res, int count)
        {
            // The truncated int quotient is rounded to the nearest float, so 16777217 / 1 stores
            // 16777216f.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullValueres = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / byte[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">byte[] second argument</param>
        /// <param name="res">decimal[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
        {
            // The truncated int quotient becomes an integral decimal. For example, -7 / 2 stores
            // -3m.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullValueres = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / char[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">char[] second argument</param>
        /// <param name="res">long[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, char[] col2, long[] res, int count)
        {
            // The char divisor is widened to its UTF-16 code unit, a value from 0 to 65535. It is
            // never negative, so only a '\0' divisor that is not the tested marker throws. The int
            // quotient widens to long exactly.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                // The char marker is compared as a code unit after widening to int.
                char nullValue2 = isNull2 ? _columns[1].NullValue.charValue : (char)0;
                long nullValueres = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / char[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">char[] second argument</param>
        /// <param name="res">int[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, char[] col2, int[] res, int count)
        {
            // The quotient is stored unchanged, because its magnitude never exceeds that of col1.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = isNull2 ? _columns[1].NullValue.charValue : (char)0;
                int nullValueres = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / char[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">char[] second argument</param>
        /// <param name="res">short[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, char[] col2, short[] res, int count)
        {
            // The quotient is narrowed to short. In an unchecked context only the low 16 bits are
            // kept, so 70000 / 1 stores 4464.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = isNull2 ? _columns[1].NullValue.charValue : (char)0;
                short nullValueres = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / char[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">char[] second argument</param>
        /// <param name="res">sbyte[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
        {
            // The quotient is narrowed to sbyte. In an unchecked context only the low 8 bits are
            // kept, so 200 / 1 stores -56.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = isNull2 ? _columns[1].NullValue.charValue : (char)0;
                sbyte nullValueres = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / char[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">char[] second argument</param>
        /// <param name="res">byte[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            // The quotient is narrowed to byte. In an unchecked context only the low 8 bits are
            // kept, so 300 / 1 stores 44.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = isNull2 ? _columns[1].NullValue.charValue : (char)0;
                byte nullValueres = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / char[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">char[] second argument</param>
        /// <param name="res">char[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = isNull2 ? _columns[1].NullValue.charValue : (char)0;
                char nullValueres = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / char[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">char[] second argument</param>
        /// <param name="res">double[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            // The truncated int quotient is converted to double exactly, so 7 / 2 stores 3.0.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = isNull2 ? _columns[1].NullValue.charValue : (char)0;
                double nullValueres = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / char[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">char[] second argument</param>
        /// <param name="res">float[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            // The truncated int quotient is rounded to the nearest float, so 16777217 / 1 stores
            // 16777216f.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = isNull2 ? _columns[1].NullValue.charValue : (char)0;
                float nullValueres = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / char[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">char[] second argument</param>
        /// <param name="res">decimal[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            // The truncated int quotient becomes an integral decimal. For example, 7 / 2 stores
            // 3m.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = isNull2 ? _columns[1].NullValue.charValue : (char)0;
                decimal nullValueres = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / double[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">double[] second argument</param>
        /// <param name="res">long[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            // col1 is widened to double and floating division applies, so no row throws. x / 0.0
            // gives +Infinity or -Infinity by the sign of x, and 0 / 0.0 gives NaN. The cast to
            // long truncates toward zero: 7 / 2.0 stores 3 and -7 / 2.0 stores -3. Infinity, NaN
            // or an out-of-range quotient converts to an unspecified long in an unchecked context.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                // The divisor's marker is matched by exact double equality, so a value that
                // differs from it only by rounding is not treated as null.
                double nullValue2 = isNull2 ? _columns[1].NullValue.doubleValue : 0;
                long nullValueres = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / double[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">double[] second argument</param>
        /// <param name="res">int[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            // The double quotient is truncated toward zero into int: 7 / 2.0 stores 3. Infinity,
            // NaN or a quotient beyond the int range gives an unspecified value in an unchecked
            // context.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = isNull2 ? _columns[1].NullValue.doubleValue : 0;
                int nullValueres = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / double[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">double[] second argument</param>
        /// <param name="res">short[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            // The double quotient is truncated toward zero and converted directly to short. A
            // quotient outside -32768 to 32767, Infinity or NaN gives an unspecified value in an
            // unchecked context.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = isNull2 ? _columns[1].NullValue.doubleValue : 0;
                short nullValueres = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / double[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">double[] second argument</param>
        /// <param name="res">sbyte[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
        {
            // The double quotient is truncated toward zero and converted directly to sbyte. A
            // quotient outside -128 to 127, Infinity or NaN gives an unspecified value in an
            // unchecked context.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = isNull2 ? _columns[1].NullValue.doubleValue : 0;
                sbyte nullValueres = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / double[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">double[] second argument</param>
        /// <param name="res">byte[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            // The double quotient is truncated toward zero and converted directly to byte. A
            // quotient outside 0 to 255, Infinity or NaN gives an unspecified value in an
            // unchecked context.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = isNull2 ? _columns[1].NullValue.doubleValue : 0;
                byte nullValueres = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / double[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">double[] second argument</param>
        /// <param name="res">char[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = isNull2 ? _columns[1].NullValue.doubleValue : 0;
                char nullValueres = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (char)(ushort)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / double[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">double[] second argument</param>
        /// <param name="res">double[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            // This overload alone keeps the fractional quotient: 7 / 2.0 stores 3.5. Division by
            // 0.0 stores ±Infinity, or NaN when col1 is also 0. Every int converts to double
            // exactly before dividing.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = isNull2 ? _columns[1].NullValue.doubleValue : 0;
                double nullValueres = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Calculates type[] = int[] / double[] result
        /// </summary>
        /// <param name="col1">int[] first argument</param>
        /// <param name="col2">double[] second argument</param>
        /// <param name="res">float[] result array</param>
        /// <param name="count">number of rows</param>
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            // The double quotient is rounded to the nearest float, so 1 / 3.0 stores 0.33333334f.
            // Quotients beyond the float range become ±Infinity, for example 1 / 1e-40. NaN stays
            // NaN.
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                int nullValue1 = isNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = isNull2 ? _columns[1].NullValue.doubleValue : 0;
                float nullValueres = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                        res[i] = nullValueres;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }

        #endregion
    }
}
