namespace C1.DataEngine
{
    /// <summary>
    ///	Subtract two values.
    /// </summary>
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class SubtractBinary : BinaryOperation
    {
        #region object model

        /// <summary>
        /// Both operands are turned into float before subtracting, so the decimal column is rounded
        /// to single precision and the difference is widened back to decimal with at most 7
        /// significant digits. For example, 0f minus 1234567.89m is computed as -1234567.875f and
        /// stored as -1234568m. Converting the float difference to decimal throws OverflowException
        /// when it is NaN, infinite or outside the decimal range.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
        {
            // When _allowNull is off, no row is compared with a marker. Rows whose values happen
            // to equal a marker are subtracted like any other.
            if (_allowNull)
            {
                // _columns[0] describes col1, the minuend, and _columns[1] describes col2. If they
                // were exchanged, each array would be tested against the other column's marker.
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                // This 0f is only a placeholder. It is never compared, because allow1 guards the
                // test.
                float v1 = allow1 ? _columns[0].NullValue.floatValue : 0f;
                decimal v2 = allow2 ? _columns[1].NullValue.decimalValue : 0m;
                // The markers are read once before the loop, so a marker changed during the pass
                // is not seen by it.
                decimal nV = _resultColumn.NullValue.decimalValue;
                // Cancellation is tested before each row. Rows from the cancelled index onward
                // keep whatever res held before the call. col1, col2 and res must each hold at
                // least count elements. A count of zero or less writes nothing.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A row is null when either operand equals its own column's null marker. The
                    // subtraction is then skipped, so a marker never reaches the arithmetic or a
                    // conversion that could throw. The allow flag is tested first, so a genuine 0
                    // in a column without markers is never taken for null. Float equality is
                    // exact, so a NaN marker matches no row.
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (decimal)((float)col1[i] - (float)col2[i]);
                }
            }
            else
            {
                // The same arithmetic as the null-aware branch, without the marker test, so every
                // row up to count is computed.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)((float)col1[i] - (float)col2[i]);
            }
        }

        /// <summary>
        /// The long conversion truncates the decimal minuend toward zero before the subtraction. So
        /// 7.9m - 2 gives 5, and -7.9m - 2 gives -9. That conversion throws OverflowException when
        /// the truncated value is outside the long range, whether or not the context is checked.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                long v2 = allow2 ? _columns[1].NullValue.longValue : 0;
                long nV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Decimal equality compares value and ignores scale, so a marker of 1.0m also
                    // matches a row holding 1.00m.
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (long)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The long difference is narrowed to its low 32 bits in an unchecked context. For example,
        /// 5000000000m - 0 stores 705032704.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                long v2 = allow2 ? _columns[1].NullValue.longValue : 0;
                int nV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (int)((long)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)((long)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The long difference keeps its low 16 bits in an unchecked context. For example, 70000m -
        /// 0 stores 4464.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                long v2 = allow2 ? _columns[1].NullValue.longValue : 0;
                short nV = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (short)((long)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((long)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The long difference keeps its low 8 bits as a signed value in an unchecked context. For
        /// example, 200m - 0 stores -56.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                long v2 = allow2 ? _columns[1].NullValue.longValue : 0;
                sbyte nV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (sbyte)((long)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((long)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The long difference keeps its low 8 bits as an unsigned value in an unchecked context.
        /// For example, 0m - 1 stores 255.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                long v2 = allow2 ? _columns[1].NullValue.longValue : 0;
                byte nV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (byte)((long)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((long)col1[i] - col2[i]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                long v2 = allow2 ? _columns[1].NullValue.longValue : 0;
                char nV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (char)((long)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((long)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The long difference is exact in double only up to 2^53 in magnitude. Larger differences
        /// round to the nearest representable double.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                long v2 = allow2 ? _columns[1].NullValue.longValue : 0;
                double nV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (long)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The long difference rounds to float's 24-bit significand. For example, 16777217m - 0
        /// stores 16777216f.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                long v2 = allow2 ? _columns[1].NullValue.longValue : 0;
                float nV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (long)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Widening long to decimal is exact, and col1's fraction is kept. For example, 7.9m - 2
        /// stores 5.9m.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                long v2 = allow2 ? _columns[1].NullValue.longValue : 0;
                decimal nV = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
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
        /// Every overload for int subtrahends but the decimal-result one converts col1 to int first.
        /// That conversion truncates toward zero and throws OverflowException outside the int range,
        /// for example 3000000000m.
        /// The difference is formed in int arithmetic and is only then converted to the result
        /// type.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                int v2 = allow2 ? _columns[1].NullValue.intValue : 0;
                long nV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (int)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The int difference is stored as is, so the result carries whatever the int subtraction
        /// produced.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                int v2 = allow2 ? _columns[1].NullValue.intValue : 0;
                int nV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (int)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The int difference keeps its low 16 bits in an unchecked context. For example, 40000m -
        /// 0 stores -25536.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                int v2 = allow2 ? _columns[1].NullValue.intValue : 0;
                short nV = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (short)((int)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((int)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference keeps its low 8 bits as a signed value in an unchecked context. For
        /// example, 130m - 0 stores -126.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                int v2 = allow2 ? _columns[1].NullValue.intValue : 0;
                sbyte nV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (sbyte)((int)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((int)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference keeps its low 8 bits as an unsigned value in an unchecked context.
        /// For example, 1m - 2 stores 255.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                int v2 = allow2 ? _columns[1].NullValue.intValue : 0;
                byte nV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (byte)((int)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((int)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The low 16 bits of the int difference become a UTF-16 code unit. For example, 98m - 1
        /// stores 'a'.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                int v2 = allow2 ? _columns[1].NullValue.intValue : 0;
                char nV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (char)((int)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((int)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Every int value is exact in double, so this widening never rounds.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                int v2 = allow2 ? _columns[1].NullValue.intValue : 0;
                double nV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (int)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Int differences above 2^24 in magnitude round in float. For example, 16777217m - 0
        /// stores 16777216f.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                int v2 = allow2 ? _columns[1].NullValue.intValue : 0;
                float nV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (int)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Widening int to decimal is exact, and col1's fraction is kept.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                int v2 = allow2 ? _columns[1].NullValue.intValue : 0;
                decimal nV = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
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
        /// Every overload for short subtrahends but the decimal-result one converts col1 to short
        /// first, which throws OverflowException when the truncated value is outside
        /// -32768..32767, for example 40000m.
        /// Both shorts are promoted to int, so the difference lies in -65535..65535 and cannot wrap
        /// before it is narrowed.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                short v2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
                long nV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (short)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The promoted int difference of two shorts always fits, so it is stored exactly.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                short v2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
                int nV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (short)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The int difference is narrowed back to 16 bits in an unchecked context. For example,
        /// 30000m - (-10000) is 40000 and stores -25536.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                short v2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
                short nV = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (short)((short)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((short)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference keeps its low 8 bits as a signed value. For example, 200m - 0 stores
        /// -56.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                short v2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte nV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (sbyte)((short)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((short)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference keeps its low 8 bits as an unsigned value. For example, 0m - 1 stores
        /// 255.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                short v2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
                byte nV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (byte)((short)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((short)col1[i] - col2[i]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                short v2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
                char nV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (char)((short)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((short)col1[i] - col2[i]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                short v2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
                double nV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (short)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Differences of two shorts stay within 65535 in magnitude, well below 2^24, so float
        /// holds them exactly.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                short v2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
                float nV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (short)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)col1[i] - col2[i];
            }
        }

        internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                short v2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal nV = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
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
        /// Every overload for sbyte subtrahends but the decimal-result one converts col1 to sbyte
        /// first. This throws OverflowException outside -128..127, for example 128m, while 127.9m
        /// truncates to 127 and is accepted. The difference is taken in int and lies in -255..255.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte v2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long nV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (sbyte)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The difference of two sbytes, in -255..255, is stored exactly.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte v2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int nV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (sbyte)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The range -255..255 fits in short, so no bits are lost.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte v2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short nV = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (short)((sbyte)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((sbyte)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference is narrowed back to 8 bits in an unchecked context. For example, 127m
        /// - (-1) is 128 and stores -128.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte v2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (sbyte)((sbyte)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((sbyte)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Negative differences wrap modulo 256 in an unchecked context. For example, 0m - 1 stores
        /// 255.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte v2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (byte)((sbyte)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((sbyte)col1[i] - col2[i]);
            }
        }

        internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte v2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char nV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (char)((sbyte)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((sbyte)col1[i] - col2[i]);
            }
        }

        internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte v2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double nV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (sbyte)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The range -255..255 is exact in float, so no rounding occurs.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte v2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (sbyte)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)col1[i] - col2[i];
            }
        }

        internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte v2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nV = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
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
        /// Every overload for byte subtrahends converts col1 to byte first. This throws
        /// OverflowException outside 0..255 after truncation, so -1m and 256m throw, while -0.5m
        /// becomes 0. The difference is taken in int and lies in -255..255.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                byte v2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
                long nV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (byte)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The difference of two bytes, in -255..255, is stored exactly.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                byte v2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (byte)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The range -255..255 fits in short, so no bits are lost.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                byte v2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nV = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (short)((byte)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((byte)col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference keeps its low 8 bits as a signed value. For example, 0m - 255 is -255
        /// and stores 1, and 200m - 0 stores -56.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull;
                bool allow2 = _columns[1].AllowNull;
                decimal v1 = allow1 ? _columns[0].NullValue.decimalValue : 0m;
                byte v2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && v1 == col1[i]) || (allow2 && v2 == col2[i]))
                        res[i] = nV;
                    else
                        res[i] = (sbyte)((byte)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((byte)col1[i] - col2[i]);
            }
        }

        #endregion object model

    }
}
