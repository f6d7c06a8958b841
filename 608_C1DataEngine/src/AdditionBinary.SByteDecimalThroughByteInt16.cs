namespace C1.DataEngine
{
    /// <summary>
    /// Each Op overload adds one pair of input column types and writes one result type. col1 and
    /// col2 hold the values of _columns[0] and _columns[1], and res takes the null marker of
    /// _resultColumn. Callers must keep count within the length of all three arrays, or indexing
    /// throws IndexOutOfRangeException. When count is zero or negative, nothing is written.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        #region Generated Operation code
        internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                // When a column disallows null, the zero fallback is only a placeholder. The
                // haveNull guard in the test below keeps it from matching a real zero.
                sbyte nullValue1 = haveNull1? _columns[0].NullValue.sbyteValue: (sbyte)0;
                decimal nullValue2 = haveNull2? _columns[1].NullValue.decimalValue: decimal.Zero;
                // The result marker is read once per call, before the loop. The loop always writes
                // this same value for null rows.
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    // Cancellation is checked before each element, so element i is not written
                    // once _cancelled is set. Entries from there to count keep whatever res held
                    // before, and the caller cannot tell from res alone how far the loop got.
                    if (_cancelled) return;
                    // The null test runs before the decimal conversion. A row whose col2 equals
                    // the null marker therefore never reaches the (sbyte) conversion, so a marker
                    // outside -128..127 does not throw. Decimal equality ignores scale, so 1.0m
                    // and 1m both match a marker of 1m.
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The explicit decimal-to-sbyte conversion drops the fraction toward zero
                        // and throws OverflowException outside -128..127, even outside a checked
                        // context. For example, 2.7m becomes 2 and -2.7m becomes -2. A value of
                        // 128m throws and leaves res written only up to the previous element. The
                        // int sum, at most -256..254, then wraps into byte: 5 + (-6) = -1 becomes
                        // 255.
                        res[i] = (byte)(col1[i] + (sbyte)col2[i]);
                    }
                }
            }
            else
            {
                // Without _allowNull there is no null test at all. Input values equal to a
                // column's null marker are added like ordinary numbers, and the result marker is
                // never written. Cancellation here ends the loop the same way the early return
                // does in the other branch.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + (sbyte)col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = haveNull1? _columns[0].NullValue.sbyteValue: (sbyte)0;
                decimal nullValue2 = haveNull2? _columns[1].NullValue.decimalValue: decimal.Zero;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + (sbyte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + (sbyte)col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = haveNull1? _columns[0].NullValue.sbyteValue: (sbyte)0;
                decimal nullValue2 = haveNull2? _columns[1].NullValue.decimalValue: decimal.Zero;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // col2 is converted to double before the addition, so its fraction is
                        // kept. For example, 1 + 2.5m stores 3.5.
                        res[i] = col1[i] + (double)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + (double)col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = haveNull1? _columns[0].NullValue.sbyteValue: (sbyte)0;
                decimal nullValue2 = haveNull2? _columns[1].NullValue.decimalValue: decimal.Zero;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // As in the double overload, col2 is converted to float before the
                        // addition, so its fraction is kept within float precision.
                        res[i] = col1[i] + (float)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + (float)col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = haveNull1? _columns[0].NullValue.sbyteValue: (sbyte)0;
                decimal nullValue2 = haveNull2? _columns[1].NullValue.decimalValue: decimal.Zero;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The sbyte widens to decimal and the addition is done in decimal, so
                        // the fraction of col2 is kept: 1 + 2.5m stores 3.5m.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                long nullValue2 = haveNull2? _columns[1].NullValue.longValue: (long)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The byte widens to long and the addition is done in long. Outside a
                        // checked context, a sum past long.MaxValue wraps: 1 + long.MaxValue gives
                        // long.MinValue.
                        res[i] = (long)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                long nullValue2 = haveNull2? _columns[1].NullValue.longValue: (long)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The sum is computed in long and then cut to its low 32 bits. For
                        // example, 255 + 4294967296L = 4294967551, which stores 255.
                        res[i] = (int)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                long nullValue2 = haveNull2? _columns[1].NullValue.longValue: (long)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only the low 16 bits of the long sum are kept. For example, 200 + 69800L
                        // = 70000 stores 70000 - 65536 = 4464.
                        res[i] = (short)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                long nullValue2 = haveNull2? _columns[1].NullValue.longValue: (long)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only the low 8 bits of the long sum are kept, read as signed. For
                        // example, 200 + 0L = 200 stores -56, and 200 + 100L = 300 stores 44.
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                long nullValue2 = haveNull2? _columns[1].NullValue.longValue: (long)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only the low 8 bits of the long sum are kept. For example, 200 + 100L =
                        // 300 stores 44, and 0 + (-1L) stores 255.
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                long nullValue2 = haveNull2? _columns[1].NullValue.longValue: (long)0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                long nullValue2 = haveNull2? _columns[1].NullValue.longValue: (long)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The long sum may wrap before it is converted. Past 2^53 the double
                        // rounds: 9007199254740992 + 1 stores 9007199254740992.0.
                        res[i] = (double)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                long nullValue2 = haveNull2? _columns[1].NullValue.longValue: (long)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The float keeps about 24 bits of precision. For example, 1 + 16777216L =
                        // 16777217 is stored as 16777216f.
                        res[i] = (float)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                long nullValue2 = haveNull2? _columns[1].NullValue.longValue: (long)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Converting long to decimal is always exact. Any loss comes from the long
                        // addition itself wrapping past long.MaxValue before the cast.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                int nullValue2 = haveNull2? _columns[1].NullValue.intValue: 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The addition runs in int, not long, so it can wrap before the widening
                        // cast. For example, 255 + int.MaxValue = 2147483902 wraps to -2147483394
                        // and is then stored as that negative long.
                        res[i] = (long)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                int nullValue2 = haveNull2? _columns[1].NullValue.intValue: 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int sum wraps outside a checked context. For example, 1 +
                        // int.MaxValue stores int.MinValue.
                        res[i] = (int)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                int nullValue2 = haveNull2? _columns[1].NullValue.intValue: 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only the low 16 bits of the int sum are kept. For example, 1 + 65536 =
                        // 65537 stores 1, and 255 + 32767 = 33022 stores -32514.
                        res[i] = (short)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                int nullValue2 = haveNull2? _columns[1].NullValue.intValue: 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only the low 8 bits of the int sum are kept, read as signed. For
                        // example, 100 + 100 = 200 stores -56.
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                int nullValue2 = haveNull2? _columns[1].NullValue.intValue: 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only the low 8 bits of the int sum are kept. For example, 255 + 1 = 256
                        // stores 0, and 0 + (-1) stores 255.
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                int nullValue2 = haveNull2? _columns[1].NullValue.intValue: 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                int nullValue2 = haveNull2? _columns[1].NullValue.intValue: 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The sum is formed in int and only then widened implicitly. An int
                        // overflow, such as 1 + int.MaxValue, arrives as -2147483648.0, not
                        // 2147483648.0.
                        res[i] = col1[i] + col2[i];
                    }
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

        internal override void Op(byte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                int nullValue2 = haveNull2? _columns[1].NullValue.intValue: 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int sum converts implicitly to float, which is exact only up to
                        // 2^24. For example, 1 + 16777216 = 16777217 is stored as 16777216f.
                        res[i] = col1[i] + col2[i];
                    }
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

        internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                int nullValue2 = haveNull2? _columns[1].NullValue.intValue: 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Converting int to decimal is exact, but the int addition can already
                        // have wrapped. For example, 1 + int.MaxValue stores -2147483648m.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                short nullValue2 = haveNull2? _columns[1].NullValue.shortValue: (short)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A byte plus a short stays within -32768..33022 as int, so widening to
                        // long, int, double, float or decimal is always exact in the overloads
                        // below.
                        res[i] = (long)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                short nullValue2 = haveNull2? _columns[1].NullValue.shortValue: (short)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                short nullValue2 = haveNull2? _columns[1].NullValue.shortValue: (short)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The sum can reach 33022, past short.MaxValue, so the low 16 bits wrap.
                        // For example, 255 + 32767 stores -32514, and 1 + 32767 stores -32768.
                        res[i] = (short)(col1[i] + col2[i]);
                    }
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

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                short nullValue2 = haveNull2? _columns[1].NullValue.shortValue: (short)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only the low 8 bits of the sum are kept, read as signed. For example,
                        // 100 + 28 = 128 stores -128, and 0 + (-129) stores 127.
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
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
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                short nullValue2 = haveNull2? _columns[1].NullValue.shortValue: (short)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only the low 8 bits of the sum are kept. For example, 255 + 1 = 256
                        // stores 0, and 0 + (-1) stores 255.
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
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
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                short nullValue2 = haveNull2? _columns[1].NullValue.shortValue: (short)0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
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
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                short nullValue2 = haveNull2? _columns[1].NullValue.shortValue: (short)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int sum, -32768..33022, is always exact in double, so this cast
                        // never loses value.
                        res[i] = (double)(col1[i] + col2[i]);
                    }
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
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                short nullValue2 = haveNull2? _columns[1].NullValue.shortValue: (short)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int sum, -32768..33022, is below 2^24, so float holds it exactly.
                        res[i] = (float)(col1[i] + col2[i]);
                    }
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
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                short nullValue2 = haveNull2? _columns[1].NullValue.shortValue: (short)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int sum, -32768..33022, converts to decimal exactly.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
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
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                sbyte nullValue2 = haveNull2? _columns[1].NullValue.sbyteValue: (sbyte)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A byte plus an sbyte promotes to int with a range of -128..382, so the
                        // sum is always exact in long.
                        res[i] = (long)(col1[i] + col2[i]);
                    }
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
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                sbyte nullValue2 = haveNull2? _columns[1].NullValue.sbyteValue: (sbyte)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int sum, -128..382, cannot overflow, so this cast never changes the
                        // value.
                        res[i] = (int)(col1[i] + col2[i]);
                    }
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
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool haveNull1 = _columns[0].AllowNull;
                bool haveNull2 = _columns[1].AllowNull;
                byte nullValue1 = haveNull1? _columns[0].NullValue.byteValue: (byte)0;
                sbyte nullValue2 = haveNull2? _columns[1].NullValue.sbyteValue: (sbyte)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((haveNull1 && nullValue1 == col1[i]) || (haveNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int sum, -128..382, fits in short, so the narrowing cast never
                        // changes the value here.
                        res[i] = (short)(col1[i] + col2[i]);
                    }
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
#endif
        #endregion
    }
}
