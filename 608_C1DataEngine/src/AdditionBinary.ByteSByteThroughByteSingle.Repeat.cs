/*
 * Performs element-wise addition of a byte first-operand column with a second column of sbyte,
 * byte, char, double or float values, writing each sum into a result array of a numeric or char
 * type. Every Op overload follows one pattern: it adds col1[i] and col2[i] under C# numeric
 * promotion, casts the sum to the result element type and stores it in res[i] for rows 0 to
 * count-1. When the inherited _allowNull flag is set, a row whose operand equals its column's
 * NullValue sentinel gets the result column's sentinel instead of a sum. Both loops poll the
 * shared _cancelled flag on each row and stop early, leaving later result slots unwritten.
 */
using SmartAssembly.Attributes;
using System.Reflection;
namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Adds a byte column to an sbyte column into an sbyte result. col1, col2 and res must each
        /// hold at least count elements, or indexing throws IndexOutOfRangeException. A count of
        /// zero or less writes nothing.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            // With _allowNull set, each row is first tested against the input sentinels. Otherwise
            // the else branch adds every row, and a value equal to a column's NullValue is added
            // like any other number.
            if (_allowNull)
            {
                // The AllowNull flags and sentinels are read once before the loop, so the per-row
                // test only compares locals and never touches the column objects.
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                // A column that does not allow nulls gets a placeholder zero here. It is never
                // compared, because the hasNullCol flag short-circuits the test, so a real 0 in
                // such a column is still added rather than treated as null.
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte nullCol2 = hasNullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The result sentinel is read in the result element type, so a null row is stored
                // as the same kind of value as a computed row.
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    // Cancellation is polled on every row. Returning here leaves res from index i
                    // onward as it was, so after a cancelled run the array is only partly written.
                    if (_cancelled)
                        return;
                    // A row is null when either operand equals its own column's sentinel. For
                    // example, with col2's NullValue at -1 and col2[i] = -1, res[i] receives
                    // nullRes whatever col1[i] holds.
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // byte plus sbyte is computed as int, ranging from -128 up to 382, and is then
                    // narrowed. In an unchecked context, 100 + 50 = 150 keeps its low eight bits
                    // and is stored as -106.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                // The loop condition rechecks _cancelled before each row, which gives the same
                // early stop as the null-aware branch without any sentinel comparisons.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and sbyte columns into a byte result, using the byte result column's sentinel
        /// for null rows and the same cancellation rule as the sbyte-result overload.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte nullCol2 = hasNullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // nullRes is only read when _allowNull is set, so a result column whose NullValue
                // is never filled in is harmless on the plain path.
                byte nullRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // The int sum is narrowed to byte, so a negative sum wraps in an unchecked
                    // context: 10 + (-20) = -10 is stored as 246.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and sbyte columns into a char result, storing each sum as a UTF-16 code unit.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte nullCol2 = hasNullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // 65 + 1 = 66 stores 'B'. A negative sum wraps in an unchecked context, so 10
                    // + (-20) = -10 becomes code unit 65526.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and sbyte columns into a double result, with the result column's double
        /// sentinel marking null rows.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte nullCol2 = hasNullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double nullRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Every int sum from -128 to 382 is exactly representable as a double, so the
                    // cast only changes the type: 200 + (-3) = 197 gives 197.0.
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and sbyte columns into a float result, using the float result sentinel for
        /// null rows.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte nullCol2 = hasNullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Sums in the -128 to 382 range fit exactly in a float's 24-bit significand,
                    // so no rounding occurs.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and sbyte columns into a decimal result. The int-to-decimal conversion is
        /// exact and cannot overflow here.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte nullCol2 = hasNullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // For example, 5 + (-7) = -2 is stored as -2m.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds two byte columns into a long result. Both sentinels are bytes, so each comparison
        /// is a plain byte equality.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                byte nullCol2 = hasNullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Two bytes are promoted to int before adding, so the sum ranges from 0 to 510
                    // and widens to long without change.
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
        /// <summary>
        /// Adds two byte columns into an int result. The int sum needs no narrowing.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                byte nullCol2 = hasNullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // The sum is already an int, so the cast has no effect: 255 + 255 = 510.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds two byte columns into a short result.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                byte nullCol2 = hasNullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // The largest sum, 255 + 255 = 510, fits in short's range, so the narrowing
                    // never changes a value.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds two byte columns into an sbyte result. Sums above 127 do not fit the result type.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                byte nullCol2 = hasNullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // In an unchecked context, 100 + 100 = 200 keeps its low eight bits and
                    // becomes -56.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds two byte columns into a byte result. The addition happens in int, so the sum exists
        /// in full before narrowing.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                byte nullCol2 = hasNullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // 200 + 100 = 300 is truncated to its low eight bits, 44, in an unchecked
                    // context. Sums up to 255 pass through unchanged.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds two byte columns into a char result.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                byte nullCol2 = hasNullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Sums from 0 to 510 all fit in char, so each becomes that code unit: 65 + 1 =
                    // 66 gives 'B'.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds two byte columns into a double result.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                byte nullCol2 = hasNullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nullRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Every sum from 0 to 510 is exact in double, so 7 + 8 = 15 gives 15.0.
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds two byte columns into a float result. Every possible sum is exactly representable.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                byte nullCol2 = hasNullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // For example, 255 + 1 = 256 gives 256f.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds two byte columns into a decimal result. The int-to-decimal conversion is exact for
        /// every sum.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                byte nullCol2 = hasNullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // For example, 0 + 0 = 0 gives 0m, unless a nullable column's sentinel is 0,
                    // in which case the row takes nullRes above instead.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds a byte column to a char column into a long result. The char operand contributes its
        /// UTF-16 code unit value.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                // The char sentinel is compared by code unit, so only the exact same character
                // marks a null row.
                char nullCol2 = hasNullCol2 ? _columns[1].NullValue.charValue : (char)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // byte plus char is computed as int, ranging from 0 to 255 + 65535 = 65790.
                    // 'A' (65) + 1 = 66 widens to 66L.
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
        /// <summary>
        /// Adds byte and char columns into an int result. The int sum needs no narrowing.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                char nullCol2 = hasNullCol2 ? _columns[1].NullValue.charValue : (char)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // The cast is to the sum's own type, so 10 + 'a' (97) = 107 is stored as 107.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and char columns into a short result. Sums above 32767 do not fit.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                char nullCol2 = hasNullCol2 ? _columns[1].NullValue.charValue : (char)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // In an unchecked context, 10 + 40000 = 40010 wraps to 40010 - 65536 = -25526.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and char columns into an sbyte result.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                char nullCol2 = hasNullCol2 ? _columns[1].NullValue.charValue : (char)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Only the low eight bits of the int sum are kept in an unchecked context: 1 +
                    // 200 = 201 is stored as -55.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and char columns into a byte result.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                char nullCol2 = hasNullCol2 ? _columns[1].NullValue.charValue : (char)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // 1 + 300 = 301 keeps its low eight bits and is stored as 45 in an unchecked
                    // context.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and char columns into a char result, with the result column's char sentinel
        /// marking null rows.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                char nullCol2 = hasNullCol2 ? _columns[1].NullValue.charValue : (char)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Sums above 65535 wrap in an unchecked context: 255 + 65535 = 65790 becomes
                    // code unit 254. Smaller sums are stored unchanged.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and char columns into a double result.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                char nullCol2 = hasNullCol2 ? _columns[1].NullValue.charValue : (char)0;
                double nullRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Every sum from 0 to 65790 is exact in double, for example 1 + 'A' (65) =
                    // 66.0.
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and char columns into a float result.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                char nullCol2 = hasNullCol2 ? _columns[1].NullValue.charValue : (char)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Sums up to 65790 are below 2^24, so each converts to float exactly.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and char columns into a decimal result. The int-to-decimal conversion is
        /// exact.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                char nullCol2 = hasNullCol2 ? _columns[1].NullValue.charValue : (char)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // For example, 200 + 'z' (122) = 322 gives 322m.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds a byte column to a double column into a long result. The byte is promoted to
        /// double, so the sum is a double before the cast.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                // The double sentinel is matched with ==, so only an exactly equal value marks a
                // null row: 1.0000001 does not match a sentinel of 1.0.
                double nullCol2 = hasNullCol2 ? _columns[1].NullValue.doubleValue : (double)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // The double-to-long cast truncates toward zero: 3 + 2.9 = 5.9 gives 5, and 3
                    // + (-7.5) = -4.5 gives -4.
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
        /// <summary>
        /// Adds byte and double columns into an int result, truncating each double sum toward zero.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullCol2 = hasNullCol2 ? _columns[1].NullValue.doubleValue : (double)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // For example, 1 + 0.999 = 1.999 gives 1. In an unchecked context, a NaN or
                    // out-of-range sum leaves the converted value unspecified by the language.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and double columns into a short result. Only sums within -32768 to 32767 after
        /// truncation convert predictably.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullCol2 = hasNullCol2 ? _columns[1].NullValue.doubleValue : (double)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // For example, 100 + (-0.5) = 99.5 truncates to 99.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and double columns into an sbyte result.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullCol2 = hasNullCol2 ? _columns[1].NullValue.doubleValue : (double)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // The double sum is truncated toward zero: 10 + 0.99 = 10.99 gives 10. Sums
                    // beyond -128 to 127 fall outside sbyte's range.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and double columns into a byte result.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullCol2 = hasNullCol2 ? _columns[1].NullValue.doubleValue : (double)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // 200 + 55.5 = 255.5 truncates to 255, the largest byte. A sum of 256 or more,
                    // or a negative one below -1, lies outside the byte range.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and double columns into a char result. The truncated sum becomes a UTF-16 code
        /// unit.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullCol2 = hasNullCol2 ? _columns[1].NullValue.doubleValue : (double)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // 64 + 1.7 = 65.7 truncates to 65, stored as 'A'.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and double columns into a double result. Here the cast is an identity
        /// conversion.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullCol2 = hasNullCol2 ? _columns[1].NullValue.doubleValue : (double)0;
                double nullRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // For example, 1 + 0.25 = 1.25 is stored unchanged. An infinity or NaN in col2
                    // carries through to the result.
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and double columns into a float result, rounding each double sum to the
        /// nearest float.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullCol2 = hasNullCol2 ? _columns[1].NullValue.doubleValue : (double)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // 0 + 0.1 rounds to the float nearest 0.1, about 0.100000001. A double sum
                    // beyond float's range becomes an infinity.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds byte and double columns into a decimal result. Unlike the integral casts, this
        /// conversion can throw.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullCol2 = hasNullCol2 ? _columns[1].NullValue.doubleValue : (double)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // The double-to-decimal conversion throws OverflowException for NaN, an
                    // infinity, or a magnitude beyond decimal's range, whether or not the context
                    // is checked. For example, 1 + 2.5 gives 3.5m.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adds a byte column to a float column into a long result. The byte is promoted to float,
        /// exactly, before adding.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                // The float sentinel is compared with ==, so a col2 value differing from it in any
                // bit of its value is treated as data.
                float nullCol2 = hasNullCol2 ? _columns[1].NullValue.floatValue : (float)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // The float sum is truncated toward zero: 2 + 1.5f = 3.5f gives 3L.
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
        /// <summary>
        /// Adds byte and float columns into an int result. It follows the same null and
        /// cancellation rules as every other overload here.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool hasNullCol1 = _columns[0].AllowNull;
                bool hasNullCol2 = _columns[1].AllowNull;
                byte nullCol1 = hasNullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
                // When col2 does not allow nulls, this zero is never compared, so a 0f in col2 is
                // added as an ordinary value.
                float nullCol2 = hasNullCol2 ? _columns[1].NullValue.floatValue : (float)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((hasNullCol1 && nullCol1 == col1[i]) || (hasNullCol2 && nullCol2 == col2[i]))
                    {
                        res[i] = nullRes;
                        continue;
                    }
                    // Truncation is toward zero for negative sums too: 250 + (-260.75f) = -10.75f
                    // gives -10.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
    }
}
