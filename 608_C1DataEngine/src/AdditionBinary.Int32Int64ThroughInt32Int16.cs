namespace C1.DataEngine
{
    using System.Reflection;
    using SmartAssembly.Attributes;

    /// <summary>
    /// For x + y.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class AdditionBinary : BinaryOperation
    {
        #region ** computing

        /// <summary>
        /// Adds an int column to a long column and narrows each sum to char. Only elements 0 to
        /// count - 1 are touched. col1, col2 and res must each hold at least count elements or the
        /// loop throws IndexOutOfRangeException. A count of zero or less writes nothing.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, char[] res, int count)
        {
            // With nulls allowed, each row is tested against the input markers before adding.
            // Otherwise every row is added as it stands, so a marker value sitting in an input is
            // summed like any other number.
            if (_allowNull)
            {
                // The first two entries of _columns describe col1 and col2, in that order.
                // Swapping them would test each array against the other column's marker.
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                // The 0 is only a placeholder. When nc1 is false, the && in the loop
                // short-circuits before b1 is compared, so a genuine zero in col1 is never taken
                // for null.
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                // Same placeholder rule as b1: with nc2 false, b2 is never compared.
                long b2 = nc2 ? c2.NullValue.longValue : 0;
                // Markers are read once before the loop, so the per-row test is a plain
                // comparison. A change to either column's marker during the call is not seen.
                var nx = _resultColumn.NullValue.charValue;
                // _cancelled is checked before every row. Once it is set the loop stops, and res
                // keeps whatever it already held from that index onward.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A row is null if either side matches its marker, even when the other side
                    // holds a value. Any genuine value equal to a marker is also treated as null.
                    // The result marker nx is written in place of the sum.
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                // Same loop without marker tests; cancellation still ends it early.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // col1 is promoted to long for the addition. The cast, in the default
                    // unchecked context, keeps only the low 16 bits: 65536 + 65 = 65601 stores 'A'
                    // (65).
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// int plus long into double. Sums beyond 2^53 in magnitude lose precision: 1 +
        /// 9007199254740992 stores 9007199254740992.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                long b2 = nc2 ? c2.NullValue.longValue : 0;
                // The result column's own marker is used, not either input's, so the three markers
                // may all differ.
                var nx = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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

        /// <summary>
        /// int plus long into float. float keeps 24 significant bits, so 1 + 16777216 stores
        /// 16777216.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                long b2 = nc2 ? c2.NullValue.longValue : 0;
                var nx = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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

        /// <summary>
        /// int plus long into decimal. The long sum converts to decimal exactly, so this step never
        /// rounds.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                long b2 = nc2 ? c2.NullValue.longValue : 0;
                var nx = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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

        /// <summary>
        /// int plus int stored in a long column. Both input markers are read as intValue; only the
        /// result marker is read as longValue.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.intValue : 0;
                var nx = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (long)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// int plus int into int; the sum goes into res with no conversion.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.intValue : 0;
                var nx = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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

        /// <summary>
        /// int plus int narrowed to short. The cast keeps the low 16 bits, so 30000 + 10000 = 40000
        /// stores -25536.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.intValue : 0;
                var nx = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus int narrowed to sbyte. The cast keeps the low 8 bits as signed, so 100 + 50 =
        /// 150 stores -106.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.intValue : 0;
                var nx = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus int narrowed to byte. The cast keeps the low 8 bits: 200 + 100 = 300 stores 44,
        /// and a sum of -1 stores 255.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.intValue : 0;
                var nx = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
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

        internal override void Op(int[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.intValue : 0;
                var nx = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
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

        /// <summary>
        /// int sum into double. col1 is widened to double before the addition, so a sum past the
        /// int range does not wrap; every such sum is exactly representable in double.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.intValue : 0;
                var nx = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (double)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// int sum into float. Sums above 2^24 in magnitude round, so 16777216 + 1 stores 16777216.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.intValue : 0;
                var nx = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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

        /// <summary>
        /// int sum into decimal; col1 is widened to decimal first, so the sum does not wrap.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.intValue : 0;
                var nx = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (decimal)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// int plus short into long. col2 is promoted to int for the addition, and the result is
        /// then widened.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                // The short marker is held as int. short converts to int without change, so the
                // comparison with col2[i] matches exactly the rows equal to the marker.
                int b2 = nc2 ? c2.NullValue.shortValue : 0;
                var nx = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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

        /// <summary>
        /// int plus short into int; the short side is promoted, so 10 + (short)-3 stores 7.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.shortValue : 0;
                var nx = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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

        /// <summary>
        /// int plus short narrowed to short: 32767 + 1 stores -32768.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.shortValue : 0;
                var nx = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus short narrowed to sbyte: 127 + 1 stores -128.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.shortValue : 0;
                var nx = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus short narrowed to byte: 255 + 1 stores 0.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.shortValue : 0;
                var nx = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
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

        internal override void Op(int[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.shortValue : 0;
                var nx = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus short into double; the int sum converts exactly.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.shortValue : 0;
                var nx = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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

        /// <summary>
        /// int plus short into float. Large sums round as in the int plus int case: 16777216 + 1
        /// stores 16777216.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.shortValue : 0;
                var nx = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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

        /// <summary>
        /// int plus short into decimal; the int sum converts exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                int b2 = nc2 ? c2.NullValue.shortValue : 0;
                var nx = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus sbyte into long. col2 is promoted to int, so a negative sbyte subtracts: 10 +
        /// (sbyte)-3 stores 7.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                // The marker keeps the sbyte type of col2. Both sides are promoted to int for the
                // comparison, so the test is exact.
                sbyte b2 = nc2 ? c2.NullValue.sbyteValue : (sbyte)0;
                var nx = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus sbyte into int with no narrowing.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                sbyte b2 = nc2 ? c2.NullValue.sbyteValue : (sbyte)0;
                var nx = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus sbyte narrowed to short: 32767 + 1 stores -32768.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                sbyte b2 = nc2 ? c2.NullValue.sbyteValue : (sbyte)0;
                var nx = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus sbyte narrowed to sbyte. The int side can push the sum far out of range: 1000 +
        /// 24 = 1024 stores 0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                sbyte b2 = nc2 ? c2.NullValue.sbyteValue : (sbyte)0;
                var nx = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus sbyte narrowed to byte: 0 + (sbyte)-1 stores 255.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                sbyte b2 = nc2 ? c2.NullValue.sbyteValue : (sbyte)0;
                var nx = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus sbyte narrowed to char: 0 + (sbyte)-2 stores 65534.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                sbyte b2 = nc2 ? c2.NullValue.sbyteValue : (sbyte)0;
                var nx = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus sbyte into double; the int sum converts exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                sbyte b2 = nc2 ? c2.NullValue.sbyteValue : (sbyte)0;
                var nx = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus sbyte into float; int sums beyond 2^24 in magnitude round.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                sbyte b2 = nc2 ? c2.NullValue.sbyteValue : (sbyte)0;
                var nx = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus sbyte into decimal; the int sum converts exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                sbyte b2 = nc2 ? c2.NullValue.sbyteValue : (sbyte)0;
                var nx = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus byte into long. The byte side is promoted to int and is never negative, so 10 +
        /// 250 stores 260.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                // The marker keeps the byte type of col2. Both sides are promoted to int for the
                // comparison, so the test is exact.
                byte b2 = nc2 ? c2.NullValue.byteValue : (byte)0;
                var nx = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus byte into int with no narrowing.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                byte b2 = nc2 ? c2.NullValue.byteValue : (byte)0;
                var nx = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus byte narrowed to short: 32767 + 255 = 33022 stores -32514.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                byte b2 = nc2 ? c2.NullValue.byteValue : (byte)0;
                var nx = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus byte narrowed to sbyte: 0 + 200 stores -56.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                byte b2 = nc2 ? c2.NullValue.byteValue : (byte)0;
                var nx = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus byte narrowed to byte. The int side can overflow the result: 256 + 1 = 257
        /// stores 1.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                byte b2 = nc2 ? c2.NullValue.byteValue : (byte)0;
                var nx = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus byte narrowed to char: -100 + 0 stores 65436.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                byte b2 = nc2 ? c2.NullValue.byteValue : (byte)0;
                var nx = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus byte into double; the int sum converts exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                byte b2 = nc2 ? c2.NullValue.byteValue : (byte)0;
                var nx = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus byte into float; int sums beyond 2^24 in magnitude round.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                byte b2 = nc2 ? c2.NullValue.byteValue : (byte)0;
                var nx = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus byte into decimal; the int sum converts exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                byte b2 = nc2 ? c2.NullValue.byteValue : (byte)0;
                var nx = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

        /// <summary>
        /// int plus char into long. The char side adds as its code unit, so 1 + 'A' stores 66.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                // The marker keeps the char type of col2. Both sides are promoted to int for the
                // comparison, so the test is exact.
                char b2 = nc2 ? c2.NullValue.charValue : (char)0;
                var nx = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                char b2 = nc2 ? c2.NullValue.charValue : (char)0;
                var nx = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = col1[i] + col2[i];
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
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                char b2 = nc2 ? c2.NullValue.charValue : (char)0;
                var nx = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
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

        /// <summary>
        /// int plus char narrowed to sbyte: 63 + 'A' = 128 stores -128.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1 = _columns[0];
                var c2 = _columns[1];
                var nc1 = c1.AllowNull;
                var nc2 = c2.AllowNull;
                int b1 = nc1 ? c1.NullValue.intValue : 0;
                char b2 = nc2 ? c2.NullValue.charValue : (char)0;
                var nx = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nc1 && b1 == col1[i]) || (nc2 && b2 == col2[i]))
                        res[i] = nx;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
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
        #endregion
    }
}
