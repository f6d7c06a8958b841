using System.Reflection;
using C1.DataEngine;

namespace C1.DataEngine
{
    /// <summary>
    /// Each Op overload adds one combination of input element types and writes one result type.
    /// This region takes a long first column and a byte, char, double or float second column.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        #region long
        /// <summary>
        /// Adds a long column and a byte column row by row into a long column, putting the result
        /// column's marker in any row where either input holds its column's marker.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            // When _allowNull is false, no row is tested for markers. A value equal to a column's
            // marker is added like any other number.
            if (_allowNull)
            {
                // _columns[0] describes col1 and _columns[1] describes col2; this pairing must
                // hold for the marker tests to look at the right array. Both flags and markers are
                // read once per call, so changes made during the loop are not seen.
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                // When the column has no marker, the default is only a placeholder; the test in
                // the loop never reads it.
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.byteValue : default(byte);
                // Read even when neither input allows missing values. Whenever _allowNull is set,
                // the result column must provide a long marker.
                var nullRes = _resultColumn.NullValue.longValue;

                // _cancelled is checked before each row. When it becomes true the loop stops, and
                // res keeps its previous contents from that row to count - 1. If count is 0 or
                // less, nothing is written. col1, col2 and res must each hold at least count
                // elements, or the call throws after filling the rows before the short array's
                // end.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The && short-circuits, so when a column allows no missing values its
                    // placeholder marker is never compared. A real 0 in that column is then added,
                    // not treated as missing. One matching input is enough to mark the row
                    // missing.
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The byte widens to long. In an unchecked context (the C# default) overflow
                    // wraps: long.MaxValue + 1 gives long.MinValue.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        internal override void Op(long[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullRes = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The sum is computed in long and the cast keeps its low 32 bits: 2147483647 +
                    // 1 gives -2147483648.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullRes = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The cast keeps the low 16 bits of the long sum: 32767 + 1 gives -32768.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullRes = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The cast keeps the low 8 bits as a signed value: 100 + 100 = 200 gives -56.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullRes = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The cast keeps the low 8 bits: 250 + 10 = 260 gives 4.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullRes = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The cast keeps the low 16 bits as a UTF-16 code unit: 65 + 1 gives 'B', and
                    // 65536 + 65 also gives 'A'.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullRes = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The long sum converts implicitly to double and is exact only up to 2^53 in
                    // magnitude.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        internal override void Op(long[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullRes = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The long sum converts implicitly to float and is exact only up to 2^24:
                    // 16777217 + 0 gives 16777216f.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullRes = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The sum is done in long first, so it can wrap before the exact
                    // long-to-decimal conversion: long.MaxValue + 1 gives -9223372036854775808m.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The char input takes part as its UTF-16 code, 0..65535: 10 + 'A' = 75.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                // The char column's marker is compared as a code unit against each char.
                var null2 = hasNulls2 ? _columns[1].NullValue.charValue : default(char);
                var nullRes = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        internal override void Op(long[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.charValue : default(char);
                var nullRes = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The char widens to long and the cast keeps the low 32 bits of the sum.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.charValue : default(char);
                var nullRes = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The cast keeps the low 16 bits: 32767 + 'A' wraps to a negative short.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.charValue : default(char);
                var nullRes = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The cast keeps the low 8 bits as a signed value, so any sum above 127 wraps.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.charValue : default(char);
                var nullRes = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The cast keeps the low 8 bits: 200 + 'A' = 265 gives 9.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.charValue : default(char);
                var nullRes = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The cast keeps the low 16 bits: 10 + 'A' = 75 gives 'K'.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.charValue : default(char);
                var nullRes = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The long sum converts to double exactly up to 2^53.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        internal override void Op(long[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.charValue : default(char);
                var nullRes = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The long sum converts to float exactly only up to 2^24.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.charValue : default(char);
                var nullRes = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The long sum can wrap before the exact conversion to decimal.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The long is converted to double before adding, so values above 2^53 lose low bits:
        /// 9007199254740993 + 0.0 gives 9007199254740992. The cast truncates toward zero (3 + 0.9
        /// gives 3). In an unchecked context, a NaN or out-of-range sum gives an unspecified long.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                // The double column's marker is compared with == against each double, so both the
                // NaN and zero rules apply.
                var null2 = hasNulls2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullRes = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The marker is matched with ==, so a NaN marker in the double column never
                    // matches any row. A marker of 0.0 matches both 0.0 and -0.0, because they
                    // compare equal.
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullRes = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Truncation toward zero: -3 + 0.5 = -2.5 gives -2. A sum beyond int's range
                    // or NaN gives an unspecified value.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullRes = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Truncation toward zero happens first; a sum beyond short's range gives an
                    // unspecified value, not a wrapped one.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullRes = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A sum outside -128..127 gives an unspecified sbyte in an unchecked context.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullRes = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Truncation toward zero happens before the byte range applies: 2 + 0.9 gives
                    // 2. A negative sum, a sum above 255 or NaN gives an unspecified byte in an
                    // unchecked context. This does not wrap like the integer-only overloads.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero to a 16-bit unsigned value and stored as a
        /// UTF-16 code unit: 64 + 1.5 = 65.5 gives 65, which is 'A'. A sum outside 0..65535 or a
        /// NaN sum gives an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullRes = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullRes = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The sum is already a double, so the cast changes nothing.
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullRes = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The double sum is rounded to the nearest float, and sums beyond float's
                    // range become infinity.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Converting the double sum to decimal throws OverflowException when the sum is NaN, an
        /// infinity or outside decimal's range, even in an unchecked context. One such row ends the
        /// whole call, and rows before it are already written.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullRes = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // This line throws for NaN, infinity or a sum beyond decimal's range.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The long is converted to float before adding, so it is exact only up to 2^24: 16777217 +
        /// 0f becomes 16777216. The cast to long then truncates toward zero, so 5 + (-7.5f) = -2.5
        /// gives -2.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.floatValue : default(float);
                var nullRes = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Same marker rule as the double column: a NaN float marker never matches, and
                    // 0f matches -0f.
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The float sum is truncated toward zero; NaN or a sum beyond long's range
                    // gives an unspecified value.
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.floatValue : default(float);
                var nullRes = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Truncation toward zero from the float sum; a long above 2^24 may already be
                    // rounded before the add.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.floatValue : default(float);
                var nullRes = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The float sum is truncated; sums outside short's range are unspecified.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.floatValue : default(float);
                var nullRes = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The float sum is truncated; sums outside -128..127 are unspecified.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(long[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.floatValue : default(float);
                var nullRes = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The float sum is truncated; sums outside 0..255 or NaN give an unspecified
                    // byte.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Same conversion as the double case, but the addition is done in float: 64 + 1.5f gives
        /// 'A'. A long above 2^24 is rounded before the add.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.floatValue : default(float);
                var nullRes = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The addition happens in float before the result is widened, so the stored double only
        /// has float precision: 16777217 + 0f gives 16777216, not 16777217.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.floatValue : default(float);
                var nullRes = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The float sum widens exactly to double, but it carries float's rounding.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        internal override void Op(long[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var hasNulls1 = _columns[0].AllowNull;
                var hasNulls2 = _columns[1].AllowNull;
                var null1 = hasNulls1 ? _columns[0].NullValue.longValue : default(long);
                var null2 = hasNulls2 ? _columns[1].NullValue.floatValue : default(float);
                var nullRes = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((hasNulls1 && null1 == col1[i])|| 
                        (hasNulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The sum is already a float, so the cast changes nothing.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
    }
}
