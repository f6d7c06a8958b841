using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Multiplies two columns row by row into a result column. Each Op overload handles one
    /// combination of left, right and result element type. Every overload has the same shape: a
    /// null-aware loop when _allowNull is set, a plain loop otherwise, and a cancellation check
    /// before each row.
    /// </summary>
#if REPEATED_MEMBER
    [Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
#endif
    partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Writes res[0] to res[count - 1] from the same positions of col1 and col2. All three
        /// arrays must hold at least count elements or an IndexOutOfRangeException is raised. A
        /// count of zero or less writes nothing.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            // When _allowNull is false no marker comparison is made. Any value equal to a marker
            // is multiplied like ordinary data.
            if (_allowNull)
            {
                // The flags and markers are read once before the loop so each row only compares
                // locals.
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                // The 0 is only a placeholder. The comparison below is guarded by allowNull0 with
                // a short-circuit, so a genuine 0 in a column that disallows nulls is still
                // multiplied.
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                // Same placeholder rule as the left marker: allowNull1 gates every comparison with
                // it.
                char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : default;
                // Null rows take the result column's own marker, because the input markers may be
                // of a different type or value.
                byte nullResult = _resultColumn.NullValue.byteValue;
                // _cancelled is checked before each row. On cancellation the method returns
                // quietly, and the remaining rows of res keep whatever they held before.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The null test comes before the multiplication, so a marker never enters
                    // arithmetic and cannot be mistaken for a real product. A row is null when
                    // either input is null.
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                // Same arithmetic as the null-aware branch without the per-row marker checks.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : default;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }
#endif

        /// <summary>
        /// Both operands enter the multiplication as ints, so every branch below produces the same
        /// int product before it is converted to double.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : default;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : default;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
#endif

        /// <summary>
        /// The int product converts to decimal exactly, so the decimal result column adds no
        /// rounding of its own.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : default;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }
#endif

        /// <summary>
        /// Both markers are compared exactly with ==. A col2 value that only rounds to the marker
        /// does not count as null.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0.0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0.0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0.0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0.0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0.0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0.0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0.0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0.0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }
#endif

        internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0.0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The float marker is compared with the float element as stored, before any conversion for
        /// the multiplication.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0f;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0f;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0f;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0f;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0f;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0f;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0f;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0f;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0f;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The right column's marker is read as a decimal and compared by value with each col2
        /// element before it is truncated to int.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                // Decimal equality compares values, not scale, so a marker of 1.0m also matches a
                // stored 1.00m.
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * (int)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * (int)col2[i];
            }
        }

        internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * (int)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * (int)col2[i];
            }
        }

        internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (short)(col1[i] * (int)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * (int)col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (sbyte)(col1[i] * (int)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * (int)col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (byte)(col1[i] * (int)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * (int)col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (char)(col1[i] * (int)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * (int)col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * (int)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * (int)col2[i];
            }
        }

        internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // col1 is widened to decimal and the product is computed in decimal, so the
                    // decimal fraction of col2 reaches the result.
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The long operand comes second, so the left column's null marker is read as a short and
        /// the right column's as a long.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0L;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0L;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0L;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0L;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0L;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0L;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0L;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0L;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0L;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The left marker is read as a short and the right marker as an int, matching the element
        /// types of col1 and col2.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                int nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : 0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (long)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                int nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : 0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                short nullValue0 = allowNull0 ? _columns[0].NullValue.shortValue : (short)0;
                int nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : 0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResult;
                    else res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }
    }
}
