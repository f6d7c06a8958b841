using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Holds subtraction kernels for the column type pairs listed. Each Op writes res[i] = col1[i]
    /// - col2[i], converted to res's element type, for i from 0 to count - 1. Where an input that
    /// allows null holds its column's marker, the result column's marker is written instead.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType()]
#endif
    partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// col1[i] is widened to double, so the difference keeps col2's fraction and the int cast
        /// truncates toward zero. For example, 'A' (65) minus 2.7 is 62.3, stored as 62, and 65
        /// minus 70.5 is -5.5, stored as -5. A difference outside int's range is not clamped.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, int[] res, int count)
        {
            // With _allowNull false, the marker tests are skipped entirely, so a marker stored in
            // either input is subtracted as an ordinary value.
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 // When a column does not allow null, the '\0' or 0 default here is never
                 // compared. The && in the loop short-circuits before reaching it.
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 double nullValue1 = (allowNull1) ? _columns[1].NullValue.doubleValue : 0;
                 // The result marker is read even when neither input allows null. It is written
                 // only when an input marker matches.
                 int nullValue2 = _resultColumn.NullValue.intValue;
                 // _cancelled is checked before every element. A cancel keeps the elements already
                 // written and leaves res[i..count-1] as they were. A count of zero or less writes
                 // nothing. All three arrays must hold at least count items, or the loop throws
                 // IndexOutOfRangeException part way through.
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (int)(col1[i] - col2[i]);
            }
            else
            {
                // This follows the same cancellation and count rules as the null-aware loop, with
                // no marker test.
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        internal override void Op(char[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 double nullValue1 = (allowNull1) ? _columns[1].NullValue.doubleValue : 0;
                 short nullValue2 = _resultColumn.NullValue.shortValue;
                 // Markers are compared with ==. A NaN marker in a floating-point column therefore
                 // matches no cell, and +0.0 and -0.0 count as the same marker.
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (short)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The difference is truncated and then narrowed to sbyte. Outside -128..127 it is not
        /// clamped, so only in-range differences are stored as computed.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 double nullValue1 = (allowNull1) ? _columns[1].NullValue.doubleValue : 0;
                 sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (sbyte)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Negative differences do not stop at zero. For example, 'A' minus 70.0 is -5, which byte
        /// cannot hold, and 300.5 minus 0 is above its 255 limit.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 double nullValue1 = (allowNull1) ? _columns[1].NullValue.doubleValue : 0;
                 byte nullValue2 = _resultColumn.NullValue.byteValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (byte)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// A difference below 0 or above 65535 is not clamped into char's range. In range, the
        /// fraction is truncated, so 'A' minus 0.5 stores '@' (64).
        /// </summary>
        internal override void Op(char[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 double nullValue1 = (allowNull1) ? _columns[1].NullValue.doubleValue : 0;
                 char nullValue2 = _resultColumn.NullValue.charValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (char)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The subtraction already runs in double and every char value is exact in double, so the
        /// cast adds no rounding.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 double nullValue1 = (allowNull1) ? _columns[1].NullValue.doubleValue : 0;
                 double nullValue2 = _resultColumn.NullValue.doubleValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (double)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (double)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The difference is computed in double and rounded to float once at the end.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 double nullValue1 = (allowNull1) ? _columns[1].NullValue.doubleValue : 0;
                 float nullValue2 = _resultColumn.NullValue.floatValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (float)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Converting a double to decimal keeps at most 15 significant digits. It throws
        /// OverflowException for NaN, for infinity, or for a magnitude beyond decimal's range, such
        /// as a col2 of 1e30.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 double nullValue1 = (allowNull1) ? _columns[1].NullValue.doubleValue : 0;
                 decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (decimal)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// col1[i] is widened to float, which holds every char value exactly because 65535 is below
        /// 2^24. The difference is still rounded to float before the cast, so 'A' minus 0.1f is
        /// 64.9000015 and is stored as 64.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 float nullValue1 = (allowNull1) ? _columns[1].NullValue.floatValue : 0;
                 long nullValue2 = _resultColumn.NullValue.longValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (long)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 float nullValue1 = (allowNull1) ? _columns[1].NullValue.floatValue : 0;
                 int nullValue2 = _resultColumn.NullValue.intValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (int)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 float nullValue1 = (allowNull1) ? _columns[1].NullValue.floatValue : 0;
                 short nullValue2 = _resultColumn.NullValue.shortValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (short)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 float nullValue1 = (allowNull1) ? _columns[1].NullValue.floatValue : 0;
                 sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (sbyte)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 float nullValue1 = (allowNull1) ? _columns[1].NullValue.floatValue : 0;
                 byte nullValue2 = _resultColumn.NullValue.byteValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (byte)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 float nullValue1 = (allowNull1) ? _columns[1].NullValue.floatValue : 0;
                 char nullValue2 = _resultColumn.NullValue.charValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (char)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The subtraction is done in float and widened afterwards, so the float rounding is
        /// already in the result. For example, 'A' minus 0.1f stores 64.90000152587891, not 64.9.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 float nullValue1 = (allowNull1) ? _columns[1].NullValue.floatValue : 0;
                 double nullValue2 = _resultColumn.NullValue.doubleValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (double)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (double)(col1[i] - col2[i]);
            }
        }

#if REPEATED_MEMBER
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 float nullValue1 = (allowNull1) ? _columns[1].NullValue.floatValue : 0;
                 float nullValue2 = _resultColumn.NullValue.floatValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (float)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }
#endif

        /// <summary>
        /// A float converted to decimal keeps at most seven significant digits, so 64.9000015f
        /// becomes 64.9m. NaN or infinity throws OverflowException.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 float nullValue1 = (allowNull1) ? _columns[1].NullValue.floatValue : 0;
                 decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (decimal)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
#endif

        /// <summary>
        /// Each decimal in col2 is cast to char before the subtraction, so its fraction is dropped
        /// and the arithmetic runs in int. For example, 'A' (65) minus 2.9m becomes 65 - 2 = 63,
        /// not 62.1. A col2 value below 0 or at least 65536 throws OverflowException whether or not
        /// the code runs checked, because decimal conversions always check their range.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 decimal nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
                 long nullValue2 = _resultColumn.NullValue.longValue;
                 // The marker test runs before the char cast. When column 1 allows null, a decimal
                 // marker outside char's range is matched here and never cast, but any other
                 // out-of-range value still throws.
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (long)(col1[i] - (char)col2[i]);
            }
            else
            {
                // Without the marker test, every col2 value goes through the char cast, so a
                // stored marker outside 0..65535 throws here.
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (long)(col1[i] - (char)col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 decimal nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
                 int nullValue2 = _resultColumn.NullValue.intValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (int)(col1[i] - (char)col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (int)(col1[i] - (char)col2[i]);
            }
        }
#endif

        /// <summary>
        /// char minus char is int arithmetic, so 'A' minus 70m gives -5 before the narrowing to
        /// short. Results outside -32768..32767 are not clamped.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 decimal nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
                 short nullValue2 = _resultColumn.NullValue.shortValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (short)(col1[i] - (char)col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (short)(col1[i] - (char)col2[i]);
            }
        }
#endif

        /// <summary>
        /// The int difference narrows to sbyte. In the default unchecked context, a result outside
        /// -128..127 keeps only its low 8 bits, so 200 would be stored as -56.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 decimal nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
                 sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (sbyte)(col1[i] - (char)col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - (char)col2[i]);
            }
        }
#endif

        /// <summary>
        /// In the default unchecked context, a negative int difference wraps when narrowed to byte:
        /// -5 is stored as 251.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 decimal nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
                 byte nullValue2 = _resultColumn.NullValue.byteValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (byte)(col1[i] - (char)col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - (char)col2[i]);
            }
        }
#endif

        /// <summary>
        /// In the default unchecked context, a negative difference wraps when cast to char: -1
        /// becomes 65535.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 decimal nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
                 char nullValue2 = _resultColumn.NullValue.charValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (char)(col1[i] - (char)col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (char)(col1[i] - (char)col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 decimal nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
                 double nullValue2 = _resultColumn.NullValue.doubleValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (double)(col1[i] - (char)col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (double)(col1[i] - (char)col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 decimal nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
                 float nullValue2 = _resultColumn.NullValue.floatValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (float)(col1[i] - (char)col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (float)(col1[i] - (char)col2[i]);
            }
        }
#endif

        /// <summary>
        /// The int difference converts to decimal exactly. The fraction of col2 is lost only
        /// through the earlier char cast, so 'A' minus 2.9m stores 63m.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 char nullValue0_col = (allowNull0) ? _columns[0].NullValue.charValue : '\0';
                 decimal nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
                 decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0_col == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (decimal)(col1[i] - (char)col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - (char)col2[i]);
            }
        }
#endif

        /// <summary>
        /// col2[i] is converted to double before the subtraction, so a long above 2^53 loses its
        /// low bits: 9007199254740993 is taken as 9007199254740992. The long cast then truncates
        /// the double difference toward zero.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 // Each marker is compared in its own column's type. A long marker is therefore
                 // matched exactly, even when the subtraction below would round that value.
                 long nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
                 long nullValue2 = _resultColumn.NullValue.longValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (long)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 long nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
                 int nullValue2 = _resultColumn.NullValue.intValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (int)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 long nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
                 short nullValue2 = _resultColumn.NullValue.shortValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (short)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 long nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
                 sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (sbyte)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 long nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
                 byte nullValue2 = _resultColumn.NullValue.byteValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (byte)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 long nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
                 char nullValue2 = _resultColumn.NullValue.charValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (char)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 long nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
                 double nullValue2 = _resultColumn.NullValue.doubleValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (double)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (double)(col1[i] - col2[i]);
            }
        }
#endif

        /// <summary>
        /// The difference is formed in double and rounded once to float, so long values above 2^24
        /// are coarsened by both steps.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 long nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
                 float nullValue2 = _resultColumn.NullValue.floatValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (float)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }
#endif

        /// <summary>
        /// This throws OverflowException when the double difference is NaN or infinite, for example
        /// when col1 holds NaN.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 long nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
                 decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (decimal)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
#endif

        /// <summary>
        /// Converting int to double is exact, so only col1's fraction is truncated. For example,
        /// 10.9 minus 3 stores 7, and -10.9 minus 3 stores -13.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                 bool allowNull0 = _columns[0].AllowNull;
                 bool allowNull1 = _columns[1].AllowNull;
                 double nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : 0;
                 int nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
                 long nullValue2 = _resultColumn.NullValue.longValue;
                 for (int i = 0; (i < count) && !_cancelled; i++)
                 if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
                 else res[i] = (long)(col1[i] - col2[i]);
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
#endif
    }
}
