namespace C1.DataEngine
{
    /// <summary>
    /// Each Op handles one combination of left column type, right column type and result type. For
    /// each index i below count it writes res[i] = col1[i] - col2[i]. col1 pairs with _columns[0]
    /// and col2 with _columns[1] for the null checks. All three arrays must hold at least count
    /// elements, or indexing throws.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class SubtractBinary : BinaryOperation
    {

        /// <summary>
        /// Left short, right int, result sbyte. The difference is computed in int, and the cast
        /// keeps only the low 8 bits unless overflow checking is enabled. For example, 300 - 0 =
        /// 300 becomes 44, and -129 becomes 127.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
        {
            // When _allowNull is false, no marker test runs at all. A value that happens to equal
            // a column's marker is then subtracted like any other value.
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                // The 0 used when a1 is false is never compared, because a1 guards the test. A
                // real 0 in a column without nulls is therefore never taken for null.
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                int nv2 = a2 ? this._columns[1].NullValue.intValue : (int)0;
                // The written marker always comes from the result column, whichever input was null
                // and also when both were.
                sbyte nvres = _resultColumn.NullValue.sbyteValue;
                // Cancellation is checked before every element. Once it is set, res keeps its
                // previous contents from the stopping index on. A count of zero or less writes
                // nothing.
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    // Markers are tested before any arithmetic, so a marker value never reaches
                    // the subtraction. Both sides promote to int for the comparison, so a short
                    // marker of -1 matches only -1.
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Same cancellation rule as the null-aware loop: elements from the stopping index
                // on are left untouched.
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Left short, right int, result byte. The int difference keeps its low 8 bits: 5 - 10 = -5
        /// is stored as 251.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                int nv2 = a2 ? this._columns[1].NullValue.intValue : (int)0;
                byte nvres = _resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Left short, right int, result char. The int difference keeps its low 16 bits: -1 becomes
        /// 65535, and 70000 becomes 4464.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                int nv2 = a2 ? this._columns[1].NullValue.intValue : (int)0;
                char nvres = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right int, result double. The subtraction happens in int before conversion,
        /// so it can wrap first. For example, -2 - int.MaxValue yields int.MaxValue rather than
        /// -2147483649.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                int nv2 = a2 ? this._columns[1].NullValue.intValue : (int)0;
                double nvres = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right int, result float. float carries 24 significant bits, so a difference
        /// of 16777217 is stored as 16777216. The int subtraction can also wrap before conversion,
        /// as in the double case.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                int nv2 = a2 ? this._columns[1].NullValue.intValue : (int)0;
                float nvres = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right int, result decimal. Converting the int difference is exact, but any
        /// int wrap has already happened before the conversion.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                int nv2 = a2 ? this._columns[1].NullValue.intValue : (int)0;
                decimal nvres = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right short, result long. Both operands promote to int, so the difference
        /// lies within -65535..65535 and fits exactly.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                short nv2 = a2 ? this._columns[1].NullValue.shortValue : (short)0;
                long nvres = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Left short, right short, result int. The difference lies within -65535..65535, so no
        /// wrap is possible.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                short nv2 = a2 ? this._columns[1].NullValue.shortValue : (short)0;
                int nvres = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right short, result short. The int difference is cut to 16 bits: 30000 -
        /// (-30000) = 60000 is stored as -5536.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                short nv2 = a2 ? this._columns[1].NullValue.shortValue : (short)0;
                short nvres = _resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right short, result sbyte. Only the low 8 bits survive: 200 - 0 becomes -56.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                short nv2 = a2 ? this._columns[1].NullValue.shortValue : (short)0;
                sbyte nvres = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right short, result byte. Only the low 8 bits survive: 0 - 1 becomes 255.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                short nv2 = a2 ? this._columns[1].NullValue.shortValue : (short)0;
                byte nvres = _resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Left short, right short, result char. Only the low 16 bits survive: 0 - 1 becomes 65535.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                short nv2 = a2 ? this._columns[1].NullValue.shortValue : (short)0;
                char nvres = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right short, result double. Every difference in -65535..65535 converts
        /// exactly.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                short nv2 = a2 ? this._columns[1].NullValue.shortValue : (short)0;
                double nvres = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right short, result float. Differences up to 65535 in magnitude are below
        /// 2^24, so the conversion is exact.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                short nv2 = a2 ? this._columns[1].NullValue.shortValue : (short)0;
                float nvres = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right short, result decimal. The int difference converts exactly.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                short nv2 = a2 ? this._columns[1].NullValue.shortValue : (short)0;
                decimal nvres = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right sbyte, result long. The difference lies within -32895..32895, so it
        /// fits exactly.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                sbyte nv2 = a2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                long nvres = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Left short, right sbyte, result int. The difference lies within -32895..32895, so no
        /// wrap is possible.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                sbyte nv2 = a2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                int nvres = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right sbyte, result short. The range exceeds short at both ends: 32767 -
        /// (-128) = 32895 is stored as -32641.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                sbyte nv2 = a2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                short nvres = _resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right sbyte, result sbyte. Only the low 8 bits survive: 100 - (-100) = 200
        /// becomes -56.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                sbyte nv2 = a2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nvres = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right sbyte, result byte. Only the low 8 bits survive: 0 - 1 becomes 255.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                sbyte nv2 = a2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nvres = _resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Left short, right sbyte, result char. Only the low 16 bits survive: 0 - 1 becomes 65535.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                sbyte nv2 = a2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                char nvres = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right sbyte, result double. Every difference in -32895..32895 converts
        /// exactly.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                sbyte nv2 = a2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                double nvres = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right sbyte, result float. Differences stay well below 2^24, so the
        /// conversion is exact.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                sbyte nv2 = a2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                float nvres = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Left short, right sbyte, result decimal. The int difference converts exactly.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                sbyte nv2 = a2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nvres = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right byte, result long. The difference lies within -33023..32767 and fits
        /// exactly.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                byte nv2 = a2 ? this._columns[1].NullValue.byteValue : (byte)0;
                long nvres = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Left short, right byte, result int. The difference lies within -33023..32767, so no wrap
        /// is possible.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                byte nv2 = a2 ? this._columns[1].NullValue.byteValue : (byte)0;
                int nvres = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right byte, result short. Only the low end can leave the range: -32768 - 1 =
        /// -32769 is stored as 32767.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                byte nv2 = a2 ? this._columns[1].NullValue.byteValue : (byte)0;
                short nvres = _resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right byte, result sbyte. Only the low 8 bits survive: 10 - 200 = -190
        /// becomes 66.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                byte nv2 = a2 ? this._columns[1].NullValue.byteValue : (byte)0;
                sbyte nvres = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right byte, result byte. Only the low 8 bits survive: 10 - 200 = -190
        /// becomes 66.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                byte nv2 = a2 ? this._columns[1].NullValue.byteValue : (byte)0;
                byte nvres = _resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Left short, right byte, result char. Only the low 16 bits survive: 10 - 200 = -190
        /// becomes 65346.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                byte nv2 = a2 ? this._columns[1].NullValue.byteValue : (byte)0;
                char nvres = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right byte, result double. Every difference in -33023..32767 converts
        /// exactly.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                byte nv2 = a2 ? this._columns[1].NullValue.byteValue : (byte)0;
                double nvres = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right byte, result float. Differences stay below 2^24, so the conversion is
        /// exact.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                byte nv2 = a2 ? this._columns[1].NullValue.byteValue : (byte)0;
                float nvres = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right byte, result decimal. The int difference converts exactly.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                byte nv2 = a2 ? this._columns[1].NullValue.byteValue : (byte)0;
                decimal nvres = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right char, result long. char promotes to an int within 0..65535, so the
        /// difference lies within -98303..32767 and fits.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                // The char marker is compared as its int code, so only that exact code unit counts
                // as null.
                char nv2 = a2 ? this._columns[1].NullValue.charValue : (char)0;
                long nvres = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Left short, right char, result int. The difference lies within -98303..32767, so no wrap
        /// is possible.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                char nv2 = a2 ? this._columns[1].NullValue.charValue : (char)0;
                int nvres = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right char, result short. Only the low 16 bits survive: 0 - 40000 = -40000
        /// is stored as 25536.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                char nv2 = a2 ? this._columns[1].NullValue.charValue : (char)0;
                short nvres = _resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right char, result sbyte. Only the low 8 bits survive: 0 - 200 = -200
        /// becomes 56.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                char nv2 = a2 ? this._columns[1].NullValue.charValue : (char)0;
                sbyte nvres = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right char, result byte. Only the low 8 bits survive: 0 - 200 = -200 becomes
        /// 56.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                char nv2 = a2 ? this._columns[1].NullValue.charValue : (char)0;
                byte nvres = _resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Left short, right char, result char. Only the low 16 bits survive: 100 - 200 = -100
        /// becomes 65436.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                char nv2 = a2 ? this._columns[1].NullValue.charValue : (char)0;
                char nvres = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right char, result double. Every difference in -98303..32767 converts
        /// exactly.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                char nv2 = a2 ? this._columns[1].NullValue.charValue : (char)0;
                double nvres = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }


        /// <summary>
        /// Left short, right char, result float. Differences up to 98303 in magnitude are below
        /// 2^24, so the conversion is exact.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                char nv2 = a2 ? this._columns[1].NullValue.charValue : (char)0;
                float nvres = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Left short, right char, result decimal. The int difference converts exactly.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                char nv2 = a2 ? this._columns[1].NullValue.charValue : (char)0;
                decimal nvres = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }


        /// <summary>
        /// Left short, right double, result long. The subtraction runs in double, and the cast
        /// drops the fraction toward zero. For example, 5 - 2.7 = 2.3 gives 2, and 2 - 4.5 = -2.5
        /// gives -2. For NaN or out-of-range differences the language leaves the unchecked result
        /// unspecified.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                // The marker test on this column is exact double equality, so only a value equal
                // to the marker counts as null.
                double nv2 = a2 ? this._columns[1].NullValue.doubleValue : (double)0;
                long nvres = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Left short, right double, result int. The double difference is truncated toward zero: 7
        /// - 0.5 = 6.5 gives 6. NaN or values beyond the int range give an unspecified result in an
        /// unchecked context.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;
                short nv1 = a1 ? this._columns[0].NullValue.shortValue : (short)0;
                double nv2 = a2 ? this._columns[1].NullValue.doubleValue : (double)0;
                int nvres = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && (!_cancelled); i++)
                {
                    if ((a1 && nv1 == col1[i]) || (a2 && nv2 == col2[i]))
                        res[i] = nvres;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && (!_cancelled); i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
    }
}
