using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Multiplies two columns row by row, with one overload for each combination of left, right and
    /// result element type. Every overload has the same two paths. The null-aware path writes the
    /// result column's marker wherever either input holds its own column's marker. The plain path
    /// multiplies every row. Both paths check _cancelled before each row.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// The char is promoted to float exactly, because every value 0..65535 is representable in
        /// float. Only the product itself is rounded to float precision.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {

            // When _allowNull is false no marker is tested, so marker values in the inputs are
            // multiplied like ordinary values.
            if (_allowNull)
            {
                // _columns[0] describes col1 and _columns[1] describes col2, and each column's own
                // marker is tested against its own array. Swapping the order would compare each
                // value with the wrong marker.
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                // The 0 used when a column disallows nulls is never compared. The &&
                // short-circuits first, so a genuine zero in that column is never taken for null.
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                float null2 = nullCheck2 ? _columns[1].NullValue.floatValue : 0;
                // The result marker is read once before the loop, so changing the result column's
                // marker during the run does not affect rows already in progress.
                float resultNull = _resultColumn.NullValue.floatValue;
                // Rows from the cancellation point onward are left as they were in res. count must
                // not exceed the length of col1, col2 or res, or the loop throws
                // IndexOutOfRangeException. A count of 0 writes nothing.
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    // A null in either input wins over the product, so the product is never
                    // computed for that row.
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = col1[r] * col2[r];
                }
            }
            else
            {
                // In this branch every row in 0..count is written with the product unless
                // cancellation stops the loop first.
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = col1[r] * col2[r];
            }
        }
        /// <summary>
        /// The product is formed in float and only then converted, so the decimal result carries
        /// float precision, not decimal precision. A NaN, infinite or out-of-range float product
        /// throws OverflowException on the conversion to decimal.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                float null2 = nullCheck2 ? _columns[1].NullValue.floatValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                // Same row rule as the float result. The float product must convert to decimal, so
                // NaN or infinity throws here only for rows that are not null.
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                        res[r] = (decimal)(col1[r] * col2[r]);
                }
            }
            else
            {
                // With no marker checks every row is converted, so one NaN or infinite product
                // throws and leaves the rows after it unwritten.
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (decimal)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The product is formed in decimal, so the fraction of col2 is kept, then cut to long.
        /// For example, 300 and 2.9m give 870.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                decimal null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    // Decimal equality compares values, so 1.0m and 1.00m both match a marker of 1m.
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (long)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (long)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The int product can exceed int.MaxValue. In an unchecked context 65535 * 65535 wraps to
        /// -131071; in a checked context it throws OverflowException.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                decimal null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (int)(long)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (int)(long)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The int product is cut to 16 bits. In an unchecked context 300 * 200 = 60000 is stored
        /// as -5536; in a checked context it throws OverflowException.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                decimal null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (short)(long)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (short)(long)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The int product is cut to 8 signed bits. In an unchecked context 20 * 10 = 200 is stored
        /// as -56.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                decimal null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (sbyte)(long)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (sbyte)(long)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The int product is cut to 8 unsigned bits. In an unchecked context 20 * 20 = 400 is
        /// stored as 144.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                decimal null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (byte)(long)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (byte)(long)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The int product is cut to 16 unsigned bits. In an unchecked context 300 * 300 = 90000 is
        /// stored as 24464.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                decimal null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (char)(long)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (char)(long)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The product is formed in decimal and then converted to double, so 3 and 2.5m give 7.5.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                decimal null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (double)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (double)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The int product is rounded to float, which holds integers exactly only up to 2^24. For
        /// example, 4097 * 4097 = 16785409 is stored as 16785408.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                decimal null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (float)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (float)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The product is formed in decimal, so the fraction of col2 is kept: 3 and 2.5m give 7.5.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                char null1 = nullCheck1 ? _columns[0].NullValue.charValue : (char)0;
                decimal null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                        res[r] = col1[r] * col2[r];
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = col1[r] * col2[r];
            }
        }
        /// <summary>
        /// The long is promoted to double before multiplying, so values beyond 2^53 lose precision.
        /// For example, 9007199254740993 becomes 9007199254740992. The cast to long truncates
        /// toward zero, so 2.5 * 3 = 7.5 gives 7 and -7.5 gives -7. A product outside the long
        /// range gives an unspecified value in an unchecked context and throws OverflowException in
        /// a checked one.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                // Double markers are matched with ==. A marker of 0.0 therefore also matches -0.0,
                // and a NaN marker matches no row at all.
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                long null2 = nullCheck2 ? _columns[1].NullValue.longValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    // The left column is tested first and || short-circuits, so a null row in col1
                    // never reads the marker test for col2.
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (long)(col1[r] * col2[r]);
                }
            }
            else
            {
                // Every row is truncated into long, including rows that hold a marker value,
                // because no marker is tested on this path.
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (long)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The double product is truncated toward zero and then must fit int. Beyond that range the
        /// value is unspecified when unchecked, or an OverflowException is thrown when checked.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                long null2 = nullCheck2 ? _columns[1].NullValue.longValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (int)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (int)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The double product is truncated toward zero into short. For example, 2.5 * 3 gives 7.
        /// Products outside -32768..32767 follow the same unchecked and checked rules as the long
        /// case.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                long null2 = nullCheck2 ? _columns[1].NullValue.longValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (short)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (short)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The double product is truncated toward zero into sbyte, so only -128..127 is kept
        /// reliably. For example, 2.5 * 50 = 125 fits.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                long null2 = nullCheck2 ? _columns[1].NullValue.longValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (sbyte)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (sbyte)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The double product is truncated toward zero into byte. A small negative product such as
        /// -0.5 * 1 becomes 0, while -1.5 * 1 becomes -1, which is out of range.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                long null2 = nullCheck2 ? _columns[1].NullValue.longValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (byte)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (byte)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The double product is truncated toward zero into char. Only 0..65535 is kept reliably.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                long null2 = nullCheck2 ? _columns[1].NullValue.longValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (char)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (char)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The cast is a no-op here because the product is already double. The result is the exact
        /// double product of the promoted long.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                long null2 = nullCheck2 ? _columns[1].NullValue.longValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (double)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (double)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The double product is rounded to float. Magnitudes beyond float's range become infinity
        /// rather than throwing.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                long null2 = nullCheck2 ? _columns[1].NullValue.longValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (float)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (float)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The conversion from double to decimal throws OverflowException for NaN, infinity, or
        /// magnitudes beyond decimal's range. In such a case the loop stops partway, with earlier
        /// rows already written.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                long null2 = nullCheck2 ? _columns[1].NullValue.longValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    // Rows matching a marker skip the conversion, so a NaN marker value never
                    // reaches decimal on this path.
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                        res[r] = (decimal)(col1[r] * col2[r]);
                }
            }
            else
            {
                // Every product is converted, so a single NaN or infinite product throws and stops
                // the loop at that row.
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (decimal)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// Every int converts to double exactly, so only the product and the final cast can round.
        /// The cast to long truncates toward zero.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                int null2 = nullCheck2 ? _columns[1].NullValue.intValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (long)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (long)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The double product is truncated toward zero into int. For example, 1.5 * 5 = 7.5 gives
        /// 7.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                int null2 = nullCheck2 ? _columns[1].NullValue.intValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (int)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (int)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                int null2 = nullCheck2 ? _columns[1].NullValue.intValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (short)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (short)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                int null2 = nullCheck2 ? _columns[1].NullValue.intValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (sbyte)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (sbyte)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                int null2 = nullCheck2 ? _columns[1].NullValue.intValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (byte)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (byte)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                int null2 = nullCheck2 ? _columns[1].NullValue.intValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (char)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (char)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// Both operands are exact in double, so the stored value is the rounded double product.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                int null2 = nullCheck2 ? _columns[1].NullValue.intValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (double)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (double)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The product is rounded from double to float. Products too large for float become
        /// infinity.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                int null2 = nullCheck2 ? _columns[1].NullValue.intValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (float)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (float)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The conversion to decimal throws OverflowException for NaN, infinity, or out-of-range
        /// products.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                int null2 = nullCheck2 ? _columns[1].NullValue.intValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                        res[r] = (decimal)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (decimal)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// Every short converts to double exactly. Loss can come only from the product and the
        /// truncating cast to long.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                short null2 = nullCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (long)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (long)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                short null2 = nullCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (int)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (int)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                short null2 = nullCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (short)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (short)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                short null2 = nullCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (sbyte)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (sbyte)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                short null2 = nullCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (byte)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (byte)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                short null2 = nullCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (char)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (char)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                short null2 = nullCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (double)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (double)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                short null2 = nullCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (float)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (float)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                short null2 = nullCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                        res[r] = (decimal)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (decimal)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// Every sbyte converts to double exactly. Loss can come only from the product and the
        /// truncating cast to long.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                sbyte null2 = nullCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (long)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (long)(col1[r] * col2[r]);
            }
        }
        internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                sbyte null2 = nullCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (int)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (int)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The product is truncated toward zero into short. For example, -2.5 * 3 = -7.5 gives -7.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                sbyte null2 = nullCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (short)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (short)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The product is truncated toward zero into sbyte. For example, 1.5 * 100 = 150 is outside
        /// -128..127, so its stored value is unspecified when unchecked.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                sbyte null2 = nullCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (sbyte)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (sbyte)(col1[r] * col2[r]);
            }
        }
        /// <summary>
        /// The product is truncated toward zero into byte. Any product at or below -1 is outside
        /// the byte range.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool nullCheck1 = _columns[0].AllowNull;
                bool nullCheck2 = _columns[1].AllowNull;
                double null1 = nullCheck1 ? _columns[0].NullValue.doubleValue : (double)0;
                sbyte null2 = nullCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count && !_cancelled; r++)
                {
                    if ((nullCheck1 && null1 == col1[r]) || (nullCheck2 && null2 == col2[r])) res[r] = resultNull;
                    else
                     res[r] = (byte)(col1[r] * col2[r]);
                }
            }
            else
            {
                for (int r = 0; r < count && !_cancelled; r++)
                    res[r] = (byte)(col1[r] * col2[r]);
            }
        }
    }
}
