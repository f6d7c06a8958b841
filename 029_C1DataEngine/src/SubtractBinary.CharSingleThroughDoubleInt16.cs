/*
 * Subtracts a second column from a first column row by row and writes each difference into a
 * result array whose element type the overload selects. The first column is char or double; the
 * second is float, decimal, long, int or short. Each overload reads the inherited _allowNull flag
 * once. When it is set, a row whose operand equals its column's null sentinel gets the result
 * column's sentinel instead of a difference; otherwise a plain loop subtracts every row. Only
 * indexes 0 to count-1 are read or written, so all three arrays must hold at least count items.
 */
using SmartAssembly.Attributes;
using System.Reflection;
namespace C1.DataEngine
{
    /// <summary>
    /// Every Op overload here relies on inherited state that must be in place before any call.
    /// _allowNull picks the sentinel-aware loop, _columns[0] and _columns[1] describe the left and
    /// right operands in that order, and _resultColumn supplies the value written for null rows. A
    /// caller's array element types must match the overload, because the overload is chosen from
    /// them.
    /// </summary>
    [DoNotObfuscateType]
[Obfuscation(Exclude=true, ApplyToMembers=true)]
internal class SubtractBinary : BinaryOperation
    {
        #region operation
        /// <summary>
        /// Subtracts float from char into short. The char code is widened to float, so 'B' (66)
        /// minus 1.5f gives 64.5f, and the cast to short truncates toward zero to 64.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, short[] res, int count)
        {
            // The sentinel-aware loop runs only when _allowNull is set; when it is clear, a row
            // holding a sentinel value is subtracted like any other.
            if (_allowNull)
            {
                // Each operand column's own AllowNull is read once before the loop, so a column
                // that cannot hold nulls is never compared against a sentinel.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // When a column does not allow nulls, its sentinel stays at the type's default and
                // is never used, because the && in the row test skips that comparison.
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                // The result sentinel is read even when neither operand allows nulls; it is
                // written only for rows that match an operand sentinel.
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    // A match on either side makes the whole row null. For example, if nv1 is 'Z'
                    // and col1[i] is 'Z', the row gets nvr whatever col2[i] holds.
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
                // Returning here keeps the plain loop below from overwriting the sentinels just
                // written.
                return;
            }
            // Without null handling every row from 0 to count-1 is subtracted, and a count of zero
            // or less writes nothing.
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Same flow as the short overload, but the float difference is narrowed to sbyte. 'A' (65)
        /// minus 70.25f is -5.25f, which truncates toward zero to -5.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows the float difference to byte. 'd' (100) minus 0.9f is 99.1f, stored as 99; only
        /// differences from 0 up to 255 fit a byte.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Turns the float difference back into a character code. 'a' (97) minus 32f is 65f, which
        /// casts to 'A'.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The subtraction is done in float precision and only widened to double when stored. So
        /// 'A' (65) minus 0.1f stores about 64.9000015 rather than 64.9.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] - col2[i];
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// char minus float already yields float, so the cast changes nothing; 'C' (67) minus 0.5f
        /// stores 66.5f.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Converts the float difference to decimal, and that conversion keeps at most seven
        /// significant digits. 'A' (65) minus 0.1f, held as about 64.9000015 in float, becomes
        /// 64.9m. A NaN or infinite difference makes the conversion throw OverflowException.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(float)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The decimal operand is first converted to char, which drops its fraction toward zero.
        /// The subtraction then runs in int on the two character codes and widens to long, so 'z'
        /// (122) minus 2.9m becomes 122 - 2 = 120. The decimal-to-char conversion throws
        /// OverflowException for values that, after truncation, lie below 0 or above 65535.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                // The right sentinel is compared as a decimal before any conversion, so a row
                // holding 2.5m matches a sentinel of 2.5m but not one of 2m.
                decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // A row that matches either sentinel never reaches the decimal-to-char
                    // conversion, so its value is not range-checked at all.
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] - (char)col2[i];
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                // Here every row is converted and subtracted, including rows whose values would
                // count as sentinels in the branch above.
                res[i] = col1[i] - (char)col2[i];
            }
        }

        /// <summary>
        /// The int result keeps the exact difference of the two character codes, negatives
        /// included; 'a' (97) minus 100m gives -3.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] - (char)col2[i];
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] - (char)col2[i];
            }
        }

        /// <summary>
        /// The int difference of the two codes is narrowed to short; 'A' (65) minus 3.7m gives 65 -
        /// 3 = 62.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] - (char)col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] - (char)col2[i]);
            }
        }

        /// <summary>
        /// Narrows the int difference to sbyte; 'P' (80) minus 90m gives -10, inside the sbyte
        /// range of -128 to 127.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] - (char)col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)(col1[i] - (char)col2[i]);
            }
        }

        /// <summary>
        /// Narrows the int difference to byte; 'x' (120) minus 20.99m gives 120 - 20 = 100.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] - (char)col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] - (char)col2[i]);
            }
        }

        /// <summary>
        /// Both casts keep the arithmetic in character codes: 'c' (99) minus 2m gives 97, stored as
        /// 'a'. The char range runs from 0 to 65535, so only non-negative int differences map
        /// directly.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] - (char)col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] - (char)col2[i]);
            }
        }

        /// <summary>
        /// The int difference converts to double exactly, but the decimal's fraction is already
        /// gone after the char conversion. So 'B' (66) minus 0.75m stores 66.0, since 0.75m
        /// truncates to 0.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] - (char)col2[i];
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] - (char)col2[i];
            }
        }

        /// <summary>
        /// The int difference is converted implicitly to float; 'Z' (90) minus 10.5m gives 90 - 10,
        /// stored as 80f.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] - (char)col2[i];
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] - (char)col2[i];
            }
        }

        /// <summary>
        /// Even with a decimal result, the right operand passes through char first. So 'e' (101)
        /// minus 1.5m yields 100m, because 1.5m truncates to 1.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
                decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(col1[i] - (char)col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] - (char)col2[i]);
            }
        }

        /// <summary>
        /// The long operand is converted to double before subtracting, and the cast back to long
        /// truncates toward zero. 10.75 minus 3 gives 7.75, stored as 7, and -0.5 minus 1 gives
        /// -1.5, stored as -1.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // The double sentinel is matched with ==, under which 0.0 and -0.0 compare equal,
                // so either value in col1 matches a sentinel of 0.0.
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                // A long above 2^53 may not convert to double exactly; for example,
                // 9007199254740993 takes part in the subtraction as 9007199254740992.
                res[i] = (long)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates the double difference to int; 5.9 minus 2 gives 3.9, stored as 3.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates the double difference to short; 100.2 minus 300 gives -199.8, stored as -199.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates the double difference to sbyte; 0.99 minus 1 gives a small negative value that
        /// truncates toward zero to 0.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates the double difference to byte; 255.5 minus 0 gives 255, the largest byte
        /// value.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates the double difference to a character code; 66.7 minus 1 gives 65.7, stored as
        /// 'A'.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// double minus long is already double, so the cast adds nothing; 1.5 minus 2 stores -0.5.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Rounds the double difference to float precision; 0.1 minus 0 stores the float nearest
        /// 0.1, about 0.100000001.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Goes through the double-to-decimal conversion, which keeps at most 15 significant
        /// digits, so a difference of 0.30000000000000004 becomes 0.3m. That conversion throws
        /// OverflowException for NaN, infinity or a magnitude beyond decimal's range.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(double)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int operand widens to double exactly, so only the double side limits precision.
        /// 2147483647.5 minus -1 gives 2147483648.5, stored as 2147483648, past int's range but
        /// within long's.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to int toward zero, not downward; -3.9 minus 1 gives -4.9, stored as -4.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to short; 1000.5 minus 500 gives 500.5, stored as 500.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to sbyte; 12.25 minus 20 gives -7.75, stored as -7.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to byte; 200.9 minus 100 gives 100.9, stored as 100.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to a character code; 97.4 minus 32 gives 65.4, stored as 'A'.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Stores the double difference as is; the int side converts exactly, so 7.25 minus 3
        /// stores 4.25.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to float precision, which holds 24 significand bits. 16777217 minus 0 gives
        /// 16777217.0 as a double, which float stores as 16777216.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Converts the difference to decimal through double, so 1.5 minus 4 gives -2.5m. A NaN or
        /// infinite left value stays NaN or infinite after subtracting an int, and the conversion
        /// then throws OverflowException.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(double)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The short operand widens to double exactly; 40000.5 minus -32768 gives 72768.5, stored
        /// as 72768 in the long result.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                short nv2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to int; 0.5 minus 1 gives -0.5, which truncates toward zero and is stored as
        /// 0.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                short nv2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to short; 10.99 minus 10 gives 0.99, stored as 0.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                short nv2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to sbyte; 127.9 minus 0 gives 127, the largest sbyte value.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                short nv2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to byte; 3.5 minus -2 gives 5.5, stored as 5.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                short nv2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Truncates to a character code; 48.6 minus -1 gives 49.6, stored as '1'.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                short nv2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Stores the double difference unchanged; 2.5 minus -4 gives 6.5.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                short nv2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows the difference to float. 1e40 minus 0 exceeds float's largest finite value of
        /// about 3.4e38, so it becomes positive infinity.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                short nv2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Converts the difference to decimal through double; 100.125 minus 25 gives 75.125m.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                short nv2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nv1 == col1[i]) || (allowNull2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(double)(col1[i] - col2[i]);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] - col2[i]);
            }
        }

        #endregion operation

    }
}
