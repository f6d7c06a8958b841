using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <exclude/>
#if REPEATED_MEMBER
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
#endif
    internal partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// Char minus short into int. Both operands are promoted to int, and the difference stays
        /// within -32767..98303, so every result is exact.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            // Markers are tested only when the operation allows nulls. Otherwise marker values are
            // subtracted like ordinary data.
            if (_allowNull)
            {
                // The null settings are read once before the loop, so the per-element test
                // compares plain locals.
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                // When a column disallows nulls its marker is set to default, but allow1 and
                // allow2 gate the test. So a real '\0' or 0 value is never mistaken for null.
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.shortValue : default(short);
                // A real difference that equals this marker is written unchanged and cannot be
                // told apart from a null afterwards.
                var nullValue = _resultColumn.NullValue.intValue;
                // The cancel flag is checked before every element. On cancellation the loop stops,
                // and res from that index on keeps whatever it held. A count of zero or less
                // writes nothing, and count must not exceed the length of any of the three arrays.
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // Either side being null makes the row null. Because || short-circuits, col2
                    // is not compared when col1 already matched its marker.
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        // The int result of char minus short assigns directly with no cast.
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                // Without null handling, every element up to count is computed unless cancellation
                // stops the loop first.
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// Char minus short into short. The int difference can reach 98303, and anything above
        /// 32767 wraps on the narrowing cast.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        // The cast keeps only the low 16 bits of the int difference in the default
                        // unchecked context. 65 - (-32768) = 32833 wraps to -32703.
                        res[i] = (short)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Char minus short into sbyte. Only the low 8 bits of the difference survive. 300 - 0 =
        /// 300 stores 44, and 65 - 200 = -135 stores 121.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Char minus short into byte. The low 8 bits are kept as unsigned. 300 - 0 stores 44, and
        /// 65 - 100 = -35 stores 221.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Char minus short into char. Negative differences wrap to the top of the char range, so
        /// 65 - 100 = -35 stores 65501.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (char)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Char minus short into double. The int difference converts exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// Char minus short into float. Every possible difference is below 2^24 in magnitude, so
        /// the float holds it exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// Char minus short into decimal. The int difference converts exactly.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (decimal)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus sbyte into long. The difference lies in -127..65663 and widens without loss.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus sbyte into int. Exact, since the difference lies in -127..65663.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus sbyte into short. 65535 - (-1) = 65536 wraps to 0, and 40000 - 0 stores
        /// -25536.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (short)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus sbyte into sbyte. 65 - (-100) = 165 stores -91.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus sbyte into byte. 65 - 100 = -35 stores 221, and 300 - 0 stores 44.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus sbyte into char. 65 - 100 = -35 stores 65501, while 0 - (-1) = 1 stays 1.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (char)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus sbyte into double. The int difference converts exactly.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus sbyte into float. Exact, because every difference is below 2^24 in magnitude.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus sbyte into decimal. The int difference converts exactly.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (decimal)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus byte into long. The difference lies in -255..65535 and widens without loss.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus byte into int. Exact for every input pair.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus byte into short. 40000 - 0 stores -25536, while 10 - 20 stores -10 exactly.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (short)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus byte into sbyte. 200 - 0 stores -56.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus byte into byte. 10 - 20 = -10 stores 246.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus byte into char. 10 - 20 stores 65526, and a difference in 0..65535 is kept
        /// unchanged.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (char)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus byte into double. The int difference converts exactly.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus byte into float. Exact, because every difference is below 2^24 in magnitude.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus byte into decimal. The int difference converts exactly.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (decimal)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus char into long. Both operands are promoted to int, not char, so 'A' (65) -
        /// 'B' (66) is -1 rather than 65535. The range -65535..65535 widens exactly.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus char into int. Exact, since the difference lies in -65535..65535.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus char into short. 65535 - 0 stores -1, and 'A' - 'B' stores -1 correctly.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (short)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus char into sbyte. 200 - 0 stores -56.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus char into byte. 'A' - 'B' = -1 stores 255.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus char into char. The cast is needed because char minus char is int in C#. 'A'
        /// - 'B' stores 65535.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (char)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char minus char into double. The int difference converts exactly.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus char into float. Exact, because 65535 is far below 2^24.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Char minus char into decimal. The int difference converts exactly.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                var null2 = allow2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        res[i] = (decimal)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Char against double. The subtraction runs in double, and the cast to long truncates
        /// toward zero. 65 - 0.5 = 64.5 gives 64, and 65 - 70.5 = -5.5 gives -5, not -6.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allow1 = _columns[0].AllowNull;
                var allow2 = _columns[1].AllowNull;
                var null1 = allow1 ? _columns[0].NullValue.charValue : default(char);
                // The second marker is matched by exact double equality. A value that differs from
                // it in any bit is not treated as null.
                var null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allow1 && null1 == col1[i]) || (allow2 && null2 == col2[i])) res[i] = nullValue;
                    else
                    {
                        // In the default unchecked context, a NaN or a difference outside the long
                        // range has no defined long result, so such inputs give no predictable
                        // value here.
                        res[i] = (long)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }
    }
}
