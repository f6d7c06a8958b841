using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Subtraction overloads for a left column of sbyte. Each overload computes res[i] = col1[i] -
    /// col2[i] for the first count rows. col1, col2 and res must each hold at least count elements.
    /// C# promotes both operands to int, or to long when the right column is long, before
    /// subtracting. The result type decides whether the stored value is exact, rounded or wrapped.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class SubtractBinary : BinaryOperation
    {
        // float
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
        {
            // The sbyte operand is promoted to long and the long difference is then converted to
            // float. Magnitudes above 2^24 are rounded. For example, 0 - 16777217 is stored as
            // -16777216f.
            if (_allowNull)
            {
                // The per-column flags are read once per call. They only matter when the operation
                // as a whole allows nulls.
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                // The left marker is read only when column 0 admits nulls. The default only fills
                // the variable and is never compared.
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                // The right marker is read as the right column's own type, so the test compares
                // raw inputs before any conversion to the result type.
                var null2Raw = col2HasNulls ? _columns[1].NullValue.longValue : default;
                // This is the marker written for null rows. It is read once, outside the loop, so
                // each row costs only comparisons.
                var nullRaw = _resultColumn.NullValue.floatValue;
                // The cancel flag is checked before every row. Once it is set, res[i] and all
                // later entries keep whatever they held before, and the loop does not throw. When
                // count is 0 or negative, nothing is written.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so a row counts as null when either side holds its
                    // own column's marker. The HasNulls flags short-circuit the test. This means
                    // the default taken for a non-nullable column is never compared with data.
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        // A null on either side makes the whole row null. The subtraction is
                        // skipped.
                        res[i] = nullRaw;
                    }
                    else
                    {
                        // The long difference is converted implicitly to float on assignment.
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                // When _allowNull is false, no markers are checked, so any marker values in the
                // inputs are subtracted as ordinary numbers.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            // The subtraction runs in long and only the finished long difference is converted to
            // decimal. Every long converts to decimal exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.longValue : default;
                var nullRaw = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        // The long difference is converted implicitly to decimal on assignment.
                        res[i] = col1[i] - col2[i];
                    }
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

        // int64
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
        {
            // Both operands are promoted to int, so the subtraction runs in int and is only
            // widened to long when it is stored. The long result column does not widen the
            // arithmetic itself.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.intValue : default;
                var nullRaw = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        // Computed in int. The long conversion happens only at the store.
                        res[i] = col1[i] - col2[i];
                    }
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
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
        {
            // The subtraction and the result are both int.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.intValue : default;
                var nullRaw = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        // Both operands become int, so the stored value is the plain int
                        // difference.
                        res[i] = col1[i] - col2[i];
                    }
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

        // int16
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
        {
            // The difference is formed in int and then cast, which keeps only its low 16 bits.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.intValue : default;
                var nullRaw = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        // The difference is formed in int and then cast, which keeps only its low
                        // 16 bits rather than clamping. For example, 0 - 40000 = -40000 is stored
                        // as 25536.
                        res[i] = (short)(col1[i] - col2[i]);
                    }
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

        // int8
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            // The int difference is narrowed to 8 bits.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.intValue : default;
                var nullRaw = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        // The cast keeps only the low 8 bits of the int difference. For example,
                        // -100 - 100 = -200 is stored as 56.
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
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

        // uint8
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            // The int difference is narrowed to 8 bits with wrap-around.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.intValue : default;
                var nullRaw = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        // Negative differences wrap around instead of stopping at zero. For
                        // example, 5 - 10 = -5 is stored as 251.
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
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

        // char
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
        {
            // The int difference is reinterpreted as a 16-bit code unit.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.intValue : default;
                var nullRaw = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] - col2[i]);
                    }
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

        // double
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
        {
            // The int difference converts to double exactly, because double holds every int value.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.intValue : default;
                var nullRaw = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // float
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
        {
            // The int difference is converted to float, so magnitudes above 2^24 are rounded. For
            // example, 1 - (-16777216) = 16777217 is stored as 16777216f.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.intValue : default;
                var nullRaw = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // decimal
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
        {
            // The int difference is widened to decimal exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.intValue : default;
                var nullRaw = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // int64
        internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
        {
            // The int difference, at most 32895 in magnitude, is widened to long exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.shortValue : default;
                var nullRaw = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // int32
        internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
        {
            // Differences of sbyte and short always fit in int, so no value is lost.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.shortValue : default;
                var nullRaw = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // int16
        internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
        {
            // With a short right operand the difference ranges from -32895 to 32895. The cast
            // therefore alters only values beyond short's range. For example, 127 - (-32768) =
            // 32895 is stored as -32641.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.shortValue : default;
                var nullRaw = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] - col2[i]);
                    }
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

        // int8
        internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
        {
            // The cast keeps the low 8 bits of the int difference. For example, 100 - (-100) = 200
            // is stored as -56.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.shortValue : default;
                var nullRaw = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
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

        // uint8
        internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
        {
            // The cast keeps the low 8 bits, so negative or large differences wrap. For example, 0
            // - 300 = -300 is stored as 212.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.shortValue : default;
                var nullRaw = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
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

        // char
        internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.shortValue : default;
                var nullRaw = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] - col2[i]);
                    }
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

        // double
        internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
        {
            // Differences of sbyte and short, at most 32895 in magnitude, convert to double
            // exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.shortValue : default;
                var nullRaw = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // float
        internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
        {
            // Differences of sbyte and short stay well below 2^24 in magnitude, so the float
            // result is exact.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.shortValue : default;
                var nullRaw = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // decimal
        internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
        {
            // Differences of sbyte and short convert to decimal exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.shortValue : default;
                var nullRaw = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // int64
        internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
        {
            // The difference of two sbytes, between -255 and 255, is widened to long exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.sbyteValue : default;
                var nullRaw = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // int32
        internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
        {
            // The difference of two sbytes always fits in int.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.sbyteValue : default;
                var nullRaw = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // int16
        internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
        {
            // The difference of two sbytes lies in -255 to 255, so the short cast never changes
            // the value.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.sbyteValue : default;
                var nullRaw = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] - col2[i]);
                    }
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

        // int8
        internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            // The difference of two sbytes ranges from -255 to 255 and is cast back to 8 bits. For
            // example, 127 - (-128) = 255 is stored as -1.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.sbyteValue : default;
                var nullRaw = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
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

        // uint8
        internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
        {
            // Negative differences of two sbytes wrap. For example, -1 - 0 = -1 is stored as 255.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.sbyteValue : default;
                var nullRaw = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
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

        // char
        internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
        {
            // Negative differences of two sbytes become code units U+FF01 through U+FFFF. For
            // example, -255 maps to U+FF01.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.sbyteValue : default;
                var nullRaw = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] - col2[i]);
                    }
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

        // double
        internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
        {
            // The difference of two sbytes converts to double exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.sbyteValue : default;
                var nullRaw = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // float
        internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
        {
            // The difference of two sbytes converts to float exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.sbyteValue : default;
                var nullRaw = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // decimal
        internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            // The difference of two sbytes converts to decimal exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.sbyteValue : default;
                var nullRaw = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // int64
        internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
        {
            // The difference of sbyte and byte is widened to long exactly.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.byteValue : default;
                var nullRaw = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // int32
        internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
        {
            // The difference of sbyte and byte always fits in int.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.byteValue : default;
                var nullRaw = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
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

        // int16
        internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
        {
            // Differences of sbyte and byte lie in -383 to 127, so the short cast never changes
            // the value.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.byteValue : default;
                var nullRaw = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] - col2[i]);
                    }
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

        // int8
        internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
        {
            // With a byte right operand the difference ranges from -383 to 127. The cast keeps the
            // low 8 bits. For example, -128 - 255 = -383 is stored as -127.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.byteValue : default;
                var nullRaw = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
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

        // uint8
        internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
        {
            // Negative differences wrap modulo 256. For example, 0 - 255 = -255 is stored as 1.
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.byteValue : default;
                var nullRaw = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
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

        // char
        internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1HasNulls = _columns[0].AllowNull;
                var col2HasNulls = _columns[1].AllowNull;
                var null1Raw = col1HasNulls ? _columns[0].NullValue.sbyteValue : default;
                var null2Raw = col2HasNulls ? _columns[1].NullValue.byteValue : default;
                var nullRaw = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1HasNulls && null1Raw == col1[i] || col2HasNulls && null2Raw == col2[i])
                    {
                        res[i] = nullRaw;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] - col2[i]);
                    }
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
    }
}
