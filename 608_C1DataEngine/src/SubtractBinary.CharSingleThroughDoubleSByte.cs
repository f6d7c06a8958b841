/*
 * Subtracts one column array from another row by row and writes each difference into a result
 * array, with one Op overload for each pairing of left, right and result element types shown here.
 * Every overload reads the left operand from col1 and the right from col2, and fills
 * res[0..count). When the operation's _allowNull flag is set, each column's NullValue sentinel is
 * read once before the loop. Any row whose operand equals its column's sentinel receives the
 * result column's sentinel instead of a difference. Each loop re-reads _cancelled before every
 * row. Narrowing into integral results follows C# explicit casts, so fractions are dropped toward
 * zero.
 */
using System.Reflection;

namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// Computes res[i] = col1[i] - col2[i] in float arithmetic, with the char widened to its
        /// code point: 'A' (65) minus 2.5f gives 62.5f. count must not exceed the length of any of
        /// the three arrays or indexing throws; with count zero or negative no row is written.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            // _allowNull is the switch for the whole operation; when it is false the per-column
            // AllowNull flags are never read, and a value equal to a sentinel is subtracted like
            // any other number.
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                // A column that allows no nulls gets a placeholder of 0 that is never compared,
                // because the column1AllowNull guard in the row test short-circuits first; without
                // that guard a real char 0 would be taken for null.
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                float checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                // The result sentinel is fetched once rather than per row. It is written whenever
                // either operand matches its own column's sentinel, so a null on one side makes
                // the whole row null.
                float nullResult = this._resultColumn.NullValue.floatValue;
                // _cancelled is checked before each row, so a cancel takes effect at the next
                // element and leaves res[i..count) with whatever it held before.
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    // Matching is exact equality on the raw value: with a float sentinel of -1f in
                    // column 2, a value of -1f makes the row null while -0.999f is subtracted
                    // normally. Column 1 is tested first, and col2 is not examined when it
                    // matches.
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // Same arithmetic as the null-aware branch above, minus the per-row sentinel test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The difference is formed in float and only then converted, so 'A' (65) minus 0.25f gives
        /// 64.75f and then 64.75m; the decimal holds no more precision than the float did.
        /// Converting a float that is NaN, infinite or outside decimal's range throws
        /// OverflowException, which leaves the loop with earlier rows already written.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                float checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                // The result column here is decimal, so its sentinel is read as a decimal even
                // though both operands are char and float.
                decimal nullResult = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    // A row is null if column 1 allows nulls and matches its char sentinel, or
                    // column 2 allows nulls and matches its float sentinel; either alone is
                    // enough.
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same float-then-decimal conversion as above, including the OverflowException for
                // values decimal cannot hold.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// col2 is cast to char before the subtraction, which drops its fraction toward zero: 'd'
        /// (100) minus 3.9m becomes 100 - 3 = 97, stored as 97L. A decimal below 0 or above 65535
        /// cannot become a char, so that cast throws OverflowException. The two chars subtract as
        /// ints, so the difference stays within -65535 to 65535 and always fits a long.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                // The col2 sentinel is compared on the full decimal value, before any truncation:
                // with a sentinel of 5m, a value of 5.5m is not null even though it is subtracted
                // as 5.
                decimal checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.decimalValue : (decimal)0;
                long nullResult = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    // Row test as in the other overloads; only a row that passes it reaches the
                    // char cast of col2.
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - (char)col2[i];
                }
            }
            else
            {
                // Without the null test every col2 value goes through the char cast, sentinel
                // values included.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = col1[i] - (char)col2[i];
            }
        }
        /// <summary>
        /// Same truncating char cast of col2 as the long overload; the int difference of two chars
        /// is stored unchanged, so 'A' (65) minus 70.2m gives 65 - 70 = -5.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                decimal checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.decimalValue : (decimal)0;
                // The int sentinel of the result column stands in for every row where either input
                // is null.
                int nullResult = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - (char)col2[i];
                }
            }
            else
            {
                // Plain path: truncate col2 to char, subtract as int, store.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = col1[i] - (char)col2[i];
            }
        }
        /// <summary>
        /// The int difference of two chars is narrowed to short with an explicit cast. In-range
        /// differences keep their value: 'A' (65) minus 100m gives 65 - 100 = -35 as a short.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                decimal checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.decimalValue : (decimal)0;
                // Result sentinel read as a short, matching the res element type.
                short nullResult = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] - (char)col2[i]);
                }
            }
            else
            {
                // Same char cast of col2 and short narrowing as the null-aware branch.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (short)(col1[i] - (char)col2[i]);
            }
        }
        /// <summary>
        /// The char difference is narrowed to sbyte, whose range is -128 to 127: 'A' (65) minus 60m
        /// gives 5, and 'A' minus 100.8m gives 65 - 100 = -35.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                decimal checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.decimalValue : (decimal)0;
                // The sbyte sentinel is written for null rows without any conversion.
                sbyte nullResult = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] - (char)col2[i]);
                }
            }
            else
            {
                // Each row truncates col2 to char, subtracts as int and narrows to sbyte.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (sbyte)(col1[i] - (char)col2[i]);
            }
        }
        /// <summary>
        /// The char difference is narrowed to byte, range 0 to 255: 'z' (122) minus 22m gives 100,
        /// and 'z' minus 22.9m gives the same 100 because col2 is truncated to 22 first.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                decimal checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.decimalValue : (decimal)0;
                // Byte sentinel of the result column, used for rows where either operand is null.
                byte nullResult = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] - (char)col2[i]);
                }
            }
            else
            {
                // Unguarded path: every row goes through the char cast of col2 and the byte
                // narrowing.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (byte)(col1[i] - (char)col2[i]);
            }
        }
        /// <summary>
        /// Shifts character codes: 'c' (99) minus 2m gives 97, stored as 'a'. The int difference is
        /// cast back to char, so a difference within 0 to 65535 maps straight to that code point.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                decimal checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.decimalValue : (decimal)0;
                // Char sentinel of the result column; null rows get it as is.
                char nullResult = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] - (char)col2[i]);
                }
            }
            else
            {
                // Same code-point shift as the null-aware branch.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (char)(col1[i] - (char)col2[i]);
            }
        }
        /// <summary>
        /// col2 is truncated to char before the subtraction, so its fraction is gone before the int
        /// difference is widened to double: 'A' (65) minus 0.5m gives 65 - 0 = 65.0. Any int
        /// difference converts to double exactly.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                decimal checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.decimalValue : (decimal)0;
                // Double sentinel of the result column, written for null rows.
                double nullResult = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - (char)col2[i];
                }
            }
            else
            {
                // Same truncation of col2 and exact widening of the int difference to double.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = col1[i] - (char)col2[i];
            }
        }
        /// <summary>
        /// Works like the double overload: col2 is truncated to char, the chars subtract as int,
        /// and the int widens implicitly to float. Every difference in -65535 to 65535 is exact in
        /// float, e.g. 'A' (65) minus 3.7m gives 62f.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                decimal checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.decimalValue : (decimal)0;
                // Float sentinel of the result column.
                float nullResult = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - (char)col2[i];
                }
            }
            else
            {
                // Unguarded path, same truncate, subtract and widen steps.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = col1[i] - (char)col2[i];
            }
        }
        /// <summary>
        /// Here col2 is not cast to char: the char widens to decimal and the subtraction is exact
        /// decimal arithmetic, so 'A' (65) minus 0.5m gives 64.5m. It throws OverflowException only
        /// if col2 is so far below zero that 65535 minus it passes decimal.MaxValue.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                char checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.charValue : (char)0;
                decimal checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.decimalValue : (decimal)0;
                // Decimal sentinel of the result column.
                decimal nullResult = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // Exact decimal subtraction for every row, without the null test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The long operand is converted to double and the subtraction runs in double, so a long
        /// beyond 2^53 (9007199254740992) may be rounded before it is used. The cast to long then
        /// drops the fraction toward zero: 7.8 - 2 = 5.8 gives 5, and -7.8 - 2 = -9.8 gives -9, not
        /// -10.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                // The col1 sentinel is compared as a double with ==, so only an exactly equal
                // value marks the row null.
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                // The col2 sentinel is compared as a long against the raw long value, before any
                // conversion to double.
                long checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                // Long sentinel for the result column.
                long nullResult = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same double subtraction and truncating cast to long, for every row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to int: 10.75 - 3 = 7.75 gives 7, and -0.5 - 0 style
        /// fractions between -1 and 1 give 0.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                long checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                // Int sentinel of the result column.
                int nullResult = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Unguarded path: double subtraction, then truncation to int.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated straight to short: 300.5 - 1000 = -699.5 gives -699.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                long checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                // Short sentinel for null rows.
                short nullResult = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Every row is subtracted in double and truncated to short.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to sbyte: 100.9 - 3 = 97.9 gives 97, and -120.6 - 7 = -127.6
        /// gives -127.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                long checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                // Sbyte sentinel for null rows.
                sbyte nullResult = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same subtraction and sbyte truncation, with no null test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to byte: 260.2 - 5 = 255.2 gives 255, and any difference
        /// between 0 and 1 gives 0.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                long checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                // Byte sentinel of the result column.
                byte nullResult = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Unguarded path with the same truncation to byte.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference goes through ushort and then char: 70.5 - 5 = 65.5 becomes 65 as a
        /// ushort, which is 'A'.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                long checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                // Char sentinel of the result column.
                char nullResult = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (char)(ushort)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same double-to-ushort-to-char path for every row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (char)(ushort)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The subtraction already yields a double, so the cast changes nothing. Precision is that
        /// of double: 1e20 - 1 gives 1e20, because a difference of 1 is below the spacing of
        /// doubles at that size.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                long checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                // Double sentinel of the result column.
                double nullResult = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Plain double subtraction on every row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (double)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference is rounded to the nearest float: 16777218.0 - 1 = 16777217.0
        /// becomes 16777216f, because float keeps only 24 significant bits.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                long checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                // Float sentinel of the result column.
                float nullResult = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Double subtraction then float rounding, without the null test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference is converted to decimal, so 2.5 - 1 gives 1.5m. That conversion
        /// throws OverflowException when the difference is NaN, infinite or beyond decimal's range,
        /// and rows before it stay written.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                long checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                // Decimal sentinel for null rows.
                decimal nullResult = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Unguarded path, with the same possible OverflowException on conversion.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The int operand converts to double exactly, so only col1's own precision matters. The
        /// difference is truncated toward zero into long: -3.5 - 4 = -7.5 gives -7.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                // Exact double comparison against column 1's sentinel.
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                // Column 2's sentinel is an int and is compared with the raw int value.
                int checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                // Long sentinel for the result column.
                long nullResult = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Subtract in double and truncate into long for each row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to int: 100.99 - 1 = 99.99 gives 99.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                int checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                // Int sentinel for null rows.
                int nullResult = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same truncation into int, without the null test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to short: 1.5 - (-2) = 3.5 gives 3.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                int checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                // Short sentinel of the result column.
                short nullResult = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Unguarded path, truncating each double difference to short.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to sbyte: -120.7 - 5 = -125.7 gives -125.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                int checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                // Sbyte sentinel for null rows.
                sbyte nullResult = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Every row subtracted in double and truncated to sbyte.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to byte: 9.99 - 9 = 0.99 gives 0, so any difference under 1
        /// ends up as 0.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                int checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                // Byte sentinel of the result column.
                byte nullResult = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same truncation into byte for every row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference narrowed to ushort and then reinterpreted as char: 100.4 - 3 = 97.4
        /// gives 97, which is 'a'.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                int checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                // Char sentinel of the result column.
                char nullResult = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (char)(ushort)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same ushort-then-char conversion without the null test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (char)(ushort)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Every int is exact as a double, so the result carries only the rounding of the double
        /// subtraction itself; the cast is an identity.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                int checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                // Double sentinel for null rows.
                double nullResult = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Plain double subtraction for each row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (double)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference is rounded to float: 2.1 - 2 gives a double a little above 0.1,
        /// which rounds to 0.1f.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                int checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                // Float sentinel of the result column.
                float nullResult = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Double subtraction then rounding to float, for every row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference converts to decimal, e.g. 2.25 - 1 gives 1.25m; a NaN, infinite or
        /// out-of-range difference throws OverflowException.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                int checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                // Decimal sentinel for null rows.
                decimal nullResult = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Unguarded path with the same conversion to decimal.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The short operand widens exactly to double. The difference is truncated into long:
        /// 40000.6 - (-300) = 40300.6 gives 40300.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                // Exact double comparison against column 1's sentinel.
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                // Column 2's short sentinel is compared with the raw short value.
                short checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Long sentinel for the result column.
                long nullResult = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Subtract in double and truncate into long for every row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to int: 5.5 - 10 = -4.5 gives -4.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                short checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Int sentinel of the result column.
                int nullResult = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same truncation into int without the null test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to short: -1.9 - 30 = -31.9 gives -31.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                short checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Short sentinel for null rows.
                short nullResult = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Each row subtracted in double and truncated to short.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to sbyte: 20.5 - 120 = -99.5 gives -99.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                short checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Sbyte sentinel of the result column.
                sbyte nullResult = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Unguarded path truncating each difference to sbyte.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to byte: 200.8 - 50 = 150.8 gives 150.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                short checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Byte sentinel for null rows.
                byte nullResult = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same truncation into byte for every row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference narrowed through ushort to char: 65.9 - (-32) = 97.9 gives 97, which
        /// is 'a'.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                short checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Char sentinel of the result column.
                char nullResult = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (char)(ushort)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same ushort-then-char step without the null test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (char)(ushort)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// A short widens exactly to double, so the identity cast keeps the double difference as
        /// computed: 0.25 - 3 gives -2.75.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                short checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Double sentinel for null rows.
                double nullResult = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Plain double subtraction on every row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (double)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference is rounded to the nearest float: 1.0000000001 - 1 gives about
        /// 1e-10, kept as the nearest float to that value.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                short checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Float sentinel of the result column.
                float nullResult = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Double subtraction then float rounding, without the null test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Converts the double difference to decimal, so 7.75 - 2 gives 5.75m; NaN, infinite or
        /// out-of-range differences throw OverflowException.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                short checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Decimal sentinel for null rows.
                decimal nullResult = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Unguarded path with the same decimal conversion.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The sbyte operand widens exactly to double. The difference is truncated toward zero into
        /// long: 3.3 - (-100) = 103.3 gives 103.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                // Exact double comparison against column 1's sentinel.
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                // Column 2's sbyte sentinel is compared with the raw sbyte value.
                sbyte checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                // Long sentinel of the result column.
                long nullResult = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Subtract in double and truncate into long, for every row.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to int: -0.75 - 1 = -1.75 gives -1.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                sbyte checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                // Int sentinel for null rows.
                int nullResult = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same truncation into int without the null test.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to short: 1000.9 - 127 = 873.9 gives 873.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                sbyte checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                // Short sentinel of the result column.
                short nullResult = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Each row subtracted in double and truncated to short.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to sbyte: 50.5 - (-60) = 110.5 gives 110.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                sbyte checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                // Sbyte sentinel for null rows.
                sbyte nullResult = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Unguarded path truncating each difference to sbyte.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Double difference truncated to byte: 130.4 - (-5) = 135.4 gives 135.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool column1AllowNull = this._columns[0].AllowNull;
                bool column2AllowNull = this._columns[1].AllowNull;
                double checkNullNumeric1 = column1AllowNull ? this._columns[0].NullValue.doubleValue : (double)0;
                sbyte checkNullNumeric2 = column2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                // Byte sentinel of the result column.
                byte nullResult = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; ++i)
                {
                    if (column1AllowNull && checkNullNumeric1 == col1[i] || column2AllowNull && checkNullNumeric2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same subtraction and byte truncation for every row, with cancellation still
                // checked per element.
                for (int i = 0; i < count && !this._cancelled; ++i)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
    }
}
