using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
#pragma warning disable 1591

    /// <summary>
    /// Subtracts the second operand column from the first, row by row, into a result column whose
    /// element type is fixed by the overload chosen. Every overload has the same two paths. With
    /// _allowNull set, a row whose operand equals its column's null marker gets the result column's
    /// marker instead of a difference. Otherwise every row is subtracted. Both paths stop at the
    /// first row where _cancelled is seen set.
    /// </summary>
#if REPEATED_MEMBER
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
#endif
    internal partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// Only the first count entries are read and written, so col1, col2 and res must each hold
        /// at least count elements or indexing throws IndexOutOfRangeException. A count of zero or
        /// less writes nothing. col2 is always subtracted from col1. The short is promoted to int
        /// before subtracting, and the int difference converts to decimal exactly: 7 - (short)10
        /// gives -3m.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
        {
            // When this is false, marker values get no special treatment. A row holding a column's
            // marker is subtracted like any other number, and the result is never set to the
            // result marker.
            if (_allowNull)
            {
                // _columns[0] describes col1 and _columns[1] describes col2. Swapping them would
                // test each array against the other column's marker.
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                // The 0 fallback is never compared, because every test below is guarded by the
                // matching AllowNull flag. Without that guard, a genuine zero in a column that
                // allows no nulls would become a null result.
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.shortValue : 0;
                // The markers are read once before the loop, not per row, so a marker changed
                // while the loop runs has no effect on this call.
                var resNullVal = _resultColumn.NullValue.decimalValue;
                // _cancelled is checked before each row. After a cancel, the rows already written
                // keep their results and the rest of res keeps whatever it held before. The method
                // returns nothing that tells the caller where it stopped.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so one operand holding its marker is enough to
                    // make the row null. The other operand is then not used.
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // Same arithmetic as the null path, with no marker checks.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// The difference is computed in int and only then widened to long, so the long column
        /// receives an int-range value: 100 - (sbyte)-28 gives 128L.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                // The sbyte marker and col2[i] are both promoted to int for the comparison, so a
                // marker of -1 matches only an sbyte of -1.
                var nullValB = nullValBAllowed ? _columns[1].NullValue.sbyteValue : 0;
                var resNullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// Both operands are promoted to int, so the difference needs no cast: 5 - (sbyte)-3 gives
        /// 8.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.sbyteValue : 0;
                var resNullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// Unless overflow checking is turned on for the build, the (short) cast keeps only the low
        /// 16 bits. 1000 - (sbyte)5 gives 995 unchanged, while 40000 - 0 gives -25536.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.sbyteValue : 0;
                var resNullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// The (sbyte) cast keeps the low 8 bits in an unchecked context: 20 - (sbyte)3 gives 17,
        /// while 130 - 0 gives -126.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.sbyteValue : 0;
                var resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// The (byte) cast keeps the low 8 bits in an unchecked context, so negative differences
        /// wrap: 3 - (sbyte)5 gives 254, and 300 - 0 gives 44.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.sbyteValue : 0;
                var resNullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.sbyteValue : 0;
                var resNullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Every int difference fits exactly in a double's 53-bit mantissa, so no rounding occurs:
        /// 10 - (sbyte)-5 gives 15.0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.sbyteValue : 0;
                var resNullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// The int difference is rounded to the nearest float, so magnitudes above 16,777,216 can
        /// lose their lowest digits: 16777217 - 0 gives 16777216f.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.sbyteValue : 0;
                var resNullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// The int difference converts to decimal exactly: 3 - (sbyte)4 gives -1m.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.sbyteValue : 0;
                var resNullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// A byte is always 0 to 255, so it can lower col1 by at most 255: 0 - (byte)255 gives
        /// -255L.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                // The byte marker lies in 0 to 255, so only col2 values in that range can match,
                // which is every byte.
                var nullValB = nullValBAllowed ? _columns[1].NullValue.byteValue : 0;
                var resNullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// Both operands are promoted to int before subtracting: 10 - (byte)20 gives -10.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.byteValue : 0;
                var resNullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// The (short) cast keeps the low 16 bits in an unchecked context: 32767 - (byte)0 stays
        /// 32767, while 32768 - (byte)0 gives -32768.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.byteValue : 0;
                var resNullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// The (sbyte) cast keeps the low 8 bits in an unchecked context: 128 - (byte)0 gives -128.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.byteValue : 0;
                var resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// The (byte) cast keeps the low 8 bits in an unchecked context: 255 - (byte)0 stays 255,
        /// while 0 - (byte)1 gives 255.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.byteValue : 0;
                var resNullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// The difference's low 16 bits become the code unit: 100 - (byte)3 gives 'a' (97).
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.byteValue : 0;
                var resNullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// The int difference is exact in double: 1 - (byte)2 gives -1.0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.byteValue : 0;
                var resNullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// The int difference is rounded to float, which is exact up to 16,777,216 in magnitude.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.byteValue : 0;
                var resNullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// The int difference converts to decimal exactly: 256 - (byte)255 gives 1m.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.byteValue : 0;
                var resNullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// The char contributes its UTF-16 code unit as an int: 100 - 'A' gives 35L.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                // The char marker is compared by code unit, so only the identical character
                // matches.
                var nullValB = nullValBAllowed ? _columns[1].NullValue.charValue : 0;
                var resNullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// The char is promoted to int, so the result can be negative: 0 - 'A' gives -65.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.charValue : 0;
                var resNullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.charValue : 0;
                var resNullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// The (sbyte) cast keeps the low 8 bits in an unchecked context: 200 - 'A' gives 135,
        /// stored as -121.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.charValue : 0;
                var resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// The (byte) cast keeps the low 8 bits in an unchecked context: 'A' (65) subtracted from 0
        /// gives -65, stored as 191.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.charValue : 0;
                var resNullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The low 16 bits of the difference become the result code unit: 200 - 'g' (103) gives 'a'
        /// (97).
        /// </summary>
        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.charValue : 0;
                var resNullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Code unit arithmetic is exact in double: 100 - 'A' gives 35.0.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.charValue : 0;
                var resNullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The difference stays within int range and is rounded to float only beyond 16,777,216 in
        /// magnitude.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.charValue : 0;
                var resNullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The code-unit difference converts to decimal exactly: 65 - 'A' gives 0m.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.charValue : 0;
                var resNullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The int is widened to double, the subtraction happens in double, and (long) then drops
        /// the fraction toward zero: 5 - 2.7 = 2.3 gives 2, and 5 - 7.5 = -2.5 gives -2.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                // The double marker is matched with ==, so only an equal value counts: 1.0000001
                // does not match a marker of 1.0.
                var nullValB = nullValBAllowed ? _columns[1].NullValue.doubleValue : 0;
                var resNullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// (int) truncates the double difference toward zero: 10 - 0.9 = 9.1 gives 9.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.doubleValue : 0;
                var resNullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The double difference is truncated toward zero and then stored as short: 10 - 0.5 = 9.5
        /// gives 9.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.doubleValue : 0;
                var resNullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncation goes toward zero for negatives too: 0 - 3.9 = -3.9 gives -3.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.doubleValue : 0;
                var resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The fraction is dropped before storing: 10 - 2.5 = 7.5 gives 7.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.doubleValue : 0;
                var resNullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The double goes to ushort first, dropping the fraction, and that code unit becomes the
        /// char: 65 - 0.5 = 64.5 gives 64, which is '@'.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.doubleValue : 0;
                var resNullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (char)(ushort)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(ushort)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The int operand widens to double exactly, so only the double subtraction itself rounds:
        /// 1 - 0.1 gives the double nearest 0.9.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.doubleValue : 0;
                var resNullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The difference is computed in double and rounded to float once, at the store: 1 - 0.1
        /// gives 0.9f.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var nullValAllowed = _columns[0].AllowNull;
                var nullValBAllowed = _columns[1].AllowNull;
                var nullVal = nullValAllowed ? _columns[0].NullValue.intValue : 0;
                var nullValB = nullValBAllowed ? _columns[1].NullValue.doubleValue : 0;
                var resNullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (nullValAllowed && col1[i] == nullVal || nullValBAllowed && col2[i] == nullValB)
                        res[i] = resNullVal;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }
    }
}

#pragma warning restore 1591
