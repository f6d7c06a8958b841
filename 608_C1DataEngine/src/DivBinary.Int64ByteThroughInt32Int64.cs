using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise division for each (dividend, divisor, result) column type triple. Every Op
    /// overload has the same shape. When _allowNull is set, a cell whose dividend or divisor equals
    /// its column's null marker gets the result column's marker. Every other cell is divided. Cells
    /// 0..count-1 are written in order, and the loop stops at the first check that finds _cancelled
    /// set, leaving the rest of res untouched. count must not exceed the length of any of the three
    /// arrays; zero or less writes nothing.
    /// </summary>
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    partial class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Long by byte into Single. The dividend is converted to float before dividing, so the
        /// quotient keeps its fraction: 7 / 2 = 3.5f. Float holds integers exactly only up to 2^24,
        /// so 16777217 is divided as 16777216. A zero divisor yields infinity or NaN rather than an
        /// exception.
        /// </summary>
        internal override void Op(Int64[] col1, Byte[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                Byte nullValue2 = fAllowNull2 ? _columns[1].NullValue.byteValue : default(Byte);
                Single resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    // The marker test runs before the division, so a cell whose divisor holds the
                    // marker is never divided. If column 2 allows nulls and its marker is 0, zero
                    // divisors get resNullValue instead of throwing DivideByZeroException. Each
                    // AllowNull flag guards its own comparison, so the default(...) placeholders
                    // above are never compared with data.
                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Single)col1[i] / (Int64)col2[i];


                }
            }
            else
            {
                // Without _allowNull, no cell is compared with a marker, and marker values are
                // divided like ordinary data.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Single)col1[i] / (Int64)col2[i];

            }
        }
        /// <summary>
        /// Long by byte into Decimal. The division is integer division in Int64, and only the
        /// quotient becomes decimal, so the fraction is dropped toward zero: 7 / 2 gives 3m and -7
        /// / 2 gives -3m. A zero divisor throws DivideByZeroException, leaving the cells from that
        /// index onward as they were.
        /// </summary>
        internal override void Op(Int64[] col1, Byte[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                Byte nullValue2 = fAllowNull2 ? _columns[1].NullValue.byteValue : default(Byte);
                Decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    // When column 2 allows nulls and its marker is 0, zero divisors take
                    // resNullValue here and never reach the integer division.
                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Decimal)((Int64)col1[i] / (Int64)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)((Int64)col1[i] / (Int64)col2[i]);

            }
        }
        /// <summary>
        /// Long by char into Int64. The char divisor is used as its UTF-16 code, so 130 / 'A' is
        /// 130 / 65 = 2. Integer division truncates toward zero, and a '\0' divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(Int64[] col1, char[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                char nullValue2 = fAllowNull2 ? _columns[1].NullValue.charValue : default(char);
                Int64 resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int64)col1[i] / (Int64)col2[i];


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)col1[i] / (Int64)col2[i];

            }
        }
        /// <summary>
        /// Long by char into Int32. The quotient is computed in 64 bits and then narrowed. A char
        /// divisor is never negative, so |quotient| is at most |col1[i]|. A dividend outside Int32
        /// range can still give a quotient that does not fit, and in an unchecked context only the
        /// low 32 bits are kept.
        /// </summary>
        internal override void Op(Int64[] col1, char[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                char nullValue2 = fAllowNull2 ? _columns[1].NullValue.charValue : default(char);
                Int32 resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int32)((Int64)col1[i] / (Int64)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)((Int64)col1[i] / (Int64)col2[i]);

            }
        }
        /// <summary>
        /// Long by char into Int16. The 64-bit quotient is narrowed, and in an unchecked context
        /// 40000 / 1 becomes -25536, the low 16 bits.
        /// </summary>
        internal override void Op(Int64[] col1, char[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                char nullValue2 = fAllowNull2 ? _columns[1].NullValue.charValue : default(char);
                Int16 resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int16)((Int64)col1[i] / (Int64)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)((Int64)col1[i] / (Int64)col2[i]);

            }
        }
        /// <summary>
        /// Long by char into SByte. In an unchecked context the narrowing keeps the low 8 bits: 200
        /// / 1 becomes -56.
        /// </summary>
        internal override void Op(Int64[] col1, char[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                char nullValue2 = fAllowNull2 ? _columns[1].NullValue.charValue : default(char);
                SByte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (SByte)((Int64)col1[i] / (Int64)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)((Int64)col1[i] / (Int64)col2[i]);

            }
        }
        /// <summary>
        /// Long by char into Byte. In an unchecked context 300 / 1 becomes 44 (300 - 256), and a
        /// quotient of -1 becomes 255.
        /// </summary>
        internal override void Op(Int64[] col1, char[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                char nullValue2 = fAllowNull2 ? _columns[1].NullValue.charValue : default(char);
                Byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Byte)((Int64)col1[i] / (Int64)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)((Int64)col1[i] / (Int64)col2[i]);

            }
        }
        /// <summary>
        /// Long by char into Char. The integer quotient is stored as a UTF-16 code unit: 130 / 2 =
        /// 65 is 'A'. Quotients below 0 or above 65535 wrap in an unchecked context.
        /// </summary>
        internal override void Op(Int64[] col1, char[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                char nullValue2 = fAllowNull2 ? _columns[1].NullValue.charValue : default(char);
                Char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Char)((Int64)col1[i] / (Int64)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)((Int64)col1[i] / (Int64)col2[i]);

            }
        }
        /// <summary>
        /// Long by char into Double. The dividend is converted to double first, so the fraction is
        /// kept: a divisor with code 2 gives 7 / 2 = 3.5. A '\0' divisor yields infinity, or NaN
        /// for 0 / '\0', instead of an exception. Dividends above 2^53 are rounded before division.
        /// </summary>
        internal override void Op(Int64[] col1, char[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                char nullValue2 = fAllowNull2 ? _columns[1].NullValue.charValue : default(char);
                Double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Double)col1[i] / (Int64)col2[i];


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Double)col1[i] / (Int64)col2[i];

            }
        }
        /// <summary>
        /// Long by char into Single. This matches the Double overload but works in float precision,
        /// so dividends above 2^24 are rounded before division. A divisor with code 3 gives 1 / 3 =
        /// 0.33333334f.
        /// </summary>
        internal override void Op(Int64[] col1, char[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                char nullValue2 = fAllowNull2 ? _columns[1].NullValue.charValue : default(char);
                Single resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Single)col1[i] / (Int64)col2[i];


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Single)col1[i] / (Int64)col2[i];

            }
        }
        /// <summary>
        /// Long by char into Decimal. Integer division in Int64 happens before the conversion, so 7
        /// / 2 gives 3m, not 3.5m. A '\0' divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(Int64[] col1, char[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                char nullValue2 = fAllowNull2 ? _columns[1].NullValue.charValue : default(char);
                Decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Decimal)((Int64)col1[i] / (Int64)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)((Int64)col1[i] / (Int64)col2[i]);

            }
        }
        /// <summary>
        /// Long by double into Int64. The division is done in double, and the cast truncates toward
        /// zero: 7 / 2.0 = 3.5 gives 3, and -7 / 2.0 gives -3. The dividend is rounded to double
        /// first, so values above 2^53 may not be divided exactly. A zero divisor produces infinity
        /// or NaN before the cast, never an exception.
        /// </summary>
        internal override void Op(Int64[] col1, double[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                double nullValue2 = fAllowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                Int64 resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    // Marker equality on double is exact. A NaN marker never equals any cell,
                    // including NaN cells, so those cells are divided rather than marked. A marker
                    // of 0.0 also matches -0.0.
                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int64)((Int64)col1[i] / (double)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)((Int64)col1[i] / (double)col2[i]);

            }
        }
        /// <summary>
        /// Long by double into Int32. The double quotient is truncated toward zero, so 10 / 4.0 =
        /// 2.5 gives 2.
        /// </summary>
        internal override void Op(Int64[] col1, double[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                double nullValue2 = fAllowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                Int32 resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int32)((Int64)col1[i] / (double)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)((Int64)col1[i] / (double)col2[i]);

            }
        }
        /// <summary>
        /// Long by double into Int16. The quotient is truncated toward zero before narrowing: 1001
        /// / 8.0 = 125.125 gives 125.
        /// </summary>
        internal override void Op(Int64[] col1, double[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                double nullValue2 = fAllowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                Int16 resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int16)((Int64)col1[i] / (double)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)((Int64)col1[i] / (double)col2[i]);

            }
        }
        /// <summary>
        /// Long by double into SByte. Truncation is toward zero, not downward: -100 / 3.0 = -33.33
        /// gives -33.
        /// </summary>
        internal override void Op(Int64[] col1, double[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                double nullValue2 = fAllowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                SByte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (SByte)((Int64)col1[i] / (double)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)((Int64)col1[i] / (double)col2[i]);

            }
        }
        /// <summary>
        /// Long by double into Byte. Truncation is toward zero: 9 / 2.0 = 4.5 gives 4.
        /// </summary>
        internal override void Op(Int64[] col1, double[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                double nullValue2 = fAllowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                Byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Byte)((Int64)col1[i] / (double)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)((Int64)col1[i] / (double)col2[i]);

            }
        }
        /// <summary>
        /// Long by double into Char. The truncated quotient becomes a UTF-16 code: 131 / 2.0 = 65.5
        /// gives 65, which is 'A'.
        /// </summary>
        internal override void Op(Int64[] col1, double[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                double nullValue2 = fAllowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                Char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Char)((Int64)col1[i] / (double)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)((Int64)col1[i] / (double)col2[i]);

            }
        }
        /// <summary>
        /// Long by double into Double. The outer cast changes nothing. 1 / 3.0 gives
        /// 0.3333333333333333, and a zero divisor stores infinity or NaN as is.
        /// </summary>
        internal override void Op(Int64[] col1, double[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                double nullValue2 = fAllowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                Double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Double)((Int64)col1[i] / (double)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Double)((Int64)col1[i] / (double)col2[i]);

            }
        }
        /// <summary>
        /// Long by double into Single. The quotient is computed in double and rounded to float
        /// once, so 1 / 3.0 becomes 0.33333334f.
        /// </summary>
        internal override void Op(Int64[] col1, double[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                double nullValue2 = fAllowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                Single resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Single)((Int64)col1[i] / (double)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Single)((Int64)col1[i] / (double)col2[i]);

            }
        }
        /// <summary>
        /// Long by double into Decimal. The double division itself never throws, but the explicit
        /// double-to-decimal conversion throws OverflowException for NaN, for infinity, and for
        /// magnitudes beyond decimal's range. A zero divisor therefore throws here, and the loop
        /// ends with cells from that index onward unwritten.
        /// </summary>
        internal override void Op(Int64[] col1, double[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                double nullValue2 = fAllowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                Decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Decimal)((Int64)col1[i] / (double)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)((Int64)col1[i] / (double)col2[i]);

            }
        }
        /// <summary>
        /// Long by float into Int64. The dividend is converted to float, which has a 24-bit
        /// mantissa, before dividing, so 16777217 / 1f gives 16777216. The cast then truncates
        /// toward zero.
        /// </summary>
        internal override void Op(Int64[] col1, float[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                float nullValue2 = fAllowNull2 ? _columns[1].NullValue.floatValue : default(float);
                Int64 resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int64)((Int64)col1[i] / (float)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)((Int64)col1[i] / (float)col2[i]);

            }
        }
        /// <summary>
        /// Long by float into Int32. The float quotient is truncated toward zero: 7 / 2f = 3.5f
        /// gives 3. A dividend of 100000001 becomes 100000000 as a float before dividing.
        /// </summary>
        internal override void Op(Int64[] col1, float[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                float nullValue2 = fAllowNull2 ? _columns[1].NullValue.floatValue : default(float);
                Int32 resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int32)((Int64)col1[i] / (float)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)((Int64)col1[i] / (float)col2[i]);

            }
        }
        /// <summary>
        /// Long by float into Int16. Truncation is toward zero: 7 / -2f = -3.5f gives -3.
        /// </summary>
        internal override void Op(Int64[] col1, float[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                float nullValue2 = fAllowNull2 ? _columns[1].NullValue.floatValue : default(float);
                Int16 resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int16)((Int64)col1[i] / (float)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)((Int64)col1[i] / (float)col2[i]);

            }
        }
        /// <summary>
        /// Long by float into SByte. Truncation is toward zero: 50 / 4f = 12.5f gives 12.
        /// </summary>
        internal override void Op(Int64[] col1, float[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                float nullValue2 = fAllowNull2 ? _columns[1].NullValue.floatValue : default(float);
                SByte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (SByte)((Int64)col1[i] / (float)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)((Int64)col1[i] / (float)col2[i]);

            }
        }
        /// <summary>
        /// Long by float into Byte. Truncation is toward zero: 255 / 2f = 127.5f gives 127.
        /// </summary>
        internal override void Op(Int64[] col1, float[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                float nullValue2 = fAllowNull2 ? _columns[1].NullValue.floatValue : default(float);
                Byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Byte)((Int64)col1[i] / (float)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)((Int64)col1[i] / (float)col2[i]);

            }
        }
        /// <summary>
        /// Long by float into Char. The truncated float quotient becomes a UTF-16 code: 195 / 2f =
        /// 97.5f gives 97, which is 'a'.
        /// </summary>
        internal override void Op(Int64[] col1, float[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                float nullValue2 = fAllowNull2 ? _columns[1].NullValue.floatValue : default(float);
                Char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Char)((Int64)col1[i] / (float)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)((Int64)col1[i] / (float)col2[i]);

            }
        }
        /// <summary>
        /// Long by float into Double. The division is done in float and only then widened, so the
        /// result has float precision: 1 / 3f widens to 0.3333333432674408, not 0.3333333333333333.
        /// </summary>
        internal override void Op(Int64[] col1, float[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                float nullValue2 = fAllowNull2 ? _columns[1].NullValue.floatValue : default(float);
                Double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Double)((Int64)col1[i] / (float)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Double)((Int64)col1[i] / (float)col2[i]);

            }
        }
        /// <summary>
        /// Long by float into Single. This is plain float division: 1 / 3f = 0.33333334f, and a
        /// zero divisor stores infinity or NaN.
        /// </summary>
        internal override void Op(Int64[] col1, float[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                float nullValue2 = fAllowNull2 ? _columns[1].NullValue.floatValue : default(float);
                Single resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Single)((Int64)col1[i] / (float)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Single)((Int64)col1[i] / (float)col2[i]);

            }
        }
        /// <summary>
        /// Long by float into Decimal. The float quotient is converted afterwards. NaN or infinity
        /// from a zero divisor makes that conversion throw OverflowException.
        /// </summary>
        internal override void Op(Int64[] col1, float[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                float nullValue2 = fAllowNull2 ? _columns[1].NullValue.floatValue : default(float);
                Decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Decimal)((Int64)col1[i] / (float)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)((Int64)col1[i] / (float)col2[i]);

            }
        }
        /// <summary>
        /// Long by decimal into Int64. Decimal holds every long exactly, so the dividend converts
        /// without loss. The division is done in decimal and then truncated toward zero: 10 / 4m =
        /// 2.5m gives 2. A zero divisor throws DivideByZeroException. A decimal-to-integer
        /// conversion out of range throws OverflowException whether or not the context is checked.
        /// </summary>
        internal override void Op(Int64[] col1, decimal[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                decimal nullValue2 = fAllowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                Int64 resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int64)((Int64)col1[i] / (decimal)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)((Int64)col1[i] / (decimal)col2[i]);

            }
        }
        /// <summary>
        /// Long by decimal into Int32. The decimal quotient is truncated, and one outside Int32
        /// range throws OverflowException: 3000000000 / 1m throws, while 10 / 0.001m = 10000 fits.
        /// </summary>
        internal override void Op(Int64[] col1, decimal[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                decimal nullValue2 = fAllowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                Int32 resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int32)((Int64)col1[i] / (decimal)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)((Int64)col1[i] / (decimal)col2[i]);

            }
        }
        /// <summary>
        /// Long by decimal into Int16. An out-of-range quotient throws OverflowException instead of
        /// wrapping: 40000 / 1m throws.
        /// </summary>
        internal override void Op(Int64[] col1, decimal[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                decimal nullValue2 = fAllowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                Int16 resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int16)((Int64)col1[i] / (decimal)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)((Int64)col1[i] / (decimal)col2[i]);

            }
        }
        /// <summary>
        /// Long by decimal into SByte. Truncation is toward zero, so -7 / 2m = -3.5m gives -3. 200
        /// / 1m throws OverflowException.
        /// </summary>
        internal override void Op(Int64[] col1, decimal[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                decimal nullValue2 = fAllowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                SByte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (SByte)((Int64)col1[i] / (decimal)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)((Int64)col1[i] / (decimal)col2[i]);

            }
        }
        /// <summary>
        /// Long by decimal into Byte. -1 / 2m = -0.5m truncates to 0 and succeeds. Any quotient at
        /// or below -1, or above 255, throws OverflowException.
        /// </summary>
        internal override void Op(Int64[] col1, decimal[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                decimal nullValue2 = fAllowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                Byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Byte)((Int64)col1[i] / (decimal)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)((Int64)col1[i] / (decimal)col2[i]);

            }
        }
        /// <summary>
        /// Long by decimal into Char. The truncated quotient becomes a UTF-16 code: 130 / 2m = 65
        /// gives 'A'. A quotient outside 0..65535 throws OverflowException.
        /// </summary>
        internal override void Op(Int64[] col1, decimal[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                decimal nullValue2 = fAllowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                Char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Char)((Int64)col1[i] / (decimal)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)((Int64)col1[i] / (decimal)col2[i]);

            }
        }
        /// <summary>
        /// Long by decimal into Double. The decimal quotient is rounded to the nearest double, so 1
        /// / 3m becomes 0.3333333333333333. A zero divisor throws DivideByZeroException rather than
        /// giving infinity.
        /// </summary>
        internal override void Op(Int64[] col1, decimal[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                decimal nullValue2 = fAllowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                Double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Double)((Int64)col1[i] / (decimal)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Double)((Int64)col1[i] / (decimal)col2[i]);

            }
        }
        /// <summary>
        /// Long by decimal into Single. The decimal quotient is rounded to float, so 1 / 3m becomes
        /// 0.33333334f. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(Int64[] col1, decimal[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                decimal nullValue2 = fAllowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                Single resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Single)((Int64)col1[i] / (decimal)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Single)((Int64)col1[i] / (decimal)col2[i]);

            }
        }
        /// <summary>
        /// Long by decimal into Decimal. Division is done fully in decimal, so 1 / 3m keeps 28
        /// digits: 0.3333333333333333333333333333. A quotient above decimal's maximum of about
        /// 7.9e28 throws OverflowException, as with 9000000000000000000 / 0.0000000001m.
        /// </summary>
        internal override void Op(Int64[] col1, decimal[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int64 nullValue1 = fAllowNull1 ? _columns[0].NullValue.longValue : default(Int64);
                decimal nullValue2 = fAllowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                Decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Decimal)((Int64)col1[i] / (decimal)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)((Int64)col1[i] / (decimal)col2[i]);

            }
        }
        /// <summary>
        /// Int32 by long into Int64. The dividend is widened to long, and integer division
        /// truncates toward zero: -7 / 2 = -3. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(Int32[] col1, long[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int32 nullValue1 = fAllowNull1 ? _columns[0].NullValue.intValue : default(Int32);
                long nullValue2 = fAllowNull2 ? _columns[1].NullValue.longValue : default(long);
                Int64 resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int64)col1[i] / (long)col2[i];


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)col1[i] / (long)col2[i];

            }
        }
        /// <summary>
        /// Int32 by long into Int32. The dividend is widened and divided in 64 bits. For a nonzero
        /// integer divisor, |quotient| is at most |col1[i]|, so the narrowing always fits except
        /// for Int32.MinValue / -1 = 2147483648.
        /// </summary>
        internal override void Op(Int32[] col1, long[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int32 nullValue1 = fAllowNull1 ? _columns[0].NullValue.intValue : default(Int32);
                long nullValue2 = fAllowNull2 ? _columns[1].NullValue.longValue : default(long);
                Int32 resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int32)((Int32)col1[i] / (long)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)((Int32)col1[i] / (long)col2[i]);

            }
        }
        /// <summary>
        /// Int32 by long into Int16. The 64-bit quotient is narrowed, and in an unchecked context
        /// 70000 / 2 = 35000 becomes -30536.
        /// </summary>
        internal override void Op(Int32[] col1, long[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int32 nullValue1 = fAllowNull1 ? _columns[0].NullValue.intValue : default(Int32);
                long nullValue2 = fAllowNull2 ? _columns[1].NullValue.longValue : default(long);
                Int16 resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Int16)((Int32)col1[i] / (long)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)((Int32)col1[i] / (long)col2[i]);

            }
        }
        /// <summary>
        /// Int32 by long into SByte. In an unchecked context 1000 / 4 = 250 becomes -6, the low 8
        /// bits.
        /// </summary>
        internal override void Op(Int32[] col1, long[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int32 nullValue1 = fAllowNull1 ? _columns[0].NullValue.intValue : default(Int32);
                long nullValue2 = fAllowNull2 ? _columns[1].NullValue.longValue : default(long);
                SByte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (SByte)((Int32)col1[i] / (long)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)((Int32)col1[i] / (long)col2[i]);

            }
        }
        /// <summary>
        /// Int32 by long into Byte. In an unchecked context -10 / 5 = -2 becomes 254, and 600 / 2 =
        /// 300 becomes 44.
        /// </summary>
        internal override void Op(Int32[] col1, long[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Boolean fAllowNull1 = _columns[0].AllowNull;
                Boolean fAllowNull2 = _columns[1].AllowNull;
                Int32 nullValue1 = fAllowNull1 ? _columns[0].NullValue.intValue : default(Int32);
                long nullValue2 = fAllowNull2 ? _columns[1].NullValue.longValue : default(long);
                Byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {

                    if ((fAllowNull1 && nullValue1 == col1[i]) ||
                        (fAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (Byte)((Int32)col1[i] / (long)col2[i]);


                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)((Int32)col1[i] / (long)col2[i]);

            }
        }
    }
}
