using System;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// These are addition overloads for a decimal first column, one for each pairing of
    /// second-column and result element type. Each runs a per-row missing test when nulls are
    /// allowed, converts the sum to the result type, and checks for cancellation before each row.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
		#region operations

        /// <summary>
        /// Each decimal is truncated toward zero to a byte. This throws OverflowException outside 0
        /// to 255 in any context, so 255.9m gives 255 and -1m throws. The two bytes add as an int,
        /// which is then narrowed with wraparound in an unchecked context: 200 + 100 = 300 is
        /// stored as 44. count must not exceed the length of any of the three arrays. Otherwise
        /// IndexOutOfRangeException is thrown at that row, after the earlier rows are written. A
        /// zero or negative count writes nothing.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                // Markers are read once before the loop, so a marker changed during the run is not
                // seen.
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                byte nullValue2 = checkNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // A missing row always gets the result column's own marker, whichever input was
                // missing.
                byte nullValue = _resultColumn.NullValue.byteValue;

                // The flag is read before each row. After cancellation, rows from that point up to
                // count keep whatever res held before, and the method does not report how far it
                // got.
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    // The && guards mean the zero placeholders above are never compared, so a real
                    // zero is never taken as missing when a column disallows nulls. Decimal
                    // equality ignores scale, so a marker of 1.0m also matches 1.00m.
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)((byte)col1[i] + col2[i]);
                }
            }
            else
            {
                // Without the null flag no marker test runs, so an input equal to a marker is
                // summed like any other number.
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (byte)((byte)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The byte sum is at most 255 + 255 = 510, so the char cast never wraps. The decimal still
        /// throws OverflowException outside 0 to 255.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                byte nullValue2 = checkNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)((byte)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)((byte)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The int sum of two bytes, at most 510, converts exactly. Only the decimal-to-byte step
        /// can throw or drop a fraction: 3.7m + 1 gives 4.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                byte nullValue2 = checkNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (byte)col1[i] + col2[i];
            }
        }
          
        /// <summary>
        /// Sums up to 510 are exact in float. Only the decimal-to-byte step loses anything.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                byte nullValue2 = checkNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (byte)col1[i] + col2[i];
            }
        }
          
        /// <summary>
        /// The fraction of the decimal is dropped before the add, so 3.7m + 1 stores 4m, not 4.7m.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                byte nullValue2 = checkNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (byte)col1[i] + col2[i];
            }
        }
          
        /// <summary>
        /// The decimal is truncated to char, throwing OverflowException outside 0 to 65535. The two
        /// chars add as an int of at most 131070, which always fits a long.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                char nullValue2 = checkNull2 ? _columns[1].NullValue.charValue : (char)(0);
                long nullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)col1[i] + col2[i];
            }
        }
          
        /// <summary>
        /// The sum is at most 65535 + 65535 = 131070, which fits an int without wrapping.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                char nullValue2 = checkNull2 ? _columns[1].NullValue.charValue : (char)(0);
                int nullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)col1[i] + col2[i];
            }
        }
          
        /// <summary>
        /// The int sum is narrowed with wraparound in an unchecked context: 40000 + 0 is stored as
        /// -25536.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                char nullValue2 = checkNull2 ? _columns[1].NullValue.charValue : (char)(0);
                short nullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (short)((char)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (short)((char)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Narrowing wraps in an unchecked context: 200 + 0 is stored as -56, and 131070 as -2.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                char nullValue2 = checkNull2 ? _columns[1].NullValue.charValue : (char)(0);
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)((char)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (sbyte)((char)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Narrowing wraps modulo 256 in an unchecked context: 300 + 0 is stored as 44.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                char nullValue2 = checkNull2 ? _columns[1].NullValue.charValue : (char)(0);
                byte nullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)((char)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (byte)((char)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Narrowing wraps modulo 65536 in an unchecked context: 65535 + 1 is stored as 0.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                char nullValue2 = checkNull2 ? _columns[1].NullValue.charValue : (char)(0);
                char nullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)((char)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)((char)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The int sum converts exactly, but the decimal's fraction is already gone: 3.7m + 'A'
        /// gives 68.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                char nullValue2 = checkNull2 ? _columns[1].NullValue.charValue : (char)(0);
                double nullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)col1[i] + col2[i];
            }
        }
          
        /// <summary>
        /// Sums up to 131070 are exact in float. Only the decimal-to-char step drops a fraction or
        /// throws.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                char nullValue2 = checkNull2 ? _columns[1].NullValue.charValue : (char)(0);
                float nullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)col1[i] + col2[i];
            }
        }
          
        /// <summary>
        /// The fraction is dropped before the add, so 3.7m + 1 stores 4m.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                char nullValue2 = checkNull2 ? _columns[1].NullValue.charValue : (char)(0);
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)col1[i] + col2[i];
            }
        }
          
        /// <summary>
        /// The decimal is rounded to the nearest double, which keeps roughly 15 to 17 significant
        /// digits. The double sum is then truncated toward zero, so 2.9 gives 2 and -2.9 gives -2.
        /// NaN, infinity or a sum beyond the long range gives an unspecified value in an unchecked
        /// context, not an exception.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                // A NaN marker never equals any value, not even NaN. So a NaN marker flags no row,
                // and NaN rows are summed like any other value.
                double nullValue2 = checkNull2 ? _columns[1].NullValue.doubleValue : 0;
                long nullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (long)((double)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (long)((double)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The sum is truncated toward zero. A sum outside the int range, or NaN, gives an
        /// unspecified int in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                double nullValue2 = checkNull2 ? _columns[1].NullValue.doubleValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (int)((double)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (int)((double)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The sum is truncated toward zero into short. Outside -32768 to 32767, or for NaN, the
        /// value is unspecified in an unchecked context rather than wrapped.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                double nullValue2 = checkNull2 ? _columns[1].NullValue.doubleValue : 0;
                short nullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (short)((double)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (short)((double)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The sum is truncated toward zero. Outside -128 to 127, or for NaN, the value is
        /// unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                double nullValue2 = checkNull2 ? _columns[1].NullValue.doubleValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)((double)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (sbyte)((double)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The sum is truncated toward zero, so -0.5 gives 0. Outside 0 to 255, or for NaN, the
        /// value is unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                double nullValue2 = checkNull2 ? _columns[1].NullValue.doubleValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)((double)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (byte)((double)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The double sum passes through ushort before char. Within 0 to 65535 it is truncated
        /// toward zero. Outside that range, or for NaN, the value is unspecified in an unchecked
        /// context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                double nullValue2 = checkNull2 ? _columns[1].NullValue.doubleValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(ushort)((double)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)(ushort)((double)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The outer cast changes nothing. Precision is lost only when the decimal is rounded to
        /// double, so 0.1m becomes the double nearest 0.1.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                double nullValue2 = checkNull2 ? _columns[1].NullValue.doubleValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (double)((double)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (double)((double)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The add happens in double and is then rounded to float, so sums beyond about 3.4e38
        /// become infinity.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                double nullValue2 = checkNull2 ? _columns[1].NullValue.doubleValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (float)((double)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (float)((double)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Converting the double sum back to decimal throws OverflowException when the sum is NaN,
        /// infinite or beyond the decimal range. One such row ends the call with earlier rows
        /// written and later rows untouched.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                double nullValue2 = checkNull2 ? _columns[1].NullValue.doubleValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)((double)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (decimal)((double)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Both operands are added as float, which holds about seven significant digits, so
        /// 16777217m rounds to 16777216f before the add. The sum is truncated toward zero into a
        /// long. A NaN or out-of-range sum gives an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                // The same NaN rule as for double markers applies: a NaN marker flags no row.
                float nullValue2 = checkNull2 ? _columns[1].NullValue.floatValue : 0f;
                long nullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (long)((float)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (long)((float)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Above 16777216, adjacent floats differ by more than 1, so 16777217m + 0f gives 16777216.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                float nullValue2 = checkNull2 ? _columns[1].NullValue.floatValue : 0f;
                int nullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (int)((float)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (int)((float)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The float sum is truncated toward zero. Outside the short range, or for NaN, the value
        /// is unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                float nullValue2 = checkNull2 ? _columns[1].NullValue.floatValue : 0f;
                short nullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (short)((float)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (short)((float)col1[i] + col2[i]);
            }
        }
          
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                float nullValue2 = checkNull2 ? _columns[1].NullValue.floatValue : 0f;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)((float)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (sbyte)((float)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The float sum is truncated toward zero. Outside 0 to 255, or for NaN, the value is
        /// unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                float nullValue2 = checkNull2 ? _columns[1].NullValue.floatValue : 0f;
                byte nullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)((float)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (byte)((float)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Within 0 to 65535 the float sum is truncated toward zero through ushort. Outside that
        /// range it is unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                float nullValue2 = checkNull2 ? _columns[1].NullValue.floatValue : 0f;
                char nullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(ushort)((float)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)(ushort)((float)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Only the float sum is widened to double, so the result keeps float precision. 16777217m
        /// becomes 16777216f before the add, and 0.1m stores about 0.10000000149 rather than 0.1.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                float nullValue2 = checkNull2 ? _columns[1].NullValue.floatValue : 0f;
                double nullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (float)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (float)col1[i] + col2[i];
            }
        }
          
        /// <summary>
        /// The result keeps about seven significant digits, so 1234567.89m + 0f stores about
        /// 1234567.9.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                float nullValue2 = checkNull2 ? _columns[1].NullValue.floatValue : 0f;
                float nullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (float)((float)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (float)((float)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Converting the float sum to decimal throws OverflowException for NaN, infinity or a
        /// value beyond the decimal range.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                float nullValue2 = checkNull2 ? _columns[1].NullValue.floatValue : 0f;
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)((float)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (decimal)((float)col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Decimal addition throws OverflowException past the decimal range. The conversion to long
        /// truncates toward zero and throws when the sum lies outside the long range, whatever the
        /// checked context. For example, 1.9m + 1.9m = 3.8m stores 3.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                Decimal nullValue2 = checkNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                long nullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The sum is range-checked on conversion: 2147483647m + 1m throws OverflowException rather
        /// than wrapping.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                Decimal nullValue2 = checkNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                int nullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The sum is range-checked on conversion: 32767m + 1m throws OverflowException rather than
        /// wrapping.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                Decimal nullValue2 = checkNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                short nullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The sum is truncated toward zero before the range check, so -0.9m + 0m gives 0, while
        /// 128m throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                Decimal nullValue2 = checkNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// Decimal sums convert to byte with a range check, so 200m + 100m = 300m throws
        /// OverflowException instead of wrapping to 44 as the byte-input overload does. Fractions
        /// are truncated toward zero first, so 254.6m + 0.9m = 255.5m gives 255.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                Decimal nullValue2 = checkNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                byte nullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The decimal-to-char conversion is range-checked and throws OverflowException outside 0
        /// to 65535.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                Decimal nullValue2 = checkNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                char nullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// This conversion never throws, but digits beyond about 15 to 17 significant are rounded
        /// away.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                Decimal nullValue2 = checkNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                double nullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// This conversion never throws but keeps only about seven significant digits.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                Decimal nullValue2 = checkNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                float nullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
          
        /// <summary>
        /// The outer cast does nothing. Only the addition can throw, with OverflowException beyond
        /// the decimal range.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool checkNull1 = _columns[0].AllowNull;
                bool checkNull2 = _columns[1].AllowNull;
                Decimal nullValue1 = checkNull1 ? _columns[0].NullValue.decimalValue : Decimal.Zero;
                Decimal nullValue2 = checkNull2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((checkNull1 && (nullValue1 == col1[i])) || (checkNull2 && (nullValue2 == col2[i])))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
    
        #endregion operations
    }
}
