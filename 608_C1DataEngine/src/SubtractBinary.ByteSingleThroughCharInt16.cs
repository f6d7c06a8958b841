using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Returns a value by subtracting the second value from the first value.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// The byte is promoted to float and the difference is computed in float. The cast then
        /// truncates toward zero, so 10 - 2.5f = 7.5f stores 7 and 3 - 5.5f = -2.5f stores -2.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            // When _allowNull is false no marker is checked, and elements equal to a column's null
            // value are subtracted as ordinary numbers.
            if (_allowNull)
            {
                // Each input is tested only if its own column allows null, so a non-null column
                // never turns a row into nr.
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                // For a column without nulls the 0 here is never compared, because the l test
                // short-circuits first. A real 0 is therefore subtracted normally.
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = s ? _columns[1].NullValue.floatValue : 0;
                // The result marker is read once before the loop and written wherever either input
                // is null, whatever the other input holds.
                int nr = _resultColumn.NullValue.intValue;
                // The loop stops at the first index after _cancelled is set, and res keeps its
                // previous contents from there to count - 1. A count of zero or less writes
                // nothing. A count larger than any of the three arrays throws
                // IndexOutOfRangeException partway through.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The markers are compared with ==, so a NaN float marker matches no element,
                    // and a marker of 0 also matches -0.0f.
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Without null handling every element from 0 to count - 1 is computed, again
                // stopping early on cancellation.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Float-to-short conversion truncates toward zero, so 200 - 0.5f stores 199. For a
        /// difference outside the short range the language does not define the stored value.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = s ? _columns[1].NullValue.floatValue : 0;
                short nr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// This uses the same truncation as the short overload, but only -128 to 127 converts with
        /// a defined value, so 100 - 0.25f stores 99.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = s ? _columns[1].NullValue.floatValue : 0;
                sbyte nr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// A difference below 0 or above 255 has no defined byte value, so only 0 to 255 after
        /// truncation converts predictably. For example, 7 - 1.5f stores 5.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = s ? _columns[1].NullValue.floatValue : 0;
                byte nr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The truncated float becomes a UTF-16 code unit, so 70 - 5.5f = 64.5f stores '@' (64).
        /// Only 0 to 65535 converts with a defined value.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = s ? _columns[1].NullValue.floatValue : 0;
                char nr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        /// <summary>
        /// The difference is computed in float and only then widened, so the result carries float
        /// precision. For example, 1 - 0.1f stores the float nearest 0.9, not the double nearest
        /// 0.9.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = s ? _columns[1].NullValue.floatValue : 0;
                double nr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// Both operands are already float here, so the cast changes nothing. An element at the
        /// float marker in col2 still becomes nr, never a NaN-based result.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = s ? _columns[1].NullValue.floatValue : 0;
                float nr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The float difference is converted to decimal, which throws OverflowException for NaN,
        /// for infinity and for magnitudes beyond the decimal range. It keeps at most about 7
        /// significant digits, so 1 - 0.1f does not give exactly 0.9m.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = s ? _columns[1].NullValue.floatValue : 0;
                decimal nr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        /// <summary>
        /// The byte minus the truncated byte is computed in int and lies in -255 to 255, so
        /// widening it to long is exact.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = s ? _columns[1].NullValue.decimalValue : 0;
                long nr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The null test compares the untruncated decimal, so with a marker of 3 an
                    // element of 3.4 is not null, yet it is subtracted as 3.
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - (byte)col2[i];
                }
            }
            else
            {
                // Each decimal in col2 is truncated toward zero to a byte before the subtraction,
                // so 9 - 2.7 gives 9 - 2 = 7. A decimal that truncates to a value outside 0 to 255
                // throws OverflowException, which ends the whole call with the rest of res
                // unwritten.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - (byte)col2[i];
            }
        }

        /// <summary>
        /// The int result needs no cast, because byte minus byte already yields an int in -255 to
        /// 255.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = s ? _columns[1].NullValue.decimalValue : 0;
                int nr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - (byte)col2[i];
            }
        }

        /// <summary>
        /// Every difference from -255 to 255 fits a short, so the cast never changes the value.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = s ? _columns[1].NullValue.decimalValue : 0;
                short nr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] - (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - (byte)col2[i]);
            }
        }

        /// <summary>
        /// The cast keeps the low 8 bits, so a difference outside -128 to 127 wraps. For example,
        /// 200 - 10 = 190 stores -66.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = s ? _columns[1].NullValue.decimalValue : 0;
                sbyte nr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] - (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - (byte)col2[i]);
            }
        }

        /// <summary>
        /// A negative difference wraps modulo 256, so 10 - 20 = -10 stores 246.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = s ? _columns[1].NullValue.decimalValue : 0;
                byte nr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] - (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - (byte)col2[i]);
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = s ? _columns[1].NullValue.decimalValue : 0;
                char nr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)(col1[i] - (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - (byte)col2[i]);
            }
        }

        /// <summary>
        /// The int difference converts to double exactly for every value in -255 to 255.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = s ? _columns[1].NullValue.decimalValue : 0;
                double nr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - (byte)col2[i];
            }
        }

        /// <summary>
        /// The int difference converts to float exactly, because -255 to 255 is far inside float's
        /// exact integer range.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = s ? _columns[1].NullValue.decimalValue : 0;
                float nr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - (byte)col2[i];
            }
        }

        /// <summary>
        /// The byte is widened to decimal and the subtraction runs in decimal, so the result is exact.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                byte n1 = l ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = s ? _columns[1].NullValue.decimalValue : 0;
                decimal nr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The char widens to 0 to 65535 and the subtraction runs in long, so only a col2 near the
        /// long limits can wrap the difference.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                long n2 = s ? _columns[1].NullValue.longValue : 0;
                long nr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The long difference is cast to int and keeps only its low 32 bits. For example, 'A' (65)
        /// - 5 stores 60, while a difference of 2^32 + 1 stores 1.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                long n2 = s ? _columns[1].NullValue.longValue : 0;
                int nr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Only the low 16 bits survive, so a difference of 40000 stores -25536.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                long n2 = s ? _columns[1].NullValue.longValue : 0;
                short nr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// Only the low 8 bits survive, so 'A' (65) - (-100) = 165 stores -91.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                long n2 = s ? _columns[1].NullValue.longValue : 0;
                sbyte nr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// Only the low 8 bits survive, so 'A' (65) - 66 = -1 stores 255.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                long n2 = s ? _columns[1].NullValue.longValue : 0;
                byte nr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        internal override void Op(char[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                long n2 = s ? _columns[1].NullValue.longValue : 0;
                char nr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        /// <summary>
        /// The long difference is converted to double, so magnitudes above 2^53 round to the
        /// nearest representable value.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                long n2 = s ? _columns[1].NullValue.longValue : 0;
                double nr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The long difference is converted to float, which is exact only up to 2^24. For example,
        /// a difference of 16777217 stores 16777216.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                long n2 = s ? _columns[1].NullValue.longValue : 0;
                float nr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// Every long difference converts to decimal exactly.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                long n2 = s ? _columns[1].NullValue.longValue : 0;
                decimal nr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        /// <summary>
        /// The subtraction is done in int and only its result is widened to long. For example, 'A'
        /// (65) - 100 stores -35.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                int n2 = s ? _columns[1].NullValue.intValue : 0;
                long nr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The char is promoted to int, so the cast changes nothing.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                int n2 = s ? _columns[1].NullValue.intValue : 0;
                int nr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Only the low 16 bits of the int difference survive, so 'A' (65) - (-40000) = 40065
        /// stores -25471.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                int n2 = s ? _columns[1].NullValue.intValue : 0;
                short nr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// Only the low 8 bits survive, so 'z' (122) - (-10) = 132 stores -124.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                int n2 = s ? _columns[1].NullValue.intValue : 0;
                sbyte nr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// Only the low 8 bits survive, so '\0' - 1 stores 255.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                int n2 = s ? _columns[1].NullValue.intValue : 0;
                byte nr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        internal override void Op(char[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                int n2 = s ? _columns[1].NullValue.intValue : 0;
                char nr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        /// <summary>
        /// Every int difference converts to double exactly.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                int n2 = s ? _columns[1].NullValue.intValue : 0;
                double nr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The int difference converts to float, which is exact only up to 2^24 in magnitude. For
        /// example, 16777217 stores 16777216.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                int n2 = s ? _columns[1].NullValue.intValue : 0;
                float nr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// Every int difference converts to decimal exactly.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                int n2 = s ? _columns[1].NullValue.intValue : 0;
                decimal nr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        /// <summary>
        /// Char minus short lies between -32767 and 98303, so the int subtraction never overflows
        /// and widening to long is exact.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                short n2 = s ? _columns[1].NullValue.shortValue : (short)0;
                long nr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The difference always fits int, so no cast is needed.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                short n2 = s ? _columns[1].NullValue.shortValue : (short)0;
                int nr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The int difference keeps its low 16 bits, so a char of 40000 minus 0 stores -25536.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                short n2 = s ? _columns[1].NullValue.shortValue : (short)0;
                short nr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The int difference keeps its low 8 bits, so 200 - 0 stores -56.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                short n2 = s ? _columns[1].NullValue.shortValue : (short)0;
                sbyte nr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// The int difference keeps its low 8 bits, so 300 - 0 stores 44 and 0 - 1 stores 255.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                short n2 = s ? _columns[1].NullValue.shortValue : (short)0;
                byte nr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        internal override void Op(char[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                short n2 = s ? _columns[1].NullValue.shortValue : (short)0;
                char nr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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

        /// <summary>
        /// Every char minus short difference converts to double exactly.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                short n2 = s ? _columns[1].NullValue.shortValue : (short)0;
                double nr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
        /// Every difference, at most 98303 in magnitude, stays under 2^24 and so converts to float
        /// exactly.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool l = _columns[0].AllowNull;
                bool s = _columns[1].AllowNull;
                char n1 = l ? _columns[0].NullValue.charValue : (char)0;
                short n2 = s ? _columns[1].NullValue.shortValue : (short)0;
                float nr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((l && n1 == col1[i]) || (s && n2 == col2[i]))
                        res[i] = nr;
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
    } 
 }
