using System.Reflection;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Every overload writes res[i] = col1[i] - col2[i] for each i from 0 up to count, converted to
    /// res's element type. Entries past count are left alone. Each array must hold at least count
    /// items; otherwise an IndexOutOfRangeException ends the run with the earlier rows already
    /// written. A count of zero or less writes nothing. The attributes keep the type and all its
    /// members under their written names in the built assembly.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// The difference is truncated toward zero to a UTF-16 code unit, e.g. 66.7 - 1 = 65.7
        /// gives 'A' (65). Nothing here uses checked, so unless the build turns on overflow
        /// checking, a difference below 0 or above 65535 does not throw and stores an unspecified
        /// value. The same holds for every integer result type in this class.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
        {
            // With _allowNull false, no marker is read or compared, even for columns that have
            // one, and every row gets a computed difference.
            if (_allowNull)
            {
                // The column flags and all three markers are read once, before the loop, so
                // changes made to them while it runs reach no later row.
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                // The 0 fallback is never compared. It is chosen only when allowNull1 is false,
                // and && then skips the comparison. The same holds for the fallback of nullValue2.
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                // Comparing this sbyte marker with col2[i] promotes both to int, so the match
                // stays exact.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                // Null rows get a copy of this marker, never a value derived from the inputs. Code
                // reading res can tell null rows apart only by comparing with this same value.
                char nullValue = _resultColumn.NullValue.charValue;
                // _cancelled is tested before every row. Once it is set, rows from that index on
                // keep whatever res held before. The method then returns normally and does not
                // report how far it got.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A row is null when either input equals its own column's marker, so one null
                    // operand is enough. Equality is exact: a col1 value one bit away from the
                    // marker is subtracted as an ordinary number. Under == a NaN equals nothing,
                    // not even itself, so a NaN marker matches no row.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The result needs no conversion. The sbyte widens exactly, e.g. 2.5 - (-3) = 5.5.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
        }

        /// <summary>
        /// The double difference is rounded to the nearest float. A difference beyond float's range
        /// becomes infinity and does not throw.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Unlike the integer casts, the explicit double-to-decimal conversion throws
        /// OverflowException when the difference is NaN, infinite or outside decimal's range. It
        /// throws whether or not overflow checking is on. The loop ends there, with earlier rows
        /// already written.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Truncation goes toward zero: 7.9 - 2 = 5.9 gives 5, and 2 - 7.9 = -5.9 gives -5, not -6.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : 0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Truncation works as in the long overload, and the result must fit int's range.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Truncation toward zero, into short's range of -32768..32767.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : 0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
        }

        /// <summary>
        /// A byte col2 ranges over 0..255 while an sbyte result holds only -128..127. So 3 - 200 =
        /// -197 is out of range before any fraction is dropped.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Only differences from 0 up to 255 fit. 10.9 - 3 = 7.9 gives 7, while 2 - 3 = -1 is out
        /// of range.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Truncation to a code unit works as in the sbyte overload: 66.7 - 1 gives 'A'.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The byte widens exactly and the difference stays double, e.g. 3.25 - 1 = 2.25.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
        }

        /// <summary>
        /// Rounding to the nearest float works as in the sbyte overload; out-of-range differences
        /// become infinity.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The conversion to decimal throws OverflowException here too, for NaN, infinite or
        /// out-of-range differences.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
        }

        /// <summary>
        /// A char operand takes part as its UTF-16 code, e.g. 100.0 - 'A' = 100 - 65 = 35.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                // Like the 0 fallbacks, the ' ' fallback is never compared, so its value plays no
                // role.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : ' ';
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The character code is subtracted as a number, then truncated toward zero into int.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : ' ';
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The character code is subtracted, then truncated into short's range.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : ' ';
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
        }

        internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : ' ';
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// 300.0 - 'A' = 235 fits byte, while 50.0 - 'a' = 50 - 97 = -47 is out of range.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : ' ';
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Both sides are codes: 97.0 - ' ' = 97 - 32 = 65, stored as 'A'.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : ' ';
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The fraction is kept, e.g. 100.5 - 'A' = 35.5.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : ' ';
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The double difference of value and character code is rounded to the nearest float.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : ' ';
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Differences that are NaN or infinite, or that lie beyond decimal's range, throw
        /// OverflowException during conversion.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : ' ';
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Both operands are double and the difference is truncated toward zero into long.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Truncation toward zero into int. A NaN in either input that is not a marker still
        /// reaches this cast.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Truncation toward zero into short.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Truncation toward zero into sbyte's range of -128..127.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Truncation toward zero. Only 0 up to 255 fits, e.g. 5.5 - 0.25 = 5.25 gives 5.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero to a UTF-16 code unit.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
        }

        /// <summary>
        /// A NaN or infinity in either operand carries into res unless that row matched a marker.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is rounded to the nearest float.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
        }

        /// <summary>
        /// NaN, infinite or out-of-range differences throw OverflowException on the way to decimal.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The float operand is widened to double for the subtraction. The float marker, however,
        /// is matched against col2[i] as float, without widening.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The widened float is subtracted, then the difference is truncated toward zero into int.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into short.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into sbyte.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into byte's range of 0..255.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero to a code unit.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The widened float keeps its binary error: 1.0 - 0.1f = 0.899999998509884, not 0.9.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The subtraction runs in double and only the difference is rounded to float. For example,
        /// 1.0 - 0.1f gives 0.899999998509884, which rounds back to 0.9f.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference goes to decimal and throws OverflowException on NaN, infinity or values
        /// beyond decimal's range.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The decimal operand becomes a double through (double) before the subtraction, because C#
        /// defines no arithmetic between double and decimal. That rounds it to the nearest double,
        /// so 0.1m takes part as the double closest to 0.1. Truncation follows: 10.5 - 0.25m =
        /// 10.25 gives 10.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The decimal marker is compared in decimal, before any conversion. Decimal
                    // equality ignores scale, so a marker of 1.0m matches a stored 1.00m.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] - (double)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - (double)col2[i]);
        }

        /// <summary>
        /// The decimal operand is converted to double as in the long overload, and the difference
        /// is truncated into int.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] - (double)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - (double)col2[i]);
        }

        /// <summary>
        /// The decimal operand is converted to double as in the long overload, and the difference
        /// is truncated into short.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] - (double)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - (double)col2[i]);
        }
    }
}
